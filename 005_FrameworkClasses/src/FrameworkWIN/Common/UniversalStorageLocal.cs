using System;
using UniversalDataV3.Node;
using UniversalStorageV3.Main;

namespace FrameworkWIN.Common
{
  /// <summary>
  /// WIN verze pro ukldání lokálních dat.
  /// </summary>
  public class UniversalStorageLocal
  {
    /// <summary>
    /// Storage cache pro lokalizaci
    /// </summary>
    public static StorageMain Storage = null;

    /// <summary>
    /// Inicializuje uloziště UStorage
    /// </summary>
    public static void Init(String setupPath)
    {
      // The static field is replaced, so a second Init drops the earlier instance without closing
      // it.
      Storage = new StorageMain() { MinLevel = DataNodeBase.EnumType.Full };

      Storage.TotalPath = setupPath;
      Storage.ProfileName = "Default";

      // Open runs after the path and profile are set, so it uses those values.
      Storage.Open();
    }
  }
}
