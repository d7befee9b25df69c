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

        public HostFixture()
        {
            Form.ClientSize = new Size(800, 600);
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
            Invoke(Host.PageViewer, what, e);
        }

        public void Drag(params Point[] points)
        {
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

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }

    public class DesktopHostJobTests
    {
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
        public void DragToolCreatesItsElement(string tool, Type elementType)
        {
            using (HostFixture f = new HostFixture())
            {
                f.Host.CurrentTool = tool;
                f.Drag(new Point(300, 200), new Point(340, 230), new Point(380, 260), new Point(420, 300));
                Assert.Equal(1, f.Page.Elements.Count);
                Assert.IsType(elementType, f.Page.Elements[0]);
            }
        }
    }
}
