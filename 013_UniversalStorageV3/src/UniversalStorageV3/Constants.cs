/*
 * Shared constants for the storage: a flag set naming which tree levels a selection may hold, the
 * storage format version, and default directory and date format strings. Export passes PatientMany
 * | DeviceMany from the flag set to the selection dialog.
 */
using System;
using System.Windows;
//
using UniversalDataV3;
using UniversalStorageV3.Main;

namespace UniversalStorageV3
{
    public class Constants
    {
        public const string       xmlDatabaseDirDefault = "UniversalStotage";
        /// <summary>
        /// Single-level flags use bits 0 to 9 (1 to 512) and multi-level flags use bits 17 to 25,
        /// so One and Many values can be ORed without overlapping. DeviceMultiple is the same bit
        /// as DeviceMany.
        /// </summary>
        [Flags]
        public enum EnumSelectLevelType : uint
        {
            None = 0,
            //
            Root = 1,
            PatientOne = 2,
            VisitOne = 4,
            MeasureOne = 8,
            DeviceOne = 16,
            DataSetOne = 32,

            DataListOne = 64,
            ItemsOne = 128,
            ItemOne = 256,
            ValueOne = 512,
            //
            PatientMany = 131072,
            VisitMany = 262144,
            MeasureMany = 524288,
            DeviceMany = 1048576,
            DeviceMultiple = DeviceMany,
            DataSetMany = 2097152,

            DataListMany = 4194304,
            ItemsMany = 8388608,
            ItemMany = 16777216,
            ValueMany = 33554432,
            //
            AllOne = DataListOne | Root | ItemsOne | ValueOne |
                    PatientOne | VisitOne | MeasureOne | DeviceOne | DataSetOne,
            AllMany = PatientMany | VisitMany | MeasureMany | DeviceMany | DataSetMany |
                    DataListMany | ItemsMany | Root | ValueMany,
            All = AllOne | AllMany
        }




        #region Konec schvalenych uprav z  12.01.2015

        public enum EnumStorageVersion
            : byte
        {
            Version2 = 2,
            Version3 = 3
        }

        #endregion Konec schvalenych uprav z  12.01.2015
        //
        public static string SetupDirBase = "c:\\ProgramyNORRONEX\\UniversalStorageSetup";
        /// <summary>
        /// The dots are quoted so they are written as literal characters: a two-digit day, a
        /// two-digit month and a four-digit year, whatever the culture.
        /// </summary>
        public static string DateFormat = "dd'.'MM'.'yyyy";
    }
}
