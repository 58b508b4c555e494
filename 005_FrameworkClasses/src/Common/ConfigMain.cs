/*
 * Describes a main configuration read from XML: file and config names, text files, two item lists,
 * server and local behaviour flags, display texts, a target area and location, and user
 * credentials. ConfigMainExItem and ConfigMainEnItem are the element types of the two lists, and
 * they write all their values as attributes. XmlSerializer builds the object with its initializers
 * first, so any missing element keeps that value, such as "NoName" for appName.
 */
using FrameworkClasses.Common;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Xml.Serialization;
using EvtaDor.Classes;

namespace FrameworkClasses.Common
{
    public class ConfigMain
    {
        //--------------------------------------------------
        #region Content

        [XmlElement("ConfigName")]
        public string configName = string.Empty;

        [XmlElement("AppName")]
        public string appName = "NoName";

        [XmlElement("FrameworkTexts")]
        public string frameworkTextsFile = string.Empty;

        [XmlElement("ModuleTexts")]
        public string moduleTextsFile = string.Empty;

        [XmlElement("ModuleItems")]
        public string moduleItems = string.Empty;

        /// <summary>
        /// XmlArray together with XmlArrayItem gives one OthersTexts wrapper holding OtherText
        /// children. If the wrapper is absent, the empty list from the initializer remains.
        /// </summary>
        [XmlArray("OthersTexts")]
        [XmlArrayItem("OtherText", typeof(KeyValuePair))]
        public List<KeyValuePair> othersTexts = new List<KeyValuePair>();


        [XmlArray("ExItems")]
        [XmlArrayItem("ExItem", typeof(ConfigMainExItem))]
        public List<ConfigMainExItem> exItems = new List<ConfigMainExItem>();


        [XmlArray("EnItems")]
        [XmlArrayItem("EnItem", typeof(ConfigMainEnItem))]
        public List<ConfigMainEnItem> enItems = new List<ConfigMainEnItem>();

        
        /// <summary>
        /// This is a flags field, so XmlSerializer writes a combination as space-separated names.
        /// For example, ServerCommunEnable | TaskScore is written as "ServerCommunEnable
        /// TaskScore".
        /// </summary>
        [XmlElement("SettingsServer")]
        public FrameworkConstants.EnumCommunWithServer settingsServer = FrameworkConstants.EnumCommunWithServer.None;
        
        
        [XmlElement("SettingLocal")]
        public FrameworkConstants.EnumSettingLocal settingsLocal = FrameworkConstants.EnumSettingLocal.None;


        [XmlElement("GraphicsTheme")]
        public string graphicsThemeDirAndFile = string.Empty;


        [XmlElement("DialogTitle")]
        public string dialogTitle = string.Empty;


        [XmlElement("HeaderText")]
        public string headerText = string.Empty;


        [XmlElement("ManualName")]
        public string manualName = string.Empty;


        [XmlElement("TargetArea")]
        public string targetArea = string.Empty;


        [XmlElement("TargetLocation")]
        public string targetLocation = string.Empty;

        [XmlElement("UserIdent")]
        public string userIdent = string.Empty;

        [XmlElement("UserPswd")]
        public string userPswd = string.Empty;

        #endregion
    }


    public class ConfigMainExItem
    {
        /// <summary>
        /// Both positions are attributes, and each is None when the attribute is absent.
        /// </summary>
        [XmlAttribute("PosSct")]
        public EnumPos posSection = EnumPos.None;

        [XmlAttribute("PosGrp")]
        public EnumPos posGroup = EnumPos.None;

        [XmlAttribute("Section")]
        public string section = string.Empty;

        [XmlAttribute("Group")]
        public string group = string.Empty;

        [XmlAttribute("Text")]
        public string text = string.Empty;

        public enum EnumPos
        {
            None,
            First,
            Last
        }
    }

    public class ConfigMainEnItem
    {
        [XmlAttribute("Ident")]
        public string   Ident = string.Empty;

        /// <summary>
        /// EnumUserType is a flags enum, so a role in the low bits combines with group bits. For
        /// example, User | ExtraGroup1 = 0x0001 | 0x0100 = 0x0101.
        /// </summary>
        [XmlAttribute("User")]
        public FrameworkConstsBase.EnumUserType  User = FrameworkConstsBase.EnumUserType.None;

        [XmlAttribute("Extra")]
        public string Extra = string.Empty;
    }
}
