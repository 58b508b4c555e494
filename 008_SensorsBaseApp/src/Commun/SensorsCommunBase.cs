/*
 * Runs the link to one or more sensors over a transport chosen from the setup. DeviceStart stops
 * any previous run, creates and opens the transport and sends the opening commands. It then starts
 * a background receive thread, and DeviceStop ends the thread before closing the transport. The
 * thread reads bytes in blocks and frames one packet at a time between ':' and '#'. It hands each
 * framed packet to SensorsCommunUtils, which fills the shared dataFromDevice or buttonsFromDevice,
 * then raises the matching delegate with that same object. In receive-only mode it parses whatever
 * the device streams. Otherwise it polls each enabled channel in turn with a SingleValue command
 * and raises the data delegate once per full round.
 */
using System;
using System.Linq;
using System.Text;
using SensorsBaseApp.Data;
using System.Threading;
using System.Windows;

namespace SensorsBaseApp.Commun
{
    /// <summary>
    /// The new() constraint lets DeviceStart create one T per sensor entry.
    /// </summary>
    public class SensorsCommunBase<T> where T : SensorsBaseApp.Data.DataAccelGyroMag, new()
    {
        private SensorsCommunConsts.EnumCommunType communType;
        private bool receiveOnly;
        /// <summary>
        /// One flag per polled channel index; the polling loop asks only for indexes 1 to Length−1,
        /// so index 0 is never polled.
        /// </summary>
        private bool[] channels;

        public SensorsCommunConsts.EnumCommunType CommunType
        {
            get { return communType; }
            set { communType = value; }
        }

        public bool ReceiveOnly
        {
            get { return receiveOnly; }
            set { receiveOnly = value; }
        }

        public bool[] Channels
        {
            get { return channels; }
            set { channels = value; }
        }
        /// <summary>
        /// Set by DeviceStart and used by SendCmd, DeviceStop and the reads, so SendCmd needs
        /// DeviceStart to have created a transport.
        /// </summary>
        private ISensorsCommunType iTestCommun = null;

        /// <summary>
        /// The same objects are passed to every handler call and refilled by the next packet, so a
        /// handler that keeps them sees them change.
        /// </summary>
        protected SensorsBaseApp.Data.DataDevice<T> dataFromDevice = new SensorsBaseApp.Data.DataDevice<T>();
        protected SensorsBaseApp.Data.DataButtons buttonsFromDevice = new SensorsBaseApp.Data.DataButtons();

        public delegate void DelegateOnInfoDebice(SensorsBaseApp.Data.DataDevice<T> dataDevice);
        public DelegateOnInfoDebice OnInfoFromDevice = null;

        public delegate void DelegateOnDataDebice(SensorsBaseApp.Data.DataDevice<T> dataDevice);
        /// <summary>
        /// Plain delegate fields: callers combine handlers with +=, and each is checked for null
        /// before it is raised.
        /// </summary>
        public DelegateOnDataDebice OnDataFromDevice = null;

        public delegate void DelegateOnButton(SensorsBaseApp.Data.DataButtons dataButtons);
        public DelegateOnButton OnButtonFromDevice = null;

        public delegate void DelegateOnError(int code, string text);
        public DelegateOnError OnErrorFromDevice = null;



        protected Thread receiveThread = null;
        /// <summary>
        /// Polled by the receive loop; set by ThreadStop and by a failed read.
        /// </summary>
        protected bool receiveStop = false;

        private byte[] receiveBuffer = new byte[SensorsCommunConsts.BufferReceivedSize];          //      pokud je číslo velké, může jeden paket načítat více rámů
        /// <summary>
        /// receiveBufferCount is how many bytes the last read left in receiveBuffer, and
        /// receivedBufferPos is how far they have been scanned.
        /// </summary>
        private int receiveBufferCount = 0;

        private int receivedBufferPos = 0;
        /// <summary>
        /// Start and end of the packet now being framed, as positions in receiveBuffer.
        /// </summary>
        private int paketBufferStartPos = 0;
        private int paketBufferEndPos = 0;

        bool paketRunningtYes = false;
        /// <summary>
        /// Collects one packet, possibly across several reads; paketCompleteChars is its length so
        /// far, and paketRunningtYes is true between a ':' and its '#'.
        /// </summary>
        private byte[] paketComplete = new byte[SensorsCommunConsts.BufferPaketSize];
        private int paketCompleteChars = 0;

        /// <summary>
        /// Index of the channel last polled; it starts at 0, so the first round begins at 1.
        /// </summary>
        int channelActual = 0;


        SensorsCommunConsts.EnumPaketCheck paketCheckDone = SensorsCommunConsts.EnumPaketCheck.None;
        SensorsCommunConsts.EnumPaketType paketTypeDone = SensorsCommunConsts.EnumPaketType.None;



        public SensorsCommunBase()
        {
            if (!SensorsForApp.Setup.IsLoaded) SensorsForApp.Setup.LoadOrCreate();


            // The default mode, which SensorsApp sets again itself.
            CommunType = SensorsCommunConsts.EnumCommunType.OnlyOneSensorNoAddress;
        }





        /*
        core device input and handling
        */


        public void DeviceStart()
        {
            // What a previous start left running and open is ended first, as Stop does.
            DeviceStop();
            dataFromDevice.Reset();
            // The transport follows the connect type set now, so a change in Config applies on the
            // next start. Without a transport (an unknown connect type) the start does nothing and
            // no thread is created.
            iTestCommun = null;
            switch (SensorsForApp.Setup.Items.connectType)
            {
                case SensorsSetup.EnumConnectType.COM:
                    iTestCommun = new SensorsCommunCOM();
                    break;
                case SensorsSetup.EnumConnectType.USBFTDI:
                    iTestCommun = new SensorsBaseApp.Commun.SensorsCommunFTDI();
                    break;
                case SensorsSetup.EnumConnectType.BlueTooth:
                    iTestCommun = new SensorsBaseApp.Commun.SensorsCommunBT();
                    break;
            }
            if (iTestCommun == null) return;
            // If the transport fails to open, no entry, command or thread is created.
            if (iTestCommun.Start())
            {
                if (communType == SensorsCommunConsts.EnumCommunType.OnlyOneSensorNoAddress)
                {
                    // The single sensor lives under key 0, the key SensorsApp reads with
                    // GetData(0).
                    dataFromDevice.data.Add(0, new T());
                    Thread.Sleep(200);
                    // Streaming is switched off first; the speed, info and extra requests follow.
                    // The receive thread later switches streaming on with StartStop 1. The five
                    // pauses make the whole sequence block for about one second.
                    SendCmd(SensorsCommunConsts.EnumPaketCmds.StartStop, 0);
                    Thread.Sleep(200);
                    SendCmd(SensorsCommunConsts.EnumPaketCmds.Speed, SensorsForApp.Setup.Items.sensorSpeed);
                    Thread.Sleep(200);
                    SendCmd(SensorsCommunConsts.EnumPaketCmds.Info, 0);
                    Thread.Sleep(200);
                    SendCmd(SensorsCommunConsts.EnumPaketCmds.Extra, 0);
                    Thread.Sleep(200);
                }

                if (communType == SensorsCommunConsts.EnumCommunType.ManySensorsWithAdresses)
                {
                    // Creates entries under keys 1 to Length; for example, a three-flag array
                    // gives keys 1, 2 and 3.
                    if ((channels != null) && (channels.Length > 0))    for (int i = 1; i <= channels.Length; i++)	 dataFromDevice.data.Add(i, new T());
                }


                ThreadStart();
            }
        }

        public void DeviceStop()
        {
            ThreadStop();
            // The thread is stopped before the transport, so the thread's closing StartStop 0 can
            // still be written to an open port.
            if (iTestCommun != null) iTestCommun.Stop();
        }



        public void ThreadStart()
        {
            receiveStop = false;
            receiveThread = new Thread(ReceiveThread);
            receiveThread.IsBackground = false;
            // The final IsBackground value is true, so this thread does not keep the process
            // alive.
            receiveThread.Priority = ThreadPriority.Highest;
            receiveThread.IsBackground = true;
            receiveThread.Start();
        }


        public void ThreadStop()
        {
            if (receiveThread == null) return;
            receiveStop = true;
            // The join gives the loop up to five seconds to see receiveStop and send its closing
            // command before the thread is aborted.
            receiveThread.Join(TimeSpan.FromSeconds(5));
            receiveThread.Abort();
            Thread.Sleep(100);
            receiveThread = null;
        }


        /*
        send CMD - test cx and device settings
        */
        public void SendCmd(SensorsCommunConsts.EnumPaketCmds cmd, int param = 0)
        {
            // Builds PaketStart, then the sensor address in addressed mode, then "C V=" and the
            // command's numeric value, then " D=" and param for StartStop and Speed, then
            // PaketEnd. For Speed 100 in single-sensor mode the middle part is "C V=" + the Speed
            // value + " D=100".
            StringBuilder paketOutStrb = new StringBuilder();
            paketOutStrb.Append(SensorsCommunConsts.PaketStart);
            if (CommunType == SensorsCommunConsts.EnumCommunType.ManySensorsWithAdresses)
                paketOutStrb.Append(param.ToString());          // Adresa sensoru
            paketOutStrb.Append("C V="); paketOutStrb.Append(((byte)cmd).ToString());
            switch (cmd)
            {
                case SensorsCommunConsts.EnumPaketCmds.Info:
                    break;
                case SensorsCommunConsts.EnumPaketCmds.StartStop: paketOutStrb.Append(" D="); paketOutStrb.Append(param.ToString()); break;
                case SensorsCommunConsts.EnumPaketCmds.Extra:
                    break;
                case SensorsCommunConsts.EnumPaketCmds.Speed: paketOutStrb.Append(" D="); paketOutStrb.Append(param.ToString()); break;
            }
            paketOutStrb.Append(SensorsCommunConsts.PaketEnd);
            if (paketOutStrb.Length > 2)
                iTestCommun.Send(paketOutStrb.ToString());
        }





        /// <summary>
        /// Read from dataFromDevice.info, which the packet parser fills, so it holds data only
        /// after the device has answered the Info request.
        /// </summary>
        public SensorsBaseApp.Data.InfoAccelGyroMag Info
        {
            get
            {
                return dataFromDevice.info;
            }
        }





        /*
        Thread for receive data
        */

        private void ReceiveThread()
        {
            // Number formatting and parsing on this thread use en-US rules whatever the system
            // culture is.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");

            // Streaming starts only once the thread is ready to read; after the loop, StartStop 0
            // switches it off again.
            if (communType == SensorsCommunConsts.EnumCommunType.OnlyOneSensorNoAddress)
                SendCmd(SensorsCommunConsts.EnumPaketCmds.StartStop, 1);

            channelActual = 0;
            while (!receiveStop)
            {
                if (ReceiveOnly)
                {
                    // Each pass frames at most one packet, so several packets from one read are
                    // handled over several passes without a new read.
                    paketCheckDone = CheckReceivedPaket();
                    if (paketCheckDone == SensorsCommunConsts.EnumPaketCheck.OK)
                    {
                        paketTypeDone = ZpracujPaket();
                        if (paketTypeDone == SensorsCommunConsts.EnumPaketType.Info)
                        {
                            if (OnInfoFromDevice != null) OnInfoFromDevice(dataFromDevice);
                        }
                        if (paketTypeDone == SensorsCommunConsts.EnumPaketType.Data)
                        {
                            if (OnDataFromDevice != null) OnDataFromDevice(dataFromDevice);
                        }
                        if (paketTypeDone == SensorsCommunConsts.EnumPaketType.Buttons)
                        {
                            if (OnButtonFromDevice != null) OnButtonFromDevice(buttonsFromDevice);
                        }
                    }
                }
                else
                {
                    // Without an enabled channel, or with channel 0 alone, there is nothing to poll.
                    if ((channels == null) || (channels.Length < 2) || !channels.Contains(true)) { Thread.Sleep(10); continue; }
                    if ((channels != null) && (channels.Length > 0))
                    {
                        // The index wraps to 1 after the last channel, and the data delegate is
                        // raised at that point with the values from the whole round. With four
                        // flags the polls go 1, 2, 3, then the round ends and polling starts again
                        // at 1.
                        if ((channelActual = (channelActual + 1)) >= channels.Length)
                        {
                            channelActual = 1;
                            if (OnDataFromDevice != null) OnDataFromDevice(dataFromDevice);
                        }
                        // A disabled channel moves to the next pass at once, without waiting for
                        // an answer.
                        if (channels[channelActual])
                            SendCmd(SensorsCommunConsts.EnumPaketCmds.SingleValue, channelActual);
                        else
                            continue;

                        // A sensor that does not answer within 200 ms is skipped for this turn.
                        DateTime sent = DateTime.Now;
                        while (!receiveStop && ((DateTime.Now - sent).TotalMilliseconds < 200))
                        {
                            // The first framed packet ends the wait and is parsed into
                            // dataFromDevice; its type is not checked.
                            paketCheckDone = CheckReceivedPaket();
                            if (paketCheckDone == SensorsCommunConsts.EnumPaketCheck.OK)
                            {
                                paketTypeDone = ZpracujPaket();
                                break;
                            }
                        }
                    }
                }
            }

            if (communType == SensorsCommunConsts.EnumCommunType.OnlyOneSensorNoAddress)
                SendCmd(SensorsCommunConsts.EnumPaketCmds.StartStop, 0);
        }



        /// <summary>
        /// Reads from the transport only after every byte of the last read has been scanned. It
        /// returns OK as soon as one packet is framed into paketComplete, and keeps the scan
        /// position for the next call.
        /// </summary>
        private SensorsCommunConsts.EnumPaketCheck CheckReceivedPaket()
        {
            if (receivedBufferPos == receiveBufferCount)        //      pokud není co zpracovávat, nový blok zpracování
            {
                // A negative count means a read failure, zero means nothing arrived, and a
                // positive count is the number of new bytes.
                receiveBufferCount = iTestCommun.ReadBuffer(ref receiveBuffer, SensorsCommunConsts.BufferReceivedSize);
                if (receiveBufferCount < 0)                         //      některá chyba načítání 
                {
                    // A lost link is shown once and ends the receive loop, as Stop does.
                    receiveBufferCount = receivedBufferPos = 0;
                    receiveStop = true;
                    MessageBox.Show("Komunikace ztracena !", "!!! Chyba !!!");
                    return SensorsCommunConsts.EnumPaketCheck.CommonError;
                }
                // The start is reset to 0 so that a packet carried over from the previous read is
                // continued from the first byte of this block.
                receivedBufferPos = paketBufferStartPos = 0;
                if (receiveBufferCount == 0) { Thread.Sleep(1); return SensorsCommunConsts.EnumPaketCheck.None; }
            }

            while (receivedBufferPos < receiveBufferCount)
            {
                // A ':' anywhere starts a new packet and discards the partial one, even in the
                // middle of a packet.
                if (receiveBuffer[receivedBufferPos] == ':')          //      začátek paketu
                {
                    paketRunningtYes = true; paketBufferStartPos = receivedBufferPos; paketCompleteChars = 0;
                }
                else
                {
                    // A '#' outside a packet is skipped.
                    if ((paketRunningtYes) && (receiveBuffer[receivedBufferPos] == '#'))           //      konec paketu
                    {
                        paketBufferEndPos = receivedBufferPos;
                        // The +1 counts the '#'; a packet that would overflow paketComplete is
                        // dropped and framing waits for the next ':'.
                        if (paketCompleteChars + paketBufferEndPos - paketBufferStartPos + 1 > paketComplete.Length)
                        {
                            paketRunningtYes = false; paketCompleteChars = 0;
                        }
                        else
                        {
                            // The '#' is copied but not counted, so the clear that follows also
                            // removes it. For example, ':' at 2 and '#' at 9 copy 8 bytes, the
                            // length becomes 7, and the '#' position is cleared.
                            Array.Copy(receiveBuffer, paketBufferStartPos, paketComplete, paketCompleteChars, paketBufferEndPos - paketBufferStartPos + 1);
                            paketCompleteChars += paketBufferEndPos - paketBufferStartPos;
                            Array.Clear(paketComplete, paketCompleteChars, paketComplete.Length - paketCompleteChars);
                            paketRunningtYes = false;
                            // The scan position stays on the '#', and the next call skips it
                            // because no packet is running then.
                            return SensorsCommunConsts.EnumPaketCheck.OK;
                        }
                    }
                }
                receivedBufferPos++;
            }

            // A packet without its end is saved up to the end of the block. For example, a 10-byte
            // block with ':' at 6 saves 4 bytes; the next block "AB#" appends 3 bytes, the length
            // becomes 6 and the '#' is cleared.
            if (paketRunningtYes)        //      paket neúplný
            {
                paketBufferEndPos = receiveBufferCount;
                if (paketCompleteChars + paketBufferEndPos - paketBufferStartPos > paketComplete.Length)
                {
                    paketRunningtYes = false; paketCompleteChars = 0;
                }
                else
                {
                    Array.Copy(receiveBuffer, paketBufferStartPos, paketComplete, paketCompleteChars, paketBufferEndPos - paketBufferStartPos);
                    paketCompleteChars += paketBufferEndPos - paketBufferStartPos;
                }
            }

            return SensorsCommunConsts.EnumPaketCheck.None;                  //	- není nic k zpracování 
        }





        private SensorsCommunConsts.EnumPaketType ZpracujPaket()
        {
            // A length of 0 is the value that framing starts from or that a dropped packet leaves.
            if (paketCompleteChars == 0) return SensorsCommunConsts.EnumPaketType.None;

            // Index 0 holds the ':', so index 1 is the first character after it.
            if ((paketComplete[1] == 'R'))
            {
                SensorsCommunConsts.EnumPaketErrorCodes error;
                // The character at index 5 is read as a digit: '3' gives error code 3.
                error = (SensorsCommunConsts.EnumPaketErrorCodes)(byte)(paketComplete[5] - '0');
                if (OnErrorFromDevice != null) OnErrorFromDevice((byte)error, "ErrorCode = " + error.ToString());
                return SensorsCommunConsts.EnumPaketType.Error;
            }
            else
            {
                SensorsCommunConsts.EnumPaketType paketType2;
                // The parser fills dataFromDevice or buttonsFromDevice in place and reports which
                // kind of packet it was.
                paketType2 = SensorsCommunUtils<T>.ZpracujPaket(dataFromDevice, buttonsFromDevice, ref paketComplete, paketCompleteChars);
                if (paketType2 == SensorsCommunConsts.EnumPaketType.Data)
                {
                    if (dataFromDevice.updated != SensorsBaseApp.Data.DataDevice<T>.EnumItem.None)
                    {
                        // Only data packets that changed a value are passed to the graph, on this
                        // receive thread, and only while the graph's Run is set.
                        if (HWDevices.SimpleGraphAccelGyro.Run)
                            HWDevices.SimpleGraphAccelGyro.Process(dataFromDevice.GetData(0));
                    }
                }
                return paketType2;
            }
        }
    }
}
