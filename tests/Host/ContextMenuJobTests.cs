/*
 * Drives the host's element and page context menus the way a user would. The host's show method
 * builds a menu, which is captured when it is assigned to the form, then walked item by item by
 * its visible text and clicked. Capture and Click are also used by the page menu tests. The one
 * fact selects elements, opens the menu over one of them, clicks a command, then checks the page's
 * element list, bounds, order or angle. Each step relies on the page state the step before it
 * left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.ToolboxCore;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class ContextMenuJobTests
    {
        /// <summary>
        /// Thrown from the ContextMenuChanged handler to unwind out of the show call before the
        /// popup's modal loop starts, so the test thread never blocks in it.
        /// </summary>
        private class MenuCaptured : Exception { }

        /// <summary>
        /// Builds the host's context menu and takes it as it is handed to the form, before the
        /// modal popup, so its commands can be clicked.
        /// </summary>
        internal static Menu Capture(HostFixture f, Action show)
        {
            // Set only inside the handler, and Assert.Throws fails the test unless the handler
            // threw, so a returned menu is never null.
            Menu captured = null;
            EventHandler handler = delegate
            {
                // The event also fires when the menu is cleared back to null, and only the
                // assignment of a menu is taken.
                if (f.Form.ContextMenu != null)
                {
                    captured = f.Form.ContextMenu;
                    throw new MenuCaptured();
                }
            };
            f.Form.ContextMenuChanged += handler;
            Assert.Throws<MenuCaptured>(() => show());
            // The handler is removed straight away, so later menu changes on the same form,
            // including the cleanup below, do not throw.
            f.Form.ContextMenuChanged -= handler;
            // Calls the host's menu-complete handler directly, because the popup that would end
            // the menu never ran.
            ContextMenuHandler.topLevelForm_MenuComplete(f.Form, EventArgs.Empty);
            return captured;
        }

        /// <summary>
        /// Walks the path one level at a time, comparing each text with the item captions after
        /// removing the '&amp;' mnemonic markers, so "Send to Back" also matches "Send to
        /// &amp;Back". If several items match, the last one wins. The last item found is clicked,
        /// so the final entry of the path must name a command.
        /// </summary>
        internal static void Click(Menu menu, params string[] path)
        {
            foreach (string text in path)
            {
                Menu next = null;
                foreach (MenuItem item in menu.MenuItems)
                    if (item.Text.Replace("&", "") == text)
                        next = item;
                // A missing caption fails with its text instead of a null reference one level
                // further down.
                Assert.True(next != null, "no menu item " + text);
                menu = next;
            }
            ((MenuItem)menu).PerformClick();
        }

        /// <summary>
        /// Adds a 2 by 1 inch rectangle with its top-left corner at (x, y) inches. The two used
        /// below, at (1,1) and (4,3), do not overlap.
        /// </summary>
        private static ElementRectangle Rectangle(HostFixture f, double x, double y)
        {
            ElementRectangle rectangle = new ElementRectangle(new Rectangle2D(
                new Point2D(new MeasurementUnit(x, MeasurementUnitType.Inch), new MeasurementUnit(y, MeasurementUnitType.Inch)),
                new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch))));
            PageFunctionality.AddElementToPage(f.Page, rectangle);
            return rectangle;
        }

        /// <summary>
        /// Copies the page's current selection into a new collection and opens the element menu at
        /// control point (100,100), with `over` as the element under the pointer.
        /// </summary>
        private static Menu ElementMenu(HostFixture f, Element over)
        {
            SimpleElementCollection selected = new SimpleElementCollection();
            foreach (Element element in f.Page.SelectedElements)
                selected.Add(element);
            return Capture(f, () => f.Host.ShowElementContextMenu(new Point(100, 100), selected, over, null));
        }

        [Fact]
        public void ElementMenuCommandsArrangeTheSelection()
        {
            using (HostFixture f = new HostFixture())
            {
                ElementRectangle first = Rectangle(f, 1, 1);
                ElementRectangle second = Rectangle(f, 4, 3);
                PageFunctionality.SelectElements(new SimpleElementCollection(new Element[] { first, second }));

                // Align Top moves the second rectangle's top from 3 inches to the first's 1 inch.
                // The check is to three decimals.
                Click(ElementMenu(f, first), "Align", "Top");
                Assert.Equal(first.Bounds.Top.Inch, second.Bounds.Top.Inch, 3);

                PageFunctionality.SelectElements(new SimpleElementCollection(second));
                Click(ElementMenu(f, second), "Order", "Send to Back");
                // Send to Back puts the element at the last index and Bring to Front at index 0,
                // so in this list index 0 is the front.
                Assert.Equal(f.Page.Elements.Count - 1, f.Page.Elements.IndexOf(second));
                Click(ElementMenu(f, second), "Order", "Bring to Front");
                Assert.Equal(0, f.Page.Elements.IndexOf(second));

                PageFunctionality.SelectElements(new SimpleElementCollection(new Element[] { first, second }));
                Click(ElementMenu(f, first), "Group Elements");
                // Grouping both rectangles leaves a single Group element on the page.
                Assert.Equal(1, f.Page.Elements.Count);
                Element group = f.Page.Elements[0];
                Assert.IsType<Group>(group);

                PageFunctionality.SelectElements(new SimpleElementCollection(group));
                Click(ElementMenu(f, group), "Rotate", "Rotate 90 Degrees Left");
                // Only a change away from zero is checked, not the exact amount turned.
                Assert.NotEqual(0.0, group.Angle.Degree, 3);
                Click(ElementMenu(f, group), "Ungroup");
                // Ungroup puts the two rectangles back on the page as separate elements.
                Assert.Equal(2, f.Page.Elements.Count);

                PageFunctionality.SelectElements(new SimpleElementCollection(first));
                Click(ElementMenu(f, first), "Copy");
                // Paste comes from the page menu, not the element menu, and the copy becomes a
                // third element.
                Click(Capture(f, () => f.Host.ShowPageContextMenu(new Point(100, 100))), "Paste");
                Assert.Equal(3, f.Page.Elements.Count);
                PageFunctionality.SelectElements(new SimpleElementCollection(first));
                Click(ElementMenu(f, first), "Cut");
                // Cut removes the original first rectangle, leaving the pasted copy and the second
                // rectangle.
                Assert.Equal(2, f.Page.Elements.Count);
                PageFunctionality.SelectElements(new SimpleElementCollection(second));
                Click(ElementMenu(f, second), "Delete");
                Assert.Equal(1, f.Page.Elements.Count);
            }
        }
    }
}
