using System;
using System.Globalization;
using System.Linq;
using UniversalDataV3.Convert;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesItems;

namespace UniversalStorage.MatlabV1
{
    public partial class MatlabMain
    {
        /// <summary>
        /// A value as MATLAB takes it: the text of a string, a number (or a row of numbers: X, Y, Z) for
        /// another single value, a row for a list, a matrix for a matrix and for a series (a row per
        /// item: time in seconds, then its values). Null when a part is not a number.
        /// </summary>
        static object ConverToMatlab(DataValueExtBase value)
        {
            try
            {
                if (value is DataValuePrimitiveString) return ((DataValuePrimitiveString)value).Value;
                DataValueMatrix2DBase matrix = value as DataValueMatrix2DBase;
                DataValueListBase list = value as DataValueListBase;
                DataValueItemsAnyValueBase series = value as DataValueItemsAnyValueBase;
                string text;
                if (matrix != null)
                {
                    double[,] values = new double[matrix.SizeX, matrix.SizeY];
                    for (int x = 0; x < matrix.SizeX; x++)
                        for (int y = 0; y < matrix.SizeY; y++) values[x, y] = System.Convert.ToDouble(matrix.GetValue(x, y), CultureInfo.InvariantCulture);
                    return values;
                }
                if (list != null) return Enumerable.Range(0, list.ValueCount).Select(i => list.ValueToString(i, out text, DataConvert.EnumStringFormat.XmlSmall) ? ToNumber(text) : double.NaN).ToArray();
                if (series != null)
                {
                    ItemAnyValueBase[] items = Enumerable.Range(0, series.ValueCount).Select(i => { ItemAnyValueBase item; series.ValueToBase(i, out item); return item; }).ToArray();
                    string[] names = items.Length > 0 ? items[0].ValueNames : new string[0];
                    double[,] values = new double[items.Length, names.Length];
                    for (int i = 0; i < items.Length; i++)
                        for (int j = 0; j < names.Length; j++) values[i, j] = items[i].ValueToString(names[j], out text, DataConvert.EnumStringFormat.XmlSmall) ? ToNumber(text) : double.NaN;
                    return values;
                }
                double[] parts = value.ValueNames.Select(n => value.ValueToString(n, out text, DataConvert.EnumStringFormat.XmlSmall) ? ToNumber(text) : double.NaN).ToArray();
                return parts.Length == 1 ? (object)parts[0] : parts;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A number, a bool as 1/0 or a time span in seconds; anything else throws.
        /// </summary>
        static double ToNumber(string text)
        {
            double number;
            bool flag;
            TimeSpan time;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return number;
            if (bool.TryParse(text, out flag)) return flag ? 1 : 0;
            if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out time)) return time.TotalSeconds;
            throw new FormatException(text);
        }
    }
}
