namespace UniversalXmlV3.Main
{
    /// <summary>
    /// The store interface handed out by DataStoreXml.GetInstance.
    /// </summary>
    public interface IDataStoreXml : UniversalDataV3.DataStore.IDataStoreBase
    {
    }
}
