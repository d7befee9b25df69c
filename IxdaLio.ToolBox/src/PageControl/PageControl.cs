/*
 * Shows a horizontal strip of page nodes inside a bordered panel and scrolls it when the nodes are
 * wider than the strip. The pages collection supplies nodes whose controls sit in the content
 * panel. RecalcLayout sets the control height from the current node image, places node controls
 * side by side shifted left by the scroll position, and shows four scroll buttons only when the
 * content overflows. Changes to border style, node size and scroll position all lead to
 * RecalcLayout, which is deferred while BeginUpdate brackets are open. Selecting a page repaints
 * the control and its children and raises SelectedPageChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IxdaLio.ToolBox.PageControl
{
    [Description("Page Control custom control.")]
    [DefaultEvent("SelectedPageChanged")]
    public class PageControl : UserControl
    {
        /// <summary>
        /// Page Node Size enumeration.
        /// </summary>
        [Description("Page Node Size enumeration.")]
        public enum PageNodeSize
        {
            /// <summary>
            /// Each size picks one of the five page image lists. The height of that list's first
            /// image sets the control height through DesiredHeight.
            /// </summary>
            [Description("Large page nodes (48x48 pixels).")]
            NodeHuge,
            [Description("Large page nodes (32x32 pixels).")]
            NodeLarge,
            [Description("Medium page nodes (24x24 pixels).")]
            NodeMedium,
            [Description("Small page nodes (16x16 pixels).")]
            NodeSmall,
            [Description("Tiny page nodes (12x12 pixels).")]
            NodeTiny
        } // PageNodeSize

        [Description("The scroll-to-end button.")]
        private Button buttonEnd;
        [Description("The scroll-left button.")]
        private Button buttonLeft;
        [Description("The scroll-right button.")]
        private Button buttonRight;
        [Description("The scroll-to-start button.")]
        private Button buttonStart;
        [Description("Required designer variable.")]
        private System.ComponentModel.IContainer components;
        [Description("The image list with the button images.")]
        private ImageList imageListButtons;
        [Description("The image list with the small page image for the page nodes.")]
        private ImageList smallPageImageList;
        [Description("The image list with the tiny page image for the page nodes.")]
        private ImageList tinyPageImageList;
        [Description("The image list with the large page image for the page nodes.")]
        private ImageList largePageImageList;
        [Description("The image list with the medium page image for the page nodes.")]
        private ImageList mediumPageImageList;
        [Description("The image list with the huge page image for the page nodes.")]
        private ImageList hugePageImageList;
        [Description("The page node collection.")]
        private PageNodeCollection pages;
        [Description("The panel that has all the controls and provides the border.")]
        private Panel panelBorders;
        [Description("The panel that has the content.")]
        private PageListPanel panelContent;
        /// <summary>
        /// The number of pixels the node strip is shifted left. The ScrollPosition setter keeps it
        /// between 0 and totalNodeWidth minus the content panel width.
        /// </summary>
        [Description("The current scroll position of the of the content panel.")]
        private int scrollPosition;
        [Description("The selected page.")]
        private PageNode selectedPage;
        /// <summary>
        /// The sum of the node control widths from the last full RecalcLayout pass. The scroll
        /// limit and the end button read it, so it is stale until RecalcLayout runs again.
        /// </summary>
        [Description("The total width of the content in the content panel.")]
        private int totalNodeWidth;
        /// <summary>
        /// Counts BeginUpdate calls not yet matched by EndUpdate. While it is non-zero,
        /// RecalcLayout only sets updatePending.
        /// </summary>
        [Description("The update open count.")]
        private int updateOpenCount;
        [Description("The update pending flag.")]
        private bool updatePending;
        // Page Node Size attribute.
        [Description("The page node size for the page nodes.")]
        private PageNodeSize pageNodeSize = PageNodeSize.NodeLarge;
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public PageControl()
        {
			InitializeComponent();

            panelContent.Owner = this;

			// The collection is built with a back reference to this control.
			this.pages = new PageNodeCollection(this);
            // Since we draw a null area, we need tab stop.
            this.TabStop = true;
			// Clear the Page image list.
			this.smallPageImageList.Images.Clear();
			// Add a small page Image to the Page image list. - this prevents the control from failing to work at design time if exactly
			// one image list is empty and one is not.
			Image image = new Bitmap(typeof(PageControl),"Resources.Images.ComponentImage.bmp");
			this.smallPageImageList.Images.Add(image);

			// The first layout runs last because RecalcLayout returns early when the current
			// size's image list is empty.
			this.RecalcLayout();
        } // PageControl

        #region Properties
        [Browsable(true)]
        [Description("Determines if the control's panel has a border.")]
        [DefaultValue(BorderStyle.Fixed3D)]
        [Category("Appearance")]
        public new BorderStyle BorderStyle
        {
            get
            {
                return this.panelBorders.BorderStyle;
            } // get
            set
            {
                // A changed border alters both the client width and DesiredHeight, so the layout
                // is recomputed.
                if (this.panelBorders.BorderStyle != value)
                {
                    this.panelBorders.BorderStyle = value;
                    this.RecalcLayout();
                } // if
            } // set
        } // BorderStyle

        [Description("The content Panel for the control.")]
        [ReadOnly(true)]
        [Browsable(false)]
        public PageListPanel ContentPanel
        {
            get
            {
                return this.panelContent;
            } // get
        } // ContentPanel

        [Description("The desired control height for the page list.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public int DesiredHeight
        {
            get
            {
                // Adds the border thickness at top and bottom to the node image height. For
                // NodeLarge with FixedSingle this gives 32 + 2 = 34; Fixed3D adds twice the system
                // 3D border height.
                int borderHeight = 0;
                switch (this.BorderStyle)
                {
                    case BorderStyle.None:
                        borderHeight = 0;
                        break;
                    case BorderStyle.FixedSingle:
                        borderHeight = 2;
                        break;
                    case BorderStyle.Fixed3D:
                        borderHeight = SystemInformation.Border3DSize.Height * 2;
                        break;
                } // switch
                return this.PageImageList.Images[0].Height + borderHeight;
            } // get
        } // DesiredHeight

        [Description("The page image list for the current page size.")]
        private ImageList PageImageList
        {
            get
            {
                // Returns null for any value outside the enumeration.
                switch (this.PageSize)
                {
                    case PageNodeSize.NodeHuge:
                        return this.hugePageImageList;
                    case PageNodeSize.NodeLarge:
                        return this.largePageImageList;
                    case PageNodeSize.NodeMedium:
                        return this.mediumPageImageList;
                    case PageNodeSize.NodeSmall:
                        return this.smallPageImageList;
                    case PageNodeSize.NodeTiny:
                        return this.tinyPageImageList;
                } // switch
                return null;
            } // get
        } // PageImageList

        [Browsable(true)]
        [Category("Data")]
        [Description("The PageNodeCollection for the control.")]
        public PageNodeCollection Pages
        {
            get
            {
                return this.pages;
            } // get
        } // Pages

        [Category("Behavior")]
        [Description("The PageNodeSize for the page list.")]
        [Browsable(true)]
        [DefaultValue(PageNodeSize.NodeLarge)]
        public PageNodeSize PageSize
        {
            get
            {
                return this.pageNodeSize;
            }
            set
            {
                // A new size changes the image height and so the control height, which is why the
                // layout is recomputed.
                if (value != this.pageNodeSize)
                {
                    this.pageNodeSize = value;
                    this.RecalcLayout();
                } // if
            }
        } // PageSize

        [Browsable(false)]
        [ReadOnly(true)]
        [Description("The selected PageNode.")]
        public int ScrollPosition
        {
            get
            {
                return this.scrollPosition;
            }
            set
            {
                // Clamps the new value to the range 0..totalNodeWidth − panel width. With 300
                // pixels of nodes in a 100-pixel panel, a request of 250 becomes 200. When the
                // nodes fit (80 in 100), the upper bound is −20 and the second check raises it to
                // 0. The relayout then moves every node control.
                if (value != this.scrollPosition)
                {
                  this.scrollPosition = value;
                  if (this.scrollPosition > this.totalNodeWidth - this.panelContent.Width)
                  {
                    this.scrollPosition = this.totalNodeWidth - this.panelContent.Width;
                  } // if
                  if (this.scrollPosition < 0)
                  {
                    this.scrollPosition = 0;
                  } // if
                  this.RecalcLayout();
                } // if
            }
        } // ScrollPosition

        [Description("The selected PageNode for the control.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public PageNode SelectedPage
        {
            get
            {
                return this.selectedPage;
            } // get
            set
            {
                // Invalidate(true) repaints child controls too, so node controls redraw their
                // selection state. The event fires only on a real change.
                if (this.selectedPage != value)
                {
                    this.selectedPage = value;
                    this.Invalidate(true);
                    this.RaiseSelectedPageChangedEvent();
                } // if
            } // set
        } // SelectedPage
        #endregion

        #region Events
        [Description("Handle the selected page changed event.")]
        protected virtual void OnSelectedPageChanged(EventArgs e)
        {
            // Handlers run synchronously on the caller's thread; with none attached, nothing
            // happens.
            if (this.SelectedPageChanged != null)
            {
                this.SelectedPageChanged(this, e);
            } // if
        } // OnSelectedPageChanged

        [Description("The selected page changed event.")]
        public event EventHandler SelectedPageChanged;
        #endregion

        #region  Methods
        [Description("Cleans up any resources being used.")]
        protected override void Dispose( bool disposing )
        {
            try
            {
                // Only the container's components, the image lists, are disposed here. The finally
                // block makes sure base.Dispose runs, and it disposes the child controls.
                if( disposing )
                {
                    if( components != null )
                    {
                        components.Dispose();
                        components = null;
                    } // if
                } // if
            }
            finally
            {
                base.Dispose( disposing );
            }
        } // Dispose

        [Description("Begins an open update bracket.")]
        public void BeginUpdate()
        {
            // Each call must be paired with EndUpdate. Nested brackets only raise the count.
            this.updateOpenCount++;
        } // BeginUpdate

        [Description("Ends an open update bracket.")]
        public void EndUpdate()
        {
            // A pending layout is tried on every EndUpdate. While outer brackets remain open,
            // RecalcLayout just marks it pending again, so the real layout happens at the
            // outermost EndUpdate.
            this.updateOpenCount--;
            if (this.updatePending)
            {
                this.RecalcLayout();
            } // if
        } // EndUpdate

        [Description("This is called to ensure a page node is visible.")]
        public void EnsureVisible(PageNode page)
        {
            // Node controls live in the content panel's client coordinates, so any overshoot past
            // either edge is added to the offset. A node ending at 150 in a 100-wide panel adds
            // 50; one starting at −20 takes 20 off. The setter clamps the result.
            int newPosition = this.ScrollPosition;
            if (page.Control.Right > this.panelContent.ClientRectangle.Right)
            {
                newPosition += page.Control.Right - this.panelContent.ClientRectangle.Right;
            } // if
            if (page.Control.Left < this.panelContent.ClientRectangle.Left)
            {
                newPosition += page.Control.Left - this.panelContent.ClientRectangle.Left;
            } // if
            this.ScrollPosition = newPosition;
        } // EnsureVisible

        /// <summary>
        /// Creates the child controls and loads the button and page image lists from the control's
        /// resources. The locations and heights set here are only a starting point, and
        /// RecalcLayout overwrites them.
        /// </summary>
        [Description("Required method for Designer support.")]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = 
                new System.Resources.ResourceManager(typeof(PageControl));
            this.buttonStart = new System.Windows.Forms.Button();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.buttonLeft = new System.Windows.Forms.Button();
            this.buttonRight = new System.Windows.Forms.Button();
            this.buttonEnd = new System.Windows.Forms.Button();
            this.panelContent = new IxdaLio.ToolBox.PageControl.PageListPanel();
            this.panelBorders = new System.Windows.Forms.Panel();
            this.largePageImageList = new System.Windows.Forms.ImageList(this.components);
            this.tinyPageImageList = new System.Windows.Forms.ImageList(this.components);
            this.smallPageImageList = new System.Windows.Forms.ImageList(this.components);
            this.hugePageImageList = new System.Windows.Forms.ImageList(this.components);
            this.mediumPageImageList = new System.Windows.Forms.ImageList(this.components);
            this.panelBorders.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonStart
            // 
            this.buttonStart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStart.ImageIndex = 0;
            this.buttonStart.ImageList = this.imageListButtons;
            this.buttonStart.Location = new System.Drawing.Point(0, 0);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(12, 24);
            this.buttonStart.TabIndex = 0;
            this.buttonStart.Click += new System.EventHandler(this.OnButtonStartClick);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageSize = new System.Drawing.Size(9, 9);
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // buttonLeft
            // 
            this.buttonLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLeft.ImageIndex = 1;
            this.buttonLeft.ImageList = this.imageListButtons;
            this.buttonLeft.Location = new System.Drawing.Point(12, 0);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(12, 24);
            this.buttonLeft.TabIndex = 1;
            this.buttonLeft.Click += new System.EventHandler(this.OnButtonLeftClick);
            // 
            // buttonRight
            // 
            this.buttonRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRight.ImageIndex = 2;
            this.buttonRight.ImageList = this.imageListButtons;
            this.buttonRight.Location = new System.Drawing.Point(100, 0);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(12, 24);
            this.buttonRight.TabIndex = 3;
            this.buttonRight.Click += new System.EventHandler(this.OnButtonRightClick);
            // 
            // buttonEnd
            // 
            this.buttonEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonEnd.ImageIndex = 3;
            this.buttonEnd.ImageList = this.imageListButtons;
            this.buttonEnd.Location = new System.Drawing.Point(112, 0);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(12, 24);
            this.buttonEnd.TabIndex = 4;
            this.buttonEnd.Click += new System.EventHandler(this.OnButtonEndClick);
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Location = new System.Drawing.Point(24, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(60, 24);
            this.panelContent.TabIndex = 2;
            this.panelContent.TabStop = true;
            // 
            // panelBorders
            // 
            this.panelBorders.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelBorders.Controls.Add(this.buttonStart);
            this.panelBorders.Controls.Add(this.buttonLeft);
            this.panelBorders.Controls.Add(this.panelContent);
            this.panelBorders.Controls.Add(this.buttonRight);
            this.panelBorders.Controls.Add(this.buttonEnd);
            this.panelBorders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBorders.Location = new System.Drawing.Point(0, 0);
            this.panelBorders.Name = "panelBorders";
            this.panelBorders.Size = new System.Drawing.Size(128, 24);
            this.panelBorders.TabIndex = 5;
            // 
            // largePageImageList
            // 
            this.largePageImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.largePageImageList.ImageSize = new System.Drawing.Size(32, 32);
            this.largePageImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("largePageImageList.ImageStream")));
            this.largePageImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tinyPageImageList
            // 
            this.tinyPageImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.tinyPageImageList.ImageSize = new System.Drawing.Size(12, 12);
            this.tinyPageImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tinyPageImageList.ImageStream")));
            this.tinyPageImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // smallPageImageList
            // 
            this.smallPageImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.smallPageImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.smallPageImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallPageImageList.ImageStream")));
            this.smallPageImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // hugePageImageList
            // 
            this.hugePageImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.hugePageImageList.ImageSize = new System.Drawing.Size(48, 48);
            this.hugePageImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("hugePageImageList.ImageStream")));
            this.hugePageImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // mediumPageImageList
            // 
            this.mediumPageImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.mediumPageImageList.ImageSize = new System.Drawing.Size(24, 24);
            this.mediumPageImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mediumPageImageList.ImageStream")));
            this.mediumPageImageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // PageControl
            // 
            this.Controls.Add(this.panelBorders);
            this.Name = "PageControl";
            this.Size = new System.Drawing.Size(128, 24);
            this.panelBorders.ResumeLayout(false);
            this.ResumeLayout(false);
		}

        [Description("Gets a page image for the page node.")]
        public Image GetPageImage()
        {
            // Returns the first image of the list chosen by PageSize.
            return this.PageImageList.Images[0];
        } // GetPageImage

        [Description("Handle the end button click event.")]
        private void OnButtonEndClick(object sender, EventArgs e)
        {
            // Jumps to the rightmost offset. When nothing overflows the result is negative, and
            // the setter lifts it to 0.
            this.ScrollPosition = this.totalNodeWidth - this.panelContent.Width;
        } // OnButtonEndClick

        [Description("Handle the left button click event.")]
        private void OnButtonLeftClick(object sender, EventArgs e)
        {
            // Scrolls by a fixed 32 pixels per click; the setter clamps at either end.
            this.ScrollPosition -= 32;
        } // OnButtonLeftClick

        [Description("Handle the right button click event.")]
        private void OnButtonRightClick(object sender, EventArgs e)
        {
            this.ScrollPosition += 32;
        } // OnButtonRightClick

        [Description("Handles the start button click event.")]
        private void OnButtonStartClick(object sender, EventArgs e)
        {
            this.ScrollPosition = 0;
        } // OnButtonStartClick

        [Description("Raise the selected page changed event.")]
        public void RaiseSelectedPageChangedEvent()
        {
            // This method is public so callers can announce a selection change without assigning
            // SelectedPage.
            this.OnSelectedPageChanged(EventArgs.Empty);
        } // RaiseSelectedPageChangedEvent

        [Description("Recalculates the layout of the child controls.")]
        public void RecalcLayout()
        {
            // While an update bracket is open, this only records that a layout is owed, and
            // EndUpdate replays it.
            if (this.updateOpenCount != 0)
            {
                this.updatePending = true;
                return;
            } // if
            // There is nothing to measure without a node image. updatePending is left as it was.
            if (this.IsDisposed || this.PageImageList.Images.Count == 0)
            {
                return;
            }
            if (this.Height != this.DesiredHeight)
            {
                this.Height = this.DesiredHeight;
            } // if
            // Starting at minus the scroll offset puts the first nodes partly or wholly left of
            // the visible area.
            Point point = new Point(-this.scrollPosition, 0);

            int total_width = 0;
            int max_height = 0;

            // Do a pass to determine the size of things.
            foreach (PageNode page in this.pages)
            {
                // Each node control lays itself out before its width is read, and the next node is
                // placed right after it. Controls shorter than the client area are stretched to
                // its height.
                page.Control.RecalcLayout();
                page.Control.Location = point;
                point.Offset(page.Control.Width, 0);
                if (page.Control.Height < this.ClientSize.Height)
                {
                    page.Control.Height = this.ClientSize.Height;
                } // if
                total_width += page.Control.Width;
                if (max_height < page.Control.Height)
                {
                    max_height = page.Control.Height;
                } // if
            } // foreach
            this.totalNodeWidth = total_width; // Save the total content width.
			if (max_height < this.ClientSize.Height)
			{
                max_height = this.ClientSize.Height;
			} // if

            // Do a second pass to position the controls.
            Point startPoint;
            Point endPoint;
            // The buttons appear only when the nodes are wider than the whole bordered area. With
            // a 128-wide client and 12-pixel buttons, start sits at 0, left at 12, right at 104
            // and end at 116, and the content panel is 80 wide from 24.
            if (total_width > this.panelBorders.ClientRectangle.Width)
            {
                startPoint = new Point(0, 0);
                this.buttonStart.Location = startPoint;
                this.buttonStart.Height = max_height;
                this.buttonStart.Visible = true;
                startPoint.Offset(this.buttonStart.Width, 0);
                this.buttonLeft.Location = startPoint;
                this.buttonLeft.Height = max_height;
                this.buttonLeft.Visible = true;
                startPoint.Offset(this.buttonLeft.Width, 0);
                endPoint = new Point(
                    this.panelBorders.ClientRectangle.Width, 0);
                endPoint.Offset(-this.buttonEnd.Width, 0);
                this.buttonEnd.Location = endPoint;
                this.buttonEnd.Height = max_height;
                this.buttonEnd.Visible = true;
                endPoint.Offset(-this.buttonRight.Width, 0);
                this.buttonRight.Location = endPoint;
                this.buttonRight.Height = max_height;
                this.buttonRight.Visible = true;
                this.panelContent.Location = startPoint;
                this.panelContent.Size = new System.Drawing.Size(
                    endPoint.X - startPoint.X, max_height);
            }
            else
            {
                // Without overflow, the content panel spans the full client width and no buttons
                // show.
                this.buttonStart.Visible = false;
                this.buttonLeft.Visible = false;
                this.buttonEnd.Visible = false;
                this.buttonRight.Visible = false;
                this.panelContent.Location = this.panelBorders.ClientRectangle.Location;
                    this.panelContent.Size =
                    new System.Drawing.Size(this.panelBorders.ClientRectangle.Width, max_height);
            } // if
            // The offset is clamped again because totalNodeWidth and the panel width may have
            // changed. If it moves, the setter calls RecalcLayout once more to reposition the
            // nodes. That second pass finds the value unchanged, so the recursion stops.
            int newPosition = this.ScrollPosition;
            if (newPosition > this.totalNodeWidth - this.panelContent.Width)
            {
                newPosition = this.totalNodeWidth - this.panelContent.Width;
            } // if
            if (newPosition < 0)
            {
                newPosition = 0;
            } // if
            this.ScrollPosition = newPosition;

            // This is reached only after a full layout, and it clears any request left by
            // EndUpdate.
            this.updatePending = false;
        } // RecalcLayout
        #endregion
    }
} // IxdaLio.ToolBox.PageControl
