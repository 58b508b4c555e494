namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNamePrimitiveDouble for ItemNameValueBase!
  /// </summary>
  public class ItemNamePrimitiveDouble : ItemNamePrimitiveBase <double>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveDouble()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a string extension field identifier (aka value)</param>
    public ItemNamePrimitiveDouble(double value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a field value</param>
    /// <param name="name">a string field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveDouble(double value, string name)
      : base(value, name)
    { }
  }
}
