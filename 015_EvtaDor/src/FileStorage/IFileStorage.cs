/*
 * Declares an asynchronous file store whose files are addressed by a folder path and a name
 * relative to its root. It lists folders and files by filter, loads and stores files as bytes, as
 * text or as XML-serialized objects, and creates and deletes folders and files.
 */
using System.Threading.Tasks;

namespace EvtaDor.FileStorage
{
    public enum EnumServerAction { None }

    public enum EnumOtherParams { None }

    /// <summary>
    /// Files under a storage root; paths are relative to it.
    /// </summary>
    public interface IFileStorage
    {
        Task<string> ActionSpecial(EnumServerAction action);
        Task<string[]> GetDirNames(string path, string filter);
        Task<string[]> GetFileNames(string path, string filter);
        Task<byte[]> LoadFileAsBinary(string path, string name);
        Task<byte[][]> LoadFilesAsBinary(string path, string[] files);
        Task<string> LoadFileAsText(string path, string name);
        /// <summary>
        /// Unlike LoadFilesAsBinary, this method takes no folder argument, only the list of files.
        /// </summary>
        Task<string[]> LoadFilesAsText(string[] files);
        Task<T> LoadFileAsXmlClass<T>(string path, string name) where T : class, new();
        /// <summary>
        /// Both option enums have None as their only value, so parms can carry nothing else.
        /// </summary>
        Task StoreFileAsBinary(string path, string name, byte[] data, bool apend = false, EnumOtherParams parms = EnumOtherParams.None);
        Task StoreFileAsText(string path, string name, string data, bool apend = false, EnumOtherParams parms = EnumOtherParams.None);
        Task StoreFileAsXmlClass<T>(string path, string name, T data, bool apend = false, EnumOtherParams parms = EnumOtherParams.None) where T : class, new();
        Task CreateDir(string path, string name);
        Task DeleteFile(string path, string name);
        Task DeleteDir(string path);
    }
}
