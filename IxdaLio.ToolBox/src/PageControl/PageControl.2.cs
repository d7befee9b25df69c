using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.ToolBox.PageControl
{
	/// <summary>
	/// A page list control.
	/// </summary>
	[Description("Page Control custom control.")]
	[DefaultEvent("SelectedPageChanged")]
	public class PageControl : UserControl
	{
		#region Nested Types
		/// <summary>
		/// The possible page node sizes.
		/// </summary>
		[Description("Page Node Size enumeration.")]
		public enum PageNodeSize
		{
			/// <summary>
			/// Huge page nodes.
			/// </summary>
			[Description("Large page nodes (48x48 pixels).")]
			NodeHuge,
			/// <summary>
			/// Large page nodes.
			/// </summary>
			[Description("Large page nodes (32x32 pixels).")]
			NodeLarge,
			/// <summary>
			/// Medium page nodes
			/// </summary>
			[Description("Medium page nodes (24x24 pixels).")]
			NodeMedium,
			/// <summary>
			/// Small page nodes.
			/// </summary>
			[Description("Small page nodes (16x16 pixels).")]
			NodeSmall,
			/// <summary>
			/// Tiny page nodes
			/// </summary>
			[Description("Tiny page nodes (12x12 pixels).")]
			NodeTiny
		}
		#endregion

		#region Member Data
		/// <summary>
		/// The scroll-to-start button
		/// </summary>
		[Description("The scroll-to-start button.")]
		private Button buttonStart;
		/// <summary>
		/// The scroll-left button
		/// </summary>
		[Description("The scroll-left button.")]
		private Button buttonLeft;
		/// <summary>
		/// The scroll-right button
		/// </summary>
		[Description("The scroll-right button.")]
		private Button buttonRight;
		/// <summary>
		/// The scroll-to-end button
		/// </summary>
		[Description("The scroll-to-end button.")]
		private Button buttonEnd;

		/// <summary>
		/// The page node size for the page nodes.
		/// </summary>
		[Description("The page node size for the page nodes.")]
		private PageNodeSize pageNodeSize = PageNodeSize.NodeLarge;
		/// <summary>
		/// The panel that has the content.
		/// </summary>
		[Description("The panel that has the content.")]
		private PageListPanel panelContent;
		/// <summary>
		/// The image list with the button images
		/// </summary>
		[Description("The image list with the button images.")]
		private ImageList imageListButtons;
		/// <summary>
		/// The panel that has all the controls and provides the border.
		/// </summary>
		[Description("The panel that has all the controls and provides the border.")]
		private Panel panelBorders;
		/// <summary>
		/// The image list with the large page image for the page nodes.
		/// </summary>
		[Description("The image list with the large page image for the page nodes.")]
		private ImageList largePageImageList;
		/// <summary>
		/// The image list with the tiny page image for the page nodes.
		/// </summary>
		[Description("The image list with the tiny page image for the page nodes.")]
		private ImageList tinyPageImageList;
		/// <summary>
		/// The image list with the small page image for the page nodes.
		/// </summary>
		[Description("The image list with the small page image for the page nodes.")]
		private ImageList smallPageImageList;
		/// <summary>
		/// The image list with the huge page image for the page nodes.
		/// </summary>
		[Description("The image list with the huge page image for the page nodes.")]
		private ImageList hugePageImageList;
		/// <summary>
		/// The image list with the medium page image for the page nodes.
		/// </summary>
		[Description("The image list with the medium page image for the page nodes.")]
		private ImageList mediumPageImageList;
		/// <summary>
		/// The page node collection
		/// </summary>
		[Description("The page node collection.")]
		private PageNodeCollection pages;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		[Description("Required designer variable.")]
		private global::System.ComponentModel.IContainer components;
		/// <summary>
		/// The current scroll position of the of the content panel.
		/// </summary>
		[Description("The current scroll position of the of the content panel.")]
		private int scrollPosition;
		/// <summary>
		/// The selected page.
		/// </summary>
		[Description("The selected page.")]
		private PageNode selectedPage;
		/// <summary>
		/// The total width of the content in the content panel.
		/// </summary>
		[Description("The total width of the content in the content panel.")]
		private int totalNodeWidth;
		/// <summary>
		/// The update open count.
		/// </summary>
		[Description("The update open count.")]
		private int updateOpenCount;
		/// <summary>
		/// The update pending flag.
		/// </summary>
		[Description("The update pending flag.")]
		private bool updatePending;
		#endregion

		#region OnEvent full invocation methods
		/// <summary>
		/// The selected page changed event.
		/// </summary>
		[Description("The selected page changed event.")]
		public event EventHandler SelectedPageChanged;
		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The panel needs its owner before any focus can arrive, since OnGotFocus dereferences
			// it. The collection also needs the panel in order to host node controls.
			panelContent.Owner = this;
			pages = new PageNodeCollection(this);
			TabStop = true;
			//
			// Initialize the page image list.
			//
			smallPageImageList.Images.Clear();
			// Replaces the designer-loaded small image with a bitmap embedded in the assembly
			// under this type's namespace. The constructor throws if that resource is missing.
			Image tmpBitmap = new Bitmap(typeof(PageControl), "Resources.Images.ComponentImage.bmp");
			smallPageImageList.Images.Add(tmpBitmap);
			//
			// Initial layout.
			//
			RecalcLayout();
		}
		#region Methods
		/// <summary>
		/// Begins an open update bracket.
		/// </summary>
		[Description("Begins an open update bracket.")]
		public void BeginUpdate()
		{
			// Brackets nest. Each insert, remove, set or clear triggers RecalcLayout, so callers
			// adding many pages should wrap the adds in BeginUpdate and EndUpdate to lay out once.
			updateOpenCount++;
		}
		/// <summary>
		/// Ends an open update bracket.
		/// </summary>
		[Description("Ends an open update bracket.")]
		public void EndUpdate()
		{
			updateOpenCount--;
			// If brackets are still open, RecalcLayout only re-marks the update as pending. The
			// real layout therefore happens when the outermost EndUpdate runs.
			if (updatePending)
			{
				RecalcLayout();
			}
		}
		/// <summary>
		/// This is called to ensure a page node is visible.
		/// </summary>
		/// <param name="page">The page to ensure visible</param>
		[Description("This is called to ensure a page node is visible.")]
		public void EnsureVisible(PageNode page)
		{
			// The scroll delta needed is the amount the node overhangs the panel edge. For
			// example, a node whose right edge is at 110 in an 80 px panel at position 40 moves
			// the position to 70. The setter then clamps the result.
			int visLoc = ScrollPosition;
			if (page.Control.Right > panelContent.ClientRectangle.Right)
			{
				visLoc += page.Control.Right - panelContent.ClientRectangle.Right;
			}
			if (page.Control.Left < panelContent.ClientRectangle.Left)
			{
				visLoc += page.Control.Left - panelContent.ClientRectangle.Left;
			}
			ScrollPosition = visLoc;
		}
		/// <summary>
		/// Gets a page image for the page node.
		/// </summary>
		[Description("Gets a page image for the page node.")]
		public Image GetPageImage()
		{
			return PageImageList.Images[0];
		}
		#region Event Handlers
		/// <summary>
		/// Handle the end button click event.
		/// </summary>
		/// <param name="sender">The button control that initiated this event</param>
		/// <param name="e">The event arguments</param>
		[Description("Handle the end button click event.")]
		private void OnButtonEndClick(object sender, EventArgs e)
		{
			// When the content fits, this difference is negative and the setter clamps it to 0.
			ScrollPosition = totalNodeWidth - panelContent.Width;
		}
		/// <summary>
		/// Handle the left button click event.
		/// </summary>
		/// <param name="sender">The button control that initiated this event</param>
		/// <param name="e">The event arguments</param>
		[Description("Handle the left button click event.")]
		private void OnButtonLeftClick(object sender, EventArgs e)
		{
			// Steps a fixed 32 px regardless of the node size. The setter clamps the result at
			// both ends.
			ScrollPosition -= 32;
		}
		/// <summary>
		/// Handle the right button click event.
		/// </summary>
		/// <param name="sender">The button control that initiated this event</param>
		/// <param name="e">The event arguments</param>
		[Description("Handle the right button click event.")]
		private void OnButtonRightClick(object sender, EventArgs e)
		{
			ScrollPosition += 32;
		}
		/// <summary>
		/// Handles the start button click event.
		/// </summary>
		/// <param name="sender">The button control that initiated this event</param>
		/// <param name="e">The event arguments</param>
		[Description("Handles the start button click event.")]
		private void OnButtonStartClick(object sender, EventArgs e)
		{
			ScrollPosition = 0;
		}
		/// <summary>
		/// Handle the selected page changed event.
		/// </summary>
		/// <param name="e">The event arguments</param>
		[Description("Handle the selected page changed event.")]
		protected virtual void OnSelectedPageChanged(EventArgs e)
		{
			if (SelectedPageChanged != null)
			{
				SelectedPageChanged(this, e);
			}
		}
		#endregion
		#region Public Method
		/// <summary>
		/// Raise the selected page changed event.
		/// </summary>
		[Description("Raise the selected page changed event.")]
		public void RaiseSelectedPageChangedEvent()
		{
			OnSelectedPageChanged(EventArgs.Empty);
		}
		/// <summary>
		/// Recalculates the layout of the child controls.
		/// </summary>
		[Description("Recalculates the layout of the child controls.")]
		public void RecalcLayout()
		{
			// If someone is updating the list, simply indicate that an update is pending.
			if (updateOpenCount != 0)
			{
				// The flag stays set until a full layout completes, at the end of this method.
				updatePending = true;
				return;
			}
			// Sanity checks.
			if (IsDisposed)
				return;
			// DesiredHeight and GetPageImage read Images[0], so layout is skipped when the current
			// size's image list is empty.
			if (PageImageList.Images.Count == 0)
				return;
			// Ensure the proper control height.
			if (Height != DesiredHeight)
			{
				// Changing the height can itself raise resize handling. The control height is
				// fixed to the page image height plus the border.
				Height = DesiredHeight;
			}
			// Layout all the nodes for horizontal layout
			Point drawPosition = new Point(-scrollPosition, 0);
			// Also determine total width and tallest node
			int widestNode = 0;
			int tallestNode = 0;
			foreach (PageNode node in pages)
			{
				// Locate page node.
				node.Control.RecalcLayout();
				node.Control.Location = drawPosition;
				drawPosition.Offset(node.Control.Width, 0);
				// If needed resize page node to fill control
				if (node.Control.Height < ClientSize.Height)
				{
					// Nodes shorter than the client area are stretched so that every node fills
					// the strip's full height.
					node.Control.Height = ClientSize.Height;
				}
				// Accumulate the total width
				widestNode += node.Control.Width;
				// See if this is the tallest
				if (tallestNode < node.Control.Height)
					tallestNode = node.Control.Height;
			}
			// Record the total width.
			totalNodeWidth = widestNode;
			// Make sure tallest is no smaller than the control.
			if (tallestNode < ClientSize.Height)
				tallestNode = ClientSize.Height;
			// See if we need scroll buttons.
			if (widestNode > panelBorders.ClientRectangle.Width)
			{
				// Locate both start and left scroll buttons.
				Point prevButtons = new Point(0, 0);
				buttonStart.Location = prevButtons;
				buttonStart.Height = tallestNode;
				buttonStart.Visible = true;
				prevButtons.Offset(buttonStart.Width, 0);
				buttonLeft.Location = prevButtons;
				buttonLeft.Height = tallestNode;
				buttonLeft.Visible = true;
				prevButtons.Offset(buttonLeft.Width, 0);
				// Locate both end and right scroll buttons.
				Point nextButtons = new Point(panelBorders.ClientRectangle.Width, 0);
				nextButtons.Offset(-buttonEnd.Width, 0);
				buttonEnd.Location = nextButtons;
				buttonEnd.Height = tallestNode;
				buttonEnd.Visible = true;
				nextButtons.Offset(-buttonRight.Width, 0);
				buttonRight.Location = nextButtons;
				buttonRight.Height = tallestNode;
				buttonRight.Visible = true;
				// Locate the content panel
				panelContent.Location = prevButtons;
				// The content panel takes the space between the button pairs. With the default 128
				// px client and 12 px buttons, the panel sits at x 24 and is 128 - 24 - 24 = 80 px
				// wide.
				panelContent.Size = new Size(nextButtons.X - prevButtons.X, tallestNode);
			}
			// No scroll buttons, so the panel fills in the entire client
			else
			{
				// Hide the scroll buttons.
				buttonStart.Visible = false;
				buttonLeft.Visible = false;
				buttonEnd.Visible = false;
				buttonRight.Visible = false;
				// Locate the content panel
				panelContent.Location = panelBorders.ClientRectangle.Location;
				panelContent.Size = new Size(panelBorders.ClientRectangle.Width, tallestNode);
			}
			// Ensure that the scroll position is in range.
			int newScrollPosition = ScrollPosition;
			// Clamp to the largest offset that still fills the panel, then to 0. For example, 300
			// px of nodes in an 80 px panel allows positions 0 through 220. This keeps the strip
			// in range after pages are removed or the size changes.
			if (newScrollPosition > totalNodeWidth - panelContent.Width)
			{
				newScrollPosition = totalNodeWidth - panelContent.Width;
			}
			if (newScrollPosition < 0)
			{
				newScrollPosition = 0;
			}
			// Assigning through the property lays the strip out again only if the clamped value
			// differs from the current one.
			ScrollPosition = newScrollPosition;
			updatePending = false;
		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// Determines if the control's panel has a border.
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Determines if the control's panel has a border.")]
		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			get { return panelBorders.BorderStyle; }
			set
			{
				if (panelBorders.BorderStyle != value)
				{
					panelBorders.BorderStyle = value;
					RecalcLayout();
				}
			}
		}
		/// <summary>
		/// The content Panel for the control.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[Description("The content Panel for the control.")]
		public PageListPanel ContentPanel
		{
			get { return panelContent; }
		}
		/// <summary>
		/// The desired control height for the page list.
		/// </summary>
		[Description("The desired control height for the page list.")]
		[Browsable(false)]
		[ReadOnly(true)]
		public int DesiredHeight
		{
			get
			{
				int borderSize;
				switch (BorderStyle)
				{
					case BorderStyle.None:
						borderSize = 0;
						break;
					case BorderStyle.FixedSingle:
						// A single border is one pixel on the top and one on the bottom.
						borderSize = 2;
						break;
					case BorderStyle.Fixed3D:
						// Fixed3D draws the 3D border on both the top and the bottom. For example,
						// a 32 px image with a 2 px 3D border gives 32 + 2 * 2 = 36.
						borderSize = SystemInformation.Border3DSize.Height * 2;
						break;
					default:
						borderSize = 0;
						break;
				}
				// Throws if the current size's image list holds no images.
				return PageImageList.Images[0].Height + borderSize;
			}
		}
		/// <summary>
		/// The page image list for the current page size.
		/// </summary>
		[Description("The page image list for the current page size.")]
		private ImageList PageImageList
		{
			get
			{
				switch (PageSize)
				{
					case PageNodeSize.NodeHuge:
						return hugePageImageList;
					case PageNodeSize.NodeLarge:
						return largePageImageList;
					case PageNodeSize.NodeMedium:
						return mediumPageImageList;
					case PageNodeSize.NodeSmall:
						return smallPageImageList;
					case PageNodeSize.NodeTiny:
						return tinyPageImageList;
				}
				// A PageSize value outside the defined enum members yields null here.
				return null;
			}
		}
		/// <summary>
		/// The PageNodeCollection for the control.
		/// </summary>
		[Category("Data")]
		[Browsable(true)]
		[Description("The PageNodeCollection for the control.")]
		public PageNodeCollection Pages
		{
			get { return pages; }
		}
		/// <summary>
		/// The PageNodeSize for the page list.
		/// </summary>
		[Category("Behavior")]
		[Browsable(true)]
		[Description("The PageNodeSize for the page list.")]
		[DefaultValue(PageNodeSize.NodeLarge)]
		public PageNodeSize PageSize
		{
			get { return pageNodeSize; }
			set
			{
				if (value != pageNodeSize)
				{
					pageNodeSize = value;
					RecalcLayout();
				}
			}
		}
		/// <summary>
		/// The scroll position of the content panel.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[Description("The selected PageNode.")]
		public int ScrollPosition
		{
			get { return scrollPosition; }
			set
			{
				if (value != scrollPosition)
				{
					scrollPosition = value;
					// The value is clamped here as well as in RecalcLayout. The upper bound is
					// applied first, so when the content is narrower than the panel (total 100,
					// panel 160, giving -60) the lower bound still wins and the result is 0.
					if (scrollPosition > totalNodeWidth - panelContent.Width)
					{
						scrollPosition = totalNodeWidth - panelContent.Width;
					}
					if (scrollPosition < 0)
					{
						scrollPosition = 0;
					}
					// RecalcLayout writes ScrollPosition back after clamping. This does not loop
					// forever, because the setter only does work when the value actually changes.
					RecalcLayout();
				}
			}
		}
		/// <summary>
		/// The selected PageNode for the control.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[Description("The selected PageNode for the control.")]
		public PageNode SelectedPage
		{
			get { return selectedPage; }
			set
			{
				if (selectedPage != value)
				{
					selectedPage = value;
					// Invalidating with children repaints every node control, so both the old and
					// the new selection redraw.
					Invalidate(true);
					// Raised only on an actual change, including when a change to null comes from
					// removing the selected page.
					RaiseSelectedPageChangedEvent();
				}
			}
		}
		#endregion

		#region Display Code
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		[Description("Cleans up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
					components = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		[Description("Required method for Designer support.")]
		private void InitializeComponent()
		{
			components = new global::System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PageControl));
			this.buttonStart = new global::System.Windows.Forms.Button();
			this.imageListButtons = new global::System.Windows.Forms.ImageList(this.components);
			this.buttonLeft = new global::System.Windows.Forms.Button();
			this.buttonRight = new global::System.Windows.Forms.Button();
			this.buttonEnd = new global::System.Windows.Forms.Button();
			this.panelContent = new PageListPanel();
			this.panelBorders = new global::System.Windows.Forms.Panel();
			this.largePageImageList = new global::System.Windows.Forms.ImageList(this.components);
			this.tinyPageImageList = new global::System.Windows.Forms.ImageList(this.components);
			this.smallPageImageList = new global::System.Windows.Forms.ImageList(this.components);
			this.hugePageImageList = new global::System.Windows.Forms.ImageList(this.components);
			this.mediumPageImageList = new global::System.Windows.Forms.ImageList(this.components);
			this.panelBorders.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonStart
			// 
			this.buttonStart.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.buttonStart.ImageIndex = 0;
			this.buttonStart.ImageList = this.imageListButtons;
			this.buttonStart.Location = new global::System.Drawing.Point(0, 0);
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Size = new global::System.Drawing.Size(12, 24);
			this.buttonStart.TabIndex = 0;
			this.buttonStart.Click += new global::System.EventHandler(this.OnButtonStartClick);
			// 
			// imageListButtons
			// 
			this.imageListButtons.ImageSize = new global::System.Drawing.Size(9, 9);
			this.imageListButtons.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
			this.imageListButtons.TransparentColor = global::System.Drawing.Color.Magenta;
			// 
			// buttonLeft
			// 
			this.buttonLeft.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.buttonLeft.ImageIndex = 1;
			this.buttonLeft.ImageList = this.imageListButtons;
			this.buttonLeft.Location = new global::System.Drawing.Point(12, 0);
			this.buttonLeft.Name = "buttonLeft";
			this.buttonLeft.Size = new global::System.Drawing.Size(12, 24);
			this.buttonLeft.TabIndex = 1;
			this.buttonLeft.Click += new global::System.EventHandler(this.OnButtonLeftClick);
			// 
			// buttonRight
			// 
			this.buttonRight.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.buttonRight.ImageIndex = 2;
			this.buttonRight.ImageList = this.imageListButtons;
			this.buttonRight.Location = new global::System.Drawing.Point(100, 0);
			this.buttonRight.Name = "buttonRight";
			this.buttonRight.Size = new global::System.Drawing.Size(12, 24);
			this.buttonRight.TabIndex = 3;
			this.buttonRight.Click += new global::System.EventHandler(this.OnButtonRightClick);
			// 
			// buttonEnd
			// 
			this.buttonEnd.FlatStyle = global::System.Windows.Forms.FlatStyle.Flat;
			this.buttonEnd.ImageIndex = 3;
			this.buttonEnd.ImageList = this.imageListButtons;
			this.buttonEnd.Location = new global::System.Drawing.Point(112, 0);
			this.buttonEnd.Name = "buttonEnd";
			this.buttonEnd.Size = new global::System.Drawing.Size(12, 24);
			this.buttonEnd.TabIndex = 4;
			this.buttonEnd.Click += new global::System.EventHandler(this.OnButtonEndClick);
			// 
			// panelContent
			// 
			this.panelContent.BackColor = global::System.Drawing.SystemColors.Window;
			this.panelContent.Location = new global::System.Drawing.Point(24, 0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new global::System.Drawing.Size(60, 24);
			this.panelContent.TabIndex = 2;
			this.panelContent.TabStop = true;
			// 
			// panelBorders
			// 
			this.panelBorders.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelBorders.Controls.Add(this.buttonStart);
			this.panelBorders.Controls.Add(this.buttonLeft);
			this.panelBorders.Controls.Add(this.panelContent);
			this.panelBorders.Controls.Add(this.buttonRight);
			this.panelBorders.Controls.Add(this.buttonEnd);
			this.panelBorders.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.panelBorders.Location = new global::System.Drawing.Point(0, 0);
			this.panelBorders.Name = "panelBorders";
			this.panelBorders.Size = new global::System.Drawing.Size(128, 24);
			this.panelBorders.TabIndex = 5;
			// 
			// largePageImageList
			// 
			this.largePageImageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth24Bit;
			this.largePageImageList.ImageSize = new global::System.Drawing.Size(32, 32);
			this.largePageImageList.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("largePageImageList.ImageStream")));
			this.largePageImageList.TransparentColor = global::System.Drawing.Color.Magenta;
			// 
			// tinyPageImageList
			// 
			this.tinyPageImageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth24Bit;
			this.tinyPageImageList.ImageSize = new global::System.Drawing.Size(12, 12);
			this.tinyPageImageList.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("tinyPageImageList.ImageStream")));
			this.tinyPageImageList.TransparentColor = global::System.Drawing.Color.Magenta;
			// 
			// smallPageImageList
			// 
			this.smallPageImageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth24Bit;
			this.smallPageImageList.ImageSize = new global::System.Drawing.Size(16, 16);
			this.smallPageImageList.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallPageImageList.ImageStream")));
			this.smallPageImageList.TransparentColor = global::System.Drawing.Color.Magenta;
			// 
			// hugePageImageList
			// 
			this.hugePageImageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth24Bit;
			this.hugePageImageList.ImageSize = new global::System.Drawing.Size(48, 48);
			this.hugePageImageList.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("hugePageImageList.ImageStream")));
			this.hugePageImageList.TransparentColor = global::System.Drawing.Color.Magenta;
			// 
			// mediumPageImageList
			// 
			this.mediumPageImageList.ColorDepth = global::System.Windows.Forms.ColorDepth.Depth24Bit;
			this.mediumPageImageList.ImageSize = new global::System.Drawing.Size(24, 24);
			this.mediumPageImageList.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject("mediumPageImageList.ImageStream")));
			this.mediumPageImageList.TransparentColor = global::System.Drawing.Color.Magenta;
			// 
			// PageControl
			// 
			this.Controls.Add(this.panelBorders);
			this.Name = "PageControl";
			this.Size = new global::System.Drawing.Size(128, 24);
			this.panelBorders.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
	/// <summary>
	/// The panel that holds the list of pages.
	/// </summary>
	[Description("Page List Panel class.")]
	public class PageListPanel : Panel
	{
		#region Member Data
		/// <summary>
		/// Required component variable.
		/// </summary>
		[Description("Required component variable.")]
		private global::System.ComponentModel.IContainer components;
		/// <summary>
		/// The owner of this page list control.
		/// </summary>
		[Description("The owner of this page list control.")]
		private PageControl owner;
		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageListPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Make sure we are selectable
			//
			SetStyle(ControlStyles.Selectable, true);
			TabStop = true;
			UpdateStyles();
			// Scrolling is done by moving node controls in PageControl.RecalcLayout, so the
			// panel's own scrollbars stay off.
			AutoScroll = false;
		}
		#region Event Handlers
		/// <summary>
		/// Handles the got focus event.
		/// </summary>
		/// <param name="e">The event arguments</param>
		[Description("Handles the got focus event.")]
		protected override void OnGotFocus(EventArgs e)
		{
			// Focus is handed to the selected page's control, or to the first page's control when
			// nothing is selected.
			base.OnGotFocus(e);
			//
			// Set focus to appropriate child.
			//
			if (Owner.SelectedPage != null)
			{
				Owner.SelectedPage.Control.Focus();
			}
			else if (Owner.Pages.Count > 0)
			{
				Owner.Pages[0].Control.Focus();
			}
			//
			// Disable self selectability.
			//
			SetStyle(ControlStyles.Selectable, false);
			UpdateStyles();
		}
		/// <summary>
		/// Handles the leave event.
		/// </summary>
		/// <param name="e">The event arguments</param>
		[Description("Handles the leave event.")]
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			//
			// Make sure we are selectable
			//
			SetStyle(ControlStyles.Selectable, true);
			UpdateStyles();
		}
		#endregion
		#region Properties
		/// <summary>
		/// The PageControl owner for this page list control.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		[Description("The PageControl owner for this page list control.")]
		public PageControl Owner
		{
			get { return owner; }
			set { owner = value; }
		}
		#endregion

		#region Display Code
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		[Description("Cleans up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
					components = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		[Description("Required method for Designer support")]
		private void InitializeComponent()
		{
			components = new global::System.ComponentModel.Container();
			this.Size = new global::System.Drawing.Size(120, 200);
		}
		#endregion
	}
	/// <summary>
	/// A single page node in the page list.
	/// </summary>
	[Description("Page Node class.")]
	public sealed class PageNode
	{
		#region Member Data
		/// <summary>
		/// The page control owner.
		/// </summary>
		[Description("The page control owner.")]
		private PageControl owner;
		/// <summary>
		/// The page color.
		/// </summary>
		[Description("The page color.")]
		private Color pageColor;
		/// <summary>
		/// The page node control.
		/// </summary>
		[Description("The page node control.")]
		private PageNodeControl pageNodeControl;
		/// <summary>
		/// The page number.
		/// </summary>
		[Description("The page number.")]
		private int pageNumber;
		#endregion
		#region OnEvent full invocation methods
		/// <summary>
		/// The click event of a page node.
		/// </summary>
		[Description("The click event of a page node.")]
		public event EventHandler Click;
		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageNode()
		{
			pageColor = Color.Blue;
			pageNodeControl = new PageNodeControl(this);
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pageNumber">The page number</param>
		[Description("Constructor.")]
		public PageNode(int pageNumber)
		{
			pageColor = Color.Green;
			this.pageNumber = pageNumber;
			pageNodeControl = new PageNodeControl(this);
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pageNumber">The page number</param>
		/// <param name="pageColor">The page color</param>
		[Description("Constructor.")]
		public PageNode(int pageNumber, Color pageColor)
		{
			this.pageColor = Color.Blue;
			this.pageNumber = pageNumber;
			this.pageColor = pageColor;
			pageNodeControl = new PageNodeControl(this);
		}
		#region Methods
		#region Event Handlers
		/// <summary>
		/// Handle the click event.
		/// </summary>
		/// <param name="e">The event arguments</param>
		[Description("Handle the click event.")]
		private void OnClick(EventArgs e)
		{
			if (Click != null)
			{
				Click(this, e);
			}
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Raise the click event.
		/// </summary>
		[Description("Raise the click event.")]
		public void RaiseClickEvent()
		{
			OnClick(EventArgs.Empty);
			// Handlers of Click run before the selection changes, so during Click the owner's
			// SelectedPage is still the previous page.
			Owner.SelectedPage = this;
		}
		/// <summary>
		/// The Reset handler for the PageColor property.
		/// </summary>
		[Description("The Reset handler for the PageColor property.")]
		public void ResetPageColor()
		{
			// Reset and ShouldSerialize treat Blue as the designer default colour.
			PageColor = Color.Blue;
		}
		/// <summary>
		/// The ShouldSerialize handler for the PageColor property.
		/// </summary>
		[Description("The ShouldSerialize handler for the PageColor property.")]
		public bool ShouldSerializePageColor()
		{
			return PageColor != Color.Blue;
		}
		#endregion
		#endregion
		#region Properties
		/// <summary>
		/// The PageNodeControl for this node.
		/// </summary>
		[Description("The PageNodeControl for this node.")]
		[ReadOnly(true)]
		[Browsable(false)]
		public PageNodeControl Control
		{
			get { return pageNodeControl; }
		}
		/// <summary>
		/// The PageControl owner.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		[Description("The PageControl owner.")]
		public PageControl Owner
		{
			get { return owner; }
			set { owner = value; }
		}
		/// <summary>
		/// The color of the page.
		/// </summary>
		[Browsable(true)]
		[Description("The color of the page.")]
		[Category("Appearance")]
		public Color PageColor
		{
			get { return pageColor; }
			set
			{
				if (value != pageColor)
				{
					pageColor = value;
					if (Control != null)
					{
						Control.Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// The number of the associated page.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(true)]
		[Description("The number of the associated page.")]
		[Category("Value")]
		public int PageNumber
		{
			get { return pageNumber; }
			set
			{
				if (value != pageNumber)
				{
					pageNumber = value;
					if (Control != null)
					{
						Control.Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// True if the page is selected, else false.
		/// </summary>
		[Description("True if the page is selected, else false.")]
		[ReadOnly(true)]
		[Browsable(false)]
		public bool Selected
		{
			// Throws if the node has not been added to a collection, because Owner is null then.
			get { return Owner.SelectedPage == this; }
		}
		#endregion
	}
	/// <summary>
	/// The collections of PageNodes.
	/// </summary>
	[Description("Page Node Collection class.")]
	public sealed class PageNodeCollection : System.Collections.CollectionBase
	{
		#region Member Data
		/// <summary>
		/// The page control that owns this collection.
		/// </summary>
		[Description("The page control that owns this collection.")]
		private PageControl owner;
		#endregion
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageNodeCollection(PageControl owner)
		{
			this.owner = owner;
		}
		#region Methods
		/// <summary>
		/// Adds a page node.
		/// </summary>
		[Description("Adds a page node.")]
		public int Add(PageNode node)
		{
			return List.Add(node);
		}
		/// <summary>
		/// Check for a page node.
		/// </summary>
		[Description("Check for a page node.")]
		public bool Contains(PageNode node)
		{
			return List.Contains(node);
		}
		/// <summary>
		/// Return index of a page node.
		/// </summary>
		[Description("Return index of a page node.")]
		public int IndexOf(PageNode node)
		{
			return List.IndexOf(node);
		}
		/// <summary>
		/// Inserts a page node.
		/// </summary>
		[Description("Inserts a page node.")]
		public void Insert(int index, PageNode node)
		{
			List.Insert(index, node);
		}
		#region Overrides
		[Description("Handle the clear event.")]
		protected override void OnClear()
		{
			foreach (PageNode node in List)
			{
				// Owner is cleared before the control is removed, so a detached node no longer
				// points at this control.
				node.Owner = null;
				owner.ContentPanel.Controls.Remove(node.Control);
				//
				// If the selected node is removed, clear selection
				//
				if (node == owner.SelectedPage)
				{
					// Clearing the selection raises SelectedPageChanged while the list still holds
					// all of its nodes.
					owner.SelectedPage = null;
				}
			}
			base.OnClear();
		}
		[Description("Handle the clear complete event.")]
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Layout runs after the base completes, so it sees the list in its final state.
			owner.RecalcLayout();
		}
		[Description("Handle the insert event.")]
		protected override void OnInsert(int index, object item)
		{
			PageNode asc = item as PageNode;
			if (asc != null)
			{
				asc.Owner = owner;
				// The control is parented to the content panel before the list insert.
				// RecalcLayout then positions it in list order.
				owner.ContentPanel.Controls.Add(asc.Control);
			}
			base.OnInsert(index, item);
		}
		[Description("Handle the insert complete event.")]
		protected override void OnInsertComplete(int index, object item)
		{
			base.OnInsertComplete(index, item);
			owner.RecalcLayout();
		}
		[Description("Handle the remove event.")]
		protected override void OnRemove(int index, object item)
		{
			PageNode asc = item as PageNode;
			if (asc != null)
			{
				asc.Owner = null;
				owner.ContentPanel.Controls.Remove(asc.Control);
				//
				// If the selected node is removed, clear selection
				//
				if (asc == owner.SelectedPage)
				{
					// Selection is dropped before the node leaves the list, and
					// SelectedPageChanged fires at that point.
					owner.SelectedPage = null;
				}
			}
			base.OnRemove(index, item);
		}
		[Description("Handle the remove complete event.")]
		protected override void OnRemoveComplete(int index, object item)
		{
			base.OnRemoveComplete(index, item);
			owner.RecalcLayout();
		}
		[Description("Handle the set event.")]
		protected override void OnSet(int index, object oldItem, object newItem)
		{
			// On replacement, the old node is fully detached before the new one is attached. If
			// the old node was selected, the selection ends up null rather than moving to the new
			// node.
			PageNode asc = oldItem as PageNode;
			if (asc != null)
			{
				asc.Owner = null;
				owner.ContentPanel.Controls.Remove(asc.Control);
				//
				// If the selected node is removed, clear selection
				//
				if (asc == owner.SelectedPage)
				{
					owner.SelectedPage = null;
				}
			}
			asc = newItem as PageNode;
			if (asc != null)
			{
				asc.Owner = owner;
				owner.ContentPanel.Controls.Add(asc.Control);
			}
			base.OnSet(index, oldItem, newItem);
		}
		[Description("Handle the set complete event.")]
		protected override void OnSetComplete(int index, object oldItem, object newItem)
		{
			base.OnSetComplete(index, oldItem, newItem);
			owner.RecalcLayout();
		}
		#endregion
		/// <summary>
		/// Removes a page node.
		/// </summary>
		[Description("Removes a page node.")]
		public void Remove(PageNode node)
		{
			List.Remove(node);
		}
		#endregion
		#region Properties
		/// <summary>
		/// The PageNode at the specified index.
		/// </summary>
		[Description("The PageNode at the specified index.")]
		public PageNode this[int index]
		{
			// Returns null if the item at the index is not a PageNode, and throws if the index is
			// out of range.
			get { return List[index] as PageNode; }
			set { List[index] = value; }
		}
		#endregion
	}
}
