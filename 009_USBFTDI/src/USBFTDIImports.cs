/*
 * Declares the native entry points of FTD2XX.dll for platform invoke, each returning the driver
 * status as FTStatus. Device handles travel as UInt32 values obtained from FT_Open or FT_OpenEx
 * and are passed back to every other call. Byte arrays are marshalled as C arrays, so the native
 * side reads from, or writes into, the caller's buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace USBFTDI
{
    /// <summary>
    /// USB FTDI's imports.
    /// </summary>
    public class USBFTDIImports
    {
        /// <summary>
        /// Count form of FT_ListDevices: with NumberOnly, the count comes back through pvArg1 and
        /// pvArg2 is passed as IntPtr.Zero.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_ListDevices")]
        public static extern USBFTDIConstants.FTStatus FTListDevices(ref UInt32 pvArg1, IntPtr pvArg2, USBFTDIConstants.FTListFlags dwFlags);

        /// <summary>
        /// Second binding of FT_ListDevices, for the by-index string form. The first argument
        /// carries the device index, and the buffer receives the zero-terminated serial or
        /// description selected by lngFlags, so it must be large enough for that string.
        /// </summary>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices")]
        public static extern USBFTDIConstants.FTStatus FT_GetDeviceString(UInt32 lngDeviceIndex, [MarshalAs(UnmanagedType.LPArray)]Byte[] name, Int32 lngFlags);

        /// <summary>
        /// Opens a device by zero-based index.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_Open")]
        public static extern USBFTDIConstants.FTStatus FTOpen(Int32 iDevice, out UInt32 ftHandle);

        /// <summary>
        /// Opens the device identified by the bytes in data, read as serial number, description or
        /// location according to openBy.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_OpenEx")]
        public static extern USBFTDIConstants.FTStatus FTOpenEx([MarshalAs(UnmanagedType.LPArray)]Byte[] data, USBFTDIConstants.FTOpenBy openBy, out UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Close")]
        public static extern USBFTDIConstants.FTStatus FTClose(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ResetDevice")]
        public static extern USBFTDIConstants.FTStatus FTResetDevice(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Write")]
        public static extern USBFTDIConstants.FTStatus FTWrite(UInt32 ftHandle, [MarshalAs(UnmanagedType.LPArray)]Byte[] data, UInt32 dwBytesToWrite, out UInt32 lpdwBytesWritten);

        /// <summary>
        /// FT_Read is bound twice: this one writes into unmanaged memory the caller owns, while
        /// FTRead2 fills a managed array.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_Read")]
        public static extern USBFTDIConstants.FTStatus FTRead(UInt32 ftHandle, IntPtr lpBuffer, UInt32 dwBytesToRead, out UInt32 lpdwBytesReturned);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Read")]
        public static extern USBFTDIConstants.FTStatus FTRead2(UInt32 ftHandle, [MarshalAs(UnmanagedType.LPArray)]Byte[] data, UInt32 dwBytesToRead, out UInt32 lpdwBytesReturned);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_Purge")]
        public static extern USBFTDIConstants.FTStatus FTPurge(UInt32 ftHandle, USBFTDIConstants.FTPurgeMask dwMask);

        /// <summary>
        /// Returns only the receive queue count, whereas FT_GetStatus also returns the transmit
        /// count and event status.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetQueueStatus")]
        public static extern USBFTDIConstants.FTStatus FTGetQueueStatus(UInt32 ftHandle, out UInt32 lpdwAmountInRxQueue);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetStatus")]
        public static extern USBFTDIConstants.FTStatus FTGetStatus(UInt32 ftHandle, out UInt32 lpdwAmountInRxQueue, out UInt32 lpdwAmountInTxQueue, out UInt32 lpdwEventStatus);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetLatencyTimer")]
        public static extern USBFTDIConstants.FTStatus FTGetLatencyTimer(UInt32 ftHandle, out byte pucTimer);

        /// <summary>
        /// The timer value is in milliseconds.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetLatencyTimer")]
        public static extern USBFTDIConstants.FTStatus FTSetLatencyTimer(UInt32 ftHandle, byte pucTimer);

        /// <summary>
        /// Transfer sizes are in bytes, for USB input and output requests respectively.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetUSBParameters")]
        public static extern USBFTDIConstants.FTStatus FTSetUSBParameters(UInt32 ftHandle, UInt32 dwInTransferSize, UInt32 dwOutTransferSize);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetBaudRate")]
        public static extern USBFTDIConstants.FTStatus FTSetBaudRate(UInt32 ftHandle, UInt32 dwBaudRate);

        /// <summary>
        /// The mask and mode bytes are passed straight through to the driver.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetBitMode")]
        public static extern USBFTDIConstants.FTStatus FTSetBitMode(UInt32 ftHandle, Byte mask, Byte enbale);

        /// <summary>
        /// Argument order is word length, then stop bits, then parity; callers must pass them in
        /// exactly this order.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetDataCharacteristics")]
        public static extern USBFTDIConstants.FTStatus FTSetDataCharacteristics(UInt32 ftHandle, byte uWordLength, byte uStopBits, byte uParity);

        /// <summary>
        /// The RTS and DTR calls each take only the handle and act on that one line.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetRts")]
        public static extern USBFTDIConstants.FTStatus FTSetRts(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ClrRts")]
        public static extern USBFTDIConstants.FTStatus FTClrRts(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_SetDtr")]
        public static extern USBFTDIConstants.FTStatus FTSetDtr(UInt32 ftHandle);

        [DllImport("FTD2XX.dll", EntryPoint = "FT_ClrDtr")]
        public static extern USBFTDIConstants.FTStatus FTClrDtr(UInt32 ftHandle);

        /// <summary>
        /// The out parameter is the COM port number. D2XX gives -1 when no virtual port is
        /// assigned.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_GetComPortNumber")]
        public static extern USBFTDIConstants.FTStatus FTGetComPortNumber(UInt32 ftHandle, out int lplComPortNumber);

        /// <summary>
        /// Reports the size in bytes of the EEPROM user area, which bounds dwDataLen for the read
        /// and write below.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_EE_UASize")]
        public static extern USBFTDIConstants.FTStatus FTEEUASize(UInt32 ftHandle, out UInt32 lpdwSize);

        /// <summary>
        /// Reads into caller-owned unmanaged memory and reports how many bytes were read.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_EE_UARead")]
        public static extern USBFTDIConstants.FTStatus FTEEUARead(UInt32 ftHandle, IntPtr pucData, UInt32 dwDataLen, out UInt32 lpdwBytesRead);

        /// <summary>
        /// Writes dwDataLen bytes from pucData into the EEPROM user area.
        /// </summary>
        [DllImport("FTD2XX.dll", EntryPoint = "FT_EE_UAWrite")]
        public static extern USBFTDIConstants.FTStatus FTEEUAWrite(UInt32 ftHandle, IntPtr pucData, UInt32 dwDataLen);
    }
}
