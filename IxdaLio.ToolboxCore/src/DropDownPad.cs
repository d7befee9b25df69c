namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Drop Down Pad class: a control shown over a form that cancels itself when it loses the
    /// focus or Escape is pressed, unless PreventAutoDismiss is set.
    /// </summary>
    [ToolboxItem(false)]
    [Description("Drop Down Pad class.")]
    public class DropDownPad : Control
    {
        [Description("The prevent auto dismiss flag.")]
        private bool preventAutoDismiss;

        /// <summary>
        /// When true the pad is not cancelled on losing the focus or on Escape.
        /// </summary>
        [Description("The prevent auto dismiss flag.")]
        [DefaultValue(false)]
        public bool PreventAutoDismiss
        {
            get { return this.preventAutoDismiss; }
            set { this.preventAutoDismiss = value; }
        }

        /// <summary>
        /// Executes the cancel for the pad.
        /// </summary>
        [Description("Executes the cancel for the pad.")]
        protected virtual void DoCancelPad()
        {
        }

        [Description("Cancels the pad when the focus leaves it.")]
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (!this.preventAutoDismiss)
            {
                this.DoCancelPad();
            }
        }

        [Description("Cancels the pad on Escape.")]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape && !this.preventAutoDismiss)
            {
                this.DoCancelPad();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
    }
}
