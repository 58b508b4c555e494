/*
 * A WPF dialog that edits parts of the framework configuration: user code and login, monitor type
 * and parameters, user contact details, and a message sent to the server. The caller sets
 * Framework first, then ConfigEnable, whose setter reads the framework's stored settings into the
 * controls and shows or selects tabs by flag. The monitor combo boxes start with only the stored
 * choice and are swapped for lists loaded from server XML files when their drop-downs open or
 * close. Login state is read from the static UserAndPswd and decides which user controls are
 * enabled and how the status label looks. OKButtonClick copies control values back into the
 * framework objects for each enabled section and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;

using FrameworkWIN.Common;
using FrameworkClasses.Common;
using EvtaDor.Graphics;

namespace FrameworkClasses.GUI
{
	/// <summary>
	/// Slouží pro registraci uživatelského jména, hesla, specifikaci místa připojení a nastavení monitoru.
	/// </summary>
    public partial class DlgFrameworkConfig : System.Windows.Window {
        /// <summary>
        /// Flags chosen through ConfigEnable; OKButtonClick reads them again to decide which
        /// sections to write back, so with the default None nothing is saved.
        /// </summary>
        FrameworkConstants.EnumConfigEnable configEnable = FrameworkConstants.EnumConfigEnable.None;
        /// <summary>
        /// Stays null until the Framework setter runs, and almost every handler dereferences it.
        /// </summary>
        FrameworkCommon framework = null;

        /// <summary>
        /// Cache of the server's monitor type list; null means not loaded yet, so only the first
        /// opening of the types drop-down loads it.
        /// </summary>
        MonitorsTypesAndFiles monitorTypeFiles = null;

        /// <summary>
        /// Only builds the XAML; Framework and then ConfigEnable must be set before the dialog is
        /// shown.
        /// </summary>
        public DlgFrameworkConfig() {
            InitializeComponent();
        }

        private void itemLoaded_Loaded(object sender, RoutedEventArgs e) {
            // Each control wired to this handler gets its text from
            // FrameworkCommon.GetTextToControl when it loads.
            FrameworkCommon.GetTextToControl((Control)sender, "FW", "FW");
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Write-only; it has to be assigned before ConfigEnable, whose setter reads
        /// this.framework.
        /// </summary>
        public FrameworkCommon Framework {
            set { this.framework = value; }
        }

        /// <summary>
        /// True while cbUserLoggedYes_Checked resets CodeEnable.IsChecked itself, so a handler call
        /// raised by that change skips the login check; the handler clears it at its end.
        /// </summary>
        bool skip = false;

		/// <summary>
		/// Nastavuje, které části konfigurace jsou zobrazeny.
		/// </summary>
		public FrameworkConstants.EnumConfigEnable ConfigEnable {
            // Flags may be combined. Each matching section overwrites Title, so Message beats
            // Monitor, which beats UserCode.
            set {
                this.configEnable = value;

                if((configEnable & FrameworkConstants.EnumConfigEnable.UserCode) != 0) {
                    this.Title = FrameworkCommon.GetText(FrameworkConstants.TextConstsFramework.CfgBasicTitle, null, null, null, FrameworkCommon.EnumGetText.NNN);

                    // Each combo box gets a one-item array holding only the stored value, and
                    // index 0 shows it.
                    this.cbTargetArea.ItemsSource        = new string[] { this.framework.mainConfig.targetArea};
                    this.cbTargetLocation.ItemsSource    = new string[] { this.framework.mainConfig.targetLocation};
                    this.cbTargetArea.SelectedIndex      = 0;
                    this.cbTargetLocation.SelectedIndex  = 0;

                    this.tbUserIdent.Text          = this.framework.userSetupCommun.Items.userIdent;
                    this.tbPassword.Text           = this.framework.userSetupCommun.Items.userPswd;
                    CodeEnable.IsChecked           = this.framework.userSetupCommun.Items.userLoggedYes;
                    // DataSendEnable is loaded only for a logged-in user; otherwise it keeps the
                    // value it already had.
                    if(this.framework.userSetupCommun.Items.userLoggedYes) {
                        DataSendEnable.IsChecked   = this.framework.userSetupCommun.Items.userDataSend;
                    }
                    EnableItemsAreaAndLocationAndIdentAndPass();
                }

                if((configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0) {
                    this.Title = FrameworkCommon.GetText(FrameworkConstants.TextConstsFramework.CfgApplicationTitle, null, null, null, FrameworkCommon.EnumGetText.NNN);
                    // A one-entry list built from the stored type lets the combo show the current
                    // choice before the server list is loaded in cbMonitorTypes_DropDownOpened.
                    cbMonitorTypes.ItemsSource = new List<MonitorsType>() {new MonitorsType() { monitorsType = this.framework.SetupMonitor.monitorType} };
                    cbMonitorTypes.SelectedIndex = 0;
                    cbMonitorNames.ItemsSource = new List<MonitorParams>() { new MonitorParams(this.framework.SetupMonitor.monitorParams) { stored = true} };
                    cbMonitorNames.SelectedIndex = 0;
                    // A null sender makes cbMonitorName_DropDownClosed copy the stored resolution
                    // and size into the fields even for an entry starting with
                    // MonitorParams.vlastni, which a user-closed drop-down would leave untouched.
                    cbMonitorName_DropDownClosed(null, null);
                    EnableDisableParams(this.framework.SetupMonitor.monitorParams);
                    nudPacDist.ValueInt = this.framework.SetupMonitor.patientDistance;
                }
                if((configEnable & FrameworkConstants.EnumConfigEnable.Message) != 0) {
                    this.Title = FrameworkCommon.GetText(FrameworkConstants.TextConstsFramework.CfgMessageTitle, null, null, null, FrameworkCommon.EnumGetText.NNN);
                }
                if((configEnable & FrameworkConstants.EnumConfigEnable.UserInfo) != 0) {
                    tbUserInfoName.Text     = this.framework.userSetupInfo.Items.Name;
                    tbUserInfoContact.Text  = this.framework.userSetupInfo.Items.Contact;
                    tbUserInfoAddress.Text  = this.framework.userSetupInfo.Items.Address;
                }

                // A tab is visible only when its flag is set.
                TabDevelopCode .Visibility      =((configEnable & FrameworkConstants.EnumConfigEnable.DevelopCode) != 0) ? Visibility.Visible : Visibility.Collapsed;
                TabUserInfo    .Visibility      =((configEnable & FrameworkConstants.EnumConfigEnable.UserInfo   ) != 0) ? Visibility.Visible : Visibility.Collapsed;
                TabMessageToServer.Visibility   =((configEnable & FrameworkConstants.EnumConfigEnable.Message    ) != 0) ? Visibility.Visible : Visibility.Collapsed;
                TabUserCode.Visibility          =((configEnable & FrameworkConstants.EnumConfigEnable.UserCode   ) != 0) ? Visibility.Visible : Visibility.Collapsed;

                TabMonitor .Visibility          =((configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0) ? Visibility.Visible : Visibility.Collapsed;

                // The assignments run in this order, so with several flags set the last one that
                // gets true stays selected; for example, Monitor plus UserCode ends on
                // TabUserCode.
                TabDevelopCode.IsSelected       =((configEnable & FrameworkConstants.EnumConfigEnable.DevelopCode) != 0);
                TabUserInfo.IsSelected          =((configEnable & FrameworkConstants.EnumConfigEnable.UserInfo)    != 0);
                TabMonitor.IsSelected           =((configEnable & FrameworkConstants.EnumConfigEnable.Monitor)     != 0);
                TabUserCode.IsSelected          =((configEnable & FrameworkConstants.EnumConfigEnable.UserCode)    != 0);
                TabMessageToServer.IsSelected   =((configEnable & FrameworkConstants.EnumConfigEnable.Message)     != 0);
            }
        }

        /// <summary>
        /// Unless the credentials are preset or skip is set, the checkbox and typed credentials are
        /// copied into userSetupCommun and checked by UserAndPswd.UserCheck with the app code and
        /// current date. Any resulting state below LoggedOK unchecks the box and clears
        /// userLoggedYes again.
        /// </summary>
        private void cbUserLoggedYes_Checked(object sender, RoutedEventArgs e) {
            if(!UserAndPswd.preSet && !skip) {
                framework.userSetupCommun.Items.userLoggedYes   = CodeEnable.IsChecked.Value;
                framework.userSetupCommun.Items.userIdent       = tbUserIdent.Text;
                framework.userSetupCommun.Items.userPswd        = tbPassword.Text;
                UserAndPswd.UserCheck(framework.AppNameCode, framework.dateTimeActual, framework.userSetupCommun.Items);
                if(UserAndPswd.actualUserState < FrameworkConstsBase.EnumUserState.LoggedOK) {
                    skip = true;
                    CodeEnable.IsChecked = framework.userSetupCommun.Items.userLoggedYes = false;
                }
            }
            EnableItemsAreaAndLocationAndIdentAndPass();
            skip = false;
        }

        /// <summary>
        /// Refreshes the user controls from UserAndPswd's state. Ident and password stay editable
        /// only below LoggedOK, and the checkboxes only below Active, both only when not preset.
        /// For example, LoggedOK gives locked credentials, usable checkboxes and a green label;
        /// Active locks everything, turns the label blue and unchecks data sending.
        /// </summary>
        private void EnableItemsAreaAndLocationAndIdentAndPass() {
            tbUserIdent.IsEnabled = tbPassword.IsEnabled = (UserAndPswd.actualUserState < FrameworkConstsBase.EnumUserState.LoggedOK && !UserAndPswd.preSet);
            CodeEnable.IsEnabled = DataSendEnable.IsEnabled = (UserAndPswd.actualUserState < FrameworkConstsBase.EnumUserState.Active && !UserAndPswd.preSet);
            if(UserAndPswd.actualUserState == FrameworkConstsBase.EnumUserState.LoggedPreSet) {
                CodeEnable.IsChecked = true;
            }
            // The label text key is built from the enum name, so state LoggedOK looks up
            // "FWUserStateLoggedOK".
            String text = FrameworkCommon.GetText("FWUserState" + UserAndPswd.actualUserState.ToString(), null, null, null, FrameworkCommon.EnumGetText.NNN);
            if(UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedPreSet) {
                // From LoggedPreSet up, the masked user type is appended in brackets, looked up
                // the same way with the "FWUserType" prefix.
                text = text + " [" + FrameworkCommon.GetText("FWUserType" + (UserAndPswd.actualUserType & FrameworkConstsBase.EnumUserType.UserTypeMask).ToString(), null, null, null, FrameworkCommon.EnumGetText.NNN) + "]";
            }
            lCorrect.Content = text;
            lCorrect.Foreground = EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Black);
            // The colours nest by rising state: black below LoggedTimeOut, then red, purple from
            // LoggedPreSet, green from LoggedOK and blue from Active, each later test overriding
            // the earlier one.
            if(UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedTimeOut) {
                lCorrect.Foreground = EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Red);
                if(UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedPreSet) {
                    lCorrect.Foreground = EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Purple);
                    if(UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedOK) {
                        lCorrect.Foreground = EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Green);
                        if(UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.Active) {
                            lCorrect.Foreground = EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Blue);
                        }
                    }
                }
            }
            // Data sending stays checked only in exactly LoggedOK; every other state, Active
            // included, clears it.
            if(UserAndPswd.actualUserState != FrameworkConstsBase.EnumUserState.LoggedOK) {
                DataSendEnable.IsChecked = false;
            }
        }

        private void bLocalSetupDataDir_Click(object sender, RoutedEventArgs e) {
            // Shows a single-file picker over all file types.
            OpenFileDialog openOne = new OpenFileDialog() { InitialDirectory = "", Multiselect = false, Filter = "All files (*.*)|*.*", FilterIndex = 1, };
            openOne.ShowDialog();
        }

        /// <summary>
        /// The list is loaded from the server only once, on the first opening of the drop-down, and
        /// then kept in monitorTypeFiles.
        /// </summary>
        private async void cbMonitorTypes_DropDownOpened(object sender, EventArgs e) {
            if(monitorTypeFiles == null) {
                monitorTypeFiles = await framework.ServerAppDataFiles.LoadFileAsXmlClass<MonitorsTypesAndFiles>("10MonitorConfig", "MonitorsTypes.xml");
                // Clearing ItemsSource first drops the one-entry placeholder list before the
                // loaded list is bound.
                cbMonitorTypes.ItemsSource = null;
                cbMonitorTypes.ItemsSource = monitorTypeFiles.monitorsFiles;
                cbMonitorTypes.SelectedIndex = 0;
                try {
                    // First throws when no item's text equals the stored type; the catch then
                    // falls back to the first entry.
                    cbMonitorTypes.SelectedItem = monitorTypeFiles.monitorsFiles.First(item => item.ToString() == this.framework.SetupMonitor.monitorType);
                } catch {
                    cbMonitorTypes.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// For the selected type, the parameter file named monitorsFile + ".xml" is loaded the
        /// first time and cached on the type object. The extra entry is inserted at index 0 only at
        /// that load, so later closings reuse the list without adding it again.
        /// </summary>
        private async void cbMonitorType_DropDownClosed(object sender, EventArgs e) {
            MonitorsType monitorsType = (MonitorsType)cbMonitorTypes.SelectedItem;
            if(monitorsType.monitorsParams == null) {
                monitorsType.monitorsParams = await framework.ServerAppDataFiles.LoadFileAsXmlClass<MonitorsParams>("10MonitorConfig", monitorsType.monitorsFile + ".xml");
                monitorsType.monitorsParams.Monitors.Insert(0, new MonitorParams() { firm = "Vlastni nastaveni [ " + monitorsType.monitorsType + " ]" });
                PosibleMonitorAndParams(monitorsType.monitorsParams.Monitors);
            } else {
                PosibleMonitorAndParams(monitorsType.monitorsParams.Monitors);
            }
        }

        /// <summary>
        /// Rebinds the names combo and selects the entry whose text matches the stored parameters.
        /// With no match, index 0 is selected, which after a load in cbMonitorType_DropDownClosed
        /// is the inserted entry. The numeric fields are then enabled or disabled to suit.
        /// </summary>
        private void PosibleMonitorAndParams(List<MonitorParams> monitorsParams) {
            cbMonitorNames.ItemsSource = null;
            cbMonitorNames.ItemsSource = monitorsParams;
            try {
                cbMonitorNames.SelectedItem = monitorsParams.First(item => item.ToString() == this.framework.SetupMonitor.monitorParams.ToString());
            } catch {
                cbMonitorNames.SelectedIndex = 0;
            }
            EnableDisableParams((MonitorParams)cbMonitorNames.SelectedItem);
        }

        private void cbMonitorName_DropDownClosed(object sender, EventArgs e) {
            MonitorParams monitorParams = (MonitorParams)cbMonitorNames.SelectedItem;
            // An entry from the file overwrites the resolution and size fields. An entry starting
            // with MonitorParams.vlastni keeps what the user typed, except on the initial fill
            // from ConfigEnable, which passes a null sender.
            if(!monitorParams.firm.StartsWith(MonitorParams.vlastni) || sender == null) {
                nudResX.ValueInt = monitorParams.resWidth;
                nudResY.ValueInt = monitorParams.resHeight;
                nudSizeX.ValueDouble = monitorParams.sizeWidth;
                nudSizeY.ValueDouble = monitorParams.sizeHeight;
            }
            EnableDisableParams(monitorParams);
        }

        private void EnableDisableParams(MonitorParams monitorParams) {
            // The four fields are editable only for an entry whose firm starts with
            // MonitorParams.vlastni.
            nudResX.IsEnabled = nudResY.IsEnabled = nudSizeX.IsEnabled = nudSizeY.IsEnabled = monitorParams.firm.StartsWith(MonitorParams.vlastni);
        }

        private void btSendMessageClick(object sender, RoutedEventArgs e) {
            // Sends the typed text as a TechMsgUser message and empties the box.
            framework.DataToServer(FrameworkConstants.EnumCommunWithServer.TechMsgUser, null, tbMessage.Text);
            tbMessage.Text = String.Empty;
        }

        private void bUniversalStorageConfigClick(object sender, RoutedEventArgs e) {
            UniversalStorageLocal.Storage.Configure();
        }

        private void OKButtonClick(object sender, RoutedEventArgs e) {
            // Only enabled sections are written back. Data sending is not saved while the
            // credentials are preset.
            if((configEnable & FrameworkConstants.EnumConfigEnable.UserCode) != 0) {
                if(!UserAndPswd.preSet) {
                    framework.userSetupCommun.Items.userDataSend = DataSendEnable.IsChecked.Value;
                }
            }
            if((configEnable & FrameworkConstants.EnumConfigEnable.Monitor) != 0) {
                framework.SetupMonitor.monitorType = cbMonitorTypes.SelectedItem.ToString();
                // Stores the selected list object itself, so the edits below are made on that
                // object.
                framework.SetupMonitor.monitorParams = (MonitorParams)cbMonitorNames.SelectedItem;
                if(framework.SetupMonitor.monitorParams.ToString().StartsWith(MonitorParams.vlastni)) {
                    // Default unchecked casts truncate the values: a resolution of 70000 becomes
                    // 4464 as UInt16, and the sizes lose precision as float.
                    framework.SetupMonitor.monitorParams.resWidth   = (UInt16)nudResX.ValueInt;
                    framework.SetupMonitor.monitorParams.resHeight  = (UInt16)nudResY.ValueInt;
                    framework.SetupMonitor.monitorParams.sizeWidth  = (float)nudSizeX.ValueDouble;
                    framework.SetupMonitor.monitorParams.sizeHeight = (float)nudSizeY.ValueDouble;
                }
                framework.SetupMonitor.patientDistance = nudPacDist.ValueInt;
            }                        
            if((configEnable & FrameworkConstants.EnumConfigEnable.UserInfo) != 0) {
                framework.userSetupInfo.Items.Name    = tbUserInfoName.Text;
                framework.userSetupInfo.Items.Contact = tbUserInfoContact.Text;
                framework.userSetupInfo.Items.Address = tbUserInfoAddress.Text;
            }
            // Either branch sets DialogResult to true, which closes the dialog with a positive
            // result.
            if(configEnable == FrameworkConstants.EnumConfigEnable.Message) {
                DialogResult = true;
            } else {
                DialogResult = true;
            }
        }

        private void bCodeAndPassValid_Click(object sender, RoutedEventArgs e) {

        }
    }
}
