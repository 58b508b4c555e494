// Stand-in for WPF's PresentationCore, for tests under Mono only: empty shells of the types that the
// rehabilitation program's task classes (WindowsRehabMovement, loaded by the framework's discovery) name in
// fields, and the argument of its window's Loaded handler. No behaviour.
namespace System.Windows
{
    public class RoutedEventArgs { }
}

namespace System.Windows.Media
{
    public class Brush { }
    public class RotateTransform { }
    public class TranslateTransform { }
}

namespace System.Windows.Media.Animation
{
    public class DoubleAnimation { }
}

namespace System.Windows.Media.Media3D
{
    public class AmbientLight { }
    public class DirectionalLight { }
    public class Light { }
    public class ModelVisual3D { }
    public class PerspectiveCamera { }
    public class RotateTransform3D { }
    public class TranslateTransform3D { }
}
