using System;

using UniversalDataV3.Convert;
using System.Xml.Serialization;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Generic class T based on the ItemNumberPrimitiveBase!
  /// </summary>
  /// <typeparam name="T">identifier type!</typeparam>
  public class ItemNumberPrimitiveBase<T> : ItemNumberPrimitiveBase
  {
    /// <summary>
    /// Value of T 
    /// </summary>
      [XmlIgnore]
    public T value;

    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveBase()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveBase(long number)
      : base(number)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    public ItemNumberPrimitiveBase(T value)
    { this.value = value; }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveBase(T value, long number)
      : base(number)
    { this.value = value; }

    /// <summary>
    /// Uses the same two-entry table as the named items, but "T" holds the Int64 Number instead of
    /// a string name. The setter unboxes to Int64, so it expects a boxed Int64 such as 5L; a boxed
    /// Int32 would fail the cast.
    /// </summary>
    protected override void InitExt()
    {
        converInfos = new Convernfo[]
        {
            new Convernfo()
            {
              dataType = Convernfo.EnumValueType.Default,
              nameValue = "T",
              type = typeof(Int64),
              delegateGetValue = () => { return this.Number; },
              delegateSetValue = v => { this.Number = (Int64)v; }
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
    /// Xml serializable public property for ItemNumberPrimitiveBase{T} class!
    /// </summary>
    [XmlAttribute("V")]
    public string ValueXml
    {
        // The "V" attribute text goes through the table entry for typeof(T) in XmlSmall form.
        // Changing the format here without changing it in the setter breaks reading saved data.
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
      // This uses the same conversion as the named items. true gives 1.0, a byte 200 gives 200.0,
      // a null string gives 0, and non-numeric text throws FormatException.
      return System.Convert.ToDouble(value);
    }
  }
}
