using System.Windows;

namespace SensorsBaseApp
{
    public partial class MainWindow : Window
    {
    }
}
