/*
 * Exercises the UniversalDataV3 model on in-memory trees built by Tree(): levels from patient down
 * to value lists carry info groups and change flags, DataNodeMemory wraps them as navigable nodes,
 * and MeasureData records values set by set and reads them back from a device. Further tests pin
 * value text under a comma-decimal culture, field-wise compare and deep clone, the mapping from
 * each stored class to its DataValueType tag, and XmlSerializer round trips through RoundTrip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using UniversalDataV3;
using UniversalDataV3.Compare;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Measure;
using UniversalDataV3.Node;
using UniversalDataV3.NodeMemory;
using UniversalDataV3.Others;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesItems;
using UniversalDataV3.ValuesOthers;
using Xunit;
using Basic = UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems;
using T = UniversalDataV3.Constants.ConstantTypes.EnumDataValueType;

namespace ProjectTests.UniversalDataV3Tests
{
    public class DataModelTests
    {
        /// <summary>Patient → visit → measure → device → set → list, as 013 and 005 build it.</summary>
        static DataValueInfoPatient Tree()
        {
            var patient = new DataValueInfoPatient("Patient") { DateTime = new DateTime(2015, 1, 17, 10, 20, 30, 123) };
            // The patient gets one info group holding four string items, which is why CountTotal
            // later reads 4: it counts items across groups, not groups.
            var basic = patient.InfoGroups.GetOrCreate(ConstantItems.Patient.InfoGroups.Basic);
            basic.Items.GetOrCreate<DataValuePrimitiveString>(Basic.NameFirst).Value = "Jan";
            basic.Items.GetOrCreate<DataValuePrimitiveString>(Basic.LastName).Value = "Novak";
            basic.Items.GetOrCreate<DataValuePrimitiveString>(Basic.Ident).Value = "1970";
            basic.Items.GetOrCreate<DataValuePrimitiveString>(Basic.Note).Value = "pozn";
            // Items.Add returns the added item with its own type, so the chain descends through
            // visit and measure and ends on the device.
            var device = patient.Items.Add(new DataValueInfoVisit("Visit")).Items.Add(new DataValueInfoMeasure("Measure")).Items.Add(new DataValueInfoDevice("Dev"));
            var list = device.Items.Add(new DataValueInfoSet("S1")).Items.Add(new DataValueInfoList("L"));
            // The list ends with two values, an Int32 A and a double list B; the node walk below
            // reaches A as its leaf because it comes first.
            list.Items.Add(new DataValuePrimitiveInt32("A", 5));
            list.Items.Add(new DataValueListDouble("B", new[] { 1.5, 2.5 }));
            return patient;
        }

        [Fact]
        public void TreeOfLevelsHoldsInfoGroupsAndTracksChanges()
        {
            var patient = Tree();
            Assert.True(patient.IsInfoItem);
            Assert.Equal(T.Patient, patient.DataType);
            Assert.Equal(4, patient.InfoGroups.CountTotal);
            Assert.Equal("1970", patient.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>("Basic", Basic.Ident).Value);
            // An unknown group name yields null rather than an exception.
            Assert.Null(patient.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>("Missing", Basic.Ident));
            // Items takes either an index or a name; the three [0] steps pass visit, measure and
            // device.
            var list = patient.Items[0].Items[0].Items[0].Items["S1"].Items["L"];
            Assert.Equal(5, list.Items.Get<DataValuePrimitiveInt32>("A").Value);
            Assert.False(list.Items[0].IsInfoItem);

            // Clearing ChangeGlobal and then editing an info-group string raises ChangeGlobal but
            // leaves ChangeData false, so info edits are tracked apart from data edits.
            patient.ChangeGlobal = false;
            Assert.False(patient.ChangeGlobal);
            patient.InfoGroups.Get("Basic").Items.Get<DataValuePrimitiveString>(Basic.Note).Value = "nova";
            Assert.True(patient.ChangeGlobal);
            Assert.False(patient.ChangeData);
        }

        [Fact]
        public void MemoryNodesWalkTheTreeAndCountItsValues()
        {
            var patient = Tree();
            var root = new DataNodeMemory(patient);
            Assert.Equal(DataNodeBase.EnumType.High, root.Type);
            Assert.Equal(8, root.Items);

            var path = new StorageDataValueInfo();
            DataNodeBase node = root;
            var types = new List<DataNodeBase.EnumType>();
            // Each pass adds the current node to the path before stepping to its first child, so
            // the loop ends on a leaf and the path holds every ancestor from the root down.
            while (node.GetChildren().Length > 0)
            {
                path.AddPath(new StorageDataValue(node.Value, node));
                node = node.GetChildren()[0];
                types.Add(node.Type);
            }
            // The device level appears as Data and the list's first value A as the leaf of type
            // Value.
            Assert.Equal(new[] { DataNodeBase.EnumType.Visit, DataNodeBase.EnumType.Measure, DataNodeBase.EnumType.Data,
                DataNodeBase.EnumType.Set, DataNodeBase.EnumType.DataList, DataNodeBase.EnumType.Value }, types.ToArray());
            // Six Parent hops from the leaf land on the same root instance, so each node keeps a
            // link to its parent node.
            Assert.Same(root, node.Parent.Parent.Parent.Parent.Parent.Parent);
            // GetPathNodeType picks the path entry of the given node type; High is the type of the
            // patient's node.
            Assert.Same(patient, path.GetPathNodeType(DataNodeBase.EnumType.High).dataValue);

            // The visit dated one day after the patient must sort after it, so the comparer orders
            // by DateTime ascending.
            var later = new StorageDataValueInfo(new DataValueInfoVisit("V") { DateTime = patient.DateTime.AddDays(1) });
            var infos = new List<StorageDataValueInfo> { later, new StorageDataValueInfo(patient) };
            infos.Sort(new StorageDataValueInfoSortByDateTime());
            Assert.Same(later, infos[1]);
        }

        [Fact]
        public void MeasurementIsRecordedBySetsAndReadBack()
        {
            // The first argument becomes the device name and the others name the lists each set
            // will hold.
            var measure = new MeasureData("Sensor", "Accel", "Button");
            // Start comes first; each AddSet then makes a new set current, and values added
            // afterwards go into that set's lists.
            measure.Start();
            measure.AddSet("1");
            measure.AddValueToList("Accel", new DataValueItemsTimeSpanPoint3DInt32("XYZ"));
            // The list name and index 0 address the series just added, and the item holds X 1, Y
            // 2, Z 3 at one second.
            measure.AddItemTimeSpanValue("Accel", 0, new ItemTimeSpanPoint3DInt32(1, 2, 3, TimeSpan.FromSeconds(1)));
            measure.AddValueToList<DataValuePrimitiveInt32>("Button", "Count").Value = 7;
            measure.AddSet("2");
            measure.AddValueToList<DataValuePrimitiveInt32>("Button", "Count").Value = 9;
            // A list name not given to the constructor returns null instead of adding.
            Assert.Null(measure.AddValueToList("Unknown", new DataValuePrimitiveInt32()));

            var sup = measure.Device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.SupVisor);
            sup.Items.Add(new DataValuePrimitiveString(ConstantItems.Device.InfoGroups.SupVisorDataNames.Name, "Dr. X"));
            // SupVisionFromDevice reads the device's SupVisor group; the contact item was never
            // added and comes back as string.Empty, not null.
            measure.SupVisionFromDevice(measure.Device);
            Assert.Equal("Dr. X", measure.supVision.NameXML);
            Assert.Equal(string.Empty, measure.supVision.ContactXML);

            // A MeasureData with a null device name is refilled from the saved device: both sets
            // come back, and the first one is current until ActualSet changes it.
            var back = new MeasureData(null, "Accel", "Button");
            back.FromDevice(measure.Device);
            Assert.Equal(2, back.SetCount);
            Assert.Equal("Sensor", measure.Device.Name);
            Assert.Equal(7, back.GetValueFromList<DataValuePrimitiveInt32>("Button", "Count").Value);
            // Without a value name the lookup returns the value of the requested type in the list,
            // here the series whose first item has Z 3.
            Assert.Equal(3, back.GetValueFromList<DataValueItemsTimeSpanPoint3DInt32>("Accel").Values[0].valueZ);
            // Set indexes are zero-based, so 1 selects the second set, where Count was 9.
            back.ActualSet(1);
            Assert.Equal(9, back.GetValueFromList<DataValuePrimitiveInt32>("Button").Value);
            // Accel holds no Int32 value, so the typed lookup returns null.
            Assert.Null(back.GetValueFromList<DataValuePrimitiveInt32>("Accel"));
        }

        [Fact]
        public void PatientNamesComeFromNewOrLegacyKeys()
        {
            var info = new MeasureInfo();
            // A MeasureInfo with nothing set prints "---" as its header.
            Assert.Equal("---", info.ToStringHeader());
            var patient = Tree();
            info.Set(patient, patient.DateTime);
            // The file name puts the last name before the first name.
            Assert.Equal("Novak Jan", info.ToStringFileName());
            Assert.Equal("Pacient: Novak Jan , Ident: 1970, Poznamka: pozn", info.ToStringHeader());
            var basic = patient.InfoGroups.Get("Basic");
            // The group now has both LastName and NameLast keys; GetNameLast returns the NameLast
            // value when both exist.
            basic.Items.Add(new DataValuePrimitiveString(Basic.NameLast, "Svoboda"));
            Assert.Equal("Svoboda", Opravy.GetNameLast(basic));
            // A group without any name item gives null.
            Assert.Null(Opravy.GetNameFirst(new global::UniversalDataV3.InfGroups.InfoGroup("Empty")));
            // ConstantLanguage turns item keys and value types into display text in the program's
            // language.
            Assert.Equal("Jméno", ConstantLanguage.ItemToString(Basic.NameFirst));
            Assert.Equal("Pacient", ConstantLanguage.DataValueTypeToString(T.PatientInfo));
        }

        [Fact]
        public void ValueTextIsInvariantAndRoundTrips()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // cs-CZ writes decimals with a comma, so the "1.5" and "2.25" checks prove the text
            // conversion ignores the thread culture; finally restores the culture for later code
            // on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            try
            {
                var d = new DataValuePrimitiveDouble("D", 1.5);
                Assert.Equal(new[] { "V" }, d.ValueNames);
                Assert.True(d.ValueToString("V", out string s, DataConvert.EnumStringFormat.Info));
                Assert.Equal("1.5", s);
                Assert.Contains("Name=D, V=1.5, Time=...", d.ToString());
                // A null value name addresses the single value V.
                Assert.True(d.ValueFromString(null, "2.25"));
                Assert.Equal(2.25, d.Value);
                // Text that does not parse and a value name the type lacks both return false.
                Assert.False(d.ValueFromString("V", "abc"));
                Assert.False(d.ValueFromString("Q", "1"));

                // Setting MajorXml after construction replaces the major part 1 with 7 and leaves
                // 2, 3 and 4.
                var version = new DataValueVersion("Ver", 1, 2, 3, 4) { MajorXml = "7" };
                Assert.Equal("7.2.3.4", string.Join(".", version.MajorXml, version.MinorXml, version.BuildXml, version.RevXml));
                var time = new DataValueTimeSpan("T", new TimeSpan(2, 3, 4, 5, 6));
                // The XML text of a span with days and milliseconds parses back to the same value.
                var timeBack = new DataValueTimeSpan { ValueXml = time.ValueXml };
                Assert.Equal(time.Value, timeBack.Value);
                var date = new DataValueDateTime("D", new DateTime(2015, 1, 17, 10, 20, 30, 123));
                // The XML text marks each part with a letter, with the milliseconds as three
                // digits after the seconds.
                Assert.Equal("2015y01m17d 10h20m30s123", date.ValueXml);
                var list = new DataValueListSingle("L", new[] { 0.5f });
                // ValueFromStringAdd appends, so the parsed 1.25 lands at index 1 after the
                // original 0.5, and index 2 is past the end.
                list.ValueFromStringAdd("1.25", DataConvert.EnumStringFormat.FullStore);
                Assert.True(list.ValueToString(1, out s, DataConvert.EnumStringFormat.FullStore));
                Assert.Equal("1.25", s);
                Assert.False(list.ValueToString(2, out s, DataConvert.EnumStringFormat.FullStore));
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void CompareFindsTheFirstDifferingPartAndCloneCopiesDeep()
        {
            var results = new List<CompareResult>();
            var a = new DataValuePoint2DInt32("P", 1, 2);
            // Equal points add no result; a different Y adds one result named after that part.
            a.Compare(new DataValuePoint2DInt32("P", 1, 2), ref results);
            Assert.Empty(results);
            a.Compare(new DataValuePoint2DInt32("P", 1, 3), ref results);
            Assert.Equal("Y", results.Single().NameValue);

            results.Clear();
            var s1 = new DataValueItemsTimeSpanPrimitiveDouble("S", new[] { new ItemTimeSpanPrimitiveDouble(1, TimeSpan.Zero) });
            var s2 = new DataValueItemsTimeSpanPrimitiveDouble("S", new[] { new ItemTimeSpanPrimitiveDouble(1, TimeSpan.FromSeconds(1)) });
            // The values match and only the times differ, so the single result names T.
            s1.Compare(s2, ref results);
            Assert.Equal("T", results.Single().NameValue);

            var p = (DataValuePoint3DDouble)new DataValuePoint3DDouble("P", 1, 2, 3).Clone();
            Assert.Equal(3, p.ValueZ);
            // The constructor sizes give a 2 by 3 matrix, so [1, 2] is its last cell.
            var m = new DataValueMatrix2DInt32("M", 2, 3);
            m.Values[1, 2] = 6;
            var mc = (DataValueMatrix2DInt32)m.Clone();
            // Zeroing the original after Clone leaves the copy at 6, so the clone owns a separate
            // array; the list clone below behaves the same way.
            m.Values[1, 2] = 0;
            Assert.Equal(6, mc.GetValue(1, 2));
            Assert.Equal("M", mc.Name);
            var l = new DataValueListString("L", new[] { "a" });
            var lc = (DataValueListString)l.Clone();
            l.Values.Add("b");
            Assert.Equal(new[] { "a" }, lc.Values);

            results.Clear();
            // Two null strings compare as equal.
            new DataValuePrimitiveString("S", null).Compare(new DataValuePrimitiveString("S", null), ref results);
            Assert.Empty(results);
            // Clone carries UserIdent along with the value.
            Assert.Equal("u1", new DataValuePrimitiveInt32("U", 1) { UserIdent = "u1" }.Clone().UserIdent);
        }

        [Fact]
        public void EveryStoredClassHasANamedTagThatFindsItAgain()
        {
            // The XmlArrayItem attributes on ItemsAllBase list the classes XmlSerializer accepts
            // in an item list; the extra types cover stored classes outside that list.
            var listed = typeof(DataValueHighBase).GetProperty("ItemsAllBase").GetCustomAttributes<XmlArrayItemAttribute>().Select(a => a.Type)
                .Concat(new[] { typeof(DataValueInfoRoot), typeof(DataValuePrimitivePercents), typeof(DataValuePrimitiveUInt64), typeof(DataValueListSingle),
                    typeof(DataValueFieldBase), typeof(global::UniversalDataV3.ValuesGraphics.DataValueGraphicsLines),
                    typeof(DataValueItemsNumberPoint3DDouble), typeof(DataValueItemsDateTimePrimitiveBool), typeof(DataValueListDateTimeAndValuePrimitiveSingle) });
            foreach (Type type in listed)
            {
                // Activator.CreateInstance needs a public parameterless constructor, which
                // XmlSerializer needs as well.
                var value = (DataValueExtBase)Activator.CreateInstance(type);
                string name = value.DataValueType.ToString();
                // Enum.ToString gives the number for a value without a named member, so a leading
                // digit means the class reports a tag missing from EnumDataValueType.
                Assert.False(char.IsDigit(name[0]), type.Name + " " + name);
                Assert.Equal(value.DataValueType, (T)Enum.Parse(typeof(T), name));
                // TableOfClasses must turn the tag back into an instance of exactly this class.
                Assert.IsType(type, TableOfClasses.GetInstance(value.DataValueType, "unknown user"));
                Type item = null;
                // For series classes the item factory for the same tag must build the item type
                // that the class passes to its generic base.
                if (value.DataType == T.ItemsTimeSpanPrimitive || value.DataType == T.ItemsTimeSpanPoint3D) item = ItemTimeSpanValueBase.GetInstance(value.DataValueType).GetType();
                if (value.DataType == T.ItemsNamePrimitive) item = ItemNameValueBase.GetInstance(value.DataValueType).GetType();
                if (value.DataType == T.ItemsNumberPoint3D) item = ItemNumberValueBase.GetInstance(value.DataValueType).GetType();
                if (item != null) Assert.Equal(type.BaseType.GetGenericArguments()[0], item);
            }
            // A tag with no class of its own, such as Primitive, gives null.
            Assert.Null(TableOfClasses.GetInstance(T.Primitive, ""));
        }

        /// <summary>
        /// Serializes to an in-memory string and reads it back with a serializer built for the
        /// static type TV, so the result is a new object graph.
        /// </summary>
        static TV RoundTrip<TV>(TV value)
        {
            var serializer = new XmlSerializer(typeof(TV));
            var writer = new StringWriter();
            serializer.Serialize(writer, value);
            return (TV)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void InfoListWithTimeSeriesRoundTripsThroughXmlSerializer()
        {
            var list = new DataValueInfoList("Cviceni");
            // Items.Add<T> with a name creates the value and returns it, so it can be set in
            // place.
            list.Items.Add<DataValuePrimitiveBool>("Repeat").Value = true;
            var body = list.Items.Add<DataValueItemsTimeSpanPoint3DInt32>("Body");
            body.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(0)));
            // The second item carries negative and fractional-second data, which must survive the
            // text form.
            body.AddValue(new ItemTimeSpanPoint3DInt32(50, -1, 2, TimeSpan.FromSeconds(1.5)));

            var back = RoundTrip(list);
            Assert.Equal("Cviceni", back.Name);
            Assert.True(back.Items.Get<DataValuePrimitiveBool>("Repeat").Value);
            var item = back.Items.All.OfType<DataValueItemsTimeSpanPoint3DInt32>().Single().Values[1];
            Assert.Equal(new[] { 50, -1, 2 }, new[] { item.valueX, item.valueY, item.valueZ });
            Assert.Equal(TimeSpan.FromSeconds(1.5), item.time);
        }

        [Fact]
        public void DeviceWithGroupsAndValuesRoundTripsThroughXmlSerializer()
        {
            // The time includes milliseconds, and the round trip must keep them.
            var device = new DataValueInfoDevice("Task") { DateTime = new DateTime(2020, 2, 3, 4, 5, 6, 7) };
            var type = device.InfoGroups.GetOrCreate(ConstantItems.Device.InfoGroups.Names.DeviceType);
            type.Items.Add(new DataValueVersion("Version", 1, 2, 3, 4));
            type.Items.GetOrCreate<DataValueTimeSpan>("Duration").Value = TimeSpan.FromMinutes(3);
            var list = device.Items.Add(new DataValueInfoSet("1")).Items.Add(new DataValueInfoList("Data"));
            list.Items.Add(new DataValueListString("Names", new[] { "a", "b" }));
            list.Items.Add(new DataValuePoint3DDouble("P", 0.5, 1, -2));
            // A 2 by 3 array: SizeX reports the first dimension (2) and SizeY the second (3), and
            // [1, 2] holds 6.
            list.Items.Add(new DataValueMatrix2DInt32("M", new[,] { { 1, 2, 3 }, { 4, 5, 6 } }));

            var back = RoundTrip(device);
            Assert.Equal(device.DateTime, back.DateTime);
            var typeBack = back.InfoGroups.Get(ConstantItems.Device.InfoGroups.Names.DeviceType);
            Assert.Equal(3, typeBack.Items.Get<DataValueVersion>("Version").Build);
            Assert.Equal(TimeSpan.FromMinutes(3), typeBack.Items.Get<DataValueTimeSpan>("Duration").Value);
            var listBack = back.Items["1"].Items["Data"];
            Assert.Equal(new[] { "a", "b" }, listBack.Items.Get<DataValueListString>("Names").Values);
            Assert.Equal(-2, listBack.Items.Get<DataValuePoint3DDouble>("P").ValueZ);
            var matrix = listBack.Items.Get<DataValueMatrix2DInt32>("M");
            Assert.Equal(new[] { 2, 3 }, new[] { (int)matrix.SizeX, (int)matrix.SizeY });
            Assert.Equal(6, matrix.Values[1, 2]);
        }
    }
}
