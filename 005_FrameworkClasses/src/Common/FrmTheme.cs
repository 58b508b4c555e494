/*
 * Reads a list of named linear-gradient brush definitions from XML and builds WPF brushes from
 * them on demand. GetBrush scans the list by name and returns that item's Brush. The brush is
 * created on first access from the start and end points and the RGB colour stops, then cached in
 * the item.
 */
namespace FrameworkClasses.Common
{
  using System.Collections.Generic;
  using System.Windows.Media;
  using System.Xml.Serialization;

  public class GraphicsTheme
  {

    [XmlArrayItem("GraphicsItem", typeof(BrushSolidColor))]
    [XmlArray("GraphicsItems")]
    public List<BrushSolidColor> graphicsItems = new List<BrushSolidColor>();

    public void Init()
    {
      foreach (GraphicsItemBase item in graphicsItems)
      {
        if (item.ItemType == GraphicsItemBase.EnumItemType.BrushLinearGradient)
        {
          BrushSolidColor gItem = (BrushSolidColor)item;
        }
      }
    }


    /// <summary>
    /// Linear search with an exact, case-sensitive name match. On duplicate names the first one
    /// wins, and an unknown name returns null. Repeated calls for one name return the same cached
    /// brush instance.
    /// </summary>
    public Brush GetBrush(string name)
    {
      foreach (GraphicsItemBase item in graphicsItems)
      {
        if (name == item.name)
        {
          return ((BrushSolidColor)item).Brush;
        }

      }
      return null;
    }

  }

  public class GraphicsItemBase
  {
    public enum EnumItemType
    {
      None = 0,
      BrushLinearGradient,
    }

    [XmlAttribute("Name")]
    public string name = string.Empty;
    [XmlAttribute("ItemType")]
    public EnumItemType ItemType = EnumItemType.BrushLinearGradient;
  }

  public class BrushSolidColor:GraphicsItemBase
  {
    [XmlElement("Start")]
    public BrushColorPoint start = new BrushColorPoint();
    [XmlElement("Stop")]
    public BrushColorPoint end = new BrushColorPoint();

    [XmlArrayItem("ColorStop", typeof(BrushColorStop))]
    [XmlArray("ColorStops")]
    public List<BrushColorStop> stops = new List<BrushColorStop>();

    /// <summary>
    /// Cache behind the Brush getter, null until the first read.
    /// </summary>
    private LinearGradientBrush brush = null;

    [XmlIgnore]
    public LinearGradientBrush Brush
    {
      get
      {
        // Built only once, so changes to start, end or stops after the first read do not reach the
        // returned brush.
        if (brush == null)
        {
          // Points use the brush's default coordinates relative to the painted area, so start
          // (0,0) and end (0,1) give a top-to-bottom gradient.
          brush = new LinearGradientBrush()
          {
            StartPoint = new System.Windows.Point() { X = start.x, Y = start.y },
            EndPoint = new System.Windows.Point() { X = end.x, Y = end.y }
          };
          foreach (BrushColorStop stop in stops)
          {
            // Every stop is fully opaque (alpha 255), and its offset is passed through unchanged.
            // For example, r=255, g=0, b=0 at offset 0.5 puts opaque red at the middle of the
            // gradient.
            brush.GradientStops.Add(new System.Windows.Media.GradientStop()
            {
              Color = System.Windows.Media.Color.FromArgb(255, stop.r, stop.g, stop.b),
              Offset = stop.offset
            });
          }
        }
        return brush;
      }
      private set
      {
        brush = value;
      }
    }
  }

  /// <summary>
  /// Point read from x and y attributes. An omitted attribute stays 0.
  /// </summary>
  public class BrushColorPoint
  {
    [XmlAttribute]
    public double x;
    [XmlAttribute]
    public double y;
  }

  /// <summary>
  /// One gradient stop read from the r, g, b and offset attributes. Colour attributes are bytes, so
  /// values outside 0 to 255 fail deserialization.
  /// </summary>
  public class BrushColorStop
  {
    [XmlAttribute]
    public byte r;
    [XmlAttribute]
    public byte g;
    [XmlAttribute]
    public byte b;
    [XmlAttribute]
    public double offset;
  }
}
