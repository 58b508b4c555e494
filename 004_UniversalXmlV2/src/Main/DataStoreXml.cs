using System.Windows;



namespace UniversalXmlV2.Main
{
  public class DataStoreXml
  {
    #region Static method

    /// <summary>
    /// One MainXml is shared across the process, so its progress handlers, step size, counter and
    /// stop flag are shared by every caller. Creation is not locked.
    /// </summary>
    static MainXml mainXml = null;

    // pouze jednu instance, pokud null vytvor novou, jinak vrat existujici i s jejím stavem
    public static IDataStoreXml GetInstance()
    {
      if (mainXml == null)
      {
        mainXml = new MainXml();
      }
      return mainXml;
    }

    #endregion

    #region Constructor

    public DataStoreXml()
    {
    }
 

    #endregion

  }
}
