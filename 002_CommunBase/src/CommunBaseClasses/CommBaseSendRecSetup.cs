/*
 * Holds the setup fields that CommBase persists as XML: receive mode and data type, which default
 * to None and Binary.
 */
using System.Xml.Serialization;
using CommunBase.Interfaces;

namespace CommunBase.CommunBaseClasses
{
    public class CommBaseSendRecSetup
    {
    }
    public class CommBaseSetup
    {
        [XmlElement("DataReceiveType")]
        public DataReceiveType dataReceiveType = DataReceiveType.None;
        [XmlElement("DataType")]
        public DataType dataType = DataType.Binary;
    }

}
