using System;
using System.Xml;

using UniversalDataV3.Values;
using UniversalDataV3.Convert;

namespace UniversalXmlV3.Values
{
    /// <summary>
    /// Balicek pro ukladani a nacitani v XML formatu dat v datovem prostoru
    /// </summary>
    class DataValueDefaultXml
    {
        /// <summary>
        /// Ulozeni hodnot ve XML formatu na disk
        /// </summary>
        /// <param name="xtw">XML string pro dany soubor</param>
        /// <param name="dataValueExtBase">data-value pro neco v datovem prostoru</param>
        public static void ToXml(XmlTextWriter xtw, DataValueExtBase dataValueExtBase)
        {
            string buf = null;
            try
            {                
                foreach (string valueName in dataValueExtBase.ValueNames)
                {
                    // Only values that ValueToString reports as convertible are written; the rest
                    // are left out of the XML.
                    if (dataValueExtBase.ValueToString(valueName, out buf, DataConvert.EnumStringFormat.Attribute))
                        xtw.WriteAttributeString(valueName, buf);
                }

            }
            catch (Exception ex)
            {
                // Any failure is shown in a message box and not rethrown, so the element may be
                // left with only some of its attributes.
                System.Windows.MessageBox.Show(ex.ToString(), @"!!! DataValueDefaultXml - ToXml !!!");
            }
        }

        /// <summary>
        /// Nacteni hodnot ve XML formatu z disku
        /// </summary>
        /// <param name="xtr">XML prihlaseni do daneho souboru</param>
        /// <param name="dataValueExtBase">data-value pro neco v datovem prostoru</param>
        public static void FromXml(XmlTextReader xtr, DataValueExtBase dataValueExtBase)
        {
            string buf = null;
            try
            {
                foreach (string valueName in dataValueExtBase.ValueNames)
                {
                    // Missing or blank attributes leave that value unchanged.
                    buf = xtr.GetAttribute(valueName, string.Empty);
                    if (buf != null && !string.IsNullOrWhiteSpace(buf))
                        dataValueExtBase.ValueFromString(valueName, buf, DataConvert.EnumStringFormat.Attribute);
                }

            }
            catch (Exception ex)
            {
                // A parse failure stops at the first bad attribute and is only shown in a message
                // box; values read before it stay set.
                System.Windows.MessageBox.Show(ex.ToString(), "!!! DataValueDefaultXml - FromXml !!!");
            }
        }

    }
}
