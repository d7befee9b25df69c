namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Cool Menu Item class: a MenuItem with an image, drawn by a CoolMenuOrganizer. The image
    /// is either given directly or as an index into the organizer's ImageList.
    /// </summary>
    [ToolboxItem(false)]
    [Description("Cool Menu Item class.")]
    public class CoolMenuItem : MenuItem
    {
        [Description("The image for this menu item.")]
        private Image imageMenuItem;

        [Description("The index of the image in the organizer image list, -1 for none.")]
        private int imageIndex = -1;

        [Description("The show image flag.")]
        private bool showImage = true;

        [Description("The show text flag.")]
        private bool showText = true;

        [Description("The tooltip text for this menu item.")]
        private string toolTipText;

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem()
        {
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text)
            : base(text)
        {
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, EventHandler onClick)
            : base(text, onClick)
        {
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, Image image)
            : base(text)
        {
            this.imageMenuItem = image;
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, Image image, EventHandler onClick)
            : base(text, onClick)
        {
            this.imageMenuItem = image;
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, Image image, bool enabled, EventHandler onClick)
            : base(text, onClick)
        {
            this.imageMenuItem = image;
            this.Enabled = enabled;
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, bool enabled, EventHandler onClick)
            : base(text, onClick)
        {
            this.Enabled = enabled;
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, Shortcut shortcut, EventHandler onClick)
            : base(text, onClick, shortcut)
        {
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, int imageIndex, EventHandler onClick)
            : base(text, onClick)
        {
            this.imageIndex = imageIndex;
        }

        /// <summary> Constructor. </summary>
        [Description("Constructor.")]
        public CoolMenuItem(string text, int imageIndex, Shortcut shortcut, EventHandler onClick)
            : base(text, onClick, shortcut)
        {
            this.imageIndex = imageIndex;
        }

        /// <summary> The property of a cool menu item that changed. </summary>
        [Description("Property Type enumeration.")]
        public enum PropertyType
        {
            Image,
            ShowImage,
            ShowText
        }

        /// <summary> ItemPropertyChanged event args. </summary>
        [ToolboxItem(false)]
        [Description("ItemPropertyChanged event args.")]
        public class ItemPropertyChangedEventArgs : EventArgs
        {
            [Description("The property that changed.")]
            private PropertyType property;

            /// <summary> Constructor. </summary>
            [Description("Constructor.")]
            public ItemPropertyChangedEventArgs(PropertyType property)
            {
                this.property = property;
            }

            /// <summary> The property that changed. </summary>
            [Description("The property that changed.")]
            public PropertyType Property
            {
                get { return this.property; }
            }
        }

        /// <summary> The delegate for the item property changed event. </summary>
        [Description("The delegate for the item property changed event.")]
        public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs e);

        /// <summary> The ItemPropertyChanged event. </summary>
        [Description("The ItemPropertyChanged event.")]
        public event ItemPropertyChangedEventHandler ItemPropertyChanged;

        /// <summary> Raises the ItemPropertyChanged event. </summary>
        [Description("Raises the ItemPropertyChanged event.")]
        protected virtual void OnItemPropertyChanged(ItemPropertyChangedEventArgs e)
        {
            if (this.ItemPropertyChanged != null)
            {
                this.ItemPropertyChanged(this, e);
            }
        }

        /// <summary> The image for this menu item. </summary>
        [Description("The image for this menu item.")]
        [Category("Appearance")]
        public Image ImageMenuItem
        {
            get { return this.imageMenuItem; }
            set
            {
                this.imageMenuItem = value;
                this.OnItemPropertyChanged(new ItemPropertyChangedEventArgs(PropertyType.Image));
            }
        }

        /// <summary> The index of the image in the organizer image list, -1 for none. </summary>
        [Description("The index of the image in the organizer image list.")]
        [Category("Appearance")]
        public int ImageIndex
        {
            get { return this.imageIndex; }
        }

        /// <summary> Whether the image is drawn. </summary>
        [Description("The show image flag.")]
        [DefaultValue(true)]
        public bool ShowImage
        {
            get { return this.showImage; }
            set
            {
                this.showImage = value;
                this.OnItemPropertyChanged(new ItemPropertyChangedEventArgs(PropertyType.ShowImage));
            }
        }

        /// <summary> Whether the text is drawn. </summary>
        [Description("The show text flag.")]
        [DefaultValue(true)]
        public bool ShowText
        {
            get { return this.showText; }
            set
            {
                this.showText = value;
                this.OnItemPropertyChanged(new ItemPropertyChangedEventArgs(PropertyType.ShowText));
            }
        }

        /// <summary> The tooltip text for this menu item. </summary>
        [Description("The tooltip text for this menu item.")]
        public string ToolTipText
        {
            get { return this.toolTipText; }
            set { this.toolTipText = value; }
        }
    }
}
