/*
 * Stores a four-part version number as bytes, each serialised as its own XML attribute. Values
 * come from the component constructor, a copy, the individual properties, or FromString, which
 * parses dot-separated text through the properties. ValueAsString renders a fixed-width form, and
 * ToString wraps it in the inherited sb output.
 */
using System;

namespace DataUniversalWebOld.Values
{
    public class DataValueVersion : DataValueExtBase
    {
        protected byte major = 0;
        protected byte minor = 0;
        protected byte build = 0;
        /// <summary>
        /// Each part is a byte, so every component is limited to 0..255.
        /// </summary>
        protected byte revision = 0;

        // По умолчанию
        public DataValueVersion()
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Version;
        }

        // По имени
        public DataValueVersion(string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Version;
        }

        // По имени и начальному значению
        public DataValueVersion(string name, byte major, byte minor, byte build, byte revision)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Version;
            this.major = major;
            this.minor = minor;
            this.build = build;
            this.revision = revision;
        }

        // Копирующий конструктор
        public DataValueVersion(DataValueVersion source)
            : base(source)
        {
            this.major = source.major;
            this.minor = source.minor;
            this.build = source.build;
            this.revision = source.revision;
        }

        //-------------------------------------------------------------------
        // Конструктор
        //-------------------------------------------------------------------
        public DataValueVersion(string name, string versionStr)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Version;

            // Parsing assigns through the properties, so an instance built from a string starts
            // with change set. The component constructor, by contrast, writes the fields directly.
            FromString(versionStr);
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение
        [System.Xml.Serialization.XmlAttribute("Major")]
        public byte Major
        {
            get
            {
                return major;
            }
            set
            {
                this.major = value;
                // Each component setter raises the inherited change flag.
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение
        [System.Xml.Serialization.XmlAttribute("Minor")]
        public byte Minor
        {
            get
            {
                return minor;
            }
            set
            {
                this.minor = value;
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение
        [System.Xml.Serialization.XmlAttribute("Build")]
        public byte Build
        {
            get
            {
                return build;
            }
            set
            {
                this.build = value;
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение
        [System.Xml.Serialization.XmlAttribute("Revision")]
        public byte Revision
        {
            get
            {
                return revision;
            }
            set
            {
                this.revision = value;
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Строковое значение
        //-------------------------------------------------------------------
        // Строковое значение
        public override string ValueAsString
        {
            get
            {
                // Zero-padded to two, two, three and three digits, with a colon before the
                // revision: 1, 2, 3, 4 gives "01.02.003:004".
                return string.Format("{0:D2}.{1:D2}.{2:D3}:{3:D3}", major, minor, build, revision);
            }
        }

        /// <summary>
        /// Splits on '.' and assigns the parts in order to Major, Minor, Build and Revision.
        /// Missing parts keep their current values and parts beyond the fourth are ignored, so
        /// "3.7" sets only Major 3 and Minor 7. byte.Parse throws FormatException on non-numeric
        /// text and OverflowException above 255, leaving the components already parsed in place. A
        /// null string fails at Split.
        /// </summary>
        public void FromString(string versionStr)
        {
            string[] parts = versionStr.Split(new char[] { '.' });
            if (parts.Length > 0)
            {
                this.Major = byte.Parse(parts[0]);
            }
            if (parts.Length > 1)
            {
                this.Minor = byte.Parse(parts[1]);
            }
            if (parts.Length > 2)
            {
                this.Build = byte.Parse(parts[2]);
            }
            if (parts.Length > 3)
            {
                this.Revision = byte.Parse(parts[3]);
            }
        }

        //-------------------------------------------------------------------
        // Метод: Приведение к строке
        //-------------------------------------------------------------------
        public override string ToString()
        {
            ToStringStart(EnumToStringFormat.OneLine);
            sb.Append("Value = ").Append(ValueAsString).Append(", ");
            ToStringEnd(EnumToStringFormat.OneLine);

            return sb.ToString();
        }

        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override DataValueExtBase Clone()
        {
            // Clone copies the four components through the copy constructor.
            return new DataValueVersion(this);
        }
    }
}
