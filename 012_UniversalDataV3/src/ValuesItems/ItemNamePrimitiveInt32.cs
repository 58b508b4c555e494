using System;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Class ItemNamePrimitiveInt32 for ItemNameValueBase!
  /// </summary>
  public class ItemNamePrimitiveInt32 : ItemNamePrimitiveBase <Int32>
  {
    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNamePrimitiveInt32()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a string extension field identifier (aka value)</param>
    public ItemNamePrimitiveInt32(Int32 value)
      : base(value)
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="value">a field value</param>
    /// <param name="name">a string field identifier (aka named/namevalue)</param>
    public ItemNamePrimitiveInt32(Int32 value, string name)
      : base(value, name)
    { }
  }
}
