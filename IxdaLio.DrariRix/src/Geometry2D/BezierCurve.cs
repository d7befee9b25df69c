/*
 * Models a cubic Bezier curve as four points. The property setters raise changing and changed
 * events only when a value actually differs. Drawing and path building pass the points in the
 * order GDI+ expects: start, control 1, control 2, end. Transform, Invert and serialization use
 * the field order instead: start, end, control 1, control 2. Invert returns null when the inverse
 * transform cannot be applied.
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
	/// A cubic Bezier curve from a start point to an end point, shaped by two control points.
	/// </summary>
	public class BezierCurve : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		/// <summary>
		/// The four fields are the whole state; every copy, comparison and serialized record uses
		/// all four.
		/// </summary>
		private Point2D startPoint;
		private Point2D endPoint;
		private Point2D controlPoint1;
		private Point2D controlPoint2;

		public BezierCurve()
		{
			this.startPoint = Point2D.Empty;
			this.endPoint = Point2D.Empty;
			this.controlPoint1 = Point2D.Empty;
			this.controlPoint2 = Point2D.Empty;
		}

		/// <summary>
		/// A new empty Bezier curve.
		/// </summary>
		public static BezierCurve Empty
		{
			// Each call builds a new instance, so a caller can change the result without affecting
			// anyone else.
			get { return new BezierCurve(); }
		}

		/// <summary>
		/// Leaves the points unset; Deserialize fills them afterwards.
		/// </summary>
		[Description("Constructor.")]
		private BezierCurve(StructuredDeserializationArchive archive)
		{
		}

		public BezierCurve(Point2D startPoint, Point2D endPoint, Point2D controlPoint1, Point2D controlPoint2)
		{
			this.startPoint = startPoint;
			this.endPoint = endPoint;
			this.controlPoint1 = controlPoint1;
			this.controlPoint2 = controlPoint2;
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
		/// The control point that shapes the curve at its start.
		/// </summary>
		[Description("The control point that shapes the curve at its start.")]
		public Point2D ControlPoint1
		{
			get { return this.controlPoint1; }
			set
			{
				if (this.controlPoint1 != value)
				{
					RaisePropertyChangingEvent("ControlPoint1");
					this.controlPoint1 = value;
					RaisePropertyChangedEvent("ControlPoint1");
				}
			}
		}

		/// <summary>
		/// The control point that shapes the curve at its end.
		/// </summary>
		[Description("The control point that shapes the curve at its end.")]
		public Point2D ControlPoint2
		{
			get { return this.controlPoint2; }
			set
			{
				if (this.controlPoint2 != value)
				{
					RaisePropertyChangingEvent("ControlPoint2");
					this.controlPoint2 = value;
					RaisePropertyChangedEvent("ControlPoint2");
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
			// The curve counts as empty only when all four points are empty; one set point is
			// enough to make it non-empty.
			get { return this.startPoint.IsEmpty && this.endPoint.IsEmpty && this.controlPoint1.IsEmpty && this.controlPoint2.IsEmpty; }
		}

		public override void RenderOutline(IRenderGraphics graphics)
		{
			MeasurementUnitType unitType = graphics.UnitType;
			// GDI+ takes the control points between the two end points, which differs from the
			// order of the fields.
			graphics.DrawBezier(this.startPoint.ToPointF(unitType), this.controlPoint1.ToPointF(unitType), this.controlPoint2.ToPointF(unitType), this.endPoint.ToPointF(unitType));
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			// The ends swap and so do the control points, so the reversed curve traces the same
			// shape backwards. For example, start (0,0), control 1 (1,2), control 2 (3,2), end
			// (4,0) becomes start (4,0), control 1 (3,2), control 2 (1,2), end (0,0).
			return new BezierCurve(this.endPoint, this.startPoint, this.controlPoint2, this.controlPoint1);
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			path.AddBezier(this.startPoint.ToPointF(unitType), this.controlPoint1.ToPointF(unitType), this.controlPoint2.ToPointF(unitType), this.endPoint.ToPointF(unitType));
		}

		public override object Clone()
		{
			return new BezierCurve(this.startPoint, this.endPoint, this.controlPoint1, this.controlPoint2);
		}

		public void CopyFrom(BezierCurve source)
		{
			// Going through the setters raises events only for the points that actually differ
			// from the source.
			StartPoint = source.startPoint;
			EndPoint = source.endPoint;
			ControlPoint1 = source.controlPoint1;
			ControlPoint2 = source.controlPoint2;
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			CopyFrom((BezierCurve)primitive);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			// The array is in field order, so indexes 0 to 3 map back to start, end, control 1 and
			// control 2 in the constructor call below.
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint, this.controlPoint1, this.controlPoint2 };
			TransformPoints(transforms, points, false);
			return new BezierCurve(points[0], points[1], points[2], points[3]);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			Point2D[] points = new Point2D[] { this.startPoint, this.endPoint, this.controlPoint1, this.controlPoint2 };
			// A false result means the inverse could not be applied; the caller then gets null
			// instead of a curve.
			if (!TransformPoints(transforms, points, true))
				return null;
			return new BezierCurve(points[0], points[1], points[2], points[3]);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			// The unit type and the mixed flag come from the start point alone.
			return this.startPoint.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			this.startPoint.SetUnitType(unitType);
			this.endPoint.SetUnitType(unitType);
			this.controlPoint1.SetUnitType(unitType);
			this.controlPoint2.SetUnitType(unitType);
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public override Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			// A clone is added so that the polyspline does not hold this instance.
			polyspline.AddToTail((BezierCurve)Clone());
			return polyspline;
		}

		public override Element ToElement()
		{
			return new ElementBezierCurve(this);
		}

		public override bool Equals(object obj)
		{
			BezierCurve other = obj as BezierCurve;
			// Points are compared exactly and in position, so a reversed copy of the same shape is
			// not equal.
			return other != null && other.startPoint == this.startPoint && other.endPoint == this.endPoint && other.controlPoint1 == this.controlPoint1 && other.controlPoint2 == this.controlPoint2;
		}

		public override int GetHashCode()
		{
			// The XOR of all four point hashes agrees with Equals, because equal curves have equal
			// points; curves with the same points in swapped roles can share a hash.
			return this.startPoint.GetHashCode() ^ this.endPoint.GetHashCode() ^ this.controlPoint1.GetHashCode() ^ this.controlPoint2.GetHashCode();
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The points are written in field order after the version; Deserialize must read them
			// in that same order.
			archive.WriteVersion(1, 0, 0, 0);
			DomSerializationHelper.WritePoint2D(archive, this.startPoint);
			DomSerializationHelper.WritePoint2D(archive, this.endPoint);
			DomSerializationHelper.WritePoint2D(archive, this.controlPoint1);
			DomSerializationHelper.WritePoint2D(archive, this.controlPoint2);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// The read order must match Serialize, or the points would land in the wrong fields.
			archive.ReadVersion(1, 0, 0, 0);
			this.startPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.endPoint = DomSerializationHelper.ReadPoint2D(archive);
			this.controlPoint1 = DomSerializationHelper.ReadPoint2D(archive);
			this.controlPoint2 = DomSerializationHelper.ReadPoint2D(archive);
		}
	}
}
