/*
 * Stores a 2D point of one element type in two fields and exposes them three ways. There are the
 * typed ValueX and ValueY, the text attributes X and Y for XmlSerializer, and the named parts in
 * converInfos, whose get and set delegates read and write the same two fields. One subclass per
 * element type fixes the tag and supplies the parameterless constructor used by TableOfClasses and
 * XmlSerializer. Clone makes a fresh instance for the tag and copies both coordinates into it.
 */
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// A 2D point of type T; each coordinate is a named part (X, Y).
    /// </summary>
    public class DataValuePoint2DBase<T> : DataValuePoint2DBase
    {
        protected T valueX = default(T), valueY = default(T);

        public DataValuePoint2DBase(ConstantTypes.EnumDataValueType valueType, string name, T valueX, T valueY)
            : base(valueType, name)
        {
            this.valueX = valueX; this.valueY = valueY;
        }

        /// <summary>
        /// Each delegate closes over this object, so reading or writing through converInfos always
        /// acts on the live valueX and valueY. The set delegates write the fields directly and do
        /// not mark the value changed. The incoming object is unboxed to T, so a boxed int given to
        /// a double point throws InvalidCastException.
        /// </summary>
        protected override void InitExt()
        {
            converInfos = new Convert.Convernfo[] {
                new Convert.Convernfo() { dataType = Convert.Convernfo.EnumValueType.Value, nameValue = "X", type = typeof(T),
                    delegateGetValue = () => { return valueX; }, delegateSetValue = (object valueObj) => { valueX = (T)valueObj; } },
                new Convert.Convernfo() { dataType = Convert.Convernfo.EnumValueType.Value, nameValue = "Y", type = typeof(T),
                    delegateGetValue = () => { return valueY; }, delegateSetValue = (object valueObj) => { valueY = (T)valueObj; } } };
        }

        [XmlIgnore]
        public T ValueX
        {
            get { return valueX; }
            set { valueX = value; change = true; }
        }

        [XmlAttribute("X")]
        public string ValueXXml
        {
            // Goes through the part named "X", the nameValue of the first converInfos entry, in
            // the XmlSmall format; the "Y" attribute below uses the second entry the same way.
            get { string str; ValueToString("X", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("X", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        [XmlIgnore]
        public T ValueY
        {
            get { return valueY; }
            set { valueY = value; change = true; }
        }

        [XmlAttribute("Y")]
        public string ValueYXml
        {
            get { string str; ValueToString("Y", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("Y", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            DataValuePoint2DBase<T> targetPoint = (DataValuePoint2DBase<T>)target;
            // The fields are assigned directly, so these lines do not set the target's change
            // flag. String points end up sharing the same immutable string instances.
            targetPoint.valueX = valueX; targetPoint.valueY = valueY;
        }

        public override DataValueExtBase Clone()
        {
            // TableOfClasses returns a new instance of the class registered for this tag; the cast
            // in CopyTo holds when that class has the same element type.
            DataValueExtBase target = Others.TableOfClasses.GetInstance(dataValueType, userIdent);
            CopyTo(target);
            return target;
        }
    }

    public class DataValuePoint2DBool : DataValuePoint2DBase<bool>
    {
        /// <summary>
        /// Chaining to the named constructor means an instance made by TableOfClasses or
        /// XmlSerializer starts at (false, false) with an empty name.
        /// </summary>
        public DataValuePoint2DBool() : this(string.Empty) { }
        public DataValuePoint2DBool(string name) : base(ConstantTypes.EnumDataValueType.Bool, name, false, false) { }
        public DataValuePoint2DBool(string name, bool valueX, bool valueY) : base(ConstantTypes.EnumDataValueType.Bool, name, valueX, valueY) { }
    }

    public class DataValuePoint2DByte : DataValuePoint2DBase<byte>
    {
        public DataValuePoint2DByte() : this(string.Empty) { }
        public DataValuePoint2DByte(string name) : base(ConstantTypes.EnumDataValueType.Byte, name, 0, 0) { }
        public DataValuePoint2DByte(string name, byte valueX, byte valueY) : base(ConstantTypes.EnumDataValueType.Byte, name, valueX, valueY) { }
    }

    public class DataValuePoint2DInt32 : DataValuePoint2DBase<int>
    {
        public DataValuePoint2DInt32() : this(string.Empty) { }
        public DataValuePoint2DInt32(string name) : base(ConstantTypes.EnumDataValueType.Int32, name, 0, 0) { }
        public DataValuePoint2DInt32(string name, int valueX, int valueY) : base(ConstantTypes.EnumDataValueType.Int32, name, valueX, valueY) { }
    }

    public class DataValuePoint2DInt64 : DataValuePoint2DBase<long>
    {
        public DataValuePoint2DInt64() : this(string.Empty) { }
        public DataValuePoint2DInt64(string name) : base(ConstantTypes.EnumDataValueType.Int64, name, 0, 0) { }
        public DataValuePoint2DInt64(string name, long valueX, long valueY) : base(ConstantTypes.EnumDataValueType.Int64, name, valueX, valueY) { }
    }

    public class DataValuePoint2DDouble : DataValuePoint2DBase<double>
    {
        public DataValuePoint2DDouble() : this(string.Empty) { }
        public DataValuePoint2DDouble(string name) : base(ConstantTypes.EnumDataValueType.Double, name, 0, 0) { }
        public DataValuePoint2DDouble(string name, double valueX, double valueY) : base(ConstantTypes.EnumDataValueType.Double, name, valueX, valueY) { }
    }

    public class DataValuePoint2DString : DataValuePoint2DBase<string>
    {
        public DataValuePoint2DString() : this(string.Empty) { }
        /// <summary>
        /// String points start at empty strings instead of default(T), which would be null.
        /// </summary>
        public DataValuePoint2DString(string name) : base(ConstantTypes.EnumDataValueType.String, name, string.Empty, string.Empty) { }
        public DataValuePoint2DString(string name, string valueX, string valueY) : base(ConstantTypes.EnumDataValueType.String, name, valueX, valueY) { }
    }
}
