using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class ViewerCloseTests
    {
        [Fact]
        public void ZoomClickTimerDoesNotTickAfterTheWindowCloses()
        {
            Point cursor = Cursor.Position;
            HostFixture f = new HostFixture();
            Page page = f.Page;
            double zoom = page.ZoomLevel;
            f.Host.CurrentTool = "Zoom";
            f.Drag(new Point(200, 150));
            // Closed before the click timer fires; a tick would throw out of the pump on the
            // disposed viewer, or zoom the page in.
            f.Form.Close();
            f.Form.Dispose();
            f.Pump(SystemInformation.DoubleClickTime + 200);
            Cursor.Position = cursor;
            Assert.Equal(zoom, (double)page.ZoomLevel);
        }
    }
}
