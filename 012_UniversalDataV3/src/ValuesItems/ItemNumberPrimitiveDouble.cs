namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNumberPrimitiveDouble based on ItemNumberPrimitiveBase{T} generic class for double type!
  /// </summary>
  public class ItemNumberPrimitiveDouble : ItemNumberPrimitiveBase<double>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveDouble()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">identifier double!</param>
    public ItemNumberPrimitiveDouble(double value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveDouble(double value, long number)
      : base(value, number)
    { }
  }
}
