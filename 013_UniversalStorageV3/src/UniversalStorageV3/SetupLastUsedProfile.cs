/*
 * Serialized profile settings: whether to ask for a profile name, on by default, and the last name
 * used.
 */
using System.Xml.Serialization;

using EvtaDor.DirsAndFiles;

namespace UniversalStorageV3
{
    public class SetupLastUsedProfile
    {
        [XmlElement("AskForNameOfProfile")]
        public bool askForNameOfProfile = true;
        [XmlElement("LastUsedNameOfProfile")]
        public string lastUsedNameOfProfile = string.Empty;
    }
}
