// Stand-in for the Syncfusion Office tool strip renderers and colour table (not the real
// library): Windows Forms professional renderers over a colour table with the ribbon's extra colours.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>Colours of the Office 2010 look: the professional colours plus the ribbon's own.</summary>
    public class Office2010ColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// In this stub each colour is a system colour or one taken from the Windows Forms
        /// professional table, so the look follows the Windows professional scheme rather than the
        /// Office 2010 palette the Syncfusion table supplies.
        /// </summary>
        public virtual Color CaptionText { get { return SystemColors.ControlText; } }
        public virtual Color RibbonHeaderBorder { get { return this.ToolStripBorder; } }
        public virtual Color ToolstripTabItemBackgournd { get { return this.ToolStripGradientBegin; } }
        public virtual Color ComboBoxBackgroundColor { get { return SystemColors.Window; } }
        public virtual Color ComboBoxBorderColor { get { return this.ToolStripBorder; } }
        public virtual Color ComboDropDownSelectedGradientBegin { get { return this.MenuItemSelectedGradientBegin; } }
        public virtual Color ComboDropDownSelectedGradientEnd { get { return this.MenuItemSelectedGradientEnd; } }
        public virtual Color ActiveHeaderBackground { get { return this.ToolStripGradientMiddle; } }
        public virtual Color RibbonPanelBackgroundGradientBegin { get { return this.ToolStripGradientBegin; } }
        public virtual Color RibbonPanelBackgroundGradientEnd { get { return this.ToolStripGradientEnd; } }
        public virtual Color HeaderAeroBackground { get { return this.ToolStripGradientBegin; } }
        public virtual Color ToolstripButtonSelectedBottomSurroundColors { get { return this.ButtonSelectedGradientEnd; } }
        public virtual Color ToolstripButtonSelectedBottomCenterColor { get { return this.ButtonSelectedGradientMiddle; } }
        public virtual Color ToolstripButtonSelectedBorder { get { return this.ButtonSelectedBorder; } }
        public virtual Color ToolstripButtonSelectedBackground { get { return this.ButtonSelectedGradientBegin; } }
        public virtual Color ToolstripButtonPressedBorder { get { return this.ButtonPressedBorder; } }
        public virtual Color ToolstripButtonPressedBackground { get { return this.ButtonPressedGradientBegin; } }
        public virtual Color ToolstripButtonCheckedBackground { get { return this.ButtonCheckedGradientBegin; } }
        public virtual Color MenuButtonAntializing { get { return this.MenuButtonBorder; } }
        public virtual Color MenuButtonBorder { get { return this.ButtonSelectedBorder; } }
        public virtual Color MenuButtonGlowCenterColor { get { return this.ButtonSelectedHighlight; } }
        public virtual Color MenuButtonGlowSurroundColor { get { return this.ButtonSelectedGradientEnd; } }
        public virtual Color MenuButtonLowerBackground { get { return this.ButtonSelectedGradientEnd; } }
        public virtual Color MenuButtonSelectedBorder { get { return this.ButtonPressedBorder; } }
        public virtual Color MenuButtonUpperGradientBegin { get { return this.ButtonSelectedGradientBegin; } }
        public virtual Color MenuButtonUpperGradientEnd { get { return this.ButtonSelectedGradientMiddle; } }
    }

    /// <summary>Renders tool strips in the Office 2010 look from an Office2010ColorTable.</summary>
    public class Office2010ToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>Render variant.</summary>
        public enum ERENDERTYPE
        {
            Default
        }

        private Office2010ColorTable colorTable;

        public Office2010ToolStripRenderer() : this(new Office2010ColorTable(), ERENDERTYPE.Default)
        {
        }

        public Office2010ToolStripRenderer(Office2010ColorTable colorTable, ERENDERTYPE renderType) : base(colorTable)
        {
            this.colorTable = colorTable;
        }

        /// <summary>Fills selected, pressed and checked buttons with the table's button colours.</summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton button = e.Item as ToolStripButton;
            Color back, border;
            if (e.Item.Pressed)
            {
                back = this.colorTable.ToolstripButtonPressedBackground;
                border = this.colorTable.ToolstripButtonPressedBorder;
            }
            else if (button != null && button.Checked)
            {
                back = this.colorTable.ToolstripButtonCheckedBackground;
                border = this.colorTable.ToolstripButtonSelectedBorder;
            }
            else if (e.Item.Selected)
            {
                back = this.colorTable.ToolstripButtonSelectedBackground;
                border = this.colorTable.ToolstripButtonSelectedBorder;
            }
            else
            {
                base.OnRenderButtonBackground(e);
                return;
            }
            Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, bounds);
            using (Pen pen = new Pen(border))
                e.Graphics.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
        }
    }

    /// <summary>Renders tool strips in the Office 2007 look.</summary>
    public class Office12ToolStripRenderer : ToolStripProfessionalRenderer
    {
    }
}
