#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
    using System;
    using UniversalDataV3.Constants.ConstantTypes;
    /// <summary>
    /// Writes and reads the fields shared by all values; the element order here must match on both
    /// sides because reading is sequential.
    /// </summary>
    class DataValueBaseXml
    {
        public static void ToXml(XmlTextWriter xtw, DataValueExtBase dataValueBase)
        {
            xtw.WriteElementString("Name", dataValueBase.Name);
            xtw.WriteElementString("DateTime", dataValueBase.DateTime.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
            xtw.WriteElementString("DescIdent", dataValueBase.DescIdent.ToString());
            // Valid is written lowercase because ReadElementContentAsBoolean accepts the XML forms
            // "true" and "false".
            xtw.WriteElementString("Valid", dataValueBase.Valid.ToString().ToLower());
        }

        public static void FromXml(XmlTextReader xtr, DataValueExtBase dataValueBase)
        {
            dataValueBase.Name = xtr.ReadElementContentAsString("Name", "");

            string date = xtr.ReadElementContentAsString("DateTime", "");
            dataValueBase.DateTime = DateTime.ParseExact(date, "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);
            dataValueBase.DescIdent = xtr.ReadElementContentAsString("DescIdent", "");
            dataValueBase.Valid = xtr.ReadElementContentAsBoolean("Valid", "");
        }
    }

}
