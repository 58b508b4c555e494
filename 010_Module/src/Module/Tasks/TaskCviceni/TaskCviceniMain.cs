/*
 * Runs a movement-exercise task. Sensor packets are copied per channel into moveDataMy, and the UI
 * thread turns each channel's Pitch/Roll/Heading into angles on the user figure in Postava.
 * channelToPart maps a sensor address (channel 1..15) to a body part. sensorsCommun.Channels marks
 * which channels answered detection, and the Postava.select checkboxes decide which parts are
 * drawn, calibrated and recorded. Buttons start timer-driven work: sensor detection is a state
 * machine stepped by TaskOnTimer, calibration is a one-second countdown, and recording samples the
 * figure every 200 ms. The figure objects from TaskOnNew must exist before data arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using FrameworkClasses;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using SensorsBaseApp.Data;
using System.Collections.Concurrent;
using System.Windows.Media.Media3D;

using WindowsRehabMovement;
using WindowsRehabMovement.Data;
using SensorsBaseApp;
using SensorsBaseApp.Commun;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesItems;
using System.Windows.Input;
using EvtaDor.DialogsWPF;
using PohybTest;
using EvtaDor.Classes;
using XUtil.FileStorage;

namespace Module.Tasks.TaskCviceni
{
    /// <summary>
    /// Task 
    /// </summary>
    public class TaskCviceniMain : WindowsRehabMovement.TaskMoveClassBase
        <FrameworkClasses.TaskBase.TaskSetupBase, FrameworkClasses.TaskBase.TaskParamsBase>
    {
        #region Konstanty

        /// <summary>
        /// Vnitrni jmeno tasku pouzivane v programu - vyzadovana konstanta dana rozhranim pro moduly
        /// </summary>
        public const string TaskInternalName = "TaskMoveCviceni";


        /// <summary>
        /// Pocet kanalu se sniimacema
        /// </summary>
        protected const int ChannlesCount = 15;

        /// <summary>
        /// Jmeno souboru s nastavenim pripojenych senzoru na fyzicke casti tela
        /// </summary>
        private const string fileSensorsToAddress = "SensorsToAddress.xml";

        #region Ovladaci prvky (Zkratka klavesy)
        //--------------------------------------------------------
        /// <summary>
        /// Jmeno ovladaciho prvku pro nacteni existujiciho cviceni
        /// </summary>
        private const string buttonCvicLoad = "CvicLoad";

        /// <summary>
        /// Jmeno ovladaciho prvku pro ulozeni vytvoreneho cviceni
        /// </summary>
        private const string buttonCvicSave = "CvicSave";

        /// <summary>
        /// Jmeno ovladaciho prvku pro start detekce senzoru
        /// </summary>
        private const string buttonCvicDetect = "CvicDetect";

        /// <summary>
        /// Jmeno ovladaciho prvku pro nastaveni pripojenych senzoru
        /// </summary>
        private const string buttonCvicSensors = "CvicSensors";

        /// <summary>
        /// Jmeno ovladaciho prvku pro kalibraci
        /// </summary>
        private const string buttonCvicCallib = "CvicCallib";

        /// <summary>
        /// Jmeno ovladaciho prvku pro start predcvicovani
        /// </summary>
        private const string buttonCvicStart = "CvicStart";

        /// <summary>
        /// Jmeno ovladaciho prvku pro konec predcvicovani
        /// </summary>
        private const string buttonCvicStop = "CvicStop";

        /// <summary>
        /// Jmeno ovladaciho prvku pro zvetseni vzdalenosti od kamery
        /// </summary>
        private const string buttonDistPlus = "DistPlus";

        /// <summary>
        /// Jmeno ovladaciho prvku pro zmenseni vzdalenosti od kamery
        /// </summary>
        private const string buttonDistMinus = "DistMinus";

        /// <summary>
        /// Jmeno ovladaciho prvku pro zvetseni zobrazeni cloveka 
        /// </summary>
        private const string buttonSizePlus = "SizePlus";

        /// <summary>
        /// Jmeno ovladaciho prvku pro zmenseni zobrazeni cloveka 
        /// </summary>
        private const string buttonSizeMinus = "SizeMinus";
        #endregion
        //--------------------------------------------------------
        #endregion

        #region Promenne tridy
        /// <summary>
        /// Vstupni body - hlavni a dalsi okna (obrazovky) tasku 
        /// </summary>
        new public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries = new TaskEntry[] 
        {
            new TaskEntry
            {
                pictureName = @"Cviceni/PicCviceni",
                defaultBackground = true
            },
            
        };

        /// <summary>
        /// Exercise pattern currently handed to Predcvicovani. TaskOnNew fills it with a built-in
        /// sample, and CviceniLoad replaces it with a pattern read from file.
        /// </summary>
        DataValueInfoList vzorPohybList = null;
        /// <summary>
        /// Recording buffer. It is created when recording starts in CviceniSave, stored under the
        /// chosen name when recording stops, and then set back to null.
        /// </summary>
        DataValueInfoList pohybListToSave = null;

        #endregion
        #region Info hodnoty

        //--------------------------------------------------------
        /// <summary>
        /// Jmeno cvikeni
        /// </summary>
        public static InfoItemGener<string> infoCvitName = new InfoItemGener<string>()
        {
            Name = "Cvičení",
            
        };
        
        /// <summary>
        /// Informace o Pitch
        /// </summary>
        private InfoItemDouble hodnotaPitch = new InfoItemDouble()
        {
            Name = "Pitch",
            DesDigits = 0,
        };
        
        /// <summary>
        /// Informace o Roll
        /// </summary>
        private InfoItemDouble hodnotaRoll = new InfoItemDouble()
        {
            Name = "Roll",
            DesDigits = 0
        };
        
        /// <summary>
        /// Informace o Heading
        /// </summary>
        private InfoItemDouble hodnotaHeading = new InfoItemDouble()
        {
            Name = "Heading",
            DesDigits = 0,
        };

        /// <summary>
        /// Cast tela k senzoru
        /// </summary>
        private PohybTest.EnumTransXYZ[] channelToPart;

        /// <summary>
        /// Adresa senzoru k casti tela
        /// </summary>
        private Dictionary<PohybTest.EnumTransXYZ, int> senzor2address = new Dictionary<PohybTest.EnumTransXYZ, int>();

        /// <summary>
        /// Minula cast tela pro prirazeni senzoru
        /// </summary>
        private PohybTest.EnumTransXYZ sensorPositionLast = PohybTest.EnumTransXYZ.None;

        /// <summary>
        /// V okne s nastevenim casti tela a adres senzoru?
        /// </summary>
        public static bool sensorsPositionYes = false;

        /// <summary>
        /// Nazvy cviceni
        /// </summary>
        private List<ClassCvickName> cvicNames = new List<ClassCvickName>();

        /// <summary>
        /// Pocet zprav senzoru za vterinu (pro informaci)
        /// </summary>
        public int measurePerSec = 0;

        /// <summary>
        /// Kolikrat se provedlo cviceni (predcvicovani ukonceno ok)
        /// </summary>
        public static int cviceniProvedeno = 0;
        /// <summary>
        /// Nazev nahravaneho cviceni
        /// </summary>
        public static string nazevCviku = "";

        /// <summary>
        /// Okno obrazovky, ktere drzi zobrazeni postav pro predcvicovani
        /// </summary>
        private Viewport3D viewPort3D = new Viewport3D() ;
        /// <summary>
        /// Okno s textovymi informacemi
        /// </summary>
        private StackPanel stackPanel = new StackPanel();

        /// <summary>
        /// Wraps stackPanel so the text column in TaskOnNew's grid can scroll when the figure code
        /// adds more content than fits.
        /// </summary>
        private ScrollViewer scrollviewer = new ScrollViewer();


        /// <summary>
        /// Cas posledni zmeny
        /// </summary>
        private DateTime lasttime = new DateTime();

        /// <summary>
        /// Senzory - pomocne promenne pro zpracovani
        /// </summary>
        protected DataMovement[] moveDataMy = null;

        /// <summary>
        /// Casovac pro kalibraci
        /// </summary>
        DispatcherTimer timerCallib = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(1000)
        };


        /// <summary>
        /// Aktualni stav detekce senzoru
        /// </summary>
        private EnumDetectSensors stateDetectSensors = EnumDetectSensors.None;

        /// <summary>
        /// Adresa senzoru, ktery se momentalne vyhledava/zjistuje jestli odpovi
        /// </summary>
        private int addressActual = 1;

        /// <summary>
        /// Maximalni adresa senzoru (pocet senzoru) ktery se ma vyhledat
        /// </summary>
        private int addressMax = ChannlesCount;

        /// <summary>
        /// Adresa senzoru, ktery prisel s odpovedi na zadost o detekci
        /// </summary>
        private int addressReceived = 0;

        /// <summary>
        /// Cas odeslani zadosti o detekci senzoru
        /// </summary>
        private DateTime timeSend = DateTime.Now;

        /// <summary>
        /// Doba cekani na odpoved senzoru, ktery je vyhledavan
        /// </summary>
        private TimeSpan timeWaitMax = TimeSpan.FromMilliseconds(200);
        
        /// <summary>
        /// Nahravani vzoru cviceni?
        /// </summary>
        private bool cviceniSaveYes = false;
        /// <summary>
        /// Vztah mezi checkboxy ls postavou a ukladanymy cviky na postavach 
        /// </summary>
        private Dictionary<CheckBox, DataValueItemsTimeSpanPoint3DInt32> cviky2checkbox = null;
        /// <summary>
        /// Pomocna promenna - docasne ukladani informaci o cviceni pro ulozeni 
        /// </summary>
        DataValueItemsTimeSpanPoint3DInt32 cvik = null;
        /// <summary>
        /// Casovac pro nahravani cviceni
        /// </summary>
        DispatcherTimer timerRec = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(200)
        };
        /// <summary>
        /// Obsluha casovace pro nahravani cviceni
        /// </summary>
        private EventHandler timerRecTick = null;
        #endregion
        #region Nastaveni tridy - pretizene funkce tridniho predka

        /// <summary>
        /// Nastaveni promennych, ktere se pouziji pro vytvoreni nasobnych instanci tasku (kdykoliv pozdeji) 
        /// Metoda je volana pouze jednou, v kontruktoru tasku.
        /// Nelze pouzivat Setup a Params objekty.
        /// Pokud je treba delat nejake slozitejsi ini operace, pripadne prikazy, pouzijte TaskInitReal()
        /// </summary>
        protected override void TaskOnCreate()
        {
            // Called once when the task is constructed. It registers the description items, info
            // items and control buttons that every later instance shares.
            TaskDescItemAdd(EnumTaskDescItem.InternalName, TaskInternalName);
			// Quoted literal letters separate the year, month and day fields in the format, so the
			// string must match that layout exactly or ParseExact throws.
			TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.VersionTask, new Version(1, 0, 0, 0));
            // The three angle items are overwritten on every processed data event in
            // OnDataChanged. The name item is set by CviceniLoad and CviceniSave.
            InfoItemsAdd(1, infoCvitName, hodnotaPitch, hodnotaRoll, hodnotaHeading);
            // The named buttons are routed by name through TaskOnUserButton, and the EnumGUIButton
            // entries are framework buttons. This first set holds file, detection, calibration and
            // sensor-assignment actions.
            ControlButtonsSet(EnumNumber.Main1, buttonCvicLoad, buttonCvicSave, "XXXXX", buttonCvicDetect, buttonCvicCallib, buttonCvicSensors, "XXXXX", EnumGUIButton.Settings, EnumGUIButton.Info, EnumGUIButton.FullScreen, "XXXXX", EnumGUIButton.Back);
            // The second set holds the figure view controls and the start and stop of the guided
            // exercise.
            ControlButtonsSet(EnumNumber.Main2, buttonSizeMinus, buttonSizePlus, "XXXXX", buttonDistMinus, buttonDistPlus, "XXXXX", buttonCvicStart, buttonCvicStop);
            // Main1 is a plain text GUI item here; TaskOnNew later splits its grid into the 3D
            // view and the text column.
            taskGUIItems[EnumNumber.Main1] = new TaskGUIItem() { number = EnumNumber.Main1, guiItem = EnumGUIItem.Text };
			// potrebna synchronizace dat (senzoru) z tasku - zde jsou vyzadovana obe data - globalni a informace z tasku
            SensorsActions = EnumSensorsAction.DataInfoTask; // obecne a specificke data jsou synchronizovana 
			// Placeholder shown until an exercise is loaded or a recording is saved.
			infoCvitName.Value = "---";
            
        }

        /// <summary>
        /// Inicializace tasku - nacteni prirazeni senzoru k castem tela a priprava kanalu
        /// </summary>
        protected override async void TaskOnInit()
        {
            // Gives the static Postava class a reference to this task instance before any figure
            // or data work starts.
            Postava.TaskCviceniMainX = this;
            // The task starts receive-only. Detection's End state and the assignment mode in
            // SensorsPosition switch this flag later.
            sensorsCommun.CommunType = SensorsCommunConsts.EnumCommunType.Binary;
            sensorsCommun.ReceiveOnly = true;

            // Because TaskOnInit is async void, the caller continues as soon as the file read
            // starts. Everything below, including the timer start and base.TaskOnInit, runs only
            // after the read completes.
            List<KeyValuePairGener<PohybTest.EnumTransXYZ, int>> senzor2address_List = await iFramework.ServerAppDataFiles.LoadFileAsXmlClass<List<KeyValuePairGener<PohybTest.EnumTransXYZ, int>>>(GetlPathFilesData(EnumIniDirCopy.SpecForModule), fileSensorsToAddress);
            // Sized ChannlesCount + 1 so a sensor address indexes the array directly, for example
            // address 3 maps to channelToPart[3]. Index 0 is never used by the loops.
            channelToPart = new PohybTest.EnumTransXYZ[ChannlesCount + 1];
            // When the load yields null, every channel keeps the enum's default value. An address
            // above 15 in the file would throw IndexOutOfRangeException.
            if (senzor2address_List != null)
            {
                foreach (KeyValuePairGener<PohybTest.EnumTransXYZ, int> item in senzor2address_List)
                {
                    // Dictionary.Add throws ArgumentException if the file lists the same body part
                    // twice.
                    senzor2address.Add(item.key, item.value);
                    channelToPart[item.value] = item.key;
                }
            }

            // One flag per address. All flags stay false until detection marks the channels that
            // answered, and OnDataToTaskComplex copies data only for flagged channels.
            sensorsCommun.Channels = new bool[ChannlesCount + 1];
            for (int i = 1; i < sensorsCommun.Channels.Length; i++)
            {
                sensorsCommun.Channels[i] = false;
            }

            // Index 0 stays null, which is why every loop over moveDataMy starts at 1.
            moveDataMy = new DataMovement[ChannlesCount + 1];
            for (int i = 1; i < sensorsCommun.Channels.Length; i++)
            {
                moveDataMy[i] = new DataMovement();
                // Each channel gets its own DataMovement, prepared by EverageSet before any sensor
                // data is copied into it.
                moveDataMy[i].EverageSet();
            }

            // Complex mode makes sensor packets arrive through OnDataToTaskComplex, which feeds
            // moveDataMy.
            dataToTask = EnumDataToTask.Complex;
            // The task timer drives TaskOnTimer, which advances the detection state machine by one
            // state per tick.
            TimerSpeed(50);
            TaskAction(TaskConstants.EnumTaskAction.Start);
            base.TaskOnInit();
        }


        /// <summary>
        /// Uvolneni zdrojů - prostředků (po ukončení tasku - od vizuálního úkonu tak i několik sekund poté)        
        /// </summary>
        protected override void TaskOnClose()
        {
            base.TaskOnClose();
            // Int32.MaxValue is TimerSpeed's default, so the timer goes back to the default
            // 300 ms interval.
            TimerSpeed(Int32.MaxValue);
        }
        /// <summary>
        /// Rozsireni externiho casovace taskuo ukoly tohoto tasku.
        /// Zde je pouzivan k detekci senzoru.
        /// </summary>        
        protected override void TaskOnTimer()
        {
            // Idle ticks do nothing. Pressing the detect button sets the state to Start, and the
            // next tick begins the scan.
            if (stateDetectSensors != EnumDetectSensors.None)
            {
                DetectSensors();
            }
        }
        /// <summary>
        /// Velikost okenka GUI tasku byla zmenena
        /// </summary>
        protected override void TaskOnSizeChange()
        {
        }


        /// <summary>
        /// Pri stuknuti boutonu na dotykove obrazovce, ktery je v ini souboru.
        /// </summary>
        /// <param name="buttonName">Jmeno ovladaciho prvku - boutonu</param>
        protected override void TaskOnUserButton(string buttonName)
        {
            
            // Dispatches on the button name strings registered in TaskOnCreate; names that match
            // no case are ignored.
            switch (buttonName)
            {
                case buttonCvicLoad:
                    CviceniLoad();
                    break;
                case buttonCvicSave:
                    CviceniSave();
                    break;
                case buttonCvicDetect:
                    // Only arms detection here. The work happens on later timer ticks, so the
                    // button returns at once.
                    stateDetectSensors = EnumDetectSensors.Start;
                    break;
                case buttonCvicCallib:
                    SensorsCallib();
                    break;
                case buttonCvicSensors:
                    SensorsPosition();
                    break;
                case buttonDistMinus:
                    Postava.SetDist(false);
                    break;
                case buttonDistPlus:
                    Postava.SetDist(true);
                    break;
                case buttonSizeMinus:
                    Postava.SetSize(false);
                    break;
                case buttonSizePlus:
                    Postava.SetSize(true);
                    break;
                case buttonCvicStart:
                    Predcvicovani.Start();
                    break;
                case buttonCvicStop:
                    Predcvicovani.Stop();
                    break;
                default:
                    break;

            }
        }
        /// <summary>
        /// Vytvoreni objektu pro zobrazovani a ovladani tasku
        /// </summary>
        /// <param name="action">Typ akce po tvorbe</param>
        /// <returns>Navratova hodnota - viz typ</returns>
        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            // Star widths split the grid 85:15. On a 1000 px wide grid, for example, the 3D view
            // gets 850 px and the text column 150 px.
            taskGUIItems[EnumNumber.Main1].grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(85, GridUnitType.Star) });
            taskGUIItems[EnumNumber.Main1].grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(15, GridUnitType.Star) });

            taskGUIItems[EnumNumber.Main1].grid.Children.Add(viewPort3D);
            Grid.SetColumn(viewPort3D, 0);

            scrollviewer.Content = stackPanel;

            taskGUIItems[EnumNumber.Main1].grid.Children.Add(scrollviewer);
            Grid.SetColumn(scrollviewer, 1);

            // Postava receives the viewport and text panel before CreatePostavy is called, and it
            // draws the figures into them.
            Postava.viewport3D = viewPort3D;
            Postava.stackpanel = stackPanel;
            Postava.CreatePostavy();

            // Builds a built-in sample pattern with the Repeat flag set and two tracks named after
            // the body parts. Each keyframe holds three integer components and a time.
            vzorPohybList = new DataValueInfoList("Cviceni");
            vzorPohybList.Items.Add<DataValuePrimitiveBool>(PohybTest.Predcvicovani.EnumPredcvicGlobal.Repeat.ToString()).Value = true;
            DataValueItemsTimeSpanPoint3DInt32 cvikBody = vzorPohybList.Items.Add<DataValueItemsTimeSpanPoint3DInt32>(PohybTest.EnumTransXYZ.Body.ToString());
            // Body keyframes: the first component goes 0, then 50 at 1 s, -50 at 3 s and back to 0
            // at 4 s. After a hold until 5 s, the third component goes 50 at 6 s, -50 at 8 s and 0
            // at 9 s.
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(0)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(50, 0, 0, TimeSpan.FromSeconds(1)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(-50, 0, 0, TimeSpan.FromSeconds(3)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(4)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(5)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 50, TimeSpan.FromSeconds(6)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, -50, TimeSpan.FromSeconds(8)));
            cvikBody.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(9)));
            // The Head track repeats the same shape shifted by 10 s, from 10 s to 19 s, so the two
            // parts move one after another.
            DataValueItemsTimeSpanPoint3DInt32 cvikHead = vzorPohybList.Items.Add<DataValueItemsTimeSpanPoint3DInt32>(PohybTest.EnumTransXYZ.Head.ToString());
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(10)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(50, 0, 0, TimeSpan.FromSeconds(11)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(-50, 0, 0, TimeSpan.FromSeconds(13)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(14)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(15)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 50, TimeSpan.FromSeconds(16)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, -50, TimeSpan.FromSeconds(18)));
            cvikHead.AddValue(new ItemTimeSpanPoint3DInt32(0, 0, 0, TimeSpan.FromSeconds(19)));
            // Writes the sample to Data/Cviceni/CviceniVzorI.xml under the executable directory,
            // then reads it back. The pattern handed to Predcvicovani is therefore the copy
            // deserialized from disk.
            EvtaDor.Xml.XmlSerialization.ClassToXmlFile(
                Path.Combine(EvtaDor.DirsAndFiles.SpecialDirs.GetDirectory(EvtaDor.DirsAndFiles.SpecialDirs.EnumLocationType.ExeDir), "Data", "Cviceni"),
                @"CviceniVzorI.xml",vzorPohybList);

            vzorPohybList = EvtaDor.Xml.XmlSerialization.XmlFileToClass<DataValueInfoList>(
                Path.Combine(EvtaDor.DirsAndFiles.SpecialDirs.GetDirectory(EvtaDor.DirsAndFiles.SpecialDirs.EnumLocationType.ExeDir), "Data", "Cviceni"),
                @"CviceniVzorI.xml");
            // Predcvicovani.Start uses whatever list is assigned here until CviceniLoad assigns
            // another.
            Predcvicovani.PredcvicList = vzorPohybList;
            return TaskConstants.EnumTaskOnReturn.Nothing;


            
        }
        #endregion
        #region Jine funkce tridniho predka

        /// <summary>
        /// Zpracovani prislych dat senzoru a vykresleni postavy uzivatele
        /// </summary>
        private void OnDataChanged()
        {
            #region Pomocne promenne

            // The first call only records the time, so the rate display starts from the second
            // call.
            if (lasttime == default(DateTime))
            {
                lasttime = DateTime.Now;
            }

            else
            {
                // Rate is 1000 divided by the milliseconds since the previous call, rounded. For
                // example, calls 20 ms apart give 50. This counts processed UI updates, because
                // the method runs through the dispatcher.
                measurePerSec = (int) Math.Round(1000 / ((DateTime.Now - lasttime).TotalMilliseconds),0);
                lasttime = DateTime.Now;
                Postava.mesPerSec.Content = measurePerSec + " měření za sekundu";
            }


            #endregion
            // Walks channels 1..15. A channel is processed only when its body part has a checkbox
            // in Postava.select.
            for (int i = 1; i < channelToPart.Length; i++)
            {
                // kanal na ktery visi senzor 
                if (Postava.select.ContainsKey(channelToPart[i]))
                {
                    // IsChecked.Value throws if a checkbox is in the indeterminate (null) state.
                    if (Postava.select[channelToPart[i]].IsChecked.Value)
                    {
                        #region Prepocet dat senzoru

                        // Locks the same array that OnDataToTaskComplex locks while copying, so
                        // the averaging and angle computation never read a half-copied channel.
                        lock (moveDataMy)
                        {
                            moveDataMy[i].Everage();
                            moveDataMy[i].Angles();
                        }
                        #endregion

                        #region Zobrazeni dat v informacni casti GUI tasku
                 
                        // The info items are overwritten for each checked channel in order, so the
                        // displayed Pitch, Roll and Heading are those of the last checked channel.
                        hodnotaPitch.Value = moveDataMy[i].Pitch;

                        hodnotaRoll.Value = moveDataMy[i].Roll;

                        hodnotaHeading.Value = moveDataMy[i].Heading;



                        #endregion

                        #region Vykresleni postav
                        // For the body, the signs of Roll and Pitch pick a quadrant. Inside it,
                        // the sign of Heading and |Pitch| < 30 pick the formula. For example, Roll
                        // 20, Pitch 10, Heading -5 gives AngleZ 10 and AngleX 110, and Heading 5
                        // gives AngleZ 10 and AngleX -110.
                        if (channelToPart[i].Equals(PohybTest.EnumTransXYZ.Body))
                            if (hodnotaRoll.Value > 0 && hodnotaPitch.Value > 0)
                            {
                                if (hodnotaHeading.Value < 0 && Math.Abs(hodnotaPitch.Value) < 30)
                                {
                                    Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaPitch.Value;
                                    Postava.panakUser.Data[channelToPart[i]].AngleX = 90 + hodnotaRoll.Value;
                                }
                                else
                                    if (hodnotaHeading.Value > 0 && Math.Abs(hodnotaPitch.Value) < 30)
                                    {
                                        Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaPitch.Value;
                                        Postava.panakUser.Data[channelToPart[i]].AngleX = -90 - hodnotaRoll.Value;
                                    }
                                    else
                                    {
                                        // Reached when |Pitch| >= 30 or Heading is exactly 0. For
                                        // example, Pitch 40 and Heading 10 give AngleZ 140 and
                                        // AngleX -10.
                                        Postava.panakUser.Data[channelToPart[i]].AngleZ = 180 - hodnotaPitch.Value;
                                        Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaHeading.Value;
                                    }
                            }
                            else
                                if (hodnotaRoll.Value > 0 && hodnotaPitch.Value < 0)
                                {
                                    if (hodnotaHeading.Value < 0 && Math.Abs(hodnotaPitch.Value) < 30)
                                    {
                                        Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaPitch.Value;
                                        Postava.panakUser.Data[channelToPart[i]].AngleX = 90 + hodnotaRoll.Value;
                                    }
                                    else
                                        if (hodnotaHeading.Value > 0 && Math.Abs(hodnotaPitch.Value) < 30)
                                        {
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaPitch.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = -90 - hodnotaRoll.Value;
                                        }
                                        else
                                        {
                                            // The negative-pitch counterpart. For example, Pitch
                                            // -40 and Heading 10 give AngleZ -140 and AngleX -10.
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = -180 - hodnotaPitch.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaHeading.Value;
                                        }
                                }
                                else
                                {
                                    // Covers Roll <= 0 and Pitch exactly 0 as well: Pitch and
                                    // negated Heading are used directly.
                                    Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaPitch.Value;
                                    Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaHeading.Value;
                                }
                        else
                            if (channelToPart[i].Equals(PohybTest.EnumTransXYZ.Head))
                            {
                                // The head uses negated Pitch, and the roll offsets have the
                                // opposite sign to the body. For example, Roll 20, Pitch 10,
                                // Heading -5 gives AngleZ -10 and AngleX -110.
                                if (hodnotaRoll.Value > 0 && hodnotaPitch.Value > 0)
                                {
                                    if (hodnotaHeading.Value < 0 && Math.Abs(hodnotaPitch.Value) < 30)
                                    {
                                        Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaPitch.Value;
                                        Postava.panakUser.Data[channelToPart[i]].AngleX = -90 - hodnotaRoll.Value;
                                    }
                                    else
                                        if (hodnotaHeading.Value > 0 && Math.Abs(hodnotaPitch.Value) < 30)
                                        {
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaPitch.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = 90 + hodnotaRoll.Value;
                                        }
                                        else
                                        {
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = -90 - hodnotaRoll.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = hodnotaHeading.Value;
                                        }
                                }
                                else
                                    if (hodnotaRoll.Value > 0 && hodnotaPitch.Value < 0)
                                    {
                                        // In this quadrant Heading is compared with Pitch rather
                                        // than with zero. For example, Roll 20, Pitch -10, Heading
                                        // -20 satisfies -20 < -10 and gives AngleZ 10 and AngleX
                                        // -110. Heading equal to Pitch falls to the last case.
                                        if (hodnotaHeading.Value < hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                        {
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaPitch.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = -90 - hodnotaRoll.Value;
                                        }
                                        else
                                            if (hodnotaHeading.Value > hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                            {
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaPitch.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = 90 + hodnotaRoll.Value;
                                            }
                                            else
                                            {
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = 90 + hodnotaRoll.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = hodnotaHeading.Value;
                                            };
                                    }
                                    else
                                    {
                                        Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaPitch.Value;
                                        Postava.panakUser.Data[channelToPart[i]].AngleX = hodnotaHeading.Value;
                                    };
                            }


                            else
                                if (channelToPart[i].Equals(PohybTest.EnumTransXYZ.ArmLeft)
                                    || channelToPart[i].Equals(PohybTest.EnumTransXYZ.ForeArmLeft)
                                    || channelToPart[i].Equals(PohybTest.EnumTransXYZ.TighLeft)
                                    || channelToPart[i].Equals(PohybTest.EnumTransXYZ.CalfLeft))
                                {
                                    // With negative Roll, Heading against Pitch picks the case.
                                    // For example, Roll -10, Pitch 5, Heading 0 gives AngleZ 180
                                    // and AngleX 5.
                                    if (hodnotaRoll.Value < 0)
                                        if (hodnotaHeading.Value < hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                        {
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = 180 + hodnotaHeading.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = hodnotaPitch.Value;
                                        }
                                        else
                                            if (hodnotaHeading.Value > hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                            {
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = -180 + hodnotaHeading.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = hodnotaPitch.Value;
                                            }
                                            else
                                            {
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaHeading.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = -180 - hodnotaPitch.Value;
                                            }
                                    else
                                    {
                                        // Non-negative Roll: Pitch goes straight to AngleX and
                                        // negated Heading to AngleZ.
                                        Postava.panakUser.Data[channelToPart[i]].AngleX = hodnotaPitch.Value;
                                        Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaHeading.Value;
                                    }
                                }
                            else
                                if (channelToPart[i].Equals(PohybTest.EnumTransXYZ.ArmRight)
                                    || channelToPart[i].Equals(PohybTest.EnumTransXYZ.ForeArmRight)
                                    || channelToPart[i].Equals(PohybTest.EnumTransXYZ.CalfRight)
                                    || channelToPart[i].Equals(PohybTest.EnumTransXYZ.TighRight))
                                {
                                    // Right limbs split first on the sign of Heading under
                                    // negative Roll. In this branch both of the first two cases
                                    // produce the same angles. For example, Roll -10, Heading -20,
                                    // Pitch 5 gives AngleZ 200 and AngleX -5.
                                    if (hodnotaRoll.Value < 0 && hodnotaHeading.Value < 0)
                                        if (hodnotaHeading.Value < hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                        {
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = 180 - hodnotaHeading.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaPitch.Value;
                                        }
                                        else
                                            if (hodnotaHeading.Value > hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                            {
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = 180 - hodnotaHeading.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaPitch.Value;
                                            }
                                            else
                                            {
                                                // Used when |Pitch| >= 30. For example, Heading -20
                                                // and Pitch 40 give AngleZ 20 and AngleX 220.
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = -hodnotaHeading.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = 180 + hodnotaPitch.Value;
                                            }
                                    else
                                        if (hodnotaRoll.Value < 0 && hodnotaHeading.Value > 0)
                                            if (hodnotaHeading.Value < hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                            {
                                                Postava.panakUser.Data[channelToPart[i]].AngleZ = -180 - hodnotaHeading.Value;
                                                Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaPitch.Value;
                                            }
                                            else
                                                if (hodnotaHeading.Value > hodnotaPitch.Value && Math.Abs(hodnotaPitch.Value) < 30)
                                                {
                                                    Postava.panakUser.Data[channelToPart[i]].AngleZ = 180 - hodnotaHeading.Value;
                                                    Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaPitch.Value;
                                                }
                                                else
                                                {
                                                    Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaHeading.Value;
                                                    Postava.panakUser.Data[channelToPart[i]].AngleX = 180 + hodnotaPitch.Value;
                                                }
                                        else
                                        {
                                            // Reached for Roll >= 0 or Heading exactly 0; the
                                            // signs are mirrored against the left side's default
                                            // case.
                                            Postava.panakUser.Data[channelToPart[i]].AngleX = -hodnotaPitch.Value;
                                            Postava.panakUser.Data[channelToPart[i]].AngleZ = hodnotaHeading.Value;
                                        }
                                }

                        #endregion
                    }


                    // Runs for every channel whose part has a checkbox, checked or not, so one
                    // data event can redraw the figure up to 15 times.
                    Postava.panakUser.Update();
                }
            }


       }




        /// <summary>
        /// Prisla informace od senzoru na tasku (Low speed, Intterupt)
        /// </summary>
        /// <param name="dataDevice">Data od senzoru s adresou odesilatele</param>
        protected override void OnInfoToTask(DataDevice<DataMovement> dataDevice)
        {
            // Outside detection, info messages are ignored. During detection, the sender address
            // is kept for the Wait state to compare with addressActual.
            if (stateDetectSensors != EnumDetectSensors.None)
            {
                addressReceived = dataDevice.address;
            }
        }


       /// <summary>
        /// Prisly data od senzoru na tasku (Hight speed, Task controled)
        /// </summary>
        /// <param name="dataDevice">Data od senzoru s adresou odesilatele</param>
        protected override void OnDataToTaskComplex(DataDevice<DataMovement> dataDevice)
        {
            // Locks the incoming data first and then moveDataMy. OnDataChanged takes only the
            // moveDataMy lock, so the two never wait on each other in opposite order.
            lock (dataDevice.data)
            lock (moveDataMy)
            {
                // Copies only channels flagged by detection; unflagged channels keep their
                // previous contents.
                for(int i=1; i< sensorsCommun.Channels.Length; i++)
                    if (sensorsCommun.Channels[i])
                        dataDevice.GetData(i).CopyDataTo(moveDataMy[i]);
            }

            // Queues the processing on the UI thread without waiting, because OnDataChanged
            // touches WPF objects. Each packet queues one call.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => 
                {
                    OnDataChanged();
                }
                )
                );

        }

       /// <summary>
        /// Pokud prisel prikaz ze senzoru (bud potvrzeni nastaveni nebo zadost o vyber casti tela)
        /// </summary>
        /// <param name="buttonEvent">Prehrat jaky er button a senzorem</param>
        protected override void OnCmdToTask(ButtonEvent buttonEvent)
        {
            // Any command whose type is not Button is forwarded with its sender address, which
            // completes the pairing started by picking a body part. This happens whether or not
            // assignment mode is on.
            if (buttonEvent.cmdType != SensorsDataConsts.EnumCommandType.Button)
            {
                SetSensorPositionAndAddress(PohybTest.EnumTransXYZ.None, buttonEvent.address);
            }
        }
        #endregion
        void SensorsCallib()
        {
            // The counter is a local captured by the tick handler, so each call has its own
            // countdown running at the 1 s timer interval.
            int i = 5;
            timerCallib.Tick += (sender, e) =>
            {
                // Ticks with i = 5, 4, 3, 2 show the countdown. On i = 1, Callib takes the
                // reference pose, about five seconds after start. i = 0 reports completion, and i
                // = -1 stops the timer and clears the text.
                if (i==5)
                    infoItemTextGlobal.Value = "Kalibrace - Stuj rovne 5 sekund";
                else if (i<5 && i > 1)
                    infoItemTextGlobal.Value = "Kalibrace - Stuj rovne " + i + " sekundy";
                else if (i==1)
                {
                    infoItemTextGlobal.Value = "Kalibrace - Stuj rovne " + i + " sekundu";
                    Callib();
                }
                else if (i==0)
                {
                    infoItemTextGlobal.Value = "Kalibrace hotova!";
                }
                else if (i == -1)
                {
                    timerCallib.Stop();
                    infoItemTextGlobal.Value = null;
                    Postava.panakUser.Update();
                    timerCallib.Stop();
                }


                i--;
            };
            timerCallib.Start();
        }
        void Callib()
        {
            // Takes a snapshot of the user figure's current angles as the calibration reference
            // held in Postava.dataCallib.
            Postava.dataCallib = Postava.panakUser.CopyData();
            foreach (KeyValuePair<PohybTest.EnumTransXYZ, PohybTest.Values> item in Postava.panakUser.defaultValues)
            {
                // Parts with a checkbox that is unchecked get a zero reference. Parts without any
                // checkbox keep the copied values.
                if (Postava.select.ContainsKey(item.Key))
                
                    if (!(Postava.select[item.Key].IsChecked.Value))
                    {
                        Postava.dataCallib[item.Key] = new PohybTest.Values() { AngleX = 0, AngleY = 0 ,AngleZ = 0};
                    }
                
            }
        }
        /// <summary>
        /// Sledovani ktera cast tela je vybrana pro prirazeni senzoru
        /// </summary>
        async void SensorsPosition()
        {
            // Each press toggles assignment mode: the first enters it, the next leaves it and asks
            // whether to keep the new mapping.
            sensorsPositionYes = !sensorsPositionYes;
            iFramework.ControlButtonsState(EnumControlButtonState.TextsChange, !sensorsPositionYes ? String.Empty : buttonCvicSensors, buttonCvicSensors);
            infoItemTextGlobal.Value = !sensorsPositionYes ? null : "Vyber cast tela pro prirazeni senzoru";
            // Receive-only follows the mode flag, so it is on while assigning and off after
            // leaving.
            sensorsCommun.ReceiveOnly = sensorsPositionYes;
            if (sensorsPositionYes)
            {
                // The mapping is rebuilt from scratch: every pairing made through
                // SetSensorPositionAndAddress in this session replaces the old content.
                senzor2address.Clear();
            }
            else
                if (MessageBox.Show("Přijmout nové nastavení?", "", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // actualize channel2part
                    for (int i = 1; i < channelToPart.Length; i++)
                    {
                        // Clears every channel first, so parts left out of the new mapping no
                        // longer draw from their old channel.
                        channelToPart[i] = PohybTest.EnumTransXYZ.None;
                    }
                    foreach (PohybTest.EnumTransXYZ item in senzor2address.Keys)
                    {
                        int address = senzor2address[item];
                        // If two parts were given the same address, the part written last in this
                        // loop owns the channel. An address above 15 would throw.
                        channelToPart[address] = item;
                    }

                    // save dictionary senzor2part
                    List<KeyValuePairGener<PohybTest.EnumTransXYZ, int>> senzor2address_List = new List<KeyValuePairGener<PohybTest.EnumTransXYZ, int>>();
                    foreach (PohybTest.EnumTransXYZ item in senzor2address.Keys)
                    {
                        senzor2address_List.Add(new KeyValuePairGener<PohybTest.EnumTransXYZ, int>() { key= item, value= senzor2address[item] });
                    }
                    // Writes the file TaskOnInit reads, so the mapping is used again after a
                    // restart.
                    await iFramework.ServerAppDataFiles.StoreFileAsXmlClass<List<KeyValuePairGener<PohybTest.EnumTransXYZ, int>>>(GetlPathFilesData(EnumIniDirCopy.SpecForModule), fileSensorsToAddress, senzor2address_List);
                }
                else
                    return;

            updateSelect();


        }

        /// <summary>
        /// Nastaveni casti tela (vyber uzivatele) nebo adresy senzoru (stisk tlacitka na senzoru)
        /// </summary>
        /// <param name="sensorPosition">Vybrana cast tela</param>
        /// <param name="sensorAddress">Adresa senzoru</param>
        public void SetSensorPositionAndAddress(PohybTest.EnumTransXYZ sensorPosition, int sensorAddress = 0)
        {
            // Pairing happens in two steps. A body part picked in the UI arrives with address 0
            // and is remembered. A sensor command arrives with part None and an address.
            if (sensorPosition != PohybTest.EnumTransXYZ.None && sensorAddress == 0)
            {
                sensorPositionLast = sensorPosition;
                infoItemTextGlobal.Value = "Stiskni tlacitko na seznoru pro cast tela: " + sensorPosition.ToString();
            }
            // The address is stored under the last picked part. If no part was picked yet, it goes
            // under None. Calls with both or neither argument set do nothing.
            if (sensorPosition == PohybTest.EnumTransXYZ.None && sensorAddress != 0)
            {
                senzor2address[sensorPositionLast] = sensorAddress;
                infoItemTextGlobal.Value = "Vyber (dalsi) cast tela pro prirazeni senzoru";
            }
        }

        #region Detekce senzoru
        /// <summary>
        /// Metoda pro zahajeni detekce senzoru v jednom kroku.
        /// Ridici promenna se meni momentalne na stav Send a provede se.
        /// Pri kazdem dalsim volani metody DetectSensors() se vola metoda pro pokracovani.
        /// </summary>
        void DetectSensors()
        {
            // One state step per timer tick. Start falls through to Send, Send moves to Wait, and
            // Wait returns to Send for the next address or goes to End after addressMax.
            switch (stateDetectSensors)
            {
                case EnumDetectSensors.Start:
                    {
                        sensorsCommun.ReceiveOnly = true;
                        infoItemTextGlobal.Value = "Detekuji se pripojene senzory ...";
                        // Clears all presence flags, so only sensors that answer in this scan end
                        // up flagged.
                        for (int i = 1; i < sensorsCommun.Channels.Length; i++)
                        {
                            sensorsCommun.Channels[i] = false;
                        }

                        addressActual = 1;
                    }
                    goto case EnumDetectSensors.Send;
                case EnumDetectSensors.Send:
                    {
                        infoItemTextGlobal.Value = "Detekuji se pripojene senzory ... adresa: " + addressActual.ToString() + " z " + addressMax.ToString();
                        // Asks the sensor at addressActual to report; its reply arrives in
                        // OnInfoToTask as addressReceived.
                        sensorsCommun.SendCmd(SensorsCommunConsts.EnumPaketCmds.Board2Station, addressActual);
                        timeSend = DateTime.Now;
                        stateDetectSensors = EnumDetectSensors.Wait;
                        // addressReceived is cleared so that an answer from an earlier address
                        // cannot be taken as this one's reply.
                        addressReceived = 0;

                    }
                    break;
                case EnumDetectSensors.Wait:
                    {
                        // Leaves Wait on a matching reply or after timeWaitMax. An address that
                        // never answers costs at least 200 ms, so 15 silent addresses take at
                        // least 3 s.
                        if ((addressReceived == addressActual) || ((DateTime.Now - timeSend) > timeWaitMax))
                        {
                            // senzor je pritomen na kanalu
                            if (addressReceived == addressActual)
                            {
                                sensorsCommun.Channels[addressReceived] = true;
                            }
                            // zkusi se dalsi kanal a pokud senzor neodpovi další detekce po timeWaitMax
                            addressActual++;
                            if (addressActual > addressMax)
                            {
                                // After address 15, End runs on the same tick.
                                goto case EnumDetectSensors.End;
                            }
                            else
                            {
                                stateDetectSensors = EnumDetectSensors.Send;
                            }

                        }
                    }
                    break;
                case EnumDetectSensors.End:
                    {
                        // Returning to None stops TaskOnTimer from calling this method.
                        stateDetectSensors = EnumDetectSensors.None;
                        infoItemTextGlobal.Value = null;
                        sensorsCommun.ReceiveOnly = false;

                    }

                    break;

                default:
                    break;
            }

     

            // Runs on every step, so the body part checkboxes follow the scan as channels are
            // found.
            updateSelect();

        }

        /// <summary>
        /// A part's checkbox is enabled and checked only if some channel maps to that part and that
        /// channel answered detection. Otherwise it is disabled and unchecked. For example, ArmLeft
        /// on channel 3 is enabled once channel 3 is flagged.
        /// </summary>
        void updateSelect()
        {

            foreach (var item in Postava.select)
            {
                bool available = false;
                for (int i = 1; i < channelToPart.Length; i++)
                {
                    // kanal na ktery visi senzor 
                    if ((channelToPart[i].Equals(item.Key)) & sensorsCommun.Channels[i])
                        available = true;
                }
                // This overwrites manual checkbox choices each time it runs.
                if (available)
                {
                    item.Value.IsEnabled = true;
                    item.Value.IsChecked = true;
                }
                else
                {
                    item.Value.IsEnabled = false;
                    item.Value.IsChecked = false;
                }
            }
        }

        async void CviceniLoad()
        {
            // The repetition counter shown next to the name restarts for each loaded exercise.
            TaskCviceniMain.cviceniProvedeno = 0;
            
            // The name list is requested without waiting; the grid is refreshed when this read
            // completes.
            GetCvicNames();
            vzorPohybList = null;
            // vzorPohybList is replaced by an empty list before the dialog opens; if nothing is
            // chosen, Predcvicovani keeps its previous pattern.
            vzorPohybList = new DataValueInfoList("Cviceni");
            DlgSimpleDataGrid dlgSimpleDataGrid = new DlgSimpleDataGrid() 
            { 
                Title="Nazev cviceni", 
                Owner = iFramework.WinMain, 
                WindowStartupLocation = WindowStartupLocation.CenterOwner, 
                Width = iFramework.WinMain.ActualWidth * 0.7f, 
                Height = iFramework.WinMain.ActualHeight * 0.7f 
            } ;
            dlgSimpleDataGrid.DG.AutoGenerateColumns = false;
            dlgSimpleDataGrid.DG.Columns.Add(new DataGridTextColumn() { Header = "Název cvičení", Binding = new Binding("Text"), Width = new DataGridLength(10, DataGridLengthUnitType.Star) });
            dlgSimpleDataGrid.DG.IsReadOnly = true;
            dlgSimpleDataGrid.DG.FontSize = 50;
            string vybranyNazev = null;
            // The grid shows the same list instance that GetCvicNames fills, so its Refresh makes
            // names appear once the file read completes.
            dlgSimpleDataGrid.DG.ItemsSource = cvicNames;
            dlgSimpleDataGrid.DG.MouseDoubleClick += (sender, e) =>
            {
                // A double-click with no selected row is ignored and the dialog stays open.
                if (dlgSimpleDataGrid.DG.SelectedItem == null) return;
                vybranyNazev = ((ClassCvickName)dlgSimpleDataGrid.DG.SelectedItem).Text;
                dlgSimpleDataGrid.Close();
            };
            dlgSimpleDataGrid.ShowDialog();

            // If the dialog is closed without a double click, nothing is loaded.
            if (vybranyNazev == null) return;
            nazevCviku = vybranyNazev;
            // Rebuilds the file name from the chosen name, the reverse of GetCvicNames: "Drep"
            // becomes "CviceniDrep.xml".
            string fileName = "Cviceni" + nazevCviku + ".xml";


            // Whatever the load returns is handed to Predcvicovani as is.
            vzorPohybList = await iFramework.ServerAppDataFiles.LoadFileAsXmlClass<DataValueInfoList>(GetlPathFilesData(EnumIniDirCopy.SpecForModule), fileName);

            Predcvicovani.PredcvicList = vzorPohybList;
            TaskCviceniMain.infoCvitName.Value = nazevCviku + " (provedeno " + TaskCviceniMain.cviceniProvedeno + "x)";
        }
   
        async void GetCvicNames()
        {
            string[] files = await iFramework.ServerAppDataFiles.GetFileNames(GetlPathFilesData(EnumIniDirCopy.SpecForModule), "Cviceni*.xml");
            cvicNames.Clear();
            // A null result is treated as no files.
            foreach (string file in files ?? new string[0])
            {
                // Substring(7) removes the seven-character "Cviceni" prefix: "CviceniDrep.xml"
                // becomes "Drep". A file named "Cviceni.xml" lists as an empty name.
                cvicNames.Add(new ClassCvickName() { Text = Path.GetFileNameWithoutExtension(file).Substring(7) });
            }
            // A List does not notify the bound grid of changes, so the default view is refreshed
            // by hand.
            CollectionViewSource.GetDefaultView(cvicNames).Refresh();
        }

        async void CviceniSave()
        {
            // The first press starts recording and the second stops it and saves. The button text
            // follows the flag.
            cviceniSaveYes = !cviceniSaveYes;
            // zmeni nazvy a funkci tlacitek
            iFramework.ControlButtonsState(EnumControlButtonState.TextsChange, !cviceniSaveYes ? String.Empty : buttonCvicSave, buttonCvicSave);
            // The 200 ms timer gives 5 ticks per second, so i starts at -5 * 5 = -25, which means
            // 25 ticks or 5 s of countdown before sampling begins.
            int i = (int)(-5 * (1 / timerRec.Interval.TotalSeconds));
            Predicate<ClassCvickName> predCheckName;

            
            
            if(cviceniSaveYes)
            {
                pohybListToSave = null;
                pohybListToSave = new DataValueInfoList("ToSave");

                cviky2checkbox = new Dictionary<CheckBox, DataValueItemsTimeSpanPoint3DInt32>();
                cvik = new DataValueItemsTimeSpanPoint3DInt32();
                // The handler captures i from the call that started recording; the call that stops
                // recording computes its own unused i.
                timerRecTick = (sender, e) =>
                {
                    if (i < 0)
                    {
                        // Shows the countdown once per second: i = -25 gives 5 s, -20 gives 4 s,
                        // down to -5 giving 1 s.
                        if (i % (1 / timerRec.Interval.TotalSeconds) == 0)
                        {
                            infoItemTextGlobal.Value = "Nahrávání začne za " + Math.Abs(i)* timerRec.Interval.TotalSeconds + " s";
                        }
                    }
                    else 
                    {
                        // From i = 0 on, each tick adds one keyframe per checked part, taken from
                        // the figure's current angles.
                        foreach (var item in Postava.select)
                        {
                            if (item.Value.IsChecked.Value)
                            {
                                // The indexer throws KeyNotFoundException for a checkbox that was
                                // unchecked when recording started, so the set of checked parts
                                // must not grow during recording. Convert.ToInt32 rounds half to
                                // even.
                                cviky2checkbox[item.Value].AddValue(new UniversalDataV3.ValuesItems.ItemTimeSpanPoint3DInt32(
                                Convert.ToInt32(Postava.panakUser.Data[item.Key].AngleX),
                                Convert.ToInt32(Postava.panakUser.Data[item.Key].AngleY),
                                Convert.ToInt32(Postava.panakUser.Data[item.Key].AngleZ),
                                TimeSpan.FromSeconds(i * timerRec.Interval.TotalSeconds)));
                            }
                        }

                        if (i % (1 / timerRec.Interval.TotalSeconds) == 0)
                        {
                            infoItemTextGlobal.Value = "Nahrávám " + i * timerRec.Interval.TotalSeconds + " s";
                        }
                    }

                    i++;
                };
                // The delegate is kept in timerRecTick so the stop branch can detach exactly this
                // handler.
                timerRec.Tick += timerRecTick;

                // Same layout as the sample in TaskOnNew: a Repeat flag plus one track per part,
                // named by the part's ToString, so saved files load the same way.
                pohybListToSave.Items.Add<DataValuePrimitiveBool>(PohybTest.Predcvicovani.EnumPredcvicGlobal.Repeat.ToString()).Value = true;
                foreach (var item in Postava.select)
                {
                    if (item.Value.IsChecked.Value)
                    {
                        // Only parts checked at this moment get a track. The cvik field ends up
                        // holding the last track, while cviky2checkbox holds them all.
                        cvik = pohybListToSave.Items.Add<DataValueItemsTimeSpanPoint3DInt32>(item.Key.ToString());
                        cviky2checkbox.Add(item.Value, cvik);
                    }
                }
                // Started after all tracks exist, so the first sampling tick finds its target.
                timerRec.Start();
           
            }


            if (!(cviceniSaveYes))
            {
                string cvicNameNew = String.Empty;
                // The delegate captures cvicNameNew itself, so each duplicate check compares
                // against the name typed in the current loop pass.
                predCheckName = delegate(ClassCvickName item) { return item.Text == cvicNameNew; };


	            DlgSimpleTextBox tbdia = null;
                infoItemTextGlobal.Value = null;
                // Stops and detaches the handler before the naming dialog, so no samples are added
                // while the user types.
                timerRec.Stop();
                timerRec.Tick -= timerRecTick;
                // Not awaited; the duplicate check below uses whatever names cvicNames holds when
                // OK is pressed.
                GetCvicNames();
                cvicNameNew = String.Empty;
                while(true)
                {
                    tbdia = new DlgSimpleTextBox();
                    tbdia.TextTitle = "Nazev cviceni";
                    tbdia.TextInfo = "Zadej(te) nazev pro ukladane cviceni";
                    tbdia.TextEdit = cvicNameNew;
                    tbdia.TextButtonOK = "Ulozit pod timto nazvem";
                    tbdia.TextButtonCancel = "Zrusit ukladani";
                    tbdia.Owner = iFramework.WinMain;
                    tbdia.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    tbdia.Width = iFramework.WinMain.ActualWidth * 0.7f;
                    // Cancel leaves the recording unsaved in pohybListToSave. The next press
                    // starts a new recording that replaces it.
                    if (tbdia.ShowDialog() == false) return;
                    cvicNameNew = tbdia.TextEdit;
                    // Blank names reopen the dialog with the entered text kept.
                    if (string.IsNullOrWhiteSpace(cvicNameNew))
                    {
                        MessageBox.Show("Zadany nazev pro soubor se cvicenim je neplatny!\nZadejte novy nazev!", "!!! Chybny nazev pro ulozeni postupu cviceni !!!");
                        continue;
                    }
                    // String equality is exact and case-sensitive, so "Drep" and "drep" count as
                    // different names.
                    if (this.cvicNames != null && (this.cvicNames.Find(predCheckName) != null))
                    {
                        MessageBox.Show("Zadany nazev pro soubor se cvicenim jiz existuje!\nZadejte novy nazev!", "!!! Chybny nazev pro ulozeni postupu cviceni !!!");
                        continue;
                    }
                    break;

                }


                infoCvitName.Value = cvicNameNew; 
                // Same "Cviceni" + name + ".xml" form that CviceniLoad and GetCvicNames expect.
                string fileName = "Cviceni" + cvicNameNew + ".xml";

                await iFramework.ServerAppDataFiles.StoreFileAsXmlClass<DataValueInfoList>(GetlPathFilesData(EnumIniDirCopy.SpecForModule), fileName, pohybListToSave);

                // Releases the recording buffers once stored, so the next recording starts fresh.
                pohybListToSave = null;
                cvik = null;
                cviky2checkbox = null;
                
            }
        }

     
        /// <summary>
        /// States of the detection scan: None is idle, Start resets the flags, Send queries one
        /// address, Wait waits for a reply or the timeout, and End restores normal receiving.
        /// </summary>
        enum EnumDetectSensors
        {
            None,
            Start,
            Send,
            Wait,
            End

        }

        #endregion
    }
}
