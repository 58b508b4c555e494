/*
 * Dialog that lists the attached FTDI devices when it loads, preselects the first one and returns
 * the chosen FTDIDeviceInfo after the default button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using EvtaDor.USB.FTDI;

namespace ObmeVel
{
    /// <summary>
    /// Interaktionslogik für DlgDeviceSelect.xaml
    /// </summary>
    public partial class DlgDeviceSelect : Window
    {
        public DlgDeviceSelect()
        {
            InitializeComponent();
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            // Null when no devices exist; Items is never null in WPF, so the count then shows "0".
            FTDIDeviceInfo[] devs = FTDIHigh.GetDeviceInfos(null, null);
            
            Sensors.ItemsSource = devs;
            SensorsCount.Content = (Sensors.Items != null) ? Sensors.Items.Count.ToString() : "-";
            if ((Sensors.Items != null) && Sensors.Items.Count > 0)
            {
                Sensors.SelectedIndex = 0;
            }
        }

        private void ButtonDefaultOnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public FTDIDeviceInfo SelectedItem
        {
            get
            {
                // Null when nothing is selected.
                return (FTDIDeviceInfo) Sensors.SelectedItem;
            }
        }
    }
}
