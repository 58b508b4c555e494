/*
 * Acts as a static bridge between one sensor link and either a host program or the main window.
 * The static constructor loads the setup and wires the device handlers. It also puts the link into
 * single-sensor, receive-only mode. Start clears the previous run and starts the device; Stop
 * stops it, saves a measurement in Measure mode and shows a summary in Test and Measure modes. The
 * data handler runs on the link's receive thread. It counts packets, refreshes the window through
 * the dispatcher and keeps samples for GetData in Matlab mode. In Measure mode it also appends
 * them to the recorded series. Locks guard the state that GetData reads from another thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows;

using UniversalDataV3.Values;
using UniversalDataV3.ValuesItems;

using UniversalStorageV3.Main;
using EvtaDorUniStore;

using EvtaDor.Graphics;
using EvtaDor.Setup;

using UniversalDataV3.ValuesOthers;
using UniversalDataV3.Measure;

using UniversalDataV3.Node;





namespace SensorsBaseApp.Applications
{
    public class SensorsApp
    {
        /// <summary>
        /// The static constructor makes sure the setup is loaded; communBase reads the connection
        /// type from it on every DeviceStart.
        /// </summary>
        static SensorsApp()
        {
            if (!SensorsForApp.Setup.IsLoaded) SensorsForApp.Setup.LoadOrCreate();

            // The handlers run on the receive thread of communBase, not on the UI thread. That is
            // why the state they share with GetData is locked and why window updates go through
            // the dispatcher.
            communBase.OnDataFromDevice += OnDataFromDevice;
            communBase.OnButtonFromDevice += OnButtonFromDevice;
            // Device error reports are accepted and dropped, so an error packet changes nothing
            // here.
            communBase.OnErrorFromDevice += (code, text) => { };

            // With this type and ReceiveOnly set, the receive loop parses whatever the sensor
            // streams instead of polling addressed channels.
            communBase.CommunType = SensorsBaseApp.Commun.SensorsCommunConsts.EnumCommunType.OnlyOneSensorNoAddress;
            communBase.ReceiveOnly = true;
        }



        /// <summary>
        /// Static field initializers run before the static constructor body, so communBase already
        /// exists when its events are wired above.
        /// </summary>
        static SensorsBaseApp.Commun.SensorsCommunBase<SensorsBaseApp.Data.DataAccelGyroMag> communBase = new SensorsBaseApp.Commun.SensorsCommunBase<SensorsBaseApp.Data.DataAccelGyroMag>();


        public static string Test()
        {
            return "SensorsBaseApp V2";
        }


        /// <summary>
        /// time marks the start of a Test or Measure run, and ts holds the elapsed time that Stop
        /// and the window display use.
        /// </summary>
        static DateTime time = DateTime.Now;
        static TimeSpan ts = TimeSpan.FromMilliseconds(0);

        /// <summary>
        /// Holds the latest sample when the queue is off; it is also the lock object that GetData
        /// uses for it.
        /// </summary>
        static SensorsBaseApp.Data.DataAccelGyroMag dataAGM = new SensorsBaseApp.Data.DataAccelGyroMag();


        /// <summary>
        /// dataQueueOut holds samples that GetData has not yet read. dataQueueTemp holds used
        /// sample objects that are reused, so the data handler does not allocate one object per
        /// packet once the queue is warm.
        /// </summary>
        static Queue<SensorsBaseApp.Data.DataAccelGyroMag> dataQueueOut = new Queue<SensorsBaseApp.Data.DataAccelGyroMag>();
        static Queue<SensorsBaseApp.Data.DataAccelGyroMag> dataQueueTemp = new Queue<SensorsBaseApp.Data.DataAccelGyroMag>();


        /// <summary>
        /// The one array that GetData and GetMagExtra fill and return. Indexes 0–2 hold accel, 3–5
        /// gyro, 6–8 mag and 9 the sample number or flag. Each call overwrites it, so a caller that
        /// keeps the reference sees later values.
        /// </summary>
        static double[] data = new double[10];

        static StorageMain storage = null;

        /// <summary>
        /// Created and opened on first read with MinLevel Data and an empty profile name; a value
        /// assigned through the setter is used as it is, without Open.
        /// </summary>
        public static StorageMain Storage
        {
            get
            {
                if (storage == null)
                {
                    storage = new StorageMain();
                    storage.MinLevel = UniversalDataV3.Node.DataNodeBase.EnumType.Data;
                    storage.ProfileName = string.Empty;
                    storage.Open();
                }
                return storage;
            }
            set { storage = value; }
        }


        static UniversalDataV3.ValuesItems.DataValueItemsNumberPoint3DDouble deviceAccel = new UniversalDataV3.ValuesItems.DataValueItemsNumberPoint3DDouble("Accel");
        static UniversalDataV3.ValuesItems.DataValueItemsNumberPoint3DDouble deviceGyro = new UniversalDataV3.ValuesItems.DataValueItemsNumberPoint3DDouble("Gyro");
        static UniversalDataV3.ValuesItems.DataValueItemsNumberPoint3DDouble deviceMag = new UniversalDataV3.ValuesItems.DataValueItemsNumberPoint3DDouble("Mag");
        /// <summary>
        /// Counts data packets since Start; it is incremented before use, so the first sample is
        /// numbered 1. It is the x index of every recorded series and the item of every queued
        /// sample.
        /// </summary>
        static uint dataNumber = 0;

        static UniversalDataV3.ValuesItems.DataValueItemsNumberPrimitiveInt32 deviceButtons = new DataValueItemsNumberPrimitiveInt32("Button");
        /// <summary>
        /// Shared by the data handler and GetData, and touched only under the dataQueueOut lock.
        /// </summary>
        static SensorsBaseApp.Data.DataAccelGyroMag queueDataAGM = null;

        public enum EnumAppType {  None, Test, Measure, Matlab, App };

        static MainWindow appMainWindow;

        public static MainWindow AppMainWindow
        {
            get { return appMainWindow; }
            set { appMainWindow = value; }
        }

        static EnumAppType appType = EnumAppType.None;
        static SensorsBaseApp.Commun.SensorsCommunBase<SensorsBaseApp.Data.DataAccelGyroMag>.DelegateOnError onErrorFromDevice;
        static Action action;

        public static EnumAppType AppType
        {
            get { return appType; }
            set { appType = value; }
        }


        /// <summary>
        /// Parses the name case-sensitively, so "Matlab" sets Matlab but "matlab" shows the error
        /// box. On null, blank or bad input the type stays as it was, and the current type's name
        /// is returned either way.
        /// </summary>
        public static string SetAppType(string appTypeStr)
        {
            if (!string.IsNullOrWhiteSpace(appTypeStr))
            {
                try
                {
                    appType = (SensorsApp.EnumAppType)Enum.Parse(typeof(SensorsApp.EnumAppType), appTypeStr);
                }
                catch
                {
                    MessageBox.Show("Nespravny typ aplikace !", "!!! CHYBA !!!");
                }
            }
            return appType.ToString();
        }



        /// <summary>
        /// Only stored in the setup; the device receives it as the Speed command on the next
        /// DeviceStart.
        /// </summary>
        public static void SetSensorSpeed(int speed) { SensorsForApp.Setup.Items.sensorSpeed = speed; }

        /// <summary>
        /// All counters and collected series are cleared before the device starts, so a run never
        /// mixes with the previous one. Without AppMainWindow (the external API) no colour is shown.
        /// </summary>
        public static void Start()
        {
            try
            {
                dataAGM.ResetAll();
                dataQueueOut.Clear();
                dataQueueTemp.Clear();
                dataNumber = 0;
                deviceAccel.Values.Clear();
                deviceGyro.Values.Clear();
                deviceMag.Values.Clear();
                deviceButtons.Values.Clear();

                // The clock restarts only for the modes that report duration; other modes leave
                // time untouched.
                if (( AppType ==  EnumAppType.Test)  ||  ( AppType ==  EnumAppType.Measure))   time = DateTime.Now;

                // In single-sensor mode this call blocks the caller for about one second, because
                // the link sends four commands with five 200 ms pauses.
                communBase.DeviceStart();
                if (AppMainWindow != null) ShowRunning(true);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "!!! Exception - Start !!!");
            }
        }

        /// <summary>
        /// The window is touched only here, so the API runs without a window (and without WPF).
        /// </summary>
        static void ShowRunning(bool run) { AppMainWindow.InfoBorder.Background = EvtaDor.Graphics.Brushes.GetSolidColorBrush(run ? System.Windows.Media.Colors.LightGreen : System.Windows.Media.Colors.LightGray); }
        /// <summary>
        /// BeginInvoke queues the action on the UI thread and returns at once, so the receive
        /// thread never waits for the window. It needs a running WPF Application.
        /// </summary>
        static void ShowOnWindow(Action action) { System.Windows.Application.Current.Dispatcher.BeginInvoke(action); }

        public static void Stop()
        {
            // The duration is taken before DeviceStop, so the up to five seconds spent stopping
            // the receive thread is not counted.
            if (( AppType ==  EnumAppType.Test)  ||  ( AppType ==  EnumAppType.Measure))   ts = DateTime.Now - time;

            communBase.DeviceStop();

            if (AppMainWindow != null) ShowRunning(false);
            if (AppType == EnumAppType.Measure)
            {
                // Builds a measurement named after the sensor: set "Sensor" holds list "Values"
                // with the four series recorded since Start. The device gets an info group with
                // the link's type, sensor, data, speed and duration.
                MeasureData measureData = new MeasureData(communBase.Info.Sensor);
                measureData.Start();
                UniversalDataV3.ValuesInfos.DataValueInfoSet set = measureData.AddSet("Sensor");
                UniversalDataV3.ValuesInfos.DataValueInfoList list = set.Items.Add("Values");
                list.Items.Add(deviceAccel);
                list.Items.Add(deviceGyro);
                list.Items.Add(deviceMag);
                list.Items.Add(deviceButtons);
                measureData.Finished = true;

                UniversalDataV3.InfGroups.InfoGroup group = measureData.Device.InfoGroups.Add("Sensor");
                group.Items.Add(new UniversalDataV3.Values.DataValuePrimitiveString("Type", communBase.Info.Type));
                group.Items.Add(new UniversalDataV3.Values.DataValuePrimitiveString("Sensor", communBase.Info.Sensor));
                group.Items.Add(new UniversalDataV3.Values.DataValuePrimitiveString("Data", communBase.Info.Data));
                group.Items.Add(new UniversalDataV3.Values.DataValuePrimitiveInt32("Speed", SensorsForApp.Setup.Items.sensorSpeed));
                group.Items.Add(new UniversalDataV3.ValuesOthers.DataValueTimeSpan("Duration", ts));

                // Lets the user add a comment to the measurement, with the main window as owner,
                // before it is saved.
                EvtaDorUniStore.Dlgs01.CommentToInfoItem(AppMainWindow, EvtaDor.DialogsWPF.Utils01.EnumToWhat.File, measureData.Device, EvtaDorUniStore.Dlgs01.EnumDlgToWhat.CommentMeasure);
                // MinLevel stays at Set after this save, for every later use of Storage.
                Storage.MinLevel = UniversalDataV3.Node.DataNodeBase.EnumType.Set;
                Storage.SaveWithProgressDevice(measureData.Device);
            }
            if ((AppType == EnumAppType.Test) || (AppType == EnumAppType.Measure))
            {
                StringBuilder strb = new StringBuilder();
                strb.Append("Device: Typ = ").Append(communBase.Info.Type).Append(" / Sensor = ").Append(communBase.Info.Sensor).Append(" / Data = ").Append(communBase.Info.Data).Append("\n");
                strb.Append("Rychlost nastavena = ").Append(SensorsForApp.Setup.Items.sensorSpeed.ToString()).Append(" vzorku/sec\n");
                strb.Append("Prenesenych paketu = ").Append(dataNumber.ToString()).Append("\n");
                strb.Append("Cas trvani = ").Append(EvtaDor.Time.TimeUtil01.TimeToStringMinSecMil(ts)).Append("\n");
                // Real rate is packets divided by seconds: for example, 5000 packets over 50 s
                // prints 100.00. With zero duration the double division gives an infinite or NaN
                // value, not an exception.
                strb.Append("Rychlost skutecna = ").Append((dataNumber / ts.TotalSeconds).ToString("F2")).Append(" vzorku/sec\n");
                MessageBox.Show(strb.ToString(), "Vysledky");
            }
        }


        /// <summary>
        /// Uses only the entry under key 0, the single sensor that DeviceStart registers in this
        /// mode.
        /// </summary>
        static void OnDataFromDevice(SensorsBaseApp.Data.DataDevice<SensorsBaseApp.Data.DataAccelGyroMag> dataIn)
        {
            SensorsBaseApp.Data.DataAccelGyroMag dataOne = dataIn.GetData(0);
            if (dataOne == null) return;

            dataNumber++;
            if ((AppType ==  EnumAppType.Test)  ||  ( AppType ==  EnumAppType.Measure))
            {
                // The window text is refreshed on every 100th packet (100, 200, …), and ts is
                // recomputed on the UI thread when the action runs.
                if (((dataNumber % 100) == 0) && (AppMainWindow != null))
                {
                    ShowOnWindow(new Action(() =>
                    {
                        ts = DateTime.Now - time;
                        AppMainWindow.InfoText.Text = "Čas: " + EvtaDor.Time.TimeUtil01.TimeToStringHourMinSec(ts) + " / Počet dat: " + dataNumber.ToString();
                    })
                  );
                }
            }
            if (AppType == EnumAppType.Matlab)
            {
                if (!SensorsForApp.Setup.Items.queueEnable)
                {
                    // Without the queue only the newest sample is kept. GetData may return the
                    // same sample twice or skip some, and item shows which one it got.
                    lock (dataAGM)
                    {
                        dataOne.CopyDataTo(dataAGM);
                        dataAGM.item = dataNumber;
                    }
                }
                else
                {
                    lock (dataQueueOut)
                    {
                        // Keeps at most queueItems samples waiting, moving the oldest to the reuse
                        // queue. With queueItems 3 and three waiting, the oldest leaves and the
                        // new sample makes three again.
                        while (dataQueueOut.Count >= SensorsForApp.Setup.Items.queueItems)
                            dataQueueTemp.Enqueue(dataQueueOut.Dequeue());

                        // A reused object is reset before the new values are copied in, so no
                        // field of an older sample survives.
                        if (dataQueueTemp.Count == 0) queueDataAGM = new SensorsBaseApp.Data.DataAccelGyroMag();
                        else
                        {
                            queueDataAGM = dataQueueTemp.Dequeue();
                            queueDataAGM.ResetAll();
                        }
                        dataOne.CopyDataTo(queueDataAGM);
                        queueDataAGM.item = dataNumber;

                        dataQueueOut.Enqueue(queueDataAGM);
                    }
                }
            }
            // Each packet adds one point per sensor to the series, indexed by dataNumber, so the
            // three series stay aligned.
            if (AppType == EnumAppType.Measure)
            {
                deviceAccel.AddValue(new ItemNumberPoint3DDouble(dataOne.Ax, dataOne.Ay, dataOne.Az, dataNumber));
                deviceGyro.AddValue(new ItemNumberPoint3DDouble(dataOne.Gx, dataOne.Gy, dataOne.Gz, dataNumber));
                deviceMag.AddValue(new ItemNumberPoint3DDouble(dataOne.Mx, dataOne.My, dataOne.Mz, dataNumber));
            }
        }

        /// <summary>
        /// Runs on the receive thread. Outside Measure mode the message box blocks further packet
        /// handling until it is closed.
        /// </summary>
        static void OnButtonFromDevice(SensorsBaseApp.Data.DataButtons dataButtons)
        {
            if (AppType == EnumAppType.Measure)
            {
                deviceButtons.AddValue(new ItemNumberPrimitiveInt32(dataButtons.timeActive, dataNumber));
                // Clearing timeActive after recording keeps one press from being added again with
                // a later packet.
                dataButtons.timeActive = 0;
            }
            else
                MessageBox.Show("Address: " + dataButtons.address + "\n" +
                            "ButtonIdent: " + dataButtons.ident + "\n" +
                            "TimeActive: " + dataButtons.timeActive,
                                "!!! Button from device !!!");
        }

        /// <summary>
        /// Called from the host thread. It returns the shared array, filled from the newest sample
        /// or from the oldest queued sample.
        /// </summary>
        public static object GetData()
        {
            if (!SensorsForApp.Setup.Items.queueEnable)
            {
                lock (dataAGM)
                {
                    data[0] = dataAGM.Ax;
                    data[1] = dataAGM.Ay;
                    data[2] = dataAGM.Az;
                    data[3] = dataAGM.Gx;
                    data[4] = dataAGM.Gy;
                    data[5] = dataAGM.Gz;
                    data[6] = dataAGM.Mx;
                    data[7] = dataAGM.My;
                    data[8] = dataAGM.Mz;
                    data[9] = dataAGM.item;
                }
            }
            else
            {
                lock (dataQueueOut)
                {
                    // When nothing is queued, only index 9 is set to 0 and the other indexes keep
                    // their previous values. Real samples are numbered from 1, so 0 marks "no new
                    // data".
                    if (dataQueueOut.Count > 0)
                    {
                        queueDataAGM = dataQueueOut.Dequeue();
                        data[0] = queueDataAGM.Ax;
                        data[1] = queueDataAGM.Ay;
                        data[2] = queueDataAGM.Az;
                        data[3] = queueDataAGM.Gx;
                        data[4] = queueDataAGM.Gy;
                        data[5] = queueDataAGM.Gz;
                        data[6] = queueDataAGM.Mx;
                        data[7] = queueDataAGM.My;
                        data[8] = queueDataAGM.Mz;
                        data[9] = queueDataAGM.item;
                        // The read sample goes back for reuse by the data handler.
                        dataQueueTemp.Enqueue(queueDataAGM);
                    }
                    else
                    {
                        data[9] = 0;
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Overwrites the shared array: NaN in indexes 0–5, the three magnetometer adjustment
        /// values in 6–8, and 1 or 0 in index 9 for whether they are valid. A later GetData with an
        /// empty queue still returns these NaNs in 0–5.
        /// </summary>
        public static object GetMagExtra()
        {
            data[0] = data[2] = data[1] = double.NaN;
            data[3] = data[5] = data[4] = double.NaN;
            data[6] = communBase.Info.magAsaX;
            data[7] = communBase.Info.magAsaY;
            data[8] = communBase.Info.magAsaZ;
            data[9] = communBase.Info.magAsaValid == true ? 1 : 0;

            return data;
        }
    }
}
