/*
 * Serial-port transport: Start opens the port and speed named in the setup, Send writes command
 * text, and ReadBuffer returns the bytes received.
 */
using System.IO.Ports;
using EvtaDor.IOPorts;




namespace SensorsBaseApp.Commun
{
    public class SensorsCommunCOM : SerialPortV01, ISensorsCommunType
    {
        public bool Start()
        {
            // The port settings are read on every start, so a setup change applies on the next
            // DeviceStart.
            PortName = SensorsForApp.Setup.Items.sensorComPort;
            BaudRateByEnum = SensorsForApp.Setup.Items.sensorComPortSpeed;
            return Open();
        }

        public void Stop()
        {
            Close();
        }

        public void Send(string paketOut)
        {
            serialPort.Write(paketOut);
        }

        public int ReadBuffer(ref byte[] buffer, int bufferSize)
        {
            // No byte within the read timeout is an empty read, not an error.
            try { return serialPort.Read(buffer, 0, bufferSize); }
            catch (System.TimeoutException) { return 0; }
        }
    }
}
