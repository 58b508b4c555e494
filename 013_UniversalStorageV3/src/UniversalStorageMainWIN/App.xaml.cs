using System.Windows;

namespace UniversalStorageMainWIN {
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application {
	}
}
