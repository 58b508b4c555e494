using System.Windows.Controls;

namespace FrameworkClasses.GUI
{
    /// <summary>
    /// The main frame: rows of FrameworkConstants.EnumMainGUIRows (main panel, task buttons, task space).
    /// </summary>
    public partial class UCPanelTotal : UserControl
    {
        public UCPanelTotal()
        {
            this.InitializeComponent();
        }
    }
}
