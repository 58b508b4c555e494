/*
 * Holds XML-serializable ordering settings: a list of Area rectangles written as Point elements
 * under Points, each storing its position and size as attributes.
 */
using System.Xml.Serialization;
namespace Module.Tasks.TaskOrdering
{
	public class OrderingConfig {
		[XmlArray("Points")][XmlArrayItem("Point", typeof(Area))]	public System.Collections.Generic.List<Area>	points= new System.Collections.Generic.List<Area>();

		[XmlAttribute]												public int format= 5;

	}

	public class Area {
		[XmlAttribute]												public int		PosX= 50;
		[XmlAttribute]												public int		PosY= 50;
		[XmlAttribute]												public int		SizeX= 2;
		[XmlAttribute]												public int		SizeY= 2;

		[XmlIgnore]													public int		priority= -1;				// not saved into the pattern-file

		/// <summary>
		/// XmlIgnore keeps these WPF element references and the update and selected flags below out
		/// of the saved XML, so they exist only in memory.
		/// </summary>
		[XmlIgnore]													public System.Windows.Controls.Border	borderPtr= null;
		[XmlIgnore]													public System.Windows.Controls.StackPanel	stackPnlPtr= null;
		[XmlIgnore]													public bool		update= false;
		[XmlIgnore]													public bool		selected= false;
	}

}
