using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Media;
using System.Security.Permissions;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.ToolboxCore;
using IxdaLio.Utility;
using IxdaLio.Rendering;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// PageViewer Control
	/// </summary>
	public partial class PageViewer : UserControl
	{
        #region Generate Suspect Glue Points
        /// <summary>
        /// Generate suspect glue point.
        /// </summary>
        /// <param name="element">Target element.</param>
        /// <param name="interactiveOffset">Interactive offset.</param>
        /// <param name="elementsToExclude">Elements to exclude.</param>
        protected void GenerateSuspectGluePoints( Element element, Size2D interactiveOffset, SimpleElementCollection elementsToExclude )
        {
            // Both arguments are required. Nothing is marked when there is no page.
            if( element == null )
            {
                throw new ArgumentNullException( "element" );
            }
            if(elementsToExclude == null )
            {
                throw new ArgumentNullException( "elementsToExclude" );
            }
            if( this.Page != null )
            {
                // The bounds of the dragged element's connection points, in its container space.
                // An empty width or height means there are no such points, so this half is
                // skipped.
                Rectangle2D elementConnectionPointSetBounds = element.GetElementPointsBounds( typeof( ConnectionPoint ), true );
                if( !elementConnectionPointSetBounds.Width.IsEmpty && !elementConnectionPointSetBounds.Height.IsEmpty )
                {
                    // Converted to page space and shifted by the drag offset, so the test uses
                    // where the points will be, not where they are now.
                    elementConnectionPointSetBounds = CoordinateConverter.ContainerToPage( element, elementConnectionPointSetBounds ).Bounds;
                    elementConnectionPointSetBounds.Offset( (Point2D) interactiveOffset );

                    ICollection elementsVisible = this.VisibleElements;
                    if(  this.Page.HitTestingGrid != null )
                    {
                        // With a grid, only the elements near the moved point bounds are checked.
                        elementsVisible = this.Page.HitTestingGrid.GetElementsForHitTesting( elementConnectionPointSetBounds );
                    }

                    bool canConnect = false;
                    foreach( Element e in elementsVisible )
                    {
                        if( !elementsToExclude.Contains( e ) && element.IsVisible( "Screen" ) )
                        {
                            // Only free plug points can take a connection. Any one whose page
                            // bounds overlap the moved connection-point bounds is enough.
                            if( e.HasVisibleElementPoints( typeof( PlugPoint ), true ) || e.HasVisibleElementPoints( typeof( PlugPoint ), false ) )
                            {
                                foreach( PlugPoint pp in e.PlugPoints )
                                {
                                    if( pp.ConnectedTo == null )
                                    {
                                        Rectangle2D bounds = pp.Bounds;
                                        Rectangle2D ppBounds = CoordinateConverter.ContainerToPage( e, bounds ).Bounds;
                                        if( ppBounds.IntersectsWith( elementConnectionPointSetBounds ) )
                                        {
                                            canConnect = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Plug points inside a container's children are searched too when the
                            // container has none of its own that match.
                            if( !canConnect && e is IElementContainer )
                            {
                                canConnect = CheckForPlugPointsInContainer( e as IElementContainer, elementConnectionPointSetBounds, elementsToExclude );
                            }
                            if( canConnect )
                            {
                                break;
                            }
                        }
                    }

                    // Once any target is found, every connection point except dynamic ones is
                    // marked as a suspect glue point. Individual proximity is left to
                    // GenerateSuspectGluePoint.
                    if( canConnect )
                    {
                        foreach( ConnectionPoint cp in element.ConnectionPoints )
                        {
                            if( !( cp is DynamicConnectionPoint ) )
                            {
                                this.GenerateSuspectGluePoint( cp, interactiveOffset, elementsToExclude );
                            }
                        }
                    }
                }

                // The mirror case: the dragged element's plug points against other elements'
                // visible connection points.
                Rectangle2D elementPlugPointSetBounds = element.GetElementPointsBounds( typeof( PlugPoint ), true );
                if( !elementPlugPointSetBounds.Width.IsEmpty && !elementPlugPointSetBounds.Height.IsEmpty )
                {
                    elementPlugPointSetBounds = CoordinateConverter.ContainerToPage( element, elementPlugPointSetBounds ).Bounds;
                    elementPlugPointSetBounds.Offset( (Point2D) interactiveOffset );

                    ICollection elementsVisible = this.VisibleElements;
                    if( this.Page.HitTestingGrid != null )
                    {
                        elementsVisible = this.Page.HitTestingGrid.GetElementsForHitTesting( elementPlugPointSetBounds );
                    }

                    bool canConnect = false;
                    foreach( Element e in elementsVisible )
                    {
                        if( !elementsToExclude.Contains( e ) && element.IsVisible( "Screen" ) )
                        {
                            // An element that accepts dynamic glue can take a plug anywhere, so no
                            // point overlap is needed.
                            if( e.CanGlueDynamically() )
                            {
                                canConnect = true;
                                break;
                            }

                            if( e.HasVisibleElementPoints( typeof( ConnectionPoint ) ) )
                            {
                                foreach( ConnectionPoint cp in e.ConnectionPoints )
                                {
                                    if( cp.Visible )
                                    {
                                        Rectangle2D bounds = cp.Bounds;
                                        Rectangle2D cpBounds = CoordinateConverter.ContainerToPage( e, bounds ).Bounds;
                                        if( cpBounds.IntersectsWith( elementPlugPointSetBounds ) )
                                        {
                                            canConnect = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if( !canConnect && e is IElementContainer )
                            {
                                canConnect = CheckForConnectionPointsInContainer( e as IElementContainer, elementPlugPointSetBounds, elementsToExclude );
                            }
                            if( canConnect )
                            {
                                break;
                            }
                        }
                    }

                    // Every plug point of the element is marked once any target exists.
                    if( canConnect )
                    {
                        foreach( PlugPoint pp in element.PlugPoints )
                        {
                            this.GenerateSuspectGluePoint( pp, interactiveOffset, elementsToExclude );
                        }
                    }
                }
            }
        }
        #endregion

        #region Find the Closest Element
        /// <summary>
        /// Gets the closest element to a test point, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the Page coordinate system.</param>
        /// <returns>The closest element if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point2D testPoint )
        {
            // No exclusions and no range limit. This returns the nearest element anywhere on the
            // page.
            return GetClosestElement( testPoint, new SimpleElementCollection() );
        }
        /// <summary>
        /// Gets the closest element to a test point, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of this view.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point testPoint )
        {
            if( this.Page == null )
            {
                return null;
            }

            // Control pixels are converted to the page unit using the control's DPI, then mapped
            // from control to page coordinates.
            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            return GetClosestElement( testPointInPage, new SimpleElementCollection() );
        }
        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of the Page.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <returns>The closest element if nearby in the Page, and null otherwise.</returns>
        public Element GetClosestElement( Point2D testPoint, MeasurementUnit range )
        {
            MeasurementUnit distance;
            return GetClosestElement( testPoint, range, out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the Page coordinate system.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point2D testPoint, SimpleElementCollection elementsToExclude )
        {
            MeasurementUnit distance;
            return GetClosestElement( testPoint, elementsToExclude, out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of this view.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point testPoint, MeasurementUnit range )
        {
            if( this.Page == null )
            {
                return null;
            }

            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            return GetClosestElement( testPointInPage, range, new SimpleElementCollection() );
        }
        /// <summary>
        /// Gets the closest element to a test point, in inches.
        /// </summary>
        /// <param name="testPoint">Test point.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public  Element GetClosestElement( Point testPoint, SimpleElementCollection elementsToExclude )
        {
            if( this.Page == null )
            {
                return null;
            }
            MeasurementUnit distance;
            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            return this.GetClosestElement( testPointInPage, elementsToExclude, out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the Page coordinate system.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <param name="distance">The distance from the test point to the closest element, in inches.</param>
        /// <returns>The closest element if nearby in the Page, and null otherwise.</returns>
        public Element GetClosestElement( Point2D testPoint, MeasurementUnit range, out MeasurementUnit distance )
        {
            return GetClosestElement( testPoint, range, new SimpleElementCollection(), out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the Page coordinate system.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <returns>The closest element if nearby in the Page, and null otherwise.</returns>
        public Element GetClosestElement( Point2D testPoint, MeasurementUnit range, SimpleElementCollection elementsToExclude )
        {
            MeasurementUnit distance;
            return GetClosestElement( testPoint, range, elementsToExclude, out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the Page coordinate system.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <param name="distance">The distance from the test point to the closest element, in inches.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point2D testPoint, SimpleElementCollection elementsToExclude, out MeasurementUnit distance )
        {
            if( this.Page == null )
            {
                // With no page, the distance is Empty rather than MaxValue, unlike the
                // no-candidate result further down.
                distance = MeasurementUnit.Empty;
                return null;
            }

            double distanceSquared;
            distanceSquared = double.MaxValue;
            Element closestElement = null;


            for( int i=0; i < this.VisibleElements.Count; i++ )
            {
                Element e = this.VisibleElements[i];
                if( e.Page != null )
                {
                    if( elementsToExclude.Contains( e ) )
                    {
                        continue;
                    }

                    // A direct hit takes priority over the bounds-distance measure below: the
                    // point lies on the element, so its distance counts as zero.
                    if( e.HitTest( testPoint, MeasurementUnit.Empty ) )
                    {
                        closestElement = e;
                        if( closestElement is ElementContainer )
                        {
                            // Descend through nested containers until a non-container is hit, a
                            // locked container is reached, or no child is hit. A locked container
                            // is returned as a whole, so its children cannot be picked on their
                            // own.
                            while( closestElement is ElementContainer )
                            {
                                ElementContainer ec = (ElementContainer)closestElement;
                                if( ec.Locked )
                                {
                                    break;
                                }
                                closestElement = ec.HitTestContainedElement( testPoint, MeasurementUnit.Empty );
                                if( closestElement == null )
                                {
                                    // No child lies under the point, so the container itself is
                                    // the hit.
                                    closestElement = ec;
                                    break;
                                }
                                // An excluded child cancels the direct hit rather than falling
                                // back to its container, so the distance pass below still runs for
                                // this element.
                                if( elementsToExclude.Contains( closestElement ) )
                                {
                                    closestElement = null;
                                    break;
                                }
                            }
                        }
                        // A group is never returned as a direct hit. Clearing it leaves
                        // distanceSquared above zero, so the group is measured by distance below
                        // and, being a container, yields its nearest child instead.
                        if( closestElement is Group )
                        {
                            closestElement = null;
                        }
                        if( closestElement != null )
                        {
                            distanceSquared = 0.0;
                            // A hit on a leaf element is an exact match at distance zero, so the
                            // scan stops here; no later element can be closer.
                            i = this.VisibleElements.Count;
                            break;
                        }
                    }

                    // This runs only while no direct hit has been found. After a hit,
                    // distanceSquared is zero and the loop has already been left.
                    if( distanceSquared > 0.0 )
                    {
                        // Bounds are in the element's container coordinates, so the test point is
                        // brought into that space before the comparison.
                        Point2D testPtContainerCoordinates = CoordinateConverter.PageToContainer( e, testPoint );

                        Rectangle2D bounds = e.Bounds;
                        // dx and dy are the gaps from the point to the bounding rectangle on each
                        // axis, and zero where the point lies within that axis span. For example,
                        // a point 3 left of the box and 4 above it gives 3 and 4, a squared
                        // distance of 25, and a distance of 5.
                        MeasurementUnit dx = MeasurementUnit.Empty;
                        if( testPtContainerCoordinates.X < bounds.Left )
                        {
                            dx = bounds.Left - testPtContainerCoordinates.X;
                        }
                        else if( testPtContainerCoordinates.X > bounds.Right )
                        {
                            dx = testPtContainerCoordinates.X - bounds.Right;
                        }

                        MeasurementUnit dy = MeasurementUnit.Empty;
                        if( testPtContainerCoordinates.Y < bounds.Top )
                        {
                            dy = bounds.Top - testPtContainerCoordinates.Y;
                        }
                        else if( testPtContainerCoordinates.Y > bounds.Bottom )
                        {
                            dy = testPtContainerCoordinates.Y - bounds.Bottom;
                        }

                        // The gaps are converted to page measure so that elements at different
                        // nesting levels or scales compare in one unit, inches.
                        dx = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dx );
                        dy = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dy );
                        // Squared distances are compared to avoid a square root for each element.
                        // The root is taken once, at the end.
                        double distSquared = dx.Inch * dx.Inch + dy.Inch * dy.Inch;

                        if( distSquared < distanceSquared )
                        {
                            // A container is not returned itself. It is replaced by its nearest
                            // child, and that child's own distance must also beat the current
                            // best. A container with no eligible children contributes nothing.
                            if( e is IElementContainer )
                            {
                                MeasurementUnit containerToTestDistance;
                                Element childElement = GetClosestElementInContainer( e as IElementContainer, testPoint, elementsToExclude, out containerToTestDistance );
                                if( childElement != null )
                                {
                                    distSquared = containerToTestDistance.Inch * containerToTestDistance.Inch;
                                    if( distSquared < distanceSquared )
                                    {
                                        closestElement = childElement;
                                        distanceSquared = distSquared;
                                    }
                                }
                            }
                            else
                            {
                                closestElement = e;
                                distanceSquared = distSquared;
                            }
                        }
                    }
                }
            }
            if( closestElement != null )
            {
                distance = (MeasurementUnit)new UnitInch( Math.Sqrt( distanceSquared ) );
                return closestElement;
            }

            // With no candidate, the distance is reported as the maximum, so callers comparing
            // distances treat the result as infinitely far.
            distance = MeasurementUnit.MaxValue;
            return closestElement;
        }
        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of this view.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point testPoint, MeasurementUnit range, SimpleElementCollection elementsToExclude )
        {
            if( this.Page == null )
            {
                return null;
            }

            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            MeasurementUnit distance;
            return GetClosestElement( testPointInPage, range, elementsToExclude, out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of this view.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <param name="distance">The distance from the test point to the closest element, in inches.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point testPoint, MeasurementUnit range, out MeasurementUnit distance )
        {
            if( this.Page == null )
            {
                distance = MeasurementUnit.Empty;
                return null;
            }

            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            return GetClosestElement( testPointInPage, range, new SimpleElementCollection(), out distance );
        }
        /// <summary>
        /// Gets the closest element to a test point, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of this view.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <param name="distance">The distance from the test point to the closest element, in inches.</param>
        /// <returns>The closest element, if there is at least one in the Page.</returns>
        public Element GetClosestElement( Point testPoint, SimpleElementCollection elementsToExclude, out MeasurementUnit distance )
        {
            if( this.Page == null )
            {
                distance = MeasurementUnit.Empty;
                return null;
            }

            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            return GetClosestElement( testPointInPage, elementsToExclude, out distance );
        }

        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the Page coordinate system.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <param name="distance">The distance from the test point to the closest element, in inches.</param>
        /// <returns>The closest element if nearby in the Page, and null otherwise.</returns>
        public Element GetClosestElement(Point2D testPoint, MeasurementUnit range, SimpleElementCollection elementsToExclude, out MeasurementUnit distance)
        {
            if (this.Page == null)
            {
                distance = MeasurementUnit.Empty;
                return null;
            }

            double distanceSquared;
            distanceSquared = double.MaxValue;
            // Compared against squared distances in inches, so the range is squared once here. For
            // example, a range of 0.5 in gives 0.25.
            double rangeSquared = range.Inch * range.Inch;
            Point2D testPageToPageUnit = Page.PageToWorld(testPoint);
            // The search square is twice the range on each side, centred on the point. For
            // example, a range of 0.5 in gives a 1 in square in world units, used as a cheap
            // bounds pre-filter before exact distances are computed.
            Size2D sizeInPageUnit = Page.PageToWorld(new Size2D(range * 2, range * 2));
            Rectangle2D rectRange = Rectangle2D.FromCenter(testPageToPageUnit, sizeInPageUnit);
            Element closestElement = null;
            ICollection elementsForHitTesting = this.VisibleElements;
            if (this.Page.HitTestingGrid != null)
            {
                // When the page has a hit-testing grid, only the elements the grid returns for the
                // point and range are scanned, not every visible element.
                elementsForHitTesting = this.Page.HitTestingGrid.GetElementsForHitTesting(testPoint, range);
            }
            foreach (Element e in elementsForHitTesting)
            {
                if (e.Page != null )
                {
                    if( elementsToExclude.Contains( e ) || !e.IsVisible( "Screen" ) )
                    {
                        continue;
                    }

                    Rectangle2D boundsInPageUnit = e.Bounds;
                    // Elements whose bounds neither contain the point nor touch the range square
                    // cannot be within range, so they are skipped without hit testing.
                    if (boundsInPageUnit.Contains(testPageToPageUnit) || boundsInPageUnit.IntersectsWith(rectRange))
                    {
                        if (e.HitTest(testPoint, MeasurementUnit.Empty))
                        {
                            closestElement = e;
                            if (closestElement is ElementContainer)
                            {
                                // Descend through nested containers until a non-container is hit,
                                // a locked container is reached, or no child is hit. A locked
                                // container is returned as a whole, so its children cannot be
                                // picked on their own.
                                while (closestElement is ElementContainer)
                                {
                                    ElementContainer ec = (ElementContainer)closestElement;
                                    if (ec.Locked)
                                    {
                                        break;
                                    }
                                    closestElement = ec.HitTestContainedElement(testPoint, MeasurementUnit.Empty);
                                    if (closestElement == null)
                                    {
                                        closestElement = ec;
                                        break;
                                    }
                                    if (elementsToExclude.Contains(closestElement))
                                    {
                                        closestElement = null;
                                        break;
                                    }
                                }
                            }
                            // A group is never returned as a direct hit. Clearing it leaves
                            // distanceSquared above zero, so the group is measured by distance
                            // below and, being a container, yields its nearest child instead.
                            if (closestElement is Group)
                            {
                                closestElement = null;
                            }
                            if (closestElement != null)
                            {
                                distanceSquared = 0.0;
                                // A direct hit means distance zero, which no other element can
                                // beat, so the scan ends with this element.
                                break;
                            }
                        }

                        if (distanceSquared > 0.0)
                        {
                            Point2D testPtContainerCoordinates = CoordinateConverter.PageToContainer(e, testPoint);

                            Rectangle2D bounds = boundsInPageUnit;
                            MeasurementUnit dx = MeasurementUnit.Empty;
                            if (testPtContainerCoordinates.X < bounds.Left)
                            {
                                dx = bounds.Left - testPtContainerCoordinates.X;
                            }
                            else if (testPtContainerCoordinates.X > bounds.Right)
                            {
                                dx = testPtContainerCoordinates.X - bounds.Right;
                            }

                            MeasurementUnit dy = MeasurementUnit.Empty;
                            if (testPtContainerCoordinates.Y < bounds.Top)
                            {
                                dy = bounds.Top - testPtContainerCoordinates.Y;
                            }
                            else if (testPtContainerCoordinates.Y > bounds.Bottom)
                            {
                                dy = testPtContainerCoordinates.Y - bounds.Bottom;
                            }

                            dx = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dx );
                            dy = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dy );
                            double distSquared = dx.Inch * dx.Inch + dy.Inch * dy.Inch;

                            // Candidates must lie within range (inclusive) and beat the current
                            // best. A distance exactly equal to the range still qualifies.
                            if (distSquared <= rangeSquared && distSquared < distanceSquared)
                            {
                                // A container is not returned itself. It is replaced by its
                                // nearest child, and that child's own distance must also beat the
                                // current best. A container with no eligible children contributes
                                // nothing.
                                if (e is IElementContainer)
                                {
                                    MeasurementUnit containerToTestDistance;
                                    Element childElement = GetClosestElementInContainer( e as IElementContainer, testPoint, range, elementsToExclude, out containerToTestDistance );
                                    if( childElement != null )
                                    {
                                        distSquared = containerToTestDistance.Inch * containerToTestDistance.Inch;
                                        if( distSquared < distanceSquared )
                                        {
                                            closestElement = childElement;
                                            distanceSquared = distSquared;
                                        }
                                    }
                                }
                                else
                                {
                                    closestElement = e;
                                    distanceSquared = distSquared;
                                }
                            }
                        }
                    }
                }
            }

            if (closestElement != null)
            {
                distance = (MeasurementUnit)new UnitInch(Math.Sqrt(distanceSquared));
                return closestElement;
            }
            // With no candidate, the distance is reported as the maximum, so callers comparing
            // distances treat the result as infinitely far.
            distance = MeasurementUnit.MaxValue;
            return closestElement;
        }

        /// <summary>
        /// Gets the closest element to a test point, in the specified range, in inches.
        /// </summary>
        /// <param name="testPoint">The test point, in the coordinate system of this view.</param>
        /// <param name="range">The range to search in, in inches.</param>
        /// <param name="elementsToExclude">Elements to exclude in the selecting.</param>
        /// <param name="distance">The distance from the test point to the closest element, in inches.</param>
        /// <returns>The closest element if nearby in the Page, and null otherwise.</returns>
        public Element GetClosestElement( Point testPoint, MeasurementUnit range, SimpleElementCollection elementsToExclude, out MeasurementUnit distance )
        {
            if( this.Page == null )
            {
                distance = MeasurementUnit.Empty;
                return null;
            }

            Point2D testPointInPage = new Point2D( testPoint, this.DpiX, this.DpiY, this.Page.PageUnitType );
            testPointInPage = this.ControlToPage( testPointInPage );
            return GetClosestElement( testPointInPage, range, elementsToExclude, out distance );
        }

		/// <summary>
		/// Returns the child of container nearest to testPoint, recursing into nested containers,
		/// and reports its distance in inches. Hidden and excluded children are skipped. Returns
		/// null with a distance of MaxValue when no child qualifies.
		/// </summary>
		private Element GetClosestElementInContainer(IElementContainer container, Point2D testPoint, SimpleElementCollection elementsToExclude, out MeasurementUnit distance)
		{
            if( container == null )
            {
                throw new ArgumentNullException( "container" );
            }

			double distanceSquared;
			distanceSquared = double.MaxValue;
			Element closestElement = null;

			foreach( Element e in container.Elements )
			{
                if( elementsToExclude.Contains( e ) || !e.Visible )
                {
                    continue;
                }
                // Each child's bounds are in its own container space, so the page point is
                // converted per child.
                Point2D testPtContainerCoordinates = CoordinateConverter.PageToContainer( e, testPoint );

				Rectangle2D bounds = e.Bounds;
				MeasurementUnit dx = MeasurementUnit.Empty;
				if( testPtContainerCoordinates.X < bounds.Left )
				{
					dx = bounds.Left - testPtContainerCoordinates.X;
				}
				else if( testPtContainerCoordinates.X > bounds.Right )
				{
					dx = testPtContainerCoordinates.X - bounds.Right;
				}

				MeasurementUnit dy = MeasurementUnit.Empty;
				if( testPtContainerCoordinates.Y < bounds.Top )
				{
					dy = bounds.Top - testPtContainerCoordinates.Y;
				}
				else if( testPtContainerCoordinates.Y > bounds.Bottom )
				{
					dy = testPtContainerCoordinates.Y - bounds.Bottom;
				}

				dx = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dx );
				dy = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dy );
				double distSquared = dx.Inch * dx.Inch + dy.Inch * dy.Inch;

				if( distSquared < distanceSquared )
				{
					if( e is IElementContainer )
					{
						MeasurementUnit containerToTestDistance;
						// Only a leaf is ever returned. A nested container is replaced by its own
						// nearest child.
						Element childElement = GetClosestElementInContainer( e as IElementContainer, testPoint, elementsToExclude, out containerToTestDistance );
                        if( childElement != null )
                        {
                            distSquared = containerToTestDistance.Inch * containerToTestDistance.Inch;
                            if( distSquared < distanceSquared )
                            {
                                closestElement = childElement;
                                distanceSquared = distSquared;
                            }
                        }
					}
					else
					{
						closestElement = e;
						distanceSquared = distSquared;
					}
				}
			}

			if (closestElement != null)
			{
				distance = (MeasurementUnit)new UnitInch(Math.Sqrt(distanceSquared));
				return closestElement;
			}
			distance = MeasurementUnit.MaxValue;
			return closestElement;
		}

		/// <summary>
		/// Range-limited form of the container search. It returns only children within range and
		/// uses the container's hit-testing grid when one is present.
		/// </summary>
		private Element GetClosestElementInContainer(IElementContainer container, Point2D testPoint, MeasurementUnit range, SimpleElementCollection elementsToExclude, out MeasurementUnit distance)
		{
            if( container == null )
            {
                throw new ArgumentNullException( "container" );
            }

			double distanceSquared;
			distanceSquared = double.MaxValue;
			double rangeSquared = range.Inch * range.Inch;
			// The pre-filter works in the container's coordinates, so the page point is taken to
			// world coordinates and then, for an element container, into its local space.
			Point2D testPointInContainer = Page.PageToWorld(testPoint);
			if( container is Element )
			{
				testPointInContainer = container.WorldToContainer(testPointInContainer);
			}
			Size2D sizeInPageUnit = Page.PageToWorld(new Size2D(range * 2, range * 2));
			Rectangle2D rectRange = Rectangle2D.FromCenter(testPointInContainer, sizeInPageUnit);
			Element closestElement = null;
			ICollection elementsForHitTesting = container.Elements;
			// The grid exists only on ElementContainer. Other IElementContainer types always scan
			// all their elements.
			if( container is ElementContainer && ( container as ElementContainer ).HitTestingGrid != null )
			{
				elementsForHitTesting = ( container as ElementContainer ).HitTestingGrid.GetElementsForHitTesting(testPoint, range);
			}

			foreach( Element e in elementsForHitTesting )
			{
                if( e.Page == null || elementsToExclude.Contains( e ) || !e.IsVisible( "Screen" ) )
                {
                    continue;
                }

				Rectangle2D bounds = e.Bounds;
				// Children whose bounds neither contain the point nor touch the range square are
				// skipped before any distance work.
				if( !bounds.Contains( testPointInContainer ) && !bounds.IntersectsWith( rectRange ) )
				{
					continue;
				}

                Point2D testPtContainerCoordinates = CoordinateConverter.PageToContainer( e, testPoint );

				MeasurementUnit dx = MeasurementUnit.Empty;
				if( testPtContainerCoordinates.X < bounds.Left )
				{
					dx = bounds.Left - testPtContainerCoordinates.X;
				}
				else if( testPtContainerCoordinates.X > bounds.Right )
				{
					dx = testPtContainerCoordinates.X - bounds.Right;
				}

				MeasurementUnit dy = MeasurementUnit.Empty;
				if( testPtContainerCoordinates.Y < bounds.Top )
				{
					dy = bounds.Top - testPtContainerCoordinates.Y;
				}
				else if( testPtContainerCoordinates.Y > bounds.Bottom )
				{
					dy = testPtContainerCoordinates.Y - bounds.Bottom;
				}

				dx = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dx );
				dy = (MeasurementUnit)CoordinateConverter.WorldToPage( e, dy );
				double distSquared = dx.Inch * dx.Inch + dy.Inch * dy.Inch;

				// Children outside the range are rejected. Equality with the range is accepted.
				if( distSquared <= rangeSquared && distSquared < distanceSquared )
				{
					if( e is IElementContainer )
					{
						MeasurementUnit containerToTestDistance;
						// The recursive call keeps the same range, so a nested child must also lie
						// within it.
						Element childElement = GetClosestElementInContainer( e as IElementContainer, testPoint, range, elementsToExclude, out containerToTestDistance );
                        if( childElement != null )
                        {
                            distSquared = containerToTestDistance.Inch * containerToTestDistance.Inch;
                            if( distSquared < distanceSquared )
                            {
                                closestElement = childElement;
                                distanceSquared = distSquared;
                            }
                        }
					}
					else
					{
						closestElement = e;
						distanceSquared = distSquared;
					}
				}
			}

			if (closestElement != null)
			{
				distance = (MeasurementUnit)new UnitInch(Math.Sqrt(distanceSquared));
				return closestElement;
			}
			distance = MeasurementUnit.MaxValue;
			return closestElement;
		}
        #endregion

        #region GetClosestElementPoint
        /// <summary>
        /// Gets the closest element point to a test point.
        /// </summary>
        /// <param name="testPoint">The test point.</param>
        /// <param name="testOnlySelectedElements">If true, only test the elements currently selected.  If false, test all elements.</param>
        /// <param name="testOnlyVisibleElementPoints">If true, only test visible element points.  If false, test all element points.</param>
        /// <returns>The closest element point, in the case that the hit test passes; and null if the hit test fails.</returns>
        public ElementPoint GetClosestElementPoint( Point2D testPoint, bool testOnlySelectedElements, bool testOnlyVisibleElementPoints )
        {
            return GetClosestElementPoint( typeof( ElementPoint ), testPoint, testOnlySelectedElements, testOnlyVisibleElementPoints, new SimpleElementCollection() );
        }
        #endregion
    }
}
