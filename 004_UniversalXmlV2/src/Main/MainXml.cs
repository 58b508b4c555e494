/*
 * Writes value objects into a directory tree of XML files, reads them back, and holds the state
 * that both directions share. Each public Save, Update or Load resets the progress counter and the
 * stop flag, sets the store mode, and hands over to ValueToXml, ValuesToXml or the ValueFromXml
 * path. A plain value becomes one XML file, with a .cmt file when it has comments. An info value
 * (HighFlag set) gets Value.xml in its folder plus an Items subfolder, and can get InfoGroups and
 * relations, all written recursively. Registered handlers receive progress every stepItems values,
 * and saves and updates finish with a report of int.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows;

// pro XmlTextWriter

using UniversalDataV3.DataStore;
using UniversalDataV3.Values;
using UniversalDataV3.Others;
using UniversalDataV3.Items;
using UniversalDataV3.Constants;
using UniversalDataV3.ValuesOthers;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.InfGroups;
using EnumDataValueType = UniversalDataV3.Constants.ConstantTypes.EnumDataValueType;

namespace UniversalXmlV2.Main
{
    internal partial class MainXml : IDataStoreXml, IDataStoreBase
    {
        #region Data - private

        /// <summary>
        /// Static, so the flag is shared by every MainXml instance; only the catch block of the
        /// load path reads it.
        /// </summary>
        static bool showExceptions = false; // soubory exceptions

        // pres delegata
        internal DelegateEventProgress delegateEventProgress = null;

        /// <summary>
        /// Counts values written or read since a public Save, Update or Load last reset it to zero.
        /// Nested children are counted as well.
        /// </summary>
        int itemProcessed = 0; // pocet zpracovanych values

        /// <summary>
        /// Progress handlers run whenever itemProcessed is a multiple of this value; zero or less
        /// disables the periodic calls.
        /// </summary>
        int stepItems = 10;        // krok volani udalosti OnEventProgress

        // pro preruseni
        bool stopRequest = false;
        /// <summary>
        /// Guards StopRequest so that another thread can ask for a stop; the loops check the field
        /// between values.
        /// </summary>
        object stopRequestLock = new object();

        // zda se jedna o ukladani nebo modifikaci
        enum EnumStoreType
        {
            Store,
            Update
        }

        /// <summary>
        /// Store rewrites every file. Update rewrites a value's XML only when ChangeData is set,
        /// and its comments only when ChangeComments is set.
        /// </summary>
        EnumStoreType storeType = EnumStoreType.Store;

        // Druh ukladani values
        Constants.EnumStoreValuesType storeValuesType = Constants.EnumStoreValuesType.ExernalBinary;

        // konverzni tabulka na typy
        Dictionary<string, EnumDataValueType> strToType = new Dictionary<string, EnumDataValueType>()
          {
            {"PrimitiveBool", EnumDataValueType.PrimitiveBool},
            {"PrimitiveByte", EnumDataValueType.PrimitiveByte},
            {"PrimitiveUInt16", EnumDataValueType.PrimitiveUInt16},
            {"PrimitiveUInt32", EnumDataValueType.PrimitiveUInt32},
            {"PrimitiveUInt64", EnumDataValueType.PrimitiveUInt64},
            {"PrimitiveInt8", EnumDataValueType.PrimitiveInt8},
            {"PrimitiveInt16", EnumDataValueType.PrimitiveInt16},
            {"PrimitiveInt32", EnumDataValueType.PrimitiveInt32},
            {"PrimitiveInt64", EnumDataValueType.PrimitiveInt64},
            {"PrimitiveSingle", EnumDataValueType.PrimitiveSingle},
            {"PrimitiveDouble", EnumDataValueType.PrimitiveDouble},
            {"PrimitiveString", EnumDataValueType.PrimitiveString},

            {"Point2DBool", EnumDataValueType.Point2DBool},
            {"Point2DByte", EnumDataValueType.Point2DByte},
            {"Point2DUInt16", EnumDataValueType.Point2DUInt16},
            {"Point2DUInt32", EnumDataValueType.Point2DUInt32},
            {"Point2DUInt64", EnumDataValueType.Point2DUInt64},
            {"Point2DInt8", EnumDataValueType.Point2DInt8},
            {"Point2DInt16", EnumDataValueType.Point2DInt16},
            {"Point2DInt32", EnumDataValueType.Point2DInt32},
            {"Point2DInt64", EnumDataValueType.Point2DInt64},
            {"Point2DSingle", EnumDataValueType.Point2DDouble},
            {"Point2DDouble", EnumDataValueType.Point2DDouble},
            {"Point2DString", EnumDataValueType.Point2DString},

            {"ListBool", EnumDataValueType.ListBool},
            {"ListByte", EnumDataValueType.ListByte},
            {"ListInt32", EnumDataValueType.ListInt32},
            {"ListInt64", EnumDataValueType.ListInt64},
            {"ListDouble", EnumDataValueType.ListDouble},
            {"ListString", EnumDataValueType.ListString},

            {"Matrix2DBool", EnumDataValueType.Matrix2DBool},
            {"Matrix2DByte", EnumDataValueType.Matrix2DByte},
            {"Matrix2DInt32", EnumDataValueType.Matrix2DInt32},
            {"Matrix2DInt64", EnumDataValueType.Matrix2DInt64},
            {"Matrix2DDouble", EnumDataValueType.Matrix2DDouble},
            {"Matrix2DString", EnumDataValueType.Matrix2DString},

            {"DateTime", EnumDataValueType.DateTime},
            {"TimeSpan", EnumDataValueType.TimeSpan},
            {"Version", EnumDataValueType.Version},

            {"GraphicsColor", EnumDataValueType.GraphicsColor},
            {"GraphicsLines", EnumDataValueType.GraphicsLines},
            {"GraphicsRect", EnumDataValueType.GraphicsRect},

            {"ItemsInfo", EnumDataValueType.ItemsInfo},
            {"DataListInfo", EnumDataValueType.DataListInfo},
            {"DataSetInfo", EnumDataValueType.DataSetInfo},

            {"DeviceInfo", EnumDataValueType.DeviceInfo},
            {"MeasureInfo", EnumDataValueType.MeasureInfo},
            {"VisitInfo", EnumDataValueType.VisitInfo},
            {"PatientInfo", EnumDataValueType.PatientInfo},
            {"DoctorInfo", EnumDataValueType.DoctorInfo}
        };
        #endregion

        #region Static properites 

        /// <summary>
        /// Static behind an instance property, so setting it anywhere affects loading for all
        /// instances.
        /// </summary>
        public static bool ShowExceptions
        {
            get { return showExceptions; }
            set { showExceptions = value; }
        }
        #endregion

        #region IDataStoreXml properties

        // delegata, pokud se nastavuje je do ni zaveseno novy delegat
        public event DelegateEventProgress OnEventProgress
        {
            // Delegate.Combine appends to the invocation list, so adding the same handler twice
            // makes it run twice for each report.
            add
            {
                delegateEventProgress = (DelegateEventProgress)Delegate.Combine(delegateEventProgress, value);
            }
            remove
            {
                delegateEventProgress = (DelegateEventProgress)Delegate.Remove(delegateEventProgress, value);
            }
        }

        /// <summary>
        /// The final int.MaxValue report from Save and Update is sent whatever this value is.
        /// </summary>
        public int StepItems
        {
            get
            {
                return stepItems;
            }
            set
            {
                stepItems = value;
            }
        }

        /// <summary>
        /// Compared against Items(path) to work out a percentage; each public entry point resets it
        /// to zero.
        /// </summary>
        public int Item
        {
            get
            {
                return itemProcessed;
            }
            set
            {
                itemProcessed = value;
            }
        }

        /// <summary>
        /// Setting true makes ValuesToXml and ValuesFromXml stop before their next value, and
        /// whatever was written or read up to then stays. Every public Save, Update and Load sets
        /// the field back to false at its start, so a stop must be requested after the call has
        /// begun.
        /// </summary>
        public bool StopRequest
        {
            get
            {
                bool requested;
                // pristup s pouzitim zamku
                lock (stopRequestLock)
                {
                    requested = stopRequest;
                }
                return requested;
            }
            set
            {
                // nastaveni s pouzitim zamku
                lock (stopRequestLock)
                {
                    stopRequest = value;
                }
            }
        }
        #endregion

        #region IDataStoreXml properties

        // druh ukladani Values, cela, odkazy, nebo externi (default)

        public Constants.EnumStoreValuesType StoreValuesType
        {
            get
            {
                return storeValuesType;
            }

            set
            {
                storeValuesType = value;
            }
        }
        #endregion

        #region IDataStoreXml methods

        // ulozeni
        public void Save(string directory, DataValueExtBase dataValueBase)
        {
            // metoda pro ukladani
            storeType = EnumStoreType.Store;

            // predam do Values - metoda DataStore

            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            // Clearing the counter and the stop flag gives each call its own progress count and
            // drops a stop left over from an earlier run.
            stopRequest = false;

            // UInt16.MaxValue means no item number: the value is written as directory/Value.xml,
            // and an info value's children go into directory itself.
            ValueToXml(directory, UInt16.MaxValue, dataValueBase, false);

            // posledni akce
            if (delegateEventProgress != null)
            {
                // int.MaxValue tells handlers that the operation has finished, which keeps it
                // distinct from any running count.
                delegateEventProgress(int.MaxValue);
            }
        }

        // ulozeni
        public void Save(string directory, DataValueExtBase dataValueBase, UInt16 number)
        {
            // metoda pro ukladani
            storeType = EnumStoreType.Store;

            // predam do Values - metoda DataStore

            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            stopRequest = false;

            // With a number, for example 5, a plain value becomes directory/V0000005.xml and an
            // info value becomes directory/V0000005/Value.xml.
            ValueToXml(directory, number, dataValueBase, false);

            // posledni akce
            if (delegateEventProgress != null)
            {
                delegateEventProgress(int.MaxValue);
            }
        }

        // ukladani pole values
        public void Save(string directory, DataValueExtBase[] dataValueBases)
        {

            // metoda pro ukladani
            storeType = EnumStoreType.Store;

            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            stopRequest = false;

            // predam do Values - metoda DataStore
            ValuesToXml(directory, string.Empty, dataValueBases);

            // posledni akce
            if (delegateEventProgress != null)
            {
                delegateEventProgress(int.MaxValue);
            }
        }

        // update (jen pokud se hodnota zmenila)
        public void Update(string directory, string fileName, DataValueExtBase dataValueBase)
        {
            // metoda pro ukladani
            storeType = EnumStoreType.Update;

            // predam do Values - metoda DataStore

            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            stopRequest = false;

            // fileName is the base name without .xml; null or empty falls back to Value.
            ValueToXml(directory, fileName, dataValueBase, false);
            // back to whole saves, so that a later AddChild writes unchanged values too
            storeType = EnumStoreType.Store;

            // posledni akce
            if (delegateEventProgress != null)
            {
                delegateEventProgress(int.MaxValue);
            }
        }

        // update (jen pokud se hodnota zmenila)
        public void Update(string directory, DataValueExtBase dataValueBase)
        {
            // metoda pro ukladani
            storeType = EnumStoreType.Update;

            // predam do Values - metoda DataStore

            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            stopRequest = false;

            // Targets the same files as Save without a number, but only changed parts are
            // rewritten. Info values still descend into all their children.
            ValueToXml(directory, UInt16.MaxValue, dataValueBase, false);
            storeType = EnumStoreType.Store;

            // posledni akce
            if (delegateEventProgress != null)
            {
                delegateEventProgress(int.MaxValue);
            }
        }

        // update (jen pokud se hodnota zmenila)
        public void Update(string directory, DataValueExtBase[] dataValueBases)
        {
            // metoda pro ukladani
            storeType = EnumStoreType.Update;

            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            stopRequest = false;

            // predam do Values - metoda DataStore
            ValuesToXml(directory, string.Empty, dataValueBases);
            storeType = EnumStoreType.Store;

            // posledni akce
            if (delegateEventProgress != null)
            {
                delegateEventProgress(int.MaxValue);
            }
        }

        // nacteni
        public DataValueExtBase Load(string directory, bool all)
        {
            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            // A null name makes ValueFromXml read directory/Value.xml.
            stopRequest = false;

            // predam do Values - metoda DataStore
            return ValueFromXml(directory, null, all);
        }

        // nacteni
        public DataValueExtBase Load(string directory, string fileName, bool all)
        {
            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            stopRequest = false;

            // predam do Values - metoda DataStore
            return ValueFromXml(directory, fileName, all);
        }

        // nacteni podle numeru
        public DataValueExtBase Load(string directory, UInt16 number, bool all)
        {
            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            // Looks for directory/V{number:D7}/Value.xml, the layout ValueToXml uses for an info
            // value saved with that number; for example, 12 gives V0000012/Value.xml.
            stopRequest = false;

            // Values
            directory = Path.Combine(directory, string.Format("V{0:D7}", number));

            // predam do Values - metoda DataStore
            return ValueFromXml(directory, null, all);
        }

        // nacteni list values
        public List<DataValueExtBase> LoadMany(string directory, bool all)
        {
            // inicializace pro kontrolu prerusovani
            itemProcessed = 0;
            // Returns the values of directory in file-name order, with fewer entries if a stop is
            // requested or some entries fail to load.
            stopRequest = false;

            // predam do Values - metoda DataStore
            return ValuesFromXml(directory, all);
        }

        // slouzi pro vypocet procenta zpracovani
        public int Items(string path)
        {
            // Counts every .xml file in path and, through recursion, in all subfolders; for
            // example, 3 files at the top and 2 under Items give 5.
            int count = Directory.GetFiles(path, "*.xml").Length;

            string[] directorys = Directory.GetDirectories(path);

            foreach (string dir in directorys)
            {
                count += Items(dir);
            }

            return count;
        }

        // slouzi pro vypocet dircetory z KeyString
        public string GetChildDirectory(string dir, UInt32 number)
        {
            // Produces dir/Items/V{number:D7}; for example, 12 gives Items/V0000012. D7 pads to at
            // least seven digits, and larger numbers just get more digits.
            string directory = Path.Combine(dir, "Items");
            directory = Path.Combine(directory, string.Format("V{0:D7}", number));

            return directory;
        }

        #endregion

        #region private methods

        // ulozeni list Values
        public void ValuesToXml(string directory, string subDir, DataValueExtBase[] dataValueExtBases)
        {
            // The loop index doubles as each value's file number, so element 0 is saved as
            // V0000000.
            UInt16 itemNumber;

            // An empty subDir writes straight into directory; otherwise the subfolder (Items or a
            // group name) is created if needed.
            if (subDir != string.Empty)
            {
                // pouze pokud je subDir
                directory = Path.Combine(directory, subDir);

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }

            // zpracovani pole
            for (itemNumber = 0; itemNumber < dataValueExtBases.Length; itemNumber++)
            {
                // kontrola prerusovani              
                if (stopRequest)
                {
                    // A stop keeps the values already written and skips the rest.
                    return;
                }

                // Each element goes through the numbered overload, which decides per element
                // between a file and a folder.
                ValueToXml(directory, itemNumber, dataValueExtBases[itemNumber], false);
            }

        }

        // ulozeni v XML
        public string ValueToXml(string directory, UInt16 item, DataValueExtBase dataValueBase, bool onlyThis)
        {
            string valueName = "Value";


            // For an info value the number names a folder and the XML inside it is still
            // Value.xml; for any other value it names the file itself. Item 3 gives
            // V0000003/Value.xml versus V0000003.xml, and the load path accepts both forms.
            if (item != UInt16.MaxValue)
            {
                // zda se ukladaji vsechny hodnoty nebo jen tato
                if ((dataValueBase.DataValueType & EnumDataValueType.HighFlag) != 0)
                {
                    directory = Path.Combine(directory, string.Format("V{0:D7}", item));

                    // CreateDirectory does nothing when the folder already exists, so repeated
                    // saves reuse it.
                    Directory.CreateDirectory(directory);
                }
                else
                {
                    valueName = string.Format("V{0:D7}", item);
                }
            }

            return ValueToXml(directory, valueName, dataValueBase, onlyThis);
        }

        // ulozeni v XML
        public string ValueToXml(string directory, string valueName, DataValueExtBase dataValueBase, bool onlyThis)
        {
           
            XmlTextWriter xmlW = null;

            string fileName;
            string commentFileName;

            if (string.IsNullOrEmpty(valueName))
            {
                valueName = "Value";
            }

            // This path is returned even when Update mode leaves the file untouched.
            fileName = Path.Combine(directory, valueName + ".xml");

            // otevreni souboru pro XML Writer, pokud se jedna o ukladani, nebo o aktualizaci a Value se zmenila
            if (storeType == EnumStoreType.Store || (storeType == EnumStoreType.Update && dataValueBase.ChangeData))
            {
                // Opening the writer replaces any earlier file. In Update mode an unchanged value
                // keeps its existing file: xmlW stays null and every write guarded below is
                // skipped.
                xmlW = new XmlTextWriter(fileName, null);
            }

            // uloha pro item
            if (xmlW != null)
            {
                xmlW.Formatting = Formatting.Indented;

                // Header root
                xmlW.WriteStartDocument();

                // Header
                xmlW.WriteStartElement("DataValue" + dataValueBase.DataValueType);

                // Header order is the root DataValue plus the type name, then ValueType and
                // UserIdent, exactly the sequence ValueFromXml reads back.
                xmlW.WriteElementString("ValueType", dataValueBase.DataValueType.ToString());
                xmlW.WriteElementString("UserIdent", dataValueBase.UserIdent);

                // Base fields follow the header, in the order DataValueBaseXml.FromXml expects.
                UniversalXmlV2.Values.DataValueBaseXml.ToXml(xmlW, dataValueBase);
            }

            // pokud nevraci item
            if ((dataValueBase.DataValueType & EnumDataValueType.HighFlag) != 0)
            {
                // Info values are handled whether or not their own XML was written, so an Update
                // still reaches changed children, groups and relations.
                UniversalDataV3.ValuesInfos.DataValueInfoHighBase dataValueEx = (UniversalDataV3.ValuesInfos.DataValueInfoHighBase)dataValueBase;

                // InfoGroups
                if (dataValueEx.IsInfoGroups)
                {
                    // Groups and relations are written into the value's own folder, beside
                    // Value.xml.
                    ToXmlInfoGroups(directory, dataValueEx.InfoGroups);
                }

                // Relations
                if (dataValueEx.IsRelations)
                {
                    UniversalXmlV2.Others.Relations.ToXml(directory, dataValueEx.Relations);
                }

                // Items
                ValuesToXml(directory, "Items", dataValueEx.ItemsAllBase.ToArray());
            }
            else
            {
                // pokud se ma zapsat
                if (xmlW != null)
                { 
                    // Only the low type bits choose the serializer.
                    switch (dataValueBase.DataValueType & EnumDataValueType.PrimitiveMask)
                    {
                        // PRIMITIVE
                        case EnumDataValueType.PrimitiveBase:
                            UniversalXmlV2.Values.DataValuePrimitiveXml.ToXml(xmlW, (DataValuePrimitiveBase)dataValueBase);
                            break;

                        // POINT 2D
                        case EnumDataValueType.Point2DBase:
                            UniversalXmlV2.Values.DataValuePoint2DXml.ToXml(xmlW, (DataValuePoint2DBase)dataValueBase);
                            break;

                        // LISTS
                        case EnumDataValueType.List:
                            DataValueListBase dataValueLists = (DataValueListBase)dataValueBase;
                            UniversalXmlV2.Values.DataValueListXml.ToXml(xmlW, dataValueLists);
                            // DataTo gets the folder, the value name and storeValuesType, so the
                            // element data is stored according to the chosen mode, next to the XML
                            // file.
                            UniversalXmlV2.Values.DataValueListXml.DataTo(directory, valueName, xmlW, dataValueLists, storeValuesType);
                            break;

                        // MATRIX
                        case EnumDataValueType.Matrix2D:
                            DataValueMatrix2DBase dataValueMatrix = (DataValueMatrix2DBase)dataValueBase;
                            UniversalXmlV2.Values.DataValueMatrixXml.ToXml(xmlW, dataValueMatrix);
                            UniversalXmlV2.Values.DataValueMatrixXml.DataTo(directory, valueName, xmlW, dataValueMatrix, storeValuesType);
                            break;

                        // DATETIME
                        case EnumDataValueType.DateTime:
                            DataValueDateTime dataValueDateTime = (DataValueDateTime)dataValueBase;
                            UniversalXmlV2.Values.DataValueDateTimeXml.ToXml(xmlW, dataValueDateTime);
                            break;

                        // TIMESPAN
                        case EnumDataValueType.TimeSpan:
                            DataValueTimeSpan dataValueTimeSpan = (DataValueTimeSpan)dataValueBase;
                            UniversalXmlV2.Values.DataValueTimeSpanXml.ToXml(xmlW, dataValueTimeSpan);
                            break;

                        // VERSION
                        case EnumDataValueType.Version:
                            DataValueVersion dataValueVersion = (DataValueVersion)dataValueBase;
                            UniversalXmlV2.Values.DataValueVersionXml.ToXml(xmlW,dataValueVersion);
                            break;

                        // GRAPHICS
                        case EnumDataValueType.Graphics:
                            UniversalXmlV2.Values.DataValueGraphicsXml.ToXml(xmlW, (UniversalDataV3.ValuesGraphics.DataValueGraphicsBase)dataValueBase);
                            break;

                        default:
                            // For an unknown family a message box is shown, and the file is closed
                            // below holding only the header and base fields.
                            MessageBox.Show("Tato trida nema zaznam o prevodu do XML\n" + dataValueBase.GetType().ToString(),
                                "!!! DataToFromXml.dll - ToXml !!!");
                            break;
                    }
                }
            }

            // zavreni a ulozeni xml
            if (xmlW != null)
            {
                // WriteEndElement closes the DataValue root, and Close flushes the file to disk.
                xmlW.WriteEndElement();
                xmlW.WriteEndDocument();
                xmlW.Close();
            }

            // ulozeni komentaru
            if (storeType == EnumStoreType.Store || (storeType == EnumStoreType.Update && dataValueBase.ChangeComments))
            {
                // When comments are present they go to valueName.cmt beside the XML.
                if (dataValueBase.IsComments)
                {
                    UniversalXmlV2.Others.Comments.ToXml(directory, valueName, dataValueBase.Comments);
                }
                else
                {
                    // Only Update removes an existing .cmt once the value no longer has comments.
                    if (storeType == EnumStoreType.Update)
                    {
                        // pokud se jedna o update a prva hodnota je null a soubor existuje, smazu ho
                        
                        commentFileName = Path.Combine(directory, valueName + ".cmt");
                        if (File.Exists(commentFileName))
                        {
                            File.Delete(commentFileName);
                        }

                    }
                }
            }

            // nastaveni priznaku ulozeni (ChangeData je nastaveno v DataValueStore)
            dataValueBase.ChangeGlobal = false;

            // naplneni nove hodnoty prirustku
            itemProcessed++;

            // pokud je nastaveno volani udalosti, volani pokud je prekrocen interval nebo nastala konecna udalost
            if (stepItems > 0)
            {
                // Same progress rule as loading; the default of 10 reports at 10, 20, 30 and so
                // on.
                if (itemProcessed % stepItems == 0)
                {
                    if (delegateEventProgress != null)
                    {
                        delegateEventProgress(itemProcessed);
                    }
                }
            }

            // ChangeGlobal has been cleared by this point, even when Update skipped the write.
            return fileName;
        }

        // ulozeni group list values
        public void ToXmlInfoGroups(string directory, InfoGroups infoGroups)
        {

            string directoryInfoGroups;

            // An empty collection writes nothing and creates no InfoGroups folder, which
            // FromXmlInfoGroups then reports as null.
            if (infoGroups.CountTotal == 0)
            {
                return;
            }
            

            // root Information
            directoryInfoGroups = Path.Combine(directory, "InfoGroups");

            if (!Directory.Exists(directoryInfoGroups))
            {
                Directory.CreateDirectory(directoryInfoGroups);
            }

            foreach (InfoGroup infoGroup in infoGroups.GetAll())
            {
                // Each group becomes InfoGroups/<Name>/ with its values numbered from V0000000
                // upward, the layout FromXmlInfoGroups reads back.
                ValuesToXml(directoryInfoGroups, infoGroup.Name, infoGroup.ItemsAllBase);
            }
        }

        // nacteni group list values
        public InfoGroup[] FromXmlInfoGroups(string directory, bool all)
        {
            List<InfoGroup> infoGroupsList;
            string[] fileNames;
            InfoGroup infoGroup;

            // pokud neexistuje, vracim null
            if (!Directory.Exists(Path.Combine(directory, "InfoGroups")))
            {
                // A missing folder gives null, whereas a folder with no subfolders gives an empty
                // array.
                return null;
            }

            infoGroupsList = new List<InfoGroup>();

            // GetDirectories guarantees no order and none is imposed here, so groups can come back
            // in a different order than they were saved.
            fileNames = Directory.GetDirectories(Path.Combine(directory, "InfoGroups"));

            foreach (string fileName in fileNames)
            {
                // The folder name, dots included, becomes the group name.
                infoGroup = new InfoGroup(Path.GetFileName(fileName));

                // Values in each group folder load through ValuesFromXml, in file-name order.
                infoGroup.Items.AddRange(ValuesFromXml(fileName, all).ToArray());

                infoGroupsList.Add(infoGroup);
            }

            return infoGroupsList.ToArray();
        }

        #endregion
    }
}
