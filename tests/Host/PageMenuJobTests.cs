/*
 * Opens the page context menu, and once the element menu, through ContextMenuJobTests.Capture and
 * clicks commands by caption. Afterwards it checks the page: its layer count, a page setup value,
 * the layout of connected boxes, and a mirrored line. The Page Setup command opens a modal dialog,
 * so a ModalCloser callback fills in and confirms that dialog while the click is running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class PageMenuJobTests
    {
        /// <summary>
        /// Opens the page menu at control point (100,100) and returns it, captured before it pops
        /// up.
        /// </summary>
        private static Menu PageMenu(HostFixture f)
        {
            return ContextMenuJobTests.Capture(f, () => f.Host.ShowPageContextMenu(new Point(100, 100)));
        }

        /// <summary>
        /// A 1 by 0.5 inch box with one input-output connection point at its middle centre, so
        /// connectors can join the boxes.
        /// </summary>
        private static ElementRectangle Box(HostFixture f, double x, double y)
        {
            ElementRectangle box = new ElementRectangle(new Rectangle2D(x, y, 1, 0.5, MeasurementUnitType.Inch));
            box.ConnectionPoints.Add(new ConnectionPoint(ConnectionPointType.InputOutput, ElementPointPositionType.MiddleCenter));
            PageFunctionality.AddElementToPage(f.Page, box);
            return box;
        }

        [Fact]
        public void AddLayerAddsALayerToThePage()
        {
            using (HostFixture f = new HostFixture())
            {
                int layers = f.Page.Layers.Count;
                ContextMenuJobTests.Click(PageMenu(f), "Add Layer");
                Assert.Equal(layers + 1, f.Page.Layers.Count);
            }
        }

        [Fact]
        public void PageSetupOkWritesTheChangedValueToThePage()
        {
            using (HostFixture f = new HostFixture())
            {
                Assert.NotEqual("Hierarchical", f.Page.LayoutStyle);
                bool seen = false;
                // The callback leaves any other form alone by returning false. It returns true
                // only after it has clicked OK on the PageSetupDialog.
                using (new ModalCloser(form =>
                {
                    if (form.GetType().Name != "PageSetupDialog")
                        return false;
                    seen = true;
                    foreach (Control control in form.Controls)
                    {
                        PropertyGrid grid = control as PropertyGrid;
                        if (grid != null)
                            TypeDescriptor.GetProperties(grid.SelectedObject)["LayoutStyle"].SetValue(grid.SelectedObject, "Hierarchical");
                    }
                    foreach (Control control in form.Controls)
                        if (control is Button && control.Text == "OK")
                        {
                            ((Button)control).PerformClick();
                            return true;
                        }
                    return false;
                }))
                {
                    ContextMenuJobTests.Click(PageMenu(f), "Page Setup");
                }
                // Both checks are needed: that the callback ran, and that the value reached the
                // page. Without the first, a dialog that never opened would go unnoticed.
                Assert.True(seen);
                Assert.Equal("Hierarchical", f.Page.LayoutStyle);
            }
        }

        [Fact]
        public void LayoutArrangesConnectedElements()
        {
            using (HostFixture f = new HostFixture())
            {
                // All three boxes start on the same spot at (1,1) inches, so any spread afterwards
                // comes from the layout.
                ElementRectangle root = Box(f, 1, 1);
                ElementRectangle left = Box(f, 1, 1);
                ElementRectangle right = Box(f, 1, 1);
                // The root is linked to left and to right by one connector each, which makes a
                // two-level tree.
                Assert.True(ElementFunctionality.ConnectElements(new ConnectorLine(), root.ConnectionPoints[0], left.ConnectionPoints[0]));
                Assert.True(ElementFunctionality.ConnectElements(new ConnectorLine(), root.ConnectionPoints[0], right.ConnectionPoints[0]));
                f.Page.LayoutStyle = "Hierarchical";

                ContextMenuJobTests.Click(PageMenu(f), "Layout Elements");

                // The hierarchical layout must put both children below the root, on one row, side
                // by side.
                Assert.True(left.Location.Y.Inch > root.Location.Y.Inch);
                Assert.Equal(left.Location.Y.Inch, right.Location.Y.Inch, 3);
                Assert.NotEqual(left.Location.X.Inch, right.Location.X.Inch);
            }
        }

        [Fact]
        public void FlipHorizontallyMirrorsTheElement()
        {
            using (HostFixture f = new HostFixture())
            {
                // A line from (1,1) to (3,2) inches.
                ElementLine line = new ElementLine(
                    new Point2D(new MeasurementUnit(1, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch)),
                    new Point2D(new MeasurementUnit(3, MeasurementUnitType.Inch), new MeasurementUnit(2, MeasurementUnitType.Inch)));
                PageFunctionality.AddElementToPage(f.Page, line);
                PageFunctionality.SelectElements(new SimpleElementCollection(line));
                SimpleElementCollection selected = new SimpleElementCollection(line);

                ContextMenuJobTests.Click(ContextMenuJobTests.Capture(f, () => f.Host.ShowElementContextMenu(new Point(100, 100), selected, line, null)), "Flip", "Flip Horizontally");

                // Flipping within the line's own span of 1 to 3 inches swaps the x values. The
                // start becomes (3,1), the end's x becomes 1, and y stays the same.
                Assert.Equal(3, line.StartPoint.X.Inch, 3);
                Assert.Equal(1, line.StartPoint.Y.Inch, 3);
                Assert.Equal(1, line.EndPoint.X.Inch, 3);
            }
        }
    }
}
