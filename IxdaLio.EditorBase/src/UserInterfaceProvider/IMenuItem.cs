using System;
using System.ComponentModel;

using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		Menu Item interface.
	/// </summary>
    [Description("Menu Item interface.")]
	public interface IMenuItem : IMenuItemBase
	{
		#region Events
        /// <summary>
		///		The Click event.
		/// </summary>
        [Description("The Click event is fired when the user clicks on the menu item.")]
        event EventHandler Click;
		#endregion
		#region Methods
        /// <summary>
		///		Adds a menu item to the current menu items sub menu item collection.
		/// </summary>
		/// <param name="item">The menu item to add.</param>
		/// <returns>The index where it was added.</returns>
        [Description("Adds a menu item to the sub-menu item collection for this menu item.")]
        int Add(IMenuItemBase item);
        /// <summary>
		///		Clears the entire sub menu item collection.
		/// </summary>
        [Description("Clears the sub-menu item collection for the menu item.")]
        void Clear();
        /// <summary>
		///		Clears certain type of menu item from the sub menu item collection.
		/// </summary>
        [Description("Clears the sub-menu item collection of certain menu items by type for the menu item.")]
        void Clear(Type itemType);
        /// <summary>
		///		Determines if the given sub menu item item exists in the collection.
		/// </summary>
		/// <param name="item">The menu item to remove.</param>
		/// <returns>The index if the item if found.</returns>
        [Description("Determines if this menu item contains the given sub-menu item in the collection of sub-menu items.")]
        bool Contains(IMenuItemBase item);
        /// <summary>
		///		Gets a menu item at the given index from the sub menu item collection.
		/// </summary>
        [Description("Gets the sub-menu item at the given index from the collection of sub-menu items for this menu item.")]
        IMenuItemBase GetAt(int index);
        /// <summary>
		///		Gets the index of a given menu item from the sub menu item collection.
		/// </summary>
		/// <param name="item">The menu item to remove.</param>
		/// <returns>The index if the item if found.</returns>
        [Description("Gets the index of the given sub-menu item in the collection of sub-menu items of this menu item if found.")]
        int IndexOf(IMenuItemBase item);
        /// <summary>
		///		Inserts a menu item in the sub menu item collection.
		/// </summary>
        [Description("Inserts a menu item into the sub-menu item collection at the given index for this menu item.")]
        void Insert(int index, IMenuItemBase item);
        /// <summary>
		///		Remove the given sub menu item item.
		/// </summary>
		/// <param name="item">The menu item to remove.</param>
        [Description("Removes the given sub-menu item from the collection of sub-menu items for this menu item.")]
        void Remove(IMenuItemBase item);
        /// <summary>
		///		Remove the sub menu item item at the given index from the menu item collection.
		/// </summary>
		/// <param name="index">The index of the menu item.</param>
        [Description("Removes the sub-menu item at the given index from the collection of sub-menu items for this menu item.")]
        void RemoveAt(int index);
        #endregion

		#region Properties
        /// <summary>
		///		The command UI component for this menu item if there is one.
		/// </summary>
        [Description("The command UI component for this menu item if there is one.")]
        ICommandUserInterfaceComponent Component
		{ 
			// Get-only, and may be null when the menu item has no command UI component.
			get;
		}
        
		/// <summary>
		///		The description (tooltip) text for the menu item.
		/// </summary>
        [Description("The description (tooltip) text for the menu item.")]
        string Description
		{
			get; set;
		}
        
		/// <summary>
		///		The enabled flag for the menu item.
		/// </summary>
        [Description("The enabled flag for the menu item.")]
        bool Enabled
		{
			get; set;
		}
        
		/// <summary>
		///		Gets or sets the image for this menu item.
		/// </summary>
        [Description("The image ID for the menu item.")]
        System.Drawing.Image ImageMenuItem
		{
			// Holds the Image itself, whereas CycadToolStripSplitButton stores an integer ImageId.
			get; set;
		}
        
		/// <summary>
		///		The item count of the menu item collection.
		/// </summary>
        [Description("The count of sub-menu items in the sub-menu item collection for this menu item.")]
        int ItemCount
		{ 
			// Counts the sub-menu items that Add, Insert, Remove, RemoveAt and Clear change.
			get; 
		}

		/// <summary>
		///		Gets or sets the latched flag for this menu item.
		/// </summary>
        [Description("The latched flag for the menu item.")]
        bool Latched
		{
			// Matches ISimpleCommand.Latched, so a command's latched state can be copied across
			// directly.
			get; set;
		}
        
		/// <summary>
		///		The short cut key for the menu item.
		/// </summary>
        [Description("The short cut key for the menu item.")]
        System.Windows.Forms.Shortcut Shortcut
		{
			// The same System.Windows.Forms.Shortcut enum used by ISimpleCommand and the split
			// button wrapper.
			get; set;
		}

		/// <summary>
		///		Gets or sets the show image flag for the menu item.
		/// </summary>
        [Description("The flag to show image for the menu item.")]
        bool ShowImage
		{
			// ShowImage and ShowText are independent flags, so both may be true at once.
			get; set;
		}

		/// <summary>
		///		Gets or sets the show text flag for the menu item.
		/// </summary>
        [Description("The flag to show text for the menu item.")]
        bool ShowText
		{
			get; set;
		}

		/// <summary>
		///		Gets or sets the text for the menu item.
		/// </summary>
        [Description("The text for the menu item.")]
        string Text
		{
			get; set;
		}
        #endregion
    }
}
