/*
 * Builds a display of five coloured bars in a grid, with a value label above each bar and its
 * column number from 1 to 5 below. TaskOnNew rebuilds the grid through CreateGUI and records each
 * bar with its value label in items. The task timer is set to 200 on init and put back to the
 * default on close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;

using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;

namespace Module.Tasks.TaskRehabPress01
{
    public class TaskRehabPress01Main : TaskClassBase<TaskSetupBase, TaskParamsBase>        
    {
        public const string TaskInternalName = "RehabPress01";

        public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
            new TaskEntry() //only pict
            {
                pictureName = @"Pressure/PicPressure"
            }             
        };

        /// <summary>
        /// CreateGUI gives column i the colour colors[i], so this array needs at least as many
        /// entries as the loop creates columns, which is five.
        /// </summary>
        Color[] colors = new Color[]
        {
            Colors.Gold,
            Colors.LightCyan,
            Colors.LightBlue,
            Colors.LightGreen,
            Color.FromRgb(255, 150, 150)
        };

        /// <summary>
        /// Pairs a column's bar with the text block that shows its value.
        /// </summary>
        private class OneItem
        {
            public Rectangle rect = null;
            public TextBlock textBlock = null;
        };

        /// <summary>
        /// CreateGUI appends one entry per column, in column order.
        /// </summary>
        List<OneItem> items = new List<OneItem>();

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.EnumTaskInternalName, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.EnumTaskCreationDate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.EnumTaskVersion, new Version(1, 0, 0, 0));

            ControlButtonsSet(EnumNumber.Number1, new string[] { "Start", "Stop", "Back" });

            // Registers the grid item for slot Number1, which the size, close and CreateGUI
            // methods then use through taskGUIItems.
            taskGUIItems[EnumNumber.Number1] = new TaskGUIItem()
            {
                number = EnumNumber.Number1,
                guiItem = EnumGUIItem.Item1,
            };

        }

     


        protected override void TaskOnInit()
        {
            TimerSpeed(200);
        }
        protected override void TaskOnClose()
        {
            TimerSpeed(TaskConstants.TimerDefautSpeed);
            taskGUIItems[EnumNumber.Number1].grid.Children.Clear();
        }

        protected override void TaskOnSizeChange()
        {



            // The grid takes the size of the first cell of the task grid.
            taskGUIItems[EnumNumber.Number1].grid.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.Number1].grid.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

            taskGUIItems[EnumNumber.Number1].grid.Background = EvtaDor.Graphics.SolidColorBrushes.GetByColor(System.Windows.Media.Colors.LightGray);
        }

     

        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {

            CreateGUI();

            return TaskConstants.EnumTaskOnReturn.Done;
        }


        private void CreateGUI()
        {
            // Children, columns and rows are all cleared first, so calling this again rebuilds the
            // layout instead of adding to it.
            taskGUIItems[EnumNumber.Number1].grid.Children.Clear();
            taskGUIItems[EnumNumber.Number1].grid.ColumnDefinitions.Clear();
            taskGUIItems[EnumNumber.Number1].grid.RowDefinitions.Clear();

            // With star heights of 10, 80 and 10, a grid 500 high gets rows of 50, 400 and 50:
            // labels, bars and column numbers.
            taskGUIItems[EnumNumber.Number1].grid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(10, GridUnitType.Star)
            });
            taskGUIItems[EnumNumber.Number1].grid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(80, GridUnitType.Star)
            });
            taskGUIItems[EnumNumber.Number1].grid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(10, GridUnitType.Star)
            });

            for (int i = 0; i < 5; i++)
            {
                // Columns without a set width default to one star each, so the five columns share
                // the width equally.
                taskGUIItems[EnumNumber.Number1].grid.ColumnDefinitions.Add(new ColumnDefinition() { } );
      
                // Each bar starts 10 high and sits at the bottom of the middle row, stretched
                // across its column less the 10 px margin.
                Rectangle rect = new Rectangle()
                {
                    Height = 10,
                    Margin = new Thickness(10),
                    StrokeThickness = 2,
                    Stroke = EvtaDor.Graphics.SolidColorBrushes.GetByColor(System.Windows.Media.Colors.Black),
                    Fill = EvtaDor.Graphics.SolidColorBrushes.GetByColor(colors[i])
                };
                rect.HorizontalAlignment = HorizontalAlignment.Stretch;
                rect.VerticalAlignment = VerticalAlignment.Bottom;

                taskGUIItems[EnumNumber.Number1].grid.Children.Add(rect);
                Grid.SetColumn(rect, i);
                Grid.SetRow(rect, 1);

                TextBlock text = new TextBlock()
                {
                    Text = "0",
                    FontWeight = FontWeights.Bold
                };

                // The Viewbox scales the value text to fill its top-row cell.
                Border border = new Border()
                {
                    Child = new Viewbox()
                    {
                        Child = text
                    }
                };
                taskGUIItems[EnumNumber.Number1].grid.Children.Add(border);
                Grid.SetColumn(border, i);
                Grid.SetRow(border, 0);

                items.Add(new OneItem()
                {
                    rect = rect,
                    textBlock = text
                });

                // The bottom-row label shows the 1-based column number.
                border = new Border()
                {
                    Child = new Viewbox()
                    {
                        Child = new TextBlock()
                        {
                            Text = (i + 1).ToString(),
                            FontWeight = FontWeights.Bold
                        }
                    }
                };
                taskGUIItems[EnumNumber.Number1].grid.Children.Add(border);
                Grid.SetColumn(border, i);
                Grid.SetRow(border, 2);
            }

            taskGUIItems[EnumNumber.Number1].grid.ShowGridLines = true;
        }

        private void OnDataFromDeviceNew()
        {

        }

      
    }
}
