/*
 * Holds a shared date-time format string with millisecond precision.
 */
namespace EvtaDor.Time
{
    class TimeConstants
    {
        #region Строки форматов

        public const string FormatWithMillis = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff";

        #endregion
    }
}
