/*
 * Shows a modal WPF message box with the given text and caption.
 */
using System.Windows;

namespace UniversalDataV3.Exceptions
{
    public static class DataExceptions
    {
        public static void MessageDialog(string text, string caption)
        {
            MessageBox.Show(text, caption);
        }
    }
}
