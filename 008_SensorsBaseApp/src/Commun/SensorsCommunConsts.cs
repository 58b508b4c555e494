using System;
using System.Linq;

namespace SensorsBaseApp.Commun
    {
    /// <summary>
    /// Signals and commands
    /// </summary> 

    public class SensorsCommunConsts
        {
        #region communication

        /// <summary>
        /// Received paket buffer max lenth. only for command packet
        /// </summary>
        public const int BufferReceivedSize = 100;

        /// <summary>
        /// Send paket type of communication
        /// </summary>
        public enum EnumCommunType
            {
            /// <summary>
            /// None
            /// </summary>
            None = 0x00,

            /// <summary>
            /// only one sensor, no addresses
            /// </summary>
            OnlyOneSensorNoAddress = 0x01,

            /// <summary>
            /// many sensors in RS485
            /// </summary>
            ManySensorsWithAdresses = 0x02,

            /// <summary>
            /// names WindowsRehabMovement uses
            /// </summary>
            Binary = ManySensorsWithAdresses,
            /// <summary>
            /// Binary and FullData are aliases with the same values as the two members above.
            /// Either name compares equal to its partner, ToString returns only one of the names,
            /// and a switch may have only one case per value.
            /// </summary>
            FullData = OnlyOneSensorNoAddress
            }

        #endregion communication

        // --- --- --- --- --- --- --- --- --- --- --- ---

        #region paket

        /// <summary>
        /// Received paket buffer max lenth. only for command packet
        /// </summary>
        public const int BufferPaketSize = 100;

        /// <summary>
        /// Type of paket
        /// </summary>
        [Flags]
        public enum EnumPaketType
            {
            /// <summary>
            /// None
            /// </summary>
            None = 0x0000,

            /// <summary>
            /// Information about sensors
            /// </summary>
            Info = 0x0001,

            /// <summary>
            /// Data from sensors
            /// </summary>
            Extra = 0x0002,

            /// <summary>
            /// Data from sensors
            /// </summary>
            Data = 0x0004,

            /// <summary>
            /// Buttons - addresses of had touched sensor
            /// </summary>
            Buttons = 0x0008,

            /// <summary>
            /// Error of sensor
            /// </summary>
            Error = 0x0010,

            /// <summary>
            /// Communication error - timeout, no received bytes, wrong transmit format
            /// </summary>
            CommunError = 0x0200,
            }

        /// <summary>
        /// Check of paket results
        /// </summary>
        public enum EnumPaketCheck
            {
            /// <summary>
            /// These are plain result codes, not flags. CommonError has the same value, 0x0200, as
            /// EnumPaketType.CommunError.
            /// </summary>
            None = 0x00,
            OK = 0x01,

            /// <summary>
            /// Some comunication error
            /// </summary>
            CommonError = 0x0200
            }

        //---

        /// <summary>
        /// Paket - command. Cmd of one paket
        /// </summary>
        public enum EnumPaketCmds : byte
            {
            /// <summary>
            /// This is the command byte of a packet. The enum is byte-sized, so every value must
            /// fit in 0..255.
            /// </summary>
            None = 0x00,
            /// <summary>
            /// Board2Station is an alias of Info, so both names carry the same command byte, 0x04.
            /// </summary>
            Info = 0x04,
            StartStop = 0x05,
            Extra = 0x06,
            Speed = 0x07,
            SingleValue = 0x09,
            /// <summary>
            /// station detect (WindowsRehabMovement): a sensor answers with its info frame
            /// </summary>
            Board2Station = Info,
            }

        /// <summary>
        /// Paket - Error, error code
        /// </summary>
        public enum EnumPaketErrorCodes : byte
            {
            /// <summary>
            /// The error code is also a single byte, and None (0) means no error.
            /// </summary>
            None = 0x00,
            Time = 0x01,
            Send = 0x02,
            }

        //---

        public const string PaketStart = ":";
        /// <summary>
        /// The markers are one-character strings, so comparing them with a received char needs
        /// PaketStart[0] or PaketEnd[0].
        /// </summary>
        public const string PaketEnd = "#";

        #endregion paket

        // --- --- --- --- --- --- --- --- --- --- --- ---
        }
    }
