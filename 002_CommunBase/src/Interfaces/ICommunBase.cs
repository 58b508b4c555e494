/*
 * Contract for a communication channel: naming, configuration, open, close, start and stop, send
 * and receive calls that return CommunResult codes, and events for each sent or received packet.
 */
using CommunBase.Data;

namespace CommunBase.Interfaces
{
    public interface ICommunBase
    {
        string Info { get; }
        string Name { get; set; }

        ConfigType ConfigType { get; set; }
        /// <summary>
        /// In CommBase the object is the setup object in Programm mode and a folder path string in
        /// File mode.
        /// </summary>
        object Configuration { get; set; }
        CommunResult Configure();

        CommunResult Open();
        CommunResult Close();
        CommunResult Start();
        CommunResult Stop();

        DataReceiveType ReceiveType { get; set; }
        DataType DataType { get; set; }
        CommunResult SendBinary(byte[] dataValues);
        CommunResult SendBinary(byte[] dataValues, uint dataLenght);
        CommunResult Send(CommunData communData);
        CommunResult Send(object anyObject);
        CommunResult ReceiveBinary(ref byte[] dataValues, uint length, bool wait, bool onlyAll, ref uint read);
        CommunResult ReceiveBinary(ref CommunData communData, uint lengthMax, bool wait, bool onlyAll);
        CommunResult Receive(ref object anyObject);

        event DelegateCommunPaketTrans EventPaketSend;
        event DelegateCommunPaketTrans EventPaketReceived;
    }
}
