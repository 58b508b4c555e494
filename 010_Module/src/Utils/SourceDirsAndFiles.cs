/*
 * Picks subdirectories of a root folder one at a time and, for each registered ident, remembers
 * the first file in the current subdirectory whose name starts with that ident. Idents must be
 * added before Directory is set, because the setter loads the subdirectory list and at once calls
 * Next to fill the map. Reading the indexer with the ident held in NextByIdent moves to another
 * subdirectory first, and AutoReload lets Next refill the list once it has run out.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using EvtaDor.Collections;

namespace Utils
{
    public class SourceDirsAndFiles
    {
        public enum EnumMode
        {
            None = 0,
            AutoReload = 1,
        }

        private EnumMode fMode;
        public EnumMode Mode { get { return fMode; } set { fMode = value; } }

        public string Directory
        {
            set
            {
                // Only the immediate subdirectories are listed; files directly in the root folder
                // are never matched.
                possibilities.Source = new List<string>(System.IO.Directory.GetDirectories(value));
                Next();
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate ident; a new ident stays null until the next call
        /// to Next.
        /// </summary>
        public void AddIdent(params string[] idents)
        {
            foreach (var item in idents) ident2file.Add(item, null);
        }

        public string[] Idents
        {
            set
            {
                AddIdent(value);
            }
        }

        RandomCollection<string> possibilities = new RandomCollection<string>(true);
        Dictionary<string, string> ident2file = new Dictionary<string, string>();
        private string fNextByIdent;

        public string NextByIdent
        {
            get
            {
                return fNextByIdent;
            }
            set
            {
                fNextByIdent = value;
            }
        }

        public void Next()
        {
            if (!possibilities.HasNext && Mode.HasFlag(EnumMode.AutoReload))
            {
                possibilities.Reload();
            }

            var actualDir = possibilities.Next();
            string getedFile = string.Empty;

            // Keys are copied to an array first so the loop does not enumerate the dictionary
            // while writing its values.
            foreach (var item in ident2file.Keys.ToArray())
            {
                try
                {
                    // An ident with no matching file gives an empty array, so [0] throws and the
                    // catch stores null; ident "a" matches "a1.png" but not "b.png".
                    getedFile = System.IO.Directory.GetFiles(actualDir, item + "*.*")[0];
                }
                catch
                {
                    getedFile = null;
                };
                ident2file[item] = getedFile;
            }
        }

        /// <summary>
        /// Returns null both for an unknown ident and for one with no file in the current
        /// subdirectory.
        /// </summary>
        public string GetByIdent(string ident)
        {
            if (ident2file.ContainsKey(ident))
            {
                return ident2file[ident];
            }
            return null;
        }

        /// <summary>
        /// Unlike GetByIdent, this may advance to the next subdirectory before the lookup, so
        /// reading it has a side effect.
        /// </summary>
        public string this[string ident]
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(NextByIdent) && ident == NextByIdent)
                {
                    Next();
                }

                if (ident2file.ContainsKey(ident))
                {
                    return ident2file[ident];
                }
                return null;
            }
        }

        /// <summary>
        /// Keys stay registered; only their file paths are reset until the next call to Next.
        /// </summary>
        public void Clear()
        {
            foreach (var item in ident2file.Keys.ToArray())
            {
                ident2file[item] = null;
            }
        }
    }
}
