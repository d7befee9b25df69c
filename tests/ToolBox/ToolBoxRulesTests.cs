/*
 * Checks two toolbox rules: when Escape dismisses the colour picker, and that an image list
 * refuses images of the wrong size. Escape is delivered through Control.ProcessDialogKey, which is
 * protected and so is reached by reflection.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxdaLio.ToolBox.ColorPicker;
using IxdaLio.ToolboxCore;
using Xunit;

namespace ScientificComputing.Tests.ToolBox
{
    /// <summary>Rules the jobs rest on: dismissal of the colour pad, image list sizes.</summary>
    [Collection("ToolBox")]
    public class ToolBoxRulesTests
    {
        static bool PressEscape(Control control)
        {
            // The returned bool tells whether the control handled the key. False means it let
            // Escape pass on.
            return (bool)typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { Keys.Escape });
        }

        [Fact]
        public void ColorPickerCancelsAndLeavesItsParentOnEscapeUnlessInEditorMode()
        {
            using (Form form = new Form())
            {
                ColorPickerControl picker = new ColorPickerControl(false);
                int cancelled = 0;
                picker.Cancelled += delegate { cancelled++; };
                form.Controls.Add(picker);
                form.Show();

                // In editor mode, Escape must go unhandled. It raises no Cancelled event and
                // leaves the picker on the form.
                picker.EditorMode = true;
                Assert.False(PressEscape(picker));
                Assert.Equal(0, cancelled);
                Assert.True(form.Controls.Contains(picker));

                // Outside editor mode, Escape is handled. It raises Cancelled once and takes the
                // picker off its parent.
                picker.EditorMode = false;
                Assert.True(PressEscape(picker));
                Assert.Equal(1, cancelled);
                Assert.Null(picker.Parent);
                // The picker no longer belongs to the form, so disposing the form would not
                // dispose it. It is disposed here by hand.
                picker.Dispose();
                form.Close();
            }
        }

        [Fact]
        public void ImageListRejectsImagesOfAnotherSize()
        {
            SimpleImageList list = new SimpleImageList(16, 16);
            using (Bitmap small = new Bitmap(8, 8))
            {
                // xUnit's Assert.Throws<Exception> matches only the exact type Exception. A more
                // specific exception would fail the test.
                Assert.Throws<Exception>(() => list.Images.Add(small));
            }
            // The rejected add must leave the list empty.
            Assert.Equal(0, list.Images.Count);
        }
    }
}
