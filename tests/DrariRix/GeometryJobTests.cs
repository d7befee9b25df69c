/*
 * Checks an ElementRectangle's geometry after it is added to a page of a new millimetre document:
 * its bounds, hit testing, moving, resizing and a quarter turn, each read back in millimetres and
 * compared to one decimal place.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.DrariRix
{
    public class GeometryJobTests
    {
        /// <summary>
        /// The two Mm overloads build a point in millimetres and read a measurement back as
        /// millimetres, so the asserts compare plain doubles.
        /// </summary>
        static Point2D Mm(double x, double y) { return new Point2D(x, y, MeasurementUnitType.Millimeter); }

        static double Mm(MeasurementUnit unit) { return unit.Millimeter; }

        // Job: element geometry (bounds, hit test, move, resize, rotate) through the DOM.
        [Fact]
        public void ElementOnAPageIsBoundedHitMovedResizedAndRotated()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            // The rectangle spans x 10 to 50 (left 10 plus width 40) and y 20 to 40, so (30,30)
            // lies inside and (80,80) outside.
            ElementRectangle element = new ElementRectangle(new Rectangle2D(10, 20, 40, 20, MeasurementUnitType.Millimeter));
            PageFunctionality.AddElementToPage(page, element);

            Rectangle2D bounds = element.Bounds;
            Assert.Equal(10, Mm(bounds.Left), 1);
            Assert.Equal(50, Mm(bounds.Right), 1);
            Assert.True(element.HitTest(Mm(30, 30)));
            Assert.False(element.HitTest(Mm(80, 80)));

            // Moving 5 mm on each axis gives x 15 to 55 and y 25 to 45, which holds (52,42).
            element.Move(new MeasurementUnit(5, MeasurementUnitType.Millimeter), new MeasurementUnit(5, MeasurementUnitType.Millimeter));
            Assert.Equal(15, Mm(element.Bounds.Left), 1);
            Assert.True(element.HitTest(Mm(52, 42)));

            element.Size = new Size2D(80, 20, MeasurementUnitType.Millimeter);
            Assert.Equal(80, Mm(element.Width), 1);

            // A quarter turn about the centre swaps the bounding box's width and height.
            Point2D center = element.Bounds.Center;
            // The rotated 80 mm side reaches 40 mm above and below the centre, so a point 35 mm
            // from it hits, though it lay outside the unrotated 20 mm height.
            element.Rotate(new Angle(90, AngleUnitType.Degree), center);
            Assert.Equal(20, Mm(element.Bounds.Width), 1);
            Assert.Equal(80, Mm(element.Bounds.Height), 1);
            Assert.True(element.HitTest(new Point2D(center.X, center.Y + new MeasurementUnit(35, MeasurementUnitType.Millimeter))));
        }
    }
}
