/*
 * Modal dialog asking what to do when a library being pasted, dropped or imported has a name
 * already in the database. The constructor rewrites the prompt for the action. After ShowDialog
 * the caller reads Option, which maps the checked radio button to a LibraryNameMergeOption. All
 * three choices are always shown, with replace checked by default.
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
	#region LibraryNameMergeOptionDialog class

	[Description("Library Name Merge Option Dialog class.")]
	public class LibraryNameMergeOptionDialog : System.Windows.Forms.Form
	{
		#region Constructor

		[Description("Constructor.")]
		public LibraryNameMergeOptionDialog(LibraryMergeAction action)
		{
			// Actions other than the three handled keep the designer's "dropped" wording.
			InitializeComponent();

			// Change text to refer to the correct action
			switch (action)
			{
				case LibraryMergeAction.Paste:
					label.Text = "The library you pasted has a name that exists in the database.  What action would you like to take?";
					break;

				case LibraryMergeAction.Drop:
					label.Text = "The library you dropped has a name that exists in the database.  What action would you like to take?";
					break;

				case LibraryMergeAction.Import:
					label.Text = "The library you imported has a name that exists in the database.  What action would you like to take?";
					break;
			}
		}

		#endregion

		#region Public properties

		[Description("The library name merge option selected by the user.")]
		public LibraryNameMergeOption Option
		{
			get
			{
				// Buttons are tested in layout order and the first checked one wins. If none is
				// checked, the getter throws instead of returning a default.
				if (replaceExistingRadioButton.Checked)
					return LibraryNameMergeOption.ReplaceExisting;

				if (createNewNameRadioButton.Checked)
					return LibraryNameMergeOption.CreateNewName;

				if (useExistingRadioButton.Checked)
					return LibraryNameMergeOption.UseExisting;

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
				// base.Dispose sits in finally, so the form itself is always released.
				base.Dispose( disposing );
			}
		}

		#endregion

		#region Forms designer regions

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
			this.label.Text = "The library you dropped has a name that exists in the database.  What action woul" +
				"d you like to take?";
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
			// createNewNameRadioButton
			// 
			this.createNewNameRadioButton.Location = new System.Drawing.Point(24, 60);
			this.createNewNameRadioButton.Name = "createNewNameRadioButton";
			this.createNewNameRadioButton.Size = new System.Drawing.Size(416, 16);
			this.createNewNameRadioButton.TabIndex = 4;
			this.createNewNameRadioButton.Text = "Create a &new library name (existing library will not be affected)";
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
			// LibraryNameMergeOptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 142);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.replaceExistingRadioButton);
			this.Controls.Add(this.label);
			this.Controls.Add(this.createNewNameRadioButton);
			this.Controls.Add(this.useExistingRadioButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LibraryNameMergeOptionDialog";
			this.Text = "Library Name Merge Options";
			this.ResumeLayout(false);

		}

		#endregion

		#region Private members

		[Description("The Cancel button.")]
		private System.Windows.Forms.Button cancelButton;

		[Description("Required designer variable.")]
		private System.ComponentModel.Container components = null;

		[Description("The create new radio button.")]
		private System.Windows.Forms.RadioButton createNewNameRadioButton;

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
