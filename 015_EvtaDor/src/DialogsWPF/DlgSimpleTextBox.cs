/*
 * Asks for one line of text in a window 400 wide whose height follows its content: a wrapping info
 * line, the edit box, and right-aligned OK and Cancel buttons stacked top to bottom. Callers set
 * the texts through the properties, open the window with ShowDialog, and read TextEdit when the
 * result is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvtaDor.DialogsWPF
{
    /// <summary>
    /// One-line text entry; OK sets DialogResult true. A null caption keeps the default one.
    /// </summary>
    public class DlgSimpleTextBox : Window
    {
        readonly TextBlock info = new TextBlock() { Margin = new Thickness(5), TextWrapping = TextWrapping.Wrap };
        readonly TextBox edit = new TextBox() { Margin = new Thickness(5) };
        readonly Button ok = new Button() { Content = "OK", MinWidth = 80, Margin = new Thickness(5), Padding = new Thickness(5, 0, 5, 0), IsDefault = true };
        readonly Button cancel = new Button() { Content = "Zrušit", MinWidth = 80, Margin = new Thickness(5), Padding = new Thickness(5, 0, 5, 0), IsCancel = true };

        /// <summary>
        /// Every setter except TextEdit ignores null, so the current caption stays; TextEdit turns
        /// null into an empty box.
        /// </summary>
        public string TextTitle { get { return Title; } set { if (value != null) Title = value; } }
        public string TextInfo { get { return info.Text; } set { if (value != null) info.Text = value; } }
        public string TextEdit { get { return edit.Text; } set { edit.Text = value ?? string.Empty; } }
        public string TextButtonOK { get { return (string)ok.Content; } set { if (value != null) ok.Content = value; } }
        public string TextButtonCancel { get { return (string)cancel.Content; } set { if (value != null) cancel.Content = value; } }

        public DlgSimpleTextBox()
        {
            Width = 400;
            SizeToContent = SizeToContent.Height;
            // Setting DialogResult closes the window only when it was opened with ShowDialog; a
            // window opened with Show throws on this assignment. Cancel needs no handler, because
            // IsCancel closes the dialog with false.
            ok.Click += (s, e) => DialogResult = true;
            var buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var panel = new StackPanel();
            panel.Children.Add(info);
            panel.Children.Add(edit);
            panel.Children.Add(buttons);
            Content = panel;
            // After loading, the box gets the focus with its text selected, so typing replaces a
            // preset value.
            Loaded += (s, e) => { edit.Focus(); edit.SelectAll(); };
        }
    }
}
