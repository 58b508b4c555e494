/*
 * Shows a modal grid of nearby Bluetooth devices and hands back the one the user double-clicks, or
 * null. A background inquiry fills the grid while the dialog is open, and a one-second timer
 * animates the Name column header until results arrive. BlueToothV01 opens a serial-port-service
 * connection to the address in TargetAddress and keeps its NetworkStream for subclasses. BTDevice
 * wraps a BluetoothDeviceInfo so the grid can bind to Name and group by Paired. The timer, the
 * column and the completion source are static and shared by every discovery call, and
 * DiscoverDevicesTask must run on the UI thread because it shows the dialog and schedules its
 * continuation on the current synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Net.Bluetooth;
using EvtaDor.DialogsWPF;
using System.Windows.Threading;
//-------------------------------------------------------------------------
namespace EvtaDor.IOPorts
{
//-------------------------------------------------------------------------
public class BlueToothVDiscoveryV01
{
/// <summary>
/// The timer appends seconds % 4 characters of HeaderText2, so the header cycles through zero to
/// three dots.
/// </summary>
private const string HeaderText = "[Zařízení v dosahu] ", HeaderText2 = "...";
private static int seconds = 0;
private static DispatcherTimer timer = null;
private static DataGridTextColumn columnName=null;
/// <summary>
/// Each discovery call replaces this with a new source, and the double-click handler completes
/// whichever one is current.
/// </summary>
private static TaskCompletionSource<BTDevice> task = null;
//-------------------------------------------------------------------------
static BlueToothVDiscoveryV01()
{
timer = new DispatcherTimer();
// Only one column is created, and every dialog reuses it; each dialog removes it again before
// closing so the next grid can take it.
columnName = new DataGridTextColumn() { Header = HeaderText, Width = new DataGridLength(200, DataGridLengthUnitType.Auto), Binding = new Binding("Name") };
task = null;
timer.Interval = TimeSpan.FromSeconds(1);
timer.Tick += TimerOnTick;
}
//-------------------------------------------------------------------------
private static void TimerOnTick(

object sender,
EventArgs e)
{
seconds++;
// For example, at seconds = 5 the suffix is Substring(0, 1), a single dot; at seconds = 4 it is
// empty.
columnName.Header = HeaderText + " Hledají se " + HeaderText2.Substring(0, seconds % 4);
}
//-------------------------------------------------------------------------
public static async Task<BTDevice> DiscoverDevices()
{
return await DiscoverDevicesTask();
}
//-------------------------------------------------------------------------
public static BluetoothAddress LocalMacAddress(int index = 0)
{
return BluetoothRadio.Default.LocalAddress;
}

//-------------------------------------------------------------------------
public static Task<BTDevice> DiscoverDevicesTask()
{
seconds = 0;

timer.Start();
task = new TaskCompletionSource<BTDevice>();
try
{
DlgSimpleDataGrid dlgSimpleDataGrid = new DlgSimpleDataGrid();
GroupStyle GS;

List<BTDevice> devicesBT = new List<BTDevice>();
var bluetoothClient = new BluetoothClient();
// Requests up to 255 devices on a worker thread; the found devices are shown back on the UI thread
// when discovery completes.
Task.Run(() => bluetoothClient.DiscoverDevices(255)).ContinueWith(t =>
{
// If the inquiry faulted, the list stays empty and the header reports a count of 0.
if (t.Status == TaskStatus.RanToCompletion)
  foreach (var deviceInfo in t.Result) devicesBT.Add(new BTDevice() {bluetoothDeviceInfo = deviceInfo});
// The continuation runs on the UI context, so it can only run while ShowDialog is pumping messages
// or after the dialog returns. Once the method has set the captured variable to null, the UI
// updates are skipped but the timer is still stopped.
if (dlgSimpleDataGrid != null && dlgSimpleDataGrid.IsVisible == true)
{
ListCollectionView collectionView = new ListCollectionView(devicesBT);
collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Paired"));
dlgSimpleDataGrid.DG.ItemsSource = collectionView;
columnName.Header = HeaderText + "Nalezeno: " + devicesBT.Count.ToString();
// The column switches to star width only when there are rows to fill the grid.
if (devicesBT.Count>0) columnName.Width = new DataGridLength(200, DataGridLengthUnitType.Star);
}
timer.Stop();
}, TaskScheduler.FromCurrentSynchronizationContext());

 devicesBT.Clear();
 dlgSimpleDataGrid.WindowStartupLocation = WindowStartupLocation.CenterScreen;
 dlgSimpleDataGrid.Width = SystemParameters.PrimaryScreenWidth * 0.7;
 dlgSimpleDataGrid.Height = SystemParameters.PrimaryScreenHeight * 0.8;
     // The group header binds to the group's Name, which is the Paired text used by the
     // PropertyGroupDescription.
     GS = new GroupStyle();
     GS.HeaderTemplate = new DataTemplate();
     GS.HeaderTemplate.VisualTree = new FrameworkElementFactory(typeof(TextBlock));
     GS.HeaderTemplate.VisualTree.SetBinding(TextBlock.TextProperty, new Binding("Name"));
     GS.HeaderTemplate.VisualTree.SetValue(TextBlock.ForegroundProperty, Brushes.Blue);
     GS.HeaderTemplate.VisualTree.SetValue(TextBlock.BackgroundProperty, Brushes.LightGreen);
     dlgSimpleDataGrid.DG.GroupStyle.Add(GS);
 dlgSimpleDataGrid.DG.IsReadOnly = true;
 // Only the shared Name column is shown.
 dlgSimpleDataGrid.DG.AutoGenerateColumns = false;
 columnName.Header = HeaderText + " Hledají se " + HeaderText2;
 columnName.Width = new DataGridLength(200, DataGridLengthUnitType.Auto);
 dlgSimpleDataGrid.DG.Columns.Add(columnName);
 dlgSimpleDataGrid.DG.CanUserAddRows = dlgSimpleDataGrid.DG.CanUserDeleteRows = false;
 // Setting DialogResult to true closes the dialog. ShowDialog then returns true, and the null
 // result below is skipped. The caller receives a new BTDevice that shares the selected device's
 // info.
 dlgSimpleDataGrid.DG.MouseDoubleClick += (sender2, e2) => 
 {
     if (dlgSimpleDataGrid.DG.SelectedItem == null) return;
     BTDevice device = dlgSimpleDataGrid.DG.SelectedItem as BTDevice;
     dlgSimpleDataGrid.DialogResult = true;
     task.SetResult(new BTDevice(){bluetoothDeviceInfo = device.bluetoothDeviceInfo});
 };
 dlgSimpleDataGrid.DG.FontSize = 40;
 dlgSimpleDataGrid.DG.FontWeight = FontWeights.Bold;
 // This blocks until the dialog closes. Closing without a double-click gives false, and the task
 // completes with null.
 bool? dialog = dlgSimpleDataGrid.ShowDialog();
 if (dialog == false)
 {
     task.SetResult(null);
 }
 // A DataGrid column can belong to only one grid, so the static column is detached here to allow
 // the next call to add it.
 dlgSimpleDataGrid.DG.Columns.Clear();
 dlgSimpleDataGrid.Close();
 // The continuation captures this variable, so nulling it stops a late discovery result from
 // touching the closed dialog.
 dlgSimpleDataGrid = null;
 bluetoothClient.Dispose();
 }
 catch (Exception)
 {
     // TrySetResult is used because the result may already have been set before the exception
     // occurred.
     task.TrySetResult(null);
 }
 // On the paths shown, the task has already completed by now, so awaiting it does not wait any
 // further.
 return task.Task ;
}
//-------------------------------------------------------------------------
}
//-------------------------------------------------------------------------
public class BlueToothV01
{
/// <summary>
/// This field is null before Start, after a failed Start and after Stop, and IsConnected reports
/// false in each of those cases.
/// </summary>
protected BluetoothClient localClient=null;

protected System.Net.Sockets.NetworkStream ns = null;
private const string devicePIN="1234";//pin of bt device for pairing (mobile phone and from it paired device must be same)
//-------------------------------------------------------------------------
public BlueToothV01()
{
}
//-------------------------------------------------------------------------
public bool IsConnected
{
get
{
if (localClient != null)
  return localClient.Connected;
return false;
}
}
//-------------------------------------------------------------------------
bool PairThisDevice(BluetoothDeviceInfo device, string pin)
{
 return BluetoothSecurity.PairRequest(device.DeviceAddress,pin);
}
string bAdr;
public string TargetAddress { get => bAdr; set => bAdr=value; }
//-------------------------------------------------------------------------
public bool Start()
{
localClient = null;
ns = null;
// Each Start creates a new client and leaves ns null until the connection succeeds.
localClient = new BluetoothClient();
try
{
// A null or malformed TargetAddress (the default "---") fails here and returns false like a failed
// connection.
BluetoothAddress adr= BluetoothAddress.Parse(TargetAddress);
// The connect call blocks until the serial-port service on the target device accepts the
// connection or fails.
localClient.Connect(adr, BluetoothService.SerialPort);
}

catch (Exception e)
{
    // On failure, the exception text and a fixed error box are shown. The client is then disposed
    // and nulled so that IsConnected returns false.
    MessageBox.Show(e.ToString());
    MessageBox.Show("Spojeni se nepodarilo navazat !", "!!! Chyba spojeni !!!");
    localClient.Close();
    localClient.Dispose();
    localClient = null;
    return false;
}
// The stream is taken only from a connected client; otherwise ns stays null.
if (localClient != null && localClient.Connected == true)
ns = localClient.GetStream();
return localClient.Connected;
}
//-------------------------------------------------------------------------
protected void  Stop()
{
if (ns != null)
{
// The stream is flushed and closed before the client, so pending bytes are written first.
ns.Flush();
ns.Close();
ns.Dispose();
ns = null;
}
if (localClient != null)
{
localClient.Close();
localClient.Dispose();
localClient = null;
}
}
//-------------------------------------------------------------------------
}
//-------------------------------------------------------------------------
public class BTDevice
{
/// <summary>
/// Name and Paired both read through bluetoothDeviceInfo, so it must be set before the grid binds
/// to them.
/// </summary>
public string Name { get { return bluetoothDeviceInfo.DeviceName; } }
/// <summary>
/// The leading spaces are part of the group header text shown in the discovery grid.
/// </summary>
public string Paired { get { return bluetoothDeviceInfo.Authenticated ? "   Spárovaná zařízení" : "   Nespárovaná zařízení";}}
public BluetoothDeviceInfo bluetoothDeviceInfo=null;
public string GetAddresStr()
{
if (bluetoothDeviceInfo==null) return null;
byte[] btAddress = bluetoothDeviceInfo.DeviceAddress.ToByteArray();
StringBuilder sb = new StringBuilder();
// The bytes are written from index 5 down to 0. For example, bytes 01 02 03 04 05 06 give
// "06:05:04:03:02:01".
for (int i = 5; i >= 0; i--)
{
sb.Append(btAddress[i].ToString("X2")).Append(":");//HEX FORMAT
}
// This drops the trailing colon added after the last byte.
sb.Remove(sb.Length - 1, 1);
return sb.ToString();
}
}
//-------------------------------------------------------------------------
}
