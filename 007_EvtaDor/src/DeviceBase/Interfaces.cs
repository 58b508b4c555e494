using System;
using System.Collections.Generic;
using CommunBase.Interfaces;
using DeviceBase.Data;

namespace DeviceBase
{
    /// <summary>
    /// EResSetted is success; every other value is an error.
    /// </summary>
    public enum DeviceResult
    {
        EResSetted = 0,
        EResNotOpen,
        EResCommunError,
        EResUnknownCmd,
        EResValueError
    }

    /// <summary>
    /// Access (low byte) combined with the value type (second byte), e.g. RO | U8.
    /// </summary>
    [Flags]
    public enum EnumDevDataValueType
    {
        None = 0,
        RO = 0x01,
        RW = 0x02,
        AccessMask = 0xFF,
        U8 = 0x100,
        I8 = 0x200,
        U8Bitfield = 0x400,
        Point3D = 0x800,
        TypeMask = 0xFF00
    }

    public delegate void DelegateDataFromDevice(DataFromDevice data);

    /// <summary>
    /// A device over a channel: set ConfigType before Configuration, as for ICommunBase.
    /// </summary>
    public interface IDevice
    {
        string Name { get; set; }
        ConfigType ConfigType { get; set; }
        object Configuration { get; set; }
        /// <summary>
        /// The channel, whose own ConfigType and Configuration may be set before Open.
        /// </summary>
        ICommunBase Commun { get; }
        bool IsOpen { get; }

        DeviceResult Open();
        DeviceResult Close();
        DeviceResult Start();
        DeviceResult Stop();
        DeviceResult Configure();
        /// <summary>
        /// Sends a command registered with AddCmd, one value per item.
        /// </summary>
        DeviceResult SendCmd(string name, params int[] values);

        /// <summary>
        /// A copy of the latest decoded frame per command name.
        /// </summary>
        Dictionary<string, DataFromDevice> Data { get; }
        /// <summary>
        /// Raised on the receive thread for each decoded frame while input is active.
        /// </summary>
        event DelegateDataFromDevice DataReceived;
    }

    /// <summary>
    /// One received frame: command code and its data bytes (index 0 = first data byte).
    /// </summary>
    public class ProtocolData
    {
        public byte paketInCode = 0;
        public byte[] paketInValues = new byte[255];
        public UInt16 paketInLength = 0;
    }

    /// <summary>
    /// Frames packets for the wire and takes them apart again.
    /// </summary>
    public interface IProtocol
    {
        byte[] Encode(byte code, byte[] data, int length);
        /// <summary>
        /// Scans buf from pos up to count and keeps its state between calls; returns true each
        /// time a whole valid frame was taken into paket (pos then points after it).
        /// </summary>
        bool Decode(byte[] buf, int count, ref int pos, ProtocolData paket);
        void Reset();
    }

    public class ProtocolOutBase
    {
        /// <summary>
        /// The base gives no protocol. Derived classes return one.
        /// </summary>
        public virtual IProtocol GetIProtocol()
        {
            return null;
        }
    }
}
