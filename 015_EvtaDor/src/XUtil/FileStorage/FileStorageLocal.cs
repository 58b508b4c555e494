using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Documents;
using EvtaDor.Xml;
using EvtaDor.FileStorage;

namespace XUtil.FileStorage
{
    /// <summary>
    /// Local folder storage; all paths are relative to baseAddress. Every task is already completed
    /// when returned.
    /// </summary>
    public class FileStorageLocal : IFileStorage
    {        
        string baseAddress = string.Empty;
        string pswd;

        public FileStorageLocal(string baseAddress)
        {
            this.baseAddress = baseAddress;
        }


        public string Pswd
        {
            get
            {
                return pswd;
            }

            set
            {
                pswd = value;
            }
        }
        #region Interface

        public Task<string> ActionSpecial(EnumServerAction action)
        {
            return null;
        }

        /// <summary>
        /// Result is null, not an empty array, when there are no subdirectories; filter is not
        /// applied here.
        /// </summary>
        public Task<string[]> GetDirNames(string path, string filter )
        {
            TaskCompletionSource<string[]> ts = new TaskCompletionSource<string[]>();
            List<string> dirs = null;
            foreach (var eDir in Directory.EnumerateDirectories(Path.Combine(baseAddress, path)))
            {
                if (dirs == null)
                {
                    dirs = new List<string>();
                }
                dirs.Add(Path.GetFileName(eDir));
            }
            string[] s = null;
            if (dirs != null && dirs.Count > 0)
            {
                s = dirs.ToArray();
            }
            ts.SetResult( s);
            return ts.Task;
        }

        /// <summary>
        /// Result is null when no file matches filter.
        /// </summary>
        public Task<string[]> GetFileNames(string path, string filter )
        {
            TaskCompletionSource<string[]> ts = new TaskCompletionSource<string[]>();
            List<string> gs = null;
            foreach (var eFile in Directory.EnumerateFiles(Path.Combine(baseAddress, path), filter))
            {
                if (gs == null)
                {
                    gs = new List<string>();
                }
                gs.Add(Path.GetFileName(eFile));
            }
            string[] s = null;
            if (gs != null && gs.Count > 0)
            {
                s = gs.ToArray();
            }
            ts.SetResult(s);
            return ts.Task;
        }


        public Task<byte[]> LoadFileAsBinary(string path, string name)
        {
            TaskCompletionSource<byte[]> ts = new TaskCompletionSource<byte[]>();
            byte[] data = File.ReadAllBytes(Path.Combine(baseAddress, path, name));
            ts.SetResult(data);
            return ts.Task;
        }


        /// <summary>
        /// Any unreadable file throws synchronously from the call, not through the task.
        /// </summary>
        public Task<byte[][]> LoadFilesAsBinary(string path, string[] files)
        {
            TaskCompletionSource<byte[][]> ts = new TaskCompletionSource<byte[][]>();
            List<byte[]> gs = new List<byte[]>();
            foreach (var eFile in files)
            {
                byte[] data = File.ReadAllBytes(Path.Combine(baseAddress, path, eFile));                
                gs.Add(data);                
            }
            // Completing before returning runs continuations on the calling thread.
            ts.SetResult(gs.ToArray());    // when 'ts' is used to create 'task' is used same thread
            return ts.Task;  // it is not 'async' call (async = false) due to immediatly run; on server caling thread contexat is lost
        }

        public Task<string> LoadFileAsText(string path, string name)
        {
            TaskCompletionSource<string> ts = new TaskCompletionSource<string>();
            string data = File.ReadAllText(Path.Combine(baseAddress, path, name), Encoding.UTF8); 
            ts.SetResult(data);
            return ts.Task;
        }

        /// <summary>
        /// Each entry uses "/" as separator, e.g. "a/b/c.txt" reads c.txt from folder a/b under
        /// baseAddress.
        /// </summary>
        public Task<string[]> LoadFilesAsText(string[] files)
        {
            TaskCompletionSource<string[]> ts = new TaskCompletionSource<string[]>();
            List<string> gs = new List<string>();
            foreach (var eFile in files)
            {
                var data = File.ReadAllText(Path.Combine(baseAddress, GetFilePath(eFile), GetFileName(eFile)));
                gs.Add(data);
            }
            ts.SetResult(gs.ToArray());
            return ts.Task;
        }

        /// <summary>
        /// Returns a completed task with null when the file is missing or not deserializable.
        /// </summary>
        public Task<T> LoadFileAsXmlClass<T>(string path, string name) where T : class, new()
        {
            TaskCompletionSource<T> ts = new TaskCompletionSource<T>();
            try
            {
                string xmlString = File.ReadAllText(Path.Combine(baseAddress, path, name));
                T t;
                try
                {
                    // The text is deserialized exactly as read.
                    t = XmlSerialization.XmlStringToClass<T>(xmlString);
                }
                catch
                {
                    t = default(T);
                }
                ts.SetResult(t);
            }
            catch
            {
                ts.SetResult(default(T));
            }
            return ts.Task;
        }

        /// <summary>
        /// A write failure faults the task, as for text. apend and parms are ignored, so the file
        /// is always overwritten.
        /// </summary>
        public Task StoreFileAsBinary(string path, string name, byte[] data, bool apend = false, EnumOtherParams parms = EnumOtherParams.None)
        {
            TaskCompletionSource<object> ts = new TaskCompletionSource<object>();
            try
            {
                File.WriteAllBytes(Path.Combine(baseAddress, path, name), data);
            }
            catch (Exception ex)
            {
                ts.SetException(ex);
                return ts.Task;
            }
            ts.SetResult(null);
            return ts.Task;
        }

        public Task StoreFileAsText(string path, string name, string data, bool apend = false, EnumOtherParams parms = EnumOtherParams.None)
        {
            TaskCompletionSource<object> ts = new TaskCompletionSource<object>();
            try
            {
                File.WriteAllText(Path.Combine(baseAddress, path, name), data);
            }
            catch (Exception ex)
            {
                ts.SetException(ex);
                return ts.Task;
            }
            ts.SetResult(null);
            return ts.Task;
        }

        public Task StoreFileAsXmlClass<T>(string path, string name, T data, bool apend = false, EnumOtherParams parms = EnumOtherParams.None) where T : class, new()
        {
            TaskCompletionSource<object> ts = new TaskCompletionSource<object>();
            // Serialization runs outside the try, so its exceptions propagate to the caller.
            var xmlString = XmlSerialization.ClassToXmlString<T>(data, XmlSerialization.EnumParams.None);
            try
            {
                File.WriteAllText(Path.Combine(baseAddress, path, name), xmlString);
            }
            catch (Exception ex)
            {
                ts.SetException(ex);
                return ts.Task;
            }
            ts.SetResult(null);
            return ts.Task;
        }

        public Task CreateDir(string path, string name)
        {
            TaskCompletionSource<object> ts = new TaskCompletionSource<object>();
            Directory.CreateDirectory(Path.Combine(baseAddress, path, name));
            ts.SetResult(null);
            return ts.Task;
        }

        public Task DeleteFile(string path, string name)
        {
            TaskCompletionSource<object> ts = new TaskCompletionSource<object>();
            File.Delete(Path.Combine(baseAddress, path, name));
            ts.SetResult(null);
            return ts.Task;
        }

        /// <summary>
        /// Deletes recursively, including all contents.
        /// </summary>
        public Task DeleteDir(string path)
        {
            TaskCompletionSource<object> ts = new TaskCompletionSource<object>();
            Directory.Delete(Path.Combine(baseAddress, path), true);
            ts.SetResult(null);
            return ts.Task;
        }
        #endregion

        private string GetFilePath(string filePathName)
        {
            int intEnd = filePathName.LastIndexOf('/');
            // No "/" gives an empty folder part, so the file is read from baseAddress itself.
            return intEnd >= 0
                ? filePathName.Substring(0, intEnd)
                : string.Empty;
        }
        private string GetFileName(string filePathName)
        {
            int intEnd = filePathName.LastIndexOf('/');
            return intEnd >= 0
                ? filePathName.Substring(intEnd + 1)
                : filePathName;
        }
    }
}
