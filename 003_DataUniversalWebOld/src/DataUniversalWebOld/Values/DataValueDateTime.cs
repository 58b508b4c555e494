using System;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Klasa DataValueDateTime - klasa data i czasu
    /// </summary>
    public class DataValueDateTime : DataValueExtBase
    {
        #region zmienne prywatne

        /// <summary>
        /// Wartość klasy DataValueDateTime
        /// </summary>
        private DateTime value = DateTime.Now;

        #endregion

        #region konstruktor

        /// <summary>
        /// Konstruktor klasy DataValueDateTime
        /// </summary>
        public DataValueDateTime()
            : base()
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.DateTime;
        }

        /// <summary>
        /// Konstruktor klasy DataValueDateTime
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueDateTime(string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.DateTime;
        }

        /// <summary>
        /// Konstruktor klasy DataValueDateTime
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="value">wartość</param>
        public DataValueDateTime(string name, DateTime value)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.DateTime;
            // The given value replaces the field's initial value, which was taken from
            // DateTime.Now when this instance was created.
            this.value = value;
        }

        /// <summary>
        /// Konstruktor kopiujący klasy DataValueDateTime
        /// </summary>
        /// <param name="source">źródło</param>
        public DataValueDateTime(DataValueDateTime source)
            : base(source)
        {
            // DateTime is a value type, so this assignment is a full copy.
            value = source.value;
        }

        #endregion

        #region właściwości

        /// <summary>
        /// Właściwość DateTime zwracjąca lub ustawiająca wartość
        /// </summary>
        [XmlIgnore] public DateTime Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                change = true;
            }
        }

        /// <summary>
        /// Właściwość DateTime zwracjąca lub ustawiająca wartość w postaci XML
        /// </summary>
        [XmlAttribute("Value")] public string ValueXML
        {
            // The format is a four-digit year, then two-digit month and day, each followed by its
            // letter, then 24-hour time in hours, minutes and seconds, then three digits of
            // milliseconds. Ticks below a millisecond and the DateTimeKind are not written, so a
            // round trip drops them.
            get { return Value.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"); }
            set 
            { 
                // ParseExact with a null provider uses the current culture and throws
                // FormatException on any text that does not match the pattern exactly. The Value
                // setter already sets the change flag.
                Value = DateTime.ParseExact(value, "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);
                change = true; 
            }
        }

        /// <summary>
        /// Właściwość DateTime zwracjąca wartość w postaci STRING
        /// </summary>
        public override string ValueAsString
        {
            get
            {
                // This uses the same pattern as ValueXML, so the displayed text and the stored
                // text are identical.
                return value.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff");
            }
        }

        #endregion

        #region metody

        /// <summary>
        /// Method ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            ToStringStart(DataValueBase.EnumToStringFormat.OneLine);
            sb.Append("Value = ").Append(ValueAsString).Append(", ");

            ToStringEnd(DataValueBase.EnumToStringFormat.OneLine);

            return sb.ToString();
        }

        /// <summary>
        /// Wykonuje kopiowanie całej klasy DataValueDateTime
        /// </summary>
        /// <returns>copy</returns>
        public override DataValueExtBase Clone()
        {
            // The copy constructor copies the base state and the date value, so the clone shares
            // no state through this field.
            return new DataValueDateTime(this);
        }


        #endregion
    }
}
