/*
 * Defines two-coordinate data values in three layers. A non-generic abstract base tags the type as
 * Data with format Point2D, a generic base stores X and Y of type T, and concrete classes cover
 * bool, int, double and string. Each concrete class passes its value-type tag and starting
 * coordinates up to the generic base. Copying goes through CopyTo: copy constructors call
 * source.CopyTo(this), Clone calls the copy constructor, and each CopyTo level calls base.CopyTo
 * before copying its own fields. Text output is written into the inherited sb builder between
 * ToStringStart and ToStringEnd.
 */
using System;
using System.Collections.Generic;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Non-generic root, so callers can test for or hold any 2D point without knowing its
    /// coordinate type.
    /// </summary>
    public abstract class DataValuePoint2DBase : DataValueExtBase
    {
        //------------------------------------------------------------
        // Конструктор по умолчанию
        //------------------------------------------------------------
        public DataValuePoint2DBase()
        {
            // The value type is left as it was here; the overloads below take it as an argument.
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Point2D;
        }
        //------------------------------------------------------------
        // Конструктор c типом
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValueType.EnumValueType valueType)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Point2D;
            type.valueType = valueType;
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValueType.EnumValueType valueType, string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Point2D;
            type.valueType = valueType;
        }
        //------------------------------------------------------------
        // Копирующий конструктор
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValuePoint2DBase source)
        {
            // No type tags are set directly; CopyTo, dispatched on the source's runtime type,
            // fills this new instance from the source.
            source.CopyTo(this);
        }

        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            // Adds nothing to the base copy; the generic subclass copies the coordinates.
            base.CopyTo(target);
        }
    }

    // Класс экземпляра данных
    public abstract class DataValuePoint2DBase<T> : DataValuePoint2DBase
    {
        // Значения сигнала
        protected T valueX = default(T);
        /// <summary>
        /// Both coordinates start at default(T), which is false, 0, 0.0 or null. The concrete
        /// classes' constructors pass explicit starting values instead, so a string point starts
        /// with string.Empty.
        /// </summary>
        protected T valueY = default(T);

        //------------------------------------------------------------
        // Конструктор по умолчанию
        //------------------------------------------------------------
        public DataValuePoint2DBase()
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValueType.EnumValueType valueType)
            : base(valueType)
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValueType.EnumValueType valueType, string name)
            : base(valueType, name)
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом, именем и значением
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValueType.EnumValueType valueType, string name, T valueX, T valueY)
            : base(valueType, name)
        {
            // Fields are written directly rather than through the properties, so construction does
            // not set the change flag.
            this.valueX = valueX;
            this.valueY = valueY;
        }
        //------------------------------------------------------------
        // Копирующий конструктор
        //------------------------------------------------------------
        public DataValuePoint2DBase(DataValuePoint2DBase<T> source)
        {
            // The implicit base constructor first sets the Data and Point2D tags, then CopyTo
            // fills the instance from the source, coordinates included.
            source.CopyTo(this);
        }

        //-------------------------------------------------------------------
        // Свойство: ValueX
        //-------------------------------------------------------------------
        // ValueX
        [System.Xml.Serialization.XmlAttribute("ValueX")]
        public T ValueX
        {
            get
            {
                return valueX;
            }
            set
            {
                // Each coordinate setter raises the inherited change flag; the constructors and
                // CopyTo at this level assign the fields directly without touching it.
                this.valueX = value;
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: ValueY
        //-------------------------------------------------------------------
        // ValueY
        [System.Xml.Serialization.XmlAttribute("ValueY")]
        public T ValueY
        {
            get
            {
                return valueY;
            }
            set
            {
                this.valueY = value;
                this.change = true;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Value
        //-------------------------------------------------------------------
        // Значение              
        public override string ValueAsString
        {
            get
            {
                // For X = 3 and Y = 4 this gives "X = 3, Y = 4"; each coordinate is rendered with
                // its own ToString.
                return "X = " + this.valueX.ToString() + ", Y = " + this.valueY.ToString();
            }
        }

        //-------------------------------------------------------------------
        // Метод: Приведение к строке
        //-------------------------------------------------------------------
        public override string ToString()
        {
            return LocalToString(EnumToStringFormat.OneLine);
        }
        //-------------------------------------------------------------------
        // Метод: Приведение к строке (диалог)
        //-------------------------------------------------------------------
        public override string ToStringDialog()
        {
            // Same fields as ToString, but each is followed by a line break instead of a comma.
            return LocalToString(EnumToStringFormat.MultipleLines);
        }

        /// <summary>
        /// Writes the two coordinate lines into the shared sb builder between the inherited
        /// ToStringStart and ToStringEnd calls. Every line, the last included, is followed by the
        /// separator. With OneLine and coordinates 1 and 2, the middle part is "ValueX = 1, ValueY
        /// = 2, ".
        /// </summary>
        private string LocalToString(EnumToStringFormat format)
        {
            string separator = string.Empty;
            // Any other format value leaves the separator empty, so the lines run together.
            switch (format)
            {
                case EnumToStringFormat.OneLine:
                    separator = ", ";
                    break;
                case EnumToStringFormat.MultipleLines:
                    separator = "\n";
                    break;
            }
            ToStringStart(format);
            sb.Append("ValueX = ").Append(valueX.ToString()).Append(separator);
            sb.Append("ValueY = ").Append(valueY.ToString()).Append(separator);
            ToStringEnd(format);
            return sb.ToString();
        }

        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);

            // The target must be a DataValuePoint2DBase with the same T; otherwise this cast
            // throws InvalidCastException after the base fields have already been copied.
            DataValuePoint2DBase<T> targetTmp = (DataValuePoint2DBase<T>)target;
            // Plain assignment; for T = string, source and target share the same string instances.
            targetTmp.valueX = this.valueX;
            targetTmp.valueY = this.valueY;
        }
    }

    /// <summary>
    /// Boolean point; the parameterless and name-only constructors start both coordinates at false,
    /// the parameterless one with an empty name.
    /// </summary>
    public class DataValuePoint2DBool : DataValuePoint2DBase<bool>
    {
        public DataValuePoint2DBool()
            : base(DataValueType.EnumValueType.Bool, string.Empty, false, false)
        {
        }

        public DataValuePoint2DBool(string name)
            : base(DataValueType.EnumValueType.Bool, name, false, false)
        {
        }

        public DataValuePoint2DBool(string name, bool valueX, bool valueY)
            : base(DataValueType.EnumValueType.Bool, name, valueX, valueY)
        {
        }

        public DataValuePoint2DBool(DataValuePoint2DBool source)
            : base(source)
        {
        }

        /// <summary>
        /// Clone goes through the copy constructor, so the result has the same runtime type and
        /// coordinates as this instance.
        /// </summary>
        public override DataValueExtBase Clone()
        {
            return new DataValuePoint2DBool(this);
        }
    }

    /// <summary>
    /// Integer point; unnamed and name-only instances start at (0, 0).
    /// </summary>
    public class DataValuePoint2DInt32 : DataValuePoint2DBase<int>
    {
        public DataValuePoint2DInt32()
            : base(DataValueType.EnumValueType.Int32, string.Empty, 0, 0)
        {
        }

        public DataValuePoint2DInt32(string name)
            : base(DataValueType.EnumValueType.Int32, name, 0, 0)
        {
        }

        public DataValuePoint2DInt32(string name, int valueX, int valueY)
            : base(DataValueType.EnumValueType.Int32, name, valueX, valueY)
        {
        }

        public DataValuePoint2DInt32(DataValuePoint2DInt32 source)
            : base(source)
        {
        }

        public override DataValueExtBase Clone()
        {
            return new DataValuePoint2DInt32(this);
        }
    }

    /// <summary>
    /// Double point; unnamed and name-only instances start at (0.0, 0.0).
    /// </summary>
    public class DataValuePoint2DDouble : DataValuePoint2DBase<double>
    {
        public DataValuePoint2DDouble()
            : base(DataValueType.EnumValueType.Double, string.Empty, 0.0, 0.0)
        {
        }

        public DataValuePoint2DDouble(string name)
            : base(DataValueType.EnumValueType.Double, name, 0.0, 0.0)
        {
        }

        public DataValuePoint2DDouble(string name, double valueX, double valueY)
            : base(DataValueType.EnumValueType.Double, name, valueX, valueY)
        {
        }

        public DataValuePoint2DDouble(DataValuePoint2DDouble source)
            : base(source)
        {
        }

        public override DataValueExtBase Clone()
        {
            return new DataValuePoint2DDouble(this);
        }
    }

    /// <summary>
    /// String point; coordinates start as string.Empty rather than default(T), which for string is
    /// null.
    /// </summary>
    public class DataValuePoint2DString : DataValuePoint2DBase<string>
    {
        public DataValuePoint2DString()
            : base(DataValueType.EnumValueType.String, string.Empty, string.Empty, string.Empty)
        {
        }

        public DataValuePoint2DString(string name)
            : base(DataValueType.EnumValueType.String, name, string.Empty, string.Empty)
        {
        }

        public DataValuePoint2DString(string name, string valueX, string valueY)
            : base(DataValueType.EnumValueType.String, name, valueX, valueY)
        {
        }

        public DataValuePoint2DString(DataValuePoint2DString source)
            : base(source)
        {
        }

        public override DataValueExtBase Clone()
        {
            return new DataValuePoint2DString(this);
        }
    }
}
