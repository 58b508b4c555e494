/*
 * Stores the cells of a 2D matrix in a side file next to the XML, either as binary or as
 * separator-joined text, with a matching reader for each writer. Both formats walk y in the outer
 * loop and x in the inner loop, so a reader must use the same order and the same matrix size as
 * the writer. The binary file records neither the size nor the cell type.
 */
using System.IO;
using System.Linq;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalXmlV3.Values
{
    /// <summary>
    /// The cells in the ".dat" side file, row by row (y outer, x inner).
    /// </summary>
    partial class DataValueMatrixXml
    {
        static string DataPath(string directory, string fileName)
        {
            return Path.Combine(directory, fileName + "." + Constants.fileDataExtension);
        }

        static void ToBin(string directory, string fileName, DataValueMatrix2DBase m)
        {
            using (BinaryWriter bw = new BinaryWriter(File.Create(DataPath(directory, fileName))))
                for (int y = 0; y < m.SizeY; y++)
                    for (int x = 0; x < m.SizeX; x++)
                    {
                        object v = m.GetValue(x, y);
                        // Each cell is written with the BinaryWriter overload for its declared
                        // type, so a 2x2 Int32 matrix gives 16 bytes. Any other type is written as
                        // a length-prefixed string, and a null cell is written as empty text.
                        switch (m.ValueType)
                        {
                            case ConstantTypes.EnumDataValueType.Bool: bw.Write((bool)v); break;
                            case ConstantTypes.EnumDataValueType.Byte: bw.Write((byte)v); break;
                            case ConstantTypes.EnumDataValueType.Int32: bw.Write((int)v); break;
                            case ConstantTypes.EnumDataValueType.Int64: bw.Write((long)v); break;
                            case ConstantTypes.EnumDataValueType.Double: bw.Write((double)v); break;
                            default: bw.Write((string)v ?? string.Empty); break;
                        }
                    }
        }

        static void FromBin(string directory, string fileName, DataValueMatrix2DBase m)
        {
            using (BinaryReader br = new BinaryReader(File.OpenRead(DataPath(directory, fileName))))
                for (int y = 0; y < m.SizeY; y++)
                    for (int x = 0; x < m.SizeX; x++)
                    {
                        // This switch must mirror the one in ToBin, because a different type would
                        // misread every following cell. A file holding fewer than SizeX*SizeY
                        // cells ends in an EndOfStreamException.
                        switch (m.ValueType)
                        {
                            case ConstantTypes.EnumDataValueType.Bool: m.SetValue(x, y, br.ReadBoolean()); break;
                            case ConstantTypes.EnumDataValueType.Byte: m.SetValue(x, y, br.ReadByte()); break;
                            case ConstantTypes.EnumDataValueType.Int32: m.SetValue(x, y, br.ReadInt32()); break;
                            case ConstantTypes.EnumDataValueType.Int64: m.SetValue(x, y, br.ReadInt64()); break;
                            case ConstantTypes.EnumDataValueType.Double: m.SetValue(x, y, br.ReadDouble()); break;
                            default: m.SetValue(x, y, br.ReadString()); break;
                        }
                    }
        }

        static void ToText(string directory, string fileName, DataValueMatrix2DBase m)
        {
            string s;
            // Writes one line per row y with the cells joined by valueSeparator; a cell that fails
            // to convert is written as empty text.
            File.WriteAllLines(DataPath(directory, fileName), Enumerable.Range(0, m.SizeY).Select(y => string.Join(valueSeparator.ToString(),
                Enumerable.Range(0, m.SizeX).Select(x => m.ValueToString(x, y, out s, DataConvert.EnumStringFormat.FullStore) ? s : string.Empty))));
        }

        static void FromText(string directory, string fileName, DataValueMatrix2DBase m)
        {
            string[] lines = File.ReadAllLines(DataPath(directory, fileName));
            // Extra lines or cells beyond the matrix size are ignored, and missing ones leave
            // those cells as they were.
            for (int y = 0; y < m.SizeY && y < lines.Length; y++)
            {
                string[] cells = lines[y].Split(valueSeparator);
                for (int x = 0; x < m.SizeX && x < cells.Length; x++) m.ValueFromString(x, y, cells[x], DataConvert.EnumStringFormat.FullStore);
            }
        }
    }
}
