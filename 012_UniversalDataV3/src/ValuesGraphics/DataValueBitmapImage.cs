/*
 * Holds a WPF BitmapImage as a named data value of the BitmapImage kind. It can be built empty,
 * from a ready image, or from raw bytes that DataConvert decodes at once. Value is the in-memory
 * accessor and raises the inherited change flag. ValueXml is what XmlSerializer reads and writes,
 * turning the image into a string and back through DataConvert.
 */
using System;
using System.Windows.Media.Imaging;
using SConstants = UniversalDataV3.Constants.ConstantTypes;
using SConvert = UniversalDataV3.Convert;
using System.Xml.Serialization;

namespace UniversalDataV3.ValuesGraphics
{
    /// <summary>
    /// Вид данных - значение - BitmapImage(включен в UniversalDataV3.ValuesGraphics) (+)(+-)
    /// </summary>
    public class DataValueBitmapImage : DataValueImageBase
    {
        /// <summary>
        /// Stays null when either of the first two constructors is used, until Value or ValueXml
        /// assigns it.
        /// </summary>
        protected BitmapImage value = null;

        /// <summary>
        /// BitmapImage без значения и имени
        /// </summary>
        public DataValueBitmapImage()
            : base(SConstants.EnumDataValueType.BitmapImage, string.Empty)
        {

        }
        /// <summary>
        /// BitmapImage без значения с именем
        /// </summary>
        /// <param name="name">Имя</param>
        public DataValueBitmapImage(string name)
            : base(SConstants.EnumDataValueType.BitmapImage, name)
        {

        }
        /// <summary>
        /// BitmapImage
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение</param>
        public DataValueBitmapImage(string name, BitmapImage value)
            : base(SConstants.EnumDataValueType.BitmapImage, name)
        {
            this.value = value;
        }
        
        /// <summary>
        /// BitmapImage
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="bytes">Значение</param>
        public DataValueBitmapImage(string name, byte[] bytes)
            : base(SConstants.EnumDataValueType.BitmapImage, name)
        {
            // Bytes are decoded once, here, and only the resulting image is kept.
            this.value = UniversalDataV3.Convert.DataConvert.BytesToBitmapImage(bytes);
        }

        [XmlIgnore]
        public BitmapImage Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                // Marks the value as modified in the inherited flag; the constructors and the
                // ValueXml setter assign the field without touching it.
                change = true;
            }
        }

        /// <summary>
        /// Serialized as element "V", while Value itself is excluded from XML.
        /// </summary>
        [XmlElement("V")]
        public string ValueXml
        {
            get
            {
                return SConvert.DataConvert.BitmapImageToString(value);
            }
            set
            {
                // Runs during deserialization and replaces the image with one rebuilt from the
                // string.
                this.value = SConvert.DataConvert.StringToBitmapImage(value);
            }
        }
    }
}
