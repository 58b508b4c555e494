/*
 * Describes a form layout loaded from XML as nested sections, groups and blocks. Each block holds
 * items whose element name picks the item type: "Task" gives FrmTaskConfig, "Text" gives
 * FrmTextConfig and "Ref" gives FrmRefConfig. Members marked XmlIgnore keep their coded defaults
 * whatever the XML says.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Media;
using FrameworkClasses.ModuleBase;

namespace FrameworkClasses.Common
{
    public class FrmSection
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("Groups")]
        [XmlArrayItem("Group", typeof(FrmGroup))]
        public List<FrmGroup> groups { get; set; }

        /// <summary>
        /// Stays empty when the XML has no Ident attribute.
        /// </summary>
        [XmlAttribute("Ident")]
        public string Ident = string.Empty;
    }

    public class FrmGroup
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("Blocks")]
        [XmlArrayItem("Block", typeof(FrmBlock))]
        public List<FrmBlock> blocks { get; set; }

        [XmlAttribute("Ident")]
        public string Ident = string.Empty;
    }

    public class FrmBlock
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("Items")]
        [XmlArrayItem("Task", typeof(FrmTaskConfig))]
        [XmlArrayItem("Text", typeof(FrmTextConfig))]
        [XmlArrayItem("Ref", typeof(FrmRefConfig))]
        public List<FrmItemBase> tasks { get; set; }

        [XmlAttribute("Ident")]
        public string Ident = string.Empty;

        /// <summary>
        /// The font size is never read from XML; it stays 20 unless code sets it.
        /// </summary>
        [XmlIgnore]
        public int fontSize = 20;

        /// <summary>
        /// The color is never read from XML; it stays black unless code sets it.
        /// </summary>
        [XmlIgnore]
        public Color color = Colors.Black;
    }

    public class FrmTextConfig : FrmItemBase
    {
        [XmlAttribute]
        public string File { get; set; }
    }

    public class FrmRefConfig : FrmItemBase
    {
        [XmlAttribute]
        public string Text { get; set; }

        [XmlAttribute]
        public string File { get; set; }
    }

    public class FrmTaskConfig : FrmItemBase
    {
        /// <summary>
        /// The serializer never fills this list, so it stays null until code assigns it.
        /// </summary>
        [XmlIgnore]
        public List<TaskEntry> moduleItems = null;

        [XmlAttribute]
        public string Class { get; set; }

        [XmlAttribute]
        public string SubTask { get; set; }

        [XmlAttribute]
        public string Texts { get; set; }

        [XmlAttribute]
        public string Manual { get; set; }
    }
}
