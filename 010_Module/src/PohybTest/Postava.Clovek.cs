/*
 * Poses a jointed 3D figure built from WPF models and drives it either from live angles or from a
 * timed recording. Clovek keeps one TransXYZ per EnumTransXYZ value. On Update it copies each
 * part's angles from Data into that part's three AxisAngleRotation3D objects, smoothed through a
 * ten-sample Prumer window for the "user" figure and applied directly for the "vzor" figure.
 * Predcvicovani replays a recorded list on a 100 ms dispatcher timer, where a PredcvicWork per
 * part walks the recorded points, writes interpolated angles into Postava.panakVzor.Data and calls
 * its Update. PostavaUtils builds the part meshes from coloured triangles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Input;
using Module.Tasks.TaskCviceni;
using System.Windows;
using Windows = System.Windows;
namespace PohybTest
{
	/// <summary>
	/// One angle per axis, fed by Clovek.Update into AxisAngleRotation3D.Angle, which WPF reads in
	/// degrees.
	/// </summary>
	public class Values
	{
		private double angleX;
		public double AngleX
		{
			get { return angleX; }
			set { angleX = value; }
		}
		private double angleY;
		public double AngleY
		{
			get { return angleY; }
			set { angleY = value; }
		}
		private double angleZ;
		public double AngleZ
		{
			get { return angleZ; }
			set { angleZ = value; }
		}
	}
	/// <summary>
	/// Per-part transform set. RotateX, RotateY and RotateZ must hold a RotateTransform3D whose
	/// Rotation is an AxisAngleRotation3D before Clovek.Update runs, or its casts fail.
	/// </summary>
	public class TransXYZ
	{
		private RotateTransform3D rotateX;
		public RotateTransform3D RotateX
		{
			get { return rotateX; }
			set { rotateX = value; }
		}
		private RotateTransform3D rotateY;
		public RotateTransform3D RotateY
		{
			get { return rotateY; }
			set { rotateY = value; }
		}
		private RotateTransform3D rotateZ;
		public RotateTransform3D RotateZ
		{
			get { return rotateZ; }
			set { rotateZ = value; }
		}
		private TranslateTransform3D translateValue;
		public TranslateTransform3D translate
		{
			get { return translateValue; }
			set { translateValue = value; }
		}
		private string name;
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public Model3DGroup Model = new Model3DGroup();
		private Point3D center;
		public Point3D Center
		{
			get { return center; }
			set { center = value; }
		}
		public Prumer Prumer= new Prumer();
	}
	/// <summary>
	/// Ten-slot moving average of angles. All slots start at zero, so without sameValues the
	/// average climbs slowly: one Add with AngleX 50 gives an average of 5.
	/// </summary>
	public class Prumer
	{
		private Values[] valuesArray;
		public Values[] values
		{
			get { return valuesArray; }
			set { valuesArray= value; }
		}
		public Prumer()
		{
			values = new Values[10];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = new Values();
				values[i].AngleX = 0;
				values[i].AngleY = 0;
				values[i].AngleZ = 0;
			}
		}
		/// <summary>
		/// Shifts the window left by one slot and puts the new sample last, so the ten slots always
		/// hold the latest ten readings, oldest first. The shift copies angles into the existing
		/// objects instead of moving references.
		/// </summary>
		public void Add(Values val)
		{
			for (int i = 1; i < values.Length; i++)
			{
				values[i-1].AngleX = values[i].AngleX;
				values[i-1].AngleY = values[i].AngleY;
				values[i-1].AngleZ = values[i].AngleZ;
			}
			// The last slot keeps the passed object itself, not a copy, so Update hands in a fresh
			// Values each time.
			values[values.Length-1] = val;
		}
		/// <summary>
		/// Sums each axis over all ten slots and divides by 10; nine slots at 45 and one at 55 give
		/// (405 + 55) / 10 = 46.
		/// </summary>
		public Values Prum()
		{
			double valuesX=0;
			double valuesY=0;
			double valuesZ=0;
			for (int i = 0; i < values.Length; i++)
			{
				valuesX += values[i].AngleX;
				valuesY += values[i].AngleY;
				valuesZ += values[i].AngleZ;
			}
			return new Values() {  AngleX = valuesX / values.Length, AngleY = valuesY / values.Length ,AngleZ=valuesZ/values.Length  };
		}
		/// <summary>
		/// Every slot gets its own copy of val, so the average equals val straight away. Later
		/// readings from Add then replace these copies one by one.
		/// </summary>
		public void sameValues(Values val)
		{
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = new Values() { AngleX = val.AngleX, AngleY = val.AngleY, AngleZ = val.AngleZ };
			}
		}
	}
	/// <summary>
	/// Holds one figure: its part transforms, the click elements in Panak, and the current angles
	/// in Data.
	/// </summary>
	public class Clovek
	{
		private string jmeno;

		/// <summary>
		/// Has an entry for every EnumTransXYZ value, including the inverse entries that have no
		/// default values.
		/// </summary>
		private Dictionary<EnumTransXYZ, TransXYZ> transforms = new Dictionary<EnumTransXYZ, TransXYZ>();

		private ContainerUIElement3D allParts = new ContainerUIElement3D();

		/// <summary>
		/// Covers only the ten body parts, so setDefaultValues never puts the inverse entries into
		/// Data; their angles are set only through inverseTransform.
		/// </summary>
		public Dictionary<EnumTransXYZ, Values> defaultValues = new Dictionary<EnumTransXYZ, Values>();

		/// <summary>
		/// Empty until setDefaultValues runs, so Update changes nothing from Data before then.
		/// Predcvicovani writes into these Values objects in place.
		/// </summary>
		private Dictionary<EnumTransXYZ, Values> data = new Dictionary<EnumTransXYZ, Values>();
		public Dictionary<EnumTransXYZ, Values> Data
		{
			get { return data; }
		}

		/// <summary>
		/// Maps each part's Model3DGroup back to its enum value, so the click handler can tell
		/// which part was pressed.
		/// </summary>
		public Dictionary<Model3DGroup, EnumTransXYZ> modelToEnum = new Dictionary<Model3DGroup, EnumTransXYZ>();

		public Clovek(System.Windows.Media.Color barva, System.Windows.Media.Color barva2, String jm)
		{
			defaultValues.Add(EnumTransXYZ.Body, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0 });
			defaultValues.Add(EnumTransXYZ.Head, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0 });
			defaultValues.Add(EnumTransXYZ.ArmRight, new Values() { AngleX = 0, AngleY = 0, AngleZ = 45 });
			defaultValues.Add(EnumTransXYZ.ForeArmRight, new Values() { AngleX = 0, AngleY = 0, AngleZ = -90 });
			defaultValues.Add(EnumTransXYZ.ArmLeft, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0 });
			defaultValues.Add(EnumTransXYZ.ForeArmLeft, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0 });
			defaultValues.Add(EnumTransXYZ.TighRight, new Values() { AngleX = 0, AngleY = 0, AngleZ = 12 });
			defaultValues.Add(EnumTransXYZ.CalfRight, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0 });
			defaultValues.Add(EnumTransXYZ.TighLeft, new Values() { AngleX = 0, AngleY = 0, AngleZ = -12 });
			defaultValues.Add(EnumTransXYZ.CalfLeft, new Values() { AngleX = 0, AngleY = 0, AngleZ = 0 });
			jmeno = jm;
			// Each part's Model is wrapped in its own ModelUIElement3D, so a press reports that
			// part alone as the sender.
			foreach (EnumTransXYZ v in Enum.GetValues(typeof(EnumTransXYZ)))
			{
				transforms.Add(v, new TransXYZ() { Name = v.ToString() });
				modelToEnum.Add(transforms[v].Model, v);
				ModelUIElement3D p = new ModelUIElement3D();
				p.Model = transforms[v].Model;
				allParts.Children.Add(p);
				p.MouseLeftButtonDown += (sender, e) =>
				{
					// The press selects a part only while sensor positioning is on; index 0 is
					// passed as the address argument.
					if (Module.Tasks.TaskCviceni.TaskCviceniMain.sensorsPositionYes)
					{
						ModelUIElement3D panakZmena = (ModelUIElement3D)sender;
						Postava.choosen = modelToEnum[(Model3DGroup)panakZmena.Model];
						Postava.TaskCviceniMainX.SetSensorPositionAndAddress(Postava.choosen, 0);
					}
					// Marked handled whether or not the flag is set, so the press does not bubble
					// up to the containing elements.
					e.Handled = true;
				};
			}
			// Runs last, once every part's TransXYZ and click element exist.
			Postava.CreatePostava(this, barva, barva2);
		}
		/// <summary>
		/// Puts fresh copies of the defaults into Data, so later in-place writes to Data leave
		/// defaultValues unchanged.
		/// </summary>
		public void setDefaultValues()//kdyz je to poprve
		{
			foreach (var transxyz in defaultValues)
			{
				data[transxyz.Key] = CopyDefaultValue(transxyz.Key);
			}
		}
		public TransXYZ GetTransXYZ(EnumTransXYZ name)
		{
			return transforms[name];
		}
		public ContainerUIElement3D Panak
		{
			get { return allParts; }
		}
		/// <summary>
		/// Deep copy: later changes to Data do not reach the returned snapshot.
		/// </summary>
		public Dictionary<EnumTransXYZ, Values> CopyData()
		{
			Dictionary<EnumTransXYZ, Values> xyz = new Dictionary<EnumTransXYZ, Values>();
			foreach (var transxyz in data)
			{
				xyz.Add(transxyz.Key, new Values() { AngleX = transxyz.Value.AngleX, AngleY = transxyz.Value.AngleY, AngleZ = transxyz.Value.AngleZ });
			}
			return xyz;
		}
		public Values CopyDefaultValue(EnumTransXYZ transxyz)
		{
			Values nn = new Values() { AngleX = defaultValues[transxyz].AngleX, AngleY = defaultValues[transxyz].AngleY, AngleZ = defaultValues[transxyz].AngleZ };
			return nn;
		}
		/// <summary>
		/// Sets the main parts' angles first, then the inverse entries, because inverseTransform
		/// reads the angles just written.
		/// </summary>
		public void Update()
		{
			if (jmeno.Equals("user"))
			{
				foreach (var transxyz in Data)
				{
					// The window gets a copy so later writes to Data cannot change stored samples.
					// The shown angle is the average minus the calibration angle, so every key in
					// Data must also be in Postava.dataCallib.
					transforms[transxyz.Key].Prumer.Add(new Values() { AngleX = transxyz.Value.AngleX, AngleY = transxyz.Value.AngleY, AngleZ = transxyz.Value.AngleZ });
					((AxisAngleRotation3D)transforms[transxyz.Key].RotateX.Rotation).Angle = transforms[transxyz.Key].Prumer.Prum().AngleX - Postava.dataCallib[transxyz.Key].AngleX;
					((AxisAngleRotation3D)transforms[transxyz.Key].RotateY.Rotation).Angle = transforms[transxyz.Key].Prumer.Prum().AngleY - Postava.dataCallib[transxyz.Key].AngleY;
					((AxisAngleRotation3D)transforms[transxyz.Key].RotateZ.Rotation).Angle = transforms[transxyz.Key].Prumer.Prum().AngleZ - Postava.dataCallib[transxyz.Key].AngleZ;
				}
			}
			else if (jmeno.Equals("vzor"))
			{
				// The recorded figure shows angles as given, with no smoothing and no calibration.
				foreach (var transxyz in Data)
				{
					((AxisAngleRotation3D)transforms[transxyz.Key].RotateX.Rotation).Angle = transxyz.Value.AngleX;
					((AxisAngleRotation3D)transforms[transxyz.Key].RotateY.Rotation).Angle = transxyz.Value.AngleY;
					((AxisAngleRotation3D)transforms[transxyz.Key].RotateZ.Rotation).Angle = transxyz.Value.AngleZ;
				}
			}
			// Any name other than "user" or "vzor" skips both branches above, but the inverse
			// entries are still updated from the current angles.
			if (Postava.select[EnumTransXYZ.Head].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseBodyTransForHead, EnumTransXYZ.Body);
			}
			if (Postava.select[EnumTransXYZ.ArmRight].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseBodyTransForRightArm, EnumTransXYZ.Body);
				inverseTransform(EnumTransXYZ.inverseBodyTransForRightForeArm, EnumTransXYZ.Body);
			}
			if (Postava.select[EnumTransXYZ.ForeArmRight].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseRightArmTrans, EnumTransXYZ.ArmRight);
				((AxisAngleRotation3D)transforms[EnumTransXYZ.inverseRightArmTrans].RotateZ.Rotation).Angle = -((AxisAngleRotation3D)transforms[EnumTransXYZ.ArmRight].RotateZ.Rotation).Angle;
			}
			if (Postava.select[EnumTransXYZ.ArmLeft].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseBodyTransForLeftArm, EnumTransXYZ.Body);
			}
			if (Postava.select[EnumTransXYZ.ForeArmLeft].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseLeftArmTrans, EnumTransXYZ.ArmLeft);
			}
			if (Postava.select[EnumTransXYZ.CalfRight].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseRightTighTrans, EnumTransXYZ.TighRight);
				((AxisAngleRotation3D)transforms[EnumTransXYZ.inverseRightTighTrans].RotateZ.Rotation).Angle = -((AxisAngleRotation3D)transforms[EnumTransXYZ.TighRight].RotateZ.Rotation).Angle;
			}
			if (Postava.select[EnumTransXYZ.CalfLeft].IsChecked.Value)
			{
				inverseTransform(EnumTransXYZ.inverseLeftTighTrans, EnumTransXYZ.TighLeft);
				((AxisAngleRotation3D)transforms[EnumTransXYZ.inverseLeftTighTrans].RotateZ.Rotation).Angle = -((AxisAngleRotation3D)transforms[EnumTransXYZ.TighLeft].RotateZ.Rotation).Angle;
			}
		}
		/// <summary>
		/// Sets each of proCo's three angles to the negative of ceho's angle on the same axis; for
		/// example, Body Z at 30 gives -30.
		/// </summary>
		public void inverseTransform(EnumTransXYZ proCo, EnumTransXYZ ceho)
		{
			((AxisAngleRotation3D)transforms[proCo].RotateX.Rotation).Angle = -((AxisAngleRotation3D)transforms[ceho].RotateX.Rotation).Angle;
			((AxisAngleRotation3D)transforms[proCo].RotateY.Rotation).Angle = -((AxisAngleRotation3D)transforms[ceho].RotateY.Rotation).Angle;
			((AxisAngleRotation3D)transforms[proCo].RotateZ.Rotation).Angle = -((AxisAngleRotation3D)transforms[ceho].RotateZ.Rotation).Angle;
		}
	}
	public class PostavaUtils
	{
		/// <summary>
		/// Vytvoří barevný trojúhelník pro model 3d
		/// </summary>
		/// <param name="p0"> bod 1</param>
		/// <param name="p1"> bod 2</param>
		/// <param name="p2">bod 3</param>
		/// <param name="color">barva</param>
		public static GeometryModel3D CreateTriangle(Point3D p0, Point3D p1, Point3D p2, Color color)
		{
			// Indices 0, 1, 2 follow the order p0, p1, p2, and that winding decides which face is
			// the front. Only the front gets a material.
			MeshGeometry3D mymesh = new MeshGeometry3D();
			mymesh.Positions.Add(p0);
			mymesh.Positions.Add(p1);
			mymesh.Positions.Add(p2);
			mymesh.TriangleIndices.Add(0);
			mymesh.TriangleIndices.Add(1);
			mymesh.TriangleIndices.Add(2);
			DiffuseMaterial mat = new DiffuseMaterial(new SolidColorBrush(color));
			GeometryModel3D myGeometryModel = new System.Windows.Media.Media3D.GeometryModel3D(mymesh, mat);
			return myGeometryModel;
		}
		/// <summary>
		/// vytvor krychli
		/// </summary>
		/// <param name="bothSides">zobrazí obě dvě strany krychle</param>
		/// <param name="sizePlace">velikost pro jednu z možných délek stran</param>
		/// <param name="color">barava jedné strany</param>
		/// <param name="color2">barva jedné strany</param>
		public static Model3DGroup CreateCube(Model3DGroup cube, bool bothSides, double sizePlace, System.Windows.Media.Color color, System.Windows.Media.Color color2)
		{
			// For sizePlace 2: half-width 2, box height from AA ≈ 3.33 up to 23.33, depth ±1.
			double sizeX = sizePlace;
			double sizeY = sizePlace * 5;
			double sizeZ = sizePlace / 2;
			double AA = sizeY / 3;
			Point3D p0 = new Point3D(-sizeX, 2 * sizeY + AA, -sizeZ); // A přední
			Point3D p1 = new Point3D(sizeX, 2 * sizeY + AA, -sizeZ); //B zadní
			Point3D p2 = new Point3D(-sizeX, AA, -sizeZ);//C přední
			Point3D p3 = new Point3D(sizeX, AA, -sizeZ);//D zadní

			Point3D p4 = new Point3D(-sizeX, 2 * sizeY + AA, sizeZ); //A přední
			Point3D p5 = new Point3D(sizeX, 2 * sizeY + AA, sizeZ); // B zadní
			Point3D p6 = new Point3D(-sizeX, AA, sizeZ);//C přední
			Point3D p7 = new Point3D(sizeX, AA, sizeZ);//D zadní

			// Apexes lie AA below the box bottom (the origin) and AA above its top, so each end
			// can form a pyramid.
			Point3D p00 = new Point3D(0, 0, 0);
			Point3D p01 = new Point3D(0, 2 * sizeY + 2 * AA, 0);

			// The lower pyramid is built only when bothSides is true; the upper pyramid is always
			// added.
			if (bothSides)
			{
				cube.Children.Add(CreateTriangle(p7, p6, p00, color));
				cube.Children.Add(CreateTriangle(p2, p3, p00, color));
				cube.Children.Add(CreateTriangle(p3, p7, p00, color2));
				cube.Children.Add(CreateTriangle(p6, p2, p00, color2));				
			}
			cube.Children.Add(CreateTriangle(p01, p4, p5, color));
			cube.Children.Add(CreateTriangle(p01, p1, p0, color));
			cube.Children.Add(CreateTriangle(p01, p5, p1, color2));
			cube.Children.Add(CreateTriangle(p01, p0, p4, color2));
			CreateSides(cube,p0,p1,p2,p3,p4,p5,p6,p7, color, color2);
			// The same Postava.ambientLight object is added into every group built here.
			cube.Children.Add(Postava.ambientLight);
			return cube;
		}
		/// <summary>
		/// Two triangles per box face. Faces at x = ±sizeX get color2, and the other four faces get
		/// color.
		/// </summary>
		public static Model3DGroup CreateSides(Model3DGroup cube,Point3D p0, Point3D p1, Point3D p2, Point3D p3, Point3D p4, Point3D p5, Point3D p6, Point3D p7, System.Windows.Media.Color color, System.Windows.Media.Color color2)
		{
			// Vytvorení 12 trojúhelníků
			cube.Children.Add(CreateTriangle(p3, p6, p2, color));
			cube.Children.Add(CreateTriangle(p3, p7, p6, color));
			cube.Children.Add(CreateTriangle(p5, p7, p1, color2));
			cube.Children.Add(CreateTriangle(p7, p3, p1, color2));
			cube.Children.Add(CreateTriangle(p1, p0, p4, color));
			cube.Children.Add(CreateTriangle(p1, p4, p5, color));
			cube.Children.Add(CreateTriangle(p0, p2, p4, color2));
			cube.Children.Add(CreateTriangle(p2, p6, p4, color2));
			cube.Children.Add(CreateTriangle(p7, p5, p6, color));
			cube.Children.Add(CreateTriangle(p5, p4, p6, color));
			cube.Children.Add(CreateTriangle(p2, p0, p3, color));
			cube.Children.Add(CreateTriangle(p0, p1, p3, color));
			return cube;
		}

		/// <summary>
		/// Passed transforms come first in the group and the model's earlier transform last.
		/// Repeated calls therefore nest, with newer transforms applied before older ones.
		/// </summary>
		public static void AddTransforms(Model3DGroup model3DGroup, params Transform3D[] transforms)
		{
			Transform3DGroup group = new Transform3DGroup();
			foreach (Transform3D transform in transforms)
			{
				group.Children.Add(transform);
			}
			group.Children.Add(model3DGroup.Transform);
			model3DGroup.Transform = group;
		}
	}
	public class Predcvicovani
	{
		/// <summary>
		/// Serves both as the tick period and as the divisor in PredcvicWork, so interpolation
		/// steps stay matched to the ticks.
		/// </summary>
		public const int TimerInterval = 100;

		public enum EnumPredcvicGlobal
		{
			Repeat
		}


		/// <summary>
		/// obsahuje informace o cviceni 
		/// </summary>
		public static UniversalDataV3.ValuesInfos.DataValueInfoList PredcvicList = null;

		/// <summary>
		/// Playback state per part, rebuilt on every Start.
		/// </summary>
		private static Dictionary<EnumTransXYZ, PredcvicWork> predcvicPartsWorks = new Dictionary<EnumTransXYZ, PredcvicWork>();
		/// <summary>
		/// Start point for playTime; every recorded time is measured from it.
		/// </summary>
		private static DateTime predcvicovaniStartTime = DateTime.Now;

		private static System.Windows.Threading.DispatcherTimer timerPredcvivovani = new System.Windows.Threading.DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(TimerInterval) };

		/// <summary>
		/// When true, the recording restarts once every part has finished.
		/// </summary>
		static private bool predcvicOpakovat = false;

		/// <summary>
		/// The handler is attached once, here, so repeated Start calls do not add handlers.
		/// </summary>
		static Predcvicovani()
		{
			timerPredcvivovani.Tick += TimerPredcvivovaniOnTick;
		}
		/// <summary>
		/// Rebuilds the state for every part from PredcvicList and restarts the clock; without a
		/// PredcvicList (a recording that did not load) nothing plays. PredcvicList has to contain
		/// the Repeat flag. Each item name has to match an EnumTransXYZ value, or Enum.Parse throws.
		/// </summary>
		public static void Start()
		{
			if (PredcvicList == null) return;
			// New PredcvicWork objects start at index 0 with no steps, so playback begins at each
			// part's first point.
			predcvicPartsWorks.Clear();
			predcvicOpakovat = false;

			predcvicOpakovat = ((UniversalDataV3.Values.DataValuePrimitiveBool)PredcvicList.Items.Get<UniversalDataV3.Values.DataValuePrimitiveBool>(EnumPredcvicGlobal.Repeat.ToString())).Value;

			foreach (UniversalDataV3.ValuesItems.DataValueItemsTimeSpanPoint3DInt32 item in PredcvicList.Items.All.OfType<UniversalDataV3.ValuesItems.DataValueItemsTimeSpanPoint3DInt32>())
			{
				EnumTransXYZ e = (EnumTransXYZ)Enum.Parse(typeof(EnumTransXYZ), item.Name);
				predcvicPartsWorks.Add(e, new PredcvicWork() { values = item.Values });
			}

			// The clock resets before the timer starts, so the first tick measures from this
			// moment.
			predcvicovaniStartTime = DateTime.Now;
			timerPredcvivovani.Start();
		}
		public static void Stop()
		{
			timerPredcvivovani.Stop();
		}
		/// <summary>
		/// Advances each unfinished part by one step or one segment per tick. Several recorded
		/// points passing in one late tick are caught up over the following ticks.
		/// </summary>
		private static void TimerPredcvivovaniOnTick(object sender, EventArgs e)
		{
			if (PredcvicList == null || predcvicPartsWorks == null || predcvicPartsWorks.Count == 0)
			{
				return;
			}
			TimeSpan playTime = DateTime.Now - predcvicovaniStartTime;
			// co se bude predcvicovat
			bool predcvicVse = true;
			foreach (EnumTransXYZ item in predcvicPartsWorks.Keys)
			{
				PredcvicWork predcvicWork = predcvicPartsWorks[item];
				// Index -1 marks a part whose last point has been reached.
				if (predcvicWork.index < 0)
				{
					continue;
				}
				predcvicVse = false;

				int index = predcvicWork.index;

				//kdyz cas posunu je mensi nez cas v segmentu
				if (predcvicWork.values[index].time > playTime)
				{
					// Before the segment's end time the part moves by its step; the figure is
					// redrawn only if some axis actually moved.
					if (predcvicWork.Step(Postava.panakVzor.Data[item]))
					{
						Postava.panakVzor.Update();
					}
				}
				else
				{
					// At or past the segment time the part snaps to the recorded point, so timer
					// lag does not build up across segments.
					predcvicWork.SegmentNew(Postava.panakVzor.Data[item]);
					Postava.panakVzor.Update();
				}
			}
			// abych to nespoustal hned i pri tom nahravani
			if (predcvicVse && predcvicOpakovat)
			{
				// Runs only once every part has finished. Without repeat the timer keeps ticking
				// but changes nothing until Stop.
				Start(); // nacist za novu
				TaskCviceniMain.cviceniProvedeno++;
				TaskCviceniMain.infoCvitName.Value = TaskCviceniMain.nazevCviku + " (provedeno " + TaskCviceniMain.cviceniProvedeno + "x)";
			}
		}
	}
	/// <summary>
	/// Walks one part's recorded points. index names the point reached next, and the step fields
	/// hold each axis's change per tick.
	/// </summary>
	public class PredcvicWork
	{
		public List<UniversalDataV3.ValuesItems.ItemTimeSpanPoint3DInt32> values = null;
		public int index = 0;// to je tam kde se prave nachazis

		public double AngleActualX = 0;
		public double AngleActualY = 0;
		public double AngleActualZ = 0;
		/// <summary>
		/// NaN means the axis holds still; Step skips it.
		/// </summary>
		public double AngleStepX = double.NaN;
		public double AngleStepY = double.NaN;
		public double AngleStepZ = double.NaN;

		/// <summary>
		/// rucici, azby se to zastavilo
		/// </summary>
		public void SegmentNew(Values aaa)
		{
			// Writes the recorded point into aaa, which is the figure's Data entry, so that key
			// must exist in panakVzor.Data.
			AngleActualX = values[index].valueX;
			AngleActualY = values[index].valueY;
			AngleActualZ = values[index].valueZ;
			AngleStepX = AngleStepY = AngleStepZ = double.NaN;

			aaa.AngleX = AngleActualX;
			aaa.AngleY = AngleActualY;
			aaa.AngleZ = AngleActualZ;
			// After the last point the part is marked finished and gets no steps.
			if (index + 1 == values.Count)
			{
				index = -1;
				return;
			}

			TimeSpan timeSegments = values[index + 1].time - values[index].time;

			index++;

			// Example: Z moves from 0 to 90 over 1000 ms, which is 10 ticks of 100 ms, so
			// AngleStepZ is 9 per tick.
			if (AngleActualX == values[index].valueX) AngleStepX = double.NaN;
			else AngleStepX = (values[index].valueX - AngleActualX) / (timeSegments.TotalMilliseconds / Predcvicovani.TimerInterval);

			if (AngleActualY == values[index].valueY) AngleStepY = double.NaN;
			else AngleStepY = (values[index].valueY - AngleActualY) / (timeSegments.TotalMilliseconds / Predcvicovani.TimerInterval);

			if (AngleActualZ == values[index].valueZ) AngleStepZ = double.NaN;
			else AngleStepZ = (values[index].valueZ - AngleActualZ) / (timeSegments.TotalMilliseconds / Predcvicovani.TimerInterval);
		}

		/// <summary>
		/// Adds each axis's step to its running angle and writes it into aaa. Returns false when
		/// all three axes are NaN, so the caller skips redrawing.
		/// </summary>
		public bool Step(Values aaa)
		{
			bool move = false;
			if (!double.IsNaN(AngleStepX))
			{
				AngleActualX += AngleStepX;
				aaa.AngleX = AngleActualX;
				move = true;
			}

			if (!double.IsNaN(AngleStepY))
			{
				AngleActualY += AngleStepY;
				aaa.AngleY = AngleActualY;
				move = true;
			}

			if (!double.IsNaN(AngleStepZ))
			{
				AngleActualZ += AngleStepZ;
				aaa.AngleZ = AngleActualZ;
				move = true;
			}
			return move;
		}
	}
}
