using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using WindowsRehabMovement;
using WindowsRehabMovement.Utils;
using System.Windows.Media;

using FrameworkClasses.TaskBase;
using FrameworkClasses.Common;
using SensorsBaseApp.Commun;

namespace Module.Tasks.TaskRehabDesk
{
    public class TaskRehabDeskMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
    {
        #region task items

        public static FrameworkClasses.ModuleBase.TaskEntry[] TaskEntries = new FrameworkClasses.ModuleBase.TaskEntry[]
        {
            new FrameworkClasses.ModuleBase.TaskEntry
            {
                subTask = "1",
                taskParam = new TaskParamsBase (EnumTaskType.BallOnDesk),
                pictureName = "Desk/PicDeskBall"
            },
            new FrameworkClasses.ModuleBase.TaskEntry
            {
                subTask = "2",
                taskParam = new TaskParamsBase (EnumTaskType.Labyrinth),
                pictureName = "Desk/PicDeskLabirynth"
            },
        };

        #endregion

        public const string TaskInternalName = "MovePlocha";

        private const string picturePathBase = @"Data\PohybPlochaObrazky";
        private const string buttonMoveBall = "MoveBall";
        private const string buttonMoveDesk = "MoveDesk";
        private const string buttonTargetSkip = "TargetSkip";
        private const string buttonTargetMove = "TargetMove";
        private const string buttonTextrures = "Textures";
        private const string buttonWall = "Wall";
        private const string buttonSwapX = "SwapX";
        private const string buttonSwapY = "SwapY";

        private const string IdentFileUser = "A-";
        private const string IdentFileTarget = "B-";
        private const string IdentFileDesk = "X-";
        private const string IdentFileWall = "Y-";
        private const string IdentFileSound = "Z-";


        #region declaration

        public enum EnumTaskType
        {
            BallOnDesk = 0,
            Labyrinth,
        }

        EnumTaskType taskType = EnumTaskType.BallOnDesk;

        enum EnumMoveWith
        {
            Desk = 0,
            Ball,
        }
        EnumMoveWith moveWith = EnumMoveWith.Desk;

        enum EnumMode
        {
            None = 0,

            WallsYes = 1,
            TextureYes = 2,
            TargetMove = 4,
            LineShow = 8,

            SwapX = 16,
            SwapY = 32,
        }
        EnumMode mode = EnumMode.WallsYes;

        enum EnumFlags
        {
            None = 0,
            NewTexture = 1,
            NewGame = 2,

        }

        private InfoItemDoubleAzPercent hodnotaPitch = new InfoItemDoubleAzPercent { Name = "Y", value = 0.0 };
        private InfoItemDoubleAzPercent hodnotaRoll = new InfoItemDoubleAzPercent { Name = "X", value = 0.0 };
        private InfoItemOneToX sensitivity = new InfoItemOneToX { Name = "Citlivost", value = 1 };

        private double pitch = 0.0;
        private double roll = 0.0;
                
        System.Windows.Threading.DispatcherTimer timerLocal = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(50),
        };

        RotateTransform3D deskRotateX = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0));
        RotateTransform3D deskRotateZ = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0));
        TranslateTransform3D userTranslate = new TranslateTransform3D(0, 0, 0);
        TranslateTransform3D targetTranslate = new TranslateTransform3D(0, 0, 0);

        double deskWidth = 11;
        double deskHeight = 0.2f;
        double userHeight = 1;
        double userSize = 0.6f;
        double speed = 0.01f;

        Color colorWallTop = Color.FromRgb(80, 80, 200);
        Color colorWallSide = Color.FromRgb(20, 20, 200);

        PerspectiveCamera camera = new PerspectiveCamera
        {
            Position = new Point3D(0, 12, 18),
            LookDirection = new System.Windows.Media.Media3D.Vector3D(0, -10, -15),
        };
        
        Light ambientLight = new AmbientLight { Color = Colors.White };

        OneItem[,] game = null;

        Point targetPos = new Point(0, 0);
        double targetSpeedStep = 0.01f;
        Point targetSpeed = new Point(0, 0);
        int targetSteps = 0;

        private enum EnumDir { MinusX, PlusX, MinusY, PlusY, Ham, }

        string[] picNames = null;
        string nameTextureDesk = null;
        
        EnumFlags flags = EnumFlags.None;

        Random random = new Random();

        Utils.SourceDirsAndFiles dataPossible = new Utils.SourceDirsAndFiles
        {
            Mode = Utils.SourceDirsAndFiles.EnumMode.AutoReload,
            Idents = new string[]{ IdentFileUser, IdentFileTarget, IdentFileDesk, IdentFileWall, IdentFileSound },
            Directory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data", "PohybPlochaObrazky"),
        };

        #endregion

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            // The creation date is parsed from a fixed literal using the letter-separated format.
            TaskDescItemAdd(EnumTaskDescItem.DateCreator, DateTime.ParseExact(@"2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(major: 1, minor: 0, build: 0, revision: 0));

            #region info items

            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.Score | TaskConstants.EnumInfoItemDefault.Level;

            InfoItemsAdd(1, new InfoItemBase[]
            {
                hodnotaPitch,
                hodnotaRoll,
                sensitivity,
            });

            #endregion

            #region GUI

            ControlButtonsSet(EnumNumber.One, "Start", "Stop", "Next", "XXXXX", "LevelMinus", "LevelPlus", "XXXXX", "Sensitivity", "CalibZero", "XXXXX", "Back");

            taskGUIItems[EnumNumber.One] = new TaskGUIItem
            {
                number = EnumNumber.One,
                guiItem = EnumGUIItem.Viewport3D,
            };

            #endregion

            // The tick runs every 50 ms, so a target moving 0.01 per tick covers 0.2 units per
            // second.
            timerLocal.Tick += (semder, e) =>
            {
                #region target move

                // A moving target only advances while the user is within 0.7 of a cell width of
                // it. When its steps run out, a new destination is chosen.
                if (taskType == EnumTaskType.BallOnDesk && mode.HasFlag(EnumMode.TargetMove))
                {
                    // game must already exist here. It is created by the task start methods.
                    double size = deskWidth / game.GetLength(0);

                    var sizeV = Math.Sqrt((targetTranslate.OffsetX - userTranslate.OffsetX) * (targetTranslate.OffsetX - userTranslate.OffsetX) +
                        (targetTranslate.OffsetZ - userTranslate.OffsetZ) * (targetTranslate.OffsetZ - userTranslate.OffsetZ));

                    if (sizeV < size * 0.7f)
                    {
                        targetTranslate.OffsetX += targetSpeed.X;
                        targetTranslate.OffsetZ += targetSpeed.Y;

                        // This only counts down while steps remain, so BallOnDeskTaskStep runs
                        // once per arrival, not on every tick.
                        if (targetSteps > 0)
                        {
                            targetSteps--;

                            if (targetSteps == 0)
                                BallOnDeskTaskStep();
                        }
                    }
                }
                #endregion

                #region desk move

                // Pitch and roll are each applied on every tick, so diagonal tilt moves along both
                // axes.
                if (pitch != 0)
                {
                    if (pitch < 0)
                        ActionByMove(EnumDir.MinusY);
                    else
                        ActionByMove(EnumDir.PlusY);
                }

                if (roll != 0)
                {
                    if (roll < 0)
                        ActionByMove(EnumDir.MinusX);
                    else
                        ActionByMove(EnumDir.PlusX);
                }

                #endregion
            };
            timerLocal.IsEnabled = true;

            SensorsActions |= EnumSensorsAction.rotationAndAccelerationTask64;
        }

        protected override void TaskOnInit()
        {
            // If the parameter cannot be read as a task type, the ball task is used.
            try
            {
                taskType = (EnumTaskType)taskParam.paramSimple;
            }
            catch
            {
                taskType = EnumTaskType.BallOnDesk;
            }

            // Mode is rebuilt on every init. Labyrinth starts with walls on, while BallOnDesk
            // starts with every option off.
            mode = EnumMode.None;

            switch (taskType)
            {
                case EnumTaskType.BallOnDesk:

                    ControlButtonsSet(EnumNumber.Two, buttonMoveDesk, buttonMoveBall, "XXXXX", buttonTargetSkip, buttonTargetMove, "XXXXX", buttonTextrures, "XXXXX", buttonSwapX, buttonSwapY);

                    // Desk textures are listed once per init. BallOnDeskTaskStart picks one at
                    // random when NewTexture is set.
                    picNames = System.IO.Directory.GetFiles(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DeskTexture"));
                    break;
                case EnumTaskType.Labyrinth:

                    mode |= EnumMode.WallsYes | EnumMode.TargetMove;

                    ControlButtonsSet(EnumNumber.Two, buttonMoveDesk, buttonMoveBall, "XXXXX", buttonWall, "XXXXX", buttonTextrures, "XXXXX", buttonSwapX, buttonSwapY);
                    break;
            }

            flags = EnumFlags.NewGame | EnumFlags.NewTexture;

            base.TaskOnInit();
        }

        protected override void TaskOnClose()
        {
            base.TaskOnClose();

            taskGUIItems[EnumNumber.One].viewport3D.Children.Clear();
        }

        protected override void TaskOnSizeChange()
        {
            taskGUIItems[EnumNumber.One].viewport3D.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.One].viewport3D.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
        }

        protected override void TaskOnLevelChange(TaskConstants.EnumLevelChange action)
        {
            flags = EnumFlags.NewGame;
        }

        protected override void TaskOnUserButton(string buttonName)
        {
            switch (buttonName)
            {
                case "CalibZero":

                    CalibZeroFromTask();
                    break;

                case "Sensitivity":

                    sensitivity.Plus();
                    break;

                case buttonMoveBall:

                    moveWith = EnumMoveWith.Ball;

                    flags = EnumFlags.None;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;

                case buttonMoveDesk:

                    moveWith = EnumMoveWith.Desk;

                    flags = EnumFlags.None;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;

                case buttonTextrures:
                    
                    ModeChangeFlag(EnumMode.TextureYes);

                    flags = EnumFlags.None;

                    if (taskType == EnumTaskType.BallOnDesk)
                        flags |= EnumFlags.NewTexture;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;


                case buttonSwapX:

                    ModeChangeFlag(EnumMode.SwapX);

                    flags = EnumFlags.None;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;

                case buttonSwapY:

                    ModeChangeFlag(EnumMode.SwapY);

                    flags = EnumFlags.None;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;

                case buttonTargetSkip:

                    if (mode.HasFlag(EnumMode.TargetMove))
                        mode -= EnumMode.TargetMove;

                    if (mode.HasFlag(EnumMode.LineShow))
                        mode -= EnumMode.LineShow;

                    flags = EnumFlags.NewGame;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;

                case buttonTargetMove:

                    mode |= EnumMode.TargetMove | EnumMode.LineShow;
                    flags = EnumFlags.NewGame;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;

                case buttonWall:

                    ModeChangeFlag(EnumMode.WallsYes);

                    flags = EnumFlags.None;

                    TaskAction(TaskConstants.EnumTaskAction.BTNNew);
                    break;
            }


        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            // The task's own buttons set the flags they want before they ask for New (BTNNew), so
            // their layout is kept. Any other New builds a new game with new textures.
            if (action != TaskConstants.EnumTaskAction.BTNNew)
                flags = EnumFlags.NewGame | EnumFlags.NewTexture;

            // The user and target start at the desk centre before the world is rebuilt.
            userTranslate.OffsetZ = userTranslate.OffsetX = targetTranslate.OffsetZ = targetTranslate.OffsetX = 0f;

            taskGUIItems[EnumNumber.One].viewport3D.Children.Clear();
            // Tilt is cleared and applied once, so the desk is level before the first reading
            // arrives.
            pitch = roll = 0;
            SetTransform();
            hodnotaPitch.value = hodnotaRoll.value = 0;

            switch (taskType)
            {
                case EnumTaskType.BallOnDesk: BallOnDeskTaskStart(); break;
                case EnumTaskType.Labyrinth: LabirynthTaskStart(); break;
            }

            return TaskConstants.EnumTaskOnReturn.ModuleRunning;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            iFramework.ControlButtonsState(
                EnumControlButtonState.Active_Inactive,
                moveWith == EnumMoveWith.Ball ? buttonMoveBall : buttonMoveDesk,
                buttonMoveBall, buttonMoveDesk);

            iFramework.ControlButtonsState(
                mode.HasFlag(EnumMode.TextureYes) ? EnumControlButtonState.Active_Inactive : EnumControlButtonState.Inactive_Active,
                buttonTextrures, buttonTextrures);

            iFramework.ControlButtonsState(
                mode.HasFlag(EnumMode.SwapX) ? EnumControlButtonState.Active_Inactive : EnumControlButtonState.Inactive_Active,
                buttonSwapX, buttonSwapX);

            iFramework.ControlButtonsState(
                mode.HasFlag(EnumMode.SwapY) ? EnumControlButtonState.Active_Inactive : EnumControlButtonState.Inactive_Active,
                buttonSwapY, buttonSwapY);

            switch (taskType)
            {
                case EnumTaskType.BallOnDesk:

                    iFramework.ControlButtonsState(EnumControlButtonState.Active_Inactive,
                        mode.HasFlag(EnumMode.TargetMove) ? buttonTargetMove : buttonTargetSkip,
                        buttonTargetSkip, buttonTargetMove);

                    break;

                case EnumTaskType.Labyrinth:

                    iFramework.ControlButtonsState(
                        mode.HasFlag(EnumMode.WallsYes) ? EnumControlButtonState.Active_Inactive : EnumControlButtonState.Inactive_Active,
                        buttonWall, buttonWall);

                    break;
            }

            return TaskConstants.EnumTaskOnReturn.ModuleRunning;
        }

        #region Ballon desk task

        private void BallOnDeskTaskStart()
        {
            if (flags.HasFlag(EnumFlags.NewTexture))
            {
                nameTextureDesk = picNames[random.Next(picNames.Length)];
                // Subtracting a flag is only valid when it is set, which the check above
                // guarantees. The same holds in ModeChangeFlag.
                flags -= EnumFlags.NewTexture;
            }

            taskGUIItems[EnumNumber.One].viewport3D.Children.Clear();
            infoItemScore.Value = 0;

            // Grid side grows by 4 per level and is always odd. Level 0 gives 3, level 1 gives 7,
            // level 2 gives 11.
            int dim = 3 + 4 * infoItemLevel.Value;

            #region generate game 

            // The array is kept only if its size still matches, but every cell is replaced, so no
            // state from the previous game survives.
            if (game == null || game.GetLength (0) != dim || game.GetLength (1) != dim)
                game = new OneItem[dim, dim];

            for (int i = 0; i < dim; i++)
                for (int j = 0; j < dim; j++)
                    game[i, j] = new OneItem();

            
            #endregion

            #region user & target create

            // The ball rests on the top face of the desk.
            userTranslate.OffsetY = deskHeight / 2 + userHeight / 2;
            {
                var cam = new PerspectiveCamera()
                {
                    Position = new Point3D(0, 12, 18),
                    LookDirection = new Vector3D(0, -10, -15),
                };
                taskGUIItems[EnumNumber.One].viewport3D.Camera = cam;
            }

            {
                var collection = taskGUIItems[EnumNumber.One].viewport3D.Children;
                var visual = Graphics3DUtils01.CreateBoxColorsOrTextures(null,
                    new Point3D(0, 0, 0), deskWidth / 2f, deskHeight / 2f, deskWidth / 2f,
                    nameTextureDesk != null && mode.HasFlag(EnumMode.TextureYes) ? (object)nameTextureDesk : Colors.LightGreen, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black);

                var visual3DModel = visual.ToVisual3D(ambientLight, deskRotateX, deskRotateZ);

                collection.Add(visual3DModel);
            }

            // The ball size is 0.3 of a cell, so it fits between walls of the same grid.
            userSize = (deskWidth / game.GetLength(0)) * 0.3f;
            {
                var collection = taskGUIItems[EnumNumber.One].viewport3D.Children;
                var visual = Graphics3DUtils01.CreateBall(null, 2, 2, userSize, System.Windows.Media.Colors.Blue);

                var visual3DModel = visual.ToVisual3D(ambientLight, userTranslate, deskRotateX, deskRotateZ);

                collection.Add(visual3DModel);
            }

            {
                var sizeC = deskWidth / game.GetLength(0) / 2f;
                var target = 0.8f * sizeC;
                
                var collection = taskGUIItems[EnumNumber.One].viewport3D.Children;
                var visual = Graphics3DUtils01.CreateBoxColorsOrTextures(null,
                    new Point3D(0, 0, 0), target, 0.01f, target, Colors.Red, Colors.DarkRed, Colors.DarkRed, Colors.DarkRed, Colors.DarkRed, null);
                
                var visual3DModel = visual.ToVisual3D(ambientLight, targetTranslate, deskRotateX, deskRotateZ);

                collection.Add(visual3DModel);
            }
            // The target sits just above the desk surface so it is drawn over it.
            targetTranslate.OffsetY = deskHeight / 2 + 0.1f;

            #endregion

            if (flags.HasFlag(EnumFlags.NewGame))
            {
                BallOnDeskTaskStep();
                flags -= EnumFlags.NewGame;
            }
        }

        private void BallOnDeskTaskStep()
        {
            do
            {
                // The flat index is split into a row and a column. This works because the grid is
                // square. Example: dim 7, pos 23 gives row 3, column 2.
                var pos = random.Next(game.GetLength(0) * game.GetLength(1));
                var posR = pos / game.GetLength(0);
                var posC = pos % game.GetLength(1);


                #region create target 0
                
                var size = deskWidth / game.GetLength(0) / 2f;
                var target = 0.8f * size;

                if (!mode.HasFlag(EnumMode.TargetMove))
                {
                    // This is the centre of the cell in desk coordinates. Example: dim 7, width
                    // 11, cell 1.571, half-cell 0.786. Column 2 gives 3.143 + 0.786 - 5.5 =
                    // -1.571.
                    targetTranslate.OffsetX = posC / ((float)game.GetLength(0) / deskWidth) + size - deskWidth / 2;
                    targetTranslate.OffsetZ = posR / ((float)game.GetLength(1) / deskWidth) + size - deskWidth / 2;
                }
                else
                {
                    targetPos.X = posC / ((float)game.GetLength(0) / deskWidth) + size - deskWidth / 2;
                    targetPos.Y = posR / ((float)game.GetLength(1) / deskWidth) + size - deskWidth / 2;
                    var lenght = Math.Sqrt((targetPos.X - targetTranslate.OffsetX) * (targetPos.X - targetTranslate.OffsetX) +
                        (targetPos.Y - targetTranslate.OffsetZ) * (targetPos.Y - targetTranslate.OffsetZ));

                    // This is the number of timer ticks needed at 0.01 units per tick. Example: a
                    // distance of 2.2 gives 220 steps, and each step adds one 220th of the offset.
                    targetSteps = (int)(lenght / targetSpeedStep);

                    targetSpeed.X = (targetPos.X - targetTranslate.OffsetX) / targetSteps;
                    targetSpeed.Y = (targetPos.Y - targetTranslate.OffsetZ) / targetSteps;
                }
                #endregion



            } while (mode.HasFlag(EnumMode.TargetMove) && (targetSteps == 0 || targetPos.X == 0 || targetPos.Y == 0));
        }

        #endregion

        #region labirynth task


        private void LabirynthTaskStart()
        {

            infoItemScore.Value = 0;
            #region generate game 

            // The maze is regenerated only when NewGame is set. Otherwise the previous layout is
            // redrawn.
            if (flags.HasFlag(EnumFlags.NewGame))
            {
                int dim = 3 + 4 * infoItemLevel.Value;

                if (game == null || game.GetLength(0) != dim || game.GetLength(1) != dim)
                    game = new OneItem[dim, dim];
                for (int i = 0; i < dim; i++)
                {
                    for (int j = 0; j < dim; j++)
                    {
                        game[i, j] = new OneItem();
                        // check if the case has the pattern , pattern start only on cases which x and y coords are even
                        if (i % 2 == 0 && j % 2 == 0)
                            game[i, j].pieceType = OneItem.EnumPieceType.Start;
                        else
                            game[i, j].pieceType = OneItem.EnumPieceType.Way;
                    }
                }
                // set the corners to walls
                for (int i = 0; i < dim; i++)
                {
                    game[i, 0].pieceType = OneItem.EnumPieceType.Wall;
                    game[i, dim - 1].pieceType = OneItem.EnumPieceType.Wall;
                }
                for (int i = 0; i < dim; i++)
                {
                    game[0, i].pieceType = OneItem.EnumPieceType.Wall;
                    game[dim - 1, i].pieceType = OneItem.EnumPieceType.Wall;
                }
                // Each pass picks a remaining Start cell and turns cells into Wall along one
                // direction until it reaches a cell that is already a wall. The outer loop ends
                // once no Start cell is left, so every start point joins the wall network.
                List<Point> listPoints = new List<Point>();
                // loop to finish the pattern
                do
                {
                    // creating a list of start cases
                    listPoints.Clear();
                    for (int i = 0; i < dim; i++)
                        for (int j = 0; j < dim; j++)
                            if (game[i, j].pieceType == OneItem.EnumPieceType.Start)
                                listPoints.Add(new Point(i, j));

                    if (listPoints.Count > 0)
                    {
                        // picks a random item in the list
                        Point p = listPoints[random.Next(listPoints.Count - 1)];
                        // picks a random direction
                        int decision = random.Next(0, 4);

                        // it will stop when the first case it encounters is a wall
                        do
                        {
                            // convert the case in a wall
                            game[(int)p.X, (int)p.Y].pieceType = OneItem.EnumPieceType.Wall;
                            // The border is all Wall, so a run always stops at the border at the
                            // latest and p never leaves the array.
                            switch (decision)
                            {
                                // follow one of the directions
                                case 0: p.X += 1; break;
                                case 1: p.X -= 1; break;
                                case 2: p.Y += 1; break;
                                case 3: p.Y -= 1; break;
                            }

                        } while (game[(int)p.X, (int)p.Y].pieceType != OneItem.EnumPieceType.Wall);
                    }
                } while (listPoints.Count > 0);
                flags -= EnumFlags.NewGame;
            }
            #endregion

            // A new texture set is taken only when requested, so toggling walls keeps the current
            // pictures.
            if (flags.HasFlag(EnumFlags.NewTexture))
            {
                dataPossible.Next();
                flags -= EnumFlags.NewTexture;
            }

            LabirynthCreateWorld();
        }

        private void LabirynthCreateWorld()
        {
            taskGUIItems[EnumNumber.One].viewport3D.Children.Clear();

            userTranslate.OffsetY = deskHeight / 2 + userHeight / 2;
            taskGUIItems[EnumNumber.One].viewport3D.Camera = camera;

            var modelGroup = Graphics3DUtils01.CreateBoxColorsOrTextures(null,
                new Point3D(0, 0, 0), deskWidth / 2f, deskHeight / 2f, deskWidth / 2f,
                dataPossible[IdentFileDesk] != null && mode.HasFlag(EnumMode.TextureYes) ? (object)dataPossible[IdentFileDesk] : Colors.LightGreen, Colors.Black, Colors.Black, Colors.Black, Colors.Black, Colors.Black);

            {
                var collection = taskGUIItems[EnumNumber.One].viewport3D.Children;

                var visual3DModel = modelGroup.ToVisual3D(ambientLight, deskRotateX, deskRotateZ);

                collection.Add(visual3DModel);
            }


            List<Point> points = new List<Point>();
            // looks for walls than only has one way
            for (int i = 1; i < game.GetLength(0) - 1; i++)
                for (int j = 1; j < game.GetLength(1) - 1; j++)
                {
                    // The middle cell is never made a target because the user is placed at offset
                    // 0, which is the centre of the middle cell when dim is odd.
                    if (j == game.GetLength(1) / 2 && i == game.GetLength(0) / 2)
                        continue;

                    if (game[j, i].pieceType != OneItem.EnumPieceType.Way)
                        continue;

                    int count = 0;
                    if (game[j - 1, i].pieceType == OneItem.EnumPieceType.Wall) count++;
                    if (game[j + 1, i].pieceType == OneItem.EnumPieceType.Wall) count++;
                    if (game[j, i - 1].pieceType == OneItem.EnumPieceType.Wall) count++;
                    if (game[j, i + 1].pieceType == OneItem.EnumPieceType.Wall) count++;

                    // A Way cell with walls on three sides is a dead end. Every dead end becomes a
                    // target, because numRandomPoints starts at the full count.
                    if (count == 3) points.Add(new Point { X = j, Y = i });
                }

            // give a value of the number of points that should have a target
            int numRandomPoints = points.Count;
            // Each chosen point is removed from the list, so no cell is picked twice.
            while (numRandomPoints > 0 && points.Count > 0)
            {
                int num = random.Next(points.Count);
                game[(int)points[num].X, (int)points[num].Y].pieceType = OneItem.EnumPieceType.Target;
                numRandomPoints--;
                points.RemoveAt(num);
            }

            LabirynthCreateWalls(modelGroup);

            // In the labyrinth, the figure is half a cell wide and 1.7 times as tall as it is
            // wide.
            userSize = (deskWidth / game.GetLength(0)) * 0.5f;
            userHeight = userSize * 1.7f;
            {
                var collection = taskGUIItems[EnumNumber.One].viewport3D.Children;
                var visual = Graphics3DUtils01.CreateBoxColorsOrTextures(null,
                    new Point3D(0, 0, 0), userSize / 2, userHeight / 2, userSize / 2, Colors.Gray, dataPossible[IdentFileUser], dataPossible[IdentFileUser], dataPossible[IdentFileUser], null, null);

                var visual3DModel = visual.ToVisual3D(ambientLight, userTranslate, deskRotateX, deskRotateZ);

                collection.Add(visual3DModel);
            }
            // The figure starts at the desk centre, which matches the middle cell kept free of
            // targets.
            userTranslate.OffsetX = userTranslate.OffsetZ = 0;
        }

        private void LabirynthCreateWalls(Model3DGroup model3DGroup)
        {
            if (game == null) return;

            var size = deskWidth / game.GetLength(0) / 2f;
            var target = 0.8f * size;
            // Wall half-height shrinks with level. Level 2 gives 0.06. From level 7 up it stays at
            // the 0.01 floor.
            var wallHigh = (0.08f - infoItemLevel.Value / 100f);
            if (wallHigh < 0.01f)
                wallHigh = 0.01f;

            #region plocha

            for (int y = 0; y < game.GetLength(0); y++)
            {
                for (int x = 0; x < game.GetLength(1); x++)
                {
                    // game is indexed [row, column]. The row maps to Z and the column to X, the
                    // same order the movement checks and TestHit use.
                    if (game[x, y].pieceType == OneItem.EnumPieceType.Wall && mode.HasFlag(EnumMode.WallsYes))
                        Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D
                        {
                            X = y / ((float)game.GetLength(0) / deskWidth) + size - deskWidth / 2,
                            Y = deskHeight / 2 + wallHigh,
                            Z = x / ((float)game.GetLength(1) / deskWidth) + size - deskWidth / 2
                        }, size, wallHigh, size, dataPossible[IdentFileWall] != null && mode.HasFlag(EnumMode.TextureYes) ? (object)dataPossible[IdentFileWall] : colorWallTop, colorWallSide, colorWallSide, colorWallSide, colorWallSide, colorWallSide);

                    if (game[x, y].pieceType == OneItem.EnumPieceType.Target)
                    {
                        game[x, y].ptrModelVisual = Graphics3DUtils01.CreateBoxColorsOrTextures(null,
                            new Point3D
                            {
                                X = y / ((float)game.GetLength(0) / deskWidth) + size - deskWidth / 2,
                                Y = deskHeight / 2 + wallHigh,
                                Z = x / ((float)game.GetLength(1) / deskWidth) + size - deskWidth / 2
                            },
                            target, 0.01f, target, dataPossible[IdentFileTarget], null, null, null, null, null).ToVisual3D(ambientLight, deskRotateX, deskRotateZ);

                        taskGUIItems[EnumNumber.One].viewport3D.Children.Add(game[x, y].ptrModelVisual);
                    }
                }
            }
            #endregion
        }

        #endregion

        #region controling
        
        protected override void OnDataToTaskSimple()
        {
            // A NaN reading keeps the previous value instead of corrupting the angle.
            if (!double.IsNaN(moveData.Pitch))
                pitch = moveData.Pitch;

            if (!double.IsNaN(moveData.Roll))
                roll = moveData.Roll;

            if (SensorsBaseApp.SensorsForApp.Setup.Items.CalibRange01Yes)
            {
                // The calibrated zero is subtracted before swapping, so the swap mirrors around
                // the calibrated position.
                if (!double.IsNaN(moveData.Pitch)) pitch -= calibZeroPitch;
                if (!double.IsNaN(moveData.Roll)) roll -= calibZeroRoll;
            }

            // SwapX negates pitch and SwapY negates roll, as the code stands.
            if (mode.HasFlag(EnumMode.SwapX) && !double.IsNaN(moveData.Pitch)) pitch = -pitch;
            if (mode.HasFlag(EnumMode.SwapY) && !double.IsNaN(moveData.Roll)) roll = -roll;

            SetTransform();
        }

        protected override void OnCmdToTask(ButtonEvent buttonEventArg)
        {
            switch (buttonEventArg.cmdType)
            {
                case SensorsDataConsts.EnumCommandType.Start: TaskAction(TaskConstants.EnumTaskAction.BTNStart); break;

                case SensorsDataConsts.EnumCommandType.Zero: TaskOnUserButton("CalibZero"); break;
            }
        }

        private void ActionByMove(EnumDir dir)
        {
            if (game == null) return;

            // Speed is proportional to tilt and divided by sensitivity. Example: roll 30,
            // sensitivity 1 gives 0.01 * 30 / 3 = 0.1 units per tick.
            var speedLocalX = speed * Math.Abs(roll) / 3 / sensitivity.value;
            var speedLocalY = speed * Math.Abs(pitch) / 3 / sensitivity.value;

            // Dead zone. If both tilts are below 0.03, nothing moves.
            if (Math.Abs(pitch) < 0.03f && Math.Abs(roll) < 0.03f) return;

            bool canMove = true;

            switch (dir)
            {
                case EnumDir.MinusX:

                    // The ball edge must stay inside the desk half-width. Otherwise the step is
                    // refused without touching the grid.
                    if (userTranslate.OffsetX - userSize / 2 - speedLocalX <= -deskWidth / 2) return;

                    #region ubezpečení proti wall hac
                    {
                        var x1 = (int)(PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2 - userSize / 2) - speedLocalX);
                        var y1 = (int)PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2 - userSize / 2);
                        var y2 = (int)PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2 + userSize / 2);

                        // Cells off the grid are refused before indexing, so game is never read
                        // out of range.
                        if (!IsOnDesk(x1, y1, y2)) return;

                        // Every row the ball overlaps is checked, so a ball that straddles two
                        // cells cannot slip past a wall corner.
                        for (int y = y1; y <= y2; y++) if (game[y, x1].pieceType == OneItem.EnumPieceType.Wall) { canMove = false; break; }

                        // With walls switched off, the ball passes through wall cells.
                        if (!mode.HasFlag(EnumMode.WallsYes)) canMove = true;

                        if (canMove)
                        {
                            userTranslate.OffsetX -= speedLocalX;
                            // The hit test runs only after a move that was actually made.
                            TestHit(x1, (int)PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2));
                        }
                    }
                    #endregion

                    break;

                case EnumDir.PlusX:

                    if (userTranslate.OffsetX + userSize / 2 + speedLocalX >= deskWidth / 2) return;

                    #region ubezpečení proti wall hac
                    {
                        var x1 = (int)(PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2 + userSize / 2) + speedLocalX);
                        var y1 = (int)PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2 - userSize / 2);
                        var y2 = (int)PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2 + userSize / 2);

                        if (!IsOnDesk(x1, y1, y2)) return;

                        for (int y = y1; y <= y2; y++) if (game[y, x1].pieceType == OneItem.EnumPieceType.Wall) { canMove = false; break; }

                        if (!mode.HasFlag(EnumMode.WallsYes)) canMove = true;

                        if (canMove)
                        {
                            userTranslate.OffsetX += speedLocalX;
                            TestHit(x1, (int)PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2));
                        }
                    }
                    #endregion
                    break;

                case EnumDir.MinusY:

                    if (userTranslate.OffsetZ - userSize / 2 - speedLocalY <= -deskWidth / 2) return;

                    #region ubezpečení proti wall hac
                    {
                        var y1 = (int)(PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2 - userSize / 2) - speedLocalY);
                        var x1 = (int)PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2 - userSize / 2);
                        var x2 = (int)PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2 + userSize / 2);

                        if (!IsOnDesk(y1, x1, x2)) return;

                        for (int x = x1; x <= x2; x++) if (game[y1, x].pieceType == OneItem.EnumPieceType.Wall) { canMove = false; break; }

                        if (!mode.HasFlag(EnumMode.WallsYes)) canMove = true;

                        if (canMove)
                        {
                            userTranslate.OffsetZ -= speedLocalY;
                            TestHit((int)PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2), y1);
                        }
                    }
                    #endregion

                    break;

                case EnumDir.PlusY:

                    if (userTranslate.OffsetZ + userSize / 2 + speedLocalY >= deskWidth / 2) return;

                    #region ubezpečení proti wall hac
                    {
                        var y1 = (int)(PlochaOffsetToPolicko(userTranslate.OffsetZ + deskWidth / 2 + userSize / 2) + speedLocalY);
                        var x1 = (int)PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2 - userSize / 2);
                        var x2 = (int)PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2 + userSize / 2);

                        if (!IsOnDesk(y1, x1, x2)) return;

                        for (int x = x1; x <= x2; x++) if (game[y1, x].pieceType == OneItem.EnumPieceType.Wall) { canMove = false; break; }

                        if (!mode.HasFlag(EnumMode.WallsYes)) canMove = true;

                        if (canMove)
                        {
                            userTranslate.OffsetZ += speedLocalY;
                            TestHit((int)PlochaOffsetToPolicko(userTranslate.OffsetX + deskWidth / 2), y1);
                        }
                    }
                    #endregion

                    break;
            }
        }

        /// <summary>
        /// This converts a distance from the desk edge into a cell index. Example: width 11, dim 7,
        /// offset 3.2 gives 2.04, which is cell 2.
        /// </summary>
        private double PlochaOffsetToPolicko(double offset)
        {
            return offset / (deskWidth / game.GetLength(0));
        }

        /// <summary>
        /// The grid is square, so every index is checked against the same bound.
        /// </summary>
        private bool IsOnDesk(params int[] poss)
        {
            foreach (var p in poss)
                if (p < 0 || game.GetLength(0) - 1 < p) return false;
            return true;
        }

        private void TestHit(int posX, int posY)
        {
            switch (taskType)
            {
                case EnumTaskType.BallOnDesk:

                    #region ball on desk task

                    var size = deskWidth / game.GetLength(0) / 2f;
                    var sizeV = Math.Sqrt((targetTranslate.OffsetX - userTranslate.OffsetX) * (targetTranslate.OffsetX - userTranslate.OffsetX) + 
                        (targetTranslate.OffsetZ - userTranslate.OffsetZ) * (targetTranslate.OffsetZ - userTranslate.OffsetZ));

                    // A static target is hit within half a cell of the ball centre. Moving targets
                    // are handled by the timer instead.
                    if (sizeV < size && !mode.HasFlag(EnumMode.TargetMove))
                        BallOnDeskTaskStep();
                    #endregion

                    break;

                case EnumTaskType.Labyrinth:

                    #region labyrinth task

                    // TestHit receives the column first and the row second, hence [posY, posX].
                    if (game[posY, posX].pieceType == OneItem.EnumPieceType.Target)
                    {
                        // The visual is removed and the cell becomes Way, so the same target
                        // cannot score twice.
                        taskGUIItems[EnumNumber.One].viewport3D.Children.Remove(game[posY, posX].ptrModelVisual);
                        game[posY, posX].ptrModelVisual = null;
                        game[posY, posX].pieceType = OneItem.EnumPieceType.Way;

                        infoItemScore.Value ++;

                        prehrajZvuk(dataPossible[IdentFileSound]);
                    }

                    #endregion

                    break;
            }

        }

        private void SetTransform()
        {
            switch (moveWith)
            {
                case EnumMoveWith.Ball:

                    // In Ball mode, tilt maps linearly to position, clamped to the desk edge.
                    // Example: range3D 45, roll 22.5, width 11 gives 22.5 / 45 * 5.5 = 2.75.
                    var rolX = roll / SensorsBaseApp.SensorsForApp.Setup.Items.range3D * deskWidth / 2;

                    if (rolX < -deskWidth / 2) rolX = -deskWidth / 2;
                    if (rolX > deskWidth / 2) rolX = deskWidth / 2;

                    var rolY = pitch / SensorsBaseApp.SensorsForApp.Setup.Items.range3D * deskWidth / 2;

                    if (rolY < -deskWidth / 2) rolY = -deskWidth / 2;
                    if (rolY > deskWidth / 2) rolY = deskWidth / 2;

                    userTranslate.OffsetX = rolX;
                    userTranslate.OffsetZ = rolY;
                    break;

                case EnumMoveWith.Desk:

                    ((AxisAngleRotation3D)deskRotateZ.Rotation).Angle = ((Math.Abs(roll) < SensorsBaseApp.SensorsForApp.Setup.Items.range3D ? -roll : SensorsBaseApp.SensorsForApp.Setup.Items.range3D * Math.Sign(-roll))) / sensitivity.value;
                    ((AxisAngleRotation3D)deskRotateX.Rotation).Angle = ((Math.Abs(pitch) < SensorsBaseApp.SensorsForApp.Setup.Items.range3D ? pitch : SensorsBaseApp.SensorsForApp.Setup.Items.range3D * Math.Sign(pitch))) / sensitivity.value;

                    break;
            }

            // The indicators show tilt as a fraction of range3D. At or beyond the range they show
            // 1.
            hodnotaPitch.value = Math.Abs(pitch) < SensorsBaseApp.SensorsForApp.Setup.Items.range3D ? pitch / SensorsBaseApp.SensorsForApp.Setup.Items.range3D : 1;
            hodnotaRoll.value = Math.Abs(roll) < SensorsBaseApp.SensorsForApp.Setup.Items.range3D ? roll / SensorsBaseApp.SensorsForApp.Setup.Items.range3D : 1;


        }

        #endregion

        #region Additional help function

        private void prehrajZvuk(string cestaKSouboru)
        {
            if (String.IsNullOrWhiteSpace(cestaKSouboru))
                return;

            // Load reads the file before Play starts. A blank path plays nothing.
            System.Media.SoundPlayer hra = new System.Media.SoundPlayer(cestaKSouboru);
            hra.Load();
            hra.Play();

        }

        #endregion

        /// <summary>
        /// Toogle value on flag
        /// </summary>
        private bool ModeChangeFlag(EnumMode flagToChange)
        {
            // This toggles one mode bit. Subtraction is used only when the bit is known to be set,
            // so other bits stay intact.
            if (!mode.HasFlag(flagToChange))
                mode |= flagToChange;
            else
                mode -= flagToChange;

            return mode.HasFlag(flagToChange);
        }
    }
}
