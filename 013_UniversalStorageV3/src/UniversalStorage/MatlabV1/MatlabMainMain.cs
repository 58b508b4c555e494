/*
 * Gives a MATLAB-side caller static access to a storage tree of patients, devices and their nested
 * data. Failures come back as -1, null or an invalid struct instead of exceptions. Start opens a
 * StorageMain; the Pre* methods then read root children as patients and, below the chosen patient,
 * the children of its first child's first child as devices. A SetPatientActive overload stores the
 * patient in nodePatient, the Select* methods fill the shared devices list, and SetDeviceActive,
 * ToFirst and ToNext move deviceIndex within it. The set, list, items and data readers all start
 * from devices[deviceIndex] and resolve each level by a double index or a name through the private
 * *Internal helpers; SetIndexFrom shifts only some of these indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UniversalDataV3;
using UniversalDataV3.Constants;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Items;
using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;

using UniversalStorageV3;
using UniversalStorageV3.Main;
using System.Windows;

namespace UniversalStorage.MatlabV1
{
	// pozor: indexy obcas z nuly, a obcas z jednicky

    public partial class MatlabMain
    {
        /// <summary>
        /// Stays null until Start runs; SelectDevicesByUser calls into it without a null check.
        /// </summary>
        static StorageMain Storage = null;
        /// <summary>
        /// Patient chosen by SetPatientActive. While it is null, GetPreDeviceCount,
        /// GetPreDeviceInfo, SelectDevicesByName, SelectDevicesByNameAndNote and
        /// SelectDevicesAddByIndex return -1, false or an invalid DeviceInfo.
        /// </summary>
        static DataNodeBase nodePatient = null;
        /// <summary>
        /// Working selection of devices. SelectDevicesByName and SelectDevicesByNameAndNote replace
        /// the list object, while SelectDevicesByUser, SelectDevicesClear and
        /// SelectDevicesAddByIndex change it in place.
        /// </summary>
        static List<DataValueInfoDevice> devices = new List<DataValueInfoDevice>();
        /// <summary>
        /// Zero-based position in devices that every set, list and data lookup starts from. No
        /// Select* method resets it, so after a new selection it keeps its old value until ToFirst
        /// or SetDeviceActive runs.
        /// </summary>
        static int deviceIndex = 0;
        /// <summary>
        /// When true, some indexes from the caller are decremented once before use. deviceIndex
        /// itself, the Pre* indexes, SetPatientActive(int) and SelectDevicesAddByIndex stay
        /// zero-based.
        /// </summary>
        static bool indexFromOne = false;

        // priprava
        public static void Start(string profileName)
        {
            // Each call replaces the previous StorageMain, but nodePatient, devices and
            // deviceIndex are left as they were.
            Storage = new StorageMain();
            Storage.MinLevel = UniversalDataV3.Node.DataNodeBase.EnumType.All;

            Storage.Open();
            Storage.ProfileName = profileName;
        }

        public static void Configure()
        {
            // Nothing to configure before Start has opened a storage.
            if (Storage == null) return;
            Storage.Configure();
        }

        /// <summary>
        /// Any non-zero argument, negatives included, turns one-based indexing on, and 0 or no
        /// argument turns it off. The new setting is returned, so SetIndexFrom(1) returns true.
        /// </summary>
        public static bool SetIndexFrom(int param = 0)
        {
            if (param == 0)
            {
                indexFromOne = false;
            }
            else
            {
                indexFromOne = true;
            }

            return indexFromOne;
        }

        // prace s pacienty
        public static double GetPrePatientCount()
        {
            // Counts the root children as patients. Any exception gives -1, for example when Start
            // has not run and Storage is still null.
            try
            {
                return Storage.DataNodeRoot.ChildrenCount();
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// When valid is false the lookup failed and both names stay null.
        /// </summary>
        public struct PatientInfo
        {
            public bool valid;

            public string nameFirst;
            public string nameLast;
        }
        /// <summary>
        /// indexPatient is always zero-based, whatever SetIndexFrom chose. An out-of-range index,
        /// or a child whose value is not a patient, lands in the catch and gives valid = false.
        /// </summary>
        public static PatientInfo GetPrePatientInfo(int indexPatient)
        {
            try
            {
                DataNodeBase node = Storage.DataNodeRoot.GetChildren()[indexPatient];
                if (node == null) { throw new InvalidOperationException(); }

                DataValueInfoPatient valueActive = (DataValueInfoPatient)node.Value;
                InfoGroup grp = valueActive.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
                
                PatientInfo patVal = new PatientInfo();
                patVal.valid = true;
                patVal.nameFirst = Opravy.GetNameFirst(grp);
                patVal.nameLast = Opravy.GetNameLast(grp);

                return patVal;
            }
            catch
            {
                return new PatientInfo() { valid = false };
            }
        }

        /// <summary>
        /// Zero-based, like GetPrePatientInfo. On any exception nodePatient is cleared, so a failed
        /// call also drops the previously active patient.
        /// </summary>
        public static bool SetPatientActive(int indexPatient)
        {
            try
            {
                nodePatient =  Storage.DataNodeRoot.GetChildren()[indexPatient];
                if (nodePatient != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                nodePatient = null;
                return false;
            }
        }

        /// <summary>
        /// Picks the first patient in child order whose names match. A null or blank argument
        /// matches any name, so with both blank the first patient is chosen.
        /// </summary>
        public static bool SetPatientActive(string nameFirst, string nameLast)
        {
            try
            {
                DataNodeBase[] patients = Storage.DataNodeRoot.GetChildren();
                foreach (DataNodeBase loopPatient in patients)
                {
                    DataValueInfoPatient valueActive = (DataValueInfoPatient)loopPatient.Value;
                    InfoGroup grp = valueActive.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
                    PatientInfo patVal = new PatientInfo();

                    patVal.valid = true;
                    patVal.nameFirst = Opravy.GetNameFirst(grp);
                    patVal.nameLast = Opravy.GetNameLast(grp);

                    // Names are compared with ==, which is ordinal and case-sensitive, so a match
                    // needs exactly the same text as Opravy returns.
                    if ((string.IsNullOrWhiteSpace(nameFirst) || nameFirst == patVal.nameFirst)
                        && (string.IsNullOrWhiteSpace(nameLast) || nameLast == patVal.nameLast))
                    {
                        nodePatient = loopPatient;
                        return true;
                    }
                }

                // Unlike the index overload, a search with no match or an exception leaves
                // nodePatient unchanged.
                return false;
            }
            catch
            {
                return false;
            }
        }

        // prace s datovymi sadami
        public static double GetPreDeviceCount(string nameDevice = null)
        {
            try
            {
                if (nodePatient == null) {return -1;}

                // Devices sit two levels below the patient, under the first child of its first
                // child. A patient with no children throws on children[0], and the method returns
                // -1.
                DataNodeBase[] children = nodePatient.GetChildren();
                DataNodeBase[] children2 = children[0].GetChildren();
                return children2[0].ChildrenCount();
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// valid false marks a failed lookup. time keeps default(DateTime) when the device has no
        /// date, and name and note fall back to empty strings when their info items cannot be read.
        /// </summary>
        public struct DeviceInfo
        {
            public bool valid;
            public string name;
            public DateTime time;
            public string note;
        }

        /// <summary>
        /// indexDevice is zero-based and addresses the same children that GetPreDeviceCount counts.
        /// The name and note reads have their own try blocks, so a missing item empties only that
        /// field and the result stays valid.
        /// </summary>
        public static DeviceInfo GetPreDeviceInfo(int indexDevice)
        {
            try
            {
                if (nodePatient == null)
                {
                    throw new InvalidOperationException();
                }

                DataNodeBase[] children = nodePatient.GetChildren();
                DataNodeBase[] children2 = children[0].GetChildren();
                DataNodeBase[] children3 = children2[0].GetChildren();
                DataValueInfoDevice valueDevice = (DataValueInfoDevice)children3[indexDevice].Value;
                if (valueDevice == null)
                {
                    throw new InvalidOperationException();
                }

                DeviceInfo infoDevice = new DeviceInfo();
                infoDevice.valid = true;
                try
                {
                    infoDevice.name = valueDevice.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.Names.Basic, ConstantItems.Device.InfoGroups.BasicItems.Name).Value;
                }
                catch
                {
                    infoDevice.name = string.Empty;
                }
                // The date is copied only when DateTimeXMLSpecified is set; otherwise time remains
                // DateTime.MinValue.
                if (valueDevice.DateTimeXMLSpecified)
                {
                    infoDevice.time = valueDevice.DateTime;
                }

                try
                {
                    infoDevice.note = valueDevice.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.Names.Basic, ConstantItems.Device.InfoGroups.BasicItems.Note).Value;
                }
                catch
                {
                    infoDevice.note = string.Empty;
                }

                return infoDevice;
            }
            catch
            {
                return new DeviceInfo() { valid = false };
            }
        }

        /// <summary>
        /// Shows the storage's selection dialog and puts the user's choice into devices. A
        /// non-blank deviceName is stored on Storage.DeviceName before the dialog opens. There is
        /// no try block here, so exceptions from Storage reach the caller.
        /// </summary>
        public static double SelectDevicesByUser(string deviceName = null)
        {
            if (!string.IsNullOrWhiteSpace(deviceName))
            {
                Storage.DeviceName = deviceName;
            }
            // The list is emptied before the dialog opens, so the previous selection is gone even
            // when the user cancels.
            devices.Clear();
            DataValueInfoDevice[] selected = Storage.SelectData("Vyber Dat", true);
            // Cancel gives null and leaves the selection empty.
            if (selected != null) devices.AddRange(selected);

            return devices.Count;
        }
        /// <summary>
        /// Rebuilds devices from the active patient's devices whose node value Name equals
        /// nameDevice exactly, or from all of them when nameDevice is null. An empty string matches
        /// only empty names. Returns the count, or -1 on failure.
        /// </summary>
        public static double SelectDevicesByName(string nameDevice = null)
        {
            try
            {
                if (nodePatient == null)
                {
                    return -1;
                }

                DataNodeBase[] children = nodePatient.GetChildren();
                DataNodeBase[] children2 = children[0].GetChildren();

                List<DataValueInfoDevice> devicesNew = new List<DataValueInfoDevice>();
                foreach (DataNodeBase node in children2[0].GetChildren())
                {
                    if (nameDevice != null && node.Value.Name != nameDevice)
                    {
                        continue;
                    }

                    // The filter reads node.Value.Name before Load. Only nodes that pass are
                    // loaded, and their Value is taken after Load.
                    node.Load();
                    devicesNew.Add((DataValueInfoDevice)node.Value);
                }

                // The new list replaces devices only after the loop ends, so an exception midway
                // returns -1 and keeps the old selection.
                devices = devicesNew;
                return devices.Count;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Works like SelectDevicesByName, but when noteIn is not null it also requires a Note
        /// string equal to noteIn in the device's Basic info group.
        /// </summary>
        public static double SelectDevicesByNameAndNote(string nameDeviceIn = null, string noteIn = null)
        {
            try
            {
                if (nodePatient == null)
                {
                    return -1;
                }

                DataNodeBase[] children = nodePatient.GetChildren();
                DataNodeBase[] children2 = children[0].GetChildren();

                List<DataValueInfoDevice> devicesNew = new List<DataValueInfoDevice>();
                foreach (DataNodeBase node in children2[0].GetChildren())
                {
                    if (nameDeviceIn != null && node.Value.Name != nameDeviceIn)
                    {
                        continue;
                    }

                    // Any exception while reading the note skips only this node instead of failing
                    // the whole call. This includes a node value that is not a device.
                    try
                    {
                        DataValueInfoDevice valueDevice = (DataValueInfoDevice)node.Value;
                        DataValuePrimitiveString valueNote = valueDevice.InfoGroups.GetGroupAndItem<DataValuePrimitiveString>(ConstantItems.Device.InfoGroups.Names.Basic, ConstantItems.Device.InfoGroups.BasicItems.Note);
                        // When noteIn is null the note is still read but not compared, so a device
                        // is skipped whenever that read throws.
                        if (noteIn != null)
                        {
                            if (valueNote == null || valueNote.Value != noteIn)
                            {
                                continue;
                            }
                        }
                    }
                    catch
                    {
                        continue;
                    }

                    node.Load();
                    devicesNew.Add((DataValueInfoDevice)node.Value);
                }

                devices = devicesNew;
                return devices.Count;
            }
            catch
            {
                return -1;
            }
        }


        /// <summary>
        /// Only the list is emptied; deviceIndex keeps its value.
        /// </summary>
        public static void SelectDevicesClear()
        {
            devices.Clear();
        }

        /// <summary>
        /// Appends one device to the current selection without clearing it, so calling twice with
        /// the same index adds it twice. The index is zero-based regardless of SetIndexFrom.
        /// </summary>
        public static bool SelectDevicesAddByIndex(int indexDevice)
        {
            try
            {
                if (nodePatient == null)
                {
                    return false;
                }

                DataNodeBase[] children = nodePatient.GetChildren();
                DataNodeBase[] children2 = children[0].GetChildren();

				// In an unchecked context the UInt16 cast wraps out-of-range values, so -1 reaches
				// GetChild as 65535.
				DataNodeBase nodeDevice = children2[0].GetChild((UInt16)indexDevice);
				nodeDevice.Load();

				devices.Add((DataValueInfoDevice)nodeDevice.Value);

                return true;
            }
            catch
            {
                return false;
            }
        }

        // prace s datovymi sadami
        public static double GetDevicesCount()
        {
            if (devices == null) { return 0; }
            return devices.Count;
        }

        /// <summary>
        /// With no argument or any negative index, reads the device at deviceIndex unshifted. A
        /// non-negative index is shifted when one-based, so 0 becomes -1, the List indexer throws,
        /// and valid = false is returned.
        /// </summary>
        public static DeviceInfo GetDeviceInfo(int index=-1)
        {
            try
            {
                if (index < 0)
                {
                    index = deviceIndex;
                }
                else
                {
                    if (indexFromOne)
                    {
                        index--;
                    }
                }

                if (devices == null || index >= devices.Count)
                {
                    throw new InvalidOperationException();
                }

                DeviceInfo infoDevice = new DeviceInfo();
                // The name comes from the device value's Name, not from the Basic info group that
                // GetPreDeviceInfo reads.
                infoDevice.name = devices[index].Name;
                infoDevice.valid = true;

                if (devices[index].DateTimeXMLSpecified)
                {
                    infoDevice.time = devices[index].DateTime;
                }

                try
                {
                    infoDevice.note = devices[index].InfoGroups.GetGroupAndItem<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.Basic, ConstantItems.Patient.InfoGroups.BasicItems.Note).Value;
                }
                catch
                {
                    infoDevice.note = string.Empty;
                }

                return infoDevice;
            }
            catch
            {
                return new DeviceInfo() { valid = false };
            }
        }

        /// <summary>
        /// Makes a selected device current. With one-based indexing and three devices, 3 becomes 2
        /// and is accepted, while 0 becomes -1 and is refused. deviceIndex is left unchanged
        /// whenever false is returned.
        /// </summary>
        public static bool SetDeviceActive(int index)
        {
            if (indexFromOne)
            {
                index--;
            }

            if (devices == null || devices.Count == 0 || index < 0 || index >= devices.Count)
            {
                return false;
            }
            else
            {
                deviceIndex = index;
                return true;
            }
        }

        public static void ToFirst()
        {
            deviceIndex = 0;
        }

        /// <summary>
        /// Advances first and tests afterwards. With three devices and deviceIndex 2 it moves to 3
        /// and returns false, and deviceIndex stays past the end, so later set and data lookups
        /// fail until ToFirst or SetDeviceActive.
        /// </summary>
        public static bool ToNext()
        {
            ++deviceIndex;
            if (deviceIndex < devices.Count)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Counts the current device's sets through ItemsAllBase. Unlike the other readers, a
        /// failure first shows the exception text in a modal WPF MessageBox, then returns -1.
        /// </summary>
        public static double GetSetCount()
        {
            try
            {
                return devices[deviceIndex].ItemsAllBase.Length;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Returns the set names in Items.All order. Any failure gives null rather than an empty
        /// array, including a member that is not a DataValueInfoSet.
        /// </summary>
        public static string[] GetSetNames()
        {
            try
            {
                List<string> seznam = new List<string>();

                foreach (DataValueInfoSet value in devices[deviceIndex].Items.All)
                {
                    seznam.Add(value.Name);
                }

                return seznam.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// indexSet is shifted when one-based. An out-of-range index, or no device at deviceIndex,
        /// returns null.
        /// </summary>
        public static string GetSetName(int indexSet)
        {
            if (indexFromOne)
            {
                --indexSet;
            }
            try
            {
                return devices[deviceIndex].Items[indexSet].Name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// identSet is resolved by GetSetInternal. An unknown set comes back as null there, the
        /// Length read throws, and -1 is returned.
        /// </summary>
        public static double GetListCount(object identSet)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                return set.ItemsAllBase.Length;
            }
            catch
            {
                return -1;
            }
        }

        public static string[] GetListNames(object identSet)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                List<string> seznam = new List<string>();
                foreach (DataValueInfoList value in set.Items.All)
                {
                    seznam.Add(value.Name);
                }
                return seznam.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Only indexList is shifted here. identSet is shifted separately inside GetSetInternal
        /// when it is a double.
        /// </summary>
        public static string GetListName(object identSet, int indexList)
        {
            try
            {
                if (indexFromOne)
                {
                    --indexList;
                }
                DataValueInfoSet set = GetSetInternal(identSet);
                return set.Items[indexList].Name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Counts every member of the list, whatever its type, through ItemsAllBase.
        /// </summary>
        public static double GetItemsCount(object identSet, object identList)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);
                return list.ItemsAllBase.Length;
            }
            catch
            {
                return -1;
            }
        }

        public static string[] GetItemsNames(object identSet, object identList)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);
                List<string> seznam = new List<string>();
                foreach (DataValueExtBase value in list.ItemsAllBase)
                {
                    seznam.Add(value.Name);
                }
                return seznam.ToArray();
            }
            catch
            {
                return null;
            }
        }

        public static string GetItemsName(object identSet, object identList, int indexItems)
        {
            try
            {
                if (indexFromOne)
                {
                    --indexItems;
                }
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);
                return list.Items[indexItems].Name;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Forwards null for identItems, which IsIdentValid rejects, so the count is taken at list
        /// level.
        /// </summary>
        public static double GetDataCount(object identSet, object identList)
        {
            return GetDataCount(identSet, identList, null);
        }
        /// <summary>
        /// identItems chooses the level. A non-blank string or a non-negative double counts inside
        /// that items group; null, a blank string, a negative double or any other type counts the
        /// list's own members, so -1.0 counts the list.
        /// </summary>
        public static double GetDataCount(object identSet, object identList, object identItems=null)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);

                if (!IsIdentValid(identItems))
                {
                    return list.ItemsAllBase.Length;
                }
                else
                {
                    DataValueInfoItems items = GetItemsInternal(list, identItems);
                    return items.ItemsAllBase.Length;
                }
            }
            catch
            {
                return -1;
            }
        }

        public static string[] GetDataNames(object identSet, object identList)
        {
            return GetDataNames(identSet, identList, null);
        }
        /// <summary>
        /// Uses the same level choice as GetDataCount, with names in ItemsAllBase order.
        /// </summary>
        public static string[] GetDataNames(object identSet, object identList, object identItems = null)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);
                
                List<string> seznam = new List<string>();

                if (!IsIdentValid(identItems))
                {
                    foreach (DataValueExtBase value in list.ItemsAllBase)
                    {
                        seznam.Add(value.Name);
                    }
                }
                else
                {
                    DataValueInfoItems items = GetItemsInternal(list, identItems);

                    foreach (DataValueExtBase value in items.ItemsAllBase)
                    {
                        seznam.Add(value.Name);
                    }
                }

                return seznam.ToArray();
            }
            catch
            {
                return null;
            }
        }

        public static string GetDataName(object identSet, object identList, int indexData = -1)
        {
            return GetDataName(identSet, identList, null, indexData);
        }
        /// <summary>
        /// indexData is shifted when one-based and passed to the indexer as is. The default -1, or
        /// -2 after the shift, is not replaced by another value, and any exception returns null.
        /// </summary>
        public static string GetDataName(object identSet, object identList, object identItems, int indexData = -1)
        {
            try
            {
                if (indexFromOne)
                {
                    --indexData;
                }
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);

                if (!IsIdentValid(identItems))
                {
                    return list.Items[indexData].Name;
                }
                else
                {
                    DataValueInfoItems items = GetItemsInternal(list, identItems);
                    return items.Items[indexData].Name;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// valid false marks a failed lookup, and time stays default(DateTime) when the item has no
        /// date.
        /// </summary>
        public struct DataInfo
        {
            public string name;
            public DateTime time;
            public bool valid;
        }

        public static DataInfo GetDataInfo(object identSet, object identList, object identData)
        {
            return GetDataInfo(identSet, identList, null, identData);
        }
        /// <summary>
        /// GetDataInternal reports every failure as null, and that null is turned into valid =
        /// false here.
        /// </summary>
        public static DataInfo GetDataInfo(object identSet, object identList, object identItems, object identData)
        {
            try
            {
                DataValueExtBase item = GetDataInternal(identSet, identList, identItems, identData);
                if (item == null)
                {
                    throw new InvalidOperationException();
                }

                DataInfo data = new DataInfo();
                data.name = item.Name;
                if (item.DateTimeXMLSpecified)
                {
                    data.time = item.DateTime;
                }
                data.valid = true;

                return data;
            }
            catch
            {
                return new DataInfo() { valid = false };
            }
        }

        public static object GetDataValue(object identSet, object identList, object identData)
        {
            return GetDataValue(identSet, identList, null, identData);
        }
        /// <summary>
        /// Finds the item as GetDataInfo does and returns ConverToMatlab's result for it. It
        /// returns null when the item is not found or the conversion throws.
        /// </summary>
        public static object GetDataValue(object identSet, object identList, object identItems, object identData)
        {
            try
            {
                DataValueExtBase item = GetDataInternal(identSet, identList, identItems, identData);
                object ret = null;
                if (item != null)
                {
                    ret = ConverToMatlab(item);
                }
                return ret;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Only a boxed double counts as an index. A boxed int is looked up by its text, so 2
        /// searches for the name "2".
        /// </summary>
        private static bool IsIdentIndex(object ident)
        {
            return (ident is double);
        }
        /// <summary>
        /// Decides whether an items level was given. Null, blank strings, negative doubles and
        /// every other type count as not given.
        /// </summary>
        private static bool IsIdentValid(object ident)
        {
            if (ident == null) { return false; }

            if (ident is string)
            {
                return !string.IsNullOrWhiteSpace((string)ident);
            }

            if (ident is double)
            {
                return (double)ident >= 0;
            }

            return false;
        }

        /// <summary>
        /// Resolves a set of the current device. A double is truncated toward zero and then shifted
        /// when one-based, so 2.9 becomes 1; anything else is looked up by its ToString text. Every
        /// failure, a null ident included, returns null instead of throwing.
        /// </summary>
        private static DataValueInfoSet GetSetInternal(object ident)
        {
            try
            {
                if (IsIdentIndex(ident))
                {
                    double indexDouble = (double)ident;
                    int indexInt = (int)indexDouble;
                    if (indexFromOne)
                    {
                        --indexInt;
                    }

                    return devices[deviceIndex].Items[indexInt];
                }
                else
                {
                    return devices[deviceIndex].Items[ident.ToString()];
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the same rules one level down, inside the given set. A null set throws on set.Items
        /// and returns null, so failures travel down the chain as nulls.
        /// </summary>
        private static DataValueInfoList GetListInternal(DataValueInfoSet set, object ident)
        {
            try
            {
                if (IsIdentIndex(ident))
                {
                    double indexDouble = (double)ident;
                    int indexInt = (int)indexDouble;
                    if (indexFromOne)
                    {
                        --indexInt;
                    }

                    return set.Items[indexInt];
                }
                else
                {
                    return set.Items[ident.ToString()];
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Uses the same rules for an items group inside a list. When the found member is not a
        /// DataValueInfoItems the cast throws, and the catch returns null.
        /// </summary>
        private static DataValueInfoItems GetItemsInternal(DataValueInfoList list, object identItems)
        {
            try
            {
                if (IsIdentIndex(identItems))
                {
                    double indexDouble = (double)identItems;
                    int indexInt = (int)indexDouble;
                    if (indexFromOne)
                    {
                        --indexInt;
                    }

                    return (DataValueInfoItems)list.Items[indexInt];
                }
                else
                {
                    return (DataValueInfoItems)list.Items[identItems.ToString()];
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Walks set, list, the optional items level and the data item in turn, applying the
        /// double-or-name and one-based rules at each step. Any failure returns null, so callers
        /// only need a null check.
        /// </summary>
        private static DataValueExtBase GetDataInternal(object identSet, object identList, object identItems, object identData)
        {
            try
            {
                DataValueInfoSet set = GetSetInternal(identSet);
                DataValueInfoList list = GetListInternal(set, identList);
                DataValueExtBase item = null;

                // When no items level is given, the data item is taken straight from the list's
                // members.
                if (!IsIdentValid(identItems))
                {
                    if (IsIdentIndex(identData))
                    {
                        double indexDouble = (double)identData;
                        int indexInt = (int)indexDouble;
                        if (indexFromOne)
                        {
                            --indexInt;
                        }

                        item = list.Items[indexInt];
                    }
                    else
                    {
                        item = list.Items[identData.ToString()];
                    }
                }
                else
                {
                    DataValueInfoItems items = GetItemsInternal(list, identItems);

                    if (IsIdentIndex(identData))
                    {
                        double indexDouble = (double)identData;
                        int indexInt = (int)indexDouble;
                        if (indexFromOne)
                        {
                            --indexInt;
                        }

                        item = items.Items[indexInt];
                    }
                    else
                    {
                        item = items.Items[identData.ToString()];
                    }

                }

                return item;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the first patient and its first device, then selects all devices and reads each
        /// one's info, keeping the results only in locals. When SelectDevicesByName returns -1 the
        /// loop does not run.
        /// </summary>
        public static void Test()
        {
            double pocetPacientu = GetPrePatientCount();
            PatientInfo infoPrePacient = GetPrePatientInfo(0);
            bool bPacientVybran = SetPatientActive(0);
            double pocetTrenovacichBalicku = GetPreDeviceCount();
            DeviceInfo infoTrenovacibalicek = GetPreDeviceInfo(0);
            double vybrano = SelectDevicesByName();
            for (int i = 0; i < vybrano; ++i)
            {
                DeviceInfo infoDeviceI = GetDeviceInfo(i);
            }
        }
    }




}
