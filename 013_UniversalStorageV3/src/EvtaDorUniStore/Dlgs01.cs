using System.Windows;
using System.Windows.Interop;
//
using UniversalDataV3;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Values;
using UniversalDataV3.Constants;
//
using EvtaDor.DialogsWPF;

//
namespace EvtaDorUniStore
{
    /// <summary>
    /// Holds static dialog helpers that write user text into the info groups of a stored record.
    /// </summary>
    public class Dlgs01
    {

        // *******************************************************
        /// <summary>
        /// Dialog pro ziskani jednoho retezce pro vlozeni do informacniho itemu
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="toWhat">Vysvetleni viz EvtaDor.DialogsWPF.Utils01.EnumToWhat</param>
        /// <param name="dataValueInfoHighBase">Vysvetleni viz UniversalDataV3.ValuesInfos.DataValueInfoHighBase</param>
        /// <param name="dlgToWhat">Typ dialogu <see cref="EnumDlgToWhat" /></param>
        /// <param name="textEdit">Retezec volsicne. Pokud je prazdny, neprovede se</param>
        /// <param name="textTitle">Titulek dialogu volitelne. Pokud je prazdny, neprovede se</param>
        /// <param name="textInfo">Informace v dialogu volitelne. Pokud je prazdny, neprovede se</param>
        /// <param name="textButtonOK">Text tlactika OK volitelne. Pokud je prazdny, neprovede se</param>
        /// <param name="textButtonCancel">Text tlacitka Cancel volitelne. Pokud je prazdny, neprovede se</param>
        public static void CommentToInfoItem(System.Windows.Window owner, 
            EvtaDor.DialogsWPF.Utils01.EnumToWhat toWhat,
            DataValueInfoHighBase dataValueInfoHighBase, EnumDlgToWhat dlgToWhat,
            string textEdit = null, string textTitle = null, string textInfo = null, 
            string textButtonOK = null, string textButtonCancel = null
            )
        {
            // The caller's text arguments are applied only for None; CommentSaveData always uses
            // its own fixed captions and ignores them.
            DlgSimpleTextBox dlg = new DlgSimpleTextBox();
            switch (dlgToWhat)
            {
                // With None, any caption passed as null is handed to the dialog as null as it
                // stands.
                case EnumDlgToWhat.None:
                    dlg.TextTitle = textTitle;
                    dlg.TextInfo = textInfo;
                    dlg.TextButtonOK = textButtonOK;
                    dlg.TextButtonCancel = textButtonCancel;
                    break;
                case EnumDlgToWhat.CommentSaveData:
                    dlg.TextTitle = "Poznámka k ukládaným datům";
                    dlg.TextInfo = "Text poznámky k ukládaným datům ...";
                    dlg.TextButtonOK = "Ano tuto poznamku";
                    dlg.TextButtonCancel = "Nechci poznámkou";
                    break;
            }
            //
            if( ! string.IsNullOrWhiteSpace( textEdit ))
            {
                // Blank or whitespace text is not passed on, so the dialog keeps its own starting
                // text.
                dlg.TextEdit = textEdit;
            }
            //
            if(owner != null)
            {
                // Sizing to the owner is skipped without an owner; the dialog then keeps its own
                // size.
                Utils01.SetDialogSizeToOwner(owner, dlg, 80, 0, toWhat);
            }
            //
            if( dlg.ShowDialog() == true)
            {
                // The note is written only when the dialog returns true; Cancel or closing leaves
                // the record unchanged. The group and item are created if absent, and an existing
                // note is overwritten.
                InfoGroup infoGroup = dataValueInfoHighBase.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.Basic);
                infoGroup.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.BasicItems.Note).Value = dlg.TextEdit;
            }
        }
        //

        #region Konec schvalenych uprav z  17.01.2015
        public enum EnumDlgToWhat
        {
            /// <summary>
            /// None lets the caller supply every caption.
            /// </summary>
            None,
            /// <summary>
            /// Uses fixed captions for a note on data being saved.
            /// </summary>
            CommentSaveData,
            /// <summary>
            /// The note to a measurement being saved: the same captions.
            /// </summary>
            CommentMeasure = CommentSaveData
        }
        #endregion Konec schvalenych uprav z  17.01.2015
    }
}
