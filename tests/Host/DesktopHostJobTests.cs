using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxdaLio.DesktopHost;
using IxdaLio.DrariRix;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    /// <summary>A DesktopHost with a new document in a shown form, and mouse input sent to its viewer.</summary>
    internal sealed class HostFixture : IDisposable
    {
        public readonly Form Form = new Form();
        public readonly DesktopHost Host = new DesktopHost(false);
        private readonly Point cursor = Cursor.Position;

        public HostFixture()
        {
            // xvfb-run's default screen is 640 x 480; the cursor must stay on it.
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = Point.Empty;
            Form.ClientSize = new Size(600, 440);
            Host.Dock = DockStyle.Fill;
            Form.Controls.Add(Host);
            Document document = new Document();
            Page page = new Page();
            document.Pages.Add(page);
            document.ActivePage = page;
            Host.Document = document;
            Form.Show();
            Application.DoEvents();
        }

        public Page Page { get { return Host.Document.ActivePage; } }

        public Bitmap Paint()
        {
            PageViewer viewer = Host.PageViewer;
            Bitmap bitmap = new Bitmap(viewer.ClientSize.Width, viewer.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Magenta);
                Invoke(viewer, "OnPaint", new PaintEventArgs(g, viewer.ClientRectangle));
            }
            return bitmap;
        }

        public void Mouse(string what, int x, int y)
        {
            // The viewer ignores a move that is not where the cursor is, so the cursor goes there first.
            Cursor.Position = Host.PageViewer.PointToScreen(new Point(x, y));
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            if (what == "OnMouseDown")
                SetMouseState(MouseButtons.Left);
            Invoke(Host.PageViewer, what, e);
            if (what == "OnMouseUp")
                SetMouseState(MouseButtons.None);
        }

        /// <summary>
        /// Tools read Control.MouseButtons (held or released); under Mono/X11 that is the X
        /// driver's mouse state, set here to match the sent events.
        /// </summary>
        private static void SetMouseState(MouseButtons buttons)
        {
            Type driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            FieldInfo state = driver == null ? null : driver.GetField("MouseState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (state != null)
                state.SetValue(null, buttons);
        }

        public void Drag(params Point[] points)
        {
            // The hover comes first, so the viewer knows what is under the mouse.
            Mouse("OnMouseMove", points[0].X, points[0].Y);
            Mouse("OnMouseDown", points[0].X, points[0].Y);
            for (int i = 1; i < points.Length; i++)
                Mouse("OnMouseMove", points[i].X, points[i].Y);
            Mouse("OnMouseUp", points[points.Length - 1].X, points[points.Length - 1].Y);
        }

        public static object Invoke(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            MethodInfo info = null;
            for (; info == null && type != null; type = type.BaseType)
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            return info.Invoke(target, args);
        }

        /// <summary>Runs the message loop for the given time, so tools' click timers fire.</summary>
        public void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            // A click timer still pending would fire on a closed viewer.
            Pump(SystemInformation.DoubleClickTime + 200);
            Cursor.Position = cursor;
            Form.Close();
            Form.Dispose();
        }
    }

    public class DesktopHostJobTests
    {
        private static object Invoke(object target, string method, params object[] args)
        {
            return HostFixture.Invoke(target, method, args);
        }

        [Fact]
        public void PagePaintsWithRulersAndGrid()
        {
            using (HostFixture f = new HostFixture())
            using (Bitmap bitmap = f.Paint())
            {
                HashSet<int> colours = new HashSet<int>();
                for (int x = 0; x < bitmap.Width; x += 3)
                    for (int y = 0; y < bitmap.Height; y += 3)
                        colours.Add(bitmap.GetPixel(x, y).ToArgb());
                Assert.DoesNotContain(Color.Magenta.ToArgb(), colours);
                Assert.True(colours.Count > 3, "colours: " + colours.Count);
                // The page centre is white paper, the top strip is the horizontal ruler.
                Color paper = bitmap.GetPixel(bitmap.Width / 2 + 3, bitmap.Height / 2 + 3);
                Assert.True(paper.R > 220 && paper.G > 220 && paper.B > 220, paper.ToString());
                Assert.NotEqual(paper, bitmap.GetPixel(bitmap.Width / 2, 5));
            }
        }

        [Theory]
        [InlineData("Line", typeof(ElementLine))]
        [InlineData("Connector", typeof(RoutingConnector))]
        [InlineData("Rectangle", typeof(ElementRectangle))]
        [InlineData("Ellipse", typeof(ElementEllipse))]
        [InlineData("ParagraphText", typeof(ElementParagraphText))]
        [InlineData("ArtisticText", typeof(ElementArtisticText))]
        [InlineData("FreehandLine", typeof(ElementFreeline))]
        [InlineData("Curve", typeof(ElementCurve))]
        [InlineData("CircularArc", typeof(ElementCircularArc))]
        [InlineData("Bezier", typeof(ElementBezierCurve))]
        [InlineData("CardinalCurve", typeof(ElementCardinalCurve))]
        [InlineData("LineToLine", typeof(ElementLines))]
        [InlineData("CloudConnector", typeof(ElementClouds))]
        [InlineData("BezierToBezier", typeof(ElementBezierCurves))]
        public void DragToolCreatesItsElement(string tool, Type elementType)
        {
            using (HostFixture f = new HostFixture())
            {
                f.Host.CurrentTool = tool;
                f.Drag(new Point(200, 150), new Point(240, 180), new Point(280, 210), new Point(320, 250));
                // Curves take one more drag for each control point.
                if (tool == "Curve" || tool == "CircularArc" || tool == "Bezier")
                    f.Drag(new Point(260, 150), new Point(262, 140), new Point(265, 120));
                if (tool == "Bezier")
                    f.Drag(new Point(300, 250), new Point(302, 260), new Point(305, 280));
                // Tools of several segments take one more and end with Return.
                if (tool == "LineToLine" || tool == "CloudConnector" || tool == "BezierToBezier")
                {
                    f.Drag(new Point(320, 250), new Point(360, 250), new Point(400, 240));
                    Invoke(f.Host.PageViewer, "OnKeyDown", new KeyEventArgs(Keys.Return));
                }
                Assert.Equal(1, f.Page.Elements.Count);
                Assert.IsType(elementType, f.Page.Elements[0]);
            }
        }
    }
}
