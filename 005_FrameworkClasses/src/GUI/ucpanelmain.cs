/*
 * Turns clicks on the main panel's buttons into typed enum events. OnButtonClick maps the sender
 * to a MainControlButton and raises OnButtonClickEnum. When that mapping yields None, it maps the
 * sender to an EnumExtraMainButtons value instead and raises OnButtonExtraClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using EvtaDor.Delegates;
using FrameworkClasses.Common;

namespace FrameworkClasses.GUI
{
    public partial class UCPanelMain : UserControl
    {
        public UCPanelMain()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the text of the loaded control through FrameworkCommon.GetTextToControl, using the
        /// keys as written.
        /// </summary>
        private void btLoaded_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkCommon.GetTextToControl((Control)sender, "FW", "FW");
        }

        public void OnButtonClick(object sender, EventArgs e)
        {
            FrameworkConstants.MainControlButton MC_enum = FrameworkUtils.ButtonToEnum<FrameworkConstants.MainControlButton>(sender);
            // A recognised main button with no OnButtonClickEnum subscriber is dropped here; it
            // never falls through to the extra-button branch.
            if (MC_enum != FrameworkConstants.MainControlButton.None)
            {
                if (this.OnButtonClickEnum != null)
                {
                    this.OnButtonClickEnum(MC_enum);
                    return;
                }
            }
            else
            {
                // The extra value is forwarded without a check against None, so subscribers may
                // receive it.
                FrameworkConstants.EnumExtraMainButtons buttonEnum = FrameworkUtils.ButtonToEnum<FrameworkConstants.EnumExtraMainButtons>(sender);
                if (this.OnButtonExtraClick != null)
                {
                    this.OnButtonExtraClick(buttonEnum);
                }
            }
        }

        public event DalegatesUniversal.DelegateUniversalGenerToVoid<FrameworkConstants.MainControlButton> OnButtonClickEnum;

        public event DalegatesUniversal.DelegateUniversalGenerToVoid<FrameworkConstants.EnumExtraMainButtons> OnButtonExtraClick;
    }
}
