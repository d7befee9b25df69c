/*
 * A scrollable Windows Forms control that lays out, paints and selects a collection of library
 * list items in one of three views: a vertical list, a wrapped grid of icons, or a centred column
 * of thumbnails. Each connected item reports property changes, and these trigger RecalcLayout.
 * That call is deferred while a BeginUpdate/EndUpdate session is open; otherwise it positions
 * every item in content coordinates and invalidates, and OnPaint then draws the items and sizes
 * the scroll area from their extent. Selection runs as a two-phase change: StartSelectionChange
 * records the previous item and raises SelectingItem, then CompleteSelectionChange keeps the new
 * item or CancelSelectionChange restores the old one, and both raise ItemSelected. A mouse press
 * leaves the change open until release, loss of focus or a drag, whereas the SelectedItem setter
 * and the arrow keys open and complete it at once.
 */
namespace IxdaLio.ToolBox.LibraryList
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    [Description("Library List Control class.")]
    public class LibraryListControl : ScrollableControl
    {
        /// <summary>
        /// Raised from OnMouseMove once the pointer, with a button held, leaves the drag rectangle
        /// around the press point while an item is selected; the event data carries that button and
        /// that item.
        /// </summary>
        [Description("The ItemDrag event.")]
        public event ItemDragEventHandler ItemDrag;
        /// <summary>
        /// Raised whenever a selection change ends, whether it was completed or cancelled, so
        /// handlers should read SelectedItem rather than assume the selection changed.
        /// </summary>
        [Description("The ItemSelected event.")]
        public event EventHandler ItemSelected;
        /// <summary>
        /// Raised at the start of every selection change, including a mouse press on the item that
        /// is already selected.
        /// </summary>
        [Description("The SelectingItem event.")]
        public event EventHandler SelectingItem;
        /// <summary>
        /// Point.Empty means no press is being tracked; OnMouseDown sets it and OnMouseUp or a
        /// started drag clears it, which limits each press to one ItemDrag.
        /// </summary>
        [Description("The mouse down point (used for drag and drop).")]
        private Point mouseDownPoint = Point.Empty;
        /// <summary>
        /// Standard Win32 window style bit for a thin border, applied for BorderStyle.FixedSingle.
        /// </summary>
        [Description("The border window style.")]
        private const int WS_BORDER = 0x00800000;
        /// <summary>
        /// Standard Win32 extended style bit for a sunken edge, applied for BorderStyle.Fixed3D.
        /// </summary>
        [Description("The client edge window extra style.")]
        private const int WS_EX_CLIENTEDGE = 0x00000200;

        /// <summary>
        /// The style flags give a double-buffered, fully user-painted surface that repaints on
        /// resize and can take focus. RecalcLayout runs last because the field initializers have
        /// already set updateLevel to 0 and the view to Icon, so the new collection is laid out at
        /// once instead of being deferred.
        /// </summary>
        [Description("Constructor.")]
        public LibraryListControl()
        {
            items = new LibraryListItemCollection(this);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            TabStop = true;
            UpdateStyles();
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            toolTip = new ToolTip();
            AutoScroll = true;
            RecalcLayout();
        }

        /// <summary>
        /// Both bits are cleared first so that switching, say, from FixedSingle to Fixed3D does not
        /// leave the old border bit set alongside the new one; None, like any other value, leaves
        /// both cleared.
        /// </summary>
        [Description("Adds the border style to the window styles of the create params.")]
        private void AddBorderStyleToWindowStyle(ref CreateParams createParams)
        {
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
                case BorderStyle.None:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Update sessions nest: only the outermost call clears the dirty flag, and while the level
        /// is above zero RecalcLayout only marks the layout dirty. Each call must be matched by one
        /// EndUpdate.
        /// </summary>
        [Description("Begins an update session.")]
        public void BeginUpdate()
        {
            if (updateLevel == 0)
                updateDirty = false;

            updateLevel++;
        }

        /// <summary>
        /// Ends a pending change by putting back the item saved in StartSelectionChange, and throws
        /// if no change is pending. The field is assigned directly rather than through the
        /// SelectedItem setter, which would open and complete a fresh change and raise the events
        /// again.
        /// </summary>
        [Description("Cancels a selection change in the control.")]
        private void CancelSelectionChange()
        {
            if (!selectionPending)
                throw new Exception(ResourceHelper.GetString("NoPendingSelection"));

            //	stop the selection change
            selectionPending = false;

            //	see if the selected item changed
            if (!object.ReferenceEquals(originalSelectedItem, SelectedItem))
            {
                //	unselect the current selected item
                if (SelectedItem != null)
                    SelectedItem.Selected = false;

                //	unfocus all items
                foreach (LibraryListItem item in Items)
                    item.Focused = false;

                //	change the selected item back to the original selected item
                selectedItem = originalSelectedItem;

                //	see if the item got selected
                if (SelectedItem != null)
                {
                    // The restored item takes the focus cue only while the control itself has
                    // focus.
                    SelectedItem.Selected = true;
                    SelectedItem.Focused = Focused;
                }
                else
                {
                    // With no item restored, the first item gets the focus cue; an empty list gets
                    // none.
                    if (Items.Count != 0)
                        Items[0].Focused = true;
                }

                //	redraw the control
                Invalidate();
            }

            //	raise the item selected event
            RaiseItemSelectedEvent();
        }

        /// <summary>
        /// Keeps whatever item StartSelectionChange installed and raises ItemSelected; it throws if
        /// no change is pending, so it must follow StartSelectionChange.
        /// </summary>
        [Description("Completes a selection change in the control.")]
        private void CompleteSelectionChange()
        {
            if (!selectionPending)
                throw new Exception(ResourceHelper.GetString("NoPendingSelection"));

            //	complete the change
            selectionPending = false;

            //	raise the item selected event
            RaiseItemSelectedEvent();
        }

        /// <summary>
        /// Sets the item's owner and subscribes to its PropertyChanged, so any property change on
        /// the item leads to a full RecalcLayout, deferred inside an update session.
        /// </summary>
        [Description("Connects a library list item to the library list control.")]
        internal void ConnectItem(LibraryListItem item)
        {
            item.Owner = this;
            item.PropertyChanged += new PropertyChangedEventHandler(OnItemPropertyChanged);
        }

        /// <summary>
        /// Undoes ConnectItem. A selected item is cleared through the SelectedItem setter, so
        /// SelectingItem and ItemSelected are raised before the item loses its owner.
        /// </summary>
        [Description("Disconnects a library list item from the library list control.")]
        internal void DisconnectItem(LibraryListItem item)
        {
            item.PropertyChanged -= new PropertyChangedEventHandler(OnItemPropertyChanged);

            if (object.ReferenceEquals(item, SelectedItem))
                SelectedItem = null;

            item.Owner = null;
        }

        /// <summary>
        /// The try/finally makes sure the base control is disposed even if disconnecting an item
        /// throws.
        /// </summary>
        [Description("Cleans up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    //	dispose of the tooltip
                    if (toolTip != null)
                    {
                        toolTip.Dispose();
                        toolTip = null;
                    }

                    //	disconnect any items we have
                    if (items != null)
                    {
                        // Each item is unhooked so it no longer holds a handler pointing back at
                        // this control; a selected item is deselected on the way, which raises the
                        // selection events.
                        foreach (LibraryListItem item in items)
                            DisconnectItem(item);
                        items = null;
                    }

                    //	get rid of any references to objects in case this is leaking
                    selectedItem = null;
                    originalSelectedItem = null;
                    toolTipItem = null;
                }
            }
            finally
            {
                base.Dispose (disposing);
            }
        }

        /// <summary>
        /// Only the call that brings the level back to zero can lay out, and only if RecalcLayout
        /// was requested during the session; otherwise the existing layout is kept.
        /// </summary>
        [Description("Ends an update session.")]
        public void EndUpdate()
        {
            //	drop the update level
            if ((--updateLevel == 0) && (updateDirty))
            {
                //	recalculate the layout
                RecalcLayout();

                //	reset the update dirty flag
                updateDirty = false;
            }
        }

        /// <summary>
        /// ItemRectangle is in content coordinates starting at (0,0), while DisplayRectangle.Top is
        /// the negated vertical scroll offset, so the visible band in content coordinates runs from
        /// ClientRectangle.Top - DisplayRectangle.Top to ClientRectangle.Bottom -
        /// DisplayRectangle.Top.
        /// </summary>
        [Description("Ensures the given item is visible.")]
        public void EnsureItemVisible(LibraryListItem item)
        {
            //	see if the item is visible or not
            Point autoscrollPosition;
            // Example: a client height of 200 scrolled down by 100 gives DisplayRectangle.Top =
            // -100 and a visible bottom of 300.
            int bottom = ClientRectangle.Bottom - DisplayRectangle.Top;
            if (item.ItemRectangle.Bottom > bottom)
            {
                //	calculate the new autoscroll position required to make this item visible
                autoscrollPosition = this.AutoScrollPosition;
                // The AutoScrollPosition getter returns a negative offset but the setter takes a
                // positive one, hence the subtraction followed by the negation. With the numbers
                // above and an item bottom of 350: -100 - (350 - 300) = -150, negated to 150, so
                // the view scrolls down 50 more.
                autoscrollPosition.Y -= (item.ItemRectangle.Bottom - bottom);
                autoscrollPosition.Y = -autoscrollPosition.Y;
                AutoScrollPosition = autoscrollPosition;
            }

            int top = ClientRectangle.Top - DisplayRectangle.Top;
            // The band is recomputed after any scroll above, so the top check wins for an item
            // taller than the view. Example: a visible top of 100 and an item top of 40 give -100
            // - (40 - 100) = -40, which is set as 40.
            if (item.ItemRectangle.Top < top)
            {
                //	calculate the new autoscroll position required to make the item visible
                Point autoscrollPositon = AutoScrollPosition;
                autoscrollPositon.Y -= (item.ItemRectangle.Top - top);
                autoscrollPositon.Y = -autoscrollPositon.Y;
                AutoScrollPosition = autoscrollPositon;
            }
        }

        /// <summary>
        /// Takes a point in client coordinates and shifts each item rectangle by
        /// DisplayRectangle.Location, the negated scroll offset, into that same space. Items are
        /// tested in collection order, the first hit wins, and null means the point lies on no
        /// item.
        /// </summary>
        [Description("Gets the library list item (if any) at the given point.")]
        public LibraryListItem GetItemAt(Point point)
        {
            //	check each item for a hit
            foreach (LibraryListItem item in Items)
            {
                //	get the item rectangle
                Rectangle itemRectangle = item.ItemRectangle;
                
                //	update the rect for the scrollable area
                itemRectangle.Offset(DisplayRectangle.Location);

                //	see if the rectangle contains the point
                if (itemRectangle.Contains(point))
                    return item;
            }

            //	nothing was found here
            return null;
        }

        /// <summary>
        /// Marking the bare arrow keys as input keys stops them from moving focus between controls,
        /// so they reach OnKeyDown. With a modifier held, keyData no longer matches these cases and
        /// the base class decides.
        /// </summary>
        [Description("Determines if the given key is an input key or not.")]
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        /// <summary>
        /// Gives the focus cue to the selected item, or to the first item when nothing is selected;
        /// an empty list gets no cue.
        /// </summary>
        [Description("Handles the GotFocus event.")]
        protected override void OnGotFocus(EventArgs e)
        {
            //	pass the event off
            base.OnGotFocus(e);

            //	focus the selected item
            if (SelectedItem != null)
                SelectedItem.Focused = true;
            else
            {
                if (Items.Count != 0)
                    Items[0].Focused = true;
            }
        }

        /// <summary>
        /// Invokes any handlers attached to ItemDrag; an override that skips this call keeps the
        /// event from reaching them.
        /// </summary>
        [Description("Handles the ItemDrag event.")]
        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            if (ItemDrag != null)
                ItemDrag(this, e);
        }

        /// <summary>
        /// Any property change on any connected item lays out every item again, so bulk edits
        /// belong inside BeginUpdate/EndUpdate to get a single layout.
        /// </summary>
        [Description("Handles the PropertyChanged event for the library list items.")]
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //	recalculate the layout
            RecalcLayout();
        }

        /// <summary>
        /// Invokes any handlers attached to ItemSelected; an override that skips this call keeps
        /// the event from reaching them.
        /// </summary>
        [Description("Handle the ItemSelected event.")]
        protected virtual void OnItemSelected(EventArgs e)
        {
            if (ItemSelected != null)
                ItemSelected(this, e);
        }

        /// <summary>
        /// Arrow keys move the selection through the SelectedItem setter, so each step raises
        /// SelectingItem and then ItemSelected, and the item is then scrolled into view. In List
        /// and Thumbnail views Up and Left both step to the previous index and Down and Right to
        /// the next, stopping at either end. Icon view instead searches for the nearest item in the
        /// same column or row. With nothing selected, an arrow picks the first item, and other keys
        /// are ignored.
        /// </summary>
        [Description("Handles the KeyUp event.")]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            //	pass the event off
            base.OnKeyDown(e);

            //	see what key was pressed
            switch (e.KeyCode)
            {
                case Keys.Up:
                    {
                        //	swtich off of the current view type
                        switch (ViewType)
                        {
                            case LibraryListView.List:
                                {
                                    //	if nothing is selected then select the first item
                                    if (SelectedItem == null)
                                    {
                                        // This break leaves only the inner view switch, so with an
                                        // empty list the key does nothing.
                                        if (Items.Count == 0)
                                            break;
                                        else
                                        {
                                            SelectedItem = Items[0];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    else
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        // At index 0 the key is ignored rather than wrapping to
                                        // the last item.
                                        if (index != 0)
                                        {
                                            //	select the item at the index minus 1
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                }
                                break;
                            case LibraryListView.Icon:
                                {
                                    //	if nothing is selected then select the first item
                                    if (SelectedItem == null)
                                    {
                                        if (Items.Count == 0)
                                            break;
                                        else
                                        {
                                            SelectedItem = Items[0];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    else
                                    {
                                        //	to keep things clean we will first have to search for items
                                        //	with our x position and less than our y position, then
                                        //	find the entry with the largest y position (i.e. nearest)
                                        LibraryListItem chosenItem = null;
                                        foreach (LibraryListItem item in Items)
                                        {
                                            // Same column means an exactly equal Left, which
                                            // RecalcIconLayout guarantees by placing every item at
                                            // a multiple of ItemIconWidth; among the items above,
                                            // the one with the largest Top is the nearest.
                                            // Example: a selection at Top 160 with column mates at
                                            // Top 0 and 80 moves to the one at 80, and with none
                                            // above the selection stays.
                                            if ((item.ItemRectangle.Left == SelectedItem.ItemRectangle.Left) && (item.ItemRectangle.Top < SelectedItem.ItemRectangle.Top))
                                            {
                                                if (chosenItem == null)
                                                    chosenItem = item;
                                                else
                                                {
                                                    if (chosenItem.ItemRectangle.Top < item.ItemRectangle.Top)
                                                        chosenItem = item;
                                                }
                                            }
                                        }
                                        if (chosenItem != null)
                                        {
                                            SelectedItem = chosenItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                }
                                break;
                            case LibraryListView.Thumbnail:
                                {
                                    //	if nothing is selected then select the first item
                                    if (SelectedItem == null)
                                    {
                                        if (Items.Count == 0)
                                            break;
                                        else
                                        {
                                            SelectedItem = Items[0];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    else
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        if (index != 0)
                                        {
                                            //	select the item at the index minus 1
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case Keys.Down:
                    {
                        //	switch off of the current view type
                        switch (ViewType)
                        {
                            case LibraryListView.List:
                                {
                                    //	if nothing is selected then select the first item
                                    if (SelectedItem == null)
                                    {
                                        if (Items.Count == 0)
                                            break;
                                        else
                                        {
                                            SelectedItem = Items[0];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    else
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        // At the last index the key is ignored rather than
                                        // wrapping to the first item.
                                        if (index != Items.Count - 1)
                                        {
                                            //	select the item at the index plus 1
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                }
                                break;
                            case LibraryListView.Icon:
                                {
                                    //	if nothing is selected then select the first item
                                    if (SelectedItem == null)
                                    {
                                        if (Items.Count == 0)
                                            break;
                                        else
                                        {
                                            SelectedItem = Items[0];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    else
                                    {
                                        //	to keep things clean we will first have to search for items
                                        //	with our x position and greater than our y position, then
                                        //	find the entry with the smallest y position (i.e. nearest)
                                        LibraryListItem chosenItem = null;
                                        foreach (LibraryListItem item in Items)
                                        {
                                            // Mirrors the Up search: among same-column items below
                                            // the selection, the smallest Top is the nearest, and
                                            // at the bottom of a column nothing changes.
                                            if ((item.ItemRectangle.Left == SelectedItem.ItemRectangle.Left) && (item.ItemRectangle.Top > SelectedItem.ItemRectangle.Top))
                                            {
                                                if (chosenItem == null)
                                                    chosenItem = item;
                                                else
                                                {
                                                    if (chosenItem.ItemRectangle.Top > item.ItemRectangle.Top)
                                                        chosenItem = item;
                                                }
                                            }
                                        }
                                        if (chosenItem != null)
                                        {
                                            SelectedItem = chosenItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                }
                                break;
                            case LibraryListView.Thumbnail:
                                {
                                    //	if nothing is selected then select the first item
                                    if (SelectedItem == null)
                                    {
                                        if (Items.Count == 0)
                                            break;
                                        else
                                        {
                                            SelectedItem = Items[0];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    else
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        if (index != Items.Count - 1)
                                        {
                                            //	select the item at the index plus 1
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case Keys.Left:
                    {
                        //	see if anything is selected
                        if (SelectedItem == null)
                        {
                            //	select the first item in the list
                            if (Items.Count != 0)
                            {
                                SelectedItem = Items[0];
                                EnsureItemVisible(SelectedItem);
                            }
                        }
                        else
                        {
                            switch (ViewType)
                            {
                                case LibraryListView.List:
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        if (index != 0)
                                        {
                                            //	select the previous item in the list
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                                case LibraryListView.Icon:
                                    {
                                        //	search for items with our y position and less than our
                                        //	x position, then find the entry with the largest x
                                        //	position (i.e. nearest)
                                        LibraryListItem chosenItem = null;
                                        foreach (LibraryListItem item in Items)
                                        {
                                            // Same row means an exactly equal Top, which
                                            // RecalcIconLayout gives every item in a row; the
                                            // largest Left among the items to the left is the
                                            // nearest. Example with ItemIconWidth 80: a selection
                                            // at Left 160 moves to the item at 80, and an item in
                                            // the first column stays put rather than moving to the
                                            // previous row.
                                            if ((item.ItemRectangle.Top == SelectedItem.ItemRectangle.Top) && (item.ItemRectangle.Left < SelectedItem.ItemRectangle.Left))
                                            {
                                                if (chosenItem == null)
                                                    chosenItem = item;
                                                else
                                                {
                                                    if (chosenItem.ItemRectangle.Left < item.ItemRectangle.Left)
                                                        chosenItem = item;
                                                }
                                            }
                                        }
                                        if (chosenItem != null)
                                        {
                                            SelectedItem = chosenItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                                case LibraryListView.Thumbnail:
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        if (index != 0)
                                        {
                                            //	select the previous item in the list
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                case Keys.Right:
                    {
                        //	see if anything is selected
                        if (SelectedItem == null)
                        {
                            //	select the first item in the list
                            if (Items.Count != 0)
                            {
                                SelectedItem = Items[0];
                                EnsureItemVisible(SelectedItem);
                            }
                        }
                        else
                        {
                            switch (ViewType)
                            {
                                case LibraryListView.List:
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        if (index != Items.Count - 1)
                                        {
                                            //	select the next item in the list
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                                case LibraryListView.Icon:
                                    {
                                        //	search for items with our y position and greater than our
                                        //	x position, then find the entry with the smallest x
                                        //	position (i.e. nearest)
                                        LibraryListItem chosenItem = null;
                                        foreach (LibraryListItem item in Items)
                                        {
                                            // Mirrors the Left search: the smallest Left among
                                            // same-row items to the right, so the last item of a
                                            // row does not wrap to the next row.
                                            if ((item.ItemRectangle.Top == SelectedItem.ItemRectangle.Top) && (item.ItemRectangle.Left > SelectedItem.ItemRectangle.Left))
                                            {
                                                if (chosenItem == null)
                                                    chosenItem = item;
                                                else
                                                {
                                                    if (chosenItem.ItemRectangle.Left > item.ItemRectangle.Left)
                                                        chosenItem = item;
                                                }
                                            }
                                        }
                                        if (chosenItem != null)
                                        {
                                            SelectedItem = chosenItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                                case LibraryListView.Thumbnail:
                                    {
                                        //	get the index
                                        int index = Items.IndexOf(SelectedItem);
                                        if (index != Items.Count - 1)
                                        {
                                            //	select the next item in the list
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Every layout pass, including one caused by resizing, repositions all items, because
        /// ListWidth, and with it the icon columns and the thumbnail centring, depends on the
        /// client width.
        /// </summary>
        [Description("Handles the Layout event.")]
        protected override void OnLayout(LayoutEventArgs e)
        {
            //	pass the event off
            base.OnLayout (e);

            //	recaluclate the layout
            RecalcLayout();
        }

        /// <summary>
        /// A pending mouse selection is cancelled before the base handler runs, so ItemSelected
        /// fires with the original item restored; the focus cue is then removed from every item.
        /// </summary>
        [Description("Handles the LostFocus event.")]
        protected override void OnLostFocus(EventArgs e)
        {
            //	cancel any pending selection
            if (selectionPending)
                CancelSelectionChange();

            //	pass the event off
            base.OnLostFocus(e);

            //	unfocus all the items
            foreach (LibraryListItem item in Items)
                item.Focused = false;
        }

        /// <summary>
        /// Focus is taken first so that Focused is true when StartSelectionChange gives the pressed
        /// item its focus cue. The change opened here stays pending until OnMouseUp, OnLostFocus or
        /// a drag ends it, and a press while a change is pending does not start another. Pressing
        /// on empty space opens a change to no item.
        /// </summary>
        [Description("Handles the MouseDown event.")]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            //	make sure we have the focus
            this.Focus();

            //	store away the mouse down point
            mouseDownPoint = new Point(e.X, e.Y);

            //	pass the event off
			base.OnMouseDown (e);

            //	start the selection change process
            if (!selectionPending)
                StartSelectionChange(GetItemAt(mouseDownPoint));
        }

        [Description("Handles the MouseMove event.")]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            //	pass the event off
            base.OnMouseMove(e);

            //	get what item (if any) we are nowing over
            Point point = new Point(e.X, e.Y);
            // The item under the pointer drives both the tooltip and drag detection on every move.
            LibraryListItem item = GetItemAt(point);

            //	see what we need to do with the tool tip now
            if ((item == null) || (item.ItemText == null) || (item.ItemText.Length == 0))
            {
                //	we have nothing to show
                toolTipItem = null;
                // No item, or an item whose ItemText is null or empty, removes the tooltip, and
                // toolTipItem is cleared so the next item hovered sets it again.
                toolTip.RemoveAll();
            }
            else if (!object.ReferenceEquals(item, toolTipItem))
            {
                //	set the tooltip item
                toolTipItem = item;

                //	disable the tooltip
                toolTip.Active = false;

                //	update the tooltip
                toolTip.SetToolTip(this, item.ItemToolTip);

                //	re-enable the tooltip
                toolTip.Active = true;
            }

            //	check for a drag operation
            if ((e.Button != MouseButtons.None) && (mouseDownPoint != Point.Empty) && (selectedItem != null))
            {
                //	see if we are outside the drag rectangle
                Rectangle dragRectangle = new Rectangle(mouseDownPoint.X - (SystemInformation.DragSize.Width + 1) / 2, mouseDownPoint.Y - (SystemInformation.DragSize.Height + 1) / 2, SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);
                // The drag rectangle is DragSize centred on the press point. Example with DragSize
                // 4x4 and a press at (50,50): its left edge is 50 - 5/2 = 48 and it covers x 48 to
                // 51, so a move to (52,50) starts a drag. The drag carries the pending item, and
                // the cancel that follows restores the selection from before the press; clearing
                // the press point stops a second ItemDrag until the next press.
                if (!dragRectangle.Contains(e.X, e.Y))
                {
                    //	fire off an item drag event
                    RaiseItemDragEvent(e.Button, selectedItem);

                    //	cancel any selection pending
                    if (selectionPending)
                        CancelSelectionChange();

                    //	clear the mouse down point
                    mouseDownPoint = Point.Empty;
                }
            }
        }

        /// <summary>
        /// A release reporting the left button commits a pending mouse selection, while any other
        /// button, for instance the right one, puts the previous selection back. The press point is
        /// cleared in every case, which ends drag detection.
        /// </summary>
        [Description("Handles the MouseUp event.")]
        protected override void OnMouseUp(MouseEventArgs e)
        {
            //	pass the event off
            base.OnMouseUp(e);

            //	see if we need to complete or cancel a pending selection change
            if (selectionPending)
            {
                //	see if we are completing or cancelling the change
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                    CompleteSelectionChange();
                else
                    CancelSelectionChange();
            }

            //	clear the mouse down point
            mouseDownPoint = Point.Empty;
        }

        /// <summary>
        /// The scroll range is derived here: AutoScrollMinSize becomes the largest item Right and
        /// Bottom, so items ending at x 240 and y 600 give a 240x600 scroll area. Items paint
        /// themselves through PaintItem in collection order.
        /// </summary>
        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            //	clear the background
            e.Graphics.Clear(BackColor);

            //	paint each item in turn as well as calculate our new scroll size
            int scrollWidth = 0;
            int scrollHeight = 0;
            foreach (LibraryListItem item in Items)
            {
                //	store away the client rectangle width (if required)
                if (scrollWidth < item.ItemRectangle.Right)
                    scrollWidth = item.ItemRectangle.Right;

                //	store away the client rectangle height (if required)
                if (scrollHeight < item.ItemRectangle.Bottom)
                    scrollHeight = item.ItemRectangle.Bottom;

                //	paint the item
                item.PaintItem(e);
            }

            //	update the autoscroll region
            AutoScrollMinSize = new Size(scrollWidth, scrollHeight);
        }

        /// <summary>
        /// Invokes any handlers attached to SelectingItem; an override that skips this call keeps
        /// the event from reaching them.
        /// </summary>
        [Description("Handle the SelectingItem event.")]
        protected virtual void OnSelectingItem(EventArgs e)
        {
            if (SelectingItem != null)
                SelectingItem(this, e);
        }

        /// <summary>
        /// Wraps the button and item in ItemDragEventArgs and routes them through the overridable
        /// OnItemDrag.
        /// </summary>
        protected void RaiseItemDragEvent(MouseButtons button, object item)
        {
            ItemDragEventArgs e = new ItemDragEventArgs(button, item);
            OnItemDrag(e);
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

        /// <summary>
        /// Places items left to right in rows of ListWidth / ItemIconWidth columns, wrapping to a
        /// new row; the width is clamped first so there is at least one column. Example: ListWidth
        /// 250 and ItemIconWidth 80 give 3 columns at x 0, 80 and 160. Each row moves down by the
        /// height of the item that closes it.
        /// </summary>
        [Description("Recalculates the layout for an icon view.")]
        protected virtual void RecalcIconLayout()
        {
			Point point = new Point(0, 0);

			int clientWidth = ListWidth;
			if (clientWidth < LibraryListItem.ItemIconWidth)
				clientWidth = LibraryListItem.ItemIconWidth;
			// This local column count shadows the items field within the method.
			int items = clientWidth / LibraryListItem.ItemIconWidth;
			int col = 0;
			foreach (LibraryListItem item in Items)
			{
				//	recalc the size of the item
				item.RecalcSize();

				//	calculate the item rectangle
				point.X = col * LibraryListItem.ItemIconWidth;

				//	set the item rectangle
				item.ItemRectangle = new Rectangle(point, item.ItemRectangle.Size);

				//	move on to the next item
				if (++col == items)
				{
					col = 0;
					point.Y += item.ItemRectangle.Height;
				}
			}
        }

        /// <summary>
        /// Inside an update session this only marks the layout dirty for EndUpdate. Otherwise each
        /// item recalculates its size and gets a new ItemRectangle for the current view, and the
        /// control is invalidated; a view value other than the three handled ones positions nothing
        /// but still invalidates.
        /// </summary>
        [Description("Recalculates the layout of the items in the control.")]
        public void RecalcLayout()
        {
            //	see if we are updating or not
            if (updateLevel != 0)
                updateDirty = true;
            else
            {
                switch (ViewType)
                {
                    case LibraryListView.List:
                        RecalcListLayout();
                        break;
                    case LibraryListView.Icon:
                        RecalcIconLayout();
                        break;
                    case LibraryListView.Thumbnail:
                        RecalcThumbnailLayout();
                        break;
                }

                //	redraw the control
                Invalidate();
            }
        }

        /// <summary>
        /// Stacks items top to bottom from (0,0), each directly below the previous one, at the size
        /// the item computes in RecalcSize.
        /// </summary>
        [Description("Recalculates the layout for a list view.")]
        protected virtual void RecalcListLayout()
        {
			Point point = new Point(0, 0);

			foreach (LibraryListItem item in Items)
			{
				//	recalc the size of the item
				item.RecalcSize();

				//	calculate the item rectangle
				item.ItemRectangle = new Rectangle(point, item.ItemRectangle.Size);

				//	move on to the next item
				point.Offset(0, item.ItemRectangle.Height);
			}
        }

        /// <summary>
        /// Stacks items in one column like the list view, but centred: with ListWidth 300 and
        /// ItemThumbnailWidth 200 every item starts at x 50, and when the list is narrower than a
        /// thumbnail the offset clamps to 0.
        /// </summary>
        [Description("Recalculates the layout for a thumbnail view.")]
        protected virtual void RecalcThumbnailLayout()
        {
			Point point = new Point(0, 0);

			//	caclulate the front padding required to center the item
			point.X = (ListWidth - LibraryListItem.ItemThumbnailWidth) / 2;
			if (point.X < 0)
				point.X = 0;

			//	go through all of the items in the list
			foreach (LibraryListItem item in Items)
			{
				//	recalc the size of the item
				item.RecalcSize();

				//	calculate the item rectangle
				item.ItemRectangle = new Rectangle(point, item.ItemRectangle.Size);

				//	move on to the next item
				point.Offset(0, item.ItemRectangle.Height);
			}
        }

        /// <summary>
        /// Throws if a change is already pending, since originalSelectedItem holds only one item.
        /// The parameter shadows the field, hence this.selectedItem below. SelectingItem is raised
        /// even when the item does not change, and the new item gets the focus cue only while the
        /// control has focus.
        /// </summary>
        [Description("Starts a selection change in the control.")]
        private void StartSelectionChange(LibraryListItem selectedItem)
        {
            if (selectionPending)
                throw new Exception(ResourceHelper.GetString("AlreadyPendingSelection"));

            //	start the selection change
            selectionPending = true;

            //	save away the original item
            originalSelectedItem = SelectedItem;

            //	see if the selected item changed
            if (!object.ReferenceEquals(selectedItem, SelectedItem))
            {
                //	unselect the current selected item
                if (SelectedItem != null)
                    SelectedItem.Selected = false;

                //	unfocus all items
                foreach (LibraryListItem item in Items)
                    item.Focused = false;

                //	set the new selected item
                this.selectedItem = selectedItem;

                //	see if the item got selected
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = true;
                    SelectedItem.Focused = this.Focused;
                }
                else
                {
                    if (Items.Count != 0)
                        Items[0].Focused = true;
                }

                //	redraw the control
                Invalidate();
            }

            //	raise the selecting item event
            RaiseSelectingItemEvent();
        }
        
        /// <summary>
        /// Changing the value calls UpdateStyles, which applies the window styles again through
        /// CreateParams; the field starts as None.
        /// </summary>
        [Description("The BorderStyle for the list.")]
        public BorderStyle BorderStyle
        {
			get { return borderStyle; }

            set
            {
				if (!BorderStyle.Equals(value))
				{
					//	set the border style
					borderStyle = value;

					//	update the window styles
					UpdateStyles();
				}
            }
        }

        /// <summary>
        /// Every read starts from the base parameters and applies the border bits for the current
        /// BorderStyle.
        /// </summary>
        [Description("The CreateParams for the control.")]
        protected override CreateParams CreateParams
        {
            get
            {
				CreateParams createParams = base.CreateParams;

				AddBorderStyleToWindowStyle(ref createParams);

				return createParams;
            }
        }
        
        [Description("The LibraryListItemCollection of items for this control.")]
        public LibraryListItemCollection Items
        {
			get { return items; }
        }

        /// <summary>
        /// The width used for layout: the client width less the vertical scrollbar width while that
        /// scrollbar is shown.
        /// </summary>
        [Description("The list's visible client area width.")]
        public int ListWidth
        {
			get
			{
				int width = ClientSize.Width;
				if (VScroll)
					width -= SystemInformation.VerticalScrollBarWidth;
				return width;
			}
        }

        /// <summary>
        /// Setting clears any pending flag first so StartSelectionChange cannot throw, which drops
        /// a pending mouse change without its ItemSelected. A new value runs a full
        /// start-and-complete change, raising SelectingItem and then ItemSelected; assigning the
        /// current item does nothing and raises no events.
        /// </summary>
        [Description("The selected LibraryListItem for this control.")]
        public LibraryListItem SelectedItem
        {
			get { return selectedItem; }

            set
            {
                if (selectionPending)
                    selectionPending = false;

                if (!object.ReferenceEquals(value, SelectedItem))
                {
					StartSelectionChange(value);
					CompleteSelectionChange();
				}
            }
        }

        /// <summary>
        /// Changing the view lays out every item again at once, or marks the layout dirty inside an
        /// update session; the field starts as Icon.
        /// </summary>
        [Description("The LibraryListView type for this control.")]
        public LibraryListView ViewType
        {
			get { return viewType; }

            set
            {
                if (!ViewType.Equals(value))
                {
					viewType = value;
					RecalcLayout();
				}
            }
        }

        [Description("The border style for the list.")]
        private BorderStyle borderStyle;
        /// <summary>
        /// Created in the constructor with this control passed in, and set to null on disposal.
        /// </summary>
        [Description("The collection of list items.")]
        private LibraryListItemCollection items;
        /// <summary>
        /// The selection saved by StartSelectionChange and restored by CancelSelectionChange.
        /// </summary>
        [Description("The original selection list item.")]
        private LibraryListItem originalSelectedItem = null;
        [Description("The currently selection list item.")]
        private LibraryListItem selectedItem = null;
        /// <summary>
        /// True from StartSelectionChange until its completion or cancellation; only one change can
        /// be open at a time.
        /// </summary>
        [Description("The selection pending flag.")]
        private bool selectionPending = false;
        /// <summary>
        /// Created in the constructor and disposed along with the control.
        /// </summary>
        [Description("The tooltip control for this control.")]
        private ToolTip toolTip;
        /// <summary>
        /// The hovered item whose tooltip is set, so OnMouseMove resets the tooltip only when the
        /// hovered item changes.
        /// </summary>
        [Description("The list item currently showing a tooltip.")]
        private LibraryListItem toolTipItem;
        [Description("The current library list view type.")]
        private LibraryListView viewType = LibraryListView.Icon;
        /// <summary>
        /// Set when RecalcLayout is requested during an update session, so that the outermost
        /// EndUpdate lays out once.
        /// </summary>
        [Description("The update dirty flag (used for atomic updates).")]
        private bool updateDirty = false;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; layout runs only when it is zero.
        /// </summary>
        [Description("The update level (used for atomic updates).")]
        private int updateLevel = 0;
    }
}
