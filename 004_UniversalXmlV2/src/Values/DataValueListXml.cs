/*
 * Converts each list entry to its small XML string form when writing, and appends each parsed
 * string back onto the list when reading; ToXml and FromXml do nothing for lists.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System.Xml;

using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
	/// <summary>
	/// List values are written inline by DataTo: a Values element with one V element per value.
	/// </summary>
	class DataValueListXml
	{
		const string valueTag = "V";

		public static void ToXml(XmlTextWriter xtw, DataValueListBase dataValueListBase)
		{
		}

		public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueListBase dataValueListBase, Constants.EnumStoreValuesType storeValuesType)
		{
			xtw.WriteStartElement(Constants.values);
			for (int i = 0; i < dataValueListBase.ValueCount; i++)
			{
				string str;
				dataValueListBase.ValueToString(i, out str, DataConvert.EnumStringFormat.XmlSmall);
				xtw.WriteElementString(valueTag, str);
			}
			// A full end tag is written even with no entries, so DataFrom always finds a separate
			// end tag for ReadEndElement.
			xtw.WriteFullEndElement();
		}

		public static void FromXml(XmlTextReader xtr, DataValueListBase dataValueListBase)
		{
		}

		public static void DataFrom(string directory, string fileName, XmlTextReader xtr, DataValueListBase dataValueListBase)
		{
			xtr.ReadStartElement(Constants.values);
			// Reads V elements until the next node is something else, normally the Values end tag.
			while (xtr.IsStartElement(valueTag))
			{
				dataValueListBase.ValueFromStringAdd(xtr.ReadElementContentAsString(), DataConvert.EnumStringFormat.XmlSmall);
			}
			xtr.ReadEndElement();
		}
	}
}
