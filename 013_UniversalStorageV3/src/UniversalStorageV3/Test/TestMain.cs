/*
 * Runs round trips of one fixed sample device through a node storage folder and through a single
 * XML file, both under a UniversalStorageTest folder in the temp path. Each load method sets the
 * shared deviceRead field, which the tree view and Compare then use in place of the sample.
 * Compare needs a prior load and lists each difference by class and value name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using EvtaDor.Xml;
using UniversalDataV3.Compare;
using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.Viewers;
using UniversalXmlV3.Node;

namespace UniversalStorageV3.Test
{
    /// <summary>
    /// The test tab: round trips of a sample device through a V3 storage and through one XML file,
    /// both in the temp folder; Compare tells whether the device read last equals the sample.
    /// </summary>
    public static class TestMain
    {
        static readonly string dir = Path.Combine(Path.GetTempPath(), "UniversalStorageTest");
        /// <summary>
        /// Built once, when the class is first used, with the current time, so every save in a
        /// session writes the same sample and the same DateTime.
        /// </summary>
        static readonly DataValueInfoDevice device = Sample();
        static DataValueInfoDevice deviceRead = null;

        static DataValueInfoDevice Sample()
        {
            DataValueInfoDevice sample = new DataValueInfoDevice("Test") { DateTime = DateTime.Now, Valid = true };
            DataValueInfoList list = sample.Items.Add(new DataValueInfoSet("Set")).Items.Add(new DataValueInfoList("List"));
            list.Items.Add(new DataValuePrimitiveString("Text", "Test"));
            list.Items.Add(new DataValueListDouble("List", new[] { 1.5, -2.25 }));
            list.Items.Add(new DataValueMatrix2DByte("Matrix", new byte[,] { { 1, 2 }, { 3, 4 } }));
            return sample;
        }

        public static void ShowTreeStruct()
        {
            ViewerDataStructure.Show("Test", deviceRead ?? device);
        }

        public static void StorageSave()
        {
            new DataNodeXmlRoot(Path.Combine(dir, "Storage")).AddChild(device);
        }

        public static void StorageLoad()
        {
            DataNodeBase node = new DataNodeXmlRoot(Path.Combine(dir, "Storage")).GetChildren().LastOrDefault();
            // With no saved child under the root, nothing is loaded and deviceRead keeps whatever
            // an earlier load left there.
            if (node == null) return;
            node.Load();
            deviceRead = (DataValueInfoDevice)node.Value;
        }

        public static void OneFileSave()
        {
            XmlSerialization.ClassToXmlFile(dir, "Device.xml", device);
        }

        public static void OneFileLoad()
        {
            deviceRead = XmlSerialization.XmlFileToClass<DataValueInfoDevice>(dir, "Device.xml");
        }

        public static void Compare()
        {
            if (deviceRead == null)
            {
                MessageBox.Show("Nejdriv nacist uloziste nebo soubor", "Porovnani");
                return;
            }
            List<CompareResult> results = new List<CompareResult>();
            // Compare appends each difference it finds to results; an empty list means the sample
            // and the read device match.
            device.Compare(deviceRead, ref results);
            MessageBox.Show(results.Count == 0 ? "Shodne" : string.Join("\n", results.Select(r => r.NameClass + ": " + r.NameValue)), "Porovnani");
        }
    }
}
