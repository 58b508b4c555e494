/*
 * Shows one or more data values as a tree in a modal dialog. Each node's header is the value's
 * ToString. Comments become child nodes, and list and item-series values get a "Values" node with
 * one text line per element. Info items recurse into their info groups and sub-items. The dialog,
 * tree and item counter are static fields that Show rebuilds and resets on each call; ValuesToTree
 * needs Show to have set treeView before it adds top-level nodes. Double-clicking a node whose Tag
 * is a data value passes it to ViewerDataBase.View. The title shows the header text, or "---", and
 * the count.
 */
using System;
using System.Windows;
using System.Windows.Media;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.Constants;
using System.Windows.Controls;
using EvtaDor.DialogsWPF;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesItems;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Comments;
using EvtaDor.Graphics;

namespace UniversalDataV3.Viewers
{
  /// <summary>
  /// Třída pro zobrazení struktury DataValueItem v dialogovém okně
  /// </summary>
  public static class ViewerDataStructure
  {
    static DlgSimpleGrid dlgSimpleGrid = null;
    static TreeView treeView = null; 
    /// <summary>
    /// Counts each value and each comment line added. One value with two comments and three
    /// sub-items gives 6.
    /// </summary>
    static int itemsCount = 0;

    //---------------------------------------
    /// <summary>
    /// Metoda otevře okýnko s obsahem Datavalue a jednotlivých metadat
    /// </summary>
    public static void Show(string headerText, params DataValueExtBase[] values)
    {
      dlgSimpleGrid = new DlgSimpleGrid();
      treeView = new TreeView() {HorizontalAlignment=HorizontalAlignment.Stretch, VerticalAlignment=VerticalAlignment.Stretch};

      dlgSimpleGrid.GridMain.Children.Add(treeView);
      treeView.MouseDoubleClick += OnDoubleClick;
      // Reset before building, because the counter is static and would otherwise carry over from
      // the previous dialog.
      itemsCount = 0;
      // A null parent makes the given values top-level nodes of the tree.
      ValuesToTree(null, values);
      dlgSimpleGrid.Title = (!string.IsNullOrWhiteSpace(headerText)?headerText:"---") + " / Items [" + itemsCount + "]";
      dlgSimpleGrid.ShowDialog();
      // Runs only after the modal dialog closes, so the handler is active for the whole time the
      // tree is visible.
      treeView.MouseDoubleClick -= OnDoubleClick;
    }

    //---------------------------------------
    /// <summary>
    /// Metoda převede hodnoty v jednotlivých DataValueu na položky do stromu
    /// </summary>
    private static void ValuesToTree(TreeViewItem treeNodeBase, params DataValueExtBase[] values)
    {
      foreach(DataValueExtBase value in values)
      {
        itemsCount++;
        // The value is both the node content and its Tag, so a double-click on this node can open
        // the value.
        TreeViewItem treeViewItem = ValueToTree(value, value);
        if(treeNodeBase == null)
        { treeView.Items.Add(treeViewItem); }
        else
        { treeNodeBase.Items.Add(treeViewItem); }

        // An info item is cast to DataValueInfoHighBase and later to DataValueHighBase. A value
        // that sets IsInfoItem but is not of those types throws InvalidCastException.
        if(value.IsInfoItem)
        {
          DataValueInfoHighBase dataValueInfoHigh=(DataValueInfoHighBase)value;
          if(dataValueInfoHigh.IsInfoGroups)
          {
            TreeViewItem treeViewInfoGroups = new TreeViewItem() {Header = "InfoGroups" };
            treeViewItem.Items.Add(treeViewInfoGroups);
            foreach(InfoGroup infoGroup in dataValueInfoHigh.InfoGroups.GetAll())
            {
              // The Tag is the InfoGroup, not a data value, so a double-click on it reaches View,
              // which returns false without a warning.
              TreeViewItem treeViewInfoGroup = new TreeViewItem() { Header = infoGroup.ToString(), Tag = infoGroup};
              treeViewInfoGroups.Items.Add(treeViewInfoGroup);
              // Recursion goes as deep as groups and items are nested, and every nested value adds
              // to itemsCount.
              ValuesToTree(treeViewInfoGroup, infoGroup.Items.AllBase);
            }
          }

          // Sub-items are added after the InfoGroups node, so they appear below it in the tree.
          ValuesToTree(treeViewItem, ((DataValueHighBase) value).ItemsAllBase);
        }
      }
    }
    //---------------------------------------
    //---------------------------------------
    /// <summary>
    /// Metoda převede obsah DataValueu do stromu
    /// </summary>
    public static TreeViewItem ValueToTree(DataValueExtBase value, object tag)
    {
      // Public and usable on its own, but it still increments the static counter for each comment.
      TreeViewItem treeViewItem = new TreeViewItem() {Header=value.ToString(), Tag = tag};
      if(value.IsComments)
      {
        TreeViewItem treeViewItemComments = new TreeViewItem() { Header = "Comments" };
        treeViewItem.Items.Add(treeViewItemComments);
        foreach(CommentItem commentItem in value.Comments.Comments)
        {
          itemsCount++;
          // Comment lines are added as plain strings without a Tag, so double-clicking one opens
          // nothing.
          treeViewItemComments.Items.Add(commentItem.ToString());
        }
      }
      ValueToTreeSpecial(treeViewItem, value);
      return treeViewItem;
    }
    //--------------------------------
    /// <summary>
    /// Metoda převede obsah jednotlivých hodntot do TreeView
    /// </summary>
    private static void ValueToTreeSpecial(TreeViewItem treeNodeBase, DataValueExtBase value)
    {
      TreeViewItem itemValue;

      // The mask keeps only the structural category bits. The inner switch below masks
      // ValueTypeMask to pick the element format.
      switch (value.DataValueType & ConstantTypes.EnumDataValueType.DataTypeMask)
      {
        case ConstantTypes.EnumDataValueType.List:
          itemValue = new TreeViewItem() {Header = "Values" };
          DataValueListBase dataValueList = (DataValueListBase)value;
          int ValueCount = dataValueList.ValueCount;
          string valueStr;

          for (int i = 0; i<ValueCount; i++)
          {
            switch (dataValueList.DataValueType & ConstantTypes.EnumDataValueType.ValueTypeMask)
            {
              case ConstantTypes.EnumDataValueType.Percents:
              case ConstantTypes.EnumDataValueType.Single:
                // Percents lists are cast to DataValueListSingle, so they must be stored as Single
                // lists. The fixed en-US format always prints a decimal point, for example 1.5 and
                // not 1,5.
                itemValue.Items.Add(((DataValueListSingle)dataValueList).Values[i].ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat));
                break;
              case ConstantTypes.EnumDataValueType.Double:
                itemValue.Items.Add(((DataValueListDouble)dataValueList).Values[i].ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat));
                break;
              default:
                valueStr = string.Empty;
                // Other element types are rendered through the list's own ValueToString in Info
                // format.
                dataValueList.ValueToString(i, out valueStr, UniversalDataV3.Convert.DataConvert.EnumStringFormat.Info);
                itemValue.Items.Add(valueStr);
              break;
            }
          }
          treeNodeBase.Items.Add(itemValue);
          break;
        case ConstantTypes.EnumDataValueType.ItemsTimeSpanPrimitive:
        case ConstantTypes.EnumDataValueType.ItemsTimeSpanPoint2D:
        case ConstantTypes.EnumDataValueType.ItemsTimeSpanPoint3D:
          itemValue = new TreeViewItem() {Header = "Values" };
          DataValueItemsTimeSpanValueBase dataValueItemsTimeSpanValueBase = (DataValueItemsTimeSpanValueBase) value;
          foreach (ItemTimeSpanValueBase item in dataValueItemsTimeSpanValueBase.ValuesBase)
          {
            // Time-span items print in Full output type, while number items below print in Values
            // type.
            itemValue.Items.Add(item.ToString(UniversalDataV3.Convert.DataConvert.EnumOutType.Full, UniversalDataV3.Convert.DataConvert.EnumStringFormat.Info));
          }
          treeNodeBase.Items.Add(itemValue);
          break;
        case ConstantTypes.EnumDataValueType.ItemsNumberPrimitive:
        case ConstantTypes.EnumDataValueType.ItemsNumberPoint3D:
          itemValue = new TreeViewItem() {Header = "Values" };
          DataValueItemsNumberValueBase dataValueItemsNumberValueBase = (DataValueItemsNumberValueBase) value;
          foreach (ItemNumberValueBase item in dataValueItemsNumberValueBase.ValuesBase)
          {
            itemValue.Items.Add(item.ToString(UniversalDataV3.Convert.DataConvert.EnumOutType.Values, UniversalDataV3.Convert.DataConvert.EnumStringFormat.Info));
          }
          treeNodeBase.Items.Add(itemValue);
          break;

      }
    }
    //---------------------------------------
    //---------------------------------------
    //---------------------------------------
    //---------------------------------------
    /// <summary>
    /// Metoda zajišťuje zobrazení konkrétní DataValue
    /// </summary>
    private static void OnDoubleClick(object sender, System.EventArgs e) 
    {
      TreeView tree = (TreeView)sender;
      // SelectedItem is a TreeViewItem only for nodes created as one. Selecting a comment or
      // element string returns the string itself, so the cast gives null and nothing happens.
      TreeViewItem treeViewItem = tree.SelectedItem as TreeViewItem;
      if(treeViewItem == null || treeViewItem.Tag == null)
      { return; }
      // Called without a warning, so a tagged object with no viewer is ignored silently.
      if(!ViewerDataBase.View(treeViewItem.Tag))
      {
      }
    }  
  }
}
