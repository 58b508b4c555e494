using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace USBFTDI
{
    /// <summary>
    /// USB FTDI's D2XX exception.
    /// </summary>
    public class USBChipFTDIException : Exception
    {
        /// <summary>
        /// Public field so catch blocks can branch on the exact D2XX status code.
        /// </summary>
        public USBFTDIConstants.FTStatus status;

        public USBChipFTDIException(USBFTDIConstants.FTStatus status)
        {
            this.status = status;
        }

        /// <summary>
        /// Returns only the status name, e.g. "DeviceNotFound", not the usual exception text with
        /// stack trace.
        /// </summary>
        public override string ToString()
        {
            return status.ToString();
        }
    }

    /// <summary>
    /// USB FTDI's VCP.
    /// </summary>
    public class USBFTDIVCP
    {
        /// <summary>
        /// Get VCP number by serial number.
        /// </summary>
        /// <param name="serialNumber">serial number</param>
        /// <param name="portNumber">Port number</param>
        /// <returns>Return OK if get VCP was ok.</returns>
        public static USBFTDIConstants.Result GetVCPNumber(string serialNumber, out int portNumber)
        {
            // Set first so every failure path leaves the out parameter at zero.
            portNumber = 0;
            try
            {
                UInt32 ftHandle = 0;
                // FT_OpenEx matches on the serial bytes; ASCII is used because D2XX strings are
                // single-byte.
                USBFTDIConstants.FTStatus ftStatus = USBFTDIImports.FTOpenEx(Encoding.ASCII.GetBytes(serialNumber), USBFTDIConstants.FTOpenBy.SerialNumber, out ftHandle);
                if (!(ftStatus == USBFTDIConstants.FTStatus.OK))
                    return USBFTDIConstants.Result.Fail;

                int number = 0;
                // Failing here closes the handle before returning.
                ftStatus = USBFTDIImports.FTGetComPortNumber(ftHandle, out number);
                if (!(ftStatus == USBFTDIConstants.FTStatus.OK))
                {
                    USBFTDIImports.FTClose(ftHandle);
                    return USBFTDIConstants.Result.Fail;
                }

                // The port number is taken before closing, since it is read through the open
                // handle.
                ftStatus = USBFTDIImports.FTClose(ftHandle);
                if (!(ftStatus == USBFTDIConstants.FTStatus.OK))
                    return USBFTDIConstants.Result.Fail;

                // Assigned only after close succeeds, so callers see zero unless the whole
                // sequence worked.
                portNumber = number;

                return USBFTDIConstants.Result.OK;
            }
            catch
            {
                return USBFTDIConstants.Result.Fail;
            }
        }
    }

    /// <summary>
    /// USB FTDT's D2XX library.
    /// </summary>
    public class USBFTDI
    {       
        /// <summary>
        /// Zero means no device open; CloseDevice, ReadReceived and SerialBaudRate test for it.
        /// </summary>
        UInt32 ftHandle = 0;
        /// <summary>
        /// Holds the status of the last native call so the value survives after a method returns.
        /// </summary>
        USBFTDIConstants.FTStatus ftStatus = USBFTDIConstants.FTStatus.OtherError;
        bool isOpen = false;

        /// <summary>
        /// Empty or null filters match all; non-empty filters are case-sensitive substring matches
        /// on description and serial. OK with an empty array is possible when filters reject every
        /// device.
        /// </summary>
        public static USBFTDIConstants.Result GetDeviceInfos(string filterDescription, string filterSerialNumber, out USBDeviceInfo[] deviceInfosOut)
        {
            deviceInfosOut = null;
            try
            {
                deviceInfosOut = null;
                USBFTDIConstants.FTStatus ftStatus = USBFTDIConstants.FTStatus.OtherError;
                UInt32 deviceCountOut = 0;
                ftStatus = USBFTDIImports.FTListDevices(ref deviceCountOut, IntPtr.Zero, USBFTDIConstants.FTListFlags.NumberOnly);
                // The status of this call is not checked; a count of zero, whether from no devices
                // or a failed call, returns Fail and leaves the output null.
                if (deviceCountOut == 0)
                    return USBFTDIConstants.Result.Fail;

                List<USBDeviceInfo> deviceInfos = new List<USBDeviceInfo>();
                // One 200-byte buffer is reused for every string and cleared before each call so
                // old text never shows through.
                byte[] deviceInfoByte = new byte[200];
                for (UInt32 i = 0; i < deviceCountOut; i++)
                {
                    USBDeviceInfo deviceInfo = new USBDeviceInfo();

                    Array.Clear(deviceInfoByte, 0, deviceInfoByte.Length);
                    // Combining ByIndex with SerialNumber asks FT_ListDevices for the string of
                    // device i.
                    ftStatus = USBFTDIImports.FT_GetDeviceString(i, deviceInfoByte, (int)USBFTDIConstants.FTListFlags.ByIndex | (int)USBFTDIConstants.FTOpenBy.SerialNumber);
                    // The length is the first zero byte; if the buffer has no zero, IndexOf gives
                    // -1 and GetString throws, which the catch turns into Fail.
                    deviceInfo.SerialNumber = System.Text.Encoding.ASCII.GetString(deviceInfoByte, 0, Array.IndexOf(deviceInfoByte, (byte)0));

                    Array.Clear(deviceInfoByte, 0, deviceInfoByte.Length);
                    ftStatus = USBFTDIImports.FT_GetDeviceString(i, deviceInfoByte, (int)USBFTDIConstants.FTListFlags.ByIndex | (int)USBFTDIConstants.FTOpenBy.Description);
                    deviceInfo.Description = System.Text.Encoding.ASCII.GetString(deviceInfoByte, 0, Array.IndexOf(deviceInfoByte, (byte)0));

                    if (filterDescription != null && filterDescription != string.Empty)
                    {
                        if (!deviceInfo.Description.Contains(filterDescription))
                            continue;
                    }

                    if (filterSerialNumber != null && filterSerialNumber != string.Empty)
                    {
                        if (!deviceInfo.SerialNumber.Contains(filterSerialNumber))
                            continue;
                    }

                    deviceInfos.Add(deviceInfo);
                }
                deviceInfosOut = deviceInfos.ToArray();
                return USBFTDIConstants.Result.OK;
            }
            catch
            {
                return USBFTDIConstants.Result.Fail;
            }
        }

        /// <summary>
        /// Stops at the first zero byte, e.g. 'A','B',0,'C' gives "AB"; without a zero the whole
        /// buffer is used. Each byte becomes a char directly.
        /// </summary>
        static string BytesToString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                if (b == 0)
                    break;
                sb.Append((char)b);
            }
            return sb.ToString();
        }


        /// <summary>
        /// 0xffffffff means the query failed and 0 means no devices; callers must tell the two
        /// apart.
        /// </summary>
        public static UInt32 GetDevicesNumber()
        {
            USBFTDIConstants.FTStatus ftStatus = USBFTDIConstants.FTStatus.OtherError;
            UInt32 deviceCountOut = 0;
            ftStatus = USBFTDIImports.FTListDevices(ref deviceCountOut, IntPtr.Zero, USBFTDIConstants.FTListFlags.NumberOnly);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                return 0xffffffff;

            return deviceCountOut;
        }


        public bool OpenDeviceByIndex(int deviceIndex)
        {
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            ftStatus = USBFTDIImports.FTOpen(deviceIndex, out ftHandle);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                return false;
            isOpen = true;
            return true;
        }
        

        /// <summary>
        /// Throws instead of returning false when the open fails; isOpen is set only on success.
        /// </summary>
        public bool OpenDeviceBySerialNumber(string serialNumber)
        {
            ftStatus = USBFTDIImports.FTOpenEx(Encoding.ASCII.GetBytes(serialNumber), USBFTDIConstants.FTOpenBy.SerialNumber, out ftHandle);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
            isOpen = true;
            return IsOpen;
        }



        /// <summary>
        /// Both strings must match exactly. Returns false for no devices, no match, a failed open
        /// or any exception.
        /// </summary>
        public bool OpenDeviceByDescriptionAndSerialNumber(string description, string serialNumber)
        {
            try
            {
                // find number of devices
                USBFTDIConstants.FTStatus ftStatus = USBFTDIConstants.FTStatus.OtherError;
                UInt32 deviceCountOut = 0;
                ftStatus = USBFTDIImports.FTListDevices(ref deviceCountOut, IntPtr.Zero, USBFTDIConstants.FTListFlags.NumberOnly);
                if (ftStatus != USBFTDIConstants.FTStatus.OK)
                    return false;
                if (deviceCountOut == 0)
                    return false;

                byte[] deviceInfo = new byte[200];

                // device counts from one
                for (UInt32 i = deviceCountOut; i > 0; i--)
                {
                    // The buffer is not cleared between calls, so a shorter string relies on the
                    // terminator the driver writes.
                    ftStatus = USBFTDIImports.FT_GetDeviceString(i - 1, deviceInfo, (int)USBFTDIConstants.FTListFlags.ByIndex | (int)USBFTDIConstants.FTOpenBy.Description);
                    if (BytesToString(deviceInfo) != description)
                    {
                        continue;
                    }

                    ftStatus = USBFTDIImports.FT_GetDeviceString(i - 1, deviceInfo, (int)USBFTDIConstants.FTListFlags.ByIndex | (int)USBFTDIConstants.FTOpenBy.SerialNumber);
                    if (BytesToString(deviceInfo) != serialNumber)
                        continue;

                    // The first device matching both strings settles the result; later ones are
                    // never tried.
                    isOpen = OpenDeviceByIndex((int)i - 1);
                    if (isOpen)
                        {
                        return true;
                    }
                    else
                        {
                        return false;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        public void CloseDevice()
        {
            // Closing an unopened or already closed object does nothing.
            if (ftHandle == 0)
                return;
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            ftStatus = USBFTDIImports.FTClose(ftHandle);
            // The handle and flag are reset before the status check, so the object counts as
            // closed even when FT_Close fails.
            ftHandle = 0;
            isOpen = false;
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
        }

        public bool ResetDevice()
        {
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            ftStatus = USBFTDIImports.FTResetDevice(ftHandle);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                return false;
            return true;
        }

        public bool PurgeQueuesDevice()
        {
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            ftStatus = USBFTDIImports.FTPurge(ftHandle, USBFTDIConstants.FTPurgeMask.RX | USBFTDIConstants.FTPurgeMask.TX);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                return false;
            return true;
        }

        public UInt32 Write(byte[] data)
        {
            // Throws NullReferenceException when data is null.
            return Write(data, data.Length);
        }

        /// <summary>
        /// The length must not exceed data.Length; the driver is given the count as a raw size. The
        /// return value may be lower than the length asked for.
        /// </summary>
        public UInt32 Write(byte[] data, int length)
        {
            UInt32 bytesWrittenOut = 0;
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            ftStatus = USBFTDIImports.FTWrite(ftHandle, data, (UInt32)length, out bytesWrittenOut);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
            return bytesWrittenOut;
        }

        /// <summary>
        /// The data array is filled in place through marshalling; ref does not replace it. Fewer
        /// bytes than asked may come back.
        /// </summary>
        public UInt32 Read(ref byte[] data, int length)
        {
            UInt32 bytesReturnedOut = 0;
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            ftStatus = USBFTDIImports.FTRead2(ftHandle, data, (UInt32)length, out bytesReturnedOut);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);

            return bytesReturnedOut;
        }


        /// <summary>
        /// Reads only what is already queued, capped at the buffer size, e.g. 300 queued with a
        /// 256-byte buffer reads 256 and leaves 44. Returns 0 without a handle or on a status
        /// failure instead of throwing.
        /// </summary>
        public UInt32 ReadReceived(ref byte[] data)
        {
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            UInt32 bytesInReceiveQueue = 0;
            UInt32 bytesInTransmitQueue = 0;
            UInt32 eventStatus = 0;
            if (ftHandle == 0)
                return 0;
            ftStatus = USBFTDIImports.FTGetStatus(ftHandle, out bytesInReceiveQueue, out bytesInTransmitQueue, out eventStatus);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                return 0;
            if (bytesInReceiveQueue == 0)
                return 0;
            if (bytesInReceiveQueue > data.Length)
                bytesInReceiveQueue = (UInt32)data.Length;
            return Read(ref data, (int)bytesInReceiveQueue);
        }


        /// <summary>
        /// Throws on failure, unlike ReadReceived.
        /// </summary>
        public UInt32 GetReceiveQueueBytes()
        {
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            UInt32 bytesInReceiveQueue = 0;
            ftStatus = USBFTDIImports.FTGetQueueStatus(ftHandle, out bytesInReceiveQueue);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
            return bytesInReceiveQueue;
        }

        public bool GetReceiveAndTransitQueueBytes(out int bytesInReceiveQueue, out int bytesInTransmitQueue)
        {
            ftStatus = USBFTDIConstants.FTStatus.OtherError;
            UInt32 bytesInReceiveQueueTmp = 0;
            UInt32 bytesInTransmitQueueTmp = 0;
            UInt32 eventStatus = 0;
            ftStatus = USBFTDIImports.FTGetStatus(ftHandle, out bytesInReceiveQueueTmp, out bytesInTransmitQueueTmp, out eventStatus);

            if (ftStatus != USBFTDIConstants.FTStatus.OK)
            {
                bytesInReceiveQueue = 0;
                bytesInTransmitQueue = 0;
                return false;
            }
            // The unsigned counts are cast to int, so values above int.MaxValue would turn
            // negative.
            bytesInReceiveQueue = (int)bytesInReceiveQueueTmp;
            bytesInTransmitQueue = (int)bytesInTransmitQueueTmp;
            return true;
        }

        public bool IsOpen {
            get
                {
                return isOpen;
            }
        }


        /// <summary>
        /// The status of both calls is not checked, so true is always returned. The output transfer
        /// size is fixed at 4096.
        /// </summary>
        public bool SetUSBParameters(byte latencyTime, UInt32 dwInTransferSize)
        {
            ftStatus = USBFTDIImports.FTSetLatencyTimer(ftHandle, latencyTime);
            // The latency timer is set before the transfer size, and only the last status is kept
            // in ftStatus.
            ftStatus = USBFTDIImports.FTSetUSBParameters(ftHandle, dwInTransferSize, 4096);
            return true;
        }

        /// <summary>
        /// Set serial baud rate.
        /// </summary>
        public UInt32 SerialBaudRate
        {
            set
            {
                // Setting this with no device open does nothing and does not throw.
                if (ftHandle == 0)
                    return;
                ftStatus = USBFTDIImports.FTSetBaudRate(ftHandle, value);
                if (ftStatus != USBFTDIConstants.FTStatus.OK)
                    throw new USBChipFTDIException(ftStatus);
            }
        }

        /// <summary>
        /// Set serial characteristics.
        /// </summary>
        /// <param name="dataBits">data bits</param>
        /// <param name="parity">parity</param>
        /// <param name="stopBits">stop bits</param>
        public void SerialSetDataCharacteristics(byte dataBits, USBFTDIConstants.FTParity parity, USBFTDIConstants.FTStopBits stopBits)
        {
            // D2XX takes stop bits before parity, the reverse of this method's parameter order.
            ftStatus = USBFTDIImports.FTSetDataCharacteristics(ftHandle, dataBits, (byte)stopBits, (byte)parity);
            if (ftStatus != USBFTDIConstants.FTStatus.OK)
                throw new USBChipFTDIException(ftStatus);
        }

        /// <summary>
        /// Set or clear request to send.
        /// </summary>
        public bool SerialRts
        {
            set
            {
                if (value == true)
                    ftStatus = USBFTDIImports.FTSetRts(ftHandle);
                else
                    ftStatus = USBFTDIImports.FTClrRts(ftHandle);
                if (ftStatus != USBFTDIConstants.FTStatus.OK)
                    throw new USBChipFTDIException(ftStatus);
            }
        }

        /// <summary>
        /// Set or clear data terminal ready.
        /// </summary>
        public bool SerialDtr
        {
            set
            {
                if (value == true)
                    ftStatus = USBFTDIImports.FTSetDtr(ftHandle);
                else
                    ftStatus = USBFTDIImports.FTClrDtr(ftHandle);
                if (ftStatus != USBFTDIConstants.FTStatus.OK)
                    throw new USBChipFTDIException(ftStatus);
            }
        }
    }
}
