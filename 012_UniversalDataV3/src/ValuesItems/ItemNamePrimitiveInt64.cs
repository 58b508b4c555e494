using System;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNamePrimitiveInt64 for ItemNameValueBase!
  /// </summary>
  public class ItemNamePrimitiveInt64 : ItemNamePrimitiveBase <Int64>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveInt64()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a string extension field identifier (aka value)</param>
    public ItemNamePrimitiveInt64(Int64 value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a field value</param>
    /// <param name="name">a string field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveInt64(Int64 value, string name)
      : base(value, name)
    { }
  }
}
