/*
 * Builds the editor's window chrome and hands out the pieces other editor components plug into it:
 * a Syncfusion Office 2010 style ribbon with a backstage File view and keyboard accelerators, an
 * optional classic main menu, and a status bar. It also acts as a factory for menu items, toolbar
 * buttons, split buttons, combo boxes, ribbon tabs, tool strips and panel items. The owner-based
 * constructor builds the backstage first, then the ribbon that links to it, then the status bar.
 * The form-and-menu constructor only stores a form and a prebuilt main menu, so the ribbon,
 * accelerator and status bar members stay null on that path, and main menu methods rely on the
 * menu passed there. Every tool strip made by CreateToolStripEx is kept in a list and gets the
 * shared colour renderer again whenever the File button or a created ribbon tab is clicked.
 * Editable combo boxes switch the owner's command manager in and out of interactive edit mode as
 * they gain and lose focus.
 */
namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using IxdaLio.EditorBase.EditorComponentManager;
    using Syncfusion.Windows.Forms.Tools;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>User Interface Provider class.</summary>
    public class UserInterfaceProvider : IUserInterfaceProvider, IDisposable
    {
        #region Fields
        /// <summary>The Ribbon control houses the ribbon bar</summary>
        private RibbonControlAdv ribbonControlAdv;
        /// <summary>The Back Stage View</summary>
        private BackStageView backStageView;
        /// <summary>The Back Stage</summary>
        private BackStage backStage;
        /// <summary>Flag which signals whether this object has been disposed.</summary>
        private bool disposed = false;
        /// <summary>The main menu for the menu items.</summary>
        private MainMenu mainMenu = null;
        /// <summary>The owner for the UI provider.</summary>
        private IEditorComponentContainer owner = null;
        /// <summary>Editor status bar.</summary>
        private System.Windows.Forms.StatusBar statusBar = null;
        /// <summary>Editor status bar main panel.</summary>
        private System.Windows.Forms.StatusBarPanel statusBarMainPanel = null;
        /// <summary>The top-level form for the owner.</summary>
        private System.Windows.Forms.Form topLevelForm = null;
        /// <summary>Accelerator for the window.</summary>
        private Syncfusion.Windows.Forms.Tools.SuperAccelerator superAccelerator;
        /// <summary>
        /// One renderer instance built on Colortable2010 is shared by the File drop-down and every
        /// tracked tool strip, so ResetRibbonBarColours gives them all the same colours by
        /// assigning this same object to each.
        /// </summary>
        Office2010ToolStripRenderer colorRenderer = new Office2010ToolStripRenderer(new Colortable2010(), Office2010ToolStripRenderer.ERENDERTYPE.Default);

        /// <summary>Zee singleton image dictionary</summary>
        DorneNor.ImageProvider.ImageProvider _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;

        /// <summary>Stores a list of all added toolstrip ex's to hack the olour green</summary>
        System.Collections.ArrayList toolStripExList = new ArrayList();

        #endregion

        #region Constructors
        /// <summary>Constructor.</summary>
        public UserInterfaceProvider(IEditorComponentContainer owner)
        {
            this.owner = owner;
            // The owner's top-level form must be a Form: the `as` cast gives null otherwise, and
            // the backstage view set-up below reads its Container.
            this.topLevelForm = this.owner.TopLevelForm as Form;

            // The instantiation of the back end stuff must be before the 'ribbon as it is processed in the sequence that the controls are added
            this.backStage = new BackStage();
            this.backStage.ActiveTabFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.backStage.AllowDrop = false;
            this.backStage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backStage.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.backStage.ItemSize = new System.Drawing.Size(160, 25);
            this.backStage.Location = new System.Drawing.Point(6, 149);
            this.backStage.Name = "backStage1";
            this.backStage.OfficeColorScheme = Syncfusion.Windows.Forms.Tools.ToolStripEx.ColorScheme.Black;
            this.backStage.TabGap = 3;
            this.backStage.TabIndex = 1;
            // The backstage is not added to any control here; it starts hidden and is reached only
            // through the backstage view that is linked to it below.
            this.backStage.Visible = false;
            this.backStage.BackColor = System.Drawing.SystemColors.Control;

            // The view is created on the form's component container and is hosted by the form
            // itself, with no separate host control.
            this.backStageView = new BackStageView(this.topLevelForm.Container);
            this.backStageView.BackStage = this.backStage;
            this.backStageView.HostControl = null;
            this.backStageView.HostForm = this.topLevelForm;

            this.ribbonControlAdv = new RibbonControlAdv();
            this.ribbonControlAdv.RibbonStyle = Syncfusion.Windows.Forms.Tools.RibbonStyle.Office2010;
            this.ribbonControlAdv.Location = new System.Drawing.Point(1, 0);
            this.ribbonControlAdv.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.ribbonControlAdv.Name = "ribbonControlAdv";
            this.ribbonControlAdv.Size = new Size(976, 143);
            this.ribbonControlAdv.SystemText.QuickAccessDialogDropDownName = "Start menu";
            this.ribbonControlAdv.TabIndex = 0;
            this.ribbonControlAdv.Text = "ribbonControlAdv1";
            this.ribbonControlAdv.BackColor = Color.FromArgb(253, 253, 253);
            this.ribbonControlAdv.ForeColor = Color.FromArgb(130, 130, 130);
            // The File menu button and the title share the green 128,191,20, while text uses the
            // grey 130,130,130 also given to created tool strips and panel items.
            this.ribbonControlAdv.MenuColor = Color.FromArgb(128, 191, 20);
            this.ribbonControlAdv.TitleColor = Color.FromArgb(128, 191, 20);
            this.ribbonControlAdv.MenuButtonText = "File";
            // The ribbon goes onto the owner's TopLevelForm controls, which is the same form as
            // topLevelForm whenever the cast above succeeded.
            this.owner.TopLevelForm.Controls.Add(this.ribbonControlAdv);
            

            
            Office2010ToolStripRenderer office2010Renderer = new Office2010ToolStripRenderer();
            Office12ToolStripRenderer office12Renderer = new Office12ToolStripRenderer();
            // The File drop-down uses the shared renderer, not a fresh one, so it matches the tool
            // strips recoloured by ResetRibbonBarColours.
            this.ribbonControlAdv.MenuButtonDropDown.Renderer = colorRenderer;
            this.ribbonControlAdv.BackStageView = this.backStageView;
            this.ribbonControlAdv.ShowMinimizeButton = true;
            // Clicking the File button runs the same handler as the ribbon tabs, so opening the
            // backstage also reapplies the tool strip colours.
            this.ribbonControlAdv.MenuButtonClick += new EventHandler(ribbonTab_Click);
            this.ribbonControlAdv.MenuButtonDropDown.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            // The accelerator is bound to the form and must exist before any Create or
            // AddRibbonTabItem call that registers a key with it; "F" is the key given to the File
            // menu button.
            this.superAccelerator = new SuperAccelerator(this.topLevelForm);
            this.superAccelerator.SetMenuButtonAccelerator(this.ribbonControlAdv, "F");

            // At this point no tool strip has been created yet, so the list is empty and the call
            // changes nothing; strips made later get their colours on the next tab or File click.
            ResetRibbonBarColours();

            // These status bar components don't really have a home yet
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusBar.Name = "statusBar";
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(695, 22);
            this.statusBar.TabIndex = 0;

            this.statusBarMainPanel = new System.Windows.Forms.StatusBarPanel();
            // Spring sizing lets the main "Ready" panel take up whatever width the fixed-width
            // dynamic panels leave, so 655 is only its starting width.
            this.statusBarMainPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarMainPanel.Text = "Ready";
            this.statusBarMainPanel.Width = 655;
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                    this.statusBarMainPanel});
            this.topLevelForm.Controls.Add(this.statusBar);
        }

        /// <summary>Constructor.</summary>
        public UserInterfaceProvider(Form topLevelForm, MainMenu prebuildMainMenu)
        {
            // Only a form and a main menu are kept here; owner, ribbon, accelerator and status bar
            // stay null, so the focus handlers do nothing and ribbon or status bar calls fail.
            this.topLevelForm = topLevelForm;
            this.mainMenu = prebuildMainMenu;
        }
        #endregion

        #region Methods
        /// <summary>Adds a main menu item to the main menu.</summary>
        public int AddMainMenuItem(IMenuItemBase menuItem, int index)
        {
            // Only the two wrapper types are accepted; index -1 appends, any other index inserts
            // there, and the position reported by the menu collection is returned, e.g. appending
            // to a menu of 3 items returns 3.
            if (menuItem is BrinorioMenuItem)
            {
                if (index == -1) 
				{
					return this.mainMenu.MenuItems.Add((menuItem as BrinorioMenuItem).MenuItem);
				} 
				else 
				{
					return this.mainMenu.MenuItems.Add(index, (menuItem as BrinorioMenuItem).MenuItem);
				}
            }
            else if (menuItem is BrinorioMenuSeparator)
            {
               if (index == -1) 
				{
					return this.mainMenu.MenuItems.Add((menuItem as BrinorioMenuSeparator).MenuItem);
				} 
				else 
				{
					return this.mainMenu.MenuItems.Add(index, (menuItem as BrinorioMenuSeparator).MenuItem);
				}
            }
            else
            {
                throw new ArgumentException("Argument must be CycadMenuItem menu item", "menuItem");
            }
        }

        /// <summary>Adds a Tab item to the ribbon bar.</summary>
        public int AddRibbonTabItem(ToolStripTabItem toolStripTabItem, string accelerator)
        {
            // The tab is shown in the ribbon header; the accelerator must not be null because its
            // Length is read, and an empty string means no key. The method returns 0 whatever
            // happens.
            ribbonControlAdv.Header.AddMainItem(toolStripTabItem);
            if (accelerator.Length > 0)
                superAccelerator.SetAccelerator(toolStripTabItem, accelerator);
            return 0;
        }

        /// <summary>Adds a main menu item to the main menu.</summary>
        public int AddMainMenuItemAfter(IMenuItemBase menuItem, IMenuItemBase existingItem)
        {
            // The new item goes directly after the existing one: if that item sits at index 2, the
            // new one is inserted at 3 and later items move down by one.
            int index = -1;
            if (existingItem is BrinorioMenuItem)
            {
                index = this.mainMenu.MenuItems.IndexOf((existingItem as BrinorioMenuItem).MenuItem);
                // An item that is not in the main menu is rejected here, so AddMainMenuItem never
                // receives the append value -1 from this path.
                if (index == -1)
                    throw new ArgumentException("MenuItem must be in the main menu", "existingItem");
            }
            else if (existingItem is BrinorioMenuSeparator)
            {
                index = this.mainMenu.MenuItems.IndexOf((existingItem as BrinorioMenuSeparator).MenuItem);
                if (index == -1)
                    throw new ArgumentException("MenuItem must be in the main menu", "existingItem");
            }
            else
            {
                throw new ArgumentException("Argument must be DotNetMenuItem menu item", "existingItem");
            }
            
            return this.AddMainMenuItem(menuItem, index + 1);
        }
        /// <summary>Clears the main menu of all the menu items.</summary>
        public void ClearMainMenu()
        {
            // Removes every top-level entry, separators included.
            this.mainMenu.MenuItems.Clear();
        }

        /// <summary>Completes the initialization for the user interface provider.</summary>
        public void CompleteInitialization()
        {
        }

        /// <summary>Creates a command menu item.</summary>
        public IMenuItem CreateCommandMenuItem(string text, Image imageIncoming, string description, EventHandler onClick)
        {
            // use the cool menu item as it has the
            // images on the left
            CoolCommandMenuItem coolMenuItem = new CoolCommandMenuItem(text);
            // The image is shown on the left of the item, and the description becomes its tooltip.
            coolMenuItem.ImageMenuItem = imageIncoming;
            coolMenuItem.ToolTipText = description;

            BrinorioMenuItem menuItem = new BrinorioMenuItem(coolMenuItem);
            // A null handler is skipped, so the item can be wired later through the returned
            // wrapper.
            if (onClick != null) menuItem.Click += onClick;
            return menuItem;
        }

        /// <summary>Creates a command menu list menu item.</summary>
        public IMenuList CreateCommandMenuListItem(string text, Image imageIncoming,  string description, EventHandler onSelectedIndexChanged)
        {
            // use the cool menu item as it has the
            // images on the left
            CoolCommandMenuItem coolMenuItem = new CoolCommandMenuItem(text);
            coolMenuItem.ImageMenuItem = imageIncoming;
            coolMenuItem.ToolTipText = description;

            // The list wrapper raises SelectedIndexChanged instead of Click; the handler is
            // attached only when given.
            CycadMenuList menuItem = new CycadMenuList(coolMenuItem);
            if (onSelectedIndexChanged != null) menuItem.SelectedIndexChanged += onSelectedIndexChanged;
            return menuItem;
        }

        /// <summary>Creates a toolstrip button.</summary>
        public IToolbarButton CreateCommandToolStripButton(
            System.Windows.Forms.TextImageRelation textImageRelation, ToolStripItemDisplayStyle dispStyle, string text, string imageFilename,
            string description, EventHandler onClick, string accelerator)
        {
            // The image is looked up by file name in the shared image provider only when a name is
            // given; magenta pixels are drawn transparent and ImageScaling None keeps the image at
            // its own size.
            ToolStripButton button = new ToolStripButton();
            if (imageFilename != null)
                button.Image = _imageProvider.GetImage(imageFilename);
            button.AutoToolTip = false;
            button.ImageTransparentColor = Color.Magenta;
            // The caption doubles as the control's Name, so two buttons with the same text share a
            // name.
            button.Name = text;
            button.Size = new System.Drawing.Size(43, 20);
            button.Text = text;
            button.DisplayStyle = dispStyle;
            button.TextImageRelation = textImageRelation;
            button.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            // Attaching a null handler with += leaves the event unchanged, so no null check is
            // needed here.
            button.Click += onClick;
            // The accelerator string must not be null; an empty string skips key registration.
            if (accelerator.Length > 0)
                superAccelerator.SetAccelerator(button, accelerator);

            return new BrinorioToolStripButton(button);
        }

        /// <summary>Creates a command toolbar list.</summary>
        public IToolStripComboBox CreateCommandToolbarList(int width,string description, bool allowEdit, bool numbersOnly, EventHandler onSelectedIndexChanged, EventHandler onTextChanged, EventHandler onCancelText)
        {
            // create the tool strip combo box
            ToolStripComboBox comboBox = new ToolStripComboBox();
            // The width is in pixels and the description becomes the tooltip.
            comboBox.Width = width;
            comboBox.ToolTipText = description;

            // add edit functions
            if (allowEdit)
            {
                // Editable lists use DropDown, and their inner ComboBox control switches the
                // command manager's interactive edit mode on at GotFocus and off at LostFocus.
                comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                comboBox.Control.GotFocus += new EventHandler(toolbarListComboBoxControl_GotFocus);
                comboBox.Control.LostFocus += new EventHandler(toolbarListComboBoxControl_LostFocus);
            }
            else
            {
                // Non-editable lists use DropDownList, so only listed values can be chosen and
                // edit mode is never toggled.
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }

            // add events handlers
            if (onSelectedIndexChanged != null)
                comboBox.SelectedIndexChanged += onSelectedIndexChanged;
            if (onTextChanged != null)
                comboBox.TextChanged += onTextChanged;
            // The cancel handler runs when the tool strip item loses focus, separately from the
            // edit mode handlers on the inner control.
            if (onCancelText != null)
                comboBox.LostFocus += onCancelText;

            return new CycadToolStripComboBox(comboBox);
        }

        /// <summary>Creates a command tool strip button.</summary>
        public IToolbarButton CreateCommandOfficeSplitButton(
            System.Windows.Forms.TextImageRelation textImageRelation, ToolStripItemDisplayStyle dispStyle, string text, string imageFilename, 
            string description, EventHandler onClick, EventHandler onClickDD, string accelerator)
        {
            // This builds the same kind of button as CreateCommandToolStripButton but as an Office
            // split button; onClick serves the button part and onClickDD runs as the drop-down
            // opens.
            OfficeSplitButton2 button = new OfficeSplitButton2();
            if (imageFilename != null)
                button.Image = _imageProvider.GetImage(imageFilename);
            button.AutoToolTip = false;
            button.ImageTransparentColor = Color.Magenta;
            button.Name = text;
            button.Size = new System.Drawing.Size(43, 20);
            button.Text = text;
            button.DisplayStyle = dispStyle;
            button.TextImageRelation = textImageRelation;
            button.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            button.DropDownText = "Select a printer, number of copies and ";
            button.Click += onClick;
            button.DropDownOpening += onClickDD;
            if (accelerator.Length > 0)
                superAccelerator.SetAccelerator(button, accelerator);

            return new CycadOfficeSplitButton(button);
        }

        /// <summary>Creates a toolstrip button.</summary>
        public IToolbarButton CreateCommandToolStripDropDownButton(
            System.Windows.Forms.TextImageRelation textImageRelation, ToolStripItemDisplayStyle dispStyle, string text, string imageFilename, 
            string description, EventHandler onClick, EventHandler onClickDD, string accelerator)
        {
            // A standard split button sized 63 by 23, with Click for the main part and
            // DropDownOpening for the arrow; GetDropLocationOfSender can give the screen point
            // below such a button.
            ToolStripSplitButton button = new ToolStripSplitButton();
            if (imageFilename != null)
                button.Image = _imageProvider.GetImage(imageFilename);
            button.AutoToolTip = false;
            button.ImageTransparentColor = Color.Magenta;
            button.Name = text;
            button.Size = new System.Drawing.Size(63,23);
            button.Text = text;
            button.DisplayStyle = dispStyle;
            button.TextImageRelation = textImageRelation;
            button.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            button.Click += onClick;
            button.DropDownOpening += onClickDD;
            if (accelerator.Length > 0)
                superAccelerator.SetAccelerator(button, accelerator);

            return new CycadToolStripSplitButton(button);
        }

        /// <summary>Creates a file open menu item.</summary>
        public IFileMenuItem CreateFileOpenMenuItem(string path, int index, EventHandler onClick)
        {
            // The path and index go to the file item unchanged; with path "report.xml" the tooltip
            // reads "Open report.xml", and a null path leaves the tooltip unset.
            FileOpenMenuItem menuItem = new FileOpenMenuItem(path, index);
            if (path != null) menuItem.ToolTipText = "Open " + path;

            BrinorioFileMenuItem cyMenuItem = new BrinorioFileMenuItem(menuItem);
            if (onClick != null) cyMenuItem.Click += onClick;
            return cyMenuItem;
        }

        /// <summary>Creates a main menu item.</summary>
        public IMenuItem CreateMainMenuItem(string text)
        {
            // A bare text item with no image or handler, meant to hold child items;
            // CreateSubMenuItem builds the same thing.
            return new BrinorioMenuItem(new IxdaLio.ToolboxCore.CoolMenuItem(text));
        }

        /// <summary>Creates a regular menu item.</summary>
        public IMenuItem CreateMenuItem(string text, Image imageIncoming, string description, EventHandler onClick)
        {
            // use the cool menu item as it has the
            // images on the left
            IxdaLio.ToolboxCore.CoolMenuItem coolMenuItem = new IxdaLio.ToolboxCore.CoolMenuItem(text, imageIncoming);
            // Unlike CreateMenuListItem, the image here is passed through the constructor instead
            // of being set on ImageMenuItem.
            coolMenuItem.ToolTipText = description;
            

            BrinorioMenuItem menuItem = new BrinorioMenuItem(coolMenuItem);
            if (onClick != null) menuItem.Click += onClick;

            return menuItem;
        }

        /// <summary>Creates a menu list menu item.</summary>
        public IMenuList CreateMenuListItem(string text, Image imageIncoming, string description, EventHandler onSelectedIndexChanged)
        {
            // use the cool menu item as it has the
            // images on the left
            IxdaLio.ToolboxCore.CoolMenuItem coolMenuItem = new IxdaLio.ToolboxCore.CoolMenuItem(text);
            coolMenuItem.ImageMenuItem = imageIncoming;
            coolMenuItem.ToolTipText = description;

            CycadMenuList menuItem = new CycadMenuList(coolMenuItem);
            if (onSelectedIndexChanged != null) menuItem.SelectedIndexChanged += onSelectedIndexChanged;
            return menuItem;
        }

        /// <summary>Creates a separator item.</summary>
        public IMenuSeparator CreateSeparatorMenuItem()
        {
            // A menu item whose caption is "-", the Windows Forms convention for a separator line,
            // wrapped so that AddMainMenuItem accepts it.
            return new BrinorioMenuSeparator(new IxdaLio.ToolboxCore.CoolMenuItem("-"));
        }

        /// <summary>Creates a sub menu item.</summary>
        public IMenuItem CreateSubMenuItem(string text)
        {
            return new BrinorioMenuItem(new IxdaLio.ToolboxCore.CoolMenuItem(text));
        }

        /// <summary>Creates a tool strip tab item</summary>
        public ToolStripTabItem CreateToolStripTabItem(string tabName, string accelerator)
        {
            // The tab is only built here; callers still pass it to AddRibbonTabItem to show it.
            // For tab name "Home" the panel is named "HomePanel", while the panel text is always
            // "Drawing".
            ToolStripTabItem ribbonTab = new ToolStripTabItem();
            ribbonTab.Panel.Name = tabName + "Panel";
            ribbonTab.Panel.ScrollPosition = 0;
            ribbonTab.Panel.TabIndex = 3;
            ribbonTab.Panel.Text = "Drawing";
            ribbonTab.Position = 0;            
            ribbonTab.Size = new System.Drawing.Size(52, 19);
            ribbonTab.Text = tabName;
            // Each created tab reapplies the shared colour renderer when clicked.
            ribbonTab.Click += new EventHandler(ribbonTab_Click);
            return ribbonTab;
        }

        /// <summary>
        /// Shared by the File menu button and every tab from CreateToolStripTabItem; it only
        /// reapplies the tool strip colours.
        /// </summary>
        private void ribbonTab_Click(object sender, EventArgs e)
        {
            ResetRibbonBarColours();
        }

        /// <summary>
        /// Reassigns the shared renderer to every tool strip made by CreateToolStripEx, in creation
        /// order; it is public so callers can restore the colours at other times too.
        /// </summary>
        public void ResetRibbonBarColours()
        {
            // The cast in foreach holds because the list is only filled by CreateToolStripEx.
            foreach (ToolStripEx toolStripEx in this.toolStripExList)
            {
                toolStripEx.Renderer = this.colorRenderer;    
            }
        }

        /// <summary>Creates a tool strip tab item</summary>
        public ToolStripEx CreateToolStripEx(string name, string text, int width)
        {
            // Strips are laid out in flow style with no grip and Office 12 mode on; the name is
            // also the caption shown when the strip collapses into a drop-down button.
            ToolStripEx toolStrip = new ToolStripEx();
            toolStrip.AutoSize = false;
            toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            toolStrip.ForeColor = Color.FromArgb(130, 130, 130);
            toolStrip.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            toolStrip.Location = new System.Drawing.Point(0, 1);
            toolStrip.Name = name;
            toolStrip.CollapsedDropDownButtonText = name;
            // A width of 0 means the strip sizes itself; any other width gives a fixed size of
            // width by 163, e.g. 120 gives 120 by 163.
            if (width == 0)
                toolStrip.AutoSize = true;
            else
                toolStrip.Size = new System.Drawing.Size(width, 163);
            toolStrip.TabIndex = 0;
            toolStrip.Text = text;
            toolStrip.Office12Mode = true;

            toolStrip.ShowLauncher = false;
            // The collapsed drop-down is registered with the accelerator using a null key.
            superAccelerator.SetCollapsedDropDownAccelerator(toolStrip, null);
            // Tracking the strip lets later ResetRibbonBarColours calls apply the shared renderer
            // to it; nothing assigns that renderer at creation.
            this.toolStripExList.Add(toolStrip);
            return toolStrip;
        }

        /// <summary>Creates a tool strip panel item</summary>
        public ToolStripPanelItem CreateToolStripPanelItem(string name, bool groupedButtons, bool standardLayout)
        {
            // Panel items group controls inside a tool strip, use a transparent background with no
            // border, append on merge and overflow as needed.
            ToolStripPanelItem toolStripPanelItem = new ToolStripPanelItem();
            toolStripPanelItem.CausesValidation = false;
            toolStripPanelItem.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            toolStripPanelItem.ForeColor = Color.FromArgb(130, 130, 130);
            toolStripPanelItem.BackColor = Color.FromArgb(253, 253, 253);
            toolStripPanelItem.Name = name;
            toolStripPanelItem.Text = "";
            toolStripPanelItem.Transparent = true;
            toolStripPanelItem.MergeAction = System.Windows.Forms.MergeAction.Append;
            toolStripPanelItem.Overflow = System.Windows.Forms.ToolStripItemOverflow.AsNeeded;
            toolStripPanelItem.UseStandardLayout = true;
            toolStripPanelItem.BorderStyle = Syncfusion.Windows.Forms.Tools.ToolStripBorderStyle.None;
            toolStripPanelItem.GroupedButtons = groupedButtons;
            // The caller's standardLayout is the value that takes effect, since it replaces the
            // true assigned a few lines above.
            toolStripPanelItem.UseStandardLayout = standardLayout;
            toolStripPanelItem.BorderStyle = Syncfusion.Windows.Forms.Tools.ToolStripBorderStyle.None;
            return toolStripPanelItem;
        }

        /// <summary>Called when the object is being disposed or finalized.</summary>
        public virtual void Dispose()
        {
            // Only references are dropped; no control is disposed here, and calling Dispose again
            // changes nothing apart from setting the flag.
            if (!this.disposed)
            {
                this.owner = null;
                this.topLevelForm = null;
                this.mainMenu = null;
                this.statusBar = null;
                this.statusBarMainPanel = null;
            }
            this.disposed = true;
        }

        /// <summary>Gets the location of the given sender UI component.</summary>
        public System.Drawing.Point GetDropLocationOfSender(object sender)
        {
            // For a split button, returns the screen point at its bottom-left corner so a menu can
            // open just below it; any other sender gives the point (0,0).
            System.Drawing.Point point = new System.Drawing.Point();

            if (sender is System.Windows.Forms.ToolStripSplitButton)
            {
                System.Windows.Forms.ToolStripSplitButton item = sender as  System.Windows.Forms.ToolStripSplitButton;
                if (item == null)
                    throw new Exception("Coolbar item without button control");
                Rectangle r = item.Bounds;
                // Bounds are relative to the owning tool strip, so that strip converts them:
                // bounds left 40 and bottom 23 on a strip at screen (100,200) give (140,223).
                point = item.Owner.PointToScreen(new Point(r.Left, r.Bottom));
            }
            return point;
        }

        /// <summary>Initializes the user interface provider.</summary>
        public void Initialize()
        {
        }
        
        /// <summary>Inserts a status bar panel to the status bar.</summary>
        public void InsertDynamicStatusBarPanel(string name, int index, int width, string text)
        {
            // Dynamic panels are marked by their type and have a fixed width with no auto sizing;
            // the name is what the update and remove methods search for.
            CycadStatusBarPanel panel = new CycadStatusBarPanel(name);
            panel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.None;
            panel.Width = width;
            panel.Text = text;
            // The index must be from 0 to the current panel count; 0 places the panel before the
            // main "Ready" panel.
            this.statusBar.Panels.Insert(index, panel);
        }

        /// <summary>Removes all the status bar panels from the status bar.</summary>
        public void RemoveAllDynamicStatusBarPanels()
        {
            // Only dynamic panels are removed and the main panel stays. With panels [Ready, A, B],
            // Ready is kept and i becomes 1, A is removed so B moves to 1, B is removed and the
            // loop ends with count 1.
            int i = 0;
            while (i < this.statusBar.Panels.Count)
            {
                if (this.statusBar.Panels[i] is CycadStatusBarPanel)
                {
                    this.statusBar.Panels.RemoveAt(i);
                }
                else
                {
                    i++; // only if the item is not a panel do we incriment the counter
                }
            }
               
        }

        /// <summary>Removes a status bar panel from the status bar.</summary>
        public void RemoveDynamicStatusBarPanel(string name)
        {
            // Removes the first dynamic panel whose name matches and stops there; an unknown name
            // changes nothing, and the plain main panel is never matched.
            CycadStatusBarPanel cyPanel;
            foreach (System.Windows.Forms.StatusBarPanel item in this.statusBar.Panels)
            {
                if (item is CycadStatusBarPanel)
                {
                    cyPanel = item as CycadStatusBarPanel;
                    if (cyPanel.Name == name)
                    { 
                        this.statusBar.Panels.Remove(item);
                        break; // only ever one item of the given name
                    }
                }
            }
        }

        /// <summary>The panel control where the content should appear.</summary>
        public System.Windows.Forms.Control ContentPanel
        {
            // The content area is the top-level form itself; it is null after Dispose.
            get { return this.topLevelForm; }
        }

        /// <summary>Backstage for 2010 file menu items.</summary>
        public BackStage BackStageObj
        {
            // Null when the form-and-menu constructor was used.
            get { return backStage; }
        }

        /// <summary>The panel control where the content should appear.</summary>
        public RibbonControlAdv RibbonControlAdv
        {
            // Null when the form-and-menu constructor was used.
            get { return ribbonControlAdv; }
        }


        /// <summary>
        /// Set the text of the main status bar panel.
        /// </summary>
        /// <param name="text">The text to set.</param>
        public void SetMainStatusBarPanelText(string text)
        {
            // As of .Net 2.0 UI components have an ownership policy so if
            // the owner of the component is different it cant update safely
            // So we Invoke back to the UI thread and do it via a delegate
            try
            {
                // Off the UI thread, Invoke calls this same method again on the status bar's
                // thread and waits; there InvokeRequired is false, so the text is set directly.
                if (this.statusBar.InvokeRequired)
                {
                    this.statusBar.Invoke(new SetMainStatusBarPanelTextTS(this.SetMainStatusBarPanelText), new object[] { text });
                }
                else
                {
                    this.statusBarMainPanel.Text = text;
                }
            }
            catch
            {
                // The UI is shutting down or the Invoke failed
            }
        }
        /// <summary>Sets the given menu item as the (MDI) window list parent menu item.</summary>
        public void SetWindowListMenuItem(IMenuItem menuItem)
        {
            // Setting MdiList makes this menu list the open MDI child windows; only the menu item
            // wrapper is accepted.
            if (menuItem is BrinorioMenuItem)
            {
                (menuItem as BrinorioMenuItem).MenuItem.MdiList = true;

            }
            else
            {
                throw new ArgumentException("Argument must be CycadMenuItem menu item", "menuItem");
            }
        }

        /// <summary>Handles the GotFocus event for toolbar list combo box controls.</summary>
        private void toolbarListComboBoxControl_GotFocus(object sender, EventArgs e)
        {
            // The Contains check guards the indexer lookup, so an owner without a command manager,
            // or no owner at all, leaves edit mode untouched.
            if (owner != null && owner.EditorComponents.Contains("CommandManager"))
            {
                CommandManager.ICommandManager cmdMgr = owner.EditorComponents["CommandManager"] as CommandManager.ICommandManager;
                cmdMgr.InteractiveEditMode = true;
            }
        }

        /// <summary>Handles the LostFocus event for toolbar list combo box controls.</summary>
        private void toolbarListComboBoxControl_LostFocus(object sender, EventArgs e)
        {
            // Counterpart of the GotFocus handler: leaving the combo box ends interactive edit
            // mode.
            if (owner != null && owner.EditorComponents.Contains("CommandManager"))
            {
                CommandManager.ICommandManager cmdMgr = owner.EditorComponents["CommandManager"] as CommandManager.ICommandManager;
                cmdMgr.InteractiveEditMode = false;
            }
        }

        /// <summary>Handles the GotFocus event for toolbar list text box controls.</summary>
        private void toolbarTextBoxControl_GotFocus(object sender, EventArgs e)
        {

            // Same command manager lookup as the combo box focus handlers, turning edit mode on
            // when a toolbar text box gets focus.
            if (owner != null && owner.EditorComponents.Contains("CommandManager"))
            {
                CommandManager.ICommandManager cmdMgr = owner.EditorComponents["CommandManager"] as CommandManager.ICommandManager;
                cmdMgr.InteractiveEditMode = true;
            }
        }

        /// <summary>Handles the LostFocus event for toolbar list text box controls.</summary>
        private void toolbarTextBoxControl_LostFocus(object sender, EventArgs e)
        {
            // Turns edit mode off when the text box loses focus, through the same guarded lookup.
            if (owner != null && owner.EditorComponents.Contains("CommandManager"))
            {
                CommandManager.ICommandManager cmdMgr = owner.EditorComponents["CommandManager"] as CommandManager.ICommandManager;
                cmdMgr.InteractiveEditMode = false;
            }
        }

        /// <summary>Updates a status bar panel in the status bar.</summary>
        public void UpdateDynamicStatusBarPanel(string name, int width, string text)
        {
            // Changes the width and text of the first dynamic panel with the given name; an
            // unknown name changes nothing and no panel is created.
            CycadStatusBarPanel cyPanel;
            foreach (System.Windows.Forms.StatusBarPanel item in this.statusBar.Panels)
            {
                cyPanel = item as CycadStatusBarPanel;
                if (cyPanel != null)
                {
                    if (cyPanel.Name == name)
                    {
                        item.Width = width;
                        item.Text = text;
                        break; // only ever one item of the given name
                    }
                }
            }
        }

        #endregion

        #region Properties
        /// <summary>Flag to determine if this object has been disposed.</summary>
        [Browsable(false)]
        public bool Disposed { get { return this.disposed; } }

        /// <summary>The status bar for the UI.</summary>
        public System.Windows.Forms.StatusBar StatusBar
        {
            // Null when the form-and-menu constructor was used, and also after Dispose.
            get { return this.statusBar; }
        }
        #endregion

        #region Delegates

        /// <summary>
        /// Has the same signature as SetMainStatusBarPanelText so Invoke can call that method back
        /// on the status bar's thread.
        /// </summary>
        private delegate void SetMainStatusBarPanelTextTS(string text);

        #endregion
    }
}
