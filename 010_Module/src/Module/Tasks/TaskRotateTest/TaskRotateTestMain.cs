/*
 * Plots a rotation angle as a trail around the centre of a canvas. The angle in degrees, held in
 * otoceni, fixes a point on a circle of radius polomer. NewSegment joins that point to the
 * previous one with a line and moves a red marker onto it. The AMinus/APlus buttons step the
 * angle, and OnDataToTaskSimple also forwards to OnDataChanged, which draws a green segment while
 * a test runs. TaskOnNext widens the circle and draws a black segment. Start and Stop buttons in a
 * side grid reset and toggle the run.
 */
namespace Module.Tasks.TaskRotateTest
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

	public class TaskRotateTestMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
	{
		#region Common variables

		public static TaskEntry[] TaskEntries = new TaskEntry[]
		{
			new TaskEntry()
			{
				pictureName = @"MobilityTests/PicRotate",
			},
		};

		public const string TaskInternalName = "TaskRotateTest";

		private const string buttonAPlus = "APlus";
		private const string buttonAMinus = "AMinus";
		/// <summary>
		/// polomerStart is the radius a Start goes back to, in canvas units, and polomerStep is
		/// what each TaskOnNext adds to it.
		/// </summary>
		private const int polomerStart = 50;
		private const int polomerStep = 10;

		#endregion
		#region Task variables

		/// <summary>
		/// The current angle in degrees, which NewSegment converts into a point; the user buttons
		/// move it in steps of 2.
		/// </summary>
		private InfoItemDouble otoceni = new InfoItemDouble()
		{
			Name = "Uhel"
			, DesDigits = 1
		};

		#endregion
		#region GUI variables

		Canvas canvas = new Canvas();
		Grid gridCommands = new Grid();

		/// <summary>
		/// This red marker shows the current point; it is moved through tt, not by
		/// Canvas.SetLeft/SetTop.
		/// </summary>
		Ellipse elActual = new Ellipse()
		{
			Width = 10
			, Height = 5
			, Fill = SolidColorBrushes.GetByColor(Colors.Red)
		};

		TranslateTransform tt = new TranslateTransform();

		#endregion
		#region Task workspace variables

		/// <summary>
		/// This gates OnDataChanged. Start and TaskOnNew set it, and Stop clears it.
		/// </summary>
		bool testRunning = false;
		int polomer = polomerStart;

		/// <summary>
		/// A pointLast with a zero coordinate counts as no previous point: NewSegment then only
		/// moves the marker and draws no line.
		/// </summary>
		Point pointLast = new Point() { X = 0, Y = 0 };
		Point pointActual = new Point() { X = 0, Y = 0 };
		/// <summary>
		/// This holds the angle of the last drawn segment, truncated to whole degrees.
		/// </summary>
		int angleLast = 0;
		/// <summary>
		/// This starts at construction and moves forward only when the 2-second branch of
		/// OnDataChanged fires.
		/// </summary>
		DateTime timeLast = DateTime.Now;

		#endregion

		#region Base Members

		/// <summary>
		/// Registers the task descriptor and puts the angle info item at slot 0 beside the default
		/// time item. It adds the AMinus/APlus pair to the default control buttons and declares GUI
		/// slot Number2 as a Grid, which GraphicsInit fills.
		/// </summary>
		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.Date, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

			InfoItemsDefault = TaskConstants.EnumInfoItemDefault.Time;
			InfoItemsAdd(0, otoceni);

			ControlButtonsSet(EnumNumber.Number2, FrameworkConstants.ControlButtonsDefault);
			ControlButtonsSet(EnumNumber.Second, buttonAMinus, buttonAPlus);

			taskGUIItems[EnumNumber.Number2] = new TaskGUIItem()
			{
				number = EnumNumber.Number2
				, guiItem = EnumGUIItem.Grid
			};

			SensorsActions = EnumSensorsAction.ConfiguredSensor3D | EnumSensorsAction.ConfiguredSensor2D;
		}

		protected override void TaskOnInit()
		{
			// The 100 timer speed applies only while this task is open; TaskOnClose puts the
			// default back.
			TimerSpeed(100);
			GraphicsInit();

			base.TaskOnInit();
		}

		protected override void TaskOnClose()
		{
			base.TaskOnClose();

			TimerSpeed(TaskConstants.TimerDefautSpeed);
		}

		protected override void TaskOnSizeChange()
		{
			// Keeps the slot grid the size of the first cell of the global grid.
			taskGUIItems[EnumNumber.Number2].grid.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
			taskGUIItems[EnumNumber.Number2].grid.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
		}

		#endregion

		#region Task

		protected override void TaskOnUserButton(string buttonName)
		{
			switch (buttonName)
			{
				case buttonAMinus:
					{
						// Each press also runs OnDataChanged, so a segment appears once the total
						// change passes 5 degrees. From angleLast 0, presses giving 2 and 4 draw
						// nothing, but 6 gives |0-6| = 6 > 5 and draws.
						otoceni.Value -= 2;
						OnDataChanged();
					}
					break;

				case buttonAPlus:
					{
						otoceni.Value += 2;
						OnDataChanged();
					}
					break;
			}
		}

		private void ButtonOnCmd(object sender, RoutedEventArgs e)
		{
			Button bt = (Button)sender;
			// Every button built in GraphicsInit gets a CmdInfo tag, so this cast holds for them.
			CmdInfo cmd = (CmdInfo)bt.Tag;

			if (cmd.cmd != CmdInfo.EnumCmd.None)
			{
				switch (cmd.cmd)
				{
					case CmdInfo.EnumCmd.Start:
						{
							// This restores radius 50 and clears pointLast, so the first segment
							// after Start only places the marker. angleLast and timeLast keep
							// their values.
							polomer = polomerStart;
							pointLast.X = pointLast.Y = 0;
							testRunning = true;
						}
						break;

					case CmdInfo.EnumCmd.Stop:
						testRunning = false;
						break;

					case CmdInfo.EnumCmd.Left:
						break;

					case CmdInfo.EnumCmd.Right:
						break;
				}
			}
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
		{
			// This clears the drawn path. The marker ellipse is a canvas child too, so it is
			// added back afterwards.
			canvas.Children.Clear();
			canvas.Children.Add(elActual);

			// TaskOnNew starts the run but keeps polomer and pointLast, so drawing carries on at
			// the current radius from the last point.
			testRunning = true;

			return TaskConstants.EnumTaskOnReturn.Change;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNext(TaskConstants.EnumTaskAction action)
		{
			// The black segment runs outward at the same angle. At 30 degrees, going from radius
			// 50 to 60 moves the point from (25, 43) to (30, 51).
			polomer += polomerStep;

			NewSegment(EnumLineType.Cmd);

			return TaskConstants.EnumTaskOnReturn.Change;
		}

		#endregion

		#region GUI

		protected void GraphicsInit()
		{
			// The row is split 70:30 between the drawing canvas and the command grid.
			taskGUIItems[EnumNumber.Number2].grid.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(70, GridUnitType.Star)
			});
			taskGUIItems[EnumNumber.Number2].grid.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(30, GridUnitType.Star)
			});
			
			taskGUIItems[EnumNumber.Number2].grid.Children.Add(canvas);
			Grid.SetColumn(canvas, 0);
			canvas.Margin = new Thickness(5);
			canvas.Background = SolidColorBrushes.GetByColor(Color.FromRgb(230, 230, 230));

			taskGUIItems[EnumNumber.Number2].grid.Children.Add(gridCommands);
			Grid.SetColumn(gridCommands, 1);

			gridCommands.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(50, GridUnitType.Star)
			});
			gridCommands.ColumnDefinitions.Add(new ColumnDefinition()
			{
				Width = new GridLength(50, GridUnitType.Star)
			});

			// The first row holds Start and Stop; the loop below adds one row for each angle.
			gridCommands.RowDefinitions.Add(new RowDefinition()
			{
				Height = new GridLength(10, GridUnitType.Star)
			});
			
			#region Buttons

			int actRow = 0;

			// Start
			Button btStart = new Button()
			{
				Margin = new Thickness(3)
				, Padding = new Thickness(10)
				, FontWeight = FontWeights.Bold

				, Content = new Viewbox()
				{
					Child = new TextBlock()
					{
						Text = GetTextLanguage(CmdInfo.EnumCmd.Start.ToString())
					}
				}
			};
			gridCommands.Children.Add(btStart);
			Grid.SetRow(btStart, actRow);
			Grid.SetColumn(btStart, 0);
			btStart.Click += new RoutedEventHandler(ButtonOnCmd);
			btStart.Tag = new CmdInfo() { cmd = CmdInfo.EnumCmd.Start };

			// Stop
			Button btStop = new Button()
			{
				Margin = new Thickness(3)
				, Padding = new Thickness(10)
				, FontWeight = FontWeights.Bold

				, Content = new Viewbox()
				{
					Child = new TextBlock()
					{
						Text = GetTextLanguage(CmdInfo.EnumCmd.Stop.ToString())
					}
				}
			};
			gridCommands.Children.Add(btStop);
			Grid.SetRow(btStop, actRow);
			Grid.SetColumn(btStop, 1);
			btStop.Click += new RoutedEventHandler(ButtonOnCmd);
			btStop.Tag = new CmdInfo() { cmd = CmdInfo.EnumCmd.Stop };

			actRow++;

			// Enum.GetValues returns the values in order, so the rows run 90, 180, 270, 360 below
			// Start/Stop, with None skipped. Each label is looked up by a joined key such as
			// "LeftAngle90".
			foreach (CmdInfo.EnumAngle angle in Enum.GetValues(typeof(CmdInfo.EnumAngle)))
			{
				if (angle == CmdInfo.EnumAngle.None)
				{
					continue;
				}
				
				gridCommands.RowDefinitions.Add(new RowDefinition()
				{
					Height = new GridLength(10, GridUnitType.Star)
				});
				
				// left
				Button btLeft = new Button()
				{
					Margin = new Thickness(3)
					, Padding = new Thickness(10)
					, FontWeight = FontWeights.Bold

					, Content = new Viewbox()
					{
						Child = new TextBlock()
						{
							Text = GetTextLanguage(CmdInfo.EnumCmd.Left.ToString() + angle.ToString())
						}
					}
				};
				gridCommands.Children.Add(btLeft);
				Grid.SetRow(btLeft, actRow);
				Grid.SetColumn(btLeft, 0);
				btLeft.Click += new RoutedEventHandler(ButtonOnCmd);
				btLeft.Tag = new CmdInfo() { cmd = CmdInfo.EnumCmd.Left, angle = angle };

				// Right
				Button btRight = new Button()
				{
					Margin = new Thickness(3)
					, Padding = new Thickness(10)
					, FontWeight = FontWeights.Bold

					, Content = new Viewbox()
					{
						Child = new TextBlock()
						{
							Text = GetTextLanguage(CmdInfo.EnumCmd.Right.ToString() + angle.ToString())
						}
					}
				};
				gridCommands.Children.Add(btRight);
				Grid.SetRow(btRight, actRow);
				Grid.SetColumn(btRight, 1);
				btRight.Click += new RoutedEventHandler(ButtonOnCmd);
				btRight.Tag = new CmdInfo() { cmd = CmdInfo.EnumCmd.Right, angle = angle };

				actRow++;
			}

			#endregion

			// The marker gets tt so NewSegment can move it. The z-index keeps it above lines added
			// later, and it stays on the element when TaskOnNew clears and re-adds it.
			elActual.RenderTransform = tt;
			canvas.Children.Add(elActual);
			Panel.SetZIndex(elActual, 10000);
		}

		/// <summary>
		/// Nova usecka (mezi pohyby nebo povely)
		/// </summary>
		private void NewSegment(EnumLineType type = EnumLineType.Rotate)
		{
			// The angle is converted from degrees to radians. Cosine gives Y and sine gives X, so
			// 0 degrees points straight up and positive angles turn clockwise on screen. The int
			// cast truncates toward zero, so at 90 degrees with radius 50 the point is X = 50, Y =
			// 0.
			pointActual.Y = (int)(Math.Cos(otoceni.Value / 180 * Math.PI) * polomer);
			pointActual.X = (int)(Math.Sin(otoceni.Value / 180 * Math.PI) * polomer);

			// Both coordinates must be nonzero for a line to be drawn. A previous point lying on
			// an axis, such as the 90-degree point above, gets no line from it.
			if ((pointLast.X != 0) && (pointLast.Y != 0))
			{
				Line lin = new Line()
				{
					X1 = pointLast.X + canvas.ActualWidth / 2
					, Y1 = canvas.ActualHeight / 2 - pointLast.Y
					, X2 = pointActual.X + canvas.ActualWidth / 2
					, Y2 = canvas.ActualHeight / 2 - pointActual.Y
					, StrokeThickness = 5
					, Stroke = SolidColorBrushes.GetByColor(type == EnumLineType.Cmd ? Colors.Black : Colors.Green)
				};
				canvas.Children.Add(lin);
			}

			// Subtracting half the marker width centres it horizontally on the point.
			tt.X = pointActual.X + canvas.ActualWidth / 2 - elActual.Width / 2;
			tt.Y = canvas.ActualHeight / 2 - pointActual.Y - elActual.Width / 2;

			pointLast.X = pointActual.X;
			pointLast.Y = pointActual.Y;
		}

		#endregion

		#region Data processing

		private void OnDataChanged()
		{
			if (!testRunning)
			{
				return;
			}

			TimeSpan timeDiff = DateTime.Now - timeLast;

			// angleLast is updated after each new segment, so the 5-degree test compares against
			// the angle of the last drawn segment.
			if ((Math.Abs(angleLast - otoceni.Value) > 5) || (timeDiff.TotalMilliseconds > 2000))
			{
				NewSegment();
				angleLast = (int)otoceni.Value;

				// The radius grows only on this timeout, after the segment is drawn, so the next
				// segment starts 2 units further out. timeLast restarts only here.
				if (timeDiff.TotalMilliseconds > 2000)
				{
					polomer += 2;
					timeLast = DateTime.Now;
				}
			}
		}

		protected override void OnDataToTaskSimple()
		{
			OnDataChanged();
		}

		#endregion

		#region Auxiliarry types

		/// <summary>
		/// Cmd lines are drawn black and Rotate lines green; Rotate is NewSegment's default.
		/// </summary>
		private enum EnumLineType
		{
			Cmd,
			Rotate,
		};

		/// <summary>
		/// This is carried in Button.Tag so that ButtonOnCmd can tell which command and angle a
		/// click means.
		/// </summary>
		private class CmdInfo
		{
			/// <summary>
			/// The values are degrees. Their names are joined with EnumCmd names to form the label
			/// keys.
			/// </summary>
			public enum EnumAngle
			{
				None = 0, 
				Angle90 = 90, 
				Angle180 = 180, 
				Angle270 = 270, 
				Angle360 = 360,
			};

			public enum EnumCmd
			{ 
				None = 0, 
				Start = 1, 
				Stop = 2, 
				Left = 3, 
				Right = 4
			};

			public EnumCmd cmd = EnumCmd.None;
			public EnumAngle angle = EnumAngle.None;
		}

		#endregion
	}
}
