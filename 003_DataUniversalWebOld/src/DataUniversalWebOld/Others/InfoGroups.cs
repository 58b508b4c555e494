using System.Collections.Generic;
using System.Xml.Serialization;
using DataUniversalWebOld.Values;

namespace DataUniversalWebOld.Others
{
    //-------------------------------------------------------------
    //             InfoGroup class: a named list of values attached to a list level
    //-------------------------------------------------------------
    [XmlRoot("InfoGroup")]
    public class InfoGroup : DataValueInfoList
    {
        public InfoGroup() { }

        public InfoGroup(string name) : base(name) { }
    }

    //-------------------------------------------------------------
    //             InfoGroups class
    //-------------------------------------------------------------
    public class InfoGroups
    {
        protected List<InfoGroup> groups = new List<InfoGroup>();
        protected bool change = false;

        public InfoGroup[] GetAll() { return groups.ToArray(); }

        /// <summary>
        /// Setting replaces the groups.
        /// </summary>
        public InfoGroup[] InfoGroupsXML
        {
            get { return groups.ToArray(); }
            set { groups.Clear(); groups.AddRange(value); change = true; }
        }

        /// <summary>
        /// Set when the groups were replaced or any group changed; setting it sets or clears every group too.
        /// </summary>
        public bool ChangeData
        {
            get { bool ret = change; foreach (InfoGroup group in groups) { ret |= group.ChangeGlobal; } return ret; }
            set { change = value; foreach (InfoGroup group in groups) { group.ChangeGlobal = value; } }
        }
    }
}
