/*
 * Serializes two EnumLocationType choices, one for the framework setup location and one for the
 * user setup location. Both default to Exe when absent from the XML.
 */
using System.Xml.Serialization;
using static EvtaDor.DirsAndFiles.SpecialDirs;

namespace FrameworkClasses.Common
{
    public class AppConfigSetup
    {
        [XmlElement("SetupLocationFramework")]
        public EnumLocationType setupLocationFramework = EnumLocationType.Exe;


        [XmlElement("SetupLocationUser")]
        public EnumLocationType setupLocationUser = EnumLocationType.Exe;
    }
}
