using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using UniversalDataV3.Relations;
using static UniversalDataV3.Constants.ConstantTypes;

namespace UniversalXmlV3.Relation
{
    using Relation = UniversalDataV3.Relations.Relation;

    /// <summary>
    /// Relace dat  v datovem prostoru v XML formatu
    /// </summary>
    public class Relations
    {
        private const string relationTag = "Relation";
        /// <summary>
        /// Znacka pro cas
        /// </summary>
        private const string dateTimeTag = "DateTime";
        /// <summary>
        /// Znacka pro odkud
        /// </summary>
        private const string fromTag = "From";
        /// <summary>
        /// Znacka pro kam
        /// </summary>
        private const string toTag = "To";
        /// <summary>
        /// Znacka pro polozky cesty
        /// </summary>
        private const string pathItemsTag = "PathItems";
        /// <summary>
        /// Znacka pro polozku cesty
        /// </summary>
        private const string pathItemTag = "PathItem";
        /// <summary>
        /// Znacka pro typ uzlu
        /// </summary>
        private const string typeTag = "Type";
        /// <summary>
        /// Znacka pro jmeno
        /// </summary>
        private const string nameTag = "Name";
 
        /// <summary>
        /// Ulozeni informaci o informaci o datu v  XML formatu na disk
        /// </summary>
        /// <param name="directory">adresar pro ulozeni xml souboru relace k aktualni hodnote</param>
        /// <param name="relations">Datova Relation informaci pro aktunlni hodnotu v datovem prostoru</param>
        public static void ToXml(string directory, UniversalDataV3.Relations.Relations relations)
        {
            // Each relation is written to its own file inside a "Relations" subfolder.
            string fullDirName = Path.Combine(directory, @"Relations");

            if (!Directory.Exists(fullDirName)) Directory.CreateDirectory(fullDirName);
            foreach (string oldFile in Directory.GetFiles(fullDirName, "V*.xml")) File.Delete(oldFile);

            // The inner loop already writes every relation, so with n relations each file is
            // written n times; the end result is the same files.
            foreach (Relation relation in relations.All)
            {
                for (int i = 0; i < relations.All.Length; i++)
                {
                    ToXmlRelation(fullDirName, i, relations.All[i]);
                }
            }
        }

        /// <summary>
        /// Ulozeni informaci o informaci o datu v relaci v XML formatu na disk
        /// </summary>
        /// <param name="directory">adresar pro ulozeni xml souboru relace k aktualni hodnote</param>
        /// <param name="item">Poradove cislo itemu pri vystupu</param>
        /// <param name="relation">Datova Relation informaci pro aktunlni hodnotu v datovem prostoru</param>
        private static void ToXmlRelation(string directory, int item, Relation relation)
        {
            // Files are named by position, for example item 3 gives V0000003.xml. Files from an
            // earlier save are removed by ToXml before the relations are written.
            string name = Path.Combine(directory, string.Format("V{0:D7}", item) + ".xml");

            using (XmlTextWriter xtw = new XmlTextWriter(File.Create(name), null)) // null is Encoding
            {
                xtw.Formatting = Formatting.Indented;
                xtw.WriteStartDocument();
                xtw.WriteStartElement(relationTag);

                xtw.WriteElementString(nameTag, relation.Name);

                xtw.WriteStartElement(fromTag); // <From>
                xtw.WriteElementString(dateTimeTag, relation.DateTimeFrom.ToString(@"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));

                xtw.WriteStartElement(pathItemsTag); // <PathItems>
                foreach (var pathItem in relation.PathItemsFrom)
                {
                    xtw.WriteStartElement(pathItemTag);
                    xtw.WriteAttributeString(typeTag, pathItem.type.ToString());
                    xtw.WriteAttributeString(nameTag, pathItem.name);
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement(); //PathItems

                xtw.WriteEndElement();  //From

                xtw.WriteStartElement(toTag); // <To
                xtw.WriteElementString(dateTimeTag, relation.DateTimeTo.ToString(@"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));

                xtw.WriteStartElement(pathItemsTag); // <PathItems>
                foreach (var pathItem in relation.PathItemsTo)
                {
                    xtw.WriteStartElement(pathItemTag);
                    xtw.WriteAttributeString(typeTag, pathItem.type.ToString());
                    xtw.WriteAttributeString(nameTag, pathItem.name);
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement(); //PathItems

                xtw.WriteEndElement();  //To

                xtw.WriteEndElement();  //relation
                xtw.WriteEndDocument();
                xtw.Close();
            }
        }

        /// <summary>
        /// Nacteni informaci o  informaci o datu v  XML formatu z disku
        /// </summary>
        /// <param name="directory">adresar pro ulozeni xml souboru relace k aktualni hodnote</param>
        /// <returns>Datova Relation informaci pro aktunlni hodot v datovem prostoru</returns>
        public static Relation[] FromXml(string directory)
        {
            // null, not an empty array, signals that no relations were ever saved.
            if (!Directory.Exists(Path.Combine(directory, "Relations"))) 
                return null;

            List<Relation> data = new List<Relation>();

            // Every file in the folder is parsed as a relation, so a stray non-relation file makes
            // loading throw.
            string[] files = Directory.GetFiles(Path.Combine(directory, "Relations"));
            foreach (var relationFile in files)
            {
                data.Add(FromXmlRelation(relationFile));
            }
            return data.ToArray();
        }

        /// <summary>
        /// Nacteni informaci o  informaci o datu v  XML formatu z disku
        /// </summary>
        /// <param name="fileName">Soupero z teruho se naceta relace k aktualni hodnote</param>
        /// <returns>Datova Relation informaci pro aktunlni hodot v datovem prostoru</returns>
        private static Relation FromXmlRelation(string fileName)
        {
            Relation relation = new Relation();

            using (XmlTextReader xtr = new XmlTextReader(fileName))
            {
                xtr.WhitespaceHandling = WhitespaceHandling.None;
                // Skips the declaration to reach the root Relation element; the reader depends on
                // the exact element order ToXml writes.
                xtr.Read(); // <Relations>
                xtr.Read();
                xtr.Read(); // <Relation>

                // Reads the Name text and moves on to the From element.
                relation.Name = xtr.ReadElementContentAsString();

                xtr.ReadStartElement(); // <From>
                relation.DateTimeFrom = DateTime.ParseExact(xtr.ReadElementContentAsString(), @"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);

                bool pathItemsFromEmpty = xtr.IsEmptyElement;
                xtr.ReadStartElement(); // <PathItems>
                PathItem pathItem;
                // ToXml writes an empty PathItems when the list is empty; the loop and the end
                // element read are then skipped.
                if (!pathItemsFromEmpty) do
                {
                    pathItem = new PathItem();
                    // Type is stored as the enum name by ToString, so renaming an enum member
                    // breaks reading files already saved.
                    pathItem.type = (EnumDataValueType)Enum.Parse(typeof(EnumDataValueType), xtr.GetAttribute(typeTag));
                    pathItem.name = xtr.GetAttribute(nameTag);
                    relation.AddPathItemsFrom(pathItem, false);
                }
                while (xtr.ReadToNextSibling(pathItemTag));
                if (!pathItemsFromEmpty) xtr.ReadEndElement(); // <PathItems>

                xtr.ReadEndElement(); // <From>

                xtr.ReadStartElement(); // <To
                relation.DateTimeTo = DateTime.ParseExact(xtr.ReadElementContentAsString(), @"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);

                bool pathItemsToEmpty = xtr.IsEmptyElement;
                xtr.ReadStartElement(); // <PathItems>
                if (!pathItemsToEmpty) do
                {
                    pathItem = new PathItem();
                    pathItem.type = (EnumDataValueType)Enum.Parse(typeof(EnumDataValueType), xtr.GetAttribute(typeTag));
                    pathItem.name = xtr.GetAttribute(nameTag);
                    relation.AddPathItemsTo(pathItem, false);
                }
                while (xtr.ReadToNextSibling(pathItemTag));
                if (!pathItemsToEmpty) xtr.ReadEndElement(); // <PathItems>

                xtr.ReadEndElement(); // <To

                xtr.ReadEndElement(); // <Relation>
            }
            return relation;
        }

    }
}
