/*
 * Shows a DataValueImageBytes value in a modal grid dialog. The header lists type, name, pixel
 * size, byte count and file name, and the image sits inside a one-pixel black border. Any other
 * DataValueImageBase subtype produces no window.
 */
using System.Windows.Media;
using EvtaDor.Graphics;
using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using System.Windows.Controls;
using EvtaDor.DialogsWPF;
using System.Windows;

namespace UniversalDataV3.Viewers
{
  public class ViewerDataImage
  {
    //--------------------------------------------------------
    public static void View(DataValueImageBase dataValueImageBase)
    {
      if (dataValueImageBase is DataValueImageBytes)
      { 
        DlgSimpleGrid dlgSimpleGrid = new DlgSimpleGrid();
        DataValueImageBytes dataValueImage = (DataValueImageBytes)dataValueImageBase;
        // The pixel size is read from the WriteableBitmap form of the value, giving a header such
        // as "Size: 640x480".
        dlgSimpleGrid.Header =
           "DataValue: " + dataValueImage.DataValueType.ToString() +
           " / Name: " + dataValueImage.Name +
           " / Size: " + dataValueImage.ValueAsWriteableBitmap.PixelWidth.ToString() +
           "x" + dataValueImage.ValueAsWriteableBitmap.PixelHeight.ToString() +
           " /  Bytes: " + dataValueImage.BytesSize.ToString() +
           " / FileName: " + dataValueImage.FileName;
        Image image = new Image();
        Border border = new Border() { BorderThickness = new Thickness(1.0), BorderBrush = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black), Child = image };
        // The shown image comes from the BitmapImage form of the value, while the header size
        // comes from the WriteableBitmap form.
        image.Source = dataValueImage.ValueAsBitmapImage;
        dlgSimpleGrid.GridMain.Children.Add(border);
        // Blocks until the user closes the dialog; only then does Close run.
        dlgSimpleGrid.ShowDialog();
        dlgSimpleGrid.Close();  
      }
    }
    
  }
}
