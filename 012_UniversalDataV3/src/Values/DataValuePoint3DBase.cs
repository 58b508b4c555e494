namespace UniversalDataV3.Values
{
    /// <summary>
    /// Each instance represents the complete data of a 3D point.
    /// </summary>
    public abstract class DataValuePoint3DBase
          : DataValueExtBase
    {
        /// <summary>
        /// Create instance with default values to define emptiness.
        /// </summary>
        public DataValuePoint3DBase()
            : base(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Point3D)
        {
            // No action.
        }

        /// <summary>
        /// Create instance with given name.
        /// </summary>
        public DataValuePoint3DBase(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType valueType, string name)
            : base(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Point3D | valueType, name)
        {
            // No action.
        }

        /// <summary>
        /// Create instance with specified values.
        /// </summary>
        public DataValuePoint3DBase(DataValuePoint3DBase source)
        {
            // No type tag is passed to the base here; the new value's state comes only from what
            // source.CopyTo writes into it. A null source throws NullReferenceException.
            source.CopyTo(this);
        }
        #region ICopyable region

        /// <summary>
        /// Copy.
        /// </summary>
        public override void CopyTo(DataValueExtBase target)
        {
            // Adds nothing to the base copy, since this class holds no fields of its own.
            base.CopyTo(target);
        }

        #endregion
    }
}
