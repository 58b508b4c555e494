/*
 * Hands out one shared MainXml, created on the first GetInstance call and returned by every later
 * call, as IDataStoreXml.
 */
namespace UniversalXmlV3.Main
{
    public class DataStoreXml
    {
        private static MainXml mainXml = null;
        /// <summary>
        /// оступ к интерфейсу
        /// </summary>
        public static IDataStoreXml GetInstance()
        {
            if (mainXml == null)
            {
                mainXml = new MainXml();
            }
            return mainXml;
        }
    }
}
