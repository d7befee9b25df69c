namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Thumbnail List View Item class: one item of a ThumbnailListView, showing its image and
    /// text laid out for the owner's view type.
    /// </summary>
    [ToolboxItem(false)]
    [Description("Thumbnail List View Item class.")]
    public abstract class ThumbnailListViewItem : IDisposable
    {
        [Description("The padding around the image and the text.")]
        private const int Padding = 4;

        [Description("The focused flag.")]
        private bool focused;

        [Description("The rectangle of the item in the owner, unscrolled.")]
        private Rectangle itemRectangle = Rectangle.Empty;

        [Description("The list view that owns this item.")]
        private ThumbnailListView owner;

        [Description("The selected flag.")]
        private bool selected;

        /// <summary> The PropertyChanged event; "State" for selection and focus changes. </summary>
        [Description("The PropertyChanged event.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> Raises the PropertyChanged event. </summary>
        [Description("Raises the PropertyChanged event.")]
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary> Clean up any resources being used. </summary>
        [Description("Clean up any resources being used.")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary> Clean up any resources being used. </summary>
        [Description("Clean up any resources being used.")]
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary> Whether the view shows the image to the left of the text. </summary>
        private bool TextBesideImage
        {
            get
            {
                switch (this.owner.ViewType)
                {
                    case ThumbnailViewType.List:
                    case ThumbnailViewType.SingleColumnList:
                    case ThumbnailViewType.Tile:
                    case ThumbnailViewType.SingleColumnTile:
                        return true;
                }
                return false;
            }
        }

        /// <summary> Recalculates the size of the item for the owner's view type. </summary>
        [Description("Recalculates the size of the item.")]
        public virtual void RecalcSize(Graphics graphics)
        {
            Image image = this.Image;
            Size imageSize = (image == null) ? new Size(16, 16) : image.Size;
            Size textSize = Size.Ceiling(graphics.MeasureString(this.Text == null ? string.Empty : this.Text, this.owner.Font));
            Size size;
            if (this.TextBesideImage)
            {
                size = new Size(imageSize.Width + textSize.Width + 3 * Padding,
                    Math.Max(imageSize.Height, textSize.Height) + 2 * Padding);
            }
            else
            {
                size = new Size(Math.Max(imageSize.Width, textSize.Width) + 2 * Padding,
                    imageSize.Height + textSize.Height + 3 * Padding);
            }
            this.itemRectangle = new Rectangle(this.itemRectangle.Location, size);
        }

        /// <summary> Paints the item. </summary>
        [Description("Paints the item.")]
        public virtual void PaintItem(PaintEventArgs e)
        {
            Rectangle bounds = this.itemRectangle;
            bounds.Offset(this.owner.DisplayRectangle.Location);
            if (!bounds.IntersectsWith(e.ClipRectangle))
            {
                return;
            }

            Color textColor = this.owner.ForeColor;
            if (this.selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                textColor = SystemColors.HighlightText;
            }

            Image image = this.Image;
            Size imageSize = (image == null) ? new Size(16, 16) : image.Size;
            Rectangle imageRectangle;
            Rectangle textRectangle;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            if (this.TextBesideImage)
            {
                imageRectangle = new Rectangle(bounds.X + Padding, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                textRectangle = new Rectangle(imageRectangle.Right + Padding, bounds.Y, bounds.Right - imageRectangle.Right - Padding, bounds.Height);
            }
            else
            {
                imageRectangle = new Rectangle(bounds.X + (bounds.Width - imageSize.Width) / 2, bounds.Y + Padding, imageSize.Width, imageSize.Height);
                textRectangle = new Rectangle(bounds.X, imageRectangle.Bottom + Padding, bounds.Width, bounds.Bottom - imageRectangle.Bottom - Padding);
                format.Alignment = StringAlignment.Center;
            }

            if (image != null)
            {
                e.Graphics.DrawImage(image, imageRectangle);
            }
            using (Brush brush = new SolidBrush(textColor))
            {
                e.Graphics.DrawString(this.Text, this.owner.Font, brush, textRectangle, format);
            }
            format.Dispose();

            if (this.focused && this.owner.Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, bounds);
            }
        }

        /// <summary> The focused flag. </summary>
        [Description("The focused flag.")]
        [Browsable(false)]
        public bool Focused
        {
            get { return this.focused; }
            set
            {
                if (value != this.focused)
                {
                    this.focused = value;
                    this.RaisePropertyChangedEvent("State");
                }
            }
        }

        /// <summary> The image for this thumbnail view item. </summary>
        [Description("The image for this thumbnail view item.")]
        public abstract Image Image { get; }

        /// <summary> The rectangle of the item in the owner, unscrolled. </summary>
        [Description("The rectangle of the item.")]
        [Browsable(false)]
        public Rectangle ItemRectangle
        {
            get { return this.itemRectangle; }
            set { this.itemRectangle = value; }
        }

        /// <summary> The tooltip text for this thumbnail view item. </summary>
        [Description("The tooltip text for this thumbnail view item.")]
        public abstract string ItemTip { get; }

        /// <summary> The list view that owns this item. </summary>
        [Description("The list view that owns this item.")]
        [Browsable(false)]
        public ThumbnailListView Owner
        {
            get { return this.owner; }
            internal set { this.owner = value; }
        }

        /// <summary> The selected flag. </summary>
        [Description("The selected flag.")]
        [Browsable(false)]
        public bool Selected
        {
            get { return this.selected; }
            set
            {
                if (value != this.selected)
                {
                    this.selected = value;
                    this.RaisePropertyChangedEvent("State");
                }
            }
        }

        /// <summary> The text for this thumbnail view item. </summary>
        [Description("The text for this thumbnail view item.")]
        public abstract string Text { get; }
    }
}
