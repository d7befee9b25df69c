using System;
using System.ComponentModel;

namespace IxdaLio.ToolBox.PageControl
{
    /// <summary>
    /// Page Node Collection class.
    /// </summary>
    [Description("Page Node Collection class.")]
    public sealed class PageNodeCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// The page control that owns this collection.
        /// </summary>
        [Description("The page control that owns this collection.")]
        PageControl owner;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public PageNodeCollection(PageControl owner)
        {
            // Every collection hook dereferences owner, so it must be non-null and its
            // ContentPanel must exist before any page is added or removed.
            this.owner = owner;
        }

        /// <summary>
        /// Adds a page node.
        /// </summary>
        [Description("Adds a page node.")]
        public int Add(PageNode node)
        {
            // CollectionBase validation rejects null before OnInsert runs. Nothing here rejects a
            // node that is already in the collection.
            return(List.Add(node));
        }

        /// <summary>
        /// Check for a page node.
        /// </summary>
        [Description("Check for a page node.")]
        public bool Contains(PageNode node)
        {
            // Membership uses Equals, which for PageNode is reference equality unless PageNode
            // overrides it.
            return(List.Contains(node));
        }

        /// <summary>
        /// Return index of a page node.
        /// </summary>
        [Description("Return index of a page node.")]
        public int IndexOf(PageNode node)
        {
            return(List.IndexOf(node));
        }

        /// <summary>
        /// Inserts a page node.
        /// </summary>
        [Description("Inserts a page node.")]
        public void Insert(int index, PageNode node)
        {
            // Routes through OnInsert, so the node is attached and its control is added to the
            // content panel exactly as with Add.
            List.Insert(index, node);
        }

        /// <summary>
        /// Handle the clear event.
        /// </summary>
        [Description("Handle the clear event.")]
        protected override void OnClear()
        {
            // For each node, remove its control from the content panel 
            // and clear its owner.
            foreach(PageNode node in List)
            {
                // CollectionBase.Clear does not call OnRemove for each item, so this loop repeats
                // the per-node detach work. It runs before the list is emptied, so List still
                // holds every node here.
                node.Owner=null;
                owner.ContentPanel.Controls.Remove(node.Control);
                // A cleared node is dropped: its window goes too, or it is still painted without owner.
                node.Control.Dispose();

                // If this is the selected page, clear the selected page member of the owner.
                if(node==owner.SelectedPage)
                {
                    // Clearing the selection keeps the owner from pointing at a page whose control
                    // has left the content panel.
                    owner.SelectedPage=null;
                }
            }

            // Call the base.
            base.OnClear();
        }

        /// <summary>
        /// Handle the clear complete event.
        /// </summary>
        [Description("Handle the clear complete event.")]
        protected override void OnClearComplete()
        {
            // Call the base.
            base.OnClearComplete();

            // Recalculate the layout of the owner.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Handle the insert event.
        /// </summary>
        [Description("Handle the insert event.")]
        protected override void OnInsert(int index, Object item)
        {
            // If this item is a PageNode, set the owner and add the control to the content panel.
            PageNode page=item as PageNode;
            // An item that is not a PageNode skips this block and is stored without being
            // attached.
            if(page!=null)
            {
                // Attaching happens before the item is stored. If adding the control throws, the
                // list stays unchanged.
                page.Owner=owner;
                owner.ContentPanel.Controls.Add(page.Control);
            }

            // Call the base.
            base.OnInsert(index, item);
        }

        /// <summary>
        /// Handle the insert complete event.
        /// </summary>
        [Description("Handle the insert complete event.")]
        protected override void OnInsertComplete(int index, Object item)
        {
            // Call the base.
            base.OnInsertComplete(index, item);

            // Recalculate the layout of the owner.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Handle the remove event.
        /// </summary>
        [Description("Handle the remove event.")]
        protected override void OnRemove(int index, Object item)
        {
            // If this item is a PageNode, clear the owner and remove the control from the content panel.
            PageNode page=item as PageNode;
            // This mirrors OnInsert: the node is detached and its control leaves the panel before
            // the list drops the item.
            if(page!=null)
            {
                page.Owner=null;
                owner.ContentPanel.Controls.Remove(page.Control);

                // If this is the selected page, clear the selected page member of the owner.
                if(page==owner.SelectedPage)
                {
                    owner.SelectedPage=null;
                }
            }

            // Call the base.
            base.OnRemove(index, item);
        }

        /// <summary>
        /// Handle the remove complete event.
        /// </summary>
        [Description("Handle the remove complete event.")]
        protected override void OnRemoveComplete(int index, Object item)
        {
            // Call the base.
            base.OnRemoveComplete(index, item);

            // Recalculate the layout of the owner.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Handle the set event.
        /// </summary>
        [Description("Handle the set event.")]
        protected override void OnSet(int index, Object oldItem, Object newItem)
        {
            // If the old item is a PageNode, clear the owner and delete the control from the content panel.
            PageNode page=oldItem as PageNode;
            if(page!=null)
            {
                // The old node is detached before the new one is attached. Setting a node over
                // itself removes and re-adds its control and clears the selection if it was
                // selected.
                page.Owner=null;
                owner.ContentPanel.Controls.Remove(page.Control);

                // If this is the selected page, clear the selected page member of the owner.
                if(page==owner.SelectedPage)
                {
                    owner.SelectedPage=null;
                }
            }

            // If the new item is a PageNode, set its owner and add the control to the content panel.
            page=newItem as PageNode;
            if(page!=null)
            {
                page.Owner=owner;
                owner.ContentPanel.Controls.Add(page.Control);
            }

            // Call the base.
            base.OnSet(index, oldItem, newItem);
        }

        /// <summary>
        /// Handle the set complete event.
        /// </summary>
        [Description("Handle the set complete event.")]
        protected override void OnSetComplete(int index, Object oldItem, Object newItem)
        {
            // Call the base.
            base.OnSetComplete(index, oldItem, newItem);

            // Recalculate the layout of the owner.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Removes a page node.
        /// </summary>
        [Description("Removes a page node.")]
        public void Remove(PageNode node)
        {
            // CollectionBase throws ArgumentException when the node is not in the collection, so
            // check Contains first if absence is expected.
            List.Remove(node);
        }

        /// <summary>
        /// The PageNode at the specified index.
        /// </summary>
        [Description("The PageNode at the specified index.")]
        public PageNode this[int index]
        {
            get
            {
                // An invalid index throws ArgumentOutOfRangeException. A stored item that is not a
                // PageNode comes back as null.
                return(List[index] as PageNode);
            }
            set
            {
                // Assignment goes through OnSet and OnSetComplete, so the swap of panel controls
                // and the relayout both happen.
                List[index]=value;
            }
        }
    }
}
