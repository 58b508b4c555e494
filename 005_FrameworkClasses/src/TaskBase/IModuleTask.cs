using FrameworkClasses.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Input ;

namespace FrameworkClasses.TaskBase
{
  /// <summary>
  /// Popisné položky tasku
  /// </summary>
  public enum EnumTaskDescItem
  {
    /// <summary>
    /// These are keys for TaskDescItemGet, and the return type depends on the item.
    /// </summary>
    Name,
    Desc,
    Author,
    Created,
    Version,
    // older names (WindowsRehabMovement)
    TaskInternalName = Name, InternalName = Name, EnumTaskInternalName = Name, TaskName = Name,
    CreateDate = Created, Date = Created, DateCreate = Created, DateCreator = Created, EnumTaskCreationDate = Created, TaskDate = Created,
    TaskVersion = Version, VersionTask = Version, EnumTaskVersion = Version, DateFinisher = Version
  }

  /// <summary>
  /// Dialog konfigurace tasku
  /// </summary>
  public interface IDlgWebConfigure
  {
    /// <summary>
    /// Nastavení tasku
    /// </summary>
    TaskSetupBase SetupConfig { set; }

    /// <summary>
    /// Zobrazení dialogu
    /// </summary>
    void Show();
  }

  /// <summary>
  /// Definice building bloku taska framework pro různé platformy
  /// </summary>
  public interface IModuleTask
  {
    /// <summary>
    /// Spuštění / konec programu
    /// </summary>
    /// <param name="taskEntry"></param>
    void StartUpParams(ModuleBase.TaskEntry taskEntry);

    /// <summary>
    /// Akutální stav programu
    /// </summary>
    /// <param name="appAction"></param>
    void AppMainAction(FrameworkConstants.EnumAppAction appAction);

    /// <summary>
    /// Zavolána pokud aplikace mění velikost 
    /// </summary>
    /// <param name="item"></param>
    void AppSizeChange(FrameworkConstants.EnumSizeChange item);
 
    /// <summary>
    /// Pozice myši na canvasu
    /// </summary>
    void AppMouseCanvasPosition(FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number);

    /// <summary>
    /// Pozice myši na canvasu
    /// </summary>
    void AppMouseCanvasWheel(FrameworkConstants.EnumMouseAction mouseAction, int delta, EnumNumber number);
    
    /// <summary>
    /// Pozice myši v buňkách
    /// </summary>
    void AppMouseGridPosition(FrameworkConstants.EnumMouseAction mouseAction, int col, int row, EnumNumber number);

    /// <summary>
    /// Klávesa / action
    /// </summary>
    void AppKey(FrameworkConstants.EnumKeyAction keyAction, System.Windows.Input.Key key);

    /// <summary>
    /// Zmačkl se button - information o tom 
    /// </summary>
    void AppButton(string buttonName);

    /// <summary>
    /// Drag&amp;Drop files into module Task
    /// </summary>
    void AppDropFile(FileInfo[] droppedFiles);

    /// <summary>
    /// Label pro praci s informací o cely pohledu
    /// </summary>
    TextBlock MainLabel { set; }

    /// <summary>
    /// Popiska buttonu - jméno bere jako jméno mapovaných jmen binging (Settings.ControlButtonsToGUI) pokud je Bindig s value text, tak bere jako text
    /// Tady je nepřímé jako v modulu pokud se provede startUpParams and přes event se to hodí do module - pak to ten to module vyhodnotí
    /// priznem až v této metodě, kde se to používá
    /// </summary>
    string[] ControlButtonsToGUI(int row);

    /// <summary>
    /// Globální grid mod / jedno zobrazení
    /// </summary>
    Grid GridTaskGlobal { set; }

    /// <summary>
    /// ViewPort Item
    /// </summary>
    Dictionary<EnumNumber, TaskGUIItem> TaskGUIItems { get; }

    /// <summary>
    /// Přístup na Framework
    /// </summary>
    IFrameworkTask Framework { set; }

    /// <summary>
    /// Desc item
    /// </summary>
    object TaskDescItemGet(EnumTaskDescItem item);
  }
}
