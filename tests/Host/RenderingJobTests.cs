/*
 * Checks that a page holding one solid red rectangle comes out right on each output path: export
 * to an image file, the printer engine drawing on a bitmap, and the web image engine writing an
 * HTML image map. A further test checks that GdiGraphics saves and restores its zoom and origin
 * and leaves the wrapped Graphics as it found it. All page tests share one helper that builds the
 * page. The tests check sampled pixel colours or text in the output, not whole images.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using IxdaLio.DesktopHost;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Rendering.GdiPlus;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class RenderingJobTests
    {
        /// <summary>
        /// Builds a document with one active page and a solid red rectangle 2 x 1 inch at (1, 1)
        /// inch. The rectangle comes back through the out parameter so a test can change it before
        /// rendering.
        /// </summary>
        private static Page PageWithRectangle(out ElementRectangle rectangle)
        {
            Document document = new Document();
            Page page = new Page();
            document.Pages.Add(page);
            document.ActivePage = page;
            rectangle = new ElementRectangle(new Rectangle2D(new Point2D(new MeasurementUnit(1, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch)),
                new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch))));
            PageFunctionality.AddElementToPage(page, rectangle);
            rectangle.Style.FillProperties.Type = FillType.Solid;
            rectangle.Style.FillProperties.Color = Color.Red;
            return page;
        }

        // The export dialog's options as the editor's Export Image passes them on, one per file type.
        [Theory]
        [InlineData(ExportFileType.Bmp, "bmp")]
        [InlineData(ExportFileType.Jpeg, "jpg")]
        [InlineData(ExportFileType.Png, "png")]
        public void ExportsTheActivePageAsAnImageFile(ExportFileType type, string extension)
        {
            ElementRectangle rectangle;
            Page page = PageWithRectangle(out rectangle);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "host-export." + extension);
            // The options ask for a 300 x 400 pixel image at 96 dpi, and ExportImage returns true
            // when the file was written.
            Assert.True(ImageExportHandler.ExportImage(file, new ExportFileOptions(type, 300, 400, 96, 96), page));
            using (Bitmap image = new Bitmap(file))
            {
                Assert.Equal(new Size(300, 400), image.Size);
                // The red rectangle lies one inch in and one inch down on an 8.5 x 11 inch page.
                Color inside = image.GetPixel(300 * 2 / 9, 400 * 3 / 22);
                // The colour is checked against thresholds rather than exact red because JPEG is
                // lossy. The message shows the colour read when the check fails.
                Assert.True(inside.R > 200 && inside.G < 80, inside.ToString());
            }
            File.Delete(file);
        }

        [Fact]
        public void PrinterEngineRendersThePage()
        {
            ElementRectangle rectangle;
            Page page = PageWithRectangle(out rectangle);
            // 850 x 1100 pixels at 100 dpi is exactly 8.5 x 11 inch, so one inch is 100 pixels on
            // this sheet.
            using (Bitmap sheet = new Bitmap(850, 1100))
            {
                sheet.SetResolution(100, 100);
                using (Graphics g = Graphics.FromImage(sheet))
                using (RenderToPrinterEngine engine = new RenderToPrinterEngine(g, MeasurementUnitType.Inch))
                {
                    g.Clear(Color.White);
                    Assert.Equal("Printer", engine.DeviceName);
                    // The render area is the page rectangle in inches, the same unit the engine
                    // was created with.
                    engine.Graphics.RenderArea = page.DisplayRectangle.ToRectangleF(MeasurementUnitType.Inch);
                    page.DrawContents(engine);
                }
                // (200, 150) is 2 inch across and 1.5 inch down, inside the rectangle. (50, 50)
                // lies half an inch in, so it must keep the white from Clear.
                Color inside = sheet.GetPixel(200, 150);
                Assert.True(inside.R > 200 && inside.G < 80, inside.ToString());
                Assert.Equal(Color.White.ToArgb(), sheet.GetPixel(50, 50).ToArgb());
            }
        }

        [Fact]
        public void WebImageEngineWritesTheImageMapOfClickableElements()
        {
            ElementRectangle rectangle;
            Page page = PageWithRectangle(out rectangle);
            // The hand cursor is what this test sets on the rectangle before it expects an area
            // entry in the map.
            rectangle.Behavior.Cursor = CursorStyle.Hand;
            StringWriter writer = new StringWriter();
            // 816 x 1056 pixels is 8.5 x 11 inch at 96 pixels per inch, matching the engine's
            // pixel unit.
            using (Bitmap image = new Bitmap(816, 1056))
            using (Graphics g = Graphics.FromImage(image))
            using (RenderToWebImageEngine engine = new RenderToWebImageEngine(g, MeasurementUnitType.Pixel))
            {
                engine.Graphics.RenderArea = page.DisplayRectangle.ToRectangleF(MeasurementUnitType.Pixel);
                // The map is written to the StringWriter between StartRendering and EndRendering.
                // Its id comes from the last argument, "map1".
                engine.StartRendering(writer, "diagram", "postback", "map1");
                page.DrawContents(engine);
                Assert.True(engine.EndRendering());
            }
            string map = writer.ToString();
            Assert.Contains("<map id=\"map1\"", map);
            Assert.Contains("<area", map);
        }

        [Fact]
        public void GdiGraphicsRestoresSavedStateAndGivesTheGraphicsBack()
        {
            using (Bitmap bitmap = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // This is the page unit the Graphics must have again after GdiGraphics is
                // disposed.
                g.PageUnit = GraphicsUnit.Display;
                using (GdiGraphics graphics = new GdiGraphics(g, MeasurementUnitType.Millimeter))
                {
                    graphics.ZoomLevel = 200;
                    graphics.Origin = new PointF(5, 5);
                    // The state is saved at 200 % zoom and origin (5, 5), then overwritten, so the
                    // asserts show that RestoreState brought the saved values back.
                    IxdaLio.DrariRix.IRenderGraphicsState state = graphics.SaveState();
                    graphics.ZoomLevel = 50;
                    graphics.Origin = PointF.Empty;
                    graphics.RestoreState(state);
                    Assert.Equal(200.0, graphics.ZoomLevel);
                    Assert.Equal(new PointF(5, 5), graphics.Origin);
                    // 10 mm at 200 % is 20 mm on the device.
                    Assert.Equal(graphics.MeasurementUnitToGraphicsUnit(10), (float)UnitPixel.ToPixel(new MeasurementUnit(20, MeasurementUnitType.Millimeter), g.DpiX).Value, 2);
                }
                // After GdiGraphics is disposed, the original page unit and an identity transform
                // show it undid its changes to the Graphics it was given.
                Assert.Equal(GraphicsUnit.Display, g.PageUnit);
                Assert.True(g.Transform.IsIdentity);
            }
        }
    }
}
