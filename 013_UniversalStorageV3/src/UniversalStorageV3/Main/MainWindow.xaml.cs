/*
 * Main window of the storage tool. It takes or builds a StorageMain, copies its SetupGlobal values
 * into the settings controls, and enables or disables tabs and buttons by lock flags. Most click
 * handlers pass the work to static helpers or to the storage object, whose reference in the
 * storage field is what they share. Edited paths and versions reach SetupGlobal only when Save is
 * clicked, while the selection color is written into SetupGlobal and the details viewer on every
 * change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DataUniversalWebOld;
using Microsoft.Win32;
using UniversalDataV3.Node;
using UniversalDataV3.ValuesInfos;
using UniversalStorageV3.Convert;
using UniversalStorageV3.ExportImport;
using UniversalStorageV3.FilesToStorage;
using UniversalStorageV3.Test;
using UniversalStorage.MatlabV1;
using UniversalStorageMainWIN.PelbevikScreen;
using UniversalStorageMainWIN.Histogram;
using EvtaDor.Collections;
using EvtaDor.Navigate;
using Color = System.Windows.Media.Color;

namespace UniversalStorageV3.Main
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set only by Init. Every handler reads it, so handlers assume a constructor has finished.
        /// </summary>
        private StorageMain storage = null;
        private ListAddRemove<string> deviceNames = new ListAddRemove<string>();
        private ListAddRemove<string> taskNames = new ListAddRemove<string>();

        /// <summary>
        /// Item flags use bits 0 to 10 and tab flags start at bit 16, so the two groups never share
        /// a bit and can be combined with the | operator.
        /// </summary>
        [Flags]
        public enum EnumLockItem : uint
        {
            None                    = 0,
            ButtonsSave             = 1 << 0,  // 1
            GlobalBrowse            = 1 << 1,  // 2
            GlobalBackup            = 1 << 2,  // 4
            GlobalImportExport      = 1 << 3,  // 8
            MainLocation            = 1 << 4,  // 16
            MainSettings            = 1 << 5,  // 32
            MainDevice              = 1 << 6,  // 64
            MainBackupDir           = 1 << 7,  // 128
            MainImportExportDir     = 1 << 8,  // 256
            XmlDatabaseDir          = 1 << 9,  // 512
            XmlMainNodeType         = 1 << 10, // 1024

            /// <summary>
            /// Worked value: 2 | 4 | 8 = 14. Init tests single bits, so passing this group locks
            /// each member flag it has a control for.
            /// </summary>
            TabGlobalItems = 
                GlobalBrowse | GlobalBackup | GlobalImportExport,

            /// <summary>
            /// Worked value: 16 + 32 + 64 + 128 + 256 = 496.
            /// </summary>
            TabSettingsItems =
                MainLocation | MainSettings | MainDevice | MainBackupDir | MainImportExportDir,

            /// <summary>
            /// Worked value: 512 + 1024 = 1536.
            /// </summary>
            TabXmlItems =
                XmlDatabaseDir | XmlMainNodeType,

            /// <summary>
            /// TabGlobal = 65536, the first bit above all item flags.
            /// </summary>
            TabGlobal  = 1 << 16,
            TabSettings= 1 << 17, // je zakazana zalozka Nastaveni
            TabGraphs  = 1 << 18, // je zakazana zalozka Grafy
            TabXml     = 1 << 19, // je zakazana zalozka Ulozeni do XML

        }

        /// <summary>
        /// Default startup: builds and opens its own storage, asks CheckProfileName for the profile
        /// name from an empty string, and locks nothing.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // This local hides the storage field; Init is what stores it in the field.
            StorageMain storage = new StorageMain
                                  {
                                      MainWindow = this
                                  };
            storage.Open();

            storage.ProfileName = storage.CheckProfileName(string.Empty);

            this.Init(storage, EnumLockItem.None);
        }
        /// <summary>
        /// Uses the storage exactly as passed; Open and CheckProfileName are not called here.
        /// </summary>
        public MainWindow(StorageMain storage, EnumLockItem lockItems)
        {
            InitializeComponent();
            Init(storage, lockItems);
        }

        /// <summary>
        /// Needs InitializeComponent to have run first, because it writes to the named controls.
        /// </summary>
        private void Init(StorageMain storage, EnumLockItem lockItems)
        {   
            this.storage = storage;
            Title = "UniversalStorage [ Profile: " + storage.ProfileName + " ]";


            tbXmlStoragePath.Text       = storage.SetupGlobal.xmlDatabaseDir;
            cbDefaultSubDir.IsChecked   = storage.SetupGlobal.xmlDefaultSubDir;

            // The combo holds the enum values themselves, which is why SaveConfigOnClick can cast
            // SelectedItem straight back to EnumStorageVersion.
            cbVersion.ItemsSource = Enum.GetValues(typeof(Constants.EnumStorageVersion));
            cbVersion.SelectedItem = storage.SetupGlobal.version;

            // GetAllProfiles is called once for each combo, so each one gets its own result.
            cbConverFrom.ItemsSource = storage.GetAllProfiles();
            cbConverTo.ItemsSource = storage.GetAllProfiles();

            // Locked items are disabled; the lock flags without a control here change nothing.
            tabGlobal.IsEnabled = (lockItems & EnumLockItem.TabGlobal) == 0;
            tabXml.IsEnabled = (lockItems & EnumLockItem.TabXml) == 0;
            tabGraphs.IsEnabled = (lockItems & EnumLockItem.TabGraphs) == 0;
            // Example: lockItems = TabXmlItems (1536) includes bit 512, so both the path button
            // and the edit checkbox are disabled.
            bXmlSelectPath.IsEnabled = cbXmlChangeEnable.IsEnabled = (lockItems & EnumLockItem.XmlDatabaseDir) == 0;
            bSaveConfig.IsEnabled = (lockItems & EnumLockItem.ButtonsSave) == 0;
            bViewerDetails.IsEnabled = bViewerTree.IsEnabled = (lockItems & EnumLockItem.GlobalBrowse) == 0;
            bExport.IsEnabled = (lockItems & EnumLockItem.GlobalImportExport) == 0;
        }

        /// <summary>
        /// The combo items are the PropertyInfo objects of Colors, and the selection is set from
        /// the stored name string.
        /// </summary>
        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            cbSelectColor.ItemsSource = (typeof(System.Windows.Media.Colors)).GetProperties();
            cbSelectColor.SelectedValue = storage.SetupGlobal.colorForSelectName;

            // The result is a Color, not a name. A stored name that ColorConverter does not
            // recognize makes this call throw.
            var colorName = (Color)ColorConverter.ConvertFromString(storage.SetupGlobal.colorForSelectName);

            storage.ViewerDetails.ColorForSelection = colorName;
        }

        private void WindowOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Clears the device name, device list and minimum level before browsing, so no filter from
        /// an earlier browse carries over.
        /// </summary>
        private void ViewerDetailsOnClick(object sender, RoutedEventArgs e)
        {
            storage.ViewerDetails.DeviceName        = string.Empty;
            storage.ViewerDetails.DeviceNames       = null;
            storage.ViewerDetails.MinLevel          = DataNodeBase.EnumType.Undefined;
            storage.ViewerDetails.Browse(string.Empty);
        }

        private void ViewerTreeOnClick(object sender, RoutedEventArgs e)
        {
            storage.ShowTreeStructure();
        }

        private void ConvertFileBrowseOnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
                         {
                             FileName = tbConvertFileName.Text
                         };
            // ShowDialog returns bool?, and .Value reads it directly. On cancel the textbox keeps
            // its previous text.
            if (!dialog.ShowDialog().Value)
                return;

            tbConvertFileName.Text = dialog.FileName;
        }

        /// <summary>
        /// ConvertMain is configured through static properties, so all four must be set before
        /// Process. An empty profile combo gives null here.
        /// </summary>
        private void ConvertProcessOnClick(object sender, RoutedEventArgs e)
        {
            ConvertMain.Storage = storage;
            ConvertMain.ProfileFrom = (string)cbConverFrom.SelectedItem;
            ConvertMain.ProfileTo = (string)cbConverTo.SelectedItem;
            ConvertMain.FileRules = tbConvertFileName.Text;
            ConvertMain.Process();
        }

        private void XmlSelectPathOnClick(object sender, RoutedEventArgs e)
        {
            // Unchecking the box disables the path textbox again through its binding. After
            // this, the path changes only through the dialog until the box is rechecked.
            cbXmlChangeEnable.IsChecked = false;

            // The dialog opens at the saved directory, not at whatever the textbox currently
            // shows.
            var view = new NavigatePath
                   {
                       NewFolderButtonEnable = false,
                       HeaderText = "Nastaveni adresare s 'ulozistem'",
                       DirPath = storage.SetupGlobal.xmlDatabaseDir
                   };
            if (view.Select() != System.Windows.Forms.DialogResult.OK)
                return;

            // The choice goes only into the textbox. SetupGlobal changes when Save is clicked.
            tbXmlStoragePath.Text = view.DirPath;
        }

        /// <summary>
        /// The selection color is already in SetupGlobal from its own handler, so it goes through
        /// SetupSave together with these three values.
        /// </summary>
        private void SaveConfigOnClick(object sender, RoutedEventArgs e)
        {
            storage.SetupGlobal.xmlDatabaseDir = tbXmlStoragePath.Text;
            storage.SetupGlobal.xmlDefaultSubDir = cbDefaultSubDir.IsChecked.Value;
            storage.SetupGlobal.version = (Constants.EnumStorageVersion)cbVersion.SelectedItem;
            storage.SetupSave();
        }

        private void LoadFromFilesOnClick(object sender, RoutedEventArgs e)
        {
            FromFilesToStorage.Test();
        }

        private void ExportClick(object sender, RoutedEventArgs e)
        {
            Export.ToTarget(storage, "Export");
        }

        private void TestShowTreeStructClick(object sender, RoutedEventArgs e)
        {
            TestMain.ShowTreeStruct();
        }

        private void TestStorageSaveClick(object sender, RoutedEventArgs e)
        {
            TestMain.StorageSave();
        }

        private void TestStorageLoadClick(object sender, RoutedEventArgs e)
        {
            TestMain.StorageLoad();
        }

        private void TestOneFileSaveClick(object sender, RoutedEventArgs e)
        {
            TestMain.OneFileSave();
        }

        private void TestOneFileLoadClick(object sender, RoutedEventArgs e)
        {
            TestMain.OneFileLoad();
        }

        private void TestCompareClick(object sender, RoutedEventArgs e)
        {
            TestMain.Compare();
        }

        private void bAndroidOnClick(object sender, RoutedEventArgs e)
        {
        }

        private void WebOldLoadDataOnClick(object sender, RoutedEventArgs e)
        {
            // vyber jdne od jednoho az do vice souboru
            // kazdy vybrany bude prevden a ulozen do aktualniho profilu

            var dlg = new OpenFileDialog
                          {
                              Multiselect = true
                          };

            // The dialog result is bool?. Comparing with true treats both false and null as a
            // cancel.
            if (dlg.ShowDialog() != true)
                return;

            var names = dlg.FileNames;
            var devicesV3 = new List<DataValueInfoDevice>();

            foreach (var s in names)
            {
                // All backslashes are stripped from the whole text before it is parsed.
                var all   = File.ReadAllText(s);
                            all   = new StringBuilder(all).Replace("\\", "").ToString();
                var deviceOld = DataUniversalWebOld.ToFromXml.ToFromXmlMain.XmlStringToDevice(all);

                // A null result means the file could not be read as an old device. The file is
                // reported and the loop moves on, so one bad file does not stop the rest.
                if (deviceOld != null)
                {
                    var deviceV3  = WebOldToV3.Convert<DataValueInfoDevice>(deviceOld);
                    devicesV3.Add(deviceV3);
                }
                else
                {
                    System.Windows.MessageBox.Show(s, "!!! Tento soubor se nepovedlo nacist !!!");
                }

            }

            // Saves in a single call with all converted devices, and only when at least one file
            // converted.
            if (devicesV3.Count > 0)
            {
                storage.SaveWithProgressDevices(devicesV3.ToArray());
            }
        }

        private void MatlabTestStartOnClick(object sender, RoutedEventArgs e)
        {
            Histogram01.Test01();
        }

        private void MatlabTestConfigOnClick(object sender, RoutedEventArgs e)
        {
            MatlabMain.Configure();
        }

        private void MatlabTestSelectOnClick(object sender, RoutedEventArgs e)
        {
        }

        private void MatlabTestDataOnClick(object sender, RoutedEventArgs e)
        {
        }

        private void HSCnv01OnClick(object sender, RoutedEventArgs e)
        {
            // Converts using the window's current storage.
            PelbevikScreenConvert.ConverV2ToV3(storage);
        }

        private void cbSelectColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null when the selection is cleared. Returning here leaves the
            // previous color in place.
            if (cbSelectColor.SelectedValue == null)
                return;

            // Takes effect at once in both SetupGlobal and the viewer, without waiting for Save.
            storage.SetupGlobal.colorForSelectName = (string)cbSelectColor.SelectedValue;

            var colorName = (Color)ColorConverter.ConvertFromString(storage.SetupGlobal.colorForSelectName);

            storage.ViewerDetails.ColorForSelection = colorName;
        }

    }
}
