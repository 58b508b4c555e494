/*
 * Moves sensor orientation, sensor speed, queue settings and averaging settings between a
 * SensorsSetup object and this tab's controls. SetValues stores the object and fills the controls;
 * GetValues copies the control values back into the same object. GetValues does nothing if no
 * setup has been stored yet.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using EvtaDor;

using EvtaDor.DialogsWPF;
using EvtaDor.Enum;
using EvtaDor.Delegates;
using EvtaDor.GUIControls;

using EvtaDor.Math;

namespace SensorsBaseApp
{
    /// <summary>
    /// Interaction logic for DlgSensorsConfig01.xaml
    /// </summary>
    public partial class DlgSensorsConfig01 : UserControl, ITabControlItemgInfoUserControl
    {
        #region LocalVariables

        #region interface_ITabControlItemWithTitle

        /// <summary>
        /// Translates enum keys for the orientation and averaging combos; when it is null, the keys
        /// themselves are shown.
        /// </summary>
        public event DelegateIdentToText IdentToText = null;

        #endregion

        #region Variables

        // variables
        private SensorsSetup sensorsConfigApp = null;

        #endregion

        #endregion

        #region Main

        public DlgSensorsConfig01()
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
                // A non-SensorsSetup argument makes the cast throw, and the method returns with
                // the controls unchanged.
                this.sensorsConfigApp = (SensorsSetup)obj;
            }
            catch
            {
                return;
            }

            // Интерфейс
            Enum02<SensorsSetup.EnumOrientation>.ToComboBox(this.DeviceOrientationType, this.sensorsConfigApp.sensorOrientation, 
                (strKey) => (IdentToText == null) ? strKey : IdentToText(strKey, ""));

            // Integer settings go straight into the numeric controls; any limits are left to those
            // controls.
            this.nudSpeed.ValueInt = this.sensorsConfigApp.sensorSpeed;

            this.cbQueueEnable.IsChecked = this.sensorsConfigApp.queueEnable;
            this.nudQueueItems.ValueInt = this.sensorsConfigApp.queueItems;
            Enum02<EnumEverageType>.ToComboBox(this.EverageType, this.sensorsConfigApp.everageType, 
                (strKey) => (IdentToText == null) ? strKey : IdentToText(strKey, ""));
            this.nudEverageCount.ValueInt = this.sensorsConfigApp.everageCount;
        }

        public void GetValues(object obj)
        {
            // Guards the case where SetValues never stored a setup, e.g. because its cast failed,
            // so nothing is written.
            if (this.sensorsConfigApp == null)
                return;

            // Интерфейс
            this.sensorsConfigApp.sensorOrientation = Enum02<SensorsSetup.EnumOrientation>.FromComboBox(this.DeviceOrientationType);
            this.sensorsConfigApp.sensorSpeed = this.nudSpeed.ValueInt;

            // IsChecked is bool?, so comparing with true maps both unchecked and null to false.
            this.sensorsConfigApp.queueEnable = this.cbQueueEnable.IsChecked == true;
            this.sensorsConfigApp.queueItems = this.nudQueueItems.ValueInt;

            this.sensorsConfigApp.everageType = Enum02<EnumEverageType>.FromComboBox(this.EverageType);
            this.sensorsConfigApp.everageCount = this.nudEverageCount.ValueInt;
        }

        #endregion
    }
}
