/*
 * Holds a named byte array tagged Image. Callers either size it with CreateField and then fill the
 * bytes, or hand over a whole array through Values, which also marks the value changed.
 */
using System.Xml.Serialization;
using UniversalDataV3.Constants;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// A field of raw bytes, created with its size before it is filled.
    /// </summary>
    public class DataValueFieldBase : DataValueExtBase
    {
        protected byte[] values = null;

        public DataValueFieldBase()
            : base(ConstantTypes.EnumDataValueType.Image)
        {
        }

        public DataValueFieldBase(string name)
            : base(ConstantTypes.EnumDataValueType.Image, name)
        {
        }

        [XmlIgnore]
        public byte[] Values
        {
            get { return values; }
            set { values = value; change = true; }
        }

        [XmlIgnore]
        public int ValueCount
        {
            get { return values == null ? 0 : values.Length; }
        }

        /// <summary>
        /// Replaces any earlier bytes with count zero bytes and does not set the change flag; a
        /// negative count throws OverflowException.
        /// </summary>
        public void CreateField(int count)
        {
            values = new byte[count];
        }
    }
}
