/*
 * Holds app-wide constants and a static settings wrapper for RehabConfigApp, kept as an XML file
 * under the local application data folder. The static constructor loads or creates that file on
 * first use of the class, and Save writes it back.
 */
using System;

using EvtaDor.Setup;
using EvtaDor.DirsAndFiles;

namespace WindowsRehabMovement
{
    public class ConstantsLocal
    {
        public const string Version = "Verze: 2.00.001 (05.09.2014)";

        public static SetupWrapper<RehabConfigApp> appSetup = new SetupWrapper<RehabConfigApp>(true)
        {
            LocationType = SpecialDirs.EnumLocationType.LocalApplicationData,
            FilePath = "Data",
            FileName = "AppConfig",
            FileExtension = "xml"
        };

        static ConstantsLocal()
        {
            appSetup.LoadOrCreate();
        }

        public static void Save() { appSetup.Save(); }

        /// <summary>
        /// Jména tlačítek
        /// </summary>
        public class Buttons
        {
            /// <summary>
            /// These are fixed identifiers for buttons, used by name rather than by label.
            /// </summary>
            public const string CalibRange = "CalibRange";
            public const string CalibZero = "CalibZero";
            public const string Sensitivity = "Sensitivity";
        }
    }
}
