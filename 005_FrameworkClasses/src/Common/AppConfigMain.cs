/*
 * Holds application settings read from XML: data and setup paths, a language list, and the config
 * and setup file names. Any element missing from the XML leaves its empty-string default.
 */
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    public class AppConfigMain
    {
        [XmlElement("AppFilesDataPath")]
        public string appFilesDataPath = string.Empty;


        [XmlElement("AppFilesSetupPath")]
        public string appFilesSetupPath = string.Empty;


        [XmlElement("AppLanguages")]
        public string appLanguages = string.Empty;


        [XmlElement("AppConfigName")]
        public string appConfigName = string.Empty;


        [XmlElement("AppSetupName")]
        public string appSetupName = string.Empty;


        /// <summary>
        /// XmlIgnore keeps this out of the XML, so it is empty after each deserialization until
        /// code sets the current language.
        /// </summary>
        [XmlIgnore]
        public string appLanguageActual = string.Empty;
    }
}
