/*
 * Runs a catching game on a single canvas: the player's image sits at the bottom and slides left
 * or right with the roll reading, while other images fall from the top. A 100 ms timer spawns
 * falling objects when the divisor is ready and checks for catches on every tick. TaskOnNew builds
 * the player image, TaskOnStart swaps in the next picture and starts the timer, and TaskOnStop
 * stops it and removes every falling object. The falling objects are kept in a dictionary keyed by
 * storyboard name, which the timer, the storyboard Completed handler and TaskOnStop all share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Media;

using EvtaDor.Graphics;
using EvtaDor.Others;

using Module.Tasks.TaskRehabCatch;

using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;

using WindowsRehabMovement;


namespace Module.Tasks.TaskRehabCatch
{
    public class TaskRehabCatchMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>        
    {
        public const string TaskInternalName = "MoveFall";

        /// <summary>
        /// Both idents index dataPossible, the first to get the player picture path and the second
        /// to get the falling-object picture path.
        /// </summary>
        private const string IdentFileUser = "A-";
        private const string IdentFileFall = "B-";

        new public static TaskEntry[] TaskEntries = new TaskEntry[]
        {
            new TaskEntry() //only pict
            {
                pictureName = @"Rehab/PicCatch"
            }             
        };

        /// <summary>
        /// Each falling object owns its image and its own storyboard, and its single animation
        /// moves Canvas.Top; NextFallingObject adds the animation to the storyboard.
        /// </summary>
        public class FallingThing
        {
            public Image image = null;
            public Storyboard storyboard = new Storyboard();
            public DoubleAnimation animationFall = new DoubleAnimation();
        };

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.EnumTaskInternalName, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.EnumTaskCreationDate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.EnumTaskVersion, new Version(1, 0, 0, 0));

            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.LevelMinusPlus;

            // hodnota, timerFalling and delitel are declared further down, but they are field
            // initializers, so they are already set by the time this method runs.
            InfoItemsAdd(1, new InfoItemBase[]
            {
                hodnota
            });

            ControlButtonsSet(EnumNumber.Number1, new string[] { "Start", "Stop", "XXXXX", "LevelMinus", "LevelPlus", "XXXXX", "CalibRange", "XXXXX", "Back" });

            // DispatcherTimer raises Tick on the UI thread, so the handler can change the canvas
            // directly; spawning depends on delitel.IsReady, while CatchTest runs on every tick.
            timerFalling.Tick += new EventHandler((object sender, EventArgs args) =>
            {
                if (delitel.IsReady)
                     NextFallingObject();

                CatchTest();
            });

            SensorsActions =
                EnumSensorsAction.ActivateRollCalib |
                EnumSensorsAction.DeactivatePitchCalib |
                EnumSensorsAction.ActivateYawCalib;
        }

        /// <summary>
        /// Keeps the last valid roll reading; OnDataToTaskSimple updates it and uses it to set the
        /// player's horizontal position.
        /// </summary>
        InfoItemDoubleAzPercent hodnota = new InfoItemDoubleAzPercent()
        {
            Name = "Hodnota",
            value = 0
        };

        DispatcherTimer timerFalling = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(100)
        };

        DivisorInt delitel = new DivisorInt()
        {
            number = 20
        };

        protected override void TaskOnInit()
        {
            base.TaskOnInit();
        }
        protected override void TaskOnClose()
        {
            base.TaskOnClose();

            taskGUIItems[EnumNumber.Number1].canvas.Children.Clear();
        }

        /// <summary>
        /// Sizes the canvas to the first grid cell and clips drawing to it, so objects that start
        /// above the top edge or end below the bottom stay hidden, then re-anchors the player 10 px
        /// above the bottom.
        /// </summary>
        protected override void TaskOnSizeChange()
        {
            taskGUIItems[EnumNumber.Number1].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.Number1].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

            taskGUIItems[EnumNumber.Number1].canvas.Background = EvtaDor.Graphics.SolidColorBrushes.GetByColor(System.Windows.Media.Colors.White);

            RectangleGeometry myRectangleGeometry = new RectangleGeometry();
            myRectangleGeometry.Rect = new Rect(0, 0, taskGUIItems[EnumNumber.Number1].canvas.Width, taskGUIItems[EnumNumber.Number1].canvas.Height);
      
            taskGUIItems[EnumNumber.Number1].canvas.Clip = myRectangleGeometry;


            if (userImage != null)
                userImage.SetValue(Canvas.TopProperty, taskGUIItems[EnumNumber.Number1].canvas.ActualHeight - userImage.Height - 10);

      
        }

        protected override void TaskOnUserButton(string buttonName)
        {
            switch (buttonName)
            {
                case "CalibRange":
                    CalibRangeFromTask(false);
                    break;
            }
        }

        protected override void TaskOnCanvasMousePosition(FrameworkClasses.Common.FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number)
        {
            switch (mouseAction)
            {
                case FrameworkClasses.Common.FrameworkConstants.EnumMouseAction.Enter:
                    break;
            }
        }

        /// <summary>
        /// These are fractions of canvas height for the player width and the falling-object size,
        /// each shrunk by level: a canvas 500 high at level 2 gives 500*0.4*0.8 = 160 and
        /// 500*0.2*0.8 = 80.
        /// </summary>
        double sizeOfA = 0.4f;
        double sizeOfB = 0.2f;

        /// <summary>
        /// Stays null until TaskOnNew runs, so the size-change and data handlers check for null
        /// before moving it.
        /// </summary>
        Image userImage = null;

        /// <summary>
        /// Supplies picture file paths from Data/PadaniChytani under the application base
        /// directory, indexed by ident; TaskOnStart advances it with Next.
        /// </summary>
        Utils.SourceDirsAndFiles dataPossible = new Utils.SourceDirsAndFiles()
        {
            Mode = Utils.SourceDirsAndFiles.EnumMode.AutoReload,
            Idents = new string[] { IdentFileUser, IdentFileFall },
            Directory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "PadaniChytani")
        };

        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            taskGUIItems[EnumNumber.Number1].canvas.Children.Clear();

            // The player image is as wide as this value and three quarters as tall, e.g. 160 by
            // 120.
            double newIntendedHeight = taskGUIItems[EnumNumber.Number1].canvas.ActualHeight * sizeOfA * (1.0 - infoItemLevel.Value / 10.0);
            userImage = new Image()
            {
                Source = new BitmapImage(new Uri(dataPossible[IdentFileUser], UriKind.Absolute)),
                Width = newIntendedHeight,
                Height = newIntendedHeight / 4 * 3,
                Stretch = Stretch.Uniform
            };

            if (!taskGUIItems[EnumNumber.Number1].canvas.Children.Contains(userImage))
                taskGUIItems[EnumNumber.Number1].canvas.Children.Add(userImage);

            userImage.SetValue(Canvas.TopProperty, taskGUIItems[EnumNumber.Number1].canvas.ActualHeight - userImage.Height - 10);
            // A z-index of 1000 draws the player over the falling images, which keep the default
            // z-index.
            Panel.SetZIndex(userImage, 1000);

            return TaskConstants.EnumTaskOnReturn.Done;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            // TaskOnStart relies on TaskOnNew having already created userImage, because it only
            // swaps the Source here.
            dataPossible.Next();
            userImage.Source = new BitmapImage(new Uri(dataPossible[IdentFileUser], UriKind.Absolute));

            timerFalling.Start();

            return TaskConstants.EnumTaskOnReturn.Done;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
        {
            timerFalling.Stop();

            // The loop walks by index from the end and looks each key up again, because
            // RemoveFallingObject changes the dictionary and a foreach over it would throw.
            int i = polozky.Keys.Count;
            while (--i >= 0)
                RemoveFallingObject(polozky[polozky.Keys.ElementAt(i)]);

            return TaskConstants.EnumTaskOnReturn.Done;
        }

        Dictionary<string, FallingThing> polozky = new Dictionary<string, FallingThing>();
        Random random = new Random();

        /// <summary>
        /// The counter is incremented before use, so names start at FallingObject1 and stay unique
        /// for the life of the instance.
        /// </summary>
        int fallingObjectIdent = 0;

        private void NextFallingObject()
        {
            double newIntendedHeight = taskGUIItems[EnumNumber.Number1].canvas.ActualHeight * sizeOfB * (1.0 - infoItemLevel.Value / 10.0);

            FallingThing fallingThing = new FallingThing()
            {
                image = new Image()
                {
                    Source = new BitmapImage(new Uri(dataPossible[IdentFileFall], UriKind.Absolute)),
                    Width = newIntendedHeight,
                    Height = newIntendedHeight,
                    Stretch = Stretch.Uniform
                }
            };

            // The animation runs from just above the top edge to just below the bottom edge over 5
            // seconds, whatever the canvas height.
            fallingThing.animationFall.From = -fallingThing.image.Height;
            fallingThing.animationFall.To = taskGUIItems[EnumNumber.Number1].canvas.ActualHeight;
            fallingThing.animationFall.Duration = fallingThing.storyboard.Duration = TimeSpan.FromSeconds(5);

            Storyboard.SetTarget(fallingThing.animationFall, fallingThing.image);
            Storyboard.SetTargetProperty(fallingThing.animationFall, new PropertyPath("(Canvas.Top)"));

            // Random.Next excludes its upper bound, so a canvas 600 wide with an 80 px image gives
            // Left in 10..509; if the canvas is narrower than the image plus 20, Next throws
            // ArgumentOutOfRangeException.
            fallingThing.image.SetValue(Canvas.LeftProperty, (double)random.Next(10, (int)(taskGUIItems[EnumNumber.Number1].canvas.ActualWidth - fallingThing.image.Width - 10)));

            fallingThing.storyboard.Children.Add(fallingThing.animationFall);
            taskGUIItems[EnumNumber.Number1].canvas.Children.Add(fallingThing.image);

            // The name is assigned before the dictionary insert and before Begin, because both the
            // dictionary key and the Completed lookup depend on it.
            fallingThing.storyboard.Name = "FallingObject" + (++fallingObjectIdent).ToString();

            lock (polozky)
            {
                polozky.Add(fallingThing.storyboard.Name, fallingThing);
            }

            fallingThing.storyboard.Completed += new EventHandler((object sender, EventArgs e) => 
            {
                // The sender is the storyboard's clock, and its Timeline is the storyboard, whose
                // Name finds the matching entry to remove when the fall finishes.
                ClockGroup group = (ClockGroup)sender;
                Storyboard storyboard = (Storyboard)group.Timeline;

                RemoveFallingObject(polozky[storyboard.Name]);
            });

            fallingThing.storyboard.Begin();
        }

        /// <summary>
        /// An object counts as caught once its bottom edge has passed the player's top and its left
        /// or right edge lies strictly inside the player's horizontal span; for example, a player
        /// at Left 200 and width 160 covers 200..360, so an object at Left 340 is caught.
        /// </summary>
        private void CatchTest()
        {
            int i = polozky.Keys.Count;
            while (--i >= 0)
            {
                FallingThing fallingThingTemp = polozky[polozky.Keys.ElementAt(i)];

                double fTop = (double)fallingThingTemp.image.GetValue(Canvas.TopProperty) + fallingThingTemp.image.Height;
                double uTop = (double)userImage.GetValue(Canvas.TopProperty);

                // Canvas.Top reads NaN until the animation has applied a value, so those objects
                // are skipped.
                if (double.IsNaN(fTop) || fTop <= uTop)
                    continue;

                if (((double)fallingThingTemp.image.GetValue(Canvas.LeftProperty) > (double)userImage.GetValue(Canvas.LeftProperty)
                     &&
                     (double)fallingThingTemp.image.GetValue(Canvas.LeftProperty) < (double)userImage.GetValue(Canvas.LeftProperty) + userImage.Width)
                    ||
                    ((double)fallingThingTemp.image.GetValue(Canvas.LeftProperty) + fallingThingTemp.image.Width > (double)userImage.GetValue(Canvas.LeftProperty)
                      &&
                     (double)fallingThingTemp.image.GetValue(Canvas.LeftProperty) + fallingThingTemp.image.Width < (double)userImage.GetValue(Canvas.LeftProperty) + userImage.Width))
                {
                    infoItemScore.Value++;
                    RemoveFallingObject(fallingThingTemp);
                    SystemSounds.Beep.Play();
                }
            }
        }

        /// <summary>
        /// Stops the storyboard, drops the dictionary entry and removes the image; callers are the
        /// catch test, the Completed handler and TaskOnStop.
        /// </summary>
        private void RemoveFallingObject(FallingThing fallingThingTemp)
        {
            fallingThingTemp.storyboard.Stop();

            lock (polozky)
            {
                polozky.Remove(fallingThingTemp.storyboard.Name);
            }

            taskGUIItems[EnumNumber.Number1].canvas.Children.Remove(fallingThingTemp.image);
        }

        protected override void OnDataToTaskSimple()
        {
            // NaN readings are ignored, so the player stays where the last valid value put it.
            if (!double.IsNaN(moveData.RollPozNegOne))
                hodnota.value = moveData.RollPozNegOne;

            // Centres the player at mid-canvas plus half the width times the value; on a canvas
            // 600 wide with a value of 0.5 and an image 160 wide, Left is 300 + 150 - 80 = 370.
            if (userImage != null)
                userImage.SetValue(Canvas.LeftProperty, taskGUIItems[EnumNumber.Number1].canvas.ActualWidth / 2 + (taskGUIItems[EnumNumber.Number1].canvas.ActualWidth / 2) * hodnota.value - userImage.Width / 2);
        }
    }
}
