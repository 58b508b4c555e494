/*
 * Builds a WPF progress window in code, with three text labels, a progress bar and a Stop button
 * stacked vertically. The Stop button only sets StopSignal, so the code doing the work must poll
 * that flag and close the window itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvtaDor.DialogsWPF
{
    /// <summary>
    /// Modeless progress window: three labels, a progress bar and a Stop button that sets StopSignal.
    /// </summary>
    public class DlgProgressActivity : Window
    {
        readonly Label labelName = new Label(), labelState = new Label(), labelTime = new Label();
        readonly ProgressBar progressBar = new ProgressBar() { Height = 20, Margin = new Thickness(5) };

        public string LabelName { get { return (string)labelName.Content; } set { labelName.Content = value; } }
        public string LabelState { get { return (string)labelState.Content; } set { labelState.Content = value; } }
        public string LabelTime { get { return (string)labelTime.Content; } set { labelTime.Content = value; } }
        /// <summary>
        /// The bar's range and position are exposed as uint; WPF coerces a Value outside
        /// Minimum..Maximum into that range, and each getter casts the bar's double back to uint.
        /// </summary>
        public uint ProgressStateMin { get { return (uint)progressBar.Minimum; } set { progressBar.Minimum = value; } }
        public uint ProgressStateMax { get { return (uint)progressBar.Maximum; } set { progressBar.Maximum = value; } }
        public uint ProgressStateAktual { get { return (uint)progressBar.Value; } set { progressBar.Value = value; } }
        public bool StopSignal { get; set; }

        public DlgProgressActivity()
        {
            Width = 400;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            var stop = new Button() { Content = "Stop", Width = 80, Margin = new Thickness(5) };
            stop.Click += (s, e) => StopSignal = true;
            var panel = new StackPanel();
            foreach (UIElement item in new UIElement[] { labelName, labelState, labelTime, progressBar, stop }) panel.Children.Add(item);
            Content = panel;
        }
    }
}
