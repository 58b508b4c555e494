using System;
using System.Xml;

using UniversalDataV3.Values;

namespace UniversalXmlV3.Values
{
    /// <summary>
    /// Trida pro ukladani a nacitani v XML formatu jednoznacnych hodnot. 
    /// Zde: string, int, double, DateTime, Byte[]
    /// </summary>
    class DataValueBaseXml
    {
        /// <summary>
        /// Vlozeni radkoveho daqtoveho prvku do XML souboru
        /// </summary>
        /// <param name="xtw">string XML souboru</param>
        /// <param name="dataValueBase">datovy prvek</param>
        public static void ToXml(XmlTextWriter xtw, DataValueExtBase dataValueBase)
        {
            // Optional attributes are written only when set; FromXml skips missing ones and leaves
            // the current values in place.
            if (!string.IsNullOrWhiteSpace(dataValueBase.Name))
            {
                xtw.WriteAttributeString("Name", dataValueBase.Name);
            }

            if (dataValueBase.DateTimeXMLSpecified)
            {
                // Same date format as the comment and relation files; the Time attribute must
                // parse with this exact pattern.
                xtw.WriteAttributeString("Time", dataValueBase.DateTime.ToString(@"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
            }

            if (!string.IsNullOrWhiteSpace(dataValueBase.DescIdent))
            {
                xtw.WriteAttributeString("DscId", dataValueBase.DescIdent);
            }

            if (dataValueBase.ValidSpecified)
            {
                // Lowercased to "true" or "false"; bool.Parse accepts either case when reading.
                xtw.WriteAttributeString("Valid", dataValueBase.Valid.ToString().ToLower());
            }

        }

        /// <summary>
        /// Nacteni radkoveho daqtoveho prvku z XML souboru
        /// </summary>
        /// <param name="xtr">string XML souboru</param>
        /// <param name="dataValueBase">datovy prvek</param>
        public static void FromXml(XmlTextReader xtr, DataValueExtBase dataValueBase)
        {
            string tmpStr;

            tmpStr = xtr.GetAttribute("Name", "");
            // The null check is redundant with IsNullOrWhiteSpace; blank attributes are treated as
            // absent.
            if (tmpStr != null && !string.IsNullOrWhiteSpace(tmpStr))
            {
                dataValueBase.Name = tmpStr;
            }

            tmpStr = xtr.GetAttribute("Time", "");
            if (tmpStr != null && !string.IsNullOrWhiteSpace(tmpStr))
            {
                dataValueBase.DateTime = DateTime.ParseExact(tmpStr, @"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);
            }

            tmpStr = xtr.GetAttribute("DscId", "");
            if (tmpStr != null && !string.IsNullOrWhiteSpace(tmpStr))
            {
                dataValueBase.DescIdent = tmpStr;
            }

            tmpStr = xtr.GetAttribute("Valid", "");
            if (tmpStr != null && !string.IsNullOrWhiteSpace(tmpStr))
            {
                dataValueBase.Valid = bool.Parse(tmpStr);
            }

        }

    }
}
