/*
 * Models one page tile of a PageControl: it holds a page number and colour, owns the
 * PageNodeControl that draws it, and raises a Click event. Each constructor sets its values before
 * creating the control, and later changes to PageColor or PageNumber invalidate that control so
 * the tile repaints. RaiseClickEvent notifies subscribers and then makes this node the owner's
 * SelectedPage, which is also what Selected compares against, so Owner must be assigned before
 * either is used. ResetPageColor and ShouldSerializePageColor are the designer hooks for
 * PageColor, and both treat blue as the default.
 */
namespace IxdaLio.ToolBox.PageControl
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;

	[Description("Page Node class.")]
	public sealed class PageNode
	{
		#region Construction and Finalization

		[Description("Constructor.")]
		public PageNode()
		{
			pageColor = Color.Blue;
			// The control is created last; until then Control is null and the property setters
			// skip Invalidate.
			pageNodeControl = new PageNodeControl(this);
		}
		
		[Description("Constructor.")]
		public PageNode(int pageNumber)
		{
			// Starts green, so ShouldSerializePageColor reports true for nodes built this way; the
			// default is blue.
			PageColor = Color.Green;
			PageNumber = pageNumber;
			pageNodeControl = new PageNodeControl(this);
		}

		[Description("Constructor.")]
		public PageNode(int pageNumber, Color pageColor)
		{
			// Ends with the caller's colour; if that colour is blue, the second assignment is a
			// no-op because the value is unchanged.
			PageColor = Color.Blue;
			PageNumber = pageNumber;
			PageColor = pageColor;
			pageNodeControl = new PageNodeControl(this);
		}

		#endregion

		#region Events

        [Description("The click event of a page node.")]
        public event System.EventHandler Click;
		#endregion

		#region Methods

        [Description("Handle the click event.")]
        private void OnClick(System.EventArgs e)
        {
            // Click is null when nothing has subscribed, so raising it without this check would
            // throw.
            if (Click != null)
            {
                this.Click(this, e);
            }
        }

		[Description("Raise the click event.")]
		public void RaiseClickEvent()
		{
            // Click handlers run before SelectedPage changes, so they still see the previous
            // selection.
            this.OnClick(EventArgs.Empty);
			// Owner must be set here; with Owner null, this line throws NullReferenceException
			// after the handlers have already run.
			this.Owner.SelectedPage = this;
		}

		[Description("The Reset handler for the PageColor property.")]
		public void ResetPageColor()
		{
			PageColor = Color.Blue;
		}

		[Description("The ShouldSerialize handler for the PageColor property.")]
		public bool ShouldSerializePageColor()
		{
			// The designer stores PageColor only when it differs from the reset value, blue.
			return PageColor != Color.Blue;
		}

		#endregion

		#region Properties

		[Browsable(false)]
		[ReadOnly(true)]
		[Description("The PageNodeControl for this node.")]
		public PageNodeControl Control
		{
			get
			{
				return pageNodeControl;
			}
		}

		[Description("The PageControl owner.")]
		[ReadOnly(true)]
		[Browsable(false)]
		public PageControl Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		[Category("Appearance")]
		[Browsable(true)]
		[Description("The color of the page.")]
		public Color PageColor
		{
			get
			{
				return pageColor;
			}
			set
			{
				// Assigning the current value does nothing; a change repaints the tile.
				if (value != pageColor)
				{
					pageColor = value;
					if (Control != null)
						Control.Invalidate();
				}
			}
		}

		[Browsable(true)]
		[DefaultValue(0)]
		[Category("Value")]
		[Description("The number of the associated page.")]
		public int PageNumber
		{
			get
			{
				return pageNumber;
			}
			set
			{
				// Same rule as PageColor: setting 3 when the number is already 3 skips the
				// repaint.
				if (value != pageNumber)
				{
					pageNumber = value;
					if (Control != null)
						Control.Invalidate();
				}
			}
		}
		
		[Description("True if the page is selected, else false.")]
		[ReadOnly(true)]
		[Browsable(false)]
		public bool Selected
		{
			get
			{
				// Requires Owner to be set.
				return Owner.SelectedPage == this;
			}
		}

		#endregion

		#region Data Members

		[Description("The page control owner.")]
		private PageControl owner = null;

		/// <summary>
		/// Has no initializer, so it is Color.Empty until a constructor assigns it; every
		/// constructor does.
		/// </summary>
		[Description("The page color.")]
		private Color pageColor;

		[Description("The page node control.")]
		private PageNodeControl pageNodeControl = null;

		/// <summary>
		/// Matches DefaultValue(0) on PageNumber, so the designer omits an unchanged number.
		/// </summary>
		[Description("The page number.")]
		private int pageNumber = 0;

		#endregion
	}
}
