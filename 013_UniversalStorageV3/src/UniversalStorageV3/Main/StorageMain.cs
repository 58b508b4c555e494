/*
 * Keeps one storage session: per-profile setup files, one cached data-node root per profile,
 * lazily created viewers for picking patients and devices, and the save, load, update, backup,
 * export and import operations built on them. The ProfileName setter must run first. It loads both
 * setups and picks or builds the root that DataNodeRoot, the viewers and every save or search then
 * use. Saving puts a device node under a patient's node and lets a progress action write the data.
 * Searching is a depth-first walk exposed through IEnumerable. SetLINQParams fills the shared
 * search fields, and the enumerator reads them while it walks, so LINQ queries run straight over
 * this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using UniversalStorageV3.Viewer;
using UniversalDataV3.Node;
using System.IO;
using UniversalStorageV3.Graphs;
using UniversalDataV3;
using UniversalStorageV3.ExportImport;
using EvtaDor.DialogsWPF;
using System.Windows.Media;
using EvtaDor.DirsAndFiles;
using System.Windows;
using EvtaDor.Setup;
using EvtaDor.Dialogs;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;
using EvtaDor.Xml;
using EvtaDor.Navigate;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.NodeLoadSaveUpdate;
using UniversalDataV3.NodeMemory;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Constants;
using UniversalDataV3.Items;
using UniversalDataV3.Values;

namespace UniversalStorageV3.Main
    {
    /// <summary>
    /// Implements the non-generic IEnumerable, so a query written as "from StorageDataValueInfo
    /// sdvi in storage" casts each yielded object. Each enumeration reads the search fields set by
    /// the last SetLINQParams call.
    /// </summary>
    public class StorageMain : System.Collections.IEnumerable
        {
        #region Fields
        /// <summary>
        /// Its FilePath is assigned only in the ProfileName setter, which then loads or creates the
        /// file. Until then Items holds whatever the wrapper starts with.
        /// </summary>
        SetupWrapper<SetupGlobal> setupGlobal = new SetupWrapper<SetupGlobal>(true)
            {
            FileName = "StorageSetupGlobal",
            LocationType = SpecialDirs.EnumLocationType.LocalAndUserLocal,
            };

        /// <summary>
        /// Shares the folder of the global setup and differs only by FileName, so both always
        /// follow the same profile.
        /// </summary>
        SetupWrapper<SetupExport> setupExportImport = new SetupWrapper<SetupExport>(true)
            {
            FileName = "StorageSetupExport",
            LocationType = SpecialDirs.EnumLocationType.LocalAndUserLocal
            };
        public SetupGlobal SetupGlobal { get { return setupGlobal.Items; } }
        public SetupExport SetupExportImport { get { return setupExportImport.Items; } }
        /// <summary>
        /// Both paths are assigned in one statement of the ProfileName setter, so checking the
        /// global one is enough. Before any profile is chosen nothing is written.
        /// </summary>
        public void SetupSave()
            {
            if (!string.IsNullOrEmpty(setupGlobal.FilePath))
                {
                setupGlobal.Save(XmlSerialization.EnumParams.None);
                setupExportImport.Save(XmlSerialization.EnumParams.None);
                }
            }
        /// <summary>
        /// Passed to MainWindow only when Configure creates it. Setting LockItems while a window
        /// exists changes only the next window.
        /// </summary>
        MainWindow.EnumLockItem lockItems = MainWindow.EnumLockItem.MainLocation | MainWindow.EnumLockItem.XmlMainNodeType;
        public MainWindow.EnumLockItem LockItems { set { lockItems = value; } }
        /// <summary>
        /// Read each time SetupDir is computed. Changing it after a profile is loaded does not move
        /// the setups or the root already opened.
        /// </summary>
        public string TotalPath { get; set; }
        /// <summary>
        /// Base of the profiles, the last-used profile and the default data: TotalPath when set,
        /// otherwise SetupDirBase.
        /// </summary>
        string SetupDir { get { return string.IsNullOrWhiteSpace(TotalPath) ? Constants.SetupDirBase : TotalPath; } }
        /// <summary>
        /// A blank name is first resolved by CheckProfileName, from the last-used file or a dialog.
        /// For example, TotalPath "C:\Data" and profile "Lab" put both setup files into
        /// C:\Data\Profiles\Lab, and the data is then opened from DataDirectory of that setup.
        /// </summary>
        public string ProfileName
            {
            get { return profileName; }
            set
                {
                profileName = CheckProfileName(value);
                // nastavime setup
                // Setup files go under <TotalPath or SetupDirBase>/Profiles/<profile>. Both setup
                // wrappers share this one path and differ only by FileName.
                string newProfilePath = Path.Combine(SetupDir, "Profiles", profileName);
                setupGlobal.FilePath = setupExportImport.FilePath = newProfilePath;
                setupGlobal.LoadOrCreate();
                setupExportImport.LoadOrCreate();

                // Returning to a profile reuses the same root object, so its in-memory tree is
                // kept. Restore removes the entry to force the data to be read again.
                if (profileName2dataNodeRoot.ContainsKey(profileName))
                    {
                    dataNodeRoot = profileName2dataNodeRoot[profileName];
                    }
                else
                    {
                    string directory = DataDirectory;
                    // The storage version stored in the profile's setup decides which XML root
                    // class opens the data folder: Version2 or Version3.
                    switch (setupGlobal.Items.version)
                        {
                        case Constants.EnumStorageVersion.Version2: dataNodeRoot = new UniversalXmlV2.Node.DataNodeXmlRoot(directory); break;
                        case Constants.EnumStorageVersion.Version3: dataNodeRoot = new UniversalXmlV3.Node.DataNodeXmlRoot(directory); break;
                        }
                    profileName2dataNodeRoot.Add(profileName, dataNodeRoot);
                    }
                // Viewers already created show and save into the new profile's data.
                if (viewerDetails != null) viewerDetails.DataNodeRoot = dataNodeRoot;
                if (viewerTree != null) viewerTree.DataNodeRoot = dataNodeRoot;
                }
            }

        /// <summary>
        /// Folder of the profile's data.
        /// </summary>
        string DataDirectory
            {
            get
                {
                // Directory priority: xmlDatabaseDir from the setup when it is not blank,
                // otherwise <TotalPath or SetupDirBase>/DefaultDB. The fixed sub-folder is
                // appended to either when xmlDefaultSubDir is set.
                string directory = Path.Combine(SetupDir, "DefaultDB");
                if (!string.IsNullOrWhiteSpace(setupGlobal.Items.xmlDatabaseDir))
                    {
                    directory = setupGlobal.Items.xmlDatabaseDir;
                    }
                // Example: xmlDatabaseDir blank, TotalPath blank and xmlDefaultSubDir true give
                // SetupDirBase/DefaultDB/UniversalStotage. With xmlDatabaseDir "D:\Db" and the
                // flag false, the result is just D:\Db.
                if (setupGlobal.Items.xmlDefaultSubDir)
                    {
                    directory = Path.Combine(directory, "UniversalStotage");
                    }
                return directory;
                }
            }
        /// <summary>
        /// Root of the current profile's tree. It is null until the ProfileName setter has run.
        /// </summary>
        UniversalDataV3.Node.DataNodeBase dataNodeRoot = null;
        /// <summary>
        /// Created on first use of the ViewerDetails property. The ProfileName setter keeps its
        /// root in step with the profile.
        /// </summary>
        UniversalStorageV3.Viewer.ViewerDetails viewerDetails = null;
        /// <summary>
        /// Created on the first ShowTreeStructure call and then kept, like the details viewer.
        /// </summary>
        UniversalStorageV3.Viewer.ViewerTree viewerTree = null;
        /// <summary>
        /// Cache of opened roots by profile name. The default string comparer is ordinal, so names
        /// differing only in case get separate entries.
        /// </summary>
        Dictionary<string, UniversalDataV3.Node.DataNodeBase> profileName2dataNodeRoot = new Dictionary<string, DataNodeBase>();
        string profileName = string.Empty;
        /// <summary>
        /// Stored for a viewer created later and forwarded at once to a viewer that already exists.
        /// </summary>
        public string DeviceName
            {
            get { return deviceName; }
            set
                {
                deviceName = value;
                if (viewerDetails != null)
                    {
                    ViewerDetails.DeviceName = value;
                    }
                }
            }

        /// <summary>
        /// Both levels are copied into the details viewer when it is created. Only MinLevel is
        /// forwarded again on change.
        /// </summary>
        DataNodeBase.EnumType maxLevel = DataNodeBase.EnumType.BeforeMin;
        DataNodeBase.EnumType minLevel = DataNodeBase.EnumType.BeforeMin;
        /// <summary>
        /// SelectPatient raises this to High for one selection and restores it afterwards.
        /// </summary>
        public DataNodeBase.EnumType MinLevel
            {
            get { return minLevel; }
            set
                {
                minLevel = value;
                if (viewerDetails != null)
                    {
                    ViewerDetails.MinLevel = value;
                    }
                }
            }
        string deviceName = string.Empty;
        /// <summary>
        /// Goes through the ViewerDetails property, so setting it creates the viewer if there is
        /// none yet.
        /// </summary>
        public string DoctorActual { set { ViewerDetails.DoctorActual = value; } }

        /// <summary>
        /// The patient chosen by SelectPatient or SelectData. SaveToActualPatient saves under its
        /// node without asking.
        /// </summary>
        public StorageDataValueInfo actualPatient = null;
        /// <summary>
        /// The value of actualPatient cast to the patient type, kept beside it for callers.
        /// </summary>
        public DataValueInfoPatient patient = null;
        public DataNodeBase DataNodeRoot { get { return dataNodeRoot; } }

        #region Search By LINQ
        /// <summary>
        /// Inclusive bounds on the EnumType order. Nodes whose Type lies between High and Low are
        /// yielded, and nodes below Low are never reached.
        /// </summary>
        DataNodeBase.EnumType searchLINQNodeTypeHigh = DataNodeBase.EnumType.High;
        DataNodeBase.EnumType searchLINQNodeTypeLow = DataNodeBase.EnumType.Low;
        /// <summary>
        /// The node each walk starts from, set by SetLINQParams.
        /// </summary>
        DataNodeBase searchLINQDataNodeStart = null;
        /// <summary>
        /// Used as a stack: children are inserted at index 0 and work is taken from index 0, which
        /// makes the walk depth-first.
        /// </summary>
        List<DataNodeBase> searchLINQOpenNodes = null;
        /// <summary>
        /// Counts visited nodes for the progress text. It is reset only when the walk ends with
        /// searchLINQLast true.
        /// </summary>
        int searchLINQNodesCount = 0;
        /// <summary>
        /// LoadData makes SearchByLINQ load each matched node and replace the item's dataValue with
        /// the loaded value.
        /// </summary>
        [Flags]
        public enum EnumSearchByLINQParams
            {
            None = 0X00,
            LoadData = 0X01,
            }
        /// <summary>
        /// Chosen by SetLINQOutput. SetLINQParams resets it to StorageDataValueInfo on every call.
        /// </summary>
        public enum EnumSearchLINQOutputType
            {
            StorageDataValueInfo,
            DataValueExtBase,
            }
        /// <summary>
        /// Created on the first enumeration and reused by every later walk.
        /// </summary>
        IUseProgressActivity iProgressActivity = null;
        EnumSearchLINQOutputType searchLINQOutputType;
        /// <summary>
        /// False keeps the progress window open and the count running after a walk, so several
        /// walks can show as one. True hides the window and resets the count at the end.
        /// </summary>
        bool searchLINQLast = true;
        #endregion Search By LINQ

        #endregion Fields

        #region Constructor
        /// <summary>
        /// Nothing is loaded here. Setups, paths and the data root all wait for the ProfileName
        /// setter.
        /// </summary>
        public StorageMain()
            {
            }
        #endregion Constructor
        public void Open()
            {
            }
        public void Close()
            {

            }
        public void Browse()
            {
            ViewerDetails.Browse(string.Empty);
            }
        /// <summary>
        /// Only one window exists at a time. Its Closing handler clears the property, so the next
        /// call builds a fresh window with the current lockItems. ShowDialog blocks until the
        /// window closes.
        /// </summary>
        public void Configure()
            {
            if (MainWindow == null)
                {
                MainWindow = new MainWindow(this, lockItems);
                MainWindow.Closing += delegate(object sender, CancelEventArgs e)
                    {
                    MainWindow = null;
                    };
                }
            MainWindow.ShowDialog();

            }
        public UniversalStorageV3.Viewer.ViewerDetails ViewerDetails
            {
            get
                {
                // The viewer copies DataNodeRoot, levels, device name and selection color when it
                // is created; the ProfileName setter passes a new root on.
                if (viewerDetails == null)
                    {
                    viewerDetails = new UniversalStorageV3.Viewer.ViewerDetails();
                    viewerDetails.DataNodeRoot = DataNodeRoot;
                    // ColorConverter.ConvertFromString throws when the setup's color name does not
                    // parse, so a bad colorForSelectName stops the viewer from being created.
                    viewerDetails.ColorForSelection = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(SetupGlobal.colorForSelectName);
                    viewerDetails.MaxLevel = maxLevel;
                    viewerDetails.MinLevel = minLevel;
                    viewerDetails.DeviceName = deviceName;
                    }
                return viewerDetails;
                }
            }
        /// <summary>
        /// The tree viewer is built once. Later profile changes reach it through the ProfileName
        /// setter, not through this method.
        /// </summary>
        public void ShowTreeStructure()
            {
            if (viewerTree == null)
                {
                viewerTree = new UniversalStorageV3.Viewer.ViewerTree();
                viewerTree.DataNodeRoot = DataNodeRoot;
                }
            viewerTree.ShowStructure();
            }

        /// <summary>
        /// A new graph object is built on every call and receives this storage object as its
        /// source.
        /// </summary>
        public void Graph()
            {
            GraphSimple graph = new GraphSimple();
            graph.Simple(this, string.Empty);
            }
        #region Owner (Owner of all application forms)
        /// <summary>
        /// Copied into the details viewer before each selection and into the progress objects of
        /// save and update.
        /// </summary>
        public Window Owner { get; set; }
        #endregion Owner (Owner of all application forms)
        #region MainWindow
        public MainWindow MainWindow { get; set; }
        #endregion MainWindow

        #region Sebrani dat
        /// <summary>
        /// The finally block restores MinLevel even when the selection throws. On cancel,
        /// actualPatient and patient keep their earlier values. On OK, the first selected item
        /// becomes the patient, and the cast throws if its value is not a patient.
        /// </summary>
        public void SelectPatient()
            {
            DataNodeBase.EnumType sMinLevel = MinLevel;
            this.MinLevel = DataNodeBase.EnumType.High;
            try
                {
                StorageDataValueInfo[] storageDataValueInfos = null;
                ViewerDetails.Owner = Owner;
                if (ViewerDetails.SelectItems(null, Constants.EnumSelectLevelType.PatientOne, ref storageDataValueInfos))
                    {
                    actualPatient = storageDataValueInfos[0];
                    patient = (DataValueInfoPatient)actualPatient.value.dataValue;
                    }
                }
            finally
                {
                this.MinLevel = sMinLevel;
                }
            }

        /// <summary>
        /// Returns null on cancel or when the patient cast fails. With several items selected, the
        /// patient is taken from the High-type ancestor of the first one only.
        /// </summary>
        public DataValueInfoDevice[] SelectData(string infoText = null, bool multiple = false)
            {
            StorageDataValueInfo[] storageDataValueInfos = null;
            ViewerDetails.Owner = Owner;
            if (!ViewerDetails.SelectItems(infoText, multiple ? Constants.EnumSelectLevelType.DeviceMultiple : Constants.EnumSelectLevelType.DeviceOne, ref storageDataValueInfos))
                {
                return null;
                }
            else
                {
                StorageDataValue sdv = storageDataValueInfos[0].GetPathNodeType(DataNodeBase.EnumType.High);
                // actualPatient is replaced before the cast is tried, so it changes even when the
                // method then returns null.
                actualPatient = new StorageDataValueInfo(sdv);
                try
                    {
                    patient = (DataValueInfoPatient)actualPatient.value.dataValue;
                    }
                catch
                    {
                    MessageBox.Show("Byl vybrán nesprávný typ / formát dat.", "!!! Nespravný výběr dat");
                    return null;
                    }
                List<DataValueInfoDevice> list = new List<DataValueInfoDevice>();
                foreach (StorageDataValueInfo sdvi in storageDataValueInfos)
                    {
                    // Each item is loaded before its value is cast, so callers get the full device
                    // data, not only its header.
                    sdvi.Load();
                    list.Add((DataValueInfoDevice)sdvi.value.dataValue);
                    }
                return list.ToArray();
                }
            }
        /// <summary>
        /// With a known patient it saves straight under that node. Otherwise it asks: Yes passes a
        /// null node, so SaveWithProgress lets the user pick a patient; No saves nothing, and the
        /// caller is not told.
        /// </summary>
        public void SaveToActualPatient(DataValueInfoDevice device, string infoText = null)
            {
            if (actualPatient != null && actualPatient.value != null)
                {
                SaveWithProgress(infoText, actualPatient.value.dataNode, device);
                }
            else
                {
                if (MessageBox.Show("Nebyl (drive) vybran pacient ke kteremu by byla data automaticky ulozena! Data tedy zatim nejsou ulozena! Pokud je potreba nyni data ulozit, musi byt pacient vybran nyni!"
                    + "\n\nAno - Nyni vybrat pacienta a data ulozit (vybrat pacienta a stisknout OK)"
                    + "\nNe - Data nyni neukladat (ulozim treba pozdeji)",
                    "!!! Chyba pri ukladani dat !!!", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                    SaveWithProgress(infoText, null, device);
                    }
                }
            }
        /// <summary>
        /// Uses an empty doctor name, so the Doctor group gets a list with one empty string.
        /// </summary>
        public DataNodeBase CreatePatient(string nameFirst, string nameLast)
            {
            return CreatePatient(nameFirst, nameLast, string.Empty);
            }
        /// <summary>
        /// Builds a new patient value stamped with the current time and holding a Basic group with
        /// the first and last name, then hands it on to add the doctor and the nodes.
        /// </summary>
        public DataNodeBase CreatePatient(string nameFirst, string nameLast, string nameDoctor)
            {
            DataValueInfoPatient infoPatient = new DataValueInfoPatient("Patient") { DateTime = DateTime.Now };
            InfoGroup infoGroup = infoPatient.InfoGroups.Add(ConstantItems.Patient.InfoGroups.Basic);
            infoGroup.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.NameFirst).Value = nameFirst;
            infoGroup.Items.GetOrCreate<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.NameLast).Value = nameLast;
            return CreatePatient(infoPatient, nameDoctor);
            }
        /// <summary>
        /// Adds Patient, then Visit, then Measure under the root and returns the Measure node.
        /// SaveWithProgressDevices uses that node as the patient node, and CreateDeviceNode walks
        /// down first children from it until it meets a Middle node.
        /// </summary>
        public DataNodeBase CreatePatient(DataValueInfoPatient infoPatient, string nameDoctor)
            {
            InfoGroup infoGroup = infoPatient.InfoGroups.Add(ConstantItems.Patient.InfoGroups.Doctor);
            infoGroup.Items.Add(new DataValueListString(ConstantItems.Patient.InfoGroups.DoctorItems.Names, new string[] { nameDoctor }));
            DataNodeBase patient = DataNodeRoot.AddChild(infoPatient);
            DataNodeBase visit = null;
            DataNodeBase measure = null;
            visit = patient.AddChild(new DataValueInfoVisit("Visit"));
            measure = visit.AddChild(new DataValueInfoMeasure("Measure"));
            return measure;
            }
        #endregion Sebrani dat

        #region Get Patient

        /// <summary>
        /// Walks every High node under the root without loading data. A null or empty name matches
        /// anything, and names are compared with ==, which is ordinal and case-sensitive. For
        /// example, ("Jan", null, false) returns every patient whose first name is exactly Jan. No
        /// match returns null, not an empty array.
        /// </summary>
        public StorageDataValueInfo[] GetPetients(string nameFirstIn, string nameLastIn, bool onlyFirst)
            {
            StorageDataValueInfo[] storageDataValueInfos = null;

            storageDataValueInfos = SearchByLINQ(DataNodeRoot, DataNodeBase.EnumType.High, null, EnumSearchByLINQParams.None);

            if (storageDataValueInfos == null || storageDataValueInfos.Length == 0)
                {
                return null;
                }
            else
                {
                List<StorageDataValueInfo> list = new List<StorageDataValueInfo>();
                foreach (StorageDataValueInfo sdvi in storageDataValueInfos)
                    {
                    DataValueInfoPatient dataPatient = (DataValueInfoPatient)sdvi.value.dataValue;
                    // GetOrCreate may add an empty Basic group to a patient value that lacks one,
                    // in memory only.
                    InfoGroup infoGroup = dataPatient.InfoGroups.GetOrCreate(ConstantItems.Patient.InfoGroups.Basic);
                    string nameFirst = Opravy.GetNameFirst(infoGroup);
                    string nameLast = Opravy.GetNameLast(infoGroup);
                    if ((string.IsNullOrEmpty(nameFirstIn) || (nameFirst == nameFirstIn)) && (string.IsNullOrEmpty(nameLastIn) || (nameLast == nameLastIn)))
                        {
                        list.Add(sdvi);
                        // onlyFirst stops at the first match in depth-first order, which
                        // SaveWithProgressDevices relies on when it picks patients[0].
                        if (onlyFirst)
                            {
                            break;
                            }
                        }
                    }
                if (list.Count == 0)
                    {
                    return null;
                    }
                else
                    {
                    return list.ToArray();
                    }
                }
            }
        #endregion Get Patient

        #region Load, Save, Update, Add

        /// <summary>
        /// Returns false when the selection is cancelled. Only info items get a progress Load of
        /// their node's data, but every item's dataValue is refreshed from its node's Value
        /// afterwards.
        /// </summary>
        public bool LoadWithProgress(string headerText, Constants.EnumSelectLevelType levelToSelect, ref StorageDataValueInfo[] storageDataValueInfos)
            {
            if (string.IsNullOrEmpty(headerText))
                headerText = "Nacteni polozky / polozek";
            ViewerDetails.Owner = Owner;
            if (!ViewerDetails.SelectItems(headerText, levelToSelect, ref storageDataValueInfos))
                {
                return false;
                }
            else
                {
                LoadSaveUpdateProgress progress = new LoadSaveUpdateProgress();
                foreach (StorageDataValueInfo sdvi in storageDataValueInfos)
                    {
                    if (sdvi.value.dataNode.Value.IsInfoItem)
                        {
                        progress.LoadSaveUpdate(LoadSaveUpdateProgress.EnumActionProcessed.Load, sdvi.value.dataNode, headerText, sdvi.value.dataValue.Name, sdvi.value.dataNode.Items);
                        }
                    sdvi.value.dataValue = sdvi.value.dataNode.Value;
                    }

                if (storageDataValueInfos == null || storageDataValueInfos.Length == 0)
                    {
                    return false;
                    }
                else
                    {
                    return true;
                    }
                }

            }


        /// <summary>
        /// Copies the argument into a local, so the caller's variable is not changed by a patient
        /// picked inside.
        /// </summary>
        public bool SaveWithProgress(string headerText, DataNodeBase dataNodePatient, DataValueInfoDevice device)
            {
            return SaveWithProgress(headerText, ref dataNodePatient, device);
            }

        /// <summary>
        /// A null patient node makes the user pick one, and cancelling returns false. Through ref,
        /// the picked node is written back, so a loop saving several devices asks only once. After
        /// that the result is always true: the progress Add action writes the items of a memory
        /// node wrapping the device into the new node.
        /// </summary>
        public bool SaveWithProgress(string headerText, ref DataNodeBase dataNodePatient, DataValueInfoDevice device)
            {
            if (dataNodePatient == null)
                {
                StorageDataValueInfo[] storageDataValueInfos = null;
                ViewerDetails.Owner = Owner;
                if (!ViewerDetails.SelectItems(headerText, Constants.EnumSelectLevelType.PatientOne, ref storageDataValueInfos))
                    {
                    return false;
                    }
                dataNodePatient = storageDataValueInfos[0].value.dataNode;
                }
            DataNodeBase node2 = CreateDeviceNode(dataNodePatient, device);
            DataNodeMemory dataNodeMemory = new DataNodeMemory(device);
            LoadSaveUpdateProgress lsup = new LoadSaveUpdateProgress() { Owner = Owner };
            lsup.LoadSaveUpdate(LoadSaveUpdateProgress.EnumActionProcessed.Add
                , node2
                , headerText
                , node2.Value.Name
                , dataNodeMemory.Items);
            return true;
            }

        /// <summary>
        /// The node of the device under the patient's Measure, not yet written (the progress action
        /// of SaveWithProgress writes it).
        /// </summary>
        public DataNodeBase CreateDeviceNode(DataNodeBase dataNodePatient, DataValueInfoDevice device)
            {
            DataNodeBase node = dataNodePatient;
            // Follows the first child at each level until a Middle node is found, and a node that
            // is already Middle is used as is. A branch that ends before a Middle node gives an
            // empty children array, and index 0 throws.
            while (node.Type != UniversalDataV3.Node.DataNodeBase.EnumType.Middle)
                {
                node = node.GetChildren()[0];
                }
            // The new child gets the device as its Value but no data is written yet. Writing is
            // left to the caller's progress action.
            DataNodeBase node2 = node.CreateChild(DataNodeBase.EnumAddChildType.UpdateChildParents);
            node2.Value = device;
            return node2;
            }

        /// <summary>
        /// Runs the progress Update action with the node's own items as the new content. The result
        /// is always true.
        /// </summary>
        public bool UpdateWithProgress(string headerText, DataNodeBase dataNode)
            {
            if (string.IsNullOrEmpty(headerText)) headerText = "Aktualizace polozky / polozek";
            LoadSaveUpdateProgress progress = new LoadSaveUpdateProgress() { Owner = Owner };
            progress.LoadSaveUpdate(LoadSaveUpdateProgress.EnumActionProcessed.Update, dataNode, headerText, dataNode.Value.Name, dataNode.Items);
            return true;
            }

        /// <summary>
        /// These four overloads only fill in null header and names and end in
        /// SaveWithProgressDevices with an array.
        /// </summary>
        public bool SaveWithProgressDevice(DataValueInfoDevice dataValueInfoDevice)
            {
            return SaveWithProgressDevice(dataValueInfoDevice, null, null, null);
            }

        public bool SaveWithProgressDevice(DataValueInfoDevice dataValueInfoDevice, string headerText)
            {
            return SaveWithProgressDevice(dataValueInfoDevice, headerText, null, null);
            }

        public bool SaveWithProgressDevice(DataValueInfoDevice dataValueInfoDevice, string headerText, string nameFirst, string nameLast)
            {
            return SaveWithProgressDevices(new DataValueInfoDevice[] { dataValueInfoDevice }, headerText, nameFirst, nameLast);
            }

        public bool SaveWithProgressDevices(DataValueInfoDevice[] dataValueInfoDevices)
            {
            return SaveWithProgressDevices(dataValueInfoDevices, null, null, null);
            }

        public bool SaveWithProgressDevices(DataValueInfoDevice[] dataValueInfoDevices, string headerText)
            {
            return SaveWithProgressDevices(dataValueInfoDevices, headerText, null, null);
            }

        /// <summary>
        /// Names are used only when both are non-null. A found patient is used after a Yes. A
        /// missing patient is created, with the viewer's current doctor, after a Yes. Any No leaves
        /// the node null, so the first device asks the user to pick one. A failed or cancelled save
        /// shows a message and the loop goes on, so the result is always true.
        /// </summary>
        public bool SaveWithProgressDevices(DataValueInfoDevice[] dataValueInfoDevices, string headerText, string nameFirst, string nameLast)
            {
            DataNodeBase patient = null;
            if (nameFirst != null && nameLast != null)
                {
                StorageDataValueInfo[] patients = GetPetients(nameFirst, nameLast, true);
                if (patients != null && patients.Length > 0)
                    {
                    if (MessageBox.Show("Uložit autoaticky pod jméno '" + nameFirst + " " + nameLast + "'" + "\n\nYes/Ano - Uložit automaticky" + "\nNo/Ne - Uložit manuálně", "Univerzalni uloziste", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                        patient = patients[0].value.dataNode;
                        }
                    }
                else
                    {
                    if (MessageBox.Show("Ještě není záznam pro pacienta s tímto jménem!" + "\nJméno: '" + nameFirst + " " + nameLast + "'" + "\n\nYes/Ano - Vytvořit záznam tohoto apacienta a uložit data k němu" + "\nNo/Ne - Vytvořím záznam a uložím data manuálně", "Univerzalni uloziste", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                        // Receives the new Measure node, not the Patient node, and
                        // CreateDeviceNode starts its walk from there.
                        patient = CreatePatient(nameFirst, nameLast, ViewerDetails.DoctorActual);
                        }
                    }
                }
            foreach (DataValueInfoDevice device in dataValueInfoDevices)
                {
                if (SaveWithProgress(headerText, ref patient, device) == false)
                    {
                    MessageBox.Show("Průběh s názvem '" + device.Name + "' se nepodařilo uložit!", "!!! Chyba při operaci !!!");
                    }
                }
            return true;
            }

        /// <summary>
        /// The two short overloads default to one device and to the default header.
        /// </summary>
        public bool LoadWithProgressDevices(ref DataValueInfoDevice[] dataValueInfoDevices)
            {
            return LoadWithProgressDevices(ref dataValueInfoDevices, true, null);
            }
        public bool LoadWithProgressDevices(ref DataValueInfoDevice[] dataValueInfoDevices, bool oblyOne)
            {
            return LoadWithProgressDevices(ref dataValueInfoDevices, oblyOne, null);
            }
        /// <summary>
        /// Maps onlyOne to DeviceOne or DeviceMultiple and casts each loaded value to
        /// DataValueInfoDevice. It returns false on cancel or an empty selection and leaves the
        /// caller's array unchanged then.
        /// </summary>
        public bool LoadWithProgressDevices(ref DataValueInfoDevice[] dataValueInfoDevices, bool onlyOne, string headerText)
            {
            StorageDataValueInfo[] storageDataValueInfos = null;

            if (!LoadWithProgressAny(ref storageDataValueInfos, onlyOne ? Constants.EnumSelectLevelType.DeviceOne : Constants.EnumSelectLevelType.DeviceMultiple, headerText))
                {
                return false;
                }
            else
                {
                if (storageDataValueInfos == null || storageDataValueInfos.Length == 0)
                    {
                    return false;
                    }
                else
                    {
                    List<DataValueInfoDevice> list = new List<DataValueInfoDevice>();
                    foreach (StorageDataValueInfo sdvi in storageDataValueInfos)
                        {
                        list.Add((DataValueInfoDevice)sdvi.value.dataValue);
                        }
                    dataValueInfoDevices = list.ToArray();
                    return true;
                    }
                }
            }

        /// <summary>
        /// Only reorders the arguments for LoadWithProgress.
        /// </summary>
        public bool LoadWithProgressAny(ref StorageDataValueInfo[] storageDataValueInfos, Constants.EnumSelectLevelType levelToSelect, string headerText)
            {
            return LoadWithProgress(headerText, levelToSelect, ref storageDataValueInfos);
            }


        #endregion Load Save Update Add

        #region Backup
        /// <summary>
        /// Copies the profile's data into &lt;backupDirectory or the setup's backup folder&gt;/&lt;profile&gt;.
        /// </summary>
        public void BackUp(string backupDirectory)
            {
            // Example: a null argument, databaseBackUpDir "D:\Bak" and profile "Lab" copy
            // DataDirectory into D:\Bak\Lab.
            CopyTree(DataDirectory, BackUpDirectory(backupDirectory));
            }
        /// <summary>
        /// Copies a backup made by BackUp over the profile's data and opens the data again.
        /// </summary>
        public void Restore(string backupDirectory)
            {
            // Files are copied over the data folder and nothing is deleted first, so files not in
            // the backup remain. Removing the cache entry and assigning the same name makes the
            // setter reload both setups and open a new root, which the viewers then receive.
            CopyTree(BackUpDirectory(backupDirectory), DataDirectory);
            profileName2dataNodeRoot.Remove(profileName);
            ProfileName = profileName;
            }
        string BackUpDirectory(string backupDirectory)
            {
            return Path.Combine(string.IsNullOrEmpty(backupDirectory) ? SetupGlobal.databaseBackUpDir : backupDirectory, profileName);
            }
        /// <summary>
        /// Creates the target, recurses into each subfolder under the same name, then copies the
        /// files of this level, so the whole tree is mirrored depth-first.
        /// </summary>
        static void CopyTree(string from, string to)
            {
            Directory.CreateDirectory(to);
            foreach (string dir in Directory.GetDirectories(from))
                {
                CopyTree(dir, Path.Combine(to, Path.GetFileName(dir)));
                }
            Dirs.CopyAllFiles(from, to);
            }
        #endregion backup

        #region export
        /// <summary>
        /// An empty folder falls back to the last export folder. If that is empty too,
        /// ExportExternal asks for one. Only a single device node can be chosen.
        /// </summary>
        public bool Export(string headerText, string directory)
            {
            if (string.IsNullOrEmpty(directory))
                {
                directory = this.setupExportImport.Items.lastExportDir;
                }
            if (string.IsNullOrEmpty(headerText)) headerText = "Export polozky / polozek";
            StorageDataValueInfo[] storageDataValueInfos = null;
            if (!ViewerDetails.SelectItems(headerText, Constants.EnumSelectLevelType.DeviceOne, ref storageDataValueInfos))
                {
                return false;
                }
            else
                {
                DataNodeBase nodeDevice = storageDataValueInfos[0].value.dataNode;
                return ExportExternal(headerText, nodeDevice, ref directory, null);
                }
            }

        /// <summary>
        /// Writes the device of the node as one XML file (&lt;name or device name&gt;.xml) into the folder,
        /// which is asked for when empty; the folder is kept as the last export folder.
        /// </summary>
        public bool ExportExternal(string headerText, DataNodeBase dataNodeBase, ref string directory, string name)
            {
            if (string.IsNullOrEmpty(directory))
                {
                NavigatePath selectDir = new NavigatePath() { NewFolderButtonEnable = true, HeaderText = headerText, DirPath = setupExportImport.Items.lastExportDir };
                if (selectDir.Select() != DialogResult.OK)
                    {
                    return false;
                    }
                directory = selectDir.DirPath;
                }
            // The node is loaded so its Value holds the full data before serializing. The folder
            // is remembered only in memory until SetupSave writes the setup. The cast throws for a
            // value that is not a device.
            dataNodeBase.Load();
            setupExportImport.Items.lastExportDir = directory;
            return XmlSerialization.ClassToXmlFile(directory, (string.IsNullOrEmpty(name) ? dataNodeBase.Value.Name : name) + ".xml", (DataValueInfoDevice)dataNodeBase.Value);
            }

        public void Export()
            {
            // Delegates to the export module, passing this storage object and the current export
            // setup.
            UniversalStorageV3.ExportImport.Export.ToTarget(this, string.Empty, this.SetupExportImport);
            }
        #endregion export

        #region import
        /// <summary>
        /// The imported device is saved under a patient the user picks, because a null patient node
        /// is passed. An empty folder falls back to the last import folder for the file dialog.
        /// </summary>
        public bool Import(string headerText, string directory)
            {
            if (string.IsNullOrEmpty(directory))
                {
                directory = this.setupExportImport.Items.lastImportDir;
                }
            DataNodeBase nodeDevice = null;
            if (!ImportExternal(headerText, directory, ref nodeDevice))
                    {
                    return false;
                    }
            else
                {
                DataValueInfoDevice doctorDevice = (DataValueInfoDevice)nodeDevice.Value;
                return SaveWithProgress(headerText, null, doctorDevice);
                }
            }

        /// <summary>
        /// Reads a device XML file (as ExportExternal writes it) picked in the folder into a memory node.
        /// </summary>
        public bool ImportExternal(string headerText, string directory, ref DataNodeBase dataNodeBase)
            {
            // The dialog starts in the given folder and lists only .xml files. Cancel returns
            // false and leaves the node untouched.
            OpenFileDialog dlg = new OpenFileDialog() { Title = headerText, InitialDirectory = directory, Filter = "XML|*.xml" };
            if (dlg.ShowDialog() != DialogResult.OK)
                {
                return false;
                }
            DataValueInfoDevice device = XmlSerialization.XmlFileToClass<DataValueInfoDevice>(Path.GetDirectoryName(dlg.FileName), Path.GetFileName(dlg.FileName));
            // A file that does not deserialize to a device returns false, and the import folder is
            // then not remembered.
            if (device == null)
                {
                return false;
                }
            setupExportImport.Items.lastImportDir = Path.GetDirectoryName(dlg.FileName);
            // The node lives only in memory. Nothing is written to the storage until it is saved.
            dataNodeBase = new DataNodeMemory(device);
            return true;
            }
        #endregion import
        /// <summary>
        /// An iterator, so nothing runs until the first MoveNext. The search fields are read on
        /// every pass, so a SetLINQParams call during a walk changes that walk. A stop from the
        /// progress window ends the walk early, and the hide step after the loop runs only when the
        /// loop ends, not when a consumer abandons the enumeration.
        /// </summary>
        public IEnumerator GetEnumerator()
            {
            if (iProgressActivity == null)
                {
                iProgressActivity = new UseProgressActivity("Prohledavani uloziste", "Pocet prohledanych polozek");
                }

            if (searchLINQOpenNodes == null)
                {
                searchLINQOpenNodes = new List<DataNodeBase>();
                }
            else
                {
                searchLINQOpenNodes.Clear();
                }
            searchLINQOpenNodes.Insert(0, searchLINQDataNodeStart);
            iProgressActivity.Items(0);
            iProgressActivity.Start();
            while (searchLINQOpenNodes.Count > 0)
                {
                searchLINQNodesCount++;
                if (iProgressActivity.StopSignal == true)
                    {
                    break;
                    }
                DataNodeBase dataNode = searchLINQOpenNodes[0];
                searchLINQOpenNodes.RemoveAt(0);
                iProgressActivity.ItemActual((uint)searchLINQNodesCount, dataNode.Value.Name);
                // Example: SetLINQParams(root, High, true) makes both bounds High. Only High nodes
                // are yielded, the root is expanded because it lies before High, and High nodes
                // are not expanded, so the walk touches the root and its children only.
                if (dataNode.Type >= searchLINQNodeTypeHigh && dataNode.Type <= searchLINQNodeTypeLow)
                    {
                    switch (searchLINQOutputType)
                        {
                        case EnumSearchLINQOutputType.StorageDataValueInfo:
                            StorageDataValueInfo dataStorageDataValueInfo = new StorageDataValueInfo(dataNode.Value, dataNode);
                            DataNodeBase nodeActual = dataNode;
                            // Ancestors are added from the parent up to the root, so each yielded
                            // item carries its full path for GetPathNodeType.
                            while (nodeActual.Parent != null)
                                {
                                nodeActual = nodeActual.Parent;
                                dataStorageDataValueInfo.AddPath(new StorageDataValue(nodeActual.Value, nodeActual));
                                }
                            yield return dataStorageDataValueInfo;
                            break;
                        case EnumSearchLINQOutputType.DataValueExtBase:
                            break;
                        default:
                            break;
                        }
                    }

                // Expansion uses < Low, so nodes of the lowest wanted type are yielded but their
                // children are never opened. This bounds the walk to the requested depth; the nodes
                // above High (the root) are opened too, since every search starts there.
                if (dataNode.Type < searchLINQNodeTypeLow)
                    {
                    ExpandNode(dataNode);
                    }
                }
            if (searchLINQLast)
                {
                iProgressActivity.Hide();
                searchLINQNodesCount = 0;
                }
            }

        /// <summary>
        /// Inserting the children at the front in their own order makes the first child the next
        /// node taken, giving a preorder walk that keeps sibling order.
        /// </summary>
        private void ExpandNode(DataNodeBase dataNodeBase)
            {
            DataNodeBase[] dataNodes = dataNodeBase.GetChildren();
            searchLINQOpenNodes.InsertRange(0, dataNodes);
            }
        /// <summary>
        /// Vrati data type container v kontejneru StorageDataValueInfo
        /// </summary>
        public StorageMain SetLINQParams(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, bool last)
            {
            return SetLINQParams(dataNodeMain, nodeType, nodeType, last);
            }
        /// <summary>
        /// Vrati data type container v kontejneru StorageDataValueInfo
        /// </summary>
        public StorageMain SetLINQParams(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeTypeHigh, DataNodeBase.EnumType nodeTypeLow, bool last)
            {
            searchLINQNodeTypeHigh = nodeTypeHigh;
            searchLINQNodeTypeLow = nodeTypeLow;
            searchLINQDataNodeStart = dataNodeMain;
            // Resets the output type, so SetLINQOutput has to be called after this method to take
            // effect.
            searchLINQOutputType = EnumSearchLINQOutputType.StorageDataValueInfo;
            searchLINQLast = last;
            return this;
            }
        /// <summary>
        /// Nastavi co bude v enumeratoru, stornage container nebo podkladajici data, treba string.
        /// Funguje pouze v prodlevave get enumeratou, ne v SearchByLINQ
        /// </summary>
        public StorageMain SetLINQOutput(EnumSearchLINQOutputType outputType)
            {
            searchLINQOutputType = outputType;
            return this;
            }
        /// <summary>
        /// Uses no name filter and no loading, and ends the walk by hiding the progress window.
        /// </summary>
        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType)
            {
            return SearchByLINQ(dataNodeMain, nodeType, null, EnumSearchByLINQParams.None);
            }
        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames, EnumSearchByLINQParams param)
            {
            return SearchByLINQ(dataNodeMain, nodeType, dataTypesAndNames, true, param);
            }

        /// <summary>
        /// The where clause runs on each yielded item during the walk. With LoadData, only matched
        /// items are loaded, one by one, as the query produces them.
        /// </summary>
        public StorageDataValueInfo[] SearchByLINQ(DataNodeBase dataNodeMain, DataNodeBase.EnumType nodeType, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames, bool last, EnumSearchByLINQParams param)
            {
            List<StorageDataValueInfo> list = new List<StorageDataValueInfo>();
            var q = from StorageDataValueInfo sdvi in SetLINQParams(dataNodeMain, nodeType, last)
                    where MyWherePredicate(sdvi, dataTypesAndNames)
                    select sdvi;
            foreach (StorageDataValueInfo sdi in q)
                {
                if ((param & EnumSearchByLINQParams.LoadData) != 0)
                    {
                    sdi.value.dataNode.Load();
                    sdi.value.dataValue = sdi.value.dataNode.Value;
                    }
                list.Add(sdi);
                }
            return list.ToArray();

            }
        /// <summary>
        /// A null or empty filter keeps everything. Otherwise every key must match: the item's own
        /// node, or the ancestor of that type on its path, must have a value name exactly equal to
        /// the given string. For example, {High: "Patient"} keeps items whose High ancestor is
        /// named Patient. Any exception while resolving a type counts as no match.
        /// </summary>
        public bool MyWherePredicate(StorageDataValueInfo c, Dictionary<DataNodeBase.EnumType, string> dataTypesAndNames)
            {
            if (dataTypesAndNames == null || dataTypesAndNames.Count == 0)
                {
                return true;
                }
            else
                {
                try
                    {
                    DataNodeBase dataNodeBase = null;
                    foreach (DataNodeBase.EnumType type in dataTypesAndNames.Keys)
                        {
                        if (c.value.dataNode.Type == type)
                            {
                            dataNodeBase = c.value.dataNode;
                            }
                        else
                            {
                            dataNodeBase = c.GetPathNodeType(type).dataNode;
                            }
                        if (dataNodeBase.Value.Name != dataTypesAndNames[type])
                            {
                            return false;
                            }
                        }
                    return true;
                    }
                catch
                    {
                    return false;
                    }
                }
            }

        /// <summary>
        /// Creates the Profiles folder when it is missing and lists its subfolder names. Default is
        /// put first when no folder of that name exists, without creating one.
        /// </summary>
        public string[] GetAllProfiles()
            {
            List<string> list = new List<string>();
            Dirs.CreateIfNotExist(SetupDir, "Profiles");
            foreach (string s in Directory.GetDirectories(System.IO.Path.Combine(SetupDir, "Profiles")))
                {
                list.Add(Path.GetFileNameWithoutExtension(s));
                }
            if (!list.Contains("Default"))
                {
                list.Insert(0, "Default");
                }
            return list.ToArray();
            }
        static void ShutdownApplication()
            {
            // Only acts when a WPF Application exists. In another host nothing happens, and the
            // caller goes on with the returned name.
            if (System.Windows.Application.Current != null) System.Windows.Application.Current.Shutdown();
            }
        /// <summary>
        /// A non-blank name is returned unchanged. Otherwise the last-used name comes from the
        /// LastUsedProfile file in the Profiles folder, and a blank one becomes Default. Without
        /// the ask flag that name is returned without saving anything.
        /// </summary>
        internal string CheckProfileName(string profileName)
            {
            if (!string.IsNullOrWhiteSpace(profileName))
                {
                return profileName;
                }
            SetupWrapper<SetupLastUsedProfile> lastUsedProfile = new SetupWrapper<SetupLastUsedProfile>(true)
                {
                LocationType = SpecialDirs.EnumLocationType.LocalAndUserLocal,
                FilePath = Path.Combine(SetupDir, "Profiles"),
                FileName = "LastUsedProfile"
                };
            lastUsedProfile.LoadOrCreate();
            profileName = lastUsedProfile.Items.lastUsedNameOfProfile;
            if (string.IsNullOrWhiteSpace(profileName))
                {
                profileName = "Default";
                }
            if (lastUsedProfile.Items.askForNameOfProfile)
                {
                string[] existProfiles = GetAllProfiles();
                DlgSimpleComboBox dlg = new DlgSimpleComboBox()
                    {
                    TextHeader = "Vyber profilu / konfigurace uloziste",
                    TextLabel = "Existujici profily / konfigurace",
                    };
                dlg.Style = System.Windows.Forms.ComboBoxStyle.DropDown;
                dlg.ComboBoxValues = existProfiles.ToArray();
                // The combo box is editable, so a new profile name can be typed. It starts at the
                // last-used name.
                dlg.ComboBoxValueAsString = profileName;
                // Cancel ends a WPF program; elsewhere (MATLAB) the last-used profile stays.
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                    ShutdownApplication();
                    return profileName;
                    }
                profileName = dlg.ComboBoxValueAsString;
                if (string.IsNullOrWhiteSpace(profileName))
                    {
                    profileName = "Default";
                    }
                // The file is saved only when the choice differs, and a new name also gets its
                // folder so GetAllProfiles lists it next time.
                if (lastUsedProfile.Items.lastUsedNameOfProfile != profileName)
                    {
                    lastUsedProfile.Items.lastUsedNameOfProfile = profileName;
                    lastUsedProfile.Save(XmlSerialization.EnumParams.None);
                    }
                if (!existProfiles.Contains(profileName))
                    {
                    Directory.CreateDirectory(Path.Combine(SetupDir, "Profiles", profileName));
                    }
                }
            return profileName;
            }
        }


    }
