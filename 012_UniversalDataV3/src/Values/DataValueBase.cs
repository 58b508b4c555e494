using System.Xml.Serialization;
using UniversalDataV3.Constants;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// Name, type tag and change flag of every value. A value made with a type and name counts as
    /// changed until a store saves or loads it.
    /// </summary>
    public class DataValueBase
    {
        protected string name = string.Empty;
        protected ConstantTypes.EnumDataValueType dataValueType = ConstantTypes.EnumDataValueType.Nulovy;
        protected bool change = false;

        public DataValueBase()
        {
        }

        public DataValueBase(ConstantTypes.EnumDataValueType dataValueType, string name)
        {
            DataValueType = dataValueType;
            Name = name;
        }

        [XmlAttribute("Name")]
        public string Name
        {
            get { return name; }
            set { name = value; change = true; }
        }

        [XmlIgnore]
        public ConstantTypes.EnumDataValueType DataValueType
        {
            get { return dataValueType; }
            set { dataValueType = value; change = true; }
        }

        /// <summary>
        /// Structure code, with the container flag for the info levels.
        /// </summary>
        [XmlIgnore]
        public ConstantTypes.EnumDataValueType DataType
        {
            get { return dataValueType & ConstantTypes.EnumDataValueType.DataTypeMask; }
        }

        [XmlIgnore]
        public ConstantTypes.EnumDataValueType ValueType
        {
            get { return dataValueType & ConstantTypes.EnumDataValueType.ValueTypeMask; }
        }

        [XmlIgnore]
        public bool IsInfoItem
        {
            get { return (dataValueType & ConstantTypes.EnumDataValueType.IsAnyType) != 0; }
        }

        [XmlIgnore]
        public virtual bool ChangeGlobal
        {
            get { return change; }
            set { change = value; }
        }

        [XmlIgnore]
        public bool ChangeData
        {
            get { return change; }
            set { change = value; }
        }

        public virtual void CopyTo(DataValueBase target)
        {
            target.name = name;
            target.dataValueType = dataValueType;
        }
    }
}
