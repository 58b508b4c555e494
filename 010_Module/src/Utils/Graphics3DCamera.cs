/*
 * Places a PerspectiveCamera on a sphere around the origin and always points it at the origin.
 * Button moves change the stored zoom and angles, which start from the Def* values. Mouse drags
 * turn pixel offsets into temporary angle offsets from those stored values. SetAngle turns radius
 * and angles into a position. Camera must be assigned before any move, or setting its position
 * fails.
 */
namespace Utils
{
	using System;
	using System.Windows;

	using System.Windows.Media.Media3D;
	/// <summary>
	/// Tato tĹ™Ă­da pomĂˇhĂˇ pĹ™i ovládání kamery
	/// </summary>
	public class Graphics3DCamera
	{
		public enum EnumCameraMoveButtons { None, Left, Right, Up, Down, ZoomIn, ZoomOut, }

		public enum EnumCameraMoveMouse
		{
			None,
			Start,
			Move,
			Stop,
		}

		public PerspectiveCamera Camera { get; set; }

		public int DefZoom { get; set; }
		public int DefAngleHor { get; set; }
		public int DefAngleVer { get; set; }
		public int StepZoom { get; set; }
		public int StepAngle { get; set; }
		/// <summary>
		/// NaN means not yet initialised; the first MoveByButtons copies the Def* values in.
		/// </summary>
		private double actualZoom = double.NaN;
		private double actualAngleHor = double.NaN;
		private double actualAngleVer = double.NaN;

		/// <summary>
		/// <para>Umoznuje ovladat kameru</para>
		/// </summary>
		public void MoveByButtons(EnumCameraMoveButtons cameraMoveButtons, int angleHor = 0, int angleVer = 0)
		{
			if (double.IsNaN(actualZoom)) actualZoom = DefZoom;
			if (double.IsNaN(actualAngleHor)) actualAngleHor = DefAngleHor;
			if (double.IsNaN(actualAngleVer)) actualAngleVer = DefAngleVer;

			switch (cameraMoveButtons)
			{
				case EnumCameraMoveButtons.None:
					// None resets the zoom and both angles to their defaults.
					actualZoom = DefZoom; actualAngleHor = DefAngleHor; actualAngleVer = DefAngleVer;
					break;
				case EnumCameraMoveButtons.ZoomIn:
					// Zoom is the camera's distance from the origin, so ZoomIn shrinks it.
					actualZoom -= StepZoom;
					break;
				case EnumCameraMoveButtons.ZoomOut:
					actualZoom += StepZoom;
					break;
				case EnumCameraMoveButtons.Left:
					actualAngleHor += StepAngle;
					break;
				case EnumCameraMoveButtons.Right:
					actualAngleHor -= StepAngle;
					break;
				case EnumCameraMoveButtons.Up:
					// The limit is checked before stepping, so the angle can pass 80 by up to one
					// step: with StepAngle 15, 75 becomes 90.
					if (actualAngleVer < 80) actualAngleVer += StepAngle;
					break;
				case EnumCameraMoveButtons.Down:
					if (actualAngleVer > -80) actualAngleVer -= StepAngle;
					break;
			}

			SetAngle(actualZoom, actualAngleHor, actualAngleVer);
		}




		public int ScreenWidth { get; set; }
		public int ScreenHeight { get; set; }

		private bool cameraMove = false;
		private double cameraMousePosX = 0;
		private double cameraMousePosY = 0;

		public void MoveByMouse(EnumCameraMoveMouse cameraMoveMouse, Point mousePos)
		{
			switch (cameraMoveMouse)
			{
				case EnumCameraMoveMouse.Start:
					cameraMousePosX = mousePos.X;
					cameraMousePosY = mousePos.Y;
					cameraMove = true;
					break;

				case EnumCameraMoveMouse.Move:
					if (cameraMove)
					{
						// These are pixels per degree, truncated to int. With ScreenWidth 1920 the
						// result is 5, so a 100 px drag gives 20 degrees; with ScreenHeight 1080
						// it is 6.
						int stepAngleX = (int)(ScreenWidth / 2f / 190f);
						int stepAngleY = (int)(ScreenHeight / 2f / 80f);

						int deltaA = (int)((mousePos.X - cameraMousePosX) / stepAngleX);
						int deltaH = (int)((mousePos.Y - cameraMousePosY) / stepAngleY);

						// The offset is not written back to the stored angles, so each Move
						// measures from the Start point and the view returns to the stored angles
						// on the next button move.
						SetAngle(actualZoom, actualAngleHor + deltaA, actualAngleVer + deltaH);
					}
					break;

				case EnumCameraMoveMouse.Stop:
					cameraMove = false;
					break;
			}
		}



		/// <summary>
		/// The radius comes from actualZoom. a is the horizontal distance and h is the height for
		/// angleVer; a is then split into x and z by angleHor. For example, radius 10, ver 0, hor
		/// 90 gives position (0, 0, 10).
		/// </summary>
		public void SetAngle(double zoom, double angleHor, double angleVer)
		{
			// nastavĂ­m rotaci kamery
			double a = actualZoom * Math.Cos(angleVer / 180 * Math.PI);
			double h = actualZoom * Math.Sin(angleVer / 180 * Math.PI);

			double x = a * Math.Cos(angleHor / 180 * Math.PI);
			double z = a * Math.Sin(angleHor / 180 * Math.PI);

			Camera.Position = new Point3D(x, h, z);
			// The negated position makes the camera always look at the origin.
			Camera.LookDirection = new Vector3D(-x, -h, -z);
		}



	}
}
