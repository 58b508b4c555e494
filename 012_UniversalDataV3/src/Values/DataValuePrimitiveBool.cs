/*
 * Holds a named bool as a data value tagged Bool. Each constructor forwards either to the
 * name-and-value constructor or to the base constructor that takes another instance.
 */
using UniversalDataV3.Constants;

namespace UniversalDataV3.Values
{
    public class DataValuePrimitiveBool : DataValuePrimitiveBase<bool>
    {
        /// <summary>
        /// Defaults to an empty name and false.
        /// </summary>
        public DataValuePrimitiveBool()
            : this(string.Empty, false)
        {

        }

        public DataValuePrimitiveBool(string name)
            : this(name, false)
        {

        }

        public DataValuePrimitiveBool(string name, bool value)
            : base(ConstantTypes.EnumDataValueType.Bool, name, value)
        {

        }

        public DataValuePrimitiveBool(DataValuePrimitiveBool source)
            : base(source)
        {

        }
    }
}
