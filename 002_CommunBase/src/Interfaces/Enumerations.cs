/*
 * Defines the result codes, configuration modes, receive and data kinds, transfer direction,
 * text-format flags and packet event delegate shared by the channel classes.
 */
using System;
using CommunBase.Data;

namespace CommunBase.Interfaces
{
    [Flags]
    public enum CommunResult
    {
        OK = 0,
        NotImplemeted = 1,
        ChannelClosed = 2,
        Failure = 4,
        /// <summary>
        /// Device not found, or no data received yet (poll again).
        /// </summary>
        crResourceNotAvailable = 8,
        /// <summary>
        /// Aliases with the same values as OK and ChannelClosed.
        /// </summary>
        crNoError = OK,
        crDeviceNotOpened = ChannelClosed
    }
    [Flags]
    public enum ConfigType
    {
        None = 0,
        Programm = 1,
        File = 2,
        /// <summary>
        /// XmlString equals Programm | File, so the masked value must be compared with ==;
        /// HasFlag(File) would also match XmlString.
        /// </summary>
        XmlString = 3,
        ConfigMask = 0xFF,
        NoCfgDld = 0x100
    }
    public enum DataReceiveType
    {
        None = 0,
        Request = 1,
        Event = 2
    }
    public enum DataType
    {
        Binary = 0,
        BinaryField = 1,
        Text = 2,
        String = 3,
        Object = 4
    }
    public enum EnumCommunTransDirection
    {
        None,
        Send,
        Receive
    }
    [Flags]
    public enum EnumCommunToTextFormat
    {
        None = 0,
        PrimaryText = 1,
        PrimaryNumbers = 2,
        PrimaryTextAndNumbers = 4,
        /// <summary>
        /// The low three bits select the primary format; the number flags combine freely.
        /// </summary>
        PrimaryFormat = 0x0007,
        NumberNone = 0x0100,
        NumberHex = 0x0200,
        NumberDec = 0x0400,
        NumberFormat = NumberNone | NumberHex | NumberDec
    }

    public delegate void DelegateCommunPaketTrans(CommunData communData,
                            EnumCommunTransDirection direction);

}
