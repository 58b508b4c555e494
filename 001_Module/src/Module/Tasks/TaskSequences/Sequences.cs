/*
 * Describes an XML-serializable layout: one start area and a list of target areas, each a
 * rectangle with a priority and a list of file-name items. Fields marked XmlIgnore hold runtime
 * state that serialization skips, such as WPF Border and StackPanel references, update flags and
 * the item's owning area.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Controls;

namespace Module.Tasks.TaskSequences
{
    public class SequencesConfig
    {
        [XmlElement("AreaStart")]
        public Area AreaStart = new Area();
        [XmlArray("AreaTargets"), XmlArrayItem("AreaTarget", typeof(Area))]
        public List<Area> AreaTargets = new List<Area>();
        [XmlAttribute]
        public string task = "";
    }

    public class Area
    {
        [XmlAttribute]
        public int PosX = 50;
        [XmlAttribute]
        public int PosY = 50;
        [XmlAttribute]
        public int SizeX = 20;
        [XmlAttribute]
        public int SizeY = 20;
        [XmlAttribute]
        public int priority = -1;

        [XmlArray("Items"), XmlArrayItem("Item", typeof(Item))]
        public List<Item> items = new List<Item>();

        [XmlIgnore]
        public Border borderPtr = null;
        [XmlIgnore]
        public StackPanel stackPnlPtr = null;

        [XmlIgnore]
        public bool update = false;
    }

    public class Item
    {
        [XmlAttribute]
        public int priority = -1;
        /// <summary>
        /// The file name is read from and written as the element's text content.
        /// </summary>
        [XmlText]
        public string fileName = null;

        [XmlIgnore]
        public string extension = null;
        [XmlIgnore]
        public bool sound = false;

        [XmlIgnore]
        public Area area = null;
        [XmlIgnore]
        public bool update = false;
        [XmlIgnore]
        public bool inAreaTarget = false;

        /// <summary>
        /// List lookups such as Contains and Remove match items by fileName alone, ignoring
        /// priority, area and flags.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            Item item = obj as Item;

            if (item == null) { return false; }
            return (this.fileName == item.fileName);
        }
    }
}
