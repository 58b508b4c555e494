/*
 * Defines a fixed nesting of named containers, each a DataValueInfoListGener over the next level
 * down: a doctor holds patients, a patient holds visits, a visit holds measures, a measure holds
 * devices, a device holds sets, and a set holds DataValueInfoList objects, while the root holds
 * DataValueInfoItems. Every constructor passes its own EnumDataType to the shared base, so the
 * level is recorded in the type tag as well as in the class. Only the set and device levels add
 * behaviour of their own: bulk clearing of list contents, and a two-step lookup through a set into
 * a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DataUniversalWebOld.ValuesItems;

namespace DataUniversalWebOld.Values
{
    [XmlRoot("DVInfoSet")]
    public class DataValueInfoSet : DataValueInfoListGener<DataValueInfoList>
    {
        public DataValueInfoSet() : base(DataValueType.EnumDataType.InfoSet) { }
        public DataValueInfoSet(string name) : base(DataValueType.EnumDataType.InfoSet, name) { }
        public DataValueInfoSet(string name, List<DataValueInfoList> items) : base(DataValueType.EnumDataType.InfoSet, name, items) { }
        public DataValueInfoSet(string name, DataValueInfoList[] items) : base(DataValueType.EnumDataType.InfoSet, name, items) { }

        /// <summary>
        /// Empties the Items of the named list, or of every list in this set when name is null or
        /// empty; the lists themselves stay in the set, and only their contents are removed.
        /// </summary>
        public void ClearItemsInDataLists(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                items[name].Items.Clear();
            }
            else
            {
                // An empty name acts as a wildcard rather than an error, so passing "" clears all
                // lists in the set at once.
                foreach (DataValueInfoList d in items.All)
                {
                    d.Items.Clear();
                }
            }
        }
    }

    [XmlRoot("DVInfoDevice")]
    public class DataValueInfoDevice : DataValueInfoListGener<DataValueInfoSet>
    {
        public DataValueInfoDevice() : base(DataValueType.EnumDataType.InfoDevice) { }
        public DataValueInfoDevice(string name) : base(DataValueType.EnumDataType.InfoDevice, name) { }
        public DataValueInfoDevice(string name, List<DataValueInfoSet> items) : base(DataValueType.EnumDataType.InfoDevice, name, items) { }
        public DataValueInfoDevice(string name, DataValueInfoSet[] items) : base(DataValueType.EnumDataType.InfoDevice, name, items) { }

        /// <summary>
        /// Resolves a list two levels down: first the set named setName in this device, then the
        /// list named listName inside that set.
        /// </summary>
        public DataValueInfoList GetSetAndList(string setName, string listName)
        {
            try
            {
                return items[setName].Items[listName];
            }
            catch
            {
                throw new DataValueException(DataValueException.EnumType.NoRequestedItem);
            }
        }
    }

    [XmlRoot("DVInfoMeasure")]
    public class DataValueInfoMeasure : DataValueInfoListGener<DataValueInfoDevice>
    {
        public DataValueInfoMeasure() : base(DataValueType.EnumDataType.InfoMeasure) { }
        public DataValueInfoMeasure(string name) : base(DataValueType.EnumDataType.InfoMeasure, name) { }
        public DataValueInfoMeasure(string name, List<DataValueInfoDevice> items) : base(DataValueType.EnumDataType.InfoMeasure, name, items) { }
        public DataValueInfoMeasure(string name, DataValueInfoDevice[] items) : base(DataValueType.EnumDataType.InfoMeasure, name, items) { }
    }

    [XmlRoot("DVInfoVisit")]
    public class DataValueInfoVisit : DataValueInfoListGener<DataValueInfoMeasure>
    {
        public DataValueInfoVisit() : base(DataValueType.EnumDataType.InfoVisit) { }
        public DataValueInfoVisit(string name) : base(DataValueType.EnumDataType.InfoVisit, name) { }
        public DataValueInfoVisit(string name, List<DataValueInfoMeasure> items) : base(DataValueType.EnumDataType.InfoVisit, name, items) { }
        public DataValueInfoVisit(string name, DataValueInfoMeasure[] items) : base(DataValueType.EnumDataType.InfoVisit, name, items) { }
    }

    [XmlRoot("DVInfoPatient")]
    public class DataValueInfoPatient : DataValueInfoListGener<DataValueInfoVisit>
    {
        public DataValueInfoPatient() : base(DataValueType.EnumDataType.InfoPatient) { }
        public DataValueInfoPatient(string name) : base(DataValueType.EnumDataType.InfoPatient, name) { }
        public DataValueInfoPatient(string name, List<DataValueInfoVisit> items) : base(DataValueType.EnumDataType.InfoPatient, name, items) { }
        public DataValueInfoPatient(string name, DataValueInfoVisit[] items) : base(DataValueType.EnumDataType.InfoPatient, name, items) { }
    }

    [XmlRoot("DVInfoDoctor")]
    public class DataValueInfoDoctor : DataValueInfoListGener<DataValueInfoPatient>
    {
        public DataValueInfoDoctor() : base(DataValueType.EnumDataType.InfoDoctor) { }
        public DataValueInfoDoctor(string name) : base(DataValueType.EnumDataType.InfoDoctor, name) { }
        public DataValueInfoDoctor(string name, List<DataValueInfoPatient> items) : base(DataValueType.EnumDataType.InfoDoctor, name, items) { }
        public DataValueInfoDoctor(string name, DataValueInfoPatient[] items) : base(DataValueType.EnumDataType.InfoDoctor, name, items) { }
    }

    /// <summary>
    /// The root is the only level whose items are DataValueInfoItems rather than another info
    /// container.
    /// </summary>
    [XmlRoot("DVInfoRoot")]
    public class DataValueInfoRoot : DataValueInfoListGener<DataValueInfoItems>
    {
        /// <summary>
        /// This is the only constructor and it fixes the name to "Root", so a root cannot be
        /// created with another name or with initial items.
        /// </summary>
        public DataValueInfoRoot() : base(DataValueType.EnumDataType.InfoRoot, "Root") { }
    }
}
