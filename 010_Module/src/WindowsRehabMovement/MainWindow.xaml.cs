/*
 * Sets up the main window through a shared framework object: the constructor builds the XAML tree
 * and hands the window and its LayoutRoot to the framework. The Loaded handler loads or creates
 * the sensor setup, registers the version and the configuration tabs, and saves both the sensor
 * setup and the local constants whenever the application configuration changes.
 */
using System.Windows;
using System.Reflection;

using FrameworkClasses.Common;
using PohybTest;
using EvtaDor.Collections;
using WindowsRehabMovement.Utils;
using System.Windows.Controls;
using System.ComponentModel;
using SensorsBaseApp;
using EvtaDor;
using EvtaDor.Delegates;
using EvtaDor.Xml;

namespace WindowsRehabMovement
{ 
    public partial class MainWindow : Window
    {
        FrameworkCommon framework = new FrameworkCommon()
        { 
            AppNameCode = "B",
            AssemblyApplication = Assembly.GetExecutingAssembly(),
        };

        public MainWindow()
        {
            // InitializeComponent must come first so LayoutRoot exists when Init receives it.
            InitializeComponent(); 

            framework.WinMain = this;
            framework.Init(LayoutRoot); 
        }

        private void WindowOnLoaded(object sender, RoutedEventArgs e)
        {
            SensorsBaseApp.SensorsForApp.Setup.LoadOrCreate(); 
            // A first run's new file counts as loaded too, so a task's sensor doesn't load the
            // settings again into an object that the tabs don't edit.
            SensorsBaseApp.SensorsForApp.Setup.IsLoaded = true;

            framework.AppModuleVersionStr = ConstantsLocal.Version;
             
            framework.AddTaskTabConfigApp(SensorsBaseApp.SensorsForApp.ConfigTabs);
            
            framework.OnAppConfigChanged += () =>
            {
                SensorsBaseApp.SensorsForApp.Setup.Save();

                ConstantsLocal.Save();
            };
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        { 
        }
    }
}
