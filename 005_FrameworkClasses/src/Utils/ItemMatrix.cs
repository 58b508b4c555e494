/*
 * Keeps a two-dimensional matrix of game pieces of type T and shows each piece as a cell of a WPF
 * Grid. CreateMatrixWith fills the array, and ToGrig must run after it. ToGrig builds star-sized
 * rows and columns, optional fixed-size border and separator rows and columns with black lines,
 * and one Border element per piece, and it keeps the Grid in the grid field. Mouse handlers on
 * each element set the Selected and Activated state bits, and ShowOrUpdate turns those bits, the
 * orientation and the local and global look flags into brushes, text and images. Move,
 * AnimationFromTo and GridIndex need that stored Grid: they convert matrix indices to Grid indices
 * and relocate or swap elements after a 500 ms slide.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using EvtaDor.Delegates;
using EvtaDor.Graphics;
#endregion

namespace FrameworkClasses.Utils {
    #region Internal static classes
    /// <summary>
    /// The new() constraint lets CreateMatrixWith build every cell itself. The base class
    /// ItemMatrixBase is reached through the virtual ShowOrUpdate, ShowOrUpdateAll and
    /// OrientationInternal overrides, and items call back through Data.parent.
    /// </summary>
    public class ItemMatrix<T> : ItemMatrixBase where T : ItemOneBase, IOneItem, new() {

        #region Internal types
        /// <summary>
        /// Move uses To to drop whatever sat in the target cell, and ToFrom to swap the two cells.
        /// </summary>
        public enum EnumMoveType { To, ToFrom }

        /// <summary>
        /// A click handler returns this value; EnumActionNext.Abort stops the click before the
        /// built-in activation step runs.
        /// </summary>
        public delegate EnumActionNext OnAction(T itemOneBase);
        /// <summary>
        /// Gets the new item together with its first and second matrix index, the same (x, y) order
        /// as items.
        /// </summary>
        public delegate void OnCreateItem(T t, int posX, int posY);
        /// <summary>
        /// Used by Find, where true stops the scan, and by TestEnd, where false ends it with a
        /// failed result.
        /// </summary>
        public delegate bool OnTestItem(T t, int posX, int posY);
        /// <summary>
        /// Lets GetPosition compare a cell with the searched item by some rule other than reference
        /// equality; the first argument is the cell and may be null.
        /// </summary>
        public delegate bool OnThisItem(T t1,T t2);
        #endregion

        #region Imternal date - Privat
        private EnumPieceType type = EnumPieceType.None;
        private EnuItemStatePossible actionType = EnuItemStatePossible.ALL;
        /// <summary>
        /// Blocked only silences the hover handlers; clicks are gated separately by blockedAction.
        /// </summary>
        private bool blocked = false;
        private bool blockedAction = false;

        private Random random = new Random();
        /// <summary>
        /// The constructor fills four keys for Text, Image and Rectangle pieces, and
        /// SetColorForBrush can replace them. ShowOrUpdate reads BacgroundActive,
        /// BackgroundNormalSelect and, for rectangles, BackgroundNormal.
        /// </summary>
        private Dictionary<EnumColors, System.Windows.Media.Brush> brushes = new Dictionary<EnumColors, System.Windows.Media.Brush>();
        #endregion

        #region Internal data - Public
        // groups and pairs
        public int[] separColumns = null;
        /// <summary>
        /// Separator positions are Grid definition indices, counted after any border row or column,
        /// not matrix indices. With a border and separRows = {3}, the separator lies between matrix
        /// rows 1 and 2.
        /// </summary>
        public int[] separRows = null;

        /// <summary>
        /// The first index is the column (x) and the second the row (y). Cells may be null after
        /// Move with EnumMoveType.To.
        /// </summary>
        public T[,] items = null;
        /// <summary>
        /// -1 means no click has happened yet. A click stores the clicked item's matrix position
        /// here.
        /// </summary>
        public int activeItemX = -1;
        public int activeItemY = -1;

        // action gui
        public OnAction onAction = null;
        #endregion

        #region Internal privat data for properties
        private T selectedItem = default(T);
        /// <summary>
        /// Pixel margin taken twice from each available size before the cell size is worked out.
        /// </summary>
        private int okraj = 10;

        #region Gets and Sets variable
        public Grid grid = null;
        private int itemsX = 0;
        /// <summary>
        /// ItemsX and ItemsY override the array lengths for layout and for the SetActiveItem and
        /// UnSelectAll loops; zero means the array lengths are used.
        /// </summary>
        private int itemsY = 0;

        public EnumPieceVzhled itemVzhledGlobal = EnumPieceVzhled.None;
        public EnumGridVzhled gridVzhled = EnumGridVzhled.None;
        /// <summary>
        /// Pixel size of border and separator rows and columns, and also the stroke thickness of
        /// the lines drawn in them.
        /// </summary>
        public int gridBorderSize = 5;
        /// <summary>
        /// Square cell size in pixels, set by ToGrig and SizeChanged. ShowOrUpdate uses it to
        /// centre rotations.
        /// </summary>
        public int kostickaSize = 0;
        public GraphicsData GraphicsGlobal = new GraphicsData();
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// When true, hovering no longer changes the Selected bit.
        /// </summary>
        public bool Blocked { get { return blocked; } set { blocked = value; } }
        /// <summary>
        /// When true, the left-click handler returns at once, so the selection, onAction and
        /// activation are all skipped.
        /// </summary>
        public bool BlockedAction { get { return blockedAction; } set { blockedAction = value; } }
        /// <summary>
        /// The click handler only moves the Activated bit when this value includes
        /// EnuItemStatePossible.Action.
        /// </summary>
        public EnuItemStatePossible ActionType { get { return actionType; } set { actionType = value; } }

        public EnumPieceType TypeItem { get { return type; } }
        #endregion

        #region Construcrot
        /// <summary>
        /// Only the three visual piece types get default brushes. For any other type the dictionary
        /// stays empty until SetColorForBrush fills it.
        /// </summary>
        public ItemMatrix(EnumPieceType type, EnuItemStatePossible actionType)
            : base()
        {
            this.type = type;
            this.actionType = actionType;

            switch (type) {
                case EnumPieceType.Text:
                case EnumPieceType.Image:
                case EnumPieceType.Rectangle:
                    brushes[EnumColors.BackgroundNormal]= EvtaDor.Graphics.Brushes.GetSolidColorBrush(
                        System.Windows.Media.Colors.White);
                    brushes[EnumColors.BackgroundNormalSelect] = EvtaDor.Graphics.Brushes.GetSolidColorBrush(
                        System.Windows.Media.Colors.LightGray); 
                    brushes[EnumColors.BacgroundActive] = EvtaDor.Graphics.Brushes.GetSolidColorBrush(
                        System.Windows.Media.Colors.Magenta); 
                    brushes[EnumColors.BackgroundActiveSelect] = EvtaDor.Graphics.Brushes.GetSolidColorBrush(
                         System.Windows.Media.Colors.Magenta); 
                    break;
            }
        }
        #endregion

        #region Internal data access
        /// <summary>
        /// Adds or replaces one brush. ShowOrUpdate reads it the next time an item's state or
        /// background is redrawn.
        /// </summary>
        public void SetColorForBrush(EnumColors color, System.Windows.Media.Brush brush) {
            brushes[color] = brush;
        }

        public int SelectedX { get { return activeItemX; } set { activeItemX = value; } }
        public int SelectedY { get { return activeItemY; } set { activeItemY = value; } }

        /// <summary>
        /// The setter stores the item and marks only that item Activated. Every other non-null cell
        /// loses the bit, because OfType skips nulls and All with a constant true acts as a
        /// for-each. Setting null clears Activated on every cell, and items must not be null.
        /// </summary>
        public T SelectedItem {
            get { return selectedItem; }
            set {
                selectedItem = value;
                items.OfType<T>().All(item => {
                    if (item == selectedItem) {
                        item.Data.SetStatePart(EnuItemStateActual.Activated);
                    }
                    else {
                        item.Data.ResetStatePart(EnuItemStateActual.Activated);
                    }
                    return true;
                });
            }
        }
        
        public int Okraj { get { return okraj; } set { okraj = value; } }

        /// <summary>
        /// Writing these changes only layout and loop bounds, not the size of the items array.
        /// </summary>
        public int ItemsX { get { return itemsX; } set { itemsX = value; } }
        public int ItemsY { get { return itemsY; } set { itemsY = value; } }
        #endregion

        #region Item Matrix GUI
        #region Text
        /// <summary>
        /// Sets a global black border that is thicker on the right and bottom, and switches the
        /// global Border flag on. Elements pick it up the next time ShowOrUpdate runs with
        /// EnumToChange.Border.
        /// </summary>
        public void SetTextBorderDefaut() {
            GraphicsGlobal.BorderBrush = EvtaDor.Graphics.Brushes.GetSolidColorBrush(
                        System.Windows.Media.Colors.Black);
            // Thickness order is left, top, right, bottom, so the right and bottom edges are 8
            // pixels against 2.
            GraphicsGlobal.BorderThickness = new System.Windows.Thickness(2, 2, 8, 8);
            GraphicsGlobal.BorderCornerRadius = new CornerRadius(10);
            itemVzhledGlobal |= EnumPieceVzhled.Border;
        }
        #endregion

        #region Funkce
        #region Clear
        /// <summary>
        /// Only the array reference is dropped. Elements already added to the Grid stay there, and
        /// any later call that loops over items throws until CreateMatrixWith runs again.
        /// </summary>
        public void Clear() {
            items = null;
        }
        #endregion
        #region Create
        /// <summary>
        /// Replaces the whole matrix and sets ItemsX and ItemsY to the new size. Each cell gets a
        /// new T whose Data carries the piece type and its own GraphicsData.
        /// </summary>
        public void CreateMatrixWith(int sizeX, int sizeY, OnCreateItem onCreateItem = null) {
            itemsX = sizeX;
            itemsY = sizeY;
            items = new T[sizeX, sizeY];
            for (int i = 0; i < items.GetLength(0); i++) {
                for (int j = 0; j < items.GetLength(1); j++) {
                    items[i, j] = new T { Data = new OneItemData {
                        PieceType = type,
                        GraphicsLocal = new GraphicsData()
                    }};
                    // The callback runs before parent and iOneItem are set, so within onCreateItem
                    // the item's Data.parent is still unset.
                    if (onCreateItem != null) {
                        onCreateItem.Invoke(items[i, j], i, j);
                    }
                    // These back references let an item reach this matrix, for example SetOrient
                    // redrawing through Data.parent.
                    items[i, j].Data.parent = this;
                    items[i, j].Data.iOneItem = items[i, j];
                }
            }
        }
        #endregion
        #region GetPositions
        /// <summary>
        /// Linear search in x-then-y order that returns the first match. Without a predicate it
        /// uses reference equality. On failure it returns false and leaves posX and posY as the
        /// caller passed them.
        /// </summary>
        public bool GetPosition(T t, ref int posX, ref int posY, OnThisItem onThisItem = null) {
            for (int i = 0; i < items.GetLength(0); i++) {
                for (int j = 0; j < items.GetLength(1); j++) {
                    if ((onThisItem == null && items[i, j] == t) 
                     || (onThisItem != null && onThisItem(items[i, j], t))) {
                        posX = i;
                        posY = j;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        #region Graphics
        #region ToGrid
        /// <summary>
        /// Rebuilds the Grid from scratch: it clears children and definitions, lays out rows and
        /// columns, draws lines, then creates one element per cell. Nothing happens while items is
        /// null, and the Grid is kept for Move and AnimationFromTo.
        /// </summary>
        public void ToGrig(Grid grid, int sizeX, int sizeY) {
            if (items == null) {
                return;
            }

            // Both counts must end up non-zero, or the integer division that sets kostickaSize
            // throws.
            int x = itemsX == 0 ? items.GetLength(0) : itemsX;
            int y = itemsY == 0 ? items.GetLength(1) : itemsY;

            this.grid = grid;
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            grid.RowDefinitions.Clear();
            grid.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            grid.VerticalAlignment = System.Windows.VerticalAlignment.Center;

            // velikost jedne kostky
            kostickaSize = Math.Min( (sizeX - 2 * okraj) / x, (sizeY - 2 * okraj) / y);

            // With sizeX 500, sizeY 400, okraj 10 and an 8×6 matrix, the cell size is min(480/8,
            // 380/6) = min(60, 63) = 60, so the Grid is 480 by 360. The star rows and columns
            // share what the fixed border rows leave.
            grid.Width = x * kostickaSize;
            grid.Height = y * kostickaSize;

            // TestLines only switches on the Grid's own dashed grid lines for checking the layout.
            if ((gridVzhled & EnumGridVzhled.TestLines) != (EnumGridVzhled)0) {
                grid.ShowGridLines = true;
            }

            // lastDef counts definitions added so far, so after each matrix row it equals the
            // index the next definition would get. That is why separRows values are Grid indices.
            int lastDef = 0;
            if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(gridBorderSize) });
                lastDef++;
            }
            // With a border, 4 rows and separRows = {3}: border at 0, rows at 1 and 2, separator
            // at 3, rows at 4 and 5, closing border at 6.
            for (int row = 0; row < y; row++) {
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(10, GridUnitType.Star) });
                lastDef++;

                // A separator row is added only after a matrix row, so a value of 0 or one past
                // the last matrix row never adds a separator.
                if(separRows!=null && separRows.Contains(lastDef)) {
                    grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(gridBorderSize) });
                    lastDef++;
                }
            }
            if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(gridBorderSize) });
            }
            // The columns repeat the row walk exactly, with separColumns in place of separRows.
            lastDef = 0;
            if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(gridBorderSize) });
                lastDef++;
            }
            for (int column = 0; column < x; column++) {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });
                lastDef++;

                if(separColumns!=null && separColumns.Contains(lastDef)) {
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(gridBorderSize) });
                    lastDef++;
                }
            }
            if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(gridBorderSize) });
            }

            #region Create border
            // Each of the four edge lines uses Stretch.Fill on a short segment so it fills its
            // border row or column, and spans the whole other axis.
            if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                Line line;

                #region Top
                // The nonzero X2 gives the line a horizontal extent that Stretch.Fill can scale to
                // the cell width. The vertical lines use Y2 in the same way.
                line = new Line() {
                    Stroke = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
                    StrokeThickness = gridBorderSize,
                    Stretch = Stretch.Fill,
                    X2 = 10
                };
                grid.Children.Add(line);
                Grid.SetColumn(line, 0);
                Grid.SetRow(line, 0);
                Grid.SetColumnSpan(line, grid.ColumnDefinitions.Count);
                #endregion
                #region Bottom
                line = new Line() {
                    Stroke = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
                    StrokeThickness = gridBorderSize,
                    Stretch = Stretch.Fill,
                    X2 = 10
                };
                grid.Children.Add(line);
                Grid.SetColumn(line, 0);
                // The index equals the row count. A WPF Grid places an out-of-range index in its
                // last row, which holds the closing border row.
                Grid.SetRow(line, grid.RowDefinitions.Count);
                Grid.SetColumnSpan(line, grid.ColumnDefinitions.Count);
                #endregion
                #region Left
                line = new Line() {
                    Stroke = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
                    StrokeThickness = gridBorderSize,
                    Stretch = Stretch.Fill,
                    Y2 = 10
                };
                grid.Children.Add(line);
                Grid.SetColumn(line, 0);
                Grid.SetRow(line, 0);
                Grid.SetRowSpan(line, grid.RowDefinitions.Count);
                #endregion
                #region Right
                line = new Line() {
                    Stroke = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
                    StrokeThickness = gridBorderSize,
                    Stretch = Stretch.Fill,
                    Y2 = 10
                };
                grid.Children.Add(line);
                // As with the bottom line, an index equal to the column count places the line in
                // the last, closing border column.
                Grid.SetColumn(line, grid.ColumnDefinitions.Count);
                Grid.SetRow(line, 0);
                Grid.SetRowSpan(line, grid.RowDefinitions.Count);
                #endregion
            }
            #endregion
            #region Create crack
            // One full-width line goes into each separator row, and one full-height line into each
            // separator column, at the Grid index stored in the separator array.
            if(separRows!=null) {
            for (int i = 0; i < separRows.Length; i++) {
                    #region Bottom
                    Line line = new Line() {
                        Stroke = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
                        StrokeThickness = gridBorderSize,
                        Stretch = Stretch.Fill,
                        X2 = 10
                    };
                    grid.Children.Add(line);
                    Grid.SetColumn(line, 0);
                    Grid.SetRow(line, separRows[i]);
                    Grid.SetColumnSpan(line, grid.ColumnDefinitions.Count);
                    #endregion
            }
            }
            if(separColumns!=null) {
                for (int i = 0; i < separColumns.Length; i++) {
                    Line line = new Line() {
                        Stroke = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Black),
                        StrokeThickness = gridBorderSize,
                        Stretch = Stretch.Fill,
                        Y2 = 10
                    };
                    grid.Children.Add(line);
                    Grid.SetColumn(line, separColumns[i]);
                    Grid.SetRow(line, 0);
                    Grid.SetRowSpan(line, grid.RowDefinitions.Count);
                }
            }
#endregion
            #region Create items
            // gridY and gridX step past the border and separator definitions so each cell lands in
            // a star row and column. In the 4-row example above, rows 0 to 3 land at Grid rows 1,
            // 2, 4 and 5.
            int gridY = 0;
            if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                gridY++;
            }
            for (int row = 0; row < y; row++) {
                // This checks the index the row is about to take. It matches the definitions
                // because a separator index always follows the row that created it.
                if (separRows != null && separRows.Contains(gridY)) {
                    gridY++;
                }
                int gridX = 0;
                if ((gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0) {
                    gridX++;
                }
                for (int column = 0; column < x; column++) {
                    if (separColumns != null && separColumns.Contains(gridX)) {
                        gridX++;
                    }

                    // Matrix index order is [column, row], while the loops run row-major over the
                    // Grid.
                    Create(grid, gridX, gridY, items[column, row], kostickaSize, EnumToChange.All);
                    gridX++;
                }
                gridY++;
            }
            #endregion
        }
        #endregion
        #region Create
        protected void Create(Grid grid, int gridX, int gridY, int itemX, int itemY, int size) {
        }
        /// <summary>
        /// With EnumToChange.All it replaces the item's element with a new Border of the right
        /// kind, adds it to the Grid at (gridX, gridY) and attaches the mouse handlers. It then
        /// always calls ShowOrUpdate with All. Any other toChange only redraws the existing
        /// element.
        /// </summary>
        protected void Create(Grid grid, int gridX, int gridY, T t, int size, EnumToChange toChange) {
            if (toChange == EnumToChange.All) {
                #region pokud je v gridu, tak se nejdrive odstrani
                // The old element is removed first so a rebuilt item is not shown twice. Its
                // handlers stay with the discarded element, so they do not pile up on the new one.
                if (grid.Children.Contains(t.Data.element)) {
                    grid.Children.Remove(t.Data.element);
                }
                #endregion
                #region Vytvori grafickou cast.
                // Text pieces get Border → Viewbox → TextBlock, Image pieces Border → Image, and
                // Rectangle pieces a bare Border. ShowOrUpdate relies on these exact child chains
                // in its casts. Other piece types keep whatever element they already had.
                switch (type) {
                    #region Text
                    case EnumPieceType.Text:
                        {
                            System.Windows.Controls.Border v_border = new System.Windows.Controls.Border {
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                                Padding = new System.Windows.Thickness(GraphicsGlobal.padding),
                                Margin = new System.Windows.Thickness(2),
                                Child = new System.Windows.Controls.Viewbox {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                                    Child = new System.Windows.Controls.TextBlock {
                                        TextAlignment = System.Windows.TextAlignment.Center,
                                        TextTrimming = System.Windows.TextTrimming.WordEllipsis,
                                        HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                                        VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                                        Foreground = (t.Data.GraphicsLocal.ForegroundBrush != null ? t.Data.GraphicsLocal.ForegroundBrush
                                            : EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Black))
                                    }
                                }
                            };
                            t.Data.element = v_border;
                        }
                        break;
                    #endregion
                    #region Bitmap
                    case EnumPieceType.Image: {
                            System.Windows.Controls.Border v_border = new System.Windows.Controls.Border {
                                Margin = new System.Windows.Thickness(2),
                                Child = new System.Windows.Controls.Image() {
                                    Source = null,
                                    Stretch = Stretch.Uniform
                                }
                            };
                            t.Data.element = v_border;
                        }
                        break;
                    #endregion
                    #region Rectangle
                    case EnumPieceType.Rectangle:
                        {
                            System.Windows.Controls.Border v_border = new System.Windows.Controls.Border {
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                                VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                        };
                            t.Data.element = v_border;
                        }
                        break;
                    #endregion
                }
                #endregion
                // Tag holds the item so the shared lambdas can recover it from the sender without
                // capturing t.
                grid.Children.Add(t.Data.element);
                t.Data.element.Tag = t;
                Grid.SetColumn(t.Data.element, gridX);
                Grid.SetRow(t.Data.element, gridY);

                #region MouseEnter
                // Hover sets and clears only the Selected bit, and ignores hidden items and a
                // Blocked matrix. These handlers assume the element is a Border, which holds for
                // the three types built above.
                t.Data.element.MouseEnter += (sender, e) => {
                    if (Blocked || (((T)((Border)sender).Tag).Data.StateActual & EnuItemStateActual.Hide) == EnuItemStateActual.Hide) return;
                    T s_item = (T)((Border)sender).Tag;
                    s_item.Data.SetStatePart(EnuItemStateActual.Selected);
                };
                #endregion
                #region MouseLeave
                t.Data.element.MouseLeave += (sender, e) => {
                    if (Blocked || (((T)((Border)sender).Tag).Data.StateActual & EnuItemStateActual.Hide) == EnuItemStateActual.Hide) return;
                    T s_item = (T)((Border)sender).Tag;
                    s_item.Data.ResetStatePart(EnuItemStateActual.Selected);
                };
                #endregion
                #region LeftMouseDown
                // A click goes through these steps in order: the BlockedAction gate, recording the
                // clicked item and its position, the optional onAction callback, then making it
                // the only Activated item if ActionType allows.
                t.Data.element.MouseLeftButtonDown += (sender, e) => {
                    #region s blokem
                    if (BlockedAction) return;
                    #endregion
                    #region Test pozice
                    // This sets the field directly, not the SelectedItem property, so here the
                    // Activated bits change only in the step further down.
                    selectedItem = (T)((Border)sender).Tag;
                    int xPos = 0, yPos = 0;
                    // GetPosition compares by reference. If the item were not found, SelectedX and
                    // SelectedY would become 0 and 0.
                    GetPosition(selectedItem, ref xPos, ref yPos);
                    SelectedX = xPos;
                    SelectedY = yPos;
                    #endregion
                    #region Action
                    if (onAction != null) {
                        // Returning Abort keeps the earlier selection bookkeeping but skips
                        // activation.
                        if (onAction((T)((Border)sender).Tag) == EnumActionNext.Abort) {
                            return;
                        }
                    }
                    #endregion
                    #region Vyber action
                    T tag1neni;
                    switch (type) {
                        #region Text
                        case EnumPieceType.Text:
                            tag1neni = (T)((Border)sender).Tag;
                            // All three piece types do the same thing here: clear Activated on
                            // every non-null cell, then set it on the clicked one.
                            if ((actionType & EnuItemStatePossible.Action) != 0) {
                                items.OfType<T>().All(item => { item.Data.ResetStatePart(EnuItemStateActual.Activated); return true; });
                                tag1neni.Data.SetStatePart(EnuItemStateActual.Activated);
                            }
                            break;
                        #endregion
                        #region Image
                        case EnumPieceType.Image:
                            tag1neni = (T)((Border)sender).Tag;
                            if ((actionType & EnuItemStatePossible.Action) != 0) {
                                items.OfType<T>().All(item => { item.Data.ResetStatePart(EnuItemStateActual.Activated); return true; });
                                tag1neni.Data.SetStatePart(EnuItemStateActual.Activated);
                            }
                            break;
                        #endregion
                        #region Rectangle
                        case EnumPieceType.Rectangle:
                            tag1neni = (T)((Border)sender).Tag;
                            if ((actionType & EnuItemStatePossible.Action) != 0) {
                                items.OfType<T>().All(item => { item.Data.ResetStatePart(EnuItemStateActual.Activated); return true; });
                                tag1neni.Data.SetStatePart(EnuItemStateActual.Activated);
                            }
                            break;
                            #endregion
                    }
                    #endregion
                };
                #endregion
            } // EnumToChange.ALL
            // This runs for every toChange value, but always with the full update.
            ShowOrUpdate(t.Data, EnumToChange.All);
        }
        #endregion

        #region ShowOrUpdate
        /// <summary>
        /// Redraws every non-null item with Background, which ShowOrUpdate widens to include State.
        /// So opacity and background are refreshed, while border, text and bitmap are not.
        /// </summary>
        public override void ShowOrUpdateAll(EnumToChange toChange) {
            for (int i = 0; i < items.GetLength(0); i++) {
                for (int j = 0; j < items.GetLength(1); j++) {
                    if (items[i, j] != null) {
                        ShowOrUpdate(items[i, j].Data, EnumToChange.Background);
                    }
                }
            }
        }
        /// <summary>
        /// Redraws only the aspects selected by toChange. Background implies State, and padding for
        /// Text and Image is reset on every call.
        /// </summary>
        public override void ShowOrUpdate(OneItemData oneItemData, EnumToChange toChange) {
            #region Test akttualizace
            // Rotation pivots at 45% of the cell size. For a 60-pixel cell that is (27, 27),
            // roughly the centre of an element inset by its 2-pixel margin.
            if ((toChange & EnumToChange.Rotation) != (EnumToChange)0) {
                ((Border)oneItemData.element).RenderTransform = new RotateTransform() {
                    Angle = oneItemData.rotation,
                    CenterX = kostickaSize * 0.9 / 2,
                    CenterY = kostickaSize * 0.9 / 2
                };
            }
            #endregion
            switch (type) {
                #region Text
                case EnumPieceType.Text:
                case EnumPieceType.Image:
                    #region objektu nemusi existovat
                    // Text and Image elements may not exist yet, for instance before ToGrig. The
                    // Rectangle branch does no such check.
                    if (oneItemData.element == null) {
                        return;
                    }
                    #endregion
                    #region Border
                    // A border appears when either the global or the item's own Border flag is
                    // set. The item's brush wins only if its local flag is set and the brush is
                    // not null, and thickness and corner radius always come from GraphicsGlobal.
                    if ((toChange & EnumToChange.Border) != (EnumToChange)0) {
                        if (((itemVzhledGlobal & EnumPieceVzhled.Border)
                                != (EnumPieceVzhled)0) ||
                            ((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Border)
                                != (EnumPieceVzhled)0)) {
                            var border = ((Border)oneItemData.element);
                            if (((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Border)
                                != (EnumPieceVzhled)0) &&
                                (oneItemData.GraphicsLocal.BorderBrush != null)) {
                                border.BorderBrush = oneItemData.GraphicsLocal.BorderBrush;
                            }
                            else {
                                border.BorderBrush = GraphicsGlobal.BorderBrush;
                            }
                            border.BorderThickness = GraphicsGlobal.BorderThickness;
                            border.CornerRadius = GraphicsGlobal.BorderCornerRadius;
                        }
                        else {
                            ((Border)oneItemData.element).BorderBrush = null;
                        }
                    }
                    #endregion
                    #region Padding
                    ((Border)oneItemData.element).Padding = new System.Windows.Thickness(GraphicsGlobal.padding);
                    #endregion
                    #region Background and State
                    if ((toChange & EnumToChange.Background) != (EnumToChange)0) {
                        toChange |= EnumToChange.State;
                    }
                    if ((toChange & EnumToChange.State) != (EnumToChange)0) {
                        #region test transparent
                        // Hidden items are made fully transparent with opacity 0, not removed, and
                        // the hover handlers ignore them.
                        oneItemData.element.Opacity =
                            (((oneItemData.StateActual & EnuItemStateActual.Hide) == EnuItemStateActual.Hide) ? 0 : 1);
                        #endregion
                        // Background priority: Activated gives the active brush. Otherwise
                        // Selected gives the select brush. Otherwise the item's own front or back
                        // brush is used if its Background flag is set, then the global one. If
                        // nothing matches, x stays null and Text and Image cells get no
                        // background.
                        System.Windows.Media.Brush x = null;
                        #region StateAll
                        // pokud je Aktivni
                        if ((oneItemData.StateActual & EnuItemStateActual.Activated) == EnuItemStateActual.Activated) {
                            x = brushes[EnumColors.BacgroundActive];
                        }  
                        // pouze cast selected
                        else if ((oneItemData.StateActual & (EnuItemStateActual.Selected)) == (EnuItemStateActual.Selected)) {
                            x = brushes[EnumColors.BackgroundNormalSelect];
                        } 
                        else {
                            if ((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Background) != 0) {
                                x = oneItemData.orientation == EnumOrientation.Front ?
                                oneItemData.GraphicsLocal.BackgroundBrushFront :
                                oneItemData.GraphicsLocal.BackgroundBrushBack;
                            }
                            // A local Background flag with a null brush for the current side falls
                            // through to the global brushes.
                            if (x == null && ((itemVzhledGlobal & EnumPieceVzhled.Background) != 0)) {
                                x = oneItemData.orientation == EnumOrientation.Front ?
                                GraphicsGlobal.BackgroundBrushFront :
                                GraphicsGlobal.BackgroundBrushBack;
                            }
                        }
                        #endregion
                        ((Border)oneItemData.element).Background = x;

                    }
                    #endregion
                    #region Text
                    // The back side of a Text piece shows an empty string, and of an Image piece
                    // no picture. This is how SetOrient makes a face-down piece look blank.
                    if (type == EnumPieceType.Text) {
                        #region Text
                        if ((toChange & EnumToChange.Text) != (EnumToChange)0) {
                            if (oneItemData.orientation == EnumOrientation.Front) {
                                ((TextBlock)((Viewbox)((Border)oneItemData.element).Child).Child).Text =
                                    oneItemData.Text;
                            }
                            else {
                                ((TextBlock)((Viewbox)((Border)oneItemData.element).Child).Child).Text =
                                    string.Empty;
                            }
                        }
                        #endregion
                        #region Fronground
                        // Foreground here comes from Data.ForegroundBrush, black when null. Create
                        // seeds the TextBlock from GraphicsLocal.ForegroundBrush, so the full
                        // update that follows Create overrides that.
                        if ((toChange & EnumToChange.Foreground) != (EnumToChange)0) {
                            if (oneItemData.ForegroundBrush == null) {
                                ((TextBlock)((Viewbox)((Border)oneItemData.element).Child).Child).Foreground =
                                    EvtaDor.Graphics.Brushes.GetSolidColorBrush(System.Windows.Media.Colors.Black);
                            }
                            else {
                                ((TextBlock)((Viewbox)((Border)oneItemData.element).Child).Child).Foreground =
                                    oneItemData.ForegroundBrush;
                            }
                        }
                        #endregion
                        #region Text Styl
                        if ((toChange & EnumToChange.TextStyle) != (EnumToChange)0) {
                            var s_block = ((TextBlock)((Viewbox)((Border)oneItemData.element).Child).Child);
                            // Bold is used if either the global or the item's own look includes
                            // Bold.
                            s_block.FontWeight = (((itemVzhledGlobal & EnumPieceVzhled.Bold) == 0)
                                && ((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Bold) == 0)) ?
                                FontWeights.Normal : FontWeights.Bold;
                        }
                        #endregion
                    }
                    #endregion
                    #region Bitmap
                    if (type == EnumPieceType.Image) {
                        #region Bitmap
                        if ((toChange & EnumToChange.Bitmap) != (EnumToChange)0) {
                            if (oneItemData.orientation == EnumOrientation.Front) {
                                ((System.Windows.Controls.Image)((Border)oneItemData.element).Child).Source =
                                    oneItemData.Bitmap;
                            }
                            else {
                                ((System.Windows.Controls.Image)((Border)oneItemData.element).Child).Source =
                                    null;
                            }
                        }
                        #endregion
                    }
                    #endregion
                    break;
                #endregion
                #region Rectangle
                // Rectangles use the same border and state rules as Text and Image, but skip the
                // padding and content steps. They also add a final fallback so a rectangle cell
                // always has a background.
                case EnumPieceType.Rectangle:
                    #region Border
                    if ((toChange & EnumToChange.Border) != (EnumToChange)0) {
                        if (((itemVzhledGlobal & EnumPieceVzhled.Border)
                                != (EnumPieceVzhled)0) ||
                            ((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Border)
                                != (EnumPieceVzhled)0)) {
                            var border = ((Border)oneItemData.element);
                            if (((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Border)
                                != (EnumPieceVzhled)0) &&
                                (oneItemData.GraphicsLocal.BorderBrush != null)) {
                                border.BorderBrush = oneItemData.GraphicsLocal.BorderBrush;
                            }
                            else {
                                border.BorderBrush = GraphicsGlobal.BorderBrush;
                            }
                            border.BorderThickness = GraphicsGlobal.BorderThickness;
                            border.CornerRadius = GraphicsGlobal.BorderCornerRadius;
                        }
                        else {
                            ((Border)oneItemData.element).BorderBrush = null;
                        }
                    }
                    #endregion
                    #region Background and State
                    if ((toChange & EnumToChange.Background) != (EnumToChange)0) {
                        toChange |= EnumToChange.State;
                    }
                    if ((toChange & EnumToChange.State) != (EnumToChange)0) {
                        #region test transparent
                        oneItemData.element.Opacity =
                            (((oneItemData.StateActual & EnuItemStateActual.Hide) == EnuItemStateActual.Hide) ? 0 : 1);
                        #endregion
                        System.Windows.Media.Brush x = null;
                        #region StateAll
                        // pokud je Aktivni
                        if ((oneItemData.StateActual & EnuItemStateActual.Activated) == EnuItemStateActual.Activated) {
                            x = brushes[EnumColors.BacgroundActive];
                        }
                        // pouze cast selected
                        else if ((oneItemData.StateActual & (EnuItemStateActual.Selected)) == (EnuItemStateActual.Selected)) {
                            x = brushes[EnumColors.BackgroundNormalSelect];
                        }
                        else {
                            if ((oneItemData.ItemVzhledLocal & EnumPieceVzhled.Background) != 0) {
                                x = oneItemData.orientation == EnumOrientation.Front ?
                                oneItemData.GraphicsLocal.BackgroundBrushFront :
                                oneItemData.GraphicsLocal.BackgroundBrushBack;
                            }
                            if (x == null && ((itemVzhledGlobal & EnumPieceVzhled.Background) != 0)) {
                                x = oneItemData.orientation == EnumOrientation.Front ?
                                GraphicsGlobal.BackgroundBrushFront :
                                GraphicsGlobal.BackgroundBrushBack;
                            }
                            if (x == null) {
                                x = brushes[EnumColors.BackgroundNormal];
                            }
                        }
                        #endregion
                        ((Border)oneItemData.element).Background = x;
                    }
                    #endregion
                    break;
                #endregion
            }

        }
        #endregion

        #region Grafical methodhs
        #region SizeChanged
        /// <summary>
        /// Prepocte se velikost jedne kostky.
        /// </summary>
        /// <param name="grid">grid obsahujici polozky</param>
        /// <param name="sizeX">velikost gridu X</param>
        /// <param name="sizeY">velikost gridu Y</param>
        public void SizeChanged(Grid grid, int sizeX, int sizeY) {
            // Recomputes the cell size and Grid size exactly as ToGrig does, without rebuilding
            // definitions or elements. The star rows and columns then rescale on their own.
            if (items == null) {
                return;
            }
            int x = itemsX == 0 ? items.GetLength(0) : itemsX;
            int y = itemsY == 0 ? items.GetLength(1) : itemsY;
            kostickaSize = Math.Min(
                        (sizeX - 2 * okraj) / x,
                        (sizeY - 2 * okraj) / y);

            grid.Width = x * kostickaSize;
            grid.Height = y * kostickaSize;
            // Forcing layout right away keeps element positions and definition offsets current for
            // an animation started soon after.
            grid.UpdateLayout();

        }
        #endregion
        #region SetActiveItem
        /// <summary>
        /// Goes through the SelectedItem property, so the item becomes the single Activated cell.
        /// SelectedX and SelectedY are not changed.
        /// </summary>
        public void SetActiveItem(int x, int y) {
            SelectedItem = items[x, y];
        }
        /// <summary>
        /// Marks only the matching item Activated without changing the stored selected item. Loop
        /// bounds come from ItemsX and ItemsY and fall back to the array lengths.
        /// </summary>
        public void SetActiveItem(T t) {
            int x = itemsX == 0 ? items.GetLength(0) : itemsX;
            int y = itemsY == 0 ? items.GetLength(1) : itemsY;
            for (int j = 0; j < y; j++) {
                for (int i = 0; i < x; i++) {
                    if (items[i, j] == null) {
                        continue;
                    }
                    if (items[i, j] == t) {
                        items[i, j].Data.SetStatePart(EnuItemStateActual.Activated);
                    }
                    else {
                        items[i, j].Data.ResetStatePart(EnuItemStateActual.Activated);
                    }
                }
            }
        }
        /// <summary>
        /// Clears Activated on every non-null cell. The stored selected item and SelectedX and
        /// SelectedY are left as they are.
        /// </summary>
        public void UnSelectAll() {
            int x = itemsX == 0 ? items.GetLength(0) : itemsX;
            int y = itemsY == 0 ? items.GetLength(1) : itemsY;
            for (int j = 0; j < y; j++) {
                for (int i = 0; i < x; i++) {
                    if (items[i, j] == null) {
                        continue;
                    }
                    items[i, j].Data.ResetStatePart(EnuItemStateActual.Activated);
                }
            }
        }
        #endregion
        #region Animations
        /// <summary>
        /// Slides the element at (fromX, fromY) toward the target cell over 500 ms, then swaps the
        /// two cells with Move(ToFrom). The Grid must already be laid out by ToGrig, and the source
        /// cell must be non-null.
        /// </summary>
        public void AnimationFromTo(int fromX, int fromY, int toX, int toY, DalegatesUniversal.DelegateUniversalVoidToVoid onCompleted) {
            #region Test pohybu
            ItemOneBase itemOneAnimation = null;
            int fromXX = 0, fromYY = 0;
            int toXX = 0, toYY = 0;

            // The item is captured before the move, because once Move runs the source cell holds
            // the former target occupant, or null.
            itemOneAnimation = items[fromX, fromY];
            fromXX = fromX;
            fromYY = fromY;
            toXX = toX;
            toYY = toY;
            #endregion
            #region Animace
            // A fresh TranslateTransform replaces any rotation transform on the element, since the
            // storyboard animates the X and Y of this transform.
            items[fromX, fromY].Data.element.RenderTransform = new TranslateTransform();
            var transformToVisual = items[fromX, fromY].Data.element.TransformToVisual(grid);
            Point fromPoint = transformToVisual.Transform(new Point(0, 0));
            // An occupied target gives its element's position directly. For an empty target the
            // distance is the difference of the definition Offsets, found by GridIndex, so border
            // and separator widths are included.
            Point toPoint = items[toX, toY] != null
                ? items[toX, toY].Data.element.TransformToVisual(grid).Transform(new Point(0, 0))
                : new Point(
                    fromPoint.X + grid.ColumnDefinitions[GridIndex(toX, separColumns)].Offset - grid.ColumnDefinitions[GridIndex(fromX, separColumns)].Offset,
                    fromPoint.Y + grid.RowDefinitions[GridIndex(toY, separRows)].Offset - grid.RowDefinitions[GridIndex(fromY, separRows)].Offset);

            // The animations go to the offset between the two points. Starting from an
            // untransformed element, the slide ends exactly over the target cell.
            DoubleAnimation dax = new DoubleAnimation() {
                To = toPoint.X - fromPoint.X,
                Duration = System.TimeSpan.FromMilliseconds(500),
            },
            day = new DoubleAnimation() {
                To = toPoint.Y - fromPoint.Y,
                Duration = System.TimeSpan.FromMilliseconds(500),
            };

            // EaseOut with exponent 4 makes most of the travel happen early, then slows into the
            // target.
            ExponentialEase exp = new ExponentialEase() {
                EasingMode = EasingMode.EaseOut,
                Exponent = 4
            };

            dax.EasingFunction = day.EasingFunction = exp;

            Storyboard.SetTarget(dax, items[fromX, fromY].Data.element);
            Storyboard.SetTarget(day, items[fromX, fromY].Data.element);
            Storyboard.SetTargetProperty(dax, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            Storyboard.SetTargetProperty(day, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.Y)"));

            // HoldEnd keeps the final offset until the completion handler clears the transform and
            // stops the storyboard.
            Storyboard sb = new Storyboard() {
                FillBehavior = FillBehavior.HoldEnd
            };
            sb.Children.Add(dax);
            sb.Children.Add(day);
            // The transform is cleared before Move so that, once the transform is gone, the
            // element's new Grid cell alone decides where it shows.
            sb.Completed += (sender, e) => {
                // Tady vrati translaci zpatky
                itemOneAnimation.Data.element.RenderTransform = null;
                Move(EnumMoveType.ToFrom, fromXX, fromYY, toXX, toYY);
                var clock = (Storyboard)((ClockGroup)sender).Timeline;
                // The sender is the storyboard's clock group. Stopping its timeline releases the
                // held animated values before onCompleted runs.
                clock.Stop();
                if (onCompleted != null) {
                    onCompleted.Invoke();
                }
            };
            sb.Begin();
            #endregion
        }
        /// <summary>
        /// Looks up the item at the given matrix position and passes it to the item-based Rotate.
        /// </summary>
        public void Rotate(EnumOrientation orientation, int posX, int posY, 
            TimeSpan startTime, DalegatesUniversal.DelegateUniversalGenerToVoid<T> onCmpleted90 = null,
                DalegatesUniversal.DelegateUniversalGenerToVoid<T> onCmpleted180 = null) {
            Rotate(orientation, items[posX, posY], startTime, onCmpleted90, onCmpleted180);
        }
        /// <summary>
        /// Invokes onCmpleted90 and then onCmpleted180 at once, on this thread, each with itemOne.
        /// Orientation relies on this order to apply the new side before reporting completion.
        /// </summary>
        public void Rotate(EnumOrientation orientation, T itemOne,
            TimeSpan startTime, DalegatesUniversal.DelegateUniversalGenerToVoid<T> onCmpleted90 = null,
                DalegatesUniversal.DelegateUniversalGenerToVoid<T> onCmpleted180 = null) {
            T tag90, tag180;
            tag90 = tag180 = default(T);
            tag180 = tag90 = itemOne;
            if (onCmpleted90 != null) {
                onCmpleted90(tag90);
            }
            if (onCmpleted180 != null) {
                onCmpleted180(tag180);
            }
        }
        #endregion
        #region Orientation
        /// <summary>
        /// Zmeni orientaci
        /// </summary>
        /// <param name="itemOneBase">objekt</param>
        /// <param name="orientation">orientace typu orientace_POLOZENI</param>
        /// <param name="done">funkce po dokonceni</param>
        public void Orientation(T itemOneBase, EnumOrientation orientation, DalegatesUniversal.DelegateUniversalVoidToVoid done = null) {
            // NoAnimation skips Rotate and applies the side and done at once. Otherwise done runs
            // from the 180 callback, after SetOrient has run from the 90 callback.
            if ((orientation & EnumOrientation.NoAnimation) != 0) {
                SetOrient(itemOneBase, orientation);
                if (done != null) {
                    done();
                }
                return;
            }
            Rotate(orientation, itemOneBase, TimeStartZero, (tag90) => {
                    SetOrient(itemOneBase, orientation);
                }, (tag180) => {
                    if (done != null) {
                        done();
                    }
            });
        }
        /// <summary>
        /// Zmeni orientaci
        /// </summary>
        /// <param name="itemOneBases">seznam objektu</param>
        /// <param name="orientation">orientace typu orientace_POLOZENI</param>
        /// <param name="stepTime">posunuti doby pro obrat v milisekundach</param>
        /// <param name="done">funkce po dokonceni</param>
        public void Orientation(List<T> itemOneBases, EnumOrientation orientation, 
            TimeSpan stepTime, DalegatesUniversal.DelegateUniversalVoidToVoid done = null) {
            // For a list, done runs once: at once for NoAnimation, otherwise when the countdown in
            // the 180 callbacks reaches zero. An animated call with an empty list therefore never
            // calls done.
            if ((orientation & EnumOrientation.NoAnimation) != 0) {
                itemOneBases.All(item => { SetOrient(item, orientation); return true; });
                if (done != null) {
                    done();
                }
                return;
            }
            TimeSpan startTime = TimeStartZero;
            // values starts at the item count and drops once per finished item. For three items,
            // done fires in the third 180 callback.
            int values = itemOneBases.Count;
            itemOneBases.All(item => {
                Rotate(orientation, item, TimeStartZero, (tag90) => {
                    // udela to tu otocku
                    SetOrient(item, orientation);
                }, (tag180) => {
                    // zkontroluje kdy je to posledni a nakonec zavola done
                    if (--values == 0 && done != null) {
                        done();
                    }
                });
                startTime += stepTime;
                return true;
            });
        }

        /// <summary>
        /// Entry point for the base class and items. The IOneItem must be a T, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void OrientationInternal(IOneItem iOneItem, EnumOrientation orientation, DalegatesUniversal.DelegateUniversalVoidToVoid done = null) {
            Orientation((T)iOneItem, orientation, done);
        }
        #endregion
        #region SetOrient
        /// <summary>
        /// Stores the orientation and redraws through the item's parent matrix. Text pieces refresh
        /// background and text, and Image pieces background and bitmap; Rectangle pieces are not
        /// redrawn here.
        /// </summary>
        private void SetOrient(T itemOneBase, EnumOrientation orientation) {
            // Masking with StateMask keeps only the orientation bits, so flags such as NoAnimation
            // are not stored in the item.
            itemOneBase.Data.orientation = orientation & EnumOrientation.StateMask;
            #region Test typu
            #region Text
            if (type == EnumPieceType.Text) {
                if (itemOneBase.Data.parent != null) {
                    itemOneBase.Data.parent.ShowOrUpdate(itemOneBase.Data, EnumToChange.Background | EnumToChange.Text);
                }
            }
            #endregion
            #region Image
            if (type == EnumPieceType.Image) {
                if (itemOneBase.Data.parent != null) {
                    itemOneBase.Data.parent.ShowOrUpdate(itemOneBase.Data, EnumToChange.Background | EnumToChange.Bitmap);
                }
            }
            #endregion
            #endregion
        }
        #endregion
        #region Move
        /// <summary>
        /// Puts the source item into the target cell and updates its Grid cell with GridIndex. Any
        /// item already in the target is taken off the Grid. With ToFrom that item goes back into
        /// the source cell and onto the Grid, a swap; with To it is dropped and the source cell
        /// becomes null. The source cell must hold an item and the Grid must have been set by
        /// ToGrig.
        /// </summary>
        public void Move(EnumMoveType moveType, int fromX, int fromY, int toX, int toY) {
            #region Jeste neni odebran, musi se odebrat
            // The former occupant is kept in other so the ToFrom branch can put it back.
            T other = items[toX, toY];
            if (other != null) {
                items[toX, toY] = null;
                grid.Children.Remove(other.Data.element);
            }
            #endregion
            items[toX, toY] = items[fromX, fromY];
            items[fromX, fromY] = null;

            // The grid position follows the same border and separator walk as ToGrig.
            Grid.SetColumn(items[toX, toY].Data.element, GridIndex(toX, separColumns));
            Grid.SetRow(items[toX, toY].Data.element, GridIndex(toY, separRows));
            // With To, the source cell stays null from the line above.
            if (moveType == EnumMoveType.ToFrom) {
                items[fromX, fromY] = other;
                if (other != null) {
                    grid.Children.Add(other.Data.element);
                    Grid.SetColumn(items[fromX, fromY].Data.element, GridIndex(fromX, separColumns));
                    Grid.SetRow(items[fromX, fromY].Data.element, GridIndex(fromY, separRows));
                }
            }
        }
        /// <summary>
        /// Turns a matrix index into a Grid definition index, walking the same way as ToGrig. With
        /// a border and separ = {3}, index 2 walks g = 1, 2, 3 and then steps over the separator to
        /// 4, matching the layout built there.
        /// </summary>
        private int GridIndex(int index, int[] separ) {
            int g = (gridVzhled & EnumGridVzhled.Border) != (EnumGridVzhled)0 ? 1 : 0;
            // At each step a separator at the current index is skipped first, and g advances to
            // the next star definition except on the last step.
            for (int k = 0; k <= index; k++) {
                if (separ != null && separ.Contains(g)) {
                    g++;
                }
                if (k < index) {
                    g++;
                }
            }
            return g;
        }
        #endregion
        #region Translate
        /// <summary>
        /// OfType skips null cells and runs over the array in storage order, last index fastest:
        /// [0,0], [0,1], … [1,0]. So the list goes down each column in turn.
        /// </summary>
        public List<T> AllItemsToList() {
            return items.OfType<T>().ToList();
        }
        /// <summary>
        /// Calls Reset on every non-null item, using the same All-as-for-each pattern as
        /// SelectedItem.
        /// </summary>
        public void AllItemsReset() {
            items.OfType<T>().All(item => { item.Reset(); return true; });
        }
        /// <summary>
        /// Visits every cell, nulls included, in x-then-y order with its indices. A null callback
        /// visits nothing.
        /// </summary>
        public void All(OnCreateItem onTestItem = null) {
            for (int i = 0; i < items.GetLength(0); i++) {
                for (int j = 0; j < items.GetLength(1); j++) {
                    if (onTestItem != null) {
                        onTestItem(items[i, j], i, j);
                    }
                }
            }
        }
        /// <summary>
        /// Stops at the first cell for which the callback returns true. Null cells are passed to
        /// the callback as well.
        /// </summary>
        public void Find(OnTestItem onTestItem = null) {
            for (int i = 0; i < items.GetLength(0); i++) {
                for (int j = 0; j < items.GetLength(1); j++) {
                    if (onTestItem != null) {
                        if (onTestItem(items[i, j], i, j)) {
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// With a callback, the result is true only if it returns true for every cell. Without one,
        /// the result is false as soon as a non-null item has Data.Ok false; null cells count as
        /// passing, so an all-null matrix gives true.
        /// </summary>
        public bool TestEnd(OnTestItem onTestItem = null) {
            for (int i = 0; i < items.GetLength(0); i++) {
                for (int j = 0; j < items.GetLength(1); j++) {
                    if (onTestItem != null) {
                        if (!onTestItem(items[i, j], i, j)) {
                            return false;
                        }
                    }
                    else {
                        #region defaut test item array
                        // Only item data is checked here. Empty cells left by Move with To do not
                        // fail the test.
                        if ((items[i, j] != null) &&
                            (items[i, j].Data.Ok == false)) {
                            return false;
                        }
                        #endregion
                    }
                }
            }
            return true;
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
    }
    #endregion
}
