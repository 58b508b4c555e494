/*
 * Holds memory-task settings read by XmlSerializer: item file names, rows, columns, starts and
 * timer come from XML, while XmlIgnore fields hold run-time state. Areas form a grid as rows of
 * cells, each linked to its UI elements and items, and an item can point back to a target area.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;

namespace Module.Tasks.TaskMemory
{
    public class MemoryConfig
    {
        /// <summary>
        /// Serialized as an Items element with one Item child per entry.
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("Item", typeof(Item))]
        public List<Item> items = new List<Item>();

        [XmlAttribute]
        public int rows = 0;

        [XmlAttribute]
        public int columns = 0;

        [XmlAttribute]
        public int starts = 0;

        [XmlAttribute]
        public int timer = 20; // 20 s 

        [XmlIgnore]
        public List<List<Area>> areas = new List<List<Area>>();

        [XmlIgnore]
        public List<Area> starters = new List<Area>();
    }

    public class Area
    {
        /// <summary>
        /// Stays -1 until a grid position is assigned.
        /// </summary>
        public int PosX = -1;
        public int PosY = -1;
        public Border borderPtr = null;
        public Viewbox viewPtr = null;

        public bool start = false;
        public Item item = null;
        public Item solve = null;
    }

    public class Item
    {
        [XmlText]
        public string fileName = null;

        [XmlIgnore]
        public string extension = null;

        [XmlIgnore]
        public bool update = false; // k aktualizaci 

        [XmlIgnore]
        public bool inTarget = false;

        [XmlIgnore]
        public Area target = null;
    }
}
