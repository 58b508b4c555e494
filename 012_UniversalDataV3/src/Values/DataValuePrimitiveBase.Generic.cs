/*
 * Holds a single primitive value of type T on top of DataValuePrimitiveBase, with concrete
 * subclasses that fix T and the matching EnumDataValueType tag. The value can be reached three
 * ways: the Value property, which also sets the change flag; the XML attribute "V", which
 * round-trips it as text; and one conversion descriptor built in InitExt whose get and set
 * delegates read and write the same field. ValueXml and that descriptor use the same name "V". The
 * copy constructor and Clone both go through CopyTo, and Clone first asks TableOfClasses for a
 * fresh instance of the same data-value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UniversalDataV3.Constants;
using System.Xml.Serialization;

namespace UniversalDataV3.Values
{
  public class DataValuePrimitiveBase<T> : DataValuePrimitiveBase
  {
    /// <summary>
    /// default(T) is 0 for the numeric types and null for string; the string subclass passes
    /// String.Empty instead.
    /// </summary>
    protected T value = default(T);

    public DataValuePrimitiveBase()
    {
    }

    public DataValuePrimitiveBase(ConstantTypes.EnumDataValueType valueType)
      : base(valueType)
    {
    }

    public DataValuePrimitiveBase(ConstantTypes.EnumDataValueType valueType, string name)
      : base(valueType, name)
    {
    }

    public DataValuePrimitiveBase(ConstantTypes.EnumDataValueType valueType, string name, T value)
      : base(valueType, name)
    {
      this.value = value;
    }

    /// <summary>
    /// Runs the parameterless base constructor, then CopyTo copies from source: base.CopyTo handles
    /// the inherited part and this class handles the value field.
    /// </summary>
    public DataValuePrimitiveBase(DataValuePrimitiveBase<T> source) 
    {
      source.CopyTo(this);
    }
    //-----------------------------------
    protected override void InitExt()
    {
      // The array has one entry because a primitive holds one value. The delegates close over this
      // instance, so reading or writing through the descriptor touches the value field directly.
      // Unlike the Value setter, the descriptor's setter does not set change. The cast (T)valueObj
      // throws if the object is not a boxed T; for example, a boxed int passed to a Double
      // descriptor fails.
      converInfos = new Convert.Convernfo[1];
      converInfos[0] = new Convert.Convernfo() { dataType = Convert.Convernfo.EnumValueType.Value, nameValue = "V", type = typeof(T),
        delegateGetValue = () => { return value; }, delegateSetValue = (object valueObj) => { this.value = (T)valueObj; } }; 
    
    }
    //-----------------------------------
    [XmlIgnore]
    public T Value
    {
      get { return value; }
      // Marks the value as changed even when the new value equals the old one.
      set {this.value=value; change=true;}
    }
    [XmlAttribute("V")]
    public string ValueXml {
      // Value is marked XmlIgnore, so this attribute is the only serialized form of the value. It
      // is rendered through the "V" descriptor in XmlSmall format.
      get 
      { 
        string text;
        ValueToString("V", out text, UniversalDataV3.Convert.DataConvert.EnumStringFormat.XmlSmall);
        return text; 
      }
      // Parsing goes back through the same "V" descriptor, which ends in the typed setter
      // delegate.
      set { ValueFromString("V", value, UniversalDataV3.Convert.DataConvert.EnumStringFormat.XmlSmall);}
    }

    public override void CopyTo(DataValueExtBase target)
    {
      base.CopyTo(target);
      // If target is not a DataValuePrimitiveBase<T>, for example an Int64 value receiving a
      // Double source, the cast throws. The exception is shown through MessageDialog instead of
      // propagating. The base part has already been copied at that point, and the target's value
      // stays as it was.
      try
      { ((DataValuePrimitiveBase<T>)target).value = this.value; }
      catch (Exception exc)
      { UniversalDataV3.Exceptions.DataExceptions.MessageDialog(exc.ToString(), "DataValuePrimitiveBase<T> [public override void CopyTo(DataValueExtBase target)]"); }
    }

    public override DataValueExtBase Clone()
    {
      // If the instance returned for this type and userIdent is not the same generic type, the
      // CopyTo cast fails and the error dialog appears.
      DataValueExtBase targetDataValue = Others.TableOfClasses.GetInstance(this.dataValueType, this.userIdent);
      CopyTo(targetDataValue);
      return targetDataValue;
    }

    public override double ValueAsDouble()
    {
      double variableNew;
      variableNew = System.Convert.ToDouble(value);
      return variableNew;
    }

    public override double ValueAsDouble(int index)
    {
      // The index is ignored, since there is only one value to return.
      return ValueAsDouble();
    }
  }
  // --------------------------------------------------------------------------------
  public class DataValuePrimitiveByte : DataValuePrimitiveBase<Byte>
  {
    /// <summary>
    /// Every parameterless and name-only subclass constructor chains to its two-argument form with
    /// an empty name and zero. That is where the type tag is set.
    /// </summary>
    public DataValuePrimitiveByte()  : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveByte(string name)
      : this(name, 0)
    {
    }

    public DataValuePrimitiveByte(string name, Byte value)
      : base(ConstantTypes.EnumDataValueType.Byte, name, value)
    {
    }

    public DataValuePrimitiveByte(DataValuePrimitiveByte source) : base (source)
    {
    }
  }
  // --------------------------------------------------------------------------------
  public class DataValuePrimitiveInt64 : DataValuePrimitiveBase<Int64>
  {
    public DataValuePrimitiveInt64()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveInt64(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveInt64(string name, Int64 value)
      : base(ConstantTypes.EnumDataValueType.Int64, name, value)
    {
    }

    public DataValuePrimitiveInt64(DataValuePrimitiveInt64 source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveDouble : DataValuePrimitiveBase<Double>
  {
    public DataValuePrimitiveDouble()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveDouble(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveDouble(string name, Double value)
      : base(ConstantTypes.EnumDataValueType.Double, name, value)
    {
    }

    public DataValuePrimitiveDouble(DataValuePrimitiveDouble source)
      : base(source)
    {
    }
  }
  //----------------------------------
  public class DataValuePrimitiveString : DataValuePrimitiveBase<string>
  {
    /// <summary>
    /// The default value is an empty string, so ValueAsDouble on a fresh instance throws
    /// FormatException.
    /// </summary>
    public DataValuePrimitiveString()
      : this(String.Empty, String.Empty)
    {
    }

    public DataValuePrimitiveString(string name)
      : this(name, String.Empty)
    {
    }


    public DataValuePrimitiveString(string name, string value)
      : base(ConstantTypes.EnumDataValueType.String, name, value)
    {
    }

    public DataValuePrimitiveString(DataValuePrimitiveString source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitivePercents : DataValuePrimitiveBase<Double>
  {
    public DataValuePrimitivePercents()
      : this(String.Empty, 0f)
    {
    }

    public DataValuePrimitivePercents(string name)
      : this(name, 0f)
    {
    }


    /// <summary>
    /// The Single argument is widened to Double, so 0.1f is stored as 0.100000001490116, not 0.1.
    /// </summary>
    public DataValuePrimitivePercents(string name, Single value)
      : base(ConstantTypes.EnumDataValueType.Percents, name, value)
    {
    }
    public DataValuePrimitivePercents(DataValuePrimitivePercents source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveInt8 : DataValuePrimitiveBase<SByte>
  {
    public DataValuePrimitiveInt8()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveInt8(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveInt8(string name, sbyte value)
      : base(ConstantTypes.EnumDataValueType.Int8, name, value)
    {
    }
    public DataValuePrimitiveInt8(DataValuePrimitiveInt8 source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveInt16 : DataValuePrimitiveBase<Int16>
  {
    public DataValuePrimitiveInt16()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveInt16(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveInt16(string name, Int16 value)
      : base(ConstantTypes.EnumDataValueType.Int16, name, value)
    {
    }

    public DataValuePrimitiveInt16(DataValuePrimitiveInt16 source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveUInt16 : DataValuePrimitiveBase<UInt16>
  {
    public DataValuePrimitiveUInt16()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveUInt16(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveUInt16(string name, UInt16 value)
      : base(ConstantTypes.EnumDataValueType.UInt16, name, value)
    {
    }

    public DataValuePrimitiveUInt16(DataValuePrimitiveUInt16 source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveUInt32 : DataValuePrimitiveBase<UInt32>
  {
    public DataValuePrimitiveUInt32()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveUInt32(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveUInt32(string name, UInt32 value)
      : base(ConstantTypes.EnumDataValueType.UInt32, name, value)
    {
    }

    public DataValuePrimitiveUInt32(DataValuePrimitiveUInt32 source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveUInt64 : DataValuePrimitiveBase<UInt64>
  {
    public DataValuePrimitiveUInt64()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveUInt64(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveUInt64(string name, UInt64 value)
      : base(ConstantTypes.EnumDataValueType.UInt64, name, value)
    {
    }

    public DataValuePrimitiveUInt64(DataValuePrimitiveUInt64 source)
      : base(source)
    {
    }
  }
  //-----------------
  public class DataValuePrimitiveSingle : DataValuePrimitiveBase<Single>
  {
    public DataValuePrimitiveSingle()
      : this(String.Empty, 0)
    {
    }

    public DataValuePrimitiveSingle(string name)
      : this(name, 0)
    {
    }


    public DataValuePrimitiveSingle(string name, Single value)
      : base(ConstantTypes.EnumDataValueType.Single, name, value)
    {
    }

    public DataValuePrimitiveSingle(DataValuePrimitiveSingle source)
      : base(source)
    {
    }
  }
}
