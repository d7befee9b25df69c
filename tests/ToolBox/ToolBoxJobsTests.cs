/*
 * These tests drive the ToolBox controls by calling their protected input methods through
 * reflection instead of sending real input, so they need a display. Click raises a control's
 * click, and Find searches a control tree for a child of a given type that passes a test; most
 * tests use these two helpers to reach inner parts such as colour swatches. The colour picker,
 * page control, library list, image holder and property-grid editors are each checked on what they
 * return or raise. The editor tests use a stub service whose DropDownControl hands the
 * dropped-down control to a test action, which acts as the user.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxdaLio.ToolBox.ColorPicker;
using IxdaLio.ToolBox.Design;
using IxdaLio.ToolBox.LibraryList;
using IxdaLio.ToolBox.PageControl;
using IxdaLio.ToolBox.Utility;
using IxdaLio.ToolboxCore;
using Xunit;

namespace ScientificComputing.Tests.ToolBox
{
    /// <summary>The jobs of ToolboxCore and ToolBox, through their own classes (under Xvfb).</summary>
    [Collection("ToolBox")]
    public class ToolBoxJobsTests
    {
        internal static void Click(Control control)
        {
            // The swatches are not selectable, so PerformClick would do nothing; the click goes to OnClick.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Searches depth first: a child is tested before its own descendants, and earlier children
        /// before later ones. Returns the first match, or null when nothing matches.
        /// </summary>
        internal static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                if (found != null && match(found)) return found;
                found = Find(child, match);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void ColorPickerSwatchTransparentAndAlphaSetTheColourAndRaiseTheEvent()
        {
            using (ColorPickerControl picker = new ColorPickerControl(true))
            {
                picker.EditorMode = true;
                Color raised = Color.Empty;
                picker.SelectedColorChanged += delegate(object sender, SelectedColorChangedEventArgs e) { raised = e.SelectedColor; };

                // Swatches are matched by ToArgb because Color equality also compares names, so
                // FromArgb(0, 0, 255) does not equal the named Color.Blue.
                Click(Find<ColorPickerButton>(picker, b => b.Color.ToArgb() == Color.FromArgb(0, 0, 255).ToArgb()));
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), picker.SelectedColor.ToArgb());
                Assert.Equal(picker.SelectedColor, raised);

                // With alpha set to 128, clicking the red swatch raises (128, 255, 0, 0): a swatch
                // changes the colour but keeps the current alpha.
                picker.SelectedColor = Color.FromArgb(128, 0, 0, 255);
                Click(Find<ColorPickerButton>(picker, b => b.Color.ToArgb() == Color.FromArgb(255, 0, 0).ToArgb()));
                Assert.Equal(Color.FromArgb(128, 255, 0, 0).ToArgb(), raised.ToArgb());

                Click(Find<ColorPickerButton>(picker, b => b.Color == Color.Transparent));
                Assert.Equal(Color.Transparent, picker.SelectedColor);
                Assert.Equal(Color.Transparent, raised);
                // The "A" button is told apart from the swatches by type and text, and it is
                // disabled once Transparent is selected.
                Assert.False(Find<Button>(picker, b => !(b is ColorPickerButton) && b.Text == "A").Enabled);
            }
        }

        [Fact]
        public void PageControlShowsPagesAsNodesAndRaisesSelection()
        {
            using (Form form = new Form())
            {
                PageControl pages = new PageControl();
                pages.PageSize = PageControl.PageNodeSize.NodeHuge;
                form.Controls.Add(pages);
                form.Show();
                int raised = 0;
                pages.SelectedPageChanged += delegate { raised++; };

                for (int i = 1; i <= 3; i++) pages.Pages.Add(new PageNode(i));

                Assert.Equal(3, pages.ContentPanel.Controls.Count);
                Assert.True(pages.Pages[1].Control.Left > pages.Pages[0].Control.Left);
                // The expected height is 48 plus the top and bottom 3D borders; with 2-pixel
                // borders, for example, it is 52.
                Assert.Equal(48 + 2 * SystemInformation.Border3DSize.Height, pages.Height);

                // Clicking the second page's control selects that page and raises
                // SelectedPageChanged exactly once.
                Click(pages.Pages[1].Control);
                Assert.Same(pages.Pages[1], pages.SelectedPage);
                Assert.True(pages.Pages[1].Selected);
                Assert.Equal(1, raised);
                form.Close();
            }
        }

        [Fact]
        public void LibraryListTakesASecondButtonPressWhileTheFirstIsHeld()
        {
            using (LibraryListControl list = new LibraryListControl())
            {
                list.Items.Add(new LibraryListItem("Pump"));
                // The point lies 2 pixels inside the top-left corner of the first item, so every
                // press lands on that item.
                Point p = list.Items[0].ItemRectangle.Location + new Size(2, 2);
                MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                // The sequence is left down, right down while left is held, then left up; the
                // first item must still end up selected.
                down.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
                down.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0) });
                up.Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
                Assert.Same(list.Items[0], list.SelectedItem);
            }
        }

        [Fact]
        public void TripleResolutionImageTakesBackTheImagesItHolds()
        {
            using (Bitmap image = new Bitmap(20, 20))
            {
                // One 20x20 bitmap goes into all three slots, and the getters return it at widths
                // 16, 32 and 128. Writing each image back to its own property must leave those
                // widths unchanged.
                TripleResolutionImage images = new TripleResolutionImage(image, image, image);
                images.ListImage = images.ListImage;
                images.IconImage = images.IconImage;
                images.ThumbnailImage = images.ThumbnailImage;
                Assert.Equal(new[] { 16, 32, 128 }, new[] { images.ListImage.Width, images.IconImage.Width, images.ThumbnailImage.Width });
            }
        }

        /// <summary>
        /// Serves itself as the editor service; DropDownControl runs the test's Edit action on the
        /// control, CloseDropDown records that it was called, and ShowDialog always returns Cancel.
        /// </summary>
        class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            public Action<Control> Edit;
            public bool Closed;
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { Closed = true; }
            public void DropDownControl(Control control) { Edit(control); }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        /// <summary>
        /// A minimal context with no container, property or services.
        /// </summary>
        class Context : ITypeDescriptorContext
        {
            public IContainer Container { get { return null; } }
            public object Instance { get { return this; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public object GetService(Type serviceType) { return null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }

        [Fact]
        public void PropertyGridEditorsReturnTheEditedValue()
        {
            EditorService service = new EditorService();
            // The edit clicks the red swatch, and the editor must return red and close the
            // drop-down.
            service.Edit = control => Click(Find<ColorPickerButton>(control, b => b.Color.ToArgb() == Color.FromArgb(255, 0, 0).ToArgb()));
            object colour = new ExtendedColorEditor().EditValue(new Context(), service, Color.Black);
            Assert.Equal(Color.Red, colour);
            Assert.True(service.Closed);

            // Moving the track bar to 40 must give an opacity of 0.4, compared to three decimal
            // places.
            service.Edit = control => Find<TrackBar>(control, t => true).Value = 40;
            Assert.Equal(0.4f, (float)new OpacityEditor().EditValue(new Context(), service, 1f), 3);

            // The image editor asks for a file in a modal dialog; cancelling it keeps the value.
            using (Bitmap image = new Bitmap(4, 4))
            using (new ModalCloser())
            {
                // Cancelling the file dialog must return the very same image instance.
                Assert.Same(image, new ExtendedImageEditor().EditValue(new Context(), service, image));
            }
        }
    }
}
