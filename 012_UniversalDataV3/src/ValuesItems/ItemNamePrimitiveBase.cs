using System;

using UniversalDataV3.Values;
using UniversalDataV3.Convert;
using System.Xml.Serialization;
namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Base class ItemNamePrimitiveBase for ItemNameValueBase!
  /// </summary>
  public class ItemNamePrimitiveBase : ItemNameValueBase
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveBase()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="name">a string extension field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveBase(string name)
      : base(name)
    { }
  }

  /// <summary>
  /// Generic class ItemNamePrimitiveBase{T} for ItemNameValueBase!
  /// </summary>
  /// <typeparam name="T">type of public field value (aka value)</typeparam>
  public class ItemNamePrimitiveBase <T> : ItemNamePrimitiveBase
  {
    /// <summary>
    /// Public field value identifier!
    /// </summary>
      [XmlIgnore]
    public T value;

    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveBase()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="name">a string extension field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveBase(string name)
      : base(name)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a string extension field identifier (aka value)</param>
    public ItemNamePrimitiveBase(T value)
    { this.value = value; }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a field value</param>
    /// <param name="name">a string field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveBase(T value, string name)
      : base(name)
    { this.value = value; }

    /// <summary>
    /// Builds the conversion table that ValueToString and ValueFromString look up by key. Key "T"
    /// maps to Name and key "V" maps to value, each with its own getter and setter.
    /// </summary>
    protected override void InitExt()
    {
        converInfos = new Convernfo[]
        {
            new Convernfo()
            {
              // The name is stored as a string under key "T". The numbered items use the same key
              // for Number, so "T" names a label slot rather than one fixed type.
              dataType = Convernfo.EnumValueType.Default,
              nameValue = "T",
              type = typeof(string),
              delegateGetValue = () => { return this.Name; },
              delegateSetValue = v => { this.Name = (string)v; }
            }
            ,
            new Convernfo()
            {
              dataType = Convernfo.EnumValueType.Value,
              nameValue = "V",
              type = typeof(T),
              delegateGetValue = () => { return this.value; },
              delegateSetValue = v => { this.value = (T)v; }
            }
        };
    }


    /// <summary>
    /// A xml serializable public property for ItemNamePrimitiveBase{T}!
    /// </summary>
    [XmlAttribute("V")]
    public string ValueXml
    {
        // Reading formats the current value through the "V" entry in XmlSmall form, and writing
        // parses the text back through that same entry. Both directions must keep the same format
        // and key, or the attribute will not round-trip.
        get
        {
            string str = null;
            // FROM ValueType TO Value
            ValueToString("V", out str, DataConvert.EnumStringFormat.XmlSmall);
            return str;
        }
        set
        {
            // FROM Value TO ValueType
            ValueFromString("V", value, DataConvert.EnumStringFormat.XmlSmall);
        }
    }


    /// <summary>
    /// value as Double!
    /// </summary>
    /// <param name="index">for T as sequence, for other is obsolation, default default = -1</param>
    /// <returns>double value</returns>
    public override double ValueAsDouble(Int32 index)
    {
      return System.Convert.ToDouble(value);
    }
  }
}
