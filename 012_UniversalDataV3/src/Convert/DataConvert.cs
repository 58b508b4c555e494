/*
 * Reads and writes value parts described by Convernfo arrays as text, and converts WPF bitmap
 * images to PNG bytes or Base64 text and back. GetValueStr and SetValueStr find one part through
 * Find, then run its get or set delegate through ObjectToString or ObjectFromString; ToString runs
 * the getter of every part.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using UniversalDataV3.Constants;

namespace UniversalDataV3.Convert
{
    /// <summary>
    /// Text form of the named parts of a value (Convernfo). Every format writes invariant text, so
    /// text written in one format reads back in any other.
    /// </summary>
    public static class DataConvert
    {
        public enum EnumStringFormat { Default, XmlSmall, Info, Attribute, FullStore, ForListBox, NoPatPatientNames }
        public enum EnumOutType { Full, Values, Content }

        static readonly CultureInfo culture = CultureInfo.InvariantCulture;

        public static string[] GetValueNames(Convernfo[] converInfos)
        {
            return converInfos == null ? null : converInfos.Select(c => c.nameValue).ToArray();
        }

        /// <summary>
        /// A null name selects the first part of kind Value.
        /// </summary>
        static Convernfo Find(Convernfo[] converInfos, string name)
        {
            if (converInfos == null) return null;
            // Matching is exact and case-sensitive; with duplicate names or several Value parts
            // the first one wins, and no match gives null.
            return converInfos.FirstOrDefault(c => name == null ? c.dataType == Convernfo.EnumValueType.Value : c.nameValue == name);
        }

        public static bool GetValueStr(Convernfo[] converInfos, string name, out string valueStr, EnumStringFormat stringFormat)
        {
            valueStr = null;
            Convernfo convernfo = Find(converInfos, name);
            if (convernfo == null) return false;
            valueStr = ObjectToString(convernfo.delegateGetValue(), stringFormat);
            return true;
        }

        public static bool SetValueStr(Convernfo[] converInfos, string name, string valueStr, EnumStringFormat stringFormat)
        {
            Convernfo convernfo = Find(converInfos, name);
            // Null text is refused for any non-string part, since parsing it would throw; a string
            // part stores null as is.
            if (convernfo == null || (valueStr == null && convernfo.type != typeof(string))) return false;
            // Only FormatException and OverflowException become false; other exceptions, such as
            // an InvalidCastException from ChangeType or anything thrown by the set delegate,
            // reach the caller.
            try
            {
                convernfo.delegateSetValue(ObjectFromString(valueStr, convernfo.type, stringFormat));
                return true;
            }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }
        }

        /// <summary>
        /// Full gives "name=value, " per part; Values and Content give the values separated by ", ".
        /// </summary>
        public static string ToString(Convernfo[] converInfos, EnumOutType outType, EnumStringFormat stringFormat)
        {
            if (converInfos == null) return string.Empty;
            // With parts a=1 and b=2.5, Full gives 'a=1, b=2.5, ' with a trailing separator, while
            // the other kinds give '1, 2.5'.
            if (outType == EnumOutType.Full)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Convernfo c in converInfos)
                {
                    sb.Append(c.nameValue).Append("=").Append(ObjectToString(c.delegateGetValue(), stringFormat)).Append(", ");
                }
                return sb.ToString();
            }
            return string.Join(", ", converInfos.Select(c => ObjectToString(c.delegateGetValue(), stringFormat)));
        }

        public static string ObjectToString(object value, EnumStringFormat stringFormat)
        {
            if (value == null) return string.Empty;
            // DateTime and TimeSpan are tested before the general IFormattable case so they get
            // their own formats; null becomes an empty string.
            if (value is DateTime) return DateTimeToString((DateTime)value, stringFormat);
            // 'c' is the constant TimeSpan format: 1 day 2 h 3 min 4 s is written as '1.02:03:04',
            // which TimeSpan.Parse reads back.
            if (value is TimeSpan) return ((TimeSpan)value).ToString("c", culture);
            // 'R' asks for text that parses back to the same double or float; the invariant
            // culture writes 2.5 as '2.5', never '2,5'.
            if (value is double) return ((double)value).ToString("R", culture);
            if (value is float) return ((float)value).ToString("R", culture);
            if (value is IFormattable) return ((IFormattable)value).ToString(null, culture);
            return value.ToString();
        }

        public static object ObjectFromString(string valueStr, Type type, EnumStringFormat stringFormat)
        {
            if (type == typeof(string)) return valueStr;
            if (type == typeof(DateTime)) return DateTimeFromString(valueStr, stringFormat);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(valueStr, culture);
            // Only this branch trims, so ' 42 ' for an int part gives 42.
            return System.Convert.ChangeType(valueStr.Trim(), type, culture);
        }

        public static string DateTimeToString(DateTime dateTime, EnumStringFormat stringFormat)
        {
            return dateTime.ToString(ConstantItems.FormatItems.dateTimeFormat, culture);
        }

        public static DateTime DateTimeFromString(string dateTimeStr, EnumStringFormat stringFormat)
        {
            // Any layout other than the one DateTimeToString writes throws FormatException, which
            // SetValueStr turns into false.
            return DateTime.ParseExact(dateTimeStr, ConstantItems.FormatItems.dateTimeFormat, culture);
        }

        //---------------------------------------- images (WPF imaging, PNG)
        public static BitmapImage BytesToBitmapImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return null;
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad decodes the stream during EndInit, so the image does not read the
            // MemoryStream later; Freeze makes it read-only and usable from other threads.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = new MemoryStream(bytes);
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }

        public static byte[] BitmapImageToBytes(BitmapImage bitmapImage)
        {
            if (bitmapImage == null) return null;
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // The output is PNG whatever format the source had, so JPEG bytes read through
            // BytesToBitmapImage do not come back unchanged.
            encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
            using (MemoryStream memoryStream = new MemoryStream())
            {
                encoder.Save(memoryStream);
                return memoryStream.ToArray();
            }
        }

        public static string BitmapImageToString(BitmapImage bitmapImage)
        {
            byte[] bytes = BitmapImageToBytes(bitmapImage);
            return bytes == null ? null : System.Convert.ToBase64String(bytes);
        }

        public static BitmapImage StringToBitmapImage(string str)
        {
            // Null or empty text gives null; text that is not Base64 throws FormatException.
            return string.IsNullOrEmpty(str) ? null : BytesToBitmapImage(System.Convert.FromBase64String(str));
        }
    }
}
