/*
 * Static formatters that turn a TimeSpan or DateTime into short zero-padded strings, with a unit
 * letter after each field.
 */
using System;
namespace EvtaDor.Time
{
    public class TimeUtil01
    {
        /// <summary>
        /// Shows only the seconds component, so 75 s prints "15s"; the larger variants below
        /// likewise drop days and anything above their largest unit.
        /// </summary>
        public static string TimeToStringSec(TimeSpan timeSpan)
        {
            return string.Format("{0:D2}s",
                timeSpan.Seconds);
        }

        public static string TimeToStringMinSec(TimeSpan timeSpan)
        {
            return string.Format("{0:D2}m{1:D2}s",
                timeSpan.Minutes, timeSpan.Seconds);
        }

        public static string TimeToStringHourMinSec(TimeSpan timeSpan)
        {
            return string.Format("{0:D2}h{1:D2}m{2:D2}s",
                timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        public static string TimeToStringMinSecMil(TimeSpan timeSpan)
        {
            return string.Format("{0:D2}m{1:D2}s{2:D3}ms",
                timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
        }

        public static string TimeToStringHourMinSecMil(TimeSpan timeSpan)
        {
            return string.Format("{0:D2}h{1:D2}m{2:D2}s{3:D3}ms",
                timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds);
        }

        public static string TimeToString(DateTime dateTime)
        {
            return string.Format("{0:D2}h{1:D2}m{2:D2}s",
                dateTime.Hour, dateTime.Minute, dateTime.Second);
        }

        public static string DateToString(DateTime dateTime)
        {
            // Day, month, then four-digit year, each followed by its letter.
            return string.Format("{0:D2}d{1:D2}m{2:D4}r",
                dateTime.Day, dateTime.Month, dateTime.Year);
        }

        public static string DateTimeToString(DateTime dateTime)
        {
            // Year first, then month and day, then the time after a single space.
            return string.Format("{0:D4}r{1:D2}m{2:D2}d {3:D2}h{4:D2}m{5:D2}s",
                dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
        }
    }
}
