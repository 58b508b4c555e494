/*
 * Sends and receives text packets framed by PaketStartChar and PaketEndChar over a System.IO.Ports
 * serial port. The properties are set first. Open then builds the port, clears its buffers and
 * derives the read timeout and the end-of-packet string. Start either does nothing (CheckPaket
 * mode, where the caller polls CheckForCompletePaket) or launches a background thread that passes
 * each packet to OnReceivedStr (ThreadEvent mode). Request–reply traffic goes through SendStr or
 * SendCompletePaket, which wait with ReadTo in steps of ReadTimeout. Close stops the receive
 * thread before closing the port.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Text;
//---------------------------------------------------------------------------------
namespace EvtaDor.IOPorts
{
//---------------------------------------------------------------------------------
public class SerialPortV01
{
public enum EnumReceiveType {CheckPaket, ThreadEvent};
/// <summary>
/// Only CheckForCompletePaket uses this buffer. A position of -1 means no start character has been
/// seen yet.
/// </summary>
protected byte[] paketStorage=null;//pamet pro paket ze serial portu for check paket
protected int paketStoragePos=-1;
/// <summary>
/// The field always holds a port object, so IsOpen, SendStr and Close work before Open; Open
/// replaces it.
/// </summary>
protected SerialPort serialPort = new SerialPort("COM1");//create serial port variable
/// <summary>
/// Open sets this from PaketEndChar, and ReadTo uses it as the delimiter.
/// </summary>
protected  string paketEndStr= null;
protected Thread receiveThread=null;
/// <summary>
/// Stop sets this flag, and ReceiveThread checks it after every read attempt.
/// </summary>
protected bool receiveStop =false;
private const int PaketStorageSizeDef = 1000;
//---------------------------------------------------------------------------------
public SerialPortV01()
{
}
//---------------------------------------------------------------------------------
EnumReceiveType receiveType;
public EnumReceiveType ReceiveType
{
get { return receiveType; }
set { receiveType = value; }
}
//---------------------------------------------------------------------------------
int paketStorageSize;
/// <summary>
/// A new size takes effect only at the next Open.
/// </summary>
public int PaketStorageSize
{
get { return paketStorageSize; }
set { paketStorageSize = value; }
}
//---------------------------------------------------------------------------------

string portName;
public string PortName
{
get { return portName; }
set { portName = value; }
}
//---------------------------------------------------------------------------------
int baudRate;
public int BaudRate
{
get { return baudRate; }
set { baudRate = value; }
}
//---------------------------------------------------------------------------------
public enum EnumBaudRate { None = 0, R9600Baud = 9600, R57600Baud = 57600
                , R115200Baud = 115200 , R230400Baoud = 230400 , R250000Baud=250000, Use_2000000_TeensyDef = 2000000};
EnumBaudRate baudRateByEnum;
public EnumBaudRate BaudRateByEnum
{
get { return baudRateByEnum; }
set { baudRateByEnum = value; }
}
//---------------------------------------------------------------------------------
int waitForAnswer;
/// <summary>
/// This value is in milliseconds and becomes ReadTimeout at Open. A value of zero or less keeps the
/// 500 ms default.
/// </summary>
public int WaitForAnswer
{
get { return waitForAnswer; }
set { waitForAnswer = value; }
}
//---------------------------------------------------------------------------------
char paketStartChar;
public char PaketStartChar
{
get { return paketStartChar; }
set { paketStartChar = value; }
}
//---------------------------------------------------------------------------------
char paketEndChar;
public char PaketEndChar
{
get { return paketEndChar; }
set { paketEndChar = value; }
}
//---------------------------------------------------------------------------------
public virtual bool Open()
{
// With PaketStorageSize 0, the buffer gets 1000 bytes. Because 1000 differs from 0, it is
// reallocated on every Open instead of being cleared.
if (paketStorage == null || paketStorage.Length != PaketStorageSize )
{
paketStorage = new byte[PaketStorageSize==0? PaketStorageSizeDef : PaketStorageSize];
}
else
Array.Clear(paketStorage, 0, paketStorage.Length);//pro vstup uloz do vstupni pole uloz 0       
// The enum overrides the integer unless it is None; for example, BaudRate 9600 with R115200Baud
// opens at 115200.
int BR = baudRate;
if (BaudRateByEnum != EnumBaudRate.None)
  BR = (int)BaudRateByEnum;
serialPort = new SerialPort(PortName, BR);
// Open failures are swallowed; the caller learns the outcome from the returned IsOpen.
try
{
  serialPort.Open();//open our port
}
catch (Exception)
{

}
if (serialPort.IsOpen)
{
// Bytes left over from before this Open are discarded so they cannot be read as the first packet.
serialPort.DiscardInBuffer();//vyprazdni vstupni buffer
serialPort.DiscardOutBuffer();//vyprazdni vystupni buffer
// ReadTimeout sets how long each ReadTo blocks, and it is also the step that WaitPaketStr counts
// against its timeout.
serialPort.ReadTimeout = 500;
if (WaitForAnswer > 0)
  serialPort.ReadTimeout = WaitForAnswer;
}
// This is set even when the port failed to open.
paketEndStr = PaketEndChar.ToString();
return serialPort.IsOpen;
}
//---------------------------------------------------------------------------------
public virtual void Start()
{
switch (ReceiveType)
{
case EnumReceiveType.CheckPaket: break;
case EnumReceiveType.ThreadEvent:
  receiveStop = false;
  receiveThread = new Thread(ReceiveThread);
  // As a background thread, the receiver does not keep the process alive on exit.
  receiveThread.IsBackground = true;
  receiveThread.Start();
  break;
}
}
//---------------------------------------------------------------------------------
public virtual void Stop()
{
switch (ReceiveType)
{
case EnumReceiveType.CheckPaket: break;
case EnumReceiveType.ThreadEvent:
  // Stop does nothing if the thread was never started or has already ended.
  if (receiveThread == null || receiveThread.ThreadState == ThreadState.Stopped)
    break;
  receiveStop = true;
  // The thread sees the flag only after its current ReadTo returns or times out, so Join can wait
  // about one ReadTimeout plus any callback in progress.
  receiveThread.Join();
  break;
}
}
//----------------------------------------------------------------------------------
public virtual void Close()
{
// If the port is not open, Close returns at once without stopping the receive thread.
if (serialPort.IsOpen == false)
  return;
Stop();
serialPort.Close();
}
//---------------------------------------------------------------------------------
public bool IsOpen
{
get
{
if (serialPort == null)
  return false;
return serialPort.IsOpen;
}
}
//---------------------------------------------------------------------------------
public virtual string SendCompletePaket(string data,int waitForAnswer=10000)
{
// For example, with start '#' and end ';', the data "T" is sent as "#T;".
return  SendStr(PaketStartChar + data + PaketEndChar, waitForAnswer);
}
//---------------------------------------------------------------------------------
public virtual string SendStr(string data, int waitForAnswer = 10000)
{
if (serialPort.IsOpen == false)
  return null;
serialPort.Write(data);
// A waitForAnswer of zero or less sends without reading any reply and returns null.
if (waitForAnswer > 0)
    return WaitPaketStr(waitForAnswer);
 else
  return null;
}
//---------------------------------------------------------------------------------
public virtual string WaitPaketStr(int timeOut = 10000)
{
if (serialPort.IsOpen == false)
  return null;
string stringData = null;
int counter = 0;
// Each attempt adds ReadTimeout to counter. For example, timeOut 10000 with ReadTimeout 500 allows
// up to 20 attempts, about 10 seconds.
while (stringData == null && counter < timeOut)
{
  stringData = WaitForCompletePaket();
  counter += serialPort.ReadTimeout;
}
if (stringData != null) //remove chars
{
  // ReadTo has already removed the end character. This step strips CR/LF and then any start or end
  // characters from both ends.
  stringData = stringData.Trim(new char[] { '\r', '\n' });
  stringData = stringData.Trim(new char[] { PaketStartChar, PaketEndChar });
}
return stringData;
}
//---------------------------------------------------------------------------------
public delegate void DelateReceinedStr(string paket);
/// <summary>
/// The callback runs on the receive thread, not on the UI thread.
/// </summary>
DelateReceinedStr onReceivedStr=null;
public DelateReceinedStr OnReceivedStr
{
get { return onReceivedStr; }
set { onReceivedStr = value; }
}
//---------------------------------------------------------------------------------
private void ReceiveThread()
{
// Culture-dependent parsing or formatting in the callback runs with en-US rules on this thread.
Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
string stringData=null;
while (receiveStop == false)
{
  stringData = WaitForCompletePaket();
  if (stringData == null)
    continue ;
  // Text not beginning with PaketStartChar is dropped.
  if (stringData.Length == 0 || stringData[0] != PaketStartChar)
    continue;
  // All leading ':' and '#' characters are removed; for example, "#12" becomes "12".
  stringData = stringData.TrimStart(new char[] { ':', '#' });
  if (OnReceivedStr != null)
    OnReceivedStr(stringData);
}
}
//---------------------------------------------------------------------------------
public string CheckForCompletePaket()
{
// This call never blocks. It reads only bytes already received, keeps a partial packet across
// calls and returns at the first complete packet, leaving later bytes for the next call.
if (serialPort.IsOpen == false)
  return null;
while (serialPort.BytesToRead > 0)
{
  int ch = serialPort.ReadByte();
  // A start character restarts the packet at position 0 even in the middle of one, so earlier
  // partial bytes are overwritten.
  if (ch == PaketStartChar)
    paketStoragePos = 0;
  else
    if (ch == PaketEndChar)
    {
       // An end character with an empty or unstarted packet only resets the state.
       if (paketStoragePos > 0)
       {
         // Only the bytes between the delimiters are decoded, so "#AB;" with start '#' and end ';'
         // yields "AB".
         string paket = new string(Encoding.UTF8.GetChars(paketStorage, 0, paketStoragePos));
         Array.Clear(paketStorage, 0, paketStorage.Length);
         paketStoragePos = -1;
         return paket;
      }
      else
      {
         Array.Clear(paketStorage, 0, paketStorage.Length);
         paketStoragePos = -1;
      }
   }
    else
    {
      // Bytes that arrive before any start character are ignored.
      if (paketStoragePos < 0)
         continue;
      // The payload must fit in paketStorage; a longer packet is discarded.
      if (paketStoragePos >= paketStorage.Length)
      {
         Array.Clear(paketStorage, 0, paketStorage.Length);
         paketStoragePos = -1;
         continue;
      }
      paketStorage[paketStoragePos++] = (byte)ch;
    }
  }
  return null;
}
//---------------------------------------------------------------------------------
public string WaitForCompletePaket()
{
try
{
// This blocks up to ReadTimeout and returns the text before the end string, including any start
// character. Only a timeout becomes null; other exceptions reach the caller.
return serialPort.ReadTo(paketEndStr);
}
catch (TimeoutException)
{
return null;
}
}
//---------------------------------------------------------------------------------
}
//---------------------------------------------------------------------------------
}
