namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNamePrimitiveBool for ItemNameValueBase!
  /// </summary>
  public class ItemNamePrimitiveBool : ItemNamePrimitiveBase <bool>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveBool()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a string extension field identifier (aka value)</param>
    public ItemNamePrimitiveBool(bool value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a field value</param>
    /// <param name="name">a string field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveBool(bool value, string name)
      : base(value, name)
    { }
  }
}
