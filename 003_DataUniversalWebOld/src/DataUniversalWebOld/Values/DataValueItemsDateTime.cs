#define TRACE

using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using DataUniversalWebOld.ValuesItems;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Marker subclass that restricts the item type to date-stamped items. It adds no members.
    /// </summary>
    public class ListOfItemsDateTime<T> : ListOfItems<T> where T : ItemDateTimeBase, new()
    {
    }

    /// <summary>
    /// Base for date-stamped series. Unless a subclass overrides them, Size returns 0 and AddValue
    /// does nothing.
    /// </summary>
    public class DataValueItemsDateTimeBase : DataValueItemsBase
    {
        public DataValueItemsDateTimeBase() : base() { }

        /// <summary>
        /// This overload does not call base(name), so the name is left to whatever the
        /// parameterless base constructor sets.
        /// </summary>
        public DataValueItemsDateTimeBase(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType)
        {
            type.dataType = DataValueType.EnumDataType.DataItemsDateTime;
            type.formatType = formatType;
            type.valueType = valueType;
        }

        public DataValueItemsDateTimeBase(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name) : base(name)
        {
            type.dataType = DataValueType.EnumDataType.DataItemsDateTime;
            type.formatType = formatType;
            type.valueType = valueType;
        }

        /// <summary>
        /// Every concrete item type that may appear in the XML must be listed here with its element
        /// name; an item of an unlisted type cannot be serialized through this property.
        /// </summary>
        [XmlArrayItem("IDTPrimitiveDouble", typeof(ItemDateTimePrimitiveDouble)),
        XmlArrayItem("IDTPrimitiveBool", typeof(ItemDateTimePrimitiveBool)),
        XmlArrayItem("IDTPrimitiveInt32", typeof(ItemDateTimePrimitiveInt32)),
        XmlArrayItem("IDTPrimitiveString", typeof(ItemDateTimePrimitiveString)),
        XmlArray("ItemsDateTime")]
        virtual public ItemDateTimeBase[] ValuesArrayBase { get; set; }

        /// <summary>
        /// Returns null here, so callers holding only the base type must allow for null.
        /// </summary>
        [XmlIgnore]
        virtual public List<ItemDateTimeBase> ValuesListBase { get { return null; } }

        virtual public int Size { get { return 0; } }

        public virtual void AddValue(ItemDateTimeBase valueAndTimeSpanBase) { }

        public override string ToString()
        {
            ToStringStart(EnumToStringFormat.OneLine);
            // Prints only the item count, never the readings. For example, 3 items give "Value =
            // ...[3]..., ".
            sb.Append("Value = ").Append("...[").Append(Size).Append("]..., ");
            ToStringEnd(EnumToStringFormat.OneLine);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Typed series. The protected values list is created with the object, so Size and AddValue
    /// work straight after any constructor.
    /// </summary>
    public class DataValueItemsDateTimeGener<T> : DataValueItemsDateTimeBase where T : ItemDateTimeBase, new()
    {
        protected ListOfItemsDateTime<T> values = new ListOfItemsDateTime<T>();

        public DataValueItemsDateTimeGener() : base() { }

        public DataValueItemsDateTimeGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType) : base(formatType, valueType) { }

        public DataValueItemsDateTimeGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name)
            : base(formatType, valueType, name) { }

        public DataValueItemsDateTimeGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, List<T> values)
            : base(formatType, valueType, name)
        {
            // The caller's items are added to the internal list; the list passed in is not kept.
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsDateTimeGener(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, T[] values)
            : base(formatType, valueType, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// XmlIgnore on the override lets the serializer use the attributed base declaration for
        /// element names, while reads and writes still reach the typed list. The setter fails on a
        /// null array or on an item that is not a T.
        /// </summary>
        [XmlIgnore]
        public override ItemDateTimeBase[] ValuesArrayBase { get { return values.ValuesArray; } set { values.ValuesArray = value.Cast<T>().ToArray(); } }

        /// <summary>
        /// Builds a new list on every call, so adding to the result does not change the series.
        /// </summary>
        [XmlIgnore]
        public override List<ItemDateTimeBase> ValuesListBase { get { return values.ValuesList.Cast<ItemDateTimeBase>().ToList(); } }

        /// <summary>
        /// Returns the live internal list, so changes made through it change the series.
        /// </summary>
        [XmlIgnore]
        public List<T> Values { get { return values.ValuesList; } }

        public override int Size { get { return values.ValuesList.Count; } }

        /// <summary>
        /// This overload takes T. A call typed as ItemDateTimeBase binds to the base AddValue,
        /// which is a no-op unless it is overridden.
        /// </summary>
        public virtual void AddValue(T t)
        {
            values.ValuesList.Add(t);
        }
    }

    /// <summary>
    /// Untyped series that accepts any date-stamped item.
    /// </summary>
    public class DataValueItemsDateTime : DataValueItemsDateTimeGener<ItemDateTimeBase>
    {
        public DataValueItemsDateTime() : base() { }

        public DataValueItemsDateTime(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType) : base(formatType, valueType) { }

        public DataValueItemsDateTime(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name) : base(formatType, valueType, name) { }

        public DataValueItemsDateTime(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, List<ItemDateTimeBase> values)
            : base(formatType, valueType, name, values)
        {
        }

        public DataValueItemsDateTime(DataValueType.EnumFormatType formatType, DataValueType.EnumValueType valueType, string name, ItemDateTimeBase[] values)
            : base(formatType, valueType, name, values)
        {
        }
    }

    /// <summary>
    /// Fixes the format to Primitive. The overloads taking values do not store them; only the
    /// concrete subclasses below copy their values in.
    /// </summary>
    public class DataValueItemsDateTimePrimitiveGener<T> : DataValueItemsDateTimeGener<T> where T : ItemDateTimeBase, new()
    {
        /// <summary>
        /// No parameterless constructor here, so each subclass must supply the value type.
        /// </summary>
        public DataValueItemsDateTimePrimitiveGener(DataValueType.EnumValueType valueType) : base(DataValueType.EnumFormatType.Primitive, valueType) { }

        public DataValueItemsDateTimePrimitiveGener(DataValueType.EnumValueType valueType, string name) : base(DataValueType.EnumFormatType.Primitive, valueType, name) { }

        public DataValueItemsDateTimePrimitiveGener(DataValueType.EnumValueType valueType, string name, List<T> values) : base(DataValueType.EnumFormatType.Primitive, valueType, name) { }

        public DataValueItemsDateTimePrimitiveGener(DataValueType.EnumValueType valueType, string name, T[] values) : base(DataValueType.EnumFormatType.Primitive, valueType, name) { }
    }

    /// <summary>
    /// Bool series. The list and array constructors copy their items into the internal list.
    /// </summary>
    public class DataValueItemsDateTimePrimitiveBool : DataValueItemsDateTimePrimitiveGener<ItemDateTimePrimitiveBool>
    {
        public DataValueItemsDateTimePrimitiveBool() : base(DataValueType.EnumValueType.Bool) { }

        public DataValueItemsDateTimePrimitiveBool(string name) : base(DataValueType.EnumValueType.Bool, name) { }

        public DataValueItemsDateTimePrimitiveBool(string name, List<ItemDateTimePrimitiveBool> values)
            : base(DataValueType.EnumValueType.Bool, name)
        {
            // A null list throws here, because AddRange does not accept null.
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsDateTimePrimitiveBool(string name, ItemDateTimePrimitiveBool[] values)
            : base(DataValueType.EnumValueType.Bool, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Int32 series. Construction works the same way as for the bool series.
    /// </summary>
    public class DataValueItemsDateTimePrimitiveInt32 : DataValueItemsDateTimePrimitiveGener<ItemDateTimePrimitiveInt32>
    {
        public DataValueItemsDateTimePrimitiveInt32() : base(DataValueType.EnumValueType.Int32) { }

        public DataValueItemsDateTimePrimitiveInt32(string name) : base(DataValueType.EnumValueType.Int32, name) { }

        public DataValueItemsDateTimePrimitiveInt32(string name, List<ItemDateTimePrimitiveInt32> values)
            : base(DataValueType.EnumValueType.Int32, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsDateTimePrimitiveInt32(string name, ItemDateTimePrimitiveInt32[] values)
            : base(DataValueType.EnumValueType.Int32, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Double series. Construction works the same way as for the bool series.
    /// </summary>
    public class DataValueItemsDateTimePrimitiveDouble : DataValueItemsDateTimePrimitiveGener<ItemDateTimePrimitiveDouble>
    {
        public DataValueItemsDateTimePrimitiveDouble() : base(DataValueType.EnumValueType.Double) { }

        public DataValueItemsDateTimePrimitiveDouble(string name) : base(DataValueType.EnumValueType.Double, name) { }

        public DataValueItemsDateTimePrimitiveDouble(string name, List<ItemDateTimePrimitiveDouble> values)
            : base(DataValueType.EnumValueType.Double, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsDateTimePrimitiveDouble(string name, ItemDateTimePrimitiveDouble[] values)
            : base(DataValueType.EnumValueType.Double, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// String series. Construction works the same way as for the bool series.
    /// </summary>
    public class DataValueItemsDateTimePrimitiveString : DataValueItemsDateTimePrimitiveGener<ItemDateTimePrimitiveString>
    {
        public DataValueItemsDateTimePrimitiveString() : base(DataValueType.EnumValueType.String) { }

        public DataValueItemsDateTimePrimitiveString(string name) : base(DataValueType.EnumValueType.String, name) { }

        public DataValueItemsDateTimePrimitiveString(string name, List<ItemDateTimePrimitiveString> values)
            : base(DataValueType.EnumValueType.String, name)
        {
            this.values.ValuesList.AddRange(values);
        }

        public DataValueItemsDateTimePrimitiveString(string name, ItemDateTimePrimitiveString[] values)
            : base(DataValueType.EnumValueType.String, name)
        {
            this.values.ValuesList.AddRange(values);
        }
    }
}
