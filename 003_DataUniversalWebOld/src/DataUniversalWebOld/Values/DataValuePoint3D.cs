/*
 * Defines three-coordinate data values in the same layered way as the 2D points. A non-generic
 * abstract base tags the type as Data with format Point3D, a generic base stores X, Y and Z of
 * type T, and concrete classes cover bool, int, double and string. Concrete constructors pass
 * their value-type tag and starting coordinates to the generic base. Copy constructors call
 * source.CopyTo(this), Clone calls the copy constructor, and CopyTo runs base.CopyTo before
 * copying the three coordinates. ToString and ToStringDialog fill the inherited sb builder between
 * ToStringStart and ToStringEnd.
 */
using System;
using System.Collections.Generic;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Non-generic root that lets code hold any 3D point without knowing its coordinate type.
    /// </summary>
    public abstract class DataValuePoint3DBase : DataValueExtBase
    {
        //------------------------------------------------------------
        // Конструктор по умолчанию
        //------------------------------------------------------------
        public DataValuePoint3DBase()
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Point3D;
        }
        //------------------------------------------------------------
        // Конструктор c типом
        //------------------------------------------------------------
        public DataValuePoint3DBase(DataValueType.EnumValueType valueType)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            // Format is Point3D here; the value type comes from the caller, and the parameterless
            // overload leaves it unset.
            type.formatType = DataValueType.EnumFormatType.Point3D;
            type.valueType = valueType;
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePoint3DBase(DataValueType.EnumValueType valueType, string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Point3D;
            type.valueType = valueType;
        }
        //------------------------------------------------------------
        // Копирующий конструктор
        //------------------------------------------------------------
        public DataValuePoint3DBase(DataValuePoint2DBase source)
        {
            source.CopyTo(this);
        }

        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            // Only delegates to the base; the coordinates are copied in the generic subclass.
            base.CopyTo(target);
        }
    }

    // Класс экземпляра данных
    public abstract class DataValuePoint3DBase<T> : DataValuePoint3DBase
    {
        // Значения сигнала
        protected T valueX = default(T);
        protected T valueY = default(T);
        /// <summary>
        /// All three coordinates start at default(T), which is false, 0, 0.0 or null, until a
        /// constructor or CopyTo sets them. Every concrete constructor other than the copy
        /// constructor passes explicit starting values.
        /// </summary>
        protected T valueZ = default(T);

        //------------------------------------------------------------
        // Конструктор по умолчанию
        //------------------------------------------------------------
        public DataValuePoint3DBase()
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePoint3DBase(DataValueType.EnumValueType valueType, string name)
            : base(valueType, name)
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом, именем и значением
        //------------------------------------------------------------
        public DataValuePoint3DBase(DataValueType.EnumValueType valueType, string name, 
            T valueX, T valueY, T valueZ)
            : base(valueType, name)
        {
            // Direct field writes; the change flag is not touched during construction.
            this.valueX = valueX;
            this.valueY = valueY;
            this.valueZ = valueZ;
        }
        //------------------------------------------------------------
        // Копирующий конструктор
        //------------------------------------------------------------
        public DataValuePoint3DBase(DataValuePoint3DBase<T> source)
        {
            // The implicit parameterless base constructor sets the Data and Point3D tags first;
            // CopyTo then fills the instance from the source, coordinates included.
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
                this.valueX = value;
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
            }
        }

        //-------------------------------------------------------------------
        // Свойство: ValueZ
        //-------------------------------------------------------------------
        // ValueZ
        [System.Xml.Serialization.XmlAttribute("ValueZ")]
        public T ValueZ
        {
            get
            {
                return valueZ;
            }
            set
            {
                this.valueZ = value;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Value
        //-------------------------------------------------------------------
        // Значение              
        [System.Xml.Serialization.XmlIgnore]
        public override string ValueAsString
        {
            get
            {
                // For coordinates 1, 2 and 3 this yields "X = 1, Y = 2, Z = 3".
                return "X = " + this.valueX.ToString() + ", Y = " + this.valueY.ToString() + ", Z = " + this.valueZ.ToString();
            }
        }

        //-------------------------------------------------------------------
        // Метод: Приведение к строке
        //-------------------------------------------------------------------
        public override string ToString()
        {
            // OneLine joins the coordinate lines with ", "; ToStringDialog below uses line breaks
            // instead.
            return LocalToString(EnumToStringFormat.OneLine);
        }
        //-------------------------------------------------------------------
        // Метод: Приведение к строке (диалог)
        //-------------------------------------------------------------------
        public override string ToStringDialog()
        {
            return LocalToString(EnumToStringFormat.MultipleLines);
        }

        /// <summary>
        /// Writes three coordinate lines into the inherited sb builder between ToStringStart and
        /// ToStringEnd, each followed by the separator chosen from the format. With MultipleLines
        /// and coordinates 1, 2 and 3, the middle part is "ValueX = 1\nValueY = 2\nValueZ = 3\n".
        /// </summary>
        private string LocalToString(EnumToStringFormat format)
        {
            string separator = string.Empty;
            // A format other than OneLine or MultipleLines keeps the empty separator, so the three
            // lines are concatenated directly.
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
            sb.Append("ValueZ = ").Append(valueZ.ToString()).Append(separator);
            ToStringEnd(format);
            return sb.ToString();
        }

        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);

            // The cast requires the target to be a DataValuePoint3DBase of the same T; a mismatch
            // throws InvalidCastException, but only after base.CopyTo has run.
            DataValuePoint3DBase<T> targetTmp = (DataValuePoint3DBase<T>)target;
            targetTmp.valueX = this.valueX;
            targetTmp.valueY = this.valueY;
            targetTmp.valueZ = this.valueZ;
        }
    }

    /// <summary>
    /// Boolean 3D point; unnamed and name-only instances start at (false, false, false).
    /// </summary>
    public class DataValuePoint3DBool : DataValuePoint3DBase<bool>
    {
        public DataValuePoint3DBool()
            : base(DataValueType.EnumValueType.Bool, string.Empty, false, false, false)
        {
        }

        public DataValuePoint3DBool(string name)
            : base(DataValueType.EnumValueType.Bool, name, false, false, false)
        {
        }

        public DataValuePoint3DBool(string name, 
            bool valueX, bool valueY, bool valueZ)
            : base(DataValueType.EnumValueType.Bool, name, valueX, valueY, valueZ)
        {
        }

        public DataValuePoint3DBool(DataValuePoint3DBool source)
            : base(source)
        {
        }

        /// <summary>
        /// Clone builds a new instance of this same class through the copy constructor, and
        /// therefore through CopyTo.
        /// </summary>
        public override DataValueExtBase Clone()
        {
            return new DataValuePoint3DBool(this);
        }
    }

    /// <summary>
    /// Integer 3D point; unnamed and name-only instances start at (0, 0, 0).
    /// </summary>
    public class DataValuePoint3DInt32 : DataValuePoint3DBase<int>
    {
        public DataValuePoint3DInt32()
            : base(DataValueType.EnumValueType.Int32, string.Empty, 0, 0, 0)
        {
        }

        public DataValuePoint3DInt32(string name)
            : base(DataValueType.EnumValueType.Int32, name, 0, 0, 0)
        {
        }


        public DataValuePoint3DInt32(string name,
            int valueX, int valueY, int valueZ)
            : base(DataValueType.EnumValueType.Int32, name, valueX, valueY, valueZ)
        {
        }

        public DataValuePoint3DInt32(DataValuePoint3DInt32 source)
            : base(source)
        {
        }

        public override DataValueExtBase Clone()
        {
            return new DataValuePoint3DInt32(this);
        }
    }


    /// <summary>
    /// Double 3D point; unnamed and name-only instances start at (0.0, 0.0, 0.0).
    /// </summary>
    public class DataValuePoint3DDouble : DataValuePoint3DBase<double>
    {
        public DataValuePoint3DDouble()
            : base(DataValueType.EnumValueType.Double, string.Empty, 0.0, 0.0, 0.0)
        {
        }

        public DataValuePoint3DDouble(string name)
            : base(DataValueType.EnumValueType.Double, name, 0.0, 0.0, 0.0)
        {
        }


        public DataValuePoint3DDouble(string name,
            double valueX, double valueY, double valueZ)
            : base(DataValueType.EnumValueType.Double, name, valueX, valueY, valueZ)
        {
        }

        public DataValuePoint3DDouble(DataValuePoint3DDouble source)
            : base(source)
        {
        }

        public override DataValueExtBase Clone()
        {
            return new DataValuePoint3DDouble(this);
        }
    }

    /// <summary>
    /// String 3D point; coordinates start as string.Empty instead of default(T), which for string
    /// would be null.
    /// </summary>
    public class DataValuePoint3DString : DataValuePoint3DBase<string>
    {
        public DataValuePoint3DString()
            : base(DataValueType.EnumValueType.String, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        public DataValuePoint3DString(string name)
            : base(DataValueType.EnumValueType.String, name, string.Empty, string.Empty, string.Empty)
        {
        }


        public DataValuePoint3DString(string name,
            string valueX, string valueY, string valueZ)
            : base(DataValueType.EnumValueType.String, name, valueX, valueY, valueZ)
        {
        }

        public DataValuePoint3DString(DataValuePoint3DString source)
            : base(source)
        {
        }

        public override DataValueExtBase Clone()
        {
            return new DataValuePoint3DString(this);
        }
    }
}
