/*
 * Plots streams of numbers as coloured lines in a WinForms window, keeping one list per channel
 * with at most the last 500 values. Init sizes the channel lists and creates or reshows the form.
 * Draw appends values under a lock and asks the form's UI thread to repaint. OnPaint reads the
 * same lists under that lock and scales all channels to one shared minimum and maximum.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaDor.DialogsForm
{
    /// <summary>
    /// A WinForms window with one rolling trace per channel, scaled to the values shown. Init opens
    /// (or reopens) it; Draw may be called from any thread.
    /// </summary>
    public class SimpleWinFormDraw
    {
        const int Points = 500;
        /// <summary>
        /// Channels beyond six reuse these colours in order, so channel 6 is drawn red again.
        /// </summary>
        static readonly Color[] colors = { Color.Red, Color.Green, Color.Blue, Color.Black, Color.Magenta, Color.Orange };
        readonly object sync = new object();
        List<double>[] traces = new List<double>[0];
        Form form;

        class DrawForm : Form
        {
            public DrawForm()
            {
                DoubleBuffered = true;
                ResizeRedraw = true;
                BackColor = Color.White;
            }
        }

        public void Init(int channels)
        {
            lock (sync)
            {
                traces = new List<double>[channels];
                for (int i = 0; i < channels; i++) traces[i] = new List<double>();
            }
            if (form == null || form.IsDisposed)
            {
                form = new DrawForm() { Text = "Data", Width = 600, Height = 300 };
                form.Paint += OnPaint;
            }
            form.Show();
            form.Invalidate();
        }

        /// <summary>
        /// Adds one value to each channel's trace (the values are copied).
        /// </summary>
        public void Draw(double[] values)
        {
            lock (sync)
            {
                for (int i = 0; i < traces.Length && i < values.Length; i++)
                {
                    traces[i].Add(values[i]);
                    // Dropping the oldest value keeps each trace at 500 points, so once it is full
                    // the line scrolls left.
                    if (traces[i].Count > Points) traces[i].RemoveAt(0);
                }
            }
            Form f = form;
            // A form without a handle cannot take BeginInvoke, so the values are kept but no
            // repaint is requested.
            if (f == null || f.IsDisposed || !f.IsHandleCreated) return;
            try
            {
                f.BeginInvoke(new MethodInvoker(f.Invalidate));
            }
            catch (InvalidOperationException)
            {
                // closed by the user meanwhile
            }
        }

        void OnPaint(object sender, PaintEventArgs e)
        {
            Rectangle area = ((Control)sender).ClientRectangle;
            lock (sync)
            {
                double min = double.MaxValue, max = double.MinValue;
                foreach (var trace in traces)
                    foreach (double v in trace)
                    {
                        min = System.Math.Min(min, v);
                        max = System.Math.Max(max, v);
                    }
                // min stays above max only when every trace is empty, and then nothing is drawn.
                if (min > max) return;
                // A flat signal gets a range of 2 around its value, which avoids dividing by zero;
                // if every value is 5, the range becomes 4 to 6 and the line sits at mid-height.
                if (max - min < 1e-9) { min -= 1; max += 1; }
                for (int c = 0; c < traces.Length; c++)
                {
                    if (traces[c].Count < 2) continue;
                    var points = new PointF[traces[c].Count];
                    for (int i = 0; i < points.Length; i++)
                        points[i] = new PointF((area.Width - 1) * (float)i / (Points - 1), (float)((area.Height - 1) * (max - traces[c][i]) / (max - min)));
                    using (var pen = new Pen(colors[c % colors.Length], 2)) e.Graphics.DrawLines(pen, points);
                }
            }
        }
    }
}
