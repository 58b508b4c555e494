/*
 * Holds one crossword variant's XmlSerializer data (solution, item lists, grid sizes) along with
 * runtime links between items and WPF cells. Fields marked XmlIgnore, along with all of Area, are
 * not saved and come back with their default values after loading.
 */
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

using System.Windows.Controls;

namespace Module.Tasks.TaskCrosswords
{
    public class TaskCrosswordsVariant
    {
        [XmlElement("Solution")]
        public string solution = string.Empty;

        /// <summary>
        /// Each inner list is written as one Item element that wraps that list's own Item elements,
        /// giving Items/Item/Item nesting.
        /// </summary>
        [XmlArray("Items"), XmlArrayItem("Item", typeof(List<Item>))]
        public List<List<Item>> items = new List<List<Item>>();

        [XmlArray("ItemWords"), XmlArrayItem("ItemWord", typeof(Item))]
        public List<Item> itemsWords = new List<Item>();

        [XmlAttribute]
        public int rows = 0;

        [XmlAttribute]
        public int columns = 0;

        [XmlAttribute]
        public int right = 0;

        [XmlAttribute]
        public int column = 0;

        [XmlIgnore]
        public List<List<Area>> content = new List<List<Area>>();

        [XmlIgnore]
        public List<Area> words = new List<Area>();
    }

    public class Area
    {
        public int PosX = -1;
        public int PosY = -1;
        public Border borderPtr = null;
        public Viewbox viewPtr = null;
        public Item item = null;
        public bool right = false;
        public bool ok = false;
        public bool selected = false;
    }

    public class Item
    {
        /// <summary>
        /// XmlText makes the string the element's own content instead of a child element.
        /// </summary>
        [XmlText]
        public string text = "";

        [XmlIgnore]
        public Area target = null;

        [XmlIgnore]
        public bool isPlaced = false;
    }
}
