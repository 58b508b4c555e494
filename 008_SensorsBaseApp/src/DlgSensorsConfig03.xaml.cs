/*
 * Moves the minimum, center and maximum range, the external-unit calibration flag and a 3D range
 * between a SensorsSetup object and this tab's controls. SetValues stores the object and fills the
 * controls. GetValues writes the control values back into that same stored object.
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
    /// Interaction logic for DlgSensorsConfig03.xaml
    /// </summary>
    public partial class DlgSensorsConfig03 : UserControl, ITabControlItemgInfoUserControl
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

        public DlgSensorsConfig03()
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
                // any control is set.
                this.sensorsConfigApp = (SensorsSetup)obj;
            }
            catch
            {
                return;
            }

            // The three range values are copied independently, with no ordering check, so a
            // minimum of 10 with a maximum of 5 passes through unchanged.
            this.nudRangeMin.ValueInt = this.sensorsConfigApp.rangeMin;
            this.nudRangeCenter.ValueInt = this.sensorsConfigApp.rangeCenter;
            this.nudRangeMax.ValueInt = this.sensorsConfigApp.rangeMax;

            this.cbExtUbitCalibEnable.IsChecked = this.sensorsConfigApp.extUnitCalibEnable;

            this.nudRange3D.ValueInt = this.sensorsConfigApp.range3D;
        }

        public void GetValues(object obj)
        {
            // Writes into the stored object rather than obj, so SetValues must have run first; the
            // caller sees the changes through its own reference.
            this.sensorsConfigApp.rangeMin = this.nudRangeMin.ValueInt;
            this.sensorsConfigApp.rangeCenter = this.nudRangeCenter.ValueInt;
            this.sensorsConfigApp.rangeMax = this.nudRangeMax.ValueInt;
            // A checked box stores true and an unchecked box stores false.
            this.sensorsConfigApp.extUnitCalibEnable = this.cbExtUbitCalibEnable.IsChecked.Value;
            this.sensorsConfigApp.range3D = this.nudRange3D.ValueInt;
        }

        #endregion
    }
}
