/*
 * Exposes an IDevice through a fixed public type. Every property, method and event is forwarded to
 * the wrapped device, so state, data and events all live there. The nested name classes give
 * derived devices a place to list their command names.
 */
using System.Collections.Generic;
using CommunBase.Interfaces;
using DeviceBase.Data;

namespace DeviceBase
{
    public class DevInCmdNamesBase
    {
    }

    public class DevOutCmdNamesBase
    {
    }

    /// <summary>
    /// Public face of a device: every call goes to the wrapped device. Derived classes name its
    /// commands in DevInCmdNames (to the device) and DevOutCmdNames (from the device).
    /// </summary>
    public class DeviceMainClass : IDevice
    {
        /// <summary>
        /// Dereferenced by every member, so it must not be null.
        /// </summary>
        protected IDevice device;

        public DeviceMainClass(IDevice device)
        {
            this.device = device;
        }

        public class DevInCmdNames : DevInCmdNamesBase
        {
        }

        public class DevOutCmdNames : DevOutCmdNamesBase
        {
        }

        public string Name { get { return device.Name; } set { device.Name = value; } }
        public ConfigType ConfigType { get { return device.ConfigType; } set { device.ConfigType = value; } }
        public object Configuration { get { return device.Configuration; } set { device.Configuration = value; } }
        public ICommunBase Commun { get { return device.Commun; } }
        public bool IsOpen { get { return device.IsOpen; } }

        public DeviceResult Open() { return device.Open(); }
        public DeviceResult Close() { return device.Close(); }
        public DeviceResult Start() { return device.Start(); }
        public DeviceResult Stop() { return device.Stop(); }
        public DeviceResult Configure() { return device.Configure(); }
        public DeviceResult SendCmd(string name, params int[] values) { return device.SendCmd(name, values); }

        public Dictionary<string, DataFromDevice> Data { get { return device.Data; } }
        /// <summary>
        /// Handlers are attached to the wrapped device, which raises them on its own receive
        /// thread; removing one here detaches it there.
        /// </summary>
        public event DelegateDataFromDevice DataReceived
        {
            add { device.DataReceived += value; }
            remove { device.DataReceived -= value; }
        }
    }
}
