/*
 * Creates the window's framework object with an app code and the running assembly, then hands it
 * the version string, this window and the root layout panel.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace CommonTestsAndGamesWIN03
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private FrameworkClasses.Common.FrameworkCommon framework = new FrameworkClasses.Common.FrameworkCommon()
        {
            AppNameCode = "M",  
            AssemblyApplication = Assembly.GetExecutingAssembly()
        };

        public MainWindow()
        {
            InitializeComponent();
            framework.AppModuleVersionStr = ConstantsLocal.Version;
 
            framework.WinMain = this;
            // Init comes after InitializeComponent because the XAML load is what creates
            // LayoutRoot.
            framework.Init(LayoutRoot);
        }

    }
}
