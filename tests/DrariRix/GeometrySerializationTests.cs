/*
 * Saves a one-page document holding a polyspline, a Bezier chain and a circular arc element to a
 * memory stream, then loads it back. It checks that the element count matches, that each element's
 * bounds match by index, and that hit tests on the loaded curves land on them.
 */
using System;
using System.IO;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.DrariRix
{
    public class GeometrySerializationTests
    {
        static Point2D Mm(double x, double y) { return new Point2D(x, y, MeasurementUnitType.Millimeter); }

        // The curved primitives write and read their own data inside the document file.
        [Fact]
        public void CurvedPrimitivesKeepTheirGeometryThroughSaveAndLoad()
        {
            Document document = new Document();
            Page page = new Page(MeasurementUnitType.Millimeter);
            document.Pages.Add(page);
            Polyspline polyspline = new Polyspline();
            polyspline.AddToTail(new Line(Mm(0, 0), Mm(10, 0)));
            // The arc's rectangle spans x 10 to 20 and y 0 to 10, a circle of centre (15,5) and
            // radius 5, so (20,5) lies on it; it is also the first point passed to the next
            // BezierCurve.
            polyspline.AddToTail(new Arc(new Rectangle2D(10, 0, 10, 10, MeasurementUnitType.Millimeter), 270, 90));
            polyspline.AddToTail(new BezierCurve(Mm(20, 5), Mm(30, 5), Mm(22, 0), Mm(28, 10)));
            PageFunctionality.AddElementToPage(page, new ElementPolyspline(polyspline));
            BezierCurves chain = new BezierCurves(new BezierCurve(Mm(0, 20), Mm(10, 20), Mm(2, 25), Mm(8, 25)));
            // With Symmetric sharing, the new curve's first control (12,15) mirrors the earlier
            // control (8,25) through (10,20): 2·10−8 = 12 and 2·20−25 = 15.
            chain.AddToTail(Mm(20, 20), Mm(12, 15), Mm(18, 15), BezierCurvesSharedPointType.Symmetric);
            PageFunctionality.AddElementToPage(page, new ElementBezierCurves(chain));
            PageFunctionality.AddElementToPage(page, new ElementCircularArc(Mm(0, 100), Mm(20, 100), Mm(10, 95)));

            MemoryStream stream = new MemoryStream();
            document.SaveDocument(stream);
            // Saving leaves the stream at its end, so it is rewound before loading.
            stream.Position = 0;
            Page loaded = Document.LoadDocument(stream).Pages[0];

            Assert.Equal(page.Elements.Count, loaded.Elements.Count);
            // Bounds are compared index by index, so loading must also keep the elements in their
            // order.
            for (int i = 0; i < page.Elements.Count; i++)
                Assert.Equal(page.Elements[i].Bounds, loaded.Elements[i].Bounds);
            // Hit tests follow the loaded curves: on the arc's quarter, on the chain's second curve.
            Assert.True(loaded.Elements[0].HitTest(Mm(20, 5)));
            // At t = 0.5 the second curve, (10,20) to (20,20) with controls (12,15) and (18,15),
            // is at x (10+36+54+20)/8 = 15 and y (20+45+45+20)/8 = 16.25.
            Assert.True(loaded.Elements[1].HitTest(Mm(15, 16.25)));
        }
    }
}
