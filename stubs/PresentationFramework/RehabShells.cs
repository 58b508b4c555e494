// Stand-in for WPF's PresentationFramework, for tests under Mono only: empty shells of the types that the
// rehabilitation program's task classes (WindowsRehabMovement: the 14 tasks, loaded by the framework's discovery)
// and the framework's TaskGUIItem name in fields. No behaviour.
namespace System.Windows
{
    public class FrameworkElement { }
}

namespace System.Windows.Controls
{
    public class Canvas { }
    public class CheckBox { }
    public class Image { }
    public class MediaElement { }
    public class ScrollViewer { }
    public class Viewport3D { }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard { }
}

namespace System.Windows.Shapes
{
    public class Ellipse { }
    public class Polygon { }
    public class Rectangle { }
}
