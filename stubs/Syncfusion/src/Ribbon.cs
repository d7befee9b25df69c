// Stand-in for the Syncfusion ribbon control (not the real library): a header tool strip with a
// File menu button and one tab button per ToolStripTabItem; the selected tab's panel is shown below.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>Ribbon look.</summary>
    public enum RibbonStyle
    {
        Office2010
    }

    /// <summary>Texts the ribbon shows for its own parts.</summary>
    public class RibbonSystemText
    {
        private ToolStripItem menuButton;

        internal RibbonSystemText(ToolStripItem menuButton)
        {
            this.menuButton = menuButton;
        }

        /// <summary>Tooltip of the menu button.</summary>
        public string QuickAccessDialogDropDownName
        {
            get { return this.menuButton.ToolTipText; }
            set { this.menuButton.ToolTipText = value; }
        }
    }

    /// <summary>The ribbon's tab header.</summary>
    public class RibbonHeader
    {
        private RibbonControlAdv ribbon;

        internal RibbonHeader(RibbonControlAdv ribbon)
        {
            this.ribbon = ribbon;
        }

        /// <summary>Adds a tab to the header; the first tab added is selected.</summary>
        public void AddMainItem(ToolStripTabItem tabItem)
        {
            this.ribbon.AddTab(tabItem);
        }
    }

    /// <summary>The content panel of a ribbon tab; tool strips are added to its controls.</summary>
    public class RibbonPanel : FlowLayoutPanel
    {
        /// <summary>Horizontal scroll offset of the panel content.</summary>
        public int ScrollPosition
        {
            get { return -this.AutoScrollPosition.X; }
            set { this.AutoScrollPosition = new Point(value, 0); }
        }
    }

    /// <summary>A ribbon tab: a header button that shows its panel when clicked.</summary>
    public class ToolStripTabItem : ToolStripButton
    {
        private RibbonPanel panel = new RibbonPanel();
        private int position;

        public ToolStripTabItem()
        {
            this.CheckOnClick = false;
            this.panel.Dock = DockStyle.Fill;
            this.panel.WrapContents = false;
        }

        /// <summary>The panel holding the tab's tool strips.</summary>
        public RibbonPanel Panel
        {
            get { return this.panel; }
        }

        /// <summary>Order position of the tab.</summary>
        public int Position
        {
            get { return this.position; }
            set { this.position = value; }
        }
    }

    /// <summary>Ribbon bar docked at the top of its form.</summary>
    public class RibbonControlAdv : Control
    {
        private ToolStrip headerStrip = new ToolStrip();
        private ToolStripDropDownButton menuButton = new ToolStripDropDownButton();
        private Panel contentPanel = new Panel();
        private RibbonHeader header;
        private RibbonSystemText systemText;
        private RibbonStyle ribbonStyle;
        private BackStageView backStageView;
        private bool showMinimizeButton;
        private Color titleColor;
        private ToolStripTabItem selectedTab;

        /// <summary>Fired when the File menu button is clicked.</summary>
        public event EventHandler MenuButtonClick;

        public RibbonControlAdv()
        {
            this.header = new RibbonHeader(this);
            this.systemText = new RibbonSystemText(this.menuButton);
            this.Dock = DockStyle.Top;
            this.headerStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.headerStrip.Dock = DockStyle.Top;
            this.menuButton.ShowDropDownArrow = false;
            this.menuButton.Click += new EventHandler(this.menuButton_Click);
            this.headerStrip.Items.Add(this.menuButton);
            this.contentPanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.headerStrip);
        }

        public RibbonStyle RibbonStyle
        {
            get { return this.ribbonStyle; }
            set { this.ribbonStyle = value; }
        }

        public RibbonSystemText SystemText
        {
            get { return this.systemText; }
        }

        public RibbonHeader Header
        {
            get { return this.header; }
        }

        /// <summary>Back colour of the File menu button.</summary>
        public Color MenuColor
        {
            get { return this.menuButton.BackColor; }
            set { this.menuButton.BackColor = value; }
        }

        /// <summary>Colour of the selected tab's text.</summary>
        public Color TitleColor
        {
            get { return this.titleColor; }
            set { this.titleColor = value; }
        }

        public string MenuButtonText
        {
            get { return this.menuButton.Text; }
            set { this.menuButton.Text = value; }
        }

        /// <summary>Drop-down of the File menu button (shown when no backstage is set).</summary>
        public ToolStripDropDown MenuButtonDropDown
        {
            get { return this.menuButton.DropDown; }
        }

        /// <summary>Backstage shown by the File menu button.</summary>
        public BackStageView BackStageView
        {
            get { return this.backStageView; }
            set { this.backStageView = value; }
        }

        /// <summary>When set, double-clicking a tab collapses or expands the ribbon panel.</summary>
        public bool ShowMinimizeButton
        {
            get { return this.showMinimizeButton; }
            set { this.showMinimizeButton = value; }
        }

        /// <summary>Clicks the File menu button.</summary>
        internal void PerformMenuButtonClick()
        {
            this.menuButton.PerformClick();
        }

        internal void AddTab(ToolStripTabItem tabItem)
        {
            tabItem.Click += new EventHandler(this.tab_Click);
            tabItem.DoubleClick += new EventHandler(this.tab_DoubleClick);
            this.headerStrip.Items.Add(tabItem);
            if (this.selectedTab == null)
                this.SelectTab(tabItem);
        }

        private void SelectTab(ToolStripTabItem tabItem)
        {
            if (this.selectedTab != null)
            {
                this.selectedTab.Checked = false;
                this.selectedTab.ForeColor = this.ForeColor;
            }
            this.selectedTab = tabItem;
            tabItem.Checked = true;
            tabItem.ForeColor = this.titleColor;
            this.contentPanel.Controls.Clear();
            this.contentPanel.Controls.Add(tabItem.Panel);
        }

        private void tab_Click(object sender, EventArgs e)
        {
            this.SelectTab((ToolStripTabItem)sender);
        }

        private void tab_DoubleClick(object sender, EventArgs e)
        {
            if (this.showMinimizeButton)
                this.contentPanel.Visible = !this.contentPanel.Visible;
        }

        private void menuButton_Click(object sender, EventArgs e)
        {
            if (this.MenuButtonClick != null)
                this.MenuButtonClick(this, e);
            if (this.backStageView != null)
            {
                this.menuButton.HideDropDown();
                this.backStageView.Visible = !this.backStageView.Visible;
            }
        }
    }
}
