/*
 * Base tree node stored as XML: it keeps the directory and file name of its value, lists its child
 * nodes from the V-numbered entries of a directory, and adds new children by writing them through
 * the shared store. chidrenNumberMax holds the number for the next child and is refreshed through
 * ChildrenCount before it is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniversalXmlV3.Main;
using UniversalDataV3.DataStore;
using UniversalDataV3.Node;
using UniversalDataV3.Others;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.Items;

namespace UniversalXmlV3.Node
{
    /// <summary>
    /// базовый класс для элемента дерева
    /// </summary>
    public class DataNodeXmlBase : DataNodeBase
    {
        protected string dirName = null;
        public string DirName
        {
            get { return dirName; }
        }
        protected string fileName = null;
        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// The single MainXml from DataStoreXml, so every node shares its progress counter, stop
        /// flag and store mode.
        /// </summary>
        protected UniversalDataV3.DataStore.IDataStoreBase iDataStore = DataStoreXml.GetInstance();

        public override string Info
        {
            get
            {
                // A value with IsInfoItem set shows the last part of its directory; any other
                // value shows its file name.
                if (Value.IsInfoItem)
                {
                    return " Dir=" + System.IO.Path.GetFileName(DirName);
                }
                else
                {
                    return " File=" + FileName;
                }
            }
        }


        /// <summary>
        /// Rebuilds the child list from the directory's entries, using the same rules as
        /// MainXml.ValuesFromXml: .xml files become file nodes, extensionless entries become
        /// directory nodes, and other extensions are skipped. Each child gets this node as its
        /// Parent.
        /// </summary>
        protected DataNodeBase[] GetChildren(string directory)
        {
            if (children == null)
            {
                children = new List<DataNodeBase>();
            }
            children.Clear();
            string[] names = Directory.GetFileSystemEntries(directory, "V???????.*");
            if (names != null && names.Length > 0)
            {
                Array.Sort(names);
                DataNodeXml dataNodeBase = null;
                foreach (string name in names)
                {
                    dataNodeBase = null;
                    if (Path.HasExtension(name))
                    {
                        if (Path.GetExtension(name) == ".xml")
                        {
                            dataNodeBase = new DataNodeXml(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name));
                        }
                    }
                    else
                    {
                        dataNodeBase = new DataNodeXml(name);
                    }

                    if (dataNodeBase != null)
                    {
                        dataNodeBase.Parent = this;
                        children.Add(dataNodeBase);
                    }
                }
                if (chidrenCount != 0)
                {
                    chidrenNumberMax++;
                }
            }
            return children.ToArray ();
        }

        protected DataNodeBase IntAddChild(string directory, DataValueExtBase dataValueChild, UInt16 index = 0)
        {
           return IntAddChild(directory, dataValueChild, DataNodeBase.EnumAddChildType.None, index);
        }

        /// <summary>
        /// Index 0 means take the next free number and advance it, e.g. with chidrenNumberMax 4 the
        /// child is written as V0000004; any other index writes at that number and counts again
        /// afterwards.
        /// </summary>
        protected DataNodeBase IntAddChild(string directory, DataValueExtBase dataValueChild, EnumAddChildType typeIn, UInt16 index = 0)
        {
            ChildrenCount();
            bool all = true;
            if ((typeIn & EnumAddChildType.OnlyThis) != 0)
            {
                all = false;
            }
           
            string dirName = iDataStore.ValueToXml(directory, (index == 0 ? (UInt16)chidrenNumberMax : index), dataValueChild,all);
            if (index == 0)
            {
                chidrenNumberMax++;
            }
            else
            {
                ChildrenCount();
            }
            DataNodeXml dataNodeXmlChild = null;
            // A node is built and returned only when AddToChildren is not requested; otherwise
            // null is returned. It is built from the returned path, so ...\V0000004\Value.xml
            // gives the directory V0000004 and the name Value.
            if ((typeIn & EnumAddChildType.AddToChildren) == 0)
            {
                dataNodeXmlChild = new DataNodeXml(Path.GetDirectoryName(dirName), Path.GetFileNameWithoutExtension (dirName));
                dataNodeXmlChild.Value = dataValueChild;
                dataNodeXmlChild.parent=this;
            }
            return dataNodeXmlChild;
        }

        /// <summary>
        /// создать пустой обрабатываемый дочерний элемент (Node)
        /// </summary>
        protected DataNodeBase CreateChildEmpty()
        {
            ChildrenCount();
            // Yields dirName\Items\V{n:D7} for the next free number n; no file is written here,
            // the number is only reserved by the increment below.
            string directory = ((Main.MainXml)iDataStore).GetChildDirectory(dirName, chidrenNumberMax);
            DataNodeXml child = new DataNodeXml(directory, false);
            chidrenNumberMax++;
            return child;
        }
    }
}
