/*
 * Describes a circular arc by three points: a start point, an end point and a control point that
 * the arc passes through. AddToGraphicsPath finds the circle's center from the three points and
 * turns the start, end and control points into angles about it. It chooses the sweep direction
 * that passes the control point, and it draws a straight line when there is no circle or the
 * radius is zero. Setters raise change events through the base class. Transform and Invert work on
 * a three-point array copy, and serialization writes the start, end and control points in that
 * order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A part of a circle from a start point to an end point, passing through a control point.
	/// </summary>
	public class CircularArc : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private Point2D startPoint;
		private Point2D endPoint;
		private Point2D controlPoint;

		public CircularArc()
		{
			this.startPoint = Point2D.Empty;
			this.endPoint = Point2D.Empty;
			this.controlPoint = Point2D.Empty;
		}

		/// <summary>
		/// A new empty circular arc.
		/// </summary>
		public static CircularArc Empty
		{
			// Builds a new instance on each read, so changing one empty arc does not affect
			// another.
			get { return new CircularArc(); }
		}

		[Description("Constructor.")]
		private CircularArc(StructuredDeserializationArchive archive)
		{
		}

		public CircularArc(Point2D startPoint, Point2D endPoint, Point2D controlPoint)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			this.controlPoint = controlPoint;
		}

		/// <summary>
		/// The first point of the arc.
		/// </summary>
		[Description("The first point of the arc.")]
		public Point2D StartPoint
		{
			get { return this.startPoint; }
			set
			{
				if (this.startPoint != value)
				{
					RaisePropertyChangingEvent("StartPoint");
					this.startPoint = value;
					RaisePropertyChangedEvent("StartPoint");
				}
			}
		}

		/// <summary>
		/// The last point of the arc.
		/// </summary>
		[Description("The last point of the arc.")]
		public Point2D EndPoint
		{
			get { return this.endPoint; }
			set
			{
				if (this.endPoint != value)
				{
					RaisePropertyChangingEvent("EndPoint");
					this.endPoint = value;
					RaisePropertyChangedEvent("EndPoint");
				}
			}
		}

		/// <summary>
		/// A point the arc passes through between its ends.
		/// </summary>
		[Description("A point the arc passes through between its ends.")]
		public Point2D ControlPoint
		{
			get { return this.controlPoint; }
			set
			{
				if (this.controlPoint != value)
				{
					RaisePropertyChangingEvent("ControlPoint");
					this.controlPoint = value;
					RaisePropertyChangedEvent("ControlPoint");
				}
			}
		}

		[Browsable(false)]
		public bool Closed
		{
			get { return false; }
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			// Empty only when all three points are empty; one set point makes the arc non-empty.
			get { return this.startPoint.IsEmpty && this.endPoint.IsEmpty && this.controlPoint.IsEmpty; }
		}

		private static double Degrees(PointF center, PointF point)
		{
			// Atan2 gives an angle from -180 to 180 degrees. For center (0,0) and point (0,1) the
			// result is 90. Y grows downward in GDI+ as it does here, so the angles match the
			// clockwise ones AddArc expects.
			return Math.Atan2(point.Y - center.Y, point.X - center.X) * 180.0 / Math.PI;
		}

		private static double Normalize(double degrees)
		{
			// C# % keeps the sign, so the negative case adds 360: for example, -90 becomes 270,
			// which keeps every result from 0 up to 360.
			degrees %= 360.0;
			return degrees < 0 ? degrees + 360.0 : degrees;
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			// The control point stays on the same circle, so the shape is the same and only the
			// sweep direction reverses.
			return new CircularArc(this.endPoint, this.startPoint, this.controlPoint);
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			PointF start = this.startPoint.ToPointF(unitType);
			PointF end = this.endPoint.ToPointF(unitType);
			// The center is worked out from the Point2D values before any unit conversion; an
			// empty center together with three set points is the no-circle case.
			Point2D center = GenericGeometry2D.CalculateCenterPoint(this.startPoint, this.controlPoint, this.endPoint);

			// Three points on one line have no circle: the arc is drawn as the straight line.
			if (center.IsEmpty && !(this.startPoint.IsEmpty || this.endPoint.IsEmpty || this.controlPoint.IsEmpty))
			{
				path.AddLine(start, end);
				return;
			}

			PointF c = center.ToPointF(unitType);
			PointF control = this.controlPoint.ToPointF(unitType);
			// The radius is the distance from the start point to the center, in the converted
			// unit.
			double radius = Math.Sqrt((start.X - c.X) * (start.X - c.X) + (start.Y - c.Y) * (start.Y - c.Y));
			if (radius == 0.0)
			{
				path.AddLine(start, end);
				return;
			}

			double startAngle = Degrees(c, start);
			// Example: a start angle of 0 and an end angle of 90 give a sweep of 90. A control
			// point at 45 lies inside that sweep and is kept. A control point at 180 is beyond 90,
			// so the sweep becomes -270 and goes the other way round.
			double sweep = Normalize(Degrees(c, end) - startAngle);
			// The sweep goes the way round that passes the control point.
			if (Normalize(Degrees(c, control) - startAngle) > sweep)
				sweep -= 360.0;

			// The bounding square of the whole circle, which AddArc uses with the start angle and
			// the sweep.
			RectangleF rect = new RectangleF((float)(c.X - radius), (float)(c.Y - radius), (float)(2 * radius), (float)(2 * radius));
			path.AddArc(rect, (float)startAngle, (float)sweep);
		}

		public override object Clone()
		{
			return new CircularArc(this.startPoint, this.endPoint, this.controlPoint);
		}

		public void CopyFrom(CircularArc source)
		{
			// Each point goes through its setter, so only the points that differ raise change
			// events.
			StartPoint = source.startPoint;
			EndPoint = source.endPoint;
			ControlPoint = source.controlPoint;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			// Throws InvalidCastException for a primitive that is not a CircularArc.
			CopyFrom((CircularArc)primitive);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			// The array order (start, end, control) must match the constructor's arguments.
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint, this.controlPoint };
			TransformPoints(transforms, points, false);
			return new CircularArc(points[0], points[1], points[2]);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint, this.controlPoint };
			// Returns null when the transforms cannot be inverted.
			if (!TransformPoints(transforms, points, true))
				return null;
			return new CircularArc(points[0], points[1], points[2]);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			// Reads the start point alone, so the units of the end and control points are not
			// taken into account.
			return this.startPoint.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			// Changes the fields directly, so no property change events are raised.
			this.startPoint.SetUnitType(unitType);
			this.endPoint.SetUnitType(unitType);
			this.controlPoint.SetUnitType(unitType);
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public override Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			polyspline.AddToTail((CircularArc)Clone());
			return polyspline;
		}

		public override Element ToElement()
		{
			return new ElementCircularArc(this);
		}

		public override bool Equals(object obj)
		{
			CircularArc other = obj as CircularArc;
			// Compares each point in its own role, so an arc with start and end swapped is not
			// equal even though the drawn shape is the same.
			return other != null && other.startPoint == this.startPoint && other.endPoint == this.endPoint && other.controlPoint == this.controlPoint;
		}

		public override int GetHashCode()
		{
			return this.startPoint.GetHashCode() ^ this.endPoint.GetHashCode() ^ this.controlPoint.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			// Deserialize must read the three points in this same order.
			DomSerializationHelper.WritePoint2D(archive, this.startPoint);
			DomSerializationHelper.WritePoint2D(archive, this.endPoint);
			DomSerializationHelper.WritePoint2D(archive, this.controlPoint);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			// Assigned to the fields directly, so no change events are raised during reading.
			this.startPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.endPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.controlPoint = DomSerializationHelper.ReadPoint2D(archive);
		}
	}
}
