/*
 * Builds two jointed 3D figures from boxes, a red one and a green one, sets them side by side in a
 * Viewport3D, and lists check boxes for the green figure's body parts in a StackPanel. All state
 * is static, so the viewport, panel, camera, figures and lookup tables are shared by every caller.
 * CreatePostava lays out joint points, meshes and per-part rotations, then Rozloz chains the
 * rotations into transform groups that reuse the same rotation objects, so turning a parent part
 * also carries the parts attached below it. Changes to a figure's Data take effect through the
 * check box and slider handlers, which reset or write angles and then call Update.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using Module.Tasks.TaskCviceni;
using System.Windows;
using System;

namespace PohybTest
{
    /// <summary>
    /// Holds the whole scene as static members, so creating figures a second time overwrites the
    /// previous ones for every caller.
    /// </summary>
    public class Postava
    {
        /// <summary>
        /// Horizontal gap between the two figures; each figure sits half of it from the origin, so
        /// 28 places them at X = +14 and X = -14.
        /// </summary>
        private static double mezi = 28;
        /// <summary>
        /// Base length unit for all body geometry; joint coordinates and cube sizes are multiples
        /// of it, so changing it rescales the whole figure.
        /// </summary>
        private static double sizeParts = 0.7;

        /// <summary>
        /// Kept as fields and assigned directly to both figures, so SetDist can move them by
        /// changing OffsetX without rebuilding any model.
        /// </summary>
        private static TranslateTransform3D TransformGlobalVzor = new TranslateTransform3D(mezi / 2, 0, 0);
        private static TranslateTransform3D TransformGlobalUser = new TranslateTransform3D(-mezi / 2, 0, 0);

        /// <summary>
        /// Both must be assigned before CreatePostavy runs, because it adds the figures and check
        /// boxes to them without creating them.
        /// </summary>
        public static Viewport3D viewport3D = null;
        public static StackPanel stackpanel = null;

        /// <summary>
        /// The two figures built by CreatePostavy; check box and slider handlers read and write
        /// their Data.
        /// </summary>
        public static Clovek panakVzor = null;
        public static Clovek panakUser = null;
        public static EnumTransXYZ choosen = EnumTransXYZ.None;
        /// <summary>
        /// Maps each of the green figure's parts to its check box; Add is used, so a key may appear
        /// only once until the dictionary is cleared.
        /// </summary>
        public static Dictionary<EnumTransXYZ, CheckBox> select = new Dictionary<EnumTransXYZ, CheckBox>();

        /// <summary>
        /// The camera sits on the +Z axis 80 units out and looks straight back toward the origin,
        /// where the two figures stand.
        /// </summary>
        private static PerspectiveCamera camera = new PerspectiveCamera
        {
            Position = new Point3D(0, 0, 80),
            LookDirection = new Vector3D(0, 0, -80)
        };
        public static AmbientLight ambientLight = new AmbientLight(Colors.White);

        public static TaskCviceniMain TaskCviceniMainX = null;

        /// <summary>
        /// One entry per part of the green figure, each starting with all three angles at zero.
        /// </summary>
        public static Dictionary<EnumTransXYZ, Values> dataCallib = new Dictionary<EnumTransXYZ, Values>();
        /// <summary>
        /// Shows a measurement rate, starting at zero; it is added to the panel after the check
        /// boxes.
        /// </summary>
        public static Label mesPerSec = new Label();

        
        
        /// <summary>
        /// Widens or narrows the gap by one unit, split evenly: from 28 with plus, the figures move
        /// to X = +14.5 and -14.5.
        /// </summary>
        public static void SetDist(bool plus)
        {
            if (plus) { mezi++; } else { mezi--; }
            TransformGlobalVzor.OffsetX = mezi / 2;
            TransformGlobalUser.OffsetX = -mezi / 2;
        }

        /// <summary>
        /// Moves the camera one unit along Z, keeping X and Y; plus brings it closer to the
        /// figures, so they appear larger.
        /// </summary>
        public static void SetSize(bool plus)
        {
            camera.Position = new Point3D(camera.Position.X, camera.Position.Y, plus ? camera.Position.Z - 1 : camera.Position.Z + 1);
        }

        
        /// <summary>
        /// Requires viewport3D and stackpanel to be set before the call. The check boxes and the
        /// calibration of a task opened before are dropped first.
        /// </summary>
        public static void CreatePostavy()
        {
            // Both dictionaries are filled with Add further down, which throws on a repeated key,
            // so they must start empty on each call.
            select.Clear();
            dataCallib.Clear();
            // The same camera object is reused, so earlier SetSize changes carry over to the new
            // scene.
            viewport3D.Camera = camera;
            panakVzor = new Clovek(Colors.Red, Colors.LightPink, "vzor");
            panakVzor.Panak.Transform = TransformGlobalVzor;
            panakUser = new Clovek(Colors.Green, Colors.LightGreen, "user");
            panakUser.Panak.Transform = TransformGlobalUser;

            viewport3D.Children.Add(panakVzor.Panak);
            viewport3D.Children.Add(panakUser.Panak);
            // Reads panakUser.Data, so this must come after panakUser is assigned.
            ElementsToStackPanel(panakUser);

            // Uses the default table's keys, so the calibration has exactly the parts that have
            // defaults.
            foreach (var da in panakUser.defaultValues)
            {
                dataCallib.Add( da.Key, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0  });
            }
      
        }

        /// <summary>
        /// Builds one figure: computes joint points, fills each part's model with geometry, gives
        /// each part a translation and three rotations about its joint, then calls Rozloz to chain
        /// them. The Center of a part must be set before InitRotateTransform, because the rotations
        /// copy the point when they are created.
        /// </summary>
        public static void CreatePostava(Clovek clovek, Color color, Color color2)
        {
            // With sizeParts 0.7 this is -7 - 7/3 = -9.333, so the head and shoulder joints land
            // at Y = -1.3 * pomer = 12.133.
            var pomer = (-2 * sizeParts * 5) - (2 * sizeParts * 5) / 3;

            // The hips sit at Y = 0 and the shoulders and head share this height; arm and leg
            // points hang down from these.
            Point3D pointHead = new Point3D(0, -1.3 * pomer, 0);
            Point3D pointArmR = new Point3D(pointHead.X + sizeParts * 7 / 2, pointHead.Y, pointHead.Z);
            // Each arm segment drops by sizeParts*10 - sizeParts*10/9 = 7 - 0.778 = 6.222, so the
            // elbow is at Y = 5.911 and the hand at Y = -0.311.
            Point3D pointForeArmR = new Point3D(pointArmR.X, pointArmR.Y - sizeParts * 10 - sizeParts * 10 / 3 + sizeParts * 10 / 3 + sizeParts * 10 / 9, pointArmR.Z);
            Point3D pointHand = new Point3D(pointForeArmR.X, pointForeArmR.Y - sizeParts * 10 - sizeParts * 10 / 3 + sizeParts * 10 / 3 + sizeParts * 10 / 9, pointForeArmR.Z);
            Point3D pointArmL = new Point3D(pointHead.X - sizeParts * 7 / 2, pointHead.Y, pointHead.Z);
            Point3D pointForeArmL = new Point3D(pointArmL.X, pointArmL.Y - sizeParts * 10 - sizeParts * 10 / 3 + sizeParts * 10 / 3 + sizeParts * 10 / 9, pointArmL.Z);
            Point3D pointHand2 = new Point3D(pointForeArmL.X, pointForeArmL.Y - sizeParts * 10 - sizeParts * 10 / 3 + sizeParts * 10 / 3 + sizeParts * 10 / 9, pointForeArmL.Z);
            // Legs start 1.05 to each side of the origin at Y = 0.
            Point3D pointThighR = new Point3D(3 * sizeParts / 2, 0, 0);
            // Each leg segment drops by sizeParts*10 + sizeParts*10/3 = 9.333, giving knees at Y =
            // -9.333 and feet at Y = -18.667.
            Point3D pointCalfR = new Point3D(3 * sizeParts / 2, -sizeParts * 10 - sizeParts * 10 / 3, 0);
            Point3D pointFootR = new Point3D(pointCalfR.X, pointCalfR.Y - sizeParts * 10 - sizeParts * 10 / 3, pointCalfR.Z);
            Point3D pointThighL = new Point3D(-3 * sizeParts / 2, 0, 0);
            Point3D pointCalfL = new Point3D(-3 * sizeParts / 2, -sizeParts * 10 - sizeParts * 10 / 3, 0);
            Point3D pointFootL = new Point3D(pointCalfL.X, pointCalfL.Y - sizeParts * 10 - sizeParts * 10 / 3, pointCalfL.Z);
                                         
            // The geometry goes into the Model3DGroup of each part; legs use sizeParts, the body
            // 1.3 times it and arms two thirds of it.
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.CalfRight).Model, false, sizeParts, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.TighRight).Model, true, sizeParts, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.TighLeft).Model, true, sizeParts, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.CalfLeft).Model, false, sizeParts, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.Body).Model, true, 1.3 * sizeParts, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.ArmRight).Model, true, 2 * sizeParts / 3, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight).Model, false, 2 * sizeParts / 3, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.ArmLeft).Model, true, 2 * sizeParts / 3, color, color2);
            PostavaUtils.CreateCube(clovek.GetTransXYZ(EnumTransXYZ.ForeArmLeft).Model, false, 2 * sizeParts / 3, color, color2);
            // The head is built with 1.2 * sizeParts = 0.84, passed in as that method's own unit.
            CreatHead(clovek.GetTransXYZ(EnumTransXYZ.Head).Model, color, color2, 1.2*sizeParts);

            // Each limb piece is moved to its lower end point, while Center holds its upper joint,
            // which is the pivot for its rotations.
            clovek.GetTransXYZ(EnumTransXYZ.CalfRight).translate = new TranslateTransform3D(pointFootR.X, pointFootR.Y, pointFootR.Z);
            clovek.GetTransXYZ(EnumTransXYZ.CalfRight).Center = pointCalfR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.CalfRight));
            clovek.GetTransXYZ(EnumTransXYZ.TighRight).translate = new TranslateTransform3D(pointCalfR.X, pointCalfR.Y, pointCalfR.Z);
            clovek.GetTransXYZ(EnumTransXYZ.TighRight).Center = pointThighR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.TighRight));

            clovek.GetTransXYZ(EnumTransXYZ.CalfLeft).translate = new TranslateTransform3D(pointFootL.X, pointFootL.Y, pointFootL.Z);
            clovek.GetTransXYZ(EnumTransXYZ.CalfLeft).Center = pointCalfL;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.CalfLeft));
            clovek.GetTransXYZ(EnumTransXYZ.TighLeft).translate = new TranslateTransform3D(pointCalfL.X, pointCalfL.Y, pointCalfL.Z);
            clovek.GetTransXYZ(EnumTransXYZ.TighLeft).Center = pointThighL;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.TighLeft));

            clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight).translate = new TranslateTransform3D(pointHand.X, pointHand.Y, pointHand.Z);
            clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight).Center = pointForeArmR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight));

            clovek.GetTransXYZ(EnumTransXYZ.ArmRight).translate = new TranslateTransform3D(pointForeArmR.X, pointForeArmR.Y, pointForeArmR.Z);
            clovek.GetTransXYZ(EnumTransXYZ.ArmRight).Center = pointArmR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.ArmRight));

            clovek.GetTransXYZ(EnumTransXYZ.ForeArmLeft).translate = new TranslateTransform3D(pointHand2.X, pointHand2.Y, pointHand2.Z);
            clovek.GetTransXYZ(EnumTransXYZ.ForeArmLeft).Center = pointForeArmL;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.ForeArmLeft));

            clovek.GetTransXYZ(EnumTransXYZ.ArmLeft).translate = new TranslateTransform3D(pointForeArmL.X, pointForeArmL.Y, pointForeArmL.Z);
            clovek.GetTransXYZ(EnumTransXYZ.ArmLeft).Center = pointArmL;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.ArmLeft));

            clovek.GetTransXYZ(EnumTransXYZ.Head).translate = new TranslateTransform3D(pointHead.X, pointHead.Y, pointHead.Z);
            clovek.GetTransXYZ(EnumTransXYZ.Head).Center = pointHead;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.Head));

            // The inverse entries get only a pivot and rotations, no translation; Rozloz uses them
            // inside the chains of the parts named after them.
            clovek.GetTransXYZ(EnumTransXYZ.inverseBodyTransForHead).Center = pointHead;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.inverseBodyTransForHead));

            clovek.GetTransXYZ(EnumTransXYZ.inverseBodyTransForRightArm).Center = pointArmR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.inverseBodyTransForRightArm));
            clovek.GetTransXYZ(EnumTransXYZ.inverseBodyTransForRightForeArm).Center = pointArmR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.inverseBodyTransForRightForeArm));

            clovek.GetTransXYZ(EnumTransXYZ.inverseRightArmTrans).Center = pointForeArmR;
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.inverseRightArmTrans));

            // Same two steps as above, done through the helper.
            initTransform(clovek, EnumTransXYZ.inverseBodyTransForLeftArm, pointArmL);
            initTransform(clovek, EnumTransXYZ.inverseLeftArmTrans, pointForeArmL);
            initTransform(clovek, EnumTransXYZ.inverseRightTighTrans, pointCalfR);
            initTransform(clovek, EnumTransXYZ.inverseLeftTighTrans, pointCalfL);

            // The body turns about the origin, which lies between the hips.
            clovek.GetTransXYZ(EnumTransXYZ.Body).Center = new Point3D(0, 0, 0);
            InitRotateTransform(clovek.GetTransXYZ(EnumTransXYZ.Body));

            // Must run last, since it reads the Center, translate and rotations set above.
            Rozloz(clovek);

        }

        
        /// <summary>
        /// Sets a part's pivot, then creates its three zero-angle rotations about it; the order
        /// matters because the rotations copy the point.
        /// </summary>
        private static void initTransform(Clovek cl, EnumTransXYZ trans, Point3D center)
        {
            cl.GetTransXYZ(trans).Center = center;
            InitRotateTransform(cl.GetTransXYZ(trans));
        }

        /// <summary>
        /// Like the overload above, but also places the part by a translation to the given point.
        /// </summary>
        private static void initTransform(Clovek cl, EnumTransXYZ trans, Point3D center, Point3D translate)
        {
            cl.GetTransXYZ(trans).translate = new TranslateTransform3D(translate.X, translate.Y, translate.Z);
            cl.GetTransXYZ(trans).Center = center;
            InitRotateTransform(cl.GetTransXYZ(trans));
        }
        

        /// <summary>
        /// Adds to the given group a box, a four-sided pyramid and a yellow rectangle, all measured
        /// from the part origin in units of sizeParts; the same group is returned. With sizeParts
        /// 0.84 the box spans X ±1.68, Z ±0.84 and Y from 1.4 to 3.92.
        /// </summary>
        private static Model3DGroup CreatHead(Model3DGroup cube, Color color, Color color2, double sizeParts)
        {
            // Corners of the box: points 7 to 10 are the back face at Z = -sizeParts, points 11 to
            // 14 the front face at Z = +sizeParts.
            Point3D point7 = new Point3D(-2 * sizeParts, 5 * sizeParts / 3, -sizeParts);
            Point3D point8 = new Point3D(-2 * sizeParts, 5 * sizeParts / 3 + 3 * sizeParts, -sizeParts);
            Point3D point9 = new Point3D(2 * sizeParts, 5 * sizeParts / 3 + 3 * sizeParts, -sizeParts);
            Point3D point10 = new Point3D(2 * sizeParts, 5 * sizeParts / 3, -sizeParts);

            Point3D point11 = new Point3D(-2 * sizeParts, 5 * sizeParts / 3, sizeParts);
            Point3D point12 = new Point3D(-2 * sizeParts, 5 * sizeParts / 3 + 3 * sizeParts, sizeParts);
            Point3D point13 = new Point3D(2 * sizeParts, 5 * sizeParts / 3 + 3 * sizeParts, sizeParts);
            Point3D point14 = new Point3D(2 * sizeParts, 5 * sizeParts / 3, sizeParts);

            // The pyramid's tip is at the part origin and its base is a square of half-width
            // sizeParts at the box's bottom height.
            Point3D point15 = new Point3D(0, 0, 0);
            Point3D point16 = new Point3D(sizeParts, 5 * sizeParts / 3, sizeParts);
            Point3D point17 = new Point3D(-sizeParts, 5 * sizeParts / 3, sizeParts);
            Point3D point18 = new Point3D(-sizeParts, 5 * sizeParts / 3, -sizeParts);
            Point3D point19 = new Point3D(sizeParts, 5 * sizeParts / 3, -sizeParts);

            // The rectangle lies 0.001 in front of the box's front face so it is drawn over that
            // face rather than mixing with it.
            Point3D point20 = new Point3D(-sizeParts, 5 * sizeParts / 3 + 3 * sizeParts / 2, sizeParts + 0.001);
            Point3D point21 = new Point3D(sizeParts, 5 * sizeParts / 3 + 3 * sizeParts / 2, sizeParts + 0.001);
            Point3D point22 = new Point3D(-sizeParts, 5 * sizeParts / 3 + 3 * sizeParts - sizeParts / 4, sizeParts + 0.001);
            Point3D point23 = new Point3D(sizeParts, 5 * sizeParts / 3 + 3 * sizeParts - sizeParts / 4, sizeParts + 0.001);

            PostavaUtils.CreateSides(cube, point8, point9, point7, point10, point12, point13, point11, point14, color, color2);
            cube.Children.Add(PostavaUtils.CreateTriangle(point15, point16, point17, color));
            cube.Children.Add(PostavaUtils.CreateTriangle(point15, point18, point19, color));
            cube.Children.Add(PostavaUtils.CreateTriangle(point15, point19, point16, color));
            cube.Children.Add(PostavaUtils.CreateTriangle(point15, point17, point18, color));
            // Two triangles sharing the edge from point 22 to point 21 make up the rectangle.
            cube.Children.Add(PostavaUtils.CreateTriangle(point20, point21, point22, Colors.Yellow));
            cube.Children.Add(PostavaUtils.CreateTriangle(point22, point21, point23, Colors.Yellow));

            // The group is changed in place; the caller does not use the returned value.
            return cube;
        }

        /// <summary>
        /// Replaces the part's three rotations with new ones at angle 0 about its current Center;
        /// any rotation objects already placed in transform groups are no longer the part's
        /// rotations afterwards.
        /// </summary>
        private static void InitRotateTransform(TransXYZ tr)
        {
            tr.RotateX = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), 0), tr.Center);
            tr.RotateY = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0), tr.Center);
            tr.RotateZ = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0), tr.Center);
        }

        /// <summary>
        /// Fills the figure's Data from its defaults, chains the rotations of each part into
        /// transform groups, attaches them to the models, and finally applies the Data angles. The
        /// same RotateX, RotateY and RotateZ objects are put into several groups, so one angle
        /// change moves every model whose chain holds them.
        /// </summary>
        private static void Rozloz(Clovek clovek)
        {

            // Data is filled with Add, so this throws if the figure already has Data for a key;
            // each figure should pass through here once.
            foreach (KeyValuePair<EnumTransXYZ, Values> trans in clovek.defaultValues)
            {
                clovek.Data.Add(trans.Key, clovek.CopyDefaultValue(trans.Key));
            }

            
            // Extra Z rotations about the upper limb joints, created at angle 0; no table or field
            // keeps them, so they are reachable only through the model transforms.
            RotateTransform3D rotacniTranArmRight = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0), clovek.GetTransXYZ(EnumTransXYZ.ArmRight).Center);
            RotateTransform3D rotacniTranForeArmRight = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0), clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight).Center);
            RotateTransform3D rotacniTranTighLeft = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0), clovek.GetTransXYZ(EnumTransXYZ.TighLeft).Center);
            RotateTransform3D rotacniTranTighRight = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), 0), clovek.GetTransXYZ(EnumTransXYZ.TighRight).Center);

            
            // The body group is also the body model's own transform, and the same group is passed
            // below to the arms and head.
            Transform3DGroup rotacniTranBody = new Transform3DGroup();
            rotacniTranBody.Children.Add(makeGroupXYZ(clovek, EnumTransXYZ.Body));
            clovek.GetTransXYZ(EnumTransXYZ.Body).Model.Transform = rotacniTranBody;

            Transform3DGroup rotacniTranHead = new Transform3DGroup();
            rotacniTranHead.Children.Add(makeGroupXYZ(clovek, EnumTransXYZ.Head));
            // In a Transform3DGroup the first child is applied first, so the head's own turn comes
            // before the inverse body rotation about the neck point.
            rotacniTranHead.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.inverseBodyTransForHead));

            Transform3DGroup rotacniTranRightArm = new Transform3DGroup();
            rotacniTranRightArm.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.ArmRight));
            rotacniTranRightArm.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.inverseBodyTransForRightArm));

            // The forearm chain holds its own rotation, then the inverse upper-arm rotation, then
            // the upper arm's and the inverse body rotation; since the upper arm rotations are
            // shared objects, turning the upper arm also turns the forearm.
            Transform3DGroup rotacniTranRightForeArm = new Transform3DGroup();
            rotacniTranRightForeArm.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.ForeArmRight));
            rotacniTranRightForeArm.Children.Add(makeGroupXYZ(clovek, EnumTransXYZ.inverseRightArmTrans));
            rotacniTranRightForeArm.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.ArmRight));
            rotacniTranRightForeArm.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.inverseBodyTransForRightArm));

            // The left arm mirrors the right, with the same order in its two chains.
            Transform3DGroup rotacniTranArmL = new Transform3DGroup();
            rotacniTranArmL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.ArmLeft));
            rotacniTranArmL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.inverseBodyTransForLeftArm));

            Transform3DGroup rotacniTranForeArmL = new Transform3DGroup();
            rotacniTranForeArmL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.ForeArmLeft));
            rotacniTranForeArmL.Children.Add(makeGroupXYZ(clovek, EnumTransXYZ.inverseLeftArmTrans));
            rotacniTranForeArmL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.ArmLeft));
            rotacniTranForeArmL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.inverseBodyTransForLeftArm));

            // The leg chains contain no body group, so turning the body does not move the legs.
            Transform3DGroup rotacniTranThighR = new Transform3DGroup();
            rotacniTranThighR.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.TighRight));

            // The calf follows the thigh through the shared thigh rotations, with the inverse
            // thigh rotation about the knee placed between them.
            Transform3DGroup rotacniTranCalfR = new Transform3DGroup();
            rotacniTranCalfR.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.CalfRight));
            rotacniTranCalfR.Children.Add(makeGroupXYZ(clovek, EnumTransXYZ.inverseRightTighTrans));
            rotacniTranCalfR.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.TighRight));

            Transform3DGroup rotacniTranThighL = new Transform3DGroup();
            rotacniTranThighL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.TighLeft));

            Transform3DGroup rotacniTranCalfL = new Transform3DGroup();
            rotacniTranCalfL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.CalfLeft));
            rotacniTranCalfL.Children.Add(makeGroupXYZ(clovek, EnumTransXYZ.inverseLeftTighTrans));
            rotacniTranCalfL.Children.Add(makeGroupZYX(clovek, EnumTransXYZ.TighLeft));

            // Each model gets its translation and the listed groups; how they are combined and
            // ordered is decided by PostavaUtils.AddTransforms.
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.ArmRight).Model, clovek.GetTransXYZ(EnumTransXYZ.ArmRight).translate, rotacniTranArmRight, rotacniTranRightArm, rotacniTranBody);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight).Model, clovek.GetTransXYZ(EnumTransXYZ.ForeArmRight).translate, rotacniTranForeArmRight, rotacniTranArmRight, rotacniTranRightForeArm, rotacniTranBody);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.ArmLeft).Model, clovek.GetTransXYZ(EnumTransXYZ.ArmLeft).translate, rotacniTranArmL, rotacniTranBody);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.ForeArmLeft).Model, clovek.GetTransXYZ(EnumTransXYZ.ForeArmLeft).translate, rotacniTranForeArmL, rotacniTranBody);
            // Both parts of each leg receive the same extra Z rotation about the hip joint.
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.CalfRight).Model, clovek.GetTransXYZ(EnumTransXYZ.CalfRight).translate, rotacniTranTighRight, rotacniTranCalfR);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.TighRight).Model, clovek.GetTransXYZ(EnumTransXYZ.TighRight).translate, rotacniTranTighRight, rotacniTranThighR);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.TighLeft).Model, clovek.GetTransXYZ(EnumTransXYZ.TighLeft).translate, rotacniTranTighLeft, rotacniTranThighL);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.CalfLeft).Model, clovek.GetTransXYZ(EnumTransXYZ.CalfLeft).translate, rotacniTranTighLeft, rotacniTranCalfL);
            PostavaUtils.AddTransforms(clovek.GetTransXYZ(EnumTransXYZ.Head).Model, clovek.GetTransXYZ(EnumTransXYZ.Head).translate, rotacniTranHead, rotacniTranBody);

            // Writes the stored angles into the rotation objects; since these objects are shared,
            // the angles show up at once in every chain that holds them.
            foreach (KeyValuePair<EnumTransXYZ, Values> trans in clovek.Data)
            {
                ((AxisAngleRotation3D)clovek.GetTransXYZ(trans.Key).RotateX.Rotation).Angle = trans.Value.AngleX;
                ((AxisAngleRotation3D)clovek.GetTransXYZ(trans.Key).RotateY.Rotation).Angle = trans.Value.AngleY;
                ((AxisAngleRotation3D)clovek.GetTransXYZ(trans.Key).RotateZ.Rotation).Angle = trans.Value.AngleZ;
            }
        }

        /// <summary>
        /// Groups the part's own rotation objects so Z is applied first, then Y, then X; no copies
        /// are made, so later angle changes show here.
        /// </summary>
        private static Transform3DGroup makeGroupZYX(Clovek cl, EnumTransXYZ trans)
        {
            return new Transform3DGroup()
            {
                Children = { cl.GetTransXYZ(trans).RotateZ, cl.GetTransXYZ(trans).RotateY, cl.GetTransXYZ(trans).RotateX }
            };
        }

        /// <summary>
        /// Same rotation objects as makeGroupZYX, in the opposite order: X first, then Z last.
        /// </summary>
        private static Transform3DGroup makeGroupXYZ(Clovek cl, EnumTransXYZ trans)
        {
            return new Transform3DGroup()
            {
                Children = { cl.GetTransXYZ(trans).RotateX, cl.GetTransXYZ(trans).RotateY, cl.GetTransXYZ(trans).RotateZ }
            };
        }

        /// <summary>
        /// Makes one rotation about the X, Y or Z axis through center for the letters "X", "Y" or
        /// "Z"; any other string returns null.
        /// </summary>
        private static RotateTransform3D newRotation1(string osa, double uhel, Point3D center)
        {
            switch(osa)
            {
                case "X":
                    return new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), uhel), center);
                case "Y":
                    return new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), uhel), center);
                case "Z":
                    return new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), uhel), center);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Unlike makeGroupXYZ, this makes three new rotations with fixed angles, applied X, then
        /// Y, then Z, all about the same point.
        /// </summary>
        private static Transform3DGroup newRotation3(double uhelX, double uhelY, double uhelZ, Point3D center)
        {
            var t3g = new Transform3DGroup();
            var rotacniTranX = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), uhelX), center);
            var rotacniTranY = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), uhelY), center);
            var rotacniTranZ = new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, 1), uhelZ), center);
            
            t3g.Children.Add(rotacniTranX);
            t3g.Children.Add(rotacniTranY);
            t3g.Children.Add(rotacniTranZ);
            return t3g;
        }

        /// <summary>
        /// Adds one check box per part of the green figure, then the rate label; the handlers act
        /// on the clovek argument.
        /// </summary>
        private static void ElementsToStackPanel(Clovek clovek)
        {
            // Each loop pass has its own trans variable, so every handler keeps the part of its
            // own check box.
            foreach (var trans in panakUser.Data)
            {
                CheckBox check = new CheckBox();
                check.Content = trans.Key.ToString();
                check.FontSize = 20;

                // The boxes start disabled.
                check.IsEnabled = false;

                // Checking the right upper arm sets the right forearm's Z angle to 0 in Data only;
                // nothing is redrawn until Update is next called.
                check.Checked += delegate (object s, RoutedEventArgs e)
                {
                    if (trans.Key.Equals(EnumTransXYZ.ArmRight))
                    {
                        clovek.Data[EnumTransXYZ.ForeArmRight].AngleZ = 0;
                    }
                };

                // Unchecking restores the part's default angles from a fresh copy, so later edits
                // do not change the defaults; for the right upper arm the forearm is reset too,
                // then the figure is redrawn.
                check.Unchecked += delegate (object s, RoutedEventArgs e)
                {
                    clovek.Data[trans.Key] = clovek.CopyDefaultValue(trans.Key);
                    if (trans.Key.Equals(EnumTransXYZ.ArmRight))
                    {
                        clovek.Data[EnumTransXYZ.ForeArmRight] = clovek.CopyDefaultValue(EnumTransXYZ.ForeArmRight);
                    }
                    clovek.Update();
                };

                // Uses Add, which is why CreatePostavy clears this dictionary first.
                select.Add(trans.Key, check);
                stackpanel.Children.Add(check);
            }
           
            // The label is a static field, so the same instance is moved into the panel each time
            // this runs.
            mesPerSec.Content = "0 měření za sekundu";
            mesPerSec.FontSize = 15;
            stackpanel.Children.Add(mesPerSec);

        }

        /// <summary>
        /// Makes a slider from -65 to 65 for one axis of one part; the part is kept in Tag and the
        /// axis in str.
        /// </summary>
        private static Slider SliderToStackPanel(EnumTransXYZ trans, string str, Clovek clovek, CheckBox sel, double offset)
        {
                Slider sldr = new Slider
                {
                    Minimum = -65,
                    Maximum = 65,
                    Tag = trans
                };

                sldr.ValueChanged += delegate (object s, RoutedPropertyChangedEventArgs<double> e)
                {
                    var slider = (Slider)s;
                    var t = (EnumTransXYZ)(slider.Tag);
                    // Data changes only while the part's check box is checked: with offset 10,
                    // moving the slider to 30 on axis "X" sets AngleX to 40. Any axis string other
                    // than X, Y or Z changes nothing.
                    if (sel.IsChecked.Value)
                    {
                        switch (str)
                        {
                            case "X":
                                clovek.Data[t].AngleX = e.NewValue + offset;
                                break;
                            case "Y":
                                clovek.Data[t].AngleY = e.NewValue + offset;
                                break;
                            case "Z":
                                clovek.Data[t].AngleZ = e.NewValue + offset;
                                break;
                        }
                    }
                    // Runs for every slider move, whether or not the box is checked.
                    clovek.Update();
                };

            return sldr;
        }


    }
}
