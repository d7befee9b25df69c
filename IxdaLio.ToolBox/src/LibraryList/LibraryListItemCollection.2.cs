using System;
using System.ComponentModel;

namespace IxdaLio.ToolBox.LibraryList
{
    /// <summary>
    /// Library List Item Collection class.
    /// </summary>
    [Description("Library List Item Collection class.")]
    public sealed class LibraryListItemCollection : System.Collections.CollectionBase
    {
        #region Member Variable
        /// <summary>
        /// Every insert, remove, set and clear hook dereferences this, so it must not be null.
        /// </summary>
        [Description("The library list control that owns this collection.")]
        private LibraryListControl owner;
        #endregion // Member Variable
        #region Constructor
        #region LibraryListItemCollection
        [Description("Constructor.")]
        public LibraryListItemCollection(LibraryListControl owner)
        {
            this.owner = owner;
        }
        #endregion //LibraryListItemCollection
        #endregion // Constructor
        #region Method
        #region Add
        /// <summary>
        /// Goes through OnInsert and OnInsertComplete and returns the new index. Null is rejected
        /// by CollectionBase validation.
        /// </summary>
        [Description("Adds a library list item.")]
        public int Add(LibraryListItem item)
        {
            // Add the item
            return this.List.Add(item);
        }
        #endregion // Add
        #region Contains
        [Description("Checks for a library list item.")]
        public bool Contains(LibraryListItem item)
        {
            // Return if we contain the item
            return this.List.Contains(item);
        }
        #endregion // Contains
        #region IndexOf
        [Description("Returns index of a library list item.")]
        public int IndexOf(LibraryListItem item)
        {
            // Return the index of the item
            return this.List.IndexOf(item);
        }
        #endregion // IndexOf
        #region Insert
        [Description("Inserts a library list item.")]
        public void Insert(int index, LibraryListItem item)
        {
            // Insert the item
            this.List.Insert(index, item);
        }
        #endregion // Insert
        #region OnClear
        /// <summary>
        /// CollectionBase.Clear does not call OnRemove for each element, so every item is
        /// disconnected here before the list empties.
        /// </summary>
        [Description("Handles the Clear event.")]
        protected override void OnClear()
        {
            // Iterate through the list and disconnect the items
            foreach (LibraryListItem item in this.List)
            {
                this.owner.DisconnectItem(item);
            }
            // Call down
            base.OnClear();
        }
        #endregion // OnClear
        #region OnClearComplete
        /// <summary>
        /// Runs after the inner list is empty, so the layout sees no items.
        /// </summary>
        [Description("Handles the ClearComplete event.")]
        protected override void OnClearComplete()
        {
            // Call down
            base.OnClearComplete();
            // Recalc the layout
            this.owner.RecalcLayout();
        }
        #endregion // OnClearComplete
        #region OnInsert
        /// <summary>
        /// Runs before the item enters the list. If connecting throws, the item is not added.
        /// Objects that are not LibraryListItem are stored but never connected.
        /// </summary>
        [Description("Handles the Insert event.")]
        protected override void OnInsert(int index, object item)
        {
            // Check for valid item
            LibraryListItem libraryListItem = item as LibraryListItem;
            // Check if this a option item
            if (libraryListItem != null)
            {
                // Connect the item
                this.owner.ConnectItem(libraryListItem);
            }
            // Call down
            base.OnInsert(index, item);
        }
        #endregion // OnInsert
        #region OnInsertComplete
        /// <summary>
        /// Runs once the item is in the list, so the layout includes it.
        /// </summary>
        [Description("Handles the InsertComplete event.")]
        protected override void OnInsertComplete(int index, object item)
        {
            // Call down
            base.OnInsertComplete(index, item);
            // Recalc the layout
            this.owner.RecalcLayout();
        }
        #endregion // OnInsertComplete
        #region OnRemove
        [Description("Handles the Remove event.")]
        protected override void OnRemove(int index, object item)
        {
            // Check for valid item
            LibraryListItem libraryListItem = item as LibraryListItem;
            // Check if this a option item
            if (libraryListItem != null)
            {
                // Disconnect the item
                this.owner.DisconnectItem(libraryListItem);
            }
            // Call down
            base.OnRemove(index, item);
        }
        #endregion // OnRemove
        #region OnRemoveComplete
        [Description("Handles the RemoveComplete event.")]
        protected override void OnRemoveComplete(int index, object item)
        {
            // Call down
            base.OnRemoveComplete(index, item);
            // Recalc the layout
            this.owner.RecalcLayout();
        }
        #endregion // OnRemoveComplete
        #region OnSet
        /// <summary>
        /// The old item is disconnected before the new one is connected. Replacing an item with
        /// itself disconnects it and then reconnects it.
        /// </summary>
        [Description("Handles the Set event.")]
        protected override void OnSet(int index, object oldItem, object newItem)
        {
            // Check for valid item
            LibraryListItem listItem = oldItem as LibraryListItem;
            // Check if this a option item
            if (listItem != null)
            {
                // Disconnect the item
                this.owner.DisconnectItem(listItem);
            }
            // Check for valid new item
            listItem = newItem as LibraryListItem;
            // Check if this a option item
            if (listItem != null)
            {
                // Connect the item
                this.owner.ConnectItem(listItem);
            }
            // Call down
            base.OnSet(index, oldItem, newItem);
        }
        #endregion // OnSet
        #region OnSetComplete
        [Description("Handles the SetComplete event.")]
        protected override void OnSetComplete(int index, object oldItem, object newItem)
        {
            // Call down
            base.OnSetComplete(index, oldItem, newItem);
            // Recalc the layout
            this.owner.RecalcLayout();
        }
        #endregion // OnSetComplete
        #region Remove
        [Description("Removes a library list item.")]
        public void Remove(LibraryListItem item)
        {
            // Remove the item
            this.List.Remove(item);
        }
        #endregion // Remove
        #endregion // Method
        #region Property Member
        #region Item
        [Description("The LibraryListItem at the specified index.")]
        public LibraryListItem this[int index]
        {
            get
            {
                // Return the item
                return this.List[index] as LibraryListItem;
            }
            // Assigning through the list indexer runs OnSet and OnSetComplete.
            set
            {
                // Set the item
                this.List[index] = value;
            }
        }
        #endregion // Item
        #endregion // Property Member
    }
}
