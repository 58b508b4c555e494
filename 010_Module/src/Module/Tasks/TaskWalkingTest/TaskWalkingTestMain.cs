/*
 * Shows live pitch and roll from the sensor. OnDataToTaskSimple copies moveData.AngleX and AngleY
 * into the hodnotaX and hodnotaY info items, which TaskOnCreate puts at slot 1. If a reading is
 * NaN, the item keeps its last value. OnDataChanged has no body, so nothing is drawn on the
 * Number2 canvas, which TaskOnSizeChange only sizes.
 */
namespace Module.Tasks.TaskWalkingTest
{
	using System;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;

	using EvtaDor.Graphics;

	using FrameworkClasses;
	using FrameworkClasses.Common;
	using FrameworkClasses.ModuleBase;
	using FrameworkClasses.TaskBase;

	using WindowsRehabMovement;

	public class TaskWalkingTestMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
	{
		#region Common variables

		public static TaskEntry[] TaskEntries = new TaskEntry[]
		{
			new TaskEntry()
			{
				pictureName = @"MobilityTests/PicWalking",
			},
		};

		public const string TaskInternalName = "TaskWalkingTest";

		#endregion

		#region Task variables

		private InfoItemDouble hodnotaX = new InfoItemDouble()
        {
			Name = "Sklon (Pitch)"
		};

		private InfoItemDouble hodnotaY = new InfoItemDouble()
		{
			Name = "Naklon (Roll)"
		};

		#endregion

		#region GUI variables

		#endregion

		#region Task workspace variables

		#endregion

		#region Base Members

		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.Date, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

			InfoItemsAdd(1, hodnotaX, hodnotaY);

			ControlButtonsSet(EnumNumber.Number2, FrameworkConstants.ControlButtonsDefault);

			SensorsActions = EnumSensorsAction.ConfiguredSensor3D | EnumSensorsAction.ConfiguredSensor2D;
		}

		protected override void TaskOnInit()
		{
			// The 100 timer speed lasts while this task is open; TaskOnClose sets the default
			// speed back after the base close.
			TimerSpeed(100);

			base.TaskOnInit();
		}

		protected override void TaskOnClose()
		{
			base.TaskOnClose();

			TimerSpeed(TaskConstants.TimerDefautSpeed);
		}

		protected override void TaskOnSizeChange()
		{
			taskGUIItems[EnumNumber.Number2].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.Number2].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
		}

		#endregion

		#region Data processing

		private void OnDataChanged()
		{
		}

		protected override void OnDataToTaskSimple()
		{
			// NaN readings are skipped, so the item keeps its last valid angle.
			if (!double.IsNaN(moveData.AngleX))
			{
				hodnotaX.Value = moveData.AngleX;
			}
			if (!double.IsNaN(moveData.AngleY))
			{
				hodnotaY.Value = moveData.AngleY;
			}
			OnDataChanged();
		}

		#endregion
	}
}
