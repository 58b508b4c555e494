/*
 * Mirrors device readings into a ListView with one row per command and value name. Init must run
 * first, since it stores the list and adds the five columns. Each Update then creates rows for
 * names not seen before under a command and rewrites only their Value cell. Rows are never
 * removed, so a name that stops arriving keeps its last shown value.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DeviceBase;
using DeviceBase.Data;

namespace EvtaDor.Configuration
{
    class StandardOutput
    {
        /// <summary>
        /// Rows of one command, keyed by value name, so equal names under different commands stay
        /// separate rows.
        /// </summary>
        class DataItemX
        {
            public Dictionary<string, ListViewItem > items = new Dictionary<string, ListViewItem>();
        }

        Dictionary<String, DataItemX> items = new Dictionary<string, DataItemX>();
        ListView listView = null;

        public void Init(ListView listViewIn)
        {
            this.listView = listViewIn;
            listView.Columns.Add("Command", 100);
            listView.Columns.Add("DataType", 100);
            listView.Columns.Add("DataName", 100);
            listView.Columns.Add("Count", 100, HorizontalAlignment.Center);
            listView.Columns.Add("Value", 2000);
        }
        public void Update(Dictionary<string, DataFromDevice> data)
        {
            foreach (DataFromDevice cmd in data.Values)
            {
                DataItemX item = null;

                if( items.ContainsKey(cmd.cmdStr) == false)
                {
                    items.Add(cmd.cmdStr, new DataItemX());
                }

                item = items[cmd.cmdStr];

                foreach (DevDataValueBase value in cmd.dataValues)
                {

                    ListViewItem item2 = null;
                    if (item.items.ContainsKey(value.name) == false)
                    {
                        item.items.Add(value.name, new ListViewItem(cmd.cmdStr));
                        item2 = item.items[value.name];
                        item2.SubItems.Add(value.valueType.ToString());
                        item2.SubItems.Add(value.name);
                        item2.SubItems.Add("");
                        item2.SubItems.Add("");
                        listView.Items.Add(item2);
                    }

                    item2 = item.items[value.name];
                    // Index 4 is the Value column, since index 0 holds the Command text; the Count
                    // cell is left empty.
                    item2.SubItems[4].Text = value.ValueAsString();
                        
                }
            }
        }
    }
}
