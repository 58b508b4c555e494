// Stand-in for WPF's PresentationCore, for tests under Mono only: empty shells of the types that the
// old web data model (DataUniversalWebOld: DataValueGraphicsColor, DataValueBitmap) names, so that
// XmlSerializer can reflect over its classes. No behaviour.
namespace System.Windows.Media
{
    public struct Color { }
    public sealed class Colors { public static Color Black { get { return default(Color); } } }
}

namespace System.Windows.Media.Imaging
{
    public sealed class BitmapImage { }
    public sealed class WriteableBitmap { }
}
