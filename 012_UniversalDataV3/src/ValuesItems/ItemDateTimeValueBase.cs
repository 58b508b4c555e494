/*
 * Defines items keyed by a date and time. ItemDateTimeValueBase holds the DateTime and its "T" XML
 * attribute, and ItemDatePrimitiveBase<T> adds one value of type T as attribute "V". The generic
 * class builds converInfos with the date part first and the value second. Both XML properties pass
 * text through the item's part lookup in the compact XmlSmall format instead of touching the
 * fields. The closed subclasses only fix T and forward their constructors, one for each primitive
 * type and one for string.
 */
using System;
using System.Xml.Serialization;
using UniversalDataV3.Convert;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// An item keyed by a date and time ("T").
  /// </summary>
  public class ItemDateTimeValueBase : ItemAnyValueBase
  {
    /// <summary>
    /// Ignored by the XML serializer; its text form travels through DateTimeXml instead.
    /// </summary>
    [XmlIgnore]
    public DateTime dateTime;

    public ItemDateTimeValueBase()
    { }

    public ItemDateTimeValueBase(DateTime dateTime)
    { this.dateTime = dateTime; }

    [XmlAttribute("T")]
    public string DateTimeXml
    {
      // Reads the part named "T" from converInfos; that part is declared by
      // ItemDatePrimitiveBase<T>.InitExt.
      get { string str; ValueToString("T", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
      // Here value is the setter's incoming string, which is parsed and stored in dateTime through
      // the "T" setter delegate.
      set { ValueFromString("T", value, DataConvert.EnumStringFormat.XmlSmall); }
    }
  }

  /// <summary>
  /// Gives the generic date items a common non-generic base type.
  /// </summary>
  public class ItemDatePrimitiveBase : ItemDateTimeValueBase
  {
    public ItemDatePrimitiveBase()
    { }

    public ItemDatePrimitiveBase(DateTime dateTime)
      : base(dateTime)
    { }
  }

  /// <summary>
  /// Key "T" maps to the date and time, key "V" to the value.
  /// </summary>
  public class ItemDatePrimitiveBase<T> : ItemDatePrimitiveBase
  {
    [XmlIgnore]
    public T value;

    public ItemDatePrimitiveBase()
    { }

    public ItemDatePrimitiveBase(T value, DateTime dateTime)
      : base(dateTime)
    { this.value = value; }

    /// <summary>
    /// Replaces the list rather than extending it. "T" is marked Default and "V" Value, and because
    /// of this order Compare reports a date difference before a value difference. The (T)v cast
    /// unboxes, so the setter must receive an object of exactly type T; for T = int, a boxed long
    /// would fail.
    /// </summary>
    protected override void InitExt()
    {
      converInfos = new Convernfo[] {
        new Convernfo() { dataType = Convernfo.EnumValueType.Default, nameValue = "T", type = typeof(DateTime),
                  delegateGetValue = () => { return this.dateTime; }, delegateSetValue = v => { this.dateTime = (DateTime)v; } },
        new Convernfo() { dataType = Convernfo.EnumValueType.Value, nameValue = "V", type = typeof(T),
                  delegateGetValue = () => { return this.value; }, delegateSetValue = v => { this.value = (T)v; } } };
    }

    /// <summary>
    /// Inside the setter, value is the incoming attribute string, not the field of the same name.
    /// The field is set through the "V" delegate.
    /// </summary>
    [XmlAttribute("V")]
    public string ValueXml
    {
      get { string str; ValueToString("V", out str, DataConvert.EnumStringFormat.XmlSmall); return str; }
      set { ValueFromString("V", value, DataConvert.EnumStringFormat.XmlSmall); }
    }
  }

  /// <summary>
  /// Each closed class below only fixes T. XmlSerializer and Activator need the parameterless
  /// constructor.
  /// </summary>
  public class ItemDateTimePrimitiveBool : ItemDatePrimitiveBase<bool>
  {
    public ItemDateTimePrimitiveBool() { }
    public ItemDateTimePrimitiveBool(bool value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveByte : ItemDatePrimitiveBase<byte>
  {
    public ItemDateTimePrimitiveByte() { }
    public ItemDateTimePrimitiveByte(byte value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveInt8 : ItemDatePrimitiveBase<sbyte>
  {
    public ItemDateTimePrimitiveInt8() { }
    public ItemDateTimePrimitiveInt8(sbyte value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveInt16 : ItemDatePrimitiveBase<short>
  {
    public ItemDateTimePrimitiveInt16() { }
    public ItemDateTimePrimitiveInt16(short value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveInt32 : ItemDatePrimitiveBase<int>
  {
    public ItemDateTimePrimitiveInt32() { }
    public ItemDateTimePrimitiveInt32(int value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveInt64 : ItemDatePrimitiveBase<long>
  {
    public ItemDateTimePrimitiveInt64() { }
    public ItemDateTimePrimitiveInt64(long value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveUInt16 : ItemDatePrimitiveBase<ushort>
  {
    public ItemDateTimePrimitiveUInt16() { }
    public ItemDateTimePrimitiveUInt16(ushort value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveUInt32 : ItemDatePrimitiveBase<uint>
  {
    public ItemDateTimePrimitiveUInt32() { }
    public ItemDateTimePrimitiveUInt32(uint value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveUInt64 : ItemDatePrimitiveBase<ulong>
  {
    public ItemDateTimePrimitiveUInt64() { }
    public ItemDateTimePrimitiveUInt64(ulong value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveSingle : ItemDatePrimitiveBase<float>
  {
    public ItemDateTimePrimitiveSingle() { }
    public ItemDateTimePrimitiveSingle(float value, DateTime dateTime) : base(value, dateTime) { }
  }

  public class ItemDateTimePrimitiveDouble : ItemDatePrimitiveBase<double>
  {
    public ItemDateTimePrimitiveDouble() { }
    public ItemDateTimePrimitiveDouble(double value, DateTime dateTime) : base(value, dateTime) { }
  }

  /// <summary>
  /// With T = string, Compare's Equals matches by content, not by reference.
  /// </summary>
  public class ItemDateTimePrimitiveString : ItemDatePrimitiveBase<string>
  {
    public ItemDateTimePrimitiveString() { }
    public ItemDateTimePrimitiveString(string value, DateTime dateTime) : base(value, dateTime) { }
  }
}
