/*
 * Stores a growable list of one element type under a tag that combines List with that element
 * type, for example List | Int32 for DataValueListInt32. The non-generic base lets code count,
 * print and append items without knowing the element type. The generic class does that work
 * through DataConvert. One small subclass per element type fixes the tag and gives the
 * parameterless constructor that TableOfClasses needs to find it. Clone asks TableOfClasses for a
 * fresh object of the same tag and copies into it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// A list of values of one type, read and written by index as text.
    /// </summary>
    public abstract class DataValueListBase : DataValueExtBase
    {
        public DataValueListBase(ConstantTypes.EnumDataValueType valueType, string name)
            : base(ConstantTypes.EnumDataValueType.List | valueType, name)
        {
        }

        [XmlIgnore]
        public abstract int ValueCount { get; }

        public abstract bool ValueToString(int index, out string valueStr, DataConvert.EnumStringFormat stringFormat);

        /// <summary>
        /// Appends the value read from the text; no text appends the default value.
        /// </summary>
        public abstract void ValueFromStringAdd(string valueStr, DataConvert.EnumStringFormat stringFormat);
    }

    public class DataValueListBase<T> : DataValueListBase
    {
        protected List<T> values = new List<T>();

        public DataValueListBase(ConstantTypes.EnumDataValueType valueType, string name)
            : base(valueType, name)
        {
        }

        public DataValueListBase(ConstantTypes.EnumDataValueType valueType, string name, T[] values)
            : base(valueType, name)
        {
            // The items are copied into the list this object owns, so later changes to the
            // caller's array do not reach it; a null array throws ArgumentNullException.
            this.values.AddRange(values);
        }

        /// <summary>
        /// XmlSerializer writes the list as a VS element with one V child per item.
        /// </summary>
        [XmlArray("VS"), XmlArrayItem("V")]
        public List<T> Values
        {
            get { return values; }
            // Replacing the list marks the value changed. Appending through ValueFromStringAdd or
            // editing the list the getter returns does not.
            set { values = value; change = true; }
        }

        public override int ValueCount
        {
            get { return values.Count; }
        }

        public override bool ValueToString(int index, out string valueStr, DataConvert.EnumStringFormat stringFormat)
        {
            valueStr = null;
            // An index outside 0..Count-1 returns false with valueStr left null instead of
            // throwing.
            if (index < 0 || index >= values.Count) return false;
            valueStr = DataConvert.ObjectToString(values[index], stringFormat);
            return true;
        }

        public override void ValueFromStringAdd(string valueStr, DataConvert.EnumStringFormat stringFormat)
        {
            // A null text appends default(T): false, 0, or null for the string list. The converted
            // object is unboxed to T, so the converter has to return exactly that type.
            values.Add(valueStr == null ? default(T) : (T)DataConvert.ObjectFromString(valueStr, typeof(T), stringFormat));
        }

        public override void CopyTo(DataValueExtBase target)
        {
            // A new list is built, so source and copy never share storage: appending to one leaves
            // the other alone.
            base.CopyTo(target);
            ((DataValueListBase<T>)target).values = new List<T>(values);
        }

        public override DataValueExtBase Clone()
        {
            // TableOfClasses returns a new instance of the class registered for this tag. The cast
            // in CopyTo holds when that class has the same element type, as with
            // DataValueListDouble mapping back to itself. userIdent does not change which class is
            // picked.
            DataValueExtBase target = Others.TableOfClasses.GetInstance(dataValueType, userIdent);
            CopyTo(target);
            return target;
        }
    }

    public class DataValueListBool : DataValueListBase<bool>
    {
        /// <summary>
        /// This is the constructor TableOfClasses calls, both to read the tag List | Bool and to
        /// make new instances for Clone.
        /// </summary>
        public DataValueListBool() : base(ConstantTypes.EnumDataValueType.Bool, string.Empty) { }
        public DataValueListBool(string name) : base(ConstantTypes.EnumDataValueType.Bool, name) { }
        public DataValueListBool(string name, bool[] values) : base(ConstantTypes.EnumDataValueType.Bool, name, values) { }
    }

    public class DataValueListByte : DataValueListBase<byte>
    {
        public DataValueListByte() : base(ConstantTypes.EnumDataValueType.Byte, string.Empty) { }
        public DataValueListByte(string name) : base(ConstantTypes.EnumDataValueType.Byte, name) { }
        public DataValueListByte(string name, byte[] values) : base(ConstantTypes.EnumDataValueType.Byte, name, values) { }
    }

    public class DataValueListInt32 : DataValueListBase<int>
    {
        public DataValueListInt32() : base(ConstantTypes.EnumDataValueType.Int32, string.Empty) { }
        public DataValueListInt32(string name) : base(ConstantTypes.EnumDataValueType.Int32, name) { }
        public DataValueListInt32(string name, int[] values) : base(ConstantTypes.EnumDataValueType.Int32, name, values) { }
    }

    public class DataValueListInt64 : DataValueListBase<long>
    {
        public DataValueListInt64() : base(ConstantTypes.EnumDataValueType.Int64, string.Empty) { }
        public DataValueListInt64(string name) : base(ConstantTypes.EnumDataValueType.Int64, name) { }
        public DataValueListInt64(string name, long[] values) : base(ConstantTypes.EnumDataValueType.Int64, name, values) { }
    }

    public class DataValueListDouble : DataValueListBase<double>
    {
        public DataValueListDouble() : base(ConstantTypes.EnumDataValueType.Double, string.Empty) { }
        public DataValueListDouble(string name) : base(ConstantTypes.EnumDataValueType.Double, name) { }
        public DataValueListDouble(string name, double[] values) : base(ConstantTypes.EnumDataValueType.Double, name, values) { }
    }

    public class DataValueListString : DataValueListBase<string>
    {
        public DataValueListString() : base(ConstantTypes.EnumDataValueType.String, string.Empty) { }
        public DataValueListString(string name) : base(ConstantTypes.EnumDataValueType.String, name) { }
        public DataValueListString(string name, string[] values) : base(ConstantTypes.EnumDataValueType.String, name, values) { }
    }

    public class DataValueListSingle : DataValueListBase<float>
    {
        public DataValueListSingle() : base(ConstantTypes.EnumDataValueType.Single, string.Empty) { }
        public DataValueListSingle(string name) : base(ConstantTypes.EnumDataValueType.Single, name) { }
        public DataValueListSingle(string name, float[] values) : base(ConstantTypes.EnumDataValueType.Single, name, values) { }
    }
}
