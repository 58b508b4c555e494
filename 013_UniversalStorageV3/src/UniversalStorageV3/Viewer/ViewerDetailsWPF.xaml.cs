/*
 * Browses a tree of DataNodeBase nodes in a WPF window one level at a time, and lets the user
 * create, edit, remove or pick entries. ShowNode does most of the work: it fills the observable
 * dataToShow collection from the children of a node, picks grid columns from the type of the first
 * readable child value, sorts, restores the remembered selection and builds the breadcrumb text.
 * Each listed value keeps its node in Tag, which double-click, Edit, Remove and Select use to get
 * back to the tree. Double-click either moves down a level or swaps the grid's ItemsSource to show
 * a value's items or info groups; Back and ShowNode restore dataToShow. Select returns the chosen
 * entries with their ancestor paths in DataNodeSelected and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Data;

using UniversalDataV3;
using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;
using UniversalDataV3.Convert;
using UniversalDataV3.Constants;
using UniversalDataV3.ValuesItems;
using UniversalDataV3.InfGroups;
using UniversalDataV3.Items;

using UniversalDataV3.Viewers;

using DataConstantValueType = UniversalDataV3.Constants.ConstantTypes.EnumDataValueType;

namespace UniversalStorageV3.Viewer
{
    public partial class ViewerDetailsWPF : Window
    {
        /// <summary>
        /// Tree shown when the window loads; it must be set through DataNodeRoot before loading,
        /// because WindowLoaded passes it straight to ShowNode.
        /// </summary>
        DataNodeBase _dataNodeRoot = null;
        /// <summary>
        /// When true, Visit and Measure levels are skipped: double-click on a patient jumps to its
        /// first Measure, Back from a Measure returns to the top, the breadcrumb omits them, and
        /// Create adds a Visit/Measure chain under a new patient.
        /// </summary>
        bool hideVisitAndMeasureLevels = false;
        DataNodeBase.EnumType _maxLevel = 0;
        DataNodeBase.EnumType _minLevel = 0;
        /// <summary>
        /// Bit flags tested at the end of ShowNode to decide whether the Select button is enabled
        /// for the shown level.
        /// </summary>
        Constants.EnumSelectLevelType _SelectLevel = 0;
        /// <summary>
        /// Device filters applied to Program values in ShowNode unless ShowAll is set.
        /// </summary>
        string _strDeviceName = null;
        string[] _strDeviceNames = null;
        string _strDoctorActual = null;
        string _strHeader = null;
        /// <summary>
        /// Filled by bSelectClick just before DialogResult is set.
        /// </summary>
        StorageDataValueInfo[] _SelectedItems = null;

        /// <summary>
        /// Static, so shared by every instance of this window; it numbers the rows of dataToShow
        /// from 0 and is reset by ShowNode, CreateNewColumns and double-click.
        /// </summary>
        static int itemsCount = 0;

        /// <summary>
        /// Node whose children are currently listed; Back, Create, Remove and the ShowAll toggle
        /// all work relative to it.
        /// </summary>
        DataNodeBase actualNode = null;

        /// <summary>
        /// Column objects are created once and re-added by CreateNewColumns for each level, so the
        /// styles set in WindowLoaded stay with them; bindings are resolved by property name
        /// against whatever row objects the current ItemsSource holds.
        /// </summary>
        DataGridTextColumn columnNumber = new DataGridTextColumn() { Header = "...", MinWidth = 30, Binding = new Binding("Number") };
        DataGridTextColumn columnType = new DataGridTextColumn() { Header = "Typ", MinWidth = 30, Binding = new Binding("Type") };
        DataGridTextColumn columnDateTime = new DataGridTextColumn() { Header = " Datum / Čas ", MinWidth = 100, Binding = new Binding("DateTime") };
        DataGridTextColumn columnName = new DataGridTextColumn() { Header = " Jméno ", Binding = new Binding("Name") };
        DataGridTextColumn columnNameValue = new DataGridTextColumn() { Header = " Název ", Binding = new Binding("Name") };
        DataGridTextColumn columnIdent = new DataGridTextColumn() { Header = " Datum narození ", MinWidth = 100, Binding = new Binding("Ident") };
        DataGridTextColumn columnNote = new DataGridTextColumn() { Header = " Poznámka ", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new Binding("Note") };
        DataGridTextColumn columnValue = new DataGridTextColumn() { Header = " Hodnota ", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new Binding("Value") };

        /// <summary>
        /// Filled by ShowNode from the shown node and its ancestors, inserting at index 0 so upper
        /// levels come first.
        /// </summary>
        List<DataValueExtBase> cesta = new List<DataValueExtBase>();
        /// <summary>
        /// Type of the first child value ShowNode could read; it chooses the columns, the sort key
        /// and which Create, Edit and Select actions are allowed.
        /// </summary>
        DataConstantValueType actualDataType = DataConstantValueType.Nulovy;
        /// <summary>
        /// Default ItemsSource of the grid; the double-click views replace the source temporarily
        /// and ShowNode binds this collection again.
        /// </summary>
        public ObservableCollection<ItemToShow> dataToShow = new ObservableCollection<ItemToShow>();


        /// <summary>
        /// Row to re-select after refills and sorts; set by the grid's SelectionChanged, by Create,
        /// by Edit and by ShowNode when a level has exactly one row. It is kept when moving between
        /// levels.
        /// </summary>
        ItemToShow itemToShowSelected = null;
        public ViewerDetailsWPF()
        {
            this.InitializeComponent();

            // With these defaults double-click does not open Program nodes (MinLevel), and the
            // DeviceOne flag enables Select on SetProgramy lists.
            MaxLevel = DataNodeBase.EnumType.Patient;
            MinLevel = DataNodeBase.EnumType.Program;
            SelectLevel = Constants.EnumSelectLevelType.DeviceOne;
            HideVisitAndMeasureLevels = true;
        }

        #region set, get
        public DataNodeBase DataNodeRoot { 
            get { return _dataNodeRoot; } 
            set { _dataNodeRoot = value; } 
        }

        public bool HideVisitAndMeasureLevels { get => hideVisitAndMeasureLevels; set => hideVisitAndMeasureLevels = value; }
        public DataNodeBase.EnumType MaxLevel { get => this._maxLevel; set => _maxLevel = value; }
        public DataNodeBase.EnumType MinLevel { get => this._minLevel; set => _minLevel = value; }
        public Constants.EnumSelectLevelType SelectLevel { get => this._SelectLevel; set => _SelectLevel = value; }
        public string DeviceName { get => this._strDeviceName; set => _strDeviceName = value; }
        public string[] DeviceNames { get => this._strDeviceNames; set => _strDeviceNames = value; }
        public string DoctorActual { get => this._strDoctorActual; set => _strDoctorActual = value; }
        public string HeaderText { get => this._strHeader; set => _strHeader = value; }
        public StorageDataValueInfo[] DataNodeSelected { get => _SelectedItems; set => _SelectedItems = value; }
        bool bShowAll = false;
        bool ShowAll { get => bShowAll; set => bShowAll = value; }
        #endregion set, get


        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The device filter starts on; this handler does not change the checked state of
            // cbShowAll.
            ShowAll=false;

            // Narrow columns get centred, extra-bold headers; Note and Value get only the
            // extra-bold header, without the centring.
            Style st = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
            st.Setters.Add(new Setter() { Property = HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Center });
            st.Setters.Add(new Setter() { Property = FontWeightProperty, Value = FontWeights.ExtraBold });
            columnNumber.HeaderStyle =
            columnType.HeaderStyle =
            columnDateTime.HeaderStyle =
                columnName.HeaderStyle =
                columnNameValue.HeaderStyle =
                columnIdent.HeaderStyle =
                st;

            Style stt = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));
            stt.Setters.Add(new Setter() { Property = FontWeightProperty, Value = FontWeights.ExtraBold });
            columnNote.HeaderStyle =
                columnValue.HeaderStyle =
                stt;

            Style stAlignCenter = new Style(typeof(System.Windows.Controls.DataGridCell));
            stAlignCenter.Setters.Add(new Setter() { Property = TextBlock.TextAlignmentProperty, Value = TextAlignment.Center });
            stAlignCenter.Setters.Add(new Setter() { Property = HorizontalAlignmentProperty, Value = HorizontalAlignment.Stretch });
            stAlignCenter.Setters.Add(new Setter() { Property = FontWeightProperty, Value = FontWeights.Bold });
            // The centred cell style is also given to columnNote here, but the assignment below
            // replaces it, so Note cells end up bold and not centred.
            columnNumber.CellStyle =
            columnType.CellStyle =
                columnDateTime.CellStyle =
                columnName.CellStyle =
                columnNameValue.CellStyle =
                columnIdent.CellStyle =
                columnNote.CellStyle =
                stAlignCenter;

            Style stBold = new Style(typeof(System.Windows.Controls.DataGridCell));
            stBold.Setters.Add(new Setter() { Property = FontWeightProperty, Value = FontWeights.Bold });
            columnNote.CellStyle =
                columnValue.CellStyle =
                stBold;

            Title = "Datové úložiště " + (string.IsNullOrEmpty(HeaderText) ? "" : " - " + HeaderText) + " [ Uživatel: " + (string.IsNullOrEmpty(DoctorActual) ? "Nulovy" : DoctorActual) + " ]";

            // Normalised after the title is built, so the Doctor list of a patient made by Create
            // holds an empty string rather than null.
            if(DoctorActual == null) { DoctorActual = string.Empty; }

            // Remembers the user's choice so later refills and sorts can restore it.
            dgViewDetails.SelectionChanged += (a, b) =>
            {
                itemToShowSelected = ((DataGrid)a).SelectedItem as ItemToShow;
            };

            // Clicking a header re-applies the remembered row and scrolls to it.
            dgViewDetails.Sorting += (a, b) =>
            {
                SelectItemToShow();
            };

            dgViewDetails.ItemsSource = dataToShow;

            // A null root leaves the grid empty with every action off.
            ShowNode(DataNodeRoot);
        }

        /// <summary>
        /// Replaces the brush under the MyFillBrush key in this window's resources; elements that
        /// look that key up dynamically switch to the new colour.
        /// </summary>
        public void SetColorForSelection(Color color)
        {
            Resources["MyFillBrush"] = new SolidColorBrush(color);
        }

        /// <summary>
        /// DataValueExtBase and ItemTimeSpanValueBase values are written as their Content text in
        /// list-box format; any other object uses its ToString.
        /// </summary>
        private void OnValueShow(TextBox element, object dataValue)
        {
            DataValueExtBase dData = dataValue as DataValueExtBase;
            if (dData != null)
            {
                element.Text = dData.ToString(UniversalDataV3.Convert.DataConvert.EnumOutType.Content, DataConvert.EnumStringFormat.ForListBox);
            }
            else
            {
                ItemTimeSpanValueBase dTime = dataValue as ItemTimeSpanValueBase;

                if (dTime != null)
                {
                    element.Text = dTime.ToString(DataConvert.EnumOutType.Content, DataConvert.EnumStringFormat.ForListBox);
                }
                else
                    element.Text = dataValue.ToString();
            }
        }

        /// <summary>
        /// Lists the children of dataNode after resetting columns, row numbers and actions; a null
        /// node ends with an empty grid.
        /// </summary>
        private void ShowNode(DataNodeBase dataNode)
        {
            itemsCount = 0;

            actualNode = dataNode;

            #region ziskani typu do
            // Rebinding puts dataToShow back after a double-click view replaced the ItemsSource
            // with another list.
            dgViewDetails.ItemsSource = null;
            dgViewDetails.ItemsSource = dataToShow;

            dataToShow.Clear();
            #endregion ziskani typu do

            // Reset so that a level with no readable child falls back to the Type and DateTime
            // columns only.
            actualDataType = DataConstantValueType.Nulovy;

            CreateNewColumns(columnType, columnDateTime);

            if (actualNode == null)
            {
                EnableDisableAction(null, null);
            }
            else
            {

                DataNodeBase[] dataNodes = dataNode.GetChildren();
                if (dataNodes.Length > 0)
                {
                    // ziskani datového typu
                    for (int i = 0; i < dataNodes.Length; i++)
                    {
                        // The type comes from the first child whose Value can be read; a child
                        // that throws, for example because its Value is null, is skipped, and
                        // break stops at the first success. Example: children [throws,
                        // SetPacienti, SetMereni] give SetPacienti.
                        try { actualDataType = dataNodes[i].Value.DataValueType; }
                        catch { continue; }
                        break;
                    }
                }
                else
                {
                    if (actualDataType != DataConstantValueType.Nulovy && actualDataType != DataConstantValueType.SetPacienti)
                    {
                        bBackClick(null, null);
                    }

                    // A level with no children keeps only the Type and DateTime columns and
                    // returns here, before the breadcrumb and the Select button are updated.
                    EnableDisableAction(null, null);

                    return;
                }


                // With a null sender every action checkbox is unchecked and every action button
                // disabled.
                EnableDisableAction(null, null);

                // A Nulovy type from the first readable child leaves the grid without rows.
                if (actualDataType == DataConstantValueType.Nulovy)
                {
                    return;
                }

                // Patients show name, birth-date ident and note; sets of measures, visits and
                // programs show name and note; any other type shows a single Value column.
                switch (actualDataType)
                {

                    case DataConstantValueType.SetPacienti:
                        dgViewDetails.Columns.Add(columnName);
                        dgViewDetails.Columns.Add(columnIdent);
                        dgViewDetails.Columns.Add(columnNote);
                        break;
                    case DataConstantValueType.SetMereni:
                    case DataConstantValueType.SetNavstevy:
                    case DataConstantValueType.SetProgramy:
                        dgViewDetails.Columns.Add(columnNameValue);
                        dgViewDetails.Columns.Add(columnNote);
                        break;
                    default:
                        dgViewDetails.Columns.Add(columnValue);
                        break;
                }


                // Children with a null value are not listed; row numbers follow child order and
                // are assigned before sorting.
                foreach (DataNodeBase node in dataNodes)
                {
                    DataValueExtBase dataValue = node.Value;
                    if (dataValue == null) continue;

                    // Only Program values are filtered, and both filters apply together: with
                    // DeviceName "A" and DeviceNames {"A","B"}, a program named B is hidden by the
                    // first test.
                    if (!ShowAll)
                    {
                        if (dataValue.DataType == DataConstantValueType.Program)
                        {
                            if (!string.IsNullOrWhiteSpace(DeviceName) && DeviceName != dataValue.Name) continue;
                            if (DeviceNames != null && DeviceNames.Length > 0)
                            {
                                if (!DeviceNames.Contains(dataValue.Name)) continue;
                            }
                        }
                    }

                    // The node is stored in Tag so double-click, Edit, Remove and Select can get
                    // from the row back to the tree.
                    dataValue.Tag = node;
                    dataToShow.Add(new ItemToShow() { Number = itemsCount++, data = dataValue });
                }

                // Patients sort by Name and every other level by DateTime, ascending; the sort
                // also restores the remembered selection.
                switch (actualDataType)
                {
                    case DataConstantValueType.SetPacienti:
                        SortItemToShow("Name");
                        break;
                    default:
                        SortItemToShow("DateTime");
                        break;
                }

                // A single row becomes the remembered selection and is selected at once.
                if (dataToShow.Count == 1)
                {
                    itemToShowSelected = dataToShow[0];
                }

                if (itemToShowSelected != null)
                {
                    dgViewDetails.SelectedItem = itemToShowSelected;
                    dgViewDetails.Focus();
                }


                // The breadcrumb is rebuilt only for a node that has a value; otherwise
                // tbStoragePath keeps its previous text.
                if (dataNode.Value != null)
                {
                    cesta.Clear();
                    cesta.Insert(0, dataNode.Value);

                    StringBuilder sb = new StringBuilder();

                    DataNodeBase node = dataNode;
                    string strTyp = String.Empty;
                    // Walks upward and stops at the first node without a value or without a
                    // parent, so the top node never appears in the text.
                    while (node.Value != null && node.Parent != null)
                    {
                        // strTyp is not reset per level, so a node of an unlisted type reuses the
                        // label of the level below it.
                        if (node.Value.DataType == DataConstantValueType.Pacient)
                            strTyp = "Pacient";
                        if (node.Value.DataType == DataConstantValueType.Navsteva)
                            strTyp = "Návštěva";
                        if (node.Value.DataType == DataConstantValueType.Mereni)
                            strTyp = "Měření";
                        if (node.Value.DataType == DataConstantValueType.Program)
                            strTyp = "Program";
                        if (node.Value.DataType == DataConstantValueType.Set)
                            strTyp = "Set";
                        if (node.Value.DataType == DataConstantValueType.DataList)
                            strTyp = "List";

                        if (node.Value != null)
                        {
                            cesta.Insert(0, node.Value);
                        }

                        bool bShow = true;

                        // Hidden levels still go into cesta; only the text skips them.
                        if (HideVisitAndMeasureLevels)
                        {
                            if (node.Value.DataType == DataConstantValueType.Navsteva)
                                bShow = false;
                            if (node.Value.DataType == DataConstantValueType.Mereni)
                                bShow = false;
                        }

                        if (bShow)
                        {
                            // Each level is prepended as " -> [Typ] Name", with "..." in place of
                            // a blank name.
                            sb.Insert(0, !string.IsNullOrWhiteSpace(node.Value.Name) ? node.Value.Name : "...").Insert(0, "[" + strTyp + "] ").Insert(0, " -> ");
                        }

                        node = node.Parent;
                    }
                    // Drops the leading " -> " (four characters). Example: Program X directly
                    // under Patient P, which sits under the top node, gives " -> [Pacient] P ->
                    // [Program] X" and then "[Pacient] P -> [Program] X".
                    if (sb.Length > 4)
                        sb.Remove(0, 4);

                    tbStoragePath.Text = sb.ToString();
                }

                // Select starts disabled and is enabled on a level with children only when
                // SelectLevel allows it: patient flags for patient sets, device flags for program
                // sets, and exactly All for any other type.
                bSelect.IsEnabled = false;
                if (dataNodes != null && dataNodes.Length > 0)
                {
                    switch (actualDataType)
                    {
                        case DataConstantValueType.SetPacienti:
                            bSelect.IsEnabled = ((SelectLevel & Constants.EnumSelectLevelType.PatientOne) != 0 || (SelectLevel & Constants.EnumSelectLevelType.PatientMany) != 0); ;
                            break;
                        case DataConstantValueType.SetProgramy:
                            bSelect.IsEnabled = ((SelectLevel & Constants.EnumSelectLevelType.DeviceOne) != 0 || (SelectLevel & Constants.EnumSelectLevelType.DeviceMany) != 0); ;
                            break;
                        default:
                            bSelect.IsEnabled = (SelectLevel == Constants.EnumSelectLevelType.All); ;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Razeni celej kolekce
        /// </summary>
        /// <param name="itemName">Jmeno razeni: obvykle "Name" nebo "DateTime"</param>
        private void SortItemToShow(string itemName)
        {
            // Sorts through the default collection view of the current ItemsSource, so the
            // property names are those of the row objects; any earlier sort description is dropped
            // first.
            ICollectionView view = CollectionViewSource.GetDefaultView(dgViewDetails.ItemsSource);
            view.SortDescriptions.Clear();
            //// New SortDescription created.
            /// ASCENDING: Sorts the items in the System.Windows.Data.ICollectionView from the 
            /// lowest value to the highest value. For example, for an alphabetical sort, "Apple"
            /// would appear before "Robot".
            /// 
            ///  DESCENDING: Sorts the items in the System.Windows.Data.ICollectionView from the
            ///  highest value to the lowest value. For example, for an alphabetical sort, "Robot"
            ///  would appear before "Apple".
            /// 
            ///  NONE: Indicates that items are not sorted or are sorted in an undetermined order.
            /// 
            ///  http://msdn.microsoft.com/en-us/library/system.componentmodel.listsortdirection%28v=vs.110%29.aspx
            SortDescription sd = new SortDescription(itemName, ListSortDirection.Ascending);
            view.SortDescriptions.Add(sd);
            view.Refresh();

            // Sorting can move the selection out of view, so the remembered row is selected again
            // and scrolled to.
            SelectItemToShow();
        }

        /// <summary>
        /// Vybere treba ze zdrojoveho kodu
        /// </summary>
        private void SelectItemToShow()
        {

            // poprve pri vstup
            if (itemToShowSelected != null)
            {
                dgViewDetails.SelectedItem = itemToShowSelected;
                dgViewDetails.Focus();

                dgViewDetails.ScrollIntoView(itemToShowSelected);
            }
        }

        #region Doubleclick - Show child node
        /// <summary>
        /// Po doubleclicku se zobrazi, bud
        /// </summary>
        private void dgViewDetailsMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Row numbering and the action buttons are reset before either view is chosen.
            itemsCount = 0;
            EnableDisableAction(null, null);

            // Shift+double-click on an info item lists every item of every one of its info groups,
            // grouped by a text written into each item's Tag.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                if (dgViewDetails.SelectedItem == null) return;
                ItemToShow selectedItem = dgViewDetails.SelectedItem as ItemToShow;
                if (selectedItem == null) { return; }
                DataValueInfoHighBase dataValueInfo = selectedItem.data as DataValueInfoHighBase;
                if (dataValueInfo == null) { return; }

                CreateNewColumns(columnType, columnNameValue, columnValue);

                // přidaní tagu: GroupName pro zobrazení všech položek
                List<DataValueExtBase> datall = new List<DataValueExtBase>();
                foreach (InfoGroup infoGroup in dataValueInfo.InfoGroups.GetAll())
                {
                    foreach (DataValueExtBase dataitem in infoGroup.ItemsAllBase)
                    {
                        // The Tag becomes the group header, for example "GroupName: Basic (Items =
                        // 4)" for a group Basic holding four items; any earlier Tag of the item is
                        // overwritten.
                        dataitem.Tag = "GroupName: " + infoGroup.Name + " (Items = " + infoGroup.Items.Count + ")";
                        datall.Add(dataitem);
                    }
                }

                // Grouping by the Tag property splits the rows per info group; Back or ShowNode
                // restore dataToShow.
                var lView = new ListCollectionView(datall);
                lView.GroupDescriptions.Add(new PropertyGroupDescription("Tag"));
                dgViewDetails.ItemsSource = null;
                dgViewDetails.ItemsSource = lView;
            }
            else
            {
                if (dgViewDetails.SelectedItem == null) return;
                ItemToShow selectedItem = dgViewDetails.SelectedItem as ItemToShow;
                if (selectedItem == null) { return; }
                DataValueInfoHighBase dataValueInfo = selectedItem.data as DataValueInfoHighBase;

                if (dataValueInfo != null)
                {
                    // Info rows carry their node in Tag, set by ShowNode or Create.
                    DataNodeBase dataNodeNew = dataValueInfo.Tag as DataNodeBase;
                    if (dataNodeNew == null) { return; }

                    // Nodes of the MinLevel type (Program by default) are not opened.
                    if (dataNodeNew.Type == MinLevel) { return; }

                    // With hidden levels a patient is followed down through first children to a
                    // Measure; if the chain ends before a Measure nothing happens. Example:
                    // Patient → Visit → Measure lists the Measure's children.
                    if (HideVisitAndMeasureLevels && dataNodeNew.Value.DataType == DataConstantValueType.Pacient)
                    {
                        while (dataNodeNew.Value.DataType != DataConstantValueType.Mereni)
                        {
                            DataNodeBase[] children = dataNodeNew.GetChildren();
                            if (children.Length == 0) { return; }
                            dataNodeNew = children[0];
                        }
                    }

                    ShowNode(dataNodeNew);
                }
                else
                {
                    DataValueExtBase data = selectedItem.data;
                    if (data == null) { return; }

                    // A true result from ViewerDataBase.View means the value was shown there, so
                    // no rows are built.
                    if (ViewerDataBase.View(data, false)) return;

                    // The rows get their own ItemsSource (the grid's is dataToShow) and one column
                    // showing each row's text; Back refills the level.
                    List<object> rows = new List<object>();
                    // Types not listed build no rows and leave the grid as it was.
                    switch (data.DataType)
                    {
                        case DataConstantValueType.ListAny:
                            {
                                DataValueListBase dataString = (DataValueListBase)data;
                                string strIndexValue = null;
                                for (int i = 0; i < dataString.ValueCount; i++)
                                {
                                    // A failing index still gets a row with an error text, so row
                                    // positions match list indices.
                                    if (dataString.ValueToString(i, out strIndexValue, DataConvert.EnumStringFormat.ForListBox))
                                    {
                                        rows.Add(strIndexValue);
                                    }
                                    else
                                    {
                                        rows.Add("!!! Chybna hodnota !!!");
                                    }
                                }
                            }
                            break;
                        case DataConstantValueType.ListAnyValue:
                        case DataConstantValueType.ListAnyValueTimeSpan:
                        case DataConstantValueType.ListAnyValueFile:
                            {
                                DataValueItemsAnyValueBase dataAll = (DataValueItemsAnyValueBase)data;
                                ItemAnyValueBase dataIndex = null;
                                for (int i = 0; i < dataAll.ValueCount; i++)
                                {
                                    // Items that cannot be read are skipped, so row positions can
                                    // differ from list indices.
                                    if (dataAll.ValueToBase(i, out dataIndex))
                                    {
                                        rows.Add(dataIndex);
                                    }
                                }
                            }
                            break;
                        case DataConstantValueType.ListListValueTimeSpan:
                            {
                                DataValueItemsAnyValueBase dataAll = (DataValueItemsAnyValueBase)data;
                                ItemAnyValueBase dataIndex = null;
                                for (int i = 0; i < dataAll.ValueCount; i++)
                                {
                                    if (dataAll.ValueToBase(i, out dataIndex))
                                    {
                                        rows.Add(dataIndex);
                                    }
                                }
                            }
                            break;
                    }
                    if (rows.Count > 0)
                    {
                        // The binding path "." shows each row object itself, as the text from its
                        // ToString.
                        CreateNewColumns(new DataGridTextColumn() { Header = " Hodnota ", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new Binding(".") });
                        dgViewDetails.ItemsSource = null;
                        dgViewDetails.ItemsSource = rows;
                    }
                }
            }
        }
        #endregion Doubleclick - Show child node

        /// <summary>
        /// Replaces all grid columns with the given ones, in order, and restarts row numbering.
        /// </summary>
        private void CreateNewColumns(params DataGridColumn[] colums)
        {
            itemsCount = 0;
            dgViewDetails.Columns.Clear();
            foreach (var col in colums)
            {
                dgViewDetails.Columns.Add(col);
            }
        }


        #region Enable/Disable : Create / Edit / Remove
        /// <summary>
        /// Runs with a null sender to reset everything, or as a handler whose sender is cast to
        /// CheckBox; a button is enabled only while its own checkbox is the sender and checked, so
        /// ticking one box unticks the others.
        /// </summary>
        private void EnableDisableAction(object sender, RoutedEventArgs e)
        {
            // vstupni hodnoty
            string senderName = null;
            bool enabled = false;
            if (sender != null)
            {
                senderName = ((CheckBox)sender).Name;
                enabled = ((CheckBox)sender).IsChecked.Value;
            }

            // Create is allowed on patient sets or when the type is the enum's zero value, Edit
            // only on patient sets; Remove has no type condition.
            cbCreateEnable.IsEnabled = (actualDataType == DataConstantValueType.SetPacienti || actualDataType == 0);
            cbCreateEnable.IsChecked = bCreate.IsEnabled =
                senderName == cbCreateEnable.Name && enabled != false && (actualDataType == DataConstantValueType.SetPacienti || actualDataType == 0);

            cbEditEnable.IsEnabled = (actualDataType == DataConstantValueType.SetPacienti);
            cbEditEnable.IsChecked = bEdit.IsEnabled =
                senderName == cbEditEnable.Name && enabled != false && (actualDataType == DataConstantValueType.SetPacienti);

            cbRemoveEnable.IsChecked = bRemove.IsEnabled =
                senderName == cbRemoveEnable.Name && enabled != false;
        }
        #endregion Enable/Disable : Create / Edit / Remove



        /// <summary>
        /// Goes one level up, and at the top node stays and lists it again. From a Measure with
        /// hidden levels it climbs to the top node, matching the double-click jump that skipped
        /// Visit and Measure.
        /// </summary>
        private void bBackClick(object sender, RoutedEventArgs e)
        {
            if (actualNode == null) return;

            if (HideVisitAndMeasureLevels && actualNode.Value.DataType == DataConstantValueType.Mereni)
            {
                while (actualNode.Parent != null)
                {
                    actualNode = actualNode.Parent;
                }
            }
            else
            {
                if (actualNode.Parent != null)
                {
                    actualNode = actualNode.Parent;
                }
            }
            ShowNode(actualNode);
        }


        #region Create
        /// <summary>
        /// Switches on the type of the shown node itself, not of its children; the Create checkbox
        /// is unchecked at the end for every type.
        /// </summary>
        private void bCreateClick(object sender, RoutedEventArgs e)
        {
            switch (actualNode.Value.DataType)
            {
                case DataConstantValueType.Root:

                    // A new patient gets a Basic group with empty first-name, last-name, ident and
                    // note strings, and a Doctor group listing the current user.
                    DataValueInfoPatient newpatient = new DataValueInfoPatient("Patient");
                    newpatient.DateTime = DateTime.Now;

                    InfoGroup basic = newpatient.InfoGroups.Add(ConstantItems.Patient.InfoGroups.Basic);
                    basic.Items.Add<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.NameFirst);
                    basic.Items.Add<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.NameLast);
                    basic.Items.Add<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.Ident);
                    basic.Items.Add<DataValuePrimitiveString>(ConstantItems.Patient.InfoGroups.BasicItems.Note);

                    InfoGroup doctor = newpatient.InfoGroups.Add(ConstantItems.Patient.InfoGroups.Doctor);
                    doctor.Items.Add(new DataValueListString(ConstantItems.Patient.InfoGroups.DoctorItems.Names, new string[] { DoctorActual }));

                    DataNodeBase patient = actualNode.AddChild(newpatient);

                    // With hidden levels the Visit/Measure chain is created at once, so the
                    // double-click descent from this patient finds a Measure.
                    if (HideVisitAndMeasureLevels)
                    {
                        DataNodeBase visit = patient.AddChild(new DataValueInfoVisit("Visit"));
                        DataNodeBase measure = visit.AddChild(new DataValueInfoMeasure("Measure"));
                    }

                    // Tag links the new row to its node as ShowNode does; the row is created
                    // without setting Number and becomes the remembered selection.
                    newpatient.Tag = patient;

                    itemToShowSelected = new ItemToShow() { data = newpatient};
                    dataToShow.Insert(0, itemToShowSelected);

                    // The first patient on an empty level needs a full ShowNode of the root so the
                    // patient columns and type get set up; otherwise a Name sort places the new
                    // row.
                    if (dataToShow.Count == 1)
                    {
                        ShowNode(DataNodeRoot);
                    }
                    else
                    {
                        SortItemToShow("Name");
                    }

                    break;

                case DataConstantValueType.SetPacienti:
                    // Visits and measures are added to the tree only; the grid is not refilled
                    // here.
                    actualNode.AddChild(new DataValueInfoVisit("Visit"));
                    break;

                case DataConstantValueType.SetNavstevy:
                    actualNode.AddChild(new DataValueInfoMeasure("Measure"));
                    break;

                default:

                    break;


            }

            cbCreateEnable.IsChecked = false;
            return;

        }
        #endregion Create



        #region Edit

        private void bEditClick(object sender, RoutedEventArgs e)
        {
            // Editing needs exactly one selected row.
            if (dgViewDetails.SelectedItems.Count != 1)
            {
                MessageBox.Show("Zobrazit podrobnosti / editovat lze pouze jednu polozku", "Chyba vyberu");
                return;
            }

            itemToShowSelected = dgViewDetails.SelectedItem as ItemToShow;
            if (itemToShowSelected == null)
            {
                return;
            }
            DataValueExtBase data = itemToShowSelected.data;

            // The cast relies on the row coming from ShowNode or Create, which put the node in
            // Tag.
            DataNodeBase dataNode = (DataNodeBase)data.Tag;
            if (!dataNode.Value.IsInfoItem)
            {
                MessageBox.Show("Zobrazit podrobnosti / editovat lze pouze polozku obsahujici informace", "Chyba vyberu");
                return;
            }

            DataValueInfoHighBase dataValueInfo = (DataValueInfoHighBase)dataNode.Value;

            // Opens a modal Windows Forms dialog over the node's info groups; the name below is
            // recomputed however the dialog was closed.
            DlgItemsForm dlg = new DlgItemsForm
            {
                StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
                Name = dataValueInfo.Name,
                Infos = dataValueInfo.InfoGroups,
            };
            dlg.ShowDialog();

            InfoGroup infoGroup;
            // The display name follows the edited data: a patient becomes "first last", while
            // visits and measures take their Basic Name item.
            switch (dataNode.Type)
            {
                case DataNodeBase.EnumType.Patient:
                    infoGroup = dataValueInfo.InfoGroups.Get(ConstantItems.Patient.InfoGroups.Basic);
                    dataValueInfo.Name = Opravy.GetNameFirst(infoGroup) + " " + Opravy.GetNameLast(infoGroup);
                    break;
                case DataNodeBase.EnumType.Visit:
                    infoGroup = dataValueInfo.InfoGroups.Get(ConstantItems.Visit.InfoGroups.Basic);
                    dataValueInfo.Name = infoGroup.Items.Get<DataValuePrimitiveString>(ConstantItems.Visit.InfoGroups.BasicItems.Name).Value;
                    break;
                case DataNodeBase.EnumType.Measure:
                    infoGroup = dataValueInfo.InfoGroups.Get(ConstantItems.Measure.InfoGroups.Basic);
                    dataValueInfo.Name = infoGroup.Items.Get<DataValuePrimitiveString>(ConstantItems.Measure.InfoGroups.BasicItems.Name).Value;
                    break;
                default:
                    break;
            }

            dataNode.Update();

            // list potřebuje OnPropertyChanged proto abych viděl adetail
            if (itemToShowSelected != null)
            {
                itemToShowSelected.OnPropertyChanged();
            }
            // Always sorts by Name, even on a level that was sorted by DateTime.
            SortItemToShow("Name");


            cbEditEnable.IsChecked = false;
        }


        #endregion Edit


        #region Vymaz
        private void bRemoveClick(object sender, RoutedEventArgs e)
        {
            // Only one row can be removed at a time.
            if (dgViewDetails.SelectedItems.Count != 1)
            {
                MessageBox.Show("Není označena / vybrána žádná položka!", "!!! Chyba vyberu !!!");
                return;
            }

            if (MessageBox.Show("Opravdu chcete vymazat oznacene zaznamy", "Vymazani zaznamu", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                ItemToShow selectedItem = dgViewDetails.SelectedItem as ItemToShow;
                if (selectedItem == null) { return; }
                // The row leaves the grid and its node, taken from the row's Tag, leaves the shown
                // node's children.
                dataToShow.Remove(selectedItem);
                DataValueExtBase data = selectedItem.data;
                actualNode.RemoveChild((DataNodeBase)data.Tag);

                cbRemoveEnable.IsChecked = false;
            }
        }
        #endregion Vymaz

        #region Select
        private void bSelectClick(object sender, RoutedEventArgs e)
        {
            // Only ItemToShow rows count, so rows of the double-click views cannot be returned
            // this way.
            if (!dgViewDetails.SelectedItems.OfType<ItemToShow>().Any())
            {
                MessageBox.Show("Pred stiskem OK musi byt vybrana nejaka polozka!", "Chyba vyberu");
                return;
            }
            List<StorageDataValueInfo> selectedDataValueList = new List<StorageDataValueInfo>();
            foreach (ItemToShow item in dgViewDetails.SelectedItems.OfType<ItemToShow>())
            {
                DataValueExtBase dataExt = item.data;
                DataNodeBase dataNode = ((DataNodeBase)(dataExt.Tag));

                // Each result holds the value and its node, followed by an entry for each ancestor
                // up to the top.
                var sdvi = new StorageDataValueInfo(dataNode.Value, dataNode);

                DataNodeBase dataNodeActual = dataNode;
                while (dataNodeActual.Parent != null)
                {
                    // A failing entry is skipped; the step to the parent runs first, so the loop
                    // still moves up.
                    try
                    {
                        dataNodeActual = dataNodeActual.Parent;
                        sdvi.AddPath(new StorageDataValue( dataNodeActual.Value, dataNodeActual));
                    }
                    catch { }
                }
                // The entry at the end of path is dropped.
                if (sdvi.path.Count > 0)
                {
                    sdvi.path.RemoveAt(sdvi.path.Count - 1);
                }

                selectedDataValueList.Add(sdvi);
            }

            DataNodeSelected = selectedDataValueList.ToArray();
            // Setting DialogResult closes the window and requires that it was opened with
            // ShowDialog.
            DialogResult = true;
        }
        #endregion Select

        private void ShowAllOnCheckChange(object sender, RoutedEventArgs e)
        {
            // Toggling the device filter lists the current level again.
            ShowAll = cbShowAll.IsChecked.Value;
            ShowNode(actualNode);
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
        }
    }
}
