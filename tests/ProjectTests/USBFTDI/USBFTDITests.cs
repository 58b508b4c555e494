/*
 * Tests the USBFTDI wrapper against the same FTStub device simulation used by the FTDI tests. Each
 * test first resets the stub to two devices. Because both test classes share that stub, the
 * "FTD2XX" collection runs them one after another. Written bytes are echoed into the receive
 * queue, so reads return what was just written.
 */
using System.Text;
using USBFTDI;
using Xunit;
using static ProjectTests.FTStub;

namespace ProjectTests.USBFTDITests
{
    [Collection("FTD2XX")]
    public class USBFTDITests
    {
        public USBFTDITests() { FTStub_SetDevices("Sensor Alpha|SNA001;Sensor Beta|SNB002"); }

        [Fact]
        public void ListsDevicesWithFilter()
        {
            Assert.Equal(2u, USBFTDI.USBFTDI.GetDevicesNumber());
            // The first filter matches on description and is case-sensitive. The second filter
            // matches a partial serial, so "SNA" finds SNA001.
            Assert.Equal(USBFTDIConstants.Result.OK, USBFTDI.USBFTDI.GetDeviceInfos("Beta", null, out var infos));
            Assert.Equal("SNB002", Assert.Single(infos).SerialNumber);
            Assert.Equal(USBFTDIConstants.Result.OK, USBFTDI.USBFTDI.GetDeviceInfos(null, "SNA", out infos));
            Assert.Equal("Sensor Alpha", Assert.Single(infos).Description);
            // A filter with no match still returns OK with an empty list; only a system with no
            // devices gives Fail and null.
            Assert.Equal(USBFTDIConstants.Result.OK, USBFTDI.USBFTDI.GetDeviceInfos("beta", null, out infos));
            Assert.Empty(infos);

            FTStub_SetDevices("");
            Assert.Equal(USBFTDIConstants.Result.Fail, USBFTDI.USBFTDI.GetDeviceInfos(null, null, out infos));
            Assert.Null(infos);
        }

        [Fact]
        public void OpensByDescriptionAndSerialWritesReadsBackAndCloses()
        {
            var usb = new USBFTDI.USBFTDI();
            // Opening needs description and serial to belong to the same device, so Alpha with
            // Beta's serial fails.
            Assert.False(usb.OpenDeviceByDescriptionAndSerialNumber("Sensor Alpha", "SNB002"));
            Assert.True(usb.OpenDeviceByDescriptionAndSerialNumber("Sensor Beta", "SNB002"));
            Assert.Equal(1, FTStub_IsOpen(1));
            Assert.True(usb.ResetDevice());
            Assert.True(usb.PurgeQueuesDevice());
            usb.SerialBaudRate = 115200;
            Assert.Equal(115200u, FTStub_GetBaud(1));

            Assert.Equal(5u, usb.Write(Encoding.ASCII.GetBytes("hello")));
            Assert.Equal("hello", Encoding.ASCII.GetString(TakeWritten(1)));
            Assert.Equal(5u, usb.GetReceiveQueueBytes());
            byte[] buf = new byte[3];
            // Without a count, ReadReceived reads up to the buffer length: 3 of the 5 bytes, then
            // the remaining 2, then 0.
            Assert.Equal(3u, usb.ReadReceived(ref buf));
            Assert.Equal("hel", Encoding.ASCII.GetString(buf));
            Assert.Equal(2u, usb.ReadReceived(ref buf));
            Assert.Equal(0u, usb.ReadReceived(ref buf));

            usb.CloseDevice();
            Assert.Equal(0, FTStub_IsOpen(1));
            // Reading after CloseDevice returns 0 instead of throwing.
            Assert.Equal(0u, usb.ReadReceived(ref buf));
        }

        [Fact]
        public void OpenBySerialThatIsNotThereThrowsDeviceNotFound()
        {
            var usb = new USBFTDI.USBFTDI();
            // A serial that isn't present throws USBChipFTDIException with DeviceNotFound, while a
            // present one returns true.
            var ex = Assert.Throws<USBChipFTDIException>(() => usb.OpenDeviceBySerialNumber("NOPE99"));
            Assert.Equal(USBFTDIConstants.FTStatus.DeviceNotFound, ex.status);
            Assert.False(usb.IsOpen);
            Assert.True(usb.OpenDeviceBySerialNumber("SNA001"));
            usb.CloseDevice();
            Assert.True(usb.OpenDeviceByIndex(1));
            Assert.True(usb.IsOpen);
            usb.CloseDevice();
        }
    }
}
