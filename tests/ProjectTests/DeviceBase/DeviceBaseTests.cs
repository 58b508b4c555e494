/*
 * Drives an InOutDevice for the movement sensor over the FTDI stub, using the statically imported
 * helpers Create, Frames, Frame, Next and Inject. One test injects a receive stream that mixes
 * noise, frames split across writes and many broken frames. It then checks that only the
 * well-formed frames received after Start come out, in order. The other test checks that a failed
 * open leaves the device refusing both Start and commands.
 */
using System.Threading;
using CommunBase.Interfaces;
using CommunUSB;
using DeviceBase;
using DeviceBase.Data;
using InDeviceMovement;
using Xunit;
using static ProjectTests.FTStub;
using static ProjectTests.MovementSensor;

namespace ProjectTests.DeviceBaseTests
{
    [Collection("FTD2XX")]
    public class DeviceBaseTests
    {
        [Fact]
        public void ReceiverJoinsSplitFramesAndDropsBadOnesAndThoseBeforeStart()
        {
            InOutDevice device = Create(new SetupDevMovement());
            var frames = Frames(device);
            device.Open();
            // This frame is injected after Open but before Start, and the sleep gives the receiver
            // time to read it. Its value 1 must never come out of Frames.
            Inject(1, Frame(0x81, 1, 0, 0, 0, 0, 0, 0));
            Thread.Sleep(200);
            device.Start();
            string good = Frame(0x81, 7, 0, 0, 0, 0, 0, 0);
            // The text before the frame is noise, and the frame itself is completed by the next
            // write. The value 5 from this split frame is the first one expected.
            Inject(1, "noise:8107050");
            Inject(1, "12c03ff020042\r\n");
            // Every piece here is a broken variant that must be dropped: an extra digit, missing
            // digits, a short frame, a non-hex "G", a cut-off frame, a frame with command 0x90,
            // and frames with six or eight values instead of seven. Only ":8107" followed by a
            // whole good frame, the 0x0B frame and the last frame survive, giving 7, Speed 3 and
            // 9.
            Inject(1, good.Replace("\r\n", "0\r\n") + Frame(0x81, 7, 0, 0, 0, 0, 0, 0, 0).Replace("0700000000000000", "07000000000000") + ":817F\r\n" + good.Replace("0000", "0G00")
                + good.Substring(0, 19) + "FF\r\n" + Frame(0x90, 1) + Frame(0x81, 1, 2, 3, 4, 5, 6) + Frame(0x81, 1, 2, 3, 4, 5, 6, 7, 8)
                + ":8107" + good + Frame(0x0B, 3) + Frame(0x81, 9, 0, 0, 0, 0, 0, 0));

            Assert.Equal("5", Next(frames).dataValues[0].ValueAsString());
            Assert.Equal("7", Next(frames).dataValues[0].ValueAsString());
            DataFromDevice reply = Next(frames);
            Assert.Equal(InOutDevice.DevInCmdNames.Speed, reply.cmdStr);
            Assert.Equal(3, ((DevDataValueU8)reply.dataValues[0]).value);
            Assert.Equal("9", Next(frames).dataValues[0].ValueAsString());
            // No further frame appears within 100 ms, so nothing else in the stream was accepted.
            Assert.False(frames.TryTake(out _, 100));
            device.Close();
        }

        [Fact]
        public void OpenFailsAndStaysClosedWhenTheDeviceIsMissing()
        {
            InOutDevice device = Create(new SetupDevMovement());
            device.Commun.Configuration = new CommUSBSetup { deviceDescription = "Gone", deviceSerialNumber = "GONE01" };
            // Declining the device-not-found question makes Open return EResCommunError.
            using (Forms.Answer(f => Forms.Click(f, "No")))
                Assert.Equal(DeviceResult.EResCommunError, device.Open());
            Assert.False(device.IsOpen);
            // Because Open failed, the device stays closed, and Start and SendCmd both report
            // EResNotOpen.
            Assert.Equal(DeviceResult.EResNotOpen, device.Start());
            Assert.Equal(DeviceResult.EResNotOpen, device.SendCmd(InOutDevice.DevInCmdNames.Speed, 1));
        }
    }
}
