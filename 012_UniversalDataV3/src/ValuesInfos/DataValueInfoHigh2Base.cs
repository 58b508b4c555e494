/*
 * Provides the container levels of the data tree. DataValueInfoHighBase adds info groups and
 * relations, which are created on first access through their properties; the Is... checks and the
 * change flags read the fields without creating them. Info groups round-trip through XmlSerializer
 * via InfoGroupsXML, and their change flag is folded into ChangeGlobal. DataValueInfoHigh2Base<T>
 * adds a typed child collection that also backs the untyped ItemsAllBase.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Items;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesInfos
{
    /// <summary>
    /// A container level of the data tree (patient, visit, measure, device, set, list): its info
    /// groups and relations, both created on first use.
    /// </summary>
    public class DataValueInfoHighBase : DataValueHighBase
    {
        /// <summary>
        /// Null until the InfoGroups getter, or the InfoGroupsXML setter given groups, first
        /// touches it, so an untouched node carries no group object.
        /// </summary>
        protected InfoGroups infoGroups = null;
        protected UniversalDataV3.Relations.Relations relations = null;

        public DataValueInfoHighBase()
        {
        }

        public DataValueInfoHighBase(ConstantTypes.EnumDataValueType dataValueType)
            : base(dataValueType)
        {
        }

        public DataValueInfoHighBase(ConstantTypes.EnumDataValueType dataValueType, string name)
            : base(dataValueType, name)
        {
        }

        [XmlIgnore]
        public InfoGroups InfoGroups
        {
            get
            {
                if (infoGroups == null) { infoGroups = new InfoGroups(); }
                return infoGroups;
            }
        }

        [XmlIgnore]
        public bool IsInfoGroups
        {
            // False both for a collection never created and for an empty one, and never creates
            // one.
            get { return infoGroups != null && infoGroups.Count > 0; }
        }

        /// <summary>
        /// The groups in the XmlSerializer form; null (no element) when there are none.
        /// </summary>
        [XmlArray("InfoGroups"), XmlArrayItem("InfoGroup", typeof(InfoGroup))]
        public InfoGroup[] InfoGroupsXML
        {
            // Returning null when empty makes XmlSerializer write no InfoGroups element. On read,
            // the setter appends to the existing groups rather than replacing them, and it ignores
            // null or empty arrays.
            get { return IsInfoGroups ? infoGroups.All : null; }
            set { if (value != null && value.Length > 0) { InfoGroups.AddRange(value); } }
        }

        [XmlIgnore]
        public UniversalDataV3.Relations.Relations Relations
        {
            get
            {
                if (relations == null) { relations = new UniversalDataV3.Relations.Relations(); }
                return relations;
            }
        }

        [XmlIgnore]
        public bool IsRelations
        {
            // Like IsInfoGroups, this checks the field without creating the relations.
            get { return relations != null && relations.All.Length > 0; }
        }

        [XmlIgnore]
        public bool ChangeInfoGroups
        {
            get { return infoGroups != null && infoGroups.Change; }
            // With no groups created there is nothing to flag, so the value is dropped.
            set { if (infoGroups != null) { infoGroups.Change = value; } }
        }

        [XmlIgnore]
        public override bool ChangeGlobal
        {
            get { return base.ChangeGlobal | ChangeInfoGroups; }
            // The chained assignment sets the groups' flag first, then the base flag, so clearing
            // ChangeGlobal clears both; the getter is true if either one is set.
            set { base.ChangeGlobal = ChangeInfoGroups = value; }
        }
    }

    /// <summary>
    /// A container level whose children are all of type T.
    /// </summary>
    public class DataValueInfoHigh2Base<T> : DataValueInfoHighBase where T : DataValueExtBase, new()
    {
        /// <summary>
        /// Created with the object, so Items is never null.
        /// </summary>
        protected Items<T> items = new Items<T>();

        public DataValueInfoHigh2Base(ConstantTypes.EnumDataValueType dataValueType)
            : base(dataValueType)
        {
        }

        public DataValueInfoHigh2Base(ConstantTypes.EnumDataValueType dataValueType, string name)
            : base(dataValueType, name)
        {
        }

        public DataValueInfoHigh2Base(ConstantTypes.EnumDataValueType dataValueType, string name, List<T> items)
            : base(dataValueType, name)
        {
            // ToArray copies the list, so later changes to the caller's list do not reach the
            // items; a null list throws ArgumentNullException.
            this.items.All = items.ToArray();
        }

        public DataValueInfoHigh2Base(ConstantTypes.EnumDataValueType dataValueType, string name, T[] items)
            : base(dataValueType, name)
        {
            this.items.All = items;
        }

        [XmlIgnore]
        public Items<T> Items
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
}
