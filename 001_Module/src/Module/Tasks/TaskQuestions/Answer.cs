using System.Xml.Serialization;
using System.Collections.Generic;

namespace Module.Tasks.TaskQuestions
{
    /// <summary>
    /// Serialized by XmlSerializer; items starts non-null, so an empty answer still writes "Pairs".
    /// </summary>
    public class Answer
    {
        //коллекция пар, представляющая правильный порядок последовательности действий
        [XmlArray("Pairs"), XmlArrayItem("Pair", typeof(Item))]
        public List<Item> items = new List<Item>();
    }
}
