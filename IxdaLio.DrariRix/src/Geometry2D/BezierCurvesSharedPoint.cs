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
	/// A point where one curve of a BezierCurves ends and the next starts (or the first start /
	/// last end of the chain).
	/// </summary>
	public class BezierCurvesSharedPoint
	{
		private Point2D location;
		private BezierCurvesSharedPointType type;
		internal BezierCurves Owner;

		public BezierCurvesSharedPoint(Point2D location, BezierCurvesSharedPointType type)
		{
			this.location = location;
			this.type = type;
		}

		/// <summary>
		/// Where the curves meet.
		/// </summary>
		public Point2D Location
		{
			get { return this.location; }
			set
			{
				if (this.location == value)
					return;
				if (Owner == null)
				{
					this.location = value;
					return;
				}
				Owner.SharedPoints.RaiseChanging(this);
				// The control points next to the point move with it, so the curves keep their shape there.
				Point2D offset = value - this.location;
				this.location = value;
				Owner.MoveControlPointsWithSharedPoint(this, offset);
				Owner.SharedPoints.RaiseChanged(this);
			}
		}

		/// <summary>
		/// How the control points on either side move together.
		/// </summary>
		public BezierCurvesSharedPointType Type
		{
			get { return this.type; }
			set
			{
				if (this.type == value)
					return;
				if (Owner != null)
					Owner.SharedPoints.RaiseChanging(this);
				this.type = value;
				if (Owner != null)
				{
					Owner.ApplySharedPointType(Owner.SharedPoints.IndexOf(this), true);
					Owner.SharedPoints.RaiseChanged(this);
				}
			}
		}
	}
}
