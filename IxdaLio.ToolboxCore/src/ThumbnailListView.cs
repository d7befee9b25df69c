/*
 * Shows a scrollable, user-painted list of thumbnail items in one of several layouts and handles
 * keyboard and mouse selection over them. The layout methods measure each item through RecalcSize
 * and then assign its ItemRectangle in content coordinates. Painting draws each item and sets the
 * auto-scroll extent from the largest item edges, while hit testing and scrolling convert between
 * those coordinates and the client area. A mouse press opens a pending selection that is shown at
 * once and raises SelectingItem; releasing the left button completes it, while another button, a
 * drag or a loss of focus cancels it and restores the earlier item, and both outcomes raise
 * ItemSelected. BeginUpdate and EndUpdate nest, and while any session is open a layout request
 * only sets a dirty flag that the outermost EndUpdate acts on.
 */
namespace IxdaLio.ToolboxCore
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Derives from ScrollableControl, so AutoScroll, AutoScrollPosition and DisplayRectangle
    /// supply the scrolling, while each item carries its own layout rectangle and paints itself.
    /// </summary>
    [Description("Thumbnail List View class.")]
    public class ThumbnailListView : ScrollableControl
    {
        [Description("The border style for the list.")]
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        /// <summary>
        /// Created in the constructor and set to null again by Dispose.
        /// </summary>
        [Description("The collection of items for this control.")]
        private ThumbnailListViewItemCollection items;
        /// <summary>
        /// Point.Empty means no drag is armed; OnMouseDown sets the press point, and OnMouseUp or a
        /// started drag resets it.
        /// </summary>
        [Description("The mouse down point (used for drag and drop).")]
        private Point mouseDownPoint = Point.Empty;
        /// <summary>
        /// Snapshot of SelectedItem taken when a pending selection starts, so that
        /// CancelSelectionChange can put it back.
        /// </summary>
        [Description("The original selection list item.")]
        private ThumbnailListViewItem originalSelectedItem;
        [Description("The currently selection list item.")]
        private ThumbnailListViewItem selectedItem;
        /// <summary>
        /// True between StartSelectionChange and the matching CompleteSelectionChange or
        /// CancelSelectionChange; both of those throw when it is false, and StartSelectionChange
        /// throws when it is true.
        /// </summary>
        [Description("The selection pending flag.")]
        private bool selectionPending;
        [Description("The tooltip control for this control.")]
        private ToolTip toolTip;
        /// <summary>
        /// Remembers which item the shared tooltip text was last set for, so moving the pointer
        /// within one item does not reset the tooltip on every move.
        /// </summary>
        [Description("The list item currently showing a tooltip.")]
        private ThumbnailListViewItem toolTipItem;
        [Description("The current thumbnail list view type.")]
        private ThumbnailViewType viewType = ThumbnailViewType.SingleColumnThumbnail;
        /// <summary>
        /// Set when a layout or repaint is requested during an update session; EndUpdate runs a
        /// layout only if it is set.
        /// </summary>
        [Description("The update dirty flag (used for atomic updates).")]
        private bool updateDirty;
        /// <summary>
        /// Count of open BeginUpdate calls; any nonzero value defers layout and repainting of item
        /// state changes.
        /// </summary>
        [Description("The update level (used for atomic updates).")]
        private int updateLevel;
        /// <summary>
        /// Win32 style bits that AddBorderStyleToWindowStyle switches on or off in CreateParams.
        /// </summary>
        [Description("The border window style.")]
        private const int WS_BORDER = 0x00800000;
        [Description("The client edge window extra style.")]
        private const int WS_EX_CLIENTEDGE = 0x00000200;

        [Description("The ItemDoubleClick event.")]
        public event EventHandler ItemDoubleClick;
        [Description("The ItemDrag event.")]
        public event ItemDragEventHandler ItemDrag;
        /// <summary>
        /// Raised when a pending selection is completed or cancelled, and by every SelectedItem
        /// assignment that changes the item.
        /// </summary>
        [Description("The ItemSelected event.")]
        public event EventHandler ItemSelected;
        /// <summary>
        /// Raised by StartSelectionChange after the new item is already marked as selected but
        /// before the selection is final.
        /// </summary>
        [Description("The SelectingItem event.")]
        public event EventHandler SelectingItem;

        [Description("Constructor.")]
        public ThumbnailListView()
            : base()
        {
            items = new ThumbnailListViewItemCollection(this);
            // DoubleBuffer together with UserPaint and AllPaintingInWmPaint makes all drawing
            // happen in OnPaint into an off-screen buffer, and ResizeRedraw repaints the whole
            // control on every resize.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            TabStop = true;
            // UpdateStyles makes WinForms reapply CreateParams, which adds the border chosen by
            // borderStyle (Fixed3D unless changed).
            UpdateStyles();
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            toolTip = new ToolTip();
            // With AutoScroll on, the AutoScrollMinSize that OnPaint sets drives the scroll bars.
            AutoScroll = true;
            // With no items yet, this only invalidates the control.
            RecalcLayout();
        }

        [Description("Adds the border style to the window styles of the create params.")]
        private void AddBorderStyleToWindowStyle(ref CreateParams createParams)
        {
            // Both border bits are cleared first, so switching styles drops the old border;
            // BorderStyle.None matches no case and leaves neither bit set.
            createParams.Style &= ~WS_BORDER;
            createParams.ExStyle &= ~WS_EX_CLIENTEDGE;
            switch (BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    createParams.Style |= WS_BORDER;
                    break;
                case BorderStyle.Fixed3D:
                    createParams.ExStyle |= WS_EX_CLIENTEDGE;
                    break;
            }
        }

        [Description("Begins an update session.")]
        public void BeginUpdate()
        {
            // Only the outermost BeginUpdate clears the dirty flag, so requests recorded earlier
            // in the same outer session survive nested sessions.
            if (updateLevel == 0)
            {
                updateDirty = false;
            }
            updateLevel++;
        }

        [Description("Cancels a selection change in the control.")]
        private void CancelSelectionChange()
        {
            if (!selectionPending)
            {
                throw new Exception("There was no a pending selection");
            }
            selectionPending = false;
            // When the pending item differs from the original, this reverses StartSelectionChange:
            // it unmarks the pending item, clears every item's focus flag and reinstates the
            // original, giving it the focus flag only while the control has focus; with no
            // original, the first item, if any, gets the focus flag.
            if (originalSelectedItem != SelectedItem)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = false;
                }
                foreach (ThumbnailListViewItem thumbnailListViewItem in Items)
                {
                    thumbnailListViewItem.Focused = false;
                }
                selectedItem = originalSelectedItem;
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = true;
                    SelectedItem.Focused = Focused;
                }
                else
                {
                    if (Items.Count != 0)
                    {
                        Items[0].Focused = true;
                    }
                }
                Invalidate();
            }
            // ItemSelected is raised even when nothing changed, so listeners always see the end of
            // a pending selection.
            RaiseItemSelectedEvent();
        }

        [Description("Completes a selection change in the control.")]
        private void CompleteSelectionChange()
        {
            if (!selectionPending)
            {
                throw new Exception("There was no a pending selection");
            }
            selectionPending = false;
            // Nothing visual changes here, because StartSelectionChange already marked and
            // repainted the new item.
            RaiseItemSelectedEvent();
        }

        [Description("Connects a thumbnail view list item to the thumbnail view list control.")]
        internal void ConnectItem(ThumbnailListViewItem item)
        {
            item.Owner = this;
            // After this subscription, every property change on the item reaches
            // OnItemPropertyChanged and leads to a repaint or a new layout.
            item.PropertyChanged += OnItemPropertyChanged;
        }

        [Description("Disconnects a thumbnail view list item from the thumbnail view list control.")]
        internal void DisconnectItem(ThumbnailListViewItem item)
        {
            item.PropertyChanged -= OnItemPropertyChanged;
            // Clearing the selection goes through the SelectedItem setter, so SelectingItem and
            // ItemSelected tell listeners that the selected item has left the list.
            if (item == SelectedItem)
            {
                SelectedItem = null;
            }
            item.Owner = null;
        }

        [Description("Cleans up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (items != null)
                    {
                        // Items are disposed and removed one at a time from the front until the
                        // collection is empty.
                        while (items.Count != 0)
                        {
                            items[0].Dispose();
                            items.RemoveAt(0);
                        }
                        items = null;
                    }
                    if (toolTip != null)
                    {
                        toolTip.Dispose();
                        toolTip = null;
                    }
                }
            }
            finally
            {
                // base.Dispose sits in finally, so the control's own resources are released even
                // if disposing an item throws.
                base.Dispose(disposing);
            }
        }


        [Description("Ends an update session.")]
        public void EndUpdate()
        {
            // Only the call that brings the level back to zero acts, and layout deferred during
            // the session then runs once.
            if (--updateLevel == 0 && updateDirty)
            {
                RecalcLayout();
                updateDirty = false;
            }
        }

        [Description("Ensures the given item is visible.")]
        public void EnsureItemVisible(ThumbnailListViewItem item)
        {
            Point scrollPosition;
            // bottomY is the bottom of the visible area in item coordinates, because
            // DisplayRectangle.Top holds minus the vertical scroll; with the view scrolled by 100
            // and a client bottom of 300, bottomY is 400.
            int bottomY = ClientRectangle.Bottom - DisplayRectangle.Top;
            if (item.ItemRectangle.Bottom > bottomY)
            {
                scrollPosition = AutoScrollPosition;
                // AutoScrollPosition reads back negative but is set with positive values, hence
                // the subtraction followed by negation; an item bottom of 450 gives -100 - 50 =
                // -150, negated to 150, so the view scrolls down by 50 more.
                scrollPosition.Y -= (item.ItemRectangle.Bottom - bottomY);
                scrollPosition.Y = -scrollPosition.Y;
                AutoScrollPosition = scrollPosition;
            }
            // The top check runs second, so an item taller than the view ends up with its top edge
            // shown; with scroll 100, an item top of 50 and topY 100, the result is -100 - (50 -
            // 100) = -50, which is negated to 50.
            int topY = ClientRectangle.Top - DisplayRectangle.Top;
            if (item.ItemRectangle.Top < topY)
            {
                scrollPosition = AutoScrollPosition;
                scrollPosition.Y -= (item.ItemRectangle.Top - topY);
                scrollPosition.Y = -scrollPosition.Y;
                AutoScrollPosition = scrollPosition;
            }
        }

        [Description("Gets the thumbnail view list item (if any) at the given point.")]
        public ThumbnailListViewItem GetItemAt(Point point)
        {
            // Item rectangles are in content coordinates; offsetting each by
            // DisplayRectangle.Location, which holds the negative scroll offset, moves it into
            // client coordinates to match the point. Items are scanned in collection order, the
            // first rectangle that contains the point wins, and null means empty space.
            foreach (ThumbnailListViewItem item in Items)
            {
                Rectangle itemRectangle = item.ItemRectangle;
                itemRectangle.Offset(DisplayRectangle.Location);
                if (itemRectangle.Contains(point))
                {
                    return item;
                }
            }
            return null;
        }


        [Description("Determines if the given key is an input key or not.")]
        protected override bool IsInputKey(Keys keyData)
        {
            // Without this, Home, End and the arrow keys would be treated as dialog navigation
            // keys and would not reach OnKeyDown.
            return (keyData == Keys.Home || keyData == Keys.End || keyData == Keys.Up ||
                keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right ||
                base.IsInputKey(keyData));
        }

        [Description("Handles the DoubleClick event for this list view.")]
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // The cursor position is read at event time and converted to client coordinates, so
            // the event fires only when the double click lands on the selected item, not on empty
            // space or another item.
            if (SelectedItem != null &&
                GetItemAt(PointToClient(Control.MousePosition)) == SelectedItem)
            {
                RaiseItemDoubleClickEvent();
            }
        }

        [Description("Handles the GotFocus event.")]
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Only the selected item, or the first item when nothing is selected, gets the focus
            // flag; OnLostFocus clears the flag from every item.
            if (SelectedItem != null)
            {
                SelectedItem.Focused = true;
            }
            else
            {
                if (Items.Count != 0)
                {
                    Items[0].Focused = true;
                }
            }
        }

        [Description("Handles the ItemDoubleClick event.")]
        protected virtual void OnItemDoubleClick(EventArgs e)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(this, e);
            }
        }

        [Description("Handles the ItemDrag event.")]
        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            if (ItemDrag != null)
            {
                ItemDrag(this, e);
            }
        }

        [Description("Handles the PropertyChanged event for the thumbnail view list items.")]
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A State change only alters how an item looks, so it repaints or marks the session
            // dirty. Any other property may change an item's size, so the whole layout is
            // recomputed, and RecalcLayout itself defers that during an update.
            if (e.PropertyName == "State")
            {
                if (updateLevel != 0)
                {
                    updateDirty = true;
                }
                else
                {
                    Invalidate();
                }
            }
            else
            {
                RecalcLayout();
            }
        }

        [Description("Handles the ItemSelected event.")]
        protected virtual void OnItemSelected(EventArgs e)
        {
            if (ItemSelected != null)
            {
                ItemSelected(this, e);
            }
        }

        [Description("Handles the KeyUp event.")]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Home and End select the first or last item and scroll it into view; assigning
            // SelectedItem runs a full start and completion, raising SelectingItem and then
            // ItemSelected.
            if (e.KeyCode == Keys.Home)
            {
                if (Items.Count != 0)
                {
                    SelectedItem = Items[0];
                    EnsureItemVisible(SelectedItem);
                }
                return;
            }

            if (e.KeyCode == Keys.End)
            {
                if (Items.Count != 0)
                {
                    SelectedItem = Items[Items.Count - 1];
                    EnsureItemVisible(SelectedItem);
                }
                return;
            }

            if (e.KeyCode == Keys.Left)
            {
                // With nothing selected, Left and Up start at the first item, and Right and Down
                // start at the last.
                if (SelectedItem == null)
                {
                    if (Items.Count != 0)
                    {
                        SelectedItem = Items[0];
                        EnsureItemVisible(SelectedItem);
                    }
                    return;
                }

                switch (ViewType)
                {
                    case ThumbnailViewType.List:
                    case ThumbnailViewType.Icon:
                    case ThumbnailViewType.Tile:
                    case ThumbnailViewType.Thumbnail:
                        // Among items in the same row (equal Top) and left of the selection, the
                        // one with the greatest Left is kept, which is the nearest neighbour. For
                        // example, a selection at Left 200 with same-row items at 0 and 100 moves
                        // to 100, and at a row's first item nothing is found and the selection
                        // stays.
                        ThumbnailListViewItem newSelectedItem = null;
                        foreach (ThumbnailListViewItem item in Items)
                        {
                            if (item.ItemRectangle.Top == SelectedItem.ItemRectangle.Top &&
                                item.ItemRectangle.Left < SelectedItem.ItemRectangle.Left)
                            {
                                if (newSelectedItem == null)
                                {
                                    newSelectedItem = item;
                                }
                                else
                                {
                                    if (newSelectedItem.ItemRectangle.Left < item.ItemRectangle.Left)
                                    {
                                        newSelectedItem = item;
                                    }
                                }
                            }
                        }
                        if (newSelectedItem != null)
                        {
                            SelectedItem = newSelectedItem;
                            EnsureItemVisible(SelectedItem);
                        }
                        break;
                    // Single-column views have no horizontal neighbours, so Left and Right do
                    // nothing there.
                    case ThumbnailViewType.SingleColumnList:
                    case ThumbnailViewType.SingleColumnThumbnail:
                    case ThumbnailViewType.SingleColumnTile:
                        break;
                }
                return;
            }

            if (e.KeyCode == Keys.Right)
            {
                if (SelectedItem == null)
                {
                    if (Items.Count != 0)
                    {
                        SelectedItem = Items[Items.Count - 1];
                        EnsureItemVisible(SelectedItem);
                    }
                    return;
                }

                switch (ViewType)
                {
                    case ThumbnailViewType.List:
                    case ThumbnailViewType.Icon:
                    case ThumbnailViewType.Tile:
                    case ThumbnailViewType.Thumbnail:
                        // Mirror of Left: the same-row item with the smallest Left greater than
                        // the selection's wins.
                        ThumbnailListViewItem newSelectedItem = null;
                        foreach (ThumbnailListViewItem item in Items)
                        {
                            if (item.ItemRectangle.Top == SelectedItem.ItemRectangle.Top &&
                                item.ItemRectangle.Left > SelectedItem.ItemRectangle.Left)
                            {
                                if (newSelectedItem == null)
                                {
                                    newSelectedItem = item;
                                }
                                else
                                {
                                    if (newSelectedItem.ItemRectangle.Left > item.ItemRectangle.Left)
                                    {
                                        newSelectedItem = item;
                                    }
                                }
                            }
                        }
                        if (newSelectedItem != null)
                        {
                            SelectedItem = newSelectedItem;
                            EnsureItemVisible(SelectedItem);
                        }
                        break;
                    case ThumbnailViewType.SingleColumnList:
                    case ThumbnailViewType.SingleColumnThumbnail:
                    case ThumbnailViewType.SingleColumnTile:
                        break;
                }
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                if (SelectedItem == null)
                {
                    if (Items.Count != 0)
                    {
                        SelectedItem = Items[0];
                        EnsureItemVisible(SelectedItem);
                    }
                    return;
                }

                switch (ViewType)
                {
                    case ThumbnailViewType.List:
                    case ThumbnailViewType.Icon:
                    case ThumbnailViewType.Tile:
                    case ThumbnailViewType.Thumbnail:
                        // Same column means equal Left, and the item with the greatest Top above
                        // the selection is the one directly above.
                        ThumbnailListViewItem newSelectedItem = null;
                        foreach (ThumbnailListViewItem item in Items)
                        {
                            if (item.ItemRectangle.Left == SelectedItem.ItemRectangle.Left &&
                                item.ItemRectangle.Top < SelectedItem.ItemRectangle.Top)
                            {
                                if (newSelectedItem == null)
                                {
                                    newSelectedItem = item;
                                }
                                else
                                {
                                    if (newSelectedItem.ItemRectangle.Top < item.ItemRectangle.Top)
                                    {
                                        newSelectedItem = item;
                                    }
                                }
                            }
                        }
                        // List view fills columns top to bottom, so Up from a column's top item
                        // wraps to the previous column's last row. greatestTop is the lowest row
                        // used by any item, and the nearest column to the left with an item in
                        // that row wins; with five 40-high rows, greatestTop is 160, and Up from
                        // (128, 0) selects the item at (64, 160).
                        if (newSelectedItem == null && ViewType == ThumbnailViewType.List)
                        { // Move the selection to the bottom-most item in the prev column
                            int greatestTop = 0;
                            foreach (ThumbnailListViewItem item in Items)
                            {
                                if (greatestTop < item.ItemRectangle.Top)
                                {
                                    greatestTop = item.ItemRectangle.Top;
                                }
                            }
                            foreach (ThumbnailListViewItem item in Items)
                            {
                                if (item.ItemRectangle.Left < SelectedItem.ItemRectangle.Left)
                                { // Item is in a prev column, is it in the bottom row?
                                    if (item.ItemRectangle.Top == greatestTop)
                                    { // Yes it is, is it the best item so far?
                                        if (newSelectedItem == null)
                                        {
                                            newSelectedItem = item;
                                        }
                                        else
                                        {
                                            if (newSelectedItem.ItemRectangle.Left < item.ItemRectangle.Left)
                                            {
                                                newSelectedItem = item;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (newSelectedItem != null)
                        {
                            SelectedItem = newSelectedItem;
                            EnsureItemVisible(SelectedItem);
                        }
                        break;
                    case ThumbnailViewType.SingleColumnList:
                    case ThumbnailViewType.SingleColumnThumbnail:
                    case ThumbnailViewType.SingleColumnTile:
                        // Single-column views move by collection index, which matches vertical
                        // order because the layout stacks items in index order; at index 0, Up
                        // leaves the selection where it is.
                        int index = Items.IndexOf(SelectedItem);
                        if (index != 0)
                        {
                            SelectedItem = Items[index - 1];
                            EnsureItemVisible(SelectedItem);
                        }
                        break;
                }
                return;
            }

            if (e.KeyCode == Keys.Down)
            {
                if (SelectedItem == null)
                {
                    if (Items.Count != 0)
                    {
                        SelectedItem = Items[Items.Count - 1];
                        EnsureItemVisible(SelectedItem);
                    }
                    return;
                }

                switch (ViewType)
                {
                    case ThumbnailViewType.List:
                    case ThumbnailViewType.Icon:
                    case ThumbnailViewType.Tile:
                    case ThumbnailViewType.Thumbnail:
                        // The nearest item below in the same column is the one with the smallest
                        // Top greater than the selection's.
                        ThumbnailListViewItem newSelectedItem = null;
                        foreach (ThumbnailListViewItem item in Items)
                        {
                            if (item.ItemRectangle.Left == SelectedItem.ItemRectangle.Left &&
                                item.ItemRectangle.Top > SelectedItem.ItemRectangle.Top)
                            {
                                if (newSelectedItem == null)
                                {
                                    newSelectedItem = item;
                                }
                                else
                                {
                                    if (newSelectedItem.ItemRectangle.Top > item.ItemRectangle.Top)
                                    {
                                        newSelectedItem = item;
                                    }
                                }
                            }
                        }
                        // This wraps to the top row of the next column; Top 0 marks that row
                        // because every layout starts placing items at point (0, 0).
                        if (newSelectedItem == null && ViewType == ThumbnailViewType.List)
                        { // Move the selection to the top-most item in the next column
                            foreach (ThumbnailListViewItem item in Items)
                            {
                                if (item.ItemRectangle.Left > SelectedItem.ItemRectangle.Left)
                                { // Item is in a following column, is it in the top row?
                                    if (item.ItemRectangle.Top == 0)
                                    { // Yes it is, is it the best item so far?
                                        if (newSelectedItem == null)
                                        {
                                            newSelectedItem = item;
                                        }
                                        else
                                        {
                                            if (newSelectedItem.ItemRectangle.Left > item.ItemRectangle.Left)
                                            {
                                                newSelectedItem = item;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (newSelectedItem != null)
                        {
                            SelectedItem = newSelectedItem;
                            EnsureItemVisible(SelectedItem);
                        }
                        break;
                    case ThumbnailViewType.SingleColumnList:
                    case ThumbnailViewType.SingleColumnThumbnail:
                    case ThumbnailViewType.SingleColumnTile:
                        // At the last index, Down leaves the selection where it is.
                        int index = Items.IndexOf(SelectedItem);
                        if (index != Items.Count - 1)
                        {
                            SelectedItem = Items[index + 1];
                            EnsureItemVisible(SelectedItem);
                        }
                        break;
                }
                return;
            }

       }


        [Description("Handles the Layout event.")]
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Layout runs on every layout pass, including resizes, because the row and column
            // counts depend on ClientSize.
            RecalcLayout();
        }

        [Description("Handles the LostFocus event.")]
        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus in the middle of a press cancels the pending selection and restores the
            // original item before the base handler raises LostFocus.
            if (selectionPending)
            {
                CancelSelectionChange();
            }
            base.OnLostFocus(e);
            foreach (ThumbnailListViewItem item in Items)
            {
                // Every item's focus flag is cleared, so no item draws as focused while the
                // control lacks focus.
                item.Focused = false;
            }
        }

        [Description("Handles the MouseDown event.")]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus is taken first, so the Focused value that StartSelectionChange copies into the
            // new item is true.
            Focus();
            mouseDownPoint = new Point(e.X, e.Y);
            base.OnMouseDown(e);
            // A pending selection left from an earlier press is cancelled, because
            // StartSelectionChange throws while one is still pending.
            if (selectionPending)
            {
                CancelSelectionChange();
            }
            // Pressing on empty space starts a pending selection of null, which clears the
            // selection until the press is cancelled.
            StartSelectionChange(GetItemAt(mouseDownPoint));
        }

        [Description("Handles the MouseMove event.")]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ThumbnailListViewItem item = GetItemAt(new Point(e.X, e.Y));
            // An item with empty or null Text shows no tooltip, and the shared tooltip is cleared
            // entirely.
            if (item == null ||
                item.Text == null || item.Text.Length == 0)
            {
                toolTipItem = null;
                toolTip.RemoveAll();
            }
            else
            {
                // The whole control shares one tooltip, so its text is swapped to the new item's
                // ItemTip only when the pointer enters a different item.
                if (item != toolTipItem)
                {
                    toolTipItem = item;
                    toolTip.Active = false;
                    toolTip.SetToolTip(this, item.ItemTip);
                    toolTip.Active = true;
                }
            }
            // A drag needs a held button, an armed press point and a selection; it reads the
            // field, so it drags whatever the press selected, including a pending item.
            if (e.Button != MouseButtons.None &&
                mouseDownPoint != Point.Empty &&
                selectedItem != null)
            {
                // The drag box is DragSize centred on the press point. With a 4 by 4 DragSize it
                // spans X - 2 to X + 1, since (4 + 1) / 2 is 2 and Contains excludes the right and
                // bottom edges.
                Rectangle dragRectangle = new Rectangle(
                    mouseDownPoint.X -
                    ((SystemInformation.DragSize.Width + 1) / 2),
                    mouseDownPoint.Y -
                    ((SystemInformation.DragSize.Height + 1) / 2),
                    SystemInformation.DragSize.Width,
                    SystemInformation.DragSize.Height);
                if (!dragRectangle.Contains(e.X, e.Y))
                {
                    // ItemDrag is raised before the pending selection is cancelled, so handlers
                    // still see the pressed item as SelectedItem. Clearing mouseDownPoint
                    // afterwards stops further drag events until the next press.
                    RaiseItemDragEvent(e.Button, selectedItem);
                    if (selectionPending)
                    {
                        CancelSelectionChange();
                    }
                    mouseDownPoint = Point.Empty;
                }
            }
        }

        [Description("Handles the MouseUp event.")]
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (selectionPending)
            {
                // Only a release that includes the left button commits the selection; after any
                // other press, the item shows as selected only until release, and then the
                // original returns.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    CompleteSelectionChange();
                }
                else
                {
                    CancelSelectionChange();
                }
            }
            // The drag is disarmed on every release, whether or not a selection was pending.
            mouseDownPoint = Point.Empty;
        }

        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            // Clear fills the whole client area, and then each item paints itself on top.
            e.Graphics.Clear(BackColor);
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            int rectangleWidth = 0;
            int rectangleHeight = 0;
            // The right and bottom extents of all items become AutoScrollMinSize, so the
            // scrollable area follows the most recent layout; it is refreshed here on each paint.
            foreach (ThumbnailListViewItem item in Items)
            {
                if (rectangleWidth < item.ItemRectangle.Right)
                {
                    rectangleWidth = item.ItemRectangle.Right;
                }
                if (rectangleHeight < item.ItemRectangle.Bottom)
                {
                    rectangleHeight = item.ItemRectangle.Bottom;
                }
                item.PaintItem(e);
            }
            AutoScrollMinSize = new Size(rectangleWidth, rectangleHeight);
        }

        [Description("Handles the SelectingItem event.")]
        protected virtual void OnSelectingItem(EventArgs e)
        {
            if (SelectingItem != null)
            {
                SelectingItem(this, e);
            }
        }

        protected void RaiseItemDoubleClickEvent()
        {
            OnItemDoubleClick(EventArgs.Empty);
        }

        [Description("Raises the ItemDrag event.")]
        protected void RaiseItemDragEvent(MouseButtons button, object item)
        {
            OnItemDrag(new ItemDragEventArgs(button, item));
        }

        [Description("Raises the ItemSelected event.")]
        protected void RaiseItemSelectedEvent()
        {
            OnItemSelected(EventArgs.Empty);
        }

        [Description("Raises the SelectingItem event.")]
        protected void RaiseSelectingItemEvent()
        {
            OnSelectingItem(EventArgs.Empty);
        }

        [Description("Recalculates the layout of the items in the control.")]
        public void RecalcLayout()
        {
            // During an update session only the dirty flag is set, and EndUpdate calls back here
            // once the outermost session ends.
            if (updateLevel != 0)
            {
                updateDirty = true;
            }
            else
            {
                switch (ViewType)
                {
                    // List view uses columns at least 64 wide, filled top to bottom; Icon, Tile
                    // and Thumbnail use rows at least 32 high, filled left to right; the
                    // single-column views stack items vertically.
                    case ThumbnailViewType.List:
                        RecalcMultiColumnLayout(64);
                        break;
                    case ThumbnailViewType.SingleColumnList:
                    case ThumbnailViewType.SingleColumnTile:
                    case ThumbnailViewType.SingleColumnThumbnail:
                        RecalcSingleColumnLayout();
                        break;
                    case ThumbnailViewType.Icon:
                    case ThumbnailViewType.Tile:
                    case ThumbnailViewType.Thumbnail:
                        RecalcMultiRowLayout(32);
                        break;
                }
                Invalidate();
            }
        }

        [Description("Recalculates the layout for a column-based view.")]
        protected virtual void RecalcMultiColumnLayout(int minWidth)
        {
            if (Items.Count != 0)
            {
                // A Graphics created from the window handle lets each item measure itself; reading
                // Handle creates the window if it does not exist yet.
                using (Graphics graphics = Graphics.FromHwnd(Handle))
                {
                    // The cell is as wide as the widest item (at least minWidth) and as tall as
                    // the tallest, so every item gets an equal cell.
                    int maxWidth = minWidth;
                    int maxHeight = 0;
                    foreach (ThumbnailListViewItem item in Items)
                    {
                        item.RecalcSize(graphics);
                        if (maxWidth < item.ItemRectangle.Width)
                        {
                            maxWidth = item.ItemRectangle.Width;
                        }
                        if (maxHeight < item.ItemRectangle.Height)
                        {
                            maxHeight = item.ItemRectangle.Height;
                        }
                    }

                    // perRow and totalWidth only decide whether a horizontal scroll bar will
                    // appear. With ClientSize.Height 200, a cell height of 40 and 12 items, perRow
                    // is 5, there are 3 columns, and at width 64 totalWidth is 192.
                    int perRow = ClientSize.Height / maxHeight;
                    if (perRow == 0)
                    {
                        perRow = 1;
                    }

                    int totalWidth = ((Items.Count + perRow - 1) / perRow) * maxWidth;

                    bool hscroll = false;
                    if (totalWidth > ClientSize.Width)
                    {
                        hscroll = true;
                    }

                    // When the bar is expected, its height is taken off the usable height, so the
                    // bottom cell is not hidden under it.
                    int maxVisibleY = ClientSize.Height;
                    if (hscroll)
                    {
                        maxVisibleY -= SystemInformation.HorizontalScrollBarHeight;
                    }

                    Point point = new Point(0, 0);

                    foreach (ThumbnailListViewItem item in Items)
                    {
                        item.ItemRectangle = new Rectangle(point,
                            item.ItemRectangle.Size);
                        point.Offset(0, maxHeight);
                        // A column wraps when the next cell would cross maxVisibleY. With 200
                        // usable and a height of 40, items go at Y 0, 40, 80, 120 and 160, and
                        // then the next column starts at X + maxWidth; each rectangle keeps its
                        // measured size and only its position changes.
                        if (point.Y + maxHeight > maxVisibleY)
                        {
                            point = new Point(point.X + maxWidth, 0);
                        }
                    }
                }
            }
        }

        [Description("Recalculates the layout for a row-based view.")]
        protected virtual void RecalcMultiRowLayout(int minHeight)
        {
            if (Items.Count != 0)
            {
                using (Graphics graphics = Graphics.FromHwnd(Handle))
                {
                    int maxWidth = 0;
                    int maxHeight = minHeight;
                    foreach (ThumbnailListViewItem item in Items)
                    {
                        item.RecalcSize(graphics);
                        if (maxWidth < item.ItemRectangle.Width)
                        {
                            maxWidth = item.ItemRectangle.Width;
                        }
                        if (maxHeight < item.ItemRectangle.Height)
                        {
                            maxHeight = item.ItemRectangle.Height;
                        }
                    }

                    // This mirrors the column layout: perRow is how many cells fit across, and
                    // totalHeight decides whether a vertical scroll bar will appear and shrink the
                    // usable width.
                    int perRow = ClientSize.Width / maxWidth;
                    if (perRow == 0)
                    {
                        perRow = 1;
                    }

                    int totalHeight = ((Items.Count + perRow - 1) / perRow) * maxHeight;

                    bool vscroll = false;
                    if (totalHeight > ClientSize.Height)
                    {
                        vscroll = true;
                    }

                    int maxVisibleX = ClientSize.Width;
                    if (vscroll)
                    {
                        maxVisibleX -= SystemInformation.VerticalScrollBarWidth;
                    }

                    Point point = new Point(0, 0);

                    foreach (ThumbnailListViewItem item in Items)
                    {
                        item.ItemRectangle = new Rectangle(point,
                            item.ItemRectangle.Size);
                        point.Offset(maxWidth, 0);
                        // With a usable width of 300 and a cell width of 100, items go at X 0, 100
                        // and 200, and the fourth starts a new row at Y + maxHeight.
                        if (point.X + maxWidth > maxVisibleX)
                        {
                            point = new Point(0, point.Y + maxHeight);
                        }
                    }
                }
            }
        }

        [Description("Recalculates the layout for a single column view.")]
        protected virtual void RecalcSingleColumnLayout()
        {
            if (Items.Count != 0)
            {
                using (Graphics graphics = Graphics.FromHwnd(Handle))
                {
                    // Every item sits at X 0 in a slot as tall as the tallest item, in collection
                    // order. Width is not limited, so wide items widen the scroll area through
                    // OnPaint.
                    int maxHeight = 0;
                    foreach (ThumbnailListViewItem item in Items)
                    {
                        item.RecalcSize(graphics);
                        if (maxHeight < item.ItemRectangle.Height)
                        {
                            maxHeight = item.ItemRectangle.Height;
                        }
                    }
                    Point point = new Point(0, 0);
                    foreach (ThumbnailListViewItem item in Items)
                    {
                        item.ItemRectangle = new Rectangle(point,
                            item.ItemRectangle.Size);
                        point.Offset(0, maxHeight);
                    }
                }
            }
        }

        [Description("Sorts the items in the list for the given comparer object.")]
        public void SortItems(ThumbnailItemComparerBase comparer)
        {
            // Positions are assigned in collection order, so a sort must be followed by a layout
            // pass.
            Items.Sort(comparer);
            RecalcLayout();
        }

        [Description("Starts a selection change in the control.")]
        private void StartSelectionChange(ThumbnailListViewItem selectedItem)
        {
            if (selectionPending)
            {
                throw new Exception("There is already a pending selection");
            }
            selectionPending = true;
            // The current selection is saved before anything changes, so CancelSelectionChange can
            // restore it.
            originalSelectedItem = SelectedItem;
            // When the target is already selected, only the pending state and the SelectingItem
            // event result.
            if (selectedItem != SelectedItem)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = false;
                }
                // Every item's focus flag is cleared, leaving it only on the new item, or on the
                // first item when the selection becomes null.
                foreach (ThumbnailListViewItem thumbnailListViewItem in Items)
                {
                    thumbnailListViewItem.Focused = false;
                }
                // this. is needed because the parameter has the same name as the field.
                this.selectedItem = selectedItem;
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = true;
                    // The item gets the focus flag only when the control itself has focus, so a
                    // selection made while the control is unfocused shows as selected but not as
                    // focused.
                    SelectedItem.Focused = Focused;
                }
                else
                {
                    if (Items.Count != 0)
                    {
                        Items[0].Focused = true;
                    }
                }
                Invalidate();
            }
            RaiseSelectingItemEvent();
        }

        [Description("The BorderStyle for the list.")]
        [Category("Appearance")]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                // Assigning the same value does nothing; otherwise UpdateStyles reapplies
                // CreateParams, which picks up the new value through AddBorderStyleToWindowStyle.
                if (value != BorderStyle)
                {
                    borderStyle = value;
                    UpdateStyles();
                }
            }
        }

        [Description("The CreateParams for the control.")]
        [Browsable(false)]
        protected override CreateParams CreateParams
        {
            get
            {
                // The base parameters are extended here, so each window creation and each
                // UpdateStyles call gets the current border bits.
                CreateParams createParams = base.CreateParams;
                AddBorderStyleToWindowStyle(ref createParams);
                return createParams;
            }
        }

        [Description("The collection of items for this control.")]
        [Category("Data")]
        public ThumbnailListViewItemCollection Items
        {
            get
            {
                return items;
            }
        }

        [Description("The list's visible client area height.")]
        [Browsable(false)]
        public int ListHeight
        {
            get
            {
                // Usable height after taking off a horizontal scroll bar, whenever HScroll reports
                // that one is shown.
                int height = ClientSize.Height;
                if (HScroll)
                {
                    height -= SystemInformation.HorizontalScrollBarHeight;
                }
                return height;
            }
        }

        [Description("The list's visible client area width.")]
        [Browsable(false)]
        public int ListWidth
        {
            get
            {
                // Usable width after taking off a vertical scroll bar, whenever VScroll reports
                // that one is shown.
                int width = ClientSize.Width;
                if (VScroll)
                {
                    width -= SystemInformation.VerticalScrollBarWidth;
                }
                return width;
            }
        }

        [Description("Whether the control is selectable (can gain focus).")]
        [Browsable(false)]
        public bool Selectable
        {
            get
            {
                // Reads the Selectable control style set in the constructor; turning it off stops
                // the control from taking focus.
                return GetStyle(ControlStyles.Selectable);
            }
            set
            {
                SetStyle(ControlStyles.Selectable, value);
            }
        }

        [Description("The selected ThumbnailListViewItem for this control.")]
        [Browsable(false)]
        public ThumbnailListViewItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // An assignment ends a pending mouse selection without restoring its original item
                // or raising ItemSelected for it, so the pending item simply counts as current.
                // The flag must be cleared, because StartSelectionChange throws while it is set.
                if (selectionPending) // If there is a pending selection, it trumps other ops
                {
                    selectionPending = false;
                }
                // Assigning the current item does nothing and raises no events; any other value
                // runs a start and then an immediate completion, raising SelectingItem and then
                // ItemSelected.
                if (value != SelectedItem)
                {
                    StartSelectionChange(value);
                    CompleteSelectionChange();
                }
            }
        }

        [Description("The ThumbnailViewType type for this control.")]
        [Category("Appearance")]
        public ThumbnailViewType ViewType
        {
            get
            {
                return viewType;
            }
            set
            {
                // Only a real change of view type triggers a new layout, which RecalcLayout defers
                // during an update session.
                if (value != ViewType)
                {
                    viewType = value;
                    RecalcLayout();
                }
            }
        }


    }
}
