/*
 * Serializes a field value in two stages. ToXml writes the element count as the ValCount
 * attribute, and FromXml reads it back and creates a field of that size, so FromXml must run
 * before DataFrom fills the field. DataTo records the chosen store type in the ValForm attribute
 * and, for ExtBin, passes the field to ToBin with the same directory and file name. DataFrom reads
 * ValForm back and, for ExtBin, dispatches to FromBin.
 */
using System;
using System.Windows;
using System.Xml;
using UniversalDataV3.Values;

using UniversalDataV3.Convert;

namespace UniversalXmlV3.Values
{
    partial class DataValueFieldXml
    {

        /// <summary>
        /// DataValueField serialize
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueFieldBase dataValueFieldBase)
        {
            xtw.WriteAttributeString(Constants.valueCount, dataValueFieldBase.ValueCount.ToString());
        }

        public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueFieldBase dataValueFieldBase, Constants.EnumStoreValuesType storeValuesType)
        {
            // The attribute must be written before any child content, because XmlTextWriter only
            // accepts attributes while the start tag is still open.
            xtw.WriteAttributeString(Constants.valueFormat, storeValuesType.ToString());

            switch (storeValuesType)
            {
                case Constants.EnumStoreValuesType.ExtBin:
                    ToBin(directory, fileName, dataValueFieldBase);
                    break;
                case Constants.EnumStoreValuesType.IntBase64:
                    break;
                case Constants.EnumStoreValuesType.IntHex:
                    break;
            }
        }

        /// <summary>
        /// DataValueField deserialize
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueFieldBase dataValueFieldBase)
        {
            string valueCount = xtr.GetAttribute(Constants.valueCount, "");
            // int.Parse throws if ValCount is missing or is not a whole number; a missing
            // attribute gives null and therefore an ArgumentNullException.
            dataValueFieldBase.CreateField(int.Parse(valueCount));
        }

        public static void DataFrom(string directory, string fileName, XmlTextReader xtr, DataValueFieldBase dataValueFieldBase)
        {
            string v = xtr.GetAttribute(Constants.valueFormat, "");
            // For example, ValForm="ExtBin" becomes EnumStoreValuesType.ExtBin. A missing
            // attribute or an unknown name makes Enum.Parse throw before anything is read.
            Constants.EnumStoreValuesType storeValuesType = (Constants.EnumStoreValuesType)Enum.Parse(typeof(Constants.EnumStoreValuesType), v);

            switch (storeValuesType)
            {
                case Constants.EnumStoreValuesType.ExtBin:
                    FromBin(directory, fileName, dataValueFieldBase);
                    break;
                case Constants.EnumStoreValuesType.IntBase64:
                    break;
                case Constants.EnumStoreValuesType.IntHex:
                    break;
            }
        }
    }
}
