using System.Linq;
using UniversalDataV3.Items;
using UniversalDataV3.Values;

namespace UniversalDataV3.InfGroups
{
    /// <summary>
    /// The info groups of a container value, looked up by group name.
    /// </summary>
    public class InfoGroups : Items<InfoGroup>
    {
        public InfoGroup[] GetAll()
        {
            return All;
        }

        /// <summary>
        /// Items over all groups.
        /// </summary>
        public int CountTotal
        {
            get { return items.Sum(g => g.Items.Count); }
        }

        public bool Change
        {
            get { return items.Any(g => g.Change); }
            set { items.ForEach(g => g.Change = value); }
        }

        /// <summary>
        /// The item of the given name in the given group, or null when either is missing.
        /// </summary>
        public T GetGroupAndItem<T>(string group, string item) where T : DataValueExtBase, new()
        {
            InfoGroup infoGroup = Get(group);
            return infoGroup == null ? null : infoGroup.Items.Get<T>(item);
        }
    }
}
