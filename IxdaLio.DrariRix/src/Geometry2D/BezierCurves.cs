using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A chain of cubic Bezier curves: curve i runs from shared point i to shared point i+1,
	/// shaped by its two control points.
	/// </summary>
	public class BezierCurves : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private BezierCurvesSharedPointCollection sharedPoints;
		private BezierCurvesControlPointCollection controlPoints;

		public BezierCurves()
		{
			this.sharedPoints = new BezierCurvesSharedPointCollection();
			this.controlPoints = new BezierCurvesControlPointCollection();
		}

		/// <summary>
		/// A new empty chain of Bezier curves.
		/// </summary>
		public static BezierCurves Empty
		{
			get { return new BezierCurves(); }
		}

		[Description("Constructor.")]
		private BezierCurves(StructuredDeserializationArchive archive) : this()
		{
		}

		/// <summary>
		/// Constructor; the chain starts with the one curve.
		/// </summary>
		public BezierCurves(BezierCurve curve) : this()
		{
			if (curve == null)
				throw new ArgumentNullException("curve");

			AddShared(this.sharedPoints.Count, new BezierCurvesSharedPoint(curve.StartPoint, BezierCurvesSharedPointType.Cubic));
			AddShared(this.sharedPoints.Count, new BezierCurvesSharedPoint(curve.EndPoint, BezierCurvesSharedPointType.Cubic));
			AddControl(0, new BezierCurvesControlPoints(curve.ControlPoint1, curve.ControlPoint2));
		}

		/// <summary>
		/// The points where the curves start and end; one more than the curves.
		/// </summary>
		[Browsable(false)]
		public BezierCurvesSharedPointCollection SharedPoints
		{
			get { return this.sharedPoints; }
		}

		/// <summary>
		/// The control points of each curve.
		/// </summary>
		[Browsable(false)]
		public BezierCurvesControlPointCollection ControlPoints
		{
			get { return this.controlPoints; }
		}

		/// <summary>
		/// The number of curves.
		/// </summary>
		[Browsable(false)]
		public int CurveCount
		{
			get { return this.controlPoints.Count; }
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			get { return this.controlPoints.Count == 0; }
		}

		[Browsable(false)]
		public bool Closed
		{
			get { return false; }
		}

		/// <summary>
		/// The first shared point; setting it moves it with its control point.
		/// </summary>
		[Browsable(false)]
		public Point2D StartPoint
		{
			get { return IsEmpty ? Point2D.Empty : this.sharedPoints[0].Location; }
			set
			{
				if (!IsEmpty)
					this.sharedPoints[0].Location = value;
			}
		}

		/// <summary>
		/// The last shared point; setting it moves it with its control point.
		/// </summary>
		[Browsable(false)]
		public Point2D EndPoint
		{
			get { return IsEmpty ? Point2D.Empty : this.sharedPoints[this.sharedPoints.Count - 1].Location; }
			set
			{
				if (!IsEmpty)
					this.sharedPoints[this.sharedPoints.Count - 1].Location = value;
			}
		}

		private void AddShared(int index, BezierCurvesSharedPoint point)
		{
			point.Owner = this;
			this.sharedPoints.InsertAt(index, point);
		}

		private void AddControl(int index, BezierCurvesControlPoints points)
		{
			points.Owner = this;
			this.controlPoints.InsertAt(index, points);
		}

		/// <summary>
		/// Gets curve i of the chain.
		/// </summary>
		public BezierCurve GetCurve(int index)
		{
			if (index < 0 || index >= CurveCount)
				throw new ArgumentOutOfRangeException("index");

			return new BezierCurve(this.sharedPoints[index].Location, this.sharedPoints[index + 1].Location,
				this.controlPoints[index].ControlPoint1, this.controlPoints[index].ControlPoint2);
		}

		/// <summary>
		/// Appends a curve from the current end point to the given end point; the current end
		/// point becomes a shared point of the given type.
		/// </summary>
		public void AddToTail(Point2D endPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType type)
		{
			if (IsEmpty)
				throw new InvalidOperationException("The chain has no curve to continue");

			this.sharedPoints[this.sharedPoints.Count - 1].Type = type;
			AddControl(this.controlPoints.Count, new BezierCurvesControlPoints(controlPoint1, controlPoint2));
			AddShared(this.sharedPoints.Count, new BezierCurvesSharedPoint(endPoint, BezierCurvesSharedPointType.Cubic));
		}

		/// <summary>
		/// Puts a curve from the given start point to the current start point before the first
		/// curve; the current start point becomes a shared point of the given type.
		/// </summary>
		public void AddToHead(Point2D startPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType type)
		{
			if (IsEmpty)
				throw new InvalidOperationException("The chain has no curve to continue");

			this.sharedPoints[0].Type = type;
			AddControl(0, new BezierCurvesControlPoints(controlPoint1, controlPoint2));
			AddShared(0, new BezierCurvesSharedPoint(startPoint, BezierCurvesSharedPointType.Cubic));
		}

		/// <summary>
		/// Moves the control points next to a shared point by the offset it moved.
		/// </summary>
		internal void MoveControlPointsWithSharedPoint(BezierCurvesSharedPoint point, Point2D offset)
		{
			int index = this.sharedPoints.IndexOf(point);
			if (index > 0)
			{
				BezierCurvesControlPoints before = this.controlPoints[index - 1];
				before.Set(before.ControlPoint1, before.ControlPoint2 + offset);
			}
			if (index < this.controlPoints.Count)
			{
				BezierCurvesControlPoints after = this.controlPoints[index];
				after.Set(after.ControlPoint1 + offset, after.ControlPoint2);
			}
		}

		/// <summary>
		/// Keeps the control points on either side of shared point index in line with the type of
		/// that point; the side given by leaderAfter (the control point of the curve after the
		/// point, or the one before) is kept and the other one is moved.
		/// </summary>
		internal void ApplySharedPointType(int index, bool leaderAfter)
		{
			if (index <= 0 || index >= this.sharedPoints.Count - 1)
				return;

			BezierCurvesSharedPoint shared = this.sharedPoints[index];
			if (shared.Type != BezierCurvesSharedPointType.Symmetric && shared.Type != BezierCurvesSharedPointType.Asymmetric)
				return;

			BezierCurvesControlPoints before = this.controlPoints[index - 1];
			BezierCurvesControlPoints after = this.controlPoints[index];
			Point2D center = shared.Location;
			Point2D leader = leaderAfter ? after.ControlPoint1 : before.ControlPoint2;
			Point2D follower = leaderAfter ? before.ControlPoint2 : after.ControlPoint1;

			MeasurementUnitType unitType = center.GetUnitType();
			double lx = MeasurementUnit.ConvertValue(leader.X - center.X, unitType);
			double ly = MeasurementUnit.ConvertValue(leader.Y - center.Y, unitType);
			double leaderLength = Math.Sqrt(lx * lx + ly * ly);
			if (leaderLength == 0.0)
				return;

			double length = leaderLength;
			if (shared.Type == BezierCurvesSharedPointType.Asymmetric)
			{
				double fx = MeasurementUnit.ConvertValue(follower.X - center.X, unitType);
				double fy = MeasurementUnit.ConvertValue(follower.Y - center.Y, unitType);
				length = Math.Sqrt(fx * fx + fy * fy);
			}

			// The follower goes to the opposite side of the shared point, on the leader's line.
			Point2D moved = new Point2D(center.X - new MeasurementUnit(lx / leaderLength * length, unitType),
				center.Y - new MeasurementUnit(ly / leaderLength * length, unitType));
			if (leaderAfter)
				before.Set(before.ControlPoint1, moved);
			else
				after.Set(moved, after.ControlPoint2);
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (IsEmpty)
				return;

			path.AddBeziers(ToPointFArray(unitType));
			if (flatten)
				path.Flatten();
		}

		private PointF[] ToPointFArray(MeasurementUnitType unitType)
		{
			Point2D[] points = ToPointArray();
			PointF[] result = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
				result[i] = points[i].ToPointF(unitType);
			return result;
		}

		/// <summary>
		/// The points in GDI+ Bezier order: start, then control 1, control 2 and end of each curve.
		/// </summary>
		private Point2D[] ToPointArray()
		{
			if (IsEmpty)
				return new Point2D[0];

			Point2D[] points = new Point2D[1 + 3 * CurveCount];
			points[0] = this.sharedPoints[0].Location;
			for (int i = 0; i < CurveCount; i++)
			{
				points[1 + 3 * i] = this.controlPoints[i].ControlPoint1;
				points[2 + 3 * i] = this.controlPoints[i].ControlPoint2;
				points[3 + 3 * i] = this.sharedPoints[i + 1].Location;
			}
			return points;
		}

		/// <summary>
		/// Copies the points in GDI+ Bezier order (start, then control 1, control 2 and end of
		/// each curve) to the array, starting at the array index.
		/// </summary>
		public void CopyTo(Point2D[] array, int index)
		{
			ToPointArray().CopyTo(array, index);
		}

		private BezierCurves FromPointArray(Point2D[] points)
		{
			BezierCurves curves = new BezierCurves();
			if (points.Length == 0)
				return curves;

			curves.AddShared(0, new BezierCurvesSharedPoint(points[0], this.sharedPoints[0].Type));
			for (int i = 0; i < CurveCount; i++)
			{
				curves.AddControl(i, new BezierCurvesControlPoints(points[1 + 3 * i], points[2 + 3 * i]));
				curves.AddShared(i + 1, new BezierCurvesSharedPoint(points[3 + 3 * i], this.sharedPoints[i + 1].Type));
			}
			return curves;
		}

		public override void RenderOutline(IRenderGraphics graphics)
		{
			if (!IsEmpty)
				graphics.DrawBeziers(ToPointFArray(graphics.UnitType));
		}

		public override object Clone()
		{
			return FromPointArray(ToPointArray());
		}

		public void CopyFrom(BezierCurves source)
		{
			this.sharedPoints.RaiseChanging(null);
			this.controlPoints.RaiseChanging(null);
			this.sharedPoints.InnerListClear();
			this.controlPoints.InnerListClear();
			BezierCurves copy = (BezierCurves)source.Clone();
			for (int i = 0; i < copy.sharedPoints.Count; i++)
				this.sharedPoints.InnerListAdd(copy.sharedPoints[i], this);
			for (int i = 0; i < copy.controlPoints.Count; i++)
				this.controlPoints.InnerListAdd(copy.controlPoints[i], this);
			this.controlPoints.RaiseChanged(null);
			this.sharedPoints.RaiseChanged(null);
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			CopyFrom((BezierCurves)primitive);
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			Point2D[] points = ToPointArray();
			if (points.Length > 0)
				TransformPoints(transforms, points, false);
			return FromPointArray(points);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			Point2D[] points = ToPointArray();
			if (points.Length > 0 && !TransformPoints(transforms, points, true))
				return null;
			return FromPointArray(points);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			mixed = false;
			return IsEmpty ? MeasurementUnitType.Millimeter : StartPoint.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			Point2D[] points = ToPointArray();
			for (int i = 0; i < points.Length; i++)
				points[i].SetUnitType(unitType);
			CopyFrom(FromPointArray(points));
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			Point2D[] points = ToPointArray();
			Array.Reverse(points);
			BezierCurves reversed = FromPointArray(points);
			for (int i = 0; i < this.sharedPoints.Count; i++)
				reversed.sharedPoints[i].Type = this.sharedPoints[this.sharedPoints.Count - 1 - i].Type;
			return reversed;
		}

		/// <summary>
		/// Returns the first curve of the chain.
		/// </summary>
		public BezierCurve ToBezierCurve()
		{
			return GetCurve(0);
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure);
		}

		public override Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			for (int i = 0; i < CurveCount; i++)
				polyspline.AddToTail(GetCurve(i));
			return polyspline;
		}

		public override Element ToElement()
		{
			return new ElementBezierCurves(this);
		}

		public override bool Equals(object obj)
		{
			BezierCurves other = obj as BezierCurves;
			if (other == null || other.CurveCount != CurveCount)
				return false;

			Point2D[] points = ToPointArray();
			Point2D[] otherPoints = other.ToPointArray();
			for (int i = 0; i < points.Length; i++)
			{
				if (points[i] != otherPoints[i])
					return false;
			}
			for (int i = 0; i < this.sharedPoints.Count; i++)
			{
				if (this.sharedPoints[i].Type != other.sharedPoints[i].Type)
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return CurveCount;
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			Point2D[] points = ToPointArray();
			archive.Write(CurveCount);
			foreach (Point2D point in points)
				DomSerializationHelper.WritePoint2D(archive, point);
			for (int i = 0; i < this.sharedPoints.Count; i++)
				archive.Write((int)this.sharedPoints[i].Type);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			int curveCount = archive.ReadInt32();
			Point2D[] points = new Point2D[curveCount == 0 ? 0 : 1 + 3 * curveCount];
			for (int i = 0; i < points.Length; i++)
				points[i] = DomSerializationHelper.ReadPoint2D(archive);

			this.sharedPoints.InnerListClear();
			this.controlPoints.InnerListClear();
			if (curveCount == 0)
				return;

			this.sharedPoints.InnerListAdd(new BezierCurvesSharedPoint(points[0], (BezierCurvesSharedPointType)archive.ReadInt32()), this);
			for (int i = 0; i < curveCount; i++)
			{
				this.controlPoints.InnerListAdd(new BezierCurvesControlPoints(points[1 + 3 * i], points[2 + 3 * i]), this);
				this.sharedPoints.InnerListAdd(new BezierCurvesSharedPoint(points[3 + 3 * i], (BezierCurvesSharedPointType)archive.ReadInt32()), this);
			}
		}
	}
}
