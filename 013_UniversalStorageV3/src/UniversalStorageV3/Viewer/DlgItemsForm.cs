/*
 * Modal dialog that lets the user edit the string values of a set of info groups in a property
 * grid and writes the edits back on OK. The Infos setter must be called before the form is shown,
 * since the Load handler reads every group from it. Each grid row wraps a CustomProperty that
 * keeps a reference to its source DataValueExtBase, and buttonOK_Click uses that reference to copy
 * edited text back.
 */
using System;

using System.Windows.Forms;


using System.Runtime.CompilerServices;

using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

using UniversalDataV3.InfGroups;
using ZentaLix;

using EvtaDor.DialogsWPF;

namespace UniversalStorageV3.Viewer
{
    public partial class DlgItemsForm : Form
    {
        private CustomClass myProperties = new CustomClass();
        String namev = string.Empty;
        InfoGroups infoGroups = null;

        public DlgItemsForm()
        {
            InitializeComponent();
        }

        private void DlgItemsForn_Load(object sender, EventArgs e)
        {

            this.propertyGridItems.PropertySort = PropertySort.Categorized;
            this.propertyGridItems.SelectedObject = this.myProperties;

            foreach (InfoGroup item in infoGroups.GetAll())
            {
                string cat = ConstantLanguage.ItemToString (item.Name,true);
                foreach (DataValueExtBase item2 in item.ItemsAllBase)
                {
                    // Only PrimitiveString values get a row, filed under the translated group name
                    // as its category.
                    if (item2.DataValueType == ConstantTypes.EnumDataValueType.PrimitiveString)
                    {
                        string name = ConstantLanguage.ItemToString (item2.Name,true);
                        String value = null; 
                        item2.ValueToString(null,out value, DataConvert.EnumStringFormat.NoPatPatientNames);
                        // Blank or whitespace values become an empty string so each row holds a
                        // non-null string, which CustomPropertyDescriptor needs to report the
                        // property type.
                        if (String.IsNullOrWhiteSpace(value))
                            value = "";

                        myProperties.Add 
                            (new CustomProperty(cat, name, value, false, true) { dataValueExtBase = item2 });
                    }
                }
            }
            propertyGridItems.Refresh();
        }

        /// <summary>
        /// Setting it changes the window caption, not the control name.
        /// </summary>
        public string Name
        {
            set { this.Text = value; }
        }

        public InfoGroups Infos
        {
            set { infoGroups = value; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DataValueExtBase dataValueExtBase;
            foreach (CustomPropertyBase cpb in this.myProperties)
            {
                dataValueExtBase = cpb.dataValueExtBase;

                switch (dataValueExtBase.DataValueType)
                {
                    case ConstantTypes.EnumDataValueType.PrimitiveString:
                        // A failed cast or write is swallowed so the remaining values are still
                        // written.
                        try
                        {
                            (dataValueExtBase as DataValuePrimitiveString).Value = (string)cpb.Value;
                        }
                        catch { }
                        break;
                    case ConstantTypes.EnumDataValueType.PrimitiveDouble:
                        break;
                }
            }
            // Setting DialogResult closes the modal form and reports OK to the caller.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
