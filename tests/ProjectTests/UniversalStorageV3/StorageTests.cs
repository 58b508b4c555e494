using System;
using System.IO;
using UniversalDataV3.Node;
using UniversalDataV3.ValuesInfos;
using UniversalStorageV3.Main;
using Xunit;
using Xunit.Abstractions;

namespace ProjectTests.UniversalStorageV3Tests
{
    public class StorageTests
    {
        readonly ITestOutputHelper o;
        public StorageTests(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Explore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "st-" + Guid.NewGuid().ToString("N"));
            var s = new StorageMain { TotalPath = dir };
            try { s.ProfileName = "P"; o.WriteLine("profile ok " + s.DataNodeRoot); } catch (Exception e) { o.WriteLine("profile: " + e); }
            try { DataNodeBase m = s.CreatePatient("Jan", "Novak"); o.WriteLine("created " + m.Type); } catch (Exception e) { o.WriteLine("create: " + e); }
            try { var r = s.GetPetients("Jan", "Novak", true); o.WriteLine("found " + (r == null ? "null" : r.Length.ToString())); } catch (Exception e) { o.WriteLine("search: " + e); }
            try { s.SaveWithProgress("h", s.GetPetients("Jan", "Novak", true)[0].value.dataNode, new DataValueInfoDevice("D")); o.WriteLine("saved"); } catch (Exception e) { o.WriteLine("save: " + e); }
        }
    }
}
