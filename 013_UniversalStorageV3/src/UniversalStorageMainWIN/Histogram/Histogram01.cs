namespace UniversalStorageMainWIN.Histogram
{
    /// <summary>
    /// Start button of the graphs tab. Nothing in the code says what the histogram test shows, so it does nothing.
    /// </summary>
    public static class Histogram01
    {
        public static void Test01()
        {
        }
    }
}
