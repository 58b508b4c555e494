/*
 * Writes and reads the fields every value shares: its name, time, description ident and validity,
 * as four child elements in a fixed order.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
    using System;
    class DataValueBaseXml
    {
        public static void ToXml(XmlTextWriter xtw, DataValueExtBase dataValueBase)
        {
            xtw.WriteElementString("Name", dataValueBase.Name);
            // A DateTime or Valid never set is written as an empty element and left unset on read.
            xtw.WriteElementString("DateTime", dataValueBase.DateTimeXMLSpecified ? dataValueBase.DateTime.ToString(Constants.dateTimeFormat) : string.Empty);
            xtw.WriteElementString("DescIdent", dataValueBase.DescIdent.ToString());
            // Valid is written lowercase because XmlConvert.ToBoolean accepts the XML forms
            // "true" and "false".
            xtw.WriteElementString("Valid", dataValueBase.ValidSpecified ? dataValueBase.Valid.ToString().ToLower() : string.Empty);
        }

        /// <summary>
        /// Elements are read in the order ToXml writes them. ReadElementContentAsString checks each
        /// element name and throws on a mismatch, so the two orders must stay the same.
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueExtBase dataValueBase)
        {
            dataValueBase.Name = xtr.ReadElementContentAsString("Name", "");

            string date = xtr.ReadElementContentAsString("DateTime", "");
            if (date.Length > 0)
                dataValueBase.DateTime = DateTime.ParseExact(date, Constants.dateTimeFormat, null);
            // An empty DescIdent element reads back as an empty string.
            dataValueBase.DescIdent = xtr.ReadElementContentAsString("DescIdent", "");
            string valid = xtr.ReadElementContentAsString("Valid", "");
            if (valid.Length > 0)
                dataValueBase.Valid = XmlConvert.ToBoolean(valid);
        }
    }

}
