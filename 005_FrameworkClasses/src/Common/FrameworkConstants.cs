using System;

namespace FrameworkClasses.Common
{
    /// <summary>
    /// Most members are string keys; the string value, not the member name, is what has to match
    /// where the key is used.
    /// </summary>
    public class FrameworkConstants
    {
        //--------------------------------------------------
        #region constants and readonly variables

        // výchozí hodnoty - pokud je nenajdu v hlavním konfiguračním souboru !!!!

        public const string mainConfigNameParam = "MainConfigName";

        /// <summary>
        /// Ten zeros stand for no user code. SetupServer.userIdent starts with this value, so a
        /// stored ident equal to it means no ident was set.
        /// </summary>
        public const string userCodeNone = "0000000000";

        public const string NoMainConfigDlgHeader = "!!! Application config error !!!";
        public const string NoMainConfigDlgText = "No main config file for this application!";

        /// <summary>
        /// These arrays are static, mutable and shared by every caller, so changing an element
        /// changes the default for everyone; copy before editing. The variants below keep this
        /// button order.
        /// </summary>
        public static string[] ControlButtonsDefault = new string[]
        {   ControlButtons.Start, ControlButtons.Stop, ControlButtons.LevelMinus,
            ControlButtons.LevelPlus, ControlButtons.Settings, ControlButtons.Info,
            ControlButtons.FullScreen, ControlButtons.Back
        };

        /// <summary>
        /// Same as ControlButtonsDefault without Start.
        /// </summary>
        public static string[] ControlButtonsDefaultNoStart = new string[]
        {   ControlButtons.Stop, ControlButtons.LevelMinus,
            ControlButtons.LevelPlus, ControlButtons.Settings, ControlButtons.Info,
            ControlButtons.FullScreen, ControlButtons.Back
        };

        /// <summary>
        /// Same as ControlButtonsDefault without Stop.
        /// </summary>
        public static string[] ControlButtonsDefaultNoStop = new string[]
        {   ControlButtons.Start, ControlButtons.LevelMinus,
            ControlButtons.LevelPlus, ControlButtons.Settings, ControlButtons.Info,
            ControlButtons.FullScreen, ControlButtons.Back
        };

        /// <summary>
        /// Help sits between Info and FullScreen; the NoStart variant below keeps that position.
        /// </summary>
        public static string[] ControlButtonsDefaultWithHelp = new string[]
        {   ControlButtons.Start, ControlButtons.Stop, ControlButtons.LevelMinus,
            ControlButtons.LevelPlus, ControlButtons.Settings, ControlButtons.Info,
            ControlButtons.Help, ControlButtons.FullScreen, ControlButtons.Back
        };

        public static string[] ControlButtonsDefaultWithHelpNoStart = new string[]
        {   ControlButtons.Stop, ControlButtons.LevelMinus,
            ControlButtons.LevelPlus, ControlButtons.Settings, ControlButtons.Info,
            ControlButtons.Help, ControlButtons.FullScreen, ControlButtons.Back
        };

        /// <summary>
        /// Prefixes of the text keys: TextConstsFramework keys mostly start with FW, and most
        /// TextConstsApplication keys start with AP.
        /// </summary>
        public const string TextIdentFramework = "FW";
        public const string TextIdentApplication = "AP";
        public const string TextIdentTask = "TS";

        public const string None = "None";

        //--------------------------------------------------

        // Připojení k serveru

        public class ServerAcces
        {
            public const string srvScriptPassword = "<SERVER_SCRIPT_PASSWORD>";
            public const string srvAdrBase = "https://appdata.example/";
            /// <summary>
            /// Both directory names end in a slash, unlike the names in Directories.
            /// </summary>
            public const string srvDirAppData = "WebAppsData4/";
            public const string srvDirUserData = "WebUsersData4/";

            public const string srvScriptUtilsName = "ServerDirAndFileUtilsV3.php";
        }
        //--------------------------------------------------

        // Serverový test v lokálních souborech

        public class LocalAcces
        {
            public const string locScriptPassword = "<LOCAL_SCRIPT_PASSWORD>";
            public const string locAdrBase = @"c:\Projects - C#\430 - TestsAndGames\ServerFiles";

        }
        //--------------------------------------------------

        // konstanty jmen adresářů a souborů na serveru a lokálně

        public class Directories
        {
            public const string dirMainConfigs = "00Configs";
            public const string dirMainThemes = "00Themes";

            public const string dirPermission = "Permission";
            public const string dirStartUp = "StartUp";
            public const string dirSetCode = "SetCode";
            /// <summary>
            /// The directory is TasksScore but the matching name in Files is TaskScore; the two
            /// differ by one letter.
            /// </summary>
            public const string dirTaskScore = "TasksScore";
            public const string dirTaskData = "TasksData";

            public const string dirTechMsgUser = "TechMsgUser";
            public const string dirTechMsgApp = "TechMsgApp";
        }


        public class Files
        {
            /// <summary>
            /// File names equal the names in Directories, except for the task score pair.
            /// </summary>
            public const string filePermission = "Permission";
            public const string fileStartUp = "StartUp";
            public const string fileSetCode = "SetCode";
            public const string fileTaskScore = "TaskScore";
            public const string fileTechMsgUser = "TechMsgUser";
            public const string fileTechMsgApp = "TechMsgApp";
        }
        //--------------------------------------------------
        #endregion

        //--------------------------------------------------
        #region Graphics theme items

        public class GraphicsThemeItems
        {
            public const string brushMainInfoText = "BrushMainInfoText";                    // info text framework
            public const string brushMainControlButtons = "BrushMainControlButtons";        // main control buttons: start, back,...
            public const string brushTaskInfoText = "BrushTaskInfoText";                    // info text tasks
            public const string brushTaskControlButtonsFirst = "BrushTaskControlButtonsFirst";     // task control buttons: hint,  level,...
            /// <summary>
            /// The key is the string value: this member holds BrushTaskControlButtonsSecond,
            /// without the trailing s of its name.
            /// </summary>
            public const string brushTaskControlButtonsSeconds = "BrushTaskControlButtonsSecond";   // task control buttons: patient selection
            public const string brushGroups = "BrushGroups";                // task group selection list items: read only and selection TCG
            public const string brushTasks = "BrushTasks";                  // task group selection list items: read only and selection TCG
            public const string brushTaskButton = "BrushTaskButton";                        // such as DOKONČIT, NEXT...
        }
        //--------------------------------------------------
        #endregion

        //--------------------------------------------------
        #region Ctrl buttons registered names

        // Control buttons registered names

        public class ControlButtons
        {
            public const string Start = "Start";
            public const string Stop = "Stop";
            public const string Finish = "Finish";
            public const string Next = "Next";
            public const string Camera = "Camera";
            public const string LevelMinus = "LevelMinus";
            public const string LevelPlus = "LevelPlus";
            public const string Settings = "Settings";
            public const string Graph = "Graph";
            public const string Print = "Print";
            public const string Info = "Info";
            public const string Help = "Help";

            /// <summary>
            /// Registered as FullScr, not FullScreen; compare against this constant, not the member
            /// name.
            /// </summary>
            public const string FullScreen = "FullScr";
            public const string Back = "Back";

            public const string Separator = "XXXXX";

            public const string TextBlock = "@";
        }
        //--------------------------------------------------
        #endregion

        //--------------------------------------------------
        #region Text constants
        public class TextConstsFramework
        {
            /// <summary>
            /// Keys in this class carry the FW prefix of TextIdentFramework, except NoTest and
            /// NoDesc.
            /// </summary>
            public const string DialogHeaderText = "FWDlgHdrTxt";

            public const string AppHeaderText = "FWAppHdrTxt";

            public const string CodeErrorHeader = "FWCodeErrHdr";
            public const string CodeErrorText = "FWCodeErrTxt";
            public const string CodeErrorIdent = "FWCodeErrIdent";
            public const string CodeErrorPswd = "FWCodeErrPswd";
            public const string CodeErrorApp = "FWCodeErrApp";
            public const string CodeErrorTime = "FWCodeErrTime";
            public const string CodeErrorCrc = "FWCodeErrCrc";
            public const string CodeErrorBlock = "FWCodeErrBlock";

            public const string CodePreSet = "FWCodePreSet";
            public const string CodeCorrect = "FWCodeCorrect";
            public const string CodeNoCorrect = "FWCodeNoCorrect";
            public const string CodeNoUsed = "FWCodeNoUsed";
            public const string CodeGenerated = "FWCodeGenerated";

            public const string UserType = "FWUserType";

            public const string CfgBasicTitle = "FWCfgBscTit";
            public const string CfgApplicationTitle = "FWCfgAppTit";
            public const string CfgMessageTitle = "FWCfgMsgTit";

            public const string MsgToUserDlgTitle = "FWMsgToUserDlgTit";
            public const string MsgToUserDlgInfo = "FWMsgToUserDlgTxt";
            public const string MsgToUserDlgButtons = "FWMsgToUserDlgButs";
            public const string MsgToUserTime = "FWMsgToUserTime";
            public const string MsgToUserText = "FWMsgToUserTxt";


            // finish send
            public const string DataSendProcess = "FWDataSendProcess";
            public const string DataSendDone = "FWDataSendDone";
            public const string DataSendToNext = "FWDataSendToNext";

            /// <summary>
            /// NoTest holds the key NoText.
            /// </summary>
            public const string NoTest = "NoText";
            public const string NoConfig = "FWNoConfig";
            public const string NoDesc = "NoDesc";

            public const string NoModuleInGroup = "FWNoModuleInGroup";
        }


        public class TextConstsApplication
        {
            /// <summary>
            /// Desc has no AP prefix, and the InfoText keys below use X1 instead.
            /// </summary>
            public const string Desc = "Desc";


            public const string TaskDone = "APTaskDone";
            public const string TaskStop = "APTaskStop";

            public const string Level = "APLevel";
            public const string Score = "APScore";

            public const string LevelToThis = "APLevelToThis";
            public const string LevelToEasy = "APLevelToEasy";
            public const string LevelToHard = "APLevelToHard";

            public const string InfoTextLevel = "X1Level";
            public const string InfoTextScore = "X1Score";
            public const string InfoTextTime = "X1Time";

            public const string DlgCfgTitle = "APDlgCfgTit";
        }


        public class TextConstsModuleTask
        {
            public const string TitleShort = "TitleShort";
            public const string Title = "Title";
        }

        #endregion

        //--------------------------------------------------
        #region Enumeration

        /// <summary>
        /// action with framework autors application in event termination and save last values
        /// </summary>
        public enum EnumAppAction
        {
            None,
            Created,         // closed     .. may be created after load
            Init,            // loaded
            UnLoaded,         // loaded
            Close,              // closed
        }

        //----------------------------------------

        public enum EnumAutorType
        {
            /// <summary>
            /// Same three levels as TextIdentFramework, TextIdentApplication and TextIdentTask.
            /// </summary>
            Framework,       // framework program
            Application,    // main aplication program
            Task            // task in main aplication program
        }


        /// <summary>
        /// features for this task
        /// </summary>
        [Flags]
        public enum EnumCommunWithServer
        {
            /// <summary>
            /// Bits combine. XmlSerializer writes a combination as member names separated by
            /// spaces, so 0x0101 is stored as ServerCommunEnable Permission. Renaming a member
            /// stops existing files from loading.
            /// </summary>
            None = 0,
            ServerCommunEnable = 0x01,

            // framework reading file
            StartUpInfo = 0x00000002,

            // framework reading file
            SetCodeInfo = 0x00000004,

            // reading by app block - messages
            TechMsgApp = 0x00000008,

            // reading framework block - not display now
            TechMsgUser = 0x00000010,

            // framework reading file
            Permission = 0x00000100,

            // reading task block - logging, code - not used now, code in task
            TaskData = 0x00000200,

            // reading task block - data, score
            TaskScore = 0x00000400
        }


        /// <summary>
        /// app special loaded parameters
        /// </summary>
        [Flags]
        public enum EnumConfigEnable
        {
            /// <summary>
            /// 0x04 is not assigned.
            /// </summary>
            None = 0,
            UserCode = 0x00000001,      // automaticaly first time
            UserInfo = 0x00000002,      // automaticaly first time
            Monitor = 0x00000008,       // automaticaly second
            Message = 0x00000010,        // automaticaly third
            DevelopCode = 0x00000020    // optionaly - only for developers
        }

        //----------------------------------------

        // directory location
        public enum EnumDirSpecial
        {
            DocsDefault,

            DocsApp,

            FrameworkSetup,

            UniStoreSetup,

            AppMainSetup,
            AppTasksSetup,

            NoneOrBasic,
        }

        //----------------------------------------

        [Flags]
        public enum EnumExtraMainButtons
        {
            None = 0,
            Patient = 0x0001
        }


        /// <summary>
        /// Key action
        /// </summary>
        public enum EnumKeyAction
        {
            None,
            Down,
            Up
        }


        public enum EnumMainGUIRows
        {
            PanelMain,
            PanelTaskControl,
            PanelTaskSpace
        }


        public enum EnumMouseAction
        {
            None,
            LeftDown,
            LeftUp,
            RightDown,
            RightUp,
            MiddleDown,
            MiddleUp,
            Move,
            Wheel
        }

        //----------------------------------------


        [Flags]
        public enum EnumSettingLocal
        {
            /// <summary>
            /// Both bits may be set at once; ConfigMain.settingsLocal holds this value.
            /// </summary>
            None = 0,
            NoCodeWarning = 0x0001,             // no code, no warring
            IdentAndPswdPreSet = 0x0002,         // last used ident and pswd injected
        }


        public enum EnumSizeChange
        {
            None,
            App,
            TaskSpace,
            TaskBorder,
            TaskGrid,
            TaskCanvas
        }
        //----------------------------------------

        [Flags]
        public enum EnumUserPermissionState
        {
            /// <summary>
            /// Active and Stoped are separate bits, so one value can hold both of them, or neither
            /// as None.
            /// </summary>
            None = 0,
            Active = 0x0001,
            Stoped = 0x0002
        }


        public enum MainControlButton
        {
            None,
            GBInfo,
            GBUser,
            GBCfg,
            GBMsg,
            GBFullScr
        }
        #endregion
    }
}
