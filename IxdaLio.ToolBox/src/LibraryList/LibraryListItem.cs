/*
 * Models one entry of a LibraryListControl: its text, tooltip, image set, layout rectangle and a
 * bit set of interaction states. The owner's ViewType chooses one of three sizing routines through
 * RecalcSize and one of three painting routines through PaintItem. Owner must be set before either
 * is called, and painting uses the rectangle that sizing produced. Text, tooltip, image and state
 * changes raise PropertyChanged; image changes are forwarded from the image's own ImageChanged
 * event. A change to Selected raises SelectedChanged and pushes this item into the owner's
 * SelectedItem.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using IxdaLio.ToolBox.Utility;

namespace IxdaLio.ToolBox.LibraryList {
  /// <summary>Library List Item class.</summary>
  [DefaultProperty("ItemText"), Description("Library List Item class."), ToolboxItem(true)]
  public class LibraryListItem {
    #region ItemState enumeration
    /// <summary>
    /// Each member is a separate bit (0x01, 0x02, 0x04, 0x08, 0x10), so itemState can hold any
    /// combination of them at once.
    /// </summary>
    [Description("The item state enumeration."), Flags()]
    protected enum ItemState {
      [Description("The item state flag for the item being down.")]
      Down = 0x01,
      [Description("The item state flag for the item being down by key.")]
      DownByKey = 0x10,
      [Description("The item state flag for the item being selected.")]
      Focused = 0x04,
      [Description("The item state flag for the item being hot.")]
      Hot = 0x08,
      [Description("The item state flag for the item being selected.")]
      Selected = 0x02
    }
    #endregion

    #region Public constants
    /// <summary>The width of an item in icon view mode.</summary>
    [Description("The width of an item in icon view mode.")]
    public const int ItemIconWidth = 80;
    /// <summary>The width of an item in thumbnail view mode.</summary>
    [Description("The width of an item in thumbnail view mode.")]
    public const int ItemThumbnailWidth = 136;
    #endregion

    #region Local Variables
    /// <summary>The image for this item.</summary>
    [Description("The image for this item.")]
    TripleResolutionImage itemImage;
    /// <summary>The rectangle for this item.</summary>
    [Description("The rectangle for this item.")]
    Rectangle itemRectangle;
    /// <summary>The current item state.</summary>
    [Description("The current item state.")]
    ItemState itemState;
    /// <summary>The text for this item.</summary>
    [Description("The text for this item.")]
    string itemText;
    /// <summary>
    /// Starts empty and changes only through ItemToolTip, which raises PropertyChanged.
    /// </summary>
    [Description("The tooltip text for this item.")]
    string itemToolTip;
    /// <summary>The library list control that owns this option item.</summary>
    [Description("The library list control that owns this option item.")]
    LibraryListControl owner;
    #endregion

    #region Event Handling
    /// <summary>
    /// The property name passed is "ItemText", "ItemToolTip" or "ItemImage", or "State" for changes
    /// to Down, DownByKey, Focused or Hot. Changes to ItemRectangle, Owner and Selected do not
    /// raise it.
    /// </summary>
    [Description("The PropertyChanged event, raised when a property of the list item is changed. .")]
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Raised on each real change of Selected, before the owner's SelectedItem is updated.
    /// </summary>
    [Description("The SelectedChanged event.")]
    public event EventHandler SelectedChanged;
    #endregion

    #region Public Instance Constructors
    /// <summary>Constructor.</summary>
    [Description("Constructor.")]
    public LibraryListItem() {
      // The rectangle stays empty until RecalcSize sets its size. The strings start empty, and a
      // blank image is created and hooked so image events are followed from the start.
      itemRectangle = Rectangle.Empty;
      itemText = "";
      itemToolTip = "";
      itemImage = new TripleResolutionImage();
      HookImage();
    }

    /// <summary>Constructor.</summary>
    [Description("Constructor.")]
    public LibraryListItem(string text) {
      itemRectangle = Rectangle.Empty;
      itemText = "";
      itemToolTip = "";
      itemImage = new TripleResolutionImage();
      // The passed text replaces the empty default.
      itemText = text;
      HookImage();
    }

    /// <summary>Constructor.</summary>
    [Description("Constructor.")]
    public LibraryListItem(string text, TripleResolutionImage itemImage) {
      itemRectangle = Rectangle.Empty;
      itemText = "";
      itemToolTip = "";
      this.itemImage = new TripleResolutionImage();
      itemText = text;
      // The passed image replaces the blank one. If it is null, HookImage subscribes to nothing.
      this.itemImage = itemImage;
      HookImage();
    }
    #endregion

    #region Private Methods
    /// <summary>Hooks from the image's events.</summary>
    [Description("Hooks from the image's events.")]
    private void HookImage() {
      // With no image there is nothing to subscribe to, so image changes simply go unreported.
      if (ItemImage != null)
        itemImage.ImageChanged += new System.EventHandler(this.imageImage_ImageChanged);
    }

    /// <summary>Handles the ImageChanged event from the item image.</summary>
    [Description("Handles the ImageChanged event from the item image.")]
    private void imageImage_ImageChanged(object sender, System.EventArgs e) {
      // Forwards any change inside the image as a change of this item's ItemImage property.
      RaisePropertyChangedEvent("ItemImage");
    }

    /// <summary>Internal handling of the PropertyChanged event.</summary>
    [Description("Internal handling of the PropertyChanged event.")]
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
      // With no subscribers the delegate is null and nothing is raised.
      if (PropertyChanged != null)
        PropertyChanged(this, e);
    }

    /// <summary>Internal handling of the SelectedChanged event.</summary>
    [Description("Internal handling of the SelectedChanged event.")]
    protected virtual void OnSelectedChanged(EventArgs e) {
      if (SelectedChanged != null)
        SelectedChanged(this, e);
    }

    /// <summary>Paints the item as a icon item.</summary>
    [Description("Paints the item as a icon item.")]
    public virtual void PaintIconItem(PaintEventArgs e) {
      // ItemRectangle is in content coordinates, so it is shifted by the display rectangle's
      // location to client coordinates. For example, an item at y 200 with a display location of y
      // -150 paints at y 50. Items outside the clip region are skipped entirely.
      Rectangle itemRect = ItemRectangle;
      itemRect.Offset(Owner.DisplayRectangle.Location);
      if (itemRect.IntersectsWith(e.ClipRectangle)) {
        Color back = Owner.BackColor;
        Color fore = Owner.ForeColor;
        // A selected and focused item uses highlight colors, a selected but unfocused item uses
        // control colors, and all other items use the owner's colors.
        if (Selected) {
          if (Focused) {
            back = SystemColors.Highlight;
            fore = SystemColors.HighlightText;
          }
          else {
            back = SystemColors.Control;
            fore = SystemColors.ControlText;
          }
        }
        // Leaves a 2-pixel margin on every side.
        itemRect.Inflate(-2, -2);
        //
        // Draw the icon image.
        if (ItemImage != null && ItemImage.IconImage != null) {
          // Centers a 32 by 32 icon at the top. For an 80-wide item, 76 remain after the margin,
          // so the icon starts 22 pixels in.
          Rectangle rect = new Rectangle(
            itemRect.Left + (itemRect.Width - 32) / 2,
            itemRect.Top,
            32,
            32);
          if (Owner.Enabled)
            e.Graphics.DrawImage(ItemImage.IconImage, rect);
          else
            ControlPaint.DrawImageDisabled(e.Graphics, ItemImage.IconImage, rect.X, rect.Y, back);
        }
        //
        // Draw the text string.
        StringFormat format = new StringFormat();
        try {
          format.Alignment = StringAlignment.Center;
          format.LineAlignment = StringAlignment.Center;
          format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
          format.Trimming = StringTrimming.EllipsisCharacter;
          // Measures the text wrapped at the full item width, before the margin was removed.
          Size size = e.Graphics.MeasureString(
            ItemText,
            Owner.Font,
            ItemRectangle.Width,
            format).ToSize();
          // Caps the text height at three lines of "M", the space RecalcIconSize reserves. With a
          // 13-pixel line the cap is 39, so text measuring 26 keeps 26 and text measuring 52 is
          // cut to 39 and ends in an ellipsis.
          int height = e.Graphics.MeasureString("M", Owner.Font, 10000, format).ToSize().Height * 3;
          if (height > size.Height)
            height = size.Height;
          // The text box is 8 pixels wider than the text and centered horizontally. It starts 34
          // pixels down: the 32-pixel icon plus a 2-pixel gap.
          Rectangle textRect = new Rectangle(
            itemRect.Left + (itemRect.Width / 2 - (size.Width + 8) / 2),
            itemRect.Top + 34,
            size.Width + 8,
            height);
          if (Owner.Enabled) {
            using (Brush backBrush = new SolidBrush(back))
              e.Graphics.FillRectangle(backBrush, textRect);
            using (Brush foreBrush = new SolidBrush(fore)) {
              // The hint is set on the shared Graphics and stays in effect for whatever is drawn
              // with it afterwards.
              e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
              e.Graphics.DrawString(ItemText, Owner.Font, foreBrush, textRect, format);
            }
            if (Focused)
              ControlPaint.DrawFocusRectangle(e.Graphics, textRect, fore, back);
          }
          else
            ControlPaint.DrawStringDisabled(e.Graphics, ItemText, Owner.Font, back, textRect, format);
        }
        finally {
          // Disposing in finally frees the format even if measuring or drawing throws.
          format.Dispose();
        }
      }
    }

    /// <summary>Paints the list item.</summary>
    [Description("Paints the list item.")]
    public void PaintItem(PaintEventArgs e) {
      // Any ViewType other than these three paints nothing.
      switch (Owner.ViewType) {
      case LibraryListView.List:
        PaintListItem(e);
        break;
      case LibraryListView.Icon:
        PaintIconItem(e);
        break;
      case LibraryListView.Thumbnail:
        PaintThumbnailItem(e);
        break;
      }
    }

    /// <summary>Paints the item as a list item.</summary>
    [Description("Paints the item as a list item.")]
    public virtual void PaintListItem(PaintEventArgs e) {
      // Draws in a single row: a 16 by 16 image vertically centered at the left, and text 18
      // pixels to its right.
      Rectangle itemRect = ItemRectangle;
      itemRect.Offset(Owner.DisplayRectangle.Location);
      if (itemRect.IntersectsWith(e.ClipRectangle)) {
        Color back = Owner.BackColor;
        Color fore = Owner.ForeColor;
        if (Selected) {
          if (Focused) {
            back = SystemColors.Highlight;
            fore = SystemColors.HighlightText;
          }
          else {
            back = SystemColors.Control;
            fore = SystemColors.ControlText;
          }
        }
        itemRect.Inflate(-2, -2);
        //
        // Draw the icon image.
        if (ItemImage != null && ItemImage.ListImage != null) {
          // With an 18-pixel row, 14 remain after the margin, so the top is (14 - 16) / 2 = -1 and
          // the image reaches one pixel above the inner area.
          Rectangle rect = new Rectangle(
            itemRect.Left,
            itemRect.Top + (itemRect.Height - 16) / 2,
            16,
            16);
          if (Owner.Enabled)
            e.Graphics.DrawImage(ItemImage.ListImage, rect);
          else
            ControlPaint.DrawImageDisabled(e.Graphics, ItemImage.ListImage, rect.X, rect.Y, Owner.BackColor);
        }
        //
        // Draw the text string.
        StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
        try {
          format.Alignment = StringAlignment.Near;
          format.LineAlignment = StringAlignment.Center;
          format.HotkeyPrefix = HotkeyPrefix.Hide;
          // The text area takes all the width to the right of the image. With NoWrap the text
          // stays on one line.
          Rectangle textRect = new Rectangle(
            itemRect.Left + 18,
            itemRect.Top,
            itemRect.Width - 18,
            itemRect.Height);
          if (Owner.Enabled) {
            using (Brush backBrush = new SolidBrush(back))
              e.Graphics.FillRectangle(backBrush, textRect);
            using (Brush foreBrush = new SolidBrush(fore)) {
              e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
              e.Graphics.DrawString(ItemText, Owner.Font, foreBrush, textRect, format);
            }
            if (Focused)
              ControlPaint.DrawFocusRectangle(e.Graphics, textRect, fore, back);
          }
          else
            ControlPaint.DrawStringDisabled(e.Graphics, ItemText, Owner.Font, back, textRect, format);
        }
        finally {
          format.Dispose();
        }
      }
    }

    /// <summary>Paints the item as a thumbnail item.</summary>
    [Description("Paints the item as a thumbnail item.")]
    public virtual void PaintThumbnailItem(PaintEventArgs e) {
      Rectangle itemRect = ItemRectangle;
      itemRect.Offset(Owner.DisplayRectangle.Location);
      if (itemRect.IntersectsWith(e.ClipRectangle)) {
        Color back = Owner.BackColor;
        Color fore = Owner.ForeColor;
        if (Selected) {
          if (Focused) {
            back = SystemColors.Highlight;
            fore = SystemColors.HighlightText;
          }
          else {
            back = SystemColors.Control;
            fore = SystemColors.ControlText;
          }
        }
        itemRect.Inflate(-2, -2);
        //
        // Draw the icon image.
        if (ItemImage != null && ItemImage.ThumbnailImage != null) {
          // Centers a 128 by 128 thumbnail. For a 136-wide item, 132 remain after the margin, so
          // the thumbnail starts 2 pixels in.
          Rectangle rect = new Rectangle(itemRect.Left + (itemRect.Width - 128) / 2, itemRect.Top, 128, 128);
          if (Owner.Enabled)
            e.Graphics.DrawImage(ItemImage.ThumbnailImage, rect);
          else
            ControlPaint.DrawImageDisabled(e.Graphics, ItemImage.ThumbnailImage, rect.X, rect.Y, back);
        }
        //
        // Draw the text string.
        StringFormat format = new StringFormat();
        try {
          format.Alignment = StringAlignment.Center;
          format.LineAlignment = StringAlignment.Center;
          format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
          format.Trimming = StringTrimming.EllipsisCharacter;
          Size size = e.Graphics.MeasureString(
            ItemText,
            Owner.Font,
            ItemRectangle.Width,
            format).ToSize();
          // Two lines at most here, matching RecalcThumbnailSize. The text starts 130 pixels down:
          // the thumbnail plus a 2-pixel gap.
          int height = e.Graphics.MeasureString("M", Owner.Font, 10000, format).ToSize().Height * 2;
          if (height > size.Height)
            height = size.Height;
          Rectangle textRect = new Rectangle(
            itemRect.Left + (itemRect.Width / 2 - (size.Width + 8) / 2),
            itemRect.Top + 130,
            size.Width + 8,
            height);
          if (Owner.Enabled) {
            using (Brush backBrush = new SolidBrush(back))
              e.Graphics.FillRectangle(backBrush, textRect);
            using (Brush foreBrush = new SolidBrush(fore)) {
              e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
              e.Graphics.DrawString(ItemText, Owner.Font, foreBrush, textRect, format);
            }
            if (Focused)
              ControlPaint.DrawFocusRectangle(e.Graphics, textRect, fore, back);
          }
          else
            ControlPaint.DrawStringDisabled(e.Graphics, ItemText, Owner.Font, back, textRect, format);
        }
        finally {
          format.Dispose();
        }
      }
    }

    /// <summary>Raise the PropertyChanged event.</summary>
    [Description("Raise the PropertyChanged event.")]
    protected void RaisePropertyChangedEvent(string propertyName) {
      PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
      OnPropertyChanged(e);
    }

    /// <summary>Raise the SelectedChanged event.</summary>
    [Description("Raise the SelectedChanged event.")]
    protected void RaiseSelectedChangedEvent() {
      // Listeners hear the change first. Then, if the item is now selected and the owner does not
      // already hold it, it becomes the owner's SelectedItem. Deselection leaves the owner's
      // SelectedItem unchanged.
      OnSelectedChanged(EventArgs.Empty);
      if (Selected && Owner.SelectedItem != this)
        Owner.SelectedItem = this;
    }

    /// <summary>Recalculates the size for an icon view item.</summary>
    [Description("Recalculates the size for an icon view item.")]
    protected virtual void RecalcIconSize() {
      // Measures against the owner's window handle. NoWrap with a 10000-pixel limit gives the
      // height of a single line.
      using (Graphics graphics = Graphics.FromHwnd(Owner.Handle)) {
        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
          SizeF size = graphics.MeasureString(ItemText, Owner.Font, 10000, format);
          int width = ItemIconWidth;
          // Height is the 32 icon + 4 + three text lines + 2. With a 13-pixel line this is 32 + 4
          // + 39 + 2 = 77, and the width is fixed at 80.
          int height = 32 + 4 + ((int)size.Height) * 3 + 2;
          // Only the size changes; the current location is kept.
          ItemRectangle = new Rectangle(ItemRectangle.Location, new Size(width, height));
        }
      }
    }

    /// <summary>Recalculates the size for a list view item.</summary>
    [Description("Recalculates the size for a list view item.")]
    protected virtual void RecalcListSize() {
      using (Graphics graphics = Graphics.FromHwnd(Owner.Handle)) {
        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
          SizeF size = graphics.MeasureString(ItemText, Owner.Font, 10000, format);
          // Width is the 16 image + 4 + text width + 8, so text 60 pixels wide gives 88. Height is
          // the line height, but never less than 18.
          int width = 16 + 4 + (int)size.Width + 8;
          int height = (int)size.Height > 18 ? (int)size.Height : 18;
          ItemRectangle = new Rectangle(ItemRectangle.Location, new Size(width, height));
        }
      }
    }

    /// <summary>Recalculates the size of the item.</summary>
    [Description("Recalculates the size of the item.")]
    public void RecalcSize() {
      switch (Owner.ViewType) {
      case LibraryListView.List:
        RecalcListSize();
        break;
      case LibraryListView.Icon:
        RecalcIconSize();
        break;
      case LibraryListView.Thumbnail:
        RecalcThumbnailSize();
        break;
      }
    }

    /// <summary>Recalculates the size for a thumbnail view item.</summary>
    [Description("Recalculates the size for a thumbnail view item.")]
    protected virtual void RecalcThumbnailSize() {
      using (Graphics graphics = Graphics.FromHwnd(Owner.Handle)) {
        using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)) {
          SizeF size = graphics.MeasureString(ItemText, Owner.Font, 10000, format);
          int width = ItemThumbnailWidth;
          // Height is the 128 thumbnail + 4 + two text lines + 2. With a 13-pixel line this is
          // 160, and the width is fixed at 136.
          int height = 128 + 4 + ((int)size.Height) * 2 + 2;
          ItemRectangle = new Rectangle(ItemRectangle.Location, new Size(width, height));
        }
      }
    }

    /// <summary>Unhooks from the image's events.</summary>
    [Description("Unhooks from the image's events.")]
    private void UnhookImage() {
      // Removing a freshly built delegate works because delegate removal matches on target and
      // method.
      if (ItemImage != null)
        itemImage.ImageChanged -= new System.EventHandler(this.imageImage_ImageChanged);
    }
    #endregion

    #region Public Instance Properties
    /// <summary>The down state of the item.</summary>
    [Description("The down state of the item.")]
    [Browsable(false), ReadOnly(true)]
    public bool Down {
      set {
        // The event is raised only when the flag actually changes, so setting the current value
        // again is silent. Down, DownByKey, Focused and Hot all follow this pattern.
        if (value && !Down) {
          itemState |= ItemState.Down;
          RaisePropertyChangedEvent("State");
        }
        else if (!value && Down) {
          itemState &= ~ItemState.Down;
          RaisePropertyChangedEvent("State");
        }
      }
      get {
        return (itemState & ItemState.Down) == ItemState.Down;
      }
    }

    /// <summary>The down by key state of the item.</summary>
    [Description("The down by key state of the item.")]
    [Browsable(false), ReadOnly(true)]
    public bool DownByKey {
      set {
        if (value && !DownByKey) {
          itemState |= ItemState.DownByKey;
          RaisePropertyChangedEvent("State");
        }
        else if (!value && DownByKey) {
          itemState &= ~ItemState.DownByKey;
          RaisePropertyChangedEvent("State");
        }
      }
      get {
        return (itemState & ItemState.DownByKey) == ItemState.DownByKey;
      }
    }

    /// <summary>The focused property for this item.</summary>
    [Description("The focused property for this item.")]
    [Browsable(false), ReadOnly(true)]
    public bool Focused {
      set {
        if (value && !Focused) {
          itemState |= ItemState.Focused;
          RaisePropertyChangedEvent("State");
        }
        else if (!value && Focused) {
          itemState &= ~ItemState.Focused;
          RaisePropertyChangedEvent("State");
        }
      }
      get {
        return (itemState & ItemState.Focused) == ItemState.Focused;
      }
    }

    /// <summary>The hot state of the item.</summary>
    [Description("The hot state of the item.")]
    [Browsable(false), ReadOnly(true)]
    public bool Hot {
      set {
        if (value && !Hot) {
          itemState |= ItemState.Hot;
          RaisePropertyChangedEvent("State");
        }
        else if (!value && Hot) {
          itemState &= ~ItemState.Hot;
          RaisePropertyChangedEvent("State");
        }
      }
      get {
        return (itemState & ItemState.Hot) == ItemState.Hot;
      }
    }

    /// <summary>The item triple resolution image for this item.</summary>
    [Description("The item triple resolution image for this item.")]
    public TripleResolutionImage ItemImage {
      set {
        // UnhookImage reads ItemImage, so it must run before the field is replaced; otherwise the
        // old image would keep forwarding its changes to this item.
        if (value != ItemImage) {
          UnhookImage();
          itemImage = value;
          HookImage();
          RaisePropertyChangedEvent("ItemImage");
        }
      }
      get {
        return itemImage;
      }
    }

    /// <summary>The Rectangle for this item.</summary>
    [Description("The Rectangle for this item.")]
    [Browsable(false), ReadOnly(true)]
    public Rectangle ItemRectangle {
      // Raises no event and causes no repaint. The Recalc methods replace only its size.
      set { itemRectangle = value; }
      get { return itemRectangle; }
    }

    /// <summary>The text for this item.</summary>
    [Description("The text for this item.")]
    public string ItemText {
      set {
        // Raises PropertyChanged even when the value is unchanged. It does not resize the item;
        // RecalcSize must be called for that.
        itemText = value;
        RaisePropertyChangedEvent("ItemText");
      }
      get {
        return itemText;
      }
    }

    [Description("The tooltip text for this item.")]
    public string ItemToolTip {
      set {
        itemToolTip = value;
        RaisePropertyChangedEvent("ItemToolTip");
      }
      get {
        return itemToolTip;
      }
    }

    /// <summary>The LibraryListControl that owns this option item.</summary>
    [Description("The LibraryListControl that owns this option item.")]
    [Browsable(false), ReadOnly(true)]
    public LibraryListControl Owner {
      // A plain assignment with no event. Painting, sizing and selection all dereference Owner.
      set {
        owner = value;
      }
      get {
        return owner;
      }
    }

    /// <summary>The selected property for this item.</summary>
    [Description("The selected property for this item.")]
    [Browsable(false), ReadOnly(true)]
    public bool Selected {
      set {
        // Unlike the other state flags, a change here raises SelectedChanged, not PropertyChanged
        // "State".
        if (value && !Selected) {
          itemState |= ItemState.Selected;
          RaiseSelectedChangedEvent();
        }
        else if (!value && Selected) {
          itemState &= ~ItemState.Selected;
          RaiseSelectedChangedEvent();
        }
      }
      get {
        return (itemState & ItemState.Selected) == ItemState.Selected;
      }
    }
    #endregion
  }
}
