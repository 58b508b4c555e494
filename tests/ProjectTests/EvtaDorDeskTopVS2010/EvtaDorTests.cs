/*
 * Exercises the EvtaDor helpers. The tests cover setup files at each storage location, XML
 * serialization to files and strings, special-folder lookup and a local file store. They also
 * cover key-to-text tables, a shuffling collection, a divisor counter, a moving average,
 * two's-complement conversion, and the HTTP helper reading from a local folder. Tests that touch
 * the disk work in a new GUID-named folder and delete it afterwards. The HTTP test finds its
 * folder through an environment variable that it sets only while the helper is being constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EvtaDor.Binary;
using EvtaDor.Classes;
using EvtaDor.Collections;
using EvtaDor.DirsAndFiles;
using EvtaDor.FileStorage;
using EvtaDor.Math;
using EvtaDor.Others;
using EvtaDor.Server;
using EvtaDor.Setup;
using EvtaDor.Xml;
using XUtil.FileStorage;
using Xunit;
using static EvtaDor.DirsAndFiles.SpecialDirs;

namespace ProjectTests.EvtaDorTests
{
    /// <summary>
    /// Settings class with public fields and defaults, round-tripped by the XML helpers; the pair
    /// list checks that a generic key/value item list survives serialization.
    /// </summary>
    public class TestSetup
    {
        public string name = "default";
        public int count = 1;
        public List<KeyValuePairGener<DayOfWeek, int>> pairs = new List<KeyValuePairGener<DayOfWeek, int>>();
    }

    /// <summary>A task type whose internal name a text file's "@" line refers to.</summary>
    public class TaskForTexts { public static string TaskInternalName = "TaskA"; }

    public class EvtaDorTests
    {
        /// <summary>
        /// A new GUID-named folder on every call keeps tests and reruns from seeing each other's
        /// files.
        /// </summary>
        static string TempDir() => Path.Combine(Path.GetTempPath(), "evt_" + Guid.NewGuid().ToString("N"));

        [Theory]
        [InlineData(EnumLocationType.InPath)]
        [InlineData(EnumLocationType.StartUpExe)]
        [InlineData(EnumLocationType.Exe)]
        [InlineData(EnumLocationType.ExeOfLibsDir)]
        [InlineData(EnumLocationType.LocalApplicationData)]
        [InlineData(EnumLocationType.LocalAndUserLocal)]
        public void SetupIsCreatedSavedAndLoadedAtEachLocation(EnumLocationType location)
        {
            string sub = "evt_" + Guid.NewGuid().ToString("N");
            // InPath takes an absolute folder in FilePath, while every other location takes a
            // subfolder under GetDirectory(location). The expected folder mirrors that rule so it
            // can be checked and deleted.
            string dir = location == EnumLocationType.InPath ? TempDir() : Path.Combine(GetDirectory(location), sub);
            // A factory is used so the second wrapper starts empty and must really read the saved
            // file.
            Func<SetupWrapper<TestSetup>> make = () => new SetupWrapper<TestSetup>
                { LocationType = location, FilePath = location == EnumLocationType.InPath ? dir : sub, FileName = "Cfg" };
            try
            {
                var setup = make();
                // With no file present LoadOrCreate returns false and writes defaults to FileName
                // plus ".xml".
                Assert.False(setup.LoadOrCreate());
                Assert.True(File.Exists(Path.Combine(dir, "Cfg.xml")));
                setup.Items.name = "saved";
                setup.Items.pairs.Add(new KeyValuePairGener<DayOfWeek, int> { key = DayOfWeek.Friday, value = 5 });
                setup.Save();

                var again = make();
                // The second wrapper finds the saved file, so LoadOrCreate returns true and the
                // saved name and Friday pair come back.
                Assert.True(again.LoadOrCreate());
                Assert.True(again.IsLoaded);
                Assert.Equal("saved", again.Items.name);
                Assert.Equal(DayOfWeek.Friday, again.Items.pairs.Single().key);
            }
            finally { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
        }

        [Fact]
        public void XmlSerializationToFileAndStringAndFailures()
        {
            // Neither folder exists yet, so the true result also shows that ClassToXmlFile creates
            // missing folders.
            string dir = Path.Combine(TempDir(), "Data", "Cviceni");
            Assert.True(XmlSerialization.ClassToXmlFile(dir, "a.xml", new TestSetup { count = 3 }));
            Assert.Equal(3, XmlSerialization.XmlFileToClass<TestSetup>(dir, "a.xml").count);
            // A missing file or malformed XML text yields null rather than an exception; an empty
            // file name makes the write return false.
            Assert.Null(XmlSerialization.XmlFileToClass<TestSetup>(dir, "missing.xml"));

            string xml = XmlSerialization.ClassToXmlString(new TestSetup { name = "s" }, XmlSerialization.EnumParams.None);
            Assert.Equal("s", XmlSerialization.XmlStringToClass<TestSetup>(xml).name);
            Assert.Null(XmlSerialization.XmlStringToClass<TestSetup>("<nonsense"));
            Assert.False(XmlSerialization.ClassToXmlFile(dir, "", new TestSetup()));
            // Deletes the GUID folder two levels above Data/Cviceni.
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(dir)), true);
        }

        [Fact]
        public void SpecialDirsGiveTheFolderOfEachLocation()
        {
            // Exe and StartUpExe both resolve to the application base folder. LocalAndUserLocal
            // resolves to LocalApplicationData. InPath and IsolatedStorageApplication have no
            // folder and give an empty string.
            string exe = AppDomain.CurrentDomain.BaseDirectory;
            Assert.Equal(exe, GetDirectory(EnumLocationType.Exe));
            Assert.Equal(exe, GetDirectory(EnumLocationType.StartUpExe));
            Assert.Equal(Path.GetDirectoryName(typeof(SpecialDirs).Assembly.Location), GetDirectory(EnumLocationType.ExeOfLibsDir));
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Assert.Equal(local, GetDirectory(EnumLocationType.LocalAndUserLocal));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetDirectory(EnumLocationType.ActualUserApplicationData));
            Assert.Equal("", GetDirectory(EnumLocationType.InPath));
            Assert.Equal("", GetDirectory(EnumLocationType.IsolatedStorageApplication));
        }

        [Fact]
        public async System.Threading.Tasks.Task FileStorageLocalStoresListsAndLoads()
        {
            string dir = TempDir();
            // All later paths are relative to dir; an empty directory name means the storage root.
            IFileStorage storage = new FileStorageLocal(dir);
            await storage.CreateDir("", "sub");
            await storage.StoreFileAsText("sub", "t.txt", "text ř");
            await storage.StoreFileAsBinary("sub", "b.bin", new byte[] { 1, 2, 3 });
            await storage.StoreFileAsXmlClass("sub", "Cviceni1.xml", new TestSetup { count = 9 });

            // The pattern keeps only matching names. A pattern with no match gives null, not an
            // empty array, and a null pattern lists every folder.
            Assert.Equal(new[] { "Cviceni1.xml" }, await storage.GetFileNames("sub", "Cviceni*.xml"));
            Assert.Null(await storage.GetFileNames("sub", "*.none"));
            Assert.Equal(new[] { "sub" }, await storage.GetDirNames("", null));
            Assert.Equal("text ř", await storage.LoadFileAsText("sub", "t.txt"));
            Assert.Equal(new byte[] { 1, 2, 3 }, await storage.LoadFileAsBinary("sub", "b.bin"));
            // LoadFilesAsText takes paths of the form "folder/file" and returns the texts in the
            // same order.
            Assert.Equal(new[] { "text ř" }, await storage.LoadFilesAsText(new[] { "sub/t.txt" }));
            Assert.Equal(9, (await storage.LoadFileAsXmlClass<TestSetup>("sub", "Cviceni1.xml")).count);
            Assert.Null(await storage.LoadFileAsXmlClass<TestSetup>("sub", "missing.xml"));
            // Unlike ClassToXmlFile, storing into a folder that doesn't exist fails with an
            // IOException (or a subclass) instead of creating it.
            await Assert.ThrowsAnyAsync<IOException>(() => storage.StoreFileAsBinary("missing", "b.bin", new byte[] { 1 }));
            // Deleting "" removes the storage root itself.
            await storage.DeleteDir("");
            Assert.False(Directory.Exists(dir));
        }

        [Fact]
        public void KeyToTextReadsEntriesContinuationsAndComments()
        {
            var texts = new KeyToText();
            // The prefix '!' marks a comment, and '$' or '&' start a key followed by its text. '|'
            // continues the previous entry after a line break, and a leading space continues it
            // after a space. A later entry with the same key wins, so Ok becomes "Save again".
            texts.FromString("! comment\r\n$Ok Save\r\n|second line\r\n more\r\n&Esc Cancel\n$Ok Save again\n!");
            Assert.Equal("Save again", texts["Ok"]);
            Assert.Equal("Cancel", texts["Esc"]);
            texts.FromString("$Multi first\n|second\n tail");
            // The '|' line adds "\nsecond" and the space line adds " tail", giving "first\nsecond
            // tail".
            Assert.Equal("first\nsecond tail", texts["Multi"]);
            Assert.Null(texts["Unknown"]);
        }

        [Fact]
        public void ManyKeyToTextKeepsATablePerIdentAndResolvesExtensionLines()
        {
            var many = new ManyKeyToText();
            string type = typeof(TaskForTexts).FullName;
            // An "@(text)[type]" line names a type that is looked up in the given assembly. The
            // result pairs the type's TaskInternalName ("TaskA") with the bracketed text. The line
            // naming No.Such.Type yields no pair, so exactly one is returned.
            var ext = many.Add("cz", "@(Ukol A)[" + type + "]\n@(Nic)[No.Such.Type]\n$Title Nazev", typeof(TaskForTexts).Assembly);
            var pair = Assert.Single(ext);
            Assert.Equal("TaskA", pair.Key);
            Assert.Equal("Ukol A", pair.Value);
            // A text without "@" lines, added without an assembly, returns null; each ident keeps
            // its own table, and an unknown ident gives null.
            Assert.Null(many.Add("en", "$Title Name"));
            Assert.Equal("Nazev", many.GetTextFromKey("cz", "Title"));
            Assert.Equal("Name", many.GetTextFromKey("en", "Title"));
            Assert.Null(many.GetTextFromKey("de", "Title"));
        }

        [Fact]
        public void RandomCollectionDrawsEveryItemOnceBeforeRepeating()
        {
            var items = Enumerable.Range(1, 6).ToList();
            // With automatic reload, every six draws are a permutation of the six items, round
            // after round.
            var auto = new RandomCollection<int>(true) { Source = items };
            for (int round = 0; round < 3; round++)
                Assert.Equal(items, Enumerable.Range(0, 6).Select(i => auto.Next()).OrderBy(i => i));

            var once = new RandomCollection<int>(false) { Source = items };
            var drawn = Enumerable.Range(0, 6).Select(i => once.Next()).ToList();
            // Without reload, the collection is exhausted after six draws: HasNext is false, Next
            // returns default(int) 0, and Reload refills it.
            Assert.False(once.HasNext);
            Assert.Equal(0, once.Next());
            once.Reload();
            Assert.True(once.HasNext);
            Assert.Equal(items, drawn.OrderBy(i => i));
        }

        [Fact]
        public void DivisorIntIsReadyOnEveryNumberthRead()
        {
            var divisor = new DivisorInt { number = 3 };
            // With number 3, reads 0, 3 and 6 are ready, so the first read is ready and then every
            // third one.
            Assert.Equal(new[] { true, false, false, true, false, false, true }, Enumerable.Range(0, 7).Select(i => divisor.IsReady));
        }

        [Fact]
        public void EverageAveragesOverTheWindowOrPassesThrough()
        {
            var simple = new Everage(EnumEverageType.Simple, 3);
            // The int window truncates: 1 gives 1; 1 and 2 give 1.5, truncated to 1; 1, 2 and 2
            // give 5/3, truncated to 1; 2, 2 and 5 give 3.
            Assert.Equal(new[] { 1, 1, 1, 3 }, new[] { 1, 2, 2, 5 }.Select(simple.NextValue));
            // The double values start their own window, since the first result is 1.0. Then
            // (1+2)/2 = 1.5, (1+2+3)/3 = 2.0 and (2+3+4)/3 = 3.0.
            Assert.Equal(new[] { 1.0, 1.5, 2.0, 3.0 }, new[] { 1.0, 2.0, 3.0, 4.0 }.Select(simple.NextValue));
            simple.Items = 2;
            // After Items changes, 10 comes back unchanged instead of being averaged with the
            // earlier 3.0 and 4.0, so the history starts over.
            Assert.Equal(10, simple.NextValue(10));
            // Type None returns each input as it is.
            Assert.Equal(-0.25, new Everage(EnumEverageType.None).NextValue(-0.25));
        }

        [Fact]
        public void Binary01GivesTwosComplement()
        {
            // Bit 7, 9 or 11 is the sign bit. 0x80 becomes -128, 0x3FF (ten ones) becomes -1,
            // 0x200 becomes -512, and 0x800 becomes -2048.
            Assert.Equal(new sbyte[] { 127, -1, -128 }, new byte[] { 0x7F, 0xFF, 0x80 }.Select(Binary01.TwosComplement8bits));
            Assert.Equal(new short[] { 511, -1, -512 }, new ushort[] { 0x1FF, 0x3FF, 0x200 }.Select(Binary01.TwosComplement10bits));
            Assert.Equal(new short[] { 2047, -1, -2048 }, new ushort[] { 0x7FF, 0xFFF, 0x800 }.Select(Binary01.TwosComplement12bits));
        }

        [Fact]
        public void ServerStandInListsAndLoadsFromTheSetFolder()
        {
            string root = TempDir(), path = "Common/DataFromUser";
            // Files are laid out under a WebUsersData folder, matching that segment of the script
            // URL.
            Directory.CreateDirectory(Path.Combine(root, "WebUsersData", path));
            File.WriteAllText(Path.Combine(root, "WebUsersData", path, "d1.xml"), "<x/>");
            File.WriteAllText(Path.Combine(root, "WebUsersData", path, "d2.txt"), "");
            Environment.SetEnvironmentVariable(HttpServeDirAndFileUtils.ServerDirSetting, root);
            var server = new HttpServeDirAndFileUtils(HttpServeDirAndFileUtils.EnumStorageLocation.ServerExecAndLoadDOMString, "http://storage.example/WebUsersData/Script.php");
            // The variable is cleared right after construction, yet the calls below find the
            // folder, so the helper reads it when it is built.
            Environment.SetEnvironmentVariable(HttpServeDirAndFileUtils.ServerDirSetting, null);

            var results = new List<string>();
            var done = new SemaphoreSlim(0);
            // Each callback releases the semaphore once. The four results may arrive in any order,
            // so they are sorted before being compared.
            server.GetFiles(path, (status, files, tag) => { results.Add(status + ":" + string.Join(",", files)); done.Release(); }, "*.xml");
            server.FileLoadAsText(path, "d1.xml", (status, text, tag) => { results.Add(status + ":" + text); done.Release(); });
            server.FileLoadAsText(path, "none.xml", (status, text, tag) => { results.Add(status + ":" + (text ?? "null")); done.Release(); });
            server.GetFiles("missing", (status, files, tag) => { results.Add(status + ":" + (files == null)); done.Release(); }, "*.xml");
            for (int i = 0; i < 4; i++) Assert.True(done.Wait(5000));
            // A missing file gives Error with null text, and a missing folder gives Error with
            // null files; the "*.xml" pattern keeps only d1.xml out of the two files.
            Assert.Equal(new[] { "Error:null", "Error:True", "OK:<x/>", "OK:d1.xml" }, results.OrderBy(s => s));
            Directory.Delete(root, true);
        }
    }
}
