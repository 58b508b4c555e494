/*
 * Stores a date-time value as one Value element, in the same text pattern used for comment and
 * relation times.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;


namespace UniversalXmlV2.Values
{
    using System;
    class DataValueDateTimeXml
    {
        public static void ToXml(XmlTextWriter xtw, DataValueDateTime dataValueDateTime)
        {
            xtw.WriteElementString("Value", dataValueDateTime.Value.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
        }

        public static void FromXml(XmlTextReader xtr, DataValueDateTime dataValueDateTime)
        {
			string stringValue = xtr.ReadElementContentAsString("Value", String.Empty);
			// Text that does not match the pattern is ignored, and the value keeps what it held
			// before.
			try
			{
				dataValueDateTime.Value = DateTime.ParseExact(stringValue, "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);
			}
			catch (Exception)
			{
			}
        }
    }
}
