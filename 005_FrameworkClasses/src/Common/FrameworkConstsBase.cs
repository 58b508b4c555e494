using System;
using System.Linq;

namespace FrameworkClasses.Common
{
    public class FrameworkConstsBase
    {
        //----------------------------------------
        #region Enumeration and constants

        /// <summary>
        /// task enabled states for patient
        /// </summary>
        public enum EnumTaskEnabled
        {
            Hide,       // task not enabled and not displayed
            No,         // task not enabled only disabled
            Yes         // task is enabled and displayed
        }


        /// <summary>
        /// user information states - states for program event reaction
        /// </summary>
        [Flags]
        public enum EnumUserState
        {
            /// <summary>
            /// Codes group by range: 1 to 5 are login errors, 10 and 11 are logged with a timeout
            /// or block, 20 is logged with a preset (unchecked) code, 30 with a checked code, 40 active.
            /// </summary>
            None = 0,           // .....info yet not loaded...
            ErrUserIdent = 1,  // only one: user ident not exist
            ErrUserPswd = 2,  // only one: user pswd is wrong
            ErrCrcPswd = 3,  // only one: user crc is wrong
            ErrAppCode = 4,  // only one: app id is wrong
            ErrOther = 5,

            LoggedTimeOut = 10, // only one: timeout  - logged user can use smula - send to server

            LoggedBolcked = 11, // only one: LoggedBolcked user can use smula - send to server
            LoggedPreSet = 20, // only one: user loged but unchecked, can reload code
            LoggedOK = 30, // only one: user loged, code checked
            Active = 40,
        }


        /// <summary>
        /// User type enum from code
        /// </summary>
        [Flags]
        public enum EnumUserType
        {
            None = 0,

            /// <summary>
            /// Master is 0x0005, so it includes the User bit, and HasFlag(User) is true for Master.
            /// </summary>
            User = 0x0001,
            Expert = 0x0002,
            Master = 0x0005,
            /// <summary>
            /// The masks split one value. For 0x0302, UserTypeMask gives Expert and ExtraGroupsMask
            /// gives ExtraGroup1 | ExtraGroup2. ForThidDeviceOnly lies outside both masks.
            /// </summary>
            UserTypeMask = 0x0007,

            // names for groups
            ExtraGroup1 = 0x0100,
            ExtraGroup2 = 0x0200,
            ExtraGroup3 = 0x0400,
            ExtraGroup4 = 0x0800,
            ExtraGroup5 = 0x1000,
            ExtraGroup6 = 0x2000,
            ExtraGroup7 = 0x4000,
            ExtraGroup8 = 0x8000,
            ExtraGroupsMask = 0xFF00,

            ForThidDeviceOnly = 0x010000
        }

        #endregion
    }
}
