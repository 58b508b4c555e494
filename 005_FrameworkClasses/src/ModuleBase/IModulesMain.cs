using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Windows;

namespace FrameworkClasses.ModuleBase
{
  /// <summary>
  /// Základní definice modulu aplikace 
  /// </summary>
  public interface IModulesMain
  {
    /// <summary>
    /// Vyplnění zdrojů a dat do mockupů
    /// </summary>
    void Init(IFrameworkTask iFrameworkTask);

    /// <summary>
    /// Dialogové informace
    /// </summary>
    string DialogText { get; }

    /// <summary>
    /// Sloupec s informacemi v hlavním okně / místo statusbarů
    /// </summary>
    string Info { get; }

    /// <summary>
    /// Seznam implementovaných tasků v modulu
    /// </summary>
    Dictionary<Type, TaskBase.IModuleTask> IModulesAndTasks { get; }

  }
}
