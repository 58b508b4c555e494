/*
 * Sets up a movement task with no content of its own: it registers its description, the default
 * control buttons and accelerometer actions, ignores user buttons and sensor data, and only keeps
 * its first canvas sized to the first cell of the global task grid.
 */
namespace Module.Tasks.TaskMoveEmpty
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Effects;
	using FrameworkClasses.Common;
	using FrameworkClasses.TaskBase;
	using FrameworkClasses.ModuleBase;



	using WindowsRehabMovement;
	using SensorsBaseApp;

	public class TaskMoveEmptyMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
	{
		/// <summary>
		/// A single entry with an empty picture name.
		/// </summary>
		public static TaskEntry[] TaskEntries = new[]
	{
		new TaskEntry { pictureName = "" }
	};

		public const string TaskInternalName = "TaskMoveEmpty";

		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.TaskInternalName, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.CreateDate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.TaskVersion, new Version(1, 0, 0, 0));

			ControlButtonsSet(EnumNumber.Item1, FrameworkConstants.ControlButtonsDefault);
			SensorsActions = EnumSensorsAction.SensorAccelConnected | EnumSensorsAction.SensorAccelDataMove | EnumSensorsAction.SensorAccelBad;
		}

		/// <summary>
		/// Both lifecycle overrides only defer to the base class.
		/// </summary>
		protected override void TaskOnInit()
		{
			base.TaskOnInit();
		}

		protected override void TaskOnClose()
		{
			base.TaskOnClose();
		}


		protected override void TaskOnSizeChange()
		{
			// Uses the actual rendered sizes of column 0 and row 0, so the canvas follows the grid
			// on each size change.
			taskGUIItems[EnumNumber.Item1].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.Item1].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
		}
		////////////////////////////////////////
		/// User Events
		////////////////////////////////////////
		protected override void TaskOnUserButton(string buttonName)
		{
		}

		////////////////////////////////////////
		/// Data Events
		////////////////////////////////////////
		protected override void OnDataToTaskSimple()
		{
		}

	}
}
