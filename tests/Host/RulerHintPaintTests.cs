/*
 * Draws a rectangle in the host by dragging with the Rectangle tool, lets queued messages run,
 * then compares one pixel actually on screen with the viewer's own painted output. A difference
 * means the ruler hint painting left the screen out of step with the page.
 */
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DesktopHost;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class RulerHintPaintTests
    {
        [Fact]
        public void RulerHintPaintLeavesThePageBetweenTheRulersOnScreen()
        {
            using (HostFixture f = new HostFixture())
            {
                f.Host.CurrentTool = "Rectangle";
                f.Drag(new Point(200, 150), new Point(240, 180), new Point(280, 210), new Point(320, 250));
                f.Pump(300);
                PageViewer viewer = f.Host.PageViewer;
                using (Bitmap screen = new Bitmap(viewer.ClientSize.Width, viewer.ClientSize.Height))
                using (Bitmap expected = f.Paint())
                {
                    // CopyFromScreen reads what is visible, so the viewer must be shown and
                    // uncovered for the comparison to hold.
                    using (Graphics g = Graphics.FromImage(screen))
                        g.CopyFromScreen(viewer.PointToScreen(Point.Empty), Point.Empty, screen.Size);
                    // (100, 100) lies between the rulers and the drag end, outside the new rectangle.
                    Assert.Equal(expected.GetPixel(100, 100), screen.GetPixel(100, 100));
                }
            }
        }
    }
}
