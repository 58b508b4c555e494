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
    ControlUser = 0x00000010,

    // older names (WindowsRehabMovement)
    Simple = Grid, Text = Grid, Item1 = Grid, Viewport3D = ViewPort3D, Canvas3D = ViewPort3D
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

    // older names (WindowsRehabMovement)
    Item1 = First, One = First, Main1 = First, Number1 = First, number1 = First, number_1 = First, Number2 = First,
    Item2 = Second, Two = Second, Main2 = Second, number2 = Second,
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
    SelectFirst,

    // older names (WindowsRehabMovement)
    Press = SelectFirst, Run = SelectFirst, Pushed = SelectFirst, Active_Inactive = SelectFirst, Down = SelectFirst, InvisibleEnable = SelectFirst, TextsChange = SelectFirst,
    Plain = Normal, Standart = Normal, Inactive_Active = Normal, Enable = Normal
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
