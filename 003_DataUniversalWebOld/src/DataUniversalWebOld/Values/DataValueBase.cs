/*
 * Base classes for the values of the old web tree. DataValueBase holds a name, a type triple and a
 * change flag. DataValueExtBase adds a timestamp, copying and cloning, and a shared builder for
 * text output. Setting Name or DateTime through their properties raises the change flag, and
 * ChangeGlobal reads or resets it. CopyTo is the single copy path: the copy constructor and Clone
 * both end in it, so a subclass that overrides CopyTo is copied fully by either route.
 * DataValueException carries an error kind; the item lists throw it when a name is not found.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;

namespace DataUniversalWebOld.Values
{
    //-------------------------------------------------------------
    //             DataValueBase class
    //-------------------------------------------------------------
    public class DataValueBase
    {
        public enum EnumToStringFormat { OneLine, MultipleLines }

        /// <summary>
        /// Each instance owns its own triple, which starts as Data / Primitive / Bool; list
        /// constructors change only its dataType.
        /// </summary>
        protected DataValueType type = new DataValueType();
        protected string name = string.Empty;
        /// <summary>
        /// Raised by the Name and DateTime setters; only ChangeGlobal clears it.
        /// </summary>
        protected bool change = false;

        public DataValueBase() { }

        public DataValueBase(string name) { this.name = name; }

        [XmlAttribute("Name")]
        public string Name { get { return name; } set { name = value; change = true; } }

        /// <summary>
        /// Virtual, so a subclass can fold its children's flags into the answer.
        /// </summary>
        [XmlIgnore]
        public virtual bool ChangeGlobal { get { return change; } set { change = value; } }
    }

    //-------------------------------------------------------------
    //             DataValueExtBase class
    //-------------------------------------------------------------
    public class DataValueExtBase : DataValueBase
    {
        /// <summary>
        /// Quoted letters are literal, so the text runs year, month, day, hour, minute, second and
        /// milliseconds, each tagged by a letter; invariant culture keeps it the same on every
        /// machine.
        /// </summary>
        const string timeFormat = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff";

        /// <summary>
        /// A new value is stamped with its creation time until DateTime or the XML attribute sets
        /// another.
        /// </summary>
        protected DateTime dateTime = DateTime.Now;
        /// <summary>
        /// Shared by ToStringStart and ToStringEnd; ToStringStart clears it, so a text must be read
        /// before the next one is started.
        /// </summary>
        protected StringBuilder sb = new StringBuilder();

        public DataValueExtBase() { }

        public DataValueExtBase(string name) : base(name) { }

        /// <summary>
        /// The source's own CopyTo override runs, so subclass fields are copied as far as that
        /// override copies them.
        /// </summary>
        public DataValueExtBase(DataValueExtBase source) { source.CopyTo(this); }

        [XmlIgnore]
        public DateTime DateTime { get { return dateTime; } set { dateTime = value; change = true; } }

        [XmlAttribute("Time")]
        public string DateTimeXML
        {
            get { return dateTime.ToString(timeFormat, CultureInfo.InvariantCulture); }
            // ParseExact throws FormatException when the text does not match timeFormat exactly;
            // unlike the DateTime property, this setter leaves the change flag alone.
            set { dateTime = DateTime.ParseExact(value, timeFormat, CultureInfo.InvariantCulture); }
        }

        [XmlIgnore]
        public virtual string ValueAsString { get { return string.Empty; } }

        /// <summary>
        /// Copies name, type triple and time; subclasses add their own values.
        /// </summary>
        public virtual void CopyTo(DataValueExtBase target)
        {
            target.name = name;
            // A new triple is built so that later type changes on the copy do not reach the
            // source.
            target.type = new DataValueType { dataType = type.dataType, formatType = type.formatType, valueType = type.valueType };
            target.dateTime = dateTime;
        }

        public virtual DataValueExtBase Clone()
        {
            // Creates the runtime class, not the base class, so that class needs a public
            // parameterless constructor.
            DataValueExtBase ret = (DataValueExtBase)Activator.CreateInstance(GetType());
            CopyTo(ret);
            return ret;
        }

        public virtual void Init() { }

        public virtual string ToStringDialog() { return ToString(); }

        /// <summary>
        /// Starts a fresh text in sb: class and name; the caller appends its values, each followed by the separator.
        /// </summary>
        protected void ToStringStart(EnumToStringFormat format)
        {
            sb.Clear().Append(GetType().Name).Append(" ( Name = ").Append(name).Append(format == EnumToStringFormat.OneLine ? ", " : "\n");
        }

        protected void ToStringEnd(EnumToStringFormat format)
        {
            // Closes the text with the time in the same form as the XML attribute.
            sb.Append("Time = ").Append(DateTimeXML).Append(" )");
        }
    }

    //-------------------------------------------------------------
    //             DataValueException class
    //-------------------------------------------------------------
    public class DataValueException : Exception
    {
        public enum EnumType { Error, NoRequestedItem }

        /// <summary>
        /// The exception message is the enum name, for example "NoRequestedItem".
        /// </summary>
        public DataValueException(EnumType type) : base(type.ToString()) { Type = type; }

        public EnumType Type { get; private set; }
    }
}
