/*
 * Presents a menu item as a selectable list: SetValues fills it with one child item per string, a
 * click on a child records that child's position as the selection and raises SelectedIndexChanged,
 * and the SelectedIndex setter moves the check mark without raising it. The wrapped CoolMenuItem
 * holds the text, tooltip, enabled state and image, while the selection lives in a private field
 * that starts at -1. Editing-related members are fixed to false or throw.
 */
namespace IxdaLio.EditorBase.UserInterfaceProvider {
    using System;
    using System.ComponentModel;
    using IxdaLio.EditorBase.CommandManager;
    using IxdaLio.ToolboxCore;

    [Description("Cycad Menu List class")]
    public class CycadMenuList : IMenuList {
        [Description("The internal menu item for this menu list.")]
        private CoolMenuItem menuItem;


        [Description("Constructor.")]
        public CycadMenuList(CoolMenuItem menuItem) {
            this.menuItem = menuItem;
        }


        [Description("Handles the Click event for the internal menu item.")]
        private void menuItem_Click(object sender, EventArgs e) {
            if(sender is System.Windows.Forms.MenuItem) {
                // Index is the child's position under its parent, which matches the string's
                // position in the collection given to SetValues; e.g. clicking the third string
                // stores 2. Check marks are not changed here.
                selectedIndex = (sender as System.Windows.Forms.MenuItem).Index;
            }

            // Raised with this list, not the clicked child, as sender, and fires even when the
            // sender is not a MenuItem, in which case the previous selection is kept.
            SelectedIndexChanged?.Invoke(this, e);
        }


        [Description("Sets the values in the list to the values in the given collection.")]
        public void SetValues(System.Collections.Specialized.StringCollection values) {
            // Old children are cleared before new ones are added, so repeated calls replace the
            // list; selectedIndex keeps its previous value.
            menuItem.MenuItems.Clear();
            foreach(string value in values) {
                // Every child gets the same click handler, which is how each entry reports back
                // through menuItem_Click.
                menuItem.MenuItems.Add(new CoolMenuItem(value, new EventHandler(this.menuItem_Click)));
            }
        }


        [Description("The flag to allow editing for the menu list.")]
        public bool AllowEdit {
            get {
                // Always false; assigned values are discarded.
                return false;
            }
            set {
            }
        }

        [Description("The command UI component for this menu list if there is one.")]
        public ICommandUserInterfaceComponent Component {
            get {
                // Null when the wrapped item does not implement ICommandUserInterfaceComponent.
                return MenuItem as ICommandUserInterfaceComponent;
            }
        }

        [Description("The description (tooltip) text for the menu item.")]
        public string Description {
            get {
                return menuItem.ToolTipText;
            }
            set {
                menuItem.ToolTipText = value;
            }
        }

        [Description("The editor text for the toolbar list.")]
        public string EditorText {
            get {
                // Any read or write throws System.Exception, so callers holding an IMenuList must
                // avoid this member for menu lists.
                throw new Exception("Editor text not available for menu list");
            }
            set {
                throw new Exception("Editor text not available for menu list");
            }
        }

        [Description("The enabled flag for the menu item.")]
        public bool Enabled {
            get {
                return menuItem.Enabled;
            }
            set {
                menuItem.Enabled = value;
            }
        }

        [Description("The image ID for the menu item.")]
        public System.Drawing.Image ImageMenuItem {
            get {
                return menuItem.ImageMenuItem;
            }
            set {
                menuItem.ImageMenuItem = value;
            }
        }

        [Description("The menu item object for this menu item.")]
        public System.Windows.Forms.MenuItem MenuItem {
            get {
                return menuItem;
            }
        }

        [Description("The flag to allow only numbers during editing for the menu list.")]
        public bool NumbersOnly {
            get {
                return false;
            }
            set {
            }
        }

        [Description("The selected index for the toolbar list.")]
        public int SelectedIndex {
            get {
                return selectedIndex;
            }
            set {
                // Check marks and the stored selectedIndex are updated here; SelectedIndexChanged
                // is not raised.
                {
                    foreach(System.Windows.Forms.MenuItem item in menuItem.MenuItems) {
                        // Only the child at position value ends up checked and all others are
                        // cleared; e.g. -1, or a value of Count or more, leaves none checked, and
                        // the value is still stored.
                        item.Checked = item.Index == value;
                    }
                }
                this.selectedIndex = value;
            }
        }

        [Description("The flag to show image for the menu item.")]
        public bool ShowImage {
            get {
                return menuItem.ShowImage;
            }
            set {
                menuItem.ShowImage = value;
            }
        }

        [Description("The flag to show text for the menu item.")]
        public bool ShowText {
            get {
                return menuItem.ShowText;
            }
            set {
                menuItem.ShowText = value;
            }
        }

        [Description("The text for the menu item.")]
        public string Text {
            get {
                return menuItem.Text;
            }
            set {
                menuItem.Text = value;
            }
        }

        [Description("The SelectedIndexChanged event is fired when the user changes the selection in a list.")]
        public event EventHandler SelectedIndexChanged;

        [Description("The TextChanged event is fired when the user changes the text in an editable list.")]
        public event EventHandler TextChanged;


        [Description("The selected index for the menu list.")]
        private int selectedIndex = -1;
    }
}
