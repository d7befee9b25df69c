/*
 * Defines a draggable handle for control point 1 or 2 of one segment of a BezierCurves geometry.
 * Its location is read from that segment and mapped through the owner's transform. A move offsets
 * that location in transformed space and stores it back through the inverse transform. While not
 * being dragged it draws a hint line from the segment's shared anchor point to the handle and on
 * to the opposite handle across that anchor. At the start of a drag it reveals the hidden
 * neighbouring handles on the move proxy.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix {

    public sealed class BezierCurvesElementControlPoint : GeometryControlPoint, ICloneable {

        #region CONSTRUCTORS

        /// <summary>
        /// The element index must lie between 0 and ControlPoints.Count - 1, so on a geometry with
        /// no segments every index throws. The control point index must be exactly 1 or 2. New
        /// handles start hidden and do not serialize their rarely modified properties.
        /// </summary>
        public BezierCurvesElementControlPoint(BezierCurves geometry,int elementIndex,int controlPointIndex): base(geometry){
            if(elementIndex < 0 || elementIndex > geometry.ControlPoints.Count-1){
                throw new ArgumentException("Specified Bezier curve index must be greater or equal than 0 and less than the number of curves in the owner element", "elementIndex");
            }

            if(controlPointIndex != 1 && controlPointIndex != 2){
                throw new ArgumentException("Specified geometry Bezier curve control point index must be either 1 or 2", "controlPointIndex");
            } 

            this.elementIndex = elementIndex;
            this.controlPointIndex = controlPointIndex;
            
            this.FillColor = System.Drawing.Color.LightSalmon;
            visible = false;
            rarelyModifiedPropertiesNeedSerialization = false;
        }

        #endregion

        #region INHERITABLE INFRASTRUCTURE

        /// <summary>
        /// Example with no owner: control point 2 of element 1 at (10,5) with offset (3,-2) is
        /// stored as (13,3).
        /// </summary>
        protected override void ApplyOffset(IGeometryPrimitive geometry,Size2D offset){
            // The point is read from the given geometry, so a drag proxy is moved from where it
            // is and the negated offset puts it back.
            Point2D mypos = this.BezierCurveControlPointIndex == 1 ? 
                ((geometry as BezierCurves).ControlPoints[this.BezierCurvesElementIndex]).ControlPoint1 :
                ((geometry as BezierCurves).ControlPoints[this.BezierCurvesElementIndex]).ControlPoint2;
            if(this.Owner != null){
                mypos = this.Owner.GetTransformedPoint(mypos);
            }
            mypos.Offset((Point2D) offset);
            if(this.Owner != null){
                // The point is in transformed (container) space; the inverse owner transform brings
                // the moved point back into geometry space before it is stored, mirroring
                // GetTransformedPoint in GetCustomElementPointLocation.
                mypos = this.Owner.GetInvertedPoint(mypos);
            }
            if(this.BezierCurveControlPointIndex == 1){
                ((geometry as BezierCurves).ControlPoints[this.BezierCurvesElementIndex]).ControlPoint1 = mypos;
            }
            else{
                ((geometry as BezierCurves).ControlPoints[this.BezierCurvesElementIndex]).ControlPoint2 = mypos;
            }
        }
        
        #endregion

        #region PROTECTED INHERITABLE INTERFACE

        /// <summary>
        /// The clone refers to the same geometry object and the same indices, then copies the
        /// appearance, lock and visibility flags over the constructor's defaults.
        /// </summary>
        public override object Clone(){
            BezierCurvesElementControlPoint clone = new BezierCurvesElementControlPoint(this.Geometry,this.BezierCurvesElementIndex,this.BezierCurveControlPointIndex);
            clone.FillColor = this.FillColor;
            clone.OutlineColor = this.OutlineColor;
            clone.ShapeSize = this.ShapeSize;
            clone.ShapeType = this.ShapeType;
            clone.visible = this.visible;
            clone.Locked = this.Locked;
            clone.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

            return clone;
        }

        /// <summary>
        /// Reveals only the proxy's hidden handles that pair with this one. Control point 1 of
        /// element i pairs with control point 2 of element i-1 across shared point i. Control point
        /// 2 of element i pairs with control point 1 of element i+1. The proxy's copy of this same
        /// handle is also revealed. For example, dragging point 1 of element 3 shows point 2 of
        /// element 2 and point 1 of element 3.
        /// </summary>
        protected override PrimitiveElement CreateProxyForInteractiveMove(){
            PrimitiveElement pe = base.CreateProxyForInteractiveMove ();
            foreach(ControlPoint point in pe.ControlPoints){
                if(point is BezierCurvesElementControlPoint && !point.Visible){
                    BezierCurvesElementControlPoint elpoint = (point as BezierCurvesElementControlPoint);
                    if((this.BezierCurveControlPointIndex == 1 && elpoint.BezierCurveControlPointIndex == 2 && elpoint.BezierCurvesElementIndex == this.BezierCurvesElementIndex - 1) 
                        ||  (this.BezierCurveControlPointIndex == 2 && elpoint.BezierCurveControlPointIndex == 1 && elpoint.BezierCurvesElementIndex == this.BezierCurvesElementIndex + 1)
                        ||  (this.BezierCurveControlPointIndex == elpoint.BezierCurveControlPointIndex && elpoint.BezierCurvesElementIndex == this.BezierCurvesElementIndex)){
                        elpoint.SetVisibility(true);
                    }
                }    
            }
            return pe;
        }

        /// <summary>
        /// The inactive hint is drawn only when no move proxy exists, because during a drag
        /// DrawTool draws the active hint from the proxy curve instead.
        /// </summary>
        protected override void DrawNormal(IRenderGraphics graphics,Rectangle2D pointRect){
            if(this.ProxyElementForInteractiveMove == null){
                this.DrawVisualHint(this.Location,this.Geometry,graphics,false);
            }
            base.DrawNormal (graphics, pointRect);
        }

        /// <summary>
        /// Needs a move proxy that is an ElementBezierCurves, since its internal curve is cast
        /// without a null check.
        /// </summary>
        public override void DrawTool(IRenderEngine engine, Size2D offset){
            base.DrawTool (engine, offset);
            Point2D drawLocation = this.Location;
            bool noOffset = offset.IsEmpty;
            if(!noOffset){
                drawLocation.Offset((Point2D) offset);
            }
            BezierCurves curve = (this.ProxyElementForInteractiveMove as ElementBezierCurves).InternalCurve;
            // The offset is applied to the proxy curve only for drawing and is undone with the
            // negated offset afterwards, so the proxy's geometry is the same after the call as
            // before.
            if(!noOffset){
                this.ApplyOffset(curve, offset);
            }
            this.DrawVisualHint(drawLocation, curve, engine.Graphics,true);
            if(!noOffset){
                this.ApplyOffset(curve,-offset);
            }
        }

        #region PRIVATE

        /// <summary>
        /// Draws nothing without an owner. Graphics state is saved and restored so the cleared
        /// transform and hint pen do not leak into later drawing.
        /// </summary>
        void DrawVisualHint(Point2D location, BezierCurves curve, IRenderGraphics graphics,bool interactiveState){
            if(this.Owner != null){
                IRenderGraphicsState state = graphics.SaveState();
                // With the transform cleared, every point is converted to page coordinates
                // explicitly through ContainerToPage.
                graphics.Transform = null;
                graphics.OutlineProperties = GeometryControlPoint.HintOutlineProperties;
                graphics.OutlineProperties.Color = interactiveState ? GeometryControlPoint.HintActiveColor : GeometryControlPoint.HintInactiveColor;
                ZoomLevel zoom = (ZoomLevel) (double) graphics.ZoomLevel;
                // Above 100 percent zoom, the hint weight is passed through ZoomedToOriginal
                // before drawing.
                if(zoom.Value > 100.0){
                    graphics.OutlineProperties.Weight = new LineWeight((IMeasurementUnit) zoom.ZoomedToOriginal(graphics.OutlineProperties.Weight.Weight));
                }
                // The location is already in transformed space, unlike the curve points below,
                // which still need GetTransformedPoint first.
                Point2D mypos = CoordinateConverter.ContainerToPage(this.Owner,location);
                // Control point 1 of element i hangs off shared point i, while control point 2
                // hangs off shared point i+1.
                if(this.BezierCurveControlPointIndex == 1){
                    Point2D pos = curve.SharedPoints[this.BezierCurvesElementIndex].Location;
                    pos = CoordinateConverter.ContainerToPage(this.Owner, this.Owner.GetTransformedPoint(pos));
                    graphics.DrawLine(pos.ToPointF(graphics.UnitType), mypos.ToPointF(graphics.UnitType));
                    // The first segment has no previous segment, so it has no opposite handle.
                    if(this.BezierCurvesElementIndex != 0){
                        Point2D pos2 = curve.ControlPoints[this.BezierCurvesElementIndex - 1].ControlPoint2;
                        pos2 = CoordinateConverter.ContainerToPage(this.Owner, this.Owner.GetTransformedPoint(pos2));
                        graphics.DrawLine(pos.ToPointF(graphics.UnitType), pos2.ToPointF(graphics.UnitType));
                    }
                }
                else{
                    Point2D pos = curve.SharedPoints[this.BezierCurvesElementIndex + 1].Location;
                    pos = CoordinateConverter.ContainerToPage(this.Owner, this.Owner.GetTransformedPoint(pos));
                    graphics.DrawLine(pos.ToPointF(graphics.UnitType), mypos.ToPointF(graphics.UnitType));
                    // The last segment has no next segment, so it has no opposite handle.
                    if(this.BezierCurvesElementIndex != curve.ControlPoints.Count - 1){
                        Point2D pos2 = curve.ControlPoints[this.BezierCurvesElementIndex + 1].ControlPoint1;
                        pos2 = CoordinateConverter.ContainerToPage(this.Owner, this.Owner.GetTransformedPoint(pos2));
                        graphics.DrawLine(pos.ToPointF(graphics.UnitType), pos2.ToPointF(graphics.UnitType));
                    } 
                }
                graphics.RestoreState(state);
            }
        }

        #endregion

        /// <summary>
        /// Reads the geometry directly rather than a proxy and returns the point in the owner's
        /// transformed space when an owner exists.
        /// </summary>
        protected override Point2D GetCustomElementPointLocation() {
            Point2D p = this.BezierCurveControlPointIndex == 1 ? 
                (this.Geometry.ControlPoints[this.BezierCurvesElementIndex]).ControlPoint1 :
                (this.Geometry.ControlPoints[this.BezierCurvesElementIndex]).ControlPoint2;
            if(this.Owner != null){
                p = this.Owner.GetTransformedPoint(p);
            }
            return p;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Does nothing when the flag is unchanged. Otherwise it raises the changing notifications,
        /// then updates the flag, then raises the changed notifications. The owner is told only
        /// when one is set.
        /// </summary>
        public void SetVisibility(bool visible){
            if(this.visible != visible){
                this.RaisePropertyChangingEvent("Visible");
                if(this.Owner != null){
                    this.Owner.ElementPointsChanging(this.Owner, typeof(BezierCurvesElementControlPoint), new System.ComponentModel.PropertyChangedEventArgs("Visible"));
                }
                this.visible = visible;
                if(this.Owner != null){
                    this.Owner.ElementPointsChanged(this.Owner, typeof(BezierCurvesElementControlPoint), new System.ComponentModel.PropertyChangedEventArgs("Visible"));
                }
                this.RaisePropertyChangedEvent("Visible"); 
            }
        }

        #endregion

        #region PROPERTIES

        [Browsable(false)]
        public int BezierCurveControlPointIndex{
            get{ 
                return this.controlPointIndex;
            }
        }

        [Browsable(false)]
        public int BezierCurvesElementIndex{
            get{ 
                return this.elementIndex;
            }
        }

        /// <summary>
        /// For example, "Control point 2 of Bezier curve 0".
        /// </summary>
        [Browsable(false)]
        public override string Description {
            get {
                return string.Format("Control point {0} of Bezier curve {1}",this.BezierCurveControlPointIndex,this.BezierCurvesElementIndex);
            }
        }

        [Recordable(false)]
        [Browsable(false)]
        [Hookable(false)]
        internal BezierCurves Geometry {
            // Returns null if the base geometry is not a BezierCurves.
            get {
                return base.Geometry as BezierCurves;
            }
            set {
                // Null is rejected here, so this setter never stores a null geometry.
                if(value == null){
                    throw new ArgumentNullException("Geometry");
                }
                base.Geometry = value;
            }
        }

        [DefaultValue(true)]
        [Browsable(false)]
        [Recordable(false)]
        public override bool Visible {
            // Visible only when the base handle is visible and this handle's own flag is set.
            get {
                if(!base.Visible){
                    return false;
                }
                return this.visible;
            }
        }

        #endregion

        #region PRIVATE ATTRIBUTES

        /// <summary>
        /// Always 1 or 2, checked in the constructor and never changed afterwards.
        /// </summary>
        private int controlPointIndex;
        /// <summary>
        /// Index into the geometry's ControlPoints, validated only against the count at
        /// construction time.
        /// </summary>
        private int elementIndex;
        /// <summary>
        /// This handle's own visibility flag. It starts false and is changed through SetVisibility.
        /// </summary>
        private bool visible;
        #endregion

    }

}
