/*
 * Holds an image as its encoded bytes plus the name of the file it came from, serialized by
 * XmlSerializer as element V and attribute File. Decoded views are built on demand:
 * ValueAsBitmapImage decodes through DataConvert on each read, and ValueAsWriteableBitmap wraps
 * that result. CopyTo and Clone give the target its own copy of the byte array.
 */
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesGraphics
{
    /// <summary>
    /// Base of the image values.
    /// </summary>
    public class DataValueImageBase : DataValueExtBase
    {
        public DataValueImageBase(ConstantTypes.EnumDataValueType dataValueType, string name)
            : base(dataValueType, name)
        {
        }
    }

    /// <summary>
    /// An image kept as its encoded bytes (e.g. PNG or JPEG), with the file it came from.
    /// </summary>
    public class DataValueImageBytes : DataValueImageBase
    {
        protected byte[] value = null;
        protected string fileName = string.Empty;

        public DataValueImageBytes()
            : this(string.Empty)
        {
        }

        public DataValueImageBytes(string name)
            : base(ConstantTypes.EnumDataValueType.ImageBytes, name)
        {
        }

        /// <summary>
        /// Assigns the fields directly, so unlike the property setters this constructor does not
        /// set change.
        /// </summary>
        public DataValueImageBytes(string name, byte[] value, string fileName)
            : this(name)
        {
            this.value = value;
            this.fileName = fileName;
        }

        [XmlElement("V")]
        public byte[] Value
        {
            get { return value; }
            set { this.value = value; change = true; }
        }

        [XmlAttribute("File")]
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; change = true; }
        }

        [XmlIgnore]
        public int BytesSize
        {
            // A null buffer counts as size 0.
            get { return value == null ? 0 : value.Length; }
        }

        [XmlIgnore]
        public BitmapImage ValueAsBitmapImage
        {
            get { return DataConvert.BytesToBitmapImage(value); }
        }

        [XmlIgnore]
        public WriteableBitmap ValueAsWriteableBitmap
        {
            // Returns null when decoding yields null, otherwise a new WriteableBitmap on each
            // read.
            get { BitmapImage bitmapImage = ValueAsBitmapImage; return bitmapImage == null ? null : new WriteableBitmap(bitmapImage); }
        }

        public override void CopyTo(DataValueExtBase target)
        {
            base.CopyTo(target);
            // The cast throws InvalidCastException when target is another value type; the array is
            // cloned so edits to one buffer never reach the other.
            DataValueImageBytes targetImage = (DataValueImageBytes)target;
            targetImage.value = value == null ? null : (byte[])value.Clone();
            targetImage.fileName = fileName;
        }

        public override DataValueExtBase Clone()
        {
            // Starts from an empty instance and lets CopyTo fill it, so cloning and copying share
            // one path.
            DataValueImageBytes target = new DataValueImageBytes();
            CopyTo(target);
            return target;
        }
    }
}
