/*
 * A closed figure held as an ordered list of 2D points, with the last point joined back to the
 * first. It works out area, winding direction, vertex convexity and self-intersection from the
 * point order alone. Drawing and GraphicsPath output convert the points to PointF in the caller's
 * unit and do nothing below three points. Hit tests and bounds go to GenericGeometry2D. Transform,
 * Invert and the To... conversions return new objects, while the Height and Width setters rescale
 * this one in place.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
namespace IxdaLio.DrariRix.Geometry2D
{
	public class Polygon : Point2DCollection, IGeometry2DPrimitive, IGeometryPrimitive, ICloneable
	{
		public Polygon() : base(3)
		{
		}
		[Description("Constructor.")]
		private Polygon(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		public Polygon(Point2D[] array, int index) : base(array, index, 3)
		{
		}
		public Polygon(System.Drawing.PointF[] array, MeasurementUnitType unitType, int index) : base(array, unitType, index, 3)
		{
		}
		public Polygon(System.Drawing.PointF[] array, float dpiX, float dpiY, int index) : base(array, dpiX, dpiY, index, 3)
		{
		}
		public void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType)
		{
			AddToGraphicsPath(path, unitType, false);
		}
		/// <summary>
		/// Adds the points as one closed figure in unitType, then SetMarkers marks the figure's end
		/// so a GraphicsPathIterator can tell it apart from later figures.
		/// </summary>
		public void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null) {
				throw new ArgumentNullException("path");
			}
			if (!IsEmpty) {
				System.Drawing.PointF[] array = new System.Drawing.PointF[Count];
				base.CopyTo(array, unitType, 0);
				path.AddPolygon(array);
				path.SetMarkers();
			}
		}
		/// <summary>
		/// Inserts breakPoint right after vertex index, which splits side index in two; on a
		/// square, index 1 puts the new point at position 2.
		/// </summary>
		public void BreakSide(int index, Point2D breakPoint)
		{
			if (IsEmpty) {
				throw new Exception("This polygon is empty");
			}
			List.Insert(index + 1, breakPoint);
		}
		/// <summary>
		/// Adds each point through InnerList rather than List, into a polygon built with the
		/// parameterless constructor.
		/// </summary>
		public object Clone()
		{
			Polygon polygon = new Polygon();
			foreach (Point2D item in List) {
				polygon.InnerList.Add(item);
			}
			return polygon;
		}
		/// <summary>
		/// Removes the vertices inside the run of sides from indexFirstSide to indexLastSide,
		/// leaving one side from the first side's start to the last side's end. With 6 points,
		/// sides 1 to 3 remove points 2 and 3. Sides 4 to 1 wrap around: this removes point 5, then
		/// points 0 and 1, and leaves 2, 3, 4. Equal indices change nothing.
		/// </summary>
		public void CollapseSides(int indexFirstSide, int indexLastSide)
		{
			if (indexFirstSide != indexLastSide) {
				if (indexLastSide < indexFirstSide) {
					// Removes every point after indexFirstSide, up to the end of the list.
					for (int i = Count - indexFirstSide - 1; i > 0; i--) {
						List.RemoveAt(indexFirstSide + 1);
					}
					// Then removes points 0 to indexLastSide from the front, so the closing side
					// joins the start of the first side to the end of the last.
					for (int i = 0; i <= indexLastSide; i++) {
						List.RemoveAt(0);
					}
				} else {
					for (int i = 0; i < indexLastSide - indexFirstSide; i++) {
						List.RemoveAt(indexFirstSide + 1);
					}
				}
			}
		}
		public bool Contains(Point2D point)
		{
			if (IsEmpty) {
				return false;
			}
			return GenericGeometry2D.Contains(this, point);
		}
		public bool Contains(Point2D point, IMeasurementUnit outlineWeight)
		{
			if (IsEmpty) {
				return false;
			}
			return GenericGeometry2D.Contains(this, point, outlineWeight);
		}
		public bool ContainsOnOutline(Point2D point)
		{
			if (IsEmpty) {
				return false;
			}
			return GenericGeometry2D.ContainsOnOutline(this, point);
		}
		public bool ContainsOnOutline(Point2D point, IMeasurementUnit outlineWeight)
		{
			if (IsEmpty) {
				return false;
			}
			return GenericGeometry2D.ContainsOnOutline(this, point, outlineWeight);
		}
		public void CopyFrom(Polygon source)
		{
			base.CopyFrom(source);
		}
		void IGeometryPrimitive.CopyFrom(IGeometryPrimitive primitive)
		{
			CopyFrom(primitive as Polygon);
		}
		/// <summary>
		/// Transforms copies of the points and builds a new polygon from them, so this one stays
		/// unchanged.
		/// </summary>
		IGeometryPrimitive IGeometryPrimitive.Transform(TransformOperationQueue transforms)
		{
			if (transforms == null) {
				throw new ArgumentNullException("transforms");
			}
			Point2D[] array = new Point2D[Count];
			base.CopyTo(array, 0);
			transforms.TransformPoints(array);
			Polygon polygon = new Polygon();
			for (int i = 0; i < array.Length; i++) {
				polygon.Add(array[i]);
			}
			return polygon;
		}
		/// <summary>
		/// Order-sensitive: the same points starting at another vertex, or in reverse order, count
		/// as unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null) {
				return false;
			}
			if (!(obj is Polygon)) {
				return false;
			}
			Polygon polygon = (Polygon)obj;
			if (Count != polygon.Count) {
				return false;
			}
			for (int i = 0; i < Count; i++) {
				if (!this[i].Equals((object)polygon[i])) {
					return false;
				}
			}
			return true;
		}
		public double GetArea()
		{
			return GetArea(MeasurementUnitType.Millimeter);
		}
		/// <summary>
		/// Uses the shoelace sum of cross terms over consecutive points, wrapping to point 0, and
		/// returns half of it, signed by point order. For (0,0),(1,0),(1,1),(0,1) the terms are 0,
		/// 1, 1, 0, which gives 1; reversing the order gives -1.
		/// </summary>
		public double GetArea(MeasurementUnitType unitType)
		{
			MeasurementUnit measurementUnit = new MeasurementUnit(0, unitType);
			for (int i = 0; i < Count; i++) {
				int next = (i + 1) % Count;
				measurementUnit += this[i].X * this[next].Y;
				measurementUnit -= this[i].Y * this[next].X;
			}
			return measurementUnit.Value / 2.0;
		}
		/// <summary>
		/// Takes the cross product of each pair of consecutive edges and counts positive turns
		/// against the rest. Zero, from collinear points, counts against. For the square above
		/// every turn is +1, so the total is 4 and the result is Clockwise. A tie, or no points at
		/// all, gives Singular.
		/// </summary>
		public PolygonDirection GetDirection()
		{
			int turnBalance = 0;
			for (int i = 0; i < Count; i++) {
				int next = (i + 1) % Count;
				int afterNext = (i + 2) % Count;
				if (((this[next].X - this[i].X) * (this[afterNext].Y - this[next].Y) - (this[next].Y - this[i].Y) * (this[afterNext].X - this[next].X)).Value > 0.0) {
					turnBalance++;
				} else {
					turnBalance--;
				}
			}
			if (turnBalance > 0) {
				return PolygonDirection.Clockwise;
			}
			if (turnBalance < 0) {
				return PolygonDirection.CounterClockwise;
			}
			return PolygonDirection.Singular;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Side index runs from point index to point index+1. The last index wraps to the closing
		/// side from EndPoint to StartPoint.
		/// </summary>
		public Line GetSide(int index)
		{
			if (IsEmpty) {
				throw new Exception("This polygon is empty");
			}
			if (index == Count - 1) {
				return new Line(EndPoint, StartPoint);
			}
			Point2D pt = (Point2D)List[index];
			return new Line(pt, (Point2D)List[index + 1]);
		}
		/// <summary>
		/// Builds the triangle of the previous, current and next points, wrapping at both ends, and
		/// compares the sign of its area with the whole figure's direction. Zero area counts as
		/// Concave either way. This calls GetDirection each time, so looping over all vertices
		/// costs time that grows with the square of the count.
		/// </summary>
		public PolygonVertexType GetVertexType(int index)
		{
			PolygonDirection direction = GetDirection();
			if (direction == PolygonDirection.Singular) {
				return PolygonVertexType.Unknown;
			}
			Point2D[] array = new Point2D[]
			{
				this[(index - 1 < 0) ? (Count - 1) : (index - 1)],
				this[index],
				this[(index + 1) % Count]
			};
			double area = new Polygon(array, 0).GetArea();
			if (direction == PolygonDirection.CounterClockwise) {
				if (area >= 0.0) {
					return PolygonVertexType.Concave;
				}
				return PolygonVertexType.Convex;
			} else {
				if (area <= 0.0) {
					return PolygonVertexType.Concave;
				}
				return PolygonVertexType.Convex;
			}
		}
		/// <summary>
		/// Returns null when the queue reports that it cannot be inverted. Otherwise returns a new
		/// polygon and leaves this one unchanged.
		/// </summary>
		public IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			if (transforms == null) {
				throw new ArgumentNullException("transforms");
			}
			bool isInvertible;
			Point2D[] array = new Point2D[Count];
			base.CopyTo(array, 0);
			transforms.InvertPoints(array, out isInvertible);
			if (!isInvertible) {
				return null;
			}
			Polygon polygon = new Polygon();
			for (int i = 0; i < array.Length; i++) {
				polygon.Add(array[i]);
			}
			return polygon;
		}
		/// <summary>
		/// Because collinear vertices count as Concave, a figure with a straight-through vertex is
		/// reported as not convex.
		/// </summary>
		public static bool IsConvex(Polygon polygon)
		{
			if (polygon.GetDirection() == PolygonDirection.Singular) {
				return false;
			}
			for (int i = 0; i < polygon.Count; i++) {
				if (polygon.GetVertexType(i) == PolygonVertexType.Concave) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Treats a Singular direction as self-intersecting. Otherwise it tests each side against
		/// every side except itself and its two neighbours, so each pair is tested twice, and a
		/// triangle never reaches the test.
		/// </summary>
		public static bool IsSelfIntersecting(Polygon polygon)
		{
			if (polygon.GetDirection() == PolygonDirection.Singular) {
				return true;
			}
			for (int i = 0; i < polygon.Count; i++) {
				int next = (i + 1) % polygon.Count;
				int previous = (i - 1 < 0) ? (polygon.Count - 1) : (i - 1);
				Line line = new Line(polygon[i], polygon[next]);
				for (int j = 0; j < polygon.Count; j++) {
					if (j != i && j != next && j != previous) {
						int otherNext = (j + 1) % polygon.Count;
						Line line2 = new Line(polygon[j], polygon[otherNext]);
						if (line.IntersectsWith(line2)) {
							return true;
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The casts to object keep the null checks from calling this operator again.
		/// </summary>
		public static bool operator ==(Polygon polygon1, Polygon polygon2)
		{
			return ((object)polygon1 == null && (object)polygon2 == null) || ((object)polygon1 != null && (object)polygon2 != null && polygon1.Equals(polygon2));
		}
		public static bool operator !=(Polygon polygon1, Polygon polygon2)
		{
			return ((object)polygon1 != null || (object)polygon2 != null) && ((object)polygon1 == null || (object)polygon2 == null || !polygon1.Equals(polygon2));
		}
		public void RenderFill(IRenderGraphics graphics)
		{
			if (!IsEmpty) {
				System.Drawing.PointF[] array = new System.Drawing.PointF[Count];
				base.CopyTo(array, graphics.UnitType, 0);
				graphics.FillPolygon(array);
			}
		}
		public void RenderOutline(IRenderGraphics graphics)
		{
			if (!IsEmpty) {
				System.Drawing.PointF[] array = new System.Drawing.PointF[Count];
				base.CopyTo(array, graphics.UnitType, 0);
				graphics.DrawPolygon(array);
			}
		}
		public ClosedCardinalCurve ToClosedCardinalCurve()
		{
			ClosedCardinalCurve closedCardinalCurve = new ClosedCardinalCurve();
			for (int i = 0; i < Count; i++) {
				closedCardinalCurve.Add(this[i]);
			}
			return closedCardinalCurve;
		}
		public Element ToElement()
		{
			return new ElementPolygon(this);
		}
		public Lines ToLines()
		{
			Lines lines = new Lines();
			for (int i = 0; i < Count; i++) {
				lines.Add(this[i]);
			}
			return lines;
		}
		public Path ToPath()
		{
			return GenericGeometry2D.ConvertToPath(this, true);
		}
		/// <summary>
		/// Adds every side except the closing one, then calls CloseFigure on the result.
		/// </summary>
		public Polyspline ToPolyspline()
		{
			Polyspline polyspline = new Polyspline();
			for (int i = 0; i < Count - 1; i++) {
				Line lineSegment = GetSide(i);
				polyspline.AddToTail(lineSegment);
			}
			polyspline.CloseFigure();
			return polyspline;
		}
		/// <summary>
		/// Computed again on every read; it is not cached.
		/// </summary>
		[Browsable(false), Recordable(false)]
		public Rectangle2D Bounds {
			get {
				return GenericGeometry2D.GetBounds(this, false);
			}
		}
		IMeasurementUnit IGeometry2DPrimitive.Height {
			get {
				return Bounds.Height;
			}
			// Scales only along Y, about the bounds center, using a Scale built from the new and
			// current heights. It skips the change when the height is unchanged or when either
			// height is zero.
			set {
				if (((IGeometry2DPrimitive)this).Height != value && value.Value != 0.0 && ((IGeometry2DPrimitive)this).Height.Value != 0.0) {
					float scaleY = (float)new Scale(value, ((IGeometry2DPrimitive)this).Height).Value;
					Point2D center = Bounds.Center;
					this.Scale(1f, scaleY, center);
				}
			}
		}
		IMeasurementUnit IGeometry2DPrimitive.Width {
			get {
				return Bounds.Width;
			}
			// Scales only along X, about the bounds center. It has the same skip rules as the
			// Height setter.
			set {
				if (((IGeometry2DPrimitive)this).Width != value && value.Value != 0.0 && ((IGeometry2DPrimitive)this).Width.Value != 0.0) {
					float scaleX = (float)new Scale(value, ((IGeometry2DPrimitive)this).Width).Value;
					Point2D center = Bounds.Center;
					this.Scale(scaleX, 1f, center);
				}
			}
		}
		[Browsable(false), Recordable(false), Hookable(false)]
		public Point2D EndPoint {
			// Returns Point2D.Empty when there are no points.
			get {
				if (Count != 0) {
					return this[Count - 1];
				}
				return Point2D.Empty;
			}
			set {
				if (Count == 0) {
					this[0] = value;
					this[1] = value;
					return;
				}
				this[Count - 1] = value;
			}
		}
		/// <summary>
		/// Fewer than three points count as empty even when one or two are stored. Rendering, hit
		/// tests, GetSide and BreakSide all check this first.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty {
			get {
				return Count < 3;
			}
		}
		[Browsable(false), Hookable(false), Recordable(false)]
		public Point2D StartPoint {
			get {
				if (Count != 0) {
					return this[0];
				}
				return Point2D.Empty;
			}
			set {
				if (Count == 0) {
					this[0] = value;
					this[1] = value;
					return;
				}
				this[0] = value;
			}
		}
	}
}
