/*
 * Stores relations as one XML file each in a Relations subfolder and reads them back in file
 * order. Each file holds the relation name, then a From block and a To block, each with a time in
 * a fixed text pattern and a list of path items given by type and name. ToXml empties the folder
 * before writing, and FromXml returns null when the folder is missing. The reader walks the
 * elements in exactly the order the writer emits them, so the two methods must change together.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.Relations;
using static UniversalDataV3.Constants.ConstantTypes;

namespace UniversalXmlV2.Others
{
	public class Relations
	{
		private const string relationTag = "Relation";
		private const string dateTimeTag = "DateTime";

		private const string fromTag = "From";
		private const string toTag = "To";

		private const string pathItemsTag = "PathItems";
		private const string pathItemTag = "PathItem";

		private const string typeTag = "Type";
		private const string nameTag = "Name";

		public static void ToXml(string directory, UniversalDataV3.Relations.Relations relations)
		{
			string directoryPack = Path.Combine(directory, "Relations");

			if (!Directory.Exists(directoryPack))
			{
				Directory.CreateDirectory(directoryPack);
			}

			// Every file in the folder is deleted first, so relations removed since the last save
			// leave no files behind.
			foreach (string iFileName in Directory.GetFiles(directoryPack))
			{
				File.Delete(iFileName);
			}

			foreach (Relation iRelation in relations.All)
			{
				for (int item = 0; item < relations.All.Length; item++)
				{
					ToXmlRelation(directoryPack, item, relations.All[item]);
				}
			}
		}

		private static void ToXmlRelation(string directory, int item, Relation relation)
		{
			// Seven-digit zero-padded names keep ordinal order equal to index order: item 12 gives
			// V0000012.xml, which sorts after V0000003.xml.
			string fileName = String.Format("V{0:D7}", item);
			string fileNameRelation = Path.Combine(directory, fileName + ".xml");

			using (XmlTextWriter xmlWriter = new XmlTextWriter(File.Create(fileNameRelation), null))
			{
				xmlWriter.Formatting = Formatting.Indented;

				xmlWriter.WriteStartDocument();

				xmlWriter.WriteStartElement(relationTag);

				xmlWriter.WriteElementString(nameTag, relation.Name);

				xmlWriter.WriteStartElement(fromTag);
				xmlWriter.WriteElementString(dateTimeTag, relation.DateTimeFrom.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
				xmlWriter.WriteStartElement(pathItemsTag);
				foreach (PathItem iPathItem in relation.PathItemsFrom)
				{
					xmlWriter.WriteStartElement(pathItemTag);
					// The enum is written by its name so Enum.Parse can read it back.
					xmlWriter.WriteAttributeString(typeTag, iPathItem.type.ToString());
					xmlWriter.WriteAttributeString(nameTag, iPathItem.name);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();

				xmlWriter.WriteStartElement(toTag);
				xmlWriter.WriteElementString(dateTimeTag, relation.DateTimeTo.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
				xmlWriter.WriteStartElement(pathItemsTag);
				foreach (PathItem iPathItem in relation.PathItemsTo)
				{
					xmlWriter.WriteStartElement(pathItemTag);
					xmlWriter.WriteAttributeString(typeTag, iPathItem.type.ToString());
					xmlWriter.WriteAttributeString(nameTag, iPathItem.name);
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteEndElement();


				xmlWriter.WriteEndElement();

				xmlWriter.WriteEndDocument();

				xmlWriter.Close();
			}
		}

		public static Relation[] FromXml(string directory)
		{
            // A missing folder gives null, not an empty array.
            if (!Directory.Exists(Path.Combine(directory, "Relations"))) return null;

			List<Relation> relations = new List<Relation>();

			string[] arrayFileNamePacks = Directory.GetFiles(Path.Combine(directory, "Relations"));
			// The ordinal sort restores the index order set by the V-numbered names.
			Array.Sort(arrayFileNamePacks, StringComparer.Ordinal);

			foreach (string iFileName in arrayFileNamePacks)
			{
				relations.Add(FromXmlRelation(iFileName));
			}

			return relations.ToArray();
		}

		private static Relation FromXmlRelation(string fileName)
		{
			Relation relation = new Relation();

			using (XmlTextReader xmlReader = new XmlTextReader(fileName))
			{
				xmlReader.XmlResolver = null;
				xmlReader.WhitespaceHandling = WhitespaceHandling.None;

				// With whitespace skipped, two reads pass the declaration and reach the Relation
				// element, and the third moves onto Name.
				xmlReader.Read();
				xmlReader.Read();

				// Relation
				xmlReader.Read();

				// Reads the name text and leaves the reader on the From start tag.
				relation.Name = xmlReader.ReadElementContentAsString();

				// From
				xmlReader.ReadStartElement();

				relation.DateTimeFrom = DateTime.ParseExact(xmlReader.ReadElementContentAsString(), "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);

				// An empty PathItems (empty list) has no items and no end element.
				bool empty = xmlReader.IsEmptyElement;
				// Moves onto the first PathItem. Each pass reads its attributes, and
				// ReadToNextSibling steps to the next one, stopping on the PathItems end tag after
				// the last.
				xmlReader.ReadStartElement();
				if (!empty) do
				{
					PathItem item = new PathItem();

					// An unknown type name makes Enum.Parse throw.
					item.type = (EnumDataValueType)Enum.Parse(typeof(EnumDataValueType), xmlReader.GetAttribute(typeTag));
					item.name = xmlReader.GetAttribute(nameTag);

					relation.AddPathItemsFrom(item, false);
				} while (xmlReader.ReadToNextSibling(pathItemTag));
				if (!empty) xmlReader.ReadEndElement();
				// Closes the From element; the To block below is read the same way.
				xmlReader.ReadEndElement();

				// To
				xmlReader.ReadStartElement();

				relation.DateTimeTo = DateTime.ParseExact(xmlReader.ReadElementContentAsString(), "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);

				bool emptyTo = xmlReader.IsEmptyElement;
				xmlReader.ReadStartElement();
				if (!emptyTo) do
				{
					PathItem item = new PathItem();
				
					item.type = (EnumDataValueType)Enum.Parse(typeof(UniversalDataV3.Constants.ConstantTypes.EnumDataValueType), xmlReader.GetAttribute(typeTag));
					item.name = xmlReader.GetAttribute(nameTag);

					relation.AddPathItemsTo(item, false);
				} while (xmlReader.ReadToNextSibling(pathItemTag));
				if (!emptyTo) xmlReader.ReadEndElement();
				xmlReader.ReadEndElement();

				xmlReader.ReadEndElement();
			}
			return relation;
		}
	}
}
