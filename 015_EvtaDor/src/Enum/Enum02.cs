using System;
using System.Windows.Controls;

namespace EvtaDor.Enum
{
    /// <summary>
    /// Fills a combo box with the values of the enum T and reads the chosen one back.
    /// </summary>
    public static class Enum02<T> where T : struct
    {
        /// <summary>
        /// One item per value, its text from keyToText(value name) or the name when that is empty.
        /// </summary>
        public static void ToComboBox(ComboBox comboBox, T selected, Func<string, string> keyToText)
        {
            comboBox.Items.Clear();
            foreach (T t in System.Enum.GetValues(typeof(T)))
            {
                string text = keyToText == null ? null : keyToText(t.ToString());
                var item = new EnumComboBox<T>() { t = t, text = string.IsNullOrEmpty(text) ? t.ToString() : text };
                comboBox.Items.Add(item);
                if (t.Equals(selected)) comboBox.SelectedItem = item;
            }
        }

        /// <summary>
        /// default(T) when nothing is selected.
        /// </summary>
        public static T FromComboBox(ComboBox comboBox)
        {
            var item = comboBox.SelectedItem as EnumComboBox<T>;
            return item == null ? default(T) : item.t;
        }
    }
}
