/*
 * Stores a list of single values as a VS element inside the entry's XML, with one child per value
 * and the value held in attribute V. DataTo writes each value in the FullStore string format and
 * names each child after the masked value type. DataFrom reads the children back in order and
 * appends each one through ValueFromStringAdd. The store type passed to DataTo does not change the
 * output.
 */
using System;
using System.Windows;
using System.Xml;

using UniversalDataV3.Values;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalXmlV3.Values
{
    class DataValueListXml
    {
        /// <summary>
        /// DataValueStringList serialize
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueListBase dataValueListBase)
        {
        }

        public static void DataTo(string directory, string fileName, XmlTextWriter xtw, DataValueListBase dataValueListBase, Constants.EnumStoreValuesType storeValuesType)
        {
            xtw.WriteStartElement(Constants.values);

            for (int ix = 0; ix < dataValueListBase.ValueCount; ix++)
            {
                string value = null;
                // The child name is the value type masked with VTMaskSub, written as enum text;
                // DataFrom does not check it.
                xtw.WriteStartElement((dataValueListBase.ValueType & ConstantTypes.EnumDataValueType.VTMaskSub).ToString());

                try
                {
                    // When ValueToString returns false, the child element is still written, only
                    // without its V attribute.
                    if (dataValueListBase.ValueToString(ix, out value, DataConvert.EnumStringFormat.FullStore))
                        xtw.WriteAttributeString(Constants.value, value);
                }
                catch (Exception ex)
                {
                    // After the message, the child is still closed below, so the list keeps one
                    // child per value.
                    MessageBox.Show(ex.ToString(), "!!! DataValueListXml - ToXml !!!");
                }
              
                xtw.WriteEndElement();
            }
            
            xtw.WriteEndElement();
        }

        /// <summary>
        /// DataValueStringList deserialize
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueListBase dataValueListBase)
        {
        }

        public static void DataFrom(string directory, string fileName, XmlTextReader xtr, DataValueListBase dataValueListBase)
        {
            // The single Read must land on VS; if the next node is anything else, nothing is
            // added.
            xtr.Read();
            if (xtr.Name == Constants.values)
            {
                // Each node until the closing VS adds one value, including nodes without a V
                // attribute, for which null is passed on.
                while (xtr.Read())
                {
                    // Items are empty elements, so the loop ends at the closing VS.
                    if (xtr.NodeType == XmlNodeType.EndElement) break;

                    string value = null;
                    try
                    {
                        value = xtr.GetAttribute(Constants.value, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "!!! DataValueListXml - FromXml !!!");
                    }

                    // FullStore must match the format that DataTo used, so the text parses back to
                    // the same value.
                    dataValueListBase.ValueFromStringAdd(value, DataConvert.EnumStringFormat.FullStore);
                }
            }
        }
    }
}
