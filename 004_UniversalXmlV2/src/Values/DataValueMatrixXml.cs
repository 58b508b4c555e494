/*
 * Writes a matrix's sizes as SizeX and SizeY elements and, separately, a ValueFormat element
 * naming how the cells are stored. DataFrom reads that name back and picks the matching external
 * reader, so a file is read in the format it was written with, whatever the caller asks for now.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System;
using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
	partial class DataValueMatrixXml
	{
		const char valueSeparator = ';';

		public static void ToXml(XmlTextWriter xtw, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			xtw.WriteElementString("SizeX", dataValueMatrix2DBase.SizeX.ToString());
			xtw.WriteElementString("SizeY", dataValueMatrix2DBase.SizeY.ToString());
		}

		public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueMatrix2DBase dataValueMatrix2DBase, Constants.EnumStoreValuesType storeValuesType)
		{
			// The enum name is written as text, with its exact spelling, because DataFrom parses
			// it back with Enum.Parse.
			xtw.WriteElementString("ValueFormat", storeValuesType.ToString());

			switch (storeValuesType)
			{
				case Constants.EnumStoreValuesType.ExernalBinary:
					ToBin(directory, fileName, dataValueMatrix2DBase);
					break;
				case Constants.EnumStoreValuesType.ExternalText:
					ToText(directory, fileName, dataValueMatrix2DBase);
					break;
				// The two internal formats write nothing beyond ValueFormat here.
				case Constants.EnumStoreValuesType.InternalBase64:
					break;
				case Constants.EnumStoreValuesType.InternalBinHex:
					break;
			}
		}

		public static void FromXml(XmlTextReader xtr, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			// Sizes are read as int and cast to ushort, in the same order ToXml writes them.
			dataValueMatrix2DBase.SizeX = (ushort)xtr.ReadElementContentAsInt("SizeX", String.Empty);
			dataValueMatrix2DBase.SizeY = (ushort)xtr.ReadElementContentAsInt("SizeY", String.Empty);
		}

		public static void DataFrom(string directory, string fileName, XmlTextReader xtr, DataValueMatrix2DBase dataValueMatrix2DBase)
		{
			string stringFormatValue = xtr.ReadElementContentAsString("ValueFormat", String.Empty);

            // An unknown format name makes Enum.Parse throw.
            switch ((Constants.EnumStoreValuesType)Enum.Parse(typeof(Constants.EnumStoreValuesType), stringFormatValue))
			{
				case Constants.EnumStoreValuesType.ExernalBinary:
					FromBin(directory, fileName, dataValueMatrix2DBase);
					break;
				case Constants.EnumStoreValuesType.ExternalText:
					FromText(directory, fileName, dataValueMatrix2DBase);
					break;
				case Constants.EnumStoreValuesType.InternalBase64:
					break;
				case Constants.EnumStoreValuesType.InternalBinHex:
					break;
			}
		}
	}
}
