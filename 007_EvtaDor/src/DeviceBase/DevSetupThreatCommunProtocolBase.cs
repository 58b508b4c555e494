/*
 * Runs one device made of a channel, a packet protocol, a setup file or object and a configuration
 * dialog. Open loads the setup and opens and starts the channel. The optional background thread
 * then loops Poll, which takes whole frames from the protocol and hands each to Dispatch. Dispatch
 * looks the code up in the device-packet table first, then in the command table, decodes the items
 * into a DataFromDevice, stores it under a lock on deviceData, raises DataReceived and refreshes a
 * visible dialog. SendCmd goes the other way through the command table and protocol.Encode. The
 * derived class must fill both tables before Open, and the thread, the caller and the dialog share
 * StateThis and deviceData.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using CommunBase.CommunBaseClasses;
using CommunBase.Data;
using CommunBase.Interfaces;
using DeviceBase.Data;
using DeviceBase.PacketPart;

[assembly: InternalsVisibleTo("InDeviceMovement")]

namespace DeviceBase
{
    /// <summary>
    /// Base of a device's settings (XML serialized).
    /// </summary>
    public class SetupDevSetupThreatCommunProtocolBase
    {
    }

    /// <summary>
    /// What the base collects; lock the object to read data from another thread.
    /// </summary>
    public class DataDevSetupThreatCommunProtocolBase
    {
        /// <summary>
        /// Latest frame per command name.
        /// </summary>
        public Dictionary<string, DataFromDevice> data = new Dictionary<string, DataFromDevice>();
    }

    /// <summary>
    /// IsStarted is true only while IsOpen is: IntStart refuses a closed device and IntClose calls
    /// IntStop before closing.
    /// </summary>
    public class StateDevSetupThreatCommunProtocolBase
    {
        public bool IsOpen { get; set; }
        public bool IsStarted { get; set; }
    }

    /// <summary>
    /// Device over a channel (TCommunOut) with a packet protocol (TProtocolOut). Open loads the
    /// setup, opens and starts the channel and, with useThreat, runs a receive thread that decodes
    /// the frames with the tables of AddCmdUR (device packets) and AddCmd (commands and replies).
    /// Input is published between Start and Stop with devDirInputDefStartStop, else while open;
    /// commands are sent the same way with devDirOutputDefStartStop.
    /// </summary>
    public class DevSetupThreatCommunProtocolBase<TSetup, TDlg, TData, TState, TCommunOut, TProtocolOut> : IDevice
        where TSetup : SetupDevSetupThreatCommunProtocolBase, new()
        where TDlg : IDlgCommunCfg, new()
        where TData : DataDevSetupThreatCommunProtocolBase, new()
        where TState : StateDevSetupThreatCommunProtocolBase, new()
        where TCommunOut : CommunOutBase, new()
        where TProtocolOut : ProtocolOutBase, new()
    {
        /// <summary>
        /// Part of the setup file name and the receive thread's name; set by the derived class.
        /// </summary>
        protected string nameDevice = string.Empty;
        protected string nameUser = string.Empty;
        /// <summary>
        /// Poll is private and is only called from the receive thread. Without useThreat, nothing
        /// is ever decoded, Data stays empty and DataReceived is never raised.
        /// </summary>
        protected bool useThreat = false;
        /// <summary>
        /// When true, input counts only between Start and Stop (see InputActive); when false, it
        /// counts as soon as the device is open.
        /// </summary>
        protected bool devDirInputDefStartStop = false;
        protected bool devDirOutputDefStartStop = false;

        protected ICommunBase commun = new TCommunOut().GetICommun();
        /// <summary>
        /// TProtocolOut must override GetIProtocol, because the base returns null and IntOpen calls
        /// protocol.Reset.
        /// </summary>
        protected IProtocol protocol = new TProtocolOut().GetIProtocol();
        protected TData deviceData = new TData();
        protected TState StateThis = new TState();
        protected CommunEmpty.SetupWrapper<TSetup> setup = new CommunEmpty.SetupWrapper<TSetup>();
        /// <summary>
        /// Refilled by every protocol.Decode. Dispatch copies its bytes into new value objects
        /// before the next frame overwrites it.
        /// </summary>
        protected ProtocolData protocolDataReceived = new ProtocolData();
        protected IDlgCommunCfg dlgConfigure = null;
        protected ConfigType configType = ConfigType.File;

        /// <summary>
        /// AddTo keeps names and codes unique within each table pair. A code may still appear in
        /// both pairs, and then Dispatch uses the device-packet (UR) entry.
        /// </summary>
        readonly Dictionary<string, CmdDataBase> cmdsByName = new Dictionary<string, CmdDataBase>();
        readonly Dictionary<byte, CmdDataBase> cmdsByCode = new Dictionary<byte, CmdDataBase>();
        readonly Dictionary<string, CmdDataBase> cmdsURByName = new Dictionary<string, CmdDataBase>();
        readonly Dictionary<byte, CmdDataBase> cmdsURByCode = new Dictionary<byte, CmdDataBase>();

        /// <summary>
        /// Reused by each Poll, which reads at most 256 bytes into it.
        /// </summary>
        CommunData receiveBuffer = new CommunData(256);
        Thread receiveThread = null;
        /// <summary>
        /// Volatile, so the loop on the receive thread sees the false that IntClose writes.
        /// </summary>
        volatile bool receiveRun = false;

        public event DelegateDataFromDevice DataReceived;

        public string Name { get { return nameUser; } set { nameUser = value; } }
        public ConfigType ConfigType { get { return configType; } set { configType = value; } }
        /// <summary>
        /// Programm: the TSetup object; File: the folder of "&lt;Name&gt;_&lt;nameDevice&gt;_Cfg.xml".
        /// </summary>
        public object Configuration
        {
            get
            {
                // Only the source bits of configType decide; other bits set alongside them do not
                // matter here.
                switch (configType & ConfigType.ConfigMask)
                {
                    case ConfigType.Programm: return setup.Items;
                    case ConfigType.File: return setup.FilePath;
                    default: return null;
                }
            }
            set
            {
                // The value is cast to the type the source expects, so a wrong type throws
                // InvalidCastException; any other source ignores the value.
                switch (configType & ConfigType.ConfigMask)
                {
                    case ConfigType.Programm: setup.Items = (TSetup)value; break;
                    case ConfigType.File: setup.FilePath = (string)value; break;
                }
            }
        }
        public ICommunBase Commun { get { return commun; } }
        public bool IsOpen { get { return StateThis.IsOpen; } }
        public TSetup Setup { get { return setup.Items; } }
        public TData DeviceData { get { return deviceData; } }
        public Dictionary<string, DataFromDevice> Data
        {
            // The copy is made under the same lock Dispatch takes, so callers can enumerate it
            // freely. The DataFromDevice entries are the same objects, not copies.
            get { lock (deviceData) { return new Dictionary<string, DataFromDevice>(deviceData.data); } }
        }
        protected bool IsCfgDlgVisible { get { return dlgConfigure != null && dlgConfigure.Visible; } }
        /// <summary>
        /// Example: with devDirInputDefStartStop true, frames arriving after Open but before Start
        /// are dropped by Dispatch.
        /// </summary>
        bool InputActive { get { return devDirInputDefStartStop ? StateThis.IsStarted : StateThis.IsOpen; } }

        /// <summary>
        /// An error whenever the device is still closed afterwards.
        /// </summary>
        public DeviceResult Open()
        {
            DeviceResult result = IntOpen();
            // An already open device makes IntOpen return EResSetted with IsOpen true, which
            // counts as success.
            if (StateThis.IsOpen) return DeviceResult.EResSetted;
            // A derived IntOpen that reports EResSetted but leaves the device closed becomes
            // EResNotOpen; any other error is passed through unchanged.
            return result == DeviceResult.EResSetted ? DeviceResult.EResNotOpen : result;
        }
        public DeviceResult Close() { return IntClose(); }
        public DeviceResult Start() { return IntStart(); }
        public DeviceResult Stop() { return IntStop(); }
        public DeviceResult Configure() { return IntConfigure(); }
        public DeviceResult SendCmd(string name, params int[] values) { return IntSendCmd(name, values); }

        /// <summary>
        /// Only the File source writes to disk.
        /// </summary>
        public void SetupSave()
        {
            if ((configType & ConfigType.ConfigMask) == ConfigType.File)
            {
                setup.Save();
            }
        }

        protected void AddCmd(CmdDataHighToLow cmd) { AddTo(cmdsByName, cmdsByCode, cmd); }
        protected void AddCmdUR(CmdDataLowToHigh cmd) { AddTo(cmdsURByName, cmdsURByCode, cmd); }

        static void AddTo(Dictionary<string, CmdDataBase> byName, Dictionary<byte, CmdDataBase> byCode, CmdDataBase cmd)
        {
            // Both keys are checked before either Add, so a rejected command leaves both tables
            // unchanged. A new name with a code already used is also rejected.
            if (byName.ContainsKey(cmd.name) || byCode.ContainsKey(cmd.code))
                throw new ArgumentException("Command already added: " + cmd.name + " (" + cmd.code + ")");
            byName.Add(cmd.name, cmd);
            byCode.Add(cmd.code, cmd);
        }

        protected virtual DeviceResult IntOpen()
        {
            if (StateThis.IsOpen) return DeviceResult.EResSetted;
            if ((configType & ConfigType.ConfigMask) == ConfigType.File)
            {
                // Example: user name "Left" and device name "Dev" give "Left_Dev_Cfg.xml"; the
                // file is loaded again on every Open.
                setup.FileName = nameUser + "_" + nameDevice + "_Cfg.xml";
                setup.LoadOrCreate();
            }
            // A channel without its own name takes the device's user name, and that name also
            // feeds the channel's configuration.
            if (string.IsNullOrEmpty(commun.Name)) commun.Name = nameUser;
            // A channel left at its default folder keeps its setup beside the device's.
            if ((commun.ConfigType & ConfigType.ConfigMask) == ConfigType.File && (string)commun.Configuration == Application.StartupPath)
                commun.Configuration = setup.FilePath;
            // Start is attempted only if Open succeeded. On either failure the channel gets both
            // Stop and Close, so no half-open channel is left.
            if (commun.Open() != CommunResult.OK || commun.Start() != CommunResult.OK)
            {
                commun.Stop();
                commun.Close();
                return DeviceResult.EResCommunError;
            }
            // Drops any partial frame kept from an earlier session, so it cannot be joined to new
            // bytes.
            protocol.Reset();
            // Set before the thread starts, because Poll returns at once while the device is not
            // open.
            StateThis.IsOpen = true;
            if (useThreat)
            {
                // Set before Start, or the new thread could see false and leave its loop at once.
                receiveRun = true;
                receiveThread = new Thread(ReceiveThread) { IsBackground = true, Name = nameDevice };
                receiveThread.Start();
            }
            return DeviceResult.EResSetted;
        }

        protected virtual DeviceResult IntClose()
        {
            if (!StateThis.IsOpen) return DeviceResult.EResSetted;
            // Stops first, so IsStarted is false and the dialog is re-enabled before the channel
            // goes away.
            IntStop();
            receiveRun = false;
            // Waits for the loop's current pass to finish before the channel closes. The join is
            // skipped on the receive thread itself, for example when Close is called from a
            // DataReceived handler, because a thread cannot wait for itself.
            if (receiveThread != null && receiveThread != Thread.CurrentThread) receiveThread.Join();
            receiveThread = null;
            commun.Stop();
            commun.Close();
            // Cleared only after the channel is closed, so a repeated Open starts from a closed
            // channel.
            StateThis.IsOpen = false;
            return DeviceResult.EResSetted;
        }

        protected virtual DeviceResult IntStart()
        {
            if (!StateThis.IsOpen) return DeviceResult.EResNotOpen;
            StateThis.IsStarted = true;
            // The dialog follows the running state: disabled while started (see ChangeState).
            if (dlgConfigure != null) dlgConfigure.ChangeState(true);
            return DeviceResult.EResSetted;
        }

        protected virtual DeviceResult IntStop()
        {
            StateThis.IsStarted = false;
            if (dlgConfigure != null) dlgConfigure.ChangeState(false);
            return DeviceResult.EResSetted;
        }

        /// <summary>
        /// The dialog is created once (told the running state); later calls show it again and
        /// refresh its data.
        /// </summary>
        protected virtual DeviceResult IntConfigure()
        {
            if (dlgConfigure == null)
            {
                // Created on the thread that first calls Configure; Dispatch later reaches it
                // through BeginInvoke.
                dlgConfigure = new TDlg();
                dlgConfigure.SetCommun(this);
                dlgConfigure.ChangeState(StateThis.IsStarted);
            }
            dlgConfigure.Show();
            // Called after Show, so every opening shows the current setup rather than unsaved
            // edits from the last time.
            dlgConfigure.ChangeData();
            return DeviceResult.EResSetted;
        }

        /// <summary>
        /// One byte per U8, I8 or U8Bitfield item (or what the item's encoder writes), framed by the
        /// protocol; nothing is sent on any error.
        /// </summary>
        protected virtual DeviceResult IntSendCmd(string name, int[] values)
        {
            // With devDirOutputDefStartStop, commands also need Start; without it, an open device
            // is enough.
            if (!StateThis.IsOpen || (devDirOutputDefStartStop && !StateThis.IsStarted)) return DeviceResult.EResNotOpen;
            CmdDataBase cmd;
            if (name == null || !cmdsByName.TryGetValue(name, out cmd)) return DeviceResult.EResUnknownCmd;
            // One value per item, exactly: a two-item command called with one value returns
            // EResValueError.
            if (values == null || values.Length != cmd.items.Length) return DeviceResult.EResValueError;
            // 255 bytes of payload at most, the same size as ProtocolData.paketInValues.
            byte[] data = new byte[255];
            int pos = 0;
            for (int i = 0; i < values.Length; i++)
            {
                CmdDataHighToLowItem item = (CmdDataHighToLowItem)cmd.items[i];
                // The value object exists only to range-check and encode. Example: an U8 item
                // given 300 fails FromInt, and a Point3D item always fails, because its FromInt is
                // the base one.
                DevDataValueBase value = DevDataValueBase.Create(item.valueType, cmd.name);
                // The size is checked before anything is written, so a rejected command leaves no
                // partial frame; the encoder receives the whole buffer length as its limit.
                if (value == null || !value.FromInt(values[i]) || pos + value.Size > data.Length) return DeviceResult.EResValueError;
                if (item.encoder != null) item.encoder(data, (UInt16)data.Length, ref pos, item, ref value);
                else value.Encode(data, ref pos);
            }
            // Only the first pos bytes are framed; the rest of the 255-byte buffer is ignored.
            byte[] frame = protocol.Encode(cmd.code, data, pos);
            CommunData communData = new CommunData { values = frame, length = (uint)frame.Length };
            return commun.Send(communData) == CommunResult.OK ? DeviceResult.EResSetted : DeviceResult.EResCommunError;
        }

        void ReceiveThread()
        {
            while (receiveRun)
            {
                // Sleeps 5 ms only after an empty or failed read, so a busy channel is read back
                // to back.
                if (!Poll()) Thread.Sleep(5);
            }
        }

        /// <summary>
        /// One pass of the receive loop: reads what the channel holds and dispatches each whole
        /// frame (a frame that fails is dropped). False when nothing was read.
        /// </summary>
        bool Poll()
        {
            if (!StateThis.IsOpen) return false;
            try
            {
                CommunResult result = commun.ReceiveBinary(ref receiveBuffer, 256, false, false);
                if (result != CommunResult.OK || receiveBuffer.length == 0) return false;
                int pos = 0;
                // Each true result is one whole frame, and pos moves past it. A frame cut at the
                // end of the buffer stays in the protocol's state and is finished by later reads.
                while (protocol.Decode(receiveBuffer.values, (int)receiveBuffer.length, ref pos, protocolDataReceived))
                {
                    // A frame that throws, in decoding or in a DataReceived handler, is skipped
                    // and the remaining frames in the buffer are still dispatched.
                    try { Dispatch(); }
                    catch (Exception) { }
                }
            }
            catch (Exception) { return false; }
            return true;
        }

        /// <summary>
        /// Decodes the frame in protocolDataReceived item by item; a frame of an unknown code, a
        /// short or long frame, or one read while input is inactive is dropped.
        /// </summary>
        void Dispatch()
        {
            CmdDataBase cmd;
            // The UR table is checked first, so a code registered both ways is decoded as a device
            // packet.
            if (!InputActive ||
                (!cmdsURByCode.TryGetValue(protocolDataReceived.paketInCode, out cmd) && !cmdsByCode.TryGetValue(protocolDataReceived.paketInCode, out cmd)))
                return;
            UInt16 length = protocolDataReceived.paketInLength;
            int pos = 0;
            List<DevDataValueBase> values = new List<DevDataValueBase>();
            foreach (CmdDataInfoItem item in cmd.items)
            {
                DevDataValueBase value = DevDataValueBase.Create(item.valueType, item.name ?? cmd.name);
                // Each item must fit in the remaining frame length before it is read, and this
                // also holds for items with their own decoder.
                if (value == null || pos + value.Size > length) return;
                if (item.decoder != null) item.decoder(protocolDataReceived.paketInValues, length, ref pos, item, ref value);
                else
                {
                    value.Decode(protocolDataReceived.paketInValues, ref pos);
                    // The default path marks the value valid itself; a custom decoder has to do
                    // so.
                    value.valid = true;
                }
                values.Add(value);
            }
            // Example: items U8 and Point3D use 1 + 6 = 7 bytes, so a frame with paketInLength 8
            // is dropped.
            if (pos != length) return;
            DataFromDevice data = new DataFromDevice { cmdStr = cmd.name, code = cmd.code, dataValues = values };
            // Replaces the previous frame of the same command name.
            lock (deviceData) deviceData.data[cmd.name] = data;
            // A local copy, so a handler removed between the check and the call cannot leave a
            // null delegate to invoke.
            DelegateDataFromDevice handler = DataReceived;
            if (handler != null) handler(data);
            // BeginInvoke moves the refresh to the dialog's thread and does not block the receive
            // thread.
            if (IsCfgDlgVisible) dlgConfigure.BeginInvoke(new MethodInvoker(dlgConfigure.ChangeData));
        }
    }
}
