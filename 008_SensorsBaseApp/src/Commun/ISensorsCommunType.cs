/*
 * Common transport contract: start, stop, send text and read received bytes.
 */
using System;

namespace SensorsBaseApp.Commun
{
    public interface ISensorsCommunType
    {
        bool Start();
        void Stop();
        void Send(String paketOut);
        int ReadBuffer(ref byte[] buffer, int bufferSize);
    }
}
