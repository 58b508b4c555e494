using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using EvtaDor.Collections;
using EvtaDor.Delegates;
using EvtaDor.DialogsWPF;
using EvtaDor.DirsAndFiles;
using EvtaDor.FileStorage;
using EvtaDor.Server;
using EvtaDor.Setup;
using EvtaDor.Xml;
using FrameworkClasses.ModuleBase;
using FrameworkWIN.Common;
using UniversalDataV3.PersonalInfo;
using XUtil.FileStorage;
using static FrameworkClasses.Common.FrameworkConstants;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("ProjectTests")]

namespace FrameworkClasses.Common
{
    /// <summary>
    /// The framework a program creates and starts with Init(LayoutRoot): configs, texts, setups, the user licence
    /// check, task discovery, the main frame with the task menu and the running task (FrameworkCommon.GUI.cs).
    /// Paths: the bootstrap config lies beside the exe, the data root is AppFilesDataPath under it, the setups
    /// AppFilesSetupPath under the folder of their location type; the server is the local folder of the setting
    /// EVTADOR_SERVER_DIR (HttpServeDirAndFileUtils.ServerDirSetting).
    /// </summary>
    public partial class FrameworkCommon : IFrameworkTask
    {
        public enum EnumGetText { NNN, KeyInBrackes }

        static ManyKeyToText manyKeyToText = new ManyKeyToText();

        static readonly Dictionary<EnumCommunWithServer, string> serverDirs = new Dictionary<EnumCommunWithServer, string> {
            { EnumCommunWithServer.StartUpInfo, Directories.dirStartUp }, { EnumCommunWithServer.SetCodeInfo, Directories.dirSetCode },
            { EnumCommunWithServer.TechMsgApp, Directories.dirTechMsgApp }, { EnumCommunWithServer.TechMsgUser, Directories.dirTechMsgUser },
            { EnumCommunWithServer.Permission, Directories.dirPermission }, { EnumCommunWithServer.TaskData, Directories.dirTaskData },
            { EnumCommunWithServer.TaskScore, Directories.dirTaskScore } };

        public ConfigMain mainConfig = null;
        public SetupWrapper<SetupServer> userSetupCommun = null;
        public SetupWrapper<SupVisionInfo> userSetupInfo = null;
        public DateTime dateTimeActual = DateTime.Now;

        internal string dirBase = AppDomain.CurrentDomain.BaseDirectory;
        AppConfigMain appConfigMain = null;
        AppConfigSetup appConfigSetup = null;
        SetupWrapper<SetupMonitor> setupMonitor = null;
        SetupWrapper<UserSetupApp> userSetupApp = null;
        FrmModuleTasksConfig tasksInModule = null;
        GraphicsTheme theme = null;
        IModulesMain moduleMain = null;
        IFileStorage serverAppDataFiles = null, serverUserDataFiles = null;
        List<TabControlItemgInfo> tabConfigApp = new List<TabControlItemgInfo>();

        public string AppNameCode { get; set; }

        public Assembly AssemblyApplication { get; set; }

        public Window WinMain { get; set; }

        public event DalegatesUniversal.DelegateUniversalVoidToVoid OnAppConfigChanged;

        public void AddTaskTabConfigApp(TabControlItemgInfo[] tabConfigItems)
        {
            tabConfigApp.AddRange(tabConfigItems);
        }

        //--------------------------------------------------
        #region Boot

        string DataRoot
        {
            get { return Path.Combine(dirBase, appConfigMain.appFilesDataPath); }
        }

        /// <summary>
        /// The boot without the GUI: configs, setups, texts, theme, module tasks and their discovery, the user
        /// licence check, the local storage. False, after a message, when the bootstrap config is missing.
        /// </summary>
        internal bool Load(string mainConfigName)
        {
            appConfigMain = XmlSerialization.XmlFileToClass<AppConfigMain>(dirBase, mainConfigName ?? string.Empty);
            if (appConfigMain == null)
            {
                MessageBox.Show(NoMainConfigDlgText, NoMainConfigDlgHeader, MessageBoxButton.OK);
                return false;
            }
            appConfigMain.appLanguageActual = appConfigMain.appLanguages.Split(' ', ',', ';')[0];
            appConfigSetup = XmlSerialization.XmlFileToClass<AppConfigSetup>(dirBase, appConfigMain.appSetupName) ?? new AppConfigSetup();
            string dirConfigs = Path.Combine(DataRoot, Directories.dirMainConfigs);
            mainConfig = XmlSerialization.XmlFileToClass<ConfigMain>(dirConfigs, appConfigMain.appConfigName + ".xml") ?? new ConfigMain();
            dateTimeActual = DateTime.Now;

            userSetupCommun = SetupLoad<SetupServer>("UserSetupCommun");
            userSetupInfo = SetupLoad<SupVisionInfo>("UserSetupInfo");
            setupMonitor = SetupLoad<SetupMonitor>("SetupMonitor");
            userSetupApp = SetupLoad<UserSetupApp>("UserSetupApp");
            // A code holds for the area and location of the main config (the config dialog offers only these).
            SetupServer server = userSetupCommun.Items;
            server.targetArea = mainConfig.targetArea;
            server.targetLocation = mainConfig.targetLocation;
            if (mainConfig.settingsLocal.HasFlag(EnumSettingLocal.IdentAndPswdPreSet))
            {
                // The preset code is checked like a typed one.
                server.userIdent = mainConfig.userIdent;
                server.userPswd = mainConfig.userPswd;
                server.userLoggedYes = true;
            }

            // "@ … [task class] … (prefix)" lines give the text prefixes of tasks, framework tasks in the framework texts.
            Assembly frameworkAssembly = typeof(FrameworkCommon).Assembly;
            var none = new List<KeyAndValue<string, string>>();
            var prefixes = (manyKeyToText.Add(TextIdentFramework, TextFile(mainConfig.frameworkTextsFile), AssemblyApplication, frameworkAssembly) ?? none)
                .Concat(manyKeyToText.Add(TextIdentApplication, TextFile(mainConfig.moduleTextsFile), AssemblyApplication, frameworkAssembly) ?? none).ToList();
            if (!string.IsNullOrEmpty(mainConfig.graphicsThemeDirAndFile))
            {
                theme = XmlSerialization.XmlFileToClass<GraphicsTheme>(Path.Combine(DataRoot, Directories.dirMainThemes), mainConfig.graphicsThemeDirAndFile + ".xml");
            }
            tasksInModule = XmlSerialization.XmlFileToClass<FrmModuleTasksConfig>(dirConfigs, mainConfig.moduleItems + ".xml") ?? new FrmModuleTasksConfig();
            tasksInModule.sections = tasksInModule.sections ?? new List<FrmSection>();

            moduleMain = new ModuleMainBase();
            moduleMain.Init(this);
            foreach (TaskEntry entry in TaskEntries())
            {
                entry.textPrefix = prefixes.Where(p => p.Key == entry.taskName).Select(p => p.Value).FirstOrDefault();
                if (!string.IsNullOrEmpty(entry.frmTask.Texts))
                {
                    manyKeyToText.Add(entry.taskName, TextFile(entry.frmTask.Texts));
                }
            }

            serverAppDataFiles = new FileStorageLocal(DataRoot);
            serverUserDataFiles = new FileStorageLocal(Path.Combine(HttpServeDirAndFileUtils.ServerRoot, ServerAcces.srvDirUserData));
            UserAndPswd.UserCheck(AppNameCode, DateTimeActual, ServerSetup);
            // The server's permission record applies only to a user that the code check has logged.
            if (ServerCommunEnabled && mainConfig.settingsServer.HasFlag(EnumCommunWithServer.Permission)
                && UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedTimeOut)
            {
                UserAndPerms.userPermission = serverUserDataFiles.LoadFileAsXmlClass<UserPermission>(Directories.dirPermission, UserIdentUniform + ".xml").Result;
                UserAndPerms.CheckUserPermissionFromServer(server.userIdent, server.userPswd);
            }
            DataToServer(EnumCommunWithServer.StartUpInfo);
            UniversalStorageLocal.Init(GetDirSpecial(EnumDirSpecial.UniStoreSetup));
            return true;
        }

        /// <summary>
        /// The task entries of the module config that discovery resolved, in menu order (discovery has read the
        /// groups of every section and the blocks of every group left; a block may lack items).
        /// </summary>
        internal IEnumerable<TaskEntry> TaskEntries()
        {
            return from section in tasksInModule.sections
                   from grp in section.groups
                   from block in grp.blocks where block.tasks != null
                   from task in block.tasks.OfType<FrmTaskConfig>() where task.moduleItems != null
                   from entry in task.moduleItems select entry;
        }

        SetupWrapper<T> SetupLoad<T>(string name) where T : class, new()
        {
            var setup = new SetupWrapper<T>() { FilePath = GetDirSpecial(EnumDirSpecial.FrameworkSetup), FileName = name, LocationType = appConfigSetup.setupLocationFramework };
            setup.LoadOrCreate();
            return setup;
        }

        string TextFile(string name)
        {
            string file = string.IsNullOrEmpty(name) ? null : Path.Combine(DataRoot, Directories.dirMainConfigs, GetFileNameWithLanguageAndExtension(name, EnumExtensionType.TXT));
            return file != null && File.Exists(file) ? File.ReadAllText(file) : null;
        }

        string SetupDir(SpecialDirs.EnumLocationType locationType, params string[] dirs)
        {
            string root = SpecialDirs.GetDirectory(locationType); // none for InPath: the base folder
            return Path.Combine(new[] { string.IsNullOrEmpty(root) ? dirBase : root, appConfigMain.appFilesSetupPath }.Concat(dirs).ToArray());
        }

        #endregion

        //--------------------------------------------------
        #region Texts

        /// <summary>
        /// The text of a key: from the task's own table (the Texts file of its module item), then with textPrefix
        /// and then without it from the framework and the module tables. Missing: textDefault, else null (NNN)
        /// or "[key]" (KeyInBrackes).
        /// </summary>
        public static string GetText(string key, string taskName = null, string textPrefix = null, string textDefault = null, EnumGetText mode = EnumGetText.NNN)
        {
            string text = taskName == null ? null : manyKeyToText.GetTextFromKey(taskName, key);
            foreach (string textKey in textPrefix == null ? new[] { key } : new[] { textPrefix + key, key })
            {
                text = text ?? manyKeyToText.GetTextFromKey(TextIdentFramework, textKey) ?? manyKeyToText.GetTextFromKey(TextIdentApplication, textKey);
            }
            return text ?? textDefault ?? (mode == EnumGetText.KeyInBrackes ? "[" + key + "]" : null);
        }

        public static bool GetTextToControl(Control control, string ident, string identPrefix)
        {
            return manyKeyToText.ToControl(ident, control, identPrefix);
        }

        #endregion

        //--------------------------------------------------
        #region IFrameworkTask

        public string GetAuthorItems(string taskIdent, EnumAutorType autorType)
        {
            return autorType + " " + taskIdent + ": " + UserIdentUniform + " [" + UserType + "]";
        }

        public string GetDirSpecial(EnumDirSpecial dirType)
        {
            string docs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            switch (dirType)
            {
                case EnumDirSpecial.DocsDefault: return docs;
                case EnumDirSpecial.DocsApp: return Path.Combine(docs, mainConfig.appName);
                case EnumDirSpecial.FrameworkSetup: return SetupDir(appConfigSetup.setupLocationFramework, "Framework");
                case EnumDirSpecial.UniStoreSetup: return SetupDir(appConfigSetup.setupLocationFramework, "UniStore");
                case EnumDirSpecial.AppMainSetup: return SetupDir(appConfigSetup.setupLocationUser, mainConfig.appName);
                case EnumDirSpecial.AppTasksSetup: return SetupDir(appConfigSetup.setupLocationUser, mainConfig.appName, "Tasks");
                case EnumDirSpecial.NoneOrBasic: return dirBase;
                default: return DataRoot;
            }
        }

        public bool ServerCommunEnabled
        {
            get { return mainConfig.settingsServer.HasFlag(EnumCommunWithServer.ServerCommunEnable); }
        }

        public bool UserLoggedYes
        {
            get { return userSetupCommun.Items.userLoggedYes && UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedTimeOut; }
        }

        public bool UserDataSend { get { return userSetupCommun.Items.userDataSend; } }

        public string UserIdent { get { return userSetupCommun.Items.userIdent; } }

        public string UserIdentUniform { get { return UserAndPswd.GetOnlyValidItems(UserIdent, true, false); } }

        public string TargetArea { get { return userSetupCommun.Items.targetArea; } }

        public string TargetLocation { get { return userSetupCommun.Items.targetLocation; } }

        public FrameworkConstsBase.EnumUserType UserType { get { return UserAndPswd.actualUserType; } }

        public FrameworkConstsBase.EnumUserType UserExtraGroups
        {
            get { return UserAndPswd.actualUserType & FrameworkConstsBase.EnumUserType.ExtraGroupsMask; }
        }

        public IFileStorage ServerAppDataFiles { get { return serverAppDataFiles; } }

        public IFileStorage ServerUserDataFiles { get { return serverUserDataFiles; } }

        public string GetFileNameWithLanguageAndExtension(string fileNameBase, EnumExtensionType extensionType)
        {
            return extensionType == EnumExtensionType.None ? fileNameBase
                : fileNameBase + "_" + appConfigMain.appLanguageActual + "." + extensionType.ToString().ToLower();
        }

        public AppConfigMain AppSetupLocal { get { return appConfigMain; } }

        public SetupServer ServerSetup { get { return userSetupCommun.Items; } }

        public DateTime DateTimeActual { get { return dateTimeActual; } }

        public SupVisionInfo SupVisionInfo { get { return userSetupInfo.Items; } }

        public SetupMonitor SetupMonitor { get { return setupMonitor.Items; } }

        public FrmModuleTasksConfig TasksInModule { get { return tasksInModule; } }

        public SpecialDirs.EnumLocationType TaskSetupLocation { get { return appConfigSetup.setupLocationUser; } }

        public ConfigMain ConfigMain { get { return mainConfig; } }

        [DllImport("kernel32.dll")]
        static extern uint SetThreadExecutionState(uint flags);

        /// <summary>
        /// Power saving: usporaNo keeps the system and the display on, otherwise they may save power again.
        /// </summary>
        public void Uspora(bool usporaNo = false)
        {
            SetThreadExecutionState(usporaNo ? 0x80000003u : 0x80000000u);
        }

        /// <summary>
        /// Stores the data as XML in the server's user folder under the folder of sendToServer, when the main config
        /// enables the server and this kind of data. A string goes as a technical message, no data as a bare record;
        /// records get the app and user fields (of the password only its first part).
        /// </summary>
        public void DataToServer(EnumCommunWithServer sendToServer, string fileName = null, object data = null)
        {
            string dir;
            if (!ServerCommunEnabled || !mainConfig.settingsServer.HasFlag(sendToServer) || !serverDirs.TryGetValue(sendToServer, out dir)) return;
            if (data is string) data = new SrvUserTechMsg { Text = (string)data, FileName = fileName };
            data = data ?? (sendToServer == EnumCommunWithServer.SetCodeInfo ? new SrvUserSetCode()
                : sendToServer == EnumCommunWithServer.StartUpInfo ? new SrvUserStartUp() : new SrvUserBaseInfo());
            var info = data as SrvUserBaseInfo;
            if (info != null)
            {
                info.AppCode = AppNameCode;
                info.AppName = mainConfig.appName;
                info.TargetArea = TargetArea;
                info.TargetLocation = TargetLocation;
                info.UserIdent = UserIdentUniform;
                info.UserPswd = UserAndPswd.GetUserPswFirstPart(userSetupCommun.Items.userPswd);
                info.UserState = UserAndPswd.actualUserState;
                info.DateTime = DateTime.Now.ToString("s");
            }
            var xml = new StringWriter();
            new XmlSerializer(data.GetType()).Serialize(xml, data);
            serverUserDataFiles.CreateDir(dir, string.Empty);
            serverUserDataFiles.StoreFileAsText(dir, UserIdentUniform + "_" + (fileName ?? dir) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".xml", xml.ToString());
        }

        public void DataToServerClass<T>(EnumCommunWithServer sendToServer, string fileName = null, T data = null) where T : class, new()
        {
            DataToServer(sendToServer, fileName, data ?? new T());
        }

        #endregion
    }
}
