/*
 * Runs StorageMain against a fresh temporary folder per test: creating patients, saving devices
 * under them, reading them back through SearchByLINQ, backup and restore, the MatlabMain entry
 * points, CSV export, conversion from the WebOld and V2 formats, and profile setup files. Tests
 * that open modal dialogs start a WinForms Timer before the blocking call; its ticks, delivered by
 * the dialog's message loop, find the visible dialog, fill it in and click its accept button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvtaDor.DialogsWPF;
using EvtaDor.Xml;
using UniversalDataV3;
using UniversalDataV3.Compare;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesItems;
using UniversalStorageMainWIN.PelbevikScreen;
using UniversalStorageV3;
using UniversalStorageV3.Convert;
using UniversalStorageV3.ExportImport;
using UniversalStorageV3.Main;
using UniversalStorageV3.Viewer;
using Xunit;
using Old = DataUniversalWebOld.Values;
using T = UniversalDataV3.Node.DataNodeBase.EnumType;

namespace ProjectTests.UniversalStorageV3Tests
{
    /// <summary>
    /// The storage's jobs on temp folders. The search and save steps show WPF progress windows in the
    /// program; here the search gets a progress that shows nothing and the device node is written
    /// as the progress worker writes it (Save).
    /// </summary>
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// The Guid makes each test's folder unique, and xUnit creates a new instance per test and
        /// calls Dispose after it, so no saved data carries over between tests.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N"));
        public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

        /// <summary>
        /// StopSignal is always false, so a search given this progress runs to the end.
        /// </summary>
        class NoProgress : IUseProgressActivity
        {
            public void Items(uint items) { }
            public void Start() { }
            public void ItemActual(uint item) { }
            public void ItemActual(uint item, string text) { }
            public bool StopSignal { get { return false; } }
            public void Hide() { }
        }

        StorageMain Open(string profile = "P")
        {
            // Setting TotalPath and ProfileName is enough to create and read the profile's setup
            // files under the temp folder, as the profile test checks.
            var storage = new StorageMain { TotalPath = dir, ProfileName = profile };
            // The private iProgressActivity field is replaced by reflection; if it were renamed,
            // GetField would return null and SetValue would throw NullReferenceException.
            typeof(StorageMain).GetField("iProgressActivity", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(storage, new NoProgress());
            return storage;
        }

        static DataValueInfoDevice Device(string name, params DataValueExtBase[] values)
        {
            // Every device has the same fixed time, is marked valid and holds one set S with one
            // list L; the MatlabMain and export tests address values by those names.
            var device = new DataValueInfoDevice(name) { DateTime = new DateTime(2015, 3, 2, 10, 20, 30), Valid = true };
            var list = device.Items.Add(new DataValueInfoSet("S")).Items.Add(new DataValueInfoList("L"));
            foreach (var v in values) list.Items.Add(v);
            return device;
        }

        static void Save(StorageMain storage, DataNodeBase patient, DataValueInfoDevice device) => storage.CreateDeviceNode(patient, device).Save();

        /// <summary>
        /// Maps search results to the names of the values their nodes hold, in result order.
        /// </summary>
        static string[] Names(StorageDataValueInfo[] found) => found.Select(f => f.value.dataNode.Value.Name).ToArray();

        [Fact]
        public void SaveOfADeviceGoesUnderThePatientsMeasureOnDisk()
        {
            var storage = Open();
            // CreatePatient returns the measure node created below the new patient and its visit,
            // not the patient node.
            DataNodeBase measure = storage.CreatePatient("Jan", "Novak", "Dr X");
            Assert.Equal(T.Measure, measure.Type);
            // With the last flag true, a partial last name finds nothing, and the result is null
            // rather than an empty array.
            Assert.Null(storage.GetPetients("Jan", "Nova", true));
            StorageDataValueInfo patient = Assert.Single(storage.GetPetients("Jan", "Novak", true));
            Save(storage, patient.value.dataNode, Device("Dev", new DataValueMatrix2DByte("M", new byte[,] { { 1, 2 }, { 3, 4 } })));

            // A second StorageMain over the same folder can only see the device if Save wrote it
            // to disk.
            StorageMain again = Open();
            string data = ((UniversalXmlV3.Node.DataNodeXmlBase)again.DataNodeRoot).DirName;
            StorageDataValueInfo device = Assert.Single(again.SearchByLINQ(again.DataNodeRoot, T.Device, null, StorageMain.EnumSearchByLINQParams.LoadData));
            // The path lists the ancestors nearest first, from the measure up to the root.
            Assert.Equal(new[] { T.Measure, T.Visit, T.Patient, T.Root }, device.path.Select(p => p.dataNode.Type).ToArray());
            Assert.Equal("Novak", Opravy.GetNameLast(((DataValueInfoPatient)device.GetPathNodeType(T.Patient).dataValue).InfoGroups.Get("Basic")));
            var matrix = (DataValueMatrix2DByte)((DataValueInfoDevice)device.value.dataValue).Items[0].Items[0].Items[0];
            Assert.Equal(new byte[,] { { 1, 2 }, { 3, 4 } }, matrix.Values);
            // The device's folder lies inside the root's data folder.
            Assert.StartsWith(Path.Combine(data, ""), ((UniversalXmlV3.Node.DataNodeXmlBase)device.value.dataNode).DirName);

            // The data folder is deleted between backup and restore, so finding the device again
            // shows Restore rebuilt it from the backup.
            again.BackUp(Path.Combine(dir, "backup"));
            Directory.Delete(data, true);
            again.Restore(Path.Combine(dir, "backup"));
            Assert.Single(again.SearchByLINQ(again.DataNodeRoot, T.Device));
        }

        [Fact]
        public void MatlabStartedOnTheGraphsTabReadsTheLastProfilesDevicesBySetListAndDataIndexOrName()
        {
            var storage = Open("M");
            // MatlabMain opens its own storage from the last used profile; writing that file with
            // profile M and no asking keeps it off the profile dialog.
            XmlSerialization.ClassToXmlFile(Path.Combine(dir, "Profiles"), "LastUsedProfile.xml", new SetupLastUsedProfile { lastUsedNameOfProfile = "M", askForNameOfProfile = false });
            Save(storage, storage.CreatePatient("Jan", "Novak"), Device("Dev", new DataValuePrimitiveDouble("A", 2.5), new DataValueListDouble("B", new[] { 1.5, -2 }) { DateTime = new DateTime(2015, 3, 2) },
                new DataValueMatrix2DByte("M", new byte[,] { { 1, 2 } }), new DataValueItemsTimeSpanPrimitiveDouble("Ser", new[] { new ItemTimeSpanPrimitiveDouble(0.5, TimeSpan.FromSeconds(2)) })));
            string setupDirBase = Constants.SetupDirBase;
            // SetupDirBase is static, so it points at the temp folder only inside try and is put
            // back in finally.
            Constants.SetupDirBase = dir;
            try
            {
                UniversalStorageMainWIN.Histogram.Histogram01.Test01();
                Assert.True(UniversalStorage.MatlabV1.MatlabMain.SetPatientActive("Jan", "Novak"));
                Assert.Equal(1, UniversalStorage.MatlabV1.MatlabMain.SelectDevicesByName("Dev"));
                Assert.Equal(2.5, UniversalStorage.MatlabV1.MatlabMain.GetDataValue("S", "L", "A"));
                // Numeric arguments are indexes, zero-based at this point: set 0, list 0, data 1
                // is B, returned as a double array.
                Assert.Equal(new[] { 1.5, -2 }, UniversalStorage.MatlabV1.MatlabMain.GetDataValue(0.0, 0.0, 1.0));
                // The byte matrix comes back as a double matrix of the same shape.
                Assert.Equal(new double[,] { { 1, 2 } }, UniversalStorage.MatlabV1.MatlabMain.GetDataValue("S", "L", "M"));
                // A time series comes back as rows of time in seconds then value: 2 s and 0.5 give
                // the row {2, 0.5}.
                Assert.Equal(new double[,] { { 2, 0.5 } }, UniversalStorage.MatlabV1.MatlabMain.GetDataValue("S", "L", "Ser"));
                // a data item without a time is valid too
                var info = UniversalStorage.MatlabV1.MatlabMain.GetDataInfo("S", "L", "A");
                Assert.Equal(new object[] { "A", true, new DateTime(2015, 3, 2) }, new object[] { info.name, info.valid, UniversalStorage.MatlabV1.MatlabMain.GetDataInfo(0.0, 0.0, 1.0).time });
                // After SetIndexFrom(1) indexes are one-based, so data index 2 is B; finally
                // resets it to 0 so the setting does not carry into other tests.
                UniversalStorage.MatlabV1.MatlabMain.SetIndexFrom(1);
                Assert.Equal("B", UniversalStorage.MatlabV1.MatlabMain.GetDataName("S", "L", 2));
            }
            finally
            {
                UniversalStorage.MatlabV1.MatlabMain.SetIndexFrom(0);
                Constants.SetupDirBase = setupDirBase;
            }
        }

        [Fact]
        public void LinqSearchYieldsTypesInRangeFilteredOnTheNodeOrItsAncestor()
        {
            var storage = Open();
            foreach (string name in new[] { "A", "B" })
            {
                // Patients A and B each get D1, and A also gets D2, so three devices exist across
                // two patients.
                DataNodeBase measure = storage.CreatePatient(new DataValueInfoPatient(name), "");
                Save(storage, measure, Device("D1"));
                if (name == "A") Save(storage, measure, Device("D2"));
            }
            DataNodeBase root = storage.DataNodeRoot;
            StorageDataValueInfo[] all = storage.SearchByLINQ(root, T.Device);
            // Results follow patients in creation order and devices in save order under each.
            Assert.Equal(new[] { "D1", "D2", "D1" }, Names(all));
            Assert.Equal(new[] { "A", "A", "B" }, all.Select(f => f.GetPathNodeType(T.Patient).dataValue.Name));
            // A filter keyed by an ancestor's type keeps devices whose patient is named B.
            Assert.Equal("D1", Names(storage.SearchByLINQ(root, T.Device, new Dictionary<T, string> { { T.Patient, "B" } }, StorageMain.EnumSearchByLINQParams.None)).Single());
            // A filter on the searched type itself matches the device's own name.
            Assert.Equal(new[] { "D1", "D1" }, Names(storage.SearchByLINQ(root, T.Device, new Dictionary<T, string> { { T.Device, "D1" } }, StorageMain.EnumSearchByLINQParams.None)));
            // Sets lie below devices, not on their path, so a DataSet filter removes every device.
            Assert.Empty(storage.SearchByLINQ(root, T.Device, new Dictionary<T, string> { { T.DataSet, "S" } }, StorageMain.EnumSearchByLINQParams.None));
            // Empty names with the flag false list every patient in creation order, so index 1 is
            // B.
            StorageDataValueInfo patientB = storage.GetPetients("", "", false)[1];
            Assert.Equal("B", patientB.value.dataValue.Name);
            Assert.Single(storage.SearchByLINQ(patientB.value.dataNode, T.Device));
            // SetLINQParams yields each node whose type lies between Patient and Measure, depth
            // first, so each patient is followed by its visit and measure.
            var range = storage.SetLINQParams(root, T.Patient, T.Measure, true).Cast<StorageDataValueInfo>().Select(f => f.value.dataNode.Type).ToArray();
            Assert.Equal(new[] { T.Patient, T.Visit, T.Measure, T.Patient, T.Visit, T.Measure }, range);
        }

        [Fact]
        public void ExportWritesEachByteMatrixAsCsvUnderPatientDeviceSetList()
        {
            var storage = Open();
            DataNodeBase measure = storage.CreatePatient("Jan", "Novak");
            var device = Device("Dev", new DataValueMatrix2DByte("M", new byte[,] { { 1, 2, 3 }, { 4, 5, 6 } }),
                new DataValueItemsTimeSpanPoint3DDouble("Accel", new[] { new ItemTimeSpanPoint3DDouble(1, 2, 3, TimeSpan.Zero) }));
            // The device's Basic Note text appears in parentheses in its export folder name.
            device.InfoGroups.GetOrCreate("Basic").Items.GetOrCreate<DataValuePrimitiveString>("Note").Value = "pozn";
            Save(storage, measure, device);
            // The Data search starts at the patient node and must find exactly one entry, whose
            // path gives the folder names below.
            StorageDataValueInfo found = Assert.Single(storage.SearchByLINQ(storage.GetPetients("Jan", "Novak", true)[0].value.dataNode, T.Data, null, StorageMain.EnumSearchByLINQParams.LoadData));

            string target = Path.Combine(dir, "export");
            // The target is passed with a trailing space, and the files are found under the name
            // without it.
            Export.DeviceToDirectory(target + " ", found);
            // Folders nest as Patient-<first last>, Device-<name> (<note>) [<time text>],
            // DataSet-<set>, DataList-<list>.
            string list = Path.Combine(target, "Patient-Jan Novak", "Device-Dev (pozn) [" + EvtaDor.Time.TimeUtil01.DateTimeToString(device.DateTime) + "]", "DataSet-S", "DataList-L");
            // Only the byte matrix becomes a file; the Accel series writes nothing into the list
            // folder.
            Assert.Equal(new[] { "Matrix-M.csv" }, Directory.GetFiles(list).Select(Path.GetFileName));
            // Each CSV line holds one second-index column read down the first index: the 2 by 3
            // matrix {{1,2,3},{4,5,6}} gives 1,4 then 2,5 then 3,6.
            Assert.Equal(new[] { "1,4", "2,5", "3,6" }, File.ReadAllLines(Path.Combine(list, "Matrix-M.csv")));
        }

        [Fact]
        public void WebOldDeviceConvertsToV3WithGroupsValuesAndSeries()
        {
            var old = new Old.DataValueInfoDevice("Dev") { DateTime = new DateTime(2014, 5, 6, 7, 8, 9) };
            var list = old.Items.Add(new Old.DataValueInfoSet("Set")).Items.Add(new Old.DataValueInfoList("List"));
            list.Add<Old.DataValuePrimitiveInt32>("I").Value = 7;
            list.Items.Add(new Old.DataValuePoint2DDouble("P", 1.5, -2));
            list.Items.Add(new Old.DataValueMatrix2DDouble("M", new double[,] { { 1.5, 2 }, { 3, 4.25 } }));
            list.Items.Add(new Old.DataValueMatrix3DInt32("M3"));
            list.Items.Add(new Old.DataValueVersion("V", 1, 2, 3, 4));
            list.Add<Old.DataValueItemsTimeSpanPrimitiveDouble>("Ser").AddValue(new DataUniversalWebOld.ValuesItems.ItemTimeSpanPrimitiveDouble(0.5, TimeSpan.FromMilliseconds(10)));
            var group = new DataUniversalWebOld.Others.InfoGroup("Basic");
            group.Add<Old.DataValuePrimitiveString>("Note").Value = "n";
            // The old model takes its info groups as a whole array through InfoGroupsXML.
            old.InfoGroups.InfoGroupsXML = new[] { group };

            // Convert returns the V3 device holding the converted groups, sets and values checked
            // below.
            DataValueInfoDevice device = WebOldToV3.Convert<DataValueInfoDevice>(old);
            Assert.Equal(new DateTime(2014, 5, 6, 7, 8, 9), device.DateTime);
            Assert.Equal("n", device.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>("Basic", "Note").Value);
            DataValueInfoList l = device.Items["Set"].Items["List"];
            // The 3D Int32 matrix M3 is missing from the converted list, while the other values
            // keep their order.
            Assert.Equal(new[] { "I", "P", "M", "V", "Ser" }, l.ItemsAllBase.Select(v => v.Name));
            Assert.Equal(7, ((DataValuePrimitiveInt32)l.Items["I"]).Value);
            Assert.Equal(-2, ((DataValuePoint2DDouble)l.Items["P"]).ValueY);
            Assert.Equal(4.25, ((DataValueMatrix2DDouble)l.Items["M"]).Values[1, 1]);
            Assert.Equal(3, ((UniversalDataV3.ValuesOthers.DataValueVersion)l.Items["V"]).Build);
            ItemTimeSpanPrimitiveDouble item = ((DataValueItemsTimeSpanPrimitiveDouble)l.Items["Ser"]).Values.Single();
            Assert.Equal(0.5, item.value);
            Assert.Equal(TimeSpan.FromMilliseconds(10), item.time);
        }

        [Fact]
        public void PelbevikScreenV2DevicesAreFoundMatchedRenamedAndWrittenToV3()
        {
            var storage = Open();
            // The private static storage field of PelbevikScreenConvert is set by reflection to
            // this test's StorageMain.
            typeof(PelbevikScreenConvert).GetField("storage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, storage);
            // The old data lives under a V2 root, which SearchByLINQ reads as well.
            DataNodeBase rootOld = new UniversalXmlV2.Node.DataNodeXmlRoot(Path.Combine(dir, "old"));
            DataNodeBase measureOld = PelbevikScreenConvert.CreatePatient(rootOld, "Jan", "Novak", "Dr");
            // Only the first device is named PelbevikScreen, so the name filter below must skip
            // the Other device.
            Save(storage, measureOld, Device("PelbevikScreen", new DataValuePrimitiveDouble("1 RC", 1), new DataValuePrimitiveDouble("X", 2)));
            Save(storage, measureOld, Device("Other", new DataValuePrimitiveDouble("1 RC", 3)));

            var found = storage.SearchByLINQ(rootOld, T.Device, new Dictionary<T, string> { { T.Device, "PelbevikScreen" } }, StorageMain.EnumSearchByLINQParams.LoadData);
            StorageDataValueInfo hes = Assert.Single(found);
            var patientOld = (DataValueInfoPatient)hes.GetPathNodeType(T.Patient).dataValue;
            DataNodeBase rootNew = new UniversalXmlV3.Node.DataNodeXmlRoot(Path.Combine(dir, "new"));
            // The new V3 root has no such patient yet, and the lookup returns null.
            Assert.Null(PelbevikScreenConvert.GetPetients(rootNew, "Jan", "Novak", true));
            // This overload takes the old patient's value to create the patient in the new root.
            DataNodeBase measureNew = PelbevikScreenConvert.CreatePatient(rootNew, patientOld);
            var device = (DataValueInfoDevice)hes.value.dataValue;
            // RenamePoints turns the name 1 RC into R1C0 and leaves X unchanged.
            PelbevikScreenConvert.RenamePoints(device);
            Save(storage, measureNew, device);

            Assert.Single(PelbevikScreenConvert.GetPetients(rootNew, "Jan", "Novak", true));
            // A fresh root object over the new folder reads back what Save wrote.
            StorageDataValueInfo written = Assert.Single(storage.SearchByLINQ(new UniversalXmlV3.Node.DataNodeXmlRoot(Path.Combine(dir, "new")), T.Device, null, StorageMain.EnumSearchByLINQParams.LoadData));
            Assert.Equal(new[] { "R1C0", "X" }, ((DataValueInfoDevice)written.value.dataValue).Items[0].Items[0].ItemsAllBase.Select(v => v.Name));
        }

        [Fact]
        public void PelbevikScreenConversionGivesANewPatientTheDateOfItsDevice()
        {
            var storage = Open();
            // The old database sits in a UniversalStotage folder under the folder the source
            // dialog returns.
            Save(storage, PelbevikScreenConvert.CreatePatient(new UniversalXmlV2.Node.DataNodeXmlRoot(Path.Combine(dir, "old", "UniversalStotage")), "Jan", "Novak", "Dr"), Device("PelbevikScreen"));
            // the two folder dialogs: source, then target
            var folders = new Queue<string>(new[] { Path.Combine(dir, "old"), Path.Combine(dir, "new") });
            // Each tick looks for a visible form whose type is named DialogForm, sets SelectedPath
            // on the FolderBrowserDialog held in its private owner field, clicks accept and stops
            // once both folders are used; this depends on the runtime's own dialog classes.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                if (dlg == null) return;
                ((FolderBrowserDialog)dlg.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).SelectedPath = folders.Dequeue();
                ((Button)dlg.AcceptButton).PerformClick();
                if (folders.Count == 0) timer.Stop();
            };
            timer.Start();
            // the device is saved behind a WPF progress window, which Mono lacks; the patient is written before it
            Assert.Throws<TypeLoadException>(() => PelbevikScreenConvert.ConverV2ToV3(storage));
            // The patient exists in the new root even though the call threw, and it carries the
            // device's time rather than the time of the conversion.
            StorageDataValueInfo patient = Assert.Single(storage.SearchByLINQ(new UniversalXmlV3.Node.DataNodeXmlRoot(Path.Combine(dir, "new", "UniversalStotage")), T.Patient));
            Assert.Equal(new DateTime(2015, 3, 2, 10, 20, 30), patient.value.dataValue.DateTime);
        }

        [Fact]
        public void ProfileSettingsAndLastUsedProfileAreWrittenAndRead()
        {
            StorageMain first = Open("Lab");
            string profile = Path.Combine(dir, "Profiles", "Lab");
            // Opening a profile alone writes both setup files in its folder.
            Assert.True(File.Exists(Path.Combine(profile, "StorageSetupGlobal.xml")) && File.Exists(Path.Combine(profile, "StorageSetupExport.xml")));
            // By default the database is a V3 root in DefaultDB/UniversalStotage.
            Assert.Equal(Path.Combine(dir, "DefaultDB", "UniversalStotage"), Assert.IsType<UniversalXmlV3.Node.DataNodeXmlRoot>(first.DataNodeRoot).DirName);
            // These settings point the database at data with no default subfolder and switch to
            // version 2, then SetupSave writes them.
            first.SetupGlobal.xmlDatabaseDir = Path.Combine(dir, "data");
            first.SetupGlobal.xmlDefaultSubDir = false;
            first.SetupGlobal.version = Constants.EnumStorageVersion.Version2;
            first.SetupExportImport.lastExportDir = "last";
            first.SetupSave();

            StorageMain second = Open("Lab");
            // Reopening the same profile reads them back, so the root becomes a V2 root directly
            // at the data folder.
            Assert.Equal(Path.Combine(dir, "data"), Assert.IsType<UniversalXmlV2.Node.DataNodeXmlRoot>(second.DataNodeRoot).DirName);
            Assert.Equal("last", second.SetupExportImport.lastExportDir);
            Assert.Equal(new[] { "Default", "Lab" }, second.GetAllProfiles());

            // a blank name asks (LastUsedProfile: ask) in a combo of the profiles; a new name gets a folder
            var timer = new Timer { Interval = 50 };
            // The handler stops the timer on its first find, so it answers only one dialog; it
            // records the offered names and types a new one.
            string[] offered = null;
            timer.Tick += (s, e) =>
            {
                var dlg = Application.OpenForms.OfType<EvtaDor.Dialogs.DlgSimpleComboBox>().FirstOrDefault(f => f.Visible);
                if (dlg == null) return;
                timer.Stop();
                var combo = dlg.Controls.OfType<ComboBox>().Single();
                offered = combo.Items.Cast<string>().ToArray();
                combo.Text = "Home";
                ((Button)dlg.AcceptButton).PerformClick();
            };
            timer.Start();
            Assert.Equal("Home", Open("").ProfileName);
            // The combo offered only the profiles that existed before, not the new name.
            Assert.Equal(new[] { "Default", "Lab" }, offered);
            Assert.True(Directory.Exists(Path.Combine(dir, "Profiles", "Home")));
            // The chosen name was stored as the last used profile; with asking turned off, a blank
            // name then opens it without a dialog.
            var last = XmlSerialization.XmlFileToClass<SetupLastUsedProfile>(Path.Combine(dir, "Profiles"), "LastUsedProfile.xml");
            Assert.Equal("Home", last.lastUsedNameOfProfile);
            last.askForNameOfProfile = false;
            XmlSerialization.ClassToXmlFile(Path.Combine(dir, "Profiles"), "LastUsedProfile.xml", last);
            Assert.Equal("Home", Open("").ProfileName);
        }

        [Fact]
        public void DlgItemsFormListsStringItemsAndWritesEditsOnOk()
        {
            var patient = new DataValueInfoPatient("P");
            InfoGroup basic = patient.InfoGroups.Add("Basic");
            basic.Items.GetOrCreate<DataValuePrimitiveString>("NameFirst").Value = "Jan";
            basic.Items.GetOrCreate<DataValuePrimitiveInt32>("Age").Value = 40;
            patient.InfoGroups.Add("Doctor").Items.GetOrCreate<DataValuePrimitiveString>("Note").Value = "a";
            // The form takes the patient's info groups and shows them in a PropertyGrid.
            var form = new DlgItemsForm { Infos = patient.InfoGroups };
            string[] rows = null;
            // Shown fires inside ShowDialog, so the handler reads and edits the grid and clicks OK
            // while the modal loop runs.
            form.Shown += (s, e) =>
            {
                // The grid's SelectedObject describes its rows through ICustomTypeDescriptor, one
                // property per shown item.
                var bag = (System.ComponentModel.ICustomTypeDescriptor)form.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                var props = bag.GetProperties(new Attribute[0]).Cast<System.ComponentModel.PropertyDescriptor>().ToArray();
                rows = props.Select(p => p.Category + "/" + p.GetValue(bag)).ToArray();
                props[0].SetValue(bag, "Petr");
                form.Controls.OfType<Button>().Single(b => b.Name == "buttonOK").PerformClick();
            };
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            // Only the two string items appear; the Int32 Age item gets no row.
            Assert.Equal(2, rows.Length);
            // The second row holds the Doctor group's Note, so rows follow group order.
            Assert.Equal("/a", rows[1].Substring(rows[1].IndexOf('/')));
            // OK writes the edited first property back into the group's item, and Age keeps 40.
            Assert.Equal("Petr", basic.Items.Get<DataValuePrimitiveString>("NameFirst").Value);
            Assert.Equal(40, basic.Items.Get<DataValuePrimitiveInt32>("Age").Value);
        }
    }
}
