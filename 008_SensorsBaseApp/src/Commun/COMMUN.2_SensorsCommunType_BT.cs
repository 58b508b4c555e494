/*
 * Connects over Bluetooth to the configured address through the inherited client, then exchanges
 * ASCII text and raw bytes on its stream ns. Start and Stop hide the base versions, so callers
 * holding the interface reach these.
 */
using System;
using System.Text;
using EvtaDor.IOPorts;
using System.Net.Sockets;

namespace SensorsBaseApp.Commun
{
    public class SensorsCommunBT : BlueToothV01, SensorsBaseApp.Commun.ISensorsCommunType
    {
        #region ISensorsCommunType

        public new bool Start()
        {
            base.TargetAddress = SensorsForApp.Setup.Items.sensorBlueToothAddr;
            return base.Start();
        }

        public new void Stop()
        {
            base.Stop();
        }

        public void Send(String paketOut)
        {
            // When not connected, or when the write fails, the packet is dropped silently and the
            // caller gets no error.
            if (!base.IsConnected)
                return;

            try
            {
                byte[] b = System.Text.Encoding.ASCII.GetBytes(paketOut);
                ns.Write(b, 0, b.Length);
                ns.Flush();                                                    // zajisteni odeslani dat     
            }
            catch
            {

            }


        }

        public int ReadBuffer(ref byte[] buffer, int bufferSize)
        {
            // -1 signals no connection, apart from any count ns.Read returns.
            if (!base.IsConnected)
                return -1;

            return ns.Read(buffer, 0, bufferSize);
        }

        #endregion
    }
}
