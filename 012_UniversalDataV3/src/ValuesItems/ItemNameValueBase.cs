/*
 * Defines the base for name-keyed items. The name is stored as XML attribute "T". ValueAsDouble
 * gives subclasses a numeric view of their values. GetInstance turns a series type into a new item
 * through a six-entry table.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV3.Constants;

namespace UniversalDataV3.ValuesItems
{
    /// <summary>
    /// An item keyed by a name.
    /// </summary>
    public class ItemNameValueBase : ItemAnyValueBase
    {
        protected string name = string.Empty;

        public ItemNameValueBase()
        {
        }

        public ItemNameValueBase(string name)
        {
            this.name = name;
        }

        [XmlAttribute("T")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The base returns 0 for any index; subclasses that hold numbers override it.
        /// </summary>
        public virtual double ValueAsDouble(Int32 index)
        {
            return 0d;
        }

        /// <summary>
        /// A series type missing from this table makes GetInstance show a message and return null.
        /// </summary>
        static readonly Dictionary<ConstantTypes.EnumDataValueType, Type> itemTypes = new Dictionary<ConstantTypes.EnumDataValueType, Type>()
        {
            { ConstantTypes.EnumDataValueType.ItemsNamePrmBool, typeof(ItemNamePrimitiveBool) },
            { ConstantTypes.EnumDataValueType.ItemsNamePrmByte, typeof(ItemNamePrimitiveByte) },
            { ConstantTypes.EnumDataValueType.ItemsNamePrmInt32, typeof(ItemNamePrimitiveInt32) },
            { ConstantTypes.EnumDataValueType.ItemsNamePrmInt64, typeof(ItemNamePrimitiveInt64) },
            { ConstantTypes.EnumDataValueType.ItemsNamePrmDouble, typeof(ItemNamePrimitiveDouble) },
            { ConstantTypes.EnumDataValueType.ItemsNamePrmString, typeof(ItemNamePrimitiveString) },
        };

        public static ItemNameValueBase GetInstance(ConstantTypes.EnumDataValueType type)
        {
            // The cast holds because each mapped class is an ItemNameValueBase subclass.
            return (ItemNameValueBase)GetInstance(itemTypes, type, "ItemNameValueBase");
        }
    }
}
