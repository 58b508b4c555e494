/*
 * Coordinate text comes from the value's own string conversion in the small XML form, so number
 * formatting is decided by that conversion, not here.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System.Xml;

using UniversalDataV3.Convert;
using UniversalDataV3.Values;


namespace UniversalXmlV2.Values
{
	/// <summary>
	/// Stores a 2D point as ValueX and ValueY elements, through its "X" and "Y" conversion entries.
	/// </summary>
	class DataValuePoint2DXml
	{
		public static void ToXml(XmlTextWriter xtw, DataValuePoint2DBase dataValuePoint2DBase)
		{
			string str;
			dataValuePoint2DBase.ValueToString("X", out str, DataConvert.EnumStringFormat.XmlSmall);
			xtw.WriteElementString(Constants.valueX, str);
			dataValuePoint2DBase.ValueToString("Y", out str, DataConvert.EnumStringFormat.XmlSmall);
			xtw.WriteElementString(Constants.valueY, str);
		}

		/// <summary>
		/// X must be read before Y, the order ToXml writes them, since each read checks the element
		/// name.
		/// </summary>
		public static void FromXml(XmlTextReader xtr, DataValuePoint2DBase dataValuePoint2DBase)
		{
			dataValuePoint2DBase.ValueFromString("X", xtr.ReadElementContentAsString(Constants.valueX, string.Empty), DataConvert.EnumStringFormat.XmlSmall);
			dataValuePoint2DBase.ValueFromString("Y", xtr.ReadElementContentAsString(Constants.valueY, string.Empty), DataConvert.EnumStringFormat.XmlSmall);
		}
	}
}
