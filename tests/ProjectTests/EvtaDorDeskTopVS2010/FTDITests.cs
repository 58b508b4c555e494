/*
 * Tests FTDILow and FTDIHigh against FTStub, which simulates two devices in the FTD2XX driver.
 * Bytes written to an open device are recorded for TakeWritten and also appear in its receive
 * queue, so a write can be read back. The "FTD2XX" collection keeps these tests from running in
 * parallel with other tests that use the same stub state. The constructor resets the device list
 * before each test.
 */
using System.Linq;
using System.Text;
using EvtaDor.USB.FTDI;
using Xunit;
using static ProjectTests.FTStub;

namespace ProjectTests.EvtaDorTests
{
    [Collection("FTD2XX")]
    public class FTDITests
    {
        public FTDITests() { FTStub_SetDevices("Sensor Alpha|SNA001;Sensor Beta|SNB002"); }

        [Fact]
        public void DeviceInfosAreListedAndFiltered()
        {
            var all = FTDIHigh.GetDeviceInfos(null, "");
            // Each ToString is the index, the description and the serial number in parentheses.
            Assert.Equal(new[] { "[0] Sensor Alpha (SNA001)", "[1] Sensor Beta (SNB002)" }, all.Select(d => d.ToString()));
            Assert.Equal("SNB002", Assert.Single(FTDIHigh.GetDeviceInfos("Beta", null)).SerialNumber);
            // The description filter is case-sensitive: "beta" finds nothing.
            Assert.Empty(FTDIHigh.GetDeviceInfos("beta", null));
            Assert.Equal(new[] { "SNA001", "SNB002" }, new FTDILow().GetDevicesName(0, 2));
            FTStub_SetDevices("");
            // With no devices connected the list is null, not empty.
            Assert.Null(FTDIHigh.GetDeviceInfos(null, null));
        }

        [Fact]
        public void OpensBySerialWritesReadsAndCloses()
        {
            var usb = new FTDILow();
            Assert.Equal(2u, usb.GetDevicesNumber());
            usb.OpenDeviceBySerialNumber("SNB002");
            Assert.True(usb.IsOpen);
            // Stub index 1 is the second device, SNB002.
            Assert.Equal(1, FTStub_IsOpen(1));
            Assert.True(usb.PurgeQueuesDevice());
            usb.SerialSetDataCharacteristics(FTDIConstants.FTDataBits.Bits_8, FTDIConstants.FTStopBits.Bits_1, FTDIConstants.FTParity.None);
            // A value not listed in FTBaudRate is cast through, and the stub receives 2000000
            // unchanged.
            usb.SerialBaudRate = (FTDIConstants.FTBaudRate)2000000;
            Assert.Equal(2000000u, FTStub_GetBaud(1));

            Assert.Equal(4u, usb.Write(Encoding.ASCII.GetBytes("#A1\n")));
            Assert.Equal("#A1\n", Encoding.ASCII.GetString(TakeWritten(1)));
            byte[] buf = new byte[3];
            Assert.Equal(4u, usb.GetReceiveQueueBytes());
            // Reading 3 of the 4 echoed bytes leaves 1; once the queue is empty a read returns 0.
            Assert.Equal(3u, usb.ReadReceived(ref buf, 3));
            Assert.Equal("#A1", Encoding.ASCII.GetString(buf));
            Assert.Equal(1u, usb.ReadReceived(ref buf, 3));
            Assert.Equal(0u, usb.ReadReceived(ref buf, 3));

            usb.CloseDevice();
            Assert.False(usb.IsOpen);
            Assert.Equal(0, FTStub_IsOpen(1));
        }

        [Fact]
        public void OpeningAMissingOrBusyDeviceThrows()
        {
            var usb = new FTDILow();
            Assert.Equal(FTDIConstants.FTStatus.DeviceNotFound, Assert.Throws<USBChipFTDIException>(() => usb.OpenDeviceBySerialNumber("NOPE99")).status);
            Assert.False(usb.IsOpen);
            usb.OpenDeviceBySerialNumber("SNA001");
            // A second FTDILow cannot open a serial number that is already open.
            Assert.Throws<USBChipFTDIException>(() => new FTDILow().OpenDeviceBySerialNumber("SNA001"));
            usb.CloseDevice();
            Assert.True(usb.OpenDeviceByIndex(1));
            Assert.True(usb.IsOpen);
            usb.CloseDevice();
        }
    }
}
