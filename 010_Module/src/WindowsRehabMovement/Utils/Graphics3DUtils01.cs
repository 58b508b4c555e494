/*
 * Builds WPF 3D geometry in code: single triangles, colored or textured quads, boxes, spheres and
 * hollow cylinders, plus helpers that wrap transforms in a Transform3DGroup. Each builder appends
 * GeometryModel3D children to a given Model3DGroup; the rect, box and ball builders create the
 * group when given null and return it, so calls can be chained onto one group. The box draws each
 * face through CreateRect, and the cylinder draws its rings and inner wall through
 * CreateTriangleFace. GetPositionA and GetPosition turn cylindrical and spherical coordinates into
 * points.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

namespace WindowsRehabMovement.Utils
{
    public static class Graphics3DUtils01
    {
        /// <summary>
        /// Replaces any earlier Transform on the visual with a new group holding the transforms in
        /// call order; with no arguments the group is empty and acts as identity.
        /// </summary>
        public static void AddTransforms(ModelVisual3D modelVisual3D, params Transform3D[] transforms)
        {
            var transform3DGroup = new Transform3DGroup();
            foreach (var transform in transforms)
                transform3DGroup.Children.Add(transform);
            modelVisual3D.Transform = transform3DGroup;
        }

        public static Transform3DGroup CreateTransform3DGroup(params Transform3D[] transforms)
        {
            var transform3DGroup = new Transform3DGroup();
            foreach (var transform in transforms)
                transform3DGroup.Children.Add(transform);
            return transform3DGroup;
        }

        /// <summary>
        /// Extension that changes the passed group: the light, if any, becomes a child of the model
        /// itself, and the transform is set on the group rather than on the returned visual.
        /// </summary>
        public static ModelVisual3D ToVisual3D(this Model3DGroup model3DGroup, Light lignt, params Transform3D[] transforms)
        {
            if (lignt != null)
                model3DGroup.Children.Add(lignt);

            var modelVisual3D = new ModelVisual3D() { Content = model3DGroup };

            // One transform is assigned directly; an empty array goes to the else branch and
            // yields an empty identity group, while a null array leaves the group's transform
            // untouched.
            if (transforms != null)
                if (transforms.Length == 1)
                    model3DGroup.Transform = transforms[0];
                else
                {
                    Transform3DGroup transform3DGroup = new Transform3DGroup();
                    foreach (var transform in transforms)
                        transform3DGroup.Children.Add(transform);
                    model3DGroup.Transform = transform3DGroup;
                }
            return modelVisual3D;
        }

        /// <summary>
        /// Adds the triangle as its own GeometryModel3D; its front side is the one from which p0,
        /// p1, p2 appear counter-clockwise.
        /// </summary>
        public static void CreateTriangleFace(Model3DGroup model3DGroup, Point3D p0, Point3D p1, Point3D p2, Color color, bool bothSides = false)
        {
            var mesh = new MeshGeometry3D();
            mesh.Positions.Add(p0);
            mesh.Positions.Add(p1);
            mesh.Positions.Add(p2);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(2);

            // The reversed winding 3,5,4 makes the back face visible too; it uses the three extra
            // positions so its normals stay separate from the front face.
            if (bothSides)
            {
                mesh.Positions.Add(p0);
                mesh.Positions.Add(p1);
                mesh.Positions.Add(p2);
                mesh.TriangleIndices.Add(3);
                mesh.TriangleIndices.Add(5);
                mesh.TriangleIndices.Add(4);
            }

            var material = new DiffuseMaterial(new SolidColorBrush { Color = color });
            model3DGroup.Children.Add(new GeometryModel3D(mesh, material));
        }

        /// <summary>
        /// Expects the four corners in order around the quad, since it splits it along the p0-p2
        /// diagonal into triangles 0,1,2 and 0,2,3.
        /// </summary>
        public static Model3DGroup CreateRect(Model3DGroup model3DGroup, Point3D p0, Point3D p1, Point3D p2, Point3D p4, Color color, string textFileName)
        {
            var mesh = new MeshGeometry3D();
            mesh.Positions.Add(p0);
            mesh.Positions.Add(p1);
            mesh.Positions.Add(p2);
            mesh.Positions.Add(p4);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(1);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(0);
            mesh.TriangleIndices.Add(2);
            mesh.TriangleIndices.Add(3);

            GeometryModel3D t = null;
            // With a texture the color argument is ignored; the coordinates pin the image's
            // top-right corner to p0, top-left to p1, bottom-left to p2 and bottom-right to p4.
            if (textFileName != null)
            {
                mesh.TextureCoordinates.Add(new System.Windows.Point(1.0, 0.0));
                mesh.TextureCoordinates.Add(new System.Windows.Point(0.0, 0.0));
                mesh.TextureCoordinates.Add(new System.Windows.Point(0.0, 1.0));
                mesh.TextureCoordinates.Add(new System.Windows.Point(1.0, 1.0));

                var image = new ImageBrush();
                image.ImageSource = new BitmapImage(new Uri(textFileName, UriKind.RelativeOrAbsolute));

                var meshMaterial = new DiffuseMaterial(image);

                t = new GeometryModel3D(mesh, meshMaterial);
            }
            else
            {
                Material material = new DiffuseMaterial(new SolidColorBrush(color));
                t = new GeometryModel3D(mesh, material);
            }

            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();

            model3DGroup.Children.Add(t);

            return model3DGroup;
        }

        /// <summary>
        /// Size arguments are half-extents: with center (0,0,0) and sizeX 1 the box spans x from -1
        /// to 1. Each face argument is null to skip that face, a boxed Color for a solid face, or
        /// otherwise is cast to string as a texture path, so any other type throws
        /// InvalidCastException.
        /// </summary>
        public static Model3DGroup CreateBoxColorsOrTextures(Model3DGroup model3DGroup, Point3D center, double sizeX, double sizeY, double sizeZ, object top, object right, object left, object front,
         object back, object bottom)
        {
            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();

            // Corner index bits give the sign of each offset: bit 0 is +X, bit 1 is +Y, bit 2 is
            // +Z, so p5 (binary 101) is the +X, -Y, +Z corner.
            var p0 = new Point3D(-sizeX + center.X, -sizeY + center.Y, -sizeZ + center.Z);
            var p1 = new Point3D(sizeX + center.X, -sizeY + center.Y, -sizeZ + center.Z);
            var p2 = new Point3D(-sizeX + center.X, sizeY + center.Y, -sizeZ + center.Z);
            var p3 = new Point3D(sizeX + center.X, sizeY + center.Y, -sizeZ + center.Z);
            var p4 = new Point3D(-sizeX + center.X, -sizeY + center.Y, sizeZ + center.Z);
            var p5 = new Point3D(sizeX + center.X, -sizeY + center.Y, sizeZ + center.Z);
            var p6 = new Point3D(-sizeX + center.X, sizeY + center.Y, sizeZ + center.Z);
            var p7 = new Point3D(sizeX + center.X, sizeY + center.Y, sizeZ + center.Z);

            // Faces by axis: top +Y, left -X, right +X, front +Z, bottom -Y, back -Z; textured
            // faces pass Black only because CreateRect ignores color when it has a file.
            if (top != null)
            {
                if (top is Color)
                    CreateRect(model3DGroup, p3, p2, p6, p7, (Color)top, null);
                else CreateRect(model3DGroup, p3, p2, p6, p7, Colors.Black, (string)top);
            }

            if (left != null)
            {
                if (left is Color)
                    CreateRect(model3DGroup, p6, p2, p0, p4, (Color)left, null);
                else CreateRect(model3DGroup, p6, p2, p0, p4, Colors.Black, (string)left);
            }
            if (right != null)
            {
                if (right is Color)
                    CreateRect(model3DGroup, p3, p7, p5, p1, (Color)right, null);
                else CreateRect(model3DGroup, p3, p7, p5, p1, Colors.Black, (string)right);
            }

            if (front != null)
            {
                if (front is Color)
                    CreateRect(model3DGroup, p7, p6, p4, p5, (Color)front, null);
                else CreateRect(model3DGroup, p7, p6, p4, p5, Colors.Black, (string)front);
            }

            if (bottom != null)
            {
                if (bottom is Color)
                    CreateRect(model3DGroup, p0, p1, p5, p4, (Color)bottom, null);
                else CreateRect(model3DGroup, p0, p1, p5, p4, Colors.Black, (string)bottom);
            }

            if (back != null)
            {
                if (back is Color)
                    CreateRect(model3DGroup, p2, p3, p1, p0, (Color)back, null);
                else CreateRect(model3DGroup, p2, p3, p1, p0, Colors.Black, (string)back);
            }

            return model3DGroup;
        }

        /// <summary>
        /// Builds a 101 by 101 vertex grid, vertex (p, t) at index p * 101 + t, stepping phi by
        /// pi/50 and theta by 2pi/50.
        /// </summary>
        public static Model3DGroup CreateBall(Model3DGroup model3DGroup, int tDiv, int pDiv, double radius, Color color)
        {
            if (model3DGroup == null)
                model3DGroup = new Model3DGroup();

            double theta = Math.PI * 2 / 50;
            double phi = Math.PI / 50;
            MeshGeometry3D mesh = new MeshGeometry3D();
            for (int p = 0; p <= 100; p++)
            {
                double cp = p * phi;
                for (int t = 0; t <= 100; t++)
                {
                    var cr = t * theta;
                    mesh.Positions.Add(GetPosition(cr, cp, radius));
                    // The normal is the same direction at unit radius, so it points outward from
                    // the origin and shading stays smooth across triangles.
                    mesh.Normals.Add((Vector3D)GetPosition(cr, cp, 1.0));
                    mesh.TextureCoordinates.Add(new System.Windows.Point(cr / (2 * Math.PI), cp / Math.PI));
                }
            }

            // Each grid cell becomes two triangles; for p = 0, t = 0 they are indices 0, 101, 1
            // and 1, 101, 102.
            for (int p = 0; p < 100; p++)
                for (int t = 0; t < 100; t++)
                {
                    int t1 = t, t2 = t + 1, p1 = p * 101, p2 = (p + 1) * 101;
                    mesh.TriangleIndices.Add(t1 + p1);
                    mesh.TriangleIndices.Add(t1 + p2);
                    mesh.TriangleIndices.Add(t2 + p1);
                    mesh.TriangleIndices.Add(t2 + p1);
                    mesh.TriangleIndices.Add(t1 + p2);
                    mesh.TriangleIndices.Add(t2 + p2);
                }

            var material = new DiffuseMaterial(new SolidColorBrush { Color = color });

            var model3D = new GeometryModel3D(mesh, material);
            model3DGroup.Children.Add(model3D);

            return model3DGroup;
        }

        /// <summary>
        /// Draws a tube around center along the Y axis with n columns of points; the outer wall is
        /// one mesh that can carry a texture, while the top, bottom and inner wall are separate
        /// triangles in the plain color.
        /// </summary>
        public static void CreateCylinder(Model3DGroup model3DGroup,
                 Point3D center,
                 double rin, double rout,
                 double height, int n, Color color,
                 string filePathName)
        {
            // A single column would divide by zero in the angle step below, and equal radii give a
            // wall with no thickness, so both return without adding anything.
            if (n < 2 || rin == rout) return;

            if (rin > rout)
            {
                var swap = rin; rin = rout;  rout = swap;  
            } 
            double halfH = height / 2;

            // Per column: 0 outer top, 1 outer bottom, 2 inner bottom, 3 inner top. The angle uses
            // integer division, so n = 8 gives 0, 51, 102, ... 308, 360 degrees and the last
            // column lands on the first, closing the ring.
            Point3D[,] points = new Point3D[n, 4];
            for (int i = 0; i < n; i++)
            {  
                points[i, 0] = GetPositionA( rout, i * 360 / (n - 1), halfH);
                points[i, 1] = GetPositionA( rout, i * 360 / (n - 1), -halfH);
                points[i, 2] = GetPositionA( rin, i * 360 / (n - 1), -halfH);
                points[i, 3] = GetPositionA( rin, i * 360 / (n - 1), halfH);
            }

            // Points are built around the origin with y from -height/2 to height/2, then shifted
            // to center.
            for (int i = 0; i < n; i++) for (int j = 0; j < 4; j++)  points[i, j] += (Vector3D)center; 
             
             
            MeshGeometry3D meshOut = new MeshGeometry3D();
            int meshCount = 0;
            Point3D[] pointsOK = new Point3D[8];
            for (int i = 0; i < n - 1; i++)
            {
                pointsOK[0] = points[i, 0];
                pointsOK[1] = points[i, 1];
                pointsOK[2] = points[i, 2];
                pointsOK[3] = points[i, 3];

                pointsOK[4] = points[i + 1, 0];
                pointsOK[5] = points[i + 1, 1];
                pointsOK[6] = points[i + 1, 2];
                pointsOK[7] = points[i + 1, 3];

                // Six triangle models per segment: these two fill the top ring between the outer
                // and inner top edges, the next two the bottom ring, the last two the inner wall.
                CreateTriangleFace(model3DGroup, pointsOK[0], pointsOK[4], pointsOK[3], color);
                CreateTriangleFace(model3DGroup, pointsOK[4], pointsOK[7], pointsOK[3], color);

                CreateTriangleFace(model3DGroup, pointsOK[1], pointsOK[2], pointsOK[5], color);
                CreateTriangleFace(model3DGroup, pointsOK[5], pointsOK[2], pointsOK[6], color);

                CreateTriangleFace(model3DGroup, pointsOK[2], pointsOK[7], pointsOK[6], color);
                CreateTriangleFace(model3DGroup, pointsOK[2], pointsOK[3], pointsOK[7], color);

                // The outer wall gets four new vertices per segment, so meshCount advances by 4
                // and both triangles index only this segment's quad; u runs from i/n to (i+1)/n, v
                // is 0 at the top edge and 1 at the bottom.
                meshOut.Positions.Add(pointsOK[0]);
                meshOut.Positions.Add(pointsOK[1]);
                meshOut.Positions.Add(pointsOK[4]);
                meshOut.Positions.Add(pointsOK[5]);

                meshOut.TriangleIndices.Add(meshCount);
                meshOut.TriangleIndices.Add(meshCount + 1);
                meshOut.TriangleIndices.Add(meshCount + 2);
                meshOut.TriangleIndices.Add(meshCount + 1);
                meshOut.TriangleIndices.Add(meshCount + 3);
                meshOut.TriangleIndices.Add(meshCount + 2);

                meshOut.TextureCoordinates.Add(new System.Windows.Point(i / (double)n, 0));
                meshOut.TextureCoordinates.Add(new System.Windows.Point(i / (double)n, 1));
                meshOut.TextureCoordinates.Add(new System.Windows.Point((i / (double)n) + (1.0 / n), 0));
                meshOut.TextureCoordinates.Add(new System.Windows.Point((i / (double)n) + (1.0 / n), 1));

                meshCount += 4;
            }

            // A blank path gives a solid color; otherwise the file is loaded as an image brush,
            // which only the outer wall uses.
            Material material = null;
            if (string.IsNullOrWhiteSpace(filePathName))
                material = new DiffuseMaterial() { Brush = new SolidColorBrush() { Color = color } };
            else
                material = new DiffuseMaterial() { Brush = new ImageBrush() { ImageSource = new BitmapImage(new Uri(filePathName, UriKind.RelativeOrAbsolute)) } };
            

            GeometryModel3D t = new GeometryModel3D(meshOut, material);

            model3DGroup.Children.Add(t);
        } 

        /// <summary>
        /// Theta is in degrees and the point lies on a circle in the XZ plane at height y: 0
        /// degrees gives (radius, y, 0) and 90 gives (0, y, -radius).
        /// </summary>
        public static Point3D GetPositionA(double radius, double theta, double y)
        {
            Point3D point;
            point = new Point3D();

            double ux = Math.Sin(theta * Math.PI / 180);
            double uz = Math.Cos(theta * Math.PI / 180);

            point.X = radius * uz;
            point.Y = y;
            point.Z = -radius * ux;

            return point;
        }

        /// <summary>
        /// Angles are in radians and phi is measured from +Y, so phi 0 gives (0, radius, 0), and
        /// theta 0 with phi pi/2 gives (0, 0, radius).
        /// </summary>
        public static Point3D GetPosition(double theta, double phi, double radius)
        {
            var x = radius * Math.Sin(theta) * Math.Sin(phi);
            var y = radius * Math.Cos(phi);
            var z = radius * Math.Cos(theta) * Math.Sin(phi);

            return new Point3D(x, y, z);
        }
    }
}
