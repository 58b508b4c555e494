using System.Runtime.InteropServices;
using System.Text;

namespace ProjectTests
{
    /// <summary>Test hooks of the FTD2XX stand-in (stubs/FTD2XX): plays the USB device.</summary>
    public static class FTStub
    {
        [DllImport("FTD2XX.dll")] public static extern int FTStub_SetDevices(string spec);
        [DllImport("FTD2XX.dll")] public static extern void FTStub_SetLoopback(int dev, int on);
        [DllImport("FTD2XX.dll")] static extern int FTStub_Inject(int dev, byte[] bytes, int n);
        [DllImport("FTD2XX.dll")] static extern int FTStub_TakeWritten(int dev, byte[] buf, int max);
        [DllImport("FTD2XX.dll")] public static extern uint FTStub_GetBaud(int dev);
        [DllImport("FTD2XX.dll")] public static extern int FTStub_IsOpen(int dev);

        public static void Inject(int dev, byte[] bytes) => FTStub_Inject(dev, bytes, bytes.Length);
        public static void Inject(int dev, string ascii) => Inject(dev, Encoding.ASCII.GetBytes(ascii));

        public static byte[] TakeWritten(int dev)
        {
            // The buffer holds up to 64 KiB. Only the count the stub reports is copied out, so an
            // empty result means nothing was written since the last take.
            byte[] buf = new byte[65536];
            int n = FTStub_TakeWritten(dev, buf, buf.Length);
            byte[] res = new byte[n];
            System.Array.Copy(buf, res, n);
            return res;
        }
    }
}
