/*
 * Opens a detail viewer for an object according to its data type. It returns true when it handed
 * the object to a viewer, and otherwise returns false, optionally after a Czech warning box.
 */
using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using System.Windows.Controls;
using UniversalDataV3.Viewers;
using EvtaDor.DialogsWPF;
using System.Windows;

namespace UniversalDataV3.Viewers
{
  public class ViewerDataBase
  {
    //-------------------------------------------------
    /// <summary>
    /// třída zobrazuje konkrétní data v as hodnote Datavalue
    /// </summary>
    public static bool View(object obj, bool showWarning=false)
    {
      // null and any non-DataValueExtBase object fail this test and fall through to the warning
      // and false.
      if (obj is DataValueExtBase)
      {
        DataValueExtBase dataValueExtBase = (DataValueExtBase)obj;
        switch (dataValueExtBase.DataType)
        {
          case ConstantTypes.EnumDataValueType.Matrix2D:
            // The constructor shows the modal dialog itself and returns only after it closes, so
            // the instance is not kept.
            ViewerDataMatrix2D viewerDataMatrix2D = new ViewerDataMatrix2D((DataValueMatrix2DBase)dataValueExtBase);
            return true;
          case ConstantTypes.EnumDataValueType.BitmapImage: 
          case ConstantTypes.EnumDataValueType.ImageBytes:
            // Returns true for both image types, although ViewerDataImage.View opens a window only
            // when the value is a DataValueImageBytes.
            ViewerDataImage.View((DataValueImageBase)dataValueExtBase);
            return true;
          // WrBitmap and every other type get no viewer and fall through to the false result.
          case ConstantTypes.EnumDataValueType.WrBitmap: 
          default:
            break;
        };
      }
      if (showWarning)
      {
        MessageBox.Show("Pro tuto polozku neni podrobne zobrazeni!", "!!! Chyba akce !!!");
      }
      return false;
    }
    //-------------------------------------------------
  }
}
