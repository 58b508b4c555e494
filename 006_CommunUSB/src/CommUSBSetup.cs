using System.Xml.Serialization;
using CommunBase.CommunBaseClasses;
using USBFTDI;

namespace CommunUSB
{
    /// <summary>
    /// Settings of the USB (FTDI) channel. Public fields, because CommUSB passes the description
    /// and serial number by ref; the defaults open a device in Serial mode at 115200 Bd, 8N1.
    /// </summary>
    public class CommUSBSetup : CommBaseSetup
    {
        public enum EnumFTDIOutputType { Serial, Paralel }

        [XmlElement("DeviceDescription")]
        public string deviceDescription = string.Empty;
        [XmlElement("DeviceSerialNumber")]
        public string deviceSerialNumber = string.Empty;
        [XmlElement("OutputType")]
        public EnumFTDIOutputType outputType = EnumFTDIOutputType.Serial;
        [XmlElement("SerialBaudRate")]
        public uint serialBaudRate = 115200;
        [XmlElement("SerialDataBits")]
        public byte serialDataBits = 8;
        [XmlElement("SerialParity")]
        public USBFTDIConstants.FTParity serialParity = USBFTDIConstants.FTParity.None;
        [XmlElement("SerialStopBits")]
        public USBFTDIConstants.FTStopBits serialStopBits = USBFTDIConstants.FTStopBits.One;
    }
}
