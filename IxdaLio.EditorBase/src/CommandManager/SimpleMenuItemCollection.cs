using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.EditorBase.UserInterfaceProvider;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Simple Menu Item Collection class
	/// </summary>
    [Description("Simple Menu Item Collection class.")]
	public sealed class SimpleMenuItemCollection : CollectionBase
	{
		// This method adds the menu item to the collection.
        [Description("Adds a menu item to the collection.")]
		public int Add(IMenuItemBase menuItem)
		{
			// Returns the index where the item was placed. Duplicates are kept as separate
			// entries, and the base class's validation rejects null.
			return List.Add(menuItem);
		}

		// This method determines if a menu item is in the collection.
        [Description("Determines if a menu item is in the collection.")]
		public bool Contains(IMenuItemBase menuItem)
		{
			// Matching uses the item's Equals, which is reference identity unless the item type
			// overrides it.
			return List.Contains(menuItem);
		}
        
		// This method returns the index of the menu item in the collection.
        [Description("Returns the index of the menu item in the collection.")]
		public int IndexOf(IMenuItemBase menuItem)
		{
			return List.IndexOf(menuItem);
		}
        
		// This method inserts the menu item at the index into the collection.
        [Description("Inserts a menu item in the collection at a specified index.")]
		public void Insert(int index,IMenuItemBase menuItem)
		{
			List.Insert(index,menuItem);
		}
        
		// This method removes the given menu item from the collection.
        [Description("Removes a menu item from the collection.")]
		public void Remove(IMenuItemBase menuItem)
		{
			// Only the first match is removed. An item that is not in the list makes
			// CollectionBase throw ArgumentException.
			List.Remove(menuItem);
		}

		// This method returns the a IMenuItemBase at a given index.
        [Description("The IMenuItemBase at a specified index.")]
		public IMenuItemBase this[int index]
		{
			get 
			{ 
				// The "as" cast yields null rather than throwing if a stored object is not an
				// IMenuItemBase.
				return List[index] as IMenuItemBase;   
			}
			set
			{
				List[index] = value;
			}
		}
	}
}
