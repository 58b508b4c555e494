/*
 * Builds a fixed 600 by 450 window with a wrapping header text docked at the top; GridMain is
 * added last, so DockPanel gives it all the remaining space for the caller to fill.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvtaDor.DialogsWPF
{
    /// <summary>
    /// A header line above an empty Grid that the caller fills.
    /// </summary>
    public class DlgSimpleGrid : Window
    {
        readonly TextBlock header = new TextBlock() { Margin = new Thickness(5), TextWrapping = TextWrapping.Wrap };
        public Grid GridMain { get; } = new Grid();
        public string Header { get { return header.Text; } set { header.Text = value; } }

        public DlgSimpleGrid()
        {
            Width = 600;
            Height = 450;
            var dock = new DockPanel();
            DockPanel.SetDock(header, Dock.Top);
            dock.Children.Add(header);
            dock.Children.Add(GridMain);
            Content = dock;
        }
    }
}
