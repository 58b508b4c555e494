using System.Windows;

namespace WindowsRehabMovement
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Startup is driven by StartupUri in App.xaml.
        /// </summary>
        public App()
        {
        }

    }
}
