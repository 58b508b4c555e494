/*
 * Builds a small device tree, writes it with XmlSerializer and reads it back through
 * ToFromXmlMain.XmlStringToDevice, then checks tree lookups and the text forms of matrix, version,
 * time-span and date values. The round trip runs under the cs-CZ culture, whose decimal separator
 * is a comma. The expected texts use decimal points, so they show that these formats do not follow
 * the thread culture. The culture is restored in a finally block so later tests on the same thread
 * start from the original one.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using DataUniversalWebOld.Others;
using DataUniversalWebOld.ToFromXml;
using DataUniversalWebOld.Values;
using DataUniversalWebOld.ValuesItems;
using Xunit;

namespace ProjectTests.DataUniversalWebOldTests
{
    public class WebOldTests
    {
        [Fact]
        public void DeviceXmlStringReadsIntoTree()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            // cs-CZ writes one and a half as "1,5", so a culture-dependent number format would
            // show up as wrong text in the matrix assertion below.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            try
            {
                var device = new DataValueInfoDevice("Dev");
                var set = device.Items.Add(new DataValueInfoSet("Set"));
                var list = set.Items.Add(new DataValueInfoList("List"));
                list.Add<DataValuePrimitiveInt32>("I").Value = 7;
                list.Add<DataValuePrimitiveString>("S").Value = "abc";
                list.Items.Add(new DataValueMatrix2DDouble("M", new double[,] { { 1.5, 2 }, { 3, 4.25 } }));
                list.Items.Add(new DataValueVersion("V", 1, 2, 3, 4));
                list.Items.Add(new DataValueTimeSpan("T", TimeSpan.FromMilliseconds(62500)));
                var series = list.Add<DataValueItemsTimeSpanPrimitiveDouble>("Ser");
                series.AddValue(new ItemTimeSpanPrimitiveDouble(0.5, TimeSpan.FromMilliseconds(10)));
                var group = new InfoGroup("G") { DateTime = new DateTime(2012, 3, 4, 5, 6, 7, 8) };
                group.Add<DataValuePrimitiveDouble>("D").Value = 2.5;
                device.InfoGroups.InfoGroupsXML = new[] { group };

                var sw = new StringWriter();
                new XmlSerializer(typeof(DataValueInfoDevice)).Serialize(sw, device);
                // The device is written with the plain XmlSerializer but read through the
                // library's own reader, so both must agree on element names.
                DataValueInfoDevice read = ToFromXmlMain.XmlStringToDevice(sw.ToString());

                Assert.Equal("Dev", read.Name);
                DataValueInfoList l = read.GetSetAndList("Set", "List");
                // Six items are expected: I, S, M, V, T and Ser; the info group is held by the
                // device, not by this list.
                Assert.Equal(6, l.Items.Count);
                Assert.Equal(7, l.Get<DataValuePrimitiveInt32>("I").Value);
                Assert.Equal("abc", l.Get<DataValuePrimitiveString>("S").Value);
                // Cells are printed with ten decimals. Within a text row the first index varies
                // and ';' moves to the next second index: Values[0,0]=1.5 and Values[1,0]=3 form
                // "1.5…,3…", then Values[0,1]=2 and Values[1,1]=4.25 form the second row.
                Assert.Equal("1.5000000000,3.0000000000;2.0000000000,4.2500000000", l.Get<DataValueMatrix2DDouble>("M").ValueXml);
                Assert.Equal(4.25, l.Get<DataValueMatrix2DDouble>("M").Values[1, 1]);
                // Version 1,2,3,4 prints as two-digit major and minor, a three-digit build, then
                // ':' and a three-digit revision.
                Assert.Equal("01.02.003:004", l.Get("V").ValueAsString);
                Assert.Equal(62500, l.Get<DataValueTimeSpan>("T").Value.TotalMilliseconds);
                var s = l.Get<DataValueItemsTimeSpanPrimitiveDouble>("Ser").Values[0];
                Assert.Equal(0.5, s.value);
                // The sample's milliseconds are unsigned, hence the 10u literal.
                Assert.Equal(10u, s.TimeSpanMillis);
                InfoGroup g = Assert.Single(read.InfoGroups.GetAll());
                Assert.Equal(new DateTime(2012, 3, 4, 5, 6, 7, 8), g.DateTime);
                Assert.Equal(2.5, g.Get<DataValuePrimitiveDouble>("D").Value);
                // A root element other than the device yields null instead of an exception.
                Assert.Null(ToFromXmlMain.XmlStringToDevice("<DVInfoSet Name=\"x\"/>"));
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void TreeLookupsReportMissingItems()
        {
            var device = new DataValueInfoDevice("Dev");
            var set = device.Items.Add(new DataValueInfoSet("Set"));
            var list = set.Items.Add(new DataValueInfoList("List"));
            var a = list.GetOrCreate<DataValuePrimitiveBool>("A");
            // A second GetOrCreate with the same name returns the existing instance rather than
            // adding a duplicate.
            Assert.Same(a, list.GetOrCreate<DataValuePrimitiveBool>("A"));
            // A missing name is reported by a DataValueException whose Type is NoRequestedItem;
            // GetSetAndList reports a missing list the same way.
            Assert.Equal(DataValueException.EnumType.NoRequestedItem, Assert.Throws<DataValueException>(() => list.Get("B")).Type);
            Assert.Equal(DataValueException.EnumType.NoRequestedItem, Assert.Throws<DataValueException>(() => device.GetSetAndList("Set", "X")).Type);
            // Passing null clears every list in the set; afterwards the list exists but holds no
            // items.
            set.ClearItemsInDataLists(null);
            Assert.Equal(0, list.Items.Count);
        }

        [Fact]
        public void ValueTextForms()
        {
            // Text "1,2;3,4" fills the first row into Values[0,0]=1 and Values[1,0]=2, and the
            // second row into Values[0,1]=3 and Values[1,1]=4, as the next two assertions confirm.
            var m = new DataValueMatrix2DInt32("M", 2, 2) { ValueXml = "1,2;3,4" };
            Assert.Equal(2, m.Values[1, 0]);
            Assert.Equal(3, m.Values[0, 1]);
            Assert.Equal("1,2;3,4", m.ValueXml);

            // For a 3D matrix the first index again runs along a text row, and each (y, z) pair
            // gets its own row. [0,0,0]=1 and [1,0,0]=3 give "1,3", and [0,0,1]=2 and [1,0,1]=4
            // give "2,4".
            var m3 = new DataValueMatrix3DInt32("M3", new int[2, 1, 2] { { { 1, 2 } }, { { 3, 4 } } });
            var back = new DataValueMatrix3DInt32("M3", 2, 1, 2) { ValueXml = m3.ValueXml };
            Assert.Equal("1,3;2,4", m3.ValueXml);
            Assert.Equal(m3.Values, back.Values);
            // The text has three cells in its first row and extra rows, which do not fit the 2×1×2
            // size. It is read without an exception, and the second row's single cell lands in
            // [0,0,1].
            back.ValueXml = "9,9,9;8;7;6";
            Assert.Equal(8, back.Values[0, 0, 1]);

            // a replaced array brings its sizes, an empty matrix has empty text, a text cell keeps its separators
            m.Values = new int[1, 1] { { 5 } };
            Assert.Equal("5", m.ValueXml);
            back.Values = new int[1, 1, 1] { { { 6 } } };
            Assert.Equal("6", back.ValueXml);
            var empty = new DataValueMatrix2DInt32("E");
            Assert.Contains("SizeX = 0", empty.ToString());
            // Writing back an empty matrix's own empty text is accepted.
            empty.ValueXml = empty.ValueXml;
            Assert.Contains("SizeZ = 0", new DataValueMatrix3DInt32("E3").ToString());
            Assert.Equal("", new DataValueMatrix3DInt32().ValueXml);
            var texts = new DataValueMatrix2DString("S", 2, 1);
            // The cell holds both separators and a literal "%2C", so the round trip must escape
            // ',' and ';' without turning the existing "%2C" into a comma.
            texts.Values[0, 0] = "a,b;c%2C";
            var textsBack = new DataValueMatrix2DString("S", 2, 1) { ValueXml = texts.ValueXml };
            // The unset second cell comes back as an empty string.
            Assert.Equal(new[,] { { "a,b;c%2C" }, { "" } }, textsBack.Values);
            Assert.Equal("", new DataValueMatrix3DString("S3", 1, 1, 1).ValueXml);
            Assert.Equal(1, new DataValueItemsDateTime(DataUniversalWebOld.DataValueType.EnumFormatType.Primitive, DataUniversalWebOld.DataValueType.EnumValueType.Double, "D",
                new ItemDateTimeBase[] { new ItemDateTimePrimitiveDouble(1.5) }).Size);

            var v = new DataValueVersion("V", "1.2.3.4");
            // Only the given parts are replaced: "5.6" sets major and minor and keeps build 3 and
            // revision 4.
            v.FromString("5.6");
            Assert.Equal("05.06.003:004", v.ValueAsString);
            Assert.Throws<FormatException>(() => v.FromString("1.x"));

            // The time span is one day, 1 h, 2 min, 3 s and 4 ms, but the text starts at "01h", so
            // the day does not appear in this form.
            Assert.Equal("01h02m03s004ms", new DataValueTimeSpan("T", new TimeSpan(1, 1, 2, 3, 4)).ValueAsString);
            // Date text uses a 'y', 'm' and 'd' suffix on each date part and a space before the
            // time, with no suffix on the milliseconds.
            var d = new DataValueDateTime("D") { ValueXML = "2012y03m04d 05h06m07s008" };
            Assert.Equal(new DateTime(2012, 3, 4, 5, 6, 7, 8), d.Value);
        }
    }
}
