using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.ToolBox.Utility;

namespace IxdaLio.ToolBox.LibraryList
{
    /// <summary>
    /// Libray List Item class.
    /// </summary>
    [ToolboxItem(true)]
    [Description("Library List Item class.")]
    [DefaultProperty("ItemText")]
    public class LibraryListItem
    {
        #region Constant
        /// <summary>
        /// Icon view cells are this fixed width regardless of text length. After the 2 px inset on
        /// each side, 76 px remain, so the 32 px icon starts 22 px in: (76 - 32) / 2.
        /// </summary>
        [Description("The width of an item in icon view mode.")]
        public const int ItemIconWidth = 80;
        /// <summary>
        /// Thumbnail cells are this fixed width. After the 2 px inset, 132 px remain, so the 128 px
        /// thumbnail starts 2 px in: (132 - 128) / 2.
        /// </summary>
        [Description("The width of an item in thumbnail view mode.")]
        public const int ItemThumbnailWidth = 136;
        #endregion // Constant
        #region Member Variable
        [Description("The image for this item.")]
        private TripleResolutionImage itemImage;
        [Description("The rectangle for this item.")]
        private Rectangle itemRectangle;
        [Description("The current item state.")]
        private ItemState itemState;
        [Description("The text for this item.")]
        private string itemText;
        [Description("The tooltip text for this item.")]
        private string itemToolTip;
        /// <summary>
        /// The paint and size methods dereference this without a null check, so it must be assigned
        /// before any of them run.
        /// </summary>
        [Description("The library list control that owns this option item.")]
        private LibraryListControl owner;
        #endregion // Member Variable
        #region Event
        #region PropertyChanged
        [Description("The PropertyChanged event, raised when a property of the list item is changed. .")]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // PropertyChanged
        #region SelectedChanged
        [Description("The SelectedChanged event.")]
        public event EventHandler SelectedChanged;
        #endregion // SelectedChanged
        #endregion // Event
        #region Constructor
        #region LibraryListItem
        [Description("Constructor.")]
        public LibraryListItem()
        {
            // Initialize the members
            this.itemRectangle = Rectangle.Empty;
            this.itemText = "";
            this.itemToolTip = "";
            // Every constructor starts with a non-null image, so HookImage subscribes unless a
            // caller supplies null.
            this.itemImage = new TripleResolutionImage();
            // Hook from our own image
            this.HookImage();
        }
        #endregion // LibraryListItem
        #region LibraryListItem
        [Description("Constructor.")]
        public LibraryListItem(string text)
        {
            // Initialize the members
            this.itemRectangle = Rectangle.Empty;
            this.itemText = "";
            this.itemToolTip = "";
            this.itemImage = new TripleResolutionImage();
            // Set th text
            this.itemText = text;
            // Hook from our own image
            this.HookImage();
        }
        #endregion // LibraryListItem
        #region LibraryListItem
        [Description("Constructor.")]
        public LibraryListItem(string text, TripleResolutionImage itemImage)
        {
            // Initialize the members
            this.itemRectangle = Rectangle.Empty;
            this.itemText = "";
            this.itemToolTip = "";
            this.itemImage = new TripleResolutionImage();
            // Set the text and image
            this.itemText = text;
            // The supplied image replaces the default and may be null. In that case nothing is
            // hooked and painting skips the image.
            this.itemImage = itemImage;
            // Hook from our own image
            this.HookImage();
        }
        #endregion // LibraryListItem
        #endregion // Constructor
        #region Event Handling
        #region HookImage
        [Description("Hooks from the image's events.")]
        private void HookImage()
        {
            if (this.ItemImage != null)
            {
                // The handler forwards image changes as an ItemImage PropertyChanged. UnhookImage
                // removes the same target and method, so the delegates compare equal.
                this.itemImage.ImageChanged += new EventHandler(this.imageImage_ImageChanged);
            }
        }
        #endregion // HookImage
        #region imageImage_ImageChanged
        [Description("Handles the ImageChanged event from the item image.")]
        private void imageImage_ImageChanged(object sender, EventArgs e)
        {
            // Raise the property changed event
            this.RaisePropertyChangedEvent("ItemImage");
        }
        #endregion  // imageImage_ImageChanged
        #region OnPropertyChanged
        [Description("Internal handling of the PropertyChanged event.")]
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The delegate is null when nothing is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
        #endregion // OnPropertyChanged
        #region OnSelectedChanged
        [Description("Internal handling of the SelectedChanged event.")]
        protected virtual void OnSelectedChanged(EventArgs e)
        {
            if (this.SelectedChanged != null)
            {
                this.SelectedChanged(this, e);
            }
        }
        #endregion // OnSelectedChanged
        #endregion // Event Handling
        #region Method
        #region PaintIconItem
        [Description("Paints the item as a icon item.")]
        public virtual void PaintIconItem(PaintEventArgs e)
        {
            // Translate the item rectangle to client rectangle
            Rectangle rc = this.ItemRectangle;
            // ItemRectangle is relative to the owner's DisplayRectangle origin. Offsetting by that
            // location gives client coordinates, which the clip test and all drawing below use.
            rc.Offset(this.Owner.DisplayRectangle.Location);
            // Check if the rectangle intersects with the cluip rectangle
            if (rc.IntersectsWith(e.ClipRectangle) == true)
            {
                // Get the back color and the fore color
                Color backColor = this.Owner.BackColor;
                // Unselected items use the owner's colors. Selected items use highlight colors
                // when focused and control colors otherwise. Hot and Down do not change the
                // colors.
                Color foreColor = this.Owner.ForeColor;
                // Check if the item is selected
                if (this.Selected == true)
                {
                    // Check if the item is focused
                    if (this.Focused == true)
                    {
                        // Set the colors
                        backColor = SystemColors.Highlight;
                        foreColor = SystemColors.HighlightText;
                    }
                    else
                    {
                        // Set the colors
                        backColor = SystemColors.Control;
                        foreColor = SystemColors.ControlText;
                    }
                }
                // Deflate the rectangle
                rc.Inflate(-2, -2);
            #region Paint the icon
                // Check if we have an image
                if ((this.ItemImage != null) &&
                    (this.ItemImage.IconImage != null))
                {
                    // Calc the image draw rectangle
                    Rectangle imageRc = new Rectangle(rc.Left + (rc.Width - 32) / 2,
                                                      rc.Top,
                                                      32,
                                                      32);
                    // Draw the image (either enabled or disabled version)
                    if (this.Owner.Enabled == true)
                    {
                        // The icon is stretched into a 32 x 32 box. The box is centered
                        // horizontally and sits at the top of the inset rectangle.
                        e.Graphics.DrawImage(this.ItemImage.IconImage, imageRc);
                    }
                    else
                    {
                        // This overload takes only a location, so the disabled icon is drawn at
                        // its own size and is not scaled to the 32 px box.
                        ControlPaint.DrawImageDisabled(e.Graphics,
                                                       this.ItemImage.IconImage,
                                                       imageRc.X,
                                                       imageRc.Y,
                                                       backColor);
                    }
                }
            #endregion // Paint the icon
            #region Text measurement
                // Create a string format
                using (StringFormat stringFormat = new StringFormat())
                {
                    // Set the string format properties
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    // With Hide, an '&' in the item text is treated as a hotkey prefix and is not
                    // shown, and no underline is drawn.
                    stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
                    // Lines longer than the box end in an ellipsis. The box height is capped at
                    // three heights of "M". For example, with "M" 15 px high the cap is 45; text
                    // that wraps to 30 px keeps 30. The box is the measured width plus 8, centered
                    // horizontally.
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    // Measure the text size
                    Size textSize = e.Graphics.MeasureString(this.ItemText,
                                                             this.Owner.Font,
                                                             this.ItemRectangle.Width,
                                                             stringFormat).ToSize();
                    // Calc the text height
                    int textHeight = e.Graphics.MeasureString("M", this.Owner.Font, 10000, stringFormat).ToSize().Height * 3;
                    // Check if the item text fit in three or less lines
                    if (textHeight > textSize.Height)
                    {
                        // Use the calculated text size
                        textHeight = textSize.Height;
                    }
                    // Translate the text to a text rectangle
                    Rectangle textRc = new Rectangle(rc.Left + ((rc.Width / 2) - (textSize.Width + 8) / 2),
                                                     rc.Top + 34,
                                                     textSize.Width + 8,
                                                     textHeight);
            #endregion // Text measurement
                    // Check to paint it enabled or disabled
                    if (this.Owner.Enabled == true)
                    {
                        // Just fill the rectangle
                        using (Brush backBrush = new SolidBrush(backColor))
                        {
                            // Only the text box is filled, so the selection color never covers the
                            // icon area.
                            e.Graphics.FillRectangle(backBrush, textRc);
                        }
                        // Draw the text
                        using (Brush foreBrush = new SolidBrush(foreColor))
                        {
                            // This hint is set on the shared paint Graphics, so it stays in effect
                            // for items drawn after this one in the same paint pass.
                            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                            e.Graphics.DrawString(this.ItemText, this.Owner.Font, foreBrush, textRc, stringFormat);
                        }
                        // Check if the item has the focus
                        if (this.Focused == true)
                        {
                            // Draw the focus rectangle
                            ControlPaint.DrawFocusRectangle(e.Graphics, textRc, foreColor, backColor);
                        }
                    }
                    else
                    {
                        // Draw the disabled string
                        ControlPaint.DrawStringDisabled(e.Graphics, this.ItemText, this.Owner.Font, backColor, textRc, stringFormat);
                    }
                }
            }
        }
        #endregion // PaintIconItem
        #region PaintItem
        /// <summary>
        /// View types other than the three listed paint nothing.
        /// </summary>
        [Description("Paints the list item.")]
        public void PaintItem(PaintEventArgs e)
        {
            // Check the view type
            switch (this.Owner.ViewType)
            {
                    // List view
                case LibraryListView.List:
                    this.PaintListItem(e);
                    break;
                    // Icon view
                case LibraryListView.Icon:
                    this.PaintIconItem(e);
                    break;
                    // Thumbnail view
                case LibraryListView.Thumbnail:
                    this.PaintThumbnailItem(e);
                    break;
            }
        }
        #endregion // PaintItem
        #region PaintListItem
        [Description("Paints the item as a list item.")]
        public virtual void PaintListItem(PaintEventArgs e)
        {
            // Translate the item rectangle to client rectangle
            Rectangle rc = this.ItemRectangle;
            rc.Offset(this.Owner.DisplayRectangle.Location);
            // Check if the rectangle intersects with the cluip rectangle
            if (rc.IntersectsWith(e.ClipRectangle) == true)
            {
                // Get the back color and the fore color
                Color backColor = this.Owner.BackColor;
                Color foreColor = this.Owner.ForeColor;
                // Check if the item is selected
                if (this.Selected == true)
                {
                    // Check if the item is focused
                    if (this.Focused == true)
                    {
                        // Set the colors
                        backColor = SystemColors.Highlight;
                        foreColor = SystemColors.HighlightText;
                    }
                    else
                    {
                        // Set the colors
                        backColor = SystemColors.Control;
                        foreColor = SystemColors.ControlText;
                    }
                }
                // Deflate the rectangle
                rc.Inflate(-2, -2);
            #region Paint the icon
                // Check if we have an image
                if ((this.ItemImage != null) &&
                    (this.ItemImage.ListImage != null))
                {
                    // Calc the image draw rectangle
                    Rectangle imageRc = new Rectangle(rc.Left,
                                                      rc.Top + (rc.Height - 16) / 2,
                                                      16,
                                                      16);
                    // Draw the image (either enabled or disabled version)
                    if (this.Owner.Enabled == true)
                    {
                        // The list image is stretched into a 16 x 16 box at the left edge and
                        // centered vertically.
                        e.Graphics.DrawImage(this.ItemImage.ListImage, imageRc);
                    }
                    else
                    {
                        ControlPaint.DrawImageDisabled(e.Graphics,
                                                       this.ItemImage.ListImage,
                                                       imageRc.X,
                                                       imageRc.Y,
                                                       this.Owner.BackColor);
                    }
                }
            #endregion // Paint the icon
            #region Text measurement
                // Create a string format with no wrapping
                using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // Set the string format properties
                    stringFormat.Alignment = StringAlignment.Near;
                    // A single line, left aligned and vertically centered. The text starts 18 px
                    // in, past the 16 px image and a 2 px gap.
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
                    // Translate the text to a text rectangle
                    Rectangle textRc = new Rectangle(rc.Left + 18,
                                                     rc.Top,
                                                     rc.Width - 18,
                                                     rc.Height);
            #endregion // Text measurement
                    // Check to paint it enabled or disabled
                    if (this.Owner.Enabled == true)
                    {
                        // Just fill the rectangle
                        using (Brush backBrush = new SolidBrush(backColor))
                        {
                            e.Graphics.FillRectangle(backBrush, textRc);
                        }
                        // Draw the text
                        using (Brush foreBrush = new SolidBrush(foreColor))
                        {
                            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                            e.Graphics.DrawString(this.ItemText, this.Owner.Font, foreBrush, textRc, stringFormat);
                        }
                        // Check if the item has the focus
                        if (this.Focused == true)
                        {
                            // Draw the focus rectangle
                            ControlPaint.DrawFocusRectangle(e.Graphics, textRc, foreColor, backColor);
                        }
                    }
                    else
                    {
                        // Draw the disabled string
                        ControlPaint.DrawStringDisabled(e.Graphics, this.ItemText, this.Owner.Font, backColor, textRc, stringFormat);
                    }
                }
            }
        }
        #endregion // PaintListItem
        #region PaintThumbnailItem
        [Description("Paints the item as a thumbnail item.")]
        public virtual void PaintThumbnailItem(PaintEventArgs e)
        {
            // Translate the item rectangle to client rectangle
            Rectangle rc = this.ItemRectangle;
            rc.Offset(this.Owner.DisplayRectangle.Location);
            // Check if the rectangle intersects with the cluip rectangle
            if (rc.IntersectsWith(e.ClipRectangle) == true)
            {
                // Get the back color and the fore color
                Color backColor = this.Owner.BackColor;
                Color foreColor = this.Owner.ForeColor;
                // Check if the item is selected
                if (this.Selected == true)
                {
                    // Check if the item is focused
                    if (this.Focused == true)
                    {
                        // Set the colors
                        backColor = SystemColors.Highlight;
                        foreColor = SystemColors.HighlightText;
                    }
                    else
                    {
                        // Set the colors
                        backColor = SystemColors.Control;
                        foreColor = SystemColors.ControlText;
                    }
                }
                // Deflate the rectangle
                rc.Inflate(-2, -2);
            #region Paint the icon
                // Check if we have an image
                if ((this.ItemImage != null) &&
                    (this.ItemImage.ThumbnailImage != null))
                {
                    // Calc the image draw rectangle
                    Rectangle imageRc = new Rectangle(rc.Left + (rc.Width - 128) / 2,
                                                      rc.Top,
                                                      128,
                                                      128);
                    // Draw the image (either enabled or disabled version)
                    if (this.Owner.Enabled == true)
                    {
                        e.Graphics.DrawImage(this.ItemImage.ThumbnailImage, imageRc);
                    }
                    else
                    {
                        ControlPaint.DrawImageDisabled(e.Graphics,
                                                       this.ItemImage.ThumbnailImage,
                                                       imageRc.X,
                                                       imageRc.Y,
                                                       backColor);
                    }
                }
            #endregion // Paint the icon
            #region Text measurement
                // Create a string format
                using (StringFormat stringFormat = new StringFormat())
                {
                    // Set the string format properties
                    stringFormat.Alignment = StringAlignment.Center;
                    // Same layout as the icon view, but the height is capped at two lines. The
                    // text box starts 130 px below the inset top, under the 128 px thumbnail.
                    stringFormat.LineAlignment = StringAlignment.Center;
                    stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    // Measure the text size
                    Size textSize = e.Graphics.MeasureString(this.ItemText,
                                                             this.Owner.Font,
                                                             this.ItemRectangle.Width,
                                                             stringFormat).ToSize();
                    // Calc the text height
                    int textHeight = e.Graphics.MeasureString("M", this.Owner.Font, 10000, stringFormat).ToSize().Height * 2;
                    // Check if the item text fit in two or less lines
                    if (textHeight > textSize.Height)
                    {
                        // Use the calculated text size
                        textHeight = textSize.Height;
                    }
                    // Translate the text to a text rectangle
                    Rectangle textRc = new Rectangle(rc.Left + ((rc.Width / 2) - (textSize.Width + 8) / 2),
                                                     rc.Top + 130,
                                                     textSize.Width + 8,
                                                     textHeight);
            #endregion // Text measurement
                    // Check to paint it enabled or disabled
                    if (this.Owner.Enabled == true)
                    {
                        // Just fill the rectangle
                        using (Brush backBrush = new SolidBrush(backColor))
                        {
                            e.Graphics.FillRectangle(backBrush, textRc);
                        }
                        // Draw the text
                        using (Brush foreBrush = new SolidBrush(foreColor))
                        {
                            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                            e.Graphics.DrawString(this.ItemText, this.Owner.Font, foreBrush, textRc, stringFormat);
                        }
                        // Check if the item has the focus
                        if (this.Focused == true)
                        {
                            // Draw the focus rectangle
                            ControlPaint.DrawFocusRectangle(e.Graphics, textRc, foreColor, backColor);
                        }
                    }
                    else
                    {
                        // Draw the disabled string
                        ControlPaint.DrawStringDisabled(e.Graphics, this.ItemText, this.Owner.Font, backColor, textRc, stringFormat);
                    }
                }
            }
        }
        #endregion // PaintThumbnailItem
        #region RaisePropertyChangedEvent
        [Description("Raise the PropertyChanged event.")]
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            // Create the event argument
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            // Raise the event
            OnPropertyChanged(e);
        }
        #endregion // RaisePropertyChangedEvent
        #region RaiseSelectedChangedEvent
        /// <summary>
        /// Listeners are notified first. Only a selection, never a deselection, is pushed into the
        /// owner. The identity check skips the assignment when the owner already points at this
        /// item.
        /// </summary>
        [Description("Raise the SelectedChanged event.")]
        protected void RaiseSelectedChangedEvent()
        {
            // Raise the event
            this.OnSelectedChanged(EventArgs.Empty);
            // Check if we are selected
            if ((this.Selected == true) &&
                (this.Owner.SelectedItem != this))
            {
                // Set the owner selected item to us
                this.Owner.SelectedItem = this;
            }
        }
        #endregion // RaiseSelectedChangedEvent
        #region RecalcIconSize
        /// <summary>
        /// Reading Owner.Handle creates the owner's window handle if it does not exist yet.
        /// </summary>
        [Description("Recalculates the size for an icon view item.")]
        protected virtual void RecalcIconSize()
        {
            // Create a graphics context
            using (Graphics graphics = Graphics.FromHwnd(this.Owner.Handle))
            {
                // Create a string format with no wrapping
                using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // Measure the text size
                    SizeF textSize = graphics.MeasureString(this.ItemText, this.Owner.Font, 10000, stringFormat);
                    // Calc the width and the height
                    int width = LibraryListItem.ItemIconWidth;
                    // Fixed part is 36: a 2 px inset, the 32 px icon and a 2 px gap. This matches
                    // the text top at rc.Top + 34. Room is then kept for three text lines plus a 2
                    // px bottom inset. A NoWrap measure gives one line's height, so 15 px lines
                    // give 36 + 45 + 2 = 83.
                    int height = 36 + ((int)textSize.Height * 3) + 2;
                    // Set the item rectangle size
                    this.ItemRectangle = new Rectangle(this.ItemRectangle.Location, new Size(width, height));
                }
            }
        }
        #endregion // RecalcIconSize
        #region RecalcListSize
        [Description("Recalculates the size for a list view item.")]
        protected virtual void RecalcListSize()
        {
            // Create a graphics context
            using (Graphics graphics = Graphics.FromHwnd(this.Owner.Handle))
            {
                // Create a string format with no wrapping
                using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // Measure the text size
                    SizeF textSize = graphics.MeasureString(this.ItemText, this.Owner.Font, 10000, stringFormat);
                    // Calc the width and the height
                    int width = 20 + (int)textSize.Width + 8;
                    // Width is 20 (2 px inset plus the 18 px text offset), then the one-line text
                    // width, then 8 px of padding. Height never drops below 18. For example, text
                    // 15 px high gives 18, and text 20 px high gives 20.
                    int height = ((int)textSize.Height > 18) ? (int)textSize.Height : 18;
                    // Set the item rectangle size
                    this.ItemRectangle = new Rectangle(this.ItemRectangle.Location, new Size(width, height));
                }
            }
        }
        #endregion // RecalcListSize
        #region RecalcSize
        /// <summary>
        /// Only the size changes. The location stays as it was, and the ItemRectangle setter raises
        /// no event. View types other than the three listed leave the rectangle unchanged.
        /// </summary>
        [Description("Recalculates the size of the item.")]
        public void RecalcSize()
        {
            // Check the view type
            switch (this.Owner.ViewType)
            {
                    // List view
                case LibraryListView.List:
                    this.RecalcListSize();
                    break;
                    // Icon view
                case LibraryListView.Icon:
                    this.RecalcIconSize();
                    break;
                    // Thumbnail view
                case LibraryListView.Thumbnail:
                    this.RecalcThumbnailSize();
                    break;
            }
        }
        #endregion // RecalcSize
        #region RecalcThumbnailSize
        [Description("Recalculates the size for a thumbnail view item.")]
        protected virtual void RecalcThumbnailSize()
        {
            // Create a graphics context
            using (Graphics graphics = Graphics.FromHwnd(this.Owner.Handle))
            {
                // Create a string format with no wrapping
                using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap))
                {
                    // Measure the text size
                    SizeF textSize = graphics.MeasureString(this.ItemText, this.Owner.Font, 10000, stringFormat);
                    // Calc the width and the height
                    int width = LibraryListItem.ItemThumbnailWidth;
                    // Fixed part is 132: a 2 px inset, the 128 px thumbnail and a 2 px gap. This
                    // matches the text top at rc.Top + 130. Room is then kept for two text lines
                    // plus a 2 px bottom inset. With 15 px lines that is 132 + 30 + 2 = 164.
                    int height = 132 + ((int)textSize.Height * 2) + 2;
                    // Set the item rectangle size
                    this.ItemRectangle = new Rectangle(this.ItemRectangle.Location, new Size(width, height));
                }
            }
        }
        #endregion // RecalcThumbnailSize
        #region UnhookImage
        [Description("Unhooks from the image's events.")]
        private void UnhookImage()
        {
            if (this.ItemImage != null)
            {
                // A fresh delegate for the same target and method equals the one added, so this
                // removes the earlier subscription.
                this.itemImage.ImageChanged -= new EventHandler(this.imageImage_ImageChanged);
            }
        }
        #endregion  // UnhookImage
        #endregion // Method
        #region Property
        #region Down
        [ReadOnly(true)]
        [Browsable(false)]
        [Description("The down state of the item.")]
        public bool Down
        {
            get
            {
                // Return the down state, based on the item state
                return (this.itemState & ItemState.Down) == ItemState.Down;
            }
            // Assigning the current value does nothing. A real change raises PropertyChanged with
            // the name "State", not "Down".
            set
            {
                // Check for setting item state
                if ((value == true) &&
                    (this.Down == false))
                {
                    this.itemState |= ItemState.Down;
                    this.RaisePropertyChangedEvent("State");
                }
                else
                    // Check for clearing the item state
                    if ((value == false) &&
                        (this.Down == true))
                {
                    this.itemState &= ~ItemState.Down;
                    this.RaisePropertyChangedEvent("State");
                }
            }
        }
        #endregion // Down
        #region DownByKey
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("The down by key state of the item.")]
        public bool DownByKey
        {
            get
            {
                // Return the down by key state, based on the item state
                return (this.itemState & ItemState.DownByKey) == ItemState.DownByKey;
            }
            // Assigning the current value does nothing. A real change raises PropertyChanged with
            // the name "State".
            set
            {
                // Check for setting item state
                if ((value == true) &&
                    (this.DownByKey == false))
                {
                    this.itemState |= ItemState.DownByKey;
                    this.RaisePropertyChangedEvent("State");
                }
                else
                    // Check for clearing the item state
                    if ((value == false) &&
                        (this.DownByKey == true))
                {
                    this.itemState &= ~ItemState.DownByKey;
                    this.RaisePropertyChangedEvent("State");
                }
            }
        }
        #endregion // DownByKey
        #region Focused
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("The focused property for this item.")]
        public bool Focused
        {
            get
            {
                // Return the focused state, based on the item state
                return (this.itemState & ItemState.Focused) == ItemState.Focused;
            }
            // Assigning the current value does nothing. A real change raises PropertyChanged with
            // the name "State".
            set
            {
                // Check for setting item state
                if ((value == true) &&
                    (this.Focused == false))
                {
                    this.itemState |= ItemState.Focused;
                    this.RaisePropertyChangedEvent("State");
                }
                else
                    // Check for clearing the item state
                    if ((value == false) &&
                        (this.Focused == true))
                {
                    this.itemState &= ~ItemState.Focused;
                    this.RaisePropertyChangedEvent("State");
                }
            }
        }
        #endregion // Focused
        #region Hot
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("The hot state of the item.")]
        public bool Hot
        {
            get
            {
                // Return the hot state, based on the item state
                return (this.itemState & ItemState.Hot) == ItemState.Hot;
            }
            // Assigning the current value does nothing. A real change raises PropertyChanged with
            // the name "State".
            set
            {
                // Check for setting item state
                if ((value == true) &&
                    (this.Hot == false))
                {
                    this.itemState |= ItemState.Hot;
                    this.RaisePropertyChangedEvent("State");
                }
                else
                    // Check for clearing the item state
                    if ((value == false) &&
                        (this.Hot == true))
                {
                    this.itemState &= ~ItemState.Hot;
                    this.RaisePropertyChangedEvent("State");
                }
            }
        }
        #endregion // Hot
        #region ItemImage
        [Description("The item triple resolution image for this item.")]
        public TripleResolutionImage ItemImage
        {
            get
            {
                // Return the image
                return this.itemImage;
            }
            // References are compared, not contents. The old image is unhooked before the swap so
            // it stops raising on this item. Null is accepted.
            set
            {
                // Check if the the image is changed
                if (value != this.ItemImage)
                {
                    // Unhook from our old image
                    this.UnhookImage();
                    // Set the image
                    this.itemImage = value;
                    // Hook from our image
                    this.HookImage();
                    // Raise the property changed event
                    this.RaisePropertyChangedEvent("ItemImage");
                }
            }
        }
        #endregion // ItemImage
        #region ItemRectangle
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("The Rectangle for this item.")]
        public Rectangle ItemRectangle
        {
            get
            {
                // Return the item rectangle
                return this.itemRectangle;
            }
            set
            {
                // Set the item rectangle
                // This is used by the owner and does not
                // warrent a property changed event.
                this.itemRectangle = value;
            }
        }
        #endregion // ItemRectangle
        #region ItemText
        [Description("The text for this item.")]
        public string ItemText
        {
            get
            {
                // Return the item text
                return this.itemText;
            }
            // PropertyChanged is raised on every assignment, even when the value is unchanged.
            set
            {
                // Set the item text
                this.itemText = value;
                // Raise the property changed event
                this.RaisePropertyChangedEvent("ItemText");
            }
        }
        #endregion // ItemText
        #region ItemToolTip
        [Description("The tooltip text for this item.")]
        public string ItemToolTip
        {
            get
            {
                // Return the item tooltip
                return this.itemToolTip;
            }
            // PropertyChanged is raised on every assignment, even when the value is unchanged.
            set
            {
                // Set the item tooltip
                this.itemToolTip = value;
                // Raise the property changed event
                this.RaisePropertyChangedEvent("ItemToolTip");
            }
        }
        #endregion // ItemToolTip
        #region Owner
        [ReadOnly(true)]
        [Browsable(false)]
        [Description("The LibraryListControl that owns this option item.")]
        public LibraryListControl Owner
        {
            get
            {
                // Return the owner
                return this.owner;
            }
            // Reassigning the owner raises no event.
            set
            {
                // Set the owner
                this.owner = value;
            }
        }
        #endregion // Owner
        #region Selected
        [Browsable(false)]
        [ReadOnly(true)]
        [Description("The selected property for this item.")]
        public bool Selected
        {
            get
            {
                // Return the selected state, based on the item state
                return (this.itemState & ItemState.Selected) == ItemState.Selected;
            }
            // Assigning the current value does nothing. A real change raises SelectedChanged, not
            // PropertyChanged.
            set
            {
                // Check for setting item state
                if ((value == true) &&
                    (this.Selected == false))
                {
                    this.itemState |= ItemState.Selected;
                    this.RaiseSelectedChangedEvent();
                }
                else
                    // Check for clearing the item state
                    if ((value == false) &&
                        (this.Selected == true))
                {
                    this.itemState &= ~ItemState.Selected;
                    this.RaiseSelectedChangedEvent();
                }
            }
        }
        #endregion // Selected
        #region ItemState
        /// <summary>
        /// Each flag is a distinct bit, so any combination can be held at once. The getters test
        /// each bit with a mask.
        /// </summary>
        [Flags]
        [Description("The item state enumeration.")]
        protected enum ItemState
        {
            [Description("The item state flag for the item being down.")]
            Down = 0x01,
            [Description("The item state flag for the item being down by key.")]
            DownByKey = 0x10,
            [Description("The item state flag for the item being selected.")]
            Focused = 0x04,
            [Description("The item state flag for the item being hot.")]
            Hot = 0x08,
            [Description("The item state flag for the item being selected.")]
            Selected = 0x02,
        }
        #endregion // ItemState
        #endregion // Property
    }
}
