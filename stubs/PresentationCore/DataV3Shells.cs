// Shells named by UniversalDataV3's value classes (DataValueBitmapImage, DataValueImageBytes), which
// XmlSerializer and the class table reflect; empty, no imaging.
namespace System.Windows.Media.Imaging
{
    public class BitmapImage { }
    public class WriteableBitmap { }
}
