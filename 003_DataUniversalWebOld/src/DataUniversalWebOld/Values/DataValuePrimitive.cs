/*
 * Defines single-value data entries. A non-generic abstract base tags the type as Data with format
 * Primitive, the generic DataValuePrimitiveGener<T> stores one value of type T, and subclasses fix
 * T to bool, int, double or string. Concrete constructors chain through this(name, default) to the
 * generic constructor that takes a value, which assigns it through the Value property. Copying
 * runs through CopyTo, where each level calls base.CopyTo before copying its own field.
 */
using System;
using System.Collections.Generic;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Non-generic root, so a primitive value can be recognised and copied without knowing T.
    /// </summary>
    public abstract class DataValuePrimitiveBase : DataValueExtBase
    {
        //------------------------------------------------------------
        // Конструктор по умолчанию
        //------------------------------------------------------------
        public DataValuePrimitiveBase()
        {
            type.dataType = DataValueType.EnumDataType.Data;
            // Format Primitive; the value type comes from the overloads that take it.
            type.formatType = DataValueType.EnumFormatType.Primitive;
        }
        //------------------------------------------------------------
        // Конструктор c типом
        //------------------------------------------------------------
        public DataValuePrimitiveBase(DataValueType.EnumValueType valueType)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Primitive;
            type.valueType = valueType;
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePrimitiveBase(DataValueType.EnumValueType valueType, string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Primitive;
            type.valueType = valueType;
        }
        //------------------------------------------------------------
        // Копирующий конструктор
        //------------------------------------------------------------
        public DataValuePrimitiveBase(DataValuePrimitiveBase source)
        {
            source.CopyTo(this);
        }

        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            // Nothing of its own to copy; the value is copied in DataValuePrimitiveGener.
            base.CopyTo(target);
        }
    }

    /// <summary>
    /// Not abstract, so it can be instantiated with any T as well as through the four subclasses
    /// below.
    /// </summary>
    public class DataValuePrimitiveGener<T> : DataValuePrimitiveBase
    {
        // Значение
        protected T value = default(T);

        //------------------------------------------------------------
        // Конструктор по умолчанию
        //------------------------------------------------------------
        public DataValuePrimitiveGener()
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом
        //------------------------------------------------------------
        public DataValuePrimitiveGener(DataValueType.EnumValueType valueType)
            : base(valueType)
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePrimitiveGener(DataValueType.EnumValueType valueType, string name)
            : base(valueType, name)
        {
        }
        //------------------------------------------------------------
        // Конструктор c типом и именем
        //------------------------------------------------------------
        public DataValuePrimitiveGener(DataValueType.EnumValueType valueType, string name, T value)
            : base(valueType, name)
        {
            // Going through the property rather than the field means a freshly constructed
            // instance already has change set to true, including the unnamed default ones created
            // by the subclasses.
            this.Value = value;
        }
        //------------------------------------------------------------
        // Копирующий конструктор
        //------------------------------------------------------------
        public DataValuePrimitiveGener(DataValuePrimitiveGener<T> source)
        {
            // The implicit base constructor sets the Data and Primitive tags, then CopyTo fills
            // the instance from the source.
            source.CopyTo(this);
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение
        [System.Xml.Serialization.XmlAttribute("Value")]
        public T Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                // Every assignment through Value raises the inherited change flag, even when the
                // new value equals the old one.
                this.change = true;
            }
        }
        //-------------------------------------------------------------------
        // Метод копирования
        //-------------------------------------------------------------------
        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);

            // If target is not a DataValuePrimitiveGener with the same T, the cast exception is
            // swallowed: the base fields are still copied and the target's value is left
            // untouched.
            try
            {
                ((DataValuePrimitiveGener<T>)target).value = this.value;
            }
            catch { }
        }

        //-------------------------------------------------------------------
        // Свойство: Value
        //-------------------------------------------------------------------
        // Значение              
        public override string ValueAsString
        {
            get
            {
                // A null string value is rendered as string.Empty here and in ToString; the
                // string subclass starts with string.Empty.
                return value != null ? value.ToString() : string.Empty;
            }
        }

        //-------------------------------------------------------------------
        // Метод: Приведение к строке
        //-------------------------------------------------------------------
        public override string ToString()
        {
            // Produces the single-line form; for an Int32 value of 5, the part written between
            // ToStringStart and ToStringEnd is "Value = 5, ".
            ToStringStart(EnumToStringFormat.OneLine);
            sb.Append("Value = ").Append(this.value != null ? this.value.ToString() : string.Empty).Append(", ");
            ToStringEnd(EnumToStringFormat.OneLine);

            return sb.ToString();
        }
    }


    /// <summary>
    /// Boolean primitive; the parameterless and name-only constructors chain to the (name, value)
    /// one with false, so every construction path except copying runs through the Value setter.
    /// </summary>
    public class DataValuePrimitiveBool : DataValuePrimitiveGener<bool>
    {
        public DataValuePrimitiveBool()
            : this(string.Empty, false)
        {
        }

        public DataValuePrimitiveBool(string name)
            : this(name, false)
        {
        }

        public DataValuePrimitiveBool(string name, bool value)
            : base(DataValueType.EnumValueType.Bool, name, value)
        {
        }

        public DataValuePrimitiveBool(DataValuePrimitiveBool source)
            : base(source)
        {
        }
    }

    /// <summary>
    /// Integer primitive; unnamed and name-only instances start at 0.
    /// </summary>
    public class DataValuePrimitiveInt32 : DataValuePrimitiveGener<int>
    {
        public DataValuePrimitiveInt32()
            : this(string.Empty, 0)
        {
        }

        public DataValuePrimitiveInt32(string name)
            : this(name, 0)
        {
        }

        public DataValuePrimitiveInt32(string name, int value)
            : base(DataValueType.EnumValueType.Int32, name, value)
        {
        }

        public DataValuePrimitiveInt32(DataValuePrimitiveInt32 source)
            : base(source)
        {
        }
    }

    /// <summary>
    /// Double primitive; unnamed and name-only instances start at 0.0.
    /// </summary>
    public class DataValuePrimitiveDouble : DataValuePrimitiveGener<double>
    {
        public DataValuePrimitiveDouble()
            : this(string.Empty, 0.0)
        {
        }

        public DataValuePrimitiveDouble(string name)
            : this(name, 0.0)
        {
        }

        public DataValuePrimitiveDouble(string name, double value)
            : base(DataValueType.EnumValueType.Double, name, value)
        {
        }

        public DataValuePrimitiveDouble(DataValuePrimitiveDouble source)
            : base(source)
        {
        }
    }

    /// <summary>
    /// String primitive; unnamed and name-only instances start with string.Empty rather than null.
    /// </summary>
    public class DataValuePrimitiveString : DataValuePrimitiveGener<string>
    {
        public DataValuePrimitiveString()
            : this(string.Empty, string.Empty)
        {
        }

        public DataValuePrimitiveString(string name)
            : this(name, string.Empty)
        {
        }

        public DataValuePrimitiveString(string name, string value)
            : base(DataValueType.EnumValueType.String, name, value)
        {
        }

        public DataValuePrimitiveString(DataValuePrimitiveString source)
            : base(source)
        {
        }
    }
}
