using System.Windows;

namespace SensorsBaseApp
{
    public partial class App : Application
    {
    }
}
