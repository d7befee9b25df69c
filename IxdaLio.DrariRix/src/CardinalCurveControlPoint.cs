using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	///    Represents a point on a spline curve of an element.  The only value this control point can
	///    be dragged to is one between a pair of points on the cardinal curve.
	/// </summary>
	public sealed class CardinalCurveControlPoint : GeometryControlPoint, ICloneable
	{
		private int curvePointIndex;

		/// <summary>
		/// Initializes a new instance of the DrariRix.CardinalCurveControlPoint class.
		/// </summary>
		/// <param name="geometry">
		/// The cardinal curve to which this DrariRix.CardinalCurveControlPoint belongs.
		/// </param>
		/// <param name="curvePointIndex">
		/// The index of the DrariRix.Geometry2D.Point2D in the element's
		/// DrariRix.Geometry2D.CardinalCurve that this DrariRix.CardinalCurveControlPoint controls.
		/// </param>
		public CardinalCurveControlPoint(CardinalCurve geometry, int curvePointIndex)
			: base(geometry)
		{
			// Only interior points qualify: with a curve of 5 points the valid indices are 1 to 3,
			// so the first and last points never get this control point.
			if (curvePointIndex >= 1 && curvePointIndex <= geometry.Count - 2)
			{
				this.curvePointIndex = curvePointIndex;
			}
			else
			{
				throw new ArgumentException("Specified geometry cardinal curve point index must be greater or equal than 1 and less than the number of curve points in the owner element minus 1 (to exclude the start and end points)", "curvePointIndex");
			}
		}

		/// <summary>
		/// Applies the offset to this DrariRix.CardinalCurveControlPoint's
		/// DrariRix.Geometry2D.Point2D.  Override this method to do perform type-specific manipulation.
		/// </summary>
		/// <param name="offset">The offset to apply.</param>
		protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
		{
			// The drag offset arrives in display space; when an owner exists it is mapped back
			// through the owner's inverse transform so the stored point moves by the matching
			// amount in curve space.
			Size2D curveOffset = offset;
			if (Owner != null)
			{
				curveOffset = Owner.GetInvertedVector(curveOffset);
			}
			// The point is read, offset and written back through the indexer, so the change
			// reaches the curve only through that final assignment.
			Point2D value = (geometry as CardinalCurve)[this.curvePointIndex];
			value.Offset((Point2D)curveOffset);
			(geometry as CardinalCurve)[this.curvePointIndex] = value;
		}

		public override object Clone()
		{
			CardinalCurveControlPoint clone;
			// The clone shares the same curve geometry rather than a copy, and re-entering the
			// constructor re-checks the index against the curve's current count.
			clone = new CardinalCurveControlPoint(this.Geometry, this.CardinalCurvePointIndex);
			clone.FillColor = this.FillColor;
			clone.OutlineColor = this.OutlineColor;
			clone.ShapeSize = this.ShapeSize;
			clone.ShapeType = this.ShapeType;
			clone.Locked = this.Locked;
			// Copying this flag keeps the clone's serialization of its rarely changed properties
			// the same as the original's.
			clone.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return clone;
		}

		/// <summary>
		/// Gets the custom location of where this DrariRix.CardinalCurveControlPoint is.
		/// </summary>
		/// <returns>
		/// A DrariRix.Geometry2D.Point2D representing the custom location of where this
		/// DrariRix.CardinalCurveControlPoint is.
		/// </returns>
		protected override Point2D GetCustomElementPointLocation()
		{
			// The stored point is in curve space; the owner's transform turns it into the location
			// shown on screen, the reverse of the mapping in ApplyOffset.
			Point2D location = this.Geometry[this.CardinalCurvePointIndex];

			//offset...
			if (Owner != null)
			{
				location = Owner.GetTransformedPoint(location);
			}

			return location;
		}

		#region Properties 

		/// <summary>
		/// The index of the DrariRix.Geometry2D.Point2D in the Element's
		/// DrariRix.Geometry2D.CardinalCurve that this handle corresponds to.
		/// </summary>
		[Browsable(false)]
		public int CardinalCurvePointIndex
		{
			get
			{
				return this.curvePointIndex;
			}
		}

		/// <summary>
		/// The description of this CardinalCurveControlPoint.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get
			{
				return string.Format(
								"Cardinal curve point {0}", 
								this.CardinalCurvePointIndex);
			}
		}

		/// <summary>Gets and sets the GeometryPrimitive object that this ControlPoint is associated with and it represents a change in the DrariRix.CardinalCurveControlPoint.</summary>
		/// <value>A DrariRix.Geometry2D.CardinalCurve that represents the GeometryPrimitive object that this ControlPoint is associated with and it represents a change in the DrariRix.CardinalCurveControlPoint.</value>
		[Hookable(false)]
		[Recordable(false)]
		[Browsable(false)]
		internal new CardinalCurve Geometry
		{
			get
			{
				return base.Geometry as CardinalCurve;
			}
			set
			{
				// Null is rejected so the cast in the getter can only yield null if the base holds
				// some other geometry type.
				if (value == null)
				{
					throw new ArgumentNullException("Geometry");
				}
				base.Geometry = value;
			}
		}
		#endregion Properties 

	}
}
