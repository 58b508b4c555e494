/*
 * Implements ICommunBase as a generic base in which each public member forwards to a protected
 * virtual Int method, so a channel subclass overrides only what it supports. T is the persisted
 * setup type, held in a SetupWrapper. U is the configuration dialog, created on the first
 * Configure call. The low byte of ConfigType decides where settings come from: Programm uses the
 * object passed through Configuration, while File uses a folder passed through Configuration and
 * loads or creates an XML file there during Open. Subclasses raise the packet events through
 * DataSendInfo and DataReceiveInfo.
 */
using CommunBase.Data;
using CommunBase.Interfaces;
using System;
using System.Windows.Forms;

namespace CommunBase.CommunBaseClasses
{
    public class CommBase<T, U> : ICommunBase
        where T : CommBaseSetup, new()
        where U : IDlgCommunCfg, new()
    {
        protected delegate void DelegateChangeData();

        /// <summary>
        /// nameUser and nameCommun form the setup file name in IntOpen; nameCommun is written only
        /// by subclasses, since no public member sets it.
        /// </summary>
        protected string nameUser = string.Empty;
        protected string nameCommun = string.Empty;
        public string Info
        {
            get { return IntInfo; }
        }

        public string Name
        {
            get { return nameUser; }
            set { nameUser = value; }
        }
        /// <summary>
        /// Starts with fresh T defaults, FilePath set to the application startup folder and
        /// FileName "Setup.xml"; IntOpen replaces the file name in File mode.
        /// </summary>
        protected CommunEmpty.SetupWrapper<T> setup = new CommunEmpty.SetupWrapper<T>();


        protected IDlgCommunCfg dlgConfigure = null;
        /// <summary>
        /// Defaults to File, so without other settings Open reads or writes the setup file in the
        /// startup folder.
        /// </summary>
        protected ConfigType configType = ConfigType.File;
        public ConfigType ConfigType
        {
            get { return configType; }
            set { configType = value; }
        }
        public object Configuration
        {
            get { return IntConfiguration; }
            set { IntConfiguration = value; }
        }
        public CommunResult Configure()
        {
            return IntConfigure();
        }

        public CommunResult Open()
        {
            return IntOpen();
        }

        public CommunResult Close()
        {
            return IntClose();
        }

        public CommunResult Start()
        {
            return IntStart();
        }

        public CommunResult Stop()
        {
            return IntStop();
        }

        public DataReceiveType ReceiveType
        {
            // Both properties live inside setup.Items, so they are saved with the setup file and
            // are replaced when Configuration assigns a new setup object in Programm mode.
            get { return setup.Items.dataReceiveType; }
            set { setup.Items.dataReceiveType = value; }
        }
        public DataType DataType
        {
            get { return setup.Items.dataType; }
            set { setup.Items.dataType = value; }
        }

        public CommunResult SendBinary(byte[] dataValues)
        {
            return IntSendBinary(dataValues);
        }

        public CommunResult SendBinary(byte[] dataValues, uint dataLenght)
        {
            return IntSendBinary(dataValues, dataLenght);
        }
        public CommunResult Send(CommunData communData)
        {
            return IntSend(communData);
        }

        public CommunResult Send(object anyObject)
        {
            return IntSend(anyObject);
        }

        public CommunResult ReceiveBinary(ref byte[] dataValues, uint length, bool wait, bool onlyAll, ref uint read)
        {
            return IntReceiveBinary(ref dataValues, length, wait, onlyAll, ref read);
        }
        public CommunResult ReceiveBinary(ref CommunData communData, uint lengthMax, bool wait, bool onlyAll)
        {
            return IntReceiveBinary(ref communData, lengthMax, wait, onlyAll);
        }

        public CommunResult Receive(ref object anyObject)
        {
            return IntReceive(ref anyObject);
        }

        protected DelegateCommunPaketTrans delegatePaketSend = null;
        protected DelegateCommunPaketTrans delegatePaketReceived = null;
        public event DelegateCommunPaketTrans EventPaketSend
        {
            add { delegatePaketSend += value; }
            remove { delegatePaketSend -= value; }
        }
        public event DelegateCommunPaketTrans EventPaketReceived
        {
            add { delegatePaketReceived += value; }
            remove { delegatePaketReceived -= value; }
        }

        protected virtual string IntInfo
        {
            get { return "CommunInfoEmpty"; }
        }

        protected virtual object IntConfiguration
        {
            get
            {
                // Masking with ConfigMask drops NoCfgDld and the other high bits: File | NoCfgDld
                // is 0x102, and 0x102 & 0xFF is 2, which is File. XmlString has no storage here
                // and reads as null.
                switch (configType & ConfigType.ConfigMask)
                {
                    case ConfigType.Programm: return setup.Items;
                    case ConfigType.File: return setup.FilePath;
                    case ConfigType.XmlString: return null;
                    default: return null;
                }
            }
            set
            {
                switch (configType & ConfigType.ConfigMask)
                {
                    // The value must be a T in Programm mode and a string folder path in File
                    // mode; any other type throws InvalidCastException. In File mode it must be
                    // set before Open, because Open uses FilePath to find the file.
                    case ConfigType.Programm: setup.Items = (T)value; break;
                    case ConfigType.File: setup.FilePath = (string)value; break;
                    case ConfigType.XmlString: break;
                }
            }
        }
        protected virtual CommunResult IntConfigure()
        {
            // The dialog is created and bound to this channel once; later calls reuse it, show it
            // again and refresh its data.
            if (dlgConfigure == null)
            {
                dlgConfigure = new U();
                dlgConfigure.SetCommun(this);
            }
            dlgConfigure.Show();
            dlgConfigure.ChangeData();
            return CommunResult.OK;
        }

        protected bool running = false;
        /// <summary>
        /// For File, the name is built from the user name and channel name. For example, "Dev1" and
        /// "Serial" give "Dev1_Serial_Cfg.xml" under setup.FilePath. If the file is missing, it is
        /// written with default settings; an unreadable file is kept and the defaults are used.
        /// </summary>
        protected virtual CommunResult IntOpen()
        {
            switch (configType & ConfigType.ConfigMask)
            {
                case ConfigType.Programm: break;
                case ConfigType.File:
                    setup.FileName = nameUser + "_" + nameCommun + "_Cfg.xml";
                    setup.LoadOrCreate();
                    break;
            }
            return CommunResult.OK;
        }

        protected virtual CommunResult IntClose()
        {
            return CommunResult.OK;
        }

        protected virtual CommunResult IntStart()
        {
            running = true;
            // The dialog is told only if Configure has already created it.
            if (dlgConfigure != null)
            {
                dlgConfigure.ChangeState(running);
            }
            return CommunResult.OK;
        }

        protected virtual CommunResult IntStop()
        {
            running = false;
            if (dlgConfigure != null)
            {
                dlgConfigure.ChangeState(running);
            }
            return CommunResult.OK;
        }

        protected virtual void DlgUpdateData()
        {
            IAsyncResult result = null;
            // Runs ChangeData on the dialog's own thread through BeginInvoke and pumps messages
            // with Application.DoEvents until that call completes, so the caller waits while the
            // UI queue keeps running. Nothing happens if the dialog was never created or is
            // hidden.
            if (dlgConfigure != null && dlgConfigure.Visible)
            {
                result = dlgConfigure.BeginInvoke(
                    new DelegateChangeData(dlgConfigure.ChangeData));
                while (!result.IsCompleted)
                {
                    Application.DoEvents();
                }
            }
        }

        protected virtual CommunResult IntSendBinary(byte[] dataValues)
        {
            // Sends the whole array through the public two-argument overload, so overriding that
            // Int method covers both calls; a null array throws NullReferenceException at Length.
            return SendBinary(dataValues, (uint)dataValues.Length);
        }

        protected virtual CommunResult IntSendBinary(byte[] dataValues, uint dataLenght)
        {
            return CommunResult.NotImplemeted;
        }

        protected virtual CommunResult IntSend(CommunData communData)
        {
            return CommunResult.NotImplemeted;
        }

        protected virtual CommunResult IntSend(object anyObject)
        {
            return CommunResult.NotImplemeted;
        }

        protected virtual CommunResult IntReceiveBinary(ref byte[] dataValues, uint length, bool wait, bool onlyAll, ref uint read)
        {
            return CommunResult.OK;
        }

        protected virtual CommunResult IntReceiveBinary(ref CommunData dataValues, uint lengthMax, bool wait, bool onlyAll)
        {
            return CommunResult.OK;
        }

        protected virtual CommunResult IntReceive(ref object anyObject)
        {
            return CommunResult.NotImplemeted;
        }

        public virtual T Setup { get { return setup.Items; } }
        public virtual void SetupSave()
        {
            // Only File mode writes to disk, using the path and name set by Open; in other modes
            // the call does nothing.
            if ((configType & ConfigType.ConfigMask) == ConfigType.File)
            {
                setup.Save();
            }
        }

        protected virtual void DataSendInfo(CommunData communData)
        {
            // The null check skips raising when no handler is subscribed; the direction argument
            // tells shared handlers which event fired.
            if (delegatePaketSend != null)
            {
                delegatePaketSend.Invoke(communData, EnumCommunTransDirection.Send);
            }
        }

        protected virtual void DataReceiveInfo(CommunData communData)
        {
            if (delegatePaketReceived != null)
            {
                delegatePaketReceived.Invoke(communData, EnumCommunTransDirection.Receive);
            }
        }
    }
}
