using System;

namespace FrameworkClasses.Common
{
  /// <summary>
  /// Prvky GUI
  /// </summary>
  [Flags]
  public enum EnumGUIItem
  {
    // Nic
    None = 0x00000000,

    // Grid
    Grid = 0x00000001,

    // GridSplitter
    GridSplitter = 0x00000002,

    // Canvas
    Canvas = 0x00000004,

    // ViewPort3D
    ViewPort3D = 0x00000008,

    // Vlastní control uživatele
    ControlUser = 0x00000010
  }

  /// <summary>
  /// Parametry GUI
  /// </summary>
  [Flags]
  public enum EnumGUIItemsParams
  {
    /// <summary>
    /// Nic
    /// </summary>
    None = 0x00000000,
 
    /// <summary>
    /// Ploa je layoutUpdated
    /// </summary>
    LayoutUpdated = 0x00000001
  }



  /// <summary>
  /// Zástup pro testovací účely : v praxi levý, pravý, všechen
  /// </summary>
  [Flags]
  public enum EnumNumber
  {
    // Žádný
    None = 0x00000000,

    // První
    First = 0x00000001,

    // Druhý
    Second = 0x00000002,

    // Třetí
    Third = 0x00000004,
  }

  /// <summary>
  /// Staténí graficke Zástupky pro přístup do třídy DataGUI
  /// </summary>
  public enum EnumControlButtonState
  {
    // Nijak nemění
    None,

    // Normla nastaví je normální
    Normal,

    // zapnou se
    EnableOn,

    // Vypnou se
    EnableOff,

    // Jsou vidět
    VisibleOn,

    // Nejsou viditelný
    VisibleOff,

    // Popřípadě se pro akutní button perná pudle glby že je první a že je v RadioButSelectu Vybrán dá ten select
    SelectFirst
  }


  /// <summary>
  /// Interface pro více možných doptání se okolí frameworku o info ohdann něčeho
  /// </summary>
  public enum EnumFrameworkAskAction
  {
    // Prázáný request
    None,

    // Obnovení všech tasků, kter vypínají tlačítka v duletelmesteru
    UpDateTaskControlButtons
  }

  /// <summary>
  /// Mozne Extension
  /// </summary>
  public enum EnumExtensionType
  {
    /// <summary>
    /// None means no extension and no language suffix to add.
    /// </summary>
    None,
    TXT,
    XML,
    PDF
  }
}
