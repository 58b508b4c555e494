// Stand-in for WPF's System.Windows.MessageBox, for tests under Mono only: Show prints the text
// and returns the default result (OK for an OK box, else None, as when closed); nothing is displayed.
using System;

namespace System.Windows
{
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }
    public enum MessageBoxImage { None = 0, Hand = 16, Stop = 16, Error = 16, Question = 32, Exclamation = 48, Warning = 48, Asterisk = 64, Information = 64 }

    public sealed class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(messageBoxText, "");
        public static MessageBoxResult Show(string messageBoxText, string caption) => Show(messageBoxText, caption, MessageBoxButton.OK);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) => Show(messageBoxText, caption, button, MessageBoxImage.None);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) =>
            Show(messageBoxText, caption, button, icon, button == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.None);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            Console.WriteLine("MessageBox [" + caption + "] " + messageBoxText);
            return defaultResult;
        }
    }
}
