/*
 * Moves device records named "PelbevikScreen" from a V2 XML storage tree into a V3 one, with the
 * user choosing both folders. For each device found, its patient is matched by first and last name
 * in the target tree or, when none matches, added there with a Visit and a Measure node under it.
 * Point names inside the device are rewritten to the new scheme, and the device is saved as a
 * Condition child under the patient's Measure node. The static storage field is set only by
 * ConverV2ToV3, so GetPetients needs that call to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UniversalDataV3.Node;
using UniversalDataV3.Constants;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using System.IO;
using UniversalDataV3.NodeMemory;
using UniversalDataV3.NodeLoadSaveUpdate;
using UniversalDataV3;
using UniversalStorageV3.Main;

namespace UniversalStorageMainWIN.PelbevikScreen
{
    /// <summary>
    /// Konvertujeme data z "PelbevikScreena". V2 -> V3.
    /// </summary>
    public class PelbevikScreenConvert
    {
        /// <summary>
        /// Uložiště.
        /// </summary>
        private static StorageMain storage = null;

        /// <summary>
        /// Převod starých názvů bodů na nové.
        /// </summary>
        private static Dictionary<string, string> convertPointsNames = new Dictionary<string, string>()
        {
            { "0 CC", "C0C0" },
            { "1 RC", "R1C0" },
            { "1 RU", "R1U1" },
            { "1 CU", "C0U1" },
            { "1 LU", "L1U1" },
            { "1 LC", "L1C0" },
            { "1 LD", "L1D1" },
            { "1 CD", "C0D1" },
            { "1 RD", "R1D1" },
            { "2 RC", "R2C0" },
            { "2 RU", "R2U2" },
            { "2 CU", "C0U2" },
            { "2 LU", "L2U2" },
            { "2 LC", "L2C0" },
            { "2 LD", "L2D2" },
            { "2 CD", "C0D2" },
            { "2 RD", "R2D2" }
        };

        /// <summary>
        /// Konvertuje data HssScreen V2 na V3.
        /// </summary>
        /// <param name="storageIn">Jiso vstupní uložiště.</param>
        public static void ConverV2ToV3(StorageMain storageIn)
        {
            // Kept in the static field because GetPetients searches through it; a later call with
            // another storage replaces it for every method here.
            storage = storageIn;
            FolderBrowserDialog dialog = new FolderBrowserDialog()
            {
                Description = "Zdroj (stara data)"
            };

            // Cancelling either dialog ends the conversion before any tree is opened, so nothing
            // is read or written.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            FolderBrowserDialog dialog2 = new FolderBrowserDialog()
            {
                Description = "Cil (nova data)"
            };
            if (dialog2.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Both roots use a "UniversalStotage" subfolder of the chosen paths. The source is
            // read with the V2 XML node type and the target with the V3 type.
            DataNodeBase dataNodeRootOld = new UniversalXmlV2.Node.DataNodeXmlRoot(Path.Combine(dialog.SelectedPath, "UniversalStotage"));
            DataNodeBase dataNodeRootNew = new UniversalXmlV3.Node.DataNodeXmlRoot(Path.Combine(dialog2.SelectedPath, "UniversalStotage"));

            // ************************** PelbevikScreen *****************************

            Dictionary<UniversalDataV3.Node.DataNodeBase.EnumType, string> pelbevik = new Dictionary<UniversalDataV3.Node.DataNodeBase.EnumType, string>() { { DataNodeBase.EnumType.Device, "PelbevikScreen" } };
            // Finds device nodes named "PelbevikScreen" in the old tree and loads their data, so
            // hes.value.dataValue is filled below.
            StorageDataValueInfo[] hesss = storage.SearchByLINQ(dataNodeRootOld, DataNodeBase.EnumType.Device, pelbevik, StorageMain.EnumSearchByLINQParams.LoadData);
            foreach (StorageDataValueInfo hes in hesss)
            {
                // The patient owning the device is taken from the device's path in the old tree.
                // Its Basic info group supplies the names used to find the same patient in the new
                // tree.
                StorageDataValue values = hes.GetPathNodeType(DataNodeBase.EnumType.Patient);
                UniversalDataV3.ValuesInfos.DataValueInfoPatient infoPatientOld = (UniversalDataV3.ValuesInfos.DataValueInfoPatient)values.dataValue;

                UniversalDataV3.InfGroups.InfoGroup infoGroup = infoPatientOld.InfoGroups.Get(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic);
                string nameFirst = UniversalDataV3.Opravy.GetNameFirst(infoGroup);
                string nameLast = UniversalDataV3.Opravy.GetNameLast(infoGroup);

                // The device value must be a DataValueInfoDevice, otherwise this cast throws
                // InvalidCastException.
                UniversalDataV3.ValuesInfos.DataValueInfoDevice devPelbevik = (UniversalDataV3.ValuesInfos.DataValueInfoDevice)hes.value.dataValue;

                // When DateTimeXMLSpecified is false, the patient takes the device's DateTime.
                // This happens before CreatePatient, so a patient added below carries that value.
                if (!infoPatientOld.DateTimeXMLSpecified)
                {
                    infoPatientOld.DateTime = devPelbevik.DateTime;
                }

                DataNodeBase dataNodePatientNew = null;
                // With onlyFirst true only one match is returned. Because empty names match
                // anything in GetPetients, a patient whose old names are empty or null is attached
                // to the first patient found in the new tree.
                StorageDataValueInfo[] petients = GetPetients(dataNodeRootNew, nameFirst, nameLast, true);
                if (petients != null)
                {
                    // A match gives the patient node itself, whereas CreatePatient gives its
                    // Measure node. SaveWithProgress walks down from either one to a Measure node.
                    dataNodePatientNew = petients[0].value.dataNode;
                }
                else
                {
                    // With no match, the patient is added using the info read from the old tree,
                    // under a new Patient, Visit and Measure chain.
                    dataNodePatientNew = CreatePatient(dataNodeRootNew, infoPatientOld);
                }

                // Renaming is done on the device value before saving, so only the new point names
                // reach the target tree.
                RenamePoints(devPelbevik);

                // Save.
                SaveWithProgress("Save", ref dataNodePatientNew, devPelbevik);
            }
        }

        /// <summary>
        /// Prejmenuje body zarizeni ze starych nazvu na nove.
        /// </summary>
        public static void RenamePoints(UniversalDataV3.ValuesInfos.DataValueInfoDevice devPelbevik)
        {
            // Walks the three levels of set, list and value. Each value whose name is a key in
            // convertPointsNames is renamed, for example "1 RU" becomes "R1U1". Names not in the
            // table are left as they are, including ones already converted, so a second pass
            // changes nothing.
            foreach (UniversalDataV3.ValuesInfos.DataValueInfoSet iDatSet in devPelbevik.Items.All)
            {
                foreach (UniversalDataV3.ValuesInfos.DataValueInfoList iDatLis in iDatSet.Items.All)
                {
                    foreach (UniversalDataV3.Values.DataValueExtBase iDat in iDatLis.Items.All)
                    {
                        if (convertPointsNames.ContainsKey(iDat.Name))
                        {
                            iDat.Name = convertPointsNames[iDat.Name];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Naladuje pacienta.
        /// </summary>
        /// <param name="dataNodeRoot">Kořenový uzel.</param>
        /// <param name="nameFirstIn">Jméno.</param>
        /// <param name="nameLastIn">Příjmení.</param>
        /// <param name="onlyFirst">Jestli chceme jenom prvního.</param>
        /// <returns>Nalezený pacienci nebo null.</returns>
        public static StorageDataValueInfo[] GetPetients(DataNodeBase dataNodeRoot, string nameFirstIn, string nameLastIn, bool onlyFirst)
        {
            StorageDataValueInfo[] petients = null;

            // Takes every patient node under the root with no name filter; filtering by name
            // happens in the loop below.
            petients = storage.SearchByLINQ(dataNodeRoot, DataNodeBase.EnumType.Patient, null, StorageMain.EnumSearchByLINQParams.None);

            // Callers get null, never an empty array, both here and when no patient matches below.
            if (petients == null || petients.Length == 0)
            {
                return null;
            }

           List<StorageDataValueInfo> petientSel = new List<StorageDataValueInfo>();
            foreach (StorageDataValueInfo petient in petients)
            {
                UniversalDataV3.ValuesInfos.DataValueInfoPatient infoPatient = 
                    (UniversalDataV3.ValuesInfos.DataValueInfoPatient)petient.value.dataValue;

                UniversalDataV3.InfGroups.InfoGroup infoGroup = infoPatient.InfoGroups.GetOrCreate(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic);
                string nameFirst = UniversalDataV3.Opravy.GetNameFirst(infoGroup);
                string nameLast = UniversalDataV3.Opravy.GetNameLast(infoGroup);

                // An empty or null input name matches any value. So first "" with last "B" selects
                // every patient whose last name is exactly "B", and two empty names select all
                // patients. The == comparison is ordinal and case-sensitive.
                if ((string.IsNullOrEmpty(nameFirstIn) || (nameFirst == nameFirstIn))
                    && (string.IsNullOrEmpty(nameLastIn) || (nameLast == nameLastIn)))
                {
                    petientSel.Add(petient);
                    // With onlyFirst the result has exactly one element: the first match in search
                    // order.
                    if (onlyFirst)
                    {
                        break;
                    }
                }
            }

            if (petientSel.Count == 0)
            {
                return null;
            }

            return petientSel.ToArray();
        }

        /// <summary>
        /// Vytvoří pacienta.
        /// </summary>
        /// <param name="dataNodeRoot">Kořenový uzel.</param>
        /// <param name="nameFirst">Jméno.</param>
        /// <param name="nameLast">Přijímení.</param>
        /// <param name="nameDoctor">Doktor.</param>
        /// <returns>Nově vytvořený uzel pro data "PelbevikScreen".</returns>
        public static DataNodeBase CreatePatient(DataNodeBase dataNodeRoot, string nameFirst, string nameLast, string nameDoctor)
        {
            // Builds a new patient value whose Basic group holds the two names and whose Doctor
            // group holds a one-element list containing nameDoctor. It then adds Patient, Visit
            // and Measure nodes, each as a child of the one before.
            UniversalDataV3.ValuesInfos.DataValueInfoPatient infoPatient = new UniversalDataV3.ValuesInfos.DataValueInfoPatient("Patient");
            UniversalDataV3.InfGroups.InfoGroup basic = infoPatient.InfoGroups.Add(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic);

            basic.Items.GetOrCreate<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.NameFirst).Value = nameFirst;
            basic.Items.GetOrCreate<UniversalDataV3.Values.DataValuePrimitiveString>(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.BasicItems.NameLast).Value = nameLast;

            UniversalDataV3.InfGroups.InfoGroup infoGroupDoctor = infoPatient.InfoGroups.Add(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Doctor);
            infoGroupDoctor.Items.Add(
                new UniversalDataV3.Values.DataValueListString(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.DoctorItems.Names, new String[] { nameDoctor }));

            // Do uložiště...
            DataNodeBase dataNodePatient = dataNodeRoot.AddChild(infoPatient, (ushort)0);
            DataNodeBase dataNodeVisit = null;
            DataNodeBase dataNodeMeasure = null;
            // The returned Measure node is where SaveWithProgress puts device data; the Visit node
            // only links the patient to the measure.
            dataNodeVisit = dataNodePatient.AddChild(new UniversalDataV3.ValuesInfos.DataValueInfoVisit("Visit"), (ushort)0);
            dataNodeMeasure = dataNodeVisit.AddChild(new UniversalDataV3.ValuesInfos.DataValueInfoMeasure("Measure"), (ushort)0);

            return dataNodeMeasure;
        }

        /// <summary>
        /// Vytvoří pacienta.
        /// </summary>
        /// <param name="dataNodeRoot">Kořenový uzel.</param>
        /// <param name="infoPatient">Údaje pacienta.</param>
        /// <returns>Nově vytvořený uzel pro data "PelbevikScreen".</returns>
        public static DataNodeBase CreatePatient(DataNodeBase dataNodeRoot, UniversalDataV3.ValuesInfos.DataValueInfoPatient infoPatient)
        {
            // Do uložiště...
            DataNodeBase dataNodePatient = dataNodeRoot.AddChild(infoPatient, (ushort)0);
            // Builds the same Patient, Visit and Measure chain as the other overload, but around a
            // patient value supplied by the caller, such as one read from the old tree.
            DataNodeBase dataNodeVisit = null;
            DataNodeBase dataNodeMeasure = null;
            dataNodeVisit = dataNodePatient.AddChild(new UniversalDataV3.ValuesInfos.DataValueInfoVisit("Visit"), (ushort)0);
            dataNodeMeasure = dataNodeVisit.AddChild(new UniversalDataV3.ValuesInfos.DataValueInfoMeasure("Measure"), (ushort)0);

            return dataNodeMeasure;
        }

        /// <summary>
        /// Uloží do pacienta data "PelbevikScreen" s ukazatelem stavu nahrávání dat.
        /// </summary>
        /// <param name="headerText">Text záhlaví.</param>
        /// <param name="dataNodePatient">Uzel pacienta.</param>
        /// <param name="device">Data "PelbevikScreen"</param>
        /// <returns>Uspěla operace nebo neuspěla.</returns>
        public static bool SaveWithProgress(string headerText, ref DataNodeBase dataNodePatient, UniversalDataV3.ValuesInfos.DataValueInfoDevice device)
        {
            // Tady najistotu projdeme všechny uzly a najdeme konec measures. "Measure" element je vždy poslední.
            DataNodeBase dataNodeSaveTo = dataNodePatient;
            // Follows the first child at each level until reaching the Measure node; the loop
            // assumes every node on the way has at least one child.
            while (dataNodeSaveTo.Type != DataNodeBase.EnumType.Measure)
            {
                // For an existing patient this means device data lands under the first Visit's
                // first Measure rather than a new one.
                dataNodeSaveTo = dataNodeSaveTo.GetChildren()[0]; 
            }
            // Uložím vyjsto.
            DataNodeBase dataNode = dataNodeSaveTo.CreateChild(DataNodeBase.EnumAddChildType.Condition);
            // The device is assigned to the new Condition node before saving, so the progress save
            // below writes this device's data.
            dataNode.Value = device;

            // The DataNodeMemory built from the device provides the Items handed to the save as
            // the data to write. The node's value name is passed alongside headerText.
            DataNodeMemory dataNodeMemory = new DataNodeMemory(device);

            // Tady uložím progressbar.
            LoadSaveUpdateProgress loadSaveUpdateProgress = new LoadSaveUpdateProgress();
            loadSaveUpdateProgress.LoadSaveUpdate(
                UniversalDataV3.NodeLoadSaveUpdate.LoadSaveUpdateProgress.EnumActionProcessed.Save,
                dataNode,
                headerText,
                dataNode.Value.Name,
                dataNodeMemory.Items);

            // Returns true on every path that completes; an exception from the save propagates
            // instead of producing false.
            return true;
        }
    }
}
