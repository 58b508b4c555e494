using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using static SensorsBaseApp.Commun.SensorsDataConsts;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using WindowsRehabMovement;
using WindowsRehabMovement.Utils;
using static FrameworkClasses.TaskBase.TaskConstClassBase;
using static FrameworkClasses.TaskBase.TaskConstants;
using static WindowsRehabMovement.TaskMoveClassBase<FrameworkClasses.TaskBase.TaskSetupBase, FrameworkClasses.TaskBase.TaskParamsBase>;

namespace Module.Tasks.TaskRehabCup
{

  public class TaskRehabCupMain : TaskMoveClassBase<TaskSetupBase, TaskParamsBase>
  {
    #region // Konstanty
    /// <summary>
    /// Internal task name; it is also registered as the task description name in TaskOnCreate.
    /// </summary>
    public const string TaskInternalName = "MoveCup";
    private const string buttonAngleLimitMinus = "AngleLimitMinus";
    private const string buttonAngleLimitPlus = "AngleLimitPlus";
    private const string buttonAngleMaxMinus = "AngleMaxMinus";
    private const string buttonAngleMaxPlus = "AngleMaxPlus";
    #endregion
    #region // Promenne

    // Aktualni hodnoty
    private InfoItemDouble hodnotaPitch;
    private InfoItemDouble hodnotaRoll;
    private InfoItemGener<int> angleLimit;
    private InfoItemGener<int> angleMax;

    private DispatcherTimer timerSound;
    private MediaElement mediaElement;

    #endregion

    #region // Konstruktor

    public TaskRehabCupMain()
    {
      hodnotaPitch = new InfoItemDouble { Name = "Pitch", DesDigits = 0 };
      hodnotaRoll = new InfoItemDouble { Name = "Roll", DesDigits = 0 };

      angleLimit = new InfoItemGener<int> { Name = "Limit", Value = 30 };
      angleMax = new InfoItemGener<int> { Name = "Max", Value = 60 };

      // The 200 ms interval sets the beep repeat rate while the tilt stays past the limit.
      timerSound = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(200) };
      // LoadedBehavior Manual lets the timer restart the beep with Stop and Play. The element
      // still has to sit in the visual tree (see TaskOnInit) before it can play.
      mediaElement = new MediaElement() { Source = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\", "beep-07.wav")), LoadedBehavior = MediaState.Manual };

      camera = new PerspectiveCamera()
      {
        Position = new Point3D(-10, 15, 60),
        LookDirection = new Vector3D(10, -15, -60),
      };

      // Svetlo usmerene
      directionalLight = new DirectionalLight()
      {
        Color = Color.FromRgb(250, 250, 250),
        Direction = new Vector3D(3, -3, -5)
      };

      rotateX = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0));
      rotateY = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0));
      rotateZ = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0));

      colorCupBody = Color.FromRgb(100, 100, 255);
      colorCupPod = Color.FromRgb(255, 50, 50);
    }
    #endregion
    #region // Konstruktor

    // PerspectiveCamera pro kameru a DirectionalLight pro svetlo
    PerspectiveCamera camera;
    DirectionalLight directionalLight;
    RotateTransform3D rotateX, rotateY, rotateZ;

    Color colorCupBody, colorCupPod;

    //====================================================================================================
    protected override void TaskOnCreate()
    {
      TaskDescItemAdd(EnumTaskDescItem.Name, TaskInternalName);
      TaskDescItemAdd(EnumTaskDescItem.DateCreate, DateTime.ParseExact("2011y10m03d", "yyyy'y'MM'm'dd'd'", null));
      TaskDescItemAdd(EnumTaskDescItem.VersionTask, new Version(1, 0, 0, 0));

      InfoItemsDefault = TaskConstants.EnumInfoItemDefault.DistStart | TaskConstants.EnumInfoItemDefault.Timer;
      InfoItemsAdd(1, hodnotaPitch, hodnotaRoll, angleLimit, angleMax);

      ControlButtonsSet(EnumNumber.number_1, "Start", "Stop", "CalibZero", "Back");
      ControlButtonsSet(EnumNumber.Second, buttonAngleLimitMinus, buttonAngleLimitPlus, "XXXXX", buttonAngleMaxMinus, buttonAngleMaxPlus);

      taskGUIItems[EnumNumber.number_1] = new TaskGUIItem { number = EnumNumber.number_1, guiItem = EnumGUIItem.Viewport3D };
      // Stop before Play rewinds the clip, so each tick starts the beep from the beginning.
      timerSound.Tick += (sender, e) => { mediaElement.Stop(); mediaElement.Play(); };

      SensorsActions = EnumSensorsAction.ProvideDataToTask | EnumSensorsAction.Xxx2001;
    }

    //======================================================================================================================
    protected override void TaskOnInit()
    {
      // The same element may be added only once; the check lets TaskOnInit run again without
      // adding a duplicate child.
      if (!TaskGridGlobal.Children.Contains(mediaElement))
        TaskGridGlobal.Children.Add(mediaElement);

      base.TaskOnInit();
      CreateCup();
    }

    //======================================================================================================================
    protected override void TaskOnClose()
    {
      // The beep stops with the task; SetTransform starts it again past the limit.
      timerSound.Stop();
      base.TaskOnClose();
    }

    //====================================================================================================
    protected override void TaskOnSizeChange()
    {
      taskGUIItems[EnumNumber.number_1].viewport3D.Width = TaskGridGlobal.ColumnDefinitions[0].ActualWidth;
      taskGUIItems[EnumNumber.number_1].viewport3D.Height = TaskGridGlobal.RowDefinitions[0].ActualHeight;
    }
    //----------------------------------------------------------------------------------------------------
    protected override void TaskOnUserButton(string buttonName)
    {
      switch (buttonName)
      {
        case "CalibZero":
          CalibZeroFromTask();
          break;

        case buttonAngleLimitMinus:
          // The limit never drops below 10.
          if (angleLimit.Value > 10) angleLimit.Value--;
          break;
        case buttonAngleLimitPlus:
          // The limit stays at least 1 below the maximum, which keeps the volume divisor in
          // SetTransform from being zero or negative.
          if (angleLimit.Value < angleMax.Value - 1) angleLimit.Value++;
          break;

        case buttonAngleMaxMinus:
          // The maximum stays at least 1 above the limit, for the same divisor reason.
          if (angleMax.Value > angleLimit.Value + 1) angleMax.Value--;
          break;
        case buttonAngleMaxPlus:
          // The maximum never goes above 90, so 10 <= limit < max <= 90 always holds.
          if (angleMax.Value < 90) angleMax.Value++;
          break;

        default:
          break;
      }
    }

    #region Create world

    //====================================================================================================
    private void CreateCup()
    {
      // The viewport is cleared first, so rebuilding does not stack a second cup and light.
      taskGUIItems[EnumNumber.number_1].viewport3D.Children.Clear();
      taskGUIItems[EnumNumber.number_1].viewport3D.Camera = camera;

      string texturePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\", @"Pokus10.png");

      Model3DGroup model_3DGroup = new Model3DGroup();
      Graphics3DUtils01.CreateCylinder(model_3DGroup, new Point3D(0, 0, 0), 5.5, 6, 15, 20, colorCupBody, null);
      // The same cylinder is drawn a second time with the texture.
      Graphics3DUtils01.CreateCylinder(model_3DGroup, new Point3D(0, 0, 0), 5.5, 6, 15, 20, colorCupBody, texturePath);
      // The base is a flat disc, 1 unit high, placed below the body.
      Graphics3DUtils01.CreateCylinder(model_3DGroup, new Point3D(0, -8, 0), 0, 7, 1, 30, colorCupPod, null);

      // The two side cones and their boxes are mirrored about x = 0, at x = +/-10.3 and x = +/-8.
      Graphics3DUtils01.CreateCylinder(model_3DGroup, new Point3D(0.5f * 20.6f, 0, 0), 0, 1.540f, 13, 15, Colors.Green, null);

      Graphics3DUtils01.CreateBoxColorsOrTextures(model_3DGroup, new Point3D(8, 6, 0), 2.60f, 0.5, 1.5,
        Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green);
      Graphics3DUtils01.CreateBoxColorsOrTextures(model_3DGroup, new Point3D(8, -6, 0), 2.60f, 0.5, 1.5,
        Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green);

      Graphics3DUtils01.CreateCylinder(model_3DGroup, new Point3D(-0.5f * 20.6f, 0, 0), 0, 1.540f, 13, 15, Colors.Green, null);

      Graphics3DUtils01.CreateBoxColorsOrTextures(model_3DGroup, new Point3D(-8, 6, 0), 2.60f, 0.5, 1.5,
        Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green);
      Graphics3DUtils01.CreateBoxColorsOrTextures(model_3DGroup, new Point3D(-8, -6, 0), 2.60f, 0.5, 1.5,
        Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green, Colors.Green);

      // Only the X and Z rotations are attached, so the cup follows pitch and roll but not
      // heading.
      ModelVisual3D model_Visual3D = Graphics3DUtils01.ToVisual3D(model_3DGroup, null, rotateX, rotateZ);
      taskGUIItems[EnumNumber.number_1].viewport3D.Children.Add(model_Visual3D);
      taskGUIItems[EnumNumber.number_1].viewport3D.Children.Add(new ModelVisual3D() { Content = directionalLight });
    }

    #endregion

    //====================================================================================================
    private void SetTransform()
    {
      ((AxisAngleRotation3D)rotateZ.Rotation).Angle = -hodnotaRoll.Value;
      ((AxisAngleRotation3D)rotateX.Rotation).Angle = hodnotaPitch.Value;

      // Both comparisons are strict. A tilt exactly equal to the limit neither stops nor starts
      // the beep, so the current state is kept.
      if (Math.Abs(hodnotaPitch.Value) < angleLimit.Value && Math.Abs(hodnotaRoll.Value) < angleLimit.Value && timerSound.IsEnabled)
        timerSound.IsEnabled = false;

      // The larger of the two tilts decides, so one axis past the limit is enough to start the
      // beep.
      if (Math.Abs(hodnotaPitch.Value) > angleLimit.Value || Math.Abs(hodnotaRoll.Value) > angleLimit.Value)
      {
        if (!timerSound.IsEnabled)
        {
          timerSound.IsEnabled = true;
        }
        // Volume rises from 0.1 at the limit. With limit 30, max 60 and a tilt of 45: 0.1 + 15/30
        // = 0.6. At the maximum it reaches 1.1.
        mediaElement.Volume = 0.1f + (Math.Max(Math.Abs(hodnotaPitch.Value), Math.Abs(hodnotaRoll.Value)) - angleLimit.Value) /
                                                            (angleMax.Value - angleLimit.Value);
      }
    }

    //====================================================================================================
    protected override void OnDataToTaskSimple()
    {
      // A NaN sample is skipped, so the previous angle is kept.
      if (!double.IsNaN(moveData.Pitch)) hodnotaPitch.Value = moveData.Pitch;
      if (!double.IsNaN(moveData.Roll)) hodnotaRoll.Value = moveData.Roll;

      // Calibration offsets are subtracted only when range calibration is switched on in the
      // sensor setup.
      if (SensorsBaseApp.SensorsForApp.Setup.Items.CalibRange01Yes)
      {
        if (!double.IsNaN(moveData.Pitch)) hodnotaPitch.Value -= calibZeroPitch;
        if (!double.IsNaN(moveData.Roll)) hodnotaRoll.Value -= calibZeroRoll;
      }

      // The transform is updated on every sample, so the view and the beep follow the sensor.
      SetTransform();
    }

    //---------------------------------------------------------------
    protected override void OnCmdToTask(ButtonEvent buttonEventArg)
    {
      switch (buttonEventArg.cmdType)
      {
        case EnumCommandType.CalibrPositionU:
          // The calibration command from the sensor takes the same path as the on-screen CalibZero
          // button.
          TaskOnUserButton("CalibZero");
          break;
        default:
          break;
      }
    }
    private void TimerSound_Tick(object sender, EventArgs e)
    {
      mediaElement.Stop(); mediaElement.Play();
    }
    #endregion

    /// <summary>
    /// One picker entry; the cup task uses the default background.
    /// </summary>
    public static TaskEntry[] TaskEntries = { new TaskEntry() { pictureName = "Cup/PicCup", defaultBackground = true } };
  }
}
