/*
 * Exercises the host's pointer tools on a live viewer through HostFixture's simulated mouse:
 * selecting, moving, resizing and rotating a rectangle, then zooming with a drawn box and panning.
 * Page positions in inches are turned into control pixels using the viewer's current zoom and DPI,
 * so each point has to be computed after the page state it depends on. Resizing and rotating skip
 * the hit test. A point tool is built for one specific handle, installed on the viewer directly,
 * and then fed a press, two moves and a release.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class InteractionJobTests
    {
        /// <summary>
        /// A 2 by 1 inch rectangle with its top-left corner at (2,2) inches, so its centre is at
        /// (3, 2.5).
        /// </summary>
        private static ElementRectangle AddRectangle(HostFixture f)
        {
            ElementRectangle rectangle = new ElementRectangle(new Rectangle2D(
                new Point2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(2, MeasurementUnitType.Inch)),
                new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch))));
            PageFunctionality.AddElementToPage(f.Page, rectangle);
            return rectangle;
        }

        /// <summary>
        /// Converts a page position into viewer pixels and rounds it to the nearest whole point, as
        /// mouse events need.
        /// </summary>
        private static Point ToControl(HostFixture f, MeasurementUnit x, MeasurementUnit y)
        {
            PointF p = f.Host.PageViewer.PageToControl(new Point2D(x, y)).ToPointF(f.Host.PageViewer.DpiX, f.Host.PageViewer.DpiY);
            return Point.Round(p);
        }

        [Fact]
        public void SelectionMovingResizingAndRotating()
        {
            using (HostFixture f = new HostFixture())
            {
                ElementRectangle rectangle = AddRectangle(f);
                Rectangle2D bounds = rectangle.Bounds;
                // The centre comes from the bounds: 2 + 2/2 = 3 and 2 + 1/2 = 2.5 inches.
                Point centre = ToControl(f, bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);

                f.Host.CurrentTool = "Selection";
                // A drag with a single point is a hover, press and release in the same place,
                // which is a click.
                f.Drag(centre);
                Assert.Contains(rectangle, f.Page.SelectedElements.Cast<Element>());
                // Lets the click timer run out, so the next press is not taken as the second half
                // of a double-click.
                f.Pump(SystemInformation.DoubleClickTime + 100);

                // Dragging the selected element hands over from the Selection tool to the Moving tool.
                Assert.True(rectangle.Selected);
                f.Drag(centre, new Point(centre.X + 30, centre.Y + 15), new Point(centre.X + 60, centre.Y + 30));
                // The drag moves the pointer 60 pixels right. More than 0.2 inch of movement is
                // required, and the width must stay the same, so this was a move and not a resize.
                Assert.True(rectangle.Bounds.Left.Inch > bounds.Left.Inch + 0.2, rectangle.Bounds.ToString());
                Assert.Equal(bounds.Width.Inch, rectangle.Bounds.Width.Inch, 3);

                // Bounds are read again after the move, because the corner position is computed
                // from them.
                bounds = rectangle.Bounds;
                ElementPoint handle = null;
                foreach (ElementPoint point in rectangle.ResizeHandles)
                    if (point.PositionType == ElementPointPositionType.BottomRight)
                        handle = point;
                Point corner = ToControl(f, bounds.Right, bounds.Bottom);
                // The bottom-right handle gets its own point tool, initialised with the host and
                // viewer before it becomes the current tool.
                IxdaLio.DesktopHost.Tools.IDesktopTool resizing = new IxdaLio.DesktopHost.Tools.ElementPointTool(handle);
                resizing.Initialize(f.Host, f.Host.PageViewer);
                HostFixture.Invoke(f.Host.PageViewer, "SetCurrentTool", resizing);
                f.Mouse("OnMouseDown", corner.X, corner.Y);
                f.Mouse("OnMouseMove", corner.X + 30, corner.Y + 30);
                f.Mouse("OnMouseMove", corner.X + 60, corner.Y + 60);
                f.Mouse("OnMouseUp", corner.X + 60, corner.Y + 60);
                // Dragging the corner 60 pixels outwards must widen the rectangle by more than 0.2
                // inch.
                Assert.True(rectangle.Bounds.Width.Inch > bounds.Width.Inch + 0.2, rectangle.Bounds.ToString());

                // A rotation point dragged around the pin point turns the element.
                ElementPoint rotation = null;
                // Keeps the last rotation point in the collection.
                foreach (ElementPoint point in rectangle.RotationPoints)
                    rotation = point;
                // Rotation points are held in the element's own coordinates, so they are converted
                // to page coordinates before going to control pixels.
                Point2D at = CoordinateConverter.ContainerToPage(rectangle, rotation.Location);
                Point start = ToControl(f, at.X, at.Y);
                IxdaLio.DesktopHost.Tools.IDesktopTool rotating = new IxdaLio.DesktopHost.Tools.ElementPointTool(rotation);
                rotating.Initialize(f.Host, f.Host.PageViewer);
                HostFixture.Invoke(f.Host.PageViewer, "SetCurrentTool", rotating);
                f.Mouse("OnMouseDown", start.X, start.Y);
                f.Mouse("OnMouseMove", start.X + 20, start.Y + 40);
                f.Mouse("OnMouseMove", start.X + 40, start.Y + 80);
                f.Mouse("OnMouseUp", start.X + 40, start.Y + 80);
                // Any angle other than zero, to one decimal place, passes.
                Assert.NotEqual(0.0, rectangle.Angle.Degree, 1);
            }
        }

        [Fact]
        public void ZoomBoxZoomsInAndPanMovesTheView()
        {
            using (HostFixture f = new HostFixture())
            {
                // Zoom level before the box is drawn, read as a number so it can be compared.
                double zoom = (double)f.Page.ZoomLevel;
                f.Host.CurrentTool = "Zoom";
                f.Drag(new Point(200, 150), new Point(250, 190), new Point(300, 230));
                // A 100 by 80 pixel box must more than double the zoom level.
                Assert.True((double)f.Page.ZoomLevel > zoom * 2, f.Page.ZoomLevel.ToString());

                // View rectangle before the pan. The 60 by 40 pixel drag must shift its left edge.
                Rectangle2D view = f.Page.PageView.ViewRectangle;
                f.Host.CurrentTool = "Pan";
                f.Drag(new Point(200, 150), new Point(230, 170), new Point(260, 190));
                Assert.NotEqual(view.Left.Inch, f.Page.PageView.ViewRectangle.Left.Inch, 3);
            }
        }
    }
}
