using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Geometry helpers shared by the primitives: bounds, hit tests, angles and path conversions.
	/// The tests run on a GraphicsPath built from the primitive in millimeters.
	/// </summary>
	public sealed class GenericGeometry2D
	{
		/// <summary>
		/// The unit in which paths are built for bounds and hit tests.
		/// </summary>
		private const MeasurementUnitType WorkUnitType = MeasurementUnitType.Millimeter;

		/// <summary>
		/// The outline tolerance used when no outline weight is given: 2 pixels.
		/// </summary>
		private static readonly MeasurementUnit DefaultOutlineWeight = UnitPixel.FromPixel(2.0, MeasurementUnitType.Point);

		private GenericGeometry2D()
		{
		}

		/// <summary>
		/// Gets the bounding rectangle of the primitive, flattening curves first if asked.
		/// </summary>
		public static Rectangle2D GetBounds(IGeometryPrimitive primitive, bool flatten)
		{
			if (primitive == null)
				throw new ArgumentNullException("primitive");

			using (GraphicsPath path = new GraphicsPath())
			{
				primitive.AddToGraphicsPath(path, WorkUnitType, flatten);
				if (path.PointCount == 0)
					return Rectangle2D.Empty;

				// Curves are flattened so the box encloses the curve as drawn, not its control points.
				// The box is given in the unit type of the primitive.
				path.Flatten();
				Rectangle2D bounds = new Rectangle2D(path.GetBounds(), WorkUnitType);
				bounds.SetUnitType(primitive.GetUnitType());
				return bounds;
			}
		}

		/// <summary>
		/// Indicates whether the point lies inside the area of the primitive.
		/// </summary>
		public static bool Contains(IGeometryPrimitive primitive, Point2D point)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				primitive.AddToGraphicsPath(path, WorkUnitType);
				if (path.PointCount == 0)
					return false;

				return path.IsVisible(point.ToPointF(WorkUnitType));
			}
		}

		/// <summary>
		/// Indicates whether the point lies inside the area of the primitive or on its outline
		/// drawn with the given weight.
		/// </summary>
		public static bool Contains(IGeometryPrimitive primitive, Point2D point, IMeasurementUnit outlineWeight)
		{
			return Contains(primitive, point) || ContainsOnOutline(primitive, point, outlineWeight);
		}

		/// <summary>
		/// Indicates whether the point lies on the outline of the primitive, within 2 pixels.
		/// </summary>
		public static bool ContainsOnOutline(IGeometryPrimitive primitive, Point2D point)
		{
			return ContainsOnOutline(primitive, point, DefaultOutlineWeight);
		}

		/// <summary>
		/// Indicates whether the point lies on the outline of the primitive drawn with the given weight.
		/// </summary>
		public static bool ContainsOnOutline(IGeometryPrimitive primitive, Point2D point, IMeasurementUnit outlineWeight)
		{
			if (outlineWeight == null)
				throw new ArgumentNullException("outlineWeight");

			using (GraphicsPath path = new GraphicsPath())
			{
				primitive.AddToGraphicsPath(path, WorkUnitType);
				if (path.PointCount == 0)
					return false;

				float width = (float)MeasurementUnit.ConvertValue(outlineWeight, WorkUnitType);
				using (Pen pen = new Pen(Color.Black, width > 0 ? width : (float)MeasurementUnit.ConvertValue(DefaultOutlineWeight, WorkUnitType)))
				{
					return path.IsOutlineVisible(point.ToPointF(WorkUnitType), pen);
				}
			}
		}

		/// <summary>
		/// Converts the primitive to a Path, closing its figure if asked.
		/// </summary>
		public static Path ConvertToPath(IGeometryPrimitive primitive, bool closed)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				primitive.AddToGraphicsPath(path, WorkUnitType);
				if (closed && path.PointCount > 0)
					path.CloseFigure();
				return new Path(path, WorkUnitType, closed);
			}
		}

		/// <summary>
		/// Returns the primitive scaled about the origin.
		/// </summary>
		public static IGeometryPrimitive Scale(IGeometryPrimitive primitive, float scaleX, float scaleY, Point2D origin)
		{
			using (TransformOperationQueue transforms = new TransformOperationQueue())
			{
				transforms.Enqueue(new TransformScale(scaleX, scaleY, origin));
				return primitive.Transform(transforms);
			}
		}

		/// <summary>
		/// Indicates whether the matrix rotates or skews, that is whether it turns a rectangle
		/// into something that is no longer an axis aligned rectangle.
		/// </summary>
		public static bool MatrixHasRotation(Matrix matrix)
		{
			float[] elements = matrix.Elements;
			return elements[1] != 0.0f || elements[2] != 0.0f;
		}

		/// <summary>
		/// Gets the angle, clockwise on the page, through which point1 turns about the center to reach point2.
		/// </summary>
		public static Angle CalculateAngle(Point2D center, Point2D point1, Point2D point2)
		{
			double angle1 = Math.Atan2((point1.Y - center.Y).Millimeter, (point1.X - center.X).Millimeter);
			double angle2 = Math.Atan2((point2.Y - center.Y).Millimeter, (point2.X - center.X).Millimeter);
			double angle = angle2 - angle1;

			// The result is kept in (-180, 180] degrees, the shorter way round.
			if (angle > Math.PI)
				angle -= 2 * Math.PI;
			else if (angle <= -Math.PI)
				angle += 2 * Math.PI;

			return new Angle(angle * 180.0 / Math.PI, AngleUnitType.Degree);
		}

		/// <summary>
		/// Gets the center of the circle through the three points; Point2D.Empty if they are collinear.
		/// </summary>
		public static Point2D CalculateCenterPoint(Point2D point1, Point2D point2, Point2D point3)
		{
			double x1 = point1.X.Millimeter, y1 = point1.Y.Millimeter;
			double x2 = point2.X.Millimeter, y2 = point2.Y.Millimeter;
			double x3 = point3.X.Millimeter, y3 = point3.Y.Millimeter;

			double d = 2 * (x1 * (y2 - y3) + x2 * (y3 - y1) + x3 * (y1 - y2));
			if (d == 0.0)
				return Point2D.Empty;

			double s1 = x1 * x1 + y1 * y1, s2 = x2 * x2 + y2 * y2, s3 = x3 * x3 + y3 * y3;
			double cx = (s1 * (y2 - y3) + s2 * (y3 - y1) + s3 * (y1 - y2)) / d;
			double cy = (s1 * (x3 - x2) + s2 * (x1 - x3) + s3 * (x2 - x1)) / d;

			Point2D center = new Point2D(cx, cy, MeasurementUnitType.Millimeter);
			center.SetUnitType(point1.GetUnitType());
			return center;
		}

		/// <summary>
		/// Replaces the path by the area its outline covers when drawn with the pen. A path that
		/// GDI+ cannot widen (no extent) is left as it is.
		/// </summary>
		public static void WidenGraphicsPath(GraphicsPath path, Pen pen)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (path.PointCount == 0)
				return;

			try
			{
				path.Widen(pen);
			}
			catch (OutOfMemoryException)
			{
				// GDI+ reports degenerate figures (all points equal) as out of memory.
			}
		}

		/// <summary>
		/// Indicates whether the point hits the path: inside its area or, if asked, within
		/// fattening of its outline.
		/// </summary>
		public static bool HitTestGraphicsPath(GraphicsPath path, PointF point, float fattening, bool checkWideHit)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (path.PointCount == 0)
				return false;

			if (!checkWideHit && path.IsVisible(point))
				return true;

			using (Pen pen = new Pen(Color.Black, fattening))
			{
				return path.IsOutlineVisible(point, pen);
			}
		}

		/// <summary>
		/// Converts the path, whose coordinates are in unitType, to pixels at the given resolutions.
		/// </summary>
		public static void GraphicsPathToPixels(GraphicsPath path, MeasurementUnitType unitType, float dpiX, float dpiY)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			MeasurementUnit unit = new MeasurementUnit(1.0, unitType);
			using (Matrix matrix = new Matrix())
			{
				matrix.Scale((float)unit.GetPixel(dpiX), (float)unit.GetPixel(dpiY));
				path.Transform(matrix);
			}
		}
	}
}
