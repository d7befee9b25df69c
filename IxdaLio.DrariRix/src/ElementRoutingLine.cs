/*
 * Draws a one-dimensional diagram line that runs from a start point, through a list of routing
 * points, to an end point. Reroute asks the container's routing engine for a route and stores it
 * in a Point2DCollection. That collection's change events keep the bridge control points, the
 * cached geometry and the automatic-reroute flag in step. Work is lazy: setters and transforms
 * only set NeedToReroute or NeedToUpdateInternalGeometry, and the RoutingPoints and
 * InternalGeometry getters carry out a pending reroute first and then rebuild the Lines primitive.
 * Direct edits to the points turn automatic rerouting off, while Move and Scale clear the field
 * around their own edits so the flag survives.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
    [Description("Routing line")]
    public class ElementRoutingLine : Element, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
    {
        /// <summary>
        /// End point in the element's local coordinates. It is read and written directly by
        /// transforms and serialization, bypassing the EndPoint setter's neighbour and reroute
        /// logic.
        /// </summary>
        private Point2D endPoint;
        /// <summary>
        /// Cached Lines (or subclass) primitive built by GenerateInternalGeometry. It is valid only
        /// while needToUpdateInternalGeometry is false.
        /// </summary>
        private IGeometryPrimitive internalGeometry;
        /// <summary>
        /// Set when a reroute was deferred, for example because the line was invisible.
        /// RerouteIfPendingWithoutRecording runs the deferred reroute the next time RoutingPoints
        /// or InternalGeometry is read.
        /// </summary>
        private bool needToReroute;
        private bool needToUpdateInternalGeometry;
        /// <summary>
        /// Records that a Reroute call already happened while the routing engine was paused.
        /// Further calls during the same pause return at once. It is reset when a call sees the
        /// engine unpaused or when the line is finalized into a container.
        /// </summary>
        private bool requestedRerouteDuringPause;
        private bool rerouteAutomatically;
        /// <summary>
        /// Re-entrancy guard around the collection rewrite in Reroute. It also tells
        /// OnRoutingPointsCollectionChanging that the edit came from routing and must not switch
        /// automatic rerouting off.
        /// </summary>
        private bool rerouting;
        private Point2DCollection routingPoints;
        private Point2D startPoint;

        /// <summary>
        /// Starts with automatic rerouting on and both dirty flags set. The first read of
        /// RoutingPoints or InternalGeometry therefore asks for a route and builds geometry.
        /// </summary>
        public ElementRoutingLine()
        {
            rerouteAutomatically = true;
            routingPoints = new Point2DCollection();
            needToReroute = true;
            needToUpdateInternalGeometry = true;
            startPoint = Point2D.Empty;
            endPoint = Point2D.Empty;
            HookRoutingPointsEvents();
        }

        /// <summary>
        /// Does not hook the collection events or set the start and end points.
        /// DeserializeObjectInfo reads the points, and DeserializeData replaces the collection and
        /// hooks it.
        /// </summary>
        [Description("Constructor.")]
        protected ElementRoutingLine(StructuredDeserializationArchive archive)
            : base(archive)
        {
            rerouteAutomatically = true;
            routingPoints = new Point2DCollection();
            needToReroute = true;
            needToUpdateInternalGeometry = true;
        }

        public ElementRoutingLine(Point2D startPoint, Point2D endPoint)
        {
            rerouteAutomatically = true;
            routingPoints = new Point2DCollection();
            needToReroute = true;
            needToUpdateInternalGeometry = true;
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            HookRoutingPointsEvents();
        }

        protected override ElementBehavior BuildBehavior()
        {
            ElementBehavior behavior = base.BuildBehavior();
            // The exclusive-or flips the ForRotation bit of the default one-dimensional selection
            // attributes. When the default set contains it, the rotation handle is hidden.
            behavior.ShowInSelectedState = Element.DefaultAttributesFor1DElementInSelectedState ^ ShowElementAttributes.ForRotation;
            behavior.ConnectorRouting = ConnectorRouting.RouteThrough;
            return behavior;
        }

        /// <summary>
        /// Order matters: GetPlugPoint maps Start to index 0 and End to index 1. Change events are
        /// delayed around the two adds so listeners get one notification.
        /// </summary>
        protected override PlugPointCollection BuildPlugPoints()
        {
            PlugPointCollection plugPoints = new PlugPointCollection(this);
            plugPoints.DelayCollectionChangedEvent(true, false);
            try
            {
                plugPoints.Add(new RoutingLinePlugPoint(PlugPointType.Start, ElementPointPositionType.StartPoint));
                plugPoints.Add(new RoutingLinePlugPoint(PlugPointType.End, ElementPointPositionType.EndPoint));
            }
            finally
            {
                plugPoints.DelayCollectionChangedEvent(false, false);
            }
            return plugPoints;
        }

        /// <summary>
        /// Builds a rounded polyline from the plain route. Geometry that is not Lines is returned
        /// unrounded. An absolute radius is converted from page to world units when the line is on
        /// a page. A relative radius is a percentage of the shorter side of the box spanned by the
        /// start and end points only. Example: start (0,0), end (100,40), relative 25 gives a 100
        /// by 40 box, width is greater, so radius = 40 × 0.25 = 10.
        /// </summary>
        protected IGeometryPrimitive BuildRoundedRoute(MeasurementUnitExtended roundingSettings)
        {
            IGeometryPrimitive geometry = InternalGeometry;
            Lines lines = geometry as Lines;
            if (lines == null)
            {
                return geometry;
            }

            IMeasurementUnit radius;
            if (roundingSettings.IsAbsoluteValue)
            {
                radius = (IMeasurementUnit)roundingSettings.AbsoluteValue;
                if (Page != null)
                {
                    radius = Page.PageToWorld(radius);
                }
            }
            else
            {
                Rectangle2D bounds = Rectangle2D.NormalizeRectangle(Rectangle2D.FromLTRB(
                    (IMeasurementUnit)StartPoint.X,
                    (IMeasurementUnit)StartPoint.Y,
                    (IMeasurementUnit)EndPoint.X,
                    (IMeasurementUnit)EndPoint.Y));
                double ratio = roundingSettings.RelativeValue.Value / 100d;
                if (bounds.Width > bounds.Height)
                {
                    radius = (IMeasurementUnit)(bounds.Height * ratio);
                }
                else
                {
                    radius = (IMeasurementUnit)(bounds.Width * ratio);
                }
            }

            // One cache entry per radius, so repeated draws at the same rounding reuse one
            // Polyspline. OnSizePositionChanged clears entries under this name when the line
            // moves.
            string cacheKey = "RoundedRoute_" + radius.ToString();
            if (Cache.Contains(cacheKey))
            {
                return (Polyspline)Cache[cacheKey];
            }

            Polyspline rounded = ElementLines.BuildRoundedPolyline(lines, radius);
            // The rounded result is given the element's unit type, which the UnitType getter
            // derives from the start and end points.
            rounded.SetUnitType(UnitType);
            Cache.Add(cacheKey, rounded, false);
            return rounded;
        }

        /// <summary>
        /// Copies the endpoints and the flag into the shallow copy. If this line still has a
        /// pending reroute, the copy routes itself and returns before copying any points or flags.
        /// Otherwise the copy gets a cloned collection through the RoutingPoints setter, so the two
        /// lines never share one collection and the copy's handlers and control points are set up.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            ElementRoutingLine copy = shallowCopy as ElementRoutingLine;
            if (copy == null)
            {
                return;
            }

            copy.startPoint = startPoint;
            copy.endPoint = endPoint;
            copy.rerouteAutomatically = RerouteAutomatically;
            if (NeedToReroute)
            {
                copy.Reroute(false);
                return;
            }
            // Clearing the copy's pending flag before assigning points keeps its RoutingPoints
            // getter from starting a reroute of its own.
            copy.NeedToReroute = false;
            copy.NeedToUpdateInternalGeometry = NeedToUpdateInternalGeometry;
            copy.RoutingPoints = (Point2DCollection)RoutingPoints.Clone();
        }

        /// <summary>
        /// Adds a checked "Reroute automatically" item only when every object the menu acts on is a
        /// routing line with the same flag value. A mixed selection shows no item, because one
        /// checked state could not describe it. When the base class already added items, a
        /// separator is inserted after this item, or at the top if no item was added.
        /// </summary>
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
        {
            base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
            if (context != ContextMenuContext.Element)
            {
                return;
            }

            bool hadItems = menu.MenuItems.Count > 0;
            int insertIndex = 0;
            bool allShareFlag = true;
            bool currentFlag = RerouteAutomatically;
            if (ContextMenuObjects.Count > 1)
            {
                foreach (object item in ContextMenuObjects)
                {
                    ElementRoutingLine line = item as ElementRoutingLine;
                    if (line == null || line.RerouteAutomatically != currentFlag)
                    {
                        allShareFlag = false;
                        break;
                    }
                }
            }

            if (allShareFlag)
            {
                System.Windows.Forms.MenuItem rerouteItem = new System.Windows.Forms.MenuItem("Reroute automatically", OnContextMenuRerouteAutomaticallyClicked);
                rerouteItem.Checked = currentFlag;
                menu.MenuItems.Add(insertIndex, rerouteItem);
                insertIndex++;
            }

            if (hadItems)
            {
                menu.MenuItems.Add(insertIndex, new System.Windows.Forms.MenuItem("-"));
            }
        }

        /// <summary>
        /// Dynamic connection points created along the line accept both input and output.
        /// </summary>
        protected override ConnectionPoint CreateDynamicConnectionPoint(Point2D point)
        {
            return new RoutingLineDynamicConnectionPoint(ConnectionPointType.InputOutput, this, point, true);
        }

        /// <summary>
        /// Reads the routing point collection written by SerializeData. The stored route is kept:
        /// needToReroute is cleared, so loading does not ask the engine again. Geometry is only
        /// marked dirty, and the bridge control points are rebuilt to match the loaded count.
        /// </summary>
        [Description("Deserializes the data part for the element.")]
        protected override void DeserializeData(StructuredDeserializationArchive archive)
        {
            base.DeserializeData(archive);
            archive.ReadVersion(1, 0, 0, 0);
            routingPoints = archive.ReadObject() as Point2DCollection;
            HookRoutingPointsEvents();
            needToReroute = false;
            needToUpdateInternalGeometry = true;
            UpdateRoutingControlPoints();
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion(1, 0, 0, 2);
            startPoint = DomSerializationHelper.ReadPoint2D(archive);
            endPoint = DomSerializationHelper.ReadPoint2D(archive);
            rerouteAutomatically = archive.ReadBoolean();
            if (version == DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                archive.ReadDouble();
            }
        }

        /// <summary>
        /// Uses the outline's Rounding setting. With no outline properties, or an empty rounding,
        /// the plain route is drawn; otherwise the rounded polyspline from BuildRoundedRoute is
        /// drawn.
        /// </summary>
        protected internal override void DrawShape(IRenderEngine engine)
        {
            IRenderGraphics graphics = engine.Graphics;
            MeasurementUnitExtended rounding = graphics.OutlineProperties == null
                ? MeasurementUnitExtended.Empty
                : graphics.OutlineProperties.Rounding;
            if (rounding.IsEmpty)
            {
                Rendering.DrawGeometryPrimitive(engine, InternalGeometry);
                return;
            }
            Rendering.DrawGeometryPrimitive(engine, BuildRoundedRoute(rounding));
        }

        protected override void ExecuteDispose()
        {
            // Handlers come off before the collection is disposed and released, so it no longer
            // refers back to this element.
            UnhookRoutingPointsEvents();
            if (routingPoints != null)
            {
                routingPoints.Dispose();
                routingPoints = null;
            }
            if (internalGeometry != null)
            {
                IDisposable disposable = internalGeometry as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                internalGeometry = null;
            }
            base.ExecuteDispose();
        }

        /// <summary>
        /// Produces start, then every routing point in order, then end: n routing points give n+2
        /// vertices and n+1 segments.
        /// </summary>
        protected virtual IGeometryPrimitive GenerateInternalGeometry()
        {
            Lines lines = new Lines();
            lines.Add(StartPoint);
            lines.AddRange(RoutingPoints);
            lines.Add(EndPoint);
            return lines;
        }

        /// <summary>
        /// Asks the engine for a constrained route with no limit, and falls back to an
        /// unconstrained route if that returns null. With no container, no engine or no route it
        /// returns an empty collection, never null. Reroute disposes the returned collection after
        /// copying from it.
        /// </summary>
        protected virtual Point2DCollection GenerateRoutingPoints()
        {
            Point2DCollection route = null;
            if (Container != null && Container.RoutingEngine != null)
            {
                route = Container.RoutingEngine.GetRoute(this, MaxLimit.NoLimit);
                if (route == null)
                {
                    route = Container.RoutingEngine.GetRouteWithoutConstraints(this);
                }
            }
            if (route == null)
            {
                route = new Point2DCollection();
            }
            return route;
        }

        /// <summary>
        /// A bridge is one segment of the polyline. With n routing points there are n+1 bridges, so
        /// valid indices are 0 through n inclusive.
        /// </summary>
        private void CheckBridgeIndex(int indexBridge)
        {
            if (indexBridge < 0 || indexBridge > RoutingPoints.Count)
            {
                throw new ArgumentOutOfRangeException("indexBridge", indexBridge, string.Format("Specified index must be in 0..{0} range", RoutingPoints.Count));
            }
        }

        /// <summary>
        /// Example with two routing points P0 and P1: bridge 0 is start→P0, bridge 1 is P0→P1 and
        /// bridge 2 is P1→end. With no routing points, index 0 is the whole start→end segment.
        /// </summary>
        public Line GetBridgeLine(int indexBridge)
        {
            CheckBridgeIndex(indexBridge);
            if (RoutingPoints.Count == 0)
            {
                return new Line(StartPoint, EndPoint);
            }
            if (indexBridge == 0)
            {
                return new Line(StartPoint, RoutingPoints[indexBridge]);
            }
            if (indexBridge == RoutingPoints.Count)
            {
                return new Line(RoutingPoints[indexBridge - 1], EndPoint);
            }
            return new Line(RoutingPoints[indexBridge - 1], RoutingPoints[indexBridge]);
        }

        public Point2D GetBridgeMiddlePoint(int indexBridge)
        {
            return GetBridgeLine(indexBridge).CenterPoint;
        }

        /// <summary>
        /// Carries out a pending reroute before measuring, so the bounds reflect the current route.
        /// Invisible lines keep the deferred state.
        /// </summary>
        public override Rectangle2D GetElementPointsBounds(Type elementPointType, bool onlyVisible, bool selected)
        {
            if (NeedToReroute && Visible)
            {
                Reroute(true);
            }
            return base.GetElementPointsBounds(elementPointType, onlyVisible, selected);
        }

        public PlugPoint GetPlugPoint(PlugPointType type)
        {
            switch (type)
            {
                case PlugPointType.Start:
                    return PlugPoints[0];
                case PlugPointType.End:
                    return PlugPoints[1];
                default:
                    throw new NotImplementedException(string.Format("Support for PlugPointType.{0} is not implemented", type));
            }
        }

        /// <summary>
        /// Returns a new array of points passed through GetTransformedPoint; the stored collection
        /// itself is not changed.
        /// </summary>
        public Point2D[] GetRoutingPoints()
        {
            Point2D[] points = new Point2D[RoutingPoints.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = GetTransformedPoint(RoutingPoints[i]);
            }
            return points;
        }

        public int GetRoutingPointsCount()
        {
            return RoutingPoints.Count;
        }

        private void HookRoutingPointsEvents()
        {
            if (routingPoints != null)
            {
                routingPoints.CollectionChanging += OnRoutingPointsCollectionChanging;
                routingPoints.CollectionChanged += OnRoutingPointsCollectionChanged;
            }
        }

        /// <summary>
        /// Tests each of the n+1 bridges, since the loop bound is inclusive of Count, and stops at
        /// the first segment the rectangle intersects. With no routing points only the start→end
        /// segment is tested.
        /// </summary>
        public bool IntersectsWith(Rectangle2D rect)
        {
            for (int i = 0; i <= RoutingPoints.Count; i++)
            {
                if (rect.IntersectsWith(GetBridgeLine(i)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A zero offset counts as success with no work. The offset goes through GetInvertedVector
        /// before it is applied. The field is cleared so TransformStartAndEndPoints only marks
        /// geometry dirty instead of rerouting. While the field is false, the collection-changing
        /// handler's attempt to turn the property off does nothing. Restoring the field directly,
        /// rather than through the property, avoids the reroute the setter would trigger.
        /// </summary>
        public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY)
        {
            if (offsetX.Value == 0d && offsetY.Value == 0d)
            {
                return true;
            }
            if (!CanMove(offsetX, offsetY))
            {
                return false;
            }

            Point2D vector = GetInvertedVector(new Point2D(offsetX, offsetY));
            bool wasRerouting = rerouteAutomatically;
            if (wasRerouting)
            {
                rerouteAutomatically = false;
            }
            try
            {
                TransformTranslate translate = new TransformTranslate((IMeasurementUnit)vector.X, (IMeasurementUnit)vector.Y);
                TransformRoutingPoints(translate);
                TransformStartAndEndPoints(translate);
            }
            finally
            {
                if (wasRerouting)
                {
                    rerouteAutomatically = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Offsets one routing point while the document's action recording is paused, so the change
        /// is not recorded as its own action. Recording is turned back on only if it was on before,
        /// even when the edit throws.
        /// </summary>
        private void OffsetRoutingPointWithoutRecording(int index, Point2D offset)
        {
            Document document = Document;
            bool pausedRecording = false;
            if (document != null && document.RecordingActions)
            {
                pausedRecording = true;
                document.RecordingActions = false;
            }
            try
            {
                Point2D point = RoutingPoints[index];
                point.Offset(offset);
                RoutingPoints[index] = point;
            }
            finally
            {
                if (pausedRecording)
                {
                    document.RecordingActions = true;
                }
            }
        }

        /// <summary>
        /// Moves one segment by the offset. With no routing points the only bridge is the whole
        /// line, so the whole element moves. For the first or last bridge, the adjacent routing
        /// point is moved without recording and the start or end point moves through its setter. An
        /// inner bridge moves both of its routing points, which keeps the segment's direction.
        /// </summary>
        protected void MoveBridge(int indexBridge, Point2D offset)
        {
            CheckBridgeIndex(indexBridge);
            if (offset.IsEmpty)
            {
                return;
            }
            if (RoutingPoints.Count == 0)
            {
                Move((IMeasurementUnit)offset.X, (IMeasurementUnit)offset.Y);
                return;
            }

            if (indexBridge == 0)
            {
                OffsetRoutingPointWithoutRecording(indexBridge, offset);
                Point2D start = StartPoint;
                start.Offset(offset);
                StartPoint = start;
                return;
            }

            if (indexBridge == RoutingPoints.Count)
            {
                OffsetRoutingPointWithoutRecording(indexBridge - 1, offset);
                Point2D end = EndPoint;
                end.Offset(offset);
                EndPoint = end;
                return;
            }

            Point2D point = RoutingPoints[indexBridge - 1];
            point.Offset(offset);
            RoutingPoints[indexBridge - 1] = point;
            point = RoutingPoints[indexBridge];
            point.Offset(offset);
            RoutingPoints[indexBridge] = point;
        }

        /// <summary>
        /// Moves a bridge when one or both of its ends must stay fixed, by inserting routing
        /// points. Without maintainAngles, a single point at the shifted midpoint is inserted and
        /// the segment bends into two. Example: bridge (0,0)–(100,0), offset (0,20) inserts
        /// (50,20).
        /// </summary>
        public void MoveBridge(int indexBridge, Point2D offset, bool canMoveBridgeStartPoint, bool canMoveBridgeEndPoint, bool maintainAngles)
        {
            CheckBridgeIndex(indexBridge);
            if (offset.IsEmpty)
            {
                return;
            }
            if (canMoveBridgeStartPoint && canMoveBridgeEndPoint)
            {
                MoveBridge(indexBridge, offset);
                return;
            }

            Line bridge = GetBridgeLine(indexBridge);
            Point2D middle = GetBridgeMiddlePoint(indexBridge);

            if (!maintainAngles)
            {
                Point2D moved = middle;
                moved.Offset(offset);
                RoutingPoints.Insert(indexBridge, moved);
                return;
            }

            // Both ends fixed: four points form a rectangular detour between the quarter points.
            // For bridge (0,0)–(100,0) and offset (0,20) the path becomes
            // (0,0)→(25,0)→(25,20)→(75,20)→(75,0)→(100,0).
            if (!canMoveBridgeStartPoint && !canMoveBridgeEndPoint)
            {
                Point2D firstQuarter = new Line(bridge.StartPoint, middle).CenterPoint;
                Point2D lastQuarter = new Line(middle, bridge.EndPoint).CenterPoint;
                RoutingPoints.Insert(indexBridge, firstQuarter);
                Point2D movedFirst = firstQuarter;
                movedFirst.Offset(offset);
                RoutingPoints.Insert(indexBridge + 1, movedFirst);
                Point2D movedLast = lastQuarter;
                movedLast.Offset(offset);
                RoutingPoints.Insert(indexBridge + 2, movedLast);
                RoutingPoints.Insert(indexBridge + 3, lastQuarter);
                return;
            }

            // Start fixed: the quarter point is inserted twice, and the bridge from the second
            // copy to the original bridge end is moved. Example: (0,0)–(100,0), offset (0,20)
            // gives (0,0)→(25,0)→(25,20)→(100,20).
            if (!canMoveBridgeStartPoint)
            {
                Point2D quarter = new Line(bridge.StartPoint, middle).CenterPoint;
                RoutingPoints.Insert(indexBridge, quarter);
                RoutingPoints.Insert(indexBridge + 1, quarter);
                MoveBridge(indexBridge + 2, offset);
                return;
            }

            // End fixed: the three-quarter point is inserted twice, and the bridge from the
            // original start to the first copy is moved. Example: (0,0)–(100,0), offset (0,20)
            // gives (0,20)→(75,20)→(75,0)→(100,0).
            Point2D endQuarter = new Line(middle, bridge.EndPoint).CenterPoint;
            RoutingPoints.Insert(indexBridge, endQuarter);
            RoutingPoints.Insert(indexBridge + 1, endQuarter);
            MoveBridge(indexBridge, offset);
        }

        /// <summary>
        /// Valid indices are 0..n-1, unlike bridge indices. The point is read, offset and written
        /// back through the indexer so the collection sees the change and raises its events.
        /// </summary>
        public void MoveRoutingPoint(int indexRoutingPoint, Point2D offset)
        {
            if (indexRoutingPoint < 0 || indexRoutingPoint >= RoutingPoints.Count)
            {
                throw new ArgumentOutOfRangeException("indexRoutingPoint", indexRoutingPoint, string.Format("Specified index must be in 0..{0} range", RoutingPoints.Count - 1));
            }
            if (!offset.IsEmpty)
            {
                Point2D point = RoutingPoints[indexRoutingPoint];
                point.Offset(offset);
                RoutingPoints[indexRoutingPoint] = point;
            }
        }

        /// <summary>
        /// Simplifies a hand-edited route in place. Change notifications are held back until the
        /// finally block releases them.
        /// </summary>
        protected internal void NormalizeRoutingPoints()
        {
            if (RoutingPoints.Count == 0)
            {
                return;
            }

            RoutingPoints.DelayCollectionChangedEvent(true, true);
            try
            {
                // Drop loops: any run of points that returns to an earlier location.
                for (int from = -1; from < RoutingPoints.Count; from++)
                {
                    // Index -1 stands for the start point and Count for the end point. Neither is
                    // ever removed, because the removal loop skips indices outside the collection.
                    // The scan from the far end finds the farthest repeat of fromPoint, so the
                    // largest loop goes first. Example: start (0,0), points (10,0),(10,10),(10,0),
                    // end (20,0). From index 0, the match is index 2. The neighbours (0,0) and
                    // (20,0) share Y, so no corner is kept and all three points are removed.
                    Point2D fromPoint = from == -1 ? StartPoint : RoutingPoints[from];
                    for (int to = RoutingPoints.Count; to > from; to--)
                    {
                        Point2D toPoint = to == RoutingPoints.Count ? EndPoint : RoutingPoints[to];
                        if (fromPoint != toPoint)
                        {
                            continue;
                        }

                        // When the points on either side of the loop differ in both X and Y,
                        // dropping every copy would leave a diagonal. One copy at index from is
                        // kept as the corner.
                        bool keepCorner = false;
                        if (from >= 0 && to < RoutingPoints.Count)
                        {
                            Point2D before = from == 0 ? StartPoint : RoutingPoints[from - 1];
                            Point2D after = to == RoutingPoints.Count - 1 ? EndPoint : RoutingPoints[to + 1];
                            keepCorner = before.X != after.X && before.Y != after.Y;
                        }

                        for (int index = to; index >= from + (keepCorner ? 1 : 0); index--)
                        {
                            if (index >= 0 && index < RoutingPoints.Count)
                            {
                                RoutingPoints.RemoveAt(index);
                            }
                        }
                        break;
                    }
                }

                // Drop points that lie on a straight horizontal or vertical run.
                int current = 0;
                // Only the neighbours are compared: a point is dropped whenever the points before
                // and after it share an X or a Y. After a removal the index stays put, so the
                // point that moved into that slot is checked against its new neighbours. Example:
                // start (0,0), point (5,0), end (10,0) removes the point.
                while (current < RoutingPoints.Count)
                {
                    Point2D previous = current == 0 ? StartPoint : RoutingPoints[current - 1];
                    Point2D next = current == RoutingPoints.Count - 1 ? EndPoint : RoutingPoints[current + 1];
                    if (previous.X == next.X || previous.Y == next.Y)
                    {
                        RoutingPoints.RemoveAt(current);
                    }
                    else
                    {
                        current++;
                    }
                }
            }
            finally
            {
                RoutingPoints.DelayCollectionChangedEvent(false, true);
            }
        }

        /// <summary>
        /// A new routing engine may route differently, so automatically routed lines reroute at
        /// once.
        /// </summary>
        protected override void OnContainerRoutingEngineChanged(IElementContainer container)
        {
            base.OnContainerRoutingEngineChanged(container);
            if (RerouteAutomatically)
            {
                Reroute(false);
            }
        }

        /// <summary>
        /// Toggles every selected line's flag. When several are selected, the toggles form one
        /// atomic action. Large selections are also wrapped in a container BeginUpdate/EndUpdate
        /// pair: more than 30 objects, or more than 10 that are also over half the container's
        /// elements. Example: 25 of 40 elements selected is more than 20 and more than 10, so the
        /// batch is used.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'Reroute automatically' item.")]
        private void OnContextMenuRerouteAutomaticallyClicked(object sender, EventArgs e)
        {
            Guid hostId = Guid.Empty;
            bool batchUpdate = false;
            bool multiple = ContextMenuObjects.Count > 1;
            if (multiple)
            {
                hostId = DiagramHostInstanceId;
                Actions.ActionUtility.RaiseStartAtomicActionEvent(hostId, "Change RerouteAutomatically", "Change RerouteAutomatically flag value");
                batchUpdate = ContextMenuObjects.Count > 30
                    || (ContextMenuObjects.Count > Container.Elements.Count / 2 && ContextMenuObjects.Count > 10);
                if (batchUpdate)
                {
                    Container.BeginUpdate(true, false, true);
                }
            }

            foreach (ElementRoutingLine line in ContextMenuObjects)
            {
                line.RerouteAutomatically = !line.RerouteAutomatically;
            }

            if (multiple)
            {
                if (batchUpdate)
                {
                    Container.EndUpdate(true, false, true);
                }
                Actions.ActionUtility.RaiseEndAtomicActionEvent(hostId, false);
            }
        }

        /// <summary>
        /// A line placed into a container reroutes if it is automatic. This is skipped while the
        /// container is deserializing or an undo or redo is running, so the existing points are
        /// kept. The pause marker is cleared afterwards so the next Reroute is not skipped.
        /// </summary>
        protected override bool OnFinalizeForContainer(IElementContainer container)
        {
            bool result = base.OnFinalizeForContainer(container);
            if (!container.Object.Deserializing)
            {
                bool undoingOrRedoing = Application != null
                    && (Application.CurrentInteractiveOperation == InteractiveOperation.Undo
                        || Application.CurrentInteractiveOperation == InteractiveOperation.Redo);
                if (!undoingOrRedoing && RerouteAutomatically)
                {
                    Reroute(false);
                }
            }
            requestedRerouteDuringPause = false;
            return result;
        }

        /// <summary>
        /// A new page scale changes world-space distances, so automatic lines ask for a new route
        /// unless loading.
        /// </summary>
        protected override void OnPageScaleChanged()
        {
            base.OnPageScaleChanged();
            if (!Deserializing && RerouteAutomatically)
            {
                Reroute(false);
            }
        }

        /// <summary>
        /// Reroute(false) only defers work while the line is hidden. When Visible changes and a
        /// reroute is pending, the route is computed before listeners see the change.
        /// </summary>
        protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)
        {
            if (!Deserializing && source == this && NeedToReroute && Visible && e.PropertyName == "Visible")
            {
                Reroute(true);
            }
            base.OnPropertyChanged(source, e);
        }

        /// <summary>
        /// Keeps bridge control points in step with the collection. On Add, a Middle point for
        /// bridge 0 is ensured, then Start and Middle points are added for bridge index Count.
        /// Example: the first added point yields Start 1 and Middle 1. On Remove, points for bridge
        /// Count+1, which no longer exists, are dropped. All of them go when no points remain and
        /// the endpoints coincide. A Refresh with no element rebuilds them all, and any other
        /// action throws.
        /// </summary>
        protected virtual void OnRoutingPointsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing)
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        bool hasFirstMiddle = false;
                        foreach (ControlPoint controlPoint in ControlPoints)
                        {
                            RoutingBridgeControlPoint bridgePoint = controlPoint as RoutingBridgeControlPoint;
                            if (bridgePoint != null && bridgePoint.IndexBridge == 0)
                            {
                                hasFirstMiddle = true;
                                break;
                            }
                        }
                        if (!hasFirstMiddle)
                        {
                            ControlPoints.Add(new RoutingBridgeControlPoint(0, RoutingBridgeControlPointType.Middle));
                        }
                        ControlPoints.Add(new RoutingBridgeControlPoint(RoutingPoints.Count, RoutingBridgeControlPointType.Start));
                        ControlPoints.Add(new RoutingBridgeControlPoint(RoutingPoints.Count, RoutingBridgeControlPointType.Middle));
                        break;

                    case CollectionChangeAction.Remove:
                        for (int i = ControlPoints.Count - 1; i >= 0; i--)
                        {
                            RoutingBridgeControlPoint bridgePoint = ControlPoints[i] as RoutingBridgeControlPoint;
                            if (bridgePoint != null
                                && (bridgePoint.IndexBridge == RoutingPoints.Count + 1 || (StartPoint == EndPoint && RoutingPoints.Count == 0)))
                            {
                                ControlPoints.Remove(bridgePoint);
                            }
                        }
                        break;

                    case CollectionChangeAction.Refresh:
                        if (e.Element == null)
                        {
                            UpdateRoutingControlPoints();
                        }
                        break;

                    default:
                        throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action));
                }
                NeedToUpdateInternalGeometry = true;
            }
            // Size, position and property events are raised even during deserialization; only the
            // control point and geometry upkeep is skipped then.
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("RoutingPoints");
        }

        /// <summary>
        /// Any edit other than a plain Refresh turns automatic rerouting off, so a hand-edited
        /// route stays as edited. Edits made while Rerouting is true, or during deserialization,
        /// leave the flag alone. MoveBridge, MoveRoutingPoint and UpdateNeighbourRoutingPoint all
        /// reach this handler through their collection edits.
        /// </summary>
        protected virtual void OnRoutingPointsCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            if (!Deserializing && !Rerouting)
            {
                if (e.Action != CollectionChangeAction.Refresh || e.Element != null)
                {
                    RerouteAutomatically = false;
                }
            }
            RaisePropertyChangingEvent("RoutingPoints");
            RaiseSizePositionChangingEvent();
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            if (!Deserializing)
            {
                Cache.Remove("RoundedRoute", true);
            }
            base.OnSizePositionChanged(e);
        }

        /// <summary>
        /// A change to the Rounding style alters the drawn outline, so the cached bounds, geometry
        /// and render area are dropped.
        /// </summary>
        protected override void OnStyleChanged(object sender, StylePropertyValueChangedEventArgs e)
        {
            if (!Deserializing && e.Source.Name == "Rounding")
            {
                Cache.Remove("Bounds", false);
                Cache.Remove("ElementGeometry", true);
                Cache.Remove("RenderArea", true);
            }
            base.OnStyleChanged(sender, e);
        }

        /// <summary>
        /// Control point handlers are detached while routing control points are removed, and
        /// reattached in the finally block. Iteration runs backwards so RemoveAt does not shift
        /// indices still to be visited. Change events are delayed only once the first removal
        /// actually happens.
        /// </summary>
        protected void RemoveAllRoutingControlPoints()
        {
            UnhookControlPointsEvents();
            bool delayed = false;
            try
            {
                for (int i = ControlPoints.Count - 1; i >= 0; i--)
                {
                    if (ControlPoints[i] is RoutingBridgeControlPoint)
                    {
                        if (!delayed)
                        {
                            ControlPoints.DelayCollectionChangedEvent(true, true);
                            delayed = true;
                        }
                        ControlPoints.RemoveAt(i);
                    }
                }
            }
            finally
            {
                if (delayed)
                {
                    ControlPoints.DelayCollectionChangedEvent(false, true);
                }
                HookControlPointsEvents();
            }
        }

        public void Reroute()
        {
            Reroute(true);
        }

        /// <summary>
        /// Refreshes the route from the engine. A call made during a reroute only clears the
        /// pending flag. While the engine is paused, only the first call goes on, and even that one
        /// does not replace the points. An invisible line defers unless forced. With no engine and
        /// no points there is nothing to ask, so only geometry and control points are refreshed.
        /// </summary>
        public virtual void Reroute(bool forceRerouting)
        {
            if (Rerouting)
            {
                NeedToReroute = false;
                return;
            }

            bool enginePaused = Container != null && Container.RoutingEngine != null && Container.RoutingEngine.IsPaused;
            if (requestedRerouteDuringPause && enginePaused)
            {
                return;
            }
            requestedRerouteDuringPause = enginePaused;

            if (!forceRerouting && !Visible)
            {
                NeedToReroute = true;
                return;
            }
            NeedToReroute = false;

            if ((Container == null || Container.RoutingEngine == null) && RoutingPoints.Count == 0)
            {
                RaiseSizePositionChangingEvent();
                NeedToUpdateInternalGeometry = true;
                RaiseSizePositionChangedEvent();
                UpdateRoutingControlPoints();
                return;
            }

            // Rerouting stays true across Clear and AddRange, so OnRoutingPointsCollectionChanging
            // does not take the rewrite for a manual edit and switch automatic routing off.
            Rerouting = true;
            using (Point2DCollection route = GenerateRoutingPoints())
            {
                if (!enginePaused)
                {
                    RoutingPoints.DelayCollectionChangedEvent(true, true);
                    RoutingPoints.Clear();
                    RoutingPoints.AddRange(route);
                    RoutingPoints.DelayCollectionChangedEvent(false, true);
                }
            }
            Rerouting = false;
        }

        /// <summary>
        /// Same pattern as Move: a scale of 1,1 succeeds with no work. The pivot goes through
        /// GetInvertedPoint, and the field is cleared so the scaled route is kept instead of being
        /// recomputed.
        /// </summary>
        public override bool Scale(float scaleX, float scaleY, Point2D point)
        {
            if (scaleX == 1f && scaleY == 1f)
            {
                return true;
            }
            if (!CanScale(scaleX, scaleY, point))
            {
                return false;
            }

            point = GetInvertedPoint(point);
            bool wasRerouting = rerouteAutomatically;
            if (wasRerouting)
            {
                rerouteAutomatically = false;
            }
            try
            {
                TransformScale scale = new TransformScale(scaleX, scaleY, point);
                TransformRoutingPoints(scale);
                TransformStartAndEndPoints(scale);
            }
            finally
            {
                if (wasRerouting)
                {
                    rerouteAutomatically = true;
                }
            }
            return true;
        }

        [Description("Serializes the data part for the element.")]
        protected override void SerializeData(StructuredSerializationArchive archive)
        {
            base.SerializeData(archive);
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(routingPoints);
        }

        /// <summary>
        /// Writes start, end and the flag in the order DeserializeObjectInfo reads them, under
        /// version 1.0.0.2. That version has no trailing double.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 2);
            DomSerializationHelper.WritePoint2D(archive, startPoint);
            DomSerializationHelper.WritePoint2D(archive, endPoint);
            archive.Write(rerouteAutomatically);
        }

        /// <summary>
        /// Applies one transform to every routing point through a queue built for the collection's
        /// unit type. It does not reroute; geometry is only marked dirty. An empty operation raises
        /// no events.
        /// </summary>
        protected virtual void TransformRoutingPoints(ITransformOperation operation)
        {
            if (operation.IsEmpty)
            {
                return;
            }
            RaiseSizePositionChangingEvent();
            using (TransformOperationQueue queue = new TransformOperationQueue(routingPoints.GetUnitType()))
            {
                queue.Enqueue(operation);
                RoutingPoints.Transform(queue);
            }
            NeedToUpdateInternalGeometry = true;
            RaiseSizePositionChangedEvent();
        }

        /// <summary>
        /// Transforms both endpoints by writing the fields directly, so UpdateNeighbourRoutingPoint
        /// does not run. Changing events go out for both points first, and the changed events come
        /// back in reverse order. Afterwards an automatic line reroutes, and a manual one only
        /// marks its geometry dirty.
        /// </summary>
        protected virtual void TransformStartAndEndPoints(ITransformOperation operation)
        {
            if (operation.IsEmpty)
            {
                return;
            }
            RaisePropertyChangingEvent("StartPoint");
            RaisePropertyChangingEvent("EndPoint");
            RaiseSizePositionChangingEvent();
            using (TransformOperationQueue queue = new TransformOperationQueue(startPoint.GetUnitType()))
            {
                queue.Enqueue(operation);
                startPoint = queue.TransformPoint(startPoint);
            }
            using (TransformOperationQueue queue = new TransformOperationQueue(EndPoint.GetUnitType()))
            {
                queue.Enqueue(operation);
                endPoint = queue.TransformPoint(endPoint);
            }
            if (RerouteAutomatically)
            {
                Reroute(false);
            }
            else
            {
                NeedToUpdateInternalGeometry = true;
            }
            RaiseSizePositionChangedEvent();
            RaisePropertyChangedEvent("EndPoint");
            RaisePropertyChangedEvent("StartPoint");
        }

        private void UnhookRoutingPointsEvents()
        {
            if (routingPoints != null)
            {
                routingPoints.CollectionChanging -= OnRoutingPointsCollectionChanging;
                routingPoints.CollectionChanged -= OnRoutingPointsCollectionChanged;
            }
        }

        /// <summary>
        /// Clears the dirty flag, then rebuilds. The old disposable geometry is handed to the
        /// DisposableObjects registry of Root, or of this element when a ProxyOwner is set, instead
        /// of being disposed on the spot.
        /// </summary>
        protected void UpdateInternalGeometry()
        {
            NeedToUpdateInternalGeometry = false;
            IDisposable oldGeometry = internalGeometry as IDisposable;
            if (oldGeometry != null)
            {
                DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, oldGeometry, false);
            }
            internalGeometry = GenerateInternalGeometry();
        }

        /// <summary>
        /// Called by the endpoint setters after a change, and only acts on manually routed lines;
        /// automatic lines reroute instead. Recording is paused so this follow-up edit is not
        /// recorded separately.
        /// </summary>
        internal void UpdateNeighbourRoutingPoint(PlugPointType plugPointType, Point2D oldPointLocation, Point2D newPointLocation)
        {
            if (RerouteAutomatically)
            {
                return;
            }

            Document document = Document;
            bool pausedRecording = false;
            if (document != null && document.RecordingActions)
            {
                pausedRecording = true;
                document.RecordingActions = false;
            }
            bool wasRerouting = rerouteAutomatically;
            if (wasRerouting)
            {
                rerouteAutomatically = false;
            }
            try
            {
                // Keeps the segment next to the moved endpoint axis-aligned. If the neighbour
                // shared the old X, its X shifts by the endpoint's X delta; otherwise, if it
                // shared the old Y, its Y shifts by the Y delta. Example: start (0,0)→(10,0) with
                // neighbour (0,50) gives neighbour (10,50). The route is then normalized.
                if (RoutingPoints.Count > 0)
                {
                    int neighbourIndex = plugPointType == PlugPointType.Start ? 0 : RoutingPoints.Count - 1;
                    Point2D neighbour = RoutingPoints[neighbourIndex];
                    if (neighbour != newPointLocation)
                    {
                        if (neighbour.X == oldPointLocation.X)
                        {
                            neighbour.Offset(new Point2D((IMeasurementUnit)(newPointLocation.X - oldPointLocation.X), (IMeasurementUnit)MeasurementUnit.Empty));
                            RoutingPoints[neighbourIndex] = neighbour;
                        }
                        else if (neighbour.Y == oldPointLocation.Y)
                        {
                            neighbour.Offset(new Point2D((IMeasurementUnit)MeasurementUnit.Empty, (IMeasurementUnit)(newPointLocation.Y - oldPointLocation.Y)));
                            RoutingPoints[neighbourIndex] = neighbour;
                        }
                    }
                    NormalizeRoutingPoints();
                }
                else if (StartPoint.X != EndPoint.X && StartPoint.Y != EndPoint.Y)
                {
                    RoutingPoints.Add(new Point2D((IMeasurementUnit)StartPoint.X, (IMeasurementUnit)EndPoint.Y));
                }
            }
            finally
            {
                if (wasRerouting)
                {
                    rerouteAutomatically = true;
                }
                if (pausedRecording)
                {
                    document.RecordingActions = true;
                }
            }
        }

        /// <summary>
        /// Reconciles bridge control points with the current point count. It removes those above
        /// index n, or all of them when the line has no points and zero length. It records the
        /// highest index still present and adds points for each missing index up to n. Example: n=2
        /// with only bridge 0 present adds Start 1, Middle 1, Start 2, Middle 2. Bridge 0 gets only
        /// a Middle point, as its start is the line's start point.
        /// </summary>
        protected virtual void UpdateRoutingControlPoints()
        {
            bool noControlPoints = ControlPoints.Count == 0;
            // Handlers are detached, and later reattached, only when control points existed on
            // entry.
            if (!noControlPoints)
            {
                UnhookControlPointsEvents();
            }
            bool delayed = false;
            try
            {
                int highestIndex = -1;
                for (int i = ControlPoints.Count - 1; i >= 0; i--)
                {
                    RoutingBridgeControlPoint bridgePoint = ControlPoints[i] as RoutingBridgeControlPoint;
                    if (bridgePoint == null)
                    {
                        continue;
                    }
                    if (bridgePoint.IndexBridge > RoutingPoints.Count || (RoutingPoints.Count == 0 && StartPoint == EndPoint))
                    {
                        if (!delayed)
                        {
                            ControlPoints.DelayCollectionChangedEvent(true, true);
                            delayed = true;
                        }
                        ControlPoints.RemoveAt(i);
                    }
                    else if (highestIndex < bridgePoint.IndexBridge)
                    {
                        highestIndex = bridgePoint.IndexBridge;
                    }
                }

                if (RoutingPoints.Count != 0 || StartPoint != EndPoint)
                {
                    for (int index = highestIndex + 1; index <= RoutingPoints.Count; index++)
                    {
                        if (!delayed)
                        {
                            ControlPoints.DelayCollectionChangedEvent(true, true);
                            delayed = true;
                        }
                        if (index > 0)
                        {
                            ControlPoints.Add(new RoutingBridgeControlPoint(index, RoutingBridgeControlPointType.Start));
                        }
                        ControlPoints.Add(new RoutingBridgeControlPoint(index, RoutingBridgeControlPointType.Middle));
                    }
                }
            }
            finally
            {
                if (delayed)
                {
                    ControlPoints.DelayCollectionChangedEvent(false, true);
                }
                if (!noControlPoints)
                {
                    HookControlPointsEvents();
                }
            }
        }

        /// <summary>
        /// The lazy reroute used by the RoutingPoints and InternalGeometry getters. It does nothing
        /// when the line is disposed or being disposed, when no reroute is pending, or when the
        /// line is hidden. Recording is paused so that reading a property never creates an undo
        /// action.
        /// </summary>
        private void RerouteIfPendingWithoutRecording()
        {
            if (Disposed || Disposing || !NeedToReroute || !Visible)
            {
                return;
            }
            Document document = Document;
            bool pausedRecording = false;
            if (document != null && document.RecordingActions)
            {
                pausedRecording = true;
                document.RecordingActions = false;
            }
            try
            {
                Reroute(true);
            }
            finally
            {
                if (pausedRecording)
                {
                    document.RecordingActions = true;
                }
            }
        }

        [Category("Behavior")]
        [ReadOnly(true)]
        [Description("The read-only set of flags that define built-in capabilities of this element.")]
        [Recordable(false)]
        public override ElementCapabilities Capabilities
        {
            get
            {
                // Rotation is not among these flags.
                return ElementCapabilities.CanChangeAspectRatio
                    | ElementCapabilities.CanChangeEndPoint
                    | ElementCapabilities.CanChangeHeight
                    | ElementCapabilities.CanChangeLocationX
                    | ElementCapabilities.CanChangeLocationY
                    | ElementCapabilities.CanChangePinPointOffsetX
                    | ElementCapabilities.CanChangePinPointOffsetY
                    | ElementCapabilities.CanChangeStartPoint
                    | ElementCapabilities.CanChangeWidth
                    | ElementCapabilities.CanCombine
                    | ElementCapabilities.CanConvert
                    | ElementCapabilities.CanEditText
                    | ElementCapabilities.CanGroup
                    | ElementCapabilities.CanSelect
                    | ElementCapabilities.CanShowContextMenu;
            }
        }

        [Recordable(true)]
        [Description("The coordinates of the routing line's end point.")]
        [Hookable(false)]
        [Browsable(true)]
        public override Point2D EndPoint
        {
            get { return endPoint; }
            // Equal values raise no events. The order is: changing events, store the value,
            // realign the neighbouring routing point for manual lines, then reroute or mark
            // geometry dirty, then changed events.
            set
            {
                if (endPoint == value)
                {
                    return;
                }
                RaisePropertyChangingEvent("EndPoint");
                RaiseSizePositionChangingEvent();
                Point2D oldEndPoint = endPoint;
                endPoint = value;
                UpdateNeighbourRoutingPoint(PlugPointType.End, oldEndPoint, endPoint);
                if (RerouteAutomatically)
                {
                    Reroute(false);
                }
                else
                {
                    NeedToUpdateInternalGeometry = true;
                }
                RaiseSizePositionChangedEvent();
                RaisePropertyChangedEvent("EndPoint");
            }
        }

        [Browsable(false)]
        public override string FriendlyTypeName
        {
            // Falls back to "RoutingLine" only when the base name is just the runtime type name.
            get
            {
                string baseName = base.FriendlyTypeName;
                return baseName != GetType().Name ? baseName : "RoutingLine";
            }
        }

        [Recordable(false)]
        [Hookable(false)]
        protected IGeometryPrimitive InternalGeometry
        {
            // Reading may reroute and rebuild. After disposal no rebuild happens, and whatever the
            // field holds is returned.
            get
            {
                RerouteIfPendingWithoutRecording();
                if (NeedToUpdateInternalGeometry && !Disposed && !Disposing)
                {
                    UpdateInternalGeometry();
                }
                return internalGeometry;
            }
        }

        /// <summary>
        /// Hidden from the property browser; the value is passed through to the base element
        /// unchanged.
        /// </summary>
        [Browsable(false)]
        public override Point2D Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        [Recordable(false)]
        protected bool NeedToReroute
        {
            get { return needToReroute; }
            set { needToReroute = value; }
        }

        [Recordable(false)]
        protected bool NeedToUpdateInternalGeometry
        {
            get { return needToUpdateInternalGeometry; }
            set { needToUpdateInternalGeometry = value; }
        }

        [Recordable(true)]
        [Description("Flag that specifies whether the internal geometry will automatically be regenerated each time there is an event that could result in rerouting of the connector.")]
        [Category("Behavior")]
        public bool RerouteAutomatically
        {
            get { return rerouteAutomatically; }
            set
            {
                if (rerouteAutomatically == value)
                {
                    return;
                }
                RaisePropertyChangingEvent("RerouteAutomatically");
                rerouteAutomatically = value;
                if (rerouteAutomatically)
                {
                    Reroute(false);
                }
                RaisePropertyChangedEvent("RerouteAutomatically");
            }
        }

        /// <summary>
        /// Raises property events on change, as a recordable property does. Reroute and the
        /// collection-changing handler use it as the guard against treating routing edits as manual
        /// ones.
        /// </summary>
        [Recordable(true)]
        protected internal bool Rerouting
        {
            get { return rerouting; }
            set
            {
                if (rerouting == value)
                {
                    return;
                }
                RaisePropertyChangingEvent("Rerouting");
                rerouting = value;
                RaisePropertyChangedEvent("Rerouting");
            }
        }

        [InvalidateOnChanging(true)]
        [Browsable(false)]
        [InvalidateOnChanged(true)]
        [Recordable(false)]
        [Hookable(true)]
        [MergableProperty(false)]
        protected internal Point2DCollection RoutingPoints
        {
            // Reading this may first run a pending reroute, so a read can change the collection's
            // contents.
            get
            {
                RerouteIfPendingWithoutRecording();
                return routingPoints;
            }
            // Rejects null. Old handlers are removed and control points are rebuilt against the
            // new collection before its handlers are attached. The old collection goes to the
            // DisposableObjects registry rather than being disposed at once.
            set
            {
                if (routingPoints == value)
                {
                    return;
                }
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                RaisePropertyChangingEvent("RoutingPoints");
                RaiseSizePositionChangingEvent();
                UnhookRoutingPointsEvents();
                Point2DCollection oldPoints = routingPoints;
                routingPoints = value;
                UpdateRoutingControlPoints();
                HookRoutingPointsEvents();
                if (oldPoints != null)
                {
                    DisposableObjects.AddDisposableObject(ProxyOwner == null ? Root : this, oldPoints, false);
                }
                NeedToUpdateInternalGeometry = true;
                RaiseSizePositionChangedEvent();
                RaisePropertyChangedEvent("RoutingPoints");
            }
        }

        [Browsable(false)]
        public override ElementShapeType ShapeType
        {
            get { return ElementShapeType.OneDimensional; }
        }

        /// <summary>
        /// Hidden from the property browser; the value is passed through to the base element
        /// unchanged.
        /// </summary>
        [Browsable(false)]
        public override Size2D Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }

        [Hookable(false)]
        [Recordable(true)]
        [Description("The coordinates of the routing line's start point.")]
        [Browsable(true)]
        public override Point2D StartPoint
        {
            get { return startPoint; }
            // Mirrors the EndPoint setter, realigning the first routing point instead of the last.
            set
            {
                if (startPoint == value)
                {
                    return;
                }
                RaisePropertyChangingEvent("StartPoint");
                RaiseSizePositionChangingEvent();
                Point2D oldStartPoint = startPoint;
                startPoint = value;
                UpdateNeighbourRoutingPoint(PlugPointType.Start, oldStartPoint, startPoint);
                if (RerouteAutomatically)
                {
                    Reroute(false);
                }
                else
                {
                    NeedToUpdateInternalGeometry = true;
                }
                RaiseSizePositionChangedEvent();
                RaisePropertyChangedEvent("StartPoint");
            }
        }

        public override MeasurementUnitType UnitType
        {
            // Derived from the start and end points' units only. Whether the two units are mixed
            // is computed but not used.
            get
            {
                bool isMixed;
                return new Line(startPoint, endPoint).GetUnitType(out isMixed);
            }
            // Only the base value and the start and end point fields take the new unit type here.
            set
            {
                RaisePropertyChangingEvent("UnitType");
                base.UnitType = value;
                startPoint.SetUnitType(value);
                endPoint.SetUnitType(value);
                RaisePropertyChangedEvent("UnitType");
            }
        }
    }
}
