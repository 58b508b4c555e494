/*
 * Stores a time span as its total milliseconds in one Value element.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System;
using System.Globalization;
using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;


namespace UniversalXmlV2.Values
{
	class DataValueTimeSpanXml
	{
		/// <summary>
		/// The R format gives text that parses back to the same double, such as 1500.5 for 1500.5
		/// milliseconds.
		/// </summary>
		public static void ToXml(XmlTextWriter xtw, DataValueTimeSpan dataValueTimeSpan)
		{
			// Written with the invariant culture; reading also accepts older values with a decimal comma.
			xtw.WriteElementString("Value", dataValueTimeSpan.Value.TotalMilliseconds.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void FromXml(XmlTextReader xtr, DataValueTimeSpan dataValueTimeSpan)
		{
			string stringValue = xtr.ReadElementContentAsString("Value", String.Empty);
			// If both parses fail, the exception is caught and the span keeps its earlier value.
			// For example, "1500,5" becomes "1500.5" and reads as 1500.5 ms.
			try
			{
				double milliseconds;
				if (!Double.TryParse(stringValue.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out milliseconds))
					milliseconds = Double.Parse(stringValue);
				dataValueTimeSpan.Value = TimeSpan.FromMilliseconds(milliseconds);
			}
			catch (Exception)
			{
			}
		}
	}
}
