/*
 * Declares the six fixed levels of the data tree as a typed chain: a patient holds visits, a visit
 * holds measures, a measure holds devices, a device holds sets, and a set holds lists. Each level
 * only binds its child type and its type tag and gives an XML root name; storage and serialization
 * come from DataValueInfoHigh2Base<T>. The list is the leaf and holds values of any type in
 * ItemsExt. DataValueInfoItems reuses the list under the Items tag through the protected
 * constructor.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Items;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesInfos
{
    /// <summary>
    /// Root of the chain; every constructor passes the Patient tag, and the list and array forms
    /// hand the visits to the base.
    /// </summary>
    [XmlRoot("DVInfoPatient")]
    public class DataValueInfoPatient : DataValueInfoHigh2Base<DataValueInfoVisit>
    {
        public DataValueInfoPatient() : base(ConstantTypes.EnumDataValueType.Patient) { }
        public DataValueInfoPatient(string name) : base(ConstantTypes.EnumDataValueType.Patient, name) { }
        public DataValueInfoPatient(string name, List<DataValueInfoVisit> items) : base(ConstantTypes.EnumDataValueType.Patient, name, items) { }
        public DataValueInfoPatient(string name, DataValueInfoVisit[] items) : base(ConstantTypes.EnumDataValueType.Patient, name, items) { }
    }

    /// <summary>
    /// Visit level, tagged Visit, whose children are measures.
    /// </summary>
    [XmlRoot("DVInfoVisit")]
    public class DataValueInfoVisit : DataValueInfoHigh2Base<DataValueInfoMeasure>
    {
        public DataValueInfoVisit() : base(ConstantTypes.EnumDataValueType.Visit) { }
        public DataValueInfoVisit(string name) : base(ConstantTypes.EnumDataValueType.Visit, name) { }
        public DataValueInfoVisit(string name, List<DataValueInfoMeasure> items) : base(ConstantTypes.EnumDataValueType.Visit, name, items) { }
        public DataValueInfoVisit(string name, DataValueInfoMeasure[] items) : base(ConstantTypes.EnumDataValueType.Visit, name, items) { }
    }

    /// <summary>
    /// Measure level between visit and device, tagged Measure.
    /// </summary>
    [XmlRoot("DVInfoMeasure")]
    public class DataValueInfoMeasure : DataValueInfoHigh2Base<DataValueInfoDevice>
    {
        public DataValueInfoMeasure() : base(ConstantTypes.EnumDataValueType.Measure) { }
        public DataValueInfoMeasure(string name) : base(ConstantTypes.EnumDataValueType.Measure, name) { }
        public DataValueInfoMeasure(string name, List<DataValueInfoDevice> items) : base(ConstantTypes.EnumDataValueType.Measure, name, items) { }
        public DataValueInfoMeasure(string name, DataValueInfoDevice[] items) : base(ConstantTypes.EnumDataValueType.Measure, name, items) { }
    }

    /// <summary>
    /// Device level, tagged Device; its children are data sets.
    /// </summary>
    [XmlRoot("DVInfoDevice")]
    public class DataValueInfoDevice : DataValueInfoHigh2Base<DataValueInfoSet>
    {
        public DataValueInfoDevice() : base(ConstantTypes.EnumDataValueType.Device) { }
        public DataValueInfoDevice(string name) : base(ConstantTypes.EnumDataValueType.Device, name) { }
        public DataValueInfoDevice(string name, List<DataValueInfoSet> items) : base(ConstantTypes.EnumDataValueType.Device, name, items) { }
        public DataValueInfoDevice(string name, DataValueInfoSet[] items) : base(ConstantTypes.EnumDataValueType.Device, name, items) { }
    }

    /// <summary>
    /// Set level, tagged DataSet, holding lists, the lowest of the typed levels.
    /// </summary>
    [XmlRoot("DVInfoSet")]
    public class DataValueInfoSet : DataValueInfoHigh2Base<DataValueInfoList>
    {
        public DataValueInfoSet() : base(ConstantTypes.EnumDataValueType.DataSet) { }
        public DataValueInfoSet(string name) : base(ConstantTypes.EnumDataValueType.DataSet, name) { }
        public DataValueInfoSet(string name, List<DataValueInfoList> items) : base(ConstantTypes.EnumDataValueType.DataSet, name, items) { }
        public DataValueInfoSet(string name, DataValueInfoList[] items) : base(ConstantTypes.EnumDataValueType.DataSet, name, items) { }
    }

    /// <summary>
    /// The lowest level: holds values of any type.
    /// </summary>
    [XmlRoot("DVInfoList")]
    public class DataValueInfoList : DataValueInfoHighBase
    {
        /// <summary>
        /// Not a typed Items&lt;T&gt;: any DataValueExtBase subclass can be stored, so one list can
        /// mix value kinds.
        /// </summary>
        protected ItemsExt items = new ItemsExt();

        public DataValueInfoList() : base(ConstantTypes.EnumDataValueType.DataList) { }
        public DataValueInfoList(string name) : base(ConstantTypes.EnumDataValueType.DataList, name) { }
        /// <summary>
        /// Both forms chain to this(name), so they carry the DataList tag; the List overload copies
        /// with ToArray and throws ArgumentNullException on null.
        /// </summary>
        public DataValueInfoList(string name, List<DataValueExtBase> items) : this(name) { this.items.All = items.ToArray(); }
        public DataValueInfoList(string name, DataValueExtBase[] items) : this(name) { this.items.All = items; }
        /// <summary>
        /// Lets a subclass keep the list storage while choosing another tag, as DataValueInfoItems
        /// does.
        /// </summary>
        protected DataValueInfoList(ConstantTypes.EnumDataValueType dataValueType, string name) : base(dataValueType, name) { }

        [XmlIgnore]
        public ItemsExt Items
        {
            get { return items; }
        }

        [XmlIgnore]
        public override DataValueExtBase[] ItemsAllBase
        {
            get { return items.AllBase; }
            set { items.AllBase = value; }
        }
    }

    [XmlRoot("DVInfoItems")]
    public class DataValueInfoItems : DataValueInfoList
    {
        /// <summary>
        /// Same storage as a list; only the Items tag and the DVInfoItems root differ, and it
        /// offers no constructor that takes values.
        /// </summary>
        public DataValueInfoItems() : base(ConstantTypes.EnumDataValueType.Items, string.Empty) { }
        public DataValueInfoItems(string name) : base(ConstantTypes.EnumDataValueType.Items, name) { }
    }
}
