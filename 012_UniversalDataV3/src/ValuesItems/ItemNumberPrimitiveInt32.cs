using System;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNumberPrimitiveInt32 based on ItemNumberPrimitiveBase{T} generic class for int type!
  /// </summary>
  public class ItemNumberPrimitiveInt32 : ItemNumberPrimitiveBase<Int32>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveInt32()
    { }

    /// <summary>
    /// Instance constructor !
    /// </summary>
    /// <param name="value">identifier int!</param>
    public ItemNumberPrimitiveInt32(Int32 value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveInt32(Int32 value, long number)
      : base(value, number)
    { }
  }
}
