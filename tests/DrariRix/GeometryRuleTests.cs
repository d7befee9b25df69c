/*
 * Checks geometry rules on millimetre primitives. Transforms are queued in a
 * TransformOperationQueue, which each test disposes through using, and are applied with Transform
 * or TransformPoint. The rules covered are rotation, line intersection, mirroring of arcs, editing
 * of polysplines and Bezier chains, hashing of lengths and skew inversion.
 */
using System;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.DrariRix
{
    public class GeometryRuleTests
    {
        /// <summary>
        /// Builds every point in millimetres, so the asserted numbers read directly as millimetres.
        /// </summary>
        static Point2D Mm(double x, double y) { return new Point2D(x, y, MeasurementUnitType.Millimeter); }

        [Fact]
        public void RotatedRectangleBecomesAPolygonThatHitTestsItsOwnArea()
        {
            Rectangle2D rect = new Rectangle2D(0, 0, 40, 10, MeasurementUnitType.Millimeter);
            using (TransformOperationQueue queue = new TransformOperationQueue(MeasurementUnitType.Millimeter))
            {
                // The rectangle spans x 0 to 40 and y 0 to 10, and it rotates 90 degrees about its
                // centre (20, 5).
                queue.Enqueue(new TransformRotate(new Angle(90, AngleUnitType.Degree), rect.Center));
                IGeometryPrimitive rotated = rect.Transform(queue);

                // After the rotation the result is a Polygon, not a Rectangle2D.
                Assert.IsType<Polygon>(rotated);
                // Upright now: 10 wide, 40 tall, still centred on (20, 5).
                Assert.Equal(10, rotated.Bounds.Width.Millimeter, 1);
                // After rotation the shape spans x 15 to 25 and y -15 to 25. So (20, 20) is inside
                // it, while (35, 5), which lay inside the original, is now outside.
                Assert.True(rotated.Contains(Mm(20, 20)));
                Assert.False(rotated.Contains(Mm(35, 5)));
            }
        }

        [Fact]
        public void LinesIntersectWhenCrossingOrTouchingButNotWhenParallel()
        {
            Line line = new Line(Mm(0, 0), Mm(10, 10));
            // The two diagonals cross at (5, 5).
            Assert.True(line.IntersectsWith(new Line(Mm(0, 10), Mm(10, 0))));
            // This segment only touches the first one at their shared end (10, 10), and that still
            // counts as intersecting.
            Assert.True(line.IntersectsWith(new Line(Mm(10, 10), Mm(20, 0))));
            // This segment is parallel to the first and shifted 1 mm along x, so the two never
            // meet.
            Assert.False(line.IntersectsWith(new Line(Mm(1, 0), Mm(11, 10))));
        }

        [Fact]
        public void MirroredArcKeepsItsEndsOnTheMirroredEllipse()
        {
            // The ellipse is the 20 mm square centred on (10, 10). The arc starts at angle 0 and
            // sweeps 90 degrees, from (20, 10) to (10, 20).
            Arc arc = new Arc(new Rectangle2D(0, 0, 20, 20, MeasurementUnitType.Millimeter), 0, 90);
            using (TransformOperationQueue queue = new TransformOperationQueue(MeasurementUnitType.Millimeter))
            {
                // As the assertions show, FlipX negates X about the origin.
                queue.Enqueue(new TransformFlip(FlipType.FlipX));
                Arc mirrored = (Arc)arc.Transform(queue);

                // The start (20, 10) mirrors to (-20, 10) and the sweep turns the other way.
                Assert.Equal(-20, mirrored.StartPoint.X.Millimeter, 1);
                Assert.Equal(10, mirrored.StartPoint.Y.Millimeter, 1);
                Assert.True(mirrored.SweepAngle < 0);
                // The end (10, 20) mirrors to (-10, 20) in the same way.
                Assert.Equal(-10, mirrored.EndPoint.X.Millimeter, 1);
                Assert.Equal(20, mirrored.EndPoint.Y.Millimeter, 1);
            }
        }

        [Fact]
        public void PolysplinePointInsertSplitsAndRemoveJoinsElements()
        {
            Polyspline polyspline = new Polyspline();
            // The two lines make an L through (0, 0), (10, 0) and (10, 10), so Points holds those
            // three points.
            polyspline.AddToTail(new Line(Mm(0, 0), Mm(10, 0)));
            polyspline.AddToTail(new Line(Mm(10, 0), Mm(10, 10)));

            // Inserting (5, 5) before (10, 0) splits the first line. The elements become
            // (0,0)-(5,5), (5,5)-(10,0) and (10,0)-(10,10).
            polyspline.Points.Insert(1, Mm(5, 5));
            Assert.Equal(3, polyspline.Elements.Count);
            Assert.Equal(Mm(5, 5), polyspline.Elements[0].EndPoint);
            Assert.Equal(Mm(10, 0), polyspline.Elements[1].EndPoint);

            // Points is now (0,0), (5,5), (10,0), (10,10). Removing (10, 0) joins its two
            // neighbouring elements into (5,5)-(10,10), which leaves 2 elements and 3 points.
            polyspline.Points.RemoveAt(2);
            Assert.Equal(2, polyspline.Elements.Count);
            Assert.Equal(Mm(10, 10), polyspline.Elements[1].EndPoint);
            Assert.Equal(3, polyspline.Points.Count);
        }

        [Fact]
        public void SymmetricSharedPointMirrorsTheOtherControlPoint()
        {
            BezierCurves curves = new BezierCurves(new BezierCurve(Mm(0, 0), Mm(10, 0), Mm(2, 5), Mm(8, 5)));
            // The second curve shares the point (10, 0) with the first. Its first control point
            // (12, -5) already mirrors (8, 5) through that point.
            curves.AddToTail(Mm(20, 0), Mm(12, -5), Mm(18, -5), BezierCurvesSharedPointType.Symmetric);

            // When the first curve's second control point moves to (7, 3), the Symmetric join must
            // move the other side to its mirror through (10, 0), which is (13, -3).
            curves.ControlPoints[0].ControlPoint2 = Mm(7, 3);

            Point2D mirrored = curves.ControlPoints[1].ControlPoint1;
            Assert.Equal(13, mirrored.X.Millimeter, 3);
            Assert.Equal(-3, mirrored.Y.Millimeter, 3);
        }

        // 1 mm and 1.0001 mm are a few internal units apart, so Equals takes them as one length
        // and a hash table must find either by the other.
        [Fact]
        public void LengthsThatCompareEqualFindEachOtherInAHashtable()
        {
            MeasurementUnit stored = new MeasurementUnit(1, MeasurementUnitType.Millimeter);
            MeasurementUnit near = new MeasurementUnit(1.0001, MeasurementUnitType.Millimeter);
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table[stored] = "one millimetre";

            Assert.True(stored.Equals(near));
            // A Hashtable looks up a key by GetHashCode before it calls Equals. The two lengths
            // must therefore also hash alike for ContainsKey to succeed.
            Assert.True(table.ContainsKey(near));
        }

        // A skew followed by its inverse leaves points where they were.
        [Fact]
        public void SkewFollowedByItsInverseLeavesPointsInPlace()
        {
            using (TransformOperationQueue queue = new TransformOperationQueue(MeasurementUnitType.Millimeter))
            {
                // Queuing the skew and then its Invert() means the second operation undoes the
                // first.
                TransformSkew skew = new TransformSkew(0.5f, 0f);
                queue.Enqueue(skew);
                queue.Enqueue(skew.Invert());
                Point2D point = queue.TransformPoint(Mm(10, 4));
                Assert.Equal(10, point.X.Millimeter, 3);
                Assert.Equal(4, point.Y.Millimeter, 3);
            }
        }
    }
}
