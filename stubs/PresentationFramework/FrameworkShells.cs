// Stand-in for WPF's PresentationFramework, for tests under Mono only: empty shells of the types that the
// framework's boot and task discovery (FrameworkWIN: FrameworkCommon and its cached lambdas, TaskClassBase) name
// in fields (Window and TextBlock: SensorsShells.cs). No behaviour.
namespace System.Windows.Controls
{
    public class Button { }
    public class ColumnDefinition { }
    public class DataGrid { } // the Validity task creates its grid on Created
    public class Grid { }
    public class RowDefinition { }
    public class StackPanel { }
    public class UserControl { } // the framework's panels, which a program's window start names before they exist
}
