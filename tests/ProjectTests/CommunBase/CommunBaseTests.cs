/*
 * Tests CommBase channels with a recording configuration dialog across four areas: setup kept in
 * an XML file in a temporary folder, setup supplied from code, the order of dialog calls around
 * Configure, Start and Stop, and the text forms of a CommunData packet. The recording list is
 * static, so it is shared by every dialog instance and must be cleared before a test reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommunBase.CommunBaseClasses;
using CommunBase.Data;
using CommunBase.Interfaces;
using Xunit;

namespace ProjectTests.CommunBaseTests
{
    public class CommunBaseTests
    {
        /// <summary>The channel's configuration dialog as CommBase drives it: records what it is told.</summary>
        public class RecordingDlg : IDlgCommunCfg
        {
            public static List<string> Calls = new List<string>();
            public void SetCommun(object anyObject) => Calls.Add("SetCommun");
            public void ChangeData() => Calls.Add("ChangeData");
            public void ChangeState(bool run) => Calls.Add("ChangeState " + run);
            public void Show() => Calls.Add("Show");
            public void Hide() { }
            public void Dispose() { }
            public bool Visible { get; set; }
            public IAsyncResult BeginInvoke(Delegate anyDelegate) => null;
        }

        /// <summary>
        /// Each call names a new folder under the system temp path using 32 hex digits from a GUID,
        /// so runs share no files; the folder itself is not created here.
        /// </summary>
        static string TempDir() => Path.Combine(Path.GetTempPath(), "ct_" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void FileModeWritesSetupAndReadsItBack()
        {
            string dir = TempDir();
            var channel = new CommBase<CommBaseSetup, RecordingDlg> { Name = "Dev1", ConfigType = ConfigType.File, Configuration = dir };
            Assert.Equal(CommunResult.OK, channel.Open());
            // Opening in File mode is expected to create the setup as <Name>__Cfg.xml, here
            // Dev1__Cfg.xml, in the Configuration folder.
            Assert.True(File.Exists(Path.Combine(dir, "Dev1__Cfg.xml")));

            channel.Setup.dataType = DataType.Text;
            channel.SetupSave();

            // A second channel with the same name and folder must read back the data type that
            // SetupSave stored.
            var again = new CommBase<CommBaseSetup, RecordingDlg> { Name = "Dev1", ConfigType = ConfigType.File | ConfigType.NoCfgDld, Configuration = dir };
            again.Open();
            Assert.Equal(DataType.Text, again.DataType);

            // The broken file must survive an open unchanged: the test expects that it is not
            // rewritten.
            File.WriteAllText(Path.Combine(dir, "Dev1__Cfg.xml"), "<broken");
            new CommBase<CommBaseSetup, RecordingDlg> { Name = "Dev1", ConfigType = ConfigType.File | ConfigType.NoCfgDld, Configuration = dir }.Open();
            Assert.Equal("<broken", File.ReadAllText(Path.Combine(dir, "Dev1__Cfg.xml")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ProgrammModeTakesSetupFromCodeAndSavesNothing()
        {
            var given = new CommBaseSetup { dataType = DataType.Object };
            var channel = new CommBase<CommBaseSetup, RecordingDlg> { Name = "Dev2", ConfigType = ConfigType.Programm, Configuration = given };
            channel.Open();
            // In Programm mode the given setup object itself is kept, and SetupSave is expected to
            // write no file into the program's startup folder.
            Assert.Same(given, channel.Configuration);
            Assert.Equal(DataType.Object, channel.DataType);
            channel.SetupSave();
            Assert.False(File.Exists(Path.Combine(System.Windows.Forms.Application.StartupPath, "Dev2__Cfg.xml")));
        }

        [Fact]
        public void StartAndStopTellTheDialogTheRunningState()
        {
            RecordingDlg.Calls.Clear();
            var channel = new CommBase<CommBaseSetup, RecordingDlg> { ConfigType = ConfigType.Programm };
            channel.Open();
            channel.Configure();
            channel.Start();
            channel.Stop();
            channel.Configure();
            // SetCommun is expected once, before the first Show. Each Configure gives Show then
            // ChangeData, and Start and Stop report the running state as True and False.
            Assert.Equal(new[] { "SetCommun", "Show", "ChangeData", "ChangeState True", "ChangeState False", "Show", "ChangeData" }, RecordingDlg.Calls);
        }

        [Fact]
        public void CommunDataRendersPacketAsText()
        {
            var data = new CommunData();
            data.CopyFrom(new byte[] { 0x41, 0x0A, 0x42 }, 2);
            // Only the first 2 of the 3 bytes are copied. The expected forms show 0x41 as A and
            // 0x0A as * in the default text, as (0Ah) in hex and as 010d in decimal; new
            // CommunData(4) is expected to print as an empty string.
            Assert.Equal("A* (TotalLength = 2d)", data.ToString());
            Assert.Equal("A(41h).(0Ah)(0Ah) (TotalLength = 2d)", data.ToText(EnumCommunToTextFormat.PrimaryTextAndNumbers | EnumCommunToTextFormat.NumberHex));
            Assert.Equal("065d.010d (TotalLength = 2d)", data.ToText(EnumCommunToTextFormat.PrimaryNumbers | EnumCommunToTextFormat.NumberDec));
            Assert.Equal(string.Empty, new CommunData(4).ToString());
        }
    }
}
