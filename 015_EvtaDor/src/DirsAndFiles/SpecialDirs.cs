/*
 * Maps a location type to a folder path: the application base folder, the folder of the assembly
 * that holds this class, or a per-user, all-user or local application-data folder. The other types
 * give an empty string.
 */
using System;
using System.IO;

namespace EvtaDor.DirsAndFiles
{
    public static class SpecialDirs
    {
        public enum EnumLocationType
        {
            None, InPath, StartUpExe, Exe, ExeDir, ExeOfLibsDir, ActualUserApplicationData, AllUsersApplicationData,
            LocalApplicationData, LocalAndUserLocal, IsolatedStorageApplication, IsolatedStorageSite
        }

        /// <summary>
        /// The folder of a location type; "" for the types that have no folder on disk.
        /// </summary>
        public static string GetDirectory(EnumLocationType locationType)
        {
            switch (locationType)
            {
                // All three executable types give the AppDomain base folder. This can differ from
                // ExeOfLibsDir when the library is loaded from another folder.
                case EnumLocationType.StartUpExe:
                case EnumLocationType.Exe:
                case EnumLocationType.ExeDir:
                    return AppDomain.CurrentDomain.BaseDirectory;
                case EnumLocationType.ExeOfLibsDir:
                    return Path.GetDirectoryName(typeof(SpecialDirs).Assembly.Location);
                case EnumLocationType.ActualUserApplicationData:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                case EnumLocationType.AllUsersApplicationData:
                    return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                case EnumLocationType.LocalApplicationData:
                // LocalAndUserLocal resolves to the same per-user local folder as
                // LocalApplicationData.
                case EnumLocationType.LocalAndUserLocal:
                    return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // None, InPath and both isolated storage types land here.
                default:
                    return string.Empty;
            }
        }
    }
}
