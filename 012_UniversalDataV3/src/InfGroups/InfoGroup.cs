/*
 * Holds named child data values under the Info value type in an ItemsExt collection. It hands them
 * to the base class through ItemsAllBase, which carries the XML array mapping and drives the
 * child-by-child Compare. Copy and the Change flag both walk every child in items.All.
 */
using System.Linq;
using UniversalDataV3.Items;
using System.Xml.Serialization;
using UniversalDataV3.Values;
using UniversalDataV3.Constants;
using UniversalDataV3.ValuesInfos;

namespace UniversalDataV3.InfGroups
{
    [XmlRoot("InfoGroup")]
    public class InfoGroup : DataValueHighBase
    {
        protected ItemsExt items = new ItemsExt();

        //----------------------------------------
        public InfoGroup()
            : base(ConstantTypes.EnumDataValueType.Info)
        {
        }

        //---
        public InfoGroup(string name)
            : base(ConstantTypes.EnumDataValueType.Info, name)
        {
        }

        //----------------------------------------
        public InfoGroup Copy()
        {
            // Only the name and the children carry over, and the copy gets its own clone of each
            // child instead of sharing them.
            InfoGroup ret = new InfoGroup(name);

            foreach (var dataValue in items.All)
            {
                ret.Items.Add(dataValue.Clone());
            }

            return ret;
        }

        //----------------------------------------
        // работать как с обычными значениями
        [XmlIgnore]
        public ItemsExt Items // все
        {
            get { return items; }
        }

        //----------------------------------------
        [XmlIgnore]
        public override DataValueExtBase[] ItemsAllBase
        {
            get { return items.AllBase; }
            set { items.AllBase = value; }
        }

        //----------------------------------------
        [XmlIgnore]
        public bool Change
        {
            // The getter is true if the group's own flag or any child's ChangeData is set; the
            // setter writes one value to the group and every child, so false clears them all.
            get { bool ret = change; foreach (var dataValue in items.All) { ret |= dataValue.ChangeData; }; return ret; }
            set { change = value; foreach (var dataValue in items.All) { dataValue.ChangeData = value; } }
        }
    }
}
