// Stand-in for the Syncfusion backstage (not the real library): a tab control with its tabs on
// the left that a BackStageView lays over its host form.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>The File page: a tab control with its tabs down the left side.</summary>
    public class BackStage : TabControl
    {
        private Font activeTabFont;
        private ToolStripEx.ColorScheme officeColorScheme;
        private int tabGap;

        public BackStage()
        {
            this.Alignment = TabAlignment.Left;
        }

        public Font ActiveTabFont
        {
            get { return this.activeTabFont; }
            set { this.activeTabFont = value; }
        }

        public ToolStripEx.ColorScheme OfficeColorScheme
        {
            get { return this.officeColorScheme; }
            set { this.officeColorScheme = value; }
        }

        /// <summary>Gap between tabs, added to the tab padding.</summary>
        public int TabGap
        {
            get { return this.tabGap; }
            set
            {
                this.tabGap = value;
                this.Padding = new Point(this.Padding.X, value);
            }
        }
    }

    /// <summary>Shows a BackStage over its host form (or host control).</summary>
    public class BackStageView : Component
    {
        private BackStage backStage;
        private Control hostControl;
        private Form hostForm;

        public BackStageView(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public BackStage BackStage
        {
            get { return this.backStage; }
            set { this.backStage = value; }
        }

        public Control HostControl
        {
            get { return this.hostControl; }
            set { this.hostControl = value; }
        }

        public Form HostForm
        {
            get { return this.hostForm; }
            set { this.hostForm = value; }
        }

        /// <summary>Whether the backstage is shown; showing puts it on top of the host.</summary>
        internal bool Visible
        {
            get { return this.backStage != null && this.backStage.Visible; }
            set
            {
                Control host = this.hostControl != null ? this.hostControl : this.hostForm;
                if (value && this.backStage.Parent != host)
                    host.Controls.Add(this.backStage);
                this.backStage.Visible = value;
                if (value)
                    this.backStage.BringToFront();
            }
        }
    }
}
