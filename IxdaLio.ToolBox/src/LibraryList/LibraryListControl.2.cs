/*
 * A scrollable, self-drawn list of LibraryListItem objects, laid out in one of three views, with
 * single selection, arrow-key navigation, per-item tooltips and drag start. Selection runs in two
 * phases that share the selectionPending flag. StartSelectionChange saves the old item, applies
 * the new one at once and raises SelectingItem. CompleteSelectionChange or CancelSelectionChange
 * then ends the pending state; cancel restores the saved item, and both raise ItemSelected. A
 * mouse press starts a change; a left-button release completes it, while another button's release,
 * a drag start or loss of focus cancels it. RecalcLayout positions every item and is deferred
 * while BeginUpdate/EndUpdate sessions are open; OnPaint sizes the scroll area from the item
 * rectangles.
 */
namespace IxdaLio.ToolBox.LibraryList
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Library List Control class.
    /// </summary>
    [Description("Library List Control class.")]
    public class LibraryListControl : ScrollableControl
    {
        /// <summary>
        /// The border style for the list.
        /// </summary>
        [Description("The border style for the list.")]
        private BorderStyle borderStyle;

        /// <summary>
        /// The collection of list items.
        /// </summary>
        [Description("The collection of list items.")]
        private LibraryListItemCollection items;

        /// <summary>
        /// The original selection list item.
        /// </summary>
        [Description("The original selection list item.")]
        private LibraryListItem originalSelectedItem;

        /// <summary>
        /// The currently selection list item.
        /// </summary>
        [Description("The currently selection list item.")]
        private LibraryListItem selectedItem;

        /// <summary>
        /// The selection pending flag.
        /// </summary>
        [Description("The selection pending flag.")]
        private bool selectionPending;

        /// <summary>
        /// The tooltip control for this control.
        /// </summary>
        [Description("The tooltip control for this control.")]
        private ToolTip toolTip;

        /// <summary>
        /// The list item currently showing a tooltip.
        /// </summary>
        [Description("The list item currently showing a tooltip.")]
        private LibraryListItem toolTipItem;

        /// <summary>
        /// The update dirty flag (used for atomic updates).
        /// </summary>
        [Description("The update dirty flag (used for atomic updates).")]
        private bool updateDirty;

        /// <summary>
        /// The update level (used for atomic updates).
        /// </summary>
        [Description("The update level (used for atomic updates).")]
        private int updateLevel;

        /// <summary>
        /// The border window style.
        /// </summary>
        [Description("The border window style.")]
        private const int WS_BORDER = 0x00800000;

        /// <summary>
        /// The client edge window extra style.
        /// </summary>
        [Description("The client edge window extra style.")]
        private const int WS_EX_CLIENTEDGE = 0x00000200;

        /// <summary>
        /// The ItemDrag event.
        /// </summary>
        [Description("The ItemDrag event.")]
        public event ItemDragEventHandler ItemDrag;

        /// <summary>
        /// The ItemSelected event.
        /// </summary>
        [Description("The ItemSelected event.")]
        public event EventHandler ItemSelected;

        /// <summary>
        /// The SelectingItem event.
        /// </summary>
        [Description("The SelectingItem event.")]
        public event EventHandler SelectingItem;

        /// <summary>
        /// The mouse down point (used for drag and drop).
        /// </summary>
        [Description("The mouse down point (used for drag and drop).")]
        private Point mouseDownPoint = Point.Empty;

        /// <summary>
        /// The current library list view type.
        /// </summary>
        [Description("The current library list view type.")]
        private LibraryListView viewType = LibraryListView.Icon;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public LibraryListControl()
        {
            // The collection is created first because RecalcLayout at the end of the constructor
            // enumerates Items.
            items = new LibraryListItemCollection(this);
            // Selectable together with TabStop lets the control take focus, which keyboard
            // navigation and the item Focused flags depend on.
            SetStyle(ControlStyles.Selectable, true);
            // ResizeRedraw repaints on every resize, which matters because icon and thumbnail
            // positions depend on the width.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            // UserPaint, AllPaintingInWmPaint and DoubleBuffer make OnPaint draw everything
            // off-screen with no separate background erase; OnPaint therefore clears the
            // background itself.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            TabStop = true;
            // Applies the style bits set above to the window.
            UpdateStyles();
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            toolTip = new ToolTip();
            // AutoScroll makes the AutoScrollMinSize set in OnPaint produce scroll bars.
            AutoScroll = true;

            // With an empty collection this only invalidates.
            RecalcLayout();
        }

        /// <summary>
        /// Adds the border style to the window styles of the create params.
        /// </summary>
        [Description("Adds the border style to the window styles of the create params.")]
        private void AddBorderStyleToWindowStyle(ref CreateParams createParams)
        {
            // Both border bits are cleared before one is set, so switching from Fixed3D to
            // FixedSingle (or to None) leaves no stale flag behind.
            createParams.Style &= ~(WS_BORDER);
            createParams.ExStyle &= ~(WS_EX_CLIENTEDGE);

            // None falls to the default case and leaves both bits cleared.
            switch (BorderStyle)
            {
                case BorderStyle.FixedSingle:
                    createParams.Style |= WS_BORDER;
                    return;

                case BorderStyle.Fixed3D:
                    createParams.ExStyle |= WS_EX_CLIENTEDGE;
                    return;

                default:
                    return;
            }
        }

        /// <summary>
        /// Begins an update session.
        /// </summary>
        [Description("Begins an update session.")]
        public void BeginUpdate()
        {
            // Only the outermost BeginUpdate resets the dirty flag. For example Begin, Begin
            // raises the level to 2; RecalcLayout calls then only mark the flag, and the layout
            // runs once when the second EndUpdate returns the level to 0.
            if (updateLevel == 0)
            {
                updateDirty = false;
            }

            updateLevel++;
        }

        /// <summary>
        /// Cancels a selection change in the control.
        /// </summary>
        [Description("Cancels a selection change in the control.")]
        private void CancelSelectionChange()
        {
            // Precondition: StartSelectionChange must have run and not yet been ended; otherwise
            // this throws.
            if (!selectionPending)
            {
                throw new Exception(ResourceHelper.GetString("NoPendingSelection"));
            }

            selectionPending = false;

            // The saved item is put back only if the pending change actually moved the selection.
            // All focus flags are cleared first, so at most one item is left focused.
            if (originalSelectedItem != SelectedItem)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = false;
                }

                foreach (LibraryListItem item in Items)
                {
                    item.Focused = false;
                }

                selectedItem = originalSelectedItem;

                if (SelectedItem != null)
                {
                    SelectedItem.Selected = true;
                    // The restored item appears focused only while the control itself has focus.
                    SelectedItem.Focused = this.Focused;
                }
                else if (Items.Count > 0)
                {
                    // With no selection, the first item takes the focus mark so keyboard users
                    // still see a position.
                    Items[0].Focused = true;
                }

                Invalidate();
            }

            // ItemSelected is raised even when nothing was restored, so every pending change ends
            // with exactly one ItemSelected, whether it was completed or cancelled.
            RaiseItemSelectedEvent();
        }

        /// <summary>
        /// Completes a selection change in the control.
        /// </summary>
        [Description("Completes a selection change in the control.")]
        private void CompleteSelectionChange()
        {
            // Same precondition as cancelling: a change must be pending.
            if (!selectionPending)
            {
                throw new Exception(ResourceHelper.GetString("NoPendingSelection"));
            }

            selectionPending = false;

            // The new selection was already applied when the change started, so completing it only
            // ends the pending state and notifies.
            RaiseItemSelectedEvent();
        }

        /// <summary>
        /// Connects a library list item to the library list control.
        /// </summary>
        [Description("Connects a library list item to the library list control.")]
        internal void ConnectItem(LibraryListItem item)
        {
            // Sets the item's owner and subscribes to its changes, so any property change on the
            // item relays out the whole control. DisconnectItem undoes both.
            item.Owner = this;
            item.PropertyChanged += OnItemPropertyChanged;
        }

        /// <summary>
        /// Disconnects a library list item from the library list control.
        /// </summary>
        [Description("Disconnects a library list item from the library list control.")]
        internal void DisconnectItem(LibraryListItem item)
        {
            // The handler is removed first, so later changes to the detached item no longer
            // trigger a relayout here.
            item.PropertyChanged -= OnItemPropertyChanged;

            // Removing the selected item clears the selection through the SelectedItem setter,
            // which runs a full start/complete cycle and raises SelectingItem and ItemSelected.
            if (item == SelectedItem)
            {
                SelectedItem = null;
            }

            item.Owner = null;
        }

        /// <summary>
        /// The BorderStyle for the list.
        /// </summary>
        [Description("The BorderStyle for the list.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }

            set
            {
                // UpdateStyles makes the window reapply CreateParams, which picks up the new
                // border bits; an unchanged value skips that work.
                if (value != BorderStyle)
                {
                    borderStyle = value;
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// The CreateParams for the control.
        /// </summary>
        [Description("The CreateParams for the control.")]
        protected override CreateParams CreateParams
        {
            get
            {
                // The border bits are added each time the params are read, so the window always
                // matches the current BorderStyle.
                CreateParams createParams = base.CreateParams;
                AddBorderStyleToWindowStyle(ref createParams);
                return createParams;
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        [Description("Cleans up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The tooltip is disposed and the field nulled, so a second Dispose call skips
                    // it.
                    if (toolTip != null)
                    {
                        toolTip.Dispose();
                        toolTip = null;
                    }

                    if (items != null)
                    {
                        // Each item is detached so it drops its owner and this control's handler.
                        // Detaching the selected item also clears the selection, which raises the
                        // selection events during disposal.
                        foreach (LibraryListItem item in items)
                        {
                            DisconnectItem(item);
                        }

                        items = null;
                    }

                    selectedItem = null;
                    originalSelectedItem = null;
                    toolTipItem = null;
                }
            }
            finally
            {
                // The base class is disposed in finally, so it still runs if detaching an item
                // throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Ends an update session.
        /// </summary>
        [Description("Ends an update session.")]
        public void EndUpdate()
        {
            // The level is decremented first; only the call that brings it to zero performs the
            // single deferred layout, and only if RecalcLayout was requested during the session.
            if (--updateLevel == 0)
            {
                if (updateDirty)
                {
                    // The level is already zero here, so RecalcLayout lays out immediately instead
                    // of just setting the flag again.
                    RecalcLayout();
                    updateDirty = false;
                }
            }
        }

        /// <summary>
        /// Ensures the given item is visible.
        /// </summary>
        [Description("Ensures the given item is visible.")]
        public void EnsureItemVisible(LibraryListItem item)
        {
            // Item rectangles are in content coordinates starting at 0,0, and DisplayRectangle.Top
            // is minus the vertical scroll offset, so this is the content y of the visible bottom
            // edge. For example, with a client height of 200 scrolled by 100, Top is -100 and
            // bottom is 300.
            int bottom = ClientRectangle.Bottom - DisplayRectangle.Top;

            if (item.ItemRectangle.Bottom > bottom)
            {
                Point point = AutoScrollPosition;
                point.Y -= item.ItemRectangle.Bottom - bottom;
                // AutoScrollPosition reads back negative offsets but is set with positive ones,
                // hence the negation. For example, an item bottom of 340 with a visible bottom of
                // 300 gives -100 - 40 = -140, so the scroll is set to 140.
                point.Y = -point.Y;
                AutoScrollPosition = point;
            }

            // This is recomputed after any scroll above, so for an item taller than the client
            // area the top-edge alignment wins.
            int top = ClientRectangle.Top - DisplayRectangle.Top;

            if (item.ItemRectangle.Top < top)
            {
                Point point = AutoScrollPosition;
                // For example, top 100 and an item top of 60 give -100 - (60 - 100) = -60, so the
                // scroll is set to 60.
                point.Y -= item.ItemRectangle.Top - top;
                point.Y = -point.Y;
                AutoScrollPosition = point;
            }
        }

        /// <summary>
        /// Gets the library list item (if any) at the given point.
        /// </summary>
        [Description("Gets the library list item (if any) at the given point.")]
        public LibraryListItem GetItemAt(Point point)
        {
            foreach (LibraryListItem item in Items)
            {
                Rectangle rect = item.ItemRectangle;
                // Moves the rectangle from content to client coordinates by the scroll offset, so
                // the point must be in client coordinates, as mouse event points are.
                rect.Offset(DisplayRectangle.Location);

                if (rect.Contains(point))
                {
                    // The first match in collection order wins; if no item contains the point, the
                    // result is null.
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Determines if the given key is an input key or not.
        /// </summary>
        [Description("Determines if the given key is an input key or not.")]
        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys are claimed as input keys so they reach OnKeyDown instead of moving focus
            // to another control.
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
        /// Handles the GotFocus event.
        /// </summary>
        [Description("Handles the GotFocus event.")]
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Focus is shown on the selected item, or on the first item when nothing is selected;
            // an empty list shows none.
            if (SelectedItem != null)
            {
                SelectedItem.Focused = true;
            }
            else if (Items.Count > 0)
            {
                Items[0].Focused = true;
            }
        }

        /// <summary>
        /// Handles the ItemDrag event.
        /// </summary>
        [Description("Handles the ItemDrag event.")]
        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            if (ItemDrag != null)
            {
                ItemDrag(this, e);
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event for the library list items.
        /// </summary>
        [Description("Handles the PropertyChanged event for the library list items.")]
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any connected item relays out the whole list; inside an
            // update session it only marks the layout dirty.
            RecalcLayout();
        }

        /// <summary>
        /// Handle the ItemSelected event.
        /// </summary>
        [Description("Handle the ItemSelected event.")]
        protected virtual void OnItemSelected(EventArgs e)
        {
            if (ItemSelected != null)
            {
                ItemSelected(this, e);
            }
        }

        /// <summary>
        /// Handles the KeyDown event.
        /// </summary>
        [Description("Handles the KeyUp event.")]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Every arrow key with no current selection selects the first item. Each move goes
            // through the SelectedItem setter, so it raises SelectingItem and ItemSelected and
            // then scrolls the new item into view.
            switch (e.KeyCode)
            {
                case Keys.Left:
                    {
                        if (SelectedItem != null)
                        {
                            switch (ViewType)
                            {
                                // In icon view, items in one row share a Top, so Left picks the
                                // nearest item in the same row with a smaller Left. For example,
                                // with Lefts 0, 80 and 160 and the item at 160 selected, 80 is
                                // chosen. At the start of a row nothing changes.
                                case LibraryListView.Icon:
                                    {
                                        LibraryListItem bestItem = null;

                                        foreach (LibraryListItem item in Items)
                                        {
                                            if (item.ItemRectangle.Top == SelectedItem.ItemRectangle.Top)
                                            {
                                                if (item.ItemRectangle.Left < SelectedItem.ItemRectangle.Left)
                                                {
                                                    if (bestItem == null)
                                                    {
                                                        bestItem = item;
                                                    }
                                                    else if (bestItem.ItemRectangle.Left < item.ItemRectangle.Left)
                                                    {
                                                        bestItem = item;
                                                    }
                                                }
                                            }
                                        }

                                        if (bestItem != null)
                                        {
                                            SelectedItem = bestItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                // List and thumbnail views stack items vertically, so Left steps
                                // to the previous item by index; at index 0 nothing changes.
                                case LibraryListView.List:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != 0)
                                        {
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                case LibraryListView.Thumbnail:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != 0)
                                        {
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (Items.Count > 0)
                        {
                            SelectedItem = Items[0];
                            EnsureItemVisible(SelectedItem);
                        }
                    }
                    break;

                case Keys.Right:
                    {
                        if (SelectedItem != null)
                        {
                            switch (ViewType)
                            {
                                // In icon view, Right picks the nearest item in the same row with
                                // a larger Left, that is, the smallest Left greater than the
                                // current one.
                                case LibraryListView.Icon:
                                    {
                                        LibraryListItem bestItem = null;

                                        foreach (LibraryListItem item in Items)
                                        {
                                            if (item.ItemRectangle.Top == SelectedItem.ItemRectangle.Top)
                                            {
                                                if (item.ItemRectangle.Left > SelectedItem.ItemRectangle.Left)
                                                {
                                                    if (bestItem == null)
                                                    {
                                                        bestItem = item;
                                                    }
                                                    else if (bestItem.ItemRectangle.Left > item.ItemRectangle.Left)
                                                    {
                                                        bestItem = item;
                                                    }
                                                }
                                            }
                                        }

                                        if (bestItem != null)
                                        {
                                            SelectedItem = bestItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                case LibraryListView.List:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        // Steps to the next item unless the selection is already
                                        // the last one.
                                        if (index != Items.Count - 1)
                                        {
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                case LibraryListView.Thumbnail:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != Items.Count - 1)
                                        {
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (Items.Count > 0)
                        {
                            SelectedItem = Items[0];
                            EnsureItemVisible(SelectedItem);
                        }
                    }
                    break;

                case Keys.Up:
                    {
                        if (SelectedItem != null)
                        {
                            switch (ViewType)
                            {
                                case LibraryListView.Icon:
                                    {
                                        LibraryListItem bestItem = null;

                                        foreach (LibraryListItem item in Items)
                                        {
                                            // In icon view, columns share a Left (multiples of
                                            // 80), so Up picks the nearest item above in the same
                                            // column, that is, the largest smaller Top.
                                            if (item.ItemRectangle.Left == SelectedItem.ItemRectangle.Left)
                                            {
                                                if (item.ItemRectangle.Top < SelectedItem.ItemRectangle.Top)
                                                {
                                                    if (bestItem == null)
                                                    {
                                                        bestItem = item;
                                                    }
                                                    else if (bestItem.ItemRectangle.Top < item.ItemRectangle.Top)
                                                    {
                                                        bestItem = item;
                                                    }
                                                }
                                            }
                                        }

                                        if (bestItem != null)
                                        {
                                            SelectedItem = bestItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                // In list and thumbnail views, Up behaves like Left and moves back
                                // one index.
                                case LibraryListView.List:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != 0)
                                        {
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                case LibraryListView.Thumbnail:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != 0)
                                        {
                                            SelectedItem = Items[index - 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (Items.Count > 0)
                        {
                            SelectedItem = Items[0];
                            EnsureItemVisible(SelectedItem);
                        }
                    }
                    break;

                case Keys.Down:
                    {
                        if (SelectedItem != null)
                        {
                            switch (ViewType)
                            {
                                case LibraryListView.Icon:
                                    {
                                        LibraryListItem bestItem = null;

                                        foreach (LibraryListItem item in Items)
                                        {
                                            // In icon view, Down picks the nearest item below in
                                            // the same column, that is, the smallest larger Top.
                                            // From a column with no row beneath, nothing changes.
                                            if (item.ItemRectangle.Left == SelectedItem.ItemRectangle.Left)
                                            {
                                                if (item.ItemRectangle.Top > SelectedItem.ItemRectangle.Top)
                                                {
                                                    if (bestItem == null)
                                                    {
                                                        bestItem = item;
                                                    }
                                                    else if (bestItem.ItemRectangle.Top > item.ItemRectangle.Top)
                                                    {
                                                        bestItem = item;
                                                    }
                                                }
                                            }
                                        }

                                        if (bestItem != null)
                                        {
                                            SelectedItem = bestItem;
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                // In list and thumbnail views, Down behaves like Right and moves
                                // forward one index.
                                case LibraryListView.List:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != Items.Count - 1)
                                        {
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;

                                case LibraryListView.Thumbnail:
                                    {
                                        int index = Items.IndexOf(SelectedItem);

                                        if (index != Items.Count - 1)
                                        {
                                            SelectedItem = Items[index + 1];
                                            EnsureItemVisible(SelectedItem);
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (Items.Count > 0)
                        {
                            SelectedItem = Items[0];
                            EnsureItemVisible(SelectedItem);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the Layout event.
        /// </summary>
        [Description("Handles the Layout event.")]
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Relays out on every layout pass, such as a resize, since icon columns and the
            // thumbnail centering depend on ListWidth.
            RecalcLayout();
        }

        /// <summary>
        /// Handles the LostFocus event.
        /// </summary>
        [Description("Handles the LostFocus event.")]
        protected override void OnLostFocus(EventArgs e)
        {
            // A press that loses focus before its release is reverted, so a half-finished mouse
            // selection never sticks.
            if (selectionPending)
            {
                CancelSelectionChange();
            }

            base.OnLostFocus(e);

            foreach (LibraryListItem item in Items)
            {
                item.Focused = false;
            }
        }

        /// <summary>
        /// Handles the MouseDown event.
        /// </summary>
        [Description("Handles the MouseDown event.")]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus is taken before the selection starts so that StartSelectionChange, which
            // copies the control's focus state to the item, marks the newly pressed item as
            // focused.
            Focus();
            // Stored for the drag threshold test in OnMouseMove; Point.Empty means no press is
            // being tracked.
            mouseDownPoint = new Point(e.X, e.Y);
            base.OnMouseDown(e);
            // A press on empty space starts a change to null, clearing the selection until
            // release. A second button pressed while a change is pending does not start another,
            // which would throw.
            if (!selectionPending)
            {
                StartSelectionChange(GetItemAt(mouseDownPoint));
            }
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        [Description("Handles the MouseMove event.")]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            LibraryListItem item = GetItemAt(new Point(e.X, e.Y));

            // Items with no ItemText show no tooltip, and the tooltip is cleared whenever the
            // cursor leaves all items.
            if ((item == null) || (item.ItemText == null) || (item.ItemText.Length == 0))
            {
                toolTipItem = null;
                toolTip.RemoveAll();
            }
            else if (item != toolTipItem)
            {
                toolTipItem = item;
                toolTip.Active = false;
                toolTip.SetToolTip(this, item.ItemToolTip);
                toolTip.Active = true;
            }

            // A drag can start only while a button is held, a press is being tracked and an item
            // is selected.
            if ((e.Button != MouseButtons.None) && (mouseDownPoint != Point.Empty) && (selectedItem != null))
            {
                // A DragSize rectangle centred on the press point; for example, a 4x4 size at
                // (50,50) covers x 48–51, so moving to x 52 starts the drag.
                Rectangle dragRectangle = new Rectangle((mouseDownPoint.X - ((SystemInformation.DragSize.Width + 1) / 2)), (mouseDownPoint.Y - ((SystemInformation.DragSize.Height + 1) / 2)), SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);

                if (!dragRectangle.Contains(e.X, e.Y))
                {
                    // The drag event carries the item selected by the press, since the press
                    // already applied its selection.
                    RaiseItemDragEvent(e.Button, selectedItem);

                    if (selectionPending)
                    {
                        // Cancelling after the drag event restores the selection from before the
                        // press, so dragging does not change the selection.
                        CancelSelectionChange();
                    }

                    // Resetting the press point makes one press raise at most one drag event.
                    mouseDownPoint = Point.Empty;
                }
            }
        }

        /// <summary>
        /// Handles the MouseUp event.
        /// </summary>
        [Description("Handles the MouseUp event.")]
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (selectionPending)
            {
                // Only a release that includes the left button commits the pressed item; any other
                // release reverts it.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                {
                    CompleteSelectionChange();
                }
                else
                {
                    CancelSelectionChange();
                }
            }

            mouseDownPoint = Point.Empty;
        }

        /// <summary>
        /// Handles the Paint event.
        /// </summary>
        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e)
        {
            // The background is cleared here because the paint styles skip the usual erase.
            e.Graphics.Clear(BackColor);

            int width = 0;
            int height = 0;

            // The largest Right and Bottom across all items give the content extent, while each
            // item draws itself.
            foreach (LibraryListItem item in Items)
            {
                if (width < item.ItemRectangle.Right)
                {
                    width = item.ItemRectangle.Right;
                }

                if (height < item.ItemRectangle.Bottom)
                {
                    height = item.ItemRectangle.Bottom;
                }

                item.PaintItem(e);
            }

            // Setting the minimum scroll size to the content extent makes the scroll bars cover
            // every item; an empty list gives 0x0 and no scroll bars.
            AutoScrollMinSize = new Size(width, height);
        }

        /// <summary>
        /// Handle the SelectingItem event.
        /// </summary>
        [Description("Handle the SelectingItem event.")]
        protected virtual void OnSelectingItem(EventArgs e)
        {
            if (SelectingItem != null)
            {
                SelectingItem(this, e);
            }
        }

        /// <summary>
        /// The LibraryListItemCollection of items for this control.
        /// </summary>
        [Description("The LibraryListItemCollection of items for this control.")]
        public LibraryListItemCollection Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// The list's visible client area width.
        /// </summary>
        [Description("The list's visible client area width.")]
        public int ListWidth
        {
            get
            {
                int width = ClientSize.Width;

                // Subtracts the vertical scroll bar width while VScroll is set; for example, a
                // client width of 300 with a 17-pixel bar gives 283.
                if (VScroll)
                {
                    width -= SystemInformation.VerticalScrollBarWidth;
                }

                return width;
            }
        }

        /// <summary>
        /// The selected LibraryListItem for this control.
        /// </summary>
        [Description("The selected LibraryListItem for this control.")]
        public LibraryListItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Any pending mouse change is dropped without cancel or revert or event, because
                // StartSelectionChange below would throw while a change is pending.
                if (selectionPending)
                {
                    selectionPending = false;
                }

                // Assigning the current item does nothing and raises no events; any other value
                // runs a start/complete cycle, raising SelectingItem then ItemSelected.
                if (value != SelectedItem)
                {
                    StartSelectionChange(value);
                    CompleteSelectionChange();
                }
            }
        }

        /// <summary>
        /// The LibraryListView type for this control.
        /// </summary>
        [Description("The LibraryListView type for this control.")]
        public LibraryListView ViewType
        {
            get
            {
                return viewType;
            }
            set
            {
                // Only a real change of view relays out.
                if (value != ViewType)
                {
                    viewType = value;
                    RecalcLayout();
                }
            }
        }

        /// <summary>
        /// Raises the ItemDrag event.
        /// </summary>
        protected void RaiseItemDragEvent(MouseButtons button, object item)
        {
            ItemDragEventArgs e = new ItemDragEventArgs(button, item);
            OnItemDrag(e);
        }

        /// <summary>
        /// Raises the ItemSelected event.
        /// </summary>
        [Description("Raises the ItemSelected event.")]
        protected void RaiseItemSelectedEvent()
        {
            OnItemSelected(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the SelectingItem event.
        /// </summary>
        [Description("Raises the SelectingItem event.")]
        protected void RaiseSelectingItemEvent()
        {
            OnSelectingItem(EventArgs.Empty);
        }

        /// <summary>
        /// Recalculates the layout for an icon view.
        /// </summary>
        [Description("Recalculates the layout for an icon view.")]
        protected virtual void RecalcIconLayout()
        {
            Point point = new Point(0, 0);
            int width = ListWidth;

            // The width is clamped to at least 80, so at least one column always fits.
            if (width < 80)
            {
                width = 80;
            }

            // Columns are a fixed 80 pixels wide; for example, a ListWidth of 250 gives 3 per row
            // at X 0, 80 and 160, and the fourth item wraps.
            int maxPerRow = width / 80;
            int rowCount = 0;

            foreach (LibraryListItem item in Items)
            {
                // Each item recomputes its size first; layout sets only its position and keeps
                // that size.
                item.RecalcSize();

                point.X = rowCount * 80;

                item.ItemRectangle = new Rectangle(point, item.ItemRectangle.Size);

                // After the last column the row wraps, and Y advances by the height of that row's
                // last item.
                if (++rowCount == maxPerRow)
                {
                    rowCount = 0;

                    point.Y += item.ItemRectangle.Height;
                }
            }
        }

        /// <summary>
        /// Recalculates the layout of the items in the control.
        /// </summary>
        [Description("Recalculates the layout of the items in the control.")]
        public void RecalcLayout()
        {
            // Inside an update session this only marks the layout dirty for EndUpdate.
            if (updateLevel != 0)
            {
                updateDirty = true;
            }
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

                // The control repaints after every immediate layout, even for a view value not
                // handled by the switch.
                Invalidate();
            }
        }

        /// <summary>
        /// Recalculates the layout for a list view.
        /// </summary>
        [Description("Recalculates the layout for a list view.")]
        protected virtual void RecalcListLayout()
        {
            Point point = new Point(0, 0);

            foreach (LibraryListItem item in Items)
            {
                item.RecalcSize();
                // Items stack in a single column at X 0, each top at the sum of the heights before
                // it; for example, heights 20, 20 and 30 give tops 0, 20 and 40.
                item.ItemRectangle = new Rectangle(point, item.ItemRectangle.Size);
                point.Offset(0, item.ItemRectangle.Height);
            }
        }

        /// <summary>
        /// Recalculates the layout for a thumbnail view.
        /// </summary>
        [Description("Recalculates the layout for a thumbnail view.")]
        protected virtual void RecalcThumbnailLayout()
        {
            Point point = new Point(0, 0);
            // Centres a single column that is assumed to be 136 pixels wide; for example,
            // ListWidth 300 gives X 82, and 100 gives -18, which is clamped to 0.
            point.X = (ListWidth - 136) / 2;

            if (point.X < 0)
            {
                point.X = 0;
            }

            foreach (LibraryListItem item in Items)
            {
                item.RecalcSize();
                item.ItemRectangle = new Rectangle(point, item.ItemRectangle.Size);
                point.Offset(0, item.ItemRectangle.Height);
            }
        }

        /// <summary>
        /// Starts a selection change in the control.
        /// </summary>
        [Description("Starts a selection change in the control.")]
        private void StartSelectionChange(LibraryListItem selectedItem)
        {
            // Only one change may be pending at a time; a second start throws.
            if (selectionPending)
            {
                throw new Exception(ResourceHelper.GetString("AlreadyPendingSelection"));
            }

            selectionPending = true;

            // The current item is saved so CancelSelectionChange can put it back.
            originalSelectedItem = SelectedItem;

            // The parameter shadows the field, so SelectedItem still reads the old selection here
            // and the assignment below uses this.selectedItem. The new item is applied at once, so
            // it shows as selected while the press is held.
            if (selectedItem != SelectedItem)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Selected = false;
                }

                foreach (LibraryListItem item in Items)
                {
                    item.Focused = false;
                }

                this.selectedItem = selectedItem;

                if (SelectedItem != null)
                {
                    SelectedItem.Selected = true;
                    // The new item appears focused only while the control has focus; a null target
                    // moves the focus mark to the first item.
                    SelectedItem.Focused = this.Focused;
                }
                else if (Items.Count > 0)
                {
                    Items[0].Focused = true;
                }

                Invalidate();
            }

            // SelectingItem is raised even when the target equals the current selection, such as
            // pressing the already selected item.
            RaiseSelectingItemEvent();
        }
    }
}
