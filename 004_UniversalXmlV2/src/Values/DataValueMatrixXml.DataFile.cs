/*
 * Moves the cells of a 2D matrix value between the matrix and a data file placed beside its XML
 * file. ToBin and FromBin use a BinaryWriter and BinaryReader. ToText and FromText write and read
 * one line per row through the matrix's string conversion in the XmlSmall format. A file must be
 * read by the reader that matches its writer, and the matrix must already have its SizeX and
 * SizeY, because every reader fills an existing matrix and does not resize it.
 */
using System.Globalization;
using System.IO;
using System.Linq;

using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
	/// <summary>
	/// The cells in "&lt;fileName&gt;.dat" beside the XML file, row by row (y outer, x inner): binary,
	/// or one text line per row with the cells separated by valueSeparator.
	/// </summary>
	partial class DataValueMatrixXml
	{
		/// <summary>
		/// Builds the path from directory, file name and Constants.fileDataExtension.
		/// </summary>
		static string DataFileName(string directory, string fileName)
		{
			return Path.Combine(directory, fileName + "." + Constants.fileDataExtension);
		}

		public static void ToBin(string directory, string fileName, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			// File.Create overwrites an existing data file.
			using (BinaryWriter bw = new BinaryWriter(File.Create(DataFileName(directory, fileName))))
			{
				for (int y = 0; y < dataValueMatrix2DBase.SizeY; y++)
					for (int x = 0; x < dataValueMatrix2DBase.SizeX; x++)
						switch (dataValueMatrix2DBase.GetValue(x, y))
						{
							// The writer is chosen from each cell's runtime value: bool takes 1
							// byte, int 4, long 8, double 8. A byte takes 1 byte.
							case bool v: bw.Write(v); break;
							case byte v: bw.Write(v); break;
							case int v: bw.Write(v); break;
							case long v: bw.Write(v); break;
							case double v: bw.Write(v); break;
							// Any other non-null value is stored as a length-prefixed
							// invariant-culture string.
							case object v: bw.Write(System.Convert.ToString(v, CultureInfo.InvariantCulture)); break;
							// Reached only for a null cell, which is stored as an empty string.
							default: bw.Write(string.Empty); break;
						}
			}
		}

		public static void ToText(string directory, string fileName, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			string str;
			// Cells that ValueToString cannot convert become empty text between the separators, so
			// every line keeps SizeX cells.
			File.WriteAllLines(DataFileName(directory, fileName), Enumerable.Range(0, dataValueMatrix2DBase.SizeY).Select(y =>
				string.Join(valueSeparator.ToString(), Enumerable.Range(0, dataValueMatrix2DBase.SizeX).Select(x =>
					dataValueMatrix2DBase.ValueToString(x, y, out str, DataConvert.EnumStringFormat.XmlSmall) ? str : string.Empty))));
		}

		public static void FromBin(string directory, string fileName, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			// Cells are read in the same y-outer, x-inner order as ToBin writes them. A file
			// shorter than the matrix makes the reader throw EndOfStreamException.
			using (BinaryReader br = new BinaryReader(File.OpenRead(DataFileName(directory, fileName))))
			{
				for (int y = 0; y < dataValueMatrix2DBase.SizeY; y++)
					for (int x = 0; x < dataValueMatrix2DBase.SizeX; x++)
						switch (dataValueMatrix2DBase.ValueType)
						{
							// The reader is chosen from the matrix's declared ValueType, so each
							// cell must have been written with the same binary width that type
							// reads.
							case ConstantTypes.EnumDataValueType.Bool: dataValueMatrix2DBase.SetValue(x, y, br.ReadBoolean()); break;
							case ConstantTypes.EnumDataValueType.Byte: dataValueMatrix2DBase.SetValue(x, y, br.ReadByte()); break;
							case ConstantTypes.EnumDataValueType.Int32: dataValueMatrix2DBase.SetValue(x, y, br.ReadInt32()); break;
							case ConstantTypes.EnumDataValueType.Int64: dataValueMatrix2DBase.SetValue(x, y, br.ReadInt64()); break;
							case ConstantTypes.EnumDataValueType.Double: dataValueMatrix2DBase.SetValue(x, y, br.ReadDouble()); break;
							// Every other value type is read as a length-prefixed string and
							// parsed back through ValueFromString.
							default: dataValueMatrix2DBase.ValueFromString(x, y, br.ReadString(), DataConvert.EnumStringFormat.XmlSmall); break;
						}
			}
		}

		public static void FromText(string directory, string fileName, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			string[] lines = File.ReadAllLines(DataFileName(directory, fileName));
			// Missing lines leave the remaining rows as they were, and extra lines are ignored.
			for (int y = 0; y < dataValueMatrix2DBase.SizeY && y < lines.Length; y++)
			{
				string[] cells = lines[y].Split(valueSeparator);
				for (int x = 0; x < dataValueMatrix2DBase.SizeX && x < cells.Length; x++)
				{
					// A row with fewer cells leaves its last columns untouched. An empty cell is
					// passed to ValueFromString as an empty string.
					dataValueMatrix2DBase.ValueFromString(x, y, cells[x], DataConvert.EnumStringFormat.XmlSmall);
				}
			}
		}
	}
}
