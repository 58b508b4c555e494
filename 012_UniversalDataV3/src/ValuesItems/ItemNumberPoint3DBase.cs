namespace UniversalDataV3.ValuesItems
{
    /// <summary>
    /// Base class for numbered 3D point items!
    /// </summary>
    public class ItemNumberPoint3DBase : ItemNumberValueBase
    {

        /// <summary>
        /// Instance constructor!
        /// </summary>
        public ItemNumberPoint3DBase()
        { }

        /// <summary>
        /// Instance constructor!
        /// </summary>
        /// <param name="number">identifier number</param>
        public ItemNumberPoint3DBase(long number)
            : base(number)
        { }
    }
}
