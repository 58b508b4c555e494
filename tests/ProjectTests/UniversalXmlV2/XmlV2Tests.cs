/*
 * Stores a patient tree through the UniversalXmlV2 node and store classes in a temporary folder
 * and loads it back. Equality of the XmlSerializer output serves as a deep comparison, and
 * comments and relations are checked separately. The tests also cover the V0000000-style folder
 * and file layout, updates that rewrite only changed values, child removal, and the external text
 * format for matrix cells. xUnit builds a new instance per test, so each test gets its own folder
 * and the cs-CZ culture. Dispose restores the culture and deletes the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using UniversalDataV3.Comments;
using UniversalDataV3.Node;
using UniversalDataV3.Relations;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesOthers;
using UniversalXmlV2.Main;
using UniversalXmlV2.Node;
using Xunit;
using T = UniversalDataV3.Constants.ConstantTypes.EnumDataValueType;

namespace ProjectTests.UniversalXmlV2Tests
{
    public class XmlV2Tests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, which Dispose removes.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "xmlv2-" + Guid.NewGuid().ToString("N"));
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public XmlV2Tests() { Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ"); }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        /// <summary>Patient (DateTime set, Valid never set, as 013 CreatePatient) with a group, comments, relations and a list of values.</summary>
        static DataValueInfoPatient Tree()
        {
            // Valid is left unset here, so ValidSpecified must still be false after loading.
            var patient = new DataValueInfoPatient("Patient") { DateTime = new DateTime(2015, 1, 17, 10, 20, 30, 123) };
            var basic = patient.InfoGroups.GetOrCreate("Basic");
            basic.Items.GetOrCreate<DataValuePrimitiveString>("NameFirst").Value = "Jan";
            basic.Items.GetOrCreate<DataValuePrimitiveString>("LastName").Value = "Novák";
            patient.Comments.Add(new CommentItem { Key = "k", Value = "note", Level = 2, DateTime = new DateTime(2015, 2, 3) });
            foreach (string name in new[] { "R0", "R1" })
            {
                var relation = new Relation { Name = name, DateTimeFrom = new DateTime(2015, 1, 1), DateTimeTo = new DateTime(2016, 1, 1) };
                relation.AddPathItemsFrom(new PathItem { type = T.Patient, name = "Patient" }, false);
                relation.AddPathItemsTo(new PathItem { type = T.Items, name = name }, false);
                patient.Relations.Add(relation);
            }
            // Add returns the added item, which allows the chain Visit → Measure → Dev → S1 → L.
            // List() walks back down the same chain through index 0 at each level.
            var list = patient.Items.Add(new DataValueInfoVisit("Visit")).Items.Add(new DataValueInfoMeasure("Measure"))
                .Items.Add(new DataValueInfoDevice("Dev")).Items.Add(new DataValueInfoSet("S1")).Items.Add(new DataValueInfoList("L"));
            list.Items.Add(new DataValuePrimitiveInt32("A", 5));
            list.Items.Add(new DataValuePrimitiveDouble("D", 2.5) { DateTime = new DateTime(2015, 1, 17), Valid = true });
            list.Items.Add(new DataValuePoint2DDouble("P", 0.25, -1));
            list.Items.Add(new DataValueListBool("LB", new[] { true, false }));
            list.Items.Add(new DataValueListDouble("LD", new[] { 1.5, 2.5 }));
            list.Items.Add(new DataValueListString("LS", new string[0]));
            list.Items.Add(new DataValueMatrix2DDouble("M", new[,] { { 1.5, 2 }, { 3, 4.25 } }));
            list.Items.Add(new DataValueMatrix2DString("MS", new[,] { { "a", "b;c" } }));
            list.Items.Add(new DataValueDateTime("DT", new DateTime(2015, 1, 17, 8, 0, 0)));
            // The half millisecond checks that fractions of a millisecond survive storage.
            list.Items.Add(new DataValueTimeSpan("TS", TimeSpan.FromMilliseconds(62500.5)));
            list.Items.Add(new DataValueVersion("V", 1, 2, 3, 4));
            list.Items.Add(new DataValueGraphicsColor("C") { Red = 10, Green = 20, Blue = 30 });
            // A comment on the last value checks that comments are kept for values, not only for
            // the patient.
            list.Items.All.Last().Comments.Add(new CommentItem { Key = "c", Value = "color", Level = 1, DateTime = new DateTime(2015, 2, 4) });
            return patient;
        }

        /// <summary>
        /// Two trees count as equal when their XmlSerializer texts match.
        /// </summary>
        static string Xml(DataValueInfoPatient patient)
        {
            var sw = new StringWriter();
            new XmlSerializer(typeof(DataValueInfoPatient)).Serialize(sw, patient);
            return sw.ToString();
        }

        /// <summary>
        /// Follows index 0 through five nested Items levels to reach list L.
        /// </summary>
        static DataValueInfoList List(DataValueInfoPatient p) => p.Items.All[0].Items.All[0].Items.All[0].Items.All[0].Items.All[0];

        static void AssertSideParts(DataValueInfoPatient expected, DataValueInfoPatient actual)
        {
            // Comments are compared through their ToString texts joined with '|'.
            string Comments(DataValueExtBase v) => string.Join("|", v.Comments.Comments.Select(c => c.ToString()));
            Assert.Equal(Comments(expected), Comments(actual));
            Assert.Equal(Comments(List(expected).Items.All.Last()), Comments(List(actual).Items.All.Last()));
            Assert.Equal(new[] { "R0", "R1" }, actual.Relations.All.Select(r => r.Name));
            PathItem from = actual.Relations.All[1].PathItemsFrom.Single(), to = actual.Relations.All[1].PathItemsTo.Single();
            Assert.Equal(new object[] { T.Patient, "Patient", T.Items, "R1" }, new object[] { from.type, from.name, to.type, to.name });
            Assert.Equal(new DateTime(2016, 1, 1), actual.Relations.All[1].DateTimeTo);
        }

        /// <summary>
        /// Each of the six levels, from the patient to list L, is a folder V0000000 with an Items
        /// subfolder; the result is list L's Items folder.
        /// </summary>
        static string ListDir(string dir) => Path.Combine(dir, "V0000000", "Items", "V0000000", "Items", "V0000000", "Items", "V0000000", "Items", "V0000000", "Items", "V0000000", "Items");

        [Fact]
        public void TreeAddedToRootNodeLoadsBackEqual()
        {
            DataValueInfoPatient patient = Tree();
            var root = new DataNodeXmlRoot(dir);
            root.AddChild(patient);
            root.AddChild(new DataValuePrimitiveString("Note", "x"));

            // Item 6 is matrix M, whose cells go to a separate V0000006.dat file next to its XML
            // file.
            Assert.True(File.Exists(Path.Combine(ListDir(dir), "V0000006.dat")));
            DataNodeBase[] children = new DataNodeXmlRoot(dir).GetChildren();
            Assert.Equal(2, children.Length);
            Assert.Equal("x", ((DataValuePrimitiveString)children[1].Value).Value);
            DataNodeBase node = children[0];
            Assert.Equal(DataNodeBase.EnumType.Patient, node.Type);
            // GetChildren gives shallow nodes: the patient's Items stay empty until Load, while
            // ChildrenCount still reports the single Visit folder.
            Assert.Empty(((DataValueInfoPatient)node.Value).ItemsAllBase);
            Assert.Equal(1u, node.ChildrenCount());
            Assert.Equal(1u, new DataNodeXml(Path.Combine(dir, "V0000000"), false).ChildrenCount());
            node.Load();
            var back = (DataValueInfoPatient)node.Value;
            // After Load, the whole tree serializes identically to the original one.
            Assert.Equal(Xml(patient), Xml(back));
            AssertSideParts(patient, back);
            Assert.Equal(4.25, ((DataValueMatrix2DDouble)List(back).Items.All[6]).Values[1, 1]);
            Assert.False(back.ValidSpecified);
            Assert.False(back.ChangeGlobal);

            // LoadMany with true loads both root children fully, in folder order.
            var many = DataStoreXml.GetInstance().LoadMany(dir, true);
            Assert.Equal(2, many.Count);
            Assert.Equal(Xml(back), Xml((DataValueInfoPatient)many[0]));

            // 625005000 ticks is 62500.5 ms. The value is written under cs-CZ and read under
            // en-US, and the range allows for rounding of the fraction.
            root.AddChild(new DataValueTimeSpan("F", TimeSpan.FromTicks(625005000)));
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Assert.InRange(((DataValueTimeSpan)new DataNodeXmlRoot(dir).GetChildren()[2].Value).Value.TotalMilliseconds, 62500, 62501);
        }

        [Fact]
        public void UpdateRewritesOnlyChangedValues()
        {
            IDataStoreXml store = DataStoreXml.GetInstance();
            // Index 0 places the patient in folder V0000000.
            store.Save(dir, Tree(), 0);
            var node = new DataNodeXml(Path.Combine(dir, "V0000000"));
            node.Load();
            var patient = (DataValueInfoPatient)node.Value;
            var old = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            // Every file is back-dated, so any file the update rewrites shows a different write
            // time.
            foreach (string f in files) File.SetLastWriteTimeUtc(f, old);

            ((DataValuePrimitiveInt32)List(patient).Items.All[0]).Value = 7;
            node.Update();

            // relations carry no change flag: a high value rewrites them on every update
            Assert.Equal(new[] { Path.Combine(ListDir(dir), "V0000000.xml") },
                files.Where(f => File.GetLastWriteTimeUtc(f) != old && Path.GetFileName(Path.GetDirectoryName(f)) != "Relations"));
            var back = (DataValueInfoPatient)store.Load(dir, 0, true);
            Assert.Equal(7, ((DataValuePrimitiveInt32)List(back).Items.All[0]).Value);
            Assert.Equal(Xml(patient), Xml(back));

            // Replacing the relations array is written by the next Update.
            patient.Relations.All = new[] { new Relation { Name = "e" } };
            node.Update();
            Assert.Equal("e", ((DataValueInfoPatient)store.Load(dir, 0, true)).Relations.All.Single().Name);

            // after an update the store saves whole values again: a loaded (unchanged) patient added as a child is written
            new DataNodeXmlRoot(dir).AddChild(back);
            // The loaded patient goes to index 1, so its folder is V0000001 with a Value.xml
            // inside.
            Assert.True(File.Exists(Path.Combine(dir, "V0000001", "Value.xml")));
        }

        [Fact]
        public void RemoveChildDeletesTheFolderOrTheFileWithItsSideFiles()
        {
            var root = new DataNodeXmlRoot(dir);
            // A device holds items, so it gets a folder (V0000000). The matrix at index 1 gets
            // .xml, .dat and .cmt files for its value, cells and comment.
            DataNodeBase high = root.AddChild(new DataValueInfoDevice("Dev"));
            var matrix = new DataValueMatrix2DInt32("M", new[,] { { 1, 2 } });
            matrix.Comments.Add(new CommentItem { Key = "k", Value = "v", DateTime = DateTime.Today });
            DataNodeBase plain = root.AddChild(matrix);
            Assert.Equal(new[] { "V0000000", "V0000001.cmt", "V0000001.dat", "V0000001.xml" }, Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n));
            root.RemoveChild(plain);
            root.RemoveChild(high);
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void MatrixCellsInTextFormAreInvariantRowsSplitBySemicolons()
        {
            IDataStoreXml store = DataStoreXml.GetInstance();
            // StoreValuesType is reached by reflection because IDataStoreXml does not expose it.
            // GetInstance returns a shared store, so the finally block sets the format back to
            // ExernalBinary.
            PropertyInfo format = store.GetType().GetProperty("StoreValuesType");
            try
            {
                format.SetValue(store, Enum.Parse(format.PropertyType, "ExternalText"));
                Directory.CreateDirectory(dir);
                store.Save(dir, new DataValueMatrix2DDouble("M", new[,] { { 1.5, 2 }, { 3, 4.25 } }), 1);
                Assert.Equal(new[] { "1.5;3", "2;4.25" }, File.ReadAllLines(Path.Combine(dir, "V0000001.dat")));
                // Loading by the file name "V0000001" reads the text cells back into the same
                // matrix.
                Assert.Equal(4.25, ((DataValueMatrix2DDouble)store.Load(dir, "V0000001", true)).Values[1, 1]);
            }
            finally { format.SetValue(store, Enum.Parse(format.PropertyType, "ExernalBinary")); }
        }
    }
}
