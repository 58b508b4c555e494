using System.Windows;

namespace EvtaDor.DialogsWPF
{
    public static class Utils01
    {
        public enum EnumToWhat { None, File }

        /// <summary>
        /// Gives dlg the owner, sizes it in % of the owner (0 keeps that size) and centres it on the owner.
        /// </summary>
        public static void SetDialogSizeToOwner(Window owner, Window dlg, int percentWidth, int percentHeight, EnumToWhat toWhat)
        {
            dlg.Owner = owner;
            if (percentWidth > 0) dlg.Width = owner.ActualWidth * percentWidth / 100;
            if (percentHeight > 0) dlg.Height = owner.ActualHeight * percentHeight / 100;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
