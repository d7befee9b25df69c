/*
 * Checks that the host's style modifiers write to the document's default style when nothing is
 * selected, and to the selected element's style when something is. Each modifier is looked up by
 * its DesktopHostModifiers key and cast to the interface it implements. Latched modifiers take a
 * flag and edit-list modifiers take text. Drop modifiers have a value set first and are applied
 * with OnClick. The last test feeds text that is not a usable size and expects the size to stay as
 * it was.
 */
using System.Drawing;
using IxdaLio.DesktopHost;
using IxdaLio.DesktopHost.Modifiers;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class ModifierJobTests
    {
        /// <summary>
        /// Adds a 2 by 1 inch rectangle at (1,1) inches and makes it the only selected element, so
        /// the modifiers act on it.
        /// </summary>
        private static ElementRectangle AddSelectedRectangle(HostFixture f)
        {
            ElementRectangle rectangle = new ElementRectangle(new Rectangle2D(
                new Point2D(new MeasurementUnit(1, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch)),
                new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(1, MeasurementUnitType.Inch))));
            PageFunctionality.AddElementToPage(f.Page, rectangle);
            PageFunctionality.SelectElements(new SimpleElementCollection(rectangle));
            return rectangle;
        }

        [Fact]
        public void ModifiersChangeTheDefaultStyleWhenNothingIsSelected()
        {
            using (HostFixture f = new HostFixture())
            {
                // The same Style object is read after each change, so these checks need the
                // modifiers to change it in place.
                Style style = f.Host.Document.DefaultStyle;
                ((IDesktopLatchedModifier)f.Host.Modifiers[DesktopHostModifiers.TextBold]).SetLatched(true);
                Assert.True(style.TextProperties.Font.Bold);

                ((IDesktopEditListModifier)f.Host.Modifiers[DesktopHostModifiers.TextFontSize]).LatchValue("20");
                Assert.Equal(20f, style.TextProperties.Font.Size);
                // Setting the size must keep the bold flag set earlier.
                Assert.True(style.TextProperties.Font.Bold);

                IDesktopDropModifier fill = (IDesktopDropModifier)f.Host.Modifiers[DesktopHostModifiers.FillColor];
                // The colour is set on the modifier's value and then applied by OnClick.
                fill.Value.Value = Color.Green;
                fill.OnClick();
                Assert.Equal(Color.Green.ToArgb(), style.FillProperties.Color.ToArgb());
            }
        }

        [Fact]
        public void ModifiersChangeTheSelectedElementsStyle()
        {
            using (HostFixture f = new HostFixture())
            {
                ElementRectangle rectangle = AddSelectedRectangle(f);
                Assert.Equal(1, f.Page.SelectedElements.Count);

                TextVerticalAlignmentModifier vertical = (TextVerticalAlignmentModifier)f.Host.Modifiers[DesktopHostModifiers.TextVerticalAlignment];
                // Index 2 of the alignment values gives Bottom, as the assertion checks.
                vertical.LatchValue(vertical.Values[2]);
                Assert.Equal(VerticalAlignment.Bottom, rectangle.Style.TextProperties.VerticalAlignment);

                IDesktopDropModifier textColor = (IDesktopDropModifier)f.Host.Modifiers[DesktopHostModifiers.TextColor];
                textColor.Value.Value = Color.Blue;
                textColor.OnClick();
                Assert.Equal(Color.Blue.ToArgb(), rectangle.Style.TextProperties.Color.ToArgb());
                // The selected element's text colour changes while the default style keeps its
                // own.
                Assert.NotEqual(Color.Blue.ToArgb(), f.Host.Document.DefaultStyle.TextProperties.Color.ToArgb());
            }
        }

        [Fact]
        public void FontSizeIgnoresTextThatIsNoSize()
        {
            using (HostFixture f = new HostFixture())
            {
                float size = f.Host.Document.DefaultStyle.TextProperties.Font.Size;
                IDesktopEditListModifier fontSize = (IDesktopEditListModifier)f.Host.Modifiers[DesktopHostModifiers.TextFontSize];
                // Neither non-numeric text nor a negative size may change the default font size.
                fontSize.LatchValue("big");
                fontSize.LatchValue("-3");
                Assert.Equal(size, f.Host.Document.DefaultStyle.TextProperties.Font.Size);
            }
        }
    }
}
