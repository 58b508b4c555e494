#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;
using UniversalXmlV2.Main;

namespace UniversalXmlV2.Values
{
	/// <summary>
	/// List values write and read no content of their own here.
	/// </summary>
	class DataValueListXml
	{
		public static void ToXml(XmlTextWriter xtw, DataValueListBase dataValueListBase)
		{
		}

		public static void FromXml(XmlTextReader xtr, DataValueListBase dataValueListBase)
		{
		}
	}
}
