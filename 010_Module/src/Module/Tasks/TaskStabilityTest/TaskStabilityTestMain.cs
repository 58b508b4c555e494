/*
 * Draws the path of pitch and roll over a set of target rings. OnDataToTaskSimple copies
 * moveData.AngleX and AngleY into hodnotaX and hodnotaY, skipping NaN readings. OnDataChanged then
 * adds a line from the last drawn point whenever either value has moved more than 2. Positions are
 * scaled by three times scale, which follows the task level, and measured from the canvas centre.
 * Each new line is one shade darker than the one before.
 */
namespace Module.Tasks.TaskStabilityTest
{
	using System;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Shapes;

	using EvtaDor.Graphics;

	using FrameworkClasses;
	using FrameworkClasses.Common;
	using FrameworkClasses.ModuleBase;
	using FrameworkClasses.TaskBase;

	using WindowsRehabMovement;

	public class TaskStabilityTestMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
	{
		#region Common variables

		public static TaskEntry[] TaskEntries = new TaskEntry[]
		{
			new TaskEntry()
			{
				pictureName = @"MobilityTests/PicStability",
			},
		};

		public const string TaskInternalName = "TaskStabilityTest";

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

		/// <summary>
		/// The initial 5 is replaced by 1 in TaskOnInit and afterwards follows the level.
		/// </summary>
		private InfoItemGener<int> scale = new InfoItemGener<int>()
		{
			Name = "Stupnu na mezeru"
			, Value = 5
		};

		#endregion
		#region GUI variables

		#endregion
		#region Task workspace variables

		/// <summary>
		/// The grey level of the next line, counting down from 200 to 0.
		/// </summary>
		byte colorBase = 200;

		/// <summary>
		/// This starts at (0,0), the canvas centre, and TaskOnNew does not reset it.
		/// </summary>
		Point pointLast = new Point();

		#endregion

		#region Base Members

		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.Date, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

			InfoItemsAdd(1, hodnotaX, hodnotaY, scale);

			ControlButtonsSet(EnumNumber.Number2, FrameworkConstants.ControlButtonsDefault);

			SensorsActions = EnumSensorsAction.ConfiguredSensor3D | EnumSensorsAction.ConfiguredSensor2D;
		}

		protected override void TaskOnInit()
		{
			// Scale and level both start at 1 here.
			scale.Value = infoItemLevel.Value = 1;

			TimerSpeed(100);

			base.TaskOnInit();
		}

		protected override void TaskOnClose()
		{
			base.TaskOnClose();

			TimerSpeed(TaskConstants.TimerDefautSpeed);
		}

		protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
		{
			scale.Value = infoItemLevel.Value;
		}

		protected override void TaskOnSizeChange()
		{
			// TaskOnNew and OnDataChanged read these Width and Height values to centre the rings
			// and the path.
			taskGUIItems[EnumNumber.Number2].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.Number2].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
		{
			taskGUIItems[EnumNumber.Number2].canvas.Children.Clear();
			taskGUIItems[EnumNumber.Number2].canvas.Background = SolidColorBrushes.GetByColor(Color.FromRgb(255, 200, 200));

			// 0.8f and 0.2f become doubles with float rounding. After three subtractions os is
			// just above the 0.2f limit, so rings are drawn at about 0.8, 0.6, 0.4 and 0.2 of the
			// height.
			for (double os = 0.8f; os > 0.2f; os -= 0.2)
			{
				Ellipse el = new Ellipse()
				{
					Width = os * taskGUIItems[EnumNumber.Number2].canvas.Height
					, Height = os * taskGUIItems[EnumNumber.Number2].canvas.Height
					, StrokeThickness = 3
					, Stroke = SolidColorBrushes.GetByColor(Colors.Gray)
				};
				// os was set from this same float, so the test is true only on the first pass. The
				// largest ring is filled white, and the smaller rings are added later, so they
				// draw on top of it.
				if (os == 0.8f)
				{
					el.Fill = SolidColorBrushes.GetByColor(Colors.White);
				}
				taskGUIItems[EnumNumber.Number2].canvas.Children.Add(el);

				Canvas.SetLeft(el, taskGUIItems[EnumNumber.Number2].canvas.Width / 2 - el.Width / 2);
				Canvas.SetTop(el, taskGUIItems[EnumNumber.Number2].canvas.Height / 2 - el.Height / 2);
			}

			colorBase = 200;

			return TaskConstants.EnumTaskOnReturn.Change;
		}

		#endregion

		#region Data processing

		private void OnDataChanged()
		{
			// At level 2, scl is 6, so an AngleX of 10 places a point 60 units right of the
			// centre.
			double scl = scale.Value * 3;

			if ((Math.Abs(hodnotaX.Value - pointLast.X) > 2) || (Math.Abs(hodnotaY.Value - pointLast.Y) > 2))
			{
				Line lin = new Line()
				{
					X1 = pointLast.X * scl + taskGUIItems[EnumNumber.Number2].canvas.Width / 2
					, Y1 = pointLast.Y * scl + taskGUIItems[EnumNumber.Number2].canvas.Height / 2
					, X2 = hodnotaX.Value * scl + taskGUIItems[EnumNumber.Number2].canvas.Width / 2
					, Y2 = hodnotaY.Value * scl + taskGUIItems[EnumNumber.Number2].canvas.Height / 2
					, StrokeThickness = 5
					, Stroke = SolidColorBrushes.GetByColor(Color.FromRgb(colorBase, colorBase, colorBase))
				};
				taskGUIItems[EnumNumber.Number2].canvas.Children.Add(lin);

				pointLast.X = hodnotaX.Value;
				pointLast.Y = hodnotaY.Value;
				// This stops the byte at 0 instead of letting it wrap to 255.
				if (colorBase > 0)
				{
					colorBase--;
				}
			}
		}

		protected override void OnDataToTaskSimple()
		{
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
