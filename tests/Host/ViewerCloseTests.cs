using System.Drawing;
using System.Windows.Forms;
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
            f.Host.CurrentTool = "Zoom";
            f.Drag(new Point(200, 150));
            // Closed before the click timer fires; its tick must not reach the disposed viewer.
            f.Form.Close();
            f.Form.Dispose();
            f.Pump(SystemInformation.DoubleClickTime + 200);
            Cursor.Position = cursor;
        }
    }
}
