/*
 * Shows a flat textured box with two arrow shapes that rotates to follow the sensor's pitch, roll
 * and heading. It displays those angles and the scaled acceleration magnitude. There is no start
 * step: TaskOnInit sets the task timer to 200 and asks for a new run, and TaskOnNew builds the
 * scene with CreateWorld. Each sample goes through OnDataToTaskSimple into the info values and
 * then SetTransform, which changes only the angles of three rotation objects attached to the
 * model. A BlockZ toggle holds the heading rotation at zero, and the button's state mirrors the
 * flag.
 */
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using WindowsRehabMovement;
using WindowsRehabMovement.Utils;
using static FrameworkClasses.TaskBase.TaskConstClassBase;
using static FrameworkClasses.TaskBase.TaskConstants;
using static WindowsRehabMovement.TaskMoveClassBase<FrameworkClasses.TaskBase.TaskSetupBase, FrameworkClasses.TaskBase.TaskParamsBase>;


namespace Module.Tasks.TaskRehabTest3D01
{

  public class TaskRehabTest3D01Main : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
  {
    #region // Konstanty
    public const string TaskInternalName = "MoveTest";
    /// <summary>
    /// One name shared by the button row, the case label and both ControlButtonsState calls.
    /// </summary>
    private const string buttonBlockZ = "BlockZ";
    #endregion
    #region // Promenne

    // Aktualni hodnoty
    private InfoItemDouble valuePitch;
    private InfoItemDouble valueRoll;
    private InfoItemDouble valueHeading;
    /// <summary>
    /// Length of the acceleration vector divided by 16384, shown with two decimals.
    /// </summary>
    private InfoItemDouble valueNorm;

    /// <summary>
    /// When true, heading is ignored and the Y rotation stays at 0; it starts as true.
    /// </summary>
    private bool blockZ;

    #endregion

    #region // Konstruktor

    public TaskRehabTest3D01Main()
    {
      valuePitch = new InfoItemDouble { Name = "Sklon (Pitch)", Value = 0, DesDigits = 0 };
      valueRoll = new InfoItemDouble { Name = "Naklon (Roll)", Value = 0, DesDigits = 0 };
      valueHeading = new InfoItemDouble { Name = "Smer (Heading)", Value = 0, DesDigits = 0 };
      valueNorm = new InfoItemDouble { Name = "Norm", Value = 0, DesDigits = 2 };

      blockZ = true;

      // Rotations start at 0 degrees; only their Angle changes later, so these same instances must
      // be the ones passed to ToVisual3D.
      rotateX = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0));
      rotateY = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0));
      rotateZ = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0));

      // Used both for the box and as the unit for the arrow lengths in CreateAxes.
      boxSize = 15;
      // The camera sits at (-30, 50, 100) and looks back at the origin, the negated position.
      camera = new PerspectiveCamera()
      {
        Position = new Point3D(-30, 50, 100),
        LookDirection = new Vector3D(30, -50, -100),
      };
      // Svetlo ambientni
      ambientLight = new AmbientLight() { Color = Colors.White };

      axeX = Colors.Green;
      axeY = Colors.Blue;
      boxX = Color.FromRgb(150, 255, 150);
      boxY = Color.FromRgb(100, 100, 255);
      boxZ = Color.FromRgb(255, 100, 100);
    }
    #endregion
    #region // Konstruktor

    // PerspectiveCamera pro kameru a AmbientLight pro svetlo
    PerspectiveCamera camera;
    AmbientLight ambientLight;
    RotateTransform3D rotateX, rotateY, rotateZ;

    Color axeX, axeY;
    Color boxX, boxY, boxZ;

    //====================================================================================================
    protected override void TaskOnCreate()
    {
      TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
      TaskDescItemAdd(EnumTaskDescItem.DateCreate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
      TaskDescItemAdd(EnumTaskDescItem.VersionTask, new Version(1, 0, 0, 0));

      InfoItemsAdd(1, valuePitch, valueRoll, valueHeading, valueNorm);

      ControlButtonsSet(EnumNumber.number_1, buttonBlockZ, "XXXXX", "Back");

      taskGUIItems[EnumNumber.number_1] = new TaskGUIItem { number = EnumNumber.number_1, guiItem = EnumGUIItem.Viewport3D };

      SensorsActions = EnumSensorsAction.ProvideDataToTask | EnumSensorsAction.SetResolution1 | EnumSensorsAction.SetResolution2;
    }

    //======================================================================================================================
    protected override void TaskOnInit()
    {
      // Matches the toggle button's look to blockZ before the task starts: Run shows the blocked
      // state, Standart shows free.
      iFramework.ControlButtonsState(blockZ ? EnumControlButtonState.Run : EnumControlButtonState.Standart, buttonBlockZ, buttonBlockZ);

      base.TaskOnInit();
      // Sets this task's timer to 200; TaskOnClose restores the default.
      TimerSpeed(200);
      // no Start button: the view is built right away
      TaskAction(EnumTaskAction.IntNew);
    }

    //====================================================================================================
    protected override void TaskOnClose()
    {
      base.TaskOnClose();
      TimerSpeed(TaskConstants.TimerDefautSpeed);
      // Because the scene is removed on close, CreateWorld has to run again on the next init.
      taskGUIItems[EnumNumber.number_1].viewport3D.Children.Clear();
    }

    //====================================================================================================
    protected override void TaskOnSizeChange()
    {
      taskGUIItems[EnumNumber.number_1].viewport3D.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
      taskGUIItems[EnumNumber.number_1].viewport3D.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
    }

    //====================================================================================================
    protected override void TaskOnUserButton(string buttonName)
    {
      switch (buttonName)
      {
        case buttonBlockZ:
          // The new flag value takes effect at the next sample, when SetTransform reads it.
          blockZ = !blockZ;
          iFramework.ControlButtonsState(blockZ ? EnumControlButtonState.Run : EnumControlButtonState.Standart, buttonBlockZ, buttonBlockZ);
          break;

        default:
          break;
      }
    }

    //======================================================================================================================
    protected override EnumTaskOnReturn TaskOnNew(EnumTaskAction action)
    {
      // Builds the scene and reports this step as finished.
      CreateWorld();
      return EnumTaskOnReturn.ok_end;
    }

    double boxSize;

    #region Create world

    //====================================================================================================
    private void CreateWorld()
    {
      // Clearing first keeps repeated builds from stacking models.
      taskGUIItems[EnumNumber.number_1].viewport3D.Children.Clear();
      taskGUIItems[EnumNumber.number_1].viewport3D.Camera = camera;

      string texturePathSmiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\", @"DescAxes.png");

      Model3DGroup model_3DGroup = new Model3DGroup();

      // Hrany kostky
      Graphics3DUtils01.CreateBoxColorsOrTextures(model_3DGroup, new Point3D(0, 0, 0), boxSize, 2, boxSize, texturePathSmiles, boxY, boxY, boxX, boxX, boxZ);

      // Osy
      CreateAxes(model_3DGroup);

      // Rotations are passed in Y, X, Z order together with the ambient light; the camera belongs
      // to the viewport, not the model.
      ModelVisual3D model_Visual3D = Graphics3DUtils01.ToVisual3D(model_3DGroup, ambientLight, rotateY, rotateX, rotateZ);
      taskGUIItems[EnumNumber.number_1].viewport3D.Children.Add(model_Visual3D);
    }

    /// <summary>
    /// Adds two flat arrows in the y = 0 plane, each a rectangular shaft made of two triangles with
    /// a triangular head at each end. With boxSize 15, the first shaft runs along X from -22.5 to
    /// 22.5 and has half-width 15·2·0.1 = 3. Its heads have a base half-width of 6 at x = ±22.5 and
    /// tips at x = ±30. The second arrow has the same shape along Z.
    /// </summary>
    public void CreateAxes(Model3DGroup model3DGroup)
    {
      double length_X = boxSize;
      double length_Y = boxSize;
      double lengthArm_X = 1.5;
      double lengthArmBig_X = 2;
      Point3D hr_1_1 = new Point3D(-length_X * lengthArm_X, 0.0, -length_Y * 2 * 0.1f);
      Point3D hr_1_2 = new Point3D(-length_X * lengthArm_X, 0.0, length_Y * 2 * 0.1f);
      Point3D hr_2_1 = new Point3D(length_X * lengthArm_X, 0.0, -length_Y * 2 * 0.1f);
      Point3D hr_2_2 = new Point3D(length_X * lengthArm_X, 0.0, length_Y * 2 * 0.1f);
      Point3D hr_3_1 = new Point3D(-length_X * lengthArm_X, 0.0, -length_Y * 2 * 0.2f);
      Point3D hr_3_2 = new Point3D(-length_X * lengthArm_X, 0.0, length_Y * 2 * 0.2f);
      Point3D hr_3_3 = new Point3D(-length_X * lengthArmBig_X, 0.0, 0.0);
      Point3D hr_4_1 = new Point3D(length_X * lengthArm_X, 0.0, -length_Y * 2 * 0.2f);
      Point3D hr_4_2 = new Point3D(length_X * lengthArm_X, 0.0, length_Y * 2 * 0.2f);
      Point3D hr_4_3 = new Point3D(length_X * lengthArmBig_X, 0.0, 0.0);

      // The first two triangles form the shaft rectangle; the next two are the heads at the
      // negative and positive ends.
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr_2_1, hr_1_1, hr_1_2, axeY, true);
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr_2_1, hr_1_2, hr_2_2, axeY, true);
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr_3_3, hr_3_2, hr_3_1, axeY, true);
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr_4_3, hr_4_1, hr_4_2, axeY, true);

      double length2_Z = 1.5 * length_Y;
      double lengthArm_Z = 2;

      Point3D hr2_1_1 = new Point3D(-length_X * 2 * 0.1f, 0.0, -length2_Z);
      Point3D hr2_1_2 = new Point3D(-length_X * 2 * 0.1f, 0.0, length2_Z);
      Point3D hr2_2_1 = new Point3D(length_X * 2 * 0.1f, 0.0, -length2_Z);
      Point3D hr2_2_2 = new Point3D(length_X * 2 * 0.1f, 0.0, length2_Z);
      Point3D hr2_3_1 = new Point3D(-length_X * 2 * 0.2f, 0.0, -length2_Z);
      Point3D hr2_3_2 = new Point3D(length_X * 2 * 0.2f, 0.0, -length2_Z);
      Point3D hr2_3_3 = new Point3D(0f, 0.0, -length_Y * lengthArm_Z);
      Point3D hr2_4_1 = new Point3D(-length_X * 2 * 0.2f, 0.0, length2_Z);
      Point3D hr2_4_2 = new Point3D(length_X * 2 * 0.2f, 0.0, length2_Z);
      Point3D hr2_4_3 = new Point3D(0f, 0.0, length_Y * lengthArm_Z);

      // Same layout for the arrow along Z: shaft first, then the heads at z = -30 and z = +30.
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr2_2_1, hr2_1_1, hr2_1_2, axeX, true);
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr2_2_1, hr2_1_2, hr2_2_2, axeX, true);
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr2_3_1, hr2_3_2, hr2_3_3, axeX, true);
      Graphics3DUtils01.CreateTriangleFace(model3DGroup, hr2_4_1, hr2_4_3, hr2_4_2, axeX, true);
    }

    #endregion

    //====================================================================================================
    private void SetTransform()
    {
      ((AxisAngleRotation3D)rotateX.Rotation).Angle = valuePitch.Value;
      ((AxisAngleRotation3D)rotateY.Rotation).Angle = blockZ ? 0 : valueHeading.Value;
      ((AxisAngleRotation3D)rotateZ.Rotation).Angle = -valueRoll.Value;
    }

    //====================================================================================================
    protected override void OnDataToTaskSimple()
    {
      // For example, (0, 0, 16384) gives 1.00 and (16384, 16384, 0) gives about 1.41.
      valueNorm.Value = Math.Sqrt(moveData.Ax * moveData.Ax + moveData.Ay * moveData.Ay + moveData.Az * moveData.Az);
      valueNorm.Value /= 16384;

      // A NaN in AngleX, AngleY or AngleZ leaves pitch, roll or heading, respectively, at the
      // previous value.
      if (!double.IsNaN(moveData.AngleX)) valuePitch.Value = moveData.Pitch;
      if (!double.IsNaN(moveData.AngleY)) valueRoll.Value = moveData.Roll;
      if (!double.IsNaN(moveData.AngleZ)) valueHeading.Value = moveData.Heading;

      // Applies the new angles to the model on every sample.
      SetTransform();
    }
    #endregion

    /// <summary>
    /// Lists the picture shown for this task.
    /// </summary>
    public static TaskEntry[] TaskEntries = { new TaskEntry() { pictureName = "Demonstr/PicTest3D" } };
  }
}
