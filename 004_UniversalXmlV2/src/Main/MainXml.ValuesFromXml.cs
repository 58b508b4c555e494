/*
 * Rebuilds value objects from the directory tree that the save path in MainXml writes.
 * ValuesFromXml lists the numbered entries of one folder in name order and passes each .xml file
 * or subfolder to ValueFromXml. ValueFromXml reads the header, creates the object through
 * TableOfClasses and fills it with the reader for its type family. For info values it also
 * descends into InfoGroups, Items and relations. Both methods share the instance's stopRequest,
 * itemProcessed and stepItems fields with the save path, so the public Load methods reset them
 * before calling in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows;

// pro XmlTextReader

// pro Reference
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.ValuesGraphics;
using UniversalDataV3.Constants;
using UniversalDataV3.Others;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Relations;
using EnumDataValueType = UniversalDataV3.Constants.ConstantTypes.EnumDataValueType;

namespace UniversalXmlV2.Main
{
    internal partial class MainXml : IDataStoreXml
    {

        #region Values File UInt16 DataValue

        // nacteni Values z XML
        internal List<DataValueExtBase> ValuesFromXml(string directory, bool all)
        {
            // Matching entries can be plain value files such as V0000004.xml or info-value folders
            // such as V0000004 that hold their own Value.xml; the loop tells them apart by whether
            // the name has an extension.
            string[] entries = Directory.GetFileSystemEntries(directory, "V???????.*");

            // Numbers are zero-padded to seven digits, so string order is numeric order: V0000002
            // sorts before V0000010, and values come back in the order of the indices they were
            // saved with.
            Array.Sort(entries);

            List<DataValueExtBase> items = new List<DataValueExtBase>();

            DataValueExtBase dataValueBase = null;

            foreach (string entry in entries)
            {
                // kontrola prerusovani
                if (stopRequest)
                {
                    // A stop request between entries returns the values loaded so far rather than
                    // failing.
                    return items;
                }

                // Reset on every pass so that a skipped entry cannot add the previous entry's
                // value a second time.
                dataValueBase = null;

                // pokud je zadana pripona
                if (Path.HasExtension(entry))
                {
                    // Siblings with other extensions, such as the .cmt comment files, are skipped
                    // here; ValueFromXml reads a value's comment file itself.
                    if (Path.GetExtension(entry) == ".xml")
                    {
                        // The path is split back into folder and base name, so V0000004.xml is
                        // loaded as directory plus name V0000004.
                        dataValueBase = ValueFromXml(Path.GetDirectoryName(entry), Path.GetFileNameWithoutExtension(entry), all);
                    }
                }
                else
                {
                    // nacteni datoveho typu z adresare
                    dataValueBase = ValueFromXml(entry, string.Empty, all);
                }

                // pokud nacteni probehlo
                if (dataValueBase != null)
                {
                    // Entries that returned null are left out, so a position in this list can
                    // differ from the number in the file name once any load has failed.
                    items.Add(dataValueBase);                 
                } 
            } // foreach entries

            return items;
        }

        /// <summary>
        /// Loads one value from directory/fileName.xml, with an empty name meaning Value.xml (the
        /// name used for info values and unnumbered saves). Returns null when the file is missing
        /// or when anything throws.
        /// </summary>
        internal DataValueExtBase ValueFromXml(string directory, string fileName, bool all)
        {
            DataValueExtBase dataValueBase = null;

            try
            {
                // file name with extension
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = "Value";
                }

                // A missing file returns null before the progress counter is touched.
                if (!File.Exists(Path.Combine(directory, fileName + ".xml")))
                {
                    return null;
                }

                // otevreni Reeder
                using (XmlTextReader xmlR = new XmlTextReader(Path.Combine(directory, fileName + ".xml")))
                {
                    // caOmmentsouty radek vypnuty
                    xmlR.WhitespaceHandling = WhitespaceHandling.None;
                    // With no resolver, external DTDs and entities are not fetched. The three Read
                    // calls below step over the XML declaration, onto the DataValue root and onto
                    // its first child, so ValueType and then UserIdent can be consumed in the
                    // order ValueToXml writes them.
                    xmlR.XmlResolver = null;

                    // preskoceni hlavicek
                    xmlR.Read();

                    // cteni DataValueXXXX
                    xmlR.Read();

                    // ulozeni nazvu xxx za DataValue (cislo z XML reeder se pouze precte nasledujici)
                    string xmlString = xmlR.Name;
                    // Removes the prefix, so root DataValueDateTime leaves DateTime. A root name
                    // shorter than the prefix makes Remove throw, and the catch turns that into a
                    // null result.
                    xmlString = xmlString.Remove(0, "DataValue".Length);

                    // cteni nasleduje bin
                    xmlR.Read();

                    // druh dat
                    string valueType = xmlR.ReadElementContentAsString("ValueType", "");

                    // cteni typu hodnoty
                    EnumDataValueType dataValueType = strToType.TryGetValue(valueType, out var knownType) ? knownType : (EnumDataValueType)Enum.Parse(typeof(EnumDataValueType), valueType);

                    // uzivatelske cislo
                    string userIdent = xmlR.ReadElementContentAsString("UserIdent", "");

                    // vytvoreni dle typu
                    dataValueBase = TableOfClasses.GetInstance(dataValueType, userIdent);

                    // kontrola zda se podarilo
                    if (dataValueBase == null)
                    {
                        // druh neznamy, vytvoreni DataValueBase
                        dataValueBase = TableOfClasses.GetInstance(dataValueType, string.Empty);
                    }

                    // The type and identifier from the file override what the factory set, which
                    // matters when the fallback instance was built with an empty identifier.
                    dataValueBase.DataValueType = dataValueType;

                    dataValueBase.UserIdent = userIdent;

                    // Base fields are read first; the type-specific readers below continue from
                    // wherever this leaves the reader.
                    Values.DataValueBaseXml.FromXml(xmlR, dataValueBase);

                    // pokud se jedna o vetev, ktera nemuze vratit item, je ValuesAll 
                    if ((dataValueBase.DataValueType & EnumDataValueType.HighFlag) != 0)
                    {
                        // info high
                        DataValueInfoHighBase dataValueInfoHigh = (DataValueInfoHighBase)dataValueBase;

                        // InfoGroups (nacteni group list values)
                        InfoGroup[] infoGroups = FromXmlInfoGroups(directory, true);
                        // FromXmlInfoGroups was called with true regardless of this method's flag.
                        // It returns null when no InfoGroups folder exists, hence both checks.
                        if ((infoGroups != null) && (infoGroups.Length > 0))
                        {
                            dataValueInfoHigh.InfoGroups.AddRange(infoGroups);
                        }

                        // all
                        if (all)
                        {
                            // Children load only when all is set, from the Items subfolder and
                            // recursively. Each child passes through this method again, so
                            // itemProcessed counts every value in the tree.
                            List<DataValueExtBase> values = ValuesFromXml(Path.Combine(directory, "Items"), all);
                            dataValueInfoHigh.ItemsAllBase = values.ToArray();
                        }

                        // Relations
                        if (all)
                        {
                            // Relations are read from the value's own folder, likewise only when
                            // all is set.
                            Relation[] relations = UniversalXmlV2.Others.Relations.FromXml(directory); 
                            if ((relations != null) && (relations.Length > 0))
                            {
                                dataValueInfoHigh.Relations.All = relations;
                            }
                        }

                    }
                    else
                    {
                        // nacteni hodnot

                        switch (dataValueBase.DataValueType & EnumDataValueType.PrimitiveMask)
                        {
                            // PRIMITIVE
                            case EnumDataValueType.PrimitiveBase:
                                // The switch uses the masked family bits, so for example every
                                // Primitive* type reaches the primitive reader.
                                Values.DataValuePrimitiveXml.FromXml(xmlR, (DataValuePrimitiveBase)dataValueBase);                             
                                break;

                            // POINT 2D
                            case EnumDataValueType.Point2DBase:
                                Values.DataValuePoint2DXml.FromXml(xmlR, (DataValuePoint2DBase)dataValueBase);
                                break;

                            // LISTS
                            case EnumDataValueType.List:
                                DataValueListBase dataValueLists = (DataValueListBase)dataValueBase;
                                Values.DataValueListXml.FromXml(xmlR, dataValueLists);
                                // Lists and matrices need a second step that also gets the folder
                                // and file name, matching DataTo on the save side, which is given
                                // storeValuesType.
                                Values.DataValueListXml.DataFrom(directory, fileName, xmlR, dataValueLists);
                                break;

                            // MATRIX
                            case EnumDataValueType.Matrix2D:
                                DataValueMatrix2DBase dataValueMatrix = (DataValueMatrix2DBase)dataValueBase;
                                Values.DataValueMatrixXml.FromXml(xmlR, dataValueMatrix);
                                Values.DataValueMatrixXml.DataFrom(directory, fileName, xmlR, dataValueMatrix);
                                break;

                            // DATETIME
                            case EnumDataValueType.DateTime:
                                DataValueDateTime dataValueDateTime = (DataValueDateTime)dataValueBase;
                                Values.DataValueDateTimeXml.FromXml(xmlR, dataValueDateTime);
                                break;

                            // TIMESPAN
                            case EnumDataValueType.TimeSpan:
                                DataValueTimeSpan dataValueTimeSpan = (DataValueTimeSpan)dataValueBase;
                                Values.DataValueTimeSpanXml.FromXml(xmlR, dataValueTimeSpan);
                                break;

                            // VERSION
                            case EnumDataValueType.Version:
                                DataValueVersion dataValueVersion = (DataValueVersion)dataValueBase;
                                Values.DataValueVersionXml.FromXml(xmlR, dataValueVersion);
                                break;

                            // GRAPHICS
                            case EnumDataValueType.Graphics:
                                DataValueGraphicsBase dataValueGraphics = (DataValueGraphicsBase)dataValueBase;
                                Values.DataValueGraphicsXml.FromXml(xmlR, dataValueGraphics);
                                break;

                            default:
                                // An unhandled family shows a message box, but the partly filled
                                // object is still returned.
                                MessageBox.Show("Tato trida nema zaznam o prevodu z XML\n" + dataValueBase.GetType().ToString(),
                                    "!!! DataToFromXml.dll - FromXml !!!");
                                break;
                        }
                    }
                } // using streamReader

                // nacteni komentaru pokud existuje
                if (File.Exists(Path.Combine(directory, fileName + ".cmt")))
                {
                    // Comments live in a sibling fileName.cmt file and are read after the XML
                    // reader has been disposed.
                    UniversalXmlV2.Others.Comments.FromXml(directory, fileName, dataValueBase.Comments);
                }

                // naplneni nove hodnoty prirustku
                itemProcessed++;

                // pokud je nastaveno volani udalosti, volani pokud je prekrocen interval nebo nastala konecna udalost
                if (stepItems > 0)
                {
                    // Progress fires whenever the count is a multiple of stepItems; with the
                    // default 10 the handler receives 10, 20, 30 and so on. A stepItems of zero or
                    // less turns this off and also avoids a modulo by zero.
                    if (itemProcessed % stepItems == 0)
                    {
                        if (delegateEventProgress != null)
                        {
                            delegateEventProgress(itemProcessed);
                        }
                    }
                }
                // uloz nastaveni globalni change
                dataValueBase.ChangeGlobal = false;

                // The value is returned with ChangeGlobal cleared, so it starts out unchanged
                // relative to the files just read.
                return dataValueBase;


            }
            catch (Exception ex)
            {
                // Every exception ends here, including Enum.Parse rejecting an unknown ValueType
                // name. When called from ValuesFromXml, the failing entry is simply left out.
                if (ShowExceptions)
                {
                    MessageBox.Show(ex.ToString(), "FromXml V2 - Error");
                }
                return null;
            }

        }
        #endregion
    }
}
