#region Module Description

/// This module contains the definition for the GroupListItem class and the supporting classes necessary as
/// defined by the IxdaLio.

#endregion

#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;


#endregion

namespace IxdaLio.ToolboxCore {
    #region GroupListItemButton Class

    /// <summary>
    /// Group List Item Button class.
    /// </summary>
    [Description("Group List Item Button class.")]
    [DefaultProperty("Text")]
    [DefaultEvent("Click")]
    [ToolboxItem(false)]
    public class GroupListItemButton : Button {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The owning group list item</param>
        /// <param name="text">The text of the button.</param>
        [Description("Constructor.")]
        public GroupListItemButton(GroupListItem owner, string text) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Use ResizeRedraw and AllPaintingInWmPaint with UserPaint
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Only clicks are handled and keyboard focus is never taken, so the focus-related
            // paint branches depend on focus being given some other way.
            SetStyle(ControlStyles.Selectable, false);
            // DoubleBuffer with AllPaintingInWmPaint and UserPaint makes OnPaint draw the whole
            // face in one buffered pass with no separate background erase, which keeps the header
            // from flickering.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Default width and height
            Width = 200;
            // The 200 by 18 size is only a starting size; the owning layout may change it, and
            // ResizeRedraw repaints after every resize.
            Height = 18;

            // This is a header, so don't tab to it
            TabStop = false;

            // Bold the default font for the header
            Font = new Font(Font, FontStyle.Bold);

            // Set the text base caption
            Text = text;

            // Owner is read during paint, selection and context menu handling, so it must be set
            // before any of those run.
            this.owner = owner;
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        [Description("Required method for Designer support.")]
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// The current button state.
        /// </summary>
        [Description("The current button state.")]
        private ButtonState buttonState;

        /// <summary>
        /// Required component variable.
        /// </summary>
        [Description("Required component variable.")]
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Handles the Click event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the Click event for this control.")]
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            // Selected is set after base.OnClick, so Click handlers still see the old selection.
            // Setting it again while it is already true raises nothing.
            Selected = true;
        }

        /// <summary>
        /// The ContextMenu event.
        /// </summary>
        [Description("The ContextMenu event.")]
        public event GroupItemContextMenuHandler GroupItemContextMenu;

        /// <summary>
        /// Handles the GroupItemContextMenu event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the GroupItemContextMenu event.")]
        protected virtual void OnGroupItemContextMenu(GroupItemContextMenuArgs e) {
            // Only subscribers of this control are called; nothing reaches the owning item unless
            // someone subscribed.
            if (GroupItemContextMenu != null) {
                 GroupItemContextMenu(this, e);
            }
        }

        /// <summary>
        /// Handles the KeyDown event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the KeyDown event for this control.")]
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);

            // Any other key clears the keyboard press, so pressing Space and then another key
            // before release cancels the pressed look.
            if (e.KeyCode == Keys.Space) {
                DownByKey = true;
            }
            else {
                DownByKey = false;
            }
        }

        /// <summary>
        /// Handles the KeyUp event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the KeyUp event for this control.")]
        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);

            // Any key release ends the keyboard press, not only releasing Space.
            DownByKey = false;
        }

        /// <summary>
        /// Handles the MouseDown event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseDown event for this control.")]
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);

            // Only the left button gives the pressed look; right and middle presses leave Down
            // unchanged.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                Down = true;
            }
        }

        /// <summary>
        /// Handles the MouseEnter event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseEnter event for this control.")]
        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter (e);

            // Hot is the hover flag; each change invalidates so the shade is repainted.
            Hot = true;
        }

        /// <summary>
        /// Handles the MouseLeave event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseLeave event for this control.")]
        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave (e);

            // Leaving clears hover even while the button is still held, so a pressed button
            // dragged off shows only the pressed shade.
            Hot = false;
        }

        /// <summary>
        /// Handles the MouseMove event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseMove event for this control.")]
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);

            // The mouse stays captured while held, so moves keep coming outside the bounds; Hot is
            // then updated from whether the pointer is inside.
            if (Down) {
                Point mousePoint = new Point(e.X, e.Y);
                mousePoint.Offset(ClientRectangle.Left, ClientRectangle.Top);

                // Hot is true when the captured pointer is back over the button and false when it
                // has been dragged off.
                Hot = ClientRectangle.Contains(mousePoint);
            }
        }

        /// <summary>
        /// Handles the MouseUp event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseUp event for this control.")]
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp (e);

            // A right-button release raises the context menu event with client coordinates and
            // returns early, so Down is never cleared on this path; only a left release clears it.
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right) {
                RaiseGroupItemContextMenuEvent(new Point(e.X, e.Y));
                return;
            }

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                Down = false;
            }
        }

        /// <summary>
        /// Handles the Paint event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e) {
      // When CanRender is false this method draws nothing at all, and the base paint is never
      // called.
      if (UserInterfaceRenderManager.CanRender) {
        e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        // The font is assigned again on every paint, replacing any font set in the constructor or
        // by callers.
        Font = new Font("Segoe UI", 9.0f, FontStyle.Bold);
        UserInterfaceRenderManager.RenderStripButtonBackground(e.Graphics, this,
          Hot, Down, false, ToolStripItemDisplayStyle.ImageAndText,
          Owner.ItemImage, HorizontalAlignment.Left);

        // Calculate a drawing rectangle based on client rectangle
        Rectangle drawRectangle = ClientRectangle;

        // Calculate a base color for vertical gradient based on header state
        Color baseColor;
        // The state order is fixed: pressed by mouse or key wins over hover or focus, which wins
        // over selected; idle stays 0.
        int factor = 0;

        if (Down || DownByKey) {
          factor = 192;
        }
        else if (Hot || Focused) {
          factor = 144;
        }
        else if (Selected) {
          factor = 64;
        }

        // The blend weight is 1 - factor / 192. Pressed gives 0.0, hover 1 - 144/192 = 0.25,
        // selected 1 - 64/192 ≈ 0.667 and idle 1.0.
        baseColor = ColorBuilder.BlendColors(Color.FromArgb(253, 253, 253), Color.FromArgb(130, 130, 130), 
          (1.0 - ((double)factor / 192)));

        // Fill the background
        using (Brush backBrush = new LinearGradientBrush(
        new Rectangle(0, 0, 16, drawRectangle.Height), 
        baseColor, Color.FromArgb(200, 200, 200), 90))
          e.Graphics.FillRectangle(backBrush, drawRectangle);

        // Get a new drawing rectangle inset by 2 on each side
        drawRectangle.Inflate(-2, -2);

        // NoWrap keeps the caption on one line inside the inset rectangle; text that does not fit
        // is clipped rather than wrapped.
        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
          format.Alignment = StringAlignment.Center;
          format.LineAlignment = StringAlignment.Center;
          // A '&' in Text underlines the next character only when Windows is showing keyboard
          // cues; otherwise the prefix is hidden.
          format.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;

          // Draw the string centered in the band, with an optional button component
          if (Enabled) {
            // Enabled text is always drawn in a fixed grey, whatever ForeColor is set to.
            using (Brush brush = new SolidBrush(Color.FromArgb(100, 100, 100)))
              e.Graphics.DrawString(Text, Font, brush, drawRectangle, format);
          }
          else {
            // Disabled text uses the system embossed style over BackColor.
            ControlPaint.DrawStringDisabled(e.Graphics, Text, Font, BackColor, drawRectangle, format);
          }
        }
      }
        }

    /// <summary>
        /// Handles the SelectedChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the SelectedChanged event.")]
        protected virtual void OnSelectedChanged(EventArgs e) {
            // The event is raised on every selection change, both when selected and when
            // deselected.
            if (SelectedChanged != null) {
                 SelectedChanged(this, e);
            }
        }

        /// <summary>
        /// Handles the TextChanged event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the TextChanged event for this control.")]
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);

            // All drawing is custom, so a text change needs an explicit repaint to show the new
            // caption.
            Invalidate();
        }

        /// <summary>
        /// Raises the GroupItemContextMenu event for this item.
        /// </summary>
        /// <param name="mouse">The point where the mouse was clicked.</param>
        [Description("Raises the GroupItemContextMenu event for this item.")]
        protected void RaiseGroupItemContextMenuEvent(Point mouse) {
            // The event arguments carry the owning item, not this button, so handlers work with
            // the item.
            GroupItemContextMenuArgs args = new GroupItemContextMenuArgs(Owner, mouse);

            OnGroupItemContextMenu(args);
        }

        /// <summary>
        /// Internally raise the SelectedChanged event.
        /// </summary>
        [Description("Internally raise the SelectedChanged event.")]
        protected void RaiseSelectedChangedEvent() {
            // Subscribers are told first; only then is the owner's selected item updated.
            OnSelectedChanged(EventArgs.Empty);

            // Only selecting pushes into the owning control; deselecting does not clear
            // SelectedItem. Owner and Owner.Owner must both be set when a button becomes selected.
            if (Selected) {
                Owner.Owner.SelectedItem = Owner;
            }
        }

        /// <summary>
        /// The SelectedChanged event.
        /// </summary>
        [Description("The SelectedChanged event.")]
        public event EventHandler SelectedChanged;

        /// <summary>
        /// The down state of the button.
        /// </summary>
        [Description("The down state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Down {
            // Each state is a separate bit in buttonState, so Down, Hot, Selected and DownByKey
            // can be set together.
            get { return ((buttonState & ButtonState.Down) == ButtonState.Down);  }
            set {
                // A repaint happens only on a real change; setting the current value again does
                // nothing.
                if (value && !Down) {
                    buttonState |= ButtonState.Down;
                    Invalidate();
                }
                else {
                    if (!value && Down) {
                        buttonState &= ~ButtonState.Down;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The down by key state of the button.
        /// </summary>
        [Description("The down by key state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool DownByKey {
            get { return ((buttonState & ButtonState.DownByKey) == ButtonState.DownByKey);  }
            set {
                if (value && !DownByKey) {
                    buttonState |= ButtonState.DownByKey;
                    Invalidate();
                }
                else {
                    if (!value && DownByKey) {
                        buttonState &= ~ButtonState.DownByKey;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The hot state of the button.
        /// </summary>
        [Description("The hot state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Hot {
            get { return ((buttonState & ButtonState.Hot) == ButtonState.Hot);  }
            set {
                if (value && !Hot) {
                    buttonState |= ButtonState.Hot;
                    Invalidate();
                }
                else {
                    if (!value && Hot) {
                        buttonState &= ~ButtonState.Hot;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The GroupListItem that owns this group list item.
        /// </summary>
        [Description("The GroupListItem that owns this group list item.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public GroupListItem Owner {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// The selected property for this button.
        /// </summary>
        [Description("The selected property for this button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Selected {
            get { return ((buttonState & ButtonState.Selected) == ButtonState.Selected);  }
            set {
                // The bit is changed before the event is raised, so handlers reading Selected see
                // the new value. The repaint follows the event.
                if (value && !Selected) {
                    buttonState |= ButtonState.Selected;
                    RaiseSelectedChangedEvent();
                    Invalidate();
                }
                else {
                    if (!value && Selected) {
                        buttonState &= ~ButtonState.Selected;
                        RaiseSelectedChangedEvent();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The button state enumeration.
        /// </summary>
        [Description("The button state enumeration.")]
        [Flags]
        protected enum ButtonState {
            /// <summary>
            /// The values are powers of two so they can be combined as flags; a new state needs the
            /// next free bit.
            /// </summary>
            Down = 1,
            Selected = 2,
            Hot = 4,
            DownByKey = 8
        }

        /// <summary>
        /// The group list item that owns this group list item.
        /// </summary>
        [Description("The group list item that owns this group list item.")]
        private GroupListItem owner;
    }

    #endregion

    #region GroupListItemCollection Class

    /// <summary>
    /// Group List Item Collection class
    /// </summary>
    [Description("Group List Item Collection class")]
    public sealed class GroupListItemCollection : CollectionBase {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The owning group list control.</param>
        [Description("Constructor.")]
        public GroupListItemCollection(GroupListControl owner) {
            this.owner = owner;
        }

        /// <summary>
        /// Adds a group list item.
        /// </summary>
        /// <param name="item">The group list item.</param>
        /// <returns>Index of added item.</returns>
        [Description("Adds a group list item.")]
        public int Add(GroupListItem item) {
            // Ownership and layout updates happen in the insert hooks, so every add sets the owner
            // and recalculates layout.
            return List.Add(item);
        }

        /// <summary>
        /// Checks for a group list item.
        /// </summary>
        /// <param name="item">The group list item.</param>
        /// <returns>True: item exists in the collection; False: item does not exist in the collection.</returns>
        [Description("Checks for a group list item.")]
        public bool Contains(GroupListItem item) {
            return List.Contains(item);
        }

        /// <summary>
        /// Returns index of a group list item.
        /// </summary>
        /// <param name="item">The group list item.</param>
        /// <returns>The index of the GroupListItem instance within the collection.</returns>
        [Description("Returns index of a group list item.")]
        public int IndexOf(GroupListItem item) {
            return List.IndexOf(item);
        }

        /// <summary>
        /// Inserts a group list item.
        /// </summary>
        /// <param name="index">The index for the group list item.</param>
        /// <param name="item">The group list item to insert.</param>
        [Description("Inserts a group list item.")]
        public void Insert(int index, GroupListItem item) {
            List.Insert(index, item);
        }

        /// <summary>
        /// Handles the clear event.
        /// </summary>
        [Description("Handles the clear event.")]
        protected override void OnClear() {
            // Owners are detached before the base clear runs, because after it the list is empty
            // and the items can no longer be reached. Null entries are skipped.
            foreach (GroupListItem item in List) {
                if (item != null) {
                    item.Owner = null;
                }
            }

            base.OnClear ();
        }

        /// <summary>
        /// Handles the clear complete event.
        /// </summary>
        [Description("Handles the clear complete event.")]
        protected override void OnClearComplete() {
            base.OnClearComplete();

            // The layout is recalculated only after the list has been emptied, so it sees no
            // items. The owner passed to the constructor must not be null.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Handles the insert event.
        /// </summary>
        /// <param name="index">The index for the inserted item.</param>
        /// <param name="item">The inserted item.</param>
        [Description("Handles the insert event.")]
        protected override void OnInsert(int index, object item) {
            base.OnInsert (index, item);

            GroupListItem groupListItem = item as GroupListItem;

            // Entries that are not GroupListItem, including null, are stored without an owner
            // being set.
            if (groupListItem != null) {
                groupListItem.Owner = owner;
            }
        }

        /// <summary>
        /// Handles the insert complete event.
        /// </summary>
        /// <param name="index">The index for the inserted item.</param>
        /// <param name="item">The inserted item.</param>
        [Description("Handles the insert complete event.")]
        protected override void OnInsertComplete(int index, object item) {
            base.OnInsertComplete (index, item);

            // The layout runs once per insert after the item is in the list, so adding many items
            // recalculates many times.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Handles the remove event.
        /// </summary>
        /// <param name="index">The index of the removed item.</param>
        /// <param name="item">The removed item.</param>
        [Description("Handles the remove event.")]
        protected override void OnRemove(int index, object item) {
            GroupListItem groupListItem = item as GroupListItem;

            if (groupListItem != null) {
                // The owner is detached before base.OnRemove, while the item is still in the list;
                // the layout refresh waits for OnRemoveComplete.
                groupListItem.Owner = null;
            }

            base.OnRemove (index, item);
        }

        /// <summary>
        /// Handles the remove complete event.
        /// </summary>
        /// <param name="index">The index of the removed item.</param>
        /// <param name="item">The removed item.</param>
        [Description("Handles the remove complete event.")]
        protected override void OnRemoveComplete(int index, object item) {
            base.OnRemoveComplete(index, item);

            owner.RecalcLayout();
        }

        /// <summary>
        /// Handles the set event.
        /// </summary>
        /// <param name="index">The index of the set item.</param>
        /// <param name="oldItem">The old item occupying the index.</param>
        /// <param name="newItem">The new item occupying the index.</param>
        [Description("Handles the set event.")]
        protected override void OnSet(int index, object oldItem, object newItem) {
            // On replacement the old item loses its owner before the new one gains it, so an item
            // never keeps an owner after it leaves this slot.
            GroupListItem groupListItem = oldItem as GroupListItem;

            if (groupListItem != null) {
                groupListItem.Owner = null;
            }

            base.OnSet (index, oldItem, newItem);

            // Replacing an item with itself clears and then sets the owner again, so it ends up
            // owned.
            groupListItem = newItem as GroupListItem;

            if (groupListItem != null) {
                groupListItem.Owner = owner;
            }
        }

        /// <summary>
        /// Handles the set complete event.
        /// </summary>
        /// <param name="index">The index of the set item.</param>
        /// <param name="oldItem">The old item occupying the index.</param>
        /// <param name="newItem">The new item occupying the index.</param>
        [Description("Handles the set complete event.")]
        protected override void OnSetComplete(int index, object oldItem, object newItem) {
            base.OnSetComplete(index, oldItem, newItem);

            // A replacement refreshes the layout once, after the new item is in place.
            owner.RecalcLayout();
        }

        /// <summary>
        /// Removes a group list item.
        /// </summary>
        /// <param name="item">The group list item to remove.</param>
        [Description("Removes a group list item.")]
        public void Remove(GroupListItem item) {
            List.Remove (item);
        }

        /// <summary>
        /// The GroupListItem at a specified index.
        /// </summary>
        [Description("The GroupListItem at a specified index.")]
        public GroupListItem this[int index] {
            // Entries that are not GroupListItem come back as null here rather than throwing.
            get { return List[index] as GroupListItem; }
            set { List[index] = value; }
        }

        /// <summary>
        /// The group list control that owns this collection.
        /// </summary>
        [Description("The group list control that owns this collection.")]
        private GroupListControl owner;
    }

    #endregion

    #region GroupListItemTrayButton Class

    /// <summary>
    /// Group List Item Tray Button class.
    /// </summary>
    [Description("Group List Item Tray Button class.")]
    [DefaultProperty("Text")]
    [DefaultEvent("Click")]
    [ToolboxItem(false)]
    public class GroupListItemTrayButton : GroupListTrayButton {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">The owning group list item.</param>
        /// <param name="text">The text of the button.</param>
        [Description("Constructor.")]
        public GroupListItemTrayButton(GroupListItem owner, string text) : base(text) {
            // The field is cleared first and then set through the property, so any logic later
            // placed in the setter also runs for the first owner.
            this.owner = null;
            Owner = owner;
        }

        /// <summary>
        /// Handles the Click event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the Click event for this control.")]
        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            // Selected is set after base.OnClick, so Click handlers still see the old selection.
            Selected = true;
        }

        /// <summary>
        /// The ContextMenu event.
        /// </summary>
        [Description("The ContextMenu event.")]
        public event GroupItemContextMenuHandler GroupItemContextMenu;

        /// <summary>
        /// Handles the GroupItemContextMenu event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the GroupItemContextMenu event.")]
        protected virtual void OnGroupItemContextMenu(GroupItemContextMenuArgs e) {
            // This event is separate from the header button's event; subscribers must attach to
            // each tray button.
            if (GroupItemContextMenu != null) {
                 GroupItemContextMenu(this, e);
            }
        }

        /// <summary>
        /// Handles the MouseUp event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseUp event for this control.")]
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp (e);

            // base.OnMouseUp runs first and clears Down on a left release; a right release is
            // always passed on as a context menu request.
            if ((e.Button & MouseButtons.Right) == MouseButtons.Right) {
                RaiseGroupItemContextMenuEvent(new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Handles the Paint event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e) {
      // When CanRender is false nothing is drawn, including the base tray button face.
      if (UserInterfaceRenderManager.CanRender) {
        UserInterfaceRenderManager.RenderStripButtonBackground(e.Graphics, this,
          Hot, Down, false, ToolStripItemDisplayStyle.Image,
          Owner.ItemImage, HorizontalAlignment.Left);

        // Calculate a drawing rectangle based on client rectangle
        Rectangle drawRectangle = ClientRectangle;

        // Calculate a shaded color using the system highlight color when Down
        Color baseColor;
        int factor = 0;

        if (Down || DownByKey) {
          factor = 192;
        }
        else if (Hot || Focused) {
          factor = 144;
        }
        else if (Selected) {
          factor = 64;
        }

        // The weight is 1 - factor / 192, the same as in the header: pressed 0.0, hover 0.25,
        // selected about 0.667 and idle 1.0, here blending BackColor with the system highlight
        // colour.
        baseColor = ColorBuilder.BlendColors(BackColor, SystemColors.Highlight, (1.0 - ((double)factor / 192)));

        using (Brush backBrush = new LinearGradientBrush(
          new Rectangle(0, 0, 16, drawRectangle.Height),
          ColorBuilder.BuildColor(baseColor, 1.30), ColorBuilder.BuildColor(baseColor, 0.50), 90))
          e.Graphics.FillRectangle(backBrush, drawRectangle);

        // Calculate an inset rectangle for the string drawing
        drawRectangle.Inflate(-2, -2);

        // Draw the string centered in the band, with an optional button component
        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
          format.Alignment = StringAlignment.Center;
          format.LineAlignment = StringAlignment.Center;
          format.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;

          if (Enabled) {
            using (Brush brush = new SolidBrush(ForeColor))
              e.Graphics.DrawString(Text, Font, brush, drawRectangle, format);
          }
          else {
            ControlPaint.DrawStringDisabled(e.Graphics, Text, Font, BackColor, drawRectangle, format);
          }
        }
      }
    }
        
    /// <summary>
        /// Handles the SelectedChanged event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the SelectedChanged event for this control.")]
        protected override void OnSelectedChanged(EventArgs e) {
            // This override does not call base, so the SelectedChanged event is never raised for
            // tray item buttons; only the owner's selected item is updated. Owner and Owner.Owner
            // must be set when this button is selected.
            if (Selected) {
                Owner.Owner.SelectedItem = Owner;
            }
        }

        /// <summary>
        /// Raises the GroupItemContextMenu event for this item.
        /// </summary>
        /// <param name="mouse">The point where the mouse was clicked.</param>
        [Description("Raises the GroupItemContextMenu event for this item.")]
        protected void RaiseGroupItemContextMenuEvent(Point mouse) {
            GroupItemContextMenuArgs args = new GroupItemContextMenuArgs(Owner, mouse);

            OnGroupItemContextMenu(args);
        }

        /// <summary>
        /// The group listitem that owns this group list item.
        /// </summary>
        [Description("The GroupListItem that owns this group list item.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public GroupListItem Owner {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// The group listitem that owns this group list item.
        /// </summary>
        [Description("The group list item that owns this group list item.")]
        private GroupListItem owner;
    }

    #endregion

    #region GroupListSplitter Class

    /// <summary>
    /// Group List Splitter class.
    /// </summary>
    [Description("Group List Splitter class.")]
    [ToolboxItem(false)]
    public class GroupListSplitter : Splitter {
        [Description("Constructor.")]
        public GroupListSplitter() {
            // Use ResizeRedraw and AllPaintingInWmPaint with UserPaint
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Never takes focus, so pressing the splitter does not move focus away from the
            // control being used.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Handles the Paint event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e) {
            // Calculate a drawing rectangle based on client rectangle
            Rectangle drawRectangle = ClientRectangle;

            // Calculate a color two piece shade from this color using brightness
            using (Brush backBrush = new LinearGradientBrush(
                new Rectangle(0,0,16,drawRectangle.Height),
                ColorBuilder.BuildColor(BackColor, 1.30), ColorBuilder.BuildColor(BackColor, 0.50), 90))
                e.Graphics.FillRectangle(backBrush, drawRectangle);
       }
    }

    #endregion

    #region GroupListTrayButton Class

    /// <summary>
    /// Group List Tray Button class.
    /// </summary>
    [Description("Group List Tray Button class.")]
    [DefaultProperty("Text")]
    [DefaultEvent("Click")]
    [ToolboxItem(false)]
    public class GroupListTrayButton : Button {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="text">The text of the button.</param>
        [Description("Constructor.")]
        public GroupListTrayButton(string text) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Use ResizeRedraw and AllPaintingInWmPaint with UserPaint
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Not selectable, so the Focused paint branch only applies if focus comes some other
            // way.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Default width and height
            Width = 20;
            // The 20 by 20 size is a starting size only; ResizeRedraw repaints when the layout
            // resizes it.
            Height = 20;

            // This is a header, so don't tab to it
            TabStop = false;

            // Bold the default font for the header
            Font = new Font(Font, FontStyle.Bold);

            // Set the text base caption
            Text = text;
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        [Description("Required method for Designer support.")]
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// The ButtonState enumeration.
        /// </summary>
        [Description("The button state enumeration.")]
        [Flags]
        protected enum ButtonState {
            /// <summary>
            /// Powers of two, combined as flags inside buttonState; a new state needs the next free
            /// bit.
            /// </summary>
            Down = 1,
            Selected = 2,
            Hot = 4,
            DownByKey = 8
        }

        /// <summary>
        /// Handles the KeyDown event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the KeyDown event for this control.")]
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);

            // Any key other than Space clears the keyboard press.
            if (e.KeyCode == Keys.Space) {
                DownByKey = true;
            }
            else {
                DownByKey = false;
            }
        }

        /// <summary>
        /// Handles the KeyUp event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the KeyUp event for this control.")]
        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);

            DownByKey = false;
        }

        /// <summary>
        /// Handles the MouseDown event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseDown event for this control.")]
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);

            // Only the left button sets the pressed state.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                Down = true;
            }
        }

        /// <summary>
        /// Handles the MouseEnter event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseEnter event for this control.")]
        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter (e);

            Hot = true;
        }

        /// <summary>
        /// Handles the MouseLeave event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseLeave event for this control.")]
        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave (e);

            Hot = false;
        }

        /// <summary>
        /// Handles the MouseMove event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseMove event for this control.")]
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);

            // While the button is held the pointer is captured, so Hot shows whether the pointer
            // is still over the button.
            if (Down) {
                Point mousePoint = new Point(e.X, e.Y);
                mousePoint.Offset(ClientRectangle.Left, ClientRectangle.Top);

                Hot = ClientRectangle.Contains(mousePoint);
            }
        }

        /// <summary>
        /// Handles the MouseUp event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the MouseUp event for this control.")]
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp (e);

            // Only a left release clears Down; a right release leaves it as it is.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                Down = false;
            }
        }

        /// <summary>
        /// Handles the Paint event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the Paint event.")]
        protected override void OnPaint(PaintEventArgs e) {
            // Calculate a drawing rectangle based on client rectangle
            Rectangle drawRectangle = ClientRectangle;

            // Calculate a shaded color using the system highlight color when Down
            Color baseColor;
            // Pressed wins over hover or focus, which wins over selected; idle stays 0.
            int factor = 0;

            if (Down || DownByKey) {
              factor = 192;
            }
            else if (Hot || Focused) {
              factor = 144;
            }
            else if (Selected) {
              factor = 64;
            }

            // The weight is 1 - factor / 192: 192 gives 0.0, 144 gives 0.25, 64 gives about 0.667
            // and 0 gives 1.0.
            baseColor = ColorBuilder.BlendColors(BackColor, SystemColors.Highlight, (1.0 - ((double)factor / 192)));

            // Create a two-piece shade from this color using brightness and fill background
            using (Brush backBrush = new LinearGradientBrush(
              new Rectangle(0,0,16,drawRectangle.Height), 
              ColorBuilder.BuildColor(baseColor, 1.30), ColorBuilder.BuildColor(baseColor, 0.50), 90))
              e.Graphics.FillRectangle(backBrush, drawRectangle);

            // Calculate an inset rectangle for the string drawing
            drawRectangle.Inflate(-2, -2);

            // Draw the string centered in the band, with an optional button component
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
                // The text is centred both ways in a 2-pixel inset, for example a 20 by 20 button
                // draws in a 16 by 16 area.
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.HotkeyPrefix = ShowKeyboardCues ? HotkeyPrefix.Show : HotkeyPrefix.Hide;

                if (Enabled) {
                    using (Brush brush = new SolidBrush(ForeColor))
                        e.Graphics.DrawString(Text, Font, brush, drawRectangle, format);
                }
                else {
                    ControlPaint.DrawStringDisabled(e.Graphics, Text, Font, BackColor, drawRectangle, format);
                }
            }
        }

        /// <summary>
        /// The SelectedChanged event.
        /// </summary>
        [Description("The SelectedChanged event.")]
        public event EventHandler SelectedChanged;

        /// <summary>
        /// Handles the SelectedChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the SelectedChanged event.")]
        protected virtual void OnSelectedChanged(EventArgs e) {
            // Subclasses that override this without calling base stop the event from reaching
            // subscribers.
            if (SelectedChanged != null) {
                 SelectedChanged(this, e);
            }
        }

        /// <summary>
        /// Handles the TextChanged event for this control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        [Description("Handles the TextChanged event for this control.")]
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);

            // All drawing is custom, so a text change needs an explicit repaint.
            Invalidate();
        }
        
        /// <summary>
        /// Internally raise the SelectedChanged event.
        /// </summary>
        [Description("Internally raise the SelectedChanged event.")]
        protected void RaiseSelectedChangedEvent() {
            // Raised on both selecting and deselecting. The Selected setter changes the bit before
            // calling this.
            OnSelectedChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The down state of the button.
        /// </summary>
        [Description("The down state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Down {
            get { return ((buttonState & ButtonState.Down) == ButtonState.Down);  }
            set {
                if (value && !Down) {
                    buttonState |= ButtonState.Down;
                    Invalidate();
                }
                else {
                    if (!value && Down) {
                        buttonState &= ~ButtonState.Down;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The down by key state of the button.
        /// </summary>
        [Description("The down by key state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool DownByKey {
            get { return ((buttonState & ButtonState.DownByKey) == ButtonState.DownByKey);  }
            set {
                if (value && !DownByKey) {
                    buttonState |= ButtonState.DownByKey;
                    Invalidate();
                }
                else {
                    if (!value && DownByKey) {
                        buttonState &= ~ButtonState.DownByKey;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The hot state of the button.
        /// </summary>
        [Description("The hot state of the button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Hot {
            get { return ((buttonState & ButtonState.Hot) == ButtonState.Hot);  }
            set {
                if (value && !Hot) {
                    buttonState |= ButtonState.Hot;
                    Invalidate();
                }
                else {
                    if (!value && Hot) {
                        buttonState &= ~ButtonState.Hot;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The selected property for this button.
        /// </summary>
        [Description("The selected property for this button.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public bool Selected {
            get { return ((buttonState & ButtonState.Selected) == ButtonState.Selected);  }
            set {
                // The bit changes before the event, and the repaint comes after it, so handlers
                // see the new value.
                if (value && !Selected) {
                    buttonState |= ButtonState.Selected;
                    RaiseSelectedChangedEvent();
                    Invalidate();
                }
                else {
                    if (!value && Selected) {
                        buttonState &= ~ButtonState.Selected;
                        RaiseSelectedChangedEvent();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// The current button state.
        /// </summary>
        [Description("The current button state.")]
        private ButtonState buttonState;

        /// <summary>
        /// Required component variable.
        /// </summary>
        [Description("Required component variable.")]
        private System.ComponentModel.IContainer components;
    }

    #endregion
}
