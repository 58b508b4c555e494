/*
 * Pairs a value with its display text, which ToString returns for item controls to show.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvtaDor.Enum
{
    public class EnumComboBox<T>
    {
        public T t = default(T);
        public override String ToString()
        {
            return this.text;
        }
        public string text = string.Empty;
    }
}
