/*
 * Writes and reads graphics values, choosing the layout by the second-level part of the value
 * type. A color goes into the Red, Green and Blue attributes of one Value element. A line array
 * goes into a Points element holding one Point element with X and Y attributes per point. Types
 * matching neither case write and read nothing. Coordinates are read through ParseFloat, which
 * accepts both invariant text and text with a decimal comma.
 */
#undef  TraceWriteLogAll // A symbol for logging in a file on/off of all sequences

using System;
using System.Globalization;
using System.Xml;

using UniversalDataV3.Constants;
using static UniversalDataV3.Constants.ConstantTypes;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;


namespace UniversalXmlV2.Values
{
	class DataValueGraphicsXml
	{
		private const string tagRed     = "Red";
		private const string tagGreen   = "Green";
		private const string tagBlue    = "Blue";

		public static void ToXml(XmlTextWriter xtw, DataValueGraphicsBase dataValueGraphicsBase)
		{
            // Masking keeps only the second-level bits, so the switch tests the graphics kind
            // rather than the full type value.
            switch (dataValueGraphicsBase.DataValueType & EnumDataValueType.MaskSecondLevel)
			{
                case EnumDataValueType.GraphicsColorArgb:
					DataValueGraphicsColor dataValueGraphicsColor = (DataValueGraphicsColor)dataValueGraphicsBase;

					// Only the red, green and blue parts are written.
					xtw.WriteStartElement("Value");
					xtw.WriteAttributeString(tagRed, dataValueGraphicsColor.Red.ToString());
					xtw.WriteAttributeString(tagGreen, dataValueGraphicsColor.Green.ToString());
					xtw.WriteAttributeString(tagBlue, dataValueGraphicsColor.Blue.ToString());
					xtw.WriteEndElement();

					break;
                case EnumDataValueType.GraphicsArrayLines:
                    DataValueGraphicsLines dataValueGraphicsLines = (DataValueGraphicsLines)dataValueGraphicsBase;

                    xtw.WriteStartElement("Points");
                    foreach (DataValueGraphicsHelpPoint iPoint in dataValueGraphicsLines.All)
                    {
                        xtw.WriteStartElement("Point");
                        xtw.WriteAttributeString("X", iPoint.x.ToString(CultureInfo.InvariantCulture));
                        xtw.WriteAttributeString("Y", iPoint.y.ToString(CultureInfo.InvariantCulture));
                        xtw.WriteEndElement();
                    }
                    xtw.WriteEndElement();
                    break;
			}
		}

		public static void FromXml(XmlTextReader xtr, DataValueGraphicsBase dataValueGraphicsBase)
		{
            switch (dataValueGraphicsBase.DataValueType & EnumDataValueType.MaskSecondLevel)
			{
                case EnumDataValueType.GraphicsColorArgb:
                    DataValueGraphicsColor dataValueGraphicsColor = (DataValueGraphicsColor)dataValueGraphicsBase;

                    // The reader must already be on the Value element; attributes are visited in
                    // any order, and unknown ones are skipped.
                    while (xtr.MoveToNextAttribute())
                    {
                        switch (xtr.Name)
                        {
                            case tagRed:
                                dataValueGraphicsColor.Red = Byte.Parse(xtr.Value);
                                break;
                            case tagGreen:
                                dataValueGraphicsColor.Green = Byte.Parse(xtr.Value);
                                break;
                            case tagBlue:
                                dataValueGraphicsColor.Blue = Byte.Parse(xtr.Value);
                                break;
                        }
                    }
                    break;

                case EnumDataValueType.GraphicsArrayLines:
                    DataValueGraphicsLines dataValueGraphicsLines = (DataValueGraphicsLines)dataValueGraphicsBase;

                    // Reads to the end of the input, adding a point for each Point element met on
                    // the way, so the reader is left at the end of the document.
                    while (xtr.Read())
                    {
                        if (xtr.Name == "Point")
                        {
                            DataValueGraphicsHelpPoint iPoint = new DataValueGraphicsHelpPoint();

                            while (xtr.MoveToNextAttribute())
                            {
                                switch (xtr.Name)
                                {
                                    case "X":
                                        // Coordinates are written with the invariant culture;
                                        // older current-culture text is still read.
                                        iPoint.x = ParseFloat(xtr.Value);
                                        break;

                                    case "Y":
                                        iPoint.y = ParseFloat(xtr.Value);
                                        break;
                                }
                            }
                            // Point elements are written empty, so each point is met once as a
                            // start tag and added once.
                            dataValueGraphicsLines.Add(iPoint);
                        }
                    }
                    break;
			}
		}

		/// <summary>
		/// Commas become dots before an invariant parse, so "1,5" reads as 1.5. Text that still
		/// fails, such as "1,234.5", which becomes "1.234.5", falls back to the current culture and
		/// throws if that parse also fails.
		/// </summary>
		static float ParseFloat(string s)
		{
			float v;
			if (float.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
			return float.Parse(s);
		}
	}
}
