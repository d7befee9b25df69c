// Stand-in for the Syncfusion ribbon tool strips (not the real library): Windows Forms tool
// strips and split buttons with the extra settings the editor sets on them.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>Border drawn around a panel item.</summary>
    public enum ToolStripBorderStyle
    {
        None
    }

    /// <summary>A captioned group of items on a ribbon tab.</summary>
    public class ToolStripEx : ToolStrip
    {
        /// <summary>Colour scheme of Office-styled controls.</summary>
        public enum ColorScheme
        {
            Black
        }

        private string collapsedDropDownButtonText;
        private bool office12Mode;
        private bool showLauncher;

        /// <summary>Text of the overflow button shown when the strip is collapsed.</summary>
        public string CollapsedDropDownButtonText
        {
            get { return this.collapsedDropDownButtonText; }
            set
            {
                this.collapsedDropDownButtonText = value;
                this.OverflowButton.ToolTipText = value;
            }
        }

        /// <summary>Whether the strip is drawn in the Office ribbon manner.</summary>
        public bool Office12Mode
        {
            get { return this.office12Mode; }
            set { this.office12Mode = value; }
        }

        /// <summary>Whether the dialog launcher button is shown.</summary>
        public bool ShowLauncher
        {
            get { return this.showLauncher; }
            set { this.showLauncher = value; }
        }
    }

    /// <summary>A group of items laid out together inside a ToolStripEx.</summary>
    public class ToolStripPanelItem : ToolStripControlHost
    {
        private bool transparent;
        private bool useStandardLayout;
        private bool groupedButtons;
        private ToolStripBorderStyle borderStyle;

        public ToolStripPanelItem() : base(new ToolStrip())
        {
            this.Strip.GripStyle = ToolStripGripStyle.Hidden;
            this.Strip.AutoSize = true;
        }

        private ToolStrip Strip
        {
            get { return (ToolStrip)this.Control; }
        }

        /// <summary>The grouped items.</summary>
        public ToolStripItemCollection Items
        {
            get { return this.Strip.Items; }
        }

        /// <summary>Whether the group takes the background of its strip.</summary>
        public bool Transparent
        {
            get { return this.transparent; }
            set { this.transparent = value; }
        }

        /// <summary>Standard layout stacks the items; otherwise they flow in rows.</summary>
        public bool UseStandardLayout
        {
            get { return this.useStandardLayout; }
            set
            {
                this.useStandardLayout = value;
                this.Strip.LayoutStyle = value ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.Flow;
            }
        }

        /// <summary>Whether the items are drawn as one joined group.</summary>
        public bool GroupedButtons
        {
            get { return this.groupedButtons; }
            set { this.groupedButtons = value; }
        }

        public ToolStripBorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set { this.borderStyle = value; }
        }
    }

    /// <summary>A split button with a caption shown at the top of its drop-down.</summary>
    public class OfficeSplitButton2 : ToolStripSplitButton
    {
        private string dropDownText;

        public string DropDownText
        {
            get { return this.dropDownText; }
            set
            {
                this.dropDownText = value;
                this.DropDown.Text = value;
            }
        }
    }
}
