/*
 * Snaps a point given in page coordinates, or in control pixels, to nearby targets and reports for
 * each axis which target decided it. Point-like targets on targetElement are tried first:
 * connection points, then plug points, then control points, then the element's outline. The first
 * hit moves both axes and returns at once. Otherwise guides, dynamic guides, the grid and the
 * ruler are tried in that order, and each proposes separate X and Y offsets that replace the
 * pending ones only if they score better. A source is used only when its flag is set in both
 * Page.SnapTo and the caller's snapTo, and the pixel overload wraps the Point2D overload with unit
 * conversions.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using Point2D = IxdaLio.DrariRix.Geometry2D.Point2D;
using Line2D = IxdaLio.DrariRix.Geometry2D.Line;
using Size2D = IxdaLio.DrariRix.Geometry2D.Size2D;
using CoordinateSystem2D = IxdaLio.DrariRix.Geometry2D.CoordinateSystem2D;
using Unit = IxdaLio.DrariRix.Measurement.MeasurementUnit;

#pragma warning disable 0162, 0109

namespace IxdaLio.DesktopHost
{
    public partial class PageViewer : UserControl
    {
        #region Properties

        /// <summary>
        /// Returns the snapped point in page coordinates, and snappedXTo and snappedYTo name the
        /// source that decided each axis, or None where that axis was left alone. With no Page, or
        /// with snapTo None, the point comes back unchanged and both outputs stay None.
        /// targetElement supplies the point and outline targets and may be null, which skips those
        /// stages. sourceElement is read only by the dynamic guide filter.
        /// </summary>
        public Point2D AdjustPointForSnapping(Point2D point, Element sourceElement, Element targetElement, SnappingOptions snapTo, out SnappingOptions snappedXTo, out SnappingOptions snappedYTo)
        {
            // move collects the pending X and Y shifts from the guide, grid and ruler stages, and
            // it is applied only once, after all of those stages have run.
            Size2D move = Size2D.Empty;
            snappedXTo = SnappingOptions.None;
            snappedYTo = SnappingOptions.None;

            if (Page != null)
            {
                if (snapTo == SnappingOptions.None)
                    return point;

                Point2D location;
                Unit tolerance;
                ElementPoint connectionPoint;

                // Snap to ConnectionPoints. 
                if (targetElement != null && (Page.SnapTo & SnappingOptions.ConnectionPoint) != 0 && (snapTo & SnappingOptions.ConnectionPoint) != 0)
                {
                    // Element point locations are compared in the target's container coordinates,
                    // so the input is converted there first and any snapped result is converted
                    // back to page coordinates before it is returned.
                    location = CoordinateConverter.PageToContainer(targetElement, point);
                    // SnappingStrength holds a pixel distance for each source. It is wrapped as a
                    // pixel Unit and passed through ControlToPage so that it can be measured
                    // against page distances.
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.ConnectionPoint], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    // Looks up the ConnectionPoint of targetElement closest to the input, and when
                    // none is returned the stage falls through to plug points.
                    connectionPoint = targetElement.GetClosestElementPoint(typeof(ConnectionPoint), point, false);
                    if (connectionPoint != null)
                    {
                        // The capture radius is the strength plus half the element point's width.
                        // With a 2 mm tolerance and a 3 mm wide point, any input within 3.5 mm
                        // snaps.
                        if (new Line2D(location, connectionPoint.Location).Length <= tolerance + connectionPoint.Bounds.Width / 2)
                        {
                            // A hit puts the input exactly on the element point, sets both axes to
                            // this source and returns at once, so none of the later stages run.
                            location = connectionPoint.Location;
                            location = CoordinateConverter.ContainerToPage(targetElement, location);

                            move = (Size2D)(location - point);
                            snappedXTo = snappedYTo = SnappingOptions.ConnectionPoint;

                            return location;
                        }
                    }
                }

                // Snap to PlugPoints. 
                if (targetElement != null && (Page.SnapTo & SnappingOptions.PlugPoint) != 0 && (snapTo & SnappingOptions.PlugPoint) != 0)
                {
                    // Plug points follow the same steps and are reached only when no connection
                    // point was close enough; the last lookup argument depends on whether
                    // targetElement has a non-default ShapeType.
                    location = CoordinateConverter.PageToContainer(targetElement, point);
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.PlugPoint], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    connectionPoint = targetElement.GetClosestElementPoint(typeof(PlugPoint), point, targetElement.ShapeType != default(ElementShapeType));
                    if (connectionPoint != null)
                    {
                        if (new Line2D(location, connectionPoint.Location).Length <= tolerance + connectionPoint.Bounds.Width / 2)
                        {
                            location = connectionPoint.Location;
                            location = CoordinateConverter.ContainerToPage(targetElement, location);

                            move = (Size2D)(location - point);
                            snappedXTo = snappedYTo = SnappingOptions.PlugPoint;

                            return location;
                        }
                    }
                }

                // Snap to ControlPoints. 
                if (targetElement != null && (Page.SnapTo & SnappingOptions.ControlPoint) != 0 && (snapTo & SnappingOptions.ControlPoint) != 0)
                {
                    // Control points are tried third under the same capture rule, and this lookup
                    // is always called with true as its last argument.
                    location = CoordinateConverter.PageToContainer(targetElement, point);
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.ControlPoint], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    connectionPoint = targetElement.GetClosestElementPoint(typeof(ControlPoint), point, true);
                    if (connectionPoint != null)
                    {
                        if (new Line2D(location, connectionPoint.Location).Length <= tolerance + connectionPoint.Bounds.Width / 2)
                        {
                            location = connectionPoint.Location;
                            location = CoordinateConverter.ContainerToPage(targetElement, location);

                            move = (Size2D)(location - point);
                            snappedXTo = snappedYTo = SnappingOptions.ControlPoint;

                            return location;
                        }
                    }
                }
            
                // Snap to Element. 
                if (targetElement != null && !(targetElement is Shape) && !(targetElement is IElementContainer) && (Page.SnapTo & SnappingOptions.ElementGeometry) != 0 && (snapTo & SnappingOptions.ElementGeometry) != 0)
                {
                    // The outline stage is reached only for a target that is neither a Shape nor
                    // an IElementContainer. ConvertToClosestLocationOnGeometryOutline updates
                    // location by reference and reports success; on false the stage leaves no
                    // trace.
                    location = CoordinateConverter.PageToContainer(targetElement, point);
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.ElementGeometry], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    if (targetElement.ConvertToClosestLocationOnGeometryOutline(ref location, tolerance))
                    {
                        location = CoordinateConverter.ContainerToPage(targetElement, location);
                        move = (Size2D)(location - point);
                        snappedXTo = snappedYTo = SnappingOptions.ElementGeometry;

                        return location;
                    }
                }

                // Snap to fixed, horizontal and vertical guides.
                if ((Page.SnapTo & SnappingOptions.Guide) != 0 && (snapTo & SnappingOptions.Guide) != 0)
                {
                    // From here on the stages work per axis. Every earlier hit has returned, so
                    // both axes are still None on entry here.
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.Guide], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    // An axis takes part if it has not snapped yet or its pending shift is
                    // non-empty. An axis that already sits exactly on a target, with an empty
                    // shift, is left alone by this stage and every later one.
                    if (snappedXTo == SnappingOptions.None || !move.Width.IsEmpty)
                    {
                        // HorizontalGuides is searched with the X coordinate in world units. The
                        // guide's world location is converted back to page units before
                        // subtracting, so differenceX is the signed shift that lands on the guide.
                        Guide horizontalGuide = Page.HorizontalGuides.GetClosest(Page.PageToWorld(point.X));
                        if (horizontalGuide != null)
                        {
                            Unit differenceX = Page.WorldToPage(horizontalGuide.Location) - point.X;
                            // Guides only snap within tolerance. The comparison is made in
                            // millimetres, so values held in different units compare correctly.
                            if (Math.Abs(differenceX.Millimeter) <= tolerance.Millimeter)
                            {
                                // A candidate replaces the pending shift only if its distance
                                // minus its own strength is lower than the pending shift minus the
                                // strength of the source that set it. For example, a pending 3 mm
                                // shift with a 5 mm strength scores -2, and a 1 mm candidate with
                                // a 2 mm strength scores -1. That candidate loses, since -1 is not
                                // below -2.
                                if (snappedXTo == SnappingOptions.None || Math.Abs(differenceX.Millimeter) - tolerance.Millimeter < Math.Abs(move.Width.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedXTo], MeasurementUnitType.Pixel)).Millimeter)
                                {
                                    move.Width = differenceX;
                                    snappedXTo = SnappingOptions.Guide;
                                }
                            }
                        }
                    }

                    if (snappedYTo == SnappingOptions.None || !move.Height.IsEmpty)
                    {
                        // Y is matched against VerticalGuides the same way, independently of X.
                        Guide verticalGuide = Page.VerticalGuides.GetClosest(Page.PageToWorld(point.Y));
                        if (verticalGuide != null)
                        {
                            Unit differenceY = Page.WorldToPage(verticalGuide.Location) - point.Y;
                            if (Math.Abs(differenceY.Millimeter) <= tolerance.Millimeter)
                            {
                                if (snappedYTo == SnappingOptions.None || Math.Abs(differenceY.Millimeter) - tolerance.Millimeter < Math.Abs(move.Height.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedYTo], MeasurementUnitType.Pixel)).Millimeter)
                                {
                                    move.Height = differenceY;
                                    snappedYTo = SnappingOptions.Guide;
                                }
                            }
                        }
                    }
                }

                // Snap to dynamic, horizontal and vertical guides.
                if ((Page.SnapTo & SnappingOptions.DynamicGuide) != 0 && (snapTo & SnappingOptions.DynamicGuide) != 0)
                {
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.DynamicGuide], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    if (snappedXTo == SnappingOptions.None || !move.Width.IsEmpty)
                    {
                        // Dynamic guides use their own strength and the same per-axis rules; the
                        // as-cast yields null for an entry that is not a DynamicGuide, which skips
                        // it.
                        DynamicGuide horizontalDynamicGuide = Page.HorizontalDynamicGuides.GetClosest(Page.PageToWorld(point.X)) as DynamicGuide;
                        if (horizontalDynamicGuide != null)
                        {
                            // The guide is skipped only when a sourceElement is given, the guide
                            // counts at most one element, and it is defined for that
                            // sourceElement.
                            if (sourceElement == null || horizontalDynamicGuide.GetElementCount() > 1 || !horizontalDynamicGuide.DefinedForElement(sourceElement))
                            {
                                Unit differenceX = Page.WorldToPage(horizontalDynamicGuide.Location) - point.X;
                                if (Math.Abs(differenceX.Millimeter) <= tolerance.Millimeter)
                                {
                                    if (snappedXTo == SnappingOptions.None || Math.Abs(differenceX.Millimeter) - tolerance.Millimeter < Math.Abs(move.Width.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedXTo], MeasurementUnitType.Pixel)).Millimeter)
                                    {
                                        move.Width = differenceX;
                                        snappedXTo = SnappingOptions.DynamicGuide;
                                    }
                                }
                            }
                        }
                    }

                    if (snappedYTo == SnappingOptions.None || !move.Height.IsEmpty)
                    {
                        DynamicGuide verticalDynamicGuide = Page.VerticalDynamicGuides.GetClosest(Page.PageToWorld(point.Y)) as DynamicGuide;
                        if (verticalDynamicGuide != null)
                        {
                            if (sourceElement == null || verticalDynamicGuide.GetElementCount() > 1 || !verticalDynamicGuide.DefinedForElement(sourceElement))
                            {
                                Unit differenceY = Page.WorldToPage(verticalDynamicGuide.Location) - point.Y;
                                if (Math.Abs(differenceY.Millimeter) <= tolerance.Millimeter)
                                {
                                    if (snappedYTo == SnappingOptions.None || Math.Abs(differenceY.Millimeter) - tolerance.Millimeter < Math.Abs(move.Height.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedYTo], MeasurementUnitType.Pixel)).Millimeter)
                                    {
                                        move.Height = differenceY;
                                        snappedYTo = SnappingOptions.DynamicGuide;
                                    }
                                }
                            }
                        }
                    }
                }

                // Snap to the major, horizontal and vertical grid lines.
                if ((Page.SnapTo & SnappingOptions.Grid) != 0 && (snapTo & SnappingOptions.Grid) != 0)
                {
                    // Grid lines have no tolerance gate. On an axis with no earlier snap the
                    // nearest line is always taken, and against a pending guide shift the grid
                    // must still win the scored comparison.
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.Grid], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    ZoomLevel zoomLevel = AdjustedZoomLevel;
                    Scale scale = Page.PageSize.Scale;

                    // VerticalGrid gives the Y spacing and HorizontalGrid gives the X spacing,
                    // both for the current zoom level and page scale.
                    Unit intervalY = Page.VerticalGrid.GetGridLineInterval(zoomLevel, scale);
                    // With FixedGridLines the snap step is the subdivision width: a 10 mm interval
                    // with 4 subdivisions gives a 2 mm step.
                    if (Page.VerticalGrid.SpacingStyle == GridSpacingStyle.FixedGridLines)
                        intervalY /= Page.VerticalGrid.FixedGridLineSubdivisionCount + 1;

                    Unit intervalX = Page.HorizontalGrid.GetGridLineInterval(zoomLevel, scale);
                    if (Page.HorizontalGrid.SpacingStyle == GridSpacingStyle.FixedGridLines)
                        intervalX /= Page.HorizontalGrid.FixedGridLineSubdivisionCount + 1;

                    // For XMaxYMax and XMinYMax the page height is subtracted from Y, and for
                    // XMinYMax and XMinYMin the page width is subtracted from X, so grid lines are
                    // counted from that edge.
                    Unit yOffset = Unit.Empty;
                    if (Page.CoordinateSystem == CoordinateSystem2D.XMaxYMax || Page.CoordinateSystem == CoordinateSystem2D.XMinYMax)
                        yOffset = Page.PageSize.DisplaySize.Size.Height;

                    Unit xOffset = Unit.Empty;
                    if (Page.CoordinateSystem == CoordinateSystem2D.XMinYMax || Page.CoordinateSystem == CoordinateSystem2D.XMinYMin)
                        xOffset = Page.PageSize.DisplaySize.Size.Width;

                    if (snappedXTo == SnappingOptions.None || !move.Width.IsEmpty)
                    {
                        // The position is expressed in the interval's own unit, so the two Values
                        // can be divided directly.
                        Unit differenceX = new Unit(Unit.ConvertValue(point.X - xOffset, intervalX.UnitType), intervalX.UnitType);
                        // differenceX becomes the signed shift to the nearest multiple. Position
                        // 23 with interval 10 gives 2.3, which rounds to 2, so the shift is 20 -
                        // 23 = -3. Exact multiples give an empty shift, and Math.Round sends
                        // halves to the even multiple, so 25 goes to 20.
                        if (Math.Round(differenceX.Value / intervalX.Value) != differenceX.Value / intervalX.Value)
                            differenceX = new Unit(Math.Round(differenceX.Value / intervalX.Value) * intervalX.Value - differenceX.Value, intervalX.UnitType);
                        else
                            differenceX = Unit.Empty;

                        if (snappedXTo == SnappingOptions.None || Math.Abs(differenceX.Millimeter) - tolerance.Millimeter < Math.Abs(move.Width.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedXTo], MeasurementUnitType.Pixel)).Millimeter)
                        {
                            move.Width = differenceX;
                            snappedXTo = SnappingOptions.Grid;
                        }
                    }

                    if (snappedYTo == SnappingOptions.None || !move.Height.IsEmpty)
                    {
                        Unit differenceY = new Unit(Unit.ConvertValue(point.Y - yOffset, intervalY.UnitType), intervalY.UnitType);
                        if (Math.Round(differenceY.Value / intervalY.Value) != differenceY.Value / intervalY.Value)
                            differenceY = new Unit(Math.Round(differenceY.Value / intervalY.Value) * intervalY.Value - differenceY.Value, intervalY.UnitType);
                        else
                            differenceY = Unit.Empty;

                        if (snappedYTo == SnappingOptions.None || Math.Abs(differenceY.Millimeter) - tolerance.Millimeter < Math.Abs(move.Height.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedYTo], MeasurementUnitType.Pixel)).Millimeter)
                        {
                            move.Height = differenceY;
                            snappedYTo = SnappingOptions.Grid;
                        }
                    }
                }

                // Snap to the closest line in the ruler.
                if ((Page.SnapTo & SnappingOptions.Ruler) != 0 && (snapTo & SnappingOptions.Ruler) != 0)
                {
                    tolerance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.Ruler], MeasurementUnitType.Pixel);
                    tolerance = ControlToPage(tolerance);

                    ZoomLevel zoomLevel = AdjustedZoomLevel;
                    Scale scale = Page.PageSize.Scale;

                    // The ruler snaps to minor ticks. Major intervals locate the nearest major
                    // tick and minor intervals give the final step, and as with the grid there is
                    // no tolerance gate.
                    Unit intervalY = Page.VerticalRuler.GetMajorTickInterval(zoomLevel, scale);
                    Unit intervalYMinor = Page.VerticalRuler.GetMinorTickInterval(zoomLevel, scale);

                    Unit intervalX = Page.HorizontalRuler.GetMajorTickInterval(zoomLevel, scale);
                    Unit intervalXMinor = Page.HorizontalRuler.GetMinorTickInterval(zoomLevel, scale);

                    // The offsets follow the same coordinate-system rule as in the grid stage.
                    Unit yOffset = Unit.Empty;
                    if (Page.CoordinateSystem == CoordinateSystem2D.XMaxYMax || Page.CoordinateSystem == CoordinateSystem2D.XMinYMax)
                        yOffset = Page.PageSize.DisplaySize.Size.Height;

                    Unit xOffset = Unit.Empty;
                    if (Page.CoordinateSystem == CoordinateSystem2D.XMinYMax || Page.CoordinateSystem == CoordinateSystem2D.XMinYMin)
                        xOffset = Page.PageSize.DisplaySize.Size.Width;

                    if (snappedXTo == SnappingOptions.None || !move.Width.IsEmpty)
                    {
                        Unit differenceX = new Unit(Unit.ConvertValue(point.X - xOffset, intervalX.UnitType), intervalX.UnitType);
                        if (Math.Round(differenceX.Value / intervalX.Value) != differenceX.Value / intervalX.Value)
                        {
                            // Here the sign is reversed: differenceX becomes the position relative
                            // to the nearest major tick, not a shift. With a major interval of 10,
                            // position 23.4 gives 23.4 - 20 = 3.4.
                            differenceX = new Unit(differenceX.Value - Math.Round(differenceX.Value / intervalX.Value) * intervalX.Value, intervalX.UnitType);
                            // That remainder is then re-expressed in the minor interval's unit.
                            differenceX = new Unit(Unit.ConvertValue(differenceX, intervalXMinor.UnitType), intervalXMinor.UnitType);
                            // Rounding the remainder to minor ticks gives the shift. With a minor
                            // interval of 2, 3.4 / 2 = 1.7 rounds to 2, so the shift is 4 - 3.4 =
                            // 0.6 and the point lands on 24. A position exactly on a major or
                            // minor tick gives an empty shift.
                            if (Math.Round(differenceX.Value / intervalXMinor.Value) != differenceX.Value / intervalXMinor.Value)
                                differenceX = new Unit(Math.Round(differenceX.Value / intervalXMinor.Value) * intervalXMinor.Value - differenceX.Value, intervalXMinor.UnitType);
                            else
                                differenceX = Unit.Empty;
                        }
                        else
                            differenceX = Unit.Empty;

                        // The ruler competes with any pending grid or guide shift through the same
                        // scored rule.
                        if (snappedXTo == SnappingOptions.None || Math.Abs(differenceX.Millimeter) - tolerance.Millimeter < Math.Abs(move.Width.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedXTo], MeasurementUnitType.Pixel)).Millimeter)
                        {
                            move.Width = differenceX;
                            snappedXTo = SnappingOptions.Ruler;
                        }
                    }

                    if (snappedYTo == SnappingOptions.None || !move.Height.IsEmpty)
                    {
                        Unit differenceY = new Unit(Unit.ConvertValue(point.Y - yOffset, intervalY.UnitType), intervalY.UnitType);
                        if (Math.Round(differenceY.Value / intervalY.Value) != differenceY.Value / intervalY.Value)
                        {
                            differenceY = new Unit(differenceY.Value - Math.Round(differenceY.Value / intervalY.Value) * intervalY.Value, intervalY.UnitType);
                            differenceY = new Unit(Unit.ConvertValue(differenceY, intervalYMinor.UnitType), intervalYMinor.UnitType);
                            if (Math.Round(differenceY.Value / intervalYMinor.Value) != differenceY.Value / intervalYMinor.Value)
                                differenceY = new Unit(Math.Round(differenceY.Value / intervalYMinor.Value) * intervalYMinor.Value - differenceY.Value, intervalYMinor.UnitType);
                            else
                                differenceY = Unit.Empty;
                        }
                        else
                            differenceY = Unit.Empty;

                        if (snappedYTo == SnappingOptions.None || Math.Abs(differenceY.Millimeter) - tolerance.Millimeter < Math.Abs(move.Height.Millimeter) - ControlToPage(UnitPixel.FromPixel(Page.SnappingStrength[snappedYTo], MeasurementUnitType.Pixel)).Millimeter)
                        {
                            move.Height = differenceY;
                            snappedYTo = SnappingOptions.Ruler;
                        }
                    }
                }

                // The combined shifts are applied together once; an axis that never snapped
                // contributes the empty component still held in move.
                if (snappedXTo != SnappingOptions.None || snappedYTo != SnappingOptions.None)
                    point.Offset((Point2D)move);

                // When the grid or ruler decided X but the moved point sits exactly on a guide,
                // the result is reported as Guide or DynamicGuide instead. Only the label changes
                // and the point stays put, and fixed guides are checked before dynamic ones.
                if (snappedXTo == SnappingOptions.Grid || snappedXTo == SnappingOptions.Ruler)
                {
                    Unit worldX = Page.PageToWorld(point.X);
                    if ((Page.SnapTo & SnappingOptions.Guide) != 0 && (snapTo & SnappingOptions.Guide) != 0 && Page.HorizontalGuides.Contains(worldX))
                    {
                        snappedXTo = SnappingOptions.Guide;
                    }
                    else if ((Page.SnapTo & SnappingOptions.DynamicGuide) != 0 && (snapTo & SnappingOptions.DynamicGuide) != 0 && Page.HorizontalDynamicGuides.Contains(worldX))
                    {
                        // A dynamic guide found at that position must pass the same sourceElement
                        // filter as in the dynamic guide stage before the label changes.
                        DynamicGuide horizontalDynamicGuide = (DynamicGuide)Page.HorizontalDynamicGuides[worldX];
                        if (horizontalDynamicGuide != null)
                            if (sourceElement == null || horizontalDynamicGuide.GetElementCount() > 1 || !horizontalDynamicGuide.DefinedForElement(sourceElement))
                                snappedXTo = SnappingOptions.DynamicGuide;
                    }
                }

                // Y gets the same relabelling, using VerticalGuides and VerticalDynamicGuides.
                if (snappedYTo == SnappingOptions.Grid || snappedYTo == SnappingOptions.Ruler)
                {
                    Unit worldY = Page.PageToWorld(point.Y);
                    if ((Page.SnapTo & SnappingOptions.Guide) != 0 && (snapTo & SnappingOptions.Guide) != 0 && Page.VerticalGuides.Contains(worldY))
                    {
                        snappedYTo = SnappingOptions.Guide;
                        // Returning here gives the same result as falling through to the final
                        // return.
                        return point;
                    }
                    else if ((Page.SnapTo & SnappingOptions.DynamicGuide) != 0 && (snapTo & SnappingOptions.DynamicGuide) != 0 && Page.VerticalDynamicGuides.Contains(worldY))
                    {
                        DynamicGuide verticalDynamicGuide = (DynamicGuide)Page.VerticalDynamicGuides[worldY];
                        if (verticalDynamicGuide != null)
                            if (sourceElement == null || verticalDynamicGuide.GetElementCount() > 1 || !verticalDynamicGuide.DefinedForElement(sourceElement))
                                snappedYTo = SnappingOptions.DynamicGuide;
                    }
                }
            }

            // Also reached when Page is null, which hands back the input with both outputs still
            // None.
            return point;
        }

        /// <summary>
        /// Overload for control pixel coordinates. It reads Page's rulers before anything else, so
        /// Page must be set before it is called.
        /// </summary>
        public Point AdjustPointForSnapping(Point point, Element sourceElement, Element targetElement, SnappingOptions snapTo, out SnappingOptions snappedXTo, out SnappingOptions snappedYTo)
        {
            // X is converted with DpiX and the horizontal ruler's unit, and Y with DpiY and the
            // vertical ruler's unit, then the point is mapped from control to page coordinates.
            Point2D location = new Point2D(UnitPixel.FromPixel(point.X, DpiX, Page.HorizontalRuler.UnitType), UnitPixel.FromPixel(point.Y, DpiY, Page.VerticalRuler.UnitType));
            location = ControlToPage(location);

            location = AdjustPointForSnapping(location, sourceElement, targetElement, snapTo, out snappedXTo, out snappedYTo);
            // The snapped page point is mapped back to control coordinates and rounded to whole
            // pixels, so a sub-pixel snap can round away, while the axis outputs still name the
            // source.
            location = PageToControl(location);

            UnitPixel locX = UnitPixel.ToPixel(location.X, DpiX);
            point = new Point((int)Math.Round(locX.Value), (int)Math.Round(UnitPixel.ToPixel(location.Y, DpiY).Value));
            return point;
        }   // AdjustPointForSnapping ()
        #endregion
    }    // class PageViewer
}
#pragma warning restore
