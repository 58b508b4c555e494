/*
 * Opens the USB serial adapter picked by the configured serial number and sets it to 8 data bits,
 * one stop bit, no parity and the configured baud rate. It then sends ASCII text and reads raw
 * bytes over that link. Start must return true before Send or ReadBuffer are used, and Stop purges
 * the queues and closes the device.
 */
using System;
using System.Text;
using System.Windows;
using EvtaDor.USB.FTDI;

namespace SensorsBaseApp.Commun
{
    public class SensorsCommunFTDI : SensorsBaseApp.Commun.ISensorsCommunType
    {
        private FTDILow usb = new FTDILow();

        #region ISensorsCommunType
        public bool Start()
        {
            // An open failure is only reported in a message box; the IsOpen check below turns it
            // into a false result.
            try { usb.OpenDeviceBySerialNumber(SensorsForApp.Setup.Items.sensorUSBFTDIIdent); }
            catch { MessageBox.Show("USB zarizeni s nazvem '" + SensorsForApp.Setup.Items.sensorUSBFTDIDesc + " ( " + SensorsForApp.Setup.Items.sensorUSBFTDIIdent + " )' se nepodarilo otevrit!", "!!! Chyba zarizeni !!!"); }
            if (!usb.IsOpen) return false;

            // Queues are purged and the code waits 100 ms before configuring, so stale bytes are
            // not taken as packet data.
            usb.PurgeQueuesDevice();
            System.Threading.Thread.Sleep(100);
            usb.SerialSetDataCharacteristics(FTDIConstants.FTDataBits.Bits_8, FTDIConstants.FTStopBits.Bits_1, FTDIConstants.FTParity.None);
            // The stored speed is cast straight to the baud enum; if setting it throws, Start
            // reports it and returns false.
            try { usb.SerialBaudRate = (FTDIConstants.FTBaudRate)(uint)SensorsForApp.Setup.Items.sensorUSBFTDISpeed; }
            catch { MessageBox.Show("Neni nastavena prenosova rychlost!", "USB - CHYBA"); return false; }
            System.Threading.Thread.Sleep(100);

            return true;
        }

        public void Stop()
        {
            if (!usb.IsOpen) return;
            usb.PurgeQueuesDevice();
            System.Threading.Thread.Sleep(100);
            usb.CloseDevice();
        }

        public void Send(String paketOut)
        {
            usb.Write(System.Text.Encoding.ASCII.GetBytes(paketOut));
        }

        public int ReadBuffer(ref byte[] buffer, int bufferSize)
        {
            return (int)usb.ReadReceived(ref buffer, bufferSize);
        }
        #endregion

    }
}
