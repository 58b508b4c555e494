/*
 * Renders a WPF element into a PNG, JPEG or BMP file that the user picks in a save dialog. The
 * folder chosen is kept in a static field, so the next call opens there. The filter the user
 * selects decides the encoder, and the element is rendered at its actual size at 96 DPI.
 */
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;

namespace FrameworkWIN.Common
{
  /// <summary>
  /// Trida tisku & vytvoření jednoduchých obrázku
  /// </summary>
  public class FrameworkPrintOrPicture
  {
    /// <summary>
    /// Připsani posledního adrsáře chování
    /// </summary>
    private static string lastDir = string.Empty;

    /// <summary>
    /// Vyvoří bitmapu s daného elemeneu průhledného formátu
    /// </summary>
    /// <param name="element">Element ktorý se vyfotí</param>
    /// <param name="fileName">Výchozí jméno souboru</param>
    /// <returns></returns>
    public static void ToPictute(FrameworkElement element, string fileName = null)
    {
      if (string.IsNullOrWhiteSpace(fileName))
      {
        fileName = "Obrazek";
      }

      // Dialog
      SaveFileDialog dialog = new SaveFileDialog();
      dialog.FileName = fileName;
      dialog.Filter = "Fromat 'Png' (.png - kompromis kvalita / velikost)|*.png|Fromat 'Jpg' (.jpg - minimální velikost)|*.jpg|Fromat 'Bmp' (.bmp - kvalitní ale velký)|*.bmp";
      dialog.AddExtension = true;
      dialog.InitialDirectory = lastDir;
      dialog.FilterIndex = 0;

      // ShowDialog returns a nullable bool, so only an explicit false cancels the save.
      if (dialog.ShowDialog() == false)
        return;

      lastDir = Path.GetDirectoryName(dialog.FileName);

      // Encoder
      var encoder = default(BitmapEncoder);
      // FilterIndex counts from 1: 2 selects JPEG, 3 selects BMP, and 1 or any other value falls
      // back to PNG.
      switch (dialog.FilterIndex)
      {
        case 2:
          encoder = new JpegBitmapEncoder();
          break;
        case 3:
          encoder = new BmpBitmapEncoder();
          break;
        default:
          encoder = new PngBitmapEncoder();
          break;
      }

      // Rendering
      var renderTargetBitmap = new RenderTargetBitmap((int)element.ActualWidth, (int)element.ActualHeight, 96d, 96d, System.Windows.Media.PixelFormats.Default);
      renderTargetBitmap.Render(element);

      // Uložení
      encoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));
      // FileMode.Create overwrites an existing file of the same name.
      using (var stream = File.Open(dialog.FileName, FileMode.Create))
      {
        encoder.Save(stream);
      }
    }
  }
}
