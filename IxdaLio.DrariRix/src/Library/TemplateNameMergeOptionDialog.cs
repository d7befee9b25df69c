/*
 * Modal dialog asking what to do with a single pasted or dropped template whose name clashes with
 * one already in the database. The constructor only picks the label text for the merge action. The
 * caller shows the form and reads Option, which maps the checked radio button to a
 * TemplateNameMergeOption. All three choices stay visible. OK and Cancel close the form through
 * their DialogResult values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Template Name Merge Option Dialog class.
	/// </summary>
	[Description("Template Name Merge Option Dialog class.")]
	public class TemplateNameMergeOptionDialog : System.Windows.Forms.Form
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateNameMergeOptionDialog(TemplateMergeAction action)
		{
			// The label must exist before its text is set below.
			InitializeComponent();

			// Any action other than Paste or Drop leaves the designer text, which mentions a
			// dropped template.
			switch (action)
			{
				case TemplateMergeAction.Paste:
					this.label.Text = "The template you pasted has a name that exists in the database.  What action would you like to take?";
					break;
				case TemplateMergeAction.Drop:
					this.label.Text = "The template you dropped has a name that exists in the database.  What action would you like to take?";
					break;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The template name merge option selected by the user.
		/// </summary>
		[Description("The template name merge option selected by the user.")]
		public TemplateNameMergeOption Option
		{
			get
			{
				// The order follows the layout. Replace starts checked from InitializeComponent,
				// so an untouched dialog yields ReplaceExisting.
				if (this.replaceExistingRadioButton.Checked)
				{
					return TemplateNameMergeOption.ReplaceExisting;
				}
				else if (this.createNewNameRadioButton.Checked)
				{
					return TemplateNameMergeOption.CreateNewName;
				}
				else if (this.useExistingRadioButton.Checked)
				{
					return TemplateNameMergeOption.UseExisting;
				}
				else
				{
					// Hit only when none of the three buttons is checked, which the default
					// Replace selection normally rules out.
					throw new Exception("Missing radio button selection");
				}
			}
		}

		#endregion

		#region Utility methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			// The finally block makes sure base disposal runs even if the container's Dispose
			// throws.
			try
			{
				if(disposing)
				{
					if(components != null)
					{
						components.Dispose();
						// Nulling the field means a second Dispose call skips the container.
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
		[Description("Required method for Designer support.")]
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.replaceExistingRadioButton = new System.Windows.Forms.RadioButton();
			this.createNewNameRadioButton = new System.Windows.Forms.RadioButton();
			this.useExistingRadioButton = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.Location = new System.Drawing.Point(8, 8);
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(448, 32);
			this.label.TabIndex = 2;
			this.label.Text = "The template you dropped has a name that exists in the database.  What action wou" +
				"ld you like to take?";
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
			this.okButton.Location = new System.Drawing.Point(148, 112);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(236, 112);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "&Cancel";
			// 
			// TemplateNameMergeOptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 144);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.replaceExistingRadioButton);
			this.Controls.Add(this.label);
			this.Controls.Add(this.createNewNameRadioButton);
			this.Controls.Add(this.useExistingRadioButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TemplateNameMergeOptionDialog";
			this.Text = "Template Name Merge Options";
			this.ResumeLayout(false);

		}
		#endregion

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
