/*
 * Hosts a panel that shows one item's control, with a stack of full-width item buttons below it, a
 * draggable splitter setting how many buttons the stack shows, and a bottom tray of small icon
 * buttons. RecalcLayout fills the stack top-down until its height runs out, then places further
 * items in the tray from right to left, and puts items that still do not fit into the option
 * button's menu. Selecting an item hosts its control, moves the item to the front of Items and
 * lays out again, so the selected item is always the first button. The inRecalcLayout and
 * inReorganization flags stop a layout from starting inside another one or during that move to the
 * front.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace IxdaLio.ToolboxCore
{
	#region Class
	/// <summary>
	/// Group List Control class.
	/// </summary>
	[ToolboxItem(true)]
	[DefaultProperty("Items")]
	[Description("Group List Control class.")]
	[DefaultEvent("SelectionChanged")]
	public class GroupListControl : UserControl
	{
		#region Designer controls - DON'T DELETE!
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The button panel for this control.
		/// </summary>
		[Description("The button panel for this control.")]
		private System.Windows.Forms.Panel buttonPanel;
		/// <summary>
		/// The control panel for this control.
		/// </summary>
		[Description("The control panel for this control.")]
		private System.Windows.Forms.Panel controlPanel;
		/// <summary>
		/// The tool tips for this control.
		/// </summary>
		[Description("The tool tips for this control.")]
		private System.Windows.Forms.ToolTip toolTips;
		/// <summary>
		/// The group list tray panel for this control.
		/// </summary>
		[Description("The group list tray panel for this control.")]
		private GroupListTrayPanel trayPanel;
		/// <summary>
		/// The group list splitter for this control.
		/// </summary>
		[Description("The group list splitter for this control.")]
		private GroupListSplitter splitter;
		#endregion
		/// <summary>
		/// The collection of group items for this control.
		/// </summary>
		[Description("The collection of group items for this control.")]
		private GroupListItemCollection items;
		/// <summary>
		/// The collection of option list items
		/// </summary>
		[Description("The collection of option list items")]
		private SimpleGroupListItemCollection optionListItems;
		/// <summary>
		/// The currently selected item for this control.
		/// </summary>
		[Description("The currently selected item for this control.")]
		private GroupListItem selectedItem;
		/// <summary>
		/// The option button for this control.
		/// </summary>
		[Description("The option button for this control.")]
		private GroupListTrayOptionButton optionButton;
		/// <summary>
		/// The SelectionChanged event.
		/// </summary>
		[Description("The SelectionChanged event.")]
		public event EventHandler SelectionChanged;
		/// <summary>
		/// The GroupItemContextMenu event.
		/// </summary>
		[Description("The GroupItemContextMenu event.")]
		public event GroupItemContextMenuHandler GroupItemContextMenu;
		/// <summary>
		/// Flag to determine if tray icons are allowed in the control.
		/// </summary>
		[Description("Flag to determine if tray icons are allowed in the control.")]
		private bool allowTrayIcons = true;
		/// <summary>
		/// The recalc layout flag.
		/// </summary>
		[Description("The recalc layout flag.")]
		private bool inRecalcLayout;
		/// <summary>
		/// The reorganization flag.
		/// </summary>
		[Description("The reorganization flag.")]
		private bool inReorganization;
		/// <summary>
		/// The number of buttons shown in the button panel.
		/// </summary>
		[Description("The number of buttons shown in the button panel.")]
		private int buttonPanelButtonCount;

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public GroupListControl()
		{
			// Must run first: the lines below use the splitter and tray panel it creates.
			InitializeComponent();
			this.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular);
			base.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular);
			this.SetStyle(ControlStyles.Selectable, true);
			this.TabStop = true;
			toolTips = new ToolTip();

			// The collection is given this control as its owner.
			items = new GroupListItemCollection(this);
			optionListItems = new SimpleGroupListItemCollection();
			selectedItem = null;

			// Starts the button panel at its border height, so no buttons show; MinSize keeps a
			// drag from shrinking it further.
			this.splitter.SplitPosition = SystemInformation.Border3DSize.Height;
			this.splitter.MinSize = SystemInformation.Border3DSize.Height;

			optionButton = new GroupListTrayOptionButton();
			// Sets the option button at the tray's right edge; tray icons are later packed
			// leftward from its left edge.
			optionButton.Location = new Point(trayPanel.ClientSize.Width - optionButton.Width, 0);
			toolTips.SetToolTip(optionButton, "Show options and extra libraries");
			trayPanel.Controls.Add(optionButton);
			// Builds the first layout now that the items collection and the option button exist.
			this.RecalcLayout();
		}
		#endregion

		#region Destructor
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			// The finally block makes base.Dispose run even if disposing a child throws.
			try
			{
				if (disposing)
				{
					if (toolTips != null)
					{
						toolTips.Dispose();
						// Nulling the fields makes a second Dispose call skip these objects.
						toolTips = null;
					}

					if (components != null)
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion

		#region NonDesigner code
		/// <summary>
		/// Handles the GotFocus event for this control.
		/// </summary>
		[Description("Handles the GotFocus event for this control.")]
		protected override void OnGotFocus(EventArgs e)
		{
			// Focus is passed on to the control panel, whose GotFocus handler passes it on to the
			// hosted item control.
			base.OnGotFocus(e);

			// send the focus to the current control
			this.controlPanel.Focus();
		}

		/// <summary>
		/// Handles the Resize event.
		/// </summary>
		[Description("Handles the Resize event.")]
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Panel sizes decide how many buttons fit in the stack and tray, so any resize needs a
			// new layout.
			this.RecalcLayout();
		}

		/// <summary>
		/// Raises the SelectionChanged event for this item.
		/// </summary>
		[Description("Raises the SelectionChanged event.")]
		protected void RaiseSelectionChangedEvent()
		{
			this.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Handles the SelectionChanged event.
		/// </summary>
		[Description("Handles the SelectionChanged event.")]
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			// With no subscribers the event is skipped instead of raised on null.
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

		/// <summary>
		/// Raises the GroupItemContextMenu event for this item.
		/// </summary>
		[Description("Raises the GroupItemContextMenu event for this item.")]
		protected void RaiseGroupItemContextMenuEvent(GroupItemContextMenuArgs e)
		{
			this.OnGroupItemContextMenu(e);
		}

		/// <summary>
		/// Handles the GroupItemContextMenu event.
		/// </summary>
		[Description("Handles the GroupItemContextMenu event.")]
		protected virtual void OnGroupItemContextMenu(GroupItemContextMenuArgs e)
		{
			if (GroupItemContextMenu != null)
			{
				GroupItemContextMenu(this, e);
			}
		}

		/// <summary>
		/// Builds the context menu for the option button.
		/// </summary>
		public virtual void OnBuildOptionContextMenu(ContextMenu menu)
		{
		}

		/// <summary>
		/// Handles the Click event for the option button.
		/// </summary>
		[Description("Handles the option button's Click event.")]
		private void OnOptionButtonClick(object sender, EventArgs e)
		{
			// A new menu is built on each click from optionListItems, the overflow list that the
			// last RecalcLayout filled.
			CoolMenuOrganizer menuOrganizer = new CoolMenuOrganizer();
			ContextMenu contextMenu = new ContextMenu();
			SimpleImageList imageList = new SimpleImageList(16, 16);

			foreach (GroupListItem item in this.optionListItems)
			{
				GroupItemMenuItem menuitem = new GroupItemMenuItem(this, item);
				menuitem.Click += this.OnOptionMenuGroupItemMenuItemClicked;
				// Inserting at the current count appends, so menu order follows the Items order.
				contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, menuitem);
			}
			// Hook for subclasses to add their own entries after the overflow items.
			this.OnBuildOptionContextMenu(contextMenu);
			menuOrganizer.AttachMenu(contextMenu);
			// The point (Width, 0) anchors the menu at the option button's top-right corner.
			ContextMenuHandler.ShowMenu(optionButton, contextMenu, new Point(optionButton.Width, 0), true);
			menuOrganizer.Dispose();
		}

		/// <summary>
		/// Handles the menu items' Click event.
		/// </summary>
		[Description("Handles the group list item's menu item Click event.")]
		private void OnOptionMenuGroupItemMenuItemClicked(object sender, EventArgs e)
		{
			if (sender is GroupItemMenuItem)
			{
				// Goes through the SelectedItem setter, which moves the item to the front, so
				// after the relayout it shows as the first button.
				this.SelectedItem = (sender as GroupItemMenuItem).Item;
			}
		}

		/// <summary>
		/// Recalculates the layout of the control.
		/// </summary>
		[Description("Recalculates the layout of the control.")]
		public void RecalcLayout()
		{
			// The Items getter can return null here, since the Font and splitter setters in the
			// constructor run before items is set.
			if (this.Items != null)
			{
				// Drops a selection whose item has left the collection; skipped during
				// reorganization, because the SelectedItem setter takes the item out briefly on
				// purpose.
				if ((this.SelectedItem != null) && !this.items.Contains(this.SelectedItem) && !this.inReorganization)
				{
					this.SelectedItem = null;
				}

				// Going through the property clamps the count and moves the splitter; this call
				// then returns without rebuilding the panels.
				if ((this.ButtonPanelButtonCount > this.Items.Count) && !this.inReorganization)
				{
					this.ButtonPanelButtonCount = this.Items.Count;
					return;
				}

				// Guards against a nested call rebuilding the panels while this pass is still
				// adding controls.
				if (!this.inRecalcLayout)
				{
					this.inRecalcLayout = true;
					// Both panels are emptied and every button re-added below, so items no longer
					// in the collection lose their buttons.
					this.buttonPanel.Controls.Clear();
					trayPanel.Controls.Clear();
					int nTrayPanelEdge;
					int nLocation = 0;
					if (this.optionButton != null)
					{
						// Detaching before attaching keeps exactly one Click handler, however many
						// layouts run.
						this.optionButton.Click -= this.OnOptionButtonClick;
						this.optionButton.Location = new Point(trayPanel.ClientSize.Width - this.optionButton.Width, 0);
						nTrayPanelEdge = this.optionButton.Left;
						this.optionButton.Click += this.OnOptionButtonClick;
						trayPanel.Controls.Add(optionButton);
					}
					else
					{
						nTrayPanelEdge = trayPanel.ClientSize.Width;
					}
					// The overflow list is rebuilt on every pass, so the option menu lists only
					// items that fit nowhere else.
					this.optionListItems.Clear();
					int nCount = 0;
					foreach (GroupListItem item in this.Items)
					{
						// Every item is detached first and re-attached only on the button it is
						// shown on, so no button keeps a duplicate handler.
						item.ItemTrayButton.GroupItemContextMenu -= this.OnGroupListItemContextMenu;
						item.ItemButton.GroupItemContextMenu -= this.OnGroupListItemContextMenu;
						// A button is placed only if more than 4 pixels of panel remain. With a
						// client height of 72 and 24-pixel buttons, buttons go at 0, 24 and 48; at
						// 72 the test 76 >= 72 sends the remaining items to the tray.
						if ((nLocation + 4) >= buttonPanel.ClientSize.Height)
						{
							// A tray icon must fit fully left of the current edge with room to
							// spare; otherwise, or when tray icons are off, the item goes to the
							// option menu.
							if ((this.AllowTrayIcons && ((nTrayPanelEdge - item.ItemTrayButton.Width) > 0)))
							{
								item.ItemTrayButton.Location = new Point(nTrayPanelEdge - item.ItemTrayButton.Width, 0);
								nTrayPanelEdge = nTrayPanelEdge - item.ItemTrayButton.Width;
								item.ItemTrayButton.GroupItemContextMenu += this.OnGroupListItemContextMenu;
								trayPanel.Controls.Add(item.ItemTrayButton);
							}
							else
							{
								this.optionListItems.Add(item);
							}
						}
						else
						{
							nCount++;
							item.ItemButton.Location = new Point(0, nLocation);
							// Stretches the button to the panel's full client width.
							item.ItemButton.Size = new Size(this.buttonPanel.ClientSize.Width, item.ItemButton.Height);
							nLocation = nLocation + item.ItemButton.Height;
							item.ItemButton.GroupItemContextMenu += this.OnGroupListItemContextMenu;
							buttonPanel.Controls.Add(item.ItemButton);
						}

						// Runs for every item, shown or overflowed, so changed item text reaches
						// both of its buttons.
						this.ResetTooltip(item);
					}
					// Written to the field, not the property, so the count is recorded without
					// moving the splitter.
					this.buttonPanelButtonCount = nCount;

					this.inRecalcLayout = false;
				}
			}
		}

		/// <summary>
		/// Removes the borders from the UI.
		/// </summary>
		[Description("Removes the borders from the UI.")]
		public void RemoveBorders()
		{
			this.controlPanel.BorderStyle = BorderStyle.None;
			this.buttonPanel.BorderStyle = BorderStyle.None;
			this.trayPanel.BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// Resets the tooltip text for the given item.
		/// </summary>
		[Description("Resets the tooltip text for the given item.")]
		public void ResetTooltip(GroupListItem item)
		{
			this.toolTips.SetToolTip(item.ItemTrayButton, item.Text);
			this.toolTips.SetToolTip(item.ItemButton, item.Text);
		}

		/// <summary>
		/// Creates the four child panels, wires the splitter's move events to the layout handlers,
		/// and wires the control panel's focus to its hosted control.
		/// </summary>
		[Description("Required method for Designer support.")]
		private void InitializeComponent()
		{
            this.trayPanel = new GroupListTrayPanel();
            this.buttonPanel = new Panel();
            this.splitter = new GroupListSplitter();
            this.controlPanel = new Panel();
            this.SuspendLayout();
            //
            // trayPanel
            //
            this.trayPanel.Dock = DockStyle.Bottom;
            this.trayPanel.Location = new Point(0, 484);
            this.trayPanel.Name = "trayPanel";
            this.trayPanel.Size = new Size(216, 20);
            this.trayPanel.TabIndex = 3;
            this.trayPanel.TabStop = true;
            //
            // buttonPanel
            //
            this.buttonPanel.BorderStyle = BorderStyle.None;
            this.buttonPanel.Dock = DockStyle.Bottom;
            this.buttonPanel.Location = new Point(0, 380);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(216, 104);
            this.buttonPanel.TabIndex = 2;
            this.buttonPanel.TabStop = true;
            //
            // splitter
            //
            this.splitter.BorderStyle = BorderStyle.None;
            this.splitter.Dock = DockStyle.Bottom;
            this.splitter.Location = new Point(0, 377);
            this.splitter.Name = "splitter";
            this.splitter.Size = new Size(216, 3);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            this.splitter.SplitterMoved += this.OnSplitterMoved;
            this.splitter.SplitterMoving += this.OnSplitterMoving;
            //
            // controlPanel
            //
            this.controlPanel.BorderStyle = BorderStyle.None;
            this.controlPanel.Dock = DockStyle.Fill;
            this.controlPanel.Location = new Point(0, 0);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new Size(216, 380);
            this.controlPanel.TabIndex = 0;
            this.controlPanel.TabStop = true;
            this.controlPanel.GotFocus += this.OnControlPanelGotFocus;
            //
            // LibraryViewer
            //
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.trayPanel);
            this.Name = "LibraryViewer";
            this.Size = new Size(216, 504);
            this.ResumeLayout(false);
		}

		[Description("Handles the GotFocus event for the control panel.")]
		private void OnControlPanelGotFocus(object sender, EventArgs e)
		{
			// Passes focus on only when exactly one control is hosted, which is the selected
			// item's control added by SelectedItem.
			if (this.controlPanel.Controls.Count == 1)
			{
				this.controlPanel.Controls[0].Focus();
			}
		}

		[Description("Handles the SplitterMoved event for the splitter.")]
		private void OnSplitterMoved(object sender, SplitterEventArgs e)
		{
			// Lays out again once the drag ends, using the button panel's new height.
			this.RecalcLayout();
		}

		[Description("Handles the SplitterMoving event for the splitter.")]
		private void OnSplitterMoving(object sender, SplitterEventArgs e)
		{
			// Snaps the drag to whole 24-pixel rows, rounding to the nearest one. With a bottom
			// edge of 484 and e.Y 400, (84 + 12) / 24 gives 4 rows; with e.Y 410, 86 / 24 gives 3.
			int nEdge = this.buttonPanel.Bottom;
			int nButtons = (nEdge - (e.Y) + 12) / 24;
			// More rows than items would leave empty space, so the count is capped at the item
			// count.
			if (nButtons > this.Items.Count)
			{
				nButtons = this.Items.Count;
			}
			if (UserInterfaceRenderManager.CanRender)
			{
				// Puts the splitter exactly the snapped rows above the edge. The border terms
				// match those in the ButtonPanelButtonCount setter, so both give the same panel
				// height.
				e.SplitY = (nEdge - (nButtons * 24) - this.splitter.Height - SystemInformation.Border3DSize.Height - (SystemInformation.BorderSize.Height * 2));
			}
			else
			{
				e.SplitY = (nEdge - (nButtons * 24) - this.splitter.Height - SystemInformation.Border3DSize.Height);
			}
			this.RecalcLayout();
		}

		[Description("Handles the group list item's GroupItemContextMenu event.")]
		private void OnGroupListItemContextMenu(object sender, GroupItemContextMenuArgs e)
		{
			// The position comes relative to the button that raised it; going through screen
			// coordinates makes it relative to this control for subscribers.
			e.MousePosition = (sender as Control).PointToScreen(e.MousePosition);
			e.MousePosition = this.PointToClient(e.MousePosition);
			this.RaiseGroupItemContextMenuEvent(e);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The flag to determine if tray icons are allowed in the control.
		/// </summary>
		[Description("The flag to determine if tray icons are allowed in the control.")]
		[Category("Appearance"), Browsable(true)]
		public bool AllowTrayIcons
		{
			get
			{
				return this.allowTrayIcons;
			}
			set
			{
				// Only a real change triggers a relayout, which decides between tray icons and the
				// option menu.
				if (value != this.AllowTrayIcons)
				{
					this.allowTrayIcons = value;
					this.RecalcLayout();
				}
			}
		}

		/// <summary>
		/// The GroupListItemCollection for this control.
		/// </summary>
		[Category("Data")]
		[Description("The GroupListItemCollection for this control.")]
		[Browsable(true)]
		public GroupListItemCollection Items
		{
			get { return this.items; }
		}

		/// <summary>
		/// The number of buttons in the button panel.
		/// </summary>
		[Description("The number of buttons in the button panel.")]
		[Category("Appearance"), Browsable(true)]
		public int ButtonPanelButtonCount
		{
			get
			{
				return this.buttonPanelButtonCount;
			}
			set
			{
				// Clamps to the item count and sets the splitter so the panel holds that many
				// 24-pixel rows plus borders; 4 buttons give 96 plus the border terms.
				if (value != this.ButtonPanelButtonCount)
				{
					this.buttonPanelButtonCount = value;
					if (this.buttonPanelButtonCount > this.Items.Count)
					{
						this.buttonPanelButtonCount = this.Items.Count;
					}
					if (UserInterfaceRenderManager.CanRender)
					{
						this.splitter.SplitPosition = ((24 * this.buttonPanelButtonCount) + SystemInformation.Border3DSize.Height + (SystemInformation.BorderSize.Height * 2));
					}
					else
					{
						this.splitter.SplitPosition = ((24 * this.buttonPanelButtonCount) + SystemInformation.Border3DSize.Height);
					}
				}
			}
		}

		/// <summary>
		/// The selected GroupListItem for this control.
		/// </summary>
		[Description("The selected GroupListItem for this control.")]
		[Category("Data"), Browsable(true)]
		public GroupListItem SelectedItem
		{
			get
			{
				return this.selectedItem;
			}
			set
			{
				// Order matters: the old item is deselected and its control removed before the new
				// one is selected, hosted to fill the panel and focused.
				if (value != this.SelectedItem)
				{
					if (this.SelectedItem != null)
					{
						this.SelectedItem.ItemButton.Selected = false;
						this.SelectedItem.ItemTrayButton.Selected = false;
						this.controlPanel.Controls.Clear();
					}
					this.selectedItem = value;
					if (this.SelectedItem != null)
					{
						this.SelectedItem.ItemButton.Selected = true;
						this.SelectedItem.ItemTrayButton.Selected = true;
						if (this.SelectedItem.ItemControl != null)
						{
							this.SelectedItem.ItemControl.Dock = System.Windows.Forms.DockStyle.Fill;
							this.controlPanel.Controls.Add(this.SelectedItem.ItemControl);
							this.SelectedItem.ItemControl.Focus();
						}
						// The flag stops RecalcLayout, if reached while the item is briefly out of
						// the collection, from clearing the selection or shrinking the button
						// count.
						this.inReorganization = true;
						this.Items.Remove(this.SelectedItem);
						this.Items.Insert(0, this.SelectedItem);
						this.inReorganization = false;
						this.RecalcLayout();
					}
					// Raised on every real change, including when the selection is set to null.
					this.RaiseSelectionChangedEvent();
				}
			}
		}

		/// <summary>
		/// The text for the option button.
		/// </summary>
		[Description("The text for the option button.")]
		[Category("Appearance"), Browsable(true)]
		public string OptionButtonText
		{
			get
			{
				return this.optionButton.Text;
			}
			set
			{
				// Relayout places the option button again from its current width and refills the
				// tray from its new left edge.
				if (value != this.OptionButtonText)
				{
					this.optionButton.Text = value;
					this.RecalcLayout();
				}
			}
		}

		/// <summary>
		/// The show-text flag for the option button.
		/// </summary>
		[Description("The show-text flag for the option button.")]
		[Category("Appearance"), Browsable(true)]
		public bool ShowOptionButtonText
		{
			get
			{
				return this.optionButton.ShowText;
			}
			set
			{
				// Triggers the same relayout as a text change, since the option button's left edge
				// sets where tray icons start.
				if (value != this.ShowOptionButtonText)
				{
					this.optionButton.ShowText = value;
					this.RecalcLayout();
				}
			}
		}
		#endregion
	}
	#endregion
}
