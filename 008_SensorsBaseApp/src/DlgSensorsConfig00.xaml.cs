using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.IO.Ports;

using ObmeVel;

using EvtaDor;

using EvtaDor.DialogsWPF;
using EvtaDor.Enum;
using EvtaDor.Delegates;
using EvtaDor.GUIControls;

using EvtaDor.USB.FTDI;
using EvtaDor.IOPorts;

namespace SensorsBaseApp
{
    /// <summary>
    /// Interaction logic for DlgSensorsConfig00.xaml
    /// </summary>
    public partial class DlgSensorsConfig00 : UserControl, ITabControlItemgInfoUserControl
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

        public DlgSensorsConfig00()
        {
            InitializeComponent();
        }
        
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Interface

        /// <summary>
        /// Copies the settings object into the page controls. If obj is not a SensorsSetup the cast
        /// throws and the page keeps its previous object, so later handlers and GetValues act on
        /// that one, or on null if none was ever set.
        /// </summary>
        public void SetValues(object obj)
        {
            try
            {
                this.sensorsConfigApp = (SensorsSetup)obj;
            }
            catch
            {
                return;
            }

            // Интерфейс
            Enum02<SensorsSetup.EnumConnectType>.ToComboBox(this.ConnectType, this.sensorsConfigApp.connectType, (strKey) => (IdentToText == null) ? strKey : IdentToText(strKey, ""));

            // Последовательный порт
            COMPortsAvailable();
            // Setting Text chooses the matching port name from the list just filled. A stored port
            // that is not present at the moment stays as text only, and SelectedItem is then null.
            this.COMPort.Text = this.sensorsConfigApp.sensorComPort;
            Enum02<SerialPortV01.EnumBaudRate>.ToComboBox(this.COMPortSpeed, this.sensorsConfigApp.sensorComPortSpeed, (strKey) => (IdentToText == null) ? strKey : IdentToText(strKey, ""));

            // USB порт
            this.USBFTDIDesc.Text = this.sensorsConfigApp.sensorUSBFTDIDesc;
            this.USBFTDIIdent.Text = this.sensorsConfigApp.sensorUSBFTDIIdent;
            Enum02<SerialPortV01.EnumBaudRate>.ToComboBox(this.USBFTDISpeed, this.sensorsConfigApp.sensorUSBFTDISpeed, (strKey) => (IdentToText == null) ? strKey : IdentToText(strKey, ""));

            // BlueTooth порт
            this.BlueToothName.Text = this.sensorsConfigApp.sensorBlueToothName;
            this.BlueToothAddr.Text = this.sensorsConfigApp.sensorBlueToothAddr;
        }

        /// <summary>
        /// Writes the controls back into the object given to SetValues; obj is ignored. Calling it
        /// before SetValues has succeeded dereferences a null field.
        /// </summary>
        public void GetValues(object obj)
        {
            // SelectedItem is the "---" string when the placeholder is chosen, and that is stored as
            // the port name. It is null when nothing in the list is selected, as for a stored port
            // that is not present now, and then the stored port name is kept.
            this.sensorsConfigApp.connectType = Enum02<SensorsSetup.EnumConnectType>.FromComboBox(this.ConnectType);
            this.sensorsConfigApp.sensorComPort = (string)this.COMPort.SelectedItem ?? this.sensorsConfigApp.sensorComPort;
            this.sensorsConfigApp.sensorComPortSpeed = Enum02<SerialPortV01.EnumBaudRate>.FromComboBox(this.COMPortSpeed);

            this.sensorsConfigApp.sensorUSBFTDIDesc = this.USBFTDIDesc.Text;
            this.sensorsConfigApp.sensorUSBFTDIIdent = this.USBFTDIIdent.Text;
            this.sensorsConfigApp.sensorUSBFTDISpeed = Enum02<SerialPortV01.EnumBaudRate>.FromComboBox(this.USBFTDISpeed);

            this.sensorsConfigApp.sensorBlueToothName = this.BlueToothName.Text;
            this.sensorsConfigApp.sensorBlueToothAddr = this.BlueToothAddr.Text;
        }

        #endregion

        #region DialogActions

        /// <summary>
        /// Fires whenever the combo selection changes, including while SetValues fills it. Only the
        /// group box for the chosen connection stays enabled; GetValues stores the choice.
        /// </summary>
        private void ConnectTypeOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var connectType = Enum02<SensorsSetup.EnumConnectType>.FromComboBox(this.ConnectType);
            this.gbSerialPort.IsEnabled = (connectType == SensorsSetup.EnumConnectType.COM);
            this.gbUSNFTDI.IsEnabled = (connectType == SensorsSetup.EnumConnectType.USBFTDI);
            this.gbBlueTooth.IsEnabled = (connectType == SensorsSetup.EnumConnectType.BlueTooth);
        }

        private void COMPortOnDropDownOpened(object sender, EventArgs eventArgs)
        {
            // Находим все свободные порты
            COMPortsAvailable();
        }

        /// <summary>
        /// Rebuilds the port list from the ports present now. The first item, "---", stands for no
        /// port.
        /// </summary>
        private void COMPortsAvailable()
        {
            // Clearing empties the current selection, so the port picked earlier is selected again
            // below when it is still present.
            var selectedPort = this.COMPort.SelectedItem;
            this.COMPort.Items.Clear();

            this.COMPort.Items.Add("---");

            foreach (var serialPortName in SerialPort.GetPortNames())
            {
                this.COMPort.Items.Add(serialPortName);
            }
            this.COMPort.SelectedItem = selectedPort;
        }

        /// <summary>
        /// Opens the FTDI device picker as a modal window. Description and serial number are copied
        /// only when the dialog returns true and it has a selected device.
        /// </summary>
        private void USBFTDIFindOnClick(object sender, RoutedEventArgs e)
        {
            DlgDeviceSelect dlgDeviceSelect = new DlgDeviceSelect();
            dlgDeviceSelect.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (dlgDeviceSelect.ShowDialog() == true)
            {
                // Копируем устройство
                FTDIDeviceInfo ftdiDeviceInfo = dlgDeviceSelect.SelectedItem;
                if (ftdiDeviceInfo != null)
                {
                    this.USBFTDIDesc.Text = ftdiDeviceInfo.Description;
                    this.USBFTDIIdent.Text = ftdiDeviceInfo.SerialNumber;
                }
            }
        }

        /// <summary>
        /// async void, so an exception thrown by discovery goes to the dispatcher rather than to
        /// the caller. The fields are left unchanged when no device comes back.
        /// </summary>
        private async void BlueToothFindOnClick(object sender, RoutedEventArgs e)
        {
            // Находим устройства
            var deviceSelected = await BlueToothVDiscoveryV01.DiscoverDevices();
            if (deviceSelected != null)
            {
                this.BlueToothName.Text = deviceSelected.Name;
                this.BlueToothAddr.Text = deviceSelected.GetAddresStr();
            }
        }
        #endregion
    }
}
