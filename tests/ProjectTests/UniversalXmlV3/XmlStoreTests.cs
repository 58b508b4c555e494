/*
 * Round-trip tests for an XML data store and the node layer built on it. Patient builds a sample
 * tree with five nested info levels above a list of eleven values of different kinds. The tests
 * save such trees into a temporary folder, load them back, and compare them through Compare plus
 * direct array checks. The store comes from GetInstance, so tests that change its progress handler
 * or value form restore them before they end. Other tests cover the matrix side file in each value
 * form, damaged or missing files, and node add, update and remove on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniversalDataV3.Compare;
using UniversalDataV3.Comments;
using UniversalDataV3.DataStore;
using UniversalDataV3.Node;
using UniversalDataV3.Relations;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesItems;
using UniversalXmlV3.Main;
using UniversalXmlV3.Node;
using Xunit;
using T = UniversalDataV3.Constants.ConstantTypes.EnumDataValueType;

namespace ProjectTests.UniversalXmlV3Tests
{
    /// <summary>One class: the store is one shared instance, so these tests run one after another.</summary>
    public class XmlStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own empty
        /// folder, and Dispose deletes it with all its contents.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "xmlv3-" + Guid.NewGuid().ToString("N"));
        public XmlStoreTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Builds a patient with two info groups, a comment and a relation, then a chain Visit,
        /// Measure, Dev, S, L. The list L holds eleven values in a fixed order that Values and
        /// AssertEqualTrees index by position.
        /// </summary>
        static DataValueInfoPatient Patient()
        {
            var patient = new DataValueInfoPatient("Novak Jan") { DateTime = new DateTime(2015, 1, 17, 10, 20, 30, 123), Valid = true };
            patient.InfoGroups.GetOrCreate("Basic").Items.GetOrCreate<DataValuePrimitiveString>("Note").Value = "pozn";
            patient.InfoGroups.GetOrCreate("Doctor").Items.Add(new DataValueListString("Names", new[] { "Dr A", "Dr B" }));
            patient.Comments.Add(new CommentItem { Key = "k", Value = "v", Level = 2, DateTime = new DateTime(2016, 2, 3, 4, 5, 6, 7) });
            var relation = new Relation { Name = "r", DateTimeFrom = new DateTime(2017, 1, 1), DateTimeTo = new DateTime(2018, 1, 1) };
            relation.AddPathItemsFrom(new PathItem { type = T.Patient, name = "Novak Jan" }, false);
            relation.AddPathItemsTo(new PathItem { type = T.Measure, name = "Measure" }, false);
            patient.Relations.Add(relation);
            // Each Items.Add returns the item it added, so the chain goes down one level per call
            // and list ends as the innermost L.
            var list = patient.Items.Add(new DataValueInfoVisit("Visit")).Items.Add(new DataValueInfoMeasure("Measure"))
                .Items.Add(new DataValueInfoDevice("Dev")).Items.Add(new DataValueInfoSet("S")).Items.Add(new DataValueInfoList("L"));
            var note = new DataValuePrimitiveString("Note", "text");
            note.Comments.Add(new CommentItem { Key = "c", Value = "on a value", DateTime = new DateTime(2016, 1, 1) });
            list.Items.Add(note);
            list.Items.Add(new DataValuePrimitiveInt32("A", 5));
            list.Items.Add(new DataValueListDouble("B", new[] { 1.5, -2.25 }));
            list.Items.Add(new DataValueItemsTimeSpanPrimitiveDouble("TS", new[] { new ItemTimeSpanPrimitiveDouble(1.5, TimeSpan.FromMilliseconds(10)), new ItemTimeSpanPrimitiveDouble(2.5, TimeSpan.FromMilliseconds(20)) }));
            list.Items.Add(new DataValueItemsTimeSpanPoint3DDouble("P3", new[] { new ItemTimeSpanPoint3DDouble(1, 2, 3, TimeSpan.FromSeconds(1)) }));
            var numbers = new DataValueItemsNumberPrimitiveDouble("N");
            numbers.AddValue(new ItemNumberPrimitiveDouble(0.5, 7));
            list.Items.Add(numbers);
            list.Items.Add(new DataValueMatrix2DDouble("M", new double[,] { { 1, 2, 3 }, { 4, 5, 6.5 } }));
            var field = new DataValueFieldBase("F") { Values = new byte[] { 1, 2, 255 } };
            list.Items.Add(field);
            list.Items.Add(new DataValueImageBytes("I", new byte[] { 9, 8, 7 }, "i.png"));
            var lines = new DataValueGraphicsLines("G");
            lines.Add(new DataValueGraphicsHelpPoint { x = 1.5f, y = 2f });
            lines.Add(new DataValueGraphicsHelpPoint { x = 3f, y = 4.25f });
            list.Items.Add(lines);
            list.Items.Add(new DataValueItemsTimeSpanPoint2DDouble("P2", new[] { new ItemTimeSpanPoint2DDouble(1.5, -2, TimeSpan.FromSeconds(1)) }));
            return patient;
        }

        /// <summary>
        /// Walks the first child five times, from patient to Visit, Measure, Dev, S and L. The
        /// first item at each level must be a DataValueHighBase or the cast throws, which holds
        /// only while that add order is kept.
        /// </summary>
        static DataValueExtBase[] Values(DataValueExtBase patient)
        {
            DataValueHighBase v = (DataValueHighBase)patient;
            for (int i = 0; i < 5; i++) v = (DataValueHighBase)v.ItemsAllBase[0];
            return v.ItemsAllBase;
        }

        static void AssertEqualTrees(DataValueExtBase expected, DataValueExtBase actual)
        {
            var diff = new List<CompareResult>();
            expected.Compare(actual, ref diff);
            Assert.Empty(diff);
            // The indices follow the add order in Patient: 2 is B, 6 is M, 7 is F, 8 is I, 9 is G,
            // and 0 is Note, which carries the value comment.
            DataValueExtBase[] a = Values(expected), b = Values(actual);
            Assert.Equal(((DataValueListDouble)a[2]).Values, ((DataValueListDouble)b[2]).Values);
            Assert.Equal(((DataValueMatrix2DDouble)a[6]).Values, ((DataValueMatrix2DDouble)b[6]).Values);
            Assert.Equal(((DataValueFieldBase)a[7]).Values, ((DataValueFieldBase)b[7]).Values);
            Assert.Equal(((DataValueImageBytes)a[8]).Value, ((DataValueImageBytes)b[8]).Value);
            // Only the y coordinates of the line points are compared.
            Assert.Equal(((DataValueGraphicsLines)a[9]).All.Select(p => p.y), ((DataValueGraphicsLines)b[9]).All.Select(p => p.y));
            Assert.Equal("on a value", b[0].Comments.Comments.Single().Value);
        }

        [Fact]
        public void PatientTreeSavedWithDataStoreXmlLoadsBackEqual()
        {
            var patient = Patient();
            IDataStoreXml store = DataStoreXml.GetInstance();
            int last = 0;
            // The handler keeps only the last reported number, so the check below sees the final
            // report of the save.
            DelegateEventProgress progress = n => last = n;
            store.OnEventProgress += progress;
            store.Save(dir, patient, 0);
            // The handler is removed before any assertion, so the shared store keeps no handler
            // into this test's local.
            store.OnEventProgress -= progress;
            Assert.Equal(int.MaxValue, last);
            Assert.True(File.Exists(Path.Combine(dir, "V0000000", "Relations", "V0000000.xml")));
            Assert.Equal(20, store.Items(dir));

            // The ushort cast picks the load by index rather than by file name (compare the string
            // "V0000009" below); true loads the whole subtree.
            var loaded = (DataValueInfoPatient)store.Load(dir, (ushort)0, true);
            AssertEqualTrees(patient, loaded);
            Assert.False(loaded.ChangeGlobal);
            Assert.Equal(new DateTime(2015, 1, 17, 10, 20, 30, 123), loaded.DateTime);
            Assert.Equal(new[] { "Dr A", "Dr B" }, loaded.InfoGroups.GetGroupAndItem<DataValueListString>("Doctor", "Names").Values);
            Assert.Equal("pozn", loaded.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>("Basic", "Note").Value);
            CommentItem c = loaded.Comments.Comments.Single();
            // Level is boxed as a byte, so the expected 2 must be cast to byte; a boxed int 2
            // would not equal it.
            Assert.Equal(new object[] { "k", "v", (byte)2, new DateTime(2016, 2, 3, 4, 5, 6, 7) }, new object[] { c.Key, c.Value, c.Level, c.DateTime });
            Relation r = loaded.Relations.All.Single();
            Assert.Equal(new[] { T.Patient, T.Measure }, new[] { r.PathItemsFrom.Single().type, r.PathItemsTo.Single().type });
            Assert.Equal(new DateTime(2018, 1, 1), r.DateTimeTo);

            // without all: the value and its info groups only
            var shallow = (DataValueInfoPatient)store.Load(dir, (ushort)0, false);
            Assert.Empty(shallow.ItemsAllBase);
            // Basic and Doctor are the two groups that Patient creates.
            Assert.Equal(2, shallow.InfoGroups.GetAll().Length);

            // a relation with empty path lists loads; a shorter list leaves no old relation file
            patient.Relations.Add(new Relation { Name = "e" });
            store.Save(dir, patient, 0);
            // The second relation has no path items, yet both relations come back after the second
            // save.
            Assert.Equal(2, ((DataValueInfoPatient)store.Load(dir, (ushort)0, true)).Relations.All.Length);
            // Keeping only relation "e" moves it to the first slot. A single loaded relation shows
            // that no file from the earlier, longer list was picked up.
            patient.Relations.All = new[] { patient.Relations.All[1] };
            store.Save(dir, patient, 0);
            Assert.Equal("e", ((DataValueInfoPatient)store.Load(dir, (ushort)0, true)).Relations.All.Single().Name);
        }

        [Fact]
        public void MatrixSideFileInEachValueForm()
        {
            var store = DataStoreXml.GetInstance();
            // The property is read from the runtime type by reflection, and Enum.ToObject turns
            // the plain int into its enum type without naming a member.
            var format = store.GetType().GetProperty("StoreValuesType");
            var matrix = new DataValueMatrix2DDouble("M", new double[,] { { 1.25, 2 }, { 3, 4 }, { 5, 6 } });
            // Form 1 runs first and form 0 last, so the file measured below comes from form 0.
            // Each save overwrites V0000000 because the single value sits at index 0.
            foreach (int form in new[] { 1, 0 })
            {
                format.SetValue(store, Enum.ToObject(format.PropertyType, form));
                store.Save(dir, new DataValueExtBase[] { matrix });
                var loaded = (DataValueMatrix2DDouble)store.LoadMany(dir, true).Single();
                Assert.Equal(matrix.Values, loaded.Values);
            }
            // Form 0 writes raw doubles: 3 × 2 cells × 8 bytes = 48 bytes.
            Assert.Equal(3 * 2 * 8, new FileInfo(Path.Combine(dir, "V0000000.dat")).Length);
            format.SetValue(store, Enum.ToObject(format.PropertyType, 1));
            store.Save(dir, new DataValueExtBase[] { matrix });
            // The form is set back to 0 before the assertions, so the shared store is left in form
            // 0 even if they fail.
            format.SetValue(store, Enum.ToObject(format.PropertyType, 0));
            // one row (y) per line, the x cells separated by ';'
            Assert.Equal(new[] { "1.25;3;5", "2;4;6" }, File.ReadAllLines(Path.Combine(dir, "V0000000.dat")));
            Assert.Contains("ValForm=\"ExtTxt\"", File.ReadAllText(Path.Combine(dir, "V0000000.xml")));
        }

        [Fact]
        public void BrokenOrMissingFilesLoadAsNullAndTheRestLoads()
        {
            var store = DataStoreXml.GetInstance();
            // The values get indices 0, 1 and 2, and only the matrix M writes a side file,
            // V0000001.dat.
            store.Save(dir, new DataValueExtBase[] { new DataValuePrimitiveInt32("A", 1), new DataValueMatrix2DDouble("M", new double[,] { { 1 } }), new DataValuePrimitiveInt32("C", 3) });
            // M's XML stays but its data is gone. The files for index 3 (unknown root element) and
            // index 4 (not XML) sit past the three saved values.
            File.Delete(Path.Combine(dir, "V0000001.dat"));
            File.WriteAllText(Path.Combine(dir, "V0000003.xml"), "<?xml version=\"1.0\"?><DVNoSuchType />");
            File.WriteAllText(Path.Combine(dir, "V0000004.xml"), "not xml");
            // Only A and C come back: the broken entries drop out without stopping the load of the
            // others.
            Assert.Equal(new[] { "A", "C" }, store.LoadMany(dir, true).Select(v => v.Name));
            Assert.Null(store.Load(dir, "V0000009", true));
        }

        [Fact]
        public void NodeTreeAddsListsUpdatesAndRemovesOnDisk()
        {
            var root = new DataNodeXmlRoot(dir);
            Assert.Equal(0u, root.ChildrenCount());
            var patient = root.AddChild(Patient());
            var visit = patient.AddChild(new DataValueInfoVisit("Visit2"));
            Assert.Equal("Visit2", visit.Value.Name);
            // children of the root lie in its folder, of others in Items/
            Assert.True(File.Exists(Path.Combine(dir, "V0000000", "Items", "V0000001", "Value.xml")));
            // Reading a fresh DataNodeXml over the patient folder counts Visit and Visit2 from
            // disk, not from the in-memory node.
            Assert.Equal(2u, new DataNodeXml(Path.Combine(dir, "V0000000"), false).ChildrenCount());
            Assert.Null(patient.AddChild(new DataValueInfoVisit("VisitX"), DataNodeBase.EnumAddChildType.AddToChildren));

            // The root's single child is the patient, and two first-child steps reach Visit, then
            // Measure.
            var measure = root.GetChildren().Single().GetChild(0).GetChild(0);
            Assert.Equal("Measure", measure.Value.Name);
            Assert.Null(root.GetChild(1));
            // The created node is written only once Value is set and Save runs, and it lists after
            // the existing Dev.
            var device = measure.CreateChild(DataNodeBase.EnumAddChildType.UpdateChildParents);
            device.Value = new DataValueInfoDevice("Dev2");
            device.Save();
            Assert.Equal(new[] { "Dev", "Dev2" }, measure.GetChildren().Select(n => n.Value.Name));

            // edit: Update rewrites only changed values; an AddChild after it writes its value again
            var loaded = root.GetChild(0);
            loaded.Load();
            Assert.Equal(11, Values(loaded.Value).Length);
            // The patient folder, then Items/V0000000 five times (Visit, Measure, Dev, S, L),
            // ending in L's Items folder, where the eleven values lie as V000000n files.
            string listDir = Path.Combine(dir, "V0000000", "Items", "V0000000", "Items", "V0000000", "Items", "V0000000", "Items", "V0000000", "Items", "V0000000", "Items");
            // The marker on A's file shows whether Update rewrote that file.
            File.AppendAllText(Path.Combine(listDir, "V0000001.xml"), "<!-- untouched -->");
            ((DataValuePrimitiveString)Values(loaded.Value)[0]).Value = "edited";
            loaded.Update();
            Assert.EndsWith("<!-- untouched -->", File.ReadAllText(Path.Combine(listDir, "V0000001.xml")));
            Assert.Contains("edited", File.ReadAllText(Path.Combine(listDir, "V0000000.xml")));
            var visit3 = loaded.AddChild(new DataValueInfoVisit("Visit3") { ChangeGlobal = false });
            // A fresh node over DirName reads Visit3 from disk, so this checks the written file,
            // not the in-memory value.
            Assert.Equal("Visit3", new DataNodeXml(((DataNodeXml)visit3).DirName).Value.Name);

            // remove a value stored as a file: its .xml/.cmt/.dat go, the siblings stay
            var listNode = loaded.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0);
            // The array is taken before any removal, so values[6] is still the matrix M after Note
            // is removed.
            var values = listNode.GetChildren();
            listNode.RemoveChild(values[0]);
            values[6].Delete();
            Assert.Equal(new[] { "A", "B", "TS", "P3", "N", "F", "I", "G", "P2" }, listNode.GetChildren().Select(n => n.Value.Name));
            // V0000000.cmt is Note's comment file and V0000006.dat is M's data file.
            Assert.False(File.Exists(Path.Combine(listDir, "V0000000.cmt")) || File.Exists(Path.Combine(listDir, "V0000006.dat")));
            // a folder child goes with its subtree
            root.RemoveChild(root.GetChild(0));
            Assert.Empty(root.GetChildren());
        }
    }
}
