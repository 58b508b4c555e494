namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNumberPrimitiveString based on ItemNumberPrimitiveBase{T} generic class for string type!
  /// </summary>
  public class ItemNumberPrimitiveString : ItemNumberPrimitiveBase<string>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveString()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">identifier string</param>
    public ItemNumberPrimitiveString(string value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">hodnota idetifikatoru typu T</param>
    /// <param name="number">identifikator number!</param>
    public ItemNumberPrimitiveString(string value, long number)
      : base(value, number)
    { }
  }
}
