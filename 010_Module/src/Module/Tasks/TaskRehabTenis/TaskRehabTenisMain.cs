/*
 * Runs a paddle-and-ball rehabilitation game on a canvas, in which a sensor value in the range
 * -1..1 steers the player's paddle along the bottom edge. TaskOnNew rebuilds the scene for the
 * chosen mode: a rally against a wall, a rally against a partner paddle that tracks the ball, or
 * brick breaking. TaskOnStart starts a 20 ms timer whose Tick calls Moving, and TaskOnStop stops
 * it. Moving advances ballPosition by a fixed step in each direction set in dir, reflects the ball
 * off the walls, paddles and bricks, and then redraws the ellipse. OnDataToTaskSimple passes each
 * sensor sample to UserMove, and the paddle and ball logic both rely on the canvas size and the
 * okraj margin.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;

using System.Windows.Controls;

namespace Module.Tasks.TaskRehabTenis
{
    /// <summary>
    /// Task drawn on one canvas (taskGUIItems number1). Every shape is a long-lived field that is
    /// added back to that canvas after TaskOnNew clears it.
    /// </summary>
    public class TaskRehabTenisMain : WindowsRehabMovement.TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
    {
        #region Constants and Variables

        // static member

        /// <summary>List of task entries in the maintask static module.
        /// One maintask assembly may contain more maintasks</summary>
        public static TaskEntry[] TaskEntries = new TaskEntry[]{
            new TaskEntry{pictureName = "Rehab/PicTenis"}
        };

        /// <summary>
        /// Name recorded in the task description by TaskOnCreate.
        /// </summary>
        public const string TaskInternalName = "MoveTenis";
        /// <summary>
        /// Button names for the second button row. TaskOnUserButton switches on these same strings,
        /// so a rename must change both places.
        /// </summary>
        private const string buttonTenisWall = "TenisWall";
        private const string buttonTenisPartner = "TenisPartner";
        private const string buttonPinBall = "PinBall";

        /// <summary>
        /// Selected game. TaskOnNew reads it to lay out the scene, and Moving reads it to choose
        /// the top-edge rule.
        /// </summary>
        private EnumMode mode = EnumMode.TenisWall;
        /// <summary>
        /// Set to 20 ms in TaskOnCreate. It runs from TaskOnStart until TaskOnStop or TaskOnFinish.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timerBallMoving = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Margin in pixels between the canvas edge and the drawn walls. Wall lines, paddle
        /// clamping and ball reflection all measure from it, so changing it moves the drawing and
        /// the collision limits together.
        /// </summary>
        private int okraj = 30;
        /// <summary>
        /// Player paddle. TaskOnNew overwrites its Width and Height, and only UserMove sets its
        /// canvas position. Moving reads its top coordinate for the bottom bounce.
        /// </summary>
        private Border userRect = new Border()
        {
            Width = 200,
            Height = 30,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(5),
            Background = new SolidColorBrush(Colors.Black),
        };
        /// <summary>
        /// Partner paddle, added to the canvas only in TenisPartner mode. Moving slides it
        /// horizontally so it follows the ball along the top.
        /// </summary>
        private Border partnerRect = new Border()
        {
            Width = 200,
            Height = 30,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(5),
            Background = new SolidColorBrush(Colors.Black),
        };
        /// <summary>
        /// Ball whose centre is ballPosition. TaskOnNew resizes it according to the level.
        /// </summary>
        private Ellipse ball = new Ellipse()
        {
            Width = 50,
            Height = 50,
            Fill = new RadialGradientBrush()
            {
                RadiusX = 0.6,
                RadiusY = 0.6,
                GradientOrigin = new Point(0.2, 0.4),
                GradientStops = new GradientStopCollection()
                {
                    new GradientStop() { Color = Colors.White, Offset = 0.0},
                    new GradientStop() { Color = Colors.LightBlue, Offset = 0.2},
                    new GradientStop() { Color = Colors.DarkBlue, Offset = 1.0},
                }
            },
        };
        /// <summary>
        /// Holds the last usable sensor position in -1..1. It is shown as info item 1 and passed to
        /// UserMove.
        /// </summary>
        private InfoItemDoubleAzPercent value = new InfoItemDoubleAzPercent() { Name = "Hodnota", value = 0 };

        /// <summary>
        /// Bricks indexed [column, row]; a null entry is a brick already hit. The array stays null
        /// until a PinBall round is built, and Moving does nothing while it is null.
        /// </summary>
        private Border[,] gameField = null;

        /// <summary>
        /// Each row holds the start and end colour of one brick gradient. Brick rows cycle through
        /// these three pairs.
        /// </summary>
        private Color[,] colorsToBricks = new Color[,] {
            { Colors.Yellow, Colors.Red }, { Colors.LightGreen, Colors.DarkGreen }, { Colors.LightBlue, Colors.DarkBlue },
        };

        /// <summary>
        /// Current ball heading as combined flags. For example, Left | Up moves the ball diagonally
        /// toward the top left.
        /// </summary>
        private EnumDir dir = EnumDir.None;
        /// <summary>
        /// Pixels moved on each axis per tick. At 20 ms this is 250 pixels per second per axis, and
        /// it is also how far past a brick edge the ball can get in one step.
        /// </summary>
        private int stepMoving = 5;
        private Point ballPosition;
        /// <summary>
        /// Ball centre before the latest step. PinBall compares it with ballPosition to tell which
        /// side of a brick was crossed.
        /// </summary>
        private Point ballPositionLast;

        /// <summary>
        /// Collision result for one brick. An In bit means the ball overlaps the brick's span on
        /// that side. A Cross bit means the ball was still outside that side one step earlier.
        /// </summary>
        [Flags]
        enum EnumDetectType : int
        {
            None = 0x00,
            LeftIn = 0x01,
            RightIn = 0x02,
            UpIn = 0x04,
            DownIn = 0x08,
            LeftCross = 0x10,
            RightCross = 0x20,
            DownCross = 0x40,
            UpCross = 0x80,
            /// <summary>
            /// All four overlap bits together mean the square around the ball and the brick
            /// rectangle intersect.
            /// </summary>
            In = LeftIn | RightIn | UpIn | DownIn,
            Cross = LeftCross | RightCross | DownCross | UpCross,
        }

        /// <summary>
        /// Ball heading flags, normally one from Left/Right and one from Up/Down. Center alone asks
        /// Moving to put the ball at the canvas centre.
        /// </summary>
        [Flags]
        enum EnumDir : byte
        {
            None = 0x00,
            Left = 0x01,
            Right = 0x02,
            Up = 0x04,
            Down = 0x08,
            Center = 0x10,
        }

        public enum EnumMode : int
        {
            TenisWall = 0,
            TenisPartner = 1,
            PinBall = 2,
        }
        #endregion // Constants and Variables

        #region VIRTUAL METHODS

        //---------------------------------------------------
        // Task OnCreate - Overriden methods form  TsakBase
        //---------------------------------------------------

        protected override void TaskOnCreate()
        {
            //create task description
            TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Date, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

            infoItemTextGlobal.Value = "R";

            // Info Items
            InfoItemsDefault = TaskConstants.EnumInfoItemDefault.Level | TaskConstants.EnumInfoItemDefault.Control | TaskConstants.EnumInfoItemDefault.Values | TaskConstants.EnumInfoItemDefault.Control;
            // Puts the value item in info slot 1 so the current paddle input is displayed.
            InfoItemsAdd(1, value);

            // Buttons

            ControlButtonsSet(EnumNumber.number1, FrameworkConstants.ControlButtonsDefault);
            // Second button row. "CalibRange" and the three mode names are handled in
            // TaskOnUserButton; "XXXXX" has no case there.
            ControlButtonsSet(EnumNumber.number2, new string[]{"CalibRange", "XXXXX", buttonTenisWall, buttonTenisPartner, buttonPinBall });

            // Each tick runs one Moving step on the dispatcher thread, so the WPF shapes can be
            // changed directly.
            timerBallMoving.Tick += (sender, args) => { Moving(); }; 
            timerBallMoving.Interval = TimeSpan.FromMilliseconds(20);

            //Necessary OnLine members

            SensorsActions = EnumSensorsAction.GetData1 | EnumSensorsAction.GetData2 | EnumSensorsAction.Settings;
        }

        protected override void TaskOnInit()
        {
            // Starts in PinBall mode through the same path as pressing its button, which marks the
            // button down and requests a NEW action. This happens before base initialisation.
            TaskOnUserButton(buttonPinBall);

            base.TaskOnInit();
        }

        //---------------------------------------------------
        // Task OnClose - Overriden methods form  TsakBase
        //---------------------------------------------------

        protected override void TaskOnClose()
        {
            // Base close runs first. Then the global text is cleared and every shape on the canvas
            // is removed.
            base.TaskOnClose();

            infoItemTextGlobal.Value = null;
            taskGUIItems[EnumNumber.number1].canvas.Children.Clear();
        }

        protected override void TaskOnSizeChange()
        {
            // The canvas takes the size of the first grid cell. TaskOnNew and UserMove lay out
            // from these Width and Height values.
            taskGUIItems[EnumNumber.number1].canvas.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.number1].canvas.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
            taskGUIItems[EnumNumber.number1].canvas.Background = EvtaDor.Graphics.SolidColorBrushes.GetByColor(Colors.White);
        }

        //------------------------------------------------------
        //
        // TaskOnUserButton
        //
        //------------------------------------------------------
        protected override void TaskOnUserButton(string buttonName)
        {
            // Each mode button sets mode before requesting NEW, so TaskOnNew builds the scene for
            // the newly chosen game.
            switch (buttonName)
            {
                case buttonTenisWall:
                    mode = EnumMode.TenisWall;
                    iFramework.ControlButtonsState(EnumControlButtonState.Down, buttonName, null);
                    TaskAction(TaskConstants.EnumTaskAction.NEW);
                    break;
                case buttonTenisPartner:
                    mode = EnumMode.TenisPartner;
                    iFramework.ControlButtonsState(EnumControlButtonState.Down, buttonName, null);
                    TaskAction(TaskConstants.EnumTaskAction.NEW);
                    break;
                case buttonPinBall:
                    mode = EnumMode.PinBall;
                    iFramework.ControlButtonsState(EnumControlButtonState.Down, buttonName, null);
                    TaskAction(TaskConstants.EnumTaskAction.NEW);
                    break;
                // Starts range calibration with false. The CalibRange1 command in OnCmdToTask also
                // arrives here.
                case "CalibRange":
                    CalibRangeFromTask(false);
                    break;
            }
        }

        //---------------------------------------------------
        //
        // TaskOnCanvasMousePosition
        // TasktAction.Mouse
        //
        //---------------------------------------------------

        protected override void TaskOnCanvasMousePosition(FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number)
        {
            // Mouse input moves nothing; the only listed case does nothing.
            switch (mouseAction)
            {
                case FrameworkConstants.EnumMouseAction.IncY: break;
            }
        }

        //------------------------------------------------------
        // Task OnNew - Overriden methods form  TsakBase
        //
        //------------------------------------------------------
        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            // The scene is rebuilt from scratch each time. The shapes are fields, so clearing
            // first avoids adding an element that already has a parent, which WPF rejects.
            taskGUIItems[EnumNumber.number1].canvas.Children.Clear();

            // arrea is the brick area. It is inset by okraj + 10 from the left, top and right, and
            // is 30 % of the canvas height tall; for an 800 x 600 canvas it is (40, 40, 720, 180).
            var arrea = new Rect(okraj + 10, okraj + 10, taskGUIItems[EnumNumber.number1].canvas.Width - 2 * (okraj + 10), taskGUIItems[EnumNumber.number1].canvas.Height * 0.3);


            // Draws the walls as one open polyline: up the left wall, across the top, down the
            // right wall. The bottom stays open for the paddle.
            var pathGeometry = new PathGeometry();

            var pathFigure = new PathFigure { StartPoint = new Point(okraj, taskGUIItems[EnumNumber.number1].canvas.Height - okraj) };

            pathFigure.Segments.Add(new LineSegment(new Point(okraj, okraj), true));
            // In TenisPartner mode the top segment is added unstroked, so no top wall is drawn and
            // the partner paddle stands in its place.
            pathFigure.Segments.Add(new LineSegment(new Point(taskGUIItems[EnumNumber.number1].canvas.Width - okraj, okraj), mode != EnumMode.TenisPartner));
            pathFigure.Segments.Add(new LineSegment(new Point(taskGUIItems[EnumNumber.number1].canvas.Width - okraj, taskGUIItems[EnumNumber.number1].canvas.Height - okraj), true));

            pathGeometry.Figures.Add(pathFigure);

            var path = new System.Windows.Shapes.Path() { StrokeThickness = 5, Stroke = new SolidColorBrush(Colors.Black) };
            path.Data = pathGeometry;
            taskGUIItems[EnumNumber.number1].canvas.Children.Add(path);

            if (mode == EnumMode.TenisPartner)
            {
                // Paddles get narrower as the level rises. With an arrea width of 720, level 2
                // gives 100 + 720/2/2 = 280 px. Both paddles are 5 % of the canvas height tall.
                partnerRect.Width = 100 + arrea.Width / 2 / infoItemLevel.Value;
                partnerRect.Height = 0.05 * taskGUIItems[EnumNumber.number1].canvas.Height;
                taskGUIItems[EnumNumber.number1].canvas.Children.Add(partnerRect);
            }

            if (mode == EnumMode.PinBall)
            {
                // Level n gives 2n columns and n rows; for example, level 2 builds 4 x 2 = 8
                // bricks.
                int numberX = infoItemLevel.Value * 2;
                int numberY = infoItemLevel.Value;

                // The array is reallocated only when the level changes its dimensions. Otherwise
                // every cell, including those set to null by hits, is refilled below.
                if ((gameField == null) || (gameField.GetLength(0) != numberX) || (gameField.GetLength(1) != numberY))
                {
                    gameField = new Border[numberX, numberY];
                }

                // Bricks exactly fill the arrea width, and their height is 20 % of the canvas
                // split over the rows. For example, 720/4 = 180 wide by 0.2*600/2 = 60 tall.
                var sizeX = arrea.Width / gameField.GetLength(0);
                var sizeY = 0.2 * taskGUIItems[EnumNumber.number1].canvas.Height / infoItemLevel.Value;
                int colorIndex = 0;


                // The outer loop runs over rows, so colorIndex changes once per row. Rows use
                // colour pairs 0, 1 and 2, then wrap back to 0.
                for (int j = 0; j < gameField.GetLength(1); j++)
                {
                    for (int i = 0; i < gameField.GetLength(0); i++)
                    {
                        gameField[i, j] = CreateBrickToWall(sizeX, sizeY, colorIndex);
                        taskGUIItems[EnumNumber.number1].canvas.Children.Add(gameField[i, j]);
                        gameField[i, j].SetValue(Canvas.LeftProperty, sizeX * i + arrea.Left);
                        gameField[i, j].SetValue(Canvas.TopProperty, sizeY * j + arrea.Top);
                    }

                    colorIndex++;

                    if (colorIndex >= colorsToBricks.GetLength(0))
                    {
                        colorIndex = 0;
                    }
                }
            }


            userRect.Width = 100 + arrea.Width / 2 / infoItemLevel.Value;
            userRect.Height = 0.05 * taskGUIItems[EnumNumber.number1].canvas.Height;
            // The paddle and then the ball are added after the walls and bricks, so the ball is
            // drawn on top of them.
            taskGUIItems[EnumNumber.number1].canvas.Children.Add(userRect);

            // The ball shrinks with level: 20 + 0.1 * 600 / 2 = 50 px on a 600-high canvas at
            // level 2.
            ball.Width = ball.Height = 20 + 0.1 * taskGUIItems[EnumNumber.number1].canvas.Height / infoItemLevel.Value;
            taskGUIItems[EnumNumber.number1].canvas.Children.Add(ball);

            // The paddle starts in the middle (position 0 of -1..1).
            UserMove(0);

            // With Center set, the next Moving call puts the ball at the canvas centre and clears
            // dir. The ball then waits there until TaskOnStart gives it a heading.
            dir = EnumDir.Center;
            Moving();

            return TaskConstants.EnumTaskOnReturn.AllowStart;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStart(TaskConstants.EnumTaskAction action)
        {
            // Every round starts with the ball heading diagonally toward the top left.
            dir = EnumDir.Left | EnumDir.Up;
            timerBallMoving.Start();

            return TaskConstants.EnumTaskOnReturn.AllowStart;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnStop(TaskConstants.EnumTaskAction action)
        {
            // Only stops the timer; the ball position and the bricks are kept.
            timerBallMoving.Stop();
            return TaskConstants.EnumTaskOnReturn.AllowStart;
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnFinish(TaskConstants.EnumTaskAction action)
        {
            timerBallMoving.Stop();
            return TaskConstants.EnumTaskOnReturn.AllowStart;
        }

        /// <summary>
        /// Builds one brick of the given size with a gradient from colour pair colorIndex.
        /// colorIndex must be below the three rows of colorsToBricks.
        /// </summary>
        Border CreateBrickToWall(double sizeX, double sizeY, int colorIndex)
        {
            return new Border()
            {
                Width = sizeX,
                Height = sizeY,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(5),
                Background = new LinearGradientBrush()
                {
                    GradientStops = new GradientStopCollection()
                    {
                        new GradientStop(colorsToBricks[colorIndex, 0], 0),
                        new GradientStop(colorsToBricks[colorIndex, 1], 1),
                    },
                }
            };
        }

        /// <summary>
        /// One animation step in this order: apply the heading, move the partner, reflect off the
        /// side walls and the paddle, handle the top edge for the current mode, then place the
        /// ellipse at the new centre.
        /// </summary>
        private void Moving()
        {
            // Returns while gameField is null, that is, until TaskOnNew has run at least once in
            // PinBall mode.
            if (gameField == null)
            {
                return;
            }

            if (dir == EnumDir.None)
            {
                return;
            }

            // The centre request leaves dir as None, so none of the step branches below move the
            // ball this tick.
            if (dir == EnumDir.Center)
            {
                ballPosition.X = taskGUIItems[EnumNumber.number1].canvas.ActualWidth / 2;
                ballPosition.Y = taskGUIItems[EnumNumber.number1].canvas.ActualHeight / 2;
                dir = EnumDir.None;
            }

            // Saved before stepping so PinBall can compare the old and new positions.
            ballPositionLast = ballPosition;

            if ((dir & EnumDir.Left) != 0)
            {
                ballPosition.X -= stepMoving;
            }

            if ((dir & EnumDir.Right) != 0)
            {
                ballPosition.X += stepMoving;
            }

            if ((dir & EnumDir.Up) != 0)
            {
                ballPosition.Y -= stepMoving;
            }

            if ((dir & EnumDir.Down) != 0)
            {
                ballPosition.Y += stepMoving;
            }


            if (mode == EnumMode.TenisPartner)
            {
                // The partner centres on the ball's X but moves only while it fits fully between
                // the side walls. Near a wall it stays at its last position.
                if ((ballPosition.X - partnerRect.Width / 2 >= okraj) && (ballPosition.X + partnerRect.Width / 2 <= taskGUIItems[EnumNumber.number1].canvas.Width - okraj))
                {
                    partnerRect.SetValue(Canvas.LeftProperty, ballPosition.X - partnerRect.Width / 2);
                    partnerRect.SetValue(Canvas.TopProperty, (double)okraj);
                }
            }

            // Side walls flip only the horizontal flag and keep the vertical motion; for example,
            // Left | Up at the left wall becomes Right | Up.
            if (ballPosition.X - ball.Width / 2 < okraj)
            {
                dir -= EnumDir.Left;
                dir |= EnumDir.Right;
                System.Media.SystemSounds.Beep.Play();
            }

            if (ballPosition.X + ball.Width / 2 > taskGUIItems[EnumNumber.number1].canvas.ActualWidth - okraj)
            {
                dir -= EnumDir.Right;
                dir |= EnumDir.Left;
                System.Media.SystemSounds.Beep.Play();
            }

            // Checks whether the ball bottom is below the paddle top. If the centre X lies over
            // the paddle, the ball bounces. Otherwise the ball is lost and restarts from the
            // canvas centre heading Left | Up, without stopping the round.
            if (ballPosition.Y + ball.Height / 2 > (double)userRect.GetValue(Canvas.TopProperty))
            {
                if ((ballPosition.X > (double)userRect.GetValue(Canvas.LeftProperty)) && (ballPosition.X < (double)userRect.GetValue(Canvas.LeftProperty) + userRect.Width))
                {
                    dir -= EnumDir.Down;
                    dir |= EnumDir.Up;
                    System.Media.SystemSounds.Beep.Play();
                }
                else
                {
                    dir = EnumDir.Left | EnumDir.Up;
                    ballPosition.X = taskGUIItems[EnumNumber.number1].canvas.ActualWidth / 2;
                    ballPosition.Y = taskGUIItems[EnumNumber.number1].canvas.ActualHeight / 2;
                }
            }

            if ((mode == EnumMode.TenisWall) || (mode == EnumMode.TenisPartner))
            {
                if (mode == EnumMode.TenisWall)
                {
                    // In wall mode the ball reflects at the drawn top wall.
                    if (ballPosition.Y - ball.Height / 2 < okraj)
                    {
                        dir -= EnumDir.Up;
                        dir |= EnumDir.Down;
                        System.Media.SystemSounds.Beep.Play();
                    }
                }
                else // mode == EnumMode.TenisPartner
                {
                    // In partner mode the ball reflects at the partner paddle's lower edge for any
                    // X, so the partner never misses.
                    if (ballPosition.Y - ball.Height / 2 < okraj + partnerRect.Height)
                    {
                        dir -= EnumDir.Up;
                        dir |= EnumDir.Down;
                        System.Media.SystemSounds.Beep.Play();
                    }
                }
            }
            else if (mode == EnumMode.PinBall)
            {
                // The top wall reflects here as well, but without a beep.
                if (ballPosition.Y - ball.Height / 2 < okraj)
                {
                    dir -= EnumDir.Up;
                    dir |= EnumDir.Down;
                }

                // gameEnd stays true only if the scan finds no remaining brick. stopTest ends the
                // scan after the first brick hit in this step, so at most one brick is removed per
                // tick.
                bool gameEnd = true;
                bool stopTest = false;

                EnumDetectType detectType = EnumDetectType.None;

                for (int j = 0; j < gameField.GetLength(1); j++)
                {
                    for (int i = 0; i < gameField.GetLength(0); i++)
                    {
                        if (gameField[i, j] == null)
                        {
                            continue;
                        }

                        gameEnd = false;
                        detectType = EnumDetectType.None;

                        int X1 = (int)(double)gameField[i, j].GetValue(Canvas.LeftProperty);
                        int Y1 = (int)(double)gameField[i, j].GetValue(Canvas.TopProperty);
                        int X2 = X1 + (int)gameField[i, j].Width;
                        int Y2 = Y1 + (int)gameField[i, j].Height;


                        // Four overlap tests treat the ball as a square as wide as it is. Each
                        // Cross bit also needs the previous position to be fully outside that
                        // edge. Example: brick X1 = 200, ball width 50, previous centre X 170
                        // (right edge 195), new centre X 175 (right edge 200): both LeftIn and
                        // LeftCross are set.
                        if (X1 <= ballPosition.X + ball.Width / 2)
                        {
                            detectType |= EnumDetectType.LeftIn;

                            if (X1 > ballPositionLast.X + ball.Width / 2)
                            {
                                detectType |= EnumDetectType.LeftCross;
                            }
                        }

                        if (ballPosition.X - ball.Width / 2 <= X2)
                        {
                            detectType |= EnumDetectType.RightIn;

                            if (ballPositionLast.X - ball.Width / 2 > X2)
                            {
                                detectType |= EnumDetectType.RightCross;
                            }
                        }

                        if (Y1 <= ballPosition.Y + ball.Height / 2)
                        {
                            detectType |= EnumDetectType.UpIn;

                            if (Y1 > ballPositionLast.Y + ball.Height / 2)
                            {
                                detectType |= EnumDetectType.UpCross;
                            }
                        }


                        if (ballPosition.Y - ball.Height / 2 <= Y2)
                        {
                            detectType |= EnumDetectType.DownIn;

                            if (ballPositionLast.Y - ball.Height / 2 > Y2)
                            {
                                detectType |= EnumDetectType.DownCross;
                            }
                        }

                        // All four In bits mean overlap, so the brick is removed from both the
                        // canvas and the array.
                        if ((detectType & EnumDetectType.In)==EnumDetectType.In)
                        {
                            taskGUIItems[EnumNumber.number1].canvas.Children.Remove(gameField[i, j]);
                            gameField[i, j] = null;
                            System.Media.SystemSounds.Beep.Play();

                            // Only the first matching Cross bit decides the bounce, checked in the
                            // order left, right, up, down. A ball entering from the left is turned
                            // Left, and one entering from above is turned Up. A hit with no Cross
                            // bit removes the brick without changing dir.
                            if ((detectType & EnumDetectType.LeftCross) != 0)
                            {
                                dir -= EnumDir.Right;
                                dir |= EnumDir.Left;
                            }
                            else if ((detectType & EnumDetectType.RightCross) != 0)
                            {
                                dir -= EnumDir.Left;
                                dir |= EnumDir.Right;
                            }
                            else if ((detectType & EnumDetectType.UpCross) != 0)
                            {
                                dir -= EnumDir.Down;
                                dir |= EnumDir.Up;
                            }
                            else if ((detectType & EnumDetectType.DownCross) != 0)
                            {
                                dir -= EnumDir.Up;
                                dir |= EnumDir.Down;
                            }

                            stopTest = true;
                        }

                        if (stopTest)
                        {
                            break;
                        }
                    }

                    if (stopTest)
                    {
                        break;
                    }
                }

                // When no bricks remain, the ball stops and a START action is requested.
                if (gameEnd)
                {
                    dir = EnumDir.None;
                    TaskAction(TaskConstants.EnumTaskAction.START);
                }
            }


            // Places the ellipse using its rendered ActualWidth and ActualHeight so that
            // ballPosition is its centre.
            ball.SetValue(Canvas.LeftProperty, ballPosition.X - ball.ActualWidth / 2);
            ball.SetValue(Canvas.TopProperty, ballPosition.Y - ball.ActualHeight / 2);
        }

        /// <summary>
        /// Maps pos in -1..1 to the paddle centre across the canvas width, then clamps it so the
        /// paddle stays between the side walls. On an 800-wide canvas with a 280-wide paddle, pos
        /// 0.5 gives centre 600 and left edge 460. pos 1 gives 800, which is clamped to 770 - 140 =
        /// 630.
        /// </summary>
        void UserMove(double pos)
        {
            double posShow = taskGUIItems[EnumNumber.number1].canvas.ActualWidth / 2 + taskGUIItems[EnumNumber.number1].canvas.ActualWidth / 2 * pos;

            if (posShow - userRect.Width / 2 <= okraj)
            {
                posShow = okraj + userRect.Width / 2;
            }

            if (posShow + userRect.Width / 2 > taskGUIItems[EnumNumber.number1].canvas.Width - okraj)
            {
                posShow = taskGUIItems[EnumNumber.number1].canvas.Width - okraj - userRect.Width / 2;
            }

            userRect.SetValue(Canvas.LeftProperty, posShow - userRect.Width / 2);
            // The top is 0.95*600 - 30 = 540 on a 600-high canvas. Moving tests the ball bottom
            // against this line.
            userRect.SetValue(Canvas.TopProperty, taskGUIItems[EnumNumber.number1].canvas.Height * 0.95f - userRect.Height);
        }

        /// <summary>
        /// Called when new ADC data is received
        /// </summary>

        protected override void OnDataToTaskSimple()
        {
            // Called before RollPozNegOne is read. A NaN reading keeps the previous value, so the
            // paddle holds its place.
            moveData.RabgePozNegOne();
            if (!double.IsNaN(moveData.RollPozNegOne))
            {
                value.value = moveData.RollPozNegOne;
            }

            UserMove(value.value);
        }

        protected override void OnCmdToTask(ButtonEvent buttonEventArg)
        {
            switch (buttonEventArg.cmdType)
            {
                // CalibRange2 finishes calibration with true and resumes the task. CalibRange1
                // takes the same path as the CalibRange button.
                case SensorsBaseApp.Commun.SensorsDataConsts.EnumCommandType.CalibRange2:
                    CalibRangeFromTask(true);
                    TaskAction(TaskConstants.EnumTaskAction.RESUME);
                    break;
                case SensorsBaseApp.Commun.SensorsDataConsts.EnumCommandType.CalibRange1:
                    TaskOnUserButton("CalibRange");
                    break;
            }
        }

        #endregion
    }
}
