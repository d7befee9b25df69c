namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	#region Using

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using IxdaLio.EditorBase.CommandManager;
	using IxdaLio.ToolboxCore;

	#endregion // Using

	#region BrinorioMenuItem

	/// <summary>
	/// Brinorio Menu Item class
	/// </summary>
	public class BrinorioMenuItem : IMenuItem
	{
		#region Internal Attributes

		/// <summary>
		/// The internal menu item for this menu item.
		/// </summary>
		private CoolMenuItem menuItem = null;

		#endregion // Internal Attributes

		#region Events

		/// <summary>
		/// The Click event is fired when the user clicks on the menu item.
		/// </summary>
		public event EventHandler Click;

		#endregion // Events
		
		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="menuItem">The internal menu item for this menu item.</param>
		public BrinorioMenuItem(CoolMenuItem menuItem)
		{
			// Each wrapper subscribes separately to the wrapped item's Click. GetAt builds a new
			// wrapper on every call, so several wrappers around one item each receive its clicks.
			this.menuItem = menuItem;
			this.menuItem.Click += new EventHandler(menuItem_Click);
		}

		/// <summary>
		/// Adds a menu item to the sub-menu item collection for this menu item.
		/// </summary>
		/// <param name="item">The BrinorioMenuItem to add to the collection.</param>
		/// <returns>The index for the added menu item.</returns>
		public int Add(IMenuItemBase item)
		{
			// Only the two wrapper types are accepted. The collection stores the wrapped Windows
			// Forms item, not the wrapper, so Contains, IndexOf and Remove match two different
			// wrappers around the same item.
			if(item is BrinorioMenuItem)
			{
				return MenuItem.MenuItems.Add((item as BrinorioMenuItem).MenuItem);
			}
			else
			if (item is BrinorioMenuSeparator)
			{
				return MenuItem.MenuItems.Add((item as BrinorioMenuSeparator).MenuItem);
			}
			else
			{
				throw new ArgumentException("Argument must be BrinorioMenuItem", "item");				
			}
		}

		/// <summary>
		/// Clears the sub-menu item collection for the menu item.
		/// </summary>
		public void Clear()
		{
			MenuItem.MenuItems.Clear();
		}

		/// <summary>
		/// Clears the sub-menu item collection of certain menu items by type for the menu item.
		/// </summary>
		/// <param name="itemType">The type of menu item to clear.</param>
		public void Clear(Type itemType)
		{
			// The index only advances when nothing is removed, because RemoveAt shifts the next
			// item into slot i. For [A, B, C] with A and B matching, i stays 0 while A and then B
			// go, leaving [C].
			for (int i = 0; i < MenuItem.MenuItems.Count; )
			{
				// This tests the underlying Windows Forms items, so itemType must be a MenuItem
				// type such as CoolMenuItem. A wrapper type never matches.
				if (itemType.IsInstanceOfType(MenuItem.MenuItems[i]))
				{
					MenuItem.MenuItems.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Determines if this menu item contains the given sub-menu item in the collection of sub-menu items.
		/// </summary>
		/// <param name="item">The BrinorioMenuItem to check for.</param>
		/// <returns>The flag that determines if the menu item was found in the collection.</returns>
		public bool Contains(IMenuItemBase item)
		{
			if(item is BrinorioMenuItem)
			{
				return (MenuItem.MenuItems.Contains((item as BrinorioMenuItem).MenuItem));
			}
			else
			if (item is BrinorioMenuSeparator)
			{
				return (MenuItem.MenuItems.Contains((item as BrinorioMenuSeparator).MenuItem));
			}
			else
			{
				throw new ArgumentException("Argument must be BrinorioMenuItem", "item");				
			}
		}

		/// <summary>
		/// Gets the sub-menu item at the given index from the collection of sub-menu items for this menu item.
		/// </summary>
		/// <param name="index">The index for the menu item in the collection.</param>
		/// <returns>The BrinorioMenuItem that was found.</returns>
		public IMenuItemBase GetAt(int index)
		{
			MenuItem item = MenuItem.MenuItems[index];
			// A text of "-" is the Windows Forms separator convention. It is tested before the
			// CoolMenuItem check, so a CoolMenuItem captioned "-" comes back as a separator.
			if (item.Text == "-")
			{
				return new BrinorioMenuSeparator(item);
			}
			else
			if (item is CoolMenuItem)
			{
				return new BrinorioMenuItem(item as CoolMenuItem);
			}
			else
			{
				// Any item that is neither a separator nor a CoolMenuItem has no wrapper type.
				throw new Exception("Invalid menu item as index");
			}
		}

		/// <summary>
		/// Gets the index of the given sub-menu item in the collection of sub-menu items of this menu item if found.
		/// </summary>
		/// <param name="item">The BrinorioMenuItem to look for in the collection.</param>
		/// <returns>The index for the menu item if found, -1 if not found.</returns>
		public int IndexOf(IMenuItemBase item)
		{
			if(item is BrinorioMenuItem)
			{
				return (MenuItem.MenuItems.IndexOf((item as BrinorioMenuItem).MenuItem));
			}
			else
			if (item is BrinorioMenuSeparator)
			{
				return (MenuItem.MenuItems.IndexOf((item as BrinorioMenuSeparator).MenuItem));
			}
			else
			{
				throw new ArgumentException("Argument must be BrinorioMenuItem", "item");				
			}
		}

		/// <summary>
		/// Inserts a menu item into the sub-menu item collection at the given index for this menu item.
		/// </summary>
		/// <param name="index">The index for the insertion.</param>
		/// <param name="item">the BrinorioMenuItem to insert.</param>
		public void Insert(int index, IMenuItemBase item)
		{
			if(item is BrinorioMenuItem)
			{
				// This is the Windows Forms overload that inserts at index. Passing an index equal
				// to the count appends.
				MenuItem.MenuItems.Add(index, (item as BrinorioMenuItem).MenuItem);
			}
			else
			if (item is BrinorioMenuSeparator)
			{
				MenuItem.MenuItems.Add(index, (item as BrinorioMenuSeparator).MenuItem);
			}
			else
			{
				throw new ArgumentException("Argument must be BrasariaMenuItem", "item");				
			}
		}

		/// <summary>
		/// Handles the Click event for the internal menu item.
		/// </summary>
		/// <param name="sender">the object sending the event.</param>
		/// <param name="e">the arg for the event.</param>
		private void menuItem_Click(object sender, EventArgs e)
		{
			// The sender passed on is the wrapped menu item, not this wrapper.
			if (Click != null)
			{
				Click(sender, e);		
			}
		}

		/// <summary>
		/// Removes the given sub-menu item from the collection of sub-menu items for this menu item.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		public void Remove(IMenuItemBase item)
		{
			if(item is BrinorioMenuItem)
			{
				MenuItem.MenuItems.Remove((item as BrinorioMenuItem).MenuItem);
			}
			else
			if (item is BrinorioMenuSeparator)
			{
				MenuItem.MenuItems.Remove((item as BrinorioMenuSeparator).MenuItem);
			}
			else
			{
				throw new ArgumentException("Argument must be BrasariaMenuItem", "item");				
			}
		}

		/// <summary>
		/// Removes the sub-menu item at the given index from the collection of sub-menu items for this menu item.
		/// </summary>
		/// <param name="index">The index for the removal.</param>
		public void RemoveAt(int index)
		{
			MenuItem.MenuItems.RemoveAt(index);
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The command UI component for this menu item if there is one.
		/// </summary>
		public ICommandUserInterfaceComponent Component
		{
			get
			{
				// Null when the wrapped item does not implement ICommandUserInterfaceComponent.
				return (MenuItem as ICommandUserInterfaceComponent);
			}
		}

		/// <summary>
		/// The description (tooltip) text for the menu item.
		/// </summary>
		public string Description
		{
			get
			{
				return menuItem.ToolTipText;
			}
			set
			{
				menuItem.ToolTipText = value;
			}
		}

		/// <summary>
		/// The enabled flag for the menu item.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return menuItem.Enabled;
			}
			set
			{
				menuItem.Enabled = value;
			}
		}

		/// <summary>
		/// The image ID for the menu item.
		/// </summary>
		public Image ImageMenuItem
		{
			get
			{
				return this.menuItem.ImageMenuItem;
			}
			set
			{
				this.menuItem.ImageMenuItem = value;
			}
		}

		/// <summary>
		/// The count of sub-menu items in the sub-menu item collection for this menu item.
		/// </summary>
		public int ItemCount
		{
			get
			{
				// Separators are counted too.
				return MenuItem.MenuItems.Count;
			}
		}

		/// <summary>
		/// The latched flag for the menu item.
		/// </summary>
		public bool Latched
		{
			get
			{
				// Latched is shown as the menu item's check mark.
				return menuItem.Checked;
			}
			set
			{
				menuItem.Checked = value;
			}
		}

		/// <summary>
		/// The menu item object for this menu item.
		/// </summary>
		public MenuItem MenuItem
		{
			get
			{
				return this.menuItem;
			}
		}

		/// <summary>
		/// The short cut key for the menu item.
		/// </summary>
		public Shortcut Shortcut
		{
			get
			{
				return menuItem.Shortcut;
			}
			set
			{
				menuItem.Shortcut = value;
			}
		}

		/// <summary>
		/// The flag to show image for the menu item.
		/// </summary>
		public bool ShowImage
		{
			get
			{
				return menuItem.ShowImage;
			}
			set
			{
				menuItem.ShowImage = value;
			}
		}

		/// <summary>
		/// The flag to show text for the menu item.
		/// </summary>
		public bool ShowText
		{
			get
			{
				return menuItem.ShowText;
			}
			set
			{
				menuItem.ShowText = value;
			}
		}

		/// <summary>
		/// The text for the menu item.
		/// </summary>
		public string Text
		{
			get
			{
				return menuItem.Text;
			}
			set
			{
				menuItem.Text = value;
			}
		}

		#endregion // Public Properties
	}

	#endregion // BrinorioMenuItem
}
