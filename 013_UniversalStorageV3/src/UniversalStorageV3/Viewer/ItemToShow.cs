using System.ComponentModel;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;

namespace UniversalStorageV3.Viewer
{
    /// <summary>
    /// One row of the details grid: the value (its Tag is its node) and the texts the columns bind.
    /// </summary>
    public class ItemToShow : INotifyPropertyChanged
    {
        public DataValueExtBase data = null;
        public int Number { get; set; }
        public string Name { get { return data.Name; } }
        /// <summary>
        /// Sortable text (year first).
        /// </summary>
        public string DateTime { get { return data.DateTimeStrX; } }
        public string Type { get { return ConstantLanguage.DataValueTypeToString(data.DataValueType); } }
        public string Ident { get { return BasicItem(ConstantItems.Patient.InfoGroups.BasicItems.Ident); } }
        public string Note { get { return BasicItem(ConstantItems.Patient.InfoGroups.BasicItems.Note); } }
        public string Value { get { return data.ToString(DataConvert.EnumOutType.Content, DataConvert.EnumStringFormat.ForListBox); } }

        string BasicItem(string name)
        {
            DataValueInfoHighBase info = data as DataValueInfoHighBase;
            DataValuePrimitiveString item = info == null ? null : info.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.Basic, name);
            return item == null ? string.Empty : item.Value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells the grid that every column of the row may have changed (after an edit).
        /// </summary>
        public void OnPropertyChanged()
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
