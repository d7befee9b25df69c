/*
 * Answers, for a diagram element, whether each interactive operation is allowed: grouping,
 * combining, converting, flipping, moving, scaling, rotating, gluing, snapping, selecting,
 * removing, editing text and showing context menus. It also builds the widened GraphicsPath used
 * for hit testing, clears page-bound state, copies element state into a clone and compares drawing
 * order. Most permission checks apply two gates in the same order: the Capabilities flags through
 * CheckCapabilities with partialOK false, then a Behavior protection flag; some also consult the
 * container lock, layers or the Bypass flags. Compound checks such as CanMove, CanScale and the
 * glue overloads are built from the single-axis or parameterless checks, so overriding a simpler
 * check changes the compound result too. CloneInternals runs after the base copy and swaps each
 * owned sub-object on the clone, raising changing and changed events around each swap.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;

namespace IxdaLio.DrariRix
{
	#region Element

	public abstract partial class Element : BaseObject, ITraversableHierarchicalObject, ICloneable
	{
        /// <summary>
        /// Builds the hit-test region by widening the element's outline with a pen whose width is
        /// penWidth converted to unitType. The pen is disposed once the path is built; the returned
        /// path belongs to the caller.
        /// </summary>
        protected virtual GraphicsPath CalculateHitTestArea(MeasurementUnitType unitType, IMeasurementUnit penWidth, bool flatten)
        {
            // The floor for open shapes starts as the thick line weight; on a page it is passed
            // through ZoomLevel.ZoomedToOriginal, so it is measured against the current zoom
            // rather than fixed in page units.
            MeasurementUnit lineWeight = LineWeight.Thick.Weight;
            if (Page != null)
            {
                lineWeight = Page.ZoomLevel.ZoomedToOriginal(lineWeight);
            }
            // Only open-shape geometry gets this floor, so a thin open line still has a hit area
            // at least as wide as a thick line; closed shapes keep the requested width.
            if (HasOpenShapeGeometry() && penWidth < lineWeight)
            {
                penWidth = lineWeight;
            }
            using (Pen pen = new Pen(Color.Black, (float)MeasurementUnit.ConvertValue(penWidth, unitType)))
            {
                return CalculateOutlineArea(unitType, pen, flatten);
            }
        }

        /// <summary>
        /// Builds a Winding-mode path from GetGeometry(true), moving each primitive through
        /// GetTransformedGeometryPrimitive and then CoordinateConverter.ContainerToPage into page
        /// coordinates. Open 1D primitives and degenerate ones contribute only their widened
        /// stroke; other primitives contribute their filled figure plus their widened stroke. The
        /// caller owns the returned path.
        /// </summary>
        protected virtual GraphicsPath CalculateOutlineArea(MeasurementUnitType unitType, Pen pen, bool flatten)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            IGeometryPrimitive[] geometry = GetGeometry(true);
            bool isFirstPrimitive = true;
            MeasurementUnit unit = new MeasurementUnit(pen.Width, unitType);
            foreach (IGeometryPrimitive primitive in geometry)
            {
                // Paragraph text, text blocks and closed complex paths are replaced by a bounding
                // rectangle, so their hit area is a box rather than glyph outlines or a
                // self-intersecting figure.
                IGeometryPrimitive wrapper = primitive;
                if (primitive is ParagraphText)
                {
                    wrapper = ((ParagraphText)primitive).MinBoundingRectangle;
                }
                else if (primitive is TextBlock)
                {
                    wrapper = ((TextBlock)primitive).BoundingRectangle;
                }
                else if (primitive is Path && ((Path)primitive).Closed && ((Path)primitive).IsComplex)
                {
                    wrapper = ((Path)primitive).Bounds;
                }
                // bounds1 is measured before the transform and bounds2 after it; a zero extent in
                // either means there is no area to fill, so, for example, a horizontal line with
                // height 0 takes the stroke-only branch.
                Rectangle2D bounds1 = wrapper.Bounds;
                IGeometryPrimitive primitiveInLocalSpace = GetTransformedGeometryPrimitive(wrapper);
                IGeometryPrimitive transformedPrimitive = CoordinateConverter.ContainerToPage(this, primitiveInLocalSpace);
                Rectangle2D bounds2 = transformedPrimitive.Bounds;
                // Because && binds tighter than ||, this reads as "an open 1D primitive, or any
                // zero width or height before or after the transform".
                if (transformedPrimitive is IGeometry1DPrimitive && !((IGeometry1DPrimitive)transformedPrimitive).Closed || bounds2.Width.IsEmpty || bounds2.Height.IsEmpty || bounds1.Width.IsEmpty || bounds1.Height.IsEmpty)
                {
                    // The first primitive is added and widened directly in the still-empty result
                    // path; later ones are widened in a temporary path so that figures already in
                    // the result are not widened a second time.
                    if (isFirstPrimitive)
                    {
                        transformedPrimitive.AddToGraphicsPath(path, unitType, flatten);
                        Geometry2D.GenericGeometry2D.WidenGraphicsPath(path, pen);
                    }
                    else
                    {
                        using (GraphicsPath gp = new GraphicsPath(path.FillMode))
                        {
                            transformedPrimitive.AddToGraphicsPath(gp, unitType, flatten);
                            // PointCount is checked both before and after widening because an
                            // empty figure, or one that widening reduces to nothing, leaves
                            // nothing to add; AddPath with connect false keeps it a separate
                            // figure.
                            if (gp.PointCount > 0)
                            {
                                Geometry2D.GenericGeometry2D.WidenGraphicsPath(gp, pen);
                                if (gp.PointCount > 0)
                                {
                                    path.AddPath(gp, false);
                                    path.CloseFigure();
                                    path.SetMarkers();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A closed, non-degenerate primitive is added once as a filled figure so
                    // clicks inside it hit, then again in a separate widened copy so clicks within
                    // half a pen width of its edge also hit.
                    transformedPrimitive.AddToGraphicsPath(path, unitType, flatten);
                    path.CloseFigure();
                    using (GraphicsPath gp2 = new GraphicsPath(path.FillMode))
                    {
                        transformedPrimitive.AddToGraphicsPath(gp2, unitType, flatten);
                        if (gp2.PointCount > 0)
                        {
                            Geometry2D.GenericGeometry2D.WidenGraphicsPath(gp2, pen);
                            if (gp2.PointCount > 0)
                            {
                                path.AddPath(gp2, false);
                            }
                        }
                    }
                    // Closing the figure and setting a marker keeps the next primitive's figures
                    // apart from this one.
                    path.CloseFigure();
                    path.SetMarkers();
                }
                isFirstPrimitive = false;
                // Intermediate primitives are disposed only when a conversion step produced a new
                // object; the reference checks keep the wrapper, which may be the element's own
                // geometry, from being disposed and prevent disposing the same instance twice.
                if (primitiveInLocalSpace is IDisposable && primitiveInLocalSpace != wrapper)
                {
                    ((IDisposable)primitiveInLocalSpace).Dispose();
                }
                if (transformedPrimitive is IDisposable && transformedPrimitive != primitiveInLocalSpace && transformedPrimitive != wrapper)
                {
                    ((IDisposable)transformedPrimitive).Dispose();
                }
            }
            return path;
        }

        /// <summary>
        /// Grouping requires the full CanGroup capability and no FromGroup protection.
        /// </summary>
        public virtual bool CanAddToGroup()
        {
            if (!CheckCapabilities(ElementCapabilities.CanGroup, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromGroup, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Besides its capability and FromCombination protection, combining requires CanRemove, so
        /// the container-lock and group-membership rules of removal apply as well.
        /// </summary>
        public virtual bool CanBeCombined()
        {
            if (!CheckCapabilities(ElementCapabilities.CanCombine, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromCombination, true))
            {
                return false;
            }
            if (!CanRemove())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Conversion adds a third gate after capability and protection: the "Convert" feature must
        /// be enabled through FeatureEnabled.
        /// </summary>
        public virtual bool CanBeConverted()
        {
            if (!CheckCapabilities(ElementCapabilities.CanConvert, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromConversion, true))
            {
                return false;
            }
            if (!FeatureEnabled("Convert"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lets every event out at this level; overrides can filter on eventName or the event
        /// arguments.
        /// </summary>
        protected virtual bool CanBroadcastEvent(string eventName, System.EventArgs e)
        {
            return true;
        }

        /// <summary>
        /// Decides whether an event from source may pass out through one of this element's
        /// connection points. Bad arguments throw rather than return false: both must be non-null
        /// and the point must be owned by this element. The source's own CanBroadcastEvent is asked
        /// first; after that only points whose Type includes the Output flag pass, so an Input-only
        /// point yields false and an Input|Output point yields true.
        /// </summary>
        protected virtual bool CanBroadcastEvent(Element source, ConnectionPoint connectionPoint, string eventName, System.EventArgs e)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException("source");
            }
            if (connectionPoint == null)
            {
                throw new System.ArgumentNullException("connectionPoint");
            }
            if (connectionPoint.Owner != this)
            {
                throw new System.ArgumentException("Specified connection point must belong to this element", "connectionPoint");
            }
            if (!source.CanBroadcastEvent(eventName, e))
            {
                return false;
            }
            return (connectionPoint.Type & ConnectionPointType.Output) == ConnectionPointType.Output;
        }

        /// <summary>
        /// BypassScaleCheck skips only the AspectRatio protection; the capability flag still
        /// applies. CanScaleX, CanScaleXY and CanScaleY use the same pattern.
        /// </summary>
        public virtual bool CanChangeAspectRatio()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeAspectRatio, false))
            {
                return false;
            }
            if (!BypassScaleCheck && Behavior.CheckProtection(Protection.AspectRatio, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanEditText()
        {
            if (!CheckCapabilities(ElementCapabilities.CanEditText, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromEditingText, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanFlipX()
        {
            if (!CheckCapabilities(ElementCapabilities.CanFlipX, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromFlippingX, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ignores the flip origin and defers to the parameterless check; overrides can make
        /// flipping depend on the point. The CanFlipXY and CanFlipY overloads below behave the same
        /// way.
        /// </summary>
        public virtual bool CanFlipX(Point2D point)
        {
            return CanFlipX();
        }

        public virtual bool CanFlipXY()
        {
            if (!CheckCapabilities(ElementCapabilities.CanFlipXY, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromFlippingXY, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanFlipXY(Point2D point)
        {
            return CanFlipXY();
        }

        public virtual bool CanFlipY()
        {
            if (!CheckCapabilities(ElementCapabilities.CanFlipY, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromFlippingY, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanFlipY(Point2D point)
        {
            return CanFlipY();
        }

        /// <summary>
        /// Gluing needs Behavior.CanGlue first. On layered elements a set MasterLayer alone decides
        /// and the method returns at once, without reaching the container-lock check; otherwise
        /// every layer must allow gluing. A locked container then forbids it.
        /// </summary>
        public virtual bool CanGlue()
        {
            if (!Behavior.CanGlue)
            {
                return false;
            }
            if (LayerCount > 0)
            {
                if (MasterLayer != null)
                {
                    return MasterLayer.CanGlue;
                }
                foreach (Layer layer in Layers)
                {
                    if (!layer.CanGlue)
                    {
                        return false;
                    }
                }
            }
            if (Container != null && Container.Locked)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether this element's connectionPoint can take one more connection. A null point
        /// throws, while a point owned by another element or one that is not a ConnectionPoint
        /// returns false. The current count is cast to MaxLimit, and the point counts as full when
        /// its ConnectionsLimit is not greater than that count.
        /// </summary>
        public virtual bool CanGlue(ElementPoint connectionPoint)
        {
            if (connectionPoint == null)
            {
                throw new ArgumentNullException("connectionPoint");
            }
            if (connectionPoint.Owner != this)
            {
                return false;
            }
            if (!CanGlue())
            {
                return false;
            }
            if (!(connectionPoint is ConnectionPoint))
            {
                return false;
            }
            if (((ConnectionPoint)connectionPoint).ConnectionsLimit <= (MaxLimit)((ConnectionPoint)connectionPoint).ConnectionsCount)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks whether another element's plugPoint may be glued to this element's
        /// connectionPoint. A plug already connected to that exact point passes without the
        /// remaining checks, so existing glue stays valid even when the point has reached its
        /// limit. Otherwise the point must accept a new connection, the plug and point types must
        /// pass PlugPoint.CheckConnectionPointTypeCompatibility, and a connector accepts plugs only
        /// from other connectors.
        /// </summary>
        public virtual bool CanGlue(ElementPoint plugPoint, ElementPoint connectionPoint)
        {
            if (plugPoint == null)
            {
                throw new ArgumentNullException("plugPoint");
            }
            if (connectionPoint == null)
            {
                throw new ArgumentNullException("connectionPoint");
            }
            if (plugPoint.Owner == null)
            {
                return false;
            }
            // An element cannot be glued to its own plug point.
            if (plugPoint.Owner == this)
            {
                return false;
            }
            if (!(plugPoint is PlugPoint) || !(connectionPoint is ConnectionPoint))
            {
                return false;
            }
            if (((PlugPoint)plugPoint).ConnectedTo != connectionPoint)
            {
                if (!CanGlue(connectionPoint))
                {
                    return false;
                }
                PlugPointType plugPointType = ((PlugPoint)plugPoint).Type;
                ConnectionPointType connectionPointType = ((ConnectionPoint)connectionPoint).Type;
                if (!PlugPoint.CheckConnectionPointTypeCompatibility(plugPointType, connectionPointType))
                {
                    return false;
                }
                if (IsConnector && !plugPoint.Owner.IsConnector)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Dynamic gluing requires the general CanGlue, that this element is a connector, and that
        /// its ConnectionPoints collection is not locked.
        /// </summary>
        public virtual bool CanGlueDynamically()
        {
            if (!CanGlue())
            {
                return false;
            }
            return IsConnector && !ConnectionPoints.Locked;
        }

        /// <summary>
        /// Beyond the parameterless rule, the plug must be a PlugPoint owned by a different
        /// connector element; a null plugPoint throws.
        /// </summary>
        public virtual bool CanGlueDynamically(ElementPoint plugPoint)
        {
            if (plugPoint == null)
            {
                throw new ArgumentNullException("plugPoint");
            }
            if (!CanGlueDynamically())
            {
                return false;
            }
            return plugPoint is PlugPoint && plugPoint.Owner != null && plugPoint.Owner.IsConnector && plugPoint.Owner != this;
        }

        /// <summary>
        /// Merging is off at this level; the element overload defers here, so overriding the
        /// parameterless method alone enables merging for every target.
        /// </summary>
        public virtual bool CanMerge()
        {
            return false;
        }

        public virtual bool CanMerge(Element element)
        {
            return CanMerge();
        }

        /// <summary>
        /// Chooses the axis check from which offsets are zero: a zero X offset is a vertical move
        /// and needs CanMoveY, a zero Y offset needs CanMoveX, and two non-zero offsets need
        /// CanMoveXY. For (0, 5) only CanMoveY is asked; for (3, 4) only CanMoveXY; for (0, 0) the
        /// first two branches both apply, so CanMoveY and CanMoveX must both hold.
        /// </summary>
        public virtual bool CanMove(IMeasurementUnit offsetX, IMeasurementUnit offsetY)
        {
            if (offsetX.Value == 0.0 && !CanMoveY())
            {
                return false;
            }
            if (offsetY.Value == 0.0 && !CanMoveX())
            {
                return false;
            }
            if (offsetX.Value != 0.0 && offsetY.Value != 0.0 && !CanMoveXY())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts every point move and leaves offset unchanged; overrides may reject a move or,
        /// when allowAdjustingOffset is true, change offset through the ref parameter.
        /// </summary>
        public virtual bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
        {
            return true;
        }

        /// <summary>
        /// BypassMoveCheck skips only the location protection; the capability flag is still
        /// required. CanMoveXY and CanMoveY follow the same rule.
        /// </summary>
        public virtual bool CanMoveX()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeLocationX, false))
            {
                return false;
            }
            if (!BypassMoveCheck && Behavior.CheckProtection(Protection.LocationX, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanMoveXY()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeLocation, false))
            {
                return false;
            }
            if (!BypassMoveCheck && Behavior.CheckProtection(Protection.Location, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanMoveY()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeLocationY, false))
            {
                return false;
            }
            if (!BypassMoveCheck && Behavior.CheckProtection(Protection.LocationY, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An element with a ProxyOwner never raises events; all others defer to the base rule.
        /// </summary>
        protected override bool CanRaiseEvents()
        {
            if (ProxyOwner != null)
            {
                return false;
            }
            return base.CanRaiseEvents();
        }

        /// <summary>
        /// At this level only connectors rebroadcast events that arrive from other elements.
        /// </summary>
        protected virtual bool CanRebroadcastEvent(Element source, string eventName, EventArgs e)
        {
            return IsConnector;
        }

        /// <summary>
        /// Uses the same argument checks as CanBroadcastEvent but does not consult the source; the
        /// Output flag on the connection point alone decides.
        /// </summary>
        protected virtual bool CanRebroadcastEvent(Element source, ConnectionPoint connectionPoint, string eventName, EventArgs e)
        {
            if (source == null)
            {
                throw new System.ArgumentNullException("source");
            }
            if (connectionPoint == null)
            {
                throw new System.ArgumentNullException("connectionPoint");
            }
            if (connectionPoint.Owner != this)
            {
                throw new System.ArgumentException("Specified connection point must belong to this element", "connectionPoint");
            }
            return (connectionPoint.Type & ConnectionPointType.Output) == ConnectionPointType.Output;
        }

        /// <summary>
        /// Removal is refused under FromDeletion protection, inside a locked container, or inside a
        /// Group when CanRemoveFromGroup refuses.
        /// </summary>
        public virtual bool CanRemove()
        {
            if (Behavior.CheckProtection(Protection.FromDeletion, true))
            {
                return false;
            }
            if (Container != null && Container.Locked)
            {
                return false;
            }
            if (Container is Group && !CanRemoveFromGroup())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Leaving a group requires a Group container that is not locked. The last remaining
        /// element cannot leave when the group dissolves when empty, does not allow being empty and
        /// cannot be ungrouped; for instance a one-element group with DissolveWhenEmpty true,
        /// AllowEmpty false and CanUngroup false returns false.
        /// </summary>
        public virtual bool CanRemoveFromGroup()
        {
            if (Behavior.CheckProtection(Protection.FromUngroup, true))
            {
                return false;
            }
            if (!(Container is Group))
            {
                return false;
            }
            if (Container.Locked)
            {
                return false;
            }
            if (Container.DissolveWhenEmpty && Container.Elements.Count == 1 && !Container.AllowEmpty && !((Group)Container).CanUngroup())
            {
                return false;
            }
            return true;
        }

        public virtual bool CanRotate()
        {
            if (!CheckCapabilities(ElementCapabilities.CanRotate, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromRotation, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ignores the angle and pivot and defers to the parameterless rotation check.
        /// </summary>
        public virtual bool CanRotate(Angle angle, global::IxdaLio.DrariRix.Geometry2D.Point2D rotateAt)
        {
            return CanRotate();
        }

        /// <summary>
        /// Routing through horizontally is allowed for RouteThrough, RouteThroughOnlyHorizontally
        /// and DontCare; any other value, such as RouteThroughOnlyVertically, returns false.
        /// </summary>
        public virtual bool CanRouteThroughHorizontally()
        {
            ConnectorRouting connectorRouting = Behavior.ConnectorRouting;
            switch (connectorRouting)
            {
                case ConnectorRouting.RouteThrough:
                case ConnectorRouting.RouteThroughOnlyHorizontally:
                    break;
                default:
                    if (connectorRouting != ConnectorRouting.DontCare)
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Mirrors the horizontal check, with RouteThroughOnlyVertically taking the place of the
        /// horizontal-only value.
        /// </summary>
        public virtual bool CanRouteThroughVertically()
        {
            ConnectorRouting connectorRouting = Behavior.ConnectorRouting;
            if (connectorRouting != ConnectorRouting.RouteThrough && connectorRouting != ConnectorRouting.RouteThroughOnlyVertically && connectorRouting != ConnectorRouting.DontCare)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each float is wrapped in a Scale and compared with Scale.NoScale to learn which axes
        /// change, and the axis capability is picked as in CanMove: an unchanged X needs CanScaleY,
        /// an unchanged Y needs CanScaleX, both changing needs CanScaleXY. With BypassScaleCheck
        /// set, the method passes after these capability checks.
        /// </summary>
        public virtual bool CanScale(float scaleX, float scaleY, Point2D point)
        {
            Scale scaleSafeX = new Scale((double)scaleX, 1.0);
            Scale scaleSafeY = new Scale((double)scaleY, 1.0);
            Scale noScale = IxdaLio.DrariRix.Scale.NoScale;
            if ((scaleSafeX == noScale && !CanScaleY()) || (scaleSafeY == noScale && !CanScaleX()) || (scaleSafeX != noScale && scaleSafeY != noScale && !CanScaleXY()))
            {
                return false;
            }
            if (BypassScaleCheck)
            {
                return true;
            }
            // Unequal X and Y scales change the aspect ratio, so they need CanChangeAspectRatio.
            if (scaleSafeX != scaleSafeY && !CanChangeAspectRatio())
            {
                return false;
            }
            // Scaling about point shifts the frame's transformed location on every scaled axis
            // unless that coordinate already equals the point's, so each such axis also needs the
            // matching move permission. Scaling only X about a point whose X equals the frame
            // location's X therefore needs no CanMoveX.
            Point2D transformedPoint = GetTransformedPoint(FrameRectangle.Location);
            return (scaleSafeX == noScale || transformedPoint.X == point.X || CanMoveX()) && (scaleSafeY == noScale || transformedPoint.Y == point.Y || CanMoveY());
        }

        public virtual bool CanScaleX()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeWidth, false))
            {
                return false;
            }
            if (!BypassScaleCheck && Behavior.CheckProtection(Protection.Width, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanScaleXY()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeSize, false))
            {
                return false;
            }
            if (!BypassScaleCheck && Behavior.CheckProtection(Protection.Size, true))
            {
                return false;
            }
            return true;
        }

        public virtual bool CanScaleY()
        {
            if (!CheckCapabilities(ElementCapabilities.CanChangeHeight, false))
            {
                return false;
            }
            if (!BypassScaleCheck && Behavior.CheckProtection(Protection.Height, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Selection also requires an unlocked container and, for nested elements, a selectable
        /// parent element; because that parent check recurses, a single unselectable ancestor
        /// blocks every element beneath it.
        /// </summary>
        public virtual bool CanSelect()
        {
            if (!CheckCapabilities(ElementCapabilities.CanSelect, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromSelection, true))
            {
                return false;
            }
            if (Container != null && Container.Locked)
            {
                return false;
            }
            if (Container is Element && !((Element)Container).CanSelect())
            {
                return false;
            }
            return true;
        }

        public virtual bool CanShowContextMenu()
        {
            if (!CheckCapabilities(ElementCapabilities.CanShowContextMenu, false))
            {
                return false;
            }
            if (Behavior.CheckProtection(Protection.FromShowingContextMenu, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same layer rule as CanGlue, with a set MasterLayer deciding alone, but does not
        /// check the container lock.
        /// </summary>
        public virtual bool CanSnap()
        {
            if (!Behavior.CanSnap)
            {
                return false;
            }
            if (LayerCount > 0)
            {
                if (MasterLayer != null)
                {
                    return MasterLayer.CanSnap;
                }
                foreach (Layer layer in Layers)
                {
                    if (!layer.CanSnap)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false with a reason in message for a null template, a template without a
        /// document clipping, or a clipping that is not an ElementClipping; only an ElementClipping
        /// reaches OnCheckCanAssignToTemplate, which supplies both result and message.
        /// </summary>
        protected internal bool CheckCanAssignToTemplate(IxdaLio.DrariRix.Library.Template template, out string message)
        {
            if (template == null)
            {
                message = "Cannot assign to null template";
                return false;
            }
            if (template.DocumentClipping == null)
            {
                message = "Template has no document clipping";
                return false;
            }
            if (template.DocumentClipping is IxdaLio.DrariRix.Clipboard.ElementClipping)
            {
                return OnCheckCanAssignToTemplate(template, out message);
            }
            message = "Template document clipping is not an element clipping";
            return false;
        }

        /// <summary>
        /// With partialOK any one requested flag suffices; without it every requested flag must be
        /// present. Asking for CanFlipX|CanFlipY when only CanFlipX is set gives true and false
        /// respectively; asking for no flags gives false with partialOK and true without.
        /// </summary>
        public bool CheckCapabilities(ElementCapabilities capabilities, bool partialOK)
        {
            if (partialOK)
            {
                return (Capabilities & capabilities) != 0;
            }
            return (Capabilities & capabilities) == capabilities;
        }

        /// <summary>
        /// Detaches the element from page-bound state: layer memberships, connections on its
        /// connection points, plug links and page selection. Layer clearing is skipped while the
        /// application's current interactive operation is Undo or Redo; the other three steps run
        /// every time.
        /// </summary>
        protected internal virtual void ClearPageData()
        {
            if (Application == null || (Application.CurrentInteractiveOperation != InteractiveOperation.Undo && Application.CurrentInteractiveOperation != InteractiveOperation.Redo))
            {
                if (layers != null && layers.Count > 0)
                {
                    // Locked layers are unlocked before the removal and relocked afterwards, so
                    // every layer that was locked is locked again when this returns.
                    ArrayList lockedLayers = new ArrayList();
                    foreach (Layer layer in layers)
                    {
                        if (layer.Locked)
                        {
                            lockedLayers.Add(layer);
                            layer.Locked = false;
                        }
                    }
                    for (int i = layers.Count - 1; i >= 0; i--)
                    {
                        if (!layers[i].Active)
                        {
                            layers.RemoveAt(i);
                        }
                    }
                    layers.Clear();
                    foreach (Layer layer in lockedLayers)
                    {
                        layer.Locked = true;
                    }
                }
            }
            if (connectionPoints != null)
            {
                // Only connection points that have connections are cleared; the points themselves
                // stay in the collection.
                for (int i = connectionPoints.Count - 1; i >= 0; i--)
                {
                    ConnectionPoint connectionPoint = connectionPoints[i];
                    if (connectionPoint.ConnectionsCount > 0)
                    {
                        connectionPoint.Connections.Clear();
                    }
                }
            }
            if (plugPoints != null)
            {
                for (int i = plugPoints.Count - 1; i >= 0; i--)
                {
                    PlugPoint plugPoint = plugPoints[i];
                    // Plug points are disconnected by clearing ConnectedTo; the plug points
                    // themselves are kept.
                    plugPoint.ConnectedTo = null;
                }
            }
            if (Page != null)
            {
                Page.SelectedElements.Remove(this);
            }
        }

        /// <summary>
        /// Resets the angle together with the transform queue; when the queue is already empty
        /// neither is touched, so the angle keeps its value.
        /// </summary>
        public virtual void ClearTransforms()
        {
            if (!IsTransformQueueEmpty)
            {
                angle = Angle.Empty;
                transformQueue.Clear();
            }
        }

        /// <summary>
        /// Copies Element state from this object into shallowCopy after the base copy. Behavior,
        /// transform queue, pin point and connection points are replaced on the clone by new
        /// clones, each swap following one sequence: raise the changing event, unhook the old
        /// object's events, hand the old object to DisposableObjects under Root (or under the clone
        /// itself when it has a ProxyOwner), assign, rehook and raise the changed event. With
        /// resetNontransferableData the clone also loses plug points, handles, control points,
        /// container, layers, master layer and proxy owner.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (shallowCopy is Element)
            {
                Element element = (Element)shallowCopy;
                element.initializedCoordinates = initializedCoordinates;

                // A non-proxy clone of an element that owns its style gets its own share through
                // CreateShare and owns it; otherwise the clone refers to the same style.
                if (style != null)
                {
                    if (element.ProxyOwner == null && ownsStyle)
                    {
                        Style newStyle = style.CreateShare();
                        element.Style = newStyle;
                        element.ownsStyle = true;
                    }
                    else
                        element.Style = style;
                }
                else
                {
                    element.Style = null;
                }
                // do this *after* the style assignment
                element.usingTemporaryStyle = element.ProxyOwner == null ? usingTemporaryStyle : false;

                element.Text = text;
                element.Tooltip = tooltip;

                // A null behavior on the source clears the clone's behavior with the same event
                // and disposal sequence used for the other swapped objects.
                if (behavior != null)
                    element.Behavior = (ElementBehavior)behavior.Clone();
                else
                {
                    element.RaisePropertyChangingEvent("Behavior");
                    element.UnhookBehaviorEvents();

                    if (element.behavior != null)
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.behavior, false);
                    element.behavior = null;

                    element.RaisePropertyChangedEvent("Behavior");
                }
                element.behaviorNeedsSerialization = behaviorNeedsSerialization;

                // The visible field is copied directly; events and container notifications fire
                // only when the effective Visible values differ, and the container is told only
                // for a non-proxy element already finalized for it.
                if (element.visible != visible)
                {
                    bool raiseChangingAndChangedEvents = !(element.Visible == Visible);
                    if (raiseChangingAndChangedEvents)
                    {
                        element.RaisePropertyChangingEvent("Visible");
                        if (element.ProxyOwner == null && element.Container != null && element.FinalizedForContainer)
                            element.Container.ElementVisibilityChanging(element);
                    }

                    element.visible = visible;

                    if (raiseChangingAndChangedEvents)
                    {
                        if (element.ProxyOwner == null && element.Container != null && element.FinalizedForContainer)
                            element.Container.ElementVisibilityChanged(element);
                        element.RaisePropertyChangedEvent("Visible");
                    }
                }

                if (transformQueue != null)
                {
                    element.RaisePropertyChangingEvent("TransformQueue");
                    element.UnhookTransformQueueEvents();

                    if (element.transformQueue != null)
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.transformQueue, false);
                    // The clone receives its own TransformOperationQueue instance, and its events
                    // are hooked after assignment.
                    element.transformQueue = (IxdaLio.DrariRix.Geometry2D.TransformOperationQueue)transformQueue.Clone();

                    element.HookTransformQueueEvents();

                    element.RaisePropertyChangedEvent("TransformQueue");
                }
                else
                {
                    element.RaisePropertyChangingEvent("TransformQueue");
                    element.UnhookTransformQueueEvents();

                    if (element.transformQueue != null)
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.transformQueue, false);
                    element.transformQueue = null;

                    element.RaisePropertyChangedEvent("TransformQueue");
                }
                element.angle = angle;
                element.prevContainer = prevContainer;
                element.prevLocationInContainer = prevLocationInContainer;
                // The clone's previous-container transforms are disposed directly and replaced by
                // a clone of this element's, or by null.
                if (element.prevContainerTransforms != null)
                    element.prevContainerTransforms.Dispose();
                element.prevContainerTransforms = prevContainerTransforms == null ? null : prevContainerTransforms.Clone() as IxdaLio.DrariRix.Geometry2D.TransformOperationQueue;
                element.prevContainerAngle = prevContainerAngle;
                element.WidthUnitType = WidthUnitType;
                element.HeightUnitType = HeightUnitType;
                element.LocationXUnitType = LocationXUnitType;
                element.LocationYUnitType = LocationYUnitType;

                if (pinPoint != null)
                {
                    // The cloned pin point's Owner is repointed at the new element.
                    element.PinPoint = (ElementPinPoint)pinPoint.Clone();
                    element.PinPoint.Owner = element;
                    element.pinPointNeedsSerialization = pinPointNeedsSerialization;
                }
                else
                {
                    element.RaisePropertyChangingEvent("PinPoint");
                    element.UnhookPinPointEvents();

                    if (element.pinPoint != null)
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.pinPoint, false);
                    element.pinPoint = null;

                    element.RaisePropertyChangedEvent("PinPoint");
                }

                if (connectionPoints != null)
                {
                    element.RaisePropertyChangingEvent("ConnectionPoints");
                    element.UnhookConnectionPointsEvents();

                    if (element.connectionPoints != null)
                    {
                        // Both the individual points and the collection object are handed to
                        // DisposableObjects.
                        DisposableObjects.AddDisposableObjects(element.ProxyOwner == null ? element.Root : element, element.connectionPoints, false);
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.connectionPoints, false);
                    }
                    element.connectionPoints = (ConnectionPointCollection)connectionPoints.Clone();
                    element.connectionPoints.Owner = element;
                    // Dynamic connection points are dropped from the clone, so only the other
                    // points carry over; iterating backwards keeps RemoveAt from shifting entries
                    // not yet visited.
                    for (int i = element.connectionPoints.Count - 1; i >= 0; i--)
                    {
                        ConnectionPoint connectionPoint = element.connectionPoints[i];
                        if (connectionPoint is DynamicConnectionPoint)
                            element.connectionPoints.RemoveAt(i);
                    }

                    element.HookConnectionPointsEvents();

                    element.connectionPointsNeedSerialization = connectionPointsNeedSerialization;

                    element.RaisePropertyChangedEvent("ConnectionPoints");
                }

                element.Opacity = Opacity;

                // Each collection below is handed to DisposableObjects and set to null on the
                // clone inside its own changing and changed events.
                if (resetNontransferableData)
                {
                    element.RaisePropertyChangingEvent("PlugPoints");
                    element.UnhookPlugPointsEvents();

                    if (element.plugPoints != null)
                    {
                        DisposableObjects.AddDisposableObjects(element.ProxyOwner == null ? element.Root : element, element.plugPoints, false);
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.plugPoints, false);
                    }
                    element.plugPoints = null;
                    element.plugPointsNeedSerialization = false;

                    element.RaisePropertyChangedEvent("PlugPoints");

                    element.RaisePropertyChangingEvent("ResizeHandles");
                    element.UnhookResizeHandlesEvents();

                    if (element.resizeHandles != null)
                    {
                        DisposableObjects.AddDisposableObjects(element.ProxyOwner == null ? element.Root : element, element.resizeHandles, false);
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.resizeHandles, false);
                    }
                    element.resizeHandles = null;

                    element.RaisePropertyChangedEvent("ResizeHandles");

                    element.RaisePropertyChangingEvent("RotationPoints");
                    element.UnhookRotationPointsEvents();

                    if (element.rotationPoints != null)
                    {
                        DisposableObjects.AddDisposableObjects(element.ProxyOwner == null ? element.Root : element, element.rotationPoints, false);
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.rotationPoints, false);
                    }
                    element.rotationPoints = null;

                    element.RaisePropertyChangedEvent("RotationPoints");

                    element.RaisePropertyChangingEvent("ControlPoints");
                    element.UnhookControlPointsEvents();

                    if (element.controlPoints != null)
                    {
                        DisposableObjects.AddDisposableObjects(element.ProxyOwner == null ? element.Root : element, element.controlPoints, false);
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.controlPoints, false);
                    }
                    element.controlPoints = null;

                    element.RaisePropertyChangedEvent("ControlPoints");

                    // The container is cleared through the field, so no property events are raised
                    // for it.
                    element.container = null;

                    element.RaisePropertyChangingEvent("Layers");
                    element.UnhookLayersEvents();

                    if (element.layers != null)
                        DisposableObjects.AddDisposableObject(element.ProxyOwner == null ? element.Root : element, element.layers, false);
                    element.layers = null;

                    element.RaisePropertyChangedEvent("Layers");

                    element.MasterLayer = null;

                    element.ProxyOwner = null;
                }
            }
        }

		/// <summary>
		/// Compares drawing order within one page; anything else throws. Within a shared container,
		/// this element returns -1 when its index in Elements is equal to or greater than the
		/// other's, and 1 otherwise.
		/// </summary>
		public virtual int CompareZOrder(Element element)
		{
			if(element == null)
				throw new ArgumentNullException("element");
			if(Page == null)
				throw new Exception("This object must be on a page to get its Z-order");
			if(element.Page == null)
				throw new ArgumentException("Element must be on a page to get its Z-order", "element");
			if(Page != element.Page)
				throw new ArgumentException("Elements must be on the same page", "element");
			if(Container == element.Container)
			{
				if(Container.Elements.IndexOf(this) >= Container.Elements.IndexOf(element))
					return -1;
				else
					return 1;
			}

            // Records this element's index at each nesting level, climbing through containers that
            // are Elements and stopping at the first that is not, with Insert(0, …) so the list
            // reads outermost level first.
            Element element1 = this;
			ArrayList hierarchy1 = new ArrayList();
			IElementContainer container1;
			while(true)
			{
				container1 = element1.Container;
				hierarchy1.Insert(0, container1.Elements.IndexOf(element1));
				if(!(container1 is Element))
					break;
                element1 = (Element)container1;
			}

            Element element2 = element;
			ArrayList hierarchy2 = new ArrayList();
			IElementContainer container2;
			while(true)
			{
				container2 = element2.Container;
				hierarchy2.Insert(0, container2.Elements.IndexOf(element2));
				if(!(container2 is Element))
					break;
				element2 = (Element)container2;
			}

            // The first differing level decides with the same sign rule: paths [2, 0] and [1, 3]
            // differ at 2 versus 1, giving -1.
            int minCount = System.Math.Min(hierarchy1.Count, hierarchy2.Count);
            for (int i = 0; i < minCount; i++)
			{
				if((int)hierarchy1[i] < (int)hierarchy2[i])
					return 1;
				else if((int)hierarchy1[i] > (int)hierarchy2[i])
					return -1;
			}
			if(hierarchy1.Count == hierarchy2.Count)
				throw new Exception("Error in CompareZOrder algorithm"
					+ ", should not have reached this point");
			// When one path is a prefix of the other, the deeper element is the descendant; this
			// method returns -1 when this element is the descendant and 1 when it is the ancestor.
			if(hierarchy1.Count > minCount)
				return -1;
			else
				return 1;
		}

        [Description("Completes an object-specific context menu for a given context.")]
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context,
            IxdaLio.DrariRix.Geometry2D.Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
        {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
            // The filter is raised after the base has completed the menu, so handlers see and can
            // alter the items the base added.
            RaiseContextMenuFilter(this, activeObjects, context, interactiveLogicalLocation, menu);
        }
    }
	#endregion
}
