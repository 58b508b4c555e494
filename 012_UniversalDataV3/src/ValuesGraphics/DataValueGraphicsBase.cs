/*
 * Defines the graphics value kinds: a base that tags every graphics value with the Graphics flag
 * plus its own kind, an RGB color with change tracking, a rectangle that carries only its tag, and
 * a polyline of float points. The color exposes its three channels in two ways. As XML attributes,
 * each goes through a property that sets change; as named byte entries in converInfos, each goes
 * through delegates that read and write the same fields. Points of a polyline are appended through
 * Add, which also sets change.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesGraphics
{
    /// <summary>
    /// Base of the graphics values; the kind (color, lines, rectangle) is in the second level of
    /// the type tag.
    /// </summary>
    public class DataValueGraphicsBase : DataValueExtBase
    {
        /// <summary>
        /// The tag is the bitwise OR of Graphics and the given kind, so a color gets Graphics |
        /// GraphicsColorArgb and every kind keeps the shared Graphics bits.
        /// </summary>
        public DataValueGraphicsBase(ConstantTypes.EnumDataValueType graphicsKind, string name)
            : base(ConstantTypes.EnumDataValueType.Graphics | graphicsKind, name)
        {
        }
    }

    public class DataValueGraphicsColor : DataValueGraphicsBase
    {
        /// <summary>
        /// Each channel is a byte with range 0 to 255 and starts at 0, so a new color is 0,0,0
        /// until set.
        /// </summary>
        protected byte red = 0, green = 0, blue = 0;

        public DataValueGraphicsColor()
            : this(string.Empty)
        {
        }

        public DataValueGraphicsColor(string name)
            : base(ConstantTypes.EnumDataValueType.GraphicsColorArgb, name)
        {
        }

        protected override void InitExt()
        {
            // The get and set delegates capture this instance, so a value read or written by name
            // ("Red", "Green", "Blue") goes straight to the fields; unlike the properties, they
            // leave change untouched.
            converInfos = new Convernfo[] {
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Red", type = typeof(byte),
                    delegateGetValue = () => { return red; }, delegateSetValue = v => { red = (byte)v; } },
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Green", type = typeof(byte),
                    delegateGetValue = () => { return green; }, delegateSetValue = v => { green = (byte)v; } },
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Blue", type = typeof(byte),
                    delegateGetValue = () => { return blue; }, delegateSetValue = v => { blue = (byte)v; } } };
        }

        [XmlAttribute("Red")]
        public byte Red
        {
            get { return red; }
            set { red = value; change = true; }
        }

        [XmlAttribute("Green")]
        public byte Green
        {
            get { return green; }
            set { green = value; change = true; }
        }

        [XmlAttribute("Blue")]
        public byte Blue
        {
            get { return blue; }
            set { blue = value; change = true; }
        }
    }

    /// <summary>
    /// Has no fields of its own; only its tag, GraphicsRectangle, sets it apart from the base.
    /// </summary>
    public class DataValueGraphicsRectangle : DataValueGraphicsBase
    {
        public DataValueGraphicsRectangle()
            : this(string.Empty)
        {
        }

        public DataValueGraphicsRectangle(string name)
            : base(ConstantTypes.EnumDataValueType.GraphicsRectangle, name)
        {
        }
    }

    /// <summary>
    /// A bare point with public float fields x and y, both 0 until set.
    /// </summary>
    public class DataValueGraphicsHelpPoint
    {
        public float x = 0f;
        public float y = 0f;
    }

    /// <summary>
    /// A polyline: its points in order.
    /// </summary>
    public class DataValueGraphicsLines : DataValueGraphicsBase
    {
        /// <summary>
        /// Created with the object, so Add and All never meet a null list.
        /// </summary>
        protected List<DataValueGraphicsHelpPoint> points = new List<DataValueGraphicsHelpPoint>();

        public DataValueGraphicsLines()
            : this(string.Empty)
        {
        }

        public DataValueGraphicsLines(string name)
            : base(ConstantTypes.EnumDataValueType.GraphicsArrayLines, name)
        {
        }

        /// <summary>
        /// Returns the live list, not a copy, and XmlSerializer skips it.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<DataValueGraphicsHelpPoint> All
        {
            get { return points; }
        }

        public void Add(DataValueGraphicsHelpPoint point)
        {
            points.Add(point);
            change = true;
        }
    }
}
