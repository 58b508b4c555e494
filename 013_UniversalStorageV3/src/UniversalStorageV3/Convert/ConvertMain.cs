using System;
using System.Collections.Generic;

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
            UniversalDataV3.StorageDataValueInfo[] nodesPatients = UniversalStorageV3.Convert.ConvertMain.Storage.GetPetients(string.Empty, string.Empty, false);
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
                // The names are read per patient but are not used yet.
                string nameFirst = UniversalDataV3.Opravy.GetNameFirst(infoPatient.InfoGroups.Get(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic));
                string nameLast = UniversalDataV3.Opravy.GetNameLast(infoPatient.InfoGroups.Get(UniversalDataV3.Constants.ConstantItems.Patient.InfoGroups.Basic));
            }
        }
    }
}
