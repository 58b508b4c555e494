#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System;
using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;


namespace UniversalXmlV2.Values
{
	/// <summary>
	/// Stores a time span as its total milliseconds.
	/// </summary>
	class DataValueTimeSpanXml
	{
		public static void ToXml(XmlTextWriter xtw, DataValueTimeSpan dataValueTimeSpan)
		{
			// ToString and Double.Parse both use the current culture, so files are read back
			// correctly only under a compatible decimal separator.
			xtw.WriteElementString("Value", dataValueTimeSpan.Value.TotalMilliseconds.ToString());
		}

		public static void FromXml(XmlTextReader xtr, DataValueTimeSpan dataValueTimeSpan)
		{
			string stringValue = xtr.ReadElementContentAsString("Value", String.Empty);
			try
			{
				dataValueTimeSpan.Value = TimeSpan.FromMilliseconds(Double.Parse(stringValue));
			}
			catch (Exception)
			{
			}
		}
	}
}
