/*
 * Shows a dialog listing every library object in a LibraryDatabase so the user can pick one to
 * export. The constructor builds the controls and keeps the database. OnLoad fills the list, and
 * after the dialog closes with OK, SelectedLibrary unwraps the chosen item back into its
 * descriptor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	[Description("Library Export Library Selector class.")]
	public class LibraryExportLibrarySelector : Form
	{
		[Description("The cancel button.")]
		private Button cancelButton;

		[Description("Required designer variable.")]
		private Container components = null;

		[Description("The library database for the system.")]
		private LibraryDatabase libraryDatabase;

		[Description("The library list.")]
		private ListBox libraryList;

		[Description("The library list label.")]
		private Label libraryListLabel;

		[Description("The ok button.")]
		private Button okButton;

		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing && components != null)
				{
					components.Dispose();
					components = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[Description("Required method for Designer support")]
		private void InitializeComponent()
		{
			this.libraryList = new ListBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.libraryListLabel = new Label();
			this.SuspendLayout();
			// 
			// libraryList
			// 
			this.libraryList.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;
			this.libraryList.IntegralHeight = false;
			this.libraryList.Location = new Point(8, 24);
			this.libraryList.Name = "libraryList";
			this.libraryList.Size = new Size(376, 250);
			this.libraryList.TabIndex = 1;
			this.libraryList.SelectedIndexChanged += new EventHandler(this.libraryList_SelectedIndexChanged);
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.FlatStyle = FlatStyle.System;
			this.okButton.Location = new Point(392, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(96, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.FlatStyle = FlatStyle.System;
			this.cancelButton.Location = new Point(392, 40);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(96, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "&Cancel";
			// 
			// libraryListLabel
			// 
			this.libraryListLabel.Location = new Point(8, 8);
			this.libraryListLabel.Name = "libraryListLabel";
			this.libraryListLabel.Size = new Size(360, 16);
			this.libraryListLabel.TabIndex = 0;
			this.libraryListLabel.Text = "Choose the library to export...";
			// 
			// LibraryExportLibrarySelector
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(496, 292);
			this.ControlBox = false;
			this.Controls.Add(this.libraryListLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.libraryList);
			this.Controls.Add(this.cancelButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(504, 300);
			this.Name = "LibraryExportLibrarySelector";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Export Library Selection";
			this.ResumeLayout(false);
		}

		[Description("Constructor.")]
		public LibraryExportLibrarySelector(LibraryDatabase libraryDatabase)
		{
			// Initialize
			InitializeComponent();

			// Kept for OnLoad, which reads the database's LibraryObjects when the form loads.
			this.libraryDatabase = libraryDatabase;
		}

		[Description("Handle the SelectedIndexChanged event for the library list.")]
		private void libraryList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// OK is enabled only while an item is selected.
			okButton.Enabled = libraryList.SelectedItem != null;
		}

		[Description("Handle the Load event for the form.")]
		protected override void OnLoad(EventArgs e)
		{
			// Call base member
			base.OnLoad (e);

			// Populate the library list
			foreach(LibraryObjectDescriptor descriptor in libraryDatabase.LibraryObjects)
			{
				// Wrapping each descriptor lets SelectedLibrary recover it from the selected list
				// item.
				libraryList.Items.Add(new ExportLibraryItem(descriptor));
			}

			// Enable the OK button only when a library is selected
			okButton.Enabled = libraryList.SelectedItem != null;
		}

		[Description("The selected library object.")]
		public LibraryObjectDescriptor SelectedLibrary
		{
			// Expects a selected item. With none, SelectedItem is null and reading Descriptor
			// throws NullReferenceException.
			get
			{
				// Return the item
				return ((ExportLibraryItem)libraryList.SelectedItem).Descriptor;
			}
		}
	}
}
