/*
 * Lets the user edit a page's size, layout style and routing style in a property grid. The
 * constructor copies the page's three values into a private PageSettings object, and the grid is
 * bound to that object. The PageSize is copied as a clone, so grid edits do not reach the page.
 * Only the OK click handler writes the three values back, so Cancel leaves the page as it was. The
 * attributes on PageSettings choose the grid's size editor and the converters for the layout and
 * routing style values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Sets up a page: its size (display size, logical size, scale), layout style and routing
	/// style. The settings are edited on a copy and written to the page on OK.
	/// </summary>
	internal class PageSetupDialog : Form
	{
		private Page page;
		private PageSettings settings;

		public PageSetupDialog(Page page) : this(page, true)
		{
		}

		/// <summary>
		/// existingPage is false for a page about to be added to a document.
		/// </summary>
		public PageSetupDialog(Page page, bool existingPage)
		{
			if (page == null)
				throw new ArgumentNullException("page");
			this.page = page;
			settings = new PageSettings();
			// The clone isolates the page from grid edits until OK.
			settings.PageSize = (PageSize)page.PageSize.Clone();
			settings.LayoutStyle = page.LayoutStyle;
			settings.RoutingStyle = page.RoutingStyle;

			// existingPage changes only the caption; the editing behaves the same either way.
			this.Text = existingPage ? "Page Setup" : "New Page";
			this.ClientSize = new Size(360, 320);
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;

			PropertyGrid grid = new PropertyGrid();
			grid.ToolbarVisible = false;
			grid.SetBounds(8, 8, 344, 270);
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			// The grid edits the settings copy, never the page itself.
			grid.SelectedObject = settings;

			Button ok = new Button();
			ok.Text = "OK";
			// Clicking sets the form's result to OK, which closes a modally shown dialog once the
			// Click handler has run.
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(196, 288, 75, 23);
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ok.Click += new EventHandler(OnOkClick);

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(277, 288, 75, 23);
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.Controls.Add(grid);
			this.Controls.Add(ok);
			this.Controls.Add(cancel);
			// Enter presses OK and Escape presses Cancel.
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			// The edited clone itself is handed to the page, not a further copy.
			page.PageSize = settings.PageSize;
			page.LayoutStyle = settings.LayoutStyle;
			page.RoutingStyle = settings.RoutingStyle;
		}

		/// <summary>
		/// The page settings the dialog edits.
		/// </summary>
		private class PageSettings
		{
			private PageSize pageSize;
			private string layoutStyle;
			private string routingStyle;

			[Description("The orientation, logical size, display size and scale of the page.")]
			[Editor(typeof(PageSizeTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
			public PageSize PageSize
			{
				get { return pageSize; }
				set { pageSize = value; }
			}

			[Description("The layout engine of the page.")]
			[TypeConverter(typeof(LayoutStyleConverter))]
			public string LayoutStyle
			{
				get { return layoutStyle; }
				set { layoutStyle = value; }
			}

			[Description("The routing engine of the page.")]
			[TypeConverter(typeof(RoutingStyleConverter))]
			public string RoutingStyle
			{
				get { return routingStyle; }
				set { routingStyle = value; }
			}
		}
	}
}
