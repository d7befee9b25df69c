/*
 * Modal dialog asking what to do when a library being pasted, dropped or imported has an id
 * already in the database. The constructor sets the prompt for the action and, when replacing is
 * not allowed, hides the replace choice and compacts the layout. After ShowDialog the caller reads
 * Option, which maps the checked radio button to a LibraryMergeOption.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using IxdaLio.Utility;

#endregion

namespace IxdaLio.DrariRix.Library
{
	#region LibraryMergeOptionDialog class

	[Description("Library Merge Option Dialog class.")]
	public class LibraryMergeOptionDialog : System.Windows.Forms.Form
	{
		#region Constructor

		[Description("Constructor.")]
		public LibraryMergeOptionDialog(LibraryMergeAction action, bool allowReplace)
		{
			// Actions other than the three handled keep the designer's "dropped" wording.
			InitializeComponent();

			// Change text to refer to the correct action
			switch (action)
			{
				case LibraryMergeAction.Paste:
					label.Text = "The library you have pasted exists in the database.  What action would you like to take?";
					break;

				case LibraryMergeAction.Drop:
					label.Text = "The library you have dropped exists in the database.  What action would you like to take?";
					break;

				case LibraryMergeAction.Import:
					label.Text = "The library you have imported exists in the database.  What action would you like to take?";
					break;
			}
			
			// If replace is not allowed then hide the radio button and move the remaining
			// up one slot and reduce the size of the dialog.
			if (allowReplace == false)
			{
				int moveDist;
				
				replaceExistingRadioButton.Visible = false;
				// Example: moveDist = 60 - 40 = 20, so use-existing moves to y 60, create-new to y
				// 40, both buttons from y 112 to 92, and the form shrinks by 20. Use-existing must
				// move before create-new, whose old location it takes.
				moveDist = createNewRadioButton.Top - replaceExistingRadioButton.Top;
				useExistingRadioButton.Location = createNewRadioButton.Location;
				createNewRadioButton.Location = replaceExistingRadioButton.Location;
				replaceExistingRadioButton.Checked = false;
				// Replace is checked by default in the designer, so the check moves to create-new.
				// Otherwise Option would still return ReplaceExisting from the hidden button.
				createNewRadioButton.Checked = true;
				okButton.Location = new Point(okButton.Left, okButton.Top - moveDist);
				cancelButton.Location = new Point(cancelButton.Left, cancelButton.Top - moveDist);

				Size = new Size(Width, Height - moveDist);
			}
		}

		#endregion

		#region Public properties

		[Description("The library merge option selected by the user.")]
		public LibraryMergeOption Option
		{
			get
			{
				// Buttons are tested in layout order and the first checked one wins. With none
				// checked the getter throws.
				if (replaceExistingRadioButton.Checked)
					return LibraryMergeOption.ReplaceExisting;

				if (createNewRadioButton.Checked)
					return LibraryMergeOption.CreateNew;

				if (useExistingRadioButton.Checked)
					return LibraryMergeOption.UseExisting;

				throw new Exception("Missing radio button selection");
			}
		}

		#endregion

		#region Cleanup

		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if( components != null )
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally
			{
				// base.Dispose sits in finally, so the form is released even if disposing the
				// components throws.
				base.Dispose( disposing );
			}
		}

		#endregion

		#region Forms designer region

		/// <summary>
		/// The radio rows are 20 pixels apart, the spacing the constructor relies on when it hides
		/// the replace row.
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
			this.label.Text = "The library you have dropped exists in the database.  What action would you like " +
				"to take?";
			// 
			// replaceExistingRadioButton
			// 
			this.replaceExistingRadioButton.Checked = true;
			this.replaceExistingRadioButton.Location = new System.Drawing.Point(24, 40);
			this.replaceExistingRadioButton.Name = "replaceExistingRadioButton";
			this.replaceExistingRadioButton.Size = new System.Drawing.Size(416, 16);
			this.replaceExistingRadioButton.TabIndex = 3;
			this.replaceExistingRadioButton.TabStop = true;
			this.replaceExistingRadioButton.Text = "&Replace the exiting library (existing library will be lost)";
			// 
			// createNewRadioButton
			// 
			this.createNewRadioButton.Location = new System.Drawing.Point(24, 60);
			this.createNewRadioButton.Name = "createNewRadioButton";
			this.createNewRadioButton.Size = new System.Drawing.Size(416, 16);
			this.createNewRadioButton.TabIndex = 4;
			this.createNewRadioButton.Text = "Create a &new library (existing library will not be affected)";
			// 
			// useExistingRadioButton
			// 
			this.useExistingRadioButton.Location = new System.Drawing.Point(24, 80);
			this.useExistingRadioButton.Name = "useExistingRadioButton";
			this.useExistingRadioButton.Size = new System.Drawing.Size(416, 16);
			this.useExistingRadioButton.TabIndex = 5;
			this.useExistingRadioButton.Text = "&Use the existing library (existing library will be merged with dropped library)";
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
			// LibraryMergeOptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 142);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.replaceExistingRadioButton);
			this.Controls.Add(this.label);
			this.Controls.Add(this.createNewRadioButton);
			this.Controls.Add(this.useExistingRadioButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LibraryMergeOptionDialog";
			this.Text = "Library Merge Options";
			this.ResumeLayout(false);

		}

		#endregion

		#region Private members

		[Description("The Cancel button.")]
		private System.Windows.Forms.Button cancelButton;

		[Description("Required designer variable.")]
		private System.ComponentModel.Container components = null;

		[Description("The create new radio button.")]
		private System.Windows.Forms.RadioButton createNewRadioButton;

		[Description("The warning label.")]
		private System.Windows.Forms.Label label;

		[Description("The OK button.")]
		private System.Windows.Forms.Button okButton;

		[Description("The replace existing radio button.")]
		private System.Windows.Forms.RadioButton replaceExistingRadioButton;

		[Description("The use existing radio button.")]
		private System.Windows.Forms.RadioButton useExistingRadioButton;

		#endregion
	}

	#endregion
}
