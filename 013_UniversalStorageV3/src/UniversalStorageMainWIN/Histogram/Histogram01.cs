using UniversalStorage.MatlabV1;

namespace UniversalStorageMainWIN.Histogram
{
    /// <summary>
    /// Start button of the graphs tab: the Matlab API test.
    /// </summary>
    public static class Histogram01
    {
        /// <summary>
        /// Starts the Matlab API on the last used profile and walks it in its intended order, so that
        /// Konfigurace then configures that storage.
        /// </summary>
        public static void Test01()
        {
            MatlabMain.Start("");
            MatlabMain.Test();
        }
    }
}
