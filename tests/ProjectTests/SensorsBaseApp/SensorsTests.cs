using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using EvtaDor.IOPorts;
using SensorsBaseApp;
using SensorsBaseApp.Applications;
using SensorsBaseApp.Commun;
using SensorsBaseApp.Data;
using Xunit;
using static ProjectTests.FTStub;
using Orientation = SensorsBaseApp.SensorsSetup.EnumOrientation;

namespace ProjectTests.SensorsTests
{
    /// <summary>The FTD2XX stand-in plays the sensor: the test injects its frames and reads the host's commands.</summary>
    [Collection("FTD2XX")]
    public class SensorsTests
    {
        /// <summary>
        /// N is used as an array element in expected sample arrays, where NaN marks an axis the
        /// frame did not carry.
        /// </summary>
        const double N = double.NaN;

        public SensorsTests()
        {
            FTStub_SetDevices("Sensor IMU|SNS001");
            FTStub_SetLoopback(0, 0);
            // The settings are static and shared by all tests, so each test instance resets them
            // here.
            var it = SensorsForApp.Items;
            it.connectType = SensorsSetup.EnumConnectType.USBFTDI;
            it.sensorUSBFTDIIdent = "SNS001";
            it.sensorUSBFTDISpeed = SerialPortV01.EnumBaudRate.R115200Baud;
            it.sensorSpeed = 100;
            it.sensorOrientation = Orientation.XfrontYrightZdown;
            it.queueEnable = false;
            SensorsForApp.Setup.Save(); // the settings the program loads (it loads them once, also on a first run)
            SensorsForApp.Setup.Load();
        }

        /// <summary>
        /// Returns only the bytes written since the previous take.
        /// </summary>
        static string Written() => Encoding.ASCII.GetString(TakeWritten(0));

        static void WaitFor(Func<bool> done)
        {
            // Polls up to 1000 times, 10 ms apart (about 10 s), pumping messages in between. The
            // final check fails the test on timeout.
            for (int i = 0; i < 1000 && !done(); i++) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.True(done());
        }

        static string Sample(DataAccelGyroMag d) => string.Join(" ", d.Ax, d.Ay, d.Az, d.Gx, d.Gy, d.Gz, d.Mx, d.My, d.Mz);

        static string StopAndTakeOutput()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            // Stop prints its report to the console. The finally restores the console even when
            // Stop throws, as it does in the Measure test.
            try { SensorsApp.Stop(); } finally { Console.SetOut(console); }
            return output.ToString();
        }

        [Fact]
        public void StartSendsStopSpeedInfoExtraStartAndStopEndsTheStream()
        {
            var commun = new SensorsCommunBase<DataAccelGyroMag> { ReceiveOnly = true };
            commun.DeviceStart();
            Assert.Equal(1, FTStub_IsOpen(0));
            Assert.Equal(115200u, FTStub_GetBaud(0));
            string sent = "";
            // Keeps taking writes until the final start command appears, collecting everything
            // sent so far.
            WaitFor(() => (sent += Written()).EndsWith("D=1#"));
            // On start the host sends the stop command, then the speed 100 from the settings, then
            // two further commands, and finally the start command.
            Assert.Equal(":C V=5 D=0#:C V=7 D=100#:C V=4#:C V=6#:C V=5 D=1#", sent);

            commun.DeviceStop();
            Assert.Equal(":C V=5 D=0#", Written());
            Assert.Equal(0, FTStub_IsOpen(0));
            // A second stop on a closed device must not throw.
            commun.DeviceStop();

            SensorsForApp.Items.connectType = SensorsSetup.EnumConnectType.None;
            commun.DeviceStart();
            // With no connection type set, start opens nothing.
            Assert.Equal(0, FTStub_IsOpen(0));
        }

        [Fact]
        public void StartAgainWithoutStopRestartsTheDeviceAfterAFailedOrRunningStart()
        {
            var commun = new SensorsCommunBase<DataAccelGyroMag> { ReceiveOnly = true };
            var ax = new ConcurrentQueue<double>();
            commun.OnDataFromDevice += d => ax.Enqueue(d.GetData(0).Ax);
            SensorsForApp.Items.sensorUSBFTDISpeed = SerialPortV01.EnumBaudRate.None;
            // The first start is expected to fail because no baud rate is set. The next two starts
            // follow without a stop, and data must still arrive and Stop must close the port.
            commun.DeviceStart();
            SensorsForApp.Items.sensorUSBFTDISpeed = SerialPortV01.EnumBaudRate.R115200Baud;
            commun.DeviceStart();
            commun.DeviceStart();
            Inject(0, ":D A=5 0 0#");
            WaitFor(() => ax.Contains(5));
            commun.DeviceStop();
            Assert.Equal(0, FTStub_IsOpen(0));
        }

        [Fact]
        public void ALostLinkShowsOneBoxAndEndsTheReceiveLoop()
        {
            // A Bluetooth transport that is not connected reads -1, as after a lost link (here it
            // cannot connect: Mono has no Windows socket library, so its start throws).
            var commun = new SensorsCommunBase<DataAccelGyroMag> { ReceiveOnly = true };
            SensorsForApp.Items.connectType = SensorsSetup.EnumConnectType.BlueTooth;
            try { commun.DeviceStart(); } catch (DllNotFoundException) { }
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                commun.ThreadStart();
                var receive = typeof(SensorsCommunBase<DataAccelGyroMag>).GetField("receiveThread", BindingFlags.NonPublic | BindingFlags.Instance);
                // receiveThread is private. A join within 1 s proves that the receive loop ended
                // after the -1 read.
                Assert.True(((Thread)receive.GetValue(commun)).Join(1000));
            }
            finally { Console.SetOut(console); }
            // The lost-link message must be printed once, not once for each failed read.
            Assert.Single(Regex.Matches(output.ToString(), "Komunikace ztracena"));
            commun.DeviceStop();
        }

        [Fact]
        public void FramesAreParsedRemappedJoinedAndRaised()
        {
            var commun = new SensorsCommunBase<DataAccelGyroMag> { ReceiveOnly = true };
            var events = new ConcurrentQueue<string>();
            commun.OnInfoFromDevice += d => events.Enqueue("I " + d.info.Type + " " + d.info.Sensor + " " + d.info.Data);
            commun.OnDataFromDevice += d => events.Enqueue("D " + Sample(d.GetData(0)));
            commun.OnButtonFromDevice += b => events.Enqueue("B " + b.timeActive);
            commun.OnErrorFromDevice += (code, text) => events.Enqueue("R " + code);
            // XupYleftZback remaps every triple. The values A=100 -200 16384 are expected as
            // -16384 200 -100.
            SensorsForApp.Items.sensorOrientation = Orientation.XupYleftZback;
            commun.DeviceStart();

            // The frames include an info frame, a mag-adjustment frame (X), an empty frame, an
            // unknown one, a full data frame, and a data frame split across two Inject calls that
            // the host must join.
            Inject(0, ":I T=MPU9250 S=IMU1 D=AGM#:X M=176 177 165#:#:12#:D A=100 -200 16384 G=-5 6 7 M=10 -20 30#:D A=1 2");
            Inject(0, " 3#:B V=1500#:R E=2#:D A=9");
            // The cut-off ":D A=9" and the 120-character frame give no event. The D1 frame's
            // magnetometer values come through remapped.
            Inject(0, ":D1 M=1 2 3#:" + new string('7', 120) + "#");
            WaitFor(() => events.Count >= 6);
            Thread.Sleep(50);
            commun.DeviceStop();

            Assert.Equal(new[] { "I MPU9250 IMU1 AGM", "D -16384 200 -100 -7 -6 5 -30 20 -10", "D -3 -2 -1 NaN NaN NaN NaN NaN NaN",
                "B 1500", "R 2", "D NaN NaN NaN NaN NaN NaN -3 -2 -1" }, events);
            // The X frame is stored as the magnetometer adjustment and marked valid. It raises no
            // event.
            Assert.Equal(new[] { 176.0, 177, 165 }, new[] { commun.Info.magAsaX, commun.Info.magAsaY, commun.Info.magAsaZ });
            Assert.True(commun.Info.magAsaValid);
        }

        [Fact]
        public void AddressedModePollsEnabledSensorsAndSkipsASilentOne()
        {
            // Binary mode polls only the enabled channels, 1 and 3. The sensor answers only
            // channel 1, so channel 3 stays silent.
            var commun = new SensorsCommunBase<DataAccelGyroMag>
            {
                CommunType = SensorsCommunConsts.EnumCommunType.Binary,
                Channels = new[] { false, true, false, true }
            };
            var first = new ConcurrentQueue<double>();
            commun.OnDataFromDevice += d => first.Enqueue(d.GetData(1).Ax);
            commun.DeviceStart();
            string polls = "";
            WaitFor(() =>
            {
                string w = Written();
                polls += w;
                // The answer is sent only after a poll for channel 1 is seen in the writes, so the
                // reply is paced by the host.
                if (w.Contains(":1C V=9#")) Inject(0, ":1D A=11 0 0#");
                return Regex.Matches(polls, ":1C V=9#").Count >= 3 && first.Contains(11);
            });
            commun.DeviceStop();
            Assert.Contains(":3C V=9#", polls);
            Assert.DoesNotContain(":2C", polls);
            // In addressed mode no start or stop command with V=5 is sent.
            Assert.DoesNotContain("V=5", polls);
        }

        [Fact]
        public void MatlabApiReturnsTheLatestOrQueuedSamplesAndTheMagAdjustment()
        {
            Assert.Equal("Matlab", SensorsApp.SetAppType("Matlab"));
            // An unknown type is refused, and the type stays Matlab.
            Assert.Equal("Matlab", SensorsApp.SetAppType("Nonsense"));
            SensorsApp.Start();
            Inject(0, ":I T=MPU9250 S=IMU1 D=AGM#:X M=176 177 165#:D A=1 2 3 G=4 5 6 M=7 8 9#:D A=10 20 30#");
            // Element 9 is a running sample number. Two data frames make it 2, and the waited-for
            // sample is the latest one.
            WaitFor(() => ((double[])SensorsApp.GetData())[9] == 2);
            Assert.Equal(new[] { 10, 20, 30, N, N, N, N, N, N, 2 }, (double[])SensorsApp.GetData());
            // GetMagExtra carries the X frame's values in elements 6 to 8, with 1 in element 9.
            Assert.Equal(new[] { N, N, N, N, N, N, 176, 177, 165, 1 }, (double[])SensorsApp.GetMagExtra());

            SensorsForApp.Items.queueEnable = true;
            SensorsForApp.Items.queueItems = 2;
            // With a two-item queue, the oldest of the three samples (100) is not returned. Then
            // 200 and 300 come out as samples 4 and 5, and an empty queue gives 0 in element 9.
            Inject(0, ":D A=100 0 0#:D A=200 0 0#:D A=300 0 0#");
            Thread.Sleep(1500);
            Assert.Equal(new[] { 200.0, 4 }, ((double[])SensorsApp.GetData()).Where((v, i) => i == 0 || i == 9));
            Assert.Equal(new[] { 300.0, 5 }, ((double[])SensorsApp.GetData()).Where((v, i) => i == 0 || i == 9));
            Assert.Equal(0, ((double[])SensorsApp.GetData())[9]);

            // Matlab mode prints nothing on stop but still sends the stop command.
            Assert.Equal("", StopAndTakeOutput());
            Assert.EndsWith(":C V=5 D=0#", Written());
        }

        [Fact]
        public void StopReportsTheRunAndMeasureHandsTheRecordToTheCommentDialog()
        {
            SensorsApp.SetAppType("Test");
            SensorsApp.Start();
            Inject(0, ":I T=MPU9250 S=IMU1 D=AGM#:D A=1 2 3#:B V=700#:D A=4 5 6#:D A=7 8 9#");
            Thread.Sleep(1500);
            string report = StopAndTakeOutput();
            Assert.Contains("Device: Typ = MPU9250 / Sensor = IMU1 / Data = AGM", report);
            Assert.Contains("Prenesenych paketu = 3", report);
            Assert.DoesNotContain("Exception", report);

            // Measure: the record is built, then the WPF comment dialog (absent under Mono) takes it before the store.
            SensorsApp.SetAppType("Measure");
            SensorsApp.Start();
            Inject(0, ":D A=1 2 3#");
            Thread.Sleep(500);
            Assert.Contains("DlgSimpleTextBox", Assert.Throws<TypeLoadException>(() => SensorsApp.Stop()).Message);
        }

        [Fact]
        public void SettingsAreSavedBesideTheProgramAndLoadedBack()
        {
            SensorsForApp.Items.sensorSpeed = 77;
            SensorsForApp.Items.sensorOrientation = Orientation.XupYleftZback;
            Assert.True(SensorsForApp.Setup.Save());
            // The settings file sits in a Setup folder beside the SensorsBaseApp assembly.
            string file = Path.Combine(Path.GetDirectoryName(typeof(SensorsForApp).Assembly.Location), "Setup", "SensorsConfig.xml");
            Assert.Contains("<SensorSpeed>77</SensorSpeed>", File.ReadAllText(file));
            SensorsForApp.Items.sensorSpeed = 5;
            Assert.True(SensorsForApp.Setup.Load());
            Assert.Equal(77, SensorsForApp.Items.sensorSpeed);
            Assert.Equal(Orientation.XupYleftZback, SensorsForApp.Items.sensorOrientation);
            // The connection type saved by the constructor survives the save and load.
            Assert.Equal(SensorsSetup.EnumConnectType.USBFTDI, SensorsForApp.Items.connectType);
        }

        [Fact]
        public void LiveGraphDrawsTheAccelSamples()
        {
            HWDevices.SimpleGraphAccelGyro.Start();
            // Start opens the graph form. The last visible form titled "Data" is the one it just
            // opened.
            Form form = Application.OpenForms.Cast<Form>().Last(f => f.Text == "Data" && f.Visible);
            var commun = new SensorsCommunBase<DataAccelGyroMag> { ReceiveOnly = true };
            commun.DeviceStart();
            for (int i = 0; i < 40; i++) Inject(0, ":D A=" + i * 100 + " " + -i * 100 + " 16384#");
            WaitFor(() =>
            {
                using (var bmp = new Bitmap(form.Width, form.Height))
                {
                    form.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    int red = 0;
                    for (int x = 0; x < bmp.Width; x++)
                        for (int y = 0; y < bmp.Height; y++)
                            if (bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()) red++;
                    // More than 50 pure red pixels are taken as the drawn accelerometer trace.
                    return red > 50;
                }
            });
            commun.DeviceStop();
            form.Close();
        }
    }
}
