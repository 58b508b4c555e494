/*
 * Tests the USB channel against the FTDI stub. Each test builds a channel through CommunOut and
 * configures it either from an XML setup file in a fresh temp directory or from an in-memory
 * CommUSBSetup. It then drives Open, Start, Send, receive and Stop, and asserts on the stub's
 * device state. When the device is missing, the dialogs are answered through Forms.Answer, whose
 * timer is started before Start so that it can act inside the modal loop. The FTD2XX collection
 * keeps these tests from running in parallel with the other tests that change the stub's global
 * device list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommunBase.Data;
using CommunBase.Interfaces;
using CommunUSB;
using Xunit;
using static ProjectTests.FTStub;

namespace ProjectTests.CommunUSBTests
{
    [Collection("FTD2XX")]
    public class CommunUSBTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with the same two stub
        /// devices. "Sensor Move" is at index 1, which is the index that FTStub_IsOpen(1),
        /// FTStub_GetBaud(1), TakeWritten(1) and Inject(1, ...) refer to.
        /// </summary>
        public CommunUSBTests()
        {
            FTStub_SetDevices("Other|OTH001;Sensor Move|MOV001");
            // The receive checks below expect only injected bytes to arrive: after "abc" is sent,
            // the next receive yields just "xyz".
            FTStub_SetLoopback(1, 0);
        }

        /// <summary>
        /// A new GUID directory per call, so tests never read each other's setup files.
        /// </summary>
        static string TempDir() => Path.Combine(Path.GetTempPath(), "cu_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The file name matches the channel Name "Dev" set in Channel. ReadSetup reads the same
        /// file back after the channel has saved it.
        /// </summary>
        static void WriteSetup(string dir, CommUSBSetup s)
        {
            Directory.CreateDirectory(dir);
            using (var w = new StreamWriter(Path.Combine(dir, "Dev_CommunUSBFTDI_Cfg.xml"))) new XmlSerializer(typeof(CommUSBSetup)).Serialize(w, s);
        }

        static CommUSBSetup ReadSetup(string dir)
        {
            using (var r = File.OpenRead(Path.Combine(dir, "Dev_CommunUSBFTDI_Cfg.xml"))) return (CommUSBSetup)new XmlSerializer(typeof(CommUSBSetup)).Deserialize(r);
        }

        /// <summary>
        /// With ConfigType.File, Configuration holds the directory of the setup file. The second
        /// test instead passes a CommUSBSetup object with ConfigType.Programm.
        /// </summary>
        static ICommunBase Channel(string dir)
        {
            ICommunBase c = new CommunOut().GetICommun();
            c.Name = "Dev";
            c.ConfigType = ConfigType.File;
            c.Configuration = dir;
            return c;
        }

        [Fact]
        public void OpensDeviceFromSetupFileSendsReceivesAndStops()
        {
            string dir = TempDir();
            WriteSetup(dir, new CommUSBSetup { deviceDescription = "Sensor Move", deviceSerialNumber = "MOV001", serialBaudRate = 57600 });
            ICommunBase channel = Channel(dir);
            var events = new List<string>();
            // Both handlers append direction and payload text to one list, so the final check
            // proves the order and that the failed receive raised no event.
            channel.EventPaketSend += (d, dir2) => events.Add(dir2 + " " + Encoding.ASCII.GetString(d.values, 0, (int)d.length));
            channel.EventPaketReceived += (d, dir2) => events.Add(dir2 + " " + Encoding.ASCII.GetString(d.values, 0, (int)d.length));

            Assert.Equal(CommunResult.OK, channel.Open());
            Assert.Equal(CommunResult.OK, channel.Start());
            Assert.Equal(1, FTStub_IsOpen(1));
            Assert.Equal(57600u, FTStub_GetBaud(1));
            Assert.Contains("MOV001", channel.Info);

            var data = new CommunData(256);
            // Nothing has been injected yet, so the receive reports crResourceNotAvailable instead
            // of returning an empty packet.
            Assert.Equal(CommunResult.crResourceNotAvailable, channel.ReceiveBinary(ref data, 256, false, false));
            data.CopyFrom(Encoding.ASCII.GetBytes("abc"), 3);
            Assert.Equal(CommunResult.OK, channel.Send(data));
            // TakeWritten returns the bytes the stub device got, so this checks the exact payload
            // that went out.
            Assert.Equal("abc", Encoding.ASCII.GetString(TakeWritten(1)));
            Inject(1, "xyz");
            // A fresh buffer, so the decoded text below holds only the newly received bytes.
            data = new CommunData(256);
            Assert.Equal(CommunResult.OK, channel.ReceiveBinary(ref data, 256, false, false));
            Assert.Equal("xyz", Encoding.ASCII.GetString(data.values, 0, (int)data.length));
            Assert.Equal(new[] { "Send abc", "Receive xyz" }, events);

            Assert.Equal(CommunResult.OK, channel.Stop());
            // Stop closes the stub device, and after that both Send and SendBinary fail with
            // crDeviceNotOpened instead of throwing.
            Assert.Equal(0, FTStub_IsOpen(1));
            Assert.Equal(CommunResult.crDeviceNotOpened, channel.Send(data));
            Assert.Equal(CommunResult.crDeviceNotOpened, channel.SendBinary(new byte[] { 1 }));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DeviceNotFoundAnsweredNoReturnsResourceNotAvailable()
        {
            ICommunBase channel = new CommunOut().GetICommun();
            channel.ConfigType = ConfigType.Programm;
            // Neither description nor serial exists in the stub list, so Start shows the
            // device-not-found question.
            channel.Configuration = new CommUSBSetup { deviceDescription = "Gone", deviceSerialNumber = "GONE01" };
            channel.Open();
            string text = null;
            // The captured dialog text lets the test check that the message names the wanted
            // device as "description,serial".
            using (Forms.Answer(f => { text = f.Text; return Forms.Click(f, "No"); }))
                Assert.Equal(CommunResult.crResourceNotAvailable, channel.Start());
            Assert.Contains("Gone,GONE01", text);
            // Declining leaves both stub devices closed.
            Assert.Equal(0, FTStub_IsOpen(0) + FTStub_IsOpen(1));
        }

        [Fact]
        public void DeviceNotFoundAnsweredYesPicksAnotherDeviceOpensItAndSavesTheSetup()
        {
            string dir = TempDir();
            WriteSetup(dir, new CommUSBSetup { deviceDescription = "Gone", deviceSerialNumber = "GONE01" });
            ICommunBase channel = Channel(dir);
            channel.Open();
            // The first step answers Yes. The second returns false until a form with a ListBox is
            // visible; it then selects index 1 (MOV001) and clicks OK. The assignment inside the
            // condition evaluates to 1, so the chain continues to the click.
            using (Forms.Answer(f => Forms.Click(f, "Yes"),
                                f => f.Controls.OfType<ListBox>().Any() && (f.Controls.OfType<ListBox>().Single().SelectedIndex = 1) == 1 && Forms.Click(f, "OK")))
                Assert.Equal(CommunResult.OK, channel.Start());
            Assert.Equal(1, FTStub_IsOpen(1));
            // The device picked in the list is written back into the setup file.
            Assert.Equal("MOV001", ReadSetup(dir).deviceSerialNumber);
            channel.Stop();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DialogShowsTheSetupAndOkSavesTheEdits()
        {
            string dir = TempDir();
            WriteSetup(dir, new CommUSBSetup { deviceDescription = "Sensor Move", deviceSerialNumber = "MOV001", serialBaudRate = 9600 });
            ICommunBase channel = Channel(dir);
            channel.Open();
            // Configure does not block: the dialog is already visible when the next lines look for
            // it.
            channel.Configure();
            Form dlg = Forms.Open("CommunUSB.DlgConfiguration");
            Assert.True(dlg.Visible);
            Assert.Equal("MOV001", Forms.Find<TextBox>(dlg, "textBoxSerialNumber").Text);
            Assert.Equal(9600m, Forms.Find<NumericUpDown>(dlg, "numericBaudRate").Value);

            channel.Start();
            // While the channel is started, the setup panel is disabled, so the settings cannot be
            // edited.
            Assert.False(Forms.Find<Panel>(dlg, "panelSetup").Enabled);
            channel.Stop();
            Forms.Find<NumericUpDown>(dlg, "numericBaudRate").Value = 19200;
            // The button is found by its exact text, including the bilingual caption.
            Forms.Click(dlg, "OK / Potvrdit");
            Assert.False(dlg.Visible);
            Assert.Equal(19200u, ReadSetup(dir).serialBaudRate);
            dlg.Close();
            // Closing only hides the dialog and does not dispose it, so the test disposes it
            // itself.
            Assert.False(dlg.IsDisposed);
            dlg.Dispose();
            Directory.Delete(dir, true);
        }
    }
}
