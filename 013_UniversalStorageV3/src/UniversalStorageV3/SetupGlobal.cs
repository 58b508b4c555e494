/*
 * Global application settings serialized with XmlSerializer. They cover whether visits and
 * measures are shown in the browser, the backup and XML database directories, the storage format
 * version, the selection colour name, the task names and the node type used as the XML database
 * root.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
//
using UniversalDataV3;
using UniversalDataV3.Constants;
using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Items;
using EvtaDor.DirsAndFiles;

namespace UniversalStorageV3
{
    public class SetupGlobal
    {
        [XmlElement("VisitAndMeasureHide")]
        public bool VisitAndMeasureHide = false;                                                //False === visit and measury is show in browser subtree
        [XmlElement("DatabaseBackUpDir")]
        public string databaseBackUpDir = string.Empty;
        [XmlElement("StorageVersion")]
        public Constants.EnumStorageVersion version = Constants.EnumStorageVersion.Version3;               //Verze formatu xml

        #region Schvalene upravy z  12.02.2015

        [XmlElement("ColorForSelect")]
        public string colorForSelectName = "LightGreen";
        /// <summary>
        /// XmlArray writes a TaskNames element holding one TaskName element for each string. The
        /// list is created up front, so a new object never has a null list.
        /// </summary>
        [XmlArray("TaskNames"), 
        XmlArrayItem("TaskName", typeof(string))]
        public List<string> taskNames = new List<string>(); // Matoci musim zvlasti vytvorit
        #endregion Schvalene upravy z  12.02.2015
        #region Schvalene upravy z  18.02.2015

        [XmlElement("XmlDatabaseDir")]
        public string xmlDatabaseDir = string.Empty;

        [XmlElement("XmlDefaultSubDir")]
        public bool xmlDefaultSubDir = true;

        #endregion Schvalene upravy z  18.02.2015

        #region Schvalene upravy z  02.03.2015
        [XmlElement("XmlDatabaseRootNode")]
        public DataNodeBase.EnumType xmlDatabaseRootNode = DataNodeBase.EnumType.Patient;
        #endregion Schvalene upravy z  02.03.2015
    }
}
