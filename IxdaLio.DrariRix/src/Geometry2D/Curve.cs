/*
 * Holds a quadratic curve as three points and draws it by converting it to a cubic Bezier curve,
 * which the base class's bounds, hit tests and rendering reach through AddToGraphicsPath. The
 * property setters raise change events only when a value really changes, and the base class holds
 * them back while deserializing. Transform and Invert send the three points through the queue and
 * build a new curve. Serialize writes the version and then the start, end and control points, and
 * Deserialize reads them back in that same order.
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
	/// A quadratic curve from a start point to an end point, pulled towards one control point.
	/// </summary>
	public class Curve : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private Point2D startPoint;
		private Point2D endPoint;
		private Point2D controlPoint;

		public Curve()
		{
			this.startPoint = Point2D.Empty;
			this.endPoint = Point2D.Empty;
			this.controlPoint = Point2D.Empty;
		}

		/// <summary>
		/// A new empty curve.
		/// </summary>
		public static Curve Empty
		{
			get { return new Curve(); }
		}

		[Description("Constructor.")]
		private Curve(StructuredDeserializationArchive archive)
		{
		}

		public Curve(Point2D startPoint, Point2D endPoint, Point2D controlPoint)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			this.controlPoint = controlPoint;
		}

		/// <summary>
		/// The first point of the curve.
		/// </summary>
		[Description("The first point of the curve.")]
		public Point2D StartPoint
		{
			get { return this.startPoint; }
			set
			{
				// Assigning a point equal to the current one raises no events.
				if (this.startPoint != value)
				{
					RaisePropertyChangingEvent("StartPoint");
					this.startPoint = value;
					RaisePropertyChangedEvent("StartPoint");
				}
			}
		}

		/// <summary>
		/// The last point of the curve.
		/// </summary>
		[Description("The last point of the curve.")]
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
		/// The control point that pulls the curve.
		/// </summary>
		[Description("The control point that pulls the curve.")]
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
			// The curve counts as empty only if all three points are empty; the base class's
			// Contains and Render methods then return at once.
			get { return this.startPoint.IsEmpty && this.endPoint.IsEmpty && this.controlPoint.IsEmpty; }
		}

		/// <summary>
		/// Converts the curve to the cubic Bezier curve that draws the same shape: each cubic
		/// control point lies two thirds of the way from an end point to the quadratic control point.
		/// </summary>
		public BezierCurve ToBezierCurve()
		{
			// Example: start (0,0), control (3,3) and end (6,0) give controlPoint1 = (2,2) and
			// controlPoint2 = (6 + (3-6)*2/3, 0 + 3*2/3) = (4,2).
			Point2D controlPoint1 = new Point2D(this.startPoint.X + (this.controlPoint.X - this.startPoint.X) * (2.0 / 3.0), this.startPoint.Y + (this.controlPoint.Y - this.startPoint.Y) * (2.0 / 3.0));
			Point2D controlPoint2 = new Point2D(this.endPoint.X + (this.controlPoint.X - this.endPoint.X) * (2.0 / 3.0), this.endPoint.Y + (this.controlPoint.Y - this.endPoint.Y) * (2.0 / 3.0));
			return new BezierCurve(this.startPoint, this.endPoint, controlPoint1, controlPoint2);
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			// The control point stays where it is, so the reversed curve traces the same shape.
			return new Curve(this.endPoint, this.startPoint, this.controlPoint);
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			// The flatten flag is passed on, so the Bezier curve does the flattening.
			BezierCurve bezier = ToBezierCurve();
			bezier.AddToGraphicsPath(path, unitType, flatten);
		}

		public override object Clone()
		{
			return new Curve(this.startPoint, this.endPoint, this.controlPoint);
		}

		public void CopyFrom(Curve source)
		{
			// Going through the properties raises change events for each point that differs;
			// source must not be null.
			StartPoint = source.startPoint;
			EndPoint = source.endPoint;
			ControlPoint = source.controlPoint;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			// Throws InvalidCastException if the primitive is not a Curve.
			CopyFrom((Curve)primitive);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint, this.controlPoint };
			// The control point goes through the same transforms as the end points, so all three
			// move together.
			TransformPoints(transforms, points, false);
			return new Curve(points[0], points[1], points[2]);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint, this.controlPoint };
			// Returns null when the queue has no inverse.
			if (!TransformPoints(transforms, points, true))
				return null;
			return new Curve(points[0], points[1], points[2]);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			// Only the start point is read, so mixed reflects only what that point reports.
			return this.startPoint.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			this.startPoint.SetUnitType(unitType);
			this.endPoint.SetUnitType(unitType);
			this.controlPoint.SetUnitType(unitType);
		}

		public Path ToPath(bool closeFigure)
		{
			// Builds the path in millimeters and closes the figure only when closeFigure is true.
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public override Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			// The polyspline gets a clone, so later changes to this curve do not reach it.
			polyspline.AddToTail((Curve)Clone());
			return polyspline;
		}

		public override Element ToElement()
		{
			return new ElementCurve(this);
		}

		public override bool Equals(object obj)
		{
			Curve other = obj as Curve;
			return other != null && other.startPoint == this.startPoint && other.endPoint == this.endPoint && other.controlPoint == this.controlPoint;
		}

		public override int GetHashCode()
		{
			// Because XOR ignores order, a curve and its reverse share a hash; Equals still tells
			// them apart.
			return this.startPoint.GetHashCode() ^ this.endPoint.GetHashCode() ^ this.controlPoint.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The version and the point order here must match Deserialize exactly.
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WritePoint2D(archive, this.startPoint);
			DomSerializationHelper.WritePoint2D(archive, this.endPoint);
			DomSerializationHelper.WritePoint2D(archive, this.controlPoint);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			// The fields are assigned directly, so no change events fire while reading.
			this.startPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.endPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.controlPoint = DomSerializationHelper.ReadPoint2D(archive);
		}
	}
}
