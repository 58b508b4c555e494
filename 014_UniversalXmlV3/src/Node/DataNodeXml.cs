using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using UniversalDataV3.Main;
using UniversalDataV3.Node;
using UniversalDataV3.DataStore;
using UniversalDataV3.Values;

using UniversalXmlV3.Main;

namespace UniversalXmlV3.Node
{
    /// <summary>
    /// Trida pro praci s daty v XML formatu a ulozeni dat na disk v tomto specifickem formatu 
    /// </summary>
    public class DataNodeXml : DataNodeXmlBase
    {
        /// <summary>
        /// Konstruktor - nacte hodnotu ze zadaneho adresare definujiciho tento uzel
        /// </summary>
        /// <param name="dirNameIn">adresar, kde je ulozen uzel - hodnota</param>
        public DataNodeXml(string dirNameIn)
            : this(dirNameIn, string.Empty, true)
        {
        }

        /// <summary>
        /// Konstruktor - nacte podulooky adresare definujiciho tento uzel
        /// </summary>
        /// <param name="dirNameIn">adresar, kde je ulozen uzel - hodnota</param>
        /// <param name="loadNow">nacti hned items</param>
        public DataNodeXml(string dirNameIn, bool loadNow)
            : this(dirNameIn, string.Empty, loadNow)
        {
        }

        /// <summary>
        /// Konstruktor - nacte hodnotu ze zadaneho adresare definujiciho tento uzel
        /// </summary>
        /// <param name="dirNameIn">adresar, kde je ulozen uzel</param>
        /// <param name="fileNameIn">Jmeno souboru s hodnotou</param>
        public DataNodeXml(string dirNameIn, string fileNameIn)
            : this(dirNameIn, fileNameIn, true)
        {
        }

        /// <summary>
        /// Konstruktor - nacte hodnotu ze zadaneho adresare definujiciho tento uzel
        /// </summary>
        /// <param name="dirNameIn">adresar, kde je ulozen uzel</param>
        /// <param name="fileNameIn">Jmeno souboru s hodnotou</param>
        /// <param name="loadNow">nacti hned</param>
        public DataNodeXml(string dirNameIn, string fileNameIn, bool loadNow)
        {
            // A null directory leaves the node unconfigured, with no directory created and nothing
            // loaded.
            if (dirNameIn != null)
            {
                //uloz adresar 
                dirName = dirNameIn;
                // pokud je adresy dirName nazev souboru ulozime tento nazev s pripadnym adresarem.
                if (!Path.HasExtension(dirNameIn))
                {
                    // nejedna se o nazev souboru, vytvor pokud neexistuje adresar
                    if (!Directory.Exists(dirName)) Directory.CreateDirectory(dirName);
                }

                // pokud je jmeno souboru , uloz jako jmeno souru                    
                if (fileNameIn != null) fileName = fileNameIn;

                // nacti hned
                if (loadNow)
                {
                    // nacitani hodnoty
                    // pokud neni zadano jmeno souboru, nacita se podle adresare
                    if (string.IsNullOrEmpty(fileName)) dataValue = iDataStore.Load(dirNameIn, false);
                    // nacitani podle souboru, pokud je v parametru konstruktoru jmeno souboru
                    else dataValue = iDataStore.Load(dirNameIn, fileName, false);
                }
            }
        }

        /// <summary>
        /// Konstruktor uloz hodnotu do zadaneho adresare definujiciho tento uzel
        /// </summary>
        /// <param name="dirNameIn">adresar, kde je ulozen uzel - hodnota</param>
        /// <param name="dataValueIn">hodnota, kterou ukladame do adresare</param>
        public DataNodeXml(string dirNameIn, DataValueExtBase dataValueIn)
            : this(dirNameIn, dataValueIn, true)
        {

        }

        /// <summary>
        /// Konstruktor uloz hodnotu do zadaneho adresare definujiciho tento uzel
        /// </summary>
        /// <param name="dirNameIn">adresar, kde je ulozen uzel</param>
        /// <param name="dataValueIn">hodnota, pro kterou se definuje</param>
        /// <param name="saveNow">Uloz hodnotu hned</param>
        public DataNodeXml(string dirNameIn, DataValueExtBase dataValueIn, bool saveNow)
        {
            // A null directory skips directory setup, but the value is still stored and, when
            // saveNow is set, passed to ValueToXml with that null path.
            if (dirNameIn != null)
            {
                //uloz adresar 
                dirName = dirNameIn;
                // pokud je adresy dirName nazev souboru ulozime tento nazev s pripadnym adresarem.
                if (!Path.HasExtension(dirNameIn))
                {
                    // nejedna se o nazev souboru, vytvor pokud neexistuje adresar
                    if (!Directory.Exists(dirName)) 
                    {
                        // A failed directory creation is reported in a message box and
                        // construction goes on, so the following save can still fail on the
                        // missing directory.
                        try
                        {
                            Directory.CreateDirectory(dirName);
                        }
                        catch
                        {
                            MessageBox.Show("Nelze vytvorit adresar: " + dirName, "!!! Chyba konfigurace 'UniversalStorage' !!!");
                        }
                    }
                }
            }

            // The value is kept even when the directory could not be created, so Value returns it
            // without touching disk.
            dataValue = dataValueIn;

            // ulozeni adresare a souboru s hodnotou
            if (saveNow)
            {
                // DefinitionsNamespace values are not written here; this type also changes where
                // children live, directly in dirName instead of the Items subfolder.
                if (dataValue.DataType != DataValueType.DefinitionsNamespace)
                    iDataStore.ValueToXml(dirNameIn, ushort.MaxValue, dataValue, false);
            }
        }

        /// <summary>
        /// Vraci hodnotu uzlu datovy prostor
        /// </summary>
        public override DataValueExtBase Value
        {
            get
            {
                // Lazy load: a node built with loadNow false reads its value on first access,
                // by fileName when one is set, otherwise from the directory alone.
                if (dataValue == null)
                {
                    if (string.IsNullOrEmpty(fileName)) dataValue = iDataStore.Load(dirName, false);
                    else dataValue = iDataStore.Load(dirName, fileName, false);
                }
                return dataValue;
            }

            set
            {
                dataValue = value;
            }
        }

        /// <summary>
        /// Vraci pocet potomku u tohoto uzlu
        /// </summary>
        /// <returns>uint - pocet potomku</returns>
        public override uint ChildrenCount()
        {
            string dirNameChildren = dirName;
            string fileNameCheck;
            // Children of ordinary values live in an "Items" subfolder; only a
            // DefinitionsNamespace value keeps them directly in dirName. A null value also uses
            // dirName.
            if (Value != null && Value.DataType != DataValueType.DefinitionsNamespace) dirNameChildren = Path.Combine(dirNameChildren, @"Items");

            // uint.MaxValue marks the count as not yet computed; once computed, the result is
            // cached and later calls do not rescan the disk.
            if (chidrenCount == uint.MaxValue)
            {
                chidrenCount = 0;
                chidrenNumberMax = 0;

                string[] itemNames;
                // The pattern matches "V" plus seven characters, as written by the "V{0:D7}"
                // naming, for example V0000012.xml.
                itemNames = Directory.GetFileSystemEntries(dirNameChildren, @"V???????.*");
                if (itemNames != null && itemNames.Length > 0)
                {
                    Array.Sort(itemNames);
                    foreach (string fileName in itemNames)
                    {
                        // Entries with an extension other than .xml are skipped; entries without
                        // an extension (child folders) are counted.
                        if (Path.HasExtension(fileName) && Path.GetExtension(fileName) != ".xml") continue;
                        string itemNumber = Path.GetFileNameWithoutExtension(fileName);
                        if (!itemNumber.StartsWith("V")) continue;
                        // The seven characters after "V" must be digits; otherwise uint.Parse
                        // throws and the count stays partly built.
                        fileNameCheck = itemNumber.Substring(1, 7);
                        uint idx = uint.Parse(fileNameCheck);
                        if (idx > chidrenNumberMax) chidrenNumberMax = idx;
                        chidrenCount++;
                    }
                    // chidrenNumberMax becomes one past the highest index, the next free number:
                    // entries V0000000 and V0000005 give a count of 2 and a max of 6. With no
                    // entries both stay 0.
                    if (chidrenCount != 0) chidrenNumberMax++;
                }
            }

            return chidrenCount;
        }

        /// <summary>
        /// Vrati pole potomku tohoto uzlu
        /// </summary>
        /// <returns>pole uzlu</returns>
        public override DataNodeBase[] GetChildren()
        {
            // Same placement rule as ChildrenCount: ordinary values read children from "Items".
            if (Value != null && Value.DataType != DataValueType.DefinitionsNamespace)
                return base.GetChildren(Path.Combine(dirName, @"Items"));

            return base.GetChildren(this.dirName);

        }

        /// <summary>
        /// Vrati potomka podle poradi, null mimo rozsah
        /// </summary>
        public override DataNodeBase GetChild(ushort number)
        {
            DataNodeBase[] nodes = GetChildren();
            return number < nodes.Length ? nodes[number] : null;
        }

        /// <summary>
        /// Prida udaju na prvni volne misto za existujici udaje v tomto uzlu
        /// </summary>
        /// <param name="dataValueChild">datova hodnota</param>
        /// <param name="index">index potomka</param>
        /// <returns>Datovy uzel</returns>
        public override DataNodeBase AddChild(DataValueExtBase dataValueChild, ushort index = 0)
        {
            // Same placement rule as ChildrenCount: ordinary values add children under "Items".
            if (Value != null && Value.DataType != DataValueType.DefinitionsNamespace)
                return IntAddChild(Path.Combine(dirName, @"Items"), dataValueChild, index);

            return IntAddChild(dirName, dataValueChild, index);
        }

        /// <summary>
        /// Prida udaje zadaneho typu (na prvni volne misto nebo prepise udaj v adresari) 
        /// za existujici udaje v tomto uzlu
        /// </summary>
        /// <param name="dataValueChild">datova hodnota</param>
        /// <param name="typeIn">Typ akce</param>
        /// <param name="index">index potomka</param>
        /// <returns>Datovy uzel</returns>
        public override DataNodeBase AddChild(DataValueExtBase dataValueChild, EnumAddChildType typeIn, ushort index = 0)
        {
            if (Value != null && Value.DataType != DataValueType.DefinitionsNamespace)
            {
                return IntAddChild(Path.Combine(dirName, @"Items"), dataValueChild, typeIn, index);
            }
            else
            {
                return IntAddChild(dirName, dataValueChild, typeIn, index);
            }
        }

        /// <summary>
        /// Vytvori nove potomky pro tento uzel podle zadaneho typu vytvoreni uzlu
        /// </summary>
        /// <param name="typeIn">Typ vytvoreni uzlu</param>
        /// <returns>Datovy uzel</returns>
        public override DataNodeBase CreateChild(DataNodeBase.EnumAddChildType typeIn)
        {
            // typeIn is not used; every call creates an empty child.
            return CreateChildEmpty();
        }

        /// <summary>
        /// Odstrani udaj
        /// </summary>
        /// <param name="dataValueChild">Odstranovany udaj, muze mit vetev nebo muze to byt jednotlivy soubor</param>
        public override void RemoveChild(DataNodeBase dataValueChild)
        {
            // The cast throws InvalidCastException for a node that is not a DataNodeXmlBase.
            ((DataNodeXmlBase)dataValueChild).Delete();
        }

        /// <summary>
        /// Ulozi Hodnotu pouze v tomto uzlu, zadne volani rekurzivnich funkci
        /// </summary>
        public override void Save()
        {
            // Creates the directory first so the store can write into it.
            if (!Directory.Exists(dirName)) Directory.CreateDirectory(dirName);
            ((MainXml)iDataStore).Save(dirName, fileName, dataValue);
        }

        /// <summary>
        /// Nacte Hodnotu pouze v tomto uzlu, zadne volani rekurzivnich funkci
        /// </summary>
        public override void Load()
        {
            // A missing directory leaves the current value unchanged instead of failing.
            if (!Directory.Exists(dirName)) return;
            dataValue = iDataStore.Load(dirName, fileName, true);
        }

        /// <summary>
        /// updatuje hodnotu pouze v tomto uzlu, zadne volani rekurzivnich funkci
        /// </summary>
        public override void Update()
        {
            iDataStore.Update(dirName, fileName, dataValue);
        }

        /// <summary>
        /// Smaze adresar i se vsemi podadresari a soubory v teto vetvi
        /// </summary>
        public override void Delete()
        {
            // Removes the whole subtree on disk; the in-memory value and the cached child count
            // are not reset. A value stored as a file beside its siblings ("V0000003") removes
            // only its own files.
            if (String.IsNullOrEmpty(fileName) || fileName == "Value") Directory.Delete(dirName, true);
            else foreach (string ext in new[] { ".xml", ".cmt", ".dat" }) File.Delete(Path.Combine(dirName, fileName + ext));
        }

        /// <summary>
        /// zastavi akci
        /// </summary>
        public override bool Stop
        {
            // Stop and Step are not held per node; they are shared through the store, so setting
            // them on one node affects every node using the same store.
            get { return iDataStore.StopRequest; }
            set { iDataStore.StopRequest = value; }
        }

        /// <summary>
        /// pocet polozek pro krok akce
        /// </summary>
        public override int Step
        {
            get { return iDataStore.StepItems; }
            set { iDataStore.StepItems = value; }
        }

        /// <summary>
        /// Event pro prubeh akci
        /// </summary>
        public override event DelegateEventProgress OnEventProgress
        {
            // The cast requires the store to be a MainXml; handlers are combined into its shared
            // delegate, so they receive progress from all nodes using that store.
            add { ((MainXml)iDataStore).delegateEventProgress = (DelegateEventProgress)Delegate.Combine(((MainXml)iDataStore).delegateEventProgress, value); }
            remove { ((MainXml)iDataStore).delegateEventProgress = (DelegateEventProgress)Delegate.Remove(((MainXml)iDataStore).delegateEventProgress, value); }
        }

        /// <summary>
        /// definuje stavy potomku pro uzel
        /// -1 : nedefinovan
        /// >= 0 : pocet jednotlivych potomku
        /// </summary>
        public override int Items
        {
            get
            {
                // Per the summary, -1 means not defined and values of 0 or more give the child
                // count.
                return ((MainXml)iDataStore).Items(dirName);
            }
        }


    }
}
