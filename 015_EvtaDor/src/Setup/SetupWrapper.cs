/*
 * Persists a settings object of type T as an XML file, choosing where it lives from a location
 * type, an optional sub-path and a file name plus extension. The non-generic base lets callers
 * hold wrappers of different T and call LoadOrCreate, Load and Save through it, while its own
 * versions only return false. Every load or save first makes sure the target directory exists,
 * then hands off either to plain file serialization in a special or given directory or to isolated
 * storage. After Load returns false, Items is a fresh T, so callers can use it without a null
 * check.
 */
using System.IO;
using EvtaDor.Xml;
using EvtaDor.DirsAndFiles;
using EnumLocationType = EvtaDor.DirsAndFiles.SpecialDirs.EnumLocationType;
using EvtaDor.IsolatedStorage;

namespace EvtaDor.Setup
{
    public class SetupWrapper
    {
        public virtual bool LoadOrCreate() { return false; }

        public virtual bool Load() { return false; }

        public virtual bool Save(XmlSerialization.EnumParams param = XmlSerialization.EnumParams.None) { return false; }

    }

    public class SetupWrapper<T> : SetupWrapper
        where T : class, new()
    {
        /// <summary>
        /// Defaults to None, which no switch below handles, so with None, Load and Save touch no
        /// file.
        /// </summary>
        EnumLocationType locationType = EnumLocationType.None;
        string fileName = "Setup";
        string fileExternision = "xml";
        string filePath = string.Empty;
        /// <summary>
        /// Set to true by a successful Load; a later failed Load does not set it back to false.
        /// </summary>
        bool loaded = false;

        T t = null;

        /// <summary>
        /// With createDefault false, Items stays null until Load runs, which either reads an object
        /// or creates a default, or until it is assigned.
        /// </summary>
        public SetupWrapper(bool createDefault = true)
        {
            if (createDefault)
            {
                t = new T();
            }
        }

        public EnumLocationType LocationType
        {
            get
            {
                return locationType;
            }
            set
            {
                locationType = value;
            }
        }
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }
        public string FileExtension
        {
            get
            {
                return fileExternision;
            }
            set
            {
                fileExternision = value;
            }
        }
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
            }
        }

        public bool IsLoaded
        {
            get
            {
                return loaded;
            }
            set
            {
                loaded = value;
            }
        }

        /// <summary>
        /// Replacing Items changes what the next Save writes, and Load overwrites it.
        /// </summary>
        public T Items
        {
            get
            {
                return t;
            }
            set
            {
                t = value;
            }
        }

        /// <summary>
        /// Returns false whenever loading fails, even after the defaults have been written; callers
        /// can tell a fresh file from a loaded one this way. The defaults are written only when no
        /// file exists yet, so a file that does not load is kept.
        /// </summary>
        public override bool LoadOrCreate()
        {
            if (Load()) return true;

            // The existence check joins the special directory for the location type, filePath and
            // the name; Path.Combine skips an empty filePath, so LocalApplicationData with
            // defaults checks <that directory>\Setup.xml.
            if (!File.Exists(Path.Combine(SpecialDirs.GetDirectory(locationType), filePath, fileName + "." + fileExternision)))
                Save();

            return false;
        }

        public override bool Load()
        {
            // Makes sure the target folder exists before reading, so even a first Load leaves the
            // directory in place for the Save that follows.
            DirectoryExist();

            // For a location type not listed here, such as None, nothing is read, so the outcome
            // depends only on whether Items is already set.
            switch (locationType)
            {
                case EnumLocationType.InPath:
                    {
                        // InPath treats filePath as the whole directory, with no special directory
                        // in front of it.
                        t = XmlSerialization.XmlFileToClass<T>(filePath, fileName + "." + fileExternision);
                        break;
                    }
                case EnumLocationType.StartUpExe:
                case EnumLocationType.Exe:
                case EnumLocationType.ExeDir:
                case EnumLocationType.ExeOfLibsDir:
                case EnumLocationType.LocalApplicationData:
                case EnumLocationType.LocalAndUserLocal:
                case EnumLocationType.ActualUserApplicationData:
                case EnumLocationType.AllUsersApplicationData:
                    {
                        // Example: location ExeDir, filePath Config and the default names read
                        // Config\Setup.xml below the directory SpecialDirs returns for ExeDir; an
                        // empty filePath reads Setup.xml straight from that directory.
                        string path = SpecialDirs.GetDirectory(locationType);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            path = Path.Combine(path, filePath);
                        }
                        t = XmlSerialization.XmlFileToClass<T>(path, fileName + "." + fileExternision);
                        break;
                    }
                case EnumLocationType.IsolatedStorageApplication:
                case EnumLocationType.IsolatedStorageSite:
                    {
                        // Isolated storage uses the location type itself to pick the store, and
                        // filePath is the folder inside it.
                        t = IsolatedStorageX.XmlFileToClass<T>(locationType, filePath, fileName + "." + fileExternision, null);
                        break;
                    }
            }

            // A null result from any reader, or an unlisted location type while Items is null,
            // falls back to a new default T and reports failure.
            if (t == null)
            {
                t = new T();
                return false;
            }

            loaded = true;

            return true;
        }

        /// <summary>
        /// Returns true once the switch finishes, even when the location type matches no case and
        /// nothing is written; param reaches only the file-based writers and not isolated storage.
        /// </summary>
        public override bool Save(XmlSerialization.EnumParams param = XmlSerialization.EnumParams.None)
        {
            DirectoryExist();

            switch (locationType)
            {
                case EnumLocationType.InPath:
                    {
                        XmlSerialization.ClassToXmlFile<T>(filePath, fileName + "." + fileExternision, t, param);
                        break;
                    }
                case EnumLocationType.StartUpExe:
                case EnumLocationType.Exe:
                case EnumLocationType.ExeDir:
                case EnumLocationType.ExeOfLibsDir:
                case EnumLocationType.LocalApplicationData:
                case EnumLocationType.LocalAndUserLocal:
                case EnumLocationType.ActualUserApplicationData:
                case EnumLocationType.AllUsersApplicationData:
                    {
                        string path = SpecialDirs.GetDirectory(locationType);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            path = Path.Combine(path, filePath);
                        }
                        XmlSerialization.ClassToXmlFile<T>(path, fileName + "." + fileExternision, t, param);
                        break;
                    }
                case EnumLocationType.IsolatedStorageApplication:
                case EnumLocationType.IsolatedStorageSite:
                    {
                        IsolatedStorageX.ClassToXmlFile<T>(locationType, filePath, fileName + "." + fileExternision, t);
                        break;
                    }
            }
            return true;
        }

        /// <summary>
        /// Uses the same three path rules as Load and Save, so the folder it creates is the one
        /// they read from and write to.
        /// </summary>
        void DirectoryExist()
        {
            switch (locationType)
            {
                case EnumLocationType.InPath:
                    {
                        DirsAndFiles.Dirs.CreateIfNotExist(filePath);
                        break;
                    }
                case EnumLocationType.StartUpExe:
                case EnumLocationType.Exe:
                case EnumLocationType.ExeDir:
                case EnumLocationType.ExeOfLibsDir:
                case EnumLocationType.LocalApplicationData:
                case EnumLocationType.LocalAndUserLocal:
                case EnumLocationType.ActualUserApplicationData:
                case EnumLocationType.AllUsersApplicationData:
                    {
                        string path = SpecialDirs.GetDirectory(locationType);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            path = Path.Combine(path, filePath);
                        }
                        DirsAndFiles.Dirs.CreateIfNotExist(path);
                        break;
                    }
                case EnumLocationType.IsolatedStorageApplication:
                case EnumLocationType.IsolatedStorageSite:
                    {
                        IsolatedStorageX.DirectoryCreateIfNotExists(locationType, filePath);
                        break;
                    }
            }
        }

    }
}
