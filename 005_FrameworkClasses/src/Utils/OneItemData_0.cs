/*
 * Returns an item's data to a blank state through Reset.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using EvtaDor;
using EvtaDor.Graphics;
using EvtaDor.Delegates;


namespace FrameworkClasses.Utils
{
    public partial class OneItemData
    {
        private EnumPieceVzhled itemVzhledLocal = EnumPieceVzhled.Default;
        public EnumOrientation orientation = EnumOrientation.Front;
        public DalegatesUniversal.DelegateUniversalObjectToVoid OrientationDone = null;
        public int rotation = 0;
        protected string text = string.Empty;
        protected WriteableBitmap bitmap = null;



        /// <summary>
        /// Text, Bitmap and StateActual go through their setters, each of which notifies the
        /// parent, while look and rotation fields are set directly; the final ShowOrUpdate with All
        /// then redraws everything. GraphicsLocal must already be assigned or the brush reset
        /// throws.
        /// </summary>
        public virtual void Reset()
        {
            this.Text = string.Empty;
            this.Bitmap = null;

            this.StateActual = EnuItemStateActual.Normal;

            this.orientation = EnumOrientation.Front;

            this.itemVzhledLocal = EnumPieceVzhled.None;
            this.rotation = 0;

            this.GraphicsLocal.ForegroundBrush = null;

            this.Ok = null;
            this.Ident = -1;

            if (this.parent != null)
                this.parent.ShowOrUpdate(this, EnumToChange.All);
        }
    }
}
