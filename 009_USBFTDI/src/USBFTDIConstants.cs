/*
 * Defines the numeric codes exchanged with the D2XX driver, plus the wrapper's simple result type.
 * Status, flag, parity, stop-bit and purge values cross to and from native calls as raw integers,
 * so each member's number is what counts, not its name.
 */
using System;
using System.Collections.Generic;

namespace USBFTDI
{
    /// <summary>
    /// Constants used for FTDT.
    /// </summary>
    public class USBFTDIConstants
    {
        /// <summary>
        /// Simple function result.
        /// </summary>
        public enum Result : UInt32
        {
            OK = 0,
            Fail,
        }

        /// <summary>
        /// Status result for DLL calls.
        /// </summary>
        public enum FTStatus : UInt32
        {
            /// <summary>
            /// Members are numbered in order from 0, so InvalidHandle is 1 and OtherError is 18.
            /// Reordering or inserting members would shift how driver returns map.
            /// </summary>
            OK = 0,
            InvalidHandle,
            DeviceNotFound,
            DeviceNotOpened,
            IOError,
            InsufficientResources,
            InvalidParameter,
            InvalidBaudRate,
            DeviceNotOpenedForErase,
            DeviceNotOpenedForWrite,
            FailedToWriteDevice,
            EEPromRreadFailed,
            EEPropWriteFailed,
            EEPromEraseFailed,
            EEPromNotPresent,
            EEPromNotProgrammed,
            InvalidArgs,
            NotSupported,
            OtherError
        };

        /// <summary>
        /// List flags for FT_GetDeviceString.
        /// </summary>
        public enum FTListFlags : UInt32
        {
            /// <summary>
            /// These use the top bits so they can be ORed with an FTOpenBy selector in the low
            /// bits.
            /// </summary>
            NumberOnly = 0x80000000,
            ByIndex = 0x40000000,
            All = 0x20000000
        }

        public enum FTOpenBy : UInt32
        {
            SerialNumber = 1,
            Description = 2,
            Location = 4
        }

        /// <summary>
        /// Cast to byte and passed straight to FT_SetDataCharacteristics.
        /// </summary>
        public enum FTParity : byte
        {
            None = 0,
            Odd = 1,
            Even = 2,
            Mark = 3,
            Space = 4
        }

        public enum FTStopBits : byte
        {
            One = 0,
            OnePointFive = 1,
            Two = 2
        }

        public enum FTPurgeMask : Int32
        {
            None = 0,
            RX = 1,
            TX = 2
        }
    }
}
