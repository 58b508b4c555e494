/*
 * Exports stored measurements to CSV files on disk. ToTarget asks the user to pick patients or
 * devices and then a target directory. It looks up the data nodes under each pick, loads their
 * items with progress reporting and hands each one to DeviceToDirectory. DeviceToDirectory builds
 * a Patient, Device, DataSet, DataList folder chain from names and notes, and writes each byte
 * matrix of a list as one CSV file. The chosen directory is stored in the SetupExport that is
 * passed in, so a caller that keeps that object opens the dialog there the next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
//
using UniversalDataV3;
using UniversalDataV3.Export;
using UniversalDataV3.NodeLoadSaveUpdate;
using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Measure;
using UniversalDataV3.Constants;
using UniversalDataV3.Items;
//
using EvtaDor.Time;
using EvtaDor.DirsAndFiles;
using EvtaDor.Navigate;

using UniversalStorageV3.Main;
namespace UniversalStorageV3.ExportImport
{
    public class Export
    {
        
        /// <summary>
        /// Set only by the static constructor, to the local time at which the class is first used.
        /// </summary>
        static DateTime dateTimeFirst;
        static Export()
        {
	        dateTimeFirst = DateTime.Now;
        }
        //
        //**************************************************************************************
        /// <summary>
        /// Exportuje data do systemu disku do souboru CSV.
        /// </summary>
        /// <param name="storage">Uloziste itemu, ze ktereho se berou data</param>
        /// <param name="dlgHeaderText">Text ve vybirovem okne</param>
        public static void ToTarget(StorageMain storage, string dlgHeaderText)
        {
            // A fresh SetupExport starts with an empty lastExportDir, and the directory chosen
            // during this call is lost once it returns.
            SetupExport setupExport = new SetupExport();
            ToTarget(storage, dlgHeaderText, setupExport);
        }
        //
        //**************************************************************************************
        /// <summary>
        /// Exportuje data do systemu disku do souboru CSV.
        /// </summary>
        /// <param name="storage">Uloziste itemu, ze ktereho se berou data</param>
        /// <param name="dlgHeaderText">Text ve vybirovem okne</param>
        /// <param name="setupExport">Obsahuje nastaveni pro export. Vstopni i vystupni informace v jednom</param>
        public static void ToTarget(StorageMain storage, string dlgHeaderText, SetupExport setupExport)
        {
        	
        	// A null or empty header falls back to the default caption. Whitespace-only text is
        	// kept as given.
        	if(string.IsNullOrEmpty( dlgHeaderText ))
                dlgHeaderText = "Export dat";
            //
            StorageDataValueInfo[] arrStorageDataValueInfo = null;
            //
            if (!storage.ViewerDetails.SelectItems(dlgHeaderText,
                Constants.EnumSelectLevelType.PatientMany |
                Constants.EnumSelectLevelType.DeviceMany, ref arrStorageDataValueInfo))
            {
                // When SelectItems returns false, the method returns with no message and nothing
                // is written.
                return;
            }
            //
            NavigatePath selectDir = new NavigatePath();
            selectDir.NewFolderButtonEnable = true;
            selectDir.HeaderText = "Nastaveni cesty pro export dat";
            // The dialog opens at the last export directory. On OK the new path is written back
            // into setupExport, which is why that object is both input and output.
            selectDir.DirPath = setupExport.lastExportDir;
            if (selectDir.Select() != System.Windows.Forms.DialogResult.OK)
                return;
            setupExport.lastExportDir = selectDir.DirPath;
            //
            ExportParams exportParams = new ExportParams();
            exportParams.separator = ";";
            
            
            // One progress helper is reused for every data node loaded below.
            LoadSaveUpdateProgress loadSaveUpdateProgress = new LoadSaveUpdateProgress();
            //
            foreach(StorageDataValueInfo storageDataValueInfo in arrStorageDataValueInfo)
            {
                //Je to pacient. Nalezu i v zavislosti i v sekvenchich zavislosti vsechy ponectory na data a
                // udelam export
                StorageDataValueInfo[] arrStorageDataValueInfoData = storage.SearchByLINQ(
                    storageDataValueInfo.value.dataNode, DataNodeBase.EnumType.Data);
                // A pick with no data nodes under it is skipped quietly, and the loop goes on to
                // the next pick.
                if (arrStorageDataValueInfoData == null || arrStorageDataValueInfoData.Length == 0)
                {
                    continue;
                }
                //
                foreach (StorageDataValueInfo storageDataValueInfoData in arrStorageDataValueInfoData)
                {
                    // The items have to be loaded before DeviceToDirectory runs, because that
                    // method walks the device's Items DataSet by DataSet.
                    loadSaveUpdateProgress.LoadSaveUpdate(
                        LoadSaveUpdateProgress.EnumActionProcessed.LoadOfItems,
                        storageDataValueInfoData.value.dataNode, "Nacitani dat", storageDataValueInfoData.value.dataValue.Name,
                        storageDataValueInfoData.value.dataNode.Items
                    );
                    //
                    storageDataValueInfoData.value.dataValue = storageDataValueInfoData.value.dataNode.Value;
                    // Every data node found is handled as a device. DeviceToDirectory casts the
                    // node value to DataValueInfoDevice, so a value of any other type throws
                    // InvalidCastException, which ends the export before the completion message.
                    DeviceToDirectory(selectDir.DirPath, storageDataValueInfoData);
                }
            }
            //
            MessageBox.Show( "Export dokončen!", "Export" );
        }

        /// <summary>
        /// Writes the matrices of a loaded device (its path holds the patient) as CSV files under
        /// Patient-.../Device-.../DataSet-.../DataList-... in the directory.
        /// </summary>
        public static void DeviceToDirectory(string directory, StorageDataValueInfo storageDataValueInfoData)
        {
            // Surrounding spaces are trimmed from the target directory before any names are
            // combined onto it.
            string dirExport = directory.Trim();
            //
            DataValueInfoDevice dataValueInfoDevice = (DataValueInfoDevice)storageDataValueInfoData.value.dataNode.Value;
            //
            MeasureData measureData = new MeasureData();
            measureData.FromDevice(dataValueInfoDevice);
            measureData.ActualSet( 0 );
            //
            //Pacient
            StringBuilder stringBuilderPath = new StringBuilder();
            stringBuilderPath.Append("Patient-");
            //
            DataValueInfoPatient dataValueInfoPatient = (DataValueInfoPatient)storageDataValueInfoData.GetPathNodeType(DataNodeBase.EnumType.Patient).dataValue;
            //
            InfoGroup infoGroup = dataValueInfoPatient.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
            // The folder name is built as Patient-, the first name, a space, the last name and
            // another space. With first name First, last name Last and note N this gives
            // Patient-First Last  (N), with two spaces before the bracket. Without a note, the
            // final Trim drops the trailing space and gives Patient-First Last.
            stringBuilderPath.Append(Opravy.GetNameFirst(infoGroup));
            stringBuilderPath.Append(" ");
            stringBuilderPath.Append(Opravy.GetNameLast(infoGroup));
            stringBuilderPath.Append(" ");
            // Any exception thrown while reading the note is swallowed, so the folder is then
            // named without the note.
            try
            {
                if( infoGroup.Items.Get( ConstantItems.Patient.InfoGroups.BasicItems.Note ) != null )
                {
                    stringBuilderPath.Append(" (").Append(infoGroup.Items.Get<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.Note).Value).Append(")");
                }
            }
            catch
            {
                //
            }
            //
            dirExport = Path.Combine(dirExport, stringBuilderPath.ToString().Trim());
            Dirs.CreateIfNotExist(dirExport);
            //
            //Device
            stringBuilderPath.Remove(0, stringBuilderPath.Length);
            // The device folder name is Device-, the device name, an optional note in parentheses
            // and the device time in square brackets, for example Device-D (N) [time]. It is
            // trimmed and created under the patient folder.
            stringBuilderPath.Append("Device-").Append(dataValueInfoDevice.Name);
            //
            InfoGroup infoGroupDevice = dataValueInfoDevice.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
            // Errors while reading the note are swallowed here as well, which leaves the name
            // without the note.
            try
            {
                if (infoGroupDevice.Items.Get(ConstantItems.Device.InfoGroups.BasicItems.Note) != null)
                {
                    stringBuilderPath.Append(" (").Append(infoGroupDevice.Items.Get<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.BasicItems.Note).Value).Append(")");
                }
            }
            catch
            {
                //
            }
            stringBuilderPath.Append(" [").Append(TimeUtil01.DateTimeToString(dataValueInfoDevice.DateTime)).Append("]");
           
            
            dirExport = Path.Combine( dirExport, stringBuilderPath.ToString().Trim() );
            Dirs.CreateIfNotExist(dirExport);
            //
            string dirExportDevice = dirExport;
            // Each DataSet folder is combined from the saved device path and not from dirExport,
            // because dirExport has moved deeper during the previous pass. The DataList loop keeps
            // dirExportDataSet for the same reason.
            foreach (DataValueInfoSet dataValueInfoSet in dataValueInfoDevice.Items.All)
            {
                //Souborova podadresare datasetu
                dirExport = Path.Combine(dirExportDevice, "DataSet-" + dataValueInfoSet.Name);
                Dirs.CreateIfNotExist(dirExport);
                //
                string dirExportDataSet = dirExport;
                foreach (DataValueInfoList dataValueInfoList in dataValueInfoSet.Items.All)
                {
                    dirExport = Path.Combine(dirExportDataSet, "DataList-" + dataValueInfoList.Name);
                    Dirs.CreateIfNotExist(dirExport);
                    //
                    // Only byte matrices are exported; other values of the list are skipped.
                    foreach (DataValueMatrix2DByte dataValueMatrix2DByte in dataValueInfoList.ItemsAllBase.OfType<DataValueMatrix2DByte>())
                    {
                        //Nachystam si StringBuildera pro radek textu
                        StringBuilder stringBuilderMatrixLine = new StringBuilder();
                        //Nachystam soubor a name
                        TextWriter textWriter = new StreamWriter(
                            Path.Combine(
                                dirExport,
                                "Matrix-" + dataValueMatrix2DByte.Name + ".csv"
                            ), false, System.Text.Encoding.Default);
                        // The matrix file is opened with append set to false, so exporting again
                        // replaces Matrix-name.csv, and it uses Encoding.Default. The finally
                        // block disposes the writer even when a row throws, which releases the
                        // file.
                        try
                        {
                            //Zmenim data do textu
                            for (int y = 0; y < dataValueMatrix2DByte.SizeY; ++y)
                            {
                                // Each line of the file is one y index, and x runs across it
                                // reading Values[x, y]. A matrix with SizeX 3 and SizeY 2
                                // therefore gives two lines of three values each.
                                stringBuilderMatrixLine.Clear();
                                for (int x = 0; x < dataValueMatrix2DByte.SizeX; ++x)
                                {
                                    stringBuilderMatrixLine.Append(dataValueMatrix2DByte.Values[x, y]).Append(",");
                                }
                                // Drops the trailing comma, so the values 1, 2, 3 become 1,2,3.
                                // This needs SizeX of at least 1, because with no columns Remove
                                // gets index -1 and throws ArgumentOutOfRangeException.
                                stringBuilderMatrixLine.Remove(stringBuilderMatrixLine.Length - 1, 1);
                                //
                                textWriter.WriteLine(stringBuilderMatrixLine.ToString());
                            }
                        }
                        finally
                        {
                            if (textWriter != null)
                                textWriter.Dispose();
                        }
                    }
                }
            }
        }
    }
}
