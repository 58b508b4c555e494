using System;
using System.Windows;

namespace CommonTestsAndGamesWIN03 {
    
    
    /// <summary>
    /// App
    /// </summary>
    public class App : System.Windows.Application {
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.STAThreadAttribute()]
        public static void Main() {
            CommonTestsAndGamesWIN03.App app = new CommonTestsAndGamesWIN03.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
