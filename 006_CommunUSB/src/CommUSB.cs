using System;
using System.Linq;
using System.Windows.Forms;

using System.Threading;



[assembly: CLSCompliant(true)]

namespace CommunUSB
{
    using CommunBase.Data;
    using CommunBase.Interfaces;
    using CommunBase.CommunBaseClasses;
    using USBFTDI;

    // **************************************************************
    // Komunikace pres sbernici externich zarizeni USB (FTDI)
    // **************************************************************
    // DESCRIPTION:
    //
    // USB connector of FTDI
    //
    // Device and driver allows:      
    //                      1) Asynchronous serial transfers modes of data reception and transmiting, 
    //			                  with possible speed configuration (baud rate).
    //			                  Speed configuration; serial data configuration (data bits, stop bits, parity)
    //                      2) Paralel fast transfer mode of data reception and transmiting, 
    //                          with fixed speed 1,35MBaud (CBus mode number 5)
    //			  
    // Type interface: USB (FTDI)

    internal class CommUSB : CommBase<CommUSBSetup, DlgConfiguration>
    {
        // obsluha externiho zarizeni
        protected global::USBFTDI.USBFTDI usb = new global::USBFTDI.USBFTDI();

        // konstruktor

        // --------------------------------
        //  CommUSB
        // Constructor
        // --------------------------------
        public CommUSB()
            : base()
        {
            // The name appears in the device-not-found message so the user can tell which channel
            // failed.
            nameCommun = "CommunUSBFTDI";
        }


        // Properties
        protected override string IntInfo  // info jeste o komunikaci v sobe
        {
            get
            {
                // Built from the current setup, so it shows the device the channel will try to
                // open, which is also the one named in the not-found message.
                return "USB FTDI [ " + setup.Items.deviceDescription + ", " + setup.Items.deviceSerialNumber + " ]";
            }
        }


        // Metody

        // --------------------------------
        // IntStart
        // Internal start of comunication
        // --------------------------------
        protected override CommunResult IntStart()
        {
            // parametry otevreni externio zarizeni
            if (!OpenExtDevice(ref setup.Items.deviceDescription, ref setup.Items.deviceSerialNumber))
            {
                return CommunResult.crResourceNotAvailable;     // nepodarilo se otevrit pozadovane zarizeni
            }
            else
            {
                // The serial speed and data format apply only in Serial mode. Paralel mode needs
                // no settings here, and any other value passes through without configuration.
                switch (setup.Items.outputType)
                {
                    // serialova komunikace
                    case CommUSBSetup.EnumFTDIOutputType.Serial:
                        // nastaveni rychlosti komunikace
                        usb.SerialBaudRate = setup.Items.serialBaudRate;
                        // nastaveni parametru dat
                        usb.SerialSetDataCharacteristics(setup.Items.serialDataBits, setup.Items.serialParity, setup.Items.serialStopBits);
                        break;
                    // paralelni komunikace
                    case CommUSBSetup.EnumFTDIOutputType.Paralel:
                        break;
                }
                // Set only after the device is open and configured, so a failed open never marks
                // the channel as running.
                base.IntStart();

                return CommunResult.crNoError;
            }
        }

        // --------------------------------
        // IntStop
        // Internal Stop of comunication
        // --------------------------------
        protected override CommunResult IntStop()
        {
            // uzavreni externiho zarizeni
            CloseExtDevice();

            // The channel is marked stopped even though closing returns no status.
            base.IntStop();

            return CommunResult.crNoError;
        }

        // --------------------------------
        // IntSendBinary
        // Internal Send binary values throuth comunication
        // --------------------------------
        protected override CommunResult IntSendBinary(byte[] dataValues)
        {
            // Delegates to the base class with the full array length, so the whole array is sent.
            return base.SendBinary(dataValues, (uint)dataValues.Length);
        }

        // --------------------------------
        // IntSendBinary
        // Internal Send binary values throuth comunication
        // --------------------------------
        protected override CommunResult IntSendBinary(byte[] dataValues, uint dataLenght)
        {
            // podminky predem zapoveznich stavu
            if ((usb == null) || (usb.IsOpen == false))
            {
                // Nothing is written when the device is closed, and the caller gets this code
                // instead of an exception.
                return CommunResult.crDeviceNotOpened;
            }
            else
            {
                // prevzeti dat ke komunikaci
                usb.Write(dataValues, (int)dataLenght);

                return CommunResult.crNoError;
            }
        }

        // --------------------------------
        // IntSend
        // Internal send data throuth comunication
        // --------------------------------
        protected override CommunResult IntSend(CommunData communData)
        {
            // podminky predem zapoveznich stavu
            if ((usb == null) || (usb.IsOpen == false))
            {
                // Checked before DataSendInfo, so data that is never sent is never logged as sent.
                return CommunResult.crDeviceNotOpened;
            }
            else
            {
                // ulozeni odesilanych dat do pro archivaci (diagnostiku)
                DataSendInfo(communData);

                // prevzeti dat ke komunikaci
                usb.Write(communData.values, (int)communData.length);

                return CommunResult.crNoError;
            }
        }

        // --------------------------------
        // IntReceiveBinary
        // Internal receiving array of binary values from comunication
        // --------------------------------
        protected override CommunResult IntReceiveBinary(ref byte[] dataValues, uint length,
                                                bool wait, bool onlyAll,
                                                ref uint read)
        {
            if ((usb == null) || (usb.IsOpen == false))
            {
                return CommunResult.crDeviceNotOpened;
            }
            else
            {
                // Returns whatever is already buffered. The length, wait and onlyAll arguments are
                // not used, so read can be zero or differ from the requested length.
                read = usb.ReadReceived(ref dataValues);
            }

            return CommunResult.crNoError;
        }

        // --------------------------------
        // IntReceiveBinary
        // Internal receiving array of communication data values from comunication
        // --------------------------------
        protected override CommunResult IntReceiveBinary(ref CommunData dataValues, uint lengthMax,
                                                bool wait, bool onlyAll)
        {
            // A missing or closed device is reported before any read, so dataValues is left
            // unchanged.
            bool error = (usb == null) || (usb.IsOpen == false);
            if (error)
            {
                return CommunResult.crDeviceNotOpened;
            }

            // cteni dat, ze je co cist nezaleziv od nastavovana argumentu onlyAll!!!
            dataValues.length = usb.ReadReceived(ref dataValues.values);

            // Only a non-empty reception is handed to DataReceiveInfo for diagnostics.
            error = (dataValues.length != 0);
            if (error)
            {
                // ulozeni prijmanych dat do pro archivaci (diagnostiku)
                DataReceiveInfo(dataValues);
            }

            // prijato dat
            error = (dataValues.length != 0);
            // An empty read is reported as crResourceNotAvailable rather than as an error, so
            // callers can poll until data arrives.
            if (error)
            {
                return CommunResult.crNoError;
            }
            else
            {
                // nebylo prijato dat
                return CommunResult.crResourceNotAvailable;

            }
        }


        #region Doplnene pro práci s FTDI

        // --------------------------------
        // OpenExtDevice
        // Otevreni externiho (colector) zarizeni
        // --------------------------------
        protected bool OpenExtDevice(ref string extDeviceDescription, ref string extDeviceSerialNumber)
        {
            // priprava rozhrani
            bool isOpened = false;
            // Set once the user chose to pick another device, even if the pick is cancelled; the
            // changed setup is saved only when the device then actually opens.
            bool deviceSelected = false;
            // parametry otevreni externio zarizeni
            while (isOpened == false)
            {
                // priprava spojeni a otevreni externiho zarizeni
                isOpened = usb.OpenDeviceByDescriptionAndSerialNumber(extDeviceDescription, extDeviceSerialNumber);

                // ?vyber si dalsi zarizeni?
                if (!isOpened)
                {
                    // Loops until the device opens. Each failure asks the user: No ends the
                    // attempt with the device closed, Yes opens the selection dialog and retries
                    // with the new description and serial number.
                    DialogResult answer = MessageBox.Show("Externi zarizeni '" + extDeviceDescription + " - " + extDeviceSerialNumber + "' nenalezeno!\n"
                                                                    + "(Info = " + IntInfo + ", Text = " + nameCommun + ", Name =  " + nameUser + ")\n"
                                                                    + "Yes - Nastavit jine externi zarizeni\nNo - Nenastavovat zadne externi zarizeni",
                                                                    "!!! Chyba externiho zarizeni [" + extDeviceDescription + "," + extDeviceSerialNumber + "] !!!",
                                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (answer == System.Windows.Forms.DialogResult.No)
                    {
                        break;
                    }
                    else
                    {
                        // navazuj externi device
                        deviceSelected = true;
                        // Cancelling the selection leaves the loop, so the loop stops only on
                        // success, No or cancel.
                        bool deviceSelectNew = SelectExtDevice(ref extDeviceDescription, ref extDeviceSerialNumber);
                        if (!deviceSelectNew)
                        {
                            // The ref arguments may already hold a newly chosen device here, but
                            // the setup is not saved because nothing opened.
                            break;
                        }
                    }
                }
            }
            // je potreba zapsat změněny setup
            if (isOpened)
            {
                // cekani nez se device korektne inicializuje
                Thread.Sleep(200);
                // resetovani externiho zarizeni
                usb.ResetDevice();
                // cekani nez se device korektne inicializuje
                Thread.Sleep(200);
                // smaze cache v externim zarizeni
                usb.PurgeQueuesDevice();

                // je potreba zapsat změněny setup
                if (deviceSelected)
                {
                    // Persists the description and serial number written back through the ref
                    // arguments, which point into setup.Items, so the next start opens the chosen
                    // device directly.
                    SetupSave();
                }
            }
            // When this is false, IntStart reports crResourceNotAvailable and running stays
            // unchanged.
            return isOpened;
        }

        // --------------------------------
        // CloseExtDevice
        // Uzavreni externiho zarizeni
        // --------------------------------
        protected void CloseExtDevice()
        {
            // nomalni ukonceni applikace
            usb.CloseDevice();
        }

        // --------------------------------
        // SelectExtDevice
        // Vyber noveho externiho zarizeni
        // --------------------------------
        protected bool SelectExtDevice(ref string extDeviceDescription, ref string extDeviceSerialNumber)
        {
            // The dialog is created lazily by IntConfigure, so a device can be picked before the
            // user ever opened the configuration window.
            if (dlgConfigure == null)
            {
                IntConfigure();
            }

            dlgConfigure.Show();
            // Runs SelectNewDevice on the dialog's thread and pumps messages until it finishes, so
            // this caller blocks but the dialog stays responsive. The result is read only after
            // completion, because SelectedDeviceYes and SelectedDeviceInfo are set by that call.
            IAsyncResult r = dlgConfigure.BeginInvoke(new DelegateChangeData(((DlgConfiguration)dlgConfigure).SelectNewDevice));
            while (!r.IsCompleted)
            {
                Application.DoEvents();
            }
            dlgConfigure.Hide();
            if (((DlgConfiguration)dlgConfigure).SelectedDeviceYes)
            {
                extDeviceDescription = ((DlgConfiguration)dlgConfigure).SelectedDeviceInfo.Description;
                extDeviceSerialNumber = ((DlgConfiguration)dlgConfigure).SelectedDeviceInfo.SerialNumber;
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

    }
}
