/*
 * Stores a bitmap image value in a separate file instead of inside the XML. DataTo converts the
 * image to bytes and writes them to the entry's dat file, and DataFrom reads that file and
 * converts the bytes back into an image. These two methods do not use the XML writer or reader
 * they are given, and every store type is handled the same way.
 */
using System.IO;
using System.Windows;
using System.Xml;

using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.Convert;

namespace UniversalXmlV3.Values
{
    class DataValueBitmapImageXml
    {
        /// <summary>
        /// DataValueBitmapImage Serialize
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueBitmapImage dataValueBitmapImage)
        {
        }

        public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueBitmapImage dataValueBitmapImage, Constants.EnumStoreValuesType storeValuesType)
        {
            // For directory D and name V0000001 the path is D\V0000001.dat. DataFrom builds the
            // same path, so both calls must receive the same directory and file name.
            string fileDataPath = Path.Combine(directory, fileName + "." + Constants.fileDataExtension);
            File.WriteAllBytes(fileDataPath, DataConvert.BitmapImageToBytes(dataValueBitmapImage.Value));
        }

        /// <summary>
        /// DataValueBitmapImage Deserialize
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueBitmapImage dataValueBitmapImage)
        {
        }

        public static void DataFrom(string directory, string fileName, XmlTextReader xtr, DataValueBitmapImage dataValueBitmapImage)
        {
            string fileDataPath = Path.Combine(directory, fileName + "." + Constants.fileDataExtension);
            dataValueBitmapImage.Value = DataConvert.BytesToBitmapImage(File.ReadAllBytes(fileDataPath));
        }
    }
}
