/*
 * Shows device tilt on a dial: two arrow polygons turn about a shared pivot to show pitch and roll
 * over a scale of ticks and labels from -90 to +90. TaskOnCreate registers the info items, the
 * buttons and a canvas in slot Second. TaskOnInit selects full-data communication in simple mode
 * and then triggers IntNew, so TaskOnNew builds the dial through ArrowCreate. Each sample passes
 * through OnDataToTaskSimple into hodnotaX and hodnotaY, optionally minus the zero calibration,
 * and ArrowSet turns the arrows and rewrites the readout. The dirs bits, toggled by DirX and DirY,
 * choose which arrows and values are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using System.Windows.Media;
using WindowsRehabMovement;
using FrameworkClasses.Common;
using static FrameworkClasses.TaskBase.TaskConstants;
using FrameworkClasses.TaskBase;
using SensorsBaseApp.Commun;
using SensorsBaseApp;
using System.Windows.Shapes;
using System.Text;

namespace Module.Tasks.TaskRehabAngles
{
	//*********************************************************************************************************
	//*********************************************************************************************************
	//*********************************************************************************************************
	//********************************************** EXERCISES  ***********************************************
	//*********************************************************************************************************
	//*********************************************************************************************************
	//*********************************************************************************************************
	
	public class TaskRehabAnglesMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
	{
		#region iTask

		//=========================================================================================================
		// iTask methods
		//=========================================================================================================

		private enum EnumDirs : byte { DirX = 1, DirY = 2 }

		public const string TaskInternalName = "MoveMeter";
		const string buttonDirX = "DirX";
		const string buttonDirY = "DirY";

		const int angleFrom = -90;
		const int angleTo = +90;

		/// <summary>
		/// Both bits are set at start, so both arrows and both values are shown until a button
		/// clears one.
		/// </summary>
		EnumDirs dirs = EnumDirs.DirX | EnumDirs.DirY;

		//=========================================================================================================
		#region infoitems

		private InfoItemDouble hodnotaX = new InfoItemDouble() { Name = "Sklon (Pitch)" };
		private InfoItemDouble hodnotaY = new InfoItemDouble() { Name = "Naklon (Roll)" };
		private InfoItemDouble rozsah = new InfoItemDouble() { Name = "Rozsah", Value = 10 };

		#endregion //infoitems


		// ====================================================================
		// instance
		// ====================================================================
		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.TaskName, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.TaskDate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.TaskVersion, new Version(1, 0, 0, 0));

			// Info group 1 shows hodnotaX and hodnotaY; OnDataToTaskSimple writes their Value and
			// ArrowSet reads it.
			InfoItemsAdd(1, hodnotaX, hodnotaY);

			// TaskOnUserButton dispatches on these names, so a renamed button needs its case there
			// renamed too.
			ControlButtonsSet(EnumNumber.Second, buttonDirX, buttonDirY, "XXXXX", "CalibZero", "XXXXX", "Back");
			// the dial canvas (in place of the base canvas)
			taskGUIItems.Remove(EnumNumber.First);
			// Slot First is dropped and Second becomes a Canvas; every drawing method below
			// reaches the canvas through this Second entry.
			taskGUIItems[EnumNumber.Second] = new TaskGUIItem() { number = EnumNumber.Second, guiItem = EnumGUIItem.Canvas };

			// Asks for pitch, roll angle and Z acceleration; OnDataToTaskSimple reads Pitch and
			// Roll from moveData.
			SensorsActions = EnumSensorsAction.MovePitch | EnumSensorsAction.MoveRollAngle | EnumSensorsAction.MoveZAcceler;
		}

		/// <summary>
		/// Semi-transparent fills, green for X and blue for Y; ArrowCreate applies only the valid
		/// pair.
		/// </summary>
		private Brush brushValidX = new SolidColorBrush(Color.FromArgb(150, 0, 255, 0));
		private Brush brushValidY = new SolidColorBrush(Color.FromArgb(150, 0, 0, 255));
		private Brush brushInvalidX = new SolidColorBrush(Color.FromArgb(100, 150, 255, 150));
		private Brush brushInvalidY = new SolidColorBrush(Color.FromArgb(100, 150, 150, 255));

		protected override void TaskOnInit()
		{
			// Both direction buttons start as InvisibleEnable, the state TaskOnUserButton gives a
			// button whose axis is shown, matching the initial dirs.
			this.iFramework.ControlButtonsState(EnumControlButtonState.InvisibleEnable, buttonDirX, buttonDirX);
			this.iFramework.ControlButtonsState(EnumControlButtonState.InvisibleEnable, buttonDirY, buttonDirY);

			// set actions for supported sensors
			CalibZeroFromTask();

			this.sensorsCommun.CommunType =
				SensorsBaseApp.Commun.SensorsCommunConsts.EnumCommunType.FullData;
			// Simple mode pairs with OnDataToTaskSimple, the only sample handler overridden here.
			this.dataToTask =
				TaskMoveClassBase<TaskSetupBase, TaskParamsBase>.EnumDataToTask.Simple;


			// Base init runs first, so IntNew and the dial build happen after the base setup.
			base.TaskOnInit();
			// no Start button: the dial is drawn right away
			TaskAction(EnumTaskAction.IntNew);
		}

		protected override void TaskOnClose()
		{
			base.TaskOnClose();

			this.infoItemTextGlobal.Value = null;
			// This removes the arrows and every dial element; ArrowCreate rebuilds them all on the
			// next IntNew.
			this.taskGUIItems[EnumNumber.Second].canvas.Children.Clear();
		}

		/// <summary>
		/// Only the canvas size follows the grid cell; the dial geometry stays as computed in the
		/// last ArrowCreate.
		/// </summary>
		protected override void TaskOnSizeChange()
		{
			// totméž, že se 'canvas' netáhne do šířky/výšky grid...
			this.taskGUIItems[EnumNumber.Second].canvas.Width 
				= this.TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			this.taskGUIItems[EnumNumber.Second].canvas.Height
				= this.TaskGridGlobal.RowDefinitions[0].ActualHeight;
		}

		protected override void TaskOnUserButton(string buttonName)
		{
			switch (buttonName)
			{
				case "CalibZero":
					CalibZeroFromTask();
					break;
				// Toggles the X axis. The button is marked while the axis is shown.
				case buttonDirX:
					if (dirs.HasFlag(EnumDirs.DirX))
					{
						dirs &= ~EnumDirs.DirX;
					}
					else
					{
						dirs |= EnumDirs.DirX;
					}
					this.arrowX.Visibility = dirs.HasFlag(EnumDirs.DirX) ? Visibility.Visible : Visibility.Collapsed;
					this.iFramework.ControlButtonsState(dirs.HasFlag(EnumDirs.DirX)
						? FrameworkClasses.Common.EnumControlButtonState.InvisibleEnable
						: FrameworkClasses.Common.EnumControlButtonState.Enable, 
						buttonDirX, buttonDirX);
					// ArrowSet rebuilds the readout now, so the toggled value appears or
					// disappears without waiting for the next sample.
					this.ArrowSet();
					break;
				case buttonDirY:
					if (dirs.HasFlag(EnumDirs.DirY))
					{
						dirs &= ~EnumDirs.DirY;
					}
					else
					{
						dirs |= EnumDirs.DirY;
					}
					this.arrowY.Visibility = dirs.HasFlag(EnumDirs.DirY) ? Visibility.Visible : Visibility.Collapsed;
					this.iFramework.ControlButtonsState(dirs.HasFlag(EnumDirs.DirY)
						? FrameworkClasses.Common.EnumControlButtonState.InvisibleEnable
						: FrameworkClasses.Common.EnumControlButtonState.Enable,
						buttonDirY, buttonDirY);
					this.ArrowSet();
					break;
				case "CalibRange":
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Builds the dial each time IntNew is processed and shows the previous-menu button.
		/// </summary>
		protected override EnumTaskOnReturn TaskOnNew(EnumTaskAction action)
		{
			ArrowCreate();
			return EnumTaskOnReturn.OK | EnumTaskOnReturn.MenuButtonsPrevVisible;
		}

		/// <summary>
		/// Arrow outline in local units: tip at the origin, head 100 long and 80 wide, shaft 40
		/// wide reaching y = 500, so it points up; ArrowCreate scales the 500 units to the canvas
		/// height.
		/// </summary>
		private Polygon arrowX = new Polygon() { Stroke = new SolidColorBrush(Colors.Black), StrokeThickness = 5, Points = new PointCollection(new List<Point>() { 
				new Point(0, 0) ,
				new Point(-40, 100) ,
				new Point(-20, 100) ,
				new Point(-20, 500) ,
				new Point(20, 500) ,
				new Point(20, 100) ,
				new Point(40, 100) ,
				new Point(0, 0) ,
			}) };
		/// <summary>
		/// Same shape as arrowX; only fill and rotation differ.
		/// </summary>
		private Polygon arrowY = new Polygon() { Stroke = new SolidColorBrush(Colors.Black), StrokeThickness = 5, Points = new PointCollection(new List<Point>() { 
				new Point(0, 0) ,
				new Point(-40, 100) ,
				new Point(-20, 100) ,
				new Point(-20, 500) ,
				new Point(20, 500) ,
				new Point(20, 100) ,
				new Point(40, 100) ,
				new Point(0, 0) ,
			}) };

		/// <summary>
		/// Pivot shared by ticks, labels, readout and both arrows, set in ArrowCreate to the
		/// horizontal middle and 75 percent of the height of the first grid cell.
		/// </summary>
		Point rotateCenterPoint = new Point();
		/// <summary>
		/// Kept so ArrowSet can turn an arrow by changing only Angle; null until ArrowCreate runs,
		/// which ArrowSet checks.
		/// </summary>
		RotateTransform rotateAxeX = null;
		RotateTransform rotateAxeY = null;
		TextBlock textBlockValueXY = null;
		/// <summary>
		/// Reused for every readout update instead of a new builder per sample.
		/// </summary>
		StringBuilder sb = new StringBuilder();

		/// <summary>
		/// Builds the whole dial: the arrows go in first, so the ticks, labels and readout added
		/// later are drawn over them; then come 181 ticks, the value box and the arrow transforms.
		/// </summary>
		private void ArrowCreate()
		{
			this.taskGUIItems[EnumNumber.Second].canvas.Children.Clear();

			arrowX.Fill = brushValidX;
			arrowY.Fill = brushValidY;

			// Uses the grid cell size, the same size TaskOnSizeChange copies to the canvas.
			this.rotateCenterPoint.X = this.TaskGridGlobal.ColumnDefinitions[0].ActualWidth / 2;
			this.rotateCenterPoint.Y = 0.75 * this.TaskGridGlobal.RowDefinitions[0].ActualHeight;

			// Sizes of ticks and labels scale with the smaller canvas side; an 800x600 canvas
			// gives 600, so a tick every 10 degrees is 48 long and 6 thick.
			var arrowHeight = Math.Min(
				this.taskGUIItems[EnumNumber.Second].canvas.ActualWidth, 
				this.taskGUIItems[EnumNumber.Second].canvas.ActualHeight);

			this.taskGUIItems[EnumNumber.Second].canvas.Children.Clear();
			// Each arrow is a single field instance, so it is added at most once.
			if (!this.taskGUIItems[EnumNumber.Second].canvas.Children.Contains(arrowX)) this.taskGUIItems[EnumNumber.Second].canvas.Children.Add(arrowX);
			if (!this.taskGUIItems[EnumNumber.Second].canvas.Children.Contains(arrowY)) this.taskGUIItems[EnumNumber.Second].canvas.Children.Add(arrowY);

			// značky na kraji

			for (int i = angleFrom; i <= angleTo; i++)
			{
				// Tick length is 8 percent for multiples of 10, 6 percent for other multiples of
				// 5, else 5 percent; -45 gives 6 percent, since -45 % 10 is -5 but -45 % 5 is 0.
				var k = 0.00;
				if (i % 10 == 0)
				{
					k = 0.08;
				}
				else if (i % 5 == 0)
				{
					k = 0.06;
				}
				else
				{
					k = 0.05;
				}

				// Each tick is drawn upward from its own origin; the transforms then place and
				// turn it.
				Line line = new Line()
				{
					X1 = 0,
					Y1 = 0,
					X2 = 0,
					Y2 = -k * arrowHeight,
					Stroke = new SolidColorBrush(Colors.Red),
					StrokeThickness = (i % 10 == 0 ? 0.01 : 0.003) * arrowHeight
				};
				this.taskGUIItems[EnumNumber.Second].canvas.Children.Add(line);
				var tg = new TransformGroup();
				// Translation comes first, so the rotation swings the tick, already placed at the
				// top centre, about the pivot: 0 stands up, -90 lies left and +90 right.
				tg.Children.Add(new TranslateTransform() { X = rotateCenterPoint.X, Y = 0.15 * arrowHeight });
				tg.Children.Add(new RotateTransform() { CenterX = rotateCenterPoint.X, CenterY = rotateCenterPoint.Y, Angle = i });
				line.RenderTransform = tg;

				// Only multiples of 10 get a label, 19 in all, placed near the top and rotated
				// with their ticks.
				if (i % 10 == 0)
				{
					var vb = new Viewbox()
					{
						Width = 0.08 * arrowHeight,
						Height = 0.08 * arrowHeight,
						Child = new Border()
						{
							Child = new TextBlock() { Text = i.ToString(), FontWeight = FontWeights.Bold, Width = 30, TextAlignment = TextAlignment.Center }
						}
					};
					this.taskGUIItems[EnumNumber.Second].canvas.Children.Add(vb);
					var tg2 = new TransformGroup();
					tg2.Children.Add(new TranslateTransform() { X = rotateCenterPoint.X - vb.Width / 2, Y = 0.01 * arrowHeight });
					tg2.Children.Add(new RotateTransform() { CenterX = rotateCenterPoint.X, CenterY = rotateCenterPoint.Y, Angle = i });
					vb.RenderTransform = tg2;
				}
			}

			// The readout starts as three dashes until ArrowSet first writes the values.
			textBlockValueXY = new TextBlock() { Text = "---", FontWeight = FontWeights.Bold, Width = 120, TextAlignment = TextAlignment.Center };
			var valueVB = new Viewbox()
			{
				Width = 0.30 * this.taskGUIItems[EnumNumber.Second].canvas.ActualHeight,
				Height = 0.30 * this.taskGUIItems[EnumNumber.Second].canvas.ActualHeight,
				Child = new Border()
				{
					Background = new SolidColorBrush(Colors.LightGray),
					BorderBrush = new SolidColorBrush(Colors.Blue),
					BorderThickness = new Thickness(1),
					Child = textBlockValueXY
				}
			};
			this.taskGUIItems[EnumNumber.Second].canvas.Children.Add(valueVB);
			// Centres the readout box on the pivot.
			Canvas.SetLeft(valueVB, rotateCenterPoint.X - valueVB.Width / 2);
			Canvas.SetTop(valueVB, rotateCenterPoint.Y - valueVB.Height / 2);

			// Maps the 500-unit arrow to 80 percent of the canvas height; at height 600 the scale
			// is 0.96 and the arrow is 480 long.
			var scale = 0.8 * this.taskGUIItems[EnumNumber.Second].canvas.ActualHeight / 500;

			var tgX = new TransformGroup();
			tgX.Children.Add(new ScaleTransform() { ScaleX = scale, ScaleY = scale });
			// After scaling, the tip is moved to the top centre at 16 percent of the smaller side;
			// the rotation then turns it about the pivot.
			tgX.Children.Add(new TranslateTransform() { X = rotateCenterPoint.X, Y = 0.16 * arrowHeight });
			rotateAxeX = new RotateTransform()
			{
				CenterX = rotateCenterPoint.X,
				CenterY = rotateCenterPoint.Y,
				Angle = this.hodnotaX.Value * 2,
			};
			tgX.Children.Add(rotateAxeX);
			arrowX.RenderTransform = tgX;

			rotateAxeY = new RotateTransform()
			{
				CenterX = rotateCenterPoint.X,
				CenterY = rotateCenterPoint.Y,
				Angle = this.hodnotaY.Value * 2,
			};

			var tgY = new TransformGroup();
			tgY.Children.Add(new ScaleTransform() { ScaleX = scale, ScaleY = scale });
			tgY.Children.Add(new TranslateTransform() { X = rotateCenterPoint.X, Y = 0.16 * arrowHeight });
			tgY.Children.Add(rotateAxeY);
			arrowY.RenderTransform = tgY;
		}

		/// <summary>
		/// Runs after each sample and each toggle: sets both angles in degrees, hidden axes
		/// included, then rebuilds the text from the bits in dirs.
		/// </summary>
		private void ArrowSet()
		{
			if (rotateAxeX != null)
			{
				rotateAxeX.Angle = this.hodnotaX.Value;
			}
			if (rotateAxeY != null)
			{
				rotateAxeY.Angle = this.hodnotaY.Value;
			}

			if (textBlockValueXY != null)
			{
				sb.Clear();
				if ((dirs & EnumDirs.DirX) == EnumDirs.DirX)
				{
					// The format gives a sign and no decimals: X = 12.4 and Y = -3 with both shown
					// yields "X=+12 /  Y=-3".
					sb.Append("X=").Append( this.hodnotaX.Value.ToString("+#;-#;0"));
				}
				if ((dirs & EnumDirs.DirY) == EnumDirs.DirY)
				{
					if (sb.Length > 0)
					{
						sb.Append(" / ");
					}
					sb.Append(" Y=").Append(this.hodnotaY.Value.ToString("+#;-#;0"));
				}
				textBlockValueXY.Text = sb.ToString();
			}
		}

		#endregion iTask

		#region sensors

		//=========================================================================================================
		// Sensors
		//=========================================================================================================
		protected override void OnDataToTaskSimple()
		{
			// An axis updates only when its moveData angle is not NaN, so a missing reading leaves
			// the last value on screen.
			if (!Double.IsNaN(this.moveData.AngleX)) this.hodnotaX.Value =  this.moveData.Pitch;
			if (!Double.IsNaN(this.moveData.AngleY)) this.hodnotaY.Value = this.moveData.Roll;

			// With CalibRange01Yes set, the zero offsets are subtracted: pitch 25 with
			// calibZeroPitch 5 shows 20.
			if (SensorsForApp.Setup.Items.CalibRange01Yes)
			{
				if (!Double.IsNaN(this.moveData.AngleX)) hodnotaX.Value -= this.calibZeroPitch;
				if (!Double.IsNaN(this.moveData.AngleY)) hodnotaY.Value -= this.calibZeroRoll;
			}
			ArrowSet();
		}
		protected override void OnCmdToTask(ButtonEvent buttonEventArg)
		{
			switch (buttonEventArg.cmdType)
			{
				case SensorsDataConsts.EnumCommandType.ButtonDown:
					// A device button press runs the same branch as the on-screen CalibZero
					// button.
					TaskOnUserButton("CalibZero");
					break;
			}
		}
		#endregion

		#region taskentries

		/// <summary>
		/// Registers this task with the module, with its picture and the default background.
		/// </summary>
		public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries =
		  new FrameworkClasses.ModuleBase.TaskEntry[] { 
									new FrameworkClasses.ModuleBase.TaskEntry(){ 
											pictureName = "Diag/PicAngles",
											defaultBackground = true,
									},
		  };
		#endregion
	}
}
