namespace IxdaLio.DrariRix
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;

    /// <summary>
    /// Represents a routing bridge control point.
    /// </summary>
    public sealed class RoutingBridgeControlPoint : ControlPoint, IGeometryControlPoint
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the RoutingBridgeControlPoint
        /// </summary>
        public RoutingBridgeControlPoint(int indexBridge, RoutingBridgeControlPointType type)
            : base(ElementPointPositionType.Custom)
        {
            // The preview has no offset applied yet, so the first DrawTool call always builds a
            // fresh proxy.
            proxyAppliedOffset = Size2D.Empty;
            this.indexBridge = indexBridge;
            this.type = type;

            // Middle handles sit on the bridge and drag the whole segment, while start and end
            // handles sit at its ends; the colour tells them apart.
            if (type == RoutingBridgeControlPointType.Middle)
            {
                FillColor = Color.LightBlue;
            }
            else
            {
                FillColor = Color.LightGreen;
            }

            // A new point begins with its rarely changed properties marked as not needing
            // serialization; Clone copies the flag from the source.
            rarelyModifiedPropertiesNeedSerialization = false;
        }

        #endregion

        #region Private Variables

        // variables
        private int indexBridge;

        private RoutingBridgeControlPointType type;

        /// <summary>
        /// This is the offset already baked into the proxy; the proxy is rebuilt only when a
        /// different offset arrives.
        /// </summary>
        private Size2D proxyAppliedOffset;

        /// <summary>
        /// This is a translucent clone of the owner that is shown while dragging. It exists only
        /// between the first DrawTool and EndInteractiveMove, and its Style is owned by this point
        /// and disposed with it.
        /// </summary>
        private ElementRoutingLine proxyElementForInteractiveMove;

        #endregion

        #region Properties

        #region Hookable Properties


        /// <summary>
        /// Gets the ControlPoint.
        /// </summary>
        [Hookable(false)]
        ControlPoint IGeometryControlPoint.ControlPoint
        {
            get { return this; }
        }


        /// <summary>
        /// Gets/sets the geometry of IGeometryControlPoint.
        /// </summary>
        [Hookable(false)]
        [Recordable(false)]
        IGeometryPrimitive IGeometryControlPoint.Geometry
        {
            // A bridge point has no geometry of its own, because its location always comes from
            // the owner's bridge line.
            get { return null; }
            set { }
        }


        /// <summary>
        /// Gets the size of the displayed control point.
        /// </summary>
        [Hookable(false)]
        protected override Size2D DisplaySize
        {
            get
            {
                int pixelSize;
                // Middle handles are drawn one pixel smaller than end handles, and both are sized
                // in device pixels so they keep a constant screen size at any zoom.
                if (Type == RoutingBridgeControlPointType.Middle)
                {
                    pixelSize = 4;
                }
                else
                {
                    pixelSize = 5;
                }
                return new Size2D((IMeasurementUnit)UnitPixel.FromPixel(pixelSize, UnitPixel.PrimaryOutputDeviceDpiX, MeasurementUnitType.Inch),
                                  (IMeasurementUnit)UnitPixel.FromPixel(pixelSize, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Inch));
            }
        }


        /// <summary>
        /// Indicates the cursor to display when the user hovers the mouse over the control
        /// point and the point is locked.
        /// </summary>
        [Hookable(false)]
        [Browsable(false)]
        public override Cursor HoveredCursor
        {
            get
            {
                if (Enabled)
                {
                    // A disabled point shows the No cursor only on hover; the clicked and dragged
                    // cursors ignore Enabled.
                    return ElementPointCursorHelper.GetHoverCursor(ComputeCursorIndex());
                }
                return Cursors.No;
            }
        }


        /// <summary>
        /// Indicates the cursor to display when the user clicks the mouse over the control
        /// point and the point is unlocked.
        /// </summary>
        [Hookable(false)]
        [Browsable(false)]
        public override Cursor ClickedCursor
        {
            get { return ElementPointCursorHelper.GetNormalCursor(ComputeCursorIndex()); }
        }


        /// <summary>
        /// Indicates the cursor to display when the user drags the mouse over the control
        /// point and the point is unlocked.
        /// </summary>
        [Hookable(false)]
        [Browsable(false)]
        public override Cursor DraggedCursor
        {
            get { return ElementPointCursorHelper.GetNormalCursor(ComputeCursorIndex()); }
        }


        #endregion

        #region Browsable Properties


        /// <summary>
        /// Gets the description of this control point.
        /// </summary>
        [Browsable(false)]
        public override string Description
        {
            get
            {
                if (Type == RoutingBridgeControlPointType.Middle)
                {
                    return "Routing bridge";
                }
                else
                {
                    return "Routing point";
                }
            }
        }


        /// <summary>
        /// Gets the bridge index.
        /// </summary>
        [Browsable(false)]
        public int IndexBridge
        {
            get { return indexBridge; }
        }


        /// <summary>
        /// Gets the bridge type.
        /// </summary>
        [Browsable(false)]
        public RoutingBridgeControlPointType Type
        {
            get { return type; }
        }


        #endregion

        #endregion

        #region Methods

        #region Overridden Methods


        /// <summary>
        /// Clones this RoutingBridgeControlPoint.
        /// </summary>
        /// <returns>A copy of this RoutingBridgeControlPoint.</returns>
        public override object Clone()
        {
            // The constructor resets the fill colour by type, so FillColor must be copied after
            // construction to keep a colour that ChangeIdentification swapped.
            RoutingBridgeControlPoint copy = new RoutingBridgeControlPoint(IndexBridge, Type);
            copy.FillColor = FillColor;
            copy.OutlineColor = OutlineColor;
            copy.ShapeSize = ShapeSize;
            copy.ShapeType = ShapeType;
            copy.Locked = Locked;
            copy.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;
            return copy;
        }


        /// <summary>
        /// Gets the custom element point location.
        /// </summary>
        /// <returns>The custom element point location.</returns>
        protected override Point2D GetCustomElementPointLocation()
        {
            // Owner is assumed to be an ElementRoutingLine; any other owner throws
            // InvalidCastException.
            ElementRoutingLine routingLine = (ElementRoutingLine)Owner;
            if (Type == RoutingBridgeControlPointType.Middle)
            {
                return routingLine.GetBridgeMiddlePoint(IndexBridge);
            }
            // Start and End handles share the bridge line at IndexBridge and differ only in which
            // end they report.
            Line bridgeLine = routingLine.GetBridgeLine(IndexBridge);
            if (Type == RoutingBridgeControlPointType.Start)
            {
                return bridgeLine.StartPoint;
            }
            return bridgeLine.EndPoint;
        }


        /// <summary>
        /// Determines the union of the given rectangle and this tool's rectangle.
        /// </summary>
        /// <param name="boundingRect">The rectangle with which to do the union.</param>
        /// <param name="offset">Interactive move offset in page coordinates.</param>
        /// <returns>The rectangle representing the union of the two rectangles.</returns>
        public override Rectangle2D GetToolBoundingRectangle(Rectangle2D boundingRect, Size2D offset)
        {
            if (Owner != null)
            {
                // Unlike DrawTool, this method never creates a proxy, so the preview area is added
                // to the bounds only once a drag has started drawing.
                if (proxyElementForInteractiveMove != null)
                {
                    // make sure the proxy element represents the current state of this tool and its parameters
                    if (proxyElementForInteractiveMove == null || offset != proxyAppliedOffset)
                    {
                        if (proxyElementForInteractiveMove != null)
                        {
                            proxyElementForInteractiveMove.Style.Dispose();
                            proxyElementForInteractiveMove.Dispose();
                        }

                        // The proxy is rebuilt from a fresh clone rather than offset again, so
                        // offsets never pile up across mouse moves. Each offset is relative to the
                        // drag start.
                        proxyElementForInteractiveMove = CreateProxyForInteractiveMove();

                        // An empty offset leaves the clone identical to the owner, so ApplyOffset
                        // and its normalization are skipped.
                        if (!offset.IsEmpty)
                        {
                            ApplyOffset(proxyElementForInteractiveMove, offset);
                        }

                        proxyAppliedOffset = offset;
                    }

                    // The render area is in the proxy's container coordinates, and it must be
                    // converted to page coordinates before it is joined with a page-space
                    // rectangle.
                    IGeometryPrimitive area = (IGeometryPrimitive)proxyElementForInteractiveMove.GetRenderArea(typeof(ElementPoint));
                    area = CoordinateConverter.ContainerToPage(proxyElementForInteractiveMove, area);
                    boundingRect.Union(area.Bounds);
                }
            }

            return boundingRect;
        }


        /// <summary>
        /// Draws an indication of this tool to be used for the mouse tool interaction.
        /// </summary>
        /// <param name="engine">The engine with which to draw.</param>
        /// <param name="offset">Interactive move offset in page coordinates.</param>
        public override void DrawTool(IRenderEngine engine, Size2D offset)
        {
            // make sure the proxy element represents the current state of this tool and its parameters
            if (proxyElementForInteractiveMove == null || offset != proxyAppliedOffset)
            {
                if (proxyElementForInteractiveMove != null)
                {
                    proxyElementForInteractiveMove.Style.Dispose();
                    proxyElementForInteractiveMove.Dispose();
                }

                proxyElementForInteractiveMove = CreateProxyForInteractiveMove();

                if (!offset.IsEmpty)
                {
                    ApplyOffset(proxyElementForInteractiveMove, offset);
                }

                proxyAppliedOffset = offset;
            }

            // Only the proxy is rendered; the real owner does not change until Move is called.
            proxyElementForInteractiveMove.Render(engine);
        }


        /// <summary>
        /// Handles the interactive move ending.
        /// </summary>
        public override void EndInteractiveMove()
        {
            if (proxyElementForInteractiveMove != null)
            {
                proxyElementForInteractiveMove.Style.Dispose();
                proxyElementForInteractiveMove.Dispose();
                // The reference is set to null so the next drag builds a new proxy instead of
                // using one whose Style is already disposed.
                proxyElementForInteractiveMove = null;
            }

            // The offset is reset together with the proxy, so a zero-offset draw in the next drag
            // still finds the proxy null and rebuilds it.
            proxyAppliedOffset = Size2D.Empty;

            base.EndInteractiveMove();
        }


        /// <summary>
        /// Adjusts the control point positions and other geometry of the owner element
        /// based on input size.
        /// This function is used to move a control point interactively.
        /// </summary>
        /// <param name="offset">Unrestricted offset to move the control point.</param>
        public override void Move(Size2D offset)
        {
            if (!offset.IsEmpty)
            {
                if (PositionType == ElementPointPositionType.Custom && Owner != null)
                {
                    // An owner that supports callbacks does the whole move itself, and none of the
                    // bridge logic below runs.
                    if (Owner.GetElementPointCallbackSupported(this))
                    {
                        Owner.MoveElementPointCallback(this, offset);
                        return;
                    }
                }

                ElementRoutingLine routingLine = (ElementRoutingLine)Owner;
                // The old bridge line is captured before the move so that its start point can find
                // the segment again afterwards.
                Line oldBridgeLine = routingLine.GetBridgeLine(IndexBridge);

                ApplyOffset(routingLine, offset);

                // routing points count may have changed as points may have been added or removed
                // or control point type/index may have been changed in the mean time

                // this removes the need to check if control point type/index is however changed
                // during next selection change
                if (Owner != null)
                {
                    // Change events are held back while indices are fixed, so listeners do not see
                    // the control points in a half-updated state.
                    routingLine.RoutingPoints.DelayCollectionChangedEvent(true, true);
                    try
                    {
                        bool needsFixing = false;
                        // Points may have been merged by normalization, leaving this index past
                        // the end.
                        if (routingLine.RoutingPoints.Count < IndexBridge)
                        {
                            needsFixing = true;
                        }
                        else
                        {
                            Line newBridgeLine = routingLine.GetBridgeLine(IndexBridge);
                            // The bridge at this index no longer passes through the old start
                            // point, so this handle now points at a different segment.
                            if (newBridgeLine != oldBridgeLine && !newBridgeLine.Contains(oldBridgeLine.StartPoint))
                            {
                                needsFixing = true;
                            }
                        }

                        if (needsFixing)
                        {
                            // The upper bound is <= Count because a line with n routing points has
                            // n+1 bridges, numbered 0..n.
                            for (int i = 0; i <= routingLine.RoutingPoints.Count; i++)
                            {
                                if (routingLine.GetBridgeLine(i).Contains(oldBridgeLine.StartPoint))
                                {
                                    // If no bridge contains the old start point, the
                                    // identification stays unchanged.
                                    ChangeIdentification(i, Type);
                                    break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        routingLine.RoutingPoints.DelayCollectionChangedEvent(false, true);
                    }
                }
            }
        }


        #endregion

        #region Private Methods


        /// <summary>
        /// Applies the specified offset to element.
        /// </summary>
        /// <param name="routingLine">The element.</param>
        /// <param name="offset">The offset.</param>
        private void ApplyOffset(ElementRoutingLine routingLine, Size2D offset)
        {
            // maintian angles if no geometry editing is allowed,
            // because it makes no sense to move points not realative to bridge line
            bool maintainAngles = !Owner.IsConnector ||
                (Owner.Container.RoutingEngine != null);

            // The offset must be applied before normalization; normalization can remove or merge
            // points and so shift the bridge indices.
            if (Type == RoutingBridgeControlPointType.Middle)
            {
                MoveAsMiddlePoint(routingLine, offset, maintainAngles);
            }
            else
            {
                MoveAsStartOrEndPoint(routingLine, offset, maintainAngles);
            }

            routingLine.NormalizeRoutingPoints();
        }


        /// <summary>
        /// Move a routing line Middle bridge control point as a middle point.
        /// </summary>
        /// <param name="routingLine">Routing line to move bridge for.</param>
        /// <param name="offset">How to move routing line bridge.</param>
        /// <param name="maintainAngles">Indicates whether to maintian angles.</param>
        private void MoveAsMiddlePoint(ElementRoutingLine routingLine, Size2D offset, bool maintainAngles)
        {
            if (maintainAngles)
            {
                // With angles kept, only the part of the drag across the segment counts. For a
                // horizontal bridge (0°) sin is 0 and cos is 1, so only the height is kept; for a
                // vertical bridge only the width is kept.
                Angle bridgeAngle = routingLine.GetBridgeLine(IndexBridge).Angle;
                offset = new Size2D(
                    offset.Width *
                    Math.Abs(Math.Sin(bridgeAngle.Radian)),
                    offset.Height *
                    Math.Abs(Math.Cos(bridgeAngle.Radian)));
            }

            // A drag exactly along the bridge projects to zero, and nothing moves.
            if (!offset.IsEmpty)
            {
                bool keepStart = true;
                bool keepEnd = true;

                // keep connected endpoints
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // shift allowes to "pull" free endpoints
                    keepStart = false;
                    keepEnd = false;
                }
                else
                {
                    // The first bridge touches the start plug. If the plug is connected, the end
                    // is not held, so the line can grow a new segment instead of tearing away from
                    // its connection.
                    if (IndexBridge == 0)
                    {
                        PlugPoint start = (Owner as ElementRoutingLine).GetPlugPoint(PlugPointType.Start);
                        if (start != null && start.ConnectedTo != null)
                        {
                            keepStart = false;
                        }
                    }

                    // The last bridge, at index Count, touches the end plug.
                    if (IndexBridge == routingLine.RoutingPoints.Count)
                    {
                        PlugPoint end = (Owner as ElementRoutingLine).GetPlugPoint(PlugPointType.End);
                        if (end != null && end.ConnectedTo != null)
                        {
                            keepEnd = false;
                        }
                    }
                }
                routingLine.MoveBridge(IndexBridge, (Point2D)offset, keepStart, keepEnd, maintainAngles);

                // ChangeIdentification is skipped when moving the preview proxy, because the
                // proxy's control points are not this point's siblings.
                if (routingLine == Owner)
                {
                    if (!keepStart || !keepEnd)
                    {
                        int newBridgeIndex = IndexBridge;
                        RoutingBridgeControlPointType newBridgeControlPointType = Type;
                        if (maintainAngles)
                        {
                            if (!keepStart)
                            {
                                // Freeing the start inserts two routing points before this bridge
                                // when angles are kept, so the dragged segment shifts up by two
                                // indices.
                                newBridgeIndex = IndexBridge + 2;
                            }
                            else
                            {
                                newBridgeIndex = IndexBridge;
                            }
                            newBridgeControlPointType = RoutingBridgeControlPointType.Middle;
                        }
                        else
                        {
                            // Without angles only one point is inserted, and the handle then
                            // follows the start of the next bridge.
                            newBridgeIndex = IndexBridge + 1;
                            newBridgeControlPointType = RoutingBridgeControlPointType.Start;
                        }
                        ChangeIdentification(newBridgeIndex, newBridgeControlPointType);
                    }
                }
            }
        }


        /// <summary>
        /// Move a routing line bridge control point as a Start or Endpoint.
        /// </summary>
        /// <param name="routingLine">Routing line to move bridge for.</param>
        /// <param name="offset">How to move routing line bridge.</param>
        /// <param name="maintainAngles">Indicates whether to maintian angles.</param>
        private void MoveAsStartOrEndPoint(ElementRoutingLine routingLine, Size2D offset, bool maintainAngles)
        {
            if (!maintainAngles)
            {
                if (Type == RoutingBridgeControlPointType.Start)
                {
                    // A Start handle at bridge i is routing point i-1. Bridge 0 would give index
                    // -1; how MoveRoutingPoint treats that is left to it.
                    routingLine.MoveRoutingPoint(IndexBridge - 1, (Point2D)offset);
                }

                if (Type == RoutingBridgeControlPointType.End)
                {
                    routingLine.MoveRoutingPoint(IndexBridge, (Point2D)offset);
                }

                return;
            }

            // A corner handle joins two bridges, index1 and index2, and each is moved across its
            // own direction so that right angles are kept.
            int index1 = IndexBridge - 1;
            int index2 = IndexBridge;

            if (Type == RoutingBridgeControlPointType.End)
            {
                // An End handle sits at the far end of the bridge, so both neighbouring bridges
                // are one index further on.
                index1 = index1 + 1;
                index2 = index2 + 1;
            }

            Angle bridgeAngle = routingLine.GetBridgeLine(index1).Angle;

            // move bridge first
            Size2D offset1 = new Size2D(
                    offset.Width *
                    Math.Abs(Math.Sin(bridgeAngle.Radian)),
                    offset.Height *
                    Math.Abs(Math.Cos(bridgeAngle.Radian)));

            // move the bridge
            if (!offset1.IsEmpty)
            {
                bool keepStart = true;

                // keep start if not in the task of pulling with shift key
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // shift allowes to "pull" free endpoints
                    keepStart = false;
                }
                else
                {
                    if (index1 == 0)
                    {
                        PlugPoint start = (Owner as ElementRoutingLine).GetPlugPoint(PlugPointType.Start);
                        if (start != null && start.ConnectedTo != null)
                        {
                            keepStart = false;
                        }
                    }
                }

                routingLine.MoveBridge(index1, (Point2D)offset1, keepStart, true, maintainAngles);

                // update control point identification
                if (!keepStart)
                {
                    if (routingLine == Owner)
                    {
                        // Two points were inserted before the corner, so this handle and the
                        // second bridge both move up by two.
                        ChangeIdentification(IndexBridge + 2, Type);
                    }

                    index2 = index2 + 2;
                }
            }

            // The angle of the second bridge is read only after the first move, because that move
            // may have changed its index and position.
            Angle bridgeAngle2 = routingLine.GetBridgeLine(index2).Angle;

            // second move
            Size2D offset2 = new Size2D(
                offset.Width *
                Math.Abs(Math.Sin(bridgeAngle2.Radian)),
                offset.Height *
                Math.Abs(Math.Cos(bridgeAngle2.Radian)));

            // move the second bridge
            if (!offset2.IsEmpty)
            {
                bool keepEnd = true;

                // keep end if not in the task of pulling with shift key
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // shift allowes to "pull" free endpoints
                    keepEnd = false;
                }
                else
                {
                    if (index2 == routingLine.RoutingPoints.Count)
                    {
                        PlugPoint end = (Owner as ElementRoutingLine).GetPlugPoint(PlugPointType.End);
                        if (end != null && end.ConnectedTo != null)
                        {
                            keepEnd = false;
                        }
                    }
                }

                // The start is always held here so the corner just placed by the first move stays
                // put.
                routingLine.MoveBridge(index2, (Point2D)offset2, true, keepEnd, maintainAngles);
            }
        }


        /// <summary>
        /// Computes the index of the cursor to use for this tool.
        /// </summary>
        private int ComputeCursorIndex()
        {
            if (Type != RoutingBridgeControlPointType.Middle)
            {
                // End handles always use cursor index 0; only middle handles get a direction-aware
                // resize cursor.
                return 0;
            }

            // in this case the for 22.5 degree cursors are used
            Angle angle = ((ElementRoutingLine)Owner).GetBridgeLine(IndexBridge).Angle + Angle.Degree90;
            if (((angle.Degree >= 0.0 && angle.Degree <= 22.5) ||
                 (angle.Degree >= 157.5 && angle.Degree <= 202.5) ||
                 (angle.Degree >= 337.5 && angle.Degree <= 360.0)))
            {
                return 3;
            }
            if (((angle.Degree >= 67.5 && angle.Degree <= 112.5) ||
                   (angle.Degree >= 247.5 && angle.Degree <= 292.5)))
            {
                return 2;
            }
            if (((angle.Degree >= 112.5 && angle.Degree <= 157.5) ||
                  (angle.Degree >= 292.5 && angle.Degree <= 337.5)))
            {
                return 4;
            }
            else
            {
                // The remaining sectors fall through to cursor 5. Boundary angles such as 22.5 go
                // to the first matching test.
                return 5;
            }
        }


        /// <summary>
        /// Creates a proxy element for interactive move.
        /// </summary>
        /// <returns>A proxy element to move.</returns>
        private ElementRoutingLine CreateProxyForInteractiveMove()
        {
            // The clone is cast to ElementRoutingLine, so the owner's Clone must return that type
            // or proxyElement becomes null.
            ElementRoutingLine proxyElement = Owner.Clone() as ElementRoutingLine;
            proxyElement.ProxyOwner = Owner;
            // The proxy gets its own Style derived from the owner's, so changing it for the
            // preview leaves the owner unchanged. The caller disposes this Style.
            Style proxyStyle = new Style("ProxyElementForMove", Owner.Style);

            // this style will draw dashed style outline
            proxyStyle.OutlineProperties.DashStyle =
                LineDashStyle.Dash;
            proxyStyle.OutlineProperties.Color =
                Element.FrameNormalColor;

            // reduce opacity by 50
            // remember we are using fill from the owner so we need a middle opacity
            Color col = proxyStyle.FillProperties.Color;
            // Alpha 128 is about half opacity, so the real element stays visible under the
            // preview. The colour's own alpha is replaced, not scaled.
            proxyStyle.FillProperties.Color =
                Color.FromArgb((int)128,
                (int)col.R, (int)col.G, (int)col.B);

            col = proxyStyle.FillProperties.EndColor;
            proxyStyle.FillProperties.EndColor =
                Color.FromArgb((int)128,
                (int)col.R, (int)col.G, (int)col.B);

            col = proxyStyle.TextProperties.Color;
            proxyStyle.TextProperties.Color =
                Color.FromArgb((int)128,
                (int)col.R, (int)col.G, (int)col.B);

            proxyElement.Style = proxyStyle;

            // Geometry handles are forced on so the preview shows where the points will end up.
            proxyElement.Behavior.ShowInNormalState |=
                ShowElementAttributes.GeometryControlPoints;
            return proxyElement;
        }


        /// <summary>
        /// Changes control point identification.
        /// </summary>
        private void ChangeIdentification(int indexBridge, RoutingBridgeControlPointType type)
        {
            // Control points are not recreated after a geometry change. Instead this point swaps
            // index and type with the sibling that already has the target identity, so each
            // identity stays unique.
            if (IndexBridge != indexBridge || Type != type)
            {
                // remove all control points that will be exchanged
                RoutingBridgeControlPoint lastExchanged = null;
                foreach (ControlPoint point in Owner.ControlPoints)
                {
                    if (point is RoutingBridgeControlPoint)
                    {
                        RoutingBridgeControlPoint bridgePoint = (RoutingBridgeControlPoint)point;
                        if (bridgePoint.IndexBridge == indexBridge && bridgePoint.Type == type)
                        {
                            lastExchanged = bridgePoint;
                            break;
                        }
                    }
                }

                // A type swap assumes the target sibling exists; lastExchanged being null here
                // would throw.
                if (Type != type)
                {
                    //Exchange types and styles
                    lastExchanged.type = this.type;
                    this.type = type;

                    Color swapColor = lastExchanged.FillColor;
                    lastExchanged.FillColor = FillColor;
                    // The colour follows the type, so colours are swapped along with it.
                    FillColor = swapColor;
                }
                // Change indexes
                if (lastExchanged != null)
                {
                    lastExchanged.indexBridge = this.indexBridge;
                    // With no sibling found, the index is kept unchanged and only a type change
                    // can have taken place.
                    this.indexBridge = indexBridge;
                }
            }
        }

        #endregion

        #endregion
    }
}
