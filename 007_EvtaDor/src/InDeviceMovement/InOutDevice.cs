/*
 * Public entry class that wraps a new InDevMovement in DeviceMainClass and publishes the command
 * names and range codes used with it.
 */
using System;
using DeviceBase;
using DeviceBase.Data;
using CommunBase;
using CommunUSB;
using System.IO.Ports;

namespace InDeviceMovement
{
    public class InOutDevice : DeviceMainClass
    {
        public InOutDevice()
            : base(new InDevMovement())
        {
        }

        /// <summary>
        /// The new modifier hides the base nested classes, so InDevMovement's
        /// InOutDevice.DevInCmdNames references resolve to these constants.
        /// </summary>
        public new class DevInCmdNames : DevInCmdNamesBase
        {
            public const string Speed = "Speed";
            public const string Range = "Range";
        }

        public class DevInCmdData
        {
            /// <summary>
            /// Range8G takes code 0, so the codes don't follow range size.
            /// </summary>
            public enum EnumRange : byte
            {
                Range2G = 1,
				Range4G = 2,
				Range8G = 0
			}            
        }

        public new class DevOutCmdNames : DevOutCmdNamesBase
        {
            public const string ComplexButtonsNone = "ComplexButtonsNone";
            public const string ComplexButtonsSwitches = "ComplexButtonsSwitches";
            public const string ComplexButtonsAnalog = "ComplexButtonsAnalog";
        }
    }
}
