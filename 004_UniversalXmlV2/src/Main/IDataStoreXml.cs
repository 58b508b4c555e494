/*
 * Marks an XML data store as a kind of base data store.
 */
using UniversalDataV3.DataStore;

namespace UniversalXmlV2.Main
{
    public interface IDataStoreXml : IDataStoreBase
    {
    }
}
