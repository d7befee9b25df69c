/*
 * Control point bound to one interior vertex of a Lines polyline, identified by its index; the
 * constructor rejects the first and last vertices and any index beyond the polyline. Dragging
 * arrives through ApplyOffset, which maps the transformed-space offset back into geometry space
 * via the owner's inverse and moves that vertex. GetCustomElementPointLocation goes the other way,
 * transforming the stored vertex into display space. Clone copies the visual settings onto a new
 * point sharing the same geometry and index.
 */
using System;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	#region LinesControlPoint
	public sealed class LinesControlPoint : GeometryControlPoint, ICloneable
	{
		private int linesConnectionPointIndex;

		public LinesControlPoint(IxdaLio.DrariRix.Geometry2D.Lines geometry, int linesConnectionPointIndex) : base(geometry)
		{
			// Example: with Count 5 the valid indices are 1 to 3, since 0 and 4 are the start and
			// end points.
			if (linesConnectionPointIndex < 1 || linesConnectionPointIndex > geometry.Count - 2)
				throw new ArgumentException("Specified geometry lines connection point index must be greater or equal than 1 and less than the number of lines connection points in the owner element minus 1 (to exclude the start and end points)", "linesConnectionPointIndex");
			this.linesConnectionPointIndex = linesConnectionPointIndex;
		}

		protected override void ApplyOffset(IxdaLio.DrariRix.Geometry2D.IGeometryPrimitive geometry, IxdaLio.DrariRix.Geometry2D.Size2D offset)
		{
			IxdaLio.DrariRix.Geometry2D.Size2D newOffset = offset; // this is the offset in transformed space
			if (Owner != null)
			{
				newOffset = Owner.GetInvertedVector(newOffset); // need reverse transformation to calculate things correctly
			}
			IxdaLio.DrariRix.Geometry2D.Lines lines = geometry as IxdaLio.DrariRix.Geometry2D.Lines;
			IxdaLio.DrariRix.Geometry2D.Point2D location = lines[LinesConnectionPointIndex];
			location.Offset((IxdaLio.DrariRix.Geometry2D.Point2D)newOffset);
			// The offset is applied to a local copy and then assigned back through the indexer so
			// the polyline itself changes.
			lines[LinesConnectionPointIndex] = location;
		}

		public override System.Object Clone()
		{
			// The clone shares this Geometry instead of copying it, and the constructor checks the
			// index again.
			LinesControlPoint cp = new LinesControlPoint(this.Geometry, this.LinesConnectionPointIndex);
			cp.FillColor = this.FillColor;
			cp.OutlineColor = this.OutlineColor;
			cp.ShapeSize = this.ShapeSize;
			cp.ShapeType = this.ShapeType;
			cp.Locked = this.Locked;
			cp.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return cp;
		}

		protected override IxdaLio.DrariRix.Geometry2D.Point2D GetCustomElementPointLocation()
		{
			IxdaLio.DrariRix.Geometry2D.Point2D controlPointLocation = Geometry[LinesConnectionPointIndex];
			if (Owner != null)
			{
				controlPointLocation = Owner.GetTransformedPoint(controlPointLocation);
			}
			return controlPointLocation;
		}

		[System.ComponentModel.Browsable(false)]
		public override string Description
		{
			get
			{
				return string.Format("Polyline connection point {0}", LinesConnectionPointIndex);
			}
		}

		[System.ComponentModel.Browsable(false), Hookable(false), Recordable(false)]
		internal new IxdaLio.DrariRix.Geometry2D.Lines Geometry
		{
			get { return base.Geometry as IxdaLio.DrariRix.Geometry2D.Lines; }
			set
			{
				if (value == null)
					throw new System.ArgumentNullException("Geometry");
				base.Geometry = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int LinesConnectionPointIndex
		{
			get { return linesConnectionPointIndex; }
		}
	}
	#endregion
}
