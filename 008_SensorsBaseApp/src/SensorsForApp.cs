/*
 * Owns the application's sensor settings through one static SetupWrapper, whose file sits in a
 * Setup folder beside the executing assembly, named SensorsConfig with extension xml. Constructing
 * an instance loads or creates those settings, ConfigInit hooks saving to the configuration
 * dialog's change event, and ConfigTabs describes the dialog's five pages. Every page and the
 * Items shortcut point at the same Setup.Items, so edits made in the dialog land in the settings
 * that Save writes.
 */
using EvtaDor.DialogsWPF;
using EvtaDor.Setup;
using System.IO;
using System.Reflection;
using static EvtaDor.DirsAndFiles.SpecialDirs;

namespace SensorsBaseApp
    {
    public class SensorsForApp
        {
        public DlgSimpleTabsUtils setupConfig = new DlgSimpleTabsUtils() { Header = "Konfigurace" };

        /// <summary>
        /// Setup is static and initialized before any instance exists, so each new instance works
        /// on the same shared settings rather than getting its own copy.
        /// </summary>
        public SensorsForApp()
            {
            // prvne realizace aplikace (nebuno exceptions)
            Setup.LoadOrCreate();
            }

        /// <summary>
        /// Writes the shared static settings; the same call also runs on every dialog change once
        /// ConfigInit has been called.
        /// </summary>
        public void Save()
            {
            Setup.Save();

            }

        public void ConfigInit()
            {
            // Each call adds one more handler, so calling ConfigInit twice saves twice per change;
            // saving here means dialog edits persist without an explicit Save call.
            this.setupConfig.OnConfigChanged += () => 
                {
                // save config
                Setup.Save();
                };
            }

        /// <summary>
        /// Tabs dialog items
        /// </summary>
        static public TabControlItemgInfo[] ConfigTabs
            {    get
                {
                // Each get builds a fresh array of five tabs and reads Setup.Items at that moment,
                // so all pages edit one shared settings object.
                return new TabControlItemgInfo[]
                {
                new TabControlItemgInfo(){ tabName = "Zarizeni"
                                             , tabContent = "pack://application:,,,/SensorsBaseApp;component/ConfigDlgs/DlgSensorsConfig00.xaml"
                                             , mainControlName = "AppConfigBase00", dataToFromPage = SensorsForApp.Setup.Items },

                new TabControlItemgInfo(){ tabName = "Zakladni"
                                             , tabContent = "pack://application:,,,/SensorsBaseApp;component/ConfigDlgs/DlgSensorsConfig01.xaml"
                                             , mainControlName = "AppConfigBase01", dataToFromPage = SensorsForApp.Setup.Items },

                new TabControlItemgInfo(){ tabName = "Tlacitka"
                                             , tabContent = "pack://application:,,,/SensorsBaseApp;component/ConfigDlgs/DlgSensorsConfig02.xaml"
                                             , mainControlName = "AppConfigBase02", dataToFromPage = SensorsForApp.Setup.Items },

                new TabControlItemgInfo(){ tabName = "Kalibrace"
                                             , tabContent = "pack://application:,,,/SensorsBaseApp;component/ConfigDlgs/DlgSensorsConfig03.xaml"
                                             , mainControlName = "AppConfigBase03", dataToFromPage = SensorsForApp.Setup.Items },

                new TabControlItemgInfo(){ tabName = "Testovaci"
                                             , tabContent = "pack://application:,,,/SensorsBaseApp;component/ConfigDlgs/DlgSensorsConfig04.xaml"
                                             , mainControlName = "AppConfigBase04", dataToFromPage = SensorsForApp.Setup.Items },
                };
                }
            }


        // --- --- --- --- --- --- --- --- --- --- --- ---


        // --- --- --- --- --- --- --- --- --- --- --- ---

        /// <summary>
        /// The loaded settings (WindowsRehabMovement reads them as Items)
        /// </summary>
        public static SensorsSetup Items => Setup.Items;

        /// <summary>
        /// Setup universal
        /// </summary>
        public static SetupWrapper<SensorsSetup> Setup
            = new SetupWrapper<SensorsSetup>(true)
                {
                    LocationType = EnumLocationType.ExeOfLibsDir,

                    FilePath = Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "Setup"),

                    FileName = "SensorsConfig",

                    FileExtension = "xml"
                };
        }
    }
