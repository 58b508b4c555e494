/*
 * Loads user-data XML files from a remote HTTP storage script and shows one in a viewer. The
 * static constructor builds one shared client with its password and the EventOnUIDispatcher option
 * before any method runs. Test requests the *.xml names in a fixed folder, and its callback passes
 * the first name to ReadFileFromServer, which fetches that file as text, deserializes it as a
 * DataValueInfoDevice and displays it.
 */
using System;
using System.Text;
using EvtaDor.Server;

namespace UniversalStorageV3.FilesToStorage {
	public class FromFilesToStorage {

		static HttpServeDirAndFileUtils serverUserDataFiles = null;
		

		static FromFilesToStorage() {

			// Připojí se k serveru a bude stahovat soubory
			serverUserDataFiles = new HttpServeDirAndFileUtils(HttpServeDirAndFileUtils.EnumStorageLocation.ServerExecAndLoadDOMString, "http://storage.example/WebUsersData/ServerDirAndFileUtilsV2.php");
			serverUserDataFiles.Pass = "YOUR_PASSWORD";
			serverUserDataFiles.EventOnUIDispatcher = true;
		}

        public static void Test()
        {
            string[] files = null;
            string path = "CommonTasksAndGames/TestAndDemo/01/01/DataFromUser";
            serverUserDataFiles.GetFiles(path, delegate(HttpServeDirAndFileUtils.EnumStatus statusOut, string[] dataOut, object tagOut)
            {
                files = dataOut;
                // A null or empty listing stops here; otherwise only the first returned file is
                // read.
                if (dataOut == null || dataOut.Length == 0)
                    return;
                ReadFileFromServer(path, dataOut[0]);
            }, "*.xml");
        }

        private static void ReadFileFromServer(string path, string name)
        {

            HttpServeDirAndFileUtils.DoneString db = delegate(HttpServeDirAndFileUtils.EnumStatus statusOut, string dataOut, object tagOut)
            {
                StringBuilder sb = new StringBuilder(dataOut);
                // Every backslash is stripped from the fetched text before it is parsed as XML.
                sb.Replace("\\", "");
                UniversalDataV3.ValuesInfos.DataValueInfoDevice infoDevice = EvtaDor.Xml.XmlSerialization.XmlStringToClass<UniversalDataV3.ValuesInfos.DataValueInfoDevice>(sb.ToString());
                UniversalDataV3.Viewers.ViewerDataStructure.Show("Test", infoDevice);
            };
            serverUserDataFiles.FileLoadAsText(path, name, db);
        }

    }
}
