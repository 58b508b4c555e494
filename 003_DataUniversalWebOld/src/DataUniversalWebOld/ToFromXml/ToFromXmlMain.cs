using System.IO;
using System.Xml.Serialization;
using DataUniversalWebOld.Values;

namespace DataUniversalWebOld.ToFromXml
{
    public static class ToFromXmlMain
    {
        /// <summary>
        /// Reads an old web device file (root DVInfoDevice); null when the text does not parse.
        /// </summary>
        public static DataValueInfoDevice XmlStringToDevice(string xml)
        {
            try
            {
                using (StringReader reader = new StringReader(xml))
                {
                    return (DataValueInfoDevice)new XmlSerializer(typeof(DataValueInfoDevice)).Deserialize(reader);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
