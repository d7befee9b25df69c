using System;
using System.Collections;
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
		/// Indicates whether the point lies on the outline of the primitive drawn with the given
		/// weight: within half the weight of the flattened outline.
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

				double width = MeasurementUnit.ConvertValue(outlineWeight, WorkUnitType);
				if (width <= 0)
					width = MeasurementUnit.ConvertValue(DefaultOutlineWeight, WorkUnitType);
				return DistanceToOutline(path, point.ToPointF(WorkUnitType)) <= width / 2;
			}
		}

		/// <summary>
		/// Gets the distance from the point to the nearest line of the flattened path; the
		/// closing line of a closed figure counts.
		/// </summary>
		private static double DistanceToOutline(GraphicsPath path, PointF point)
		{
			using (GraphicsPath flat = (GraphicsPath)path.Clone())
			{
				flat.Flatten();
				PointF[] points = flat.PathPoints;
				byte[] types = flat.PathTypes;
				double distance = double.MaxValue;
				int figureStart = 0;
				for (int i = 0; i < points.Length; i++)
				{
					if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
						figureStart = i;
					else
						distance = Math.Min(distance, DistanceToSegment(point, points[i - 1], points[i]));

					bool lastOfFigure = i == points.Length - 1 || (types[i + 1] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start;
					if (lastOfFigure)
					{
						if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
							distance = Math.Min(distance, DistanceToSegment(point, points[i], points[figureStart]));
						else if (i == figureStart)
							distance = Math.Min(distance, DistanceToSegment(point, points[i], points[i]));
					}
				}
				return distance;
			}
		}

		private static double DistanceToSegment(PointF point, PointF a, PointF b)
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			double lengthSquared = dx * dx + dy * dy;
			double t = lengthSquared == 0 ? 0 : ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / lengthSquared;
			t = Math.Max(0, Math.Min(1, t));
			double x = a.X + t * dx - point.X, y = a.Y + t * dy - point.Y;
			return Math.Sqrt(x * x + y * y);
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
		/// Replaces the path by the area its outline covers when drawn with the pen: every line
		/// of the flattened outline becomes a band as wide as the pen, with round joins, all
		/// turning the same way so that the winding fill mode unites them.
		/// </summary>
		public static void WidenGraphicsPath(GraphicsPath path, Pen pen)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (path.PointCount == 0)
				return;

			float half = pen.Width / 2;
			ArrayList segments = new ArrayList();
			using (GraphicsPath flat = (GraphicsPath)path.Clone())
			{
				flat.Flatten();
				PointF[] points = flat.PathPoints;
				byte[] types = flat.PathTypes;
				int figureStart = 0;
				for (int i = 0; i < points.Length; i++)
				{
					if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
						figureStart = i;
					else
						segments.Add(new PointF[] { points[i - 1], points[i] });

					bool lastOfFigure = i == points.Length - 1 || (types[i + 1] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start;
					if (lastOfFigure && ((types[i] & (byte)PathPointType.CloseSubpath) != 0 || i == figureStart))
						segments.Add(new PointF[] { points[i], points[figureStart] });
				}
			}

			path.Reset();
			path.FillMode = FillMode.Winding;
			if (half <= 0)
				return;

			foreach (PointF[] segment in segments)
			{
				PointF a = segment[0], b = segment[1];
				double length = Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
				if (length > 0)
				{
					float nx = (float)(-(b.Y - a.Y) / length * half);
					float ny = (float)((b.X - a.X) / length * half);
					PointF[] band = new PointF[] { new PointF(a.X + nx, a.Y + ny), new PointF(b.X + nx, b.Y + ny), new PointF(b.X - nx, b.Y - ny), new PointF(a.X - nx, a.Y - ny) };
					// The ellipses below run with a positive signed area; the band is turned the same way.
					double area = 0;
					for (int j = 0; j < 4; j++)
						area += band[j].X * band[(j + 1) % 4].Y - band[(j + 1) % 4].X * band[j].Y;
					if (area < 0)
						Array.Reverse(band);
					path.AddPolygon(band);
				}
				path.AddEllipse(a.X - half, a.Y - half, 2 * half, 2 * half);
				path.AddEllipse(b.X - half, b.Y - half, 2 * half, 2 * half);
			}
		}

		/// <summary>
		/// Indicates whether the point hits the path: inside its area or, if asked (open
		/// figures), within half the fattening of its outline.
		/// </summary>
		public static bool HitTestGraphicsPath(GraphicsPath path, PointF point, float fattening, bool checkWideHit)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (path.PointCount == 0)
				return false;

			if (path.IsVisible(point))
				return true;

			// An open figure also takes hits within half the fattening of its area's outline.
			return checkWideHit && DistanceToOutline(path, point) <= fattening / 2;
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
