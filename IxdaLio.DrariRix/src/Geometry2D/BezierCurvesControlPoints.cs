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
	/// The two control points of one curve of a BezierCurves.
	/// </summary>
	public class BezierCurvesControlPoints
	{
		private Point2D controlPoint1;
		private Point2D controlPoint2;
		internal BezierCurves Owner;

		public BezierCurvesControlPoints(Point2D controlPoint1, Point2D controlPoint2)
		{
			this.controlPoint1 = controlPoint1;
			this.controlPoint2 = controlPoint2;
		}

		/// <summary>
		/// The control point next to the start of the curve.
		/// </summary>
		public Point2D ControlPoint1
		{
			get { return this.controlPoint1; }
			set
			{
				if (this.controlPoint1 == value)
					return;
				if (Owner != null)
					Owner.ControlPoints.RaiseChanging(this);
				this.controlPoint1 = value;
				if (Owner != null)
				{
					Owner.ApplySharedPointType(Owner.ControlPoints.IndexOf(this), true);
					Owner.ControlPoints.RaiseChanged(this);
				}
			}
		}

		/// <summary>
		/// The control point next to the end of the curve.
		/// </summary>
		public Point2D ControlPoint2
		{
			get { return this.controlPoint2; }
			set
			{
				if (this.controlPoint2 == value)
					return;
				if (Owner != null)
					Owner.ControlPoints.RaiseChanging(this);
				this.controlPoint2 = value;
				if (Owner != null)
				{
					Owner.ApplySharedPointType(Owner.ControlPoints.IndexOf(this) + 1, false);
					Owner.ControlPoints.RaiseChanged(this);
				}
			}
		}

		internal void Set(Point2D controlPoint1, Point2D controlPoint2)
		{
			this.controlPoint1 = controlPoint1;
			this.controlPoint2 = controlPoint2;
		}
	}
}
