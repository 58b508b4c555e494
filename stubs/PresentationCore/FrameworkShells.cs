// Stand-in for WPF's PresentationCore, for tests under Mono only: empty shells of the types that the
// framework's theme (FrameworkWIN: GraphicsTheme) names in fields. No behaviour.
namespace System.Windows.Media
{
    public sealed class LinearGradientBrush { }
}
