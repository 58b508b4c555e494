/*
 * Static helpers that join path parts, make sure a directory exists and return its path, and copy
 * the files of one directory into another.
 */
using System.IO;

namespace EvtaDor.DirsAndFiles
{
    public class Dirs
    {
        public static string CreatePath(params string[] pathParts)
        {
            string path = string.Empty;
            foreach (string pathPart in pathParts)
            {
                path = Path.Combine(path, pathPart);
            }
            return path;
        }

        public static string CreateIfNotExist(string directory)
        {
            if (!Directory.Exists(directory))
            {
                // CreateDirectory also creates any missing parent directories.
                Directory.CreateDirectory(directory);
            }

            return directory;
        }

        public static string CreateIfNotExist(params string[] dirs)
        {
            // Joins all parts in one call; the next overload does the same with a separate first
            // part.
            string directory = Path.Combine(dirs);

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }

        public static string CreateIfNotExist(string dirBase, params string[] dirs)
        {
            string directory = dirBase;
            foreach (string dir in dirs)
            {
                directory = Path.Combine(directory, dir);
            }

            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }

        /// <summary>
        /// Copies only the files directly inside sourceDir, not subdirectories, and overwrites
        /// target files with the same name; targetDir must already exist.
        /// </summary>
        public static void CopyAllFiles(string sourceDir, string targetDir)
        {
            string[] files = Directory.GetFiles(sourceDir);
            foreach (string sourceFileName in files)
            {
                string name = Path.GetFileName(sourceFileName);
                string targetFileName = Path.Combine(targetDir, name);
                File.Copy(sourceFileName, targetFileName, true);
            }
        }
    }
}
