using System;
using System.ComponentModel;

namespace IxdaLio.ToolBox.PageControl
{
    /// <summary>
    /// Page List Panel class.
    /// </summary>
    [Description("Page List Panel class.")]
    public class PageListPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Required component variable.
        /// </summary>
        [Description("Required component variable.")]
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The owner of this page list control.
        /// </summary>
        [Description("The owner of this page list control.")]
        PageControl owner;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public PageListPanel()
        {
            // Selectable together with TabStop lets tab navigation land on the panel itself, and
            // OnGotFocus then passes focus on.
            InitializeComponent();

            // Initialize the styles so the control is selectable and that it has a tab stop.
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
            TabStop=true;
            UpdateStyles();

            // Disable the autoscroll function.
            AutoScroll=false;
        }

        /// <summary>
        /// Handles the got focus event.
        /// </summary>
        [Description("Handles the got focus event.")]
        protected override void OnGotFocus(EventArgs e)
        {
            // Call the base.
            base.OnGotFocus (e);

            // If there is a selected page, set the focus to it.
            if(Owner.SelectedPage!=null)
            {
                // Owner must be assigned before the panel can receive focus, because this
                // dereferences it without a check.
                Owner.SelectedPage.Control.Focus();
            }

            // Otherwise attempt to set the focus to the first page.
            else if(Owner.Pages.Count!=0)
            {
                // With no selection, the first page receives focus. With no pages, the panel keeps
                // focus.
                Owner.Pages[0].Control.Focus();
            }

            // Set the style so the control is not selectable and update the control.
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
            // While focus is inside the pages, the panel stops being a tab target, so tabbing
            // moves among page controls instead of back to the panel.
            UpdateStyles();
        }

        /// <summary>
        /// Handles the leave event.
        /// </summary>
        [Description("Handles the leave event.")]
        protected override void OnLeave(EventArgs e)
        {
            // Call the base.
            base.OnLeave (e);

            // Set the style so the control is selectable and update the control.
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, true);
            // This restores selectability once focus leaves the panel and its children, so the
            // next tab into the panel works again.
            UpdateStyles();
        }

        /// <summary>
        /// The PageControl owner for this page list control.
        /// </summary>
        [Description("The PageControl owner for this page list control.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public PageControl Owner
        {
            // The property is hidden from the designer, so the owner is set in code and never
            // serialized.
            get
            {
                return(owner);
            }
            set
            {
                owner=value;
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        [Description("Cleans up any resources being used.")]
        protected override void Dispose( bool disposing)
        {
            try
            {
                if( disposing )
                {
                    if(components != null)
                    {
                        components.Dispose();
                        components=null;
                    }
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
            components=new System.ComponentModel.Container();
            Size=new System.Drawing.Size(120,200);
        }
    }
}
