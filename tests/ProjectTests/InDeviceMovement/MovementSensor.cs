using System.Collections.Concurrent;
using System.Linq;
using CommunBase.Interfaces;
using CommunUSB;
using DeviceBase.Data;
using InDeviceMovement;
using Xunit;

namespace ProjectTests
{
    /// <summary>Plays the movement sensor on the FTD2XX stand-in (device 1, "Sensor Move"/"MOV001", loopback off).</summary>
    public static class MovementSensor
    {
        public static InOutDevice Create(SetupDevMovement setup = null)
        {
            // Lists two devices, so "Sensor Move" is at index 1, the index every movement test
            // addresses.
            FTStub.FTStub_SetDevices("Other|OTH001;Sensor Move|MOV001");
            FTStub.FTStub_SetLoopback(1, 0);
            var device = new InOutDevice();
            device.Commun.ConfigType = ConfigType.Programm;
            device.Commun.Configuration = new CommUSBSetup { deviceDescription = "Sensor Move", deviceSerialNumber = "MOV001" };
            if (setup != null) { device.ConfigType = ConfigType.Programm; device.Configuration = setup; }
            return device;
        }

        public static BlockingCollection<DataFromDevice> Frames(InOutDevice device)
        {
            var frames = new BlockingCollection<DataFromDevice>();
            // DataReceived can fire off the test thread. The blocking queue hands each frame to
            // Next in order.
            device.DataReceived += frames.Add;
            return frames;
        }

        public static DataFromDevice Next(BlockingCollection<DataFromDevice> frames)
        {
            // Waits up to 3 s and fails with a message instead of hanging.
            Assert.True(frames.TryTake(out DataFromDevice d, 3000), "no frame from the device");
            return d;
        }

        /// <summary>An ASCII-hex frame: ':' code, length, data, checksum, CR LF.</summary>
        public static string Frame(byte code, params byte[] data)
        {
            int sum = code + data.Length + data.Sum(b => b);
            // The checksum is the two's complement of the low byte of the sum, so all frame bytes
            // add up to 0 mod 256. For Frame(0x0B, 2): 0x0B+1+2 = 0x0E, and 0x100-0x0E = 0xF2,
            // giving ":0B0102F2\r\n".
            return ":" + code.ToString("X2") + data.Length.ToString("X2") + string.Concat(data.Select(b => b.ToString("X2"))) + ((0x100 - (sum & 0xFF)) & 0xFF).ToString("X2") + "\r\n";
        }

        /// <summary>
        /// Single fails when the name is missing or repeated, and the cast fails on a different
        /// value type.
        /// </summary>
        public static T Value<T>(DataFromDevice d, string name) where T : DevDataValueBase => (T)d.dataValues.Single(v => v.name == name);
    }
}
