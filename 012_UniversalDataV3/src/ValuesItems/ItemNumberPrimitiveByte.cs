namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNumberPrimitiveByte based on ItemNumberPrimitiveBase{T} generic class for byte type!
  /// </summary>
  public class ItemNumberPrimitiveByte : ItemNumberPrimitiveBase<byte>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveByte()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">identifier byte!</param>
    public ItemNumberPrimitiveByte(byte value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveByte(byte value, long number)
      : base(value, number)
    { }
  }
}
