/*
 * Modal dialog asking what to do when a library being merged holds a template whose name clashes
 * with one already in the database. The caller builds it with the template name and may disable
 * Cancel through AllowCancel. It then reads Option and ApplyToAll, both taken straight from the
 * controls. Unlike the plain template dialog, its second choice asks for a new name rather than a
 * new template. OK and Cancel close the form through DialogResult, and Enter and Escape are mapped
 * to them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Library Template Name Merge Option Dialog class.
	/// </summary>
	[Description("Library Template Name Merge Option Dialog class.")]
	public class LibraryTemplateNameMergeOptionDialog : System.Windows.Forms.Form
	{
		#region Utility methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			// Base disposal runs in finally, so the form is torn down even if the container's
			// Dispose throws.
			try
			{
				if(disposing)
				{
					if(components != null)
					{
						components.Dispose();
						// Setting the field to null makes a second Dispose call skip the
						// container.
						components = null;
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.replaceExistingRadioButton = new System.Windows.Forms.RadioButton();
			this.createNewNameRadioButton = new System.Windows.Forms.RadioButton();
			this.useExistingRadioButton = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.skipRadioButton = new System.Windows.Forms.RadioButton();
			this.applyToAllCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Location = new System.Drawing.Point(8, 8);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(448, 32);
			this.label.TabIndex = 2;
			this.label.Text = "The library contains a template with a name that exists in the database.  What ac" +
				"tion would you like to take?";
			// 
			// replaceExistingRadioButton
			// 
			this.replaceExistingRadioButton.Checked = true;
			this.replaceExistingRadioButton.Location = new System.Drawing.Point(24, 40);
			this.replaceExistingRadioButton.Name = "replaceExistingRadioButton";
			this.replaceExistingRadioButton.Size = new System.Drawing.Size(416, 16);
			this.replaceExistingRadioButton.TabIndex = 3;
			this.replaceExistingRadioButton.TabStop = true;
			this.replaceExistingRadioButton.Text = "&Replace the exiting template (existing template will be lost)";
			// 
			// createNewNameRadioButton
			// 
			this.createNewNameRadioButton.Location = new System.Drawing.Point(24, 60);
			this.createNewNameRadioButton.Name = "createNewNameRadioButton";
			this.createNewNameRadioButton.Size = new System.Drawing.Size(416, 16);
			this.createNewNameRadioButton.TabIndex = 4;
			this.createNewNameRadioButton.Text = "Create a &new template name (existing template will not be affected)";
			// 
			// useExistingRadioButton
			// 
			this.useExistingRadioButton.Location = new System.Drawing.Point(24, 80);
			this.useExistingRadioButton.Name = "useExistingRadioButton";
			this.useExistingRadioButton.Size = new System.Drawing.Size(416, 16);
			this.useExistingRadioButton.TabIndex = 5;
			this.useExistingRadioButton.Text = "&Use the existing template (existing template will not be affected)";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(148, 160);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(236, 160);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "&Cancel";
			// 
			// skipRadioButton
			// 
			this.skipRadioButton.Location = new System.Drawing.Point(24, 100);
			this.skipRadioButton.Name = "skipRadioButton";
			this.skipRadioButton.Size = new System.Drawing.Size(416, 16);
			this.skipRadioButton.TabIndex = 6;
			this.skipRadioButton.Text = "&Skip this template (library will no longer reference this template)";
			// 
			// applyToAllCheckBox
			// 
			this.applyToAllCheckBox.Location = new System.Drawing.Point(24, 128);
			this.applyToAllCheckBox.Name = "applyToAllCheckBox";
			this.applyToAllCheckBox.Size = new System.Drawing.Size(88, 16);
			this.applyToAllCheckBox.TabIndex = 7;
			this.applyToAllCheckBox.Text = "&Apply to All";
			// 
			// LibraryTemplateNameMergeOptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 192);
			this.Controls.Add(this.applyToAllCheckBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.replaceExistingRadioButton);
			this.Controls.Add(this.label);
			this.Controls.Add(this.createNewNameRadioButton);
			this.Controls.Add(this.useExistingRadioButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.skipRadioButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LibraryTemplateNameMergeOptionDialog";
			this.Text = "Library Template Name Merge Options";
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LibraryTemplateNameMergeOptionDialog(string templateName)
		{
			// The label exists only after InitializeComponent, so the name-specific text has to be
			// set after this call.
			InitializeComponent();
			// The designer text is swapped for one naming the template, e.g. "Invoice" gives "The
			// library contains the Invoice template which has a name that exists in the
			// database...". A null name formats as empty text.
			this.label.Text = string.Format("The library contains the {0} template which has a name that exists in the database.  What action would you like to take?", templateName);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The allow 'Cancel' flag for the dialog.
		/// </summary>
		[Description("The allow 'Cancel' flag for the dialog.")]
		public bool AllowCancel
		{
			set
			{
				// Write-only. False disables Cancel, leaving OK as the button to confirm a choice.
				this.cancelButton.Enabled = value;
			}
		}

		/// <summary>
		/// The apply to all flag selected by the user.
		/// </summary>
		[Description("The apply to all flag selected by the user.")]
		public bool ApplyToAll
		{
			get
			{
				// Exposes only the check box state. Applying the answer to further name clashes is
				// left to the caller.
				return this.applyToAllCheckBox.Checked;
			}
		}

		/// <summary>
		/// The library template name merge option selected by the user.
		/// </summary>
		[Description("The library template name merge option selected by the user.")]
		public LibraryTemplateNameMergeOption Option
		{
			get
			{
				// The checks follow the on-screen order. Replace starts checked from
				// InitializeComponent, so if the user changes nothing the result is
				// ReplaceExisting.
				if (this.replaceExistingRadioButton.Checked)
				{
					return LibraryTemplateNameMergeOption.ReplaceExisting;
				}
				else if (this.createNewNameRadioButton.Checked)
				{
					return LibraryTemplateNameMergeOption.CreateNewName;
				}
				else if (this.useExistingRadioButton.Checked)
				{
					return LibraryTemplateNameMergeOption.UseExisting;
				}
				else if (this.skipRadioButton.Checked)
				{
					return LibraryTemplateNameMergeOption.Skip;
				}
				else
				{
					// Hit only if no radio button is checked, which the default Replace selection
					// normally prevents.
					throw new Exception("Missing radio button selection");
				}
			}
		}

		#endregion

		#region Instance Data

		/// <summary>
		/// Required designer variable.
		/// </summary>
		[Description("Required designer variable.")]
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The warning label.
		/// </summary>
		[Description("The warning label.")]
		private System.Windows.Forms.Label label;

		/// <summary>
		/// The replace existing radio button.
		/// </summary>
		[Description("The replace existing radio button.")]
		private System.Windows.Forms.RadioButton replaceExistingRadioButton;

		/// <summary>
		/// The create new name radio button.
		/// </summary>
		[Description("The create new name radio button.")]
		private System.Windows.Forms.RadioButton createNewNameRadioButton;

		/// <summary>
		/// The use existing radio button.
		/// </summary>
		[Description("The use existing radio button.")]
		private System.Windows.Forms.RadioButton useExistingRadioButton;

		/// <summary>
		/// The skip radio button.
		/// </summary>
		[Description("The skip radio button.")]
		private System.Windows.Forms.RadioButton skipRadioButton;

		/// <summary>
		/// The apply to all check box.
		/// </summary>
		[Description("The apply to all check box.")]
		private System.Windows.Forms.CheckBox applyToAllCheckBox;

		/// <summary>
		/// The OK button.
		/// </summary>
		[Description("The OK button.")]
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// The Cancel button.
		/// </summary>
		[Description("The Cancel button.")]
		private System.Windows.Forms.Button cancelButton;

		#endregion
	}
}
