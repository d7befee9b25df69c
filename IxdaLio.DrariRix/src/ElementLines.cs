/*
 * Implements a polyline drawing element whose geometry is a Lines object. It keeps a
 * LinesControlPoint for each interior point of that geometry, so the first and last points never
 * get one. It stays in step through the geometry's CollectionChanging/CollectionChanged events,
 * which it hooks whenever a geometry is installed and unhooks before one is replaced or disposed.
 * CompleteContextMenu records the hit segment, location or control point in fields, and the click
 * handlers later read them to call PrimitiveElementFunctionality, so a menu must be built before
 * its items act. The element also converts to a polygon, serializes its geometry, and offers a
 * static helper that rounds right-angle corners into arcs.
 */
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
    // Represents elements with lines points shape.
    [Description("Polyline")]
    public class ElementLines : PolyPrimitiveElement, ITraversableHierarchicalObject
    {
        #region Private members
        /// <summary>
        /// Location for a new break point, in the coordinates produced by GetInvertedPoint; set by
        /// CompleteContextMenu and read by the "Add point" handler.
        /// </summary>
        private Point2D contextMenuBreakPointLocation;
        /// <summary>
        /// Control point under the cursor when the menu was built; the "Delete point" handler reads
        /// its connection index.
        /// </summary>
        private LinesControlPoint contextMenuControlPoint;
        /// <summary>
        /// Segment index under the cursor when the menu was built, or -1 when no segment has been
        /// hit.
        /// </summary>
        private int contextMenuLineIndex;
	    //the geometry of the element
        private Lines lines;
        /// <summary>
        /// Point count recorded when a Refresh without an element starts, so the Changed handler
        /// can skip rebuilding control points when the count did not change.
        /// </summary>
        private int pointsCountBeforeRefresh;
        #endregion Private members

        #region Constructors and destructors

        // Basic constructor.
        public ElementLines()
        {
            // Starts with no segment picked, so no segment index from an earlier menu is reused.
            contextMenuLineIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            this.lines = new Lines();
            HookInternalGeometryEvents();
        }

        // An overloaded constructor.
        public ElementLines(Lines lines)
        {
            contextMenuLineIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
            this.lines = lines;
            // Control points are built for the supplied geometry before its events are hooked, so
            // this initial build raises no element change events.
            UpdateLinesControlPoints();
            HookInternalGeometryEvents();
        }

        // Constructor used during deserialization.
        [Description("Constructor.")]
        protected ElementLines(StructuredDeserializationArchive archive)
            : base(archive)
        {
            // The geometry is not set here; DeserializeData reads it, then builds control points
            // and hooks events.
            contextMenuLineIndex = -1;
            contextMenuBreakPointLocation = Point2D.Empty;
        }

        #endregion Constructors and destructors

        #region Methods
        
        // Builds the element behavior.
        protected override ElementBehavior BuildBehavior()
        {
            ElementBehavior result = base.BuildBehavior();
            // Every element attribute is shown while the polyline is selected.
            result.ShowInSelectedState = ShowElementAttributes.All;
            return result;
        }

        // Builds a polyline rounded to the specified rounding radius.
        public static Polyspline BuildRoundedPolyline(Lines polyline, IMeasurementUnit rounding)
        {
            // Works only on segments whose rounded angle is a multiple of 90 degrees; other
            // segments are copied unchanged. For each corner between two axis-aligned segments
            // with different rounded angles, the radius is clamped to half of each adjoining
            // segment's length. For example, a radius of 10 between segments of length 30 and 12
            // becomes 6. The earlier segment is cut short by that radius and an arc is added, and
            // the later segment starts that far past the corner.
            Polyspline result = new Polyspline();
            if (!polyline.IsEmpty)
            {
                // A single segment has no corner, so it is returned as it is.
                if (polyline.LineCount == 1)
                {
                    result.AddToTail(polyline.GetLine(0));
                    return result;
                }
                for (int i = 0; i < polyline.LineCount; i++)
                {
                    Line line = polyline.GetLine(i);
                    Angle angle = line.Angle;
                    if (Math.Round(angle.Degree) % 90 != 0)
                    {
                        result.AddToTail(line);
                    }
                    else
                    {
                        Point2D startPoint = line.StartPoint;
                        Point2D endPoint = line.EndPoint;
                        if (i > 0)
                        {
                            Line previous = polyline.GetLine(i - 1);
                            Angle previousAngle = previous.Angle;
                            if (Math.Round(previousAngle.Degree) % 90 == 0 && Math.Round(previousAngle.Degree) != Math.Round(angle.Degree))
                            {
                                // This repeats the clamp used for the same pair of segments in the
                                // previous iteration, so this segment starts exactly where that
                                // iteration's arc ended.
                                MeasurementUnit newRounding = new MeasurementUnit(rounding.Value, rounding.UnitType);
                                // Clamping to half of each segment keeps the arcs at the two ends
                                // of a segment from overlapping.
                                if (newRounding > previous.Length / 2)
                                    newRounding = previous.Length / 2;
                                if (newRounding > line.Length / 2)
                                    newRounding = line.Length / 2;
                                // Move the start forward along this segment by the clamped radius,
                                // into the space taken by the arc that closes the previous corner;
                                // a corner of 2 pixels or less has no arc and keeps its point.
                                if (UnitPixel.ToPixel(newRounding).Value > 2)
                                {
                                    startPoint.X += newRounding * Math.Cos(angle.Radian);
                                    startPoint.Y += newRounding * Math.Sin(angle.Radian);
                                }
                            }
                        }
                        CircularArc arc = null;
                        // The last segment has no following corner, so its end point is never
                        // moved.
                        if (i < polyline.LineCount - 1)
                        {
                            Line next = polyline.GetLine(i + 1);
                            Angle nextAngle = next.Angle;
                            if (Math.Round(nextAngle.Degree) % 90 == 0 && Math.Round(nextAngle.Degree) != Math.Round(angle.Degree))
                            {
                                MeasurementUnit newRounding = new MeasurementUnit(rounding.Value, rounding.UnitType);
                                if (newRounding > next.Length / 2)
                                    newRounding = next.Length / 2;
                                if (newRounding > line.Length / 2)
                                    newRounding = line.Length / 2;
                                if (UnitPixel.ToPixel(newRounding).Value > 2)
                                {
                                    // Pulls this segment's end back from the corner by the radius,
                                    // along its own direction.
                                    endPoint.X -= newRounding * Math.Cos(angle.Radian);
                                    endPoint.Y -= newRounding * Math.Sin(angle.Radian);
                                    // The arc ends one radius along the next segment, measured
                                    // from that segment's start.
                                    Point2D startArcPoint = next.StartPoint;
                                    startArcPoint.X += newRounding * Math.Cos(nextAngle.Radian);
                                    startArcPoint.Y += newRounding * Math.Sin(nextAngle.Radian);
                                    // Builds a square of side twice the radius whose inscribed
                                    // circle passes through both arc ends. For example, with the
                                    // segment heading along +X into (0,0), the next heading along
                                    // +Y, and a radius r, the corners are (-2r,0) and (0,2r). The
                                    // circle is centred at (-r,r) and contains (-r,0) and (0,r).
                                    Rectangle2D rectangle = Rectangle2D.NormalizeRectangle(Rectangle2D.FromLTRB(endPoint.X - newRounding * Math.Cos(angle.Radian), endPoint.Y - newRounding * Math.Sin(angle.Radian), startArcPoint.X + newRounding * Math.Cos(nextAngle.Radian), startArcPoint.Y + newRounding * Math.Sin(nextAngle.Radian)));
                                    // The four branches pick, from the two directions' rounded
                                    // sine and cosine, which 45-degree point on the inscribed
                                    // circle lies between the arc ends; it stays 0 degrees when
                                    // none matches.
                                    Angle testAngle = Angle.Degree0;
                                    if (Math.Round(Math.Sin(angle.Radian)) == -1 && Math.Round(Math.Cos(nextAngle.Radian)) == 1 ||
                                        Math.Round(Math.Cos(angle.Radian)) == -1 && Math.Round(Math.Sin(nextAngle.Radian)) == 1)
                                    {
                                        testAngle = new Angle(225, AngleUnitType.Degree);
                                    }
                                    else if (Math.Round(Math.Cos(angle.Radian)) == 1 && Math.Round(Math.Sin(nextAngle.Radian)) == 1 ||
                                        Math.Round(Math.Sin(angle.Radian)) == -1 && Math.Round(Math.Cos(nextAngle.Radian)) == -1)
                                    {
                                        testAngle = new Angle(315, AngleUnitType.Degree);
                                    }
                                    else if (Math.Round(Math.Sin(angle.Radian)) == 1 && Math.Round(Math.Cos(nextAngle.Radian)) == -1 ||
                                        Math.Round(Math.Cos(angle.Radian)) == 1 && Math.Round(Math.Sin(nextAngle.Radian)) == -1)
                                    {
                                        testAngle = new Angle(45, AngleUnitType.Degree);
                                    }
                                    else if (Math.Round(Math.Cos(angle.Radian)) == -1 && Math.Round(Math.Sin(nextAngle.Radian)) == -1 ||
                                        Math.Round(Math.Sin(angle.Radian)) == 1 && Math.Round(Math.Cos(nextAngle.Radian)) == 1)
                                    {
                                        testAngle = new Angle(135, AngleUnitType.Degree);
                                    }
                                    // The third point fixes which of the two arcs through the end
                                    // points is used.
                                    arc = new CircularArc(endPoint, startArcPoint, Arc.CalculatePoint(testAngle, rectangle, line.GetUnitType()));
                                }
                            }
                        }
                        // The possibly shortened straight part goes first, followed by the arc
                        // that turns into the next segment, keeping the output in path order.
                        result.AddToTail(new Line(startPoint, endPoint));
                        if (arc != null)
                        {
                            result.AddToTail(arc);
                        }
                    }
                }
            }
            return result;
        }

        // Checks if the element can be converted to closed figure element
        public override bool CanConvertToClosedFigure()
        {
            // Besides the shared conversion check, a closed figure needs at least two segments;
            // ConvertToClosedFigure throws below that.
            if (!CanBeConverted())
            {
                return false;
            }
            return InternalLines.LineCount > 1;
        }

        // Checks if the element can be converted to open figure element
        public override bool CanConvertToOpenFigure()
        {
            return false;
        }

        // Completes the context menu associated with an element in the specified context.
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context,
            Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
            if (context == ContextMenuContext.Element)
            {
                // Own items are inserted from index 0, ahead of the items the base class added;
                // this flag decides whether a separator is needed between the two groups.
                bool hasBaseMenuItems = menu.MenuItems.Count > 0;
                int index = 0;
                // Point and segment items are offered only when the menu is built for exactly one
                // object.
                if (ContextMenuObjects.Count == 1)
                {
                    // Add context menu items for dealing with break points.
                    Point2D pagePoint = CoordinateConverter.WorldToPage(this, interactiveLogicalLocation);
                    // A control point under the cursor takes precedence, so segment items are not
                    // offered when a point is hit.
                    LinesControlPoint controlPoint = HitTestElementPoint(typeof(LinesControlPoint), pagePoint, true) as
                        LinesControlPoint;
                    if (controlPoint != null)
                    {
                        // InternalLines.Count counts points, so without the conversion check a
                        // point can be deleted only when more than three remain.
                        if (CanBeConverted() || InternalLines.Count > 3)
                        {
                            contextMenuControlPoint = controlPoint;
                            MenuItem menuItem = new MenuItem("Delete point", OnContextMenuDeleteControlPointItemClicked);
                            menu.MenuItems.Add(index, menuItem);
                            index++;
                        }
                    }
                    else
                    {
                        Point2D containerPoint = CoordinateConverter.WorldToContainer(this, interactiveLogicalLocation);
                        // Snaps the click to the nearest place on the outline within the default
                        // pad, so the new point lies on the line.
                        ConvertToClosestLocationOnGeometryOutline(ref containerPoint, GetDefaultHitTestPadSize());
                        containerPoint = GetInvertedPoint(containerPoint);
                        // The stored break location stays in the inverted container space, while
                        // hit testing needs page coordinates, so the point is transformed back.
                        pagePoint = CoordinateConverter.ContainerToPage(this, GetTransformedPoint(containerPoint));
                        int hitTestLineIndex = HitTestSection(pagePoint, GetDefaultHitTestPadSize());
                        if (hitTestLineIndex != -1)
                        {
                            contextMenuLineIndex = hitTestLineIndex;
                            contextMenuBreakPointLocation = containerPoint;
                            MenuItem menuItem = new MenuItem("Add point", OnContextMenuAddBreakPointItemClicked);
                            menu.MenuItems.Add(index, menuItem);
                            index++;
                            if (CanBeConverted())
                            {
                                // A segment can be deleted only when at least one other segment
                                // remains.
                                if (InternalLines.LineCount > 1)
                                {
                                    menuItem = new MenuItem("Delete line", OnContextMenuDeleteLineItemClicked);
                                    menu.MenuItems.Add(index, menuItem);
                                    index++;
                                }
                                menu.MenuItems.Add(index, new MenuItem("-"));
                                index++;
                                menuItem = new MenuItem("Line to cardinal curve", OnContextMenuLineToCardinalCurveItemClicked);
                                menu.MenuItems.Add(index, menuItem);
                                index++;
                                menuItem = new MenuItem("Line to Bezier curve", OnContextMenuLineToBezierCurveItemClicked);
                                menu.MenuItems.Add(index, menuItem);
                                index++;
                                menuItem = new MenuItem("Line to arc", OnContextMenuLineToArcItemClicked);
                                menu.MenuItems.Add(index, menuItem);
                                index++;
                            }
                        }
                    }
                }
                // The closing separator is added only if both this element and the base class
                // contributed items.
                if (hasBaseMenuItems && index > 0)
                {
                    menu.MenuItems.Add(index, new MenuItem("-"));
                }
            }
        }

        // Converts the element to the closed figure element
        public override Element ConvertToClosedFigure()
        {
            // Matches CanConvertToClosedFigure: a polygon needs at least two segments.
            if (InternalLines.LineCount < 2)
            {
                throw new NotSupportedException("Conversion to closed figure is not supported");
            }
            Element element = new ElementPolygon(InternalLines.ToPolygon());
            // Reads the polygon's own ShowInSelectedState and restores it after CopyInternalData,
            // so the copy leaves that setting unchanged.
            ShowElementAttributes showElementAttributes = element.Behavior.ShowInSelectedState;
            Element.CopyInternalData(this, element);
            element.Behavior.ShowInSelectedState = showElementAttributes;
            return element;
        }

        // Converts the element to the open figure element
        public override Element ConvertToOpenFigure()
        {
            throw new NotSupportedException("Conversion to open figure is not supported - element already represents open figure");
        }

        // Deserializes data for the element.
        [Description("Deserializes the data part for the element.")]
        protected override void DeserializeData(StructuredDeserializationArchive archive)
        {
            base.DeserializeData(archive);
            // The version and then the geometry object are read, in the same order SerializeData
            // writes them.
            archive.ReadVersion(1, 0, 0, 0);
            lines = archive.ReadObject() as Lines;
            // Control points are rebuilt for the new geometry and events hooked; the constructor
            // used for deserialization does neither.
            UpdateLinesControlPoints();
            HookInternalGeometryEvents();
        }

        // Draws the element's shape.
        protected internal override void DrawShape(IRenderEngine engine)
        {
            Rendering.DrawGeometryPrimitive(engine, InternalLines);
        }

        // Executes the actions assocoated with disposing resources owned by this element.
        protected override void ExecuteDispose()
        {
            // Unhooks before disposing, so the disposed geometry no longer calls this element's
            // handlers.
            UnhookInternalGeometryEvents();
            if (lines != null)
            {
                lines.Dispose();
                lines = null;
            }
            contextMenuControlPoint = null;
            base.ExecuteDispose();
        }

        // Determines if the specified Point2D is contained within internal lines
        public int HitTestSection(Point2D point)
        {
            // An empty pad means only direct hits count.
            return HitTestSection(point, MeasurementUnit.Empty);
        }

        // Determines if the specified Point2D is contained within internal lines
        // using the specified pad width
        public virtual int HitTestSection(Point2D point, IMeasurementUnit padWidth)
        {
            if (!InternalLines.IsEmpty)
            {
                // A miss on the whole element returns -1 before any segment is tested.
                if (!HitTest(point, padWidth))
                {
                    return -1;
                }
                // Segments are tested in order and the first hit wins, so where padded segments
                // overlap, the lower index is returned.
                for (int i = 0; i < InternalLines.LineCount; i++)
                {
                    Line line = InternalLines.GetLine(i);
                    // Each segment is tested in its transformed form, matching the space the point
                    // is given in.
                    IGeometryPrimitive geometry = GetTransformedGeometryPrimitive(line);
                    if (HitTestGeometryPrimitive(geometry, point, padWidth))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        // Hooks the requred events on the internal geometry.
        private void HookInternalGeometryEvents()
        {
            if (lines != null)
            {
                lines.CollectionChanging += OnInternalGeometryCollectionChanging;
                lines.CollectionChanged += OnInternalGeometryCollectionChanged;
            }
        }

        // Initializes the element's local points.
        protected override void InitializeCoordinates()
        {
            // Establish a default size for the element.
            Size2D size = GetDefaultElementSizeToInitializeCoordinates();
            // A default element is one horizontal segment from the origin to the default width.
            Lines newLines = new Lines();
            newLines.Add(Point2D.Empty);
            newLines.Add(new Point2D(size.Width, MeasurementUnit.Empty));
            // Assigning through the property builds control points and hooks events for the new
            // geometry.
            InternalLines = newLines;
        }

        // Handles the MenuItem Click event for the context menu Add control point item.
        [Description("Handles the MenuItem Click event for the context menu Add control point item.")]
        void OnContextMenuAddBreakPointItemClicked(object sender, EventArgs e)
        {
            // Uses the segment and location stored by CompleteContextMenu.
            PrimitiveElementFunctionality.BreakLine(this, contextMenuLineIndex, contextMenuBreakPointLocation, true);
        }

        // Handles the MenuItem Click event for the context menu Delete control point item.
        [Description("Handles the MenuItem Click event for the context menu Delete control point item.")]
        void OnContextMenuDeleteControlPointItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.DeletePoint(this, contextMenuControlPoint.LinesConnectionPointIndex, true);
        }

        // Handles the MenuItem Click event for the context menu Delete line item.
        [Description("Handles the MenuItem Click event for the context menu Delete line item.")]
        void OnContextMenuDeleteLineItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.DeleteLine(this, contextMenuLineIndex, true);
        }

        // Handles the MenuItem Click event for the context menu 'Line to arc' item.
        [Description("Handles the MenuItem Click event for the context menu 'Line to arc' item.")]
        void OnContextMenuLineToArcItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.ConvertToCircularArc(this, contextMenuLineIndex, true);
        }

        // Handles the MenuItem Click event for the context menu 'Line to Bezier curve' item.
        [Description("Handles the MenuItem Click event for the context menu 'Line to Bezier curve' item.")]
        void OnContextMenuLineToBezierCurveItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.ConvertToBezierCurve(this, contextMenuLineIndex, true);
        }

        // Handles the MenuItem Click event for the context menu 'Line to cardinal curve' item.
        [Description("Handles the MenuItem Click event for the context menu 'Line to cardinal curve' item.")]
        void OnContextMenuLineToCardinalCurveItemClicked(object sender, EventArgs e)
        {
            PrimitiveElementFunctionality.ConvertToCardinalCurve(this, contextMenuLineIndex, true);
        }

        // Handles the CollectionChanged event on the Lines component.
        protected virtual void OnInternalGeometryCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Control points and the transformed point cache are left alone while deserializing,
            // but change events are still raised below.
            if (!Deserializing)
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        // After a point is appended, the previous last point becomes interior and
                        // gets a control point. For example, going from 2 to 3 points adds a
                        // control point for index 1.
                        if (InternalLines.Count > 2)
                        {
                            ControlPoints.Add(new LinesControlPoint(InternalLines, InternalLines.Count - 2));
                        }
                        break;
                    case CollectionChangeAction.Remove:
                        // After a removal, the control point whose index equals the new last index
                        // is dropped. For example, going from 4 to 3 points with control points 1
                        // and 2 removes the one for 2.
                        for (int i = ControlPoints.Count - 1; i >= 0; i--)
                        {
                            if (ControlPoints[i] is LinesControlPoint)
                            {
                                LinesControlPoint controlPoint = (LinesControlPoint)ControlPoints[i];
                                if (controlPoint.LinesConnectionPointIndex == InternalLines.Count - 1)
                                {
                                    ControlPoints.Remove(controlPoint);
                                    break;
                                }
                            }
                        }
                        break;
                    case CollectionChangeAction.Refresh:
                        // A Refresh that names no element rebuilds control points only if the
                        // point count differs from the one recorded when the refresh started.
                        if (e.Element == null && pointsCountBeforeRefresh != InternalLines.Count)
                        {
                            UpdateLinesControlPoints();
                        }
                        break;
                    default:
                        // Any other action throws rather than leaving control points out of step.
                        throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action));
                }
                // The transformed points depend on the geometry, so the cached copy is dropped
                // after every handled change.
                Cache.Remove("LinesTransformedPoints");
            }
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("InternalLines");
            RaisePropertyChangedEvent("InternalGeometry");
        }

        // Handles the CollectionChanging event on the Lines component.
        protected virtual void OnInternalGeometryCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            // Changing events are raised in the reverse order of the changed events that follow.
            RaisePropertyChangingEvent("InternalGeometry");
            RaisePropertyChangingEvent("InternalLines");
            if (!Deserializing && e.Action == CollectionChangeAction.Refresh && e.Element == null)
            {
                // Stored so the matching Changed call can tell whether the refresh altered the
                // count.
                pointsCountBeforeRefresh = InternalLines.Count;
            }
            RaiseSizePositionChangingEvent();
        }

        // Serializes data for the element.
        [Description("Serializes the data part for the element.")]
        protected override void SerializeData(StructuredSerializationArchive archive)
        {
            base.SerializeData(archive);
            // The version is written before the geometry; DeserializeData reads them in this
            // order.
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(lines);
        }

        // Unhooks the events from internal lines.
        private void UnhookInternalGeometryEvents()
        {
            if (lines != null)
            {
                lines.CollectionChanging -= OnInternalGeometryCollectionChanging;
                lines.CollectionChanged -= OnInternalGeometryCollectionChanged;
            }
        }

        // Updates the control points collection adding any new points.
        protected virtual void UpdateLinesControlPoints()
        {
            // Control point events are unhooked during the rebuild and always rehooked in the
            // finally block.
            UnhookControlPointsEvents();
            // Set on the first real change, so notifications are delayed only when something is
            // changed and are released once in the finally block.
            bool abortAndComplete = false;
            try
            {
                int controlPointIndex = 0;
                // The loop walks backwards so that RemoveAt does not shift entries that are still
                // to be visited.
                for (int i = ControlPoints.Count - 1; i >= 0; i--)
                {
                    if (ControlPoints[i] is LinesControlPoint)
                    {
                        LinesControlPoint controlPoint = (LinesControlPoint)ControlPoints[i];
                        // A control point on the last point or beyond, or any control point when
                        // there is no geometry, is removed.
                        if (InternalLines == null || controlPoint.LinesConnectionPointIndex >= InternalLines.Count - 1)
                        {
                            if (!abortAndComplete)
                            {
                                ControlPoints.DelayCollectionChangedEvent(true, true);
                                abortAndComplete = true;
                            }
                            ControlPoints.RemoveAt(i);
                        }
                        else
                        {
                            // A kept control point may still refer to an earlier geometry object,
                            // so it is pointed at the current one.
                            if (controlPoint.Geometry != InternalLines)
                            {
                                if (!abortAndComplete)
                                {
                                    ControlPoints.DelayCollectionChangedEvent(true, true);
                                    abortAndComplete = true;
                                }
                                controlPoint.Geometry = InternalLines;
                            }
                            // Tracks the highest kept index, so only points above it get new
                            // control points.
                            if (controlPointIndex < controlPoint.LinesConnectionPointIndex)
                            {
                                controlPointIndex = controlPoint.LinesConnectionPointIndex;
                            }
                        }
                    }
                }
                if (InternalLines != null)
                {
                    // Adds control points from just above the highest kept index up to the
                    // second-to-last point. Index 0 is never added. For example, with 5 points and
                    // kept indices 1 and 2, only index 3 is added.
                    for (int i = controlPointIndex + 1; i < InternalLines.Count - 1; i++)
                    {
                        if (!abortAndComplete)
                        {
                            ControlPoints.DelayCollectionChangedEvent(true, true);
                            abortAndComplete = true;
                        }
                        ControlPoints.Add(new LinesControlPoint(InternalLines, i));
                    }
                }
            }
            finally
            {
                if (abortAndComplete)
                {
                    ControlPoints.DelayCollectionChangedEvent(false, true);
                }
                HookControlPointsEvents();
            }
        }
        #endregion Methods

        #region Properties

        // Gets a value indicating the friendly type name for the element.
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get
            {
                string result = "Polyline";
                string baseFriendlyTypeName = base.FriendlyTypeName;
                // The base name is used only when it differs from the class name; otherwise
                // "Polyline" is returned.
                if (baseFriendlyTypeName != GetType().Name)
                {
                    result = baseFriendlyTypeName;
                }
                return result;
            }
        }

        // Gets and sets the internal Lines geometry component.
        [Browsable(false)]
        [Hookable(false)]
        [Recordable(false)]
        protected internal override IGeometryPrimitive InternalGeometry
        {
            get { return InternalLines; }
            // A value that is not Lines becomes null, which the InternalLines setter rejects with
            // ArgumentNullException whenever a geometry is already set.
            set { InternalLines = value as Lines; }
        }

        // Gets or sets a component containing the internal geometry model.
        [Category("Size and location")]
        [Description("Collection of connected geometry lines.")]
        [MergableProperty(false)]
        [Recordable(true)]
        [Hookable(true)]
        [RecordingCollapsible(true)]
        protected internal Lines InternalLines
        {
            get { return lines; }
            set
            {
                // Assigning the same instance does nothing.
                if (lines != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("InternalGeometry");
                    RaisePropertyChangingEvent("InternalLines");
                    RaiseSizePositionChangingEvent();
                    Cache.Remove("LinesTransformedPoints");
                    // The old geometry's events are unhooked before the swap, so it no longer
                    // drives this element.
                    UnhookInternalGeometryEvents();
                    Lines oldLines = lines;
                    lines = value;
                    // Control points are rebuilt against the new geometry before its events are
                    // hooked.
                    UpdateLinesControlPoints();
                    HookInternalGeometryEvents();
                    if (oldLines != null)
                    {
                        // The old geometry is registered for disposal rather than disposed here,
                        // under the root when there is no proxy owner and otherwise under this
                        // element.
                        DisposableObjects.AddDisposableObject((ProxyOwner == null) ? Root : this, oldLines, false);
                    }
                    // Any geometry saved for scaling belonged to the old lines, so it is cleared.
                    SavedGeometryForScaling = null;
                    RaiseSizePositionChangedEvent();
                    RaisePropertyChangedEvent("InternalLines");
                    RaisePropertyChangedEvent("InternalGeometry");
                }
            }
        }

        // Gets a value indicating the type of shape.
        [Browsable(false)]
        public override ElementShapeType ShapeType
        {
            // A polyline is reported as one-dimensional.
            get { return ElementShapeType.OneDimensional; }
        }

        #endregion Properties
    }
}
