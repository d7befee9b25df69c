/*
 * Checks editing operations on primitive elements. The operations covered are converting a
 * polyline section to a Bezier curve, deleting a line, merging cardinal curves, building handles
 * point by point, previewing a dragged Bezier handle and decomposing a shape into a group. Most
 * tests create a millimetre page, add it to a new Document, and add elements through
 * PageFunctionality.AddElementToPage before calling the operation under test. The drag test uses
 * reflection to read the proxy element that a handle creates for an interactive move.
 */
using System;
using System.Collections;
using System.Reflection;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.DrariRix
{
    public class PrimitiveFunctionalityTests
    {
        static Point2D Mm(double x, double y) { return new Point2D(x, y, MeasurementUnitType.Millimeter); }

        static ElementLines Zigzag(Page page)
        {
            ElementLines lines = new ElementLines(new Lines(new Point2D[] { Mm(0, 0), Mm(10, 0), Mm(10, 10), Mm(20, 10) }, 0));
            PageFunctionality.AddElementToPage(page, lines);
            return lines;
        }

        [Fact]
        public void ConvertingALineSectionReplacesThePolylineByAPolysplineOfTheSameShape()
        {
            Page page = new Page(MeasurementUnitType.Millimeter);
            new Document().Pages.Add(page);
            ElementLines lines = Zigzag(page);
            Rectangle2D bounds = lines.Bounds;

            // Converting section 1 must replace the polyline in the same page slot, leaving one
            // element that is the converted one.
            Element converted = PrimitiveElementFunctionality.ConvertToBezierCurve(lines, 1, true);

            Assert.IsType<ElementPolyspline>(converted);
            Assert.Same(converted, page.Elements[0]);
            Assert.Equal(1, page.Elements.Count);
            // The zigzag's bounds, 20 wide and 10 tall, must survive the conversion to one decimal
            // place.
            Assert.Equal(bounds.Width.Millimeter, converted.Bounds.Width.Millimeter, 1);
            Assert.Equal(bounds.Height.Millimeter, converted.Bounds.Height.Millimeter, 1);
            // The middle section is a Bezier curve now: it can be broken as a curve at its middle.
            Assert.True(converted.HitTest(Mm(10, 5)));
        }

        [Fact]
        public void DeletingAnInnerLineSplitsThePolylineInTwo()
        {
            Page page = new Page(MeasurementUnitType.Millimeter);
            new Document().Pages.Add(page);
            ElementLines lines = Zigzag(page);

            // Deleting the middle line leaves two pieces: (0,0)-(10,0) and (10,10)-(20,10).
            PrimitiveElementFunctionality.DeleteLine(lines, 1, true);

            Assert.Equal(2, page.Elements.Count);
            Assert.Equal(Mm(10, 0), page.Elements[0].EndPoint);
            Assert.Equal(Mm(10, 10), page.Elements[1].StartPoint);
            // The first piece now holds a single line, and deleting that only line throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => PrimitiveElementFunctionality.DeleteLine((ElementLines)page.Elements[0], 0, true));
        }

        // Two open cardinal curves meeting at both ends merge into a closed curve through each
        // point once.
        [Fact]
        public void MergingCardinalCurvesMeetingAtBothEndsClosesWithoutDuplicatePoints()
        {
            Page page = new Page(MeasurementUnitType.Millimeter);
            new Document().Pages.Add(page);
            // The upper curve goes from (0, 0) over (10, 5) to (20, 0), and the lower curve comes
            // back from (20, 0) under (10, -5) to (0, 0). Each end of one curve meets an end of
            // the other.
            ElementCardinalCurve upper = new ElementCardinalCurve(new CardinalCurve(new Point2D[] { Mm(0, 0), Mm(10, 5), Mm(20, 0) }, 0, 0.5f));
            ElementCardinalCurve lower = new ElementCardinalCurve(new CardinalCurve(new Point2D[] { Mm(20, 0), Mm(10, -5), Mm(0, 0) }, 0, 0.5f));
            PageFunctionality.AddElementToPage(page, upper);
            PageFunctionality.AddElementToPage(page, lower);

            ElementClosedCardinalCurve closed = Assert.IsType<ElementClosedCardinalCurve>(upper.Merge(lower));

            // The two curves have six points between them. The two shared ends are counted once
            // each, leaving 4.
            Assert.Equal(4, closed.Points.Count);
        }

        // A closed curve filled point by point, as the points editor does, gets a handle for
        // every point.
        [Fact]
        public void ClosedCardinalCurveFilledPointByPointHasAHandleForEveryPoint()
        {
            ElementClosedCardinalCurve closed = new ElementClosedCardinalCurve();
            closed.Points.Add(Mm(0, 0));
            closed.Points.Add(Mm(20, 0));
            closed.Points.Add(Mm(10, 10));

            ArrayList indices = new ArrayList();
            // Only the cardinal curve handles are counted, and their indices are sorted so the
            // check does not depend on the order of ControlPoints.
            foreach (ControlPoint point in closed.ControlPoints)
                if (point is ClosedCardinalCurveControlPoint) indices.Add(((ClosedCardinalCurveControlPoint)point).CardinalCurvePointIndex);
            indices.Sort();
            Assert.Equal(new object[] { 0, 1, 2 }, indices.ToArray());
        }

        /// <summary>
        /// Returns the element's first Bezier handle, or null if it has none. It is used on both
        /// the real element and the drag proxy.
        /// </summary>
        static BezierCurvesElementControlPoint FirstHandle(Element element)
        {
            foreach (ControlPoint point in element.ControlPoints)
                if (point is BezierCurvesElementControlPoint) return (BezierCurvesElementControlPoint)point;
            return null;
        }

        // Measuring a dragged Bezier handle's preview shifts the preview's handle and shifts it
        // back, so it ends where it started.
        [Fact]
        public void DraggedBezierHandlePreviewEndsWhereItStarted()
        {
            Page page = new Page(MeasurementUnitType.Millimeter);
            new Document().Pages.Add(page);
            ElementBezierCurves curves = new ElementBezierCurves(new BezierCurve(Mm(0, 0), Mm(20, 0), Mm(5, 10), Mm(15, 10)));
            PageFunctionality.AddElementToPage(page, curves);
            BezierCurvesElementControlPoint handle = FirstHandle(curves);
            // Starting the move creates the proxy element, which the test reads through the
            // non-public ProxyElementForInteractiveMove property. The move is ended at the close
            // of the test.
            handle.StartInteractiveMove();
            Element proxy = (Element)typeof(GeometryControlPoint).GetProperty("ProxyElementForInteractiveMove", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handle, null);
            Point2D before = FirstHandle(proxy).Location;

            // The returned rectangle is ignored. The test only checks that this call leaves the
            // proxy's handle where it was.
            handle.GetToolBoundingRectangle(curves.Bounds, new Size2D(3, 4, MeasurementUnitType.Millimeter));

            Point2D after = FirstHandle(proxy).Location;
            Assert.Equal(before.X.Millimeter, after.X.Millimeter, 3);
            Assert.Equal(before.Y.Millimeter, after.Y.Millimeter, 3);
            handle.EndInteractiveMove();
        }

        // A shape decomposed into a group elsewhere on the page leaves its pieces where it was
        // drawn.
        [Fact]
        public void ShapeDecomposedIntoAGroupKeepsItsPlaceOnThePage()
        {
            Page page = new Page(MeasurementUnitType.Millimeter);
            new Document().Pages.Add(page);
            SimpleElementCollection members = new SimpleElementCollection();
            // The two boxes are 20 by 10, at (100, 100) and (140, 130), so the group covers (100,
            // 100) to (160, 140) on the page.
            foreach (Point2D corner in new Point2D[] { Mm(100, 100), Mm(140, 130) })
            {
                ElementRectangle box = new ElementRectangle(new Rectangle2D(corner, new Size2D(20, 10, MeasurementUnitType.Millimeter)));
                PageFunctionality.AddElementToPage(page, box);
                members.Add(box);
            }
            Group group = ElementFunctionality.GroupElements(members);
            Shape shape = new Shape();
            // The shape's ellipse is drawn with its top-left corner at (30, 40).
            shape.Primitives.Add(new ShapePrimitive(shape, new Ellipse(new Rectangle2D(Mm(30, 40), new Size2D(20, 10, MeasurementUnitType.Millimeter)))));
            PageFunctionality.AddElementToPage(page, shape);

            // Decomposing into the group puts the pieces inside the group, away from where the
            // shape was drawn.
            Element piece = shape.Decompose(group)[0];

            Assert.Same(group, piece.Container);
            // The piece's bounds are read in its container's coordinates, and ContainerToWorld
            // converts them to page coordinates. The result must come back to (30, 40).
            Point2D location = CoordinateConverter.ContainerToWorld(piece, piece.Bounds.Location);
            Assert.Equal(30, location.X.Millimeter, 3);
            Assert.Equal(40, location.Y.Millimeter, 3);
        }
    }
}
