/*
 * Holds a named int as a data value tagged Int32. The parameterless and name-only constructors
 * forward to the name-and-value one with 0.
 */
using UniversalDataV3.Constants;

namespace UniversalDataV3.Values
{
    public class DataValuePrimitiveInt32 : DataValuePrimitiveBase<int>
    {
        public DataValuePrimitiveInt32()
            : this(string.Empty, 0)
        {

        }

        public DataValuePrimitiveInt32(string name)
            : this(name, 0)
        {

        }

        public DataValuePrimitiveInt32(string name, int value)
            : base(ConstantTypes.EnumDataValueType.Int32, name, value)
        {

        }

        /// <summary>
        /// Hands the source instance to the base constructor.
        /// </summary>
        public DataValuePrimitiveInt32(DataValuePrimitiveInt32 source)
            : base(source)
        {

        }
    }
}
