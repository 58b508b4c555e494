/*
 * Serializes a task attribute plus an Answers element of Answer children; the left and right Area
 * lists are ignored by XmlSerializer and stay in memory only.
 */
using Module.Tasks.TaskQuestions;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Module.Tasks.TaskQuestions
{
  public class QuestionsConfig
  {
    [XmlAttribute]
    public string task = "";
    [XmlArray("Answers"), XmlArrayItem("Answer", typeof(Answer))]
    public List<Answer> answers = new List<Answer>();
    // not serialized
    [XmlIgnore]
    public List<Area> left = new List<Area>();
    [XmlIgnore]
    public List<Area> right = new List<Area>();
  }
}
