namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNumberPrimitiveBool based on ItemNumberPrimitiveBase{T} generic class for bool type!
  /// </summary>
  public class ItemNumberPrimitiveBool : ItemNumberPrimitiveBase<bool>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveBool()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">identifier bool!</param>
    public ItemNumberPrimitiveBool(bool value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveBool(bool value, long number)
      : base(value, number)
    { }
  }
}
