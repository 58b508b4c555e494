/*
 * Defines the time-span series items. ItemTimeSpanValueBase holds the TimeSpan as part "T" and a
 * lookup table from series type to item class. Generic subclasses add one value, a 2D point or a
 * 3D point of type T. Each generic InitExt starts its converInfos with TimePart(), so the time is
 * the first part and Compare reports it before the values. XML attributes read and write each part
 * as text in XmlSmall format, and the closed classes only fix T for bool, byte, int, long, double
 * and string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalDataV3.ValuesItems
{
    /// <summary>
    /// An item of a time-span series: the time "T" and the values of the subclass.
    /// </summary>
    public class ItemTimeSpanValueBase : ItemAnyValueBase
    {
        /// <summary>
        /// Excluded from XML; TimeXml carries its text instead.
        /// </summary>
        [XmlIgnore]
        public TimeSpan time;

        public ItemTimeSpanValueBase()
        {
        }

        public ItemTimeSpanValueBase(TimeSpan time)
        {
            this.time = time;
        }

        /// <summary>
        /// Gives items without values of their own a list holding only the time. The generic
        /// subclasses replace this list.
        /// </summary>
        protected override void InitExt()
        {
            converInfos = new Convernfo[] { TimePart() };
        }

        /// <summary>
        /// Returns a new entry on each call, bound to this item's time field, so each item gets its
        /// own delegates. The setter unboxes, so it needs a boxed TimeSpan.
        /// </summary>
        protected Convernfo TimePart()
        {
            return new Convernfo() { dataType = Convernfo.EnumValueType.Default, nameValue = "T", type = typeof(TimeSpan),
                    delegateGetValue = () => { return time; }, delegateSetValue = v => { time = (TimeSpan)v; } };
        }

        [XmlAttribute("T")]
        public string TimeXml
        {
            get { string str; ValueToString("T", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            // Here value is the attribute string; it reaches the time field through the "T"
            // delegate.
            set { ValueFromString("T", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        /// <summary>
        /// Holds eighteen entries: six primitive, six 2D and six 3D classes, one for each value
        /// type. A series type not listed here makes GetInstance show a message and return null.
        /// </summary>
        static readonly Dictionary<ConstantTypes.EnumDataValueType, Type> itemTypes = new Dictionary<ConstantTypes.EnumDataValueType, Type>()
        {
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPrmBool, typeof(ItemTimeSpanPrimitiveBool) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPrmByte, typeof(ItemTimeSpanPrimitiveByte) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPrmInt32, typeof(ItemTimeSpanPrimitiveInt32) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPrmInt64, typeof(ItemTimeSpanPrimitiveInt64) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPrmDouble, typeof(ItemTimeSpanPrimitiveDouble) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPrmString, typeof(ItemTimeSpanPrimitiveString) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt2DBool, typeof(ItemTimeSpanPoint2DBool) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt2DByte, typeof(ItemTimeSpanPoint2DByte) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt2DInt32, typeof(ItemTimeSpanPoint2DInt32) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt2DInt64, typeof(ItemTimeSpanPoint2DInt64) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt2DDouble, typeof(ItemTimeSpanPoint2DDouble) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt2DString, typeof(ItemTimeSpanPoint2DString) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt3DBool, typeof(ItemTimeSpanPoint3DBool) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt3DByte, typeof(ItemTimeSpanPoint3DByte) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt3DInt32, typeof(ItemTimeSpanPoint3DInt32) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt3DInt64, typeof(ItemTimeSpanPoint3DInt64) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt3DDouble, typeof(ItemTimeSpanPoint3DDouble) },
            { ConstantTypes.EnumDataValueType.ItemsTimeSpanPnt3DString, typeof(ItemTimeSpanPoint3DString) },
        };

        public static ItemTimeSpanValueBase GetInstance(ConstantTypes.EnumDataValueType type)
        {
            // The cast holds because each class in the table derives from ItemTimeSpanValueBase.
            return (ItemTimeSpanValueBase)GetInstance(itemTypes, type, "ItemTimeSpanValueBase");
        }
    }

    /// <summary>
    /// Non-generic base of the 3D items. It adds no parts, so on its own its converInfos holds only
    /// the time.
    /// </summary>
    public class ItemTimeSpanPoint3DBase : ItemTimeSpanValueBase
    {
        public ItemTimeSpanPoint3DBase()
        {
        }

        public ItemTimeSpanPoint3DBase(TimeSpan time)
            : base(time)
        {
        }
    }

    /// <summary>
    /// Holds the time plus one value "V" of type T.
    /// </summary>
    public class ItemTimeSpanPrimitiveBase<T> : ItemTimeSpanValueBase
    {
        [XmlIgnore]
        public T value;

        /// <summary>
        /// XmlSerializer and GetInstance use this constructor; value stays default(T) until its
        /// attribute is read.
        /// </summary>
        public ItemTimeSpanPrimitiveBase()
        {
        }

        /// <summary>
        /// base(time) has already run InitExt, so the delegates exist before value is assigned
        /// here.
        /// </summary>
        public ItemTimeSpanPrimitiveBase(T value, TimeSpan time)
            : base(time)
        {
            this.value = value;
        }

        /// <summary>
        /// Overrides rather than extends the base list, so TimePart() is called again here to keep
        /// "T" first.
        /// </summary>
        protected override void InitExt()
        {
            converInfos = new Convernfo[] { TimePart(),
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "V", type = typeof(T),
                    delegateGetValue = () => { return value; }, delegateSetValue = v => { value = (T)v; } } };
        }

        [XmlAttribute("V")]
        public string ValueXml
        {
            get { string str; ValueToString("V", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            // value here is the incoming attribute string; the field of the same name is set
            // through the "V" delegate.
            set { ValueFromString("V", value, DataConvert.EnumStringFormat.XmlSmall); }
        }
    }

    /// <summary>
    /// The closed classes only fix T; each one is listed in the itemTypes table above.
    /// </summary>
    public class ItemTimeSpanPrimitiveBool : ItemTimeSpanPrimitiveBase<bool>
    {
        public ItemTimeSpanPrimitiveBool() { }
        public ItemTimeSpanPrimitiveBool(bool value, TimeSpan time) : base(value, time) { }
    }

    public class ItemTimeSpanPrimitiveByte : ItemTimeSpanPrimitiveBase<byte>
    {
        public ItemTimeSpanPrimitiveByte() { }
        public ItemTimeSpanPrimitiveByte(byte value, TimeSpan time) : base(value, time) { }
    }

    public class ItemTimeSpanPrimitiveInt32 : ItemTimeSpanPrimitiveBase<int>
    {
        public ItemTimeSpanPrimitiveInt32() { }
        public ItemTimeSpanPrimitiveInt32(int value, TimeSpan time) : base(value, time) { }
    }

    public class ItemTimeSpanPrimitiveInt64 : ItemTimeSpanPrimitiveBase<long>
    {
        public ItemTimeSpanPrimitiveInt64() { }
        public ItemTimeSpanPrimitiveInt64(long value, TimeSpan time) : base(value, time) { }
    }

    public class ItemTimeSpanPrimitiveDouble : ItemTimeSpanPrimitiveBase<double>
    {
        public ItemTimeSpanPrimitiveDouble() { }
        public ItemTimeSpanPrimitiveDouble(double value, TimeSpan time) : base(value, time) { }
    }

    public class ItemTimeSpanPrimitiveString : ItemTimeSpanPrimitiveBase<string>
    {
        public ItemTimeSpanPrimitiveString() { }
        public ItemTimeSpanPrimitiveString(string value, TimeSpan time) : base(value, time) { }
    }

    /// <summary>
    /// Holds the time plus a 2D point "X", "Y". It derives directly from ItemTimeSpanValueBase,
    /// without a non-generic 2D layer.
    /// </summary>
    public class ItemTimeSpanPoint2DBase<T> : ItemTimeSpanValueBase
    {
        [XmlIgnore]
        public T valueX;
        [XmlIgnore]
        public T valueY;

        public ItemTimeSpanPoint2DBase()
        {
        }

        public ItemTimeSpanPoint2DBase(T valueX, T valueY, TimeSpan time)
            : base(time)
        {
            this.valueX = valueX; this.valueY = valueY;
        }

        /// <summary>
        /// Parts come in the order T, X, Y. Compare stops at the first difference, so two items
        /// that differ in both time and X report only "T".
        /// </summary>
        protected override void InitExt()
        {
            converInfos = new Convernfo[] { TimePart(),
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "X", type = typeof(T),
                    delegateGetValue = () => { return valueX; }, delegateSetValue = v => { valueX = (T)v; } },
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Y", type = typeof(T),
                    delegateGetValue = () => { return valueY; }, delegateSetValue = v => { valueY = (T)v; } } };
        }

        /// <summary>
        /// The X and Y attributes go through the parts of the same name in converInfos, not the
        /// fields directly.
        /// </summary>
        [XmlAttribute("X")]
        public string ValueXXml
        {
            get { string str; ValueToString("X", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("X", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        [XmlAttribute("Y")]
        public string ValueYXml
        {
            get { string str; ValueToString("Y", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("Y", value, DataConvert.EnumStringFormat.XmlSmall); }
        }
    }

    public class ItemTimeSpanPoint2DBool : ItemTimeSpanPoint2DBase<bool>
    {
        public ItemTimeSpanPoint2DBool() { }
        public ItemTimeSpanPoint2DBool(bool valueX, bool valueY, TimeSpan time) : base(valueX, valueY, time) { }
    }

    public class ItemTimeSpanPoint2DByte : ItemTimeSpanPoint2DBase<byte>
    {
        public ItemTimeSpanPoint2DByte() { }
        public ItemTimeSpanPoint2DByte(byte valueX, byte valueY, TimeSpan time) : base(valueX, valueY, time) { }
    }

    public class ItemTimeSpanPoint2DInt32 : ItemTimeSpanPoint2DBase<int>
    {
        public ItemTimeSpanPoint2DInt32() { }
        public ItemTimeSpanPoint2DInt32(int valueX, int valueY, TimeSpan time) : base(valueX, valueY, time) { }
    }

    public class ItemTimeSpanPoint2DInt64 : ItemTimeSpanPoint2DBase<long>
    {
        public ItemTimeSpanPoint2DInt64() { }
        public ItemTimeSpanPoint2DInt64(long valueX, long valueY, TimeSpan time) : base(valueX, valueY, time) { }
    }

    public class ItemTimeSpanPoint2DDouble : ItemTimeSpanPoint2DBase<double>
    {
        public ItemTimeSpanPoint2DDouble() { }
        public ItemTimeSpanPoint2DDouble(double valueX, double valueY, TimeSpan time) : base(valueX, valueY, time) { }
    }

    /// <summary>
    /// With string, Compare's Equals matches the coordinates by content.
    /// </summary>
    public class ItemTimeSpanPoint2DString : ItemTimeSpanPoint2DBase<string>
    {
        public ItemTimeSpanPoint2DString() { }
        public ItemTimeSpanPoint2DString(string valueX, string valueY, TimeSpan time) : base(valueX, valueY, time) { }
    }

    /// <summary>
    /// The 3D variant derives from ItemTimeSpanPoint3DBase, so all 3D time-span items share that
    /// base type.
    /// </summary>
    public class ItemTimeSpanPoint3DBase<T> : ItemTimeSpanPoint3DBase
    {
        [XmlIgnore]
        public T valueX;
        [XmlIgnore]
        public T valueY;
        [XmlIgnore]
        public T valueZ;

        public ItemTimeSpanPoint3DBase()
        {
        }

        /// <summary>
        /// The base constructors have already run InitExt, so the delegates see these assignments.
        /// </summary>
        public ItemTimeSpanPoint3DBase(T valueX, T valueY, T valueZ, TimeSpan time)
            : base(time)
        {
            this.valueX = valueX; this.valueY = valueY; this.valueZ = valueZ;
        }

        /// <summary>
        /// Parts come in the order T, X, Y, Z. The setters unbox, so the object handed over must be
        /// exactly T; for ItemTimeSpanPoint3DInt64, a boxed int would fail the (T)v cast.
        /// </summary>
        protected override void InitExt()
        {
            converInfos = new Convernfo[] { TimePart(),
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "X", type = typeof(T),
                    delegateGetValue = () => { return valueX; }, delegateSetValue = v => { valueX = (T)v; } },
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Y", type = typeof(T),
                    delegateGetValue = () => { return valueY; }, delegateSetValue = v => { valueY = (T)v; } },
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Z", type = typeof(T),
                    delegateGetValue = () => { return valueZ; }, delegateSetValue = v => { valueZ = (T)v; } } };
        }

        /// <summary>
        /// Like Y and Z below, this reads and writes the part of the same name through DataConvert
        /// in XmlSmall format.
        /// </summary>
        [XmlAttribute("X")]
        public string ValueXXml
        {
            get { string str; ValueToString("X", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("X", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        [XmlAttribute("Y")]
        public string ValueYXml
        {
            get { string str; ValueToString("Y", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("Y", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        [XmlAttribute("Z")]
        public string ValueZXml
        {
            get { string str; ValueToString("Z", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("Z", value, DataConvert.EnumStringFormat.XmlSmall); }
        }
    }

    /// <summary>
    /// Closed 3D classes; each is listed in the itemTypes table of ItemTimeSpanValueBase.
    /// </summary>
    public class ItemTimeSpanPoint3DBool : ItemTimeSpanPoint3DBase<bool>
    {
        public ItemTimeSpanPoint3DBool() { }
        public ItemTimeSpanPoint3DBool(bool valueX, bool valueY, bool valueZ, TimeSpan time) : base(valueX, valueY, valueZ, time) { }
    }

    public class ItemTimeSpanPoint3DByte : ItemTimeSpanPoint3DBase<byte>
    {
        public ItemTimeSpanPoint3DByte() { }
        public ItemTimeSpanPoint3DByte(byte valueX, byte valueY, byte valueZ, TimeSpan time) : base(valueX, valueY, valueZ, time) { }
    }

    public class ItemTimeSpanPoint3DInt32 : ItemTimeSpanPoint3DBase<int>
    {
        public ItemTimeSpanPoint3DInt32() { }
        public ItemTimeSpanPoint3DInt32(int valueX, int valueY, int valueZ, TimeSpan time) : base(valueX, valueY, valueZ, time) { }
    }

    public class ItemTimeSpanPoint3DInt64 : ItemTimeSpanPoint3DBase<long>
    {
        public ItemTimeSpanPoint3DInt64() { }
        public ItemTimeSpanPoint3DInt64(long valueX, long valueY, long valueZ, TimeSpan time) : base(valueX, valueY, valueZ, time) { }
    }

    public class ItemTimeSpanPoint3DDouble : ItemTimeSpanPoint3DBase<double>
    {
        public ItemTimeSpanPoint3DDouble() { }
        public ItemTimeSpanPoint3DDouble(double valueX, double valueY, double valueZ, TimeSpan time) : base(valueX, valueY, valueZ, time) { }
    }

    public class ItemTimeSpanPoint3DString : ItemTimeSpanPoint3DBase<string>
    {
        public ItemTimeSpanPoint3DString() { }
        public ItemTimeSpanPoint3DString(string valueX, string valueY, string valueZ, TimeSpan time) : base(valueX, valueY, valueZ, time) { }
    }
}
