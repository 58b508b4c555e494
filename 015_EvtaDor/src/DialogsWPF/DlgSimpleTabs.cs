using System.Windows;
using System.Windows.Controls;
using EvtaDor.Delegates;

namespace EvtaDor.DialogsWPF
{
    /// <summary>
    /// A page shown in a tab of DlgSimpleTabs: gets its data in SetValues, writes it back in GetValues.
    /// </summary>
    public interface ITabControlItemgInfoUserControl
    {
        event DelegateIdentToText IdentToText;
        void SetValues(object obj);
        void GetValues(object obj);
    }

    /// <summary>
    /// A header above a TabControl, with OK (DialogResult true) and Cancel (false).
    /// </summary>
    public class DlgSimpleTabs : Window
    {
        readonly TextBlock header = new TextBlock() { Margin = new Thickness(5), FontWeight = FontWeights.Bold };
        public TabControl Tabs { get; } = new TabControl();
        public string TextHeader { get { return header.Text; } set { header.Text = value; } }

        public DlgSimpleTabs()
        {
            var ok = new Button() { Content = "OK", Width = 80, Margin = new Thickness(5), IsDefault = true };
            ok.Click += (s, e) => DialogResult = true;
            var buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(new Button() { Content = "Zrušit", Width = 80, Margin = new Thickness(5), IsCancel = true });
            var dock = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            dock.Children.Add(header);
            dock.Children.Add(buttons);
            dock.Children.Add(Tabs);
            Content = dock;
        }
    }
}
