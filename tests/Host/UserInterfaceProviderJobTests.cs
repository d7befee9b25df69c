/*
 * Exercises UserInterfaceProvider built two ways. Built with an editor container, it puts a
 * ribbon, tool strips, command buttons and a status bar on the container's form. Built with a
 * plain form and a MainMenu, it builds classic menus. A minimal container stub supplies the form
 * and the component dictionaries and returns null or fixed values for the rest. The tests check
 * that controls reach the form, that clicks reach the given delegates, and that dynamic status bar
 * panels can be added, updated and removed while the first panel stays.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.EditorBase.DocumentManager;
using IxdaLio.EditorBase.EditorComponentManager;
using IxdaLio.EditorBase.UserInterfaceProvider;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace ScientificComputing.Tests.Host
{
    public class UserInterfaceProviderJobTests
    {
        /// <summary>The smallest editor container: a form and its component dictionaries.</summary>
        private class Container : IEditorComponentContainer
        {
            private Form form = new Form();
            private EditorComponentDictionary components;
            private EditorStatusDictionary status;

            public Container()
            {
                // Both dictionaries take the container itself, so they are built in the
                // constructor: a field initialiser cannot refer to this.
                components = new EditorComponentDictionary(this);
                status = new EditorStatusDictionary(this);
            }

            public event EventHandler VisualStyleChanged;
            public void EnsureComponentVisible(string componentName) { }
            /// <summary>
            /// Answers true for every feature, so no feature the provider asks about is switched
            /// off.
            /// </summary>
            public bool FeatureEnabled(string unitName, string subUnitName, string featureName) { return true; }
            public void RaiseVisualStyleChanged() { if (VisualStyleChanged != null) VisualStyleChanged(this, EventArgs.Empty); }
            public IApplicationFunctionality ApplicationFunctionality { get { return null; } }
            public IDocument EditorActiveDocument { get { return null; } }
            public EditorComponentDictionary EditorComponents { get { return components; } }
            public EditorStatusDictionary EditorStatus { get { return status; } }
            public Guid InstanceId { get { return Guid.Empty; } }
            public Control TopLevelForm { get { return form; } }
            public IUserInterfaceProvider UserInterfaceProvider { get { return null; } }
        }

        [Fact]
        public void BuildsRibbonToolbarsAndMenusOnAForm()
        {
            Container owner = new Container();
            Form form = (Form)owner.TopLevelForm;
            using (UserInterfaceProvider provider = new UserInterfaceProvider(owner))
            {
                ToolStripTabItem tab = provider.CreateToolStripTabItem("Home", "H");
                provider.AddRibbonTabItem(tab, "H");
                ToolStripEx strip = provider.CreateToolStripEx("Clipboard", "Clipboard", 0);
                tab.Panel.Controls.Add(strip);
                int clicks = 0;
                // The delegate counts clicks, so the assert after PerformClick shows the button is
                // wired to it.
                IToolbarButton button = provider.CreateCommandToolStripButton(TextImageRelation.ImageAboveText,
                    ToolStripItemDisplayStyle.ImageAndText, "Copy", "HomeClipCopy.png", "Copy", delegate { clicks++; }, "C");
                strip.Items.Add((ToolStripItem)button.TSButton);
                // The form is shown first because a WinForms control reports Visible as false
                // while its parent is not shown.
                form.Show();

                Assert.Contains(provider.RibbonControlAdv, form.Controls.Cast<Control>());
                Assert.True(strip.Visible);
                ((ToolStripItem)button.TSButton).PerformClick();
                Assert.Equal(1, clicks);
                // With no panels inserted, the status bar's first panel holds "Ready".
                Assert.Equal("Ready", provider.StatusBar.Panels[0].Text);
                form.Close();
            }

            MainMenu mainMenu = new MainMenu();
            // This second part uses the form-and-MainMenu constructor and needs no container.
            UserInterfaceProvider menuProvider = new UserInterfaceProvider(new Form(), mainMenu);
            IMenuItem file = menuProvider.CreateMainMenuItem("&File");
            int opened = 0;
            file.Add(menuProvider.CreateMenuItem("&Open", null, "Open a file", delegate { opened++; }));
            file.Add(menuProvider.CreateSeparatorMenuItem());
            file.Add(menuProvider.CreateFileOpenMenuItem("c:\\a.drx", 1, null));
            menuProvider.AddMainMenuItem(file, -1);

            Assert.Equal(1, mainMenu.MenuItems.Count);
            // The three items under File are Open, the separator and the recent-file entry, in the
            // order they were added.
            Assert.Equal(3, mainMenu.MenuItems[0].MenuItems.Count);
            // WinForms treats a menu item whose text is "-" as a separator, so this shows
            // CreateSeparatorMenuItem produced one.
            Assert.Equal("-", mainMenu.MenuItems[0].MenuItems[1].Text);
            mainMenu.MenuItems[0].MenuItems[0].PerformClick();
            Assert.Equal(1, opened);
        }

        [Fact]
        public void MainMenuTakesOnlyItsOwnMenuItems()
        {
            UserInterfaceProvider provider = new UserInterfaceProvider(new Form(), new MainMenu());
            IMenuItemBase list = provider.CreateMenuListItem("Recent", null, "Recent files", null);
            // An item made by CreateMenuListItem is refused by AddMainMenuItem with an
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => provider.AddMainMenuItem(list, -1));
        }

        [Fact]
        public void RemovingDynamicPanelsKeepsTheMainPanel()
        {
            Container owner = new Container();
            using (UserInterfaceProvider provider = new UserInterfaceProvider(owner))
            {
                // The panels go in at indexes 1 and 2, after the main panel at 0.
                provider.InsertDynamicStatusBarPanel("zoom", 1, 60, "100%");
                provider.InsertDynamicStatusBarPanel("page", 2, 60, "1/1");
                // The update finds the panel by its key "zoom", so the new text shows at index 1.
                provider.UpdateDynamicStatusBarPanel("zoom", 70, "200%");
                Assert.Equal("200%", provider.StatusBar.Panels[1].Text);
                provider.RemoveAllDynamicStatusBarPanels();
                // Only the main panel remains after the removal, and its "Ready" text is
                // unchanged.
                Assert.Equal(1, provider.StatusBar.Panels.Count);
                Assert.Equal("Ready", provider.StatusBar.Panels[0].Text);
            }
        }
    }
}
