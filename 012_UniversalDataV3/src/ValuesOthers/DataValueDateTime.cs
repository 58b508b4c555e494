/*
 * Wraps a single non-primitive value of type T in a data value that the conversion layer reaches
 * through one entry named "V", and gives DateTime and TimeSpan their own concrete classes. InitExt
 * registers getter and setter delegates over the value field, so the XML text attribute and the
 * Value property both act on that same field. Only the Value setter sets the change flag. Clone
 * asks a class table for a fresh instance of the same type tag and then fills it through CopyTo.
 */
using System;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesOthers
{
    /// <summary>
    /// One value of type T under its own type tag (not a primitive); the part "V" is its text form.
    /// </summary>
    public class DataValueOthersBase<T> : DataValueExtBase
    {
        protected T value = default(T);

        public DataValueOthersBase(ConstantTypes.EnumDataValueType dataValueType, string name, T value)
            : base(dataValueType, name)
        {
            this.value = value;
        }

        protected override void InitExt()
        {
            // The delegates capture this instance, so a read or write by the name "V" goes
            // straight to the value field; the setter's cast throws when the object passed in is
            // not a T.
            converInfos = new Convernfo[] {
                new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "V", type = typeof(T),
                    delegateGetValue = () => { return value; }, delegateSetValue = (object valueObj) => { this.value = (T)valueObj; } } };
        }

        [XmlIgnore]
        public T Value
        {
            get { return value; }
            set { this.value = value; change = true; }
        }

        [XmlAttribute("V")]
        public string ValueXml
        {
            get { string str; ValueToString("V", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
            set { ValueFromString("V", value, DataConvert.EnumStringFormat.XmlSmall); }
        }

        public override void CopyTo(DataValueExtBase target)
        {
            // The base copies its own state first; the cast then requires the target to be built
            // for the same T.
            base.CopyTo(target);
            ((DataValueOthersBase<T>)target).value = value;
        }

        public override DataValueExtBase Clone()
        {
            DataValueExtBase target = Others.TableOfClasses.GetInstance(dataValueType, userIdent);
            CopyTo(target);
            return target;
        }
    }

    public class DataValueDateTime : DataValueOthersBase<DateTime>
    {
        public DataValueDateTime() : this(string.Empty) { }
        /// <summary>
        /// A new DateTime value starts at DateTime.MinValue and a new TimeSpan value starts at
        /// zero.
        /// </summary>
        public DataValueDateTime(string name) : this(name, DateTime.MinValue) { }
        public DataValueDateTime(string name, DateTime value) : base(ConstantTypes.EnumDataValueType.DateTime, name, value) { }
    }

    public class DataValueTimeSpan : DataValueOthersBase<TimeSpan>
    {
        public DataValueTimeSpan() : this(string.Empty) { }
        public DataValueTimeSpan(string name) : this(name, TimeSpan.Zero) { }
        public DataValueTimeSpan(string name, TimeSpan value) : base(ConstantTypes.EnumDataValueType.TimeSpan, name, value) { }
    }
}
