using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EvtaDor.DirsAndFiles;

namespace EvtaDor.Server
{
    /// <summary>
    /// Stand-in for the HTTP data server, which cannot be reached: works on a local folder. The root
    /// is the setting (environment variable) EVTADOR_SERVER_DIR, by default
    /// &lt;LocalApplicationData&gt;/EvtaDorServer; the folder of the url's path lies under it
    /// (".../WebUsersData/script.php" gives &lt;root&gt;/WebUsersData). Calls return at once and the
    /// callback gets OK and the data, or Error and null.
    /// </summary>
    public class HttpServeDirAndFileUtils
    {
        public enum EnumStorageLocation { ServerExecAndLoadDOMString }
        public enum EnumStatus { OK, Error }
        public delegate void DoneString(EnumStatus status, string data, object tag);
        public delegate void DoneStrings(EnumStatus status, string[] data, object tag);

        public const string ServerDirSetting = "EVTADOR_SERVER_DIR";
        readonly string baseDir;

        /// <summary>
        /// The local folder that stands in for the server.
        /// </summary>
        public static string ServerRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable(ServerDirSetting);
                return string.IsNullOrEmpty(root) ? Path.Combine(SpecialDirs.GetDirectory(SpecialDirs.EnumLocationType.LocalApplicationData), "EvtaDorServer") : root;
            }
        }

        public HttpServeDirAndFileUtils(EnumStorageLocation storageLocation, string url)
        {
            baseDir = Path.Combine(ServerRoot, (Path.GetDirectoryName(new Uri(url).AbsolutePath) ?? string.Empty).TrimStart('/', '\\'));
        }

        /// <summary>
        /// The server's password; the local folder asks for none.
        /// </summary>
        public string Pass { get; set; }

        /// <summary>
        /// True: callbacks run through the synchronization context of the calling (UI) thread.
        /// </summary>
        public bool EventOnUIDispatcher { get; set; }

        public void GetFiles(string path, DoneStrings done, string filter)
        {
            Run(() => Directory.GetFiles(Path.Combine(baseDir, path), string.IsNullOrEmpty(filter) ? "*" : filter).Select(Path.GetFileName).ToArray(),
                (status, data) => done(status, data, null));
        }

        public void FileLoadAsText(string path, string name, DoneString done)
        {
            Run(() => File.ReadAllText(Path.Combine(baseDir, path, name), Encoding.UTF8), (status, data) => done(status, data, null));
        }

        void Run<T>(Func<T> work, Action<EnumStatus, T> done) where T : class
        {
            SynchronizationContext context = EventOnUIDispatcher ? SynchronizationContext.Current : null;
            Task.Run(() =>
            {
                T data = null;
                try { data = work(); } catch { }
                EnumStatus status = data == null ? EnumStatus.Error : EnumStatus.OK;
                if (context != null) context.Post(state => done(status, data), null);
                else done(status, data);
            });
        }
    }
}
