/*
 * Accumulates a directory path from segments with Path.Combine and offers an existence check,
 * creation and recursive deletion of that directory.
 */
using System.IO;

namespace EvtaDor.DirsAndFiles
{
    class DirPath
    {
        string directory = string.Empty;

        public void Clear()
        {
            directory = string.Empty;
        }

        public bool Add(params string[] dirs)
        {
            foreach (string dir in dirs)
            {
                // Path.Combine discards what came before a rooted segment, so an absolute segment
                // replaces the path built so far.
                directory = Path.Combine(directory, dir);
            }
            return true;
        }

        public string ActualPath
        {
            get { return directory; }
        }

        public bool IsExist
        {
            get { return Directory.Exists(directory); }
        }

        public bool CreateIfNotExist()
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return true;
        }

        public bool Delete()
        {
            // Deletes the directory with all its contents; throws if it does not exist.
            Directory.Delete(directory, true);

            return true;
        }
    }
}
