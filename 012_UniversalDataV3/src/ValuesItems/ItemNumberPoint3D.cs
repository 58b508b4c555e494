/*
 * Defines numbered 3D point items of type T. The number travels as part "T" (an Int64) and the
 * coordinates as "X", "Y" and "Z", each with its own XML attribute. The generic class registers
 * the four parts in that order in converInfos, and the closed int and double classes only fix T.
 */
using System;
using System.Xml.Serialization;
using UniversalDataV3.Convert;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Numbered 3D point item: "T" holds the Number, "X", "Y", "Z" the coordinates.
  /// </summary>
  public class ItemNumberPoint3DBase<T> : ItemNumberPoint3DBase
  {
    /// <summary>
    /// Hidden from the serializer; they are written through ValueXXml, ValueYXml and ValueZXml.
    /// </summary>
    [XmlIgnore]
    public T valueX, valueY, valueZ;

    public ItemNumberPoint3DBase()
    { }

    public ItemNumberPoint3DBase(T valueX, T valueY, T valueZ, long number)
      : base(number)
    { this.valueX = valueX; this.valueY = valueY; this.valueZ = valueZ; }

    /// <summary>
    /// The Number delegate casts with (Int64)v, so its setter needs a boxed long, and the
    /// coordinate setters need exactly T. Because "T" comes first, Compare reports a number
    /// difference before any coordinate.
    /// </summary>
    protected override void InitExt()
    {
      converInfos = new Convernfo[] {
        new Convernfo() { dataType = Convernfo.EnumValueType.Default, nameValue = "T", type = typeof(Int64),
                  delegateGetValue = () => { return this.Number; }, delegateSetValue = v => { this.Number = (Int64)v; } },
        new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "X", type = typeof(T),
                  delegateGetValue = () => { return valueX; }, delegateSetValue = v => { valueX = (T)v; } },
        new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Y", type = typeof(T),
                  delegateGetValue = () => { return valueY; }, delegateSetValue = v => { valueY = (T)v; } },
        new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "Z", type = typeof(T),
                  delegateGetValue = () => { return valueZ; }, delegateSetValue = v => { valueZ = (T)v; } } };
    }

    /// <summary>
    /// Like Y and Z below, this goes through the part of the same name in converInfos, not the
    /// field directly.
    /// </summary>
    [XmlAttribute("X")]
    public string ValueXXml
    {
      get { string str; ValueToString("X", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
      set { ValueFromString("X", value, DataConvert.EnumStringFormat.XmlSmall); }
    }

    [XmlAttribute("Y")]
    public string ValueYXml
    {
      get { string str; ValueToString("Y", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
      set { ValueFromString("Y", value, DataConvert.EnumStringFormat.XmlSmall); }
    }

    [XmlAttribute("Z")]
    public string ValueZXml
    {
      get { string str; ValueToString("Z", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
      set { ValueFromString("Z", value, DataConvert.EnumStringFormat.XmlSmall); }
    }

    public override double ValueAsDouble(Int32 index)
    {
      return System.Convert.ToDouble(index == 1 ? valueY : index == 2 ? valueZ : valueX);
    }
  }

  public class ItemNumberPoint3DInt32 : ItemNumberPoint3DBase<int>
  {
    public ItemNumberPoint3DInt32() { }
    public ItemNumberPoint3DInt32(int valueX, int valueY, int valueZ, long number) : base(valueX, valueY, valueZ, number) { }
  }

  public class ItemNumberPoint3DDouble : ItemNumberPoint3DBase<double>
  {
    public ItemNumberPoint3DDouble() { }
    public ItemNumberPoint3DDouble(double valueX, double valueY, double valueZ, long number) : base(valueX, valueY, valueZ, number) { }
  }
}
