/*
 * Writes and reads a list of 2D points as XML for a graphics value. ToXml emits a Points element
 * with one Point child per point, each carrying X and Y formatted in the invariant culture.
 * FromXml reads forward and adds a point for every Point element it meets. Both methods act only
 * when the value type masked with VTMask equals VTBitmapImage; otherwise they return without
 * touching the writer or reader.
 */
using System.Globalization;
using System.Windows;
using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;

namespace UniversalXmlV3.Values
{
    class DataValueGraphicsXml
    {
        /// <summary>
        /// DataValueBitmapImage xml животно
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueGraphicsBase dataValueGraphicsBase)
        {
            ConstantTypes.EnumDataValueType dvbType = dataValueGraphicsBase.DataValueType & ConstantTypes.EnumDataValueType.VTMask;
            if (dvbType != ConstantTypes.EnumDataValueType.VTBitmapImage) return;

            DataValueGraphicsLines dataValueGraphicsLines = (DataValueGraphicsLines)dataValueGraphicsBase;
            xtw.WriteStartElement("Points");
            // Points are written in the order All yields them, and FromXml adds them back in the
            // same order.
            foreach (DataValueGraphicsHelpPoint pnt in dataValueGraphicsLines.All)
            {
                xtw.WriteStartElement("Point");
                // Uses the invariant culture, so the values read back under any culture.
                xtw.WriteAttributeString("X", pnt.x.ToString(CultureInfo.InvariantCulture));
                xtw.WriteAttributeString("Y", pnt.y.ToString(CultureInfo.InvariantCulture));
                xtw.WriteEndElement();
            }
            xtw.WriteEndElement();
        }

        /// <summary>
        /// DataValueBitmapImage xml оживотворяване
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueGraphicsBase dataValueGraphicsBase)
        {
            ConstantTypes.EnumDataValueType dvbType = dataValueGraphicsBase.DataValueType & ConstantTypes.EnumDataValueType.VTMask;
            if (dvbType != ConstantTypes.EnumDataValueType.VTBitmapImage) return;

            DataValueGraphicsLines dataValueGraphicsLines = (DataValueGraphicsLines)dataValueGraphicsBase;

            // Reads until the reader has no more nodes, adding a point for each node named Point
            // and passing over all other nodes.
            while (xtr.Read())
            {
                if (xtr.Name == "Point")
                {
                    DataValueGraphicsHelpPoint pnt = new DataValueGraphicsHelpPoint();

                    // Any attribute other than X or Y is skipped, and a missing X or Y leaves that
                    // coordinate at the value the new point started with.
                    while (xtr.MoveToNextAttribute())
                    {
                        switch (xtr.Name)
                        {
                            case "X":
                                pnt.x = ParseFloat(xtr.Value);
                                break;
                            case "Y":
                                pnt.y = ParseFloat(xtr.Value);
                                break;
                        }
                    }

                    dataValueGraphicsLines.Add(pnt);
                }
            }
        }

        private static float ParseFloat(string s)
        {
            float v;
            // Commas are turned into dots first, so both "1,5" and "1.5" parse as 1.5 in the
            // invariant culture. Only if that fails does float.Parse try the current culture, and
            // it throws if the text is still not a number.
            if (float.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
            return float.Parse(s);
        }
    }
}
