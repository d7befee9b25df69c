/*
 * Paints the viewer into a bitmap through HostFixture.Paint and reads pixels back. Inch positions
 * on the page are converted into control pixels using the viewer's current zoom and DPI. The tests
 * cover a selected connector drawn with a tool, paragraph text, a repaint after one of two filled
 * rectangles moves, and an unfilled rectangle drawn while a pump unit is selected.
 */
using System;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class PaintJobTests
    {
        /// <summary>
        /// Builds a rectangle from its top-left corner and its size, all in inches.
        /// </summary>
        private static Rectangle2D InchRect(double x, double y, double width, double height)
        {
            return new Rectangle2D(new Point2D(new MeasurementUnit(x, MeasurementUnitType.Inch), new MeasurementUnit(y, MeasurementUnitType.Inch)),
                new Size2D(new MeasurementUnit(width, MeasurementUnitType.Inch), new MeasurementUnit(height, MeasurementUnitType.Inch)));
        }

        private static Point ToControl(HostFixture f, double x, double y)
        {
            Point2D page = new Point2D(new MeasurementUnit(x, MeasurementUnitType.Inch), new MeasurementUnit(y, MeasurementUnitType.Inch));
            return Point.Round(f.Host.PageViewer.PageToControl(page).ToPointF(f.Host.PageViewer.DpiX, f.Host.PageViewer.DpiY));
        }

        [Fact]
        public void SelectedConnectorPaintsItsLockedPoints()
        {
            using (HostFixture f = new HostFixture())
            {
                f.Host.CurrentTool = "Connector";
                f.Drag(new Point(200, 150), new Point(240, 180), new Point(280, 210), new Point(320, 250));
                // Selecting the connector brings its points into the paint that follows.
                PageFunctionality.SelectElements(new SimpleElementCollection(f.Page.Elements[0]));
                // Some of its points are disabled and drawn as a padlock bitmap.
                f.Paint().Dispose();
            }
        }

        [Fact]
        public void ParagraphTextIsPainted()
        {
            using (HostFixture f = new HostFixture())
            {
                PageFunctionality.AddElementToPage(f.Page, new ElementParagraphText("WWWWWW", InchRect(1, 1, 3, 1)));
                // The text box spans (1,1) to (4,2) inches, and only the pixels inside it are
                // scanned.
                Point from = ToControl(f, 1, 1), to = ToControl(f, 4, 2);
                // Counts pixels darker than half brightness. One such pixel is enough to show that
                // text was drawn.
                int ink = 0;
                using (Bitmap bitmap = f.Paint())
                    for (int x = from.X; x < to.X; x++)
                        for (int y = from.Y; y < to.Y; y++)
                            if (bitmap.GetPixel(x, y).GetBrightness() < 0.5)
                                ink++;
                Assert.True(ink > 0);
            }
        }

        [Fact]
        public void RepaintAfterAMoveKeepsTheOtherElement()
        {
            using (HostFixture f = new HostFixture())
            {
                ElementRectangle other = new ElementRectangle(InchRect(1, 1, 1, 1));
                ElementRectangle moved = new ElementRectangle(InchRect(4, 4, 1, 1));
                foreach (ElementRectangle rectangle in new ElementRectangle[] { other, moved })
                {
                    PageFunctionality.AddElementToPage(f.Page, rectangle);
                    // Both rectangles get a solid red fill, so a pixel inside either one reads
                    // exactly red.
                    rectangle.Style.FillProperties.Type = FillType.Solid;
                    rectangle.Style.FillProperties.Color = Color.Red;
                }
                // (1.5,1.5) inches is the centre of the rectangle that stays put. The moved one
                // starts at (4,4) and shifts half an inch, so it never reaches that point.
                Point inOther = ToControl(f, 1.5, 1.5);
                // A first paint before the move, so the second paint is a repaint after the
                // change.
                f.Paint().Dispose();
                ElementFunctionality.MoveElements(new SimpleElementCollection(moved), new Size2D(0.5, 0.5, MeasurementUnitType.Inch), false);
                using (Bitmap bitmap = f.Paint())
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(inOther.X, inOther.Y).ToArgb());
            }
        }

        [Fact]
        public void SelectedUnitLeavesAnUnfilledRectangleUnpainted()
        {
            using (HostFixture f = new HostFixture())
            {
                // PumpSet draws its symbol with temporary styles, the last one filling black.
                Element pump = (Element)Activator.CreateInstance(typeof(ValleDex.PFDLibBase).Assembly.GetType("ValleDex.PumpSet", true), true);
                // The pump unit is created by reflection, allowing a non-public constructor, and
                // added to the page before the rectangle is drawn.
                PageFunctionality.AddElementToPage(f.Page, pump);
                f.Host.CurrentTool = "Rectangle";
                // The drag draws a rectangle from (200,150) to (320,250) with the default style.
                f.Drag(new Point(200, 150), new Point(240, 180), new Point(280, 210), new Point(320, 250));
                PageFunctionality.SelectElements(new SimpleElementCollection(pump));
                // Pixel (260,200) lies inside the drawn rectangle and must stay white paper, not
                // the black of the pump's last temporary style.
                using (Bitmap bitmap = f.Paint())
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(260, 200).ToArgb());
            }
        }
    }
}
