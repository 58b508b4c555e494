/*
 * Records answers from a questionnaire group into a MeasureData object. Clear starts a new run,
 * adds set "1" and stores a TimeStart timestamp. The Store methods each add one value, named after
 * the sending control, to the single list named by listName.
 */
using System.Windows.Controls;
using FrameworkClasses.ModuleBase;
using UniversalDataV3.Measure;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;

namespace FrameworkClasses.Otazky
{
    public class ModuleGroupDotaznik : ModuleGroup
    {
        public void Clear()
        {
            measureData.Start();
            measureData.AddSet("1");
            measureData.AddValueToList(listName, new DataValueDateTime("TimeStart", System.DateTime.Now));
        }

        public void StoreText(object senderTextBox)
        {
            var textBox=(TextBox) senderTextBox;
            measureData.AddValueToList(listName, new DataValuePrimitiveString(textBox.Name, textBox.Text));
        }

        public void StoreRadioButton(object senderRadioButton)
        {
            RadioButton radio = (RadioButton)senderRadioButton;
            // The radio button's Tag must hold its OtazkaItemRadio definition, or this cast
            // throws.
            OtazkaItemRadio radioDef = (OtazkaItemRadio) radio.Tag;
            int iIndex=0;
            bool first=false;
            for (; iIndex < radioDef.texts.Length; iIndex++)
            {
                if ((string)radio.Content == radioDef.texts[iIndex])
                {
                    first = true;
                    break;
                }
            }

            // Stores the 1-based position of the button's content in the texts array, or 0 when
            // there is no match. For example, texts {"a","b","c"} with content "b" give 2.
            measureData.AddValueToList(listName, new DataValuePrimitiveInt32(radio.Name, first?iIndex + 1:0));
        }

        public void StoreCheckBox(object senderCheckBox)
        {
            var checkbox = (CheckBox)senderCheckBox;
            // Reading IsChecked.Value throws when the check box is in the indeterminate (null)
            // state.
            measureData.AddValueToList(listName, new DataValuePrimitiveBool(checkbox.Name, checkbox.IsChecked.Value));
        }

        public void Send(FrameworkClasses.Common.FrameworkCommon frameworkCommon, object senderButton)
        {
        }

        private const string listName = "Postup";

        public string autor=string.Empty;
        public string ucel=string.Empty;
        public string targetArea=string.Empty;
        public string targetLocation = string.Empty;

        /// <summary>
        /// Registers listName as the only list, which is the one every Store method writes to.
        /// </summary>
        private MeasureData measureData = new MeasureData("Dotaznik", new string[] {listName});
    }
}
