/*
 * Acts as the user of WinForms dialogs in tests: it finds controls by name or button text, clicks
 * buttons, pumps messages until a condition holds, and answers dialogs from a timer so that the
 * answers also run while ShowDialog blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace ProjectTests
{
    /// <summary>Plays the user of the WinForms dialogs (under Xvfb): steps run from a WinForms timer, so also inside modal loops.</summary>
    public static class Forms
    {
        /// <summary>
        /// Steps are consumed in order, and each tick offers the current step to every visible
        /// form. A step returning false is retried on the next 50 ms tick, and the timer stops once
        /// every step has succeeded. Disposing the returned timer in a using block stops it early.
        /// </summary>
        public static Timer Answer(params Func<Form, bool>[] steps)
        {
            int step = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a snapshot, because a click can close a form and change OpenForms
                // during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (step < steps.Length && f.Visible && steps[step](f)) step++;
                if (step == steps.Length) timer.Stop();
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Depth-first walk over all nested child controls, not just the direct ones.
        /// </summary>
        public static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        public static T Find<T>(Control c, string name) where T : Control => All(c).OfType<T>().First(x => x.Name == name);

        public static bool Click(Form f, string text)
        {
            Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text == text);
            // Returning false when no button matches lets Answer retry on a later tick.
            b?.PerformClick();
            return b != null;
        }

        public static Form Open(string typeName) => Application.OpenForms.Cast<Form>().Single(f => f.Visible && f.GetType().FullName == typeName);

        /// <summary>
        /// After the timeout it returns the condition's last value, so callers can assert on it.
        /// </summary>
        public static bool Pump(Func<bool> until, int ms = 3000)
        {
            var sw = Stopwatch.StartNew();
            while (!until() && sw.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
            return until();
        }
    }
}
