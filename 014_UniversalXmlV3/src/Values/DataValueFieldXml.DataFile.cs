/*
 * Writes a field's raw bytes to a side file named after the value plus the data extension, and
 * reads them back. Reading copies at most ValueCount bytes into the existing Values array, so a
 * shorter file leaves the remaining bytes unchanged.
 */
using System.IO;
using UniversalDataV3.Values;

namespace UniversalXmlV3.Values
{
    /// <summary>
    /// The bytes of the field in the ".dat" side file.
    /// </summary>
    partial class DataValueFieldXml
    {
        static void ToBin(string directory, string fileName, DataValueFieldBase field)
        {
            File.WriteAllBytes(Path.Combine(directory, fileName + "." + Constants.fileDataExtension), field.Values ?? new byte[0]);
        }

        static void FromBin(string directory, string fileName, DataValueFieldBase field)
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(directory, fileName + "." + Constants.fileDataExtension));
            System.Array.Copy(bytes, field.Values, System.Math.Min(bytes.Length, field.ValueCount));
        }
    }
}
