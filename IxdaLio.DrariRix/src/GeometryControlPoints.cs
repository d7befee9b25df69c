/*
 * Three handle types let a user reshape a geometry primitive by dragging: one moves a polygon
 * vertex, one moves the point a circular arc passes through, and one moves an inner shared point
 * of a chain of Bezier curves. Each handle overrides the same pair of methods. ApplyOffset maps a
 * drag offset from the owner's transformed space back into the stored, untransformed coordinates,
 * then writes the moved point back into the geometry. GetCustomElementPointLocation does the
 * reverse, mapping the stored point forward so the handle sits on the point as it is displayed.
 * Clone builds a fresh handle on the same geometry and copies its look and lock state.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	#region PolygonControlPoint
	/// <summary>
	/// The control point that moves one vertex of a polygon.
	/// </summary>
	public sealed class PolygonControlPoint : GeometryControlPoint, ICloneable
	{
		/// <summary>
		/// Position of the moved vertex in the polygon, fixed at construction and checked there
		/// against the vertex count.
		/// </summary>
		private int polygonPointIndex;

		/// <summary>
		/// For a polygon with 4 vertices, indices 0 to 3 pass, while -1 or 4 throws
		/// ArgumentException.
		/// </summary>
		public PolygonControlPoint(Polygon geometry, int polygonPointIndex) : base(geometry)
		{
			// Every vertex of a polygon has a handle, so any index of an existing point is valid.
			if (polygonPointIndex < 0 || polygonPointIndex > geometry.Count - 1)
				throw new ArgumentException("Specified polygon point index must be greater or equal than 0 and less than the number of polygon points in the owner element", "polygonPointIndex");
			this.polygonPointIndex = polygonPointIndex;
		}

		protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
		{
			// The drag offset is in the owner's transformed space; the vertices are stored
			// untransformed.
			Size2D newOffset = offset;
			// Without an owner there is no transform, so the raw drag offset is applied as it is.
			if (Owner != null)
				newOffset = Owner.GetInvertedVector(newOffset);
			Polygon polygon = geometry as Polygon;
			// Reads the vertex, shifts it and assigns it back through the indexer, so the polygon
			// stores the new position.
			Point2D location = polygon[PolygonPointIndex];
			location.Offset(newOffset);
			polygon[PolygonPointIndex] = location;
		}

		public override object Clone()
		{
			// Clone goes through the constructor, so the index is checked again against the
			// polygon's current vertex count.
			PolygonControlPoint cp = new PolygonControlPoint(this.Geometry, this.PolygonPointIndex);
			cp.FillColor = this.FillColor;
			cp.OutlineColor = this.OutlineColor;
			cp.ShapeSize = this.ShapeSize;
			cp.ShapeType = this.ShapeType;
			cp.Locked = this.Locked;
			cp.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;
			return cp;
		}

		protected override Point2D GetCustomElementPointLocation()
		{
			// The inverse of the mapping in ApplyOffset: the stored vertex is carried into the
			// owner's transformed space, so the handle lies where the vertex is drawn.
			Point2D location = Geometry[PolygonPointIndex];
			if (Owner != null)
				location = Owner.GetTransformedPoint(location);
			return location;
		}

		[Browsable(false)]
		public override string Description
		{
			get { return string.Format("Polygon point {0}", PolygonPointIndex); }
		}

		[Browsable(false), Hookable(false), Recordable(false)]
		internal new Polygon Geometry
		{
			// Yields null if the base geometry is not a Polygon; the setter takes only a Polygon
			// and rejects null.
			get { return base.Geometry as Polygon; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("Geometry");
				base.Geometry = value;
			}
		}

		[Browsable(false)]
		public int PolygonPointIndex
		{
			get { return polygonPointIndex; }
		}
	}
	#endregion

	#region CircularArcControlPoint
	/// <summary>
	/// The control point that moves the point a circular arc passes through.
	/// </summary>
	public sealed class CircularArcControlPoint : GeometryControlPoint, ICloneable
	{
		public CircularArcControlPoint(CircularArc geometry) : base(geometry)
		{
			// A new arc handle gets a light salmon fill and the flag switched off; Clone then
			// overwrites both with the source handle's values.
			FillColor = Color.LightSalmon;
			rarelyModifiedPropertiesNeedSerialization = false;
		}

		protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
		{
			Size2D newOffset = offset;
			if (Owner != null)
				newOffset = Owner.GetInvertedVector(newOffset);
			// Uses the same read, shift and assign-back sequence as the polygon handle, applied to
			// the arc's ControlPoint property.
			Point2D point = ((CircularArc)geometry).ControlPoint;
			point.Offset(newOffset);
			((CircularArc)geometry).ControlPoint = point;
		}

		public override object Clone()
		{
			CircularArcControlPoint cp = new CircularArcControlPoint(this.Geometry);
			cp.FillColor = this.FillColor;
			cp.OutlineColor = this.OutlineColor;
			cp.ShapeSize = this.ShapeSize;
			cp.ShapeType = this.ShapeType;
			cp.Locked = this.Locked;
			cp.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;
			return cp;
		}

		protected override Point2D GetCustomElementPointLocation()
		{
			Point2D location = Geometry.ControlPoint;
			if (Owner != null)
				location = Owner.GetTransformedPoint(location);
			return location;
		}

		[Browsable(false)]
		public override string Description
		{
			get { return "Circular arc control point"; }
		}

		[Browsable(false), Hookable(false), Recordable(false)]
		internal new CircularArc Geometry
		{
			// Yields null if the base geometry is not a CircularArc.
			get { return base.Geometry as CircularArc; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("Geometry");
				base.Geometry = value;
			}
		}
	}
	#endregion

	#region BezierCurvesSharedControlPoint
	/// <summary>
	/// The control point that moves a shared point of a chain of Bezier curves, together with
	/// the control points next to it.
	/// </summary>
	public sealed class BezierCurvesSharedControlPoint : GeometryControlPoint, ICloneable
	{
		private int sharedPointIndex;

		/// <summary>
		/// With 5 shared points, indices 1 to 3 pass, while 0 and 4 throw. A chain with fewer than
		/// 3 shared points accepts no index at all.
		/// </summary>
		public BezierCurvesSharedControlPoint(BezierCurves geometry, int sharedPointIndex) : base(geometry)
		{
			// The first and last shared points are the start and end points of the element,
			// which are moved by its plug points; only inner shared points get this handle.
			if (sharedPointIndex < 1 || sharedPointIndex > geometry.SharedPoints.Count - 2)
				throw new ArgumentException("Specified shared point index must be greater or equal than 1 and less than the number of shared points in the owner element minus 1 (to exclude the start and end points)", "sharedPointIndex");
			this.sharedPointIndex = sharedPointIndex;
		}

		protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
		{
			Size2D newOffset = offset;
			if (Owner != null)
				newOffset = Owner.GetInvertedVector(newOffset);
			// The shared point object stays in the collection; only its Location is replaced with
			// the shifted value.
			BezierCurvesSharedPoint sharedPoint = ((BezierCurves)geometry).SharedPoints[BezierCurvesSharedPointIndex];
			Point2D location = sharedPoint.Location;
			location.Offset(newOffset);
			sharedPoint.Location = location;
		}

		public override object Clone()
		{
			// The index is checked again here against the chain's current shared point count.
			BezierCurvesSharedControlPoint cp = new BezierCurvesSharedControlPoint(this.Geometry, this.BezierCurvesSharedPointIndex);
			cp.FillColor = this.FillColor;
			cp.OutlineColor = this.OutlineColor;
			cp.ShapeSize = this.ShapeSize;
			cp.ShapeType = this.ShapeType;
			cp.Locked = this.Locked;
			cp.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;
			return cp;
		}

		protected override Point2D GetCustomElementPointLocation()
		{
			Point2D location = Geometry.SharedPoints[BezierCurvesSharedPointIndex].Location;
			if (Owner != null)
				location = Owner.GetTransformedPoint(location);
			return location;
		}

		[Browsable(false)]
		public override string Description
		{
			get { return string.Format("Shared point {0} of Bezier curves", BezierCurvesSharedPointIndex); }
		}

		[Browsable(false), Hookable(false), Recordable(false)]
		internal new BezierCurves Geometry
		{
			// Yields null if the base geometry is not BezierCurves.
			get { return base.Geometry as BezierCurves; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("Geometry");
				base.Geometry = value;
			}
		}

		[Browsable(false)]
		public int BezierCurvesSharedPointIndex
		{
			get { return sharedPointIndex; }
		}
	}
	#endregion
}
