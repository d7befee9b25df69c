using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A part of the ellipse fitting a rectangle, from a start angle through a sweep angle
	/// (degrees, clockwise on the page, as GDI+ draws arcs).
	/// </summary>
	public class Arc : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private Rectangle2D boundingRectangle;
		private float startAngle;
		private float sweepAngle;

		public Arc()
		{
			this.boundingRectangle = Rectangle2D.Empty;
		}

		/// <summary>
		/// A new empty arc.
		/// </summary>
		public static Arc Empty
		{
			get { return new Arc(); }
		}

		[Description("Constructor.")]
		private Arc(StructuredDeserializationArchive archive)
		{
		}

		public Arc(Rectangle2D boundingRectangle, float startAngle, float sweepAngle)
		{
			this.boundingRectangle = boundingRectangle;
			this.startAngle = startAngle;
			this.sweepAngle = sweepAngle;
		}

		/// <summary>
		/// The rectangle of the ellipse the arc is part of.
		/// </summary>
		[Description("The rectangle of the ellipse the arc is part of.")]
		public Rectangle2D BoundingRectangle
		{
			get { return this.boundingRectangle; }
			set
			{
				if (this.boundingRectangle != value)
				{
					RaisePropertyChangingEvent("BoundingRectangle");
					this.boundingRectangle = value;
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

		/// <summary>
		/// The angle, in degrees clockwise from the x axis, at which the arc starts.
		/// </summary>
		[Description("The angle, in degrees clockwise from the x axis, at which the arc starts.")]
		public float StartAngle
		{
			get { return this.startAngle; }
			set
			{
				if (this.startAngle != value)
				{
					RaisePropertyChangingEvent("StartAngle");
					this.startAngle = value;
					RaisePropertyChangedEvent("StartAngle");
				}
			}
		}

		/// <summary>
		/// The angle, in degrees clockwise, from the start to the end of the arc.
		/// </summary>
		[Description("The angle, in degrees clockwise, from the start to the end of the arc.")]
		public float SweepAngle
		{
			get { return this.sweepAngle; }
			set
			{
				if (this.sweepAngle != value)
				{
					RaisePropertyChangingEvent("SweepAngle");
					this.sweepAngle = value;
					RaisePropertyChangedEvent("SweepAngle");
				}
			}
		}

		/// <summary>
		/// The point where the arc starts; setting it moves the start along the ellipse to the
		/// angle of the given point, the end stays.
		/// </summary>
		[Browsable(false)]
		public Point2D StartPoint
		{
			get { return CalculatePoint(new Angle(this.startAngle, AngleUnitType.Degree), this.boundingRectangle, GetUnitType()); }
			set
			{
				float end = this.startAngle + this.sweepAngle;
				float start = (float)CalculateAngle(value, this.boundingRectangle).Degree;
				RaisePropertyChangingEvent("StartAngle");
				this.startAngle = start;
				this.sweepAngle = SweepBetween(start, end, this.sweepAngle);
				RaisePropertyChangedEvent("StartAngle");
			}
		}

		/// <summary>
		/// The point where the arc ends; setting it moves the end along the ellipse to the angle
		/// of the given point, the start stays.
		/// </summary>
		[Browsable(false)]
		public Point2D EndPoint
		{
			get { return CalculatePoint(new Angle(this.startAngle + this.sweepAngle, AngleUnitType.Degree), this.boundingRectangle, GetUnitType()); }
			set
			{
				float end = (float)CalculateAngle(value, this.boundingRectangle).Degree;
				RaisePropertyChangingEvent("SweepAngle");
				this.sweepAngle = SweepBetween(this.startAngle, end, this.sweepAngle);
				RaisePropertyChangedEvent("SweepAngle");
			}
		}

		/// <summary>
		/// The sweep from start to end that turns the same way as the old sweep, within one turn.
		/// </summary>
		private static float SweepBetween(float start, float end, float oldSweep)
		{
			double sweep = (end - start) % 360.0;
			if (oldSweep >= 0 && sweep <= 0)
				sweep += 360.0;
			else if (oldSweep < 0 && sweep >= 0)
				sweep -= 360.0;
			return (float)sweep;
		}

		[Browsable(false)]
		public bool Closed
		{
			get { return false; }
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			get { return this.boundingRectangle.IsEmpty; }
		}

		/// <summary>
		/// Gets the point where the ray from the center of the rectangle at the angle (clockwise
		/// from the x axis) meets the ellipse fitting the rectangle.
		/// </summary>
		public static Point2D CalculatePoint(Angle angle, Rectangle2D rect, MeasurementUnitType unitType)
		{
			double a = MeasurementUnit.ConvertValue(rect.Width, unitType) / 2.0;
			double b = MeasurementUnit.ConvertValue(rect.Height, unitType) / 2.0;
			double cos = Math.Cos(angle.Radian);
			double sin = Math.Sin(angle.Radian);
			double denominator = Math.Sqrt(b * b * cos * cos + a * a * sin * sin);
			double radius = denominator == 0.0 ? 0.0 : a * b / denominator;
			Point2D center = rect.Center;
			return new Point2D(MeasurementUnit.ConvertValue(center.X, unitType) + radius * cos,
				MeasurementUnit.ConvertValue(center.Y, unitType) + radius * sin, unitType);
		}

		/// <summary>
		/// Gets the angle, clockwise from the x axis in [0, 360) degrees, of the ray from the
		/// center of the rectangle through the point.
		/// </summary>
		public static Angle CalculateAngle(Point2D point, Rectangle2D rect)
		{
			Point2D center = rect.Center;
			double degrees = Math.Atan2((point.Y - center.Y).Millimeter, (point.X - center.X).Millimeter) * 180.0 / Math.PI;
			if (degrees < 0)
				degrees += 360.0;
			return new Angle(degrees, AngleUnitType.Degree);
		}

		/// <summary>
		/// Maps the angles of an arc of rect through the transformation that turned rect into
		/// newRect (no rotation): the end points are transformed and their angles read again on
		/// newRect; a mirroring transformation turns the sweep the other way.
		/// </summary>
		internal static void TransformAngles(Rectangle2D rect, Rectangle2D newRect, float startAngle, float sweepAngle,
			TransformOperationQueue transforms, bool invert, out float newStartAngle, out float newSweepAngle)
		{
			MeasurementUnitType unitType = rect.GetUnitType();
			Point2D[] points = new Point2D[]
			{
				CalculatePoint(new Angle(startAngle, AngleUnitType.Degree), rect, unitType),
				CalculatePoint(new Angle(startAngle + sweepAngle, AngleUnitType.Degree), rect, unitType),
				rect.Location,
				new Point2D(rect.Right, rect.Bottom)
			};
			TransformPoints(transforms, points, invert);

			// The corners tell whether an axis was mirrored: each mirrored axis reverses the sweep.
			bool mirrored = ((points[3].X < points[2].X) != (points[3].Y < points[2].Y));
			newStartAngle = (float)CalculateAngle(points[0], newRect).Degree;
			if (Math.Abs(sweepAngle) >= 360.0f)
			{
				newSweepAngle = mirrored ? -sweepAngle : sweepAngle;
				return;
			}

			double sweep = CalculateAngle(points[1], newRect).Degree - newStartAngle;
			bool positive = mirrored ? sweepAngle < 0 : sweepAngle > 0;
			if (positive && sweep <= 0)
				sweep += 360.0;
			else if (!positive && sweep >= 0)
				sweep -= 360.0;
			newSweepAngle = (float)sweep;
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			RectangleF rect = this.boundingRectangle.ToRectangleF(unitType);
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			path.AddArc(rect, this.startAngle, this.sweepAngle);
		}

		public override void RenderOutline(IRenderGraphics graphics)
		{
			RectangleF rect = this.boundingRectangle.ToRectangleF(graphics.UnitType);
			if (rect.Width > 0 && rect.Height > 0)
				graphics.DrawArc(rect, this.startAngle, this.sweepAngle);
		}

		public override object Clone()
		{
			return new Arc(this.boundingRectangle, this.startAngle, this.sweepAngle);
		}

		public void CopyFrom(Arc source)
		{
			BoundingRectangle = source.boundingRectangle;
			StartAngle = source.startAngle;
			SweepAngle = source.sweepAngle;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			CopyFrom((Arc)primitive);
		}

		private IGeometryPrimitive Transform(TransformOperationQueue transforms, bool invert)
		{
			Rectangle2D rect;
			IGeometryPrimitive rotated = TransformRectangle(transforms, this.boundingRectangle, invert, out rect);
			if (rotated != null || rect.IsEmpty)
				return rotated;

			float start, sweep;
			TransformAngles(this.boundingRectangle, rect, this.startAngle, this.sweepAngle, transforms, invert, out start, out sweep);
			return new Arc(rect, start, sweep);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			return Transform(transforms, false);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			return Transform(transforms, true);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			return this.boundingRectangle.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			this.boundingRectangle.SetUnitType(unitType);
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			return new Arc(this.boundingRectangle, this.startAngle + this.sweepAngle, -this.sweepAngle);
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public override Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			polyspline.AddToTail((Arc)Clone());
			return polyspline;
		}

		public override Element ToElement()
		{
			return new ElementArc(this);
		}

		public override bool Equals(object obj)
		{
			Arc arc = obj as Arc;
			return arc != null && arc.boundingRectangle == this.boundingRectangle && arc.startAngle == this.startAngle && arc.sweepAngle == this.sweepAngle;
		}

		public override int GetHashCode()
		{
			return this.boundingRectangle.GetHashCode() ^ this.startAngle.GetHashCode() ^ this.sweepAngle.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WriteRectangle2D(archive, this.boundingRectangle);
			archive.Write(this.startAngle);
			archive.Write(this.sweepAngle);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.boundingRectangle = DomSerializationHelper.ReadRectangle2D(archive);
			this.startAngle = archive.ReadSingle();
			this.sweepAngle = archive.ReadSingle();
		}
	}
}
