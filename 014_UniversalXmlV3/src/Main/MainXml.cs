/*
 * Reads and writes a tree of data values as XML files on disk. Each value is an element named "DV"
 * plus its type name, with an optional UsrId attribute. A value whose type has IsAnyType bits is a
 * directory holding its own Value.xml, an InfoGroups folder, relations and an Items folder of
 * numbered children; any other value is a single V-numbered .xml file with optional extra data
 * beside it. The Save, Update and Load entry points reset the shared progress counter and stop
 * flag, then recurse through ValueToXml/ValuesToXml or ValueFromXml/ValuesFromXml. The storeType
 * field decides whether every file is rewritten or only changed ones, and progress callbacks fire
 * every stepItems values and once with Int32.MaxValue when a save or update ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using UniversalDataV3.Constants;
using UniversalDataV3.DataStore;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Others;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.Items;
using System.Windows;

namespace UniversalXmlV3.Main
{
    /// <summary>
    /// библиотека предназначена для загрузки данных из XML
    /// </summary>
    internal class MainXml : IDataStoreXml
    {

        /// <summary>
        /// Loads the values stored side by side in one directory, recursing into containers through
        /// ValueFromXml, and returns them in number order.
        /// </summary>
        internal List<DataValueExtBase> ValuesFromXml(string directory, bool all)
        {
            string[] names = Directory.GetFileSystemEntries(directory, "V???????.*");
            // The numbers are zero-padded to seven digits, so string order matches number order:
            // V0000002 sorts before V0000010.
            Array.Sort(names);
            List<DataValueExtBase> list = new List<DataValueExtBase> ();
            DataValueExtBase dataValueExtBase = null;
            foreach (string name in names)
            {
                // The stop flag is checked before each entry, so a stop returns the values loaded
                // so far as a partial list.
                if (stopRequest) return list;
                dataValueExtBase = null;
                // An entry with the .xml extension is a plain value file, an entry with no
                // extension is a container directory, and entries with any other extension are
                // skipped here.
                if (Path.HasExtension(name))
                {
                    if (Path.GetExtension(name) == ".xml")
                    {
                        // For dir\V0000003.xml this becomes ValueFromXml(dir, "V0000003", all).
                        dataValueExtBase = ValueFromXml(Path.GetDirectoryName (name), Path.GetFileNameWithoutExtension (name), all);
                    }
                }
                else
                {
                    // For a container folder dir\V0000004 the empty name turns into "Value", so
                    // dir\V0000004\Value.xml is read.
                    dataValueExtBase = ValueFromXml(name, string.Empty, all);
                }
                // A null result, from a missing file or a caught exception, is dropped, so a list
                // position need not equal the stored number.
                if (dataValueExtBase != null) list.Add(dataValueExtBase);
            }
            return list;
        }

        /// <summary>
        /// Reads one value from directory\fileName.xml: base fields, then container parts or the
        /// type-specific part, then comments. Returns null when the file is missing or when
        /// anything throws.
        /// </summary>
        internal DataValueExtBase ValueFromXml(string directory, string fileName, bool all)
        {
            try
            {
                DataValueExtBase dataValue = null;
                // A null or empty name means the container file Value.xml.
                if (fileName == null || fileName == string.Empty) fileName = "Value";
                if (!File.Exists(System.IO.Path.Combine(directory, fileName + ".xml"))) return null;
                using (XmlTextReader xmlTextReader = new XmlTextReader (System.IO.Path.Combine(directory, fileName + ".xml")))
                {
                    // With no resolver, external entities and DTDs named in the file are not
                    // fetched.
                    xmlTextReader.XmlResolver = null;
                    xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
                    // The first Read lands on the XML declaration that ValueToXml writes, and the
                    // second on the root element, because whitespace nodes are skipped.
                    xmlTextReader.Read();
                    xmlTextReader.Read();
                    string str = xmlTextReader.Name;
                    // The root name is "DV" plus the enum name, so stripping two characters leaves
                    // the type, e.g. "DVMatrixDouble" gives "MatrixDouble".
                    str = str.Remove(0, "DV".Length);
                    ConstantTypes.EnumDataValueType edt = (ConstantTypes.EnumDataValueType)Enum.Parse(typeof(ConstantTypes.EnumDataValueType), str);
                    xmlTextReader.MoveToFirstAttribute();
                    string strDataValueType = xmlTextReader.GetAttribute("UsrId", "");
                    // A missing UsrId attribute is read as an empty user id, the same as one that
                    // ValueToXml left out because it was blank.
                    if (strDataValueType == null)
                    {
                        strDataValueType = string.Empty;
                    }
                    // The concrete class is looked up by type and user id first, then by type
                    // alone. If both give null, the next line throws and the catch below returns
                    // null.
                    dataValue= TableOfClasses.GetInstance(edt, strDataValueType);
                    if (dataValue == null)
                    {
                        dataValue= TableOfClasses.GetInstance(edt, string.Empty);
                    }
                    dataValue.DataValueType = edt;
                    dataValue.UserIdent = strDataValueType;
                    // Base fields are read before any type-specific part, in the order ValueToXml
                    // writes them, because the reader only moves forward.
                    UniversalXmlV3.Values.DataValueBaseXml.FromXml(xmlTextReader, dataValue);
                    // IsAnyType bits mark a container value, one stored as a directory with its
                    // own subfolders.
                    if ((dataValue.DataValueType & ConstantTypes.EnumDataValueType.IsAnyType) != 0)
                    {
                        DataValueInfoHighBase dataValueHigh = (DataValueInfoHighBase)dataValue;
                        // Info groups come from the InfoGroups subfolder and are always loaded in
                        // full, since true is passed whatever the caller's all flag is.
                        InfoGroup[] infoGroups = FromXmlInfoGroups(directory, true);
                        if (infoGroups != null && infoGroups.Length > 0)
                        {
                            dataValueHigh.InfoGroups.AddRange(infoGroups);
                        }
                        // Children in the Items subfolder are loaded recursively only when all is
                        // set; otherwise ItemsAllBase is left as the class created it.
                        if (all)
                        {
                            List<DataValueExtBase> list = ValuesFromXml(Path.Combine(directory, "Items"), all);
                            dataValueHigh.ItemsAllBase = list.ToArray();
                        }
                        if (all)
                        {
                            UniversalDataV3.Relations.Relation[] relations = Relation.Relations.FromXml(directory);
                            if (relations != null && relations.Length > 0)
                            {
                                dataValueHigh.Relations.All = relations;
                            }
                        }
                    }
                    else
                    {
                        // The default block exists only for values with ValueNames, and it
                        // precedes the type-specific part, as on writing.
                        if (dataValue.ValueNames != null)
                        {
                            Values.DataValueDefaultXml.FromXml(xmlTextReader, dataValue);
                        }
                        // For Image, IntList, MatrixDouble, ImageBitesList and
                        // DataValueBitmapImage the header comes from the XML and DataFrom then
                        // reads the bulk data by directory and file name. The ListTime types and
                        // Graphics are read from the XML alone, and Binary and String have nothing
                        // beyond the base fields.
                        switch (dataValue.DataValueType & ConstantTypes.EnumDataValueType.PrimitiveMask)
                        {
                            case ConstantTypes.EnumDataValueType.Image:
                                DataValueFieldBase dataValueField = (DataValueFieldBase)dataValue;
                                Values.DataValueFieldXml.FromXml(xmlTextReader, dataValueField);
                                Values.DataValueFieldXml.DataFrom(directory, fileName, xmlTextReader, dataValueField);
                                break;
                            case ConstantTypes.EnumDataValueType.IntList:
                                DataValueListBase dataValueList = (DataValueListBase)dataValue;
                                Values.DataValueListXml.FromXml(xmlTextReader, dataValueList);
                                Values.DataValueListXml.DataFrom(directory, fileName, xmlTextReader, dataValueList);
                                break;
                            case ConstantTypes.EnumDataValueType.ListTimeDouble:
                            case ConstantTypes.EnumDataValueType.ListTimeFloat:
                            case ConstantTypes.EnumDataValueType.ListTimeInt:
                            case ConstantTypes.EnumDataValueType.ListTimeLong:
                            case ConstantTypes.EnumDataValueType.ListTimeShort:
                            case ConstantTypes.EnumDataValueType.ListTimeByte:
                                Values.DataValueListITimeValuesXml.FromXml(xmlTextReader, (DataValueItemsAnyValueBase)dataValue);
                                break;
                            case ConstantTypes.EnumDataValueType.MatrixDouble:
                                DataValueMatrix2DBase dataValueMatrix2D = (DataValueMatrix2DBase)dataValue;
                                Values.DataValueMatrixXml.FromXml(xmlTextReader, dataValueMatrix2D);
                                Values.DataValueMatrixXml.DataFrom(directory, fileName, xmlTextReader, dataValueMatrix2D);
                                break;
                            case ConstantTypes.EnumDataValueType.ImageBitesList:
                                DataValueImageBytes dataValueListImagesBites = (DataValueImageBytes)dataValue;
                                   Values.DataValueImageBytesXml.FromXml(xmlTextReader, dataValueListImagesBites);
                                Values.DataValueImageBytesXml.DataFrom(directory, fileName, xmlTextReader, dataValueListImagesBites);
                                break;
                            case ConstantTypes.EnumDataValueType.DataValueBitmapImage:
                                DataValueBitmapImage dataValueBitmapImage = (DataValueBitmapImage)dataValue;
                                Values.DataValueBitmapImageXml.FromXml(xmlTextReader, dataValueBitmapImage);
                                Values.DataValueBitmapImageXml.DataFrom(directory, fileName, xmlTextReader, dataValueBitmapImage);
                                break;
                            case ConstantTypes.EnumDataValueType.Graphics:
                                DataValueGraphicsBase dataValueGraphics=(DataValueGraphicsBase)dataValue;
                                 Values.DataValueGraphicsXml.FromXml(xmlTextReader, dataValueGraphics);
                                break;
                            case ConstantTypes.EnumDataValueType.Binary:
                                break;
                            case ConstantTypes.EnumDataValueType.String:
                                break;
                        }
                    }
                }
                // Comments live in a .cmt file beside the .xml file with the same name.
                if (File.Exists(System.IO.Path.Combine(directory, fileName + ".cmt")))
                {
                    Comment.Comments.FromXml(directory, fileName, dataValue.Comments);
                }
                // Every value read, children and info group members included, counts once. With
                // stepItems 10 the callback fires at 10, 20, 30 and so on, and a stepItems of zero
                // or less turns it off.
                itemProcessed++;
                if (stepItems > 0)
                {
                    if (itemProcessed % stepItems == 0)
                    {
                        if (delegateEventProgress != null)
                        {
                            delegateEventProgress(itemProcessed);
                        }
                    }
                }
                // Cleared after reading, as ValueToXml does after writing, so a freshly loaded
                // value leaves with ChangeGlobal false.
                dataValue.ChangeGlobal = false;
                return dataValue;
            }
            catch (Exception e)
            {
                // The full exception text is shown in a message box and null is returned, so
                // ValuesFromXml leaves this value out and the rest of the load goes on.
                MessageBox.Show(e.ToString(), "!!! FromXml - ValueFromXml !!!");
                return null;
            }
        }

        /// <summary>
        /// Handlers are combined into the delegateEventProgress field, and every callback in this
        /// class is raised through that field.
        /// </summary>
        public event DelegateEventProgress OnEventProgress
        {
            add { delegateEventProgress = (DelegateEventProgress)Delegate.Combine(delegateEventProgress, value); }
            remove { delegateEventProgress = (DelegateEventProgress)Delegate.Remove(delegateEventProgress, value); }
        }

        /// <summary>
        /// Null when nobody is subscribed, which is why every call site checks it before invoking.
        /// </summary>
        internal DelegateEventProgress delegateEventProgress = null;

        /// <summary>
        /// Counts values read or written since the last entry point reset it to zero.
        /// </summary>
        private int itemProcessed = 0;
        /// <summary>
        /// количество данных,достигнув которого будет инициировано событие о шаге выполнения
        /// </summary>
        private int stepItems = 10;
        public int StepItems
        {
            get { return stepItems; }
            set { stepItems = value; }
        }

        /// <summary>
        /// Gives read and write access to the running counter, which each Save, Update and Load
        /// entry point also resets.
        /// </summary>
        public int Item
        {
            get { return itemProcessed; }
            set { itemProcessed = value; }
        }

        /// <summary>
        /// ValuesFromXml and ValuesToXml check this field before each entry and return early when
        /// it is true; every Save, Update and Load entry point sets it back to false.
        /// </summary>
        private bool stopRequest = false;
        private Object stopRequestLock = new Object();
        public bool StopRequest
        {
            get
            {
                // lockTaken is true only once Monitor.Enter has acquired the lock, so Exit is
                // called only for a lock that is actually held.
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(stopRequestLock, ref lockTaken);
                    return stopRequest;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(stopRequestLock);
                }
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(stopRequestLock, ref lockTaken);
                    stopRequest = value;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(stopRequestLock);
                }
            }
        }

        /// <summary>
        /// Passed unchanged to each DataTo writer when values with separately stored data are
        /// saved; it starts out as ExtBin.
        /// </summary>
        Constants.EnumStoreValuesType storeValuesType = Constants.EnumStoreValuesType.ExtBin;
        public Constants.EnumStoreValuesType StoreValuesType
        {
            get { return storeValuesType; }
            set { storeValuesType = value; }
        }


        /// <summary>
        /// 0xFFFF means unnumbered, so the value is written as directory\Value.xml and a
        /// container's subfolders go straight into directory.
        /// </summary>
        public void Save(string directory, DataValueExtBase dataValueBase)
        {
            // Store mode writes every file whatever the change flags say.
            storeType = EnumStoreType.Store;
            itemProcessed = 0;
            stopRequest = false;
            ValueToXml(directory, 0xFFFF, dataValueBase,false);
            if (delegateEventProgress != null)
            {
                // Int32.MaxValue marks the end of the operation, as distinct from the running
                // counts reported along the way.
                delegateEventProgress(Int32.MaxValue);
            }
        }
        /// <summary>
        /// With number 5, a container goes to directory\V0000005\Value.xml and a plain value to
        /// directory\V0000005.xml.
        /// </summary>
        public void Save(string directory, DataValueExtBase dataValueBase, ushort number)
        {
            storeType = EnumStoreType.Store;
            itemProcessed = 0;
            stopRequest = false;
            ValueToXml(directory, number, dataValueBase,false);
            if (delegateEventProgress != null)
            {
                delegateEventProgress(Int32.MaxValue);
            }
        }

        /// <summary>
        /// Each array element is saved into directory under its index, so the first is V0000000.
        /// </summary>
        public void Save(string directory, DataValueExtBase[] dataValueBases)
        {
            storeType = EnumStoreType.Store;
            itemProcessed = 0;
            stopRequest = false;
            ValuesToXml(directory, string.Empty, dataValueBases);
            if (delegateEventProgress != null)
            {
                delegateEventProgress(Int32.MaxValue);
            }
        }

        /// <summary>
        /// The value is written as directory\fileName.xml, or as Value.xml when fileName is null or
        /// empty.
        /// </summary>
        public void Save(string directory, string fileName, DataValueExtBase dataValueBase)
        {
            storeType = EnumStoreType.Store;
            itemProcessed = 0;
            stopRequest = false;
            ValueToXml(directory, fileName, dataValueBase, false);
            if (delegateEventProgress != null)
            {
                delegateEventProgress(Int32.MaxValue);
            }
        }

        /// <summary>
        /// Update mode rewrites a value's .xml only when ChangeData is set and its comments only
        /// when ChangeComments is set, but it still walks every container to reach changed
        /// children. storeType is put back to Store afterwards.
        /// </summary>
        public void Update(string directory, string fileName, DataValueExtBase dataValueBase)
        {
            storeType = EnumStoreType.Update;
            itemProcessed = 0;
            stopRequest = false;
            ValueToXml(directory, fileName, dataValueBase,false);
            storeType = EnumStoreType.Store;
            if (delegateEventProgress != null)
            {
                delegateEventProgress(Int32.MaxValue);
            }
        }

        /// <summary>
        /// Same as Update with a file name, but unnumbered, so the value goes to
        /// directory\Value.xml.
        /// </summary>
        public void Update(string directory, DataValueExtBase dataValueBase)
        {
            storeType = EnumStoreType.Update;
            itemProcessed = 0;
            stopRequest = false;
            ValueToXml(directory, 0xFFFF, dataValueBase, false);
            storeType = EnumStoreType.Store;
            if (delegateEventProgress != null)
            {
                delegateEventProgress(Int32.MaxValue);
            }
        }

        /// <summary>
        /// Updates an array of values stored under their indexes, as the matching Save overload
        /// wrote them.
        /// </summary>
        public void Update(string directory, DataValueExtBase[] dataValueBases)
        {
            storeType = EnumStoreType.Update;
            itemProcessed = 0;
            stopRequest = false;
            ValuesToXml(directory, string.Empty, dataValueBases);
            storeType = EnumStoreType.Store;
            if (delegateEventProgress != null)
            {
                delegateEventProgress(Int32.MaxValue);
            }
        }

        /// <param name="all">в случае загрузки дерева требуется загрузка всего :
        /// в данных содержатсмя нижестоящие в дереве данные и инф-рарции </param>
        public DataValueExtBase Load(string directory, bool all)
        {
            itemProcessed = 0;
            stopRequest = false;
            return ValueFromXml(directory, null, all);
        }

        /// <param name="all">В случае загрузки дерева требуется загрузка всего: в данных содержатсмя нижестоящие в дереве данные и инф-рарции </param>
        public DataValueExtBase Load(string directory, string fileName, bool all)
        {
            itemProcessed = 0;
            stopRequest = false;
            return ValueFromXml(directory, fileName, all);
        }

        /// <param name="all">В случае загрузки дерева требуется загрузка всего: в данных содержатсмя нижестоящие в дереве данные и инф-рарции </param>
        public DataValueExtBase Load(string directory, UInt16 number, bool all)
        {
            itemProcessed = 0;
            stopRequest = false;
            directory = System.IO.Path.Combine(directory, string.Format("V{0:D7}", number));
            return ValueFromXml(directory, null, all);
        }

        /// <param name="all">В случае загрузки дерева требуется загрузка всего: в данных содержатсмя нижестоящие в дереве данные и инф-рарции </param>
        public List<DataValueExtBase> LoadMany(string directory, bool all)
        {
            itemProcessed = 0;
            stopRequest = false;
            return ValuesFromXml(directory, all);
        }

        /// <summary>
        /// Counts every .xml file in path and, recursively, in all of its subdirectories.
        /// </summary>
        public int Items(string path)
        {
            int numbers = Directory.GetFiles(path, "*.xml").Length;
            foreach (string _path in Directory.GetDirectories(path))
            {
                numbers += Items(_path);
            }
            return numbers;
        }

        /// <summary>
        /// For number 12 this gives dir\Items\V0000012, the folder ValueToXml creates for a
        /// container child numbered 12.
        /// </summary>
        public string GetChildDirectory(string dir, uint number)
        {
            string directory = Path.Combine(dir, "Items");
            directory = Path.Combine(directory, string.Format("V{0:D7}", number));
            return directory;
        }

        /// <summary>
        /// A non-empty subDir is created under directory if it is missing, and each element is
        /// written there with its array index as its number.
        /// </summary>
        public void ValuesToXml(string directory, string subDir, DataValueExtBase[] dataValueExtBases)
        {
            if (subDir != string.Empty)
            {
                directory = Path.Combine(directory, subDir);
                if (Directory.Exists(directory) == false)
                {
                    Directory.CreateDirectory(directory);
                }
            }
            for (UInt16 i = 0; i < dataValueExtBases.Length; i++)
            {
                // Checked before each element, so a stop leaves the values already written on
                // disk.
                if (stopRequest) return;
                ValueToXml(directory, i, dataValueExtBases[i],false);
            }
        }

        /// <summary>
        /// cохранить элемент данных
        /// создаётся внутри папка, сохраняется элемент данных
        /// если индекс 0xFFFF, то не создаётся внутренняя папка
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="item"></param>
        /// <param name="dataValueBase"></param>
        public string ValueToXml(string directory, UInt16 item, DataValueExtBase dataValueBase, bool onlyThis)
        {
            // Turns a number into a location: 0xFFFF keeps the name Value with no subfolder, a
            // container gets a V{item:D7} folder, and a plain value gets the file name V{item:D7}.
            // Returns the path of the written .xml file.
            string valueName = "Value";
            if (item != 0xFFFF)
            {
                if ((dataValueBase.DataValueType & ConstantTypes.EnumDataValueType.IsAnyType) != 0)
                {
                    directory = Path.Combine(directory, string.Format("V{0:D7}", item));
                    // CreateDirectory does nothing when the folder already exists, so saving over
                    // an earlier tree is allowed.
                    Directory.CreateDirectory(directory);
                }
                else
                {
                    // With item 3 this gives V0000003, which becomes V0000003.xml inside
                    // directory.
                    valueName = string.Format("V{0:D7}", item);
                }
            }
            return ValueToXml(directory, valueName, dataValueBase,onlyThis);
        }

        /// <summary>
        /// cохранить элемент данных в указанном виде
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="valueName"></param>
        /// <param name="dataValueBase"></param>
        public string ValueToXml(string directory, string valueName, DataValueExtBase dataValueBase, bool onlyThis)
        {
            // Returns the path of the .xml file even when Update mode leaves that file untouched.
            if (string.IsNullOrEmpty(valueName))
            {
                valueName = "Value";
            }
            string pathName = System.IO.Path.Combine(directory, valueName + ".xml");
            XmlTextWriter xmlTextWriter = null;

            // A writer is opened only in Store mode or for a changed value in Update mode, and
            // opening it replaces any existing file. With no writer, the XML parts below are
            // skipped.
            if (storeType == EnumStoreType.Store ||
                (storeType == EnumStoreType.Update && dataValueBase.ChangeData))
            {
                xmlTextWriter = new XmlTextWriter(pathName, null);
            }
            if (xmlTextWriter != null)
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.WriteStartDocument();
                // The root name is the type name with "DV" in front, which ValueFromXml strips off
                // again to choose the class.
                xmlTextWriter.WriteStartElement("DV" + dataValueBase.DataValueType.ToString());
                // A null or blank user id is left out rather than written as an empty attribute.
                if (!string.IsNullOrWhiteSpace(dataValueBase.UserIdent))
                {
                    xmlTextWriter.WriteAttributeString("UsrId", dataValueBase.UserIdent);
                }
                UniversalXmlV3.Values.DataValueBaseXml.ToXml(xmlTextWriter, dataValueBase);
            }
            // A container's own file holds only the base fields. Its info groups, relations and
            // children are written even when its own XML was skipped, so changed descendants are
            // still saved in Update mode.
            if ((dataValueBase.DataValueType & ConstantTypes.EnumDataValueType.IsAnyType) != 0)
            {
                DataValueInfoHighBase dataValueHigh = (DataValueInfoHighBase)dataValueBase;
                if (dataValueHigh.IsInfoGroups)
                {
                    // Info groups go to the InfoGroups subfolder of the container's directory.
                    ToXmlInfoGroups(directory, dataValueHigh.InfoGroups);
                }
                if (dataValueHigh.IsRelations)
                {
                    Relation.Relations.ToXml(directory, dataValueHigh.Relations);
                }
                // Children are written into the Items subfolder, numbered from 0 in ItemsAllBase
                // order.
                ValuesToXml(directory, "Items", dataValueHigh.ItemsAllBase.ToArray());
            }
            else
            {
                if (xmlTextWriter != null)
                {
                    // Written before the type-specific part so that ValueFromXml can read both in
                    // one forward pass.
                    if (dataValueBase.ValueNames != null)
                    {
                        Values.DataValueDefaultXml.ToXml(xmlTextWriter, dataValueBase);
                    }
                    // The same type cases as in ValueFromXml: the header goes into the XML, and
                    // DataTo writes the bulk data by directory and valueName using
                    // storeValuesType. ListTime and Graphics values stay inside the XML.
                    switch (dataValueBase.DataValueType & ConstantTypes.EnumDataValueType.PrimitiveMask)
                    {
                        case ConstantTypes.EnumDataValueType.Image:
                            Values.DataValueFieldXml.ToXml(xmlTextWriter, (DataValueFieldBase)dataValueBase);
                            Values.DataValueFieldXml.DataTo(directory, valueName, xmlTextWriter, (DataValueFieldBase)dataValueBase, storeValuesType);
                            break;
                        case ConstantTypes.EnumDataValueType.IntList:
                            Values.DataValueListXml.ToXml(xmlTextWriter, (DataValueListBase)dataValueBase);
                            Values.DataValueListXml.DataTo(directory, valueName, xmlTextWriter, (DataValueListBase)dataValueBase, storeValuesType);
                            break;
                        case ConstantTypes.EnumDataValueType.MatrixDouble:
                            Values.DataValueMatrixXml.ToXml(xmlTextWriter, (DataValueMatrix2DBase)dataValueBase);
                            Values.DataValueMatrixXml.DataTo(directory, valueName, xmlTextWriter, (DataValueMatrix2DBase)dataValueBase, storeValuesType);
                            break;
                        case ConstantTypes.EnumDataValueType.ListTimeDouble:
                        case ConstantTypes.EnumDataValueType.ListTimeFloat:
                        case ConstantTypes.EnumDataValueType.ListTimeInt:
                        case ConstantTypes.EnumDataValueType.ListTimeLong:
                        case ConstantTypes.EnumDataValueType.ListTimeShort:
                        case ConstantTypes.EnumDataValueType.ListTimeByte:
                            Values.DataValueListITimeValuesXml.ToXml(xmlTextWriter, (DataValueItemsAnyValueBase)dataValueBase);
                            break;
                        case ConstantTypes.EnumDataValueType.ImageBitesList:
                            Values.DataValueImageBytesXml.ToXml(xmlTextWriter, (DataValueImageBytes)dataValueBase);
                            Values.DataValueImageBytesXml.DataTo(directory, valueName, xmlTextWriter, (DataValueImageBytes)dataValueBase, storeValuesType);
                            break;
                        case ConstantTypes.EnumDataValueType.DataValueBitmapImage:
                            Values.DataValueBitmapImageXml.ToXml(xmlTextWriter, (DataValueBitmapImage)dataValueBase);
                            Values.DataValueBitmapImageXml.DataTo(directory, valueName, xmlTextWriter, (DataValueBitmapImage)dataValueBase, storeValuesType);
                            break;

                        case ConstantTypes.EnumDataValueType.Graphics:
                            Values.DataValueGraphicsXml.ToXml(xmlTextWriter, (DataValueGraphicsBase)dataValueBase);
                            break;

                        case ConstantTypes.EnumDataValueType.Binary:
                            break;
                        case ConstantTypes.EnumDataValueType.String:
                            break;
                    }
                }
            }
            // The root element is closed only after all type-specific content has been written
            // into it.
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Close();
            }
            // In Store mode the comments are always handled; in Update mode only when
            // ChangeComments is set.
            if (storeType == EnumStoreType.Store ||
                (storeType == EnumStoreType.Update && dataValueBase.ChangeComments))
            {
                if (dataValueBase.IsComments)
                {
                    Comment.Comments.ToXml(directory, valueName, dataValueBase.Comments);
                }
                else
                {
                    // When an update finds no comments, a leftover .cmt file is deleted so that a
                    // later load does not bring them back; Store mode leaves an old .cmt file in
                    // place.
                    if (storeType == EnumStoreType.Update)
                    {
                        string cmtFile = Path.Combine(directory,valueName+ ".cmt");
                        if (File.Exists(cmtFile))
                        {
                            File.Delete(cmtFile);
                        }
                    }
                }
            }
            // Cleared after writing, so the value counts as saved.
            dataValueBase.ChangeGlobal = false;
            // Every value visited counts, including those whose files Update mode did not rewrite.
            itemProcessed++;
            if (stepItems > 0)
            {
                if (itemProcessed % stepItems == 0)
                {
                    if (delegateEventProgress != null)
                    {
                        delegateEventProgress(itemProcessed);
                    }
                }
            }
            return pathName;
        }

        /// <summary>
        /// Store rewrites everything, and Update writes only what the change flags mark.
        /// </summary>
        private enum EnumStoreType { Store, Update }
        /// <summary>
        /// Shared by the whole recursive call tree; the Update entry points set it and then put it
        /// back to Store.
        /// </summary>
        private EnumStoreType storeType = EnumStoreType.Store;

        /// <summary>
        /// Each group is written to InfoGroups\&lt;group name&gt; with its items numbered from 0.
        /// An empty set returns at once and creates no folder.
        /// </summary>
        public void ToXmlInfoGroups(string directory, InfoGroups infoGroups)
        {
            if (infoGroups.CountTotal == 0) return;
            string directoryInfo = Path.Combine(directory, "InfoGroups");
            if (Directory.Exists(directoryInfo) == false)
            {
                Directory.CreateDirectory(directoryInfo);
            }
            InfoGroup[] infoGroupsArray = infoGroups.GetAll();// базовые
            foreach (InfoGroup infoGroup in infoGroupsArray)
            {
                ValuesToXml(directoryInfo, infoGroup.Name, infoGroup.ItemsAllBase);
            }
        }

        /// <summary>
        /// Builds one group per subfolder of InfoGroups, named after that folder. Returns null when
        /// there is no InfoGroups folder and an empty array when it has no subfolders; the groups
        /// come in the order GetDirectories returns them, since they are not sorted here.
        /// </summary>
        public InfoGroup[] FromXmlInfoGroups(string directory, bool all)
        {
            if (Directory.Exists (Path.Combine(directory, "InfoGroups")) == false) return null;
            List<InfoGroup> list = new List<InfoGroup> ();
            string[] dirsInfoGroups = Directory.GetDirectories(Path.Combine(directory, "InfoGroups"));
            foreach (string dirInf in dirsInfoGroups)
            {
                InfoGroup infoGroup = new InfoGroup (Path.GetFileName(dirInf));
                infoGroup.Items.AddRange(ValuesFromXml(dirInf, all).ToArray());
                list.Add (infoGroup);
            }
            return list.ToArray();
        }
    }
}
