using System;
using System.Collections.Generic;
using System.Linq;

namespace UniversalStorageV3.Convert
{
    class ConvertMain
    {
        public static UniversalStorageV3.Main.StorageMain Storage = null;

        public static string ProfileFrom = string.Empty;
        public static string ProfileTo = string.Empty;

        public static string FileRules = string.Empty;

        public static void Process()
        {
            List<UniversalDataV3.ValuesInfos.DataValueInfoPatient> patients = new List<UniversalDataV3.ValuesInfos.DataValueInfoPatient>();

            // The storage switches profiles, so every read before the switch to ProfileTo comes
            // from the source profile.
            UniversalStorageV3.Convert.ConvertMain.Storage.ProfileName = UniversalStorageV3.Convert.ConvertMain.ProfileFrom;

            // Empty first and last names plus false select every patient in the profile.
            // An empty profile gives null: nothing to take over.
            UniversalDataV3.StorageDataValueInfo[] nodesPatients = UniversalStorageV3.Convert.ConvertMain.Storage.GetPetients(string.Empty, string.Empty, false) ?? new UniversalDataV3.StorageDataValueInfo[0];
            foreach (UniversalDataV3.StorageDataValueInfo nodesPatient in nodesPatients)
            {
                // Load must run before value.dataValue is read; the cast assumes every node
                // returned is a patient.
                nodesPatient.Load();
                patients.Add((UniversalDataV3.ValuesInfos.DataValueInfoPatient)nodesPatient.value.dataValue);
            }

            // From here on the storage works against the target profile; the patients list keeps
            // the objects already loaded from the source.
            UniversalStorageV3.Convert.ConvertMain.Storage.ProfileName = UniversalStorageV3.Convert.ConvertMain.ProfileTo;
            foreach (UniversalDataV3.ValuesInfos.DataValueInfoPatient infoPatient in patients)
            {
                // The patient of the same name in the target, else the patient itself added there.
                string nameFirst = UniversalDataV3.Opravy.GetNameFirst(infoPatient.InfoGroups.Get(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic));
                string nameLast = UniversalDataV3.Opravy.GetNameLast(infoPatient.InfoGroups.Get(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic));
                UniversalDataV3.StorageDataValueInfo[] found = UniversalStorageV3.Convert.ConvertMain.Storage.GetPetients(nameFirst, nameLast, true);
                // The loaded patient holds its visits, measures and devices; the devices go under the
                // target patient's Measure, the patient is added without them.
                UniversalDataV3.ValuesInfos.DataValueInfoDevice[] devices = infoPatient.Items.All.SelectMany(v => v.Items.All).SelectMany(m => m.Items.All).ToArray();
                infoPatient.Items.RemoveAll();
                UniversalDataV3.Node.DataNodeBase nodePatient = found != null ? found[0].value.dataNode : UniversalStorageMainWIN.PelbevikScreen.PelbevikScreenConvert.CreatePatient(UniversalStorageV3.Convert.ConvertMain.Storage.DataNodeRoot, infoPatient);
                foreach (UniversalDataV3.ValuesInfos.DataValueInfoDevice device in devices)
                {
                    UniversalStorageV3.Convert.ConvertMain.Storage.SaveWithProgress("Prevod dat", ref nodePatient, device);
                }
            }
        }
    }
}
