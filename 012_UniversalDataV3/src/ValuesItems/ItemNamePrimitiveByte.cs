namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNamePrimitiveByte for ItemNameValueBase!
  /// </summary>
  public class ItemNamePrimitiveByte : ItemNamePrimitiveBase <byte>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveByte()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a string extension field identifier (aka value)</param>
    public ItemNamePrimitiveByte(byte value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a field value</param>
    /// <param name="name">a string field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveByte(byte value, string name)
      : base(value, name)
    { }
  }
}
