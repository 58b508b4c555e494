using CommunBase.Interfaces;

namespace CommunUSB
{
    /// <summary>
    /// Factory of the USB (FTDI) channel, the only public way to the internal CommUSB.
    /// </summary>
    public class CommunOut : CommunOutBase
    {
        public override ICommunBase GetICommun()
        {
            return new CommUSB();
        }
    }
}
