#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences
using System;
using System.Collections.Generic;
using System.IO;

using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.DataStore;
using static UniversalDataV3.Constants.ConstantTypes;

using UniversalXmlV2.Main;

namespace UniversalXmlV2.Node
{
	/// <summary>
	/// A node backed by a directory or a numbered XML file; value children of non-root nodes live
	/// under an "Items" subfolder.
	/// </summary>
	public class DataNodeXml : DataNodeXmlBase
	{
		public DataNodeXml(string dirNameIn)
			: this(dirNameIn, String.Empty)
		{
		}

		public DataNodeXml(string dirNameIn, bool loadNow)
			: this(dirNameIn, String.Empty, loadNow)
		{
		}

		public DataNodeXml(string dirNameIn, string fileNameIn)
			: this(dirNameIn, fileNameIn, true)
		{
		}

		public DataNodeXml(string dirNameIn, string fileNameIn, bool loadNow)
			: base()
		{
			if (dirNameIn != null)
			{
				dirName = dirNameIn;

				// A path with an extension is taken as a file path, so no directory is created for
				// it.
				if (!Path.HasExtension(dirNameIn))
				{
					if (!Directory.Exists(dirName))
					{
						Directory.CreateDirectory(dirName);
					}
				}

				if (fileNameIn != null)
				{
					fileName = fileNameIn;
				}

				if (loadNow)
				{
					// Without a file name the value is loaded from the directory; otherwise from
					// the named file in it.
					if (String.IsNullOrEmpty(fileName))
					{
						dataValue = iDataStore.Load(dirNameIn, false);
					}
					else
					{
						dataValue = iDataStore.Load(dirNameIn, fileName, false);
					}
				}
				return;
			}
		}

		public DataNodeXml(string dirNameIn, DataValueExtBase dataValueIn)
			: this(dirNameIn, dataValueIn, true)
		{
		}

		/// <summary>
		/// Creates the node around a given value; with saveNow the value is written immediately,
		/// except for the root type.
		/// </summary>
		public DataNodeXml(string dirNameIn, DataValueExtBase dataValueIn, bool saveNow)
			: base()
		{
			if (dirNameIn != null)
			{
				dirName = dirNameIn;

				if (!Path.HasExtension(dirNameIn))
				{
					if (!Directory.Exists(dirName))
					{
						Directory.CreateDirectory(dirName);
					}
				}
			}

			dataValue = dataValueIn;

			if (saveNow)
			{
				if (dataValue.DataType != EnumDataValueType.Root)
					iDataStore.ValueToXml(dirNameIn, UInt16.MaxValue, dataValue, false);
			}
		}

		// Template adaption
		public override DataValueExtBase Value
		{
			get
			{
				// Loads lazily on first read; a value set earlier is never reloaded.
				if (dataValue == null)
				{
					// Load DataValue
					dataValue = iDataStore.Load(dirName, false);
				}
				return dataValue;
			}
			set
			{
				dataValue = value;
			}
		}


		/// <summary>
		/// Counts children once and caches the result; uint.MaxValue in chidrenCount marks the
		/// cache as not yet filled.
		/// </summary>
		public override uint ChildrenCount()
		{
			string directory = dirName;

			// Root nodes keep children directly in dirName; other nodes keep them in "Items".
			if (Value != null && Value.DataType != UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Root)
				directory = Path.Combine(directory, "Items");

			if (chidrenCount == uint.MaxValue)
			{
				chidrenCount = 0;
				chidrenNumberMax = 0;

				string[] childrens = Directory.GetFileSystemEntries(directory, "V???????.*");

				if (childrens != null && childrens.Length > 0)
				{
					Array.Sort(childrens);

					foreach (string iChildFile in childrens)
					{
						if (Path.HasExtension(iChildFile)) // then theres are an extension
						{
							// Only xml files
							if (!Path.GetExtension(iChildFile).Equals(".xml"))
								continue; // not next instruction
						}

						string name = Path.GetFileNameWithoutExtension(iChildFile);

						// Only numeric
						if (!name.StartsWith("V"))
							continue;

						// The seven characters after "V" must be digits, otherwise uint.Parse
						// throws.
						uint nameNumber = uint.Parse(name.Substring(1, 7));
						if (nameNumber > chidrenNumberMax)
							chidrenNumberMax = nameNumber;

						chidrenCount++;
					} // forEach..
					// chidrenNumberMax becomes one above the highest number, e.g. files V0000000
					// and V0000004 give count 2 and next number 5; with no children it stays 0.
					if (chidrenCount != 0)
						chidrenNumberMax++;
				} // If there are files of the pattern V???????....
			}
			return chidrenCount;
		}

		public override DataNodeBase[] GetChildren()
		{
			if (Value == null || (Value.DataType == UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Root))
				return GetChildren(dirName);
			else
				return GetChildren(Path.Combine(dirName, "Items"));
		}

		// Template adaption
		public override DataNodeBase AddChild(DataValueExtBase dataValueChild, ushort index = 0)
		{
			if (Value == null || (Value.DataType == UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Root))
				return IntAddChild(dirName, dataValueChild);
			else
				return IntAddChild(Path.Combine(dirName, "Items"), dataValueChild);
		}
		public override DataNodeBase AddChild(DataValueExtBase dataValueChild, EnumAddChildType typeIn, ushort index = 0)
		{
			if (Value == null || (Value.DataType == UniversalDataV3.Constants.ConstantTypes.EnumDataValueType.Root))
				return IntAddChild(dirName, dataValueChild, typeIn);
			else
				return IntAddChild(Path.Combine(dirName, "Items"), dataValueChild, typeIn);
		}

		// Template adaptation
		public override DataNodeBase CreateChild(EnumAddChildType typeIn)
		{
			return CreateChildEmpty();
		}

		public override void RemoveChild(DataNodeBase dataValueChild)
		{
			DataNodeXmlBase dataNodeChild = (DataNodeXmlBase)dataValueChild;

			// Directory children (no file name, or "Value" of a high child) are deleted recursively
			// with all contents; file children lose their .xml, .cmt and .dat files.
			if (String.IsNullOrEmpty(dataNodeChild.FileName) || dataNodeChild.FileName == "Value")
			{
				// Directory
				Directory.Delete(dataNodeChild.DirName, true);
			}
			else
			{
				// remove file
				foreach (string extension in new[] { ".xml", ".cmt", ".dat" })
					File.Delete(Path.Combine(dataNodeChild.DirName, dataNodeChild.FileName + extension));
			}
		}

		public override void Save()
		{
			if (!Directory.Exists(dirName))
			{
				Directory.CreateDirectory(dirName);
			}

			iDataStore.Save(dirName, dataValue);
		}

		public override void Load()
		{
			// Loading a node whose directory does not exist leaves the current value unchanged.
			if (!Directory.Exists(dirName))
			{
				return;
			}
			dataValue = iDataStore.Load(dirName, true);
		}

		public override void Update()
		{
			iDataStore.Update(dirName, fileName, dataValue);
		}

		public override void Delete()
		{
			Directory.Delete(dirName, true);
		}

		public override bool Stop
		{
			get
			{
				return iDataStore.StopRequest;
			}
			set
			{
				iDataStore.StopRequest = value;
			}
		}

		public override int Step
		{
			get
			{
				return iDataStore.StepItems;
			}
			set
			{
				iDataStore.StepItems = value;
			}
		}

		/// <summary>
		/// Handlers are combined onto the shared store's delegate, so they receive progress from
		/// every node.
		/// </summary>
		public override event DelegateEventProgress OnEventProgress
		{
			add
			{
				((MainXml)iDataStore).delegateEventProgress = (DelegateEventProgress)Delegate.Combine(((MainXml)iDataStore).delegateEventProgress, value);
			}
			remove
			{
				((MainXml)iDataStore).delegateEventProgress = (DelegateEventProgress)Delegate.Remove(((MainXml)iDataStore).delegateEventProgress, value);
			}
		}

		public override int Items
		{
			get
			{
				return ((MainXml)iDataStore).Items(dirName);
			}
		}
	}
}
