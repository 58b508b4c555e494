/*
 * Moves two button timing values between a SensorsSetup object and two numeric controls. SetValues
 * keeps the object and fills the controls; GetValues copies the control values back into that
 * stored object, so it relies on SetValues having run before.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using EvtaDor;

using EvtaDor.DialogsWPF;
using EvtaDor.Enum;
using EvtaDor.Delegates;
using EvtaDor.GUIControls;

namespace SensorsBaseApp
{
    /// <summary>
    /// Interaction logic for DlgSensorsConfig02.xaml
    /// </summary>
    public partial class DlgSensorsConfig02 : UserControl, ITabControlItemgInfoUserControl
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

        public DlgSensorsConfig02()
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
                // A non-SensorsSetup argument makes the cast throw, and the method returns before
                // either control is filled.
                this.sensorsConfigApp = (SensorsSetup)obj;
            }
            catch
            {
                return;
            }

            // Values are copied unchanged as integers, with no check of how the start time and the
            // calibration time relate.
            this.nudButtonStartTimeTo.ValueInt = this.sensorsConfigApp.buttonStartTimeTo;
            this.nudButtonCalibTimeFrom.ValueInt = this.sensorsConfigApp.buttonCalibTimeFrom;
        }

        public void GetValues(object obj)
        {
            // Writes into the object received by SetValues, so the caller sees the edits through
            // its own reference; the obj parameter is not read.
            this.sensorsConfigApp.buttonStartTimeTo = this.nudButtonStartTimeTo.ValueInt;
            this.sensorsConfigApp.buttonCalibTimeFrom = this.nudButtonCalibTimeFrom.ValueInt;
        }

        #endregion
    }
}
