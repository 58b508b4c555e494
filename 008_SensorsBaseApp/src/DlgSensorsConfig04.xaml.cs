/*
 * Holds a SensorsSetup reference through SetValues while GetValues writes nothing back to it. The
 * page's actions are buttons that show sensor views. Only the accelerometer/gyro graph button does
 * anything: it calls HWDevices.SimpleGraphAccelGyro.Start.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using EvtaDor;

using EvtaDor.DialogsWPF;
using EvtaDor.Enum;
using EvtaDor.Delegates;
using EvtaDor.GUIControls;

using HWDevices;

namespace SensorsBaseApp
{
    /// <summary>
    /// Interaction logic for DlgSensorsConfig04.xaml
    /// </summary>
    public partial class DlgSensorsConfig04 : UserControl, ITabControlItemgInfoUserControl
    {
        #region LocalVariables

        #region interface_ITabControlItemWithTitle

        public event DelegateIdentToText IdentToText = null;

        #endregion

        #region Variables

        // variables
        private SensorsSetup sensorsConfigApp = null;

        #endregion

        #endregion

        #region Main

        public DlgSensorsConfig04()
        {
            InitializeComponent();
        }
        
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Interface

        public void SetValues(object obj)
        {
            try
            {
                // The stored setup is not read by any method here; a failed cast just returns.
                this.sensorsConfigApp = (SensorsSetup)obj;
            }
            catch
            {
                return;
            }
        }

        public void GetValues(object obj)
        {
        }

        #endregion

        #region DialogActions

        private void ShowTableOnClick(object sender, RoutedEventArgs e)
        {
        }

        private void ShowGraphAccelGyroOnClick(object sender, RoutedEventArgs e)
        {
            // A static call with no arguments, so it does not depend on SetValues having stored a
            // setup.
            HWDevices.SimpleGraphAccelGyro.Start();
        }

        private void ShowGraphMagOnClick(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
