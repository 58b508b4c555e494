/*
 * Reports the progress of a long loop that runs on the UI thread in a non-modal progress window.
 * The caller sets the count, calls Start, calls ItemActual per item while checking StopSignal, and
 * calls Hide at the end. Later Starts reuse the window until the user closes it.
 */
using System;
using System.Windows.Threading;
using EvtaDor.Time;

namespace EvtaDor.DialogsWPF
{
    public interface IUseProgressActivity
    {
        void Items(uint items);
        void Start();
        void ItemActual(uint item);
        void ItemActual(uint item, string text);
        bool StopSignal { get; }
        void Hide();
    }

    /// <summary>
    /// Shows a DlgProgressActivity for work that runs on the UI thread: ItemActual updates it and lets
    /// the window take input (at most every 100 ms), so its Stop button is seen. Closing the window
    /// also stops.
    /// </summary>
    public class UseProgressActivity : IUseProgressActivity
    {
        readonly string title, labelName;
        readonly bool topmost;
        DlgProgressActivity dlg;
        uint items;
        bool closed;
        DateTime timeStart, timeShown;

        public UseProgressActivity(string title, string labelName, bool topmost = false)
        {
            this.title = title;
            this.labelName = labelName;
            this.topmost = topmost;
        }

        /// <summary>
        /// The number of items; 0 when it is not known.
        /// </summary>
        public void Items(uint items)
        {
            this.items = items;
            if (dlg != null) dlg.ProgressStateMax = items;
        }

        public void Start()
        {
            if (dlg == null)
            {
                dlg = new DlgProgressActivity() { Title = title, LabelName = labelName, Topmost = topmost };
                // Once the window is closed it is dropped, so ItemActual does nothing and
                // StopSignal stays true until the next Start creates a new window.
                dlg.Closed += (s, e) => { closed = true; dlg = null; };
            }
            closed = dlg.StopSignal = false;
            dlg.ProgressStateMin = dlg.ProgressStateAktual = 0;
            dlg.ProgressStateMax = items;
            timeStart = timeShown = DateTime.Now;
            dlg.Show();
        }

        public void ItemActual(uint item)
        {
            ItemActual(item, null);
        }

        public void ItemActual(uint item, string text)
        {
            // Calls within 100 ms of the last shown update are skipped, counting from Start. A
            // fast loop therefore redraws at most ten times a second, and the items it skips are
            // never shown.
            if (dlg == null || (DateTime.Now - timeShown).TotalMilliseconds < 100) return;
            timeShown = DateTime.Now;
            // With an unknown count (0) the bar stays at 0; a larger item is capped, so item 25 of
            // 20 sets the bar to 20.
            if (items > 0) dlg.ProgressStateAktual = System.Math.Min(item, items);
            // Example: item 5 of 20 with text "copy" gives "5 z 20   copy"; with count 0 the label
            // shows only "5" and the text.
            dlg.LabelState = item + (items > 0 ? " z " + items : string.Empty) + (text != null ? "   " + text : string.Empty);
            dlg.LabelTime = "Cas " + TimeUtil01.TimeToStringHourMinSec(timeShown - timeStart);
            // Waiting on an empty Background-priority call lets the dispatcher first handle the
            // queued input and rendering. The window can then repaint, and a Stop click or a close
            // reaches StopSignal.
            dlg.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }

        public bool StopSignal { get { return closed || (dlg != null && dlg.StopSignal); } }

        public void Hide()
        {
            if (dlg != null) dlg.Hide();
        }
    }
}
