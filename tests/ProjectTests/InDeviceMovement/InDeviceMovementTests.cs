using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommunBase.Interfaces;
using CommunUSB;
using DeviceBase;
using DeviceBase.Data;
using EvtaDor.Math;
using InDeviceMovement;
using Xunit;
using static ProjectTests.FTStub;
using static ProjectTests.MovementSensor;

namespace ProjectTests.InDeviceMovementTests
{
    [Collection("FTD2XX")]
    public class InDeviceMovementTests
    {
        [Fact]
        public void DecodesMovementPacketsIntoAxesAndSwitches()
        {
            InOutDevice device = Create(new SetupDevMovement());
            var frames = Frames(device);
            Assert.Equal(DeviceResult.EResSetted, device.Open());
            Assert.Equal(DeviceResult.EResSetted, device.Start());
            // These are three frames with codes 0x81, 0x82 and 0x83, of lengths 7, 8 and 9. The
            // checksum works as in Frame. For the first frame, 0x81+7+05+01+2C+03+FF+02+00 = 446;
            // its low byte is 0xBE, and 0x100-0xBE = 0x42.
            Inject(1, ":810705012C03FF020042\r\n:820805012C03FF0200053B\r\n:830905012C03FF02007F803F\r\n");

            DataFromDevice d = Next(frames);
            Assert.Equal(InOutDevice.DevOutCmdNames.ComplexButtonsNone, d.cmdStr);
            Assert.Equal(new[] { "RelativeTime", "Point3D" }, d.dataValues.Select(v => v.name));
            Assert.Equal(5, Value<DevDataValueU8>(d, "RelativeTime").value);
            var p = Value<DevDataValuePoint3DInt16>(d, "Point3D");
            Assert.True(p.valid);
            // In the first frame, the data byte 05 is RelativeTime, and the pairs 012C, 03FF and
            // 0200 are expected to give 300, -1 and -512.
            Assert.Equal("300; -1; -512", p.ValueAsString());

            d = Next(frames);
            Assert.Equal(InOutDevice.DevOutCmdNames.ComplexButtonsSwitches, d.cmdStr);
            // The extra data byte 05 of the 0x82 frame is shown as the bits 00000101.
            Assert.Equal("00000101", Value<DevDataValueU8Bitfield>(d, "Switches").ValueAsString());

            d = Next(frames);
            Assert.Equal(InOutDevice.DevOutCmdNames.ComplexButtonsAnalog, d.cmdStr);
            Assert.Equal(-1, Value<DevDataValuePoint3DInt16>(d, "Point3D").valueY);
            // The two trailing bytes 7F and 80 of the 0x83 frame are read as signed, giving 127
            // and -128.
            Assert.Equal(127, Value<DevDataValueI8>(d, "Switch0").value);
            Assert.Equal(-128, Value<DevDataValueI8>(d, "Switch1").value);
            // The device keeps every decoded frame in Data, so there are three here.
            Assert.Equal(3, device.Data.Count);
            device.Close();
            Assert.Equal(0, FTStub_IsOpen(1));
        }

        [Fact]
        public void SendsSpeedAndRangeFramesAndRefusesBadCommands()
        {
            InOutDevice device = Create(new SetupDevMovement());
            // The device is not open yet, so the command is refused before anything is written.
            Assert.Equal(DeviceResult.EResNotOpen, device.SendCmd(InOutDevice.DevInCmdNames.Speed, 2));
            device.Open();
            Assert.Equal(DeviceResult.EResSetted, device.SendCmd(InOutDevice.DevInCmdNames.Speed, 2));
            Assert.Equal(DeviceResult.EResSetted, device.SendCmd(InOutDevice.DevInCmdNames.Range, (int)InOutDevice.DevInCmdData.EnumRange.Range4G));
            // Both commands are framed as code, length 1, value, checksum. For Speed 2: 0x0B+1+2 =
            // 0x0E, and 0x100-0x0E = 0xF2. Range4G goes out as the value 2 under code 0x0C.
            Assert.Equal(":0B0102F2\r\n:0C0102F1\r\n", Encoding.ASCII.GetString(TakeWritten(1)));

            // Out-of-range values and a second argument are refused. An output command name is
            // unknown as input.
            Assert.Equal(DeviceResult.EResValueError, device.SendCmd(InOutDevice.DevInCmdNames.Range, 128));
            Assert.Equal(DeviceResult.EResValueError, device.SendCmd(InOutDevice.DevInCmdNames.Speed, -1));
            Assert.Equal(DeviceResult.EResValueError, device.SendCmd(InOutDevice.DevInCmdNames.Speed, 1, 2));
            Assert.Equal(DeviceResult.EResUnknownCmd, device.SendCmd(InOutDevice.DevOutCmdNames.ComplexButtonsNone, 1));
            Assert.Equal(DeviceResult.EResSetted, device.SendCmd(InOutDevice.DevInCmdNames.Range, -1));
            // A Range of -1 is accepted and goes out as the byte FF. The checksum is 0x0C+1+0xFF =
            // 268, whose low byte is 12, and 0x100-12 = 0xF4.
            Assert.Equal(":0C01FFF4\r\n", Encoding.ASCII.GetString(TakeWritten(1)));
            device.Close();
            Assert.Equal(DeviceResult.EResNotOpen, device.SendCmd(InOutDevice.DevInCmdNames.Speed, 2));
            // A command refused after Close writes nothing.
            Assert.Empty(TakeWritten(1));
        }

        [Fact]
        public void AveragesEachAxisWithTheSetupFromItsFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var w = new StreamWriter(Path.Combine(dir, "Mov_InDevMovement_Cfg.xml")))
                new XmlSerializer(typeof(SetupDevMovement)).Serialize(w, new SetupDevMovement { everageType = EnumEverageType.Simple, everageItemsX = 2, everageItemsY = 2, everageItemsZ = 1 });
            using (var w = new StreamWriter(Path.Combine(dir, "Mov_CommunUSBFTDI_Cfg.xml")))
                new XmlSerializer(typeof(CommUSBSetup)).Serialize(w, new CommUSBSetup { deviceDescription = "Sensor Move", deviceSerialNumber = "MOV001", serialBaudRate = 38400 });
            InOutDevice device = Create();
            // Both parts now load their setup from files: the USB setup from the program's folder
            // and the device setup from dir. Name "Mov" matches the "Mov_" prefix of both file
            // names.
            device.Commun.ConfigType = ConfigType.File;
            device.Commun.Configuration = Application.StartupPath;
            device.Name = "Mov";
            device.Configuration = dir;
            var frames = Frames(device);
            Assert.Equal(DeviceResult.EResSetted, device.Open());
            Assert.Equal(38400u, FTStub_GetBaud(1));
            device.Start();
            Inject(1, Frame(0x81, 5, 0x01, 0x2C, 0x00, 0x10, 0x00, 0x08));
            Inject(1, Frame(0x81, 6, 0x00, 0x64, 0x03, 0xF0, 0x00, 0x04));
            Assert.Equal("300; 16; 8", Value<DevDataValuePoint3DInt16>(Next(frames), "Point3D").ValueAsString());
            // X averages over two items: (300+100)/2 = 200. Y's two values also average over two
            // items and come to 0. Z averages over one item and keeps 4.
            Assert.Equal("200; 0; 4", Value<DevDataValuePoint3DInt16>(Next(frames), "Point3D").ValueAsString());
            device.Close();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DialogShowsRawAndDecodedAxesAndOkSetsTheAveraging()
        {
            var setup = new SetupDevMovement();
            InOutDevice device = Create(setup);
            device.Open();
            device.Start();
            device.Configure();
            Form dlg = Forms.Open("InDeviceMovement.DlgConfiguration");
            Assert.Equal(EnumEverageType.None, Forms.Find<ComboBox>(dlg, "comboBoxEverageType").SelectedItem);
            Assert.False(Forms.Find<Panel>(dlg, "panelSetup").Enabled);

            Inject(1, ":810705012C03FF020042\r\n");
            // The label updates on the UI thread, so the test pumps messages until the text
            // matches or the pump gives up.
            Assert.True(Forms.Pump(() => Forms.Find<Label>(dlg, "labelPoint3D").Text == "X 300   Y -1   Z -512"));
            Assert.Equal("X 300   Y -1   Z -512", Forms.Find<Label>(dlg, "labelOriginal").Text);
            Assert.Equal(new[] { "RelativeTime", "Point3D" }, Forms.Find<ListView>(dlg, "listViewData").Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));

            device.Stop();
            Assert.True(Forms.Find<Panel>(dlg, "panelSetup").Enabled);
            Forms.Find<ComboBox>(dlg, "comboBoxEverageType").SelectedItem = EnumEverageType.Simple;
            Forms.Find<NumericUpDown>(dlg, "numericItemsY").Value = 7;
            // Pressing OK hides the dialog and writes the chosen averaging type and Y item count
            // into the very setup object passed to Create.
            Forms.Click(dlg, "OK / Potvrdit");
            Assert.False(dlg.Visible);
            Assert.Equal(EnumEverageType.Simple, setup.everageType);
            Assert.Equal(7, setup.everageItemsY);
            device.Close();
            dlg.Dispose();
        }
    }
}
