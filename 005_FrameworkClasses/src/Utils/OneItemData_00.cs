/*
 * Holds one item's text, image, state flags, brushes and identity, and pushes each visible change
 * to the owning ItemMatrixBase through ShowOrUpdate with an EnumToChange flag naming what changed.
 * Each notifying setter stores the value first and skips the call while parent is null, so data
 * can be filled before the item is attached. Orientation changes are handed entirely to the
 * parent.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EvtaDor;
using EvtaDor.Graphics;
using EvtaDor.Delegates;
using FrameworkClasses.Common;


namespace FrameworkClasses.Utils
{
    public partial class OneItemData
    {
        EnuItemStateActual stateActual = EnuItemStateActual.Normal;

        EnumPieceType _pieceType;
        GraphicsData _graphicsData;
        string _tooltipText;
        int _identification;
        bool? _ok;

        /// <summary>
        /// Container notified of changes; element and iOneItem are what it works with for look and
        /// orientation updates.
        /// </summary>
        public ItemMatrixBase parent = null;
        public IOneItem iOneItem = null;
        public FrameworkElement element = null;



        public EnuItemStateActual StateActual
        {
            set
            {
                this.stateActual = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.State);
            }
            get { return this.stateActual; }
        }



        public void SetStatePart(EnuItemStateActual statePart)
        {
            // Goes through the StateActual setter, so adding a part also triggers a State redraw.
            this.StateActual |= statePart;
        }



        public void ResetStatePart(EnuItemStateActual statePart)
        {
            // Subtracts only when every bit of statePart is set, which makes subtraction equal to
            // clearing those bits: 0b0110 minus 0b0100 gives 0b0010. A part not fully present is
            // left alone and no redraw happens.
            if ((this.stateActual & statePart) == statePart)
                this.StateActual -= statePart;
        }



        public EnumPieceType PieceType { get { return this._pieceType; } set { this._pieceType = value; } }
        public GraphicsData GraphicsLocal { get { return this._graphicsData; } set { this._graphicsData = value; } }



        public EnumPieceVzhled ItemVzhledLocal
        {
            get { return this.itemVzhledLocal; }
            set
            {
                this.itemVzhledLocal = value;

                // Requires both element and parent, unlike the other setters, which only require
                // parent.
                if (this.element != null && this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Border | EnumToChange.Background | EnumToChange.TextStyle);
            }
        }



        public void SetOrientation(EnumOrientation orientationIn, DalegatesUniversal.DelegateUniversalVoidToVoid done = null)
        {
            // Stores nothing itself; with no element or parent the request is dropped and done is
            // never called.
            if (this.element != null && this.parent != null)
                this.parent.OrientationInternal(this.iOneItem, orientationIn, done);
        }



        /// <summary>
        /// Write-only; readers use the public rotation field.
        /// </summary>
        public int Rotation
        {
            set
            {
                this.rotation = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Rotation);
            }
        }



        public string Text
        {
            get { return text; }
            set
            {
                text = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Text);
            }
        }



        public WriteableBitmap Bitmap
        {
            get { return bitmap; }
            set
            {
                bitmap = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Bitmap);
            }
        }



        public Brush BackgroundBrush
        {
            // Stores no brush; it only asks the parent to redraw the background.
            set
            {
                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Background);
            }
        }



        public Brush BackgroundBrushFront 
        {
            // Reads and writes go to GraphicsLocal, which must be assigned before use.
            get { return this.GraphicsLocal.BackgroundBrushFront; }
            set
            {
                this.GraphicsLocal.BackgroundBrushFront = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Background);
            }
        }



        public Brush BackgroundBrushBack
        {
            get { return this.GraphicsLocal.BackgroundBrushBack; }
            set
            {
                this.GraphicsLocal.BackgroundBrushBack = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Background);
            }
        }



        public Brush ForegroundBrush 
        {
            get { return this.GraphicsLocal.ForegroundBrush; }
            set
            {
                this.GraphicsLocal.ForegroundBrush = value;

                if (this.parent != null)
                    this.parent.ShowOrUpdate(this, EnumToChange.Foreground);
            }
        }



        /// <summary>
        /// Plain stored values with no parent notification.
        /// </summary>
        public string TtoolTipText { get { return this._tooltipText; } set { this._tooltipText = value; } }
        public int Ident { get { return this._identification; } set { this._identification = value; } }
        public bool? Ok { get { return this._ok; } set { this._ok = value; } }


        public OneItemData()
		{
		}
    }
}
