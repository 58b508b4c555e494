using System.IO.Ports;
using EvtaDor.IOPorts;




namespace SensorsBaseApp.Commun
{
    public class SensorsCommunCOM : SerialPortV01, ISensorsCommunType
    {
        public bool Start()
        {
            return true;
        }

        public void Stop()
        {
            base.Stop();
        }

        public void Send(string paketOut)
        {
            serialPort.Write(paketOut);
        }

        /// <summary>
        /// Read may return fewer bytes than bufferSize; the caller scans only the count it returns.
        /// </summary>
        public int ReadBuffer(ref byte[] buffer, int bufferSize)
        {
            return serialPort.Read(buffer, 0, bufferSize);
        }
    }
}
