/*
 * Holds the directory, file name and store used by the XML node classes, plus the child helpers
 * they call. GetChildren rebuilds the child list from the V-numbered entries of a folder.
 * IntAddChild and CreateChildEmpty take the next free number from ChildrenCount, write or reserve
 * the child under it, and then move that number up so a second add in a row gets a new number.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalXmlV2.Main;

namespace UniversalXmlV2.Node
{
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
		/// Each node takes the store from DataStoreXml.GetInstance() when it is built.
		/// </summary>
		protected UniversalDataV3.DataStore.IDataStoreBase iDataStore = DataStoreXml.GetInstance();

		public DataNodeXmlBase()
			: base()
		{
		}

		// Template implementations

		protected DataNodeBase[] GetChildren(string directory)
		{
			if (children == null)
				children = new List<DataNodeBase>();

			// The list is rebuilt on every call, so nodes from an earlier call are not reused.
			children.Clear();
			string[] childrens = Directory.GetFileSystemEntries(directory, "V???????.*");

			if (childrens != null && childrens.Length > 0)
			{
				Array.Sort(childrens);

				DataNodeXml newChild = null;

				foreach (string iChildFile in childrens)
				{
					newChild = null;

					if (Path.HasExtension(iChildFile)) // then theres are an extension
					{
						// Only xml files
						if (!Path.GetExtension(iChildFile).Equals(".xml"))
							continue; // not next instruction
						
						// This constructor loads immediately, so each file child reads its value
						// from disk right away.
						newChild = new DataNodeXml(Path.GetDirectoryName(iChildFile), Path.GetFileNameWithoutExtension(iChildFile));
					}
					else   // No extension then directory to load
					{
						// A directory child is loaded from the directory itself, with no file
						// name.
						newChild = new DataNodeXml(iChildFile);
					}

					if (newChild != null)
					{
						newChild.Parent = this;
						children.Add(newChild);
					}
				} // forEach..
				if (chidrenCount != 0)
					chidrenNumberMax++;
			} // If there are files of the pattern V???????....

			return children.ToArray();
		}

		protected DataNodeBase IntAddChild(string directory, DataValueExtBase dataValueChild)
		{
			return IntAddChild(directory, dataValueChild, default(EnumAddChildType));
		}

		protected DataNodeBase IntAddChild(string directory, DataValueExtBase dataValueChild, EnumAddChildType typeIn)
		{
			// Makes sure chidrenNumberMax holds the next free number before it names the new file.
			ChildrenCount();

			bool bStoreComments = true;
			if ((typeIn & EnumAddChildType.ForComments) != 0)
				bStoreComments = false;

			// The path the store returns supplies the new node's directory and file name below.
			string newFile = iDataStore.ValueToXml(directory, (ushort)chidrenNumberMax, dataValueChild, bStoreComments);

			chidrenNumberMax++;

			// Create new child node
			DataNodeXml newChild = null;
			// When the RealChild flag is set, no node is built and null is returned.
			if ((typeIn & EnumAddChildType.RealChild) == 0)
			{
				newChild = new DataNodeXml(Path.GetDirectoryName(newFile), Path.GetFileNameWithoutExtension(newFile));
				// The constructor above has already loaded from the new file; this replaces that
				// with the in-memory value.
				newChild.Value = dataValueChild;

				newChild.parent = this;
			}
			return newChild;
		}

		protected DataNodeBase CreateChildEmpty()
		{
			ChildrenCount();

			// Asks MainXml for the directory of the next free number; the node is built without
			// loading, which creates that directory when its path has no extension.
			string directory = ((MainXml)iDataStore).GetChildDirectory(dirName, chidrenNumberMax);

			DataNodeXml newChild = new DataNodeXml(directory, false);

			chidrenNumberMax++;

			return newChild;
		}
	}

}
