/*
 * Ties a point handle to a Curve's middle control point. ApplyOffset and
 * GetCustomElementPointLocation move and place the handle through the owner's transforms.
 * DrawNormal and DrawTool each draw two hint lines from the curve's end points to the handle in
 * page space: DrawNormal does so only when no interactive move proxy exists, and DrawTool draws
 * them against the proxy's curve during a move. Visibility is kept in a local flag that is
 * combined with the base class's visibility.
 */
using System.Drawing;
using System.Drawing.Design;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Measurement;

using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The CurveControlPoint class strictly defines a control point logically shaped
	/// and colored to a Curve.
	/// </summary>
	public sealed class CurveControlPoint : GeometryControlPoint, ICloneable
	{
        /// <summary>
        /// Local visibility flag; it is read only through Visible, which also requires
        /// base.Visible.
        /// </summary>
        private bool visible;
		public CurveControlPoint(Curve geometry) : base(geometry)
		{
            visible = true;
			FillColor = Color.LightSalmon;
            rarelyModifiedPropertiesNeedSerialization = false;
		}

        protected override void ApplyOffset(IGeometryPrimitive geometry, Size2D offset)
        {
            // With no owner the offset is applied as given; otherwise it is first passed through
            // the owner's GetInvertedVector.
            Size2D pageRelativeTransformVector = offset;
            if (Owner != null)
            {
                pageRelativeTransformVector = Owner.GetInvertedVector(pageRelativeTransformVector);
            }
            Point2D point = ((Curve)geometry).ControlPoint;
            point.Offset(pageRelativeTransformVector);

            ((Curve)geometry).ControlPoint = point;
        }
		
		/// <summary>
		/// Creates a new object that is a copy of this instance.
		/// </summary>
		/// <returns>A copy of this instance.</returns>
        public override object Clone()
        {
			// The clone is built on the same Curve instance, so the original and the copy move the
			// same control point.
			CurveControlPoint item = new CurveControlPoint(this.Geometry);
            item.FillColor = this.FillColor;
            item.OutlineColor = this.OutlineColor;
            item.ShapeSize = this.ShapeSize;
            item.ShapeType = this.ShapeType;
            // This copies the combined Visible value, not the local flag: if the base is hidden
            // while the local flag is true, the clone's local flag becomes false.
            item.SetVisibility(this.Visible);
            item.Locked = this.Locked;
            item.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return item;
        }

        protected override void DrawNormal(IRenderGraphics graphics, Rectangle2D pointRect)
        {
            // While a move proxy exists, DrawTool draws the hint against the proxy's curve, so it
            // is skipped here to avoid drawing two sets of lines.
            if (this.ProxyElementForInteractiveMove == null)
            {
                this.DrawVisualHint(Location, Geometry, graphics, false);
            }

            base.DrawNormal(graphics, pointRect);
        }
		
		public override void DrawTool(IRenderEngine engine, Size2D offset)
        {
            base.DrawTool(engine, offset);

            Point2D offsetLocation = Location;
            offsetLocation.Offset(offset);

            // The cast relies on ProxyElementForInteractiveMove being an ElementCurve; true
            // selects the active hint colour.
            this.DrawVisualHint(
                offsetLocation, 
                ((ElementCurve)ProxyElementForInteractiveMove).InternalCurve, 
                engine.Graphics, 
                true);
        }

        private void DrawVisualHint(Point2D location, Curve curve, IRenderGraphics graphics, bool interactiveState)
        {
            if (Owner != null)
            {
                // Transform and outline are changed below, so the state is saved and restored at
                // the end to keep later drawing unaffected.
                IRenderGraphicsState stateBackup = graphics.SaveState();

                // The transform is cleared because every point below is converted to page space
                // explicitly.
                graphics.Transform = null;
                graphics.OutlineProperties = HintOutlineProperties;
                graphics.OutlineProperties.Color = 
                    interactiveState ? HintActiveColor : HintInactiveColor;

                ZoomLevel zoom = (ZoomLevel)graphics.ZoomLevel;
                // Above 100 the hint weight is passed through ZoomedToOriginal; at 100 or below
                // the hint weight is used unchanged.
                if (zoom.Value > 100)
                {
                    graphics.OutlineProperties.Weight = 
                        new LineWeight(zoom.ZoomedToOriginal(graphics.OutlineProperties.Weight.Weight));
                }

                Point2D locationInPageSpace = CoordinateConverter.ContainerToPage(
                        Owner,
                        location);

                Point2D start = curve.StartPoint;
                // End points go through the owner's transform and then to page space, the same
                // path the handle location takes.
                start = CoordinateConverter.ContainerToPage(Owner, Owner.GetTransformedPoint(start));

                Point2D end = curve.EndPoint;
                end = CoordinateConverter.ContainerToPage(Owner, Owner.GetTransformedPoint(end));

                graphics.DrawLine(start.ToPointF(graphics.UnitType), locationInPageSpace.ToPointF(graphics.UnitType));
                graphics.DrawLine(end.ToPointF(graphics.UnitType), locationInPageSpace.ToPointF(graphics.UnitType));

                graphics.RestoreState(stateBackup);
            }
        }

        protected override Point2D GetCustomElementPointLocation()
        {
            Point2D location = Geometry.ControlPoint;

            if (Owner != null)
            {
                location = Owner.GetTransformedPoint(location);
            }

            return location;
        }

        /// <summary>
        /// Sets the visibility of the control point when the control's visibility is turned on.
        /// </summary>        
        public void SetVisibility(bool visible)
        {
            // Setting the same value does nothing and raises no events.
            if (this.visible != visible)
            {
                // The order is property changing, owner changing, store the value, owner changed,
                // property changed, so listeners see the old value before the change and the new
                // value after it.
                RaisePropertyChangingEvent("Visible");

                if (this.Owner != null)
                {
                    Owner.ElementPointsChanging(
                        Owner,
                        typeof(CurveControlPoint),
                        new PropertyChangedEventArgs("Visible"));
                }

                this.visible = visible;

                if (this.Owner != null)
                {
                    Owner.ElementPointsChanged(
                        Owner,
                        typeof(CurveControlPoint),
                        new PropertyChangedEventArgs("Visible"));
                }

                RaisePropertyChangedEvent("Visible");
            }
        }	
		
		/// <summary>
		/// Describes this CurveControlPoint.
		/// </summary>
		[Browsable(false)]
		public override string Description 
		{ 
			get { return "Curve control point"; }
		}

		/// <summary>
		/// Geometry of this CurveControlPoint.
		/// </summary>
        [Browsable(false)]
        [Recordable(false)]
        [Hookable(false)]
		internal Curve Geometry 
		{ 
			// The 'as' cast makes this return null when the base geometry is not a Curve.
			get { return base.Geometry as Curve; }
			set 
            {
                // A null value throws before the base geometry is touched.
                if (value == null)
                {
                    throw new ArgumentNullException("Geometry");
                }

                base.Geometry = value;
            }
		}

        /// <summary>
        /// Specifies whether this CurveControlPoint should be visible in Normal Mode.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true)]
        [Recordable(false)]
        public override bool Visible
        {
            get
            {
                // A hidden base class hides the point whatever SetVisibility last set.
                if (!base.Visible)
                {
                    return false;
                }

                return this.visible;
            }
        }
	}
}
