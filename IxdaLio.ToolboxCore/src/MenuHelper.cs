/*
 * Strips redundant separators (items whose text is "-") from a menu tree. Leading and trailing
 * separators are removed, and each run of consecutive separators shrinks to one, at every submenu
 * level. For example, -, A, -, -, B, - becomes A, -, B.
 */
namespace IxdaLio.ToolboxCore
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [Description("Menu Helper class.")]
    public class MenuHelper
    {
        #region Private Constructor
        [Description("Constructor.")]
        private MenuHelper()
        {
        }
        #endregion

        #region Actions
        [Description("Cleans the excess separators from the given menu.")]
        public static void CleanMenu(Menu menu)
        {
            IxdaLio.ToolboxCore.MenuHelper.CleanMenuItems(menu.MenuItems);
        }

        [Description("Cleans the collection of menu items.")]
        private static void CleanMenuItems(Menu.MenuItemCollection menuItems)
        {
            if (menuItems.Count > 0)
            {
                IxdaLio.ToolboxCore.MenuHelper.RemoveSeparators(menuItems, 0);

                for (int position = 0; position < menuItems.Count; position++)
                {
                    bool isSeparator = menuItems[position].Text == "-";

                    if (isSeparator)
                    {
                        // Only the separators after this one are removed, so the first of the run
                        // is kept; the loop bound reads Count afresh each pass, so the removals
                        // are accounted for.
                        IxdaLio.ToolboxCore.MenuHelper.RemoveSeparators(menuItems, position + 1);
                    }
                    // Submenus are cleaned recursively, including the submenu of the item at
                    // position 0.
                    IxdaLio.ToolboxCore.MenuHelper.CleanMenuItems(menuItems[position].MenuItems);
                }

                // After the loop has collapsed runs, this drops the separator left at the end, if
                // any.
                while (menuItems.Count > 0 && menuItems[menuItems.Count - 1].Text == "-")
                {
                    menuItems.RemoveAt(menuItems.Count - 1);
                }
            }
        }

        [Description("Removes the separators for the menu items at given starting position.")]
        private static void RemoveSeparators(Menu.MenuItemCollection menuItems, int position)
        {
            // RemoveAt shifts the next item into the same index, so position is not advanced; the
            // loop stops at the first non-separator or at the end of the collection.
            while (menuItems.Count > position)
            {
                bool isSeparator = menuItems[position].Text == "-";

                if (isSeparator)
                {
                    menuItems.RemoveAt(position);
                }
                else
                {
                    break;
                }
            }
        }
        #endregion
    }
}
