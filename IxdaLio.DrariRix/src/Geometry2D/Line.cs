/*
 * Models a straight segment between two Point2D values, raising change and changing events through
 * the base class when either end is set to a different point. Midpoint, length and direction are
 * computed from the two points on each read. IntersectsWith converts both segments to millimetre
 * PointF values and combines the orientation test of Cross with the range check of OnSegment.
 * Transform and Invert pass both ends through the base TransformPoints and build a new Line from
 * the results, and Serialize and Deserialize write and read the start point before the end point.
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
	/// A straight line segment from a start point to an end point.
	/// </summary>
	public class Line : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private Point2D startPoint;
		private Point2D endPoint;

		public Line()
		{
			// With both ends empty, IsEmpty is true for a line made by this constructor.
			this.startPoint = Point2D.Empty;
			this.endPoint = Point2D.Empty;
		}

		/// <summary>
		/// Leaves both points unset; Deserialize assigns them from the archive.
		/// </summary>
		[Description("Constructor.")]
		private Line(StructuredDeserializationArchive archive)
		{
		}

		public Line(Point2D startPoint, Point2D endPoint)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
		}

		/// <summary>
		/// The first point of the line.
		/// </summary>
		[Description("The first point of the line.")]
		public Point2D StartPoint
		{
			get { return this.startPoint; }
			set
			{
				// Assigning an equal point raises no events.
				if (this.startPoint != value)
				{
					RaisePropertyChangingEvent("StartPoint");
					this.startPoint = value;
					RaisePropertyChangedEvent("StartPoint");
				}
			}
		}

		/// <summary>
		/// The last point of the line.
		/// </summary>
		[Description("The last point of the line.")]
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
		/// The point halfway between the start and end points.
		/// </summary>
		[Browsable(false)]
		public Point2D CenterPoint
		{
			// Each coordinate is averaged, so (0, 0) to (10, 4) gives (5, 2).
			get { return new Point2D((this.startPoint.X + this.endPoint.X) / 2.0, (this.startPoint.Y + this.endPoint.Y) / 2.0); }
		}

		/// <summary>
		/// The length of the line, in the unit type of the start point.
		/// </summary>
		[Browsable(false)]
		public MeasurementUnit Length
		{
			get
			{
				// Both differences are converted to the unit of the start point's x before
				// squaring, so an end point in another unit still gives a consistent length; dx 3
				// and dy 4 give 5.
				MeasurementUnitType unitType = this.startPoint.X.UnitType;
				double dx = MeasurementUnit.ConvertValue(this.endPoint.X - this.startPoint.X, unitType);
				double dy = MeasurementUnit.ConvertValue(this.endPoint.Y - this.startPoint.Y, unitType);
				return new MeasurementUnit(Math.Sqrt(dx * dx + dy * dy), unitType);
			}
		}

		/// <summary>
		/// The direction of the line from the start to the end point, measured clockwise on the
		/// page (y grows downwards) from the x axis, in [0, 360) degrees.
		/// </summary>
		[Browsable(false)]
		public Angle Angle
		{
			get
			{
				// Atan2 yields (-180, 180]; adding 360 to negatives maps it onto [0, 360). From
				// (0, 0) to (0, -10) mm gives -90, then 270, which points up the page.
				double degrees = Math.Atan2((this.endPoint.Y - this.startPoint.Y).Millimeter, (this.endPoint.X - this.startPoint.X).Millimeter) * 180.0 / Math.PI;
				if (degrees < 0)
					degrees += 360.0;
				return new Angle(degrees, AngleUnitType.Degree);
			}
		}

		[Browsable(false)]
		public bool Closed
		{
			// A segment encloses no area.
			get { return false; }
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			// A line with only one empty end is not empty.
			get { return this.startPoint.IsEmpty && this.endPoint.IsEmpty; }
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			// The flatten flag has no effect here because a straight segment has no curves.
			path.AddLine(this.startPoint.ToPointF(unitType), this.endPoint.ToPointF(unitType));
		}

		/// <summary>
		/// Indicates whether the two segments cross or touch.
		/// </summary>
		public bool IntersectsWith(Line line)
		{
			if (line == null)
				throw new ArgumentNullException("line");

			PointF p1 = this.startPoint.ToPointF(MeasurementUnitType.Millimeter);
			PointF p2 = this.endPoint.ToPointF(MeasurementUnitType.Millimeter);
			PointF p3 = line.startPoint.ToPointF(MeasurementUnitType.Millimeter);
			PointF p4 = line.endPoint.ToPointF(MeasurementUnitType.Millimeter);

			// Each value is the signed side of a point relative to the other segment's line;
			// opposite signs for d1 and d2 mean this segment's ends straddle the other line.
			double d1 = Cross(p3, p4, p1);
			double d2 = Cross(p3, p4, p2);
			double d3 = Cross(p1, p2, p3);
			double d4 = Cross(p1, p2, p4);

			// A proper crossing needs both pairs to straddle; a zero value means an end lies on
			// the other line and is handled below.
			if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0)))
				return true;

			// Collinear or touching cases: an end point lying on the other segment.
			return (d1 == 0 && OnSegment(p3, p4, p1)) || (d2 == 0 && OnSegment(p3, p4, p2))
				|| (d3 == 0 && OnSegment(p1, p2, p3)) || (d4 == 0 && OnSegment(p1, p2, p4));
		}

		private static double Cross(PointF a, PointF b, PointF c)
		{
			// The z part of the cross product of b - a and c - a, computed in double to limit
			// float rounding; the sign tells the side of c.
			return ((double)b.X - a.X) * ((double)c.Y - a.Y) - ((double)b.Y - a.Y) * ((double)c.X - a.X);
		}

		private static bool OnSegment(PointF a, PointF b, PointF c)
		{
			// Only a bounding box test, which is enough because it is called only when the
			// matching Cross value is zero, so c is collinear with a and b.
			return Math.Min(a.X, b.X) <= c.X && c.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= c.Y && c.Y <= Math.Max(a.Y, b.Y);
		}

		public override object Clone()
		{
			return new Line(this.startPoint, this.endPoint);
		}

		public void CopyFrom(Line source)
		{
			// Goes through the properties so each changed point raises its own events.
			StartPoint = source.startPoint;
			EndPoint = source.endPoint;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			// Throws an InvalidCastException if the primitive is not a Line.
			CopyFrom((Line)primitive);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint };
			TransformPoints(transforms, points, false);
			return new Line(points[0], points[1]);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint };
			// Null is returned when TransformPoints reports failure for the inverse.
			if (!TransformPoints(transforms, points, true))
				return null;
			return new Line(points[0], points[1]);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			bool mixedStart, mixedEnd;
			MeasurementUnitType unitType = this.startPoint.GetUnitType(out mixedStart);
			MeasurementUnitType endUnitType = this.endPoint.GetUnitType(out mixedEnd);
			// Mixed also when both ends are set but in different units; an empty start point
			// yields the unit of the end point.
			mixed = mixedStart || mixedEnd || (!this.endPoint.IsEmpty && !this.startPoint.IsEmpty && endUnitType != unitType);
			return this.startPoint.IsEmpty ? endUnitType : unitType;
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			this.startPoint.SetUnitType(unitType);
			this.endPoint.SetUnitType(unitType);
		}

		public override void RenderOutline(IRenderGraphics graphics)
		{
			graphics.DrawLine(this.startPoint.ToPointF(graphics.UnitType), this.endPoint.ToPointF(graphics.UnitType));
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			return new Line(this.endPoint, this.startPoint);
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public override Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			// A clone is added so the polyspline does not hold this instance.
			polyspline.AddToTail((Line)Clone());
			return polyspline;
		}

		public override Element ToElement()
		{
			return new ElementLine(this.startPoint, this.endPoint);
		}

		public override bool Equals(object obj)
		{
			Line line = obj as Line;
			return line != null && line.startPoint == this.startPoint && line.endPoint == this.endPoint;
		}

		public override int GetHashCode()
		{
			// Swapped ends give the same hash, which Equals still tells apart.
			return this.startPoint.GetHashCode() ^ this.endPoint.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// Field order must match Deserialize.
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WritePoint2D(archive, this.startPoint);
			DomSerializationHelper.WritePoint2D(archive, this.endPoint);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.startPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.endPoint = DomSerializationHelper.ReadPoint2D(archive);
		}
	}
}
