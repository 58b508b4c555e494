/*
 * Shows live accelerometer and magnetometer readings as two small cubes moving in a WPF 3D scene
 * with three colored axes, plus an optional trail of recent accelerometer positions. TaskOnNew and
 * the Track button call CreateWorld, which clears the viewport and adds the axes, the two cubes
 * and, when tracking, ten trail cubes, each given a TranslateTransform3D held in a field. Each
 * incoming sample goes through OnDataToTaskSimple into the six info items and then SetTransform,
 * which only rewrites those transform offsets, so the scene is not rebuilt per sample. The camera
 * is moved by the control buttons and by mouse drags on the canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using FrameworkClasses.Common;
using FrameworkClasses.TaskBase;
using FrameworkClasses.ModuleBase;

using System.Windows.Media.Media3D;
using System.Windows.Media;

using Utils;
using WindowsRehabMovement;
using System.Xaml;
using WindowsRehabMovement.Utils;
using System.IO;



namespace Module.Tasks.TaskRehabTest3D02
{
    public class TaskRehabTest3D02Main : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
    {
        public const string TaskInternalName = "RahabTest02";

        /// <summary>
        /// Latest raw sensor readings shown as info items; each keeps its last non-NaN value and is
        /// the input that SetTransform scales.
        /// </summary>
        InfoItemDouble valueAccelX;
        InfoItemDouble valueAccelY;
        InfoItemDouble valueAccelZ;
        InfoItemDouble valueMagX;
        InfoItemDouble valueMagY;
        InfoItemDouble valueMagZ;

        const string buttonShowDefault = "ShowDefault";
        const string buttonShowZoomIn = "ShowZoomIn";
        const string buttonShowZoomOut = "ShowZoomOut";
        const string buttonShowUp = "ShowUp";
        const string buttonShowDown = "ShowDown";
        const string buttonShowLeft = "ShowLeft";
        const string buttonShowRight = "ShowRight";
        /// <summary>
        /// These names are both the labels passed to ControlButtonsSet and the switch cases in
        /// TaskOnUserButton, so a changed value changes both.
        /// </summary>
        const string buttonStrackYes = "Track";

        public TaskRehabTest3D02Main()
            : base()
        {
            valueAccelX = new InfoItemDouble { Name = "AccelX", Value = 0, DesDigits = 0 };
            valueAccelY = new InfoItemDouble { Name = "AccelY", Value = 0, DesDigits = 0 };
            valueAccelZ = new InfoItemDouble { Name = "AccelZ", Value = 0, DesDigits = 0 };

            valueMagX = new InfoItemDouble { Name = "MagX", Value = 0, DesDigits = 0 };
            valueMagY = new InfoItemDouble { Name = "MagY", Value = 0, DesDigits = 0 };
            valueMagZ = new InfoItemDouble { Name = "MagZ", Value = 0, DesDigits = 0 };

            trackYes = false;

            // Zoom and angle steps both use trackDelka, so they equal 10; changing the trail
            // length also changes the camera step size.
            camera = new Graphics3DCamera
                {
                    Camera = new PerspectiveCamera(),
                    DefZoom = 100,
                    DefAngleHor = 130,
                    DefAngleVer = 40,
                    StepZoom = trackDelka,
                    StepAngle = trackDelka
                };

            ambientLight = new AmbientLight{ Color = Colors.White };
            axeX = Colors.Green;
            axeY = Colors.Blue;
            axeZ = Colors.Red;

            osaSizeWidth = 0.1f;
            osaSizeLong = 20;
            pointSize = 0.5;

            colorAccel = System.Windows.Media.Color.FromRgb(50, 255, 50);
            colorMag = System.Windows.Media.Color.FromRgb(255, 50, 50);
            translateTransformAccel = new TranslateTransform3D();
            translateTransformMag = new TranslateTransform3D();

            colorDir = Colors.Black;
            rotateX = new RotateTransform3D { Rotation = new AxisAngleRotation3D { Angle = 0, Axis = new Vector3D(1, 0, 0) } };
            rotateY = new RotateTransform3D { Rotation = new AxisAngleRotation3D { Angle = 0, Axis = new Vector3D(0, 1, 0) } };
            rotateZ = new RotateTransform3D { Rotation = new AxisAngleRotation3D { Angle = 0, Axis = new Vector3D(0, 0, 1) } };

            // Trail history of 20 samples per axis, twice trackDelka, because SetTransform reads
            // every second slot (1, 3, ..., 19) for the 10 trail cubes. It starts at zero, so a
            // fresh trail sits at the origin until filled.
            bufX = new double[20];
            bufY = new double[20];
            bufZ = new double[20];
            // Only the array is allocated here; CreateWorld fills it with transforms when tracking
            // is on, and SetTransform reads it only then.
            translateTransformAccelTrack = new TranslateTransform3D[trackDelka];
        }

        protected override void TaskOnCreate()
        {
            TaskDescItemAdd(EnumTaskDescItem.InternalName, TaskInternalName);
            TaskDescItemAdd(EnumTaskDescItem.Date, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
            TaskDescItemAdd(EnumTaskDescItem.Version, new Version(1, 0, 0, 0));

            InfoItemsAdd((int)EnumInfoNumber.Number1,
                new InfoItemBase[] { valueAccelX,valueAccelY,valueAccelZ, 
                                     valueMagX, valueMagY, valueMagZ});


            ControlButtonsSet(EnumNumber.Number1
                , "XXXXX", buttonStrackYes, "XXXXX", "Back");
            ControlButtonsSet(EnumNumber.Second
                , buttonShowDefault,"XXXXX",buttonShowZoomIn,buttonShowZoomOut,"XXXXX",
                  buttonShowUp, buttonShowDown, "XXXXX", buttonShowLeft, buttonShowRight);


            // Slot one is a 3D canvas; its viewport3D is what CreateWorld, TaskOnSizeChange and
            // TaskOnClose work on.
            taskGUIItems[EnumNumber.Number1] = new TaskGUIItem { number = EnumNumber.Number1, guiItem = EnumGUIItem.Canvas3D };

            // Requests accelerometer and magnetometer data, the values OnDataToTaskSimple reads
            // from moveData.
            SensorsActions =EnumSensorsAction.AccelMagn;
        }

        protected override void TaskOnInit()
        {
            // Timer speed is set to 200 while this task runs and put back to the default in
            // TaskOnClose.
            TimerSpeed(200);

            base.TaskOnInit();
            // no Start button: the view is built right away
            TaskAction(TaskConstants.EnumTaskAction.IntNew);
        }

        protected override void TaskOnClose()
        {
            base.TaskOnClose();

            TimerSpeed(TaskConstants.TimerDefautSpeed);

            // Removes the scene visuals so nothing from this task stays in the viewport after
            // closing.
            taskGUIItems[EnumNumber.Number1].viewport3D.Children.Clear();
        }

        protected override void TaskOnSizeChange()
        {
            // The viewport fills the first grid cell; the camera gets the same size truncated to
            // whole pixels, e.g. 640.7 becomes 640.
            taskGUIItems[EnumNumber.Number1].viewport3D.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
            taskGUIItems[EnumNumber.Number1].viewport3D.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;

            camera.ScreenWidth =(int) taskGUIItems[EnumNumber.Number1].viewport3D.Width;
            camera.ScreenHeight = (int) taskGUIItems[EnumNumber.Number1].viewport3D.Height;
        }

        protected override void TaskOnUserButton(string buttonName)
        {
            switch (buttonName)
            {
                case "CalibRange":
                    break;

                case buttonStrackYes:
                    // Toggles the trail and mirrors it on the button's pushed state. The scene
                    // must be rebuilt because trail cubes are added or left out only in
                    // CreateWorld. The history buffers are not cleared, so re-enabling first shows
                    // the samples from the previous tracking period until new ones push them out.
                    trackYes = !trackYes;
                    iFramework.ControlButtonsState(trackYes
                        ? EnumControlButtonState.Pushed
                            : EnumControlButtonState.Normal
                        , buttonStrackYes, buttonStrackYes);
                    CreateWorld();
                    break;

                case buttonShowDefault:
                    // Same call TaskOnNew uses to start at the default view.
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.None);
                    break;
                case buttonShowZoomIn:
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.ZoomIn);
                    break;
                case buttonShowZoomOut:
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.ZoomOut);
                    break;
                case buttonShowLeft:
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.Left);
                    break;
                case buttonShowRight:
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.Right);
                    break;
                case buttonShowUp:
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.Up);
                    break;
                case buttonShowDown:
                    camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.Down);
                    break;
            }
        }

        protected override void TaskOnCanvasMousePosition(FrameworkClasses.Common.FrameworkConstants.EnumMouseAction mouseAction, Point position, EnumNumber number)
        {
            switch (mouseAction)
            {
                case FrameworkClasses.Common.FrameworkConstants.EnumMouseAction.MouseDown:
                    // Mouse down, move and up are passed on as start, move and stop of one drag,
                    // each with the canvas position.
                    camera.MoveByMouse(Graphics3DCamera.EnumCameraMoveMouse.Start
                        , position);
                    break;
                case FrameworkClasses.Common.FrameworkConstants.EnumMouseAction.MouseMove:
                    camera.MoveByMouse(Graphics3DCamera.EnumCameraMoveMouse.Move
                        , position);
                    break;
                case FrameworkClasses.Common.FrameworkConstants.EnumMouseAction.MouseUp:
                    camera.MoveByMouse(Graphics3DCamera.EnumCameraMoveMouse.Stop
                        , position);
                    break;
            }
        }

        protected override TaskConstants.EnumTaskOnReturn TaskOnNew(TaskConstants.EnumTaskAction action)
        {
            // The scene is built before Init is returned, so the points and transforms exist when
            // data starts arriving; the camera starts at the default view.
            camera.MoveByButtons(Graphics3DCamera.EnumCameraMoveButtons.None);
            CreateWorld();
            return TaskConstants.EnumTaskOnReturn.Init;
        }

        Graphics3DCamera camera;
        AmbientLight ambientLight;
        Color axeX, axeY, axeZ;
        /// <summary>
        /// Axis bar thickness and length in scene units; each arrowhead starts osaSizeLong out and
        /// reaches 4 units further.
        /// </summary>
        double osaSizeWidth;
        double osaSizeLong;
        double pointSize;
        Color colorAccel, colorMag;
        /// <summary>
        /// Created once and reused across rebuilds: CreateWorld hands the same objects to each new
        /// cube, and SetTransform only changes their offsets.
        /// </summary>
        TranslateTransform3D translateTransformAccel, translateTransformMag;

        void CreateWorld()
        {
            // Clearing first keeps repeated calls, such as Track toggles, from stacking duplicate
            // visuals; the camera is reassigned on every call.
            taskGUIItems[EnumNumber.Number1].viewport3D.Children.Clear();
            taskGUIItems[EnumNumber.Number1].viewport3D.Camera = camera.Camera;
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "DescAxes.png");

            //osi
            {
                Model3DGroup model3DGroup = new Model3DGroup();

                // Three thin boxes of length osaSizeLong at the origin, one per scene axis: the
                // Z-long one in axeX (green), the X-long one in axeY (blue), the Y-long one in
                // axeZ (red).
                Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D()
                , osaSizeWidth, osaSizeWidth, osaSizeLong
                , axeX, axeX, axeX, axeX, axeX, axeX);
                Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D()
                , osaSizeLong, osaSizeWidth, osaSizeWidth
                , axeY, axeY, axeY, axeY, axeY, axeY);
                Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D()
                , osaSizeWidth, osaSizeLong, osaSizeWidth
                , axeZ, axeZ, axeZ, axeZ, axeZ, axeZ);

                // Flat arrowheads at the bar ends: axeX spans z = -20 to -24, axeY x = 20 to 24,
                // axeZ y = -20 to -24, each 4 units wide at its base.
                Point3D point1, point2, point3;
                point1 = new Point3D(-2, 0, -osaSizeLong);
                point2 = new Point3D(2, 0, -osaSizeLong);
                point3 = new Point3D(0, 0, -(osaSizeLong + 4));
                Graphics3DUtils01.CreateTriangleFace(model3DGroup, point1, point2, point3, axeX, true); ;

                point1 = new Point3D(osaSizeLong, 0, -2);
                point2 = new Point3D(osaSizeLong, 0, 2);
                point3 = new Point3D(osaSizeLong + 4, 0, 0);
                Graphics3DUtils01.CreateTriangleFace(model3DGroup, point1, point2, point3, axeY, true); ;

                point1 = new Point3D(-2, -osaSizeLong, 0);
                point2 = new Point3D(2, -osaSizeLong, 0);
                point3 = new Point3D(0, -(osaSizeLong + 4), 0);
                Graphics3DUtils01.CreateTriangleFace(model3DGroup, point1, point2, point3, axeZ, true);

                ModelVisual3D modelVisual3D = Graphics3DUtils01.ToVisual3D(model3DGroup, ambientLight);
                taskGUIItems[EnumNumber.Number1].viewport3D.Children.Add(modelVisual3D);
            }

            //vector accelerometer
            {
                // Accelerometer cube of side pointSize (0.5); its position comes only from
                // translateTransformAccel.
                Model3DGroup model3DGroup = new Model3DGroup();
                Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D()
                , pointSize, pointSize, pointSize
                , colorAccel, colorAccel, colorAccel, colorAccel, colorAccel, colorAccel);

                ModelVisual3D modelVisual3D = Graphics3DUtils01.ToVisual3D(model3DGroup, ambientLight
                    , translateTransformAccel);
                taskGUIItems[EnumNumber.Number1].viewport3D.Children.Add(modelVisual3D);
            }

            //vector magnetometer
            {
                Model3DGroup model3DGroup = new Model3DGroup();
                Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D()
                , pointSize, pointSize, pointSize
                , colorMag, colorMag, colorMag, colorMag, colorMag, colorMag);

                ModelVisual3D modelVisual3D = Graphics3DUtils01.ToVisual3D(model3DGroup, ambientLight
                    , translateTransformMag);
                taskGUIItems[EnumNumber.Number1].viewport3D.Children.Add(modelVisual3D);
            }

            //track
            if (trackYes)
            {
                // Trail cube sides grow by about 0.1 per step, from about 0.2 at index 0 to about
                // 1.1 at index 9; index 9 shows the newest sample, so the biggest cube is the most
                // recent. Each rebuild gives every trail cube a fresh transform.
                double size = .1f;
                for (int ind = 0; ind < trackDelka; ind++)
                {
                    translateTransformAccelTrack[ind] = new TranslateTransform3D();
                    size += .1f;

                    Model3DGroup model3DGroup = new Model3DGroup();
                    Graphics3DUtils01.CreateBoxColorsOrTextures(model3DGroup, new Point3D()
                    , size, size, size
                    , colorAccel, colorAccel, colorAccel, colorAccel, colorAccel, colorAccel);

                    ModelVisual3D modelVisual3D = Graphics3DUtils01.ToVisual3D(model3DGroup, ambientLight
                        , translateTransformAccelTrack[ind]
                        );
                    taskGUIItems[EnumNumber.Number1].viewport3D.Children.Add(modelVisual3D);
                }
            }
        }

        void SetTransform()
        {
            // Sensor X maps to scene Z, sensor Y to minus scene X and sensor Z to minus scene Y.
            // Accelerometer values are scaled by 20/17000, so a reading of 17000 lands 20 units
            // out, the axis length; e.g. AccelY 8500 gives OffsetX -10.
            translateTransformAccel.OffsetZ =valueAccelX.Value/17000*20;
            translateTransformAccel.OffsetX =-valueAccelY.Value/17000*20;
            translateTransformAccel.OffsetY =-valueAccelZ.Value/17000*20;
            // Magnetometer uses 20/1000 with the same axis mapping: MagX 500 gives OffsetZ 10.
            translateTransformMag.OffsetZ =valueMagX.Value/1000*20;
            translateTransformMag.OffsetX =-valueMagY.Value/1000*20;
            translateTransformMag.OffsetY =-valueMagZ.Value/1000*20;

            if (trackYes)
            {
                // Shifts history one slot toward index 0 and appends the newest sample at index
                // 19, dropping the oldest. This runs only while tracking, so the history freezes
                // when the trail is off.
                for (int ind = 0; ind < (bufX.Length - 1); ind++)
                {
                    bufX[ind] = bufX[ind + 1];
                    bufY[ind] = bufY[ind + 1];
                    bufZ[ind] = bufZ[ind + 1];
                }
                bufX[bufX.Length - 1] = valueAccelX.Value;
                bufY[bufY.Length - 1] = valueAccelY.Value;
                bufZ[bufZ.Length - 1] = valueAccelZ.Value;

                for (int ind = 0; ind < trackDelka; ind++)
                {
                    // Trail cube ind reads slot ind*2+1: ind 0 reads slot 1, ind 9 reads slot 19
                    // (newest), so the ten cubes cover the last 19 samples at every second one,
                    // with the same scaling and axis mapping as the live cube.
                    translateTransformAccelTrack[ind].OffsetZ = bufX[ind * 2 + 1] / 17000 * 20;
                    translateTransformAccelTrack[ind].OffsetX =- bufY[ind * 2 + 1] / 17000 * 20;
                    translateTransformAccelTrack[ind].OffsetY = -bufZ[ind * 2 + 1] / 17000 * 20;
                }
            }

        }

        double[] bufX;
        double[] bufY;
        double[] bufZ;

        Color colorDir;
        RotateTransform3D rotateX, rotateY, rotateZ;

        TranslateTransform3D[] translateTransformAccelTrack;
        bool trackYes;
        /// <summary>
        /// Number of trail cubes and the camera zoom and angle step. SetTransform reads up to slot
        /// 2*trackDelka-1 of the buffers, so their length of 20 must be at least twice this value.
        /// </summary>
        const int trackDelka = 10;

        protected override void OnDataToTaskSimple()
        {
            // NaN means no new value for that channel; the previous reading is kept, so its cube
            // stays where it was while SetTransform still runs for the others.
            if (!Double.IsNaN(moveData.Ax))
                valueAccelX.Value = moveData.Ax;
            if (!Double.IsNaN(moveData.Ay))
                valueAccelY.Value = moveData.Ay;
            if (!Double.IsNaN(moveData.Az))
                valueAccelZ.Value = moveData.Az;

            if (!Double.IsNaN(moveData.Mx))
                valueMagX.Value = moveData.Mx;
            if (!Double.IsNaN(moveData.My))
                valueMagY.Value = moveData.My;
            if (!Double.IsNaN(moveData.Mz))
                valueMagZ.Value = moveData.Mz;

            SetTransform();
        }

        /// <summary>
        /// Single TaskEntry carrying this task's picture path.
        /// </summary>
        public static TaskEntry[] TaskEntries = new TaskEntry[]	
			{
                new TaskEntry{pictureName = @"Demonstr/PicTest3D"}
			};
    }
}
