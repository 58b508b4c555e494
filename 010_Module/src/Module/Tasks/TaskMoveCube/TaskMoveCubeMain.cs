/*
 * Runs a cube-holding round: a random colour item is shown as a word and a picture and its sound
 * is played, and the user must hold the accelerometer so the item's target axis reads above a
 * threshold for more than 3 seconds. TaskOnNew builds the GUI once and chains to TaskOnStart,
 * which chains to TaskOnNext. TaskOnNext draws the item, plays its sound and sets running. Sensor
 * data then flows through OnDataToTaskSimple into OnDataChanged, which times the hold. On success
 * a confirmation sound plays and sets afterSoundNext, so the MediaEnded handler starts TaskNew and
 * the cycle repeats.
 */
namespace Module.Tasks.TaskMoveCube
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Ink;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Windows.Shapes;
	using FrameworkClasses.Common;
	using FrameworkClasses.TaskBase;
	using FrameworkClasses.ModuleBase;



	using WindowsRehabMovement;
	using SensorsBaseApp;
	using static FrameworkClasses.TaskBase.TaskConstants;
	using EvtaDor.Collections;
	using System.IO;
	using System.Windows.Media.Imaging;
	using System.Windows.Media.Animation;
	using System.Threading;
	using System.Windows.Threading;
	using Microsoft.Win32;

	public class TaskMoveCubeMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
	{
		public const string TaskInternalName = "TaskMoveCube";

		public static TaskEntry[] TaskEntries = new[]{
			new TaskEntry{pictureName = @"Special/PicCube", defaultBackground = true},
		};

		/// <summary>
		/// Six items, one per EnumAseUp value, so each axis direction has exactly one item;
		/// TaskOnNext draws from this collection with Next().
		/// </summary>
		private RandomCollection<CubeTaskItem> moznosti2 = new RandomCollection<CubeTaskItem>(true)
		{
			Source = new List<CubeTaskItem>()
			{
				new CubeTaskItem() { Ident = "1", Text = "Zelená", Sound = "Zelena.wma", Target = CubeTaskItem.EnumAseUp.PlusX, Color = Colors.Green, Picture = "Tvary-Zelena-Ctverec.png" },
				new CubeTaskItem() { Ident = "2", Text = "Modrá", Sound = "Modra.wma", Target = CubeTaskItem.EnumAseUp.MinusX, Color = Colors.Blue, Picture = "Tvary-Modra-Kriz.png" },
				new CubeTaskItem() { Ident = "3", Text = "Žlutá", Sound = "Zluta.wma", Target = CubeTaskItem.EnumAseUp.PlusY, Color = Colors.Yellow, Picture = "Tvary-Zluta-Hvezda.png" },
				new CubeTaskItem() { Ident = "4", Text = "Hnědá", Sound = "Hneda.wma", Target = CubeTaskItem.EnumAseUp.MinusY, Color = Colors.Brown, Picture = "Tvary-Hneda-Trojuhelnik.png" },
				new CubeTaskItem() { Ident = "5", Text = "Červená", Sound = "Cervena.wma", Target = CubeTaskItem.EnumAseUp.PlusZ, Color = Colors.Red, Picture = "Tvary-Cervena-Srdce.png" },
				new CubeTaskItem() { Ident = "6", Text = "Černá", Sound = "Cerna.wma", Target = CubeTaskItem.EnumAseUp.MinusZ, Color = Colors.Black, Picture = "Tvary-Cerna-Kruh.png" },
			}
		};
		/// <summary>
		/// Manual behavior means nothing plays until MakeSound calls Play.
		/// </summary>
		private MediaElement mediaElement = new MediaElement() { LoadedBehavior = MediaState.Manual };
		/// <summary>
		/// The last accepted reading per axis; because NaN components are skipped, an axis keeps
		/// its previous value when a packet lacks it.
		/// </summary>
		private InfoItemDouble valueAccelX = new InfoItemDouble { Name = "Osa X", Value = 0, DesDigits = 0 };
		private InfoItemDouble valueAccelY = new InfoItemDouble { Name = "Osa Y", Value = 0, DesDigits = 0 };
		private InfoItemDouble valueAccelZ = new InfoItemDouble { Name = "Osa Z", Value = 0, DesDigits = 0 };
		/// <summary>
		/// Seconds the current hold has lasted, shown live and reset to 0 whenever the hold is not
		/// continuing.
		/// </summary>
		private InfoItemDouble drzeni = new InfoItemDouble { Name = "Drzim [s]", DesDigits = 1};
		private TextBlock textBlock = null;
		private Image image = new Image();

		/// <summary>
		/// Null until the first TaskOnNext, and OnDataChanged ignores data until then.
		/// </summary>
		private CubeTaskItem cubeTaskItem = null;
		/// <summary>
		/// yes marks a hold already in progress, and timeStartYes is when that hold began; running
		/// is true only between TaskOnNext and a successful hold.
		/// </summary>
		private bool yes = false;
		private bool running = false;
		private DateTime timeStartYes = DateTime.Now;

		protected override void TaskOnCreate()
		{
			TaskDescItemAdd(EnumTaskDescItem.TaskInternalName, TaskInternalName);
			TaskDescItemAdd(EnumTaskDescItem.CreateDate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
			TaskDescItemAdd(EnumTaskDescItem.TaskVersion, new Version(1, 0, 0, 0));

			InfoItemsAdd(taskParamsKey, valueAccelX, valueAccelY, valueAccelZ, drzeni);

			ControlButtonsSet(EnumNumber.Item1, FrameworkConstants.ControlButtonsDefault);

			// Item1 receives the word and the media element, and Item2 receives the picture.
			taskGUIItems[EnumNumber.Item1] = new TaskGUIItem() { number = EnumNumber.Item1, guiItem = EnumGUIItem.Simple };
			taskGUIItems[EnumNumber.Item2] = new TaskGUIItem() { number = EnumNumber.Item2, guiItem = EnumGUIItem.Simple };

			SensorsActions = EnumSensorsAction.SensorAccelConnected | EnumSensorsAction.SensorAccelDataMove | EnumSensorsAction.SensorAccelBad;

			// Fires after both the item sound and the success sound, but only MakeSound(true) sets
			// afterSoundNext, so only the success sound advances to a new round.
			mediaElement.MediaEnded += delegate(object sender, RoutedEventArgs e)
			{
				mediaElement.Stop();
				if (afterSoundNext)
				{
					afterSoundNext = false;
					// Short pause before the new round is requested.
					Thread.Sleep(200);
					TaskAction(EnumTaskAction.TaskNew);
				}
			};

		}

		protected override void TaskOnInit()
		{
			// Faster timer while this task is open; TaskOnClose puts back the framework default.
			TimerSpeed(100);
			base.TaskOnInit();
		}

		protected override void TaskOnClose()
		{
			base.TaskOnClose();
			TimerSpeed(TaskConstants.TimerDefautSpeed);
		}

		protected override EnumTaskOnReturn TaskOnNew(EnumTaskAction action)
		{
			// The word is created once; every New shows "---" until the next item is picked.
			if (textBlock == null)
			{
				textBlock = new TextBlock() { Margin = new Thickness(5), FontWeight = FontWeights.Bold };
				taskGUIItems[EnumNumber.Item1].grid.Children.Add(new Viewbox() { Child = textBlock });
			}
			textBlock.Text = "---";
			// TaskOnNew runs every round, so the elements are added only the first time; WPF
			// throws if an element that already has a parent is added again.
			if (!taskGUIItems[EnumNumber.Item1].grid.Children.Contains(mediaElement))
			{
				taskGUIItems[EnumNumber.Item1].grid.Children.Add(mediaElement);
			}
			if (!taskGUIItems[EnumNumber.Item2].grid.Children.Contains(image))
			{
				taskGUIItems[EnumNumber.Item2].grid.Children.Add(image);
			}


			// New goes on to Start, and Start to Next, which shows the item.
			return EnumTaskOnReturn.DONE | EnumTaskOnReturn.ToStart;
		}

		protected override EnumTaskOnReturn TaskOnStart(EnumTaskAction action)
		{
			return EnumTaskOnReturn.OK | EnumTaskOnReturn.ToNext;
		}

		protected override EnumTaskOnReturn TaskOnNext(EnumTaskAction action)
		{
			cubeTaskItem = moznosti2.Next();
			if (textBlock != null)
			{
				textBlock.Text = cubeTaskItem.Text;
			}

			// Pictures are loaded from the Cube/Pictures folder under the application data
			// directory, using the item's file name.
			string picPath = System.IO.Path.Combine(iFramework.GetDirSpecial(FrameworkConstants.EnumDirSpecial.ApplicationData), "Applications", "RehabMovement", "Data", "Cube", "Pictures", cubeTaskItem.Picture);
			image.Source = new BitmapImage(new Uri(picPath));

			// Plays the item's own sound without setting afterSoundNext, so the round stays open
			// when it ends.
			MakeSound(false);

			running = true;

			return EnumTaskOnReturn.DONE;
		}

		/// <summary>
		/// With soundOK true it plays spravne.wma and arms afterSoundNext; with false it plays
		/// cubeTaskItem.Sound, so cubeTaskItem must already be set.
		/// </summary>
		private void MakeSound(bool soundOK = true)
		{
			string soundPath = System.IO.Path.Combine(iFramework.GetDirSpecial(FrameworkConstants.EnumDirSpecial.ApplicationData), "Applications", "RehabMovement", "Data", "Cube", "Sounds");
			if (soundOK)
			{
				soundPath = System.IO.Path.Combine(soundPath, "spravne.wma");
				afterSoundNext = true;
			}
			else
			{
				soundPath = System.IO.Path.Combine(soundPath, cubeTaskItem.Sound);
			}

			mediaElement.Source = new Uri(soundPath);
			mediaElement.Play();

		}

		/// <summary>
		/// Set only by MakeSound(true) and consumed once by the MediaEnded handler.
		/// </summary>
		private bool afterSoundNext = false;

		////////////////////////////////////////
		/// Data Events
		////////////////////////////////////////
		protected override void OnDataToTaskSimple()
		{
			if (!double.IsNaN(moveData.Ax)) valueAccelX.Value = moveData.Ax;
			if (!double.IsNaN(moveData.Ay)) valueAccelY.Value = moveData.Ay;
			if (!double.IsNaN(moveData.Az)) valueAccelZ.Value = moveData.Az;

			OnDataChanged();
		}

		private void OnDataChanged()
		{
			// Blocks checks before the first item and after a success until the next TaskOnNext.
			if (cubeTaskItem == null || !running)
			{
				return;
			}

			bool uzDrzi = false;
			int hodnota = 0;
			// Minus targets are negated so every target is compared against the same positive
			// threshold. For example, with target MinusY and Ay = -15000, hodnota is 15000, which
			// is above 14000. The int cast truncates before negation, so Ay = -14000.7 gives
			// 14000, which does not pass.
			switch (cubeTaskItem.Target)
			{
				case CubeTaskItem.EnumAseUp.PlusX:
					hodnota = (int)valueAccelX.Value;
					break;
				case CubeTaskItem.EnumAseUp.MinusX:
					hodnota = -(int)valueAccelX.Value;
					break;
				case CubeTaskItem.EnumAseUp.PlusY:
					hodnota = (int)valueAccelY.Value;
					break;
				case CubeTaskItem.EnumAseUp.MinusY:
					hodnota = -(int)valueAccelY.Value;
					break;
				case CubeTaskItem.EnumAseUp.PlusZ:
					hodnota = (int)valueAccelZ.Value;
					break;
				case CubeTaskItem.EnumAseUp.MinusZ:
					hodnota = -(int)valueAccelZ.Value;
					break;
			}

			if (hodnota > 14000)
			{
				uzDrzi = true;
			}
			// The value is cleared on every sample and is set again below only while an already
			// started hold continues.
			drzeni.Value = 0;
			// A sample below the threshold ends any hold. The first sample above it starts the
			// clock. Later samples measure elapsed time, so holding from t=0 succeeds on the first
			// sample after t=3.0 s, for example at 3.05 s.
			if (!uzDrzi)
			{
				yes = false;
				return;
			}
			else if (uzDrzi && !yes)
			{
				yes = true;
				timeStartYes = DateTime.Now;
				return;
			}
			else if (uzDrzi && yes)
			{
				TimeSpan diff = DateTime.Now - timeStartYes;
				drzeni.Value = diff.TotalSeconds;
				if (diff > TimeSpan.FromSeconds(3))
				{
					// Clearing running stops further checks, so the success sound is started only
					// once per round.
					running = false;
					drzeni.Value = 0;
					yes = false;
					MakeSound(true);
				}
				return;
			}
		}

	}

	/// <summary>
	/// Plain data for one round: word, sound file name, picture file name, target axis direction
	/// and colour.
	/// </summary>
	class CubeTaskItem
	{
		public enum EnumAseUp { PlusX, MinusX, PlusY, MinusY, PlusZ, MinusZ };
		public Color Color;

		public string Ident { get; set; }
		public string Text { get; set; }
		public string Sound { get; set; }
		public EnumAseUp Target { get; set; }
		public string Picture { get; set; }
		public CubeTaskItem()
		{
		}
	}

}
