namespace IxdaLio.ToolboxCore
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    /// <summary>
    /// Thumbnail List View Item Collection class.
    /// </summary>
    [Description("Thumbnail List View Item Collection class.")]
    public sealed class ThumbnailListViewItemCollection : CollectionBase
    {
        #region Class Variable Declarations

        /// <summary>
        /// The owner for this collection.
        /// </summary>
        [Description("The owner for this collection.")]
        private ThumbnailListView owner;
        /// <summary>
        /// The collection of items pending removal.
        /// </summary>
        [Description("The collection of items pending removal.")]
        private ArrayList pendingRemovals = new ArrayList();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ThumbnailListViewItemCollection(ThumbnailListView owner)
        {
            // Every connect and disconnect goes through this owner, so a null owner makes adding,
            // removing, replacing or clearing a non-null item throw.
            this.owner = owner;
        }
        #endregion

        #region CollectionBase Overrides

        #region Add(...)
        /// <summary>
        /// Adds a item to the collection.
        /// </summary>
        [Description("Adds a item to the collection.")]
        public int Add(ThumbnailListViewItem item)
        {
            return List.Add(item);
        }
        #endregion

        #region Contains(...)
        /// <summary>
        /// Determines if a item is in the collection.
        /// </summary>
        [Description("Determines if a item is in the collection.")]
        public bool Contains(ThumbnailListViewItem item)
        {
            return List.Contains(item);
        }
        #endregion

        #region IndexOf(...)
        /// <summary>
        /// Returns the index of the item in the collection.
        /// </summary>
        [Description("Returns the index of the item in the collection.")]
        public int IndexOf(ThumbnailListViewItem item)
        {
            return List.IndexOf(item);
        }
        #endregion

        #region Insert(...)
        /// <summary>
        /// Inserts a item in the collection at a specified index.
        /// </summary>
        [Description("Inserts a item in the collection at a specified index.")]
        public void Insert(int index, ThumbnailListViewItem item)
        {
            List.Insert(index, item);
        }
        #endregion

        #region OnClear()
        /// <summary>
        /// Handles the Clear event when the list is cleared.
        /// </summary>
        [Description("Handles the Clear event when the list is cleared.")]
        protected override void OnClear()
        {
            // Clear empties the list before OnClearComplete runs, so the items are copied out here
            // while they can still be enumerated; nulls are skipped because there is nothing to
            // disconnect.
            foreach (ThumbnailListViewItem item in this.List)
            {
                if (item != null)
                {
                    this.pendingRemovals.Add(item);
                }
            }
            base.OnClear();
        }
        #endregion

        #region OnClearComplete()
        /// <summary>
        /// Handles the ClearComplete event when the list is cleared.
        /// </summary>
        [Description("Handles the ClearComplete event when the list is cleared.")]
        protected override void OnClearComplete()
        {
            // Items are disconnected only after the clear has finished, so the owner never sees a
            // half-cleared list while it unhooks them.
            base.OnClearComplete();
            foreach (ThumbnailListViewItem item in this.pendingRemovals)
            {
                this.owner.DisconnectItem(item);
            }
            // Emptying the pending list keeps items from one clear from being disconnected again
            // on the next.
            this.pendingRemovals.Clear();
        }
        #endregion

        #region OnInsert(...)
        /// <summary>
        /// Handles the Insert event when an item is added/inserted.
        /// </summary>
        [Description("Handles the Insert event when an item is added/inserted.")]
        protected override void OnInsert(int index, object item)
        {
            base.OnInsert(index, item);
        }
        #endregion

        #region OnInsertComplete(...)
        /// <summary>
        /// Handles the InsertComplete event when an item is added/inserted.
        /// </summary>
        [Description("Handles the InsertComplete event when an item is added/inserted.")]
        protected override void OnInsertComplete(int index, object item)
        {
            // The item is connected only after it is stored, so the owner can already find it in
            // the collection, and nothing is connected if the insert fails first.
            base.OnInsertComplete(index, item);
            // Only items of the thumbnail type are connected; nulls or other objects pass through
            // without touching the owner.
            ThumbnailListViewItem thumbnailItem = item as ThumbnailListViewItem;
            if (thumbnailItem != null)
            {
                this.owner.ConnectItem(thumbnailItem);
            }
        }
        #endregion

        #region OnRemove(...)
        /// <summary>
        /// Handles the Remove event when an item is removed.
        /// </summary>
        [Description("Handles the Remove event when an item is removed.")]
        protected override void OnRemove(int index, object item)
        {
            // The item is disconnected before it leaves the list, so the owner can still see it
            // while unhooking; if removal then fails, the item stays in the list but disconnected.
            ThumbnailListViewItem thumbnailItem = item as ThumbnailListViewItem;
            if (thumbnailItem != null)
            {
                this.owner.DisconnectItem(thumbnailItem);
            }
            base.OnRemove(index, item);
        }
        #endregion

        #region OnRemoveComplete(...)
        /// <summary>
        /// Handles the RemoveComplete event when an item is removed.
        /// </summary>
        [Description("Handles the RemoveComplete event when an item is removed.")]
        protected override void OnRemoveComplete(int index, object item)
        {
            base.OnRemoveComplete(index, item);
        }
        #endregion

        #region OnSet(...)
        /// <summary>
        /// Handles the Set event when an item is changed.
        /// </summary>
        [Description("Handles the Set event when an item is changed.")]
        protected override void OnSet(int index, object oldItem, object newItem)
        {
            // When a slot is replaced, the old item is unhooked first and the new one is hooked in
            // OnSetComplete, so at most one of the two is connected to the owner at a time.
            ThumbnailListViewItem thumbnailItem = oldItem as ThumbnailListViewItem;
            if (thumbnailItem != null)
            {
                this.owner.DisconnectItem(thumbnailItem);
            }
            base.OnSet(index, oldItem, newItem);
        }
        #endregion

        #region OnSetComplete(...)
        /// <summary>
        /// Handles the SetComplete event when an item is changed.
        /// </summary>
        [Description("Handles the SetComplete event when an item is changed.")]
        protected override void OnSetComplete(int index, object oldItem, object newItem)
        {
            base.OnSetComplete(index, oldItem, newItem);
            // Assigning the same item back to a slot disconnects it in OnSet and reconnects it
            // here.
            ThumbnailListViewItem thumbnailItem = newItem as ThumbnailListViewItem;
            if (thumbnailItem != null)
            {
                this.owner.ConnectItem(thumbnailItem);
            }
        }
        #endregion

        #region Remove(...)
        /// <summary>
        /// Removes a item from the collection.
        /// </summary>
        [Description("Removes a item from the collection.")]
        public void Remove(ThumbnailListViewItem item)
        {
            List.Remove(item);
        }
        #endregion

        #endregion

        #region Other Methods

        #region Index(...)
        /// <summary>
        /// The item at a specified index.
        /// </summary>
        [Description("The item at a specified index.")]
        public ThumbnailListViewItem this[int index]
        {
            get
            {
                // A slot holding null, or an object not of the item type, reads back as null
                // instead of throwing a cast exception.
                return List[index] as ThumbnailListViewItem;
            }
            set
            {
                List[index] = value;
            }
        }
        #endregion

        #region Sort
        /// <summary>
        /// Sorts the items in the list for the given comparer object.
        /// </summary>
        [Description("Sorts the items in the list for the given comparer object.")]
        internal void Sort(ThumbnailItemComparerBase comparer)
        {
            // Sorting InnerList bypasses the On* hooks, so reordering neither disconnects nor
            // reconnects any item.
            this.InnerList.Sort(comparer);
        }
        #endregion
        #endregion
    }
}
