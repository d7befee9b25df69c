using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    /// <summary>
    /// Dot Net Menu Separator class
    /// </summary>
    /// <version>1.0.0</version>        
    [Description("Dot Net Menu Separator class")]
    public class BrinorioMenuSeparator : IMenuSeparator, IMenuItemBase
    {
        /// <summary>
        /// The internal separator for this menu item.
        /// </summary>
        /// <version>1.0.0</version>        
        [Description("The internal separator for this menu item.")]
        private MenuItem menuItem;

        /// <summary>
        /// The menu item object for this menu item.
        /// </summary>
        /// <version>1.0.0</version>        
        [Description("The menu item object for this menu item.")]
        public MenuItem MenuItem
        {
            get { return this.menuItem; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="menuItem"></param>
        /// <version>1.0.0</version>        
        [Description("Constructor.")]
        public BrinorioMenuSeparator(MenuItem menuItem)
        {
            // The wrapped item is stored as passed, and a null value is not rejected.
            this.menuItem = menuItem;
        }
    }
}
