/*
 * Stores raw image bytes in a separate file beside the XML. DataTo writes the value's byte array
 * unchanged to the entry's dat file, and DataFrom replaces the value with the whole content of
 * that file, so the bytes round-trip exactly as stored.
 */
using System.IO;
using System.Windows;
using System.Xml;

using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.Convert;

namespace UniversalXmlV3.Values
{
    class DataValueImageBytesXml
    {
        /// <summary>
        /// DataValueImageBytes xml животно
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueImageBytes dataValueImageBytes)
        {
        }

        public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueImageBytes dataValueImageBytes, Constants.EnumStoreValuesType storeValuesType)
        {
            // The path is the directory plus fileName plus ".dat"; WriteAllBytes overwrites a file
            // that already exists there.
            string fileDataPath = Path.Combine(directory, fileName + "." + Constants.fileDataExtension);
            File.WriteAllBytes(fileDataPath, dataValueImageBytes.Value);
        }

        /// <summary>
        /// DataValueImageBytes xml оживотворяване
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueImageBytes dataValueImageBytes)
        {
        }

        public static void DataFrom(string directory, string fileName, XmlTextReader xtr,  DataValueImageBytes dataValueImageBytes)
        {
            string fileDataPath = Path.Combine(directory, fileName + "." + Constants.fileDataExtension);
            dataValueImageBytes.Value = File.ReadAllBytes(fileDataPath);
        }
    }
}
