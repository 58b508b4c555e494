/*
 * Holds a TimeSpan data value and exposes it to XmlSerializer as a whole number of milliseconds.
 * Text output shows it as hours, minutes, seconds and milliseconds through TimeUtil01. Copying
 * uses the base copy constructor plus a field copy, and CopyTo copies into any target that is a
 * DataValueTimeSpan.
 */
using System;
using System.Collections.Generic;

namespace DataUniversalWebOld.Values
{
    public class DataValueTimeSpan : DataValueExtBase
    {
        private TimeSpan value;

        // По умолчанию
        public DataValueTimeSpan()
        {
            type.dataType = DataValueType.EnumDataType.Data;
            // Tagged as Data with value type TimeSpan; this class sets no format type.
            type.valueType = DataValueType.EnumValueType.TimeSpan;
        }

        // По имени
        public DataValueTimeSpan(string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.TimeSpan;
        }

        // По имени и начальному значению
        public DataValueTimeSpan(string name, TimeSpan value)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.TimeSpan;
            this.value = value;
        }

        // Копирующий конструктор
        public DataValueTimeSpan(DataValueTimeSpan source)
            : base(source)
        {
            this.value = source.value;
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение          
        [System.Xml.Serialization.XmlIgnore]
        public TimeSpan Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                // Setting through Value raises the change flag.
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение XML
        //-------------------------------------------------------------------
        // Значение          
        [System.Xml.Serialization.XmlAttribute("TimeSpan")]
        public uint ValueXML
        {
            get
            {
                // Serialised as a uint count of milliseconds. The cast drops the fractional part,
                // so 1.5007 s becomes 1500, and only durations within the uint range fit.
                return (uint)value.TotalMilliseconds;
            }
            set
            {
                // Reading XML back rebuilds the TimeSpan from that millisecond count, so
                // sub-millisecond precision is not restored.
                this.value = TimeSpan.FromMilliseconds(value);
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение в виде строки
        //-------------------------------------------------------------------
        public override string ValueAsString
        {
            get
            {
                // Uses the component properties, so days are not shown: 1 day 2 h 3 min 4.005 s
                // prints as "02h03m04s005ms".
                return EvtaDor.Time.TimeUtil01.TimeToStringHourMinSecMil(value);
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
            return new DataValueTimeSpan(this);
        }
        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            // For a target of another type the cast throws and the exception is caught, so only
            // the base fields are copied.
            try
            {
                ((DataValueTimeSpan)target).value = this.value;
            }
            catch
            {
            }
        }
    }
}
