/*
 * Modal dialog asking what to do with a single pasted or dropped template that already exists in
 * the database. The constructor picks the label text from the merge action. When replacing is not
 * allowed, it hides the Replace button, moves the remaining controls up one row and shrinks the
 * form. After the dialog closes, the caller reads Option, which maps the checked radio button to a
 * TemplateMergeOption.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Template Merge Option Dialog class.
	/// </summary>
	[Description("Template Merge Option Dialog class.")]
	public class TemplateMergeOptionDialog : System.Windows.Forms.Form
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateMergeOptionDialog(TemplateMergeAction action, bool allowReplace)
		{
			// The controls must exist before the label and layout are adjusted below.
			InitializeComponent();

			// An action other than Paste or Drop keeps the designer text, which speaks of a
			// dropped template.
			switch (action)
			{
				case TemplateMergeAction.Paste:
					this.label.Text = "The template you have pasted exists in the database.  What action would you like to take?";
					break;
				case TemplateMergeAction.Drop:
					this.label.Text = "The template you have dropped exists in the database.  What action would you like to take?";
					break;
			}

			// Replace is hidden rather than removed, so Option still tests it but finds it
			// unchecked.
			if (allowReplace == false)
			{
				// Not allowing this template to be replaced:
				// Remove the Replace option and shift remaining controls and dialog
				this.replaceExistingRadioButton.Visible = false;
				// The row pitch is 60 - 40 = 20 pixels with the designer layout. It is measured
				// before anything moves.
				int delta = this.createNewRadioButton.Top - this.replaceExistingRadioButton.Top;
				// Use Existing takes Create New's old slot before Create New moves. Swapping these
				// two lines would stack both buttons at the Replace position.
				this.useExistingRadioButton.Location = this.createNewRadioButton.Location;
				this.createNewRadioButton.Location = this.replaceExistingRadioButton.Location;
				// Replace was the designer default. The selection moves to Create New so that
				// Option never returns ReplaceExisting for a hidden button.
				this.replaceExistingRadioButton.Checked = false;
				this.createNewRadioButton.Checked = true;
				// OK and Cancel move up one row, from 112 to 92 with the designer values.
				this.okButton.Location     = new Point(this.okButton.Left,     this.okButton.Top     - delta);
				this.cancelButton.Location = new Point(this.cancelButton.Left, this.cancelButton.Top - delta);
				// Size is the outer size, so taking delta from it shrinks the client height from
				// 144 to 124 and keeps the bottom margin under the buttons.
				this.Size = new Size(this.Width, this.Height - delta);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The template merge option selected by the user.
		/// </summary>
		[Description("The template merge option selected by the user.")]
		public TemplateMergeOption Option
		{
			get
			{
				// Checked in on-screen order. Without allowReplace the first test is always false,
				// since Replace is unchecked and hidden.
				if (this.replaceExistingRadioButton.Checked)
				{
					return TemplateMergeOption.ReplaceExisting;
				}
				else if (this.createNewRadioButton.Checked)
				{
					return TemplateMergeOption.CreateNew;
				}
				else if (this.useExistingRadioButton.Checked)
				{
					return TemplateMergeOption.UseExisting;
				}
				else
				{
					// Reached only if no radio button is checked, which the defaults set in the
					// designer and constructor normally prevent.
					throw new Exception("Missing radio button selection");
				}
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			// Base disposal is placed in finally so it runs even if disposing the container fails.
			try
			{
				if(disposing)
				{
					if(components != null)
					{
						components.Dispose();
						// Clearing the reference lets a repeated Dispose skip the container.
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
			this.createNewRadioButton = new System.Windows.Forms.RadioButton();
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
			this.label.Text = "The template you have dropped exists in the database.  What action would you like" +
				" to take?";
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
			// createNewRadioButton
			// 
			this.createNewRadioButton.Location = new System.Drawing.Point(24, 60);
			this.createNewRadioButton.Name = "createNewRadioButton";
			this.createNewRadioButton.Size = new System.Drawing.Size(416, 16);
			this.createNewRadioButton.TabIndex = 4;
			this.createNewRadioButton.Text = "Create a &new template (existing template will not be affected)";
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
			// TemplateMergeOptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 144);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.replaceExistingRadioButton);
			this.Controls.Add(this.label);
			this.Controls.Add(this.createNewRadioButton);
			this.Controls.Add(this.useExistingRadioButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "TemplateMergeOptionDialog";
			this.Text = "Template Merge Options";
			this.ResumeLayout(false);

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
		/// The create new radio button.
		/// </summary>
		[Description("The create new radio button.")]
		private System.Windows.Forms.RadioButton createNewRadioButton;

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
