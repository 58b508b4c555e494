/*
 * Holds an ordered list of string labels paired with values of T and maps between them in both
 * directions. It can also copy the labels into a WinForms combo box or grid combo column. Every
 * lookup scans the list from the start and returns the first match.
 */
using System;
using System.Collections.Generic;

namespace EvtaDor.Collections
{
    class StringToT<T>
    {
        private class OneValue
        {
            public string str = "";
            public T t = default(T);

            public OneValue(string str, T t)
            {
                this.str = str;
                this.t = t;
            }
        }

        List<OneValue> items = new List<OneValue>();

        public StringToT() { }
        /// <summary>
        /// Each row gives a label in column 0 and a value in column 1, so for a 3×2 array Length is
        /// 6 and rows 0–2 are read. A cell of the wrong type throws InvalidCastException.
        /// </summary>
        public StringToT(object[,] neco)
        {
            for (int i = 0; i < neco.Length / 2; i++)
            {
                items.Add(new OneValue((string)neco[i, 0], (T)neco[i, 1]));
            }
        }

        public void ToComboBox(System.Windows.Forms.ComboBox comboBox)
        {
            foreach (OneValue item in items)
            {
                comboBox.Items.Add(item.str);
            }
        }

        public void ToComboBox(System.Windows.Forms.ComboBox comboBox, T t)
        {
            foreach (OneValue item in items)
            {
                comboBox.Items.Add(item.str);
                // When several items match, the label of the last match becomes the shown text.
                if (item.t.Equals(t)) comboBox.Text = item.str;
            }
        }

        public void ToComboBox(System.Windows.Forms.DataGridViewComboBoxColumn comboBox)
        {
            foreach (OneValue item in items)
            {
                comboBox.Items.Add(item.str);
            }
        }

        public T GetTByString(string str)
        {
            foreach (OneValue item in items)
            {
                if (str == item.str)return item.t;
            }
            return default(T);
        }

        public string GetStringByT(T t)
        {
            foreach (OneValue item in items)
            {
                // Values are compared by their ToString text, so different values with equal text
                // count as a match.
                if (t.ToString() == item.t.ToString()) return item.str;
            }
            return string.Empty;
        }
    }
}
