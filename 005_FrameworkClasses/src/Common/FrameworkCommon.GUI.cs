/*
 * The WPF side of FrameworkCommon. Init boots the configuration, puts a UCPanelTotal into the host
 * grid, wires window and task-space events and shows the task menu. A menu button calls TaskStart,
 * which replaces the menu with a new IModuleTask: its two button rows and its GUI items, stacked
 * as rows of the task-space grid. TaskClose ends the task and rebuilds the menu. taskActual and
 * taskEntryActual are set only while a task runs, and every window, mouse and button handler
 * forwards to the task only when taskActual is non-null. mainGUI stays null until Init gets past
 * Load, so the public members check it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using EvtaDor.DialogsWPF;
using FrameworkClasses.GUI;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using static FrameworkClasses.Common.FrameworkConstants;

namespace FrameworkClasses.Common
{
    /// <summary>
    /// The GUI of the framework: the main frame in the program's layout grid, the main buttons, the task menu in the
    /// task space, and the running task with its buttons, GUI items and input.
    /// </summary>
    public partial class FrameworkCommon
    {
        /// <summary>
        /// Maps refused user states to text keys for CodeCheckShow; any state not in this map shows
        /// no warning.
        /// </summary>
        static readonly Dictionary<FrameworkConstsBase.EnumUserState, string> codeErrors = new Dictionary<FrameworkConstsBase.EnumUserState, string> {
            { FrameworkConstsBase.EnumUserState.None, TextConstsFramework.CodeNoUsed }, { FrameworkConstsBase.EnumUserState.ErrUserIdent, TextConstsFramework.CodeErrorIdent },
            { FrameworkConstsBase.EnumUserState.ErrUserPswd, TextConstsFramework.CodeErrorPswd }, { FrameworkConstsBase.EnumUserState.ErrCrcPswd, TextConstsFramework.CodeErrorCrc },
            { FrameworkConstsBase.EnumUserState.ErrAppCode, TextConstsFramework.CodeErrorApp }, { FrameworkConstsBase.EnumUserState.ErrOther, TextConstsFramework.CodeErrorText },
            { FrameworkConstsBase.EnumUserState.LoggedTimeOut, TextConstsFramework.CodeErrorTime }, { FrameworkConstsBase.EnumUserState.LoggedBolcked, TextConstsFramework.CodeErrorBlock } };

        /// <summary>
        /// Holds the panels that Init creates. While it is null, HeaderShow, AskAction,
        /// ControlButtonsState and InputEnable do nothing.
        /// </summary>
        MainGUI mainGUI = null;
        /// <summary>
        /// Set together with taskEntryActual in TaskStart and cleared together with it in
        /// TaskClose.
        /// </summary>
        IModuleTask taskActual = null;
        TaskEntry taskEntryActual = null;
        string appModuleVersionStr = string.Empty;
        /// <summary>
        /// Flipped by every call to FullScreen, whether it comes from the main button or from a
        /// task button.
        /// </summary>
        bool fullScreen = false;

        public string AppModuleVersionStr
        {
            get { return appModuleVersionStr; }
            // The header is refreshed at once. Before Init, HeaderShow returns early, and Init
            // shows the stored text later.
            set { appModuleVersionStr = value; HeaderShow(); }
        }

        /// <summary>
        /// Starts the framework in the program's layout grid: boots (the bootstrap config is named by the
        /// appSetting MainConfigName), fills the grid with the main frame and shows the task menu.
        /// </summary>
        public void Init(Grid layoutRoot)
        {
            // If booting fails, no GUI is built and mainGUI stays null.
            if (!Load(ConfigurationManager.AppSettings[mainConfigNameParam])) return;

            var total = new UCPanelTotal();
            mainGUI = new MainGUI { panelTotal = total, GridRoot = total.GridRoot, panelMain = total.PanelMain,
                panelTaskControl = total.PanelTaskControl, panelTaskSpaceGrid = total.PanelTaskSpace };
            layoutRoot.Children.Add(total);
            // Without a theme the panels keep their default backgrounds.
            if (theme != null)
            {
                total.PanelMain.BrushMainInfoText.Background = theme.GetBrush(GraphicsThemeItems.brushMainInfoText);
                total.PanelMain.BrushMainControlButtons.Background = theme.GetBrush(GraphicsThemeItems.brushMainControlButtons);
                total.PanelTaskControl.BrushTaskInfoText.Background = theme.GetBrush(GraphicsThemeItems.brushTaskInfoText);
                total.PanelTaskControl.BrushTaskButtonsFirst.Background = theme.GetBrush(GraphicsThemeItems.brushTaskControlButtonsFirst);
                total.PanelTaskControl.BrushTaskButtonsSecond.Background = theme.GetBrush(GraphicsThemeItems.brushTaskControlButtonsSeconds);
            }
            mainGUI.panelMain.OnButtonClickEnum += MainButtonClick;
            HeaderShow();

            Grid space = mainGUI.panelTaskSpaceGrid;
            // The task is told when the task space is resized, so it can redo its layout.
            space.SizeChanged += (s, e) => { if (taskActual != null) taskActual.AppSizeChange(EnumSizeChange.TaskSpace); };
            space.Drop += (s, e) =>
            {
                // GetData gives null for a drop that is not a file list, so the cast and the null
                // check skip it.
                var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (files != null && taskActual != null) taskActual.AppDropFile(files.Select(f => new FileInfo(f)).ToArray());
            };
            // Without a main window, the title, window position, keys and closing steps are not
            // wired up.
            if (WinMain != null)
            {
                WinMain.Title = string.IsNullOrEmpty(mainConfig.dialogTitle) ? GetText(TextConstsFramework.DialogHeaderText) : mainConfig.dialogTitle;
                // The stored window position is tested against the virtual screen size before
                // SetValues applies it to the window.
                userSetupApp.Items.WindowPosition.TestToScreen((int)SystemParameters.VirtualScreenWidth, (int)SystemParameters.VirtualScreenHeight);
                userSetupApp.Items.WindowPosition.SetValues(WinMain);
                WinMain.SizeChanged += (s, e) => { if (taskActual != null) taskActual.AppSizeChange(EnumSizeChange.App); };
                WinMain.KeyDown += (s, e) => { if (taskActual != null) taskActual.AppKey(EnumKeyAction.Down, e.Key); };
                WinMain.KeyUp += (s, e) => { if (taskActual != null) taskActual.AppKey(EnumKeyAction.Up, e.Key); };
                // The code check runs once the window is loaded, so its dialogs have an owner on
                // screen.
                WinMain.Loaded += (s, e) => CodeCheckShow();
                // Closing first closes the running task, then stores the window position and saves
                // the user setup.
                WinMain.Closing += (s, e) =>
                {
                    TaskClose();
                    userSetupApp.Items.WindowPosition.GetValues(WinMain);
                    userSetupApp.Save();
                };
            }
            MenuShow();
        }

        void HeaderShow()
        {
            if (mainGUI == null) return;
            // Uses the configured header text, or the default text when it is empty, followed by
            // three spaces and the version string.
            mainGUI.panelMain.InfoLabel.Text = (string.IsNullOrEmpty(mainConfig.headerText) ? GetText(TextConstsFramework.AppHeaderText) : mainConfig.headerText)
                + "   " + appModuleVersionStr;
        }

        /// <summary>
        /// At the first start (no user setup yet) the user dialog opens, later a refused code is told, unless
        /// the main config sets NoCodeWarning.
        /// </summary>
        void CodeCheckShow()
        {
            string key;
            // With NoCodeWarning set in the main config, neither the first-start dialog nor the
            // warning is shown.
            if (mainConfig.settingsLocal.HasFlag(EnumSettingLocal.NoCodeWarning)) return;
            if (!userSetupCommun.IsLoaded)
            {
                // Goes through the same path as the user button, so the setup is saved after OK.
                MainButtonClick(MainControlButton.GBUser);
            }
            else if (codeErrors.TryGetValue(UserAndPswd.actualUserState, out key))
            {
                // The key of the refused state is turned into text and shown as a warning.
                MessageBox.Show(GetText(key, null, null, null, EnumGetText.KeyInBrackes), GetText(TextConstsFramework.CodeErrorHeader), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        void MainButtonClick(MainControlButton button)
        {
            switch (button)
            {
                case MainControlButton.GBInfo:
                    MessageBox.Show(moduleMain.Info + "\n\n" + appModuleVersionStr, moduleMain.DialogText, MessageBoxButton.OK);
                    break;
                case MainControlButton.GBUser:
                    ConfigDlg(EnumConfigEnable.UserCode | EnumConfigEnable.UserInfo);
                    break;
                case MainControlButton.GBCfg:
                    // The framework config dialog opens first. The application tabs open
                    // afterwards, and only if some were registered.
                    ConfigDlg(EnumConfigEnable.Monitor);
                    if (tabConfigApp.Count > 0)
                    {
                        new DlgSimpleTabsUtils { Header = GetText(TextConstsFramework.CfgApplicationTitle), Owner = WinMain,
                            StartupLocation = WindowStartupLocation.CenterOwner, OnConfigChanged = () => { if (OnAppConfigChanged != null) OnAppConfigChanged(); }
                        }.Show(tabConfigApp.ToArray());
                    }
                    break;
                case MainControlButton.GBMsg:
                    ConfigDlg(EnumConfigEnable.Message);
                    break;
                case MainControlButton.GBFullScr:
                    FullScreen();
                    break;
            }
        }

        /// <summary>
        /// The framework config dialog; its changes are saved after OK.
        /// </summary>
        void ConfigDlg(EnumConfigEnable configEnable)
        {
            var dlg = new DlgFrameworkConfig { Owner = WinMain, Framework = this };
            dlg.ConfigEnable = configEnable;
            // If the dialog is cancelled, nothing is saved. After OK all three setups are saved,
            // whichever page was open.
            if (dlg.ShowDialog() != true) return;
            userSetupCommun.Save();
            userSetupInfo.Save();
            setupMonitor.Save();
            // The code info goes to the server only when the user code page was enabled.
            if ((configEnable & EnumConfigEnable.UserCode) != 0) DataToServer(EnumCommunWithServer.SetCodeInfo);
        }

        void FullScreen()
        {
            if (WinMain == null) return;
            fullScreen = !fullScreen;
            // The window passes through Normal before the style change, so the following Maximized
            // state is applied again with the new style.
            WinMain.WindowState = WindowState.Normal;
            WinMain.WindowStyle = fullScreen ? WindowStyle.None : WindowStyle.SingleBorderWindow;
            WinMain.WindowState = fullScreen ? WindowState.Maximized : WindowState.Normal;
        }

        void FileOpen(string file)
        {
            if (string.IsNullOrEmpty(file)) return;
            // The file path is taken relative to DataRoot and opened by the shell. A failure is
            // reported in a message box titled with the file name.
            try { Process.Start(Path.Combine(DataRoot, file)); }
            catch (Exception ex) { MessageBox.Show(ex.Message, file, MessageBoxButton.OK); }
        }

        void ThemeTo(Control control, string name)
        {
            // With no theme, or no brush of that name, the control keeps its own background.
            Brush brush = theme == null ? null : theme.GetBrush(name);
            if (brush != null) control.Background = brush;
        }

        static string Caption(string name)
        {
            // Untranslated names are shown as they are; a null name gives null.
            return name == null ? null : GetText(name) ?? name;
        }

        //--------------------------------------------------
        #region Menu

        /// <summary>
        /// The task menu in the task space: a tab per section, a box per group, a row per block; a task item gives
        /// a button per task entry (picture "pictureName.png" under the data root, short title), a text item the
        /// text of its file (or key), a reference a button that opens its file.
        /// </summary>
        void MenuShow()
        {
            // The whole menu is rebuilt from tasksInModule each time: at Init and after every
            // TaskClose.
            var tabs = new TabControl();
            foreach (FrmSection section in tasksInModule.sections)
            {
                var groups = new StackPanel();
                foreach (FrmGroup group in section.groups)
                {
                    var blocks = new StackPanel();
                    foreach (FrmBlock block in group.blocks)
                    {
                        var items = new WrapPanel();
                        // A block without a task list gives an empty row instead of throwing.
                        foreach (FrmItemBase item in block.tasks ?? new List<FrmItemBase>()) MenuItem(item, block, items);
                        // A heading goes above the block's row only when the block has a name.
                        if (!string.IsNullOrEmpty(block.Name)) blocks.Children.Add(new TextBlock { Text = Caption(block.Name), FontSize = block.fontSize, Foreground = new SolidColorBrush(block.color) });
                        blocks.Children.Add(items);
                    }
                    var box = new GroupBox { Header = Caption(group.Name), Content = blocks, Margin = new Thickness(5) };
                    ThemeTo(box, GraphicsThemeItems.brushGroups);
                    groups.Children.Add(box);
                }
                tabs.Items.Add(new TabItem { Header = Caption(section.Name), Content = new ScrollViewer { Content = groups } });
            }
            // Clears whatever the last task left, including its rows and columns, before the menu
            // goes in.
            TaskSpaceClear();
            mainGUI.panelTaskSpaceGrid.Children.Add(tabs);
        }

        void MenuItem(FrmItemBase item, FrmBlock block, Panel panel)
        {
            // Item kinds other than tasks, texts and references add nothing.
            if (item is FrmTaskConfig)
            {
                foreach (TaskEntry entry in ((FrmTaskConfig)item).moduleItems ?? new List<TaskEntry>())
                {
                    // One button per task entry. Each lambda captures its own entry, so every
                    // button starts its own task.
                    panel.Children.Add(MenuButton(GetText(TextConstsModuleTask.TitleShort, entry.taskName, entry.textPrefix, null, EnumGetText.KeyInBrackes),
                        entry.pictureName, () => TaskStart(entry)));
                }
            }
            else if (item is FrmTextConfig)
            {
                string file = ((FrmTextConfig)item).File;
                // A null file name gives DataRoot itself. File.Exists is then false, and
                // Caption(null) leaves the text empty.
                string path = Path.Combine(DataRoot, file ?? string.Empty);
                panel.Children.Add(new TextBlock { Text = File.Exists(path) ? File.ReadAllText(path) : Caption(file), TextWrapping = TextWrapping.Wrap,
                    FontSize = block.fontSize, Foreground = new SolidColorBrush(block.color), Margin = new Thickness(5) });
            }
            else if (item is FrmRefConfig)
            {
                var reference = (FrmRefConfig)item;
                panel.Children.Add(MenuButton(Caption(reference.Text), null, () => FileOpen(reference.File)));
            }
        }

        Button MenuButton(string caption, string pictureName, Action click)
        {
            var content = new StackPanel();
            // For example, pictureName "Pump" is looked up as "Pump.png" under DataRoot. A missing
            // picture leaves a text-only button.
            string picture = string.IsNullOrEmpty(pictureName) ? null : Path.Combine(DataRoot, pictureName + ".png");
            if (picture != null && File.Exists(picture))
            {
                content.Children.Add(new Image { Source = new BitmapImage(new Uri(picture)), Width = 96, Height = 96 });
            }
            content.Children.Add(new TextBlock { Text = caption, HorizontalAlignment = HorizontalAlignment.Center });
            var button = new Button { Content = content, Margin = new Thickness(5), Padding = new Thickness(5) };
            ThemeTo(button, GraphicsThemeItems.brushTasks);
            button.Click += (s, e) => click();
            return button;
        }

        void TaskSpaceClear()
        {
            Grid grid = mainGUI.panelTaskSpaceGrid;
            grid.Children.Clear();
            // Row and column definitions are cleared too, so the next content starts with a bare
            // grid.
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
        }

        #endregion

        //--------------------------------------------------
        #region Task

        /// <summary>
        /// A fresh task instance per start: framework, start-up parameters, task grid and status line, Created,
        /// its buttons, a row of the task grid per GUI item (in key order), layout, Init.
        /// </summary>
        void TaskStart(TaskEntry entry)
        {
            // A running task is closed first, and its menu is rebuilt. TaskSpaceClear below then
            // removes that menu again.
            TaskClose();
            // The task class needs a public parameterless constructor.
            var task = (IModuleTask)Activator.CreateInstance(entry.taskType);
            Grid grid = mainGUI.panelTaskSpaceGrid;
            TaskSpaceClear();
            // One column, so each GUI item fills a full-width row.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            task.Framework = this;
            task.StartUpParams(entry);
            task.GridTaskGlobal = grid;
            task.MainLabel = mainGUI.panelTaskControl.InfoLabel;
            // taskActual is set before Created, so event handlers and ControlButtonsShow already
            // see the new task.
            taskActual = task;
            taskEntryActual = entry;
            task.AppMainAction(EnumAppAction.Created);
            // The buttons are built after Created, so the task can prepare its button lists there.
            ControlButtonsShow();
            // Items are placed in key order, top to bottom.
            foreach (TaskGUIItem item in task.TaskGUIItems.OrderBy(pair => pair.Key).Select(pair => pair.Value))
            {
                FrameworkElement element = GuiItemCreate(item);
                if (element == null) continue;
                // A splitter row is sized to its content. A height of int.MaxValue takes the
                // remaining space as a star row, and any other height is fixed, for example 200
                // gives 200 pixels.
                grid.RowDefinitions.Add(new RowDefinition { Height = item.guiItem == EnumGUIItem.GridSplitter ? GridLength.Auto
                    : item.height == int.MaxValue ? new GridLength(1, GridUnitType.Star) : new GridLength(item.height) });
                // The element goes into the row just added, which is the last one.
                Grid.SetRow(element, grid.RowDefinitions.Count - 1);
                grid.Children.Add(element);
            }
            // The layout is updated before Init, so the task can read the actual sizes of its
            // elements there.
            grid.UpdateLayout();
            task.AppMainAction(EnumAppAction.Init);
        }

        void TaskClose()
        {
            if (taskActual == null) return;
            // The task gets Close while it is still current; then the fields are cleared and the
            // buttons are emptied.
            taskActual.AppMainAction(EnumAppAction.Close);
            taskActual = null;
            taskEntryActual = null;
            ControlButtonsShow();
            mainGUI.panelTaskControl.InfoLabel.Text = string.Empty;
            // The menu returns to the task space in place of the task.
            MenuShow();
        }

        FrameworkElement GuiItemCreate(TaskGUIItem item)
        {
            switch (item.guiItem)
            {
                case EnumGUIItem.Grid:
                    // An element the task supplied is reused. A new one gets a Transparent
                    // background because WPF does not hit-test a null background, and the mouse
                    // events would miss its empty areas.
                    item.grid = item.grid ?? new Grid { Background = Brushes.Transparent };
                    MouseHook(item.grid, item.number, true);
                    return item.grid;
                case EnumGUIItem.Canvas:
                    item.canvas = item.canvas ?? new Canvas { Background = Brushes.Transparent, ClipToBounds = true };
                    MouseHook(item.canvas, item.number, false);
                    return item.canvas;
                case EnumGUIItem.ViewPort3D:
                    item.viewport3D = item.viewport3D ?? new Viewport3D();
                    MouseHook(item.viewport3D, item.number, false);
                    return item.viewport3D;
                case EnumGUIItem.GridSplitter:
                    // A 5-pixel splitter that resizes the neighbouring rows; its own row is
                    // auto-sized.
                    return new GridSplitter { Height = 5, HorizontalAlignment = HorizontalAlignment.Stretch, ResizeDirection = GridResizeDirection.Rows };
                case EnumGUIItem.ControlUser:
                    // A null control is skipped by TaskStart, like kinds this switch does not
                    // handle.
                    return item.control;
            }
            return null;
        }

        /// <summary>
        /// Mouse of a GUI item to the task: a grid reports the cell, canvas and 3D view the position.
        /// </summary>
        void MouseHook(FrameworkElement element, EnumNumber number, bool cells)
        {
            Action<EnumMouseAction, MouseEventArgs> report = (action, e) =>
            {
                // Buttons outside left, right and middle give None and are dropped.
                if (taskActual == null || action == EnumMouseAction.None) return;
                Point position = e.GetPosition(element);
                if (!cells)
                {
                    taskActual.AppMouseCanvasPosition(action, position, number);
                    return;
                }
                // Only grid items are hooked with cells set to true, so this cast holds.
                var grid = (Grid)element;
                taskActual.AppMouseGridPosition(action, Cell(grid.ColumnDefinitions.Select(c => c.ActualWidth), position.X),
                    Cell(grid.RowDefinitions.Select(r => r.ActualHeight), position.Y), number);
            };
            // 0 marks a press and 1 a release; ButtonAction adds this to the Down member.
            element.MouseDown += (s, e) => report(ButtonAction(e.ChangedButton, 0), e);
            element.MouseUp += (s, e) => report(ButtonAction(e.ChangedButton, 1), e);
            element.MouseMove += (s, e) => report(EnumMouseAction.Move, e);
            // The wheel goes to the task with its delta, whatever the element kind.
            element.MouseWheel += (s, e) => { if (taskActual != null) taskActual.AppMouseCanvasWheel(EnumMouseAction.Wheel, e.Delta, number); };
        }

        static EnumMouseAction ButtonAction(MouseButton button, int up)
        {
            // Relies on each Up member following its Down member in EnumMouseAction: a right
            // release gives RightDown + 1.
            return button == MouseButton.Left ? EnumMouseAction.LeftDown + up : button == MouseButton.Right ? EnumMouseAction.RightDown + up
                : button == MouseButton.Middle ? EnumMouseAction.MiddleDown + up : EnumMouseAction.None;
        }

        /// <summary>
        /// Finds the cell that holds a position by subtracting the sizes in turn. For sizes 100 and
        /// 50, position 120 leaves 20 after the first and -30 after the second, giving cell 1.
        /// </summary>
        static int Cell(IEnumerable<double> sizes, double position)
        {
            int cell = 0;
            foreach (double size in sizes)
            {
                if ((position -= size) < 0) return cell;
                cell++;
            }
            // A position past the last cell gives the last index, for example 200 with sizes 100
            // and 50 gives 1. With no definitions the result is 0.
            return Math.Max(cell - 1, 0);
        }

        StackPanel[] ButtonPanels
        {
            // Row 0 and row 1 of the task buttons, in the order ControlButtonsShow and
            // ControlButtonsState use them.
            get { return new[] { mainGUI.panelTaskControl.StackPanelButtons, mainGUI.panelTaskControl.StackPanelButtons2 }; }
        }

        /// <summary>
        /// The task's button rows (ControlButtonsToGUI 0 and 1): "XXXXX" a gap, "@text" a text, else a button
        /// named by its Tag with the text of its name (task texts first).
        /// </summary>
        void ControlButtonsShow()
        {
            // Both rows are emptied even when no task runs, which is how TaskClose removes the
            // buttons.
            for (int row = 0; row < 2; row++)
            {
                Panel panel = ButtonPanels[row];
                panel.Children.Clear();
                // A null list from the task counts as an empty row.
                foreach (string name in (taskActual == null ? null : taskActual.ControlButtonsToGUI(row)) ?? new string[0])
                {
                    if (name == ControlButtons.Separator)
                    {
                        // A hidden separator only leaves a 15-pixel gap.
                        panel.Children.Add(new Separator { Width = 15, Visibility = Visibility.Hidden });
                    }
                    else if (name.StartsWith(ControlButtons.TextBlock))
                    {
                        // The leading marker is dropped and the rest is translated as a caption.
                        panel.Children.Add(new TextBlock { Text = Caption(name.Substring(1)), VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0) });
                    }
                    else
                    {
                        // The Tag keeps the raw name so ControlButtonsState can find the button.
                        // The caption is looked up with the task's name and prefix, falling back
                        // to the name itself.
                        var button = new Button { Tag = name, Content = GetText(name, taskEntryActual.taskName, taskEntryActual.textPrefix) ?? name,
                            Margin = new Thickness(2), Padding = new Thickness(8, 2, 8, 2) };
                        ThemeTo(button, GraphicsThemeItems.brushTaskButton);
                        button.Click += (s, e) => TaskButton(name);
                        panel.Children.Add(button);
                    }
                }
            }
        }

        void TaskButton(string name)
        {
            if (taskActual == null) return;
            // Full screen is toggled before the task sees the button. Info, Help and Back are
            // handled after AppButton, so the task sees Back before it is closed.
            if (name == ControlButtons.FullScreen) FullScreen();
            taskActual.AppButton(name);
            if (name == ControlButtons.Info)
            {
                MessageBox.Show(GetText(TextConstsApplication.Desc, taskEntryActual.taskName, taskEntryActual.textPrefix) ?? GetText(TextConstsFramework.NoDesc),
                    GetText(TextConstsModuleTask.Title, taskEntryActual.taskName, taskEntryActual.textPrefix), MessageBoxButton.OK);
            }
            if (name == ControlButtons.Help) FileOpen(taskEntryActual.frmTask.Manual);
            if (name == ControlButtons.Back) TaskClose();
        }

        public void AskAction(EnumFrameworkAskAction askAction)
        {
            // Other ask actions are ignored here. Before Init, rebuilding is skipped.
            if (askAction == EnumFrameworkAskAction.UpDateTaskControlButtons && mainGUI != null) ControlButtonsShow();
        }

        /// <summary>
        /// Sets the state of task buttons: buttonsNames[0] is the button put in the state (empty: none), the rest the
        /// group. SelectFirst marks that button and unmarks the rest of the group, Normal resets, the others
        /// enable/disable or show/hide that button (or the group when none is named). False when no button matched.
        /// </summary>
        public bool ControlButtonsState(EnumControlButtonState controlButtonState, params string[] buttonsNames)
        {
            // Nothing can match before Init or without names.
            if (mainGUI == null || buttonsNames == null || buttonsNames.Length == 0) return false;
            string active = buttonsNames[0];
            var group = buttonsNames.Skip(1).Where(n => !string.IsNullOrEmpty(n)).ToList();
            // The active name joins the group, so a SelectFirst call colours it even if the group
            // omits it.
            if (!string.IsNullOrEmpty(active) && !group.Contains(active)) group.Add(active);
            // For example, (EnableOff, "B", "A", "C") affects only B. (SelectFirst, "B", "A", "C")
            // colours B and resets A and C. With an empty first name, EnableOff disables A and C.
            var names = controlButtonState == EnumControlButtonState.SelectFirst || string.IsNullOrEmpty(active) ? group : new List<string> { active };
            // Buttons are matched by Tag in both rows; text blocks and separators are never
            // matched.
            var buttons = ButtonPanels.SelectMany(p => p.Children.OfType<Button>()).Where(b => names.Contains((string)b.Tag)).ToList();
            foreach (Button button in buttons)
            {
                switch (controlButtonState)
                {
                    case EnumControlButtonState.Normal:
                        button.IsEnabled = true;
                        button.Visibility = Visibility.Visible;
                        // The local background is cleared first, so a selection colour does not
                        // survive when the theme has no button brush.
                        button.ClearValue(Control.BackgroundProperty);
                        ThemeTo(button, GraphicsThemeItems.brushTaskButton);
                        break;
                    case EnumControlButtonState.EnableOn:
                    case EnumControlButtonState.EnableOff:
                        button.IsEnabled = controlButtonState == EnumControlButtonState.EnableOn;
                        break;
                    case EnumControlButtonState.VisibleOn:
                    case EnumControlButtonState.VisibleOff:
                        button.Visibility = controlButtonState == EnumControlButtonState.VisibleOn ? Visibility.Visible : Visibility.Collapsed;
                        break;
                    case EnumControlButtonState.SelectFirst:
                        button.ClearValue(Control.BackgroundProperty);
                        if ((string)button.Tag == active) button.Background = Brushes.Orange; else ThemeTo(button, GraphicsThemeItems.brushTaskButton);
                        break;
                }
            }
            // The result tells the caller whether any button with those names exists.
            return buttons.Count > 0;
        }

        public bool InputEnable
        {
            // Before Init it reports true, and setting it changes nothing.
            get { return mainGUI == null || mainGUI.GridRoot.IsEnabled; }
            set { if (mainGUI != null) mainGUI.GridRoot.IsEnabled = value; }
        }

        #endregion
    }
}
