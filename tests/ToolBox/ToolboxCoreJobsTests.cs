/*
 * Exercises the ToolboxCore jobs: owner-drawn menus, separator cleanup, thumbnail mouse handling,
 * showing a context menu on a form, mapping command names to images, and the about box. Protected
 * WinForms handlers such as OnMeasureItem, OnDrawItem and OnMouseDown are called by reflection, so
 * no real input is needed. Colours are checked by reading pixels from bitmaps filled with one
 * colour. Both test classes share the ToolBox collection, so xUnit never runs them in parallel
 * with each other, which matters for the static CommandImageManager.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxdaLio.ToolboxCore;
using Xunit;

namespace ScientificComputing.Tests.ToolBox
{
    /// <summary>The jobs of ToolboxCore (menus, command images) and the about box (under Xvfb).</summary>
    [Collection("ToolBox")]
    public class ToolboxCoreJobsTests
    {
        /// <summary>
        /// The 16×16 size matches the SimpleImageList(16, 16) lists used below. Every pixel holds
        /// the fill colour, so any sampled point identifies the image.
        /// </summary>
        static Bitmap Filled(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
            return bitmap;
        }

        static void Invoke(MenuItem item, string method, EventArgs e)
        {
            // The single EventArgs is passed as the method's only parameter.
            typeof(MenuItem).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { e });
        }

        /// <summary>Measures and draws one item on a canvas; returns the colour at the middle of its image pad.</summary>
        static Color DrawAndReadPad(MenuItem item, out MeasureItemEventArgs measure)
        {
            using (Bitmap canvas = new Bitmap(300, 40))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                // The item is measured first. Its ItemWidth and ItemHeight give the bounds it is
                // then drawn into.
                measure = new MeasureItemEventArgs(g, item.Index);
                Invoke(item, "OnMeasureItem", measure);
                Rectangle bounds = new Rectangle(0, 0, measure.ItemWidth, measure.ItemHeight);
                Invoke(item, "OnDrawItem", new DrawItemEventArgs(g, SystemFonts.MenuFont, bounds, item.Index, DrawItemState.None));
                // The image pad is taken as MenuHeight + 3 wide, and at least 16. For example, a
                // MenuHeight of 18 gives 21, and the pixel sampled is at x 10, halfway down the
                // item.
                int pad = Math.Max(SystemInformation.MenuHeight + 3, 16);
                return canvas.GetPixel(pad / 2, measure.ItemHeight / 2);
            }
        }

        [Fact]
        public void CoolMenuOrganizerMeasuresAndDrawsItemsWithImages()
        {
            using (Bitmap red = Filled(Color.Red))
            using (Bitmap blue = Filled(Color.Blue))
            using (CoolMenuOrganizer organizer = new CoolMenuOrganizer())
            {
                // Image 0 of this list is blue. The save item below refers to it by index.
                organizer.ImageList = new SimpleImageList(16, 16);
                organizer.ImageList.Images.Add(blue);
                ContextMenu menu = new ContextMenu();
                // Open carries its own red bitmap. Save uses image 0 of the organizer's list and
                // has a Ctrl+S shortcut.
                CoolMenuItem open = new CoolMenuItem("&Open", red, null);
                CoolMenuItem save = new CoolMenuItem("&Save", 0, Shortcut.CtrlS, null);
                menu.MenuItems.Add(open);
                menu.MenuItems.Add(save);

                // Attaching makes the menu's items owner-drawn. Detaching at the end must undo
                // that.
                organizer.AttachMenu(menu);

                Assert.True(open.OwnerDraw);
                MeasureItemEventArgs measure;
                Assert.Equal(Color.Red.ToArgb(), DrawAndReadPad(open, out measure).ToArgb());
                // An item is expected to be MenuHeight + 3 high.
                Assert.Equal(SystemInformation.MenuHeight + 3, measure.ItemHeight);
                int openWidth = measure.ItemWidth;
                Assert.Equal(Color.Blue.ToArgb(), DrawAndReadPad(save, out measure).ToArgb());
                Assert.True(measure.ItemWidth > openWidth, "the shortcut column widens the item");

                open.ShowImage = false;
                // With ShowImage off, the pad must no longer be drawn red.
                Assert.NotEqual(Color.Red.ToArgb(), DrawAndReadPad(open, out measure).ToArgb());

                organizer.DetachMenu(menu);
                Assert.False(open.OwnerDraw);
            }
        }

        [Fact]
        public void CleanMenuDropsLeadingRepeatedAndTrailingSeparators()
        {
            // Starts with two leading separators, a doubled separator between Open and Save, and a
            // trailing one. After cleaning, only "Open", "-", "Save" remain.
            ContextMenu menu = new ContextMenu(new MenuItem[] {
                new MenuItem("-"), new MenuItem("-"), new MenuItem("Open"), new MenuItem("-"), new MenuItem("-"),
                new MenuItem("Save"), new MenuItem("-") });
            // Index 5 is Save. Its submenu holds a doubled separator, which shows that cleaning
            // also reaches submenus once Save has moved to index 2.
            menu.MenuItems[5].MenuItems.AddRange(new MenuItem[] { new MenuItem("A"), new MenuItem("-"), new MenuItem("-"), new MenuItem("B") });

            MenuHelper.CleanMenu(menu);

            Assert.Equal(new[] { "Open", "-", "Save" }, Texts(menu));
            Assert.Equal(new[] { "A", "-", "B" }, Texts(menu.MenuItems[2]));
        }

        [Fact]
        public void ThumbnailListViewTakesASecondButtonPressWhileTheFirstIsHeld()
        {
            using (ThumbnailListView view = new ThumbnailListView())
            {
                // Taken from Control, but reflection dispatches these virtual methods to
                // ThumbnailListView's overrides.
                MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
                // A left press, then a right press while left is held, then a left release, all on
                // a new view. The test passes if no exception is thrown and nothing ends up
                // selected.
                down.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                down.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                up.Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.Null(view.SelectedItem);
            }
        }

        /// <summary>
        /// Collects the Text of the direct children only, in order.
        /// </summary>
        static string[] Texts(Menu menu)
        {
            string[] texts = new string[menu.MenuItems.Count];
            for (int i = 0; i < texts.Length; i++) texts[i] = menu.MenuItems[i].Text;
            return texts;
        }

        [Fact]
        public void ContextMenuHandlerShowsTheMenuOnTheForm()
        {
            using (Form form = new Form())
            {
                form.Show();
                ContextMenu original = new ContextMenu();
                form.ContextMenu = original;
                // A menu without items pops up (Popup is raised) but waits for no user, so Show
                // returns at once, as it does when the user dismisses a menu without a click.
                ContextMenu menu = new ContextMenu();
                bool popped = false;
                Exception second = null;
                // During Popup, ShowMenu has already put this menu in place as the form's
                // ContextMenu. A nested ShowMenu call is expected to throw.
                menu.Popup += delegate
                {
                    popped = true;
                    Assert.Same(menu, form.ContextMenu);
                    try { ContextMenuHandler.ShowMenu(form, menu, Point.Empty); } catch (Exception e) { second = e; }
                };
                // The point is passed in screen coordinates.
                ContextMenuHandler.ShowMenu(form, menu, form.PointToScreen(new Point(10, 10)));
                Assert.True(popped);
                Assert.NotNull(second);
                // Dismissed without a click (no MenuComplete on Mono): the form's own menu is back.
                Assert.Same(original, form.ContextMenu);
                form.Close();
            }
        }

        [Fact]
        public void CommandImageManagerMapsCommandNamesToImages()
        {
            object owner = new object();
            SimpleImageList images = new SimpleImageList(16, 16);
            using (Bitmap red = Filled(Color.Red))
            using (Bitmap green = Filled(Color.Green))
            {
                images.Images.Add(red);
                images.Images.Add(green);
                // Returns the index where this owner's images start in the shared
                // CommandImageList. Red sits at offset and green at offset + 1.
                int offset = CommandImageManager.MergeImageList(owner, images);
                CommandImageManager.RegisterCommandImage("ToolBoxTest_Green", offset + 1);

                int id = CommandImageManager.GetCommandImageID("ToolBoxTest_Green");
                Assert.Equal(offset + 1, id);
                Assert.Equal(Color.Green.ToArgb(), ((Bitmap)CommandImageManager.CommandImageList.Images[id]).GetPixel(8, 8).ToArgb());
                // A name that was never registered maps to -1.
                Assert.Equal(-1, CommandImageManager.GetCommandImageID("ToolBoxTest_Unknown"));

                // Clearing removes the owner's images. Afterwards the shared list may be shorter
                // than id, or hold another image there, so either outcome is accepted.
                CommandImageManager.Clear(owner);
                Assert.True(CommandImageManager.CommandImageList.Images.Count <= id
                    || ((Bitmap)CommandImageManager.CommandImageList.Images[id]).GetPixel(8, 8).ToArgb() != Color.Green.ToArgb());
            }
        }

        [Fact]
        public void AboutBoxOpensAndShowsTheProductTexts()
        {
            using (IxdaLio.ToolBox.AboutBox.AboutBox about = new IxdaLio.ToolBox.AboutBox.AboutBox())
            {
                // ApplicationName must become both the window title and the text of titleLabel.
                about.ApplicationName = "DorneNor Type Assembly Registration";
                about.Show();
                Assert.Equal("DorneNor Type Assembly Registration", about.Text);
                Assert.Equal("DorneNor Type Assembly Registration", about.Controls["titleLabel"].Text);
                Assert.Equal("Copyright \u00a9 " + DateTime.Now.Year, about.Controls["copyrightLabel"].Text);
                Control version = about.Controls["versionLabel"];
                // The version label may be hidden. If it is shown, its text must start with
                // "Version ", and the text is reported on failure.
                Assert.True(!version.Visible || version.Text.StartsWith("Version "), version.Text);
                Assert.NotNull(((PictureBox)about.Controls["logoPictureBox"]).Image);
                about.Close();
            }
        }
    }
}
