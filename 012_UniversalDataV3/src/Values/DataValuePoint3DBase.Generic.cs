/*
 * Stores a 3D point of one element type in three fields, X, Y and Z, reachable three ways. There
 * are the typed ValueX, ValueY and ValueZ; the text attributes X, Y and Z for XmlSerializer; and
 * the three named parts in converInfos, whose delegates read and write the same fields. Each
 * element type has its own subclass, which fixes the tag and gives the parameterless constructor
 * that TableOfClasses and XmlSerializer need. Clone makes a fresh instance for the tag and copies
 * all three coordinates into it.
 */
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// A 3D point of type T; each coordinate is a named part (X, Y, Z).
    /// </summary>
    public class DataValuePoint3DBase<T> : DataValuePoint3DBase
    {
        protected T valueX = default(T), valueY = default(T), valueZ = default(T);

        public DataValuePoint3DBase(ConstantTypes.EnumDataValueType valueType, string name, T valueX, T valueY, T valueZ)
            : base(valueType, name)
        {
            this.valueX = valueX; this.valueY = valueY; this.valueZ = valueZ;
        }

        /// <summary>
        /// The delegates capture this object, so converInfos always works on the current valueX,
        /// valueY and valueZ. A set delegate writes its field without setting the change flag. Its
        /// object is unboxed to T and must be of exactly that type: a boxed long set on an Int32
        /// point throws InvalidCastException.
        /// </summary>
        protected override void InitExt()
        {
            converInfos = new Convert.Convernfo[] {
                new Convert.Convernfo() { dataType = Convert.Convernfo.EnumValueType.Value, nameValue = "X", type = typeof(T),
                    delegateGetValue = () => { return valueX; }, delegateSetValue = (object valueObj) => { valueX = (T)valueObj; } },
                new Convert.Convernfo() { dataType = Convert.Convernfo.EnumValueType.Value, nameValue = "Y", type = typeof(T),
                    delegateGetValue = () => { return valueY; }, delegateSetValue = (object valueObj) => { valueY = (T)valueObj; } },
                new Convert.Convernfo() { dataType = Convert.Convernfo.EnumValueType.Value, nameValue = "Z", type = typeof(T),
                    delegateGetValue = () => { return valueZ; }, delegateSetValue = (object valueObj) => { valueZ = (T)valueObj; } } };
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
            // Reads and writes through the part named "X", in the XmlSmall format. The Y and Z
            // attributes do the same with their own part names, which match the nameValue entries
            // in converInfos.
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

        [XmlIgnore]
        public T ValueZ
        {
            get { return valueZ; }
            set { valueZ = value; change = true; }
        }

        [XmlAttribute("Z")]
        public string ValueZXml
        {
            // Z has its own attribute, so a 3D point in XML carries X, Y and Z side by side on one
            // element.
            get { string str; ValueToString("Z", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("Z", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            DataValuePoint3DBase<T> targetPoint = (DataValuePoint3DBase<T>)target;
            // The three fields are assigned directly, so these lines leave the target's change
            // flag alone. String points share the same immutable strings.
            targetPoint.valueX = valueX; targetPoint.valueY = valueY; targetPoint.valueZ = valueZ;
        }

        public override DataValueExtBase Clone()
        {
            // The instance comes from the class registered for this tag, and CopyTo's cast to
            // DataValuePoint3DBase<T> holds when that class has the same element type.
            DataValueExtBase target = Others.TableOfClasses.GetInstance(dataValueType, userIdent);
            CopyTo(target);
            return target;
        }
    }

    public class DataValuePoint3DBool : DataValuePoint3DBase<bool>
    {
        /// <summary>
        /// The parameterless constructor chains to the named one, so an instance made by
        /// TableOfClasses or XmlSerializer starts at (false, false, false) with an empty name.
        /// </summary>
        public DataValuePoint3DBool() : this(string.Empty) { }
        public DataValuePoint3DBool(string name) : base(ConstantTypes.EnumDataValueType.Bool, name, false, false, false) { }
        public DataValuePoint3DBool(string name, bool valueX, bool valueY, bool valueZ) : base(ConstantTypes.EnumDataValueType.Bool, name, valueX, valueY, valueZ) { }
    }

    public class DataValuePoint3DByte : DataValuePoint3DBase<byte>
    {
        public DataValuePoint3DByte() : this(string.Empty) { }
        public DataValuePoint3DByte(string name) : base(ConstantTypes.EnumDataValueType.Byte, name, 0, 0, 0) { }
        public DataValuePoint3DByte(string name, byte valueX, byte valueY, byte valueZ) : base(ConstantTypes.EnumDataValueType.Byte, name, valueX, valueY, valueZ) { }
    }

    public class DataValuePoint3DInt32 : DataValuePoint3DBase<int>
    {
        public DataValuePoint3DInt32() : this(string.Empty) { }
        public DataValuePoint3DInt32(string name) : base(ConstantTypes.EnumDataValueType.Int32, name, 0, 0, 0) { }
        public DataValuePoint3DInt32(string name, int valueX, int valueY, int valueZ) : base(ConstantTypes.EnumDataValueType.Int32, name, valueX, valueY, valueZ) { }
    }

    public class DataValuePoint3DInt64 : DataValuePoint3DBase<long>
    {
        public DataValuePoint3DInt64() : this(string.Empty) { }
        public DataValuePoint3DInt64(string name) : base(ConstantTypes.EnumDataValueType.Int64, name, 0, 0, 0) { }
        public DataValuePoint3DInt64(string name, long valueX, long valueY, long valueZ) : base(ConstantTypes.EnumDataValueType.Int64, name, valueX, valueY, valueZ) { }
    }

    public class DataValuePoint3DDouble : DataValuePoint3DBase<double>
    {
        public DataValuePoint3DDouble() : this(string.Empty) { }
        public DataValuePoint3DDouble(string name) : base(ConstantTypes.EnumDataValueType.Double, name, 0, 0, 0) { }
        public DataValuePoint3DDouble(string name, double valueX, double valueY, double valueZ) : base(ConstantTypes.EnumDataValueType.Double, name, valueX, valueY, valueZ) { }
    }

    public class DataValuePoint3DString : DataValuePoint3DBase<string>
    {
        public DataValuePoint3DString() : this(string.Empty) { }
        /// <summary>
        /// All three coordinates start as empty strings instead of default(T), which would be null.
        /// </summary>
        public DataValuePoint3DString(string name) : base(ConstantTypes.EnumDataValueType.String, name, string.Empty, string.Empty, string.Empty) { }
        public DataValuePoint3DString(string name, string valueX, string valueY, string valueZ) : base(ConstantTypes.EnumDataValueType.String, name, valueX, valueY, valueZ) { }
    }
}
