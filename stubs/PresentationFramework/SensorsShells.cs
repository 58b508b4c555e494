// Stand-in for WPF's PresentationFramework, for tests under Mono only: empty shells of the types that
// SensorsBaseApp's MainWindow fields name, so that SensorsApp (which holds the window) loads. No behaviour.
namespace System.Windows
{
    public class Window { }
}

namespace System.Windows.Controls
{
    public class Border { }
    public class TextBlock { public string Text { get; set; } } // named by the framework's header line (no window here)
}
