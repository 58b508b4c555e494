/*
 * Holds the shared machinery of the series items: a subclass lists its parts in converInfos, each
 * with a name, a type, and a getter and setter over its own fields, and the methods here reach the
 * values only through that array. Reading and writing a part as text by its name goes to
 * DataConvert. Compare walks the array in order. GetInstance builds an item for a series type from
 * a per-class lookup table. converInfos is filled by InitExt, which the constructor calls before
 * any subclass constructor body runs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UniversalDataV3.Compare;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;
using UniversalDataV3.Exceptions;

namespace UniversalDataV3.ValuesItems
{
    /// <summary>
    /// One item of a series; its named parts (converInfos) give its text form and comparison.
    /// </summary>
    public class ItemAnyValueBase
    {
        /// <summary>
        /// Null until an InitExt override fills it. The order of entries is the order in which
        /// Compare checks the parts.
        /// </summary>
        [XmlIgnore]
        public Convernfo[] converInfos = null;

        public ItemAnyValueBase()
        {
            // Runs the override of the most derived class before that class's constructor body, so
            // the delegates exist before the subclass assigns its fields. The delegates read the
            // fields when called, so later assignments still show through them.
            InitExt();
        }

        protected virtual void InitExt()
        {
        }

        /// <summary>
        /// A new item of the class that itemTypes gives for a series type; an unsupported type is
        /// reported (under the name of the asking class) and gives null.
        /// </summary>
        protected static ItemAnyValueBase GetInstance(Dictionary<ConstantTypes.EnumDataValueType, Type> itemTypes, ConstantTypes.EnumDataValueType type, string className)
        {
            Type itemType;
            if (!itemTypes.TryGetValue(type, out itemType))
            {
                DataExceptions.MessageDialog("Typ: " + type.ToString() + " neni podporvan\n[" + className + ".GetInstance]", "!!! " + className + " - GetInstance() !!!");
                return null;
            }
            // The mapped class must have a public parameterless constructor for Activator to
            // create it.
            return (ItemAnyValueBase)Activator.CreateInstance(itemType);
        }

        [XmlIgnore]
        public string[] ValueNames
        {
            get { return DataConvert.GetValueNames(converInfos); }
        }

        public bool ValueToString(string valueName, out string valueStr, DataConvert.EnumStringFormat stringFormat = DataConvert.EnumStringFormat.Default)
        {
            return DataConvert.GetValueStr(converInfos, valueName, out valueStr, stringFormat);
        }

        public bool ValueFromString(string valueName, string valueStr, DataConvert.EnumStringFormat stringFormat = DataConvert.EnumStringFormat.Default)
        {
            return DataConvert.SetValueStr(converInfos, valueName, valueStr, stringFormat);
        }

        /// <summary>
        /// Records the first part that differs, or "Type" when the items are of different classes.
        /// </summary>
        public virtual void Compare(ItemAnyValueBase itemTarget, ref List<CompareResult> compareResult)
        {
            string nameValue = null;
            // A class mismatch is recorded as "Type" without looking at any values.
            if (itemTarget.GetType() != GetType())
            {
                nameValue = "Type";
            }
            else if (converInfos != null)
            {
                // For two items of one class, InitExt builds arrays of the same length, so the
                // index is valid on both. The loop stops at the first difference. Example: two
                // Int32 time-span items with equal times and values 3 and 4 match at index 0 and
                // give "V" at index 1.
                for (int i = 0; i < converInfos.Length && nameValue == null; i++)
                {
                    // Uses object.Equals on the boxed values, so numbers compare by value and
                    // strings by content.
                    if (!Equals(converInfos[i].delegateGetValue(), itemTarget.converInfos[i].delegateGetValue()))
                    {
                        nameValue = converInfos[i].nameValue;
                    }
                }
            }
            // A null list turns the call into a no-op, and at most one entry is added per call.
            if (nameValue != null && compareResult != null)
            {
                compareResult.Add(new CompareResult() { NameClass = GetType().Name, NameValue = nameValue });
            }
        }

        public string ToString(DataConvert.EnumOutType type, DataConvert.EnumStringFormat format)
        {
            string str = DataConvert.ToString(converInfos, type, format);
            // Drops one trailing separator, so "a, b, " becomes "a, b".
            return str.EndsWith(", ") ? str.Substring(0, str.Length - 2) : str;
        }

        public override string ToString()
        {
            return ToString(DataConvert.EnumOutType.Full, DataConvert.EnumStringFormat.Info);
        }
    }
}
