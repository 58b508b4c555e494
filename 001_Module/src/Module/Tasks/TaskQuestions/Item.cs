/*
 * XML-mapped entry whose text is element content and ok an attribute; target and order exist only
 * at runtime.
 */
using System.Xml.Serialization;

namespace Module.Tasks.TaskQuestions
{
  public class Item
  {
    [XmlText]
    public string text = "";
    [XmlAttribute]
    public bool ok = false;
    // not serialized
    [XmlIgnore]
    public Area target = null;
    [XmlIgnore]
    public int order = -1;
  }
}
