using System.Windows;
using System.Windows.Controls;
using EvtaDor.DialogsWPF;
using UniversalDataV3.Node;
using UniversalDataV3.Viewers;

namespace UniversalStorageV3.Viewer
{
    /// <summary>
    /// Shows the storage's node tree in a window. A branch reads its children when it is opened;
    /// a double-click shows the node's value in the data viewer.
    /// </summary>
    public class ViewerTree
    {
        public DataNodeBase DataNodeRoot { get; set; }

        public void ShowStructure()
        {
            DlgSimpleGrid dlg = new DlgSimpleGrid() { Title = "Stromova struktura uloziste" };
            TreeView treeView = new TreeView();
            dlg.GridMain.Children.Add(treeView);
            if (DataNodeRoot != null) treeView.Items.Add(NodeToTree(DataNodeRoot));
            treeView.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnExpanded));
            treeView.MouseDoubleClick += delegate
            {
                TreeViewItem item = treeView.SelectedItem as TreeViewItem;
                if (item != null && ((DataNodeBase)item.Tag).Value != null) ViewerDataBase.View(((DataNodeBase)item.Tag).Value, false);
            };
            dlg.ShowDialog();
        }

        static TreeViewItem NodeToTree(DataNodeBase node)
        {
            TreeViewItem item = new TreeViewItem() { Header = node.Value == null ? "---" : node.Value.ToString(), Tag = node };
            // placeholder, replaced by the children when the branch is opened
            item.Items.Add("...");
            return item;
        }

        static void OnExpanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)e.OriginalSource;
            if (item.Items.Count != 1 || !(item.Items[0] is string)) return;
            item.Items.Clear();
            DataNodeBase[] children = ((DataNodeBase)item.Tag).GetChildren();
            if (children != null) foreach (DataNodeBase child in children) item.Items.Add(NodeToTree(child));
        }
    }
}
