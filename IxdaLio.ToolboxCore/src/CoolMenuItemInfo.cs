using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// CoolMenu Item Info class.
    /// </summary>
    [ToolboxItem(false)]
    [Description("CoolMenu Item Info class.")]
    public class CoolMenuItemInfo
    {
        #region Public Constants
        /// <summary>
        /// The offset for the image pad right side.
        /// </summary>
        [Description("The offset for the image pad right side.")]
        public const int ImagePadRightOffset = 1;
        /// <summary>
        /// The padding for the right of the text.
        /// </summary>
        [Description("The padding for the right of the text.")]
        public const int RightTextPadding = 4;
        /// <summary>
        /// The height of a separator item.
        /// </summary>
        [Description("The height of a separator item.")]
        public const int SeparatorHeight = 3;
        /// <summary>
        /// The spacing between the text and the accelerator.
        /// </summary>
        [Description("The spacing between the text and the accelerator.")]
        public const int TextAccelSpacing = 3;
        /// <summary>
        /// The offset for the text.
        /// </summary>
        [Description("The offset for the text.")]
        public const int TextOffset = 4;
        #endregion

        #region Private Member Fields
        /// <summary>
        /// The image if any.
        /// </summary>
        [Description("the image if any.")]
        private Image _image;
        /// <summary>
        /// The menu item this cool menu item is wrapping.
        /// </summary>
        [Description("The menu item this cool menu item is wrapping.")]
        private MenuItem item;
        /// <summary>
        /// The rectangle for the item's accelerator text.
        /// </summary>
        [Description("The rectangle for the item's accelerator text.")]
        private Rectangle rectAccel = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// The rectangle for the item's image.
        /// </summary>
        [Description("The rectangle for the item's image.")]
        private Rectangle rectImage = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// The rectangle for the item image pad.
        /// </summary>
        [Description("The rectangle for the item image pad.")]
        private Rectangle rectImagePad = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// The rectangle for the whole item.
        /// </summary>
        [Description("The rectangle for the whole item.")]
        private Rectangle rectItem = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// The rectangle for the item's text.
        /// </summary>
        [Description("The rectangle for the item's text.")]
        private Rectangle rectText = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// The cool menu organizer that owns this item.
        /// </summary>
        [Description("The cool menu organizer that owns this item.")]
        private CoolMenuOrganizer organizer;
        /// <summary>
        /// The originally owner drawn flag.
        /// </summary>
        [Description("The originally owner drawn flag.")]
        private bool originallyOwnerDrawn;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CoolMenuItemInfo(CoolMenuOrganizer organizer, MenuItem item)
        {
            if (organizer == null)
            {
                throw new ArgumentNullException("organizer");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            this.organizer = organizer;
            this.item = item;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Calculates rectangles for all menu item elements.
        /// </summary>
        [Description("Calculates rectangles for all menu item elements.")]
        private void CalculateRectangles(Graphics graphics)
        {
            // Empty all rectangles
            EmptyRectangles();

            // Item height is the system menu height plus 3 pixels, and a separator is always 3
            // pixels high. For example, a MenuHeight of 19 gives 22 for every non-separator row.
            int menuHeight = SystemInformation.MenuHeight + 3;
            int height = (IsSeparator) ? SeparatorHeight : menuHeight;

            // Initial Height
            rectAccel.Height = height;
            rectText.Height = height;
            rectImagePad.Height = height;
            rectItem.Height = height;
            rectImage.Height = height;

            // Image or check
            bool iconSet = false;

            // If we are not from a main menu and we are displaying images, calculate image.
            if (!IsFromMainMenu && organizer.DisplayingImage)
            {
                // Get the icon size
                Size iconSize = SystemInformation.MenuCheckSize;
                if (_image != null)
                {
                    // A checked item that is not a separator keeps the check-mark size here, even
                    // when it has an image. This lets the pad fit the check or radio mark drawn in
                    // place of the image. An unchecked item sizes its pad to its image.
                    if (!Item.Checked || IsSeparator)
                    {
                        iconSize = _image.Size;
                    }
                }

                // The pad is never narrower than the row height, so pads line up down the menu
                // even with small icons. For example, with menuHeight 22 and a 16-pixel icon, the
                // pad is 22 wide.
                rectImagePad.Width = (menuHeight > iconSize.Width) ? menuHeight : iconSize.Width;
                rectImage.Width = iconSize.Width;
                rectImage.Height = iconSize.Height;
                // Centres the image in the pad, with the +1 rounding odd leftovers toward the
                // right and bottom. For example, (22 - 16 + 1) / 2 = 3 gives an X offset of 3.
                rectImage.X = rectImage.X + ((rectImagePad.Width - rectImage.Width + 1) / 2);
                rectImage.Y = rectImage.Y + ((rectImagePad.Height - rectImage.Height + 1) / 2);

                iconSet = true;
            }

            // Separators
            if (IsSeparator)
            {
                // A separator with an image column gets the same one-pixel pad widening as text
                // items get below. It then returns before any text or accelerator sizing, so its
                // text and accelerator rectangles stay empty.
                if (iconSet)
                {
                    rectImagePad.Width = rectImagePad.Width + ImagePadRightOffset;
                }
                return;
            }

            // Text
            Font font = new Font("Segoe UI", 8.25f, FontStyle.Regular);

            using (Font fontBold = new Font(font, font.Style | FontStyle.Bold))
            {
                if (Item.DefaultItem)
                {
                    font = fontBold;
                }

                using (StringFormat s = new StringFormat())
                {
                    s.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                    if (IsFromMainMenu || organizer.DisplayingText)
                    {
                        if (iconSet)
                        {
                            rectImagePad.Width = rectImagePad.Width + ImagePadRightOffset;
                        }

                        rectText.X = rectImagePad.Right;
                        SizeF textSize = SizeF.Empty;

                        if (IsFromMainMenu)
                        {
                            textSize = graphics.MeasureString(
                                Item.Text,
                                font,
                                SystemInformation.VirtualScreen.Width,
                                s);
                        }
                        else
                        {
                            // Text width is the widest text among all siblings in the parent menu,
                            // not just this item's text. This keeps the text and accelerator
                            // columns aligned across the dropdown. The height comes from the first
                            // sibling measured.
                            foreach (MenuItem mItem in Item.Parent.MenuItems)
                            {
                                SizeF mItemSize = graphics.MeasureString(
                                    mItem.Text,
                                    font,
                                    SystemInformation.VirtualScreen.Width,
                                    s);

                                // The first measurement is taken whole. After that, only the width
                                // can grow.
                                if (textSize == SizeF.Empty)
                                {
                                    textSize = mItemSize;
                                }
                                else if (textSize.Width < mItemSize.Width)
                                {
                                    textSize.Width = mItemSize.Width;
                                }
                            }
                        }

                        // Adds 8 pixels of padding and rounds any fractional width up. For
                        // example, a measured width of 52.3 becomes 52 + 8 + 1 = 61.
                        rectText.Width = (int)textSize.Width + 8;
                        if (((textSize.Width - (int)textSize.Width)) > 0)
                        {
                            rectText.Width = rectText.Width + 1;
                        }

                        // The item ends 4 pixels past the right edge of the text.
                        rectItem.Width = rectText.Right + RightTextPadding;
                    }
                    else
                    {
                        // With text off, the item is only as wide as the image pad.
                        rectItem.Width = rectImagePad.Right;
                    }
                    // Hotkey underlines are hidden for the accelerator measurement, because
                    // shortcut text carries no mnemonic.
                    s.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;

                    // Accelerator.
                    if (!IsFromMainMenu && Item.ShowShortcut && (int)Item.Shortcut != 0)
                    {
                        Keys keys = (Keys)Item.Shortcut;
                        // The Keys type converter produces the display text for the shortcut
                        // combination, such as "Ctrl+S".
                        String strAccel = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(keys);

                        // The accelerator column starts 3 pixels after the text part of the item.
                        rectAccel.X = rectItem.Width + TextAccelSpacing;
                        SizeF szAccel = graphics.MeasureString(
                            strAccel,
                            font,
                            SystemInformation.VirtualScreen.Width,
                            s);

                        // Rounds the fractional width up, like the text width above.
                        rectAccel.Width = (int)szAccel.Width;
                        if (((szAccel.Width - (int)szAccel.Width)) > 0)
                        {
                            rectAccel.Width = rectAccel.Width + 1;
                        }

                        // The whole item then extends to the end of the accelerator text.
                        rectItem.Width = rectAccel.Right;
                    }

                    return;
                }
            }
        }
        /// <summary>
        /// Handles the menu item draw handler event.
        /// </summary>
        [Description("Handles the menu item draw handler event.")]
        private void MenuItemDrawHandler(object sender, DrawItemEventArgs e)
        {
            // Draw the background
            organizer.DrawBackground(this, e);

            // Separator
            if (IsSeparator)
            {
                organizer.DrawSeparator(this, e);
                return;
            }

            bool showText = true;
            bool showImage = false;
            // A plain MenuItem always shows text and never draws an image. Only a CoolMenuItem can
            // change these flags.
            if ((Item as CoolMenuItem) != null)
            {
                showText = (Item as CoolMenuItem).ShowText;
                showImage = (Item as CoolMenuItem).ShowImage;
            }

            if (!IsFromMainMenu && organizer.DisplayingImage)
            {
                // Check/Radio
                if ((e.State & DrawItemState.Checked) == DrawItemState.Checked && Item.Checked)
                {
                    if (Item.RadioCheck)
                    {
                        // The last argument is true when images are hidden or the item has an
                        // image.
                        organizer.DrawRadioCheckBox(this, e, !showImage || (ImageMenuItem != null));
                    }
                    else
                    {
                        organizer.DrawCheckBox(this, e, !showImage || (ImageMenuItem != null));
                    }
                }

                // The image is drawn only when one is set and the item allows images.
                if (ImageMenuItem != null & showImage)
                {
                    // Image
                    if (showImage)
                    {
                        organizer.DrawImage(this, e);
                    }
                }
            }

            // Text
            if ((IsFromMainMenu || organizer.DisplayingText) && showText)
            {
                organizer.DrawText(this, e);

                // Accelerator
                if (!IsFromMainMenu && Item.ShowShortcut && (int)Item.Shortcut != 0)
                {
                    organizer.DrawAccelerator(this, e);
                }
            }
        }
        /// <summary>
        /// Handles the menu item measure handler event.
        /// </summary>
        [Description("Handles the menu item measure handler event.")]
        private void MenuItemMeasureHandler(object sender, MeasureItemEventArgs e)
        {
            Graphics g = e.Graphics;

            // Calculate the rectangles
            CalculateRectangles(g);

            e.ItemWidth = rectItem.Width;
            e.ItemHeight = rectItem.Height;

            // For main-menu items and text-less items, the reported width is reduced by the system
            // check-mark width.
            if (IsFromMainMenu || !organizer.DisplayingText)
            {
                e.ItemWidth -= SystemInformation.MenuCheckSize.Width;
            }
        }
        /// <summary>
        /// Handles the menu item property changed event.
        /// </summary>
        [Description("Handles the menu item property changed event.")]
        private void MenuItemPropertyChanged(object sender, CoolMenuItem.ItemPropertyChangedEventArgs e)
        {
            if ((Item as CoolMenuItem) != null)
            {
                CoolMenuItem item = Item as CoolMenuItem;
                // Only Image property changes are tracked. Other property changes leave the cached
                // state alone.
                if (e.Property == CoolMenuItem.PropertyType.Image)
                {
                    _image = item.ImageMenuItem;
                }
            }
        }
        /// <summary>
        /// Empty all the menu item rectangles.
        /// </summary>
        [Description("Empty all the menu item rectangles.")]
        private void EmptyRectangles()
        {
            // Every rectangle is reset before each measurement, so a separator or text-less item
            // never keeps sizes from an earlier layout.
            rectItem     = rectImage    = rectImagePad = rectText = rectAccel = new Rectangle(0, 0, 0, 0);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The Rectangle for the item's accelerator text.
        /// </summary>
        [Description("The Rectangle for the item's accelerator text.")]
        [Browsable(false)]
        public Rectangle AcceleratorRectangle
        {
            get
            {
                return rectAccel;
            }
        }
        /// <summary>
        /// The image for this item.
        /// </summary>
        [Description("The image index for this item.")]
        [Category("Appearance")]
        public Image ImageMenuItem
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
        /// <summary>
        /// The Rectangle for the item image pad.
        /// </summary>
        [Description("The Rectangle for the item image pad.")]
        [Browsable(false)]
        public Rectangle ImagePadRectangle
        {
            get
            {
                return rectImagePad;
            }
        }
        /// <summary>
        /// The Rectangle for the item's image.
        /// </summary>
        [Description("The Rectangle for the item's image.")]
        [Browsable(false)]
        public Rectangle ImageRectangle
        {
            get
            {
                return rectImage;
            }
        }
        /// <summary>
        /// Boolean true if this item is from a main menu, else false.
        /// </summary>
        [Description("Boolean true if this item is from a main menu, else false.")]
        [Browsable(false)]
        public bool IsFromMainMenu
        {
            get
            {
                // Items directly under a MainMenu form the menu bar. They never get an image pad
                // or an accelerator.
                return Item.Parent is MainMenu;
            }
        }
        /// <summary>
        /// True if this item is a separator, else false.
        /// </summary>
        [Description("True if this item is a separator, else false.")]
        [Browsable(false)]
        public bool IsSeparator
        {
            get
            {
                // An item counts as a separator only when its text is exactly "-".
                return (Item.Text.CompareTo("-") == 0);
            }
        }
        /// <summary>
        /// The MenuItem that this item wraps.
        /// </summary>
        [Description("The MenuItem that this item wraps.")]
        [Browsable(false)]
        public MenuItem Item
        {
            get
            {
                return item;
            }
        }
        /// <summary>
        /// The Rectangle for the whole item.
        /// </summary>
        [Description("The Rectangle for the whole item.")]
        [Browsable(false)]
        public Rectangle ItemRectangle
        {
            get
            {
                return rectItem;
            }
        }
        /// <summary>
        /// The CoolMenuOrganizer that owns this item.
        /// </summary>
        [Description("The CoolMenuOrganizer that owns this item.")]
        [Browsable(false)]
        public CoolMenuOrganizer Organizer
        {
            get
            {
                return organizer;
            }
        }
        /// <summary>
        /// The originally owner drawn flag.
        /// </summary>
        [Description("The originally owner drawn flag.")]
        [Browsable(false)]
        public bool OriginallyOwnerDrawn
        {
            get
            {
                return originallyOwnerDrawn;
            }
        }
        /// <summary>
        /// The Rectangle for the item's text.
        /// </summary>
        [Description("The Rectangle for the item's text.")]
        [Browsable(false)]
        public Rectangle TextRectangle
        {
            get
            {
                return rectText;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Converts a menu item to a cool menu item.
        /// </summary>
        [Description("Converts a menu item to a cool menu item.")]
        public void Convert()
        {
            // Record original owner draw setting then change 
            // owner draw to true.
            originallyOwnerDrawn = Item.OwnerDraw;

            Item.DrawItem += MenuItemDrawHandler;
            Item.MeasureItem += MenuItemMeasureHandler;

            if (IsFromMainMenu)
            {
                // Menu-bar items are measured right away with the form's graphics, so their
                // rectangles are ready before the first draw. This is skipped when the menu is not
                // attached to a form.
                Form form = Item.GetMainMenu().GetForm();

                if (form != null)
                {
                    using (Graphics g = form.CreateGraphics())
                    {
                        MeasureItemEventArgs e = new MeasureItemEventArgs(g, Item.Parent.MenuItems.IndexOf(Item));
                        MenuItemMeasureHandler(Item, e);
                    }
                }
            }

            // OwnerDraw is switched on only after the handlers are attached.
            Item.OwnerDraw = true;
            if ((Item as CoolMenuItem) != null)
            {
                CoolMenuItem coolMenuItem = Item as CoolMenuItem;
                if (coolMenuItem.ImageMenuItem != null)
                {
                    // The image is taken from a CoolMenuItem only when it has one. Otherwise any
                    // image already set on this object is kept.
                    _image = coolMenuItem.ImageMenuItem;
                }
                else if (coolMenuItem.ImageIndex >= 0 && organizer.ImageList != null && coolMenuItem.ImageIndex < organizer.ImageList.Images.Count)
                {
                    // An item made with an image index takes its image from the organizer's list.
                    _image = organizer.ImageList.Images[coolMenuItem.ImageIndex];
                }
                coolMenuItem.ItemPropertyChanged += MenuItemPropertyChanged;
            }
        }
        /// <summary>
        /// Reverts a cool menu item to a menu item.
        /// </summary>
        [Description("Reverts a cool menu item to a menu item.")]
        public void Revert()
        {
            // Restores the owner-draw setting recorded by Convert, then detaches the same handlers
            // Convert attached.
            Item.OwnerDraw = originallyOwnerDrawn;

            Item.DrawItem -= MenuItemDrawHandler;
            Item.MeasureItem -= MenuItemMeasureHandler;
            if ((Item as CoolMenuItem) != null)
            {
                (Item as CoolMenuItem).ItemPropertyChanged -= MenuItemPropertyChanged;
            }
        }
        #endregion
    }
}
