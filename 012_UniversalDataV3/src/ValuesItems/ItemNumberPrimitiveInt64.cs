using System;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNumberPrimitiveInt64 based on ItemNumberPrimitiveBase{T} generic class for long type!
  /// </summary>
  public class ItemNumberPrimitiveInt64 : ItemNumberPrimitiveBase<Int64>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveInt64()
    { }

    /// <summary>
    /// Instance constructor! 
    /// </summary>
    /// <param name="value">identifier Int64!</param>
    public ItemNumberPrimitiveInt64(Int64 value)
      : base(value: value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveInt64(Int64 value, long number)
      : base(value, number)
    { }
  }
}
