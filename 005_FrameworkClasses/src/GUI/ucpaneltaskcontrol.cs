/*
 * Measures how long the info label is held down and reports that duration to subscribers of
 * OnMouseDownAndUp. Mouse and touch handlers share the single timeMouseDown field: the down
 * handlers set it, and the up handlers subtract it from the current time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using EvtaDor.Delegates;

namespace FrameworkClasses.GUI
{
    public partial class UCPanelTaskControl : UserControl
    {
        public UCPanelTaskControl()
        {
            this.InitializeComponent();
        }

        private void InfoLabelOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.timeMouseDown = DateTime.Now;
        }

        private void InfoLabelOnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // For example, a press at 10:00:01.2 and a release at 10:00:02.0 pass a TimeSpan of
            // 0.8 seconds.
            TimeSpan timeSpan = DateTime.Now - this.timeMouseDown;
            if (this.OnMouseDownAndUp != null)
            {
                this.OnMouseDownAndUp(timeSpan);
            }
        }

        public event UCPanelTaskControl.DelegateMouseDownAndUp OnMouseDownAndUp;

        private void InfoLabelOnTouchDown(object sender, TouchEventArgs e)
        {
            this.timeMouseDown = DateTime.Now;
        }

        private void InfoLabelOnTouchUp(object sender, TouchEventArgs e)
        {
            TimeSpan timeSpan = DateTime.Now - this.timeMouseDown;
            if (this.OnMouseDownAndUp != null)
            {
                this.OnMouseDownAndUp(timeSpan);
            }
        }

        /// <summary>
        /// Starts at construction time, so a release without an earlier press measures from when
        /// the control was created or from the last press.
        /// </summary>
        private DateTime timeMouseDown = DateTime.Now;

        public delegate void DelegateMouseDownAndUp(TimeSpan timeSpan);
    }
}
