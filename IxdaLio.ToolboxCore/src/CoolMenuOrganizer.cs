namespace IxdaLio.ToolboxCore
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// Cool Menu Organizer class.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.Description("Cool Menu Organizer class.")]
    public class CoolMenuOrganizer : Component
    {
        /// <summary>
        /// Attaches the specified Menu object to the Organizer.
        /// </summary>
        [System.ComponentModel.Description("Attaches the specified Menu object to the Organizer.")]
        public void AttachMenu(Menu menu)
        {
            this.AttachMenu(menu, true);
        }

        /// <summary>
        /// Attaches the specified Menu object to the Organizer.
        /// </summary>
        [System.ComponentModel.Description("Attaches the specified Menu object to the Organizer.")]
        public void AttachMenu(Menu menu, bool includeDescendants)
        {
            // The list check is what keeps the later Hashtable.Add from throwing on a duplicate
            // key. An item that is already attached is never converted twice or subscribed twice,
            // but its descendants are still walked.
            if (this.menuList.IndexOf(menu) == -1)
            {
                this.menuList.Add(menu);

                // A MainMenu matches neither branch. It is only recorded in the list, and no Popup
                // handler or item info is created for it; its children are still attached below.
                if (menu is ContextMenu)
                {
                    // WE'LL HAVE TO HANDLE CONTEXT MENUS A BIT DIFFERENTLY
                    ((ContextMenu)menu).Popup += new EventHandler(this.MenuPopupHandler);
                }
                else if (menu is MenuItem)
                {
                    MenuItem item = (MenuItem)menu;
                    var itemInfo = new CoolMenuItemInfo(this, item);
                    this.itemInfoHashtable.Add(item, itemInfo);
                    itemInfo.Convert();
                    item.Popup += new EventHandler(this.MenuPopupHandler);
                }
            }

            if (includeDescendants)
            {
                foreach (Menu subMenu in menu.MenuItems)
                {
                    // Children are attached once now. Items added to a submenu later are attached
                    // without their descendants by MenuPopupHandler when the submenu pops up.
                    this.AttachMenu(subMenu, includeDescendants);
                }
            }
        }

        /// <summary>
        /// Detaches the specified Menu object from the Organizer.
        /// </summary>
        [System.ComponentModel.Description("Detaches the specified Menu object from the Organizer.")]
        public void DetachMenu(Menu menu)
        {
            this.DetachMenu(menu, true);
        }

        /// <summary>
        /// Detaches the specified Menu object from the Organizer.
        /// </summary>
        [System.ComponentModel.Description("Detaches the specified Menu object from the Organizer.")]
        public void DetachMenu(Menu menu, bool includeDescendants)
        {
            // Only a menu found in the list is reverted and unsubscribed. Its descendants are
            // visited only when it was attached itself, so an unattached parent ends the walk at
            // that point.
            if (this.menuList.IndexOf(menu) != -1)
            {
                this.menuList.Remove(menu);

                if (menu is ContextMenu)
                {
                    // WE'LL HAVE TO HANDLE CONTEXT MENUS A BIT DIFFERENTLY
                    ((ContextMenu)menu).Popup -= new EventHandler(this.MenuPopupHandler);
                }
                else if (menu is MenuItem)
                {
                    // Every MenuItem in the list has an entry in itemInfoHashtable, because
                    // AttachMenu adds both together. Revert runs before the entry is removed,
                    // while the info object can still be reached.
                    MenuItem item = (MenuItem)menu;
                    ((CoolMenuItemInfo)this.itemInfoHashtable[item]).Revert();
                    // Removing with a new delegate instance works because delegates compare equal
                    // when their target and method match.
                    item.Popup -= new EventHandler(this.MenuPopupHandler);
                    this.itemInfoHashtable.Remove(item);
                }

                if (includeDescendants)
                {
                    foreach (Menu subMenu in menu.MenuItems)
                    {
                        this.DetachMenu(subMenu, includeDescendants);
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        [System.ComponentModel.Description("Cleans up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if detaching a menu throws.
            try
            {
                if (disposing)
                {
                    if (this.menuList != null)
                    {
                        // DETACH ANY ATTATCHED MENU OBJECTS
                        for (int idx = this.menuList.Count - 1; idx >= 0; idx--)
                        {
                            // The loop runs from the end because DetachMenu removes entries, and
                            // with descendants included it may remove several, from the list while
                            // it is being walked.
                            Menu menu = this.menuList[idx] as Menu;
                            this.DetachMenu(menu);
                        }

                        this.menuList = null;
                    }

                    // The fields are cleared only after every menu has been detached. DetachMenu
                    // reads both menuList and itemInfoHashtable.
                    this.itemInfoHashtable = null;

                    // CLEAR EVENT HANDLERS
                    SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(this.UserPreferenceChangedHandler);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Draw the accelerator for a menu item.
        /// </summary>
        [System.ComponentModel.Description("Draw the accelerator for a menu item.")]
        protected internal virtual void DrawAccelerator(CoolMenuItemInfo itemInfo, DrawItemEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // COMPUTE ACCELERATOR RECTANGLE
            using (StringFormat stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Far;
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.HotkeyPrefix = HotkeyPrefix.Hide;

                Rectangle drawRectangle = e.Bounds;
                // The accelerator is right-aligned and leaves one check-mark width free at the
                // right edge. For example, Bounds.X 0 and Width 200, an accelerator width of 60
                // and a check width of 16 give X = 124. The text then ends at 184, leaving 16 px.
                drawRectangle.X += e.Bounds.Width - itemInfo.AcceleratorRectangle.Width -
                    SystemInformation.MenuCheckSize.Width;
                drawRectangle.Width = itemInfo.AcceleratorRectangle.Width;

                // DRAW THE ACCELERATOR
                bool selected =
                    (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                bool popup = false;

                // SEE IF THIS ITEM IS FROM THE MAIN MENU
                if (itemInfo.IsFromMainMenu)
                {
                    // SWAP VARIABLES TO HANDLE POPUPS AND SELECTED
                    popup = selected;
                    // For main menu items, Selected means the dropdown is open (popup) and
                    // HotLight means hover. Brush priority is selected, then popup, then main
                    // menu, then the normal item colour.
                    selected =
                        (e.State & DrawItemState.HotLight) == DrawItemState.HotLight;
                }

                Brush textBrush;
                if (selected)
                {
                    textBrush = new SolidBrush(this.SelectedTextColor);
                }
                else if (popup)
                {
                    textBrush = new SolidBrush(this.PopupTextColor);
                }
                else if (itemInfo.IsFromMainMenu)
                {
                    textBrush = new SolidBrush(this.MainMenuTextColor);
                }
                else
                {
                    textBrush = new SolidBrush(this.MenuItemTextColor);
                }

                using (textBrush)
                {
                    // DRAW THE ACCELERATOR TEXT
                    Font font = new System.Drawing.Font(
                        "Segoe UI",
                        8.25F,
                        System.Drawing.FontStyle.Regular);

                    using (Font boldFont = new Font(font, font.Style | FontStyle.Bold))
                    {
                        // USE A BOLD FONT FOR DEFAULT ITEMS
                        if (itemInfo.Item.DefaultItem)
                        {
                            font = boldFont;
                        }

                        // GET SHORTCUT TEXT
                        Keys keys = (System.Windows.Forms.Keys)itemInfo.Item.Shortcut;
                        // The cast works because Shortcut values are defined as Keys combinations.
                        // The Keys converter turns them into text such as "Ctrl+S".
                        string keyString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(keys);

                        // DRAW STRING WITH DISABLED STYLE IF ITEM IS DISABLED
                        if (false == itemInfo.Item.Enabled)
                        {
                            // Disabled text is drawn embossed against the normal item background
                            // colour, so it matches the fill DrawBackground uses for popup items.
                            ControlPaint.DrawStringDisabled(graphics, keyString, font, this.MenuItemBackgroundColor, drawRectangle, stringFormat);
                        }
                        else
                        {
                            TextRenderer.DrawText(graphics, keyString, font, drawRectangle, Color.Black, (TextFormatFlags)stringFormat.FormatFlags);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the background.
        /// </summary>
        [System.ComponentModel.Description("Draws the background.")]
        protected internal virtual void DrawBackground(CoolMenuItemInfo itemInfo, DrawItemEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle pad = e.Bounds;
            Rectangle focusRectangle = e.Bounds;

            // Disabled items never count as selected, and the main menu swap is skipped for them,
            // so they keep the plain background on hover.
            bool selected = itemInfo.Item.Enabled &&
                (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            bool popup = false;

            // SEE IF THIS ITEM IS FROM THE MAIN MENU
            if (itemInfo.IsFromMainMenu && itemInfo.Item.Enabled)
            {
                // SWAP VARIABLES TO HANDLE POPUPS AND SELECTED
                popup = selected;
                selected = (e.State & DrawItemState.HotLight) == DrawItemState.HotLight;
            }

            // FIRST PROCESS THE IMAGE PAD ON THE FAR LEFT
            if (selected)
            {
                using (Pen pen = new Pen(this.SelectedFocusColor))
                {
                    // A 1 px pen covers Width + 1 pixels, so the frame is shrunk by one to stay
                    // inside the bounds. Bounds of 100x20 at (0,0) give a frame over pixels 0..99
                    // by 0..19. Inflate(-1, -1) then fills 98x18 at (1,1), inside the frame.
                    focusRectangle.Width--;
                    focusRectangle.Height--;
                    graphics.DrawRectangle(pen, focusRectangle);

                    // TAKE OFF 1 PIXEL FROM EACH SIDE
                    pad.Inflate(-1, -1);

                    using (SolidBrush brush = new SolidBrush(this.SelectedBackgroundColor))
                    {
                        graphics.FillRectangle(brush, pad);
                    }
                }
            }
            else
            {
                if (itemInfo.IsFromMainMenu == false)
                {
                    // The image pad keeps its width even when images are hidden. Only the fill is
                    // skipped, and the text area still starts after it.
                    if (this.DisplayingImage)
                    {
                        // DRAW IMAGE PAD
                        pad.Width = itemInfo.ImagePadRectangle.Width;

                        using (SolidBrush brush = new SolidBrush(this.ImageBackgroundColor))
                        {
                            graphics.FillRectangle(brush, pad);
                        }
                    }

                    if (this.DisplayingText)
                    {
                        // NOW PROCESS THE TEXT AREA
                        pad = e.Bounds;
                        // The text area begins where the image pad ends. When DisplayingText is
                        // false this region is not painted at all.
                        pad.X += itemInfo.ImagePadRectangle.Width;

                        using (SolidBrush brush = new SolidBrush(this.MenuItemBackgroundColor))
                        {
                            graphics.FillRectangle(brush, pad);
                        }
                    }
                }
                else
                {
                    // SEE IF ITEM IS IN POPUP MODE
                    if (popup)
                    {
                        using (Pen pen = new Pen(this.PopupFocusColor))
                        {
                            // Same frame-and-fill arithmetic as the selected case, using the popup
                            // colours.
                            focusRectangle.Width--;
                            focusRectangle.Height--;
                            graphics.DrawRectangle(pen, focusRectangle);

                            // TAKE OFF 1 PIXEL FROM EACH SIDE
                            pad.Inflate(-1, -1);

                            using (SolidBrush brush = new SolidBrush(this.PopupBackgroundColor))
                            {
                                graphics.FillRectangle(brush, pad);
                            }
                        }
                    }
                    else
                    {
                        // DRAW THE ENTIRE TEXT AREA WITH THE MAIN MENU BACKGROUND COLOR
                        using (SolidBrush brush = new SolidBrush(this.MainMenuBackgroundColor))
                        {
                            graphics.FillRectangle(brush, pad);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draw a check box for a menu item.
        /// </summary>
        [System.ComponentModel.Description("Draw a check box for a menu item.")]
        protected internal virtual void DrawCheckBox(CoolMenuItemInfo itemInfo, DrawItemEventArgs e, bool drawGlyph)
        {
            Graphics graphics = e.Graphics;
            Rectangle drawRect = e.Bounds;
            // ImagePadRectangle is relative to the item, so it is offset from e.Bounds. With a pad
            // of 24x22 at (0,0) and bounds at (0,40), the box starts as 23x22 at (0,40). Inflate
            // gives 21x20 at (1,41), and the pen shrink gives 20x19, so the frame covers 21x20
            // pixels.
            drawRect.Width = itemInfo.ImagePadRectangle.Width - 1;
            drawRect.Height = itemInfo.ImagePadRectangle.Height;
            drawRect.Offset(itemInfo.ImagePadRectangle.Left, itemInfo.ImagePadRectangle.Top);
            drawRect.Inflate(-1, -1);
            drawRect.Width--;
            drawRect.Height--;

            // DRAW WIDE CHECK BOX
            using (Pen pen = new Pen(this.SelectedFocusColor))
            {
                graphics.DrawRectangle(pen, drawRect);

                if (drawGlyph)
                {
                    // WE'LL DRAW THE CHECK GLYPH INTO A TEMP BITMAP AND PAINT IT LATER
                    drawRect = itemInfo.ImageRectangle;
                    // ImageRectangle is also relative to the item. Its width and height must both
                    // be above zero, because the Bitmap constructor throws ArgumentException for a
                    // zero size.
                    drawRect.Offset(e.Bounds.Left, e.Bounds.Top);

                    using (Bitmap bitmap = new Bitmap(drawRect.Width, drawRect.Height))
                    {
                        using (Graphics imgGraphics = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            ControlPaint.DrawMenuGlyph(imgGraphics, 0, 0, drawRect.Width, drawRect.Height, MenuGlyph.Checkmark);
                            graphics.DrawImage(bitmap, drawRect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the image for a menu item.
        /// </summary>
        [System.ComponentModel.Description("Draws the image for a menu item.")]
        protected internal virtual void DrawImage(CoolMenuItemInfo itemInfo, DrawItemEventArgs e)
        {
            // Callers must check ImageMenuItem first. A null value throws rather than drawing an
            // empty pad.
            if (null == itemInfo.ImageMenuItem)
            {
                throw new ArgumentOutOfRangeException("itemInfo", "Invalid image index");
            }

            Graphics graphics = e.Graphics;
            Rectangle drawRect = e.Bounds;
            drawRect.Width = itemInfo.ImageRectangle.Width;
            drawRect.Height = itemInfo.ImageRectangle.Height;
            drawRect.Offset(itemInfo.ImageRectangle.Left, itemInfo.ImageRectangle.Top);

            Image image = itemInfo.ImageMenuItem;

            if (itemInfo.Item.Enabled)
            {
                graphics.DrawImage(image, drawRect);
            }
            else
            {
                // The disabled image is drawn at its own size from the rectangle's top-left
                // corner. The enabled branch scales it to ImageRectangle.
                ControlPaint.DrawImageDisabled(graphics, image, drawRect.Left, drawRect.Top, Color.Transparent);
            }
        }

        /// <summary>
        /// Draw a radio check box for a menu item.
        /// </summary>
        [System.ComponentModel.Description("Draw a radio check box for a menu item.")]
        protected internal virtual void DrawRadioCheckBox(CoolMenuItemInfo itemInfo, DrawItemEventArgs e, bool drawGlyph)
        {
            Graphics graphics = e.Graphics;
            Rectangle drawRect = e.Bounds;
            // Same box arithmetic as DrawCheckBox. Only the glyph differs: a bullet instead of a
            // check mark.
            drawRect.Width = itemInfo.ImagePadRectangle.Width - 1;
            drawRect.Height = itemInfo.ImagePadRectangle.Height;
            drawRect.Offset(itemInfo.ImagePadRectangle.Left, itemInfo.ImagePadRectangle.Top);
            drawRect.Inflate(-1, -1);
            drawRect.Width--;
            drawRect.Height--;

            // DRAW CHECK BOX
            using (Pen pen = new Pen(this.SelectedFocusColor))
            {
                graphics.DrawRectangle(pen, drawRect);

                if (drawGlyph)
                {
                    // WE'LL DRAW THE CHECK GLYPH INTO A TEMP BITMAP AND PAINT IT LATER
                    drawRect = itemInfo.ImageRectangle;
                    drawRect.Offset(e.Bounds.Left, e.Bounds.Top);

                    using (Bitmap bitmap = new Bitmap(drawRect.Width, drawRect.Height))
                    {
                        using (Graphics imgGraphics = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            ControlPaint.DrawMenuGlyph(imgGraphics, 0, 0, drawRect.Width, drawRect.Height, MenuGlyph.Bullet);
                            graphics.DrawImage(bitmap, drawRect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a separator item.
        /// </summary>
        [System.ComponentModel.Description("Draws a separator item.")]
        protected internal virtual void DrawSeparator(CoolMenuItemInfo itemInfo, DrawItemEventArgs e)
        {
            Graphics graphics = e.Graphics;
            Rectangle drawRect = e.Bounds;
            // The line starts 4 px past the image pad and runs at mid-height, using integer
            // division. For example, bounds X 0, Width 200 and Height 9 with a 24 px pad give a
            // line from x 28 to x 200 at Top + 4.
            drawRect.X += itemInfo.ImagePadRectangle.Width + 4;
            drawRect.Width -= itemInfo.ImagePadRectangle.Width + 4;

            using (Pen pen = new Pen(this.SeparatorColor))
            {
                graphics.DrawLine(pen, new Point(drawRect.Left, drawRect.Top + (drawRect.Height / 2)), new Point(drawRect.Right, drawRect.Top + (drawRect.Height / 2)));
            }
        }

        /// <summary>
        /// Draw the text for a menu item.
        /// </summary>
        [System.ComponentModel.Description("Draw the text for a menu item.")]
        protected internal virtual void DrawText(CoolMenuItemInfo itemInfo, DrawItemEventArgs e)
        {
            Graphics graphics = e.Graphics;

            // DRAW THE MENU ITEM TEXT
            using (StringFormat stringFormat = new StringFormat())
            {
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;
                // Show underlines the character after "&" when text goes through the StringFormat
                // (the disabled path). The accelerator text uses Hide instead.
                stringFormat.HotkeyPrefix = HotkeyPrefix.Show;

                Rectangle displayRectangle = itemInfo.TextRectangle;
                displayRectangle.Offset(e.Bounds.Left, e.Bounds.Top);
                // TextRectangle is relative to the item. It is inset 4 px on both sides, so a
                // width of 100 leaves 92, starting 4 px in.
                displayRectangle.Inflate(-4, 0);

                bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                bool popup = false;

                // SEE IF THIS ITEM IS FROM THE MAIN MENU
                if (itemInfo.IsFromMainMenu)
                {
                    // SWAP VARIABLES TO HANDLE POPUPS AND SELECTED
                    popup = selected;
                    selected = (e.State & DrawItemState.HotLight) == DrawItemState.HotLight;
                }

                Brush textBrush;
                if (selected)
                {
                    textBrush = new SolidBrush(this.SelectedTextColor);
                }
                else if (popup)
                {
                    textBrush = new SolidBrush(this.PopupTextColor);
                }
                else if (itemInfo.IsFromMainMenu)
                {
                    textBrush = new SolidBrush(this.MainMenuTextColor);
                }
                else
                {
                    textBrush = new SolidBrush(this.MenuItemTextColor);
                }

                using (textBrush)
                {
                    Font font = new System.Drawing.Font(
                        "Segoe UI",
                        8.25F,
                        System.Drawing.FontStyle.Regular);

                    using (Font boldFont = new Font(font, font.Style | FontStyle.Bold))
                    {
                        // USE A BOLD FONT FOR DEFAULT ITEMS
                        if (itemInfo.Item.DefaultItem)
                        {
                            font = boldFont;
                        }

                        if (itemInfo.Item.Enabled)
                        {
                            TextRenderer.DrawText(graphics, itemInfo.Item.Text, font, displayRectangle, ((SolidBrush)textBrush).Color, TextFormatFlags.VerticalCenter);
                        }
                        else
                        {
                            // The hint stays set on e.Graphics for anything else drawn with it
                            // during this draw event.
                            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                            ControlPaint.DrawStringDisabled(graphics, itemInfo.Item.Text, font, this.MenuItemBackgroundColor, displayRectangle, stringFormat);
                        }
                    }
                }
            }
        }

        /// <summary> The displaying image flag. </summary>
        [System.ComponentModel.Description("The displaying image flag.")]
        private bool displayingImage = true;

        /// <summary> The displaying text flag. </summary>
        [System.ComponentModel.Description("The displaying text flag.")]
        private bool displayingText = true;

        /// <summary> Hash table that associates MenuItem objects with MenuItemInfo objects. </summary>
        [System.ComponentModel.Description("Hash table that associates MenuItem objects with MenuItemInfo objects.")]
        private Hashtable itemInfoHashtable = new Hashtable();

        /// <summary> List of all attached Menu objects. </summary>
        [System.ComponentModel.Description("List of all attached Menu objects.")]
        private ArrayList menuList = new ArrayList();

        /// <summary> Constructor. </summary>
        [System.ComponentModel.Description("Constructor.")]
        public CoolMenuOrganizer()
        {
            this.ReflectSystemColors();
            // SystemEvents is static, so this subscription keeps the organizer reachable until
            // Dispose removes it. Colours are read first so every getter has values before the
            // first change event.
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(this.UserPreferenceChangedHandler);
        }

        /// <summary> OrganizerPropertyChanged event args. </summary>
        [System.ComponentModel.ToolboxItem(false)]
        [System.ComponentModel.Description("OrganizerPropertyChanged event args.")]
        public class OrganizerPropertyChangedEventArgs : EventArgs
        {
            /// <summary> The property that changed. </summary>
            [System.ComponentModel.Description("The property that changed.")]
            private OrganizerProperty property;

            /// <summary> Constructor. </summary>
            [System.ComponentModel.Description("Constructor.")]
            public OrganizerPropertyChangedEventArgs(OrganizerProperty property)
            {
                this.property = property;
            }

            /// <summary> The OrganizerProperty that changed. </summary>
            [System.ComponentModel.Description("The OrganizerProperty that changed.")]
            public OrganizerProperty Property
            {
                get { return this.property; }
            }
        }

        /// <summary> Organizer Property enumeration. </summary>
        [System.ComponentModel.ToolboxItem(false)]
        [System.ComponentModel.Description("Organizer Property enumeration.")]
        public enum OrganizerProperty
        {
            ImageList,
            Colors,
            DisplayingImageFlag,
            DisplayingTextFlag
        }

        /// <summary> The delegate for the property changed event. </summary>
        /// <param name="sender"> Sender. </param>
        /// <param name="e">      OrganizerPropertyChangedEventArgs to process. </param>
        [System.ComponentModel.Description("The delegate for the property changed event.")]
        public delegate void OrganizerPropertyChangedEventHandler(
            object sender,
            OrganizerPropertyChangedEventArgs e);

        /// <summary> The OrganizerPropertyChanged event. </summary>
        [System.ComponentModel.Description("The OrganizerPropertyChanged event.")]
        public event OrganizerPropertyChangedEventHandler OrganizerPropertyChanged;

        /// <summary>
        /// Handles the menu popup event.
        /// </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        [System.ComponentModel.Description("Handles the menu popup event.")]
        private void MenuPopupHandler(object sender, EventArgs e)
        {
            // BEFORE THE MENU POPS UP ATTACH THE COOLMENUORGANIZER WITHOUT ITS DECENDANTS
            // WE DON'T WANT TO INCLUDE THE DECENDANTS BECAUSE WE'RE DYNAMICALLY CREATING THEM HERE
            Menu menu = sender as Menu;

            // This handler is wired only to the Popup of attached ContextMenu and MenuItem
            // objects, so the sender is a Menu. Passing false keeps the attach shallow. Items that
            // are already attached are skipped by the list check in AttachMenu, so a repeated
            // popup adds no second handler.
            foreach (Menu subMenu in menu.MenuItems)
            {
                this.AttachMenu(subMenu, false);
            }
        }

        /// <summary>
        /// Handles the OrganizerPropertyChanged event.
        /// </summary>
        /// <param name="e"> OrganizerPropertyChangedEventArgs to process. </param>
        [System.ComponentModel.Description("Handles the OrganizerPropertyChanged event.")]
        protected virtual void OnOrganizerPropertyChanged(OrganizerPropertyChangedEventArgs e)
        {
            // With no subscribers, nothing is raised.
            if (this.OrganizerPropertyChanged != null)
            {
                this.OrganizerPropertyChanged(this, e);
            }
        }

        /// <summary> Raises the OrganizerPropertyChanged event. </summary>
        /// <param name="property"> The property. </param>
        [System.ComponentModel.Description("Raises the OrganizerPropertyChanged event.")]
        protected void RaiseOrganizerPropertyChangedEvent(OrganizerProperty property)
        {
            OrganizerPropertyChangedEventArgs eventArgs = new OrganizerPropertyChangedEventArgs(property);
            this.OnOrganizerPropertyChanged(eventArgs);
        }

        /// <summary>
        /// Assign default values to the drawing colors.
        /// </summary>
        [System.ComponentModel.Description("Assign default values to the drawing colors.")]
        private void ReflectSystemColors()
        {
            // Only these four values are stored. Every other colour getter derives from them each
            // time it is read, so a refresh here reaches all of them. Focus and separator share
            // one system colour.
            this.backgroundColor = SystemColors.Control;
            this.textColor = SystemColors.MenuText;
            this.focusColor = SystemColors.ActiveCaption;
            this.separatorColor = SystemColors.ActiveCaption;
        }

        /// <summary>
        /// Handles the user preference changed event.
        /// </summary>
        /// <param name="sender"> Source of the event. </param>
        /// <param name="e">      Event information. </param>
        [System.ComponentModel.Description("Handles the user preference changed event.")]
        private void UserPreferenceChangedHandler(
            object sender,
            UserPreferenceChangedEventArgs e)
        {
            // Only colour changes refresh the palette and raise Colors. Other preference
            // categories are ignored.
            if (e.Category == UserPreferenceCategory.Color)
            {
                this.ReflectSystemColors();
                this.RaiseOrganizerPropertyChangedEvent(OrganizerProperty.Colors);
            }
        }

        /// <summary> The image list that image indexes of CoolMenuItems refer to. </summary>
        [System.ComponentModel.Description("The image list.")]
        private SimpleImageList imageList;

        /// <summary>
        /// Gets or sets the image list that the image indexes of CoolMenuItems refer to.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The image list that the image indexes of menu items refer to.")]
        public SimpleImageList ImageList
        {
            get
            {
                return this.imageList;
            }

            set
            {
                this.imageList = value;
                this.RaiseOrganizerPropertyChangedEvent(OrganizerProperty.ImageList);
            }
        }

        /// <summary>
        /// Gets or sets a flag to indicate if menu item images are rendered.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("The displaying image flag.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DisplayingImage
        {
            get
            {
                return this.displayingImage;
            }

            set
            {
                // Every set raises the event, even when the value is unchanged.
                this.displayingImage = value;
                this.RaiseOrganizerPropertyChangedEvent(OrganizerProperty.DisplayingImageFlag);
            }
        }

        /// <summary>
        /// Gets or sets a flag to indicate if menu item text is rendered.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("The displaying text flag.")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DisplayingText
        {
            get
            {
                return this.displayingText;
            }

            set
            {
                this.displayingText = value;
                this.RaiseOrganizerPropertyChangedEvent(OrganizerProperty.DisplayingTextFlag);
            }
        }

        /// <summary>
        /// Gets the background Color of menu item images in their normal state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The background Color of menu item images in their normal state.")]
        public Color ImageBackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
        }

        /// <summary>
        /// Gets the background Color of main menu items in their normal state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The background Color of main menu items in their normal state.")]
        public Color MainMenuBackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
        }

        /// <summary>
        /// Gets the text Color of main menu items in their normal state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The text Color of main menu items in their normal state.")]
        public Color MainMenuTextColor
        {
            get
            {
                return this.textColor;
            }
        }

        /// <summary>
        /// Gets the background Color of menu items in their normal state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The background Color of menu items in their normal state.")]
        public Color MenuItemBackgroundColor
        {
            get
            {
                // LightLight is applied twice, so normal items are lighter than
                // PopupBackgroundColor, which applies it once to the same base colour.
                return ControlPaint.LightLight(ControlPaint.LightLight(this.backgroundColor));
            }
        }

        /// <summary>
        /// Gets the text Color of menu items in their normal state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The text Color of menu items in their normal state.")]
        public Color MenuItemTextColor
        {
            get
            {
                return this.textColor;
            }
        }

        /// <summary>
        /// Gets the background Color of main menu items in their popup state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The background Color of main menu items in their popup state.")]
        public Color PopupBackgroundColor
        {
            get
            {
                return ControlPaint.LightLight(this.backgroundColor);
            }
        }

        /// <summary>
        /// Gets the focus rectangle Color for main menu items in their popup state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The focus rectangle Color for main menu items in their popup state.")]
        public Color PopupFocusColor
        {
            get
            {
                return ControlPaint.Dark(this.backgroundColor);
            }
        }

        /// <summary>
        /// Gets the text Color of main menu items in their popup state.
        /// </summary>
        [System.ComponentModel.Description("The text Color of main menu items in their popup state.")]
        [System.ComponentModel.Category("Appearance")]
        public Color PopupTextColor
        {
            get
            {
                return this.textColor;
            }
        }
        
        /// <summary>
        /// Gets the background Color of menu items in their selected state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The background Color of menu items in their selected state.")]
        public Color SelectedBackgroundColor
        {
            get
            {
                return ControlPaint.LightLight(ControlPaint.LightLight(this.focusColor));
            }
        }

        /// <summary>
        /// Gets the focus rectangle Color for main menu items in their selected state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The focus rectangle Color for main menu items in their selected state.")]
        public Color SelectedFocusColor
        {
            get
            {
                return this.focusColor;
            }
        }

        /// <summary>
        /// Gets the text Color of menu items in their selected state.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The text Color of menu items in their selected state.")]
        public Color SelectedTextColor
        {
            get
            {
                return this.textColor;
            }
        }

        /// <summary>
        /// Gets the line Color for separator items.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The line Color for separator items.")]
        public Color SeparatorColor
        {
            get
            {
                return this.separatorColor;
            }
        }

        /// <summary> The background color. </summary>
        [System.ComponentModel.Description("The background color.")]
        private Color backgroundColor;

        /// <summary> The focus color. </summary>
        [System.ComponentModel.Description("The focus color.")]
        private Color focusColor;

        /// <summary> The separator color. </summary>
        [System.ComponentModel.Description("The separator color.")]
        private Color separatorColor;

        /// <summary> The text color. </summary>
        [System.ComponentModel.Description("The text color.")]
        private Color textColor;
    }
}
