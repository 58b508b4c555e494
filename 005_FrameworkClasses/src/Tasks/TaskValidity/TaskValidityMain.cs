/*
 * Shows a read-only two-column grid of account and licence details for the current user.
 * TaskOnCreate registers the task description, control buttons and an empty DataGrid as the first
 * GUI item; TaskOnInit styles that grid and calls DataToDatGrid, which rebuilds columns and rows
 * from localized labels and framework data; TaskOnLevelChange rescales the font and rebinds the
 * same row list. TaskOnCreate must run before the others, since they cast the control it stores.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EvtaDor;
using EvtaDor.Graphics;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.Utils;
using FrameworkClasses.TaskBase;
using System.Text.RegularExpressions;



namespace FrameworkClasses.Tasks.TaskValidity
{
    public class TaskValidityMain : TaskClassBase<TaskSetupBase, TaskParamsBase>
    {
        public const string TaskInternalName = "Validity";

        /// <summary>
        /// Row list reused as the grid's ItemsSource; DataToDatGrid clears and refills it in place.
        /// </summary>
        List<DataGridPolozka> polozky = new List<DataGridPolozka>();
        /// <summary>
        /// Column keys serve both as localization keys and as binding paths, so they must match
        /// DataGridPolozka's property names.
        /// </summary>
        string[] itemsHeader = new string[] { "HName", "HValue" };
        /// <summary>
        /// Row keys, used as localization keys for the labels and, by index, to choose which value
        /// each row looks up in DataToDatGrid; reordering this array changes what each row shows.
        /// </summary>
        string[] itemsRow = new string[] { "RName", "RContact", "RAddress", "RArea", "RLocation", "RUserIdent", "RUserPswd", "RType", "RApp", "RValidTo", "RValidDays", "RExtra", "RStatus" };


        public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
			new TaskEntry () { pictureName = "0Images/Check",  defaultBackground = true }
        };


        protected override void TaskOnCreate()
        {
            this.TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            // The y, m and d markers in the pattern are quoted literals; the null provider means
            // the current culture is used.
            this.TaskDescItemAdd(EnumTaskDescItem.Created, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            this.TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

            this.InfoItemsDefault = TaskConstants.EnumInfoItemDefault.State;

            this.ControlButtonsSet(EnumNumber.First, new string[] { "LevelMinus", "LevelPlus", "Info", "Back" });

            this.taskGUIItems[EnumNumber.First] = new TaskGUIItem()
            {
                number = EnumNumber.First,
                guiItem = Common.EnumGUIItem.ControlUser,
                control = new DataGrid()
            };
        }



        protected override void TaskOnInit()
        {
            this.infoItemTextGlobal.Value = this.GetTextLanguage("HeaderInfo1");
            this.infoItemLevel.Value = 5;

            DataGrid dataGrid = (DataGrid)taskGUIItems[EnumNumber.First].control;

            // The font scales with the level: level 5 gives 75 here.
            dataGrid.FontSize = this.infoItemLevel.Value * 15;

            dataGrid.AutoGenerateColumns = false;
            dataGrid.IsReadOnly = true;
            dataGrid.HeadersVisibility = DataGridHeadersVisibility.Column;
            dataGrid.Margin = new Thickness(20, 20, 20, 20);
            dataGrid.BorderThickness = new Thickness(5);
            dataGrid.BorderBrush = EvtaDor.Graphics.Brushes.GetSolidColorBrush(Colors.Blue);

            this.DataToDatGrid();
        }



        protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
        {
            DataGrid dataGrid = (DataGrid)taskGUIItems[EnumNumber.First].control;

            // Level 5 gives 25 here. Setting ItemsSource to null and back makes the grid re-read
            // the list, because List<T> raises no change notifications.
            dataGrid.FontSize = this.infoItemLevel.Value * 5;

            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = polozky;
        }



        void DataToDatGrid()
        {
            DataGrid dataGrid = (DataGrid)taskGUIItems[EnumNumber.First].control;

            dataGrid.ItemsSource = null;

            string errorString = this.GetTextLanguage("RError");

            // Columns are cleared first so repeated calls do not stack duplicate columns.
            dataGrid.Columns.Clear();

            foreach (string header in itemsHeader)
            {
                DataGridTextColumn textColumn = new DataGridTextColumn()
                {
                    Header = this.GetTextLanguage(header),
                    Binding = new System.Windows.Data.Binding(header)
                };

                if (header == "HValue")
                {
                    // Star width lets the value column take the remaining space.
                    textColumn.Width = new DataGridLength(100, DataGridLengthUnitType.Star);
                }

                dataGrid.Columns.Add(textColumn);
            }

            this.polozky.Clear();

            foreach (string item in itemsRow)
            {
                DataGridPolozka polozka = new DataGridPolozka()
                {
                    HName = "   " + this.GetTextLanguage(item) + "   ",
                    HValue = "---"
                };

                polozky.Add(polozka);

                // Until the user state reaches LoggedTimeOut the row keeps "---"; the comparison
                // relies on the enum's declared order.
                if (UserAndPswd.actualUserState < FrameworkConstsBase.EnumUserState.LoggedTimeOut)
                    continue;

                // Each row has its own try, so a failing lookup marks only that row with the
                // RError text and the loop continues.
                try
                {
                    String text = "---";

                    if (item == itemsRow[0]) text = iFramework.SupVisionInfo.Name;
                    if (item == itemsRow[1]) text = iFramework.SupVisionInfo.Contact;
                    if (item == itemsRow[2]) text = iFramework.SupVisionInfo.Address;

                    if (item == itemsRow[3]) text = iFramework.ServerSetup.targetArea;
                    if (item == itemsRow[4]) text = iFramework.ServerSetup.targetLocation;
                    if (item == itemsRow[5]) text = iFramework.ServerSetup.userIdent;
                    if (item == itemsRow[6]) text = iFramework.ServerSetup.userPswd;

                    // Builds a key from "R" plus the masked type's name, so each user type needs a
                    // matching text entry.
                    if (item == itemsRow[7]) text = GetTextLanguage("R" + (iFramework.UserType & FrameworkConstsBase.EnumUserType.UserTypeMask));

                    if (item == itemsRow[8])
                    {
                        // The first character of the filtered password picks the text: 'Z' shows
                        // RAppAll with "-", any other character shows RAppThis with that
                        // character. An empty result makes the index throw, which the catch turns
                        // into the error text.
                        char app = UserAndPswd.GetOnlyValidItems(iFramework.ServerSetup.userPswd, false, true)[0];

                        text = ((app == 'Z') ? this.GetTextLanguage("RAppAll") : this.GetTextLanguage("RAppThis")) + " [" + ((app == 'Z')? "-" : app.ToString()) + "]";
                    }

                    if (item == itemsRow[9])
                    {
                        DateTime? dateTo = UserAndPswd.ValidTimeTo(UserAndPswd.GetOnlyValidItems(iFramework.ServerSetup.userPswd, false, true));

                        text = (dateTo == null) ? this.GetTextLanguage("RValidNone") : ((DateTime)dateTo).ToString("dd'.'MM'.'yyyy");
                    }

                    if (item == itemsRow[10])
                    {
                        DateTime? dateTo = UserAndPswd.ValidTimeTo(UserAndPswd.GetOnlyValidItems(iFramework.ServerSetup.userPswd, false, true));

                        // Whole days until expiry, truncated, so 2.9 days left shows "2"; an
                        // expiry at or before now shows RValidOut and no date shows RValidNone.
                        text = (dateTo == null) ? this.GetTextLanguage("RValidNone") :
                            (((DateTime)dateTo > iFramework.DateTimeActual) ? ((int)((DateTime)dateTo - iFramework.DateTimeActual).TotalDays).ToString() : this.GetTextLanguage("RValidOut"));
                    }

                    if (item == itemsRow[11])
                    {
                        string extra = this.GetTextLanguage("RExtraGroup");
                        string none = this.GetTextLanguage("RNone");

                        // A flags enum's ToString joins the set member names with ", "; the
                        // replacements then swap the ExtraGroup stem and None for localized text,
                        // keeping any suffix.
                        text = (iFramework.UserType & FrameworkConstsBase.EnumUserType.ExtraGroupsMask).ToString();
                        text = System.Text.RegularExpressions.Regex.Replace(text, "ExtraGroup", extra + " ");
                        text = System.Text.RegularExpressions.Regex.Replace(text, "None", none + " ");
                    }

                    if (item == itemsRow[12])
                    {
                        text = FrameworkCommon.GetText("FWUserState" + UserAndPswd.actualUserState, null, null, null, FrameworkCommon.EnumGetText.NNN);

                        // The user type is appended only for logged-in states.
                        if (UserAndPswd.actualUserState >= FrameworkConstsBase.EnumUserState.LoggedTimeOut)
                            text += " [" + FrameworkCommon.GetText("FWUserType" + (UserAndPswd.actualUserType & FrameworkConstsBase.EnumUserType.UserTypeMask), null, null, null, FrameworkCommon.EnumGetText.NNN) + "]";
                    }

                    polozka.HValue = "   " + text + "   ";
                }
                catch
                {
                    polozka.HValue = errorString;
                }
            }

            dataGrid.ItemsSource = polozky;


            // Styles come from a component resource; when a key is missing the indexer yields null
            // and the style stays unset.
            ResourceDictionary resources = new ResourceDictionary();

            resources.Source = new Uri("/FrameworkWIN;component/Styles/DataGridStyle.xaml", UriKind.RelativeOrAbsolute);

            dataGrid.ColumnHeaderStyle = resources["DGStyleHeader"] as Style;
            dataGrid.CellStyle = resources["DGStyleCell"] as Style;

            // Replaces the header text set in TaskOnInit when no user is logged in.
            if (!iFramework.UserLoggedYes)
                this.infoItemTextGlobal.Value = this.GetTextLanguage("HeaderInfoErr");
        }
    }



    /// <summary>
    /// Row model whose property names are the binding paths of the two columns.
    /// </summary>
    public class DataGridPolozka
    {
        string _HName;
        string _HValue;

        public string HName
        {
            get { return _HName; }
            set { _HName = value; }
        }

        public string HValue
        {
            get { return _HValue; }
            set { _HValue = value; }
        }
    }
}
