namespace UniversalDataV3.Values
{
    /// <summary>
    /// Each instance represents the complete data of a primitive.
    /// </summary>
    public abstract class DataValuePrimitiveBase
          : DataValueExtBase
    {
        /// <summary>
        /// Create instance.
        /// </summary>
        public DataValuePrimitiveBase()
            : base(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Primitive)
        {
            // No action.
        }

        /// <summary>
        /// Create instance.
        /// </summary>
        public DataValuePrimitiveBase(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType valueType)
            : base(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Primitive | valueType)
        {
            // No action.
        }

        /// <summary>
        /// Create instance with given name.
        /// </summary>
        public DataValuePrimitiveBase(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType valueType, string name)
            : base(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Primitive | valueType, name)
        {
            // No action.
        }

        /// <summary>
        /// Create instance with specified values.
        /// </summary>
        public DataValuePrimitiveBase(DataValuePrimitiveBase source)
        {
            // No Primitive tag is passed to the base here, so the tag and name come only from what
            // source.CopyTo writes into this instance. A null source throws
            // NullReferenceException.
            source.CopyTo(this);
        }
        #region ICopyable region

        /// <summary>
        /// Copy.
        /// </summary>
        public override void CopyTo(DataValueExtBase target)
        {
            // Only forwards to the base copy, since this class keeps no own fields; a subclass
            // adding state should override and still call this.
            base.CopyTo(target);
        }

        #endregion
    }
}
