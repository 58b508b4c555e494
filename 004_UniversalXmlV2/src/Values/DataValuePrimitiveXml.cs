/*
 * The value text comes from the value's own string conversion in the small XML form, so this class
 * only places it in the element.
 */
#undef TraceWriteLogAll // A symbol for logging in a file on/off of all sequences

using System.Xml;

using UniversalDataV3.Convert;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
	/// <summary>
	/// Stores a primitive value as one Value element, through its "V" conversion entry.
	/// </summary>
	class DataValuePrimitiveXml
	{
		public static void ToXml(XmlTextWriter xtw, DataValuePrimitiveBase dataValuePrimitiveBase)
		{
			string str;
			dataValuePrimitiveBase.ValueToString("V", out str, DataConvert.EnumStringFormat.XmlSmall);
			xtw.WriteElementString(Constants.value, str);
		}

		/// <summary>
		/// The reader must be on the Value element, which the read checks by name.
		/// </summary>
		public static void FromXml(XmlTextReader xtr, DataValuePrimitiveBase dataValuePrimitiveBase)
		{
			dataValuePrimitiveBase.ValueFromString("V", xtr.ReadElementContentAsString(Constants.value, string.Empty), DataConvert.EnumStringFormat.XmlSmall);
		}
	}
}
