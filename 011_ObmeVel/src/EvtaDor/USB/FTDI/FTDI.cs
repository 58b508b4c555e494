using System;
using System.Collections.Generic;
using System.Runtime.InteropServices; // for DllImport
using System.Text;
using System.Windows;

namespace EvtaDor.USB.FTDI
{
    /// <summary>
    /// This class contains low-level constants and methods to access the FTDI-Chip.
    /// To get in contact with the FTDI-USB-Chip, it needs a so-called DLL (Dynamic Link Lib).
    /// These FTDI-DLL's are created by the manufacturer and are able to access
    /// the communication-functions of Chip.
    /// 
    /// The FTDI-Chip is placed in the sensor. There is a USB-Adapter for this sensor, that will be also created with the FTDI-Chip
    /// more information under http://www.ftdichip.com/Products/ICs/FT2232H.htm
    /// </summary>
    public class FTDIConstants
    {
        #region FT_STATUS

        /// <summary>
        /// Number of status info from USB-Driver FTDI
        /// 
        /// http://www.ftdichip.com/Support/Documents/AppNotes/AN_107_FTDI   _DLL_UserGuide_v1.2.pdf
        /// </summary>
        public enum FTStatus : uint
        {
            OK = 0,
            InvalidHandle = 1,
            DeviceNotFound = 2,
            DeviceNotOpened = 3,
            IOError = 4,
            InsufficientResources = 5,
            InvalidParameter = 6,
            InvalidBaudRate = 7,
            DeviceNotOpenedForErase = 8,
            DeviceNotOpenedForWrite = 9,
            FailedToWriteDevice = 10,
            EEPromRreadFailed = 11,
            EEPropWriteFailed = 12,
            EEPromEraseFailed = 13,
            EEPromNotPresent = 14,
            EEPromNotProgrammed = 15,
            InvalidArgs = 16,
            NotSupported = 17,
            OtherError = 18,
        };

        #endregion

        #region FT-Library functions

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ListDevices")]
        public static extern FTStatus FTListDevices(ref UInt32 pvArg1, IntPtr pvArg2, FTListFlags dwFlags);

        /// <summary>
        /// Same native export as FTListDevices, imported a second time with a byte buffer so the
        /// index-based form can return a device string.
        /// </summary>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices")]
        public static extern FTStatus FT_GetDeviceString(UInt32 lngDeviceIndex,
            [MarshalAs(UnmanagedType.LPArray)] byte[] name, Int32 lngFlags);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Open")]
        public static extern FTStatus FTOpen(int iDevice, out UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_OpenEx")]
        public static extern FTStatus FTOpenEx(
            [MarshalAs(UnmanagedType.LPArray)] byte[] data,
            FTOpenBy openBy,
            out UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Close")]
        public static extern FTStatus FTClose(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ResetDevice")]
        public static extern FTStatus FTResetDevice(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Write")]
        public static extern FTStatus FTWrite(UInt32 ftHandle,
            [MarshalAs(UnmanagedType.LPArray)] byte[] data,
            UInt32 dwBytesToWrite,
            out UInt32 lpdwBytesWritten);

        /// <summary>
        /// Two imports of FT_Read exist: this one takes an unmanaged buffer pointer, FTRead2 below
        /// lets the marshaller pin a managed byte array.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_Read")]
        public static extern FTStatus FTRead(UInt32 ftHandle, IntPtr lpBuffer, UInt32 dwBytesToRead,
            out UInt32 lpdwBytesReturned);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Read")]
        public static extern FTStatus FTRead2(UInt32 ftHandle,
            [MarshalAs(UnmanagedType.LPArray)] byte[] data,
            UInt32 dwBytesToRead,
            out UInt32 lpdwBytesReturned);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Purge")]
        public static extern FTStatus FTPurge(UInt32 ftHandle, FTPurgeMask dwMask);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetQueueStatus")]
        public static extern FTStatus FTGetQueueStatus(UInt32 ftHandle, out UInt32 lpdwAmountInRxQueue);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetStatus")]
        public static extern FTStatus FTGetStatus(UInt32 ftHandle, out UInt32 lpdwAmountInRxQueue,
            out UInt32 lpdwAmountInTxQueue, out UInt32 lpdwEventStatus);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetLatencyTimer")]
        public static extern FTStatus FTGetLatencyTimer(UInt32 ftHandle, out byte pucTimer);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetLatencyTimer")]
        public static extern FTStatus FTSetLatencyTimer(UInt32 ftHandle, byte pucTimer);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetUSBParameters")]
        public static extern FTStatus FTSetUSBParameters(UInt32 ftHandle, UInt32 dwInTransferSize,
            UInt32 dwOutTransferSize);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetBaudRate")]
        public static extern FTStatus FTSetBaudRate(UInt32 ftHandle, UInt32 dwBaudRate);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetBitMode")]
        public static extern FTStatus FTSetBitMode(UInt32 ftHandle, byte mask, byte mode);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetFlowControl")]
        public static extern FTStatus FTSetFlowControl(UInt32 ftHandle, UInt16 usFlowControl, byte uxon, byte uxoff);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetDataCharacteristics")]
        public static extern FTStatus FTSetDataCharacteristics(UInt32 ftHandle, byte uWordLength, byte uStopBits,
            byte uParity);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetRts")]
        public static extern FTStatus FTSetRts(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ClrRts")]
        public static extern FTStatus FTClrRts(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetDtr")]
        public static extern FTStatus FTSetDtr(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ClrDtr")]
        public static extern FTStatus FTClrDtr(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_EE_UASize")]
        public static extern FTStatus FTEEUASize(UInt32 ftHandle, out UInt32 lpdwSize);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_EE_UARead")]
        public static extern FTStatus FTEEUARead(UInt32 ftHandle, IntPtr pucData, UInt32 dwDataLen,
            out UInt32 lpdwBytesRead);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_EE_UAWrite")]
        public static extern FTStatus FTEEUAWrite(UInt32 ftHandle, IntPtr pucData, UInt32 dwDataLen);


        /// <summary>
        /// The out value receives the virtual COM port number.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetComPortNumber")]
        public static extern FTStatus FTGetComPortNumber(UInt32 ftHandle, out Int32 lplComPortNumber);

        #endregion

        #region Enumerator

        /// <summary>
        /// These flags are combined with FTOpenBy values in one argument when listing by index, so
        /// the bit positions must not overlap.
        /// </summary>
        public enum FTListFlags : uint
        {
            NumberOnly = 0x80000000,
            ByIndex = 0x40000000,
            All = 0x20000000,
        };

        public enum FTOpenBy : uint
        {
            SerialNumber = 0x00000001,
            Description = 0x00000002,
            Location = 0x00000004
        };

        /// <summary>
        /// Flags are OR-ed together; RX | TX purges both queues in one call.
        /// </summary>
        public enum FTPurgeMask : int
        {
            None = 0x00,
            RX = 0x01,
            TX = 0x02,
        };

        public enum FTBaudRate : uint
        {
            Baud_300 = 300,
            Baud_600 = 600,
            Baud_1200 = 1200,
            Baud_2400 = 2400,
            Baud_4800 = 4800,
            Baud_9600 = 9600,
            Baud_14400 = 14400,
            Baud_19200 = 19200,
            Baud_38400 = 38400,
            Baud_57600 = 57600,
            Baud_115200 = 115200,
            Baud_230400 = 230400,
            Baud_250000 = 250000,
            Baud_460800 = 460800,
            Baud_921600 = 921600,
        };

        public enum FTDataBits : byte
        {
            Bits_8 = 8,
            Bits_7 = 7,
            Bits_6 = 6,
            Bits_5 = 5,
        };

        /// <summary>
        /// Stop bit values are driver codes, not counts: two stop bits are 2, but one stop bit is
        /// 0.
        /// </summary>
        public enum FTStopBits : byte
        {
            Bits_1 = 0,
            Bits_1_5 = 1,
            Bits_2 = 2
        };

        public enum FTParity : byte
        {
            None = 0,
            Odd = 1,
            Even = 2,
            Mark = 3,
            Space = 4,
        };

        #endregion
    }

    /// <summary>
    /// Wraps one device handle; every method after an open reuses ftHandle, and ftStatus keeps the
    /// result of the last driver call.
    /// </summary>
    public class FTDILow
    {
        private uint ftHandle = 0;
        private FTDIConstants.FTStatus ftStatus = FTDIConstants.FTStatus.OtherError; /* holds OK/Error status for all functions*/
        private bool isOpen = false;

        /// <summary>
        /// This function gives back the current connected count of devices with
        /// FTDI-Chip driver.
        /// 
        /// The USB-Chip with FTDI-Driver gives back only the sensors. Not all the hardware inclusive notebook
        /// like the normal port driver.
        /// Returns UInt32.MaxValue if an error occurred.
        /// </summary>
        /// <returns></returns>
        public uint GetDevicesNumber()
        {
            // Preset to OtherError so a status read after an unexpected exit never shows an
            // earlier success.
            ftStatus = FTDIConstants.FTStatus.OtherError;

            uint numDevs = 0; // hold the number of devices connected
            ftStatus = FTDIConstants.FTListDevices(ref numDevs, System.IntPtr.Zero, FTDIConstants.FTListFlags.NumberOnly);
            if (ftStatus != FTDIConstants.FTStatus.OK)
                return UInt32.MaxValue;

            return numDevs;
        }

        public string[] GetDevicesName(uint from, uint to)
        {
            List<string> list = new List<string>();
            // The driver writes a zero-terminated string; 64 bytes caps how long a serial number
            // can be read here.
            byte[] name = new byte[64];
            StringBuilder sb = new StringBuilder();
            // The range is half-open: from 0 to 3 reads indexes 0, 1 and 2.
            for (uint i = from; i < to; i++)
            {
                ftStatus = FTDIConstants.FTStatus.OtherError;
                ftStatus = FTDIConstants.FT_GetDeviceString(i, name,
                    (Int32) FTDIConstants.FTListFlags.ByIndex | (Int32) FTDIConstants.FTOpenBy.SerialNumber);
                if (ftStatus == FTDIConstants.FTStatus.OK)
                {
                    // The builder is reused across devices and must be emptied, or names would run
                    // together.
                    sb.Remove(0, sb.Length);
                    for (int j = 0; j < name.Length; j++)
                    {
                        if (name[j] != 0)
                        {
                            // Each byte becomes one char, which is exact only for ASCII serial
                            // numbers.
                            sb.Append((char) name[j]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    list.Add(sb.ToString());
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// this function opens the device that have selected in DeviceIndex
        /// return true if the device was opened
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public bool OpenDeviceByIndex(int deviceIndex)
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            ftStatus = FTDIConstants.FTOpen(deviceIndex, out ftHandle);
            if (ftStatus != FTDIConstants.FTStatus.OK)
            {
                // Unlike OpenDeviceBySerialNumber, this reports failure by return value and leaves
                // isOpen unchanged.
                return false;
            }
            isOpen = true;
            return true;
        }

        public void OpenDeviceBySerialNumber(string serialNumber)
        {
            // The serial number is sent as ASCII bytes and must match the device exactly.
            ftStatus = FTDIConstants.FTOpenEx(Encoding.ASCII.GetBytes(serialNumber),
                FTDIConstants.FTOpenBy.SerialNumber, out ftHandle);
            if (ftStatus != FTDIConstants.FTStatus.OK)
            {
                throw new USBChipFTDIException(ftStatus);
            }
            isOpen = true;
        }

        /// <summary>
        /// Close is waiting for FTDI-Handle
        /// from another method, that will be called
        /// before Close().
        /// </summary>
        public void CloseDevice()
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            ftStatus = FTDIConstants.FTClose(ftHandle);
            // isOpen is cleared even when closing fails, so the exception below leaves the object
            // marked closed.
            isOpen = false;
            if (ftStatus != FTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
        }

        public bool ResetDevice()
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            ftStatus = FTDIConstants.FTResetDevice(ftHandle);
            if (ftStatus != FTDIConstants.FTStatus.OK)
            {
                return false;
            }
            return true;
        }

        public bool PurgeQueuesDevice()
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            ftStatus = FTDIConstants.FTPurge(ftHandle, FTDIConstants.FTPurgeMask.RX | FTDIConstants.FTPurgeMask.TX);
            if (ftStatus != FTDIConstants.FTStatus.OK)
                return false;
            return true;
        }

        public uint Write(byte[] data)
        {
            return Write(data, data.Length);
        }

        /// <summary>
        /// Writes data to USB from the start of the data array
        /// as much bytes as length is.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public uint Write(byte[] data, int length)
        {
            uint byteReturn = 0;
            ftStatus = FTDIConstants.FTStatus.OtherError;
            ftStatus = FTDIConstants.FTWrite(
                ftHandle,
                data,
                (UInt32) length,
                out byteReturn);
            if (ftStatus != FTDIConstants.FTStatus.OK)
            {
                // The message box blocks the calling thread before the exception is thrown, so a
                // background writer stalls until the user dismisses it.
                MessageBox.Show("FTStatus = " + ftStatus, "USB FTDI - Write");
                throw new USBChipFTDIException(ftStatus);
            }

            // The driver may report fewer bytes written than requested; callers must compare this
            // count with length.
            return byteReturn;
        }

        public uint Read(ref byte[] data, int length)
        {
            uint bytesWaiting = GetReceiveQueueBytes();
            uint bytesReceived = 0;
            ftStatus = FTDIConstants.FTStatus.OtherError;
            // The driver fills data from index 0; length must not exceed data.Length or the driver
            // writes past the array.
            ftStatus = FTDIConstants.FTRead2(
                ftHandle,
                data,
                (uint) length,
                out bytesReceived);
            if (ftStatus != FTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);

            // May be less than length when fewer bytes arrive before the driver returns.
            return bytesReceived;
        }

        public uint ReadReceived(ref byte[] data, int length)
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            uint amountInRxQueue;
            ftStatus = FTDIConstants.FTGetQueueStatus(ftHandle, out amountInRxQueue);
            if (ftStatus != FTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
            // An empty queue returns 0 without calling Read, so this never waits for data.
            if (amountInRxQueue == 0)
                return 0;
            if (amountInRxQueue > length)
                amountInRxQueue = (uint) length;
            return Read(ref data, (int) amountInRxQueue);
        }

        /// <summary>
        /// return how many bytes are in setted device RecBuffer
        /// throws USBChipFTDIException if an error occurred
        /// </summary>
        /// <returns></returns>
        public uint GetReceiveQueueBytes()
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            uint amountInRxQueue;
            ftStatus = FTDIConstants.FTGetQueueStatus(ftHandle, out amountInRxQueue);
            if (ftStatus != FTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);

            return amountInRxQueue;
        }

        public bool GetReceiveAndTransitQueueBytes(out int bytesInReceiveQueue, out int bytesInTransmitQueue)
        {
            ftStatus = FTDIConstants.FTStatus.OtherError;
            uint amountInRxQueue, amountInTxQueue, eventStatus;
            ftStatus = FTDIConstants.FTGetStatus(ftHandle, out amountInRxQueue, out amountInTxQueue,
                out eventStatus);
            if (ftStatus != FTDIConstants.FTStatus.OK)
            {
                bytesInReceiveQueue = 0;
                bytesInTransmitQueue = 0;
                return false;
            }
            // The driver counts are unsigned; a value above int.MaxValue would turn negative in
            // this cast.
            bytesInReceiveQueue = (int) amountInRxQueue;
            bytesInTransmitQueue = (int) amountInTxQueue;
            return true;
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public bool SetUSBParameters(byte latencyTime, uint dwInTransferSize)
        {
            // Both driver results are overwritten without being checked, so this always returns
            // true whatever the device accepted.
            ftStatus = FTDIConstants.FTSetLatencyTimer(ftHandle, latencyTime);
            // The transmit transfer size is always 4096; only the receive size comes from the
            // caller.
            ftStatus = FTDIConstants.FTSetUSBParameters(ftHandle, dwInTransferSize, 4096);
            return true;
        }


        /// <summary>
        /// set Baud Rate at Serial communication (from RS-232)
        /// 
        /// example: ftdiDevice.SerialBaudRate = FTDIConstants.FTBaudRate.Baud_115200;
        /// 
        /// For standard serial communication use FTDIConstants.FTBaudRate type as rate.
        /// </summary>
        public FTDIConstants.FTBaudRate SerialBaudRate
        {
            set
            {
                // The enum is cast straight to the driver's rate, so another uint cast to
                // FTBaudRate also passes through unchanged.
                ftStatus = FTDIConstants.FTSetBaudRate(ftHandle, (uint) value);
                if (ftStatus != FTDIConstants.FTStatus.OK)
                    throw new USBChipFTDIException(ftStatus);
            }
        }

        /// <summary>
        /// Set serial communication characteristics.
        /// All these information must be included in received Datagram from sensor
        /// 
        /// Standard Data Bits = 8
        /// Standard Stop Bits = One
        /// Standard Parity    = None
        /// 
        /// for Marine-Sensor
        /// Data Bits          = 7
        /// Stop Bits          = One
        /// Parity             = Odd
        /// </summary>
        /// <param name="dataBits"></param>
        /// <param name="stopBits"></param>
        /// <param name="parity"></param>
        public void SerialSetDataCharacteristics(FTDIConstants.FTDataBits dataBits, FTDIConstants.FTStopBits stopBits,
            FTDIConstants.FTParity parity)
        {
            ftStatus = FTDIConstants.FTSetDataCharacteristics(ftHandle, (byte) dataBits, (byte) stopBits,
                (byte) parity);
            if (ftStatus != FTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
        }

        /// <summary>
        /// Set Rts parameter from RS-232-serial communication.
        /// 
        /// Range: true or false
        /// 
        /// example: ftdiDevice.SerialRts = true;
        /// 
        /// In most case this information is not used. 
        /// </summary>
        public bool SerialRts
        {
            set
            {
                // The driver has separate set and clear calls, so the flag picks which one runs.
                if (value == true)
                    ftStatus = FTDIConstants.FTSetRts(ftHandle);
                else
                    ftStatus = FTDIConstants.FTClrRts(ftHandle);
                if (ftStatus != FTDIConstants.FTStatus.OK)
                    throw new USBChipFTDIException(ftStatus);
            }
        }

        /// <summary>
        /// Set Dtr parameter from RS-232-serial communication.
        /// 
        /// Range: true or false
        /// 
        /// example: ftdiDevice.SerialDtr = true;
        /// 
        /// In most case this information is not used.  
        /// </summary>
        public bool SerialDtr
        {
            set
            {
                if (value == true)
                    ftStatus = FTDIConstants.FTSetDtr(ftHandle);
                else
                    ftStatus = FTDIConstants.FTClrDtr(ftHandle);

                if (ftStatus != FTDIConstants.FTStatus.OK)
                    throw new USBChipFTDIException(ftStatus);
            }
        }
    }

    public class USBChipFTDIException : Exception
    {
        /// <summary>
        /// The driver status that caused the failure; ToString returns only this name.
        /// </summary>
        public FTDIConstants.FTStatus status;

        public USBChipFTDIException(FTDIConstants.FTStatus status)
        {
            this.status = status;
        }

        public override string ToString()
        {
            return status.ToString();
        }
    }

    #region FTDIDeviceInfo

    public class FTDIDeviceInfo
    {
        public uint Number { get; set; }
        public string Description { get; set; }
        public string SerialNumber { get; set; }

        public override string ToString()
        {
            // Example: device 0 with description "Sensor" and serial "A1" shows as "[0] Sensor
            // (A1)" in the selection list.
            return "[" + Number + "] " + Description + " (" + SerialNumber + ")";
        }
    }

    #endregion // FTDIDeviceInfo

    #region FTDIHigh

    public class FTDIHigh
    {
        public static FTDIDeviceInfo[] GetDeviceInfos(string filterDescription, string filterSerialNumber)
        {
            FTDIConstants.FTStatus status = FTDIConstants.FTStatus.OtherError;

            uint numDevs = 0; // hold the number of devices connected
            // The status of this call is not checked; a failing call leaves numDevs 0 and the
            // method returns null.
            status = FTDIConstants.FTListDevices(ref numDevs, System.IntPtr.Zero, FTDIConstants.FTListFlags.NumberOnly);

            // Returns null instead of an empty array when nothing is connected, so callers must
            // check for null.
            if (numDevs == 0)
                return null;

            List<FTDIDeviceInfo> list = new List<FTDIDeviceInfo>();
            // The buffer is shared by both string queries in each loop, and each query overwrites
            // it with a new zero-terminated string.
            byte[] name = new byte[200];
            for (uint i = 0; i < numDevs; i++)
            {
                FTDIDeviceInfo info = new FTDIDeviceInfo();
                info.Number = i;
                status = FTDIConstants.FT_GetDeviceString(i, name, (Int32) FTDIConstants.FTListFlags.ByIndex |
                                                                   (Int32) FTDIConstants.FTOpenBy.Description);
                // IndexOf finds the terminator; without a zero byte in all 200 bytes it returns -1
                // and GetString throws.
                info.Description = Encoding.ASCII.GetString(name, 0, System.Array.IndexOf(name, (byte) 0));
                status = FTDIConstants.FT_GetDeviceString(i, name, (Int32) FTDIConstants.FTListFlags.ByIndex |
                                                                   (Int32) FTDIConstants.FTOpenBy.SerialNumber);
                info.SerialNumber = Encoding.ASCII.GetString(name, 0, System.Array.IndexOf(name, (byte) 0));


                // Null and empty filters both mean no filtering; a set filter keeps a device only
                // if its text contains the filter, case-sensitive.
                if ((filterDescription != null) && (filterDescription != String.Empty))
                {
                    if (!info.Description.Contains(filterDescription))
                        continue;
                }

                if ((filterSerialNumber != null) && (filterSerialNumber != String.Empty))
                {
                    if (!info.SerialNumber.Contains(filterSerialNumber))
                        continue;
                }

                list.Add(info);
            }

            return list.ToArray();
        }
    }

    #endregion // FTDIHigh

    #region FTDIVirtualCOM

    public class FTDIVirtualCOM
    {
        /// <summary>
        /// Static and shared by all calls, so concurrent calls to GetVCPNumber would overwrite each
        /// other's handle.
        /// </summary>
        private static uint ftHandleTemp = 0;

        public static int GetVCPNumber(string serialNumber)
        {
            // Opening fails if another handle already holds the device, which then reports -2.
            FTDIConstants.FTStatus status = FTDIConstants.FTOpenEx(Encoding.ASCII.GetBytes(serialNumber),
                FTDIConstants.FTOpenBy.SerialNumber, out ftHandleTemp);
            if (status != FTDIConstants.FTStatus.OK)
            {
                // -2 stands for every failure here, so callers cannot tell an open failure from a
                // port query or close failure.
                return -2;
            }

            int iPortNumber = 0;
            status = FTDIConstants.FTGetComPortNumber(ftHandleTemp, out iPortNumber);
            if (status != FTDIConstants.FTStatus.OK)
            {
                // Closes the handle before returning so a failed port query does not leave the
                // device open.
                FTDIConstants.FTClose(ftHandleTemp);
                return -2;
            }
            status = FTDIConstants.FTClose(ftHandleTemp);
            if (status != FTDIConstants.FTStatus.OK)
            {
                return -2;
            }
            // Any other value is whatever the driver reports as the port number.
            return iPortNumber;
        }
    }

    #endregion // FTDIVirtualCOM
}
