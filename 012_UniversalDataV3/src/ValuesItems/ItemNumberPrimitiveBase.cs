using UniversalDataV3.Convert;

namespace UniversalDataV3.ValuesItems
{
  /// <summary>
  /// Base class for ItemNumberPrimitiveBase{T}!
  /// </summary>
  public class ItemNumberPrimitiveBase : ItemNumberValueBase
  {

    /// <summary>
    /// Instance constructor!
    /// </summary>
    public ItemNumberPrimitiveBase()
    { }

    /// <summary>
    /// Instance constructor!
    /// </summary>
    /// <param name="number">identifier number</param>
    public ItemNumberPrimitiveBase(long number)
      : base(number)
    { }
  }
}
