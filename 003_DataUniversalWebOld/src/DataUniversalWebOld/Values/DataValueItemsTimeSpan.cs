/*
 * Holds series of items derived from ItemTimeSpanBase as data values tagged DataItemsTimeSpan, in
 * the same three layers as the date-time series. A non-generic base supplies empty defaults and
 * the XML mapping, a generic layer keeps the items in a ListOfItemsTimeSpan<T>, and a Primitive
 * layer fixes the format type. The XML mapping here covers twelve item classes: 2D points, 3D
 * points and primitives, each in Bool, Int32, Double and String. DataValueItemsTimeSpan accepts
 * any mix of these item classes, while each of the four primitive leaf classes holds one item
 * class and fixes the value type.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using DataUniversalWebOld;
using DataUniversalWebOld.ValuesItems;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Narrows ListOfItems to time-span items and adds nothing else.
    /// </summary>
    public class ListOfItemsTimeSpan<T> : ListOfItems<T> where T : ItemTimeSpanBase, new()
    {
    }

    /// <summary>
    /// Base type through which any time-span series can be handled; its members return empty
    /// defaults until the generic layer overrides them.
    /// </summary>
    public class DataValueItemsTimeSpanBase : DataValueItemsBase
    {
        public DataValueItemsTimeSpanBase() : base() { }

        /// <summary>
        /// No name is set by this overload; the next overload passes the name to the base
        /// constructor.
        /// </summary>
        public DataValueItemsTimeSpanBase(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType)
        {
            // Tag shared by every time-span series, regardless of format and value type.
            type.dataType = DataValueType.EnumDataType.DataItemsTimeSpan;
            type.formatType = formatType;
            type.valueType = valueType;
        }

        public DataValueItemsTimeSpanBase(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.DataItemsTimeSpan;
            type.formatType = formatType;
            type.valueType = valueType;
        }

        /// <summary>
        /// Each entry ties an element name inside the ItemsTimeSpan array to one concrete item
        /// class; an item class not listed here has no element name in this mapping.
        /// </summary>
        [XmlArrayItem("ITSPoint2DBool", typeof(ItemTimeSpanPoint2DBool)),
        XmlArrayItem("ITSPoint2DInt32", typeof(ItemTimeSpanPoint2DInt32)),
        XmlArrayItem("ITSPoint2DDouble", typeof(ItemTimeSpanPoint2DDouble)),
        XmlArrayItem("ITSPoint2DString", typeof(ItemTimeSpanPoint2DString)),
        XmlArrayItem("ITSPoint3DBool", typeof(ItemTimeSpanPoint3DBool)),
        XmlArrayItem("ITSPoint3DInt32", typeof(ItemTimeSpanPoint3DInt32)),
        XmlArrayItem("ITSPoint3DDouble", typeof(ItemTimeSpanPoint3DDouble)),
        XmlArrayItem("ITSPoint3DString", typeof(ItemTimeSpanPoint3DString)),
        XmlArrayItem("ITSPrimitiveBool", typeof(ItemTimeSpanPrimitiveBool)),
        XmlArrayItem("ITSPrimitiveInt32", typeof(ItemTimeSpanPrimitiveInt32)),
        XmlArrayItem("ITSPrimitiveDouble", typeof(ItemTimeSpanPrimitiveDouble)),
        XmlArrayItem("ITSPrimitiveString", typeof(ItemTimeSpanPrimitiveString)),
        XmlArray("ItemsTimeSpan")]
        virtual public ItemTimeSpanBase[] ValuesArrayBase { get; set; }

        /// <summary>
        /// Null at this level, so code working through the base type must check for null before
        /// using the result.
        /// </summary>
        [XmlIgnore]
        virtual public List<ItemTimeSpanBase> ValuesListBase { get { return null; } }

        /// <summary>
        /// Zero until the generic layer overrides it with the stored count.
        /// </summary>
        virtual public int Size { get { return 0; } }

        /// <summary>
        /// Empty body; the generic layer's AddValue(T) is a separate method, so calls made through
        /// a DataValueItemsTimeSpanBase reference reach this body and store nothing.
        /// </summary>
        public virtual void AddValue(ItemTimeSpanBase valueAndTimeSpanBase) { }

        /// <summary>
        /// Prints only the item count: five items, for example, give "Value = ...[5]..., " between
        /// the parts added by ToStringStart and ToStringEnd.
        /// </summary>
        public override string ToString()
        {
            ToStringStart(EnumToStringFormat.OneLine);
            sb.Append("Value = ").Append("...[").Append(Size).Append("]..., ");
            ToStringEnd(EnumToStringFormat.OneLine);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Stores items of type T in values and maps the base members onto that store.
    /// </summary>
    public class DataValueItemsTimeSpanGener<T> : DataValueItemsTimeSpanBase where T : ItemTimeSpanBase, new()
    {
        /// <summary>
        /// Initialized inline, so every constructor, the parameterless one included, starts with an
        /// empty list.
        /// </summary>
        protected ListOfItemsTimeSpan<T> values = new ListOfItemsTimeSpan<T>();

        public DataValueItemsTimeSpanGener() : base() { }

        public DataValueItemsTimeSpanGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType) : base(formatType, valueType) { }

        public DataValueItemsTimeSpanGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name)
            : base(formatType, valueType, name) { }

        /// <summary>
        /// Items are appended after the name and type are set; only the elements are kept, not the
        /// list argument itself, and a null argument throws from AddRange.
        /// </summary>
        public DataValueItemsTimeSpanGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, List<T> values)
            : base(formatType, valueType, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsTimeSpanGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, T[] values)
            : base(formatType, valueType, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        [XmlIgnore]
        public override ItemTimeSpanBase[] ValuesArrayBase { get { return values.ValuesArray; } set { values.ValuesArray = value.Cast<T>().ToArray(); } }

        [XmlIgnore]
        public override List<ItemTimeSpanBase> ValuesListBase { get { return values.ValuesList.Cast<ItemTimeSpanBase>().ToList(); } }

        [XmlIgnore]
        public List<T> Values { get { return values.ValuesList; } }

        /// <summary>
        /// Stored item count, the same number ToString prints.
        /// </summary>
        public override int Size { get { return values.ValuesList.Count; } }

        /// <summary>
        /// Appends without checking for duplicates or null.
        /// </summary>
        public virtual void AddValue(T t)
        {
            values.ValuesList.Add(t);
        }
    }

    /// <summary>
    /// Mixed series: with T set to ItemTimeSpanBase, items of any mapped class can be stored
    /// together, and the array setter's cast cannot fail for them.
    /// </summary>
    public class DataValueItemsTimeSpan : DataValueItemsTimeSpanGener<ItemTimeSpanBase>
    {
        public DataValueItemsTimeSpan() : base() { }

        public DataValueItemsTimeSpan(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType) : base(formatType, valueType) { }

        public DataValueItemsTimeSpan(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name)
            : base(formatType, valueType, name) { }

        /// <summary>
        /// The values argument is copied into storage by the base constructor, in this overload and
        /// the array overload below.
        /// </summary>
        public DataValueItemsTimeSpan(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, List<ItemTimeSpanBase> values)
            : base(formatType, valueType, name, values)
        {
        }

        public DataValueItemsTimeSpan(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, ItemTimeSpanBase[] values)
            : base(formatType, valueType, name, values)
        {
        }
    }

    /// <summary>
    /// Sets the format type to Primitive; unlike its date-time counterpart it also has a
    /// parameterless constructor, which leaves the format and value type to the bare base.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveGener<T> : DataValueItemsTimeSpanGener<T> where T : ItemTimeSpanBase, new()
    {
        public DataValueItemsTimeSpanPrimitiveGener() : base() { }

        public DataValueItemsTimeSpanPrimitiveGener(DataValueType.EnumValueType valueType) : base(DataValueType.EnumFormatType.Primitive, valueType) { }

        public DataValueItemsTimeSpanPrimitiveGener(DataValueType.EnumValueType valueType, string name) : base(DataValueType.EnumFormatType.Primitive, valueType, name) { }

        public DataValueItemsTimeSpanPrimitiveGener(DataValueType.EnumValueType valueType, string name, List<T> values) : base(DataValueType.EnumFormatType.Primitive, valueType, name) { }

        public DataValueItemsTimeSpanPrimitiveGener(DataValueType.EnumValueType valueType, string name, T[] values) : base(DataValueType.EnumFormatType.Primitive, valueType, name) { }
    }

    /// <summary>
    /// Bool series; the parameterless constructor chains through the Primitive layer, so the series
    /// is tagged Primitive and Bool rather than left untyped.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveBool : DataValueItemsTimeSpanPrimitiveGener<ItemTimeSpanPrimitiveBool>
    {
        public DataValueItemsTimeSpanPrimitiveBool() : base(DataValueType.EnumValueType.Bool) { }

        public DataValueItemsTimeSpanPrimitiveBool(string name) : base(DataValueType.EnumValueType.Bool, name) { }

        /// <summary>
        /// Copies the initial items in this body after the base chain has set the name, format and
        /// value type; a null list throws from AddRange.
        /// </summary>
        public DataValueItemsTimeSpanPrimitiveBool(string name, List<ItemTimeSpanPrimitiveBool> values) : base(DataValueType.EnumValueType.Bool, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsTimeSpanPrimitiveBool(string name, ItemTimeSpanPrimitiveBool[] values) : base(DataValueType.EnumValueType.Bool, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Int32 series built the same way as the Bool one, with items copied in the constructor
    /// bodies.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveInt32 : DataValueItemsTimeSpanPrimitiveGener<ItemTimeSpanPrimitiveInt32>
    {
        public DataValueItemsTimeSpanPrimitiveInt32() : base(DataValueType.EnumValueType.Int32) { }

        public DataValueItemsTimeSpanPrimitiveInt32(string name) : base(DataValueType.EnumValueType.Int32, name) { }

        public DataValueItemsTimeSpanPrimitiveInt32(string name, List<ItemTimeSpanPrimitiveInt32> values) : base(DataValueType.EnumValueType.Int32, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsTimeSpanPrimitiveInt32(string name, ItemTimeSpanPrimitiveInt32[] values) : base(DataValueType.EnumValueType.Int32, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Double series built the same way, with the value type fixed to Double.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveDouble : DataValueItemsTimeSpanPrimitiveGener<ItemTimeSpanPrimitiveDouble>
    {
        public DataValueItemsTimeSpanPrimitiveDouble() : base(DataValueType.EnumValueType.Double) { }

        public DataValueItemsTimeSpanPrimitiveDouble(string name) : base(DataValueType.EnumValueType.Double, name) { }

        public DataValueItemsTimeSpanPrimitiveDouble(string name, List<ItemTimeSpanPrimitiveDouble> values) : base(DataValueType.EnumValueType.Double, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsTimeSpanPrimitiveDouble(string name, ItemTimeSpanPrimitiveDouble[] values) : base(DataValueType.EnumValueType.Double, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// String series built the same way, with the value type fixed to String.
    /// </summary>
    public class DataValueItemsTimeSpanPrimitiveString : DataValueItemsTimeSpanPrimitiveGener<ItemTimeSpanPrimitiveString>
    {
        public DataValueItemsTimeSpanPrimitiveString() : base(DataValueType.EnumValueType.String) { }

        public DataValueItemsTimeSpanPrimitiveString(string name) : base(DataValueType.EnumValueType.String, name) { }

        public DataValueItemsTimeSpanPrimitiveString(string name, List<ItemTimeSpanPrimitiveString> values) : base(DataValueType.EnumValueType.String, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsTimeSpanPrimitiveString(string name, ItemTimeSpanPrimitiveString[] values) : base(DataValueType.EnumValueType.String, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }
}
