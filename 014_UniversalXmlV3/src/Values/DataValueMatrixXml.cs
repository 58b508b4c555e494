/*
 * Serializes a 2D matrix value. ToXml writes its two sizes as attributes, and FromXml reads them
 * back and sets them on the matrix. DataTo writes the chosen store type to the ValForm attribute
 * and dispatches to ToBin or ToText. DataFrom parses ValForm and dispatches to FromBin or FromText
 * with the same directory and file name. All four methods read or write attributes of the same
 * element, so the writer or reader must still be on that element's start tag.
 */
using System;

using System.Xml;
using System.Windows;


using UniversalDataV3;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.Constants;

namespace UniversalXmlV3.Values
{
    partial class DataValueMatrixXml
    {
        private const char valueSeparator=';';

        /// <summary>
        /// DataValueField serialize
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueMatrix2DBase dataValueMatrix2DBase)
        {
            // Each size is written as whole-number text and read back with ushort.Parse, so it
            // must lie between 0 and 65535.
            xtw.WriteAttributeString(Constants.sizeX, dataValueMatrix2DBase.SizeX.ToString());
            xtw.WriteAttributeString(Constants.sizeY, dataValueMatrix2DBase.SizeY.ToString());
        }

        public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueMatrix2DBase dataValueMatrix2DBase, Constants.EnumStoreValuesType storeValuesType)
        {
            // This is written while the start tag is still open, before any data the chosen store
            // method produces.
            xtw.WriteAttributeString(Constants.valueFormat, storeValuesType.ToString());

            switch (storeValuesType)
            {
                case Constants.EnumStoreValuesType.ExtBin:
                    ToBin(directory, fileName, dataValueMatrix2DBase);
                    break;
                case Constants.EnumStoreValuesType.ExtTxt:
                    ToText(directory, fileName, dataValueMatrix2DBase);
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
        public static void FromXml(XmlTextReader xtr, DataValueMatrix2DBase dataValueMatrix2DBase)
        {

            string v = xtr.GetAttribute(Constants.sizeX, "");
            // A missing or blank size leaves the matrix's current size unchanged. A value such as
            // 70000 or -1 makes ushort.Parse throw an OverflowException.
            if (v != null && !string.IsNullOrWhiteSpace(v))
            {
                dataValueMatrix2DBase.SizeX=ushort.Parse(v);
            }

            v = xtr.GetAttribute(Constants.sizeY, "");
            if (v != null && !string.IsNullOrWhiteSpace(v))
            {
                dataValueMatrix2DBase.SizeY = ushort.Parse(v);
            }
        }

        public static void DataFrom(string directory, string fileName, XmlTextReader xtr, DataValueMatrix2DBase dataValueMatrix2DBase)
        {
            string v = xtr.GetAttribute(Constants.valueFormat, string.Empty);
            // Unlike the sizes, ValForm is required: a missing attribute gives null, and
            // Enum.Parse then throws.
            Constants.EnumStoreValuesType storeValuesType = (Constants.EnumStoreValuesType)Enum.Parse(typeof(Constants.EnumStoreValuesType), v);



            // IntBase64 and IntHex match a case here but call no load method, so only ExtBin and
            // ExtTxt read any cell data.
            switch (storeValuesType)
            {
                case Constants.EnumStoreValuesType.ExtBin:
                    FromBin(directory, fileName, dataValueMatrix2DBase);
                    break;
                case Constants.EnumStoreValuesType.ExtTxt:
                    FromText(directory, fileName, dataValueMatrix2DBase);
                    break;
                case Constants.EnumStoreValuesType.IntBase64:
                    break;
                case Constants.EnumStoreValuesType.IntHex:
                    break;

            }

        }


    }
}
