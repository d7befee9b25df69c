using System;
using System.Drawing;

using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents a Bezier curve control point. It's main concern is to control one of two control points of
	/// the Bezier curve geometry primitive. The main property differenciating this type from other elements is
	/// that it is visible on it's own and must be visbly rendered.
	/// </summary>
	public sealed class BezierCurveControlPoint : GeometryControlPoint, ICloneable
	{
		#region Constructors

		public BezierCurveControlPoint(BezierCurve geometry, int controlPointIndex)
			: base(geometry)
		{
			if (controlPointIndex != 1 && controlPointIndex != 2)
			{
				throw new ArgumentException(
					"Specified geometry Bezier curve control point index must be either 1 or 2",
					"controlPointIndex");
			}
			this.controlPointIndex = controlPointIndex;

			// BezierCurveControlPoints are always visible b/c they don't have a point representation associated.
			this.visible = true;

			this.FillColor = Color.LightSalmon;
			this.rarelyModifiedPropertiesNeedSerialization = false;
		}

		#endregion

		#region Protected/virtual

		protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
		{
			Size2D offsetVector = offset;
			if (this.Owner != null)
			{
				offsetVector = Owner.GetInvertedVector(offsetVector);
			}

			if (this.BezierCurveControlPointIndex == 1)
			{
				Point2D p = ((BezierCurve)geometry).ControlPoint1;
				p.Offset((Point2D)offsetVector);
				((BezierCurve)geometry).ControlPoint1 = p;
			}
			else
			{
				Point2D p = ((BezierCurve)geometry).ControlPoint2;
				p.Offset((Point2D)offsetVector);
				((BezierCurve)geometry).ControlPoint2 = p;
			}
		}


		#endregion

		#region Public

		/// <summary>
		/// Performs cloning of the object and returns it's equal copy - the <see cref="BezierCurveControlPoint"/>
		/// object.
		/// </summary>
		public override object Clone()
		{
			BezierCurveControlPoint bcp = new BezierCurveControlPoint(Geometry, BezierCurveControlPointIndex);

			bcp.FillColor = this.FillColor;
			bcp.OutlineColor = this.OutlineColor;
			bcp.ShapeSize = this.ShapeSize;
			bcp.ShapeType = this.ShapeType;
			bcp.SetVisibility(this.Visible);

			bcp.Locked = this.Locked;
			bcp.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return bcp;
		}

		protected override void DrawNormal(IRenderGraphics graphics, Rectangle2D pointRect)
		{
			// Since this point thoughts to be "visible", we harcode visual hint only
			// when proxy is not installed (i.e. when there is no drawing), but
			// when proxy is up and something is being drawn, visual hint is
			// drawn by the DrawTool method.
			if (ProxyElementForInteractiveMove == null)
			{
				DrawVisualHint(Location, Geometry, graphics, false);
			}
			base.DrawNormal(graphics, pointRect);
		}

		public override void DrawTool(IRenderEngine engine, Size2D offset)
		{
			base.DrawTool(engine, offset);

			// Use the provided offset to find out new point location which is offseted for it
			Point2D newLocation = this.Location;
			newLocation.Offset((Point2D)offset);

			// Do here the same as in DrawNormal, except that we use toll instruments for drawing
			DrawVisualHint(newLocation,
				((ElementBezierCurve)ProxyElementForInteractiveMove).InternalCurve, engine.Graphics, true);
		}

		/// <summary>
		/// Renders visual hint that associate control point with the joint line, at the specifiec drawing context,
		/// location and curve.
		/// </summary>
		private void DrawVisualHint(Point2D location, BezierCurve curve, IRenderGraphics graphics, bool interactiveState)
		{
			if (this.Owner != null)
			{
				IRenderGraphicsState oldState = graphics.SaveState();

				// Reset transform to the root 
				graphics.Transform = null;
				graphics.OutlineProperties = GeometryControlPoint.HintOutlineProperties;
				graphics.OutlineProperties.Color = interactiveState
					? GeometryControlPoint.HintActiveColor : GeometryControlPoint.HintInactiveColor;

				// Adjust outline thickness in horndes of zoom level, beter visualhint representation
				ZoomLevel zoom = (ZoomLevel)graphics.ZoomLevel;
				if (zoom.Value > 100)
				{
					graphics.OutlineProperties.Weight = new LineWeight(zoom.ZoomedToOriginal(graphics.OutlineProperties.Weight.Weight));
				}

				// Retrieve the point this control point associated with from the curve
				Point2D linePoint = (this.BezierCurveControlPointIndex == 1) ?
					curve.StartPoint : curve.EndPoint;
				// Return this line point to page, b/c we then invoke ToPointF passing page unit type,
				// that does another transformation - to root.
				linePoint = CoordinateConverter.ContainerToPage(this.Owner, Owner.GetTransformedPoint(linePoint));
				// Do the same for the control point location
				Point2D ctrlPoint = CoordinateConverter.ContainerToPage(this.Owner, location);

				// Draw the line with an appropriete call. Note that this ToPointF casts converts points
				// to the unit type specified in the graphics calss
				graphics.DrawLine(linePoint.ToPointF(graphics.UnitType), ctrlPoint.ToPointF(graphics.UnitType));

				graphics.RestoreState(oldState);
			}
		}

		/// <summary>
		/// Gets the location of the control point, in the context of a <see cref="T:GeometryControlPoint"/>.
		/// </summary>
		/// <remarks>
		/// The control point taken from the curve geometry is transformed by the owner element when there is one.
		/// </remarks>
		protected override Point2D GetCustomElementPointLocation()
		{
			Point2D pt = (this.BezierCurveControlPointIndex == 1) ?
				this.Geometry.ControlPoint1 : this.Geometry.ControlPoint2;

		    if (this.Owner != null)
		    {
		        pt = this.Owner.GetTransformedPoint(pt);
		    }

		    return pt;
		}

		/// <summary>
		/// Sets visibility of this point to either <b>false</b> or <b>true</b>.
		/// </summary>
		/// <param name="visible"><b>True</b> to explicitly show the bezier control point, or <b>False</b>
		/// to conceal it behind the related bezier curve anchor point.
		/// </param>
		public void SetVisibility(bool visible)
		{
			if (this.visible != visible)
			{
				RaisePropertyChangingEvent("Visible");

				var owner = this.Owner;
				if (owner != null)
				{
					owner.ElementPointsChanging(owner, typeof(BezierCurveControlPoint),
						new System.ComponentModel.PropertyChangedEventArgs("Visible") );
				}

				this.visible = visible;

				if (owner != null)
				{
					owner.ElementPointsChanged(owner, typeof(BezierCurveControlPoint),
						new System.ComponentModel.PropertyChangedEventArgs("Visible") );
				}

				RaisePropertyChangedEvent("Visible");
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the index of the underlying Bezier curve control point - either 1, or 2.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int BezierCurveControlPointIndex
		{
			get
			{
				return this.controlPointIndex;
			}
		}

		/// <summary>
		/// Returns a friendly description of this control point.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string Description
		{
			get
			{
				return string.Format(
					"Bezier curve control point {0}",
					this.BezierCurveControlPointIndex.ToString());
			}
		}

		#endregion

		#region Non-public Properties

		/// <summary>
		/// Gets or sets references to the underlying Bezier curve geometry. This property is intended to be set once
		/// in the constructor and not to be changed after control point is instantiated. Setting this property explicitly
		/// throws <see cref="T:System.ArgumentNullException"/> if specified value is a null reference.
		/// </summary>
		[Recordable(false), Hookable(false), System.ComponentModel.Browsable(false)]
		internal new BezierCurve Geometry
		{
			get
			{
				return base.Geometry as BezierCurve;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Geometry");
				}
				base.Geometry = value;
			}
		}

		/// <summary>
		/// Explicitly overrides default (<see cref="T:GeometryControlPoint"/> class) value setting for this property in constructor. <see cref="BezierCurveControlPoint"/> instances
		/// are visible by default.
		/// </summary>
		[Recordable(false), System.ComponentModel.Browsable(false), System.ComponentModel.DefaultValue(true)]
		public override bool Visible
		{
			get
			{
				// The point is hidden whenever the base class considers it hidden.
				if (!base.Visible)
				{
					return false;
				}
				return this.visible;
			}
		}
		#endregion

		#region Private fields
		private int controlPointIndex;
		private bool visible;
		#endregion

	}
}
