/*
 * Hit-testing helpers for the page viewer control. They find the element point nearest a test
 * point, the element under a point, an element's on-screen area in pixels, and the mouse position
 * in page coordinates. Overloads that take a control-space Point turn it into page coordinates
 * using DpiX, DpiY, the page unit type and ControlToPage. They then fill in ElementPoint as the
 * default type and an empty exclusion collection, and end in one of two recursive container
 * searches, one ranged and one unranged. Both searches walk a container's elements and skip
 * elements that are detached, excluded, unselected or hidden. They use each element's point bounds
 * to skip elements that cannot beat the current best, and they recurse into nested containers. A
 * candidate whose bounds contain the test point ends the search at once. GetMouseTargetObjects
 * combines element and element point lookups at the mouse position.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Rendering;
using IxdaLio.ToolBox;
using IxdaLio.Utility;

namespace IxdaLio.DesktopHost
{
    public partial class PageViewer : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Pixel-space entry with no range: returns null when no page is loaded, otherwise searches
        /// every element point of the base ElementPoint type with nothing excluded.
        /// </summary>
        public ElementPoint GetClosestElementPoint(Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            if (Page == null)
            {
                return null;
            }

            // The pixel position is wrapped with the current DPI and the page's unit type, then
            // mapped by ControlToPage so it is in the same space as the page geometry the search
            // compares against.
            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(typeof(ElementPoint), testPoint2D, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        /// <summary>
        /// Page-space ranged overload that only supplies the default point type and an empty
        /// exclusion collection.
        /// </summary>
        public ElementPoint GetClosestElementPoint(Point2D testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            return GetClosestElementPoint(typeof(ElementPoint), testPoint, range, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        public ElementPoint GetClosestElementPoint(Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            return GetClosestElementPoint(typeof(ElementPoint), testPoint, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        public ElementPoint GetClosestElementPoint(Point testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(typeof(ElementPoint), testPoint2D, range, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        public ElementPoint GetClosestElementPoint(Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(typeof(ElementPoint), testPoint2D, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        /// <summary>
        /// Page-space overload for a specific point type; it passes an empty exclusion collection
        /// into the unranged chain.
        /// </summary>
        public ElementPoint GetClosestElementPoint(Type type, Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            return GetClosestElementPoint(type, testPoint, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        public ElementPoint GetClosestElementPoint(Type type, Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(type, testPoint2D, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        public ElementPoint GetClosestElementPoint(Point2D testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            return GetClosestElementPoint(typeof(ElementPoint), testPoint, range, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude); 
        }

        public ElementPoint GetClosestElementPoint(Point testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(typeof(ElementPoint), testPoint2D, range, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        public ElementPoint GetClosestElementPoint(Type type, Point2D testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            return GetClosestElementPoint(type, testPoint, range, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        /// <summary>
        /// End of the unranged overload chain: it starts the recursive search at the Page as the
        /// root container, or returns null when there is no page.
        /// </summary>
        public ElementPoint GetClosestElementPoint(Type type, Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            return GetClosestElementPointInContainer(Page, type, testPoint, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        public ElementPoint GetClosestElementPoint(Type type, Point testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(type, testPoint2D, range, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection());
        }

        public ElementPoint GetClosestElementPoint(Type type, Point testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(type, testPoint2D, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        /// <summary>
        /// End of the ranged overload chain: it starts the ranged recursive search at the Page, or
        /// returns null when there is no page.
        /// </summary>
        public ElementPoint GetClosestElementPoint(Type type, Point2D testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            return GetClosestElementPointInContainer(Page, type, testPoint, range, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        /// <summary>
        /// Pixel-space form with every option; it converts the point and then forwards to the
        /// page-space ranged overload.
        /// </summary>
        public ElementPoint GetClosestElementPoint(Type type, Point testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetClosestElementPoint(type, testPoint2D, range, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
        }

        /// <summary>
        /// Unranged recursive search. minDistance holds the best squared distance in inches found
        /// so far. Each element first gets a cheap lower bound: the squared distance from the test
        /// point to the box around its points. Only elements whose box is strictly closer than the
        /// current best are asked for their actual closest point. Throws when container or type is
        /// null.
        /// </summary>
        private ElementPoint GetClosestElementPointInContainer(IElementContainer container, Type type, Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            double minDistance = Double.MaxValue;
            ElementPoint closestElementPoint = null;

            // At page level the loop walks VisibleElements and turns off the per-element Visible
            // test. In a nested container every child is listed, so hidden children are filtered
            // out below.
            ICollection elements = container.Elements;
            bool testVisibleElementsOnly = true;
            if (container is Page)
            {
                elements = VisibleElements;
                testVisibleElementsOnly = false;
            }

            foreach (Element element in elements)
            {
                // Elements with no Page and elements in the exclusion set are never considered at
                // any depth, because the same exclusion collection is passed down the recursion.
                if (element.Page == null || elementsToExclude.Contains(element))
                {
                    continue;
                }

                // With the selected-only filter on, an unselected ElementContainer still passes
                // when HasSelectedElement is true, so selected children inside unselected groups
                // remain reachable through recursion.
                if (testOnlySelectedElements && element.Selected == false && !(element is ElementContainer && (element as ElementContainer).HasSelectedElement()))
                { 
                    continue;
                }

                if (testVisibleElementsOnly && element.Visible == false)
                {
                    continue;
                }

                bool testThisElement = false;
                // Double.MaxValue means no candidate has been found yet. It stays that way after
                // elements that returned no point, so each such element is tested fully with no
                // box bound.
                if (minDistance == Double.MaxValue)
                {
                    // first one tested so it is easy enough to get in
                    testThisElement = true;
                }
                else
                {
                    // The bounds from GetElementPointsBounds are compared in the element's
                    // container coordinates, so the page-space test point is converted into that
                    // space first.
                    Point2D testPointInContainer = CoordinateConverter.PageToContainer(element, testPoint);
                    Rectangle2D elementPointsBounds = element.GetElementPointsBounds(type, testOnlyVisibleElementPoints);

                    // The gap on each axis is the distance from the test point to the nearest
                    // edge. It stays MeasurementUnit.Empty when the point lies between the edges.
                    // Example: Left 2, Right 5 and X 7 give deltaX 2, while X 3 leaves it Empty.
                    MeasurementUnit deltaX = MeasurementUnit.Empty;
                    if (testPointInContainer.X < elementPointsBounds.Left)
                    {
                        deltaX = elementPointsBounds.Left - testPointInContainer.X;
                    }
                    else if (testPointInContainer.X > elementPointsBounds.Right)
                    {
                        deltaX = testPointInContainer.X - elementPointsBounds.Right;
                    }

                    MeasurementUnit deltaY = MeasurementUnit.Empty;
                    if (testPointInContainer.Y < elementPointsBounds.Top)
                    {
                        deltaY = elementPointsBounds.Top - testPointInContainer.Y;
                    }
                    else if (testPointInContainer.Y > elementPointsBounds.Bottom)
                    {
                        deltaY = testPointInContainer.Y - elementPointsBounds.Bottom;
                    }

                    // The gaps are scaled back to page size so this bound is measured the same way
                    // as the page-space distances stored in minDistance.
                    deltaX = (MeasurementUnit)CoordinateConverter.WorldToPage(element, deltaX);
                    deltaY = (MeasurementUnit)CoordinateConverter.WorldToPage(element, deltaY);

                    // Squared inches, with no square root taken. Example: gaps of 3 and 4 inches
                    // give 25, which is only tested further if the best so far is above 25.
                    double squaredDistance = deltaX.Inch * deltaX.Inch + deltaY.Inch * deltaY.Inch;
                    if (squaredDistance < minDistance)
                    {
                        testThisElement = true;
                    }
                }

                if (testThisElement)
                {
                    // The element returns its own closest point of the requested type. If that
                    // point's bounds, converted to page coordinates, contain the test point, it
                    // counts as a direct hit. The whole search returns at once, so the first hit
                    // in iteration order wins.
                    ElementPoint elementPoint = element.GetClosestElementPoint(type, testPoint, testOnlyVisibleElementPoints);
                    if (elementPoint != null)
                    {
                        IGeometryPrimitive g = elementPoint.Bounds;
                        if (CoordinateConverter.ContainerToPage(element, g).Contains(testPoint))
                        {
                            closestElementPoint = elementPoint;
                            minDistance = 0;

                            return closestElementPoint;
                        }

                        // Otherwise the point's location is converted to page coordinates. The
                        // squared length of the line from the test point to that location competes
                        // with the best so far.
                        Point2D closestPosition = elementPoint.Location;
                        closestPosition = CoordinateConverter.ContainerToPage(element, closestPosition);
                        MeasurementUnit d = new Line(testPoint, closestPosition).Length;
                        double squaredDistance = d.Inch*d.Inch;

                        if (squaredDistance < minDistance)
                        {
                            closestElementPoint = elementPoint;
                            minDistance = squaredDistance;
                        }
                    }

                    // Recursion runs for any container element that passed the box test, even when
                    // it returned no point of its own. Positions are converted through
                    // elementPoint.Owner, because the result may belong to a deeper descendant
                    // whose coordinate space differs from this element's.
                    if (element is IElementContainer)
                    {
                        elementPoint = GetClosestElementPointInContainer(element as IElementContainer, type, testPoint, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
                        if (elementPoint != null)
                        {
                            IGeometryPrimitive g = elementPoint.Bounds;
                            if (CoordinateConverter.ContainerToPage(elementPoint.Owner, g).Contains(testPoint))
                            {
                                closestElementPoint = elementPoint;
                                minDistance = 0;

                                return closestElementPoint;
                            }

                            Point2D closestPosition = elementPoint.Location;
                            closestPosition = CoordinateConverter.ContainerToPage(elementPoint.Owner, closestPosition);
                            MeasurementUnit d = new Line(testPoint, closestPosition).Length;
                            double squaredDistance = d.Inch*d.Inch;

                            if (squaredDistance < minDistance)
                            {
                                closestElementPoint = elementPoint;
                                minDistance = squaredDistance;
                            }
                        }
                    }

                }
            }

            return closestElementPoint;
        }

        /// <summary>
        /// Ranged recursive search. Candidates must lie within range of the test point, measured as
        /// squared inches against rangeSquare. A hit-testing grid narrows the element list when one
        /// exists. The distance to each point is reduced by its half-width, so larger points rank
        /// closer.
        /// </summary>
        private ElementPoint GetClosestElementPointInContainer(IElementContainer container, Type type, Point2D testPoint, MeasurementUnit range, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints, SimpleElementCollection elementsToExclude)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            double minDistance = Double.MaxValue;
            // Example: a range of 0.1 inch gives rangeSquare 0.01. MeasurementUnit.Empty ranges
            // from the mouse helpers go through the same formula.
            double rangeSquare = range.Inch * range.Inch;

            // The test point is taken from page to world coordinates. When the container is itself
            // an Element, it is then taken into that element's coordinates, matching the space of
            // its children's point bounds.
            Point2D testPointInContainer = Page.PageToWorld(testPoint);
            if (container is Element)
            {
                testPointInContainer = container.WorldToContainer(testPointInContainer);
            }
 
            // The search box is a square of side twice the range, centred on the test point.
            // Example: range 0.1 inch gives a 0.2 inch box. Its size is converted only from page
            // to world, not into the container's coordinates.
            Size2D pointSearchBoxSize = Page.PageToWorld(new Size2D((MeasurementUnit)(range * 2.0), (MeasurementUnit)(range * 2.0)));
            Rectangle2D pointSearchBox = Rectangle2D.FromCenter(testPointInContainer, pointSearchBoxSize);

            ElementPoint closestElementPoint = null;

            ICollection elements = null;
            // Candidate sources, in order: the page's HitTestingGrid queried with the page point
            // and range, else VisibleElements for the page, else a nested ElementContainer's grid,
            // else every child of the container.
            if (container is Page)
            {
                if ((container as Page).HitTestingGrid != null)
                {
                    elements = (container as Page).HitTestingGrid.GetElementsForHitTesting(testPoint, range);
                }
                else
                {
                    elements = VisibleElements;
                }
            }
            else if (container is ElementContainer && (container as ElementContainer).HitTestingGrid != null)
            {
                elements = (container as ElementContainer).HitTestingGrid.GetElementsForHitTesting(testPoint, range);
            }
            else
            {
                elements = container.Elements;
            }

            foreach (Element element in elements)
            {
                // Visibility is checked with IsVisible("Screen") for every candidate here,
                // including elements returned by the grid or VisibleElements.
                if (element.Page == null || elementsToExclude.Contains(element) || !element.IsVisible("Screen"))
                {
                    continue;
                }

                if (testOnlySelectedElements && element.Selected == false && !(element is ElementContainer && (element as ElementContainer).HasSelectedElement()))
                { 
                    continue;
                }

                Rectangle2D elementPointsBounds = element.GetElementPointsBounds(type, testOnlyVisibleElementPoints);
                // Quick rejection: the element is skipped unless its point bounds contain the test
                // point or overlap the search box.
                if (!elementPointsBounds.Contains(testPointInContainer) && !elementPointsBounds.IntersectsWith(pointSearchBox))
                {
                    continue;
                }

                // testPointInWorld comes from PageToContainer, the same conversion the unranged
                // search uses before it measures gaps against the bounds.
                Point2D testPointInWorld = CoordinateConverter.PageToContainer(element, testPoint);

                MeasurementUnit deltaX = MeasurementUnit.Empty;
                if (testPointInWorld.X < elementPointsBounds.Left)
                {
                    deltaX = elementPointsBounds.Left - testPointInWorld.X;
                }
                else if (testPointInWorld.X > elementPointsBounds.Right)
                {
                    deltaX = testPointInWorld.X - elementPointsBounds.Right;
                }

                MeasurementUnit deltaY = MeasurementUnit.Empty;
                if (testPointInWorld.Y < elementPointsBounds.Top)
                {
                    deltaY = elementPointsBounds.Top - testPointInWorld.Y;
                }
                else if (testPointInWorld.Y > elementPointsBounds.Bottom)
                {
                    deltaY = testPointInWorld.Y - elementPointsBounds.Bottom;
                }

                deltaX = (MeasurementUnit)CoordinateConverter.WorldToPage(element, deltaX);
                deltaY = (MeasurementUnit)CoordinateConverter.WorldToPage(element, deltaY);

                double squaredDistance = deltaX.Inch * deltaX.Inch + deltaY.Inch * deltaY.Inch;
                // Skip when even the box gap exceeds the range, or when it cannot beat the best.
                // Example: a range of 0.1 inch and a gap of 0.15 inch give 0.0225 > 0.01, so the
                // element is skipped.
                if (squaredDistance > rangeSquare || squaredDistance >= minDistance)
                {
                    continue;
                }

                ElementPoint elementPoint = element.GetClosestElementPoint(type, testPoint, testOnlyVisibleElementPoints);
                if (elementPoint != null)
                {
                    // Bounds are converted to page space before the containment test. The
                    // converted g is reused below for its width.
                    IGeometryPrimitive g = elementPoint.Bounds;
                    g = CoordinateConverter.ContainerToPage(element, g);
                    if (g.Contains(testPoint))
                    {
                        closestElementPoint = elementPoint;
                        minDistance = 0;

                        return closestElementPoint;
                    }

                    Point2D closestPosition = elementPoint.Location;
                    closestPosition = CoordinateConverter.ContainerToPage(element, closestPosition);
                    MeasurementUnit d = new Line(testPoint, closestPosition).Length;
                    // The distance is reduced by the square of half the point's page-space width.
                    // Example: a distance of 0.3 inch and a width of 0.2 inch give 0.09 - 0.01 =
                    // 0.08. The result can drop below zero, and it still ranks as closer than any
                    // positive value.
                    squaredDistance = d.Inch*d.Inch - g.Bounds.Width.Inch*g.Bounds.Width.Inch/4.0;

                    // An element's own point must satisfy both the range limit and beat the
                    // current best.
                    if (squaredDistance <= rangeSquare && squaredDistance < minDistance)
                    {
                        closestElementPoint = elementPoint;
                        minDistance = squaredDistance;
                    }
                }

                if (element is IElementContainer)
                {
                    // The recursive call uses the same range, filters and exclusions, and keeps
                    // its own best. Its result is then compared with this level's best.
                    elementPoint = GetClosestElementPointInContainer(element as IElementContainer, type, testPoint, range, testOnlySelectedElements, testOnlyVisibleElementPoints, elementsToExclude);
                    if (elementPoint != null)
                    {
                        IGeometryPrimitive g = elementPoint.Bounds;
                        g = CoordinateConverter.ContainerToPage(elementPoint.Owner, g);
                        if (g.Contains(testPoint))
                        {
                            closestElementPoint = elementPoint;
                            minDistance = 0;

                            return closestElementPoint;
                        }

                        Point2D closestPosition = elementPoint.Location;
                        closestPosition = CoordinateConverter.ContainerToPage(elementPoint.Owner, closestPosition);
                        MeasurementUnit d = new Line(testPoint, closestPosition).Length;
                        squaredDistance = d.Inch*d.Inch - g.Bounds.Width.Inch*g.Bounds.Width.Inch/4.0;

                        // Only compared against the best so far. The candidates the recursive call
                        // took from its own elements were already checked against the range there.
                        if (squaredDistance < minDistance)
                        {
                            closestElementPoint = elementPoint;
                            minDistance = squaredDistance;
                        }
                    }
                }
            }

            return closestElementPoint;
        }

        public Rectangle GetElementRenderArea(Element element)
        {
            return GetElementRenderArea(element, typeof(ElementPoint));
        }

        /// <summary>
        /// Pixel rectangle covering an element's render area. The area is moved from container to
        /// page coordinates and its bounds are taken. It is then mapped through PageToControl and
        /// turned into a float rectangle with the DPI. Edges are rounded outward and grown by one
        /// pixel per side. Example: left 10.3 and right 20.6 become 10 and 21, then 9 and 22.
        /// Throws on a null element.
        /// </summary>
        public Rectangle GetElementRenderArea(Element element, Type elementPointType)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            Rectangle2D renderArea = element.GetRenderArea(elementPointType);
            renderArea = CoordinateConverter.ContainerToPage(element, renderArea).Bounds;
            RectangleF controlArea = PageToControl(renderArea).ToRectangleF(DpiX, DpiY);

            Rectangle r = Rectangle.FromLTRB((int)Math.Floor(controlArea.Left), (int)Math.Floor(controlArea.Top), (int)Math.Ceiling(controlArea.Right), (int)Math.Ceiling(controlArea.Bottom));
            r.Inflate(1, 1);

            return r;
        }

        /// <summary>
        /// Reads the screen mouse position and converts it to client pixels. It uses millimetres as
        /// the unit when no page is loaded, then maps the point to page coordinates.
        /// </summary>
        public Point2D GetMousePagePosition()
        {
            Point p = System.Windows.Forms.Control.MousePosition;
            p = this.PointToClient(p);

            Point2D position = new Point2D(p, DpiX, DpiY, (Page != null) ? Page.PageUnitType : MeasurementUnitType.Millimeter);
            return ControlToPage(position);
        }

        /// <summary>
        /// When UsingVirtualMousePosition is true, VirtualMousePosition replaces the event
        /// coordinates.
        /// </summary>
        protected Point GetMousePositionForCurrentToolMouseEvent(MouseEventArgs e)
        {
            if (UsingVirtualMousePosition())
            {
                return VirtualMousePosition;
            }
            else
            {
                return new Point(e.X, e.Y);
            }
        }

        public Element GetMouseTargetElement()
        {
            return GetTargetElement(GetMousePagePosition());
        }

        public ElementPoint GetMouseTargetElementPoint(bool testOnlySelectedElements)
        { 
            // Uses an empty range and tests only visible element points.
            return GetTargetElementPoint(GetMousePagePosition(), MeasurementUnit.Empty, testOnlySelectedElements, true);
        }

        /// <summary>
        /// First looks only at points of selected elements. An ElementPinPoint result reports its
        /// owner as the element, calls Owner.GetCursor with both, and clears the point, so the
        /// final owner assignment is skipped. If nothing is found, it locates the element under the
        /// mouse and repeats the point search over all elements. In that repeat, siblings listed
        /// after the target in its container are excluded. Whenever a point is returned, element
        /// becomes its owner.
        /// </summary>
        protected void GetMouseTargetObjects(out Element element, out ElementPoint elementPoint, Type typeElementPoint, bool testOnlyVisibleElementPoints)
        {
            Point2D position = GetMousePagePosition();

            element = null;
            elementPoint = GetTargetElementPoint(typeElementPoint, position, MeasurementUnit.Empty, true, testOnlyVisibleElementPoints);

            if (elementPoint is ElementPinPoint)
            {
                element = elementPoint.Owner;
                Owner.GetCursor(element, elementPoint);

                elementPoint = null;
            }
            else if (elementPoint == null)
            {
                element = GetTargetElement(position, MeasurementUnit.Empty);
                if (element != null)
                {
                    SimpleElementCollection elementsToExclude = new SimpleElementCollection();
                    IElementContainer container = element.Container;
                    // Every sibling after the target in its container's Elements list is excluded.
                    // Example: for children [A, B, C] with target B, only C is excluded, so points
                    // of C cannot be chosen instead of B's.
                    for (int i = container.Elements.IndexOf(element) + 1; i < container.Elements.Count; ++i)
                    {
                        elementsToExclude.Add(container.Elements[i]);
                    }

                    elementPoint = GetTargetElementPoint(typeElementPoint, position, MeasurementUnit.Empty, false, testOnlyVisibleElementPoints, elementsToExclude);
                }
                else
                {
                    elementPoint = GetTargetElementPoint(typeElementPoint, position, MeasurementUnit.Empty, false, testOnlyVisibleElementPoints);
                }
            }

            if (elementPoint != null)
            {
                element = elementPoint.Owner;
            }
        }

        /// <summary>
        /// Converts the control's ElementPadWidth into page units for hit tests.
        /// </summary>
        public MeasurementUnit GetPadSizeForHitTesting()
        {
            return ControlToPage(ElementPadWidth);
        }

        /// <summary>
        /// Linear scan of suspectGluePoints that returns the first entry whose PlugPoint and
        /// StaticElement match with ==, or null when none match.
        /// </summary>
        protected SuspectGluePoint GetSuspectGluePoint(ElementPoint plugPoint, Element element)
        {
            foreach (SuspectGluePoint item in suspectGluePoints)
            {
                if (item.PlugPoint == plugPoint && item.StaticElement == element)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan, but matched on the plug point and the ConnectionPoint.
        /// </summary>
        protected SuspectGluePoint GetSuspectGluePoint(ElementPoint plugPoint, ElementPoint connectionPoint)
        {
            foreach (SuspectGluePoint item in suspectGluePoints)
            {
                if (item.PlugPoint == plugPoint && item.ConnectionPoint == connectionPoint)
                {
                    return item;
                }
            }

            return null;
        }

        public Element GetTargetElement(Point2D testPoint)
        {
            return GetTargetElement(testPoint, new SimpleElementCollection());
        }

        public Element GetTargetElement(Point testPoint)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetTargetElement(testPoint2D, new SimpleElementCollection());
        }

        public Element GetTargetElement(Point2D testPoint, IMeasurementUnit padWidth)
        {
            return GetTargetElement(testPoint, padWidth, new SimpleElementCollection());
        }

        /// <summary>
        /// When no pad width is given, the page-unit pad from GetPadSizeForHitTesting is used.
        /// </summary>
        public Element GetTargetElement(Point2D testPoint, SimpleElementCollection elementsToExclude)
        {
            MeasurementUnit padWidth = GetPadSizeForHitTesting();
            return GetTargetElement(testPoint, padWidth, elementsToExclude);
        }

        public Element GetTargetElement(Point testPoint, IMeasurementUnit padWidth)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetTargetElement(testPoint2D, padWidth, new SimpleElementCollection());
        }

        public Element GetTargetElement(Point testPoint, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            Point2D testPoint2D = new Point2D(testPoint, DpiX, DpiY, Page.PageUnitType);
            testPoint2D = ControlToPage(testPoint2D);

            return GetTargetElement(testPoint2D, elementsToExclude);
        }

        /// <summary>
        /// Root of the target-element chain: it searches from the Page through
        /// GetTargetElementInContainer, or returns null without a page.
        /// </summary>
        public Element GetTargetElement(Point2D testPoint, IMeasurementUnit padWidth, SimpleElementCollection elementsToExclude)
        {
            if (Page == null)
            {
                return null;
            }

            return GetTargetElementInContainer(Page, testPoint, padWidth, elementsToExclude);
        }
    }
}
