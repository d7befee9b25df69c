// Stand-in for the Syncfusion key-tip accelerator (not the real library): Alt plus the given key
// clicks the item it was set for, through the form's KeyDown.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>Keyboard accelerators (Alt+key) for ribbon items of one form.</summary>
    public class SuperAccelerator
    {
        private Dictionary<string, ToolStripItem> items = new Dictionary<string, ToolStripItem>();
        private RibbonControlAdv menuButtonRibbon;
        private string menuButtonAccelerator;

        public SuperAccelerator(Form form)
        {
            form.KeyPreview = true;
            form.KeyDown += new KeyEventHandler(this.form_KeyDown);
        }

        public void SetMenuButtonAccelerator(RibbonControlAdv ribbon, string accelerator)
        {
            this.menuButtonRibbon = ribbon;
            this.menuButtonAccelerator = accelerator.ToUpperInvariant();
        }

        public void SetAccelerator(ToolStripItem item, string accelerator)
        {
            this.items[accelerator.ToUpperInvariant()] = item;
        }

        /// <summary>Sets the accelerator of a collapsed strip's drop-down; null sets none.</summary>
        public void SetCollapsedDropDownAccelerator(ToolStripEx toolStrip, string accelerator)
        {
            if (accelerator != null)
                this.items[accelerator.ToUpperInvariant()] = toolStrip.OverflowButton;
        }

        private void form_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Alt)
                return;
            string key = e.KeyCode.ToString();
            ToolStripItem item;
            if (key == this.menuButtonAccelerator)
            {
                this.menuButtonRibbon.PerformMenuButtonClick();
                e.Handled = true;
            }
            else if (this.items.TryGetValue(key, out item))
            {
                item.PerformClick();
                e.Handled = true;
            }
        }
    }
}
