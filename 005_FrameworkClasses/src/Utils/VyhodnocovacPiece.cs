using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace FrameworkClasses.Utils
{
  /// <summary>
  /// Rozhrani typu zabezpecujici presun, rotaci pri animaci a další vlastnosti
  /// </summary>
  public interface IOneItem
  {
    // Data itemu
    OneItemData Data { set; get; }
  }

  /// <summary>
  /// Veškerá možná kombinace orientací
  /// </summary>
  [Flags]
  public enum EnumOrientation
  {
    // Nic neni
    None = 0x00000000,

    // Front orientace
    Front = 0x00000001,

    // Back orientace
    Back = 0x00000002,

    // Maska
    StateMask = 0x00000003,

    // Nemusí se prkocávat
    NoAnimation = 0x00000100,
  }

  /// <summary>
  /// Vzhled dílku
  /// </summary>
  [Flags]
  public enum EnumPieceVzhled
  {
    // Nic
    None = 0x00000000,
    // Default
    Default = 0x00000001,
    // Okraj
    Border = 0x00000002,
    // Pozadí
    Background = 0x00000004,
    // Tučné
    Bold = 0x00000008
  }

  /// <summary>
  /// Co se bude měnit při změně stavu
  /// </summary>
  [Flags]
  public enum EnumToChange
  {
    /// <summary>
    /// Values are separate bits, except that 0x08 is skipped.
    /// </summary>
    None = 0x00000000,
    Border = 0x00000001,
    Background = 0x00000002,
    Foreground = 0x00000004,
    Text = 0x00000010,
    TextStyle = 0x00000020,
    Bitmap = 0x00000040,
    Rotation = 0x00000080,
    State = 0x00000100,
    /// <summary>
    /// 0xF7 leaves out bit 0x08 and State (0x100), so All does not include State.
    /// </summary>
    All = 0x000000F7
  }

  /// <summary>
  /// Typ Itemu
  /// </summary>
  public enum EnumPieceType
  {
    /// <summary>
    /// Text is 1, Image is 2, and Rectangle is 3. The values are not flags.
    /// </summary>
    None = 0,
    Text,
    Image,
    Rectangle
  }

  /// <summary>
  /// Maska zda se item mále na výběr a mužeme s ním dělat akce nebo je nemúže zpusobem že je celek uzamčen nebo rozbit podcelek výše
  /// (pod item se více nejdet a proto je state EnumItemStatePossible udružen tak jako state visible
  /// </summary>
  [Flags]
  public enum EnuItemStatePossible
  {
    // Nemůže se nic dělat
    None = 0x00000000,

    // Lze item vybrat
    Select = 0x00000001,

    // Nad itemm volne action
    Action = 0x00000002,

    // Vše dohromady
    ALL = Select | Action
  }

  /// <summary>
  /// Skutečný stav itemu (akutální stav)
  /// </summary>
  [Flags]
  public enum EnuItemStateActual
  {
    // Nic nemá itenm žádné speciální svojství a prostě se vykresluje (picturemap + pozadí)
    Normal = 0x00000000,

    // Item je aktivovám - čili i ten svoji podřízením části jsou aktivovány pak aktivni Item trida se aktivuje
    Activated = 0x00000001,

    // Vše dohromady
    StateBasic = Activated,

    // Item je Seleceted (child) 
    Selected = 0x00000100,

    // Prolíná se s BasicState - pokud je vyselected je i active
    StateExt = Selected,

    // Item je skyrý (nevykresluje se) 
    Hide = 0x00000002
  }

  /// <summary>
  /// Další postup v hierarchii akcí
  /// </summary>
  public enum EnumActionNext
  {
    // Může se pokračovat dál v next
    Continue,

    // Je nutno přerušit call bak hierarchii s next
    Abort,
  }

  /// <summary>
  /// Vzhled gridu obecný
  /// </summary>
  public enum EnumGridVzhled
  {
    // Prázdný
    None,

    // Prckreslí se rámeček grid
    Border,

    // Prckreslí se plná kolečka grid a šipkyv tu pozici která se hledá
    TestLines
  }

  /// <summary>
  /// Vhled gridu color
  /// </summary>
  public enum EnumColors
  {
    // Vykreslevný golow + barcva pozadí neselectedubuňky + barva pozadí selectované buňky
    BackgroundNormal,
    /// <summary>
    /// These are used as indexes for the selected and active combinations, with the normal
    /// background first.
    /// </summary>
    BackgroundNormalSelect,
    BacgroundActive,
    BackgroundActiveSelect
  }
}
