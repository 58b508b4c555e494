/*
 * Export settings kept as public fields that XmlSerializer writes and reads under the XmlElement
 * names given. Each field has a default for a new object. The enums set the choices for main
 * target, files per DataSet, time column mode and format, and image type. Export.ToTarget reads
 * lastExportDir and writes it back.
 */
using System;
using System.Xml.Serialization;

using UniversalDataV3;
using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Items;
using EvtaDor.DirsAndFiles;

namespace UniversalStorageV3
{
    public class SetupExport
    {

        #region Schvalene upravy z  12.02.2015
        /// <summary>
        /// XmlSerializer stores enum fields by member name, so renaming a member makes previously
        /// saved settings fail to load.
        /// </summary>
        public enum EnumMainTarget
            : int
        {
            Excel,
            Images
        }
        [XmlElement("MainTarget")]
        public EnumMainTarget mainTarget = EnumMainTarget.Excel;
        public enum EnumNumberOfFiles
            : int
        {
            DataSetToOneFile,
            DataSetToManyFile
        }
        [XmlElement("NumberOfFiles")]
        public EnumNumberOfFiles numberOfFiles = EnumNumberOfFiles.DataSetToOneFile;
        public enum EnumTimeToOutput
            : int
        {
            NoTime,
            ExistTime,
            FromZero
        }
        [XmlElement("TimeToOutput")]
        public EnumTimeToOutput timeToOutput = EnumTimeToOutput.FromZero;
        public enum EnumTimeFormat
            : int
        {
            String,
            IntMillis,
            FloatSeconds
        }
        [XmlElement("TimeFormat")]
        public EnumTimeFormat timeFormat = EnumTimeFormat.String;
        public enum EnumImageTypes
        {
            Png,
            Bmp,
            Jpg,
            Gif
        }
        [XmlElement("ImageType")]
        public EnumImageTypes imageType = EnumImageTypes.Png;
        [XmlElement("ImageSizeTimes")]
        public int imageSizeTimes = 1;
        [XmlElement("LastExportDir")]
        public string lastExportDir = string.Empty;
        [XmlElement("LastImportDir")]
        public string lastImportDir = string.Empty;

        #endregion Schvalene upravy z  12.02.2015

    }
}
