using UniversalDataV3.Constants;

namespace UniversalDataV3.Main
{
    public static class DataValueType
    {
        /// <summary>
        /// The container that keeps its children directly in its own folder (no Items folder).
        /// </summary>
        public const ConstantTypes.EnumDataValueType DefinitionsNamespace = ConstantTypes.EnumDataValueType.Root;
    }
}
