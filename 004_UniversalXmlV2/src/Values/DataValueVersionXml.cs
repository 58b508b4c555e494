/*
 * Writes a DataValueVersion as four child elements (Major, Minor, Build, Revision) and reads them
 * back in that same order, so the reader must sit on the Major element when FromXml starts.
 */
using System.Xml;
using System.Windows;

using UniversalDataV3.ValuesOthers;

namespace UniversalXmlV2.Values
{
    class DataValueVersionXml
    {
        #region ToXml
        public static void ToXml(XmlTextWriter xtw, DataValueVersion dataValueVersion)
        {
            xtw.WriteElementString(Constants.major, dataValueVersion.Major.ToString());
            xtw.WriteElementString(Constants.minor, dataValueVersion.Minor.ToString());
            xtw.WriteElementString(Constants.build, dataValueVersion.Build.ToString());
            xtw.WriteElementString(Constants.revision, dataValueVersion.Revision.ToString());
        } // void ToXml (XmlTextWriter xtw, DataValueVersion dataValueVersion) 
        #endregion

        #region FromXml
        /// <summary>
        /// Each ReadElementContentAsInt call checks that the current element has the given name in
        /// no namespace, then moves past it to the next one.
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueVersion dataValueVersion)
        {
            // In the default unchecked context the int is cut to a byte, so a stored 300 comes
            // back as 44.
            dataValueVersion.Major = (byte)xtr.ReadElementContentAsInt(Constants.major, string.Empty);
            dataValueVersion.Minor = (byte)xtr.ReadElementContentAsInt(Constants.minor, string.Empty);
            dataValueVersion.Build = (byte)xtr.ReadElementContentAsInt(Constants.build, string.Empty);
            dataValueVersion.Revision = (byte)xtr.ReadElementContentAsInt(Constants.revision, string.Empty);
        } // public static void FromXml(XmlTextReader xtr, DataValueVersion dataValueVersion) 
        #endregion
    } // class DataValueVersionXml
} // namespace UniversalXmlV2.Values
