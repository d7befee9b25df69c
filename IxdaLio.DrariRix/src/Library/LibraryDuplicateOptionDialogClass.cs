/*
 * Shows a fixed modal dialog that asks whether a duplicated library should reference the existing
 * templates or duplicate them. OK and Cancel set the DialogResult, and the caller then reads
 * Option. ElementTypeNode is a tree node that shows a custom element type's name and picks an
 * image index depending on whether a type is present.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Library Duplicate Option Dialog class.
	/// </summary>
	[Description("Library Duplicate Option Dialog class.")]
	public class LibraryDuplicateOptionDialog : Form
	{
		[Description("The Cancel button.")]
		private System.Windows.Forms.Button cancelButton;
		[Description("Required designer variable.")]
		private System.ComponentModel.Container components = null;
		[Description("The create duplicate radio button.")]
		private System.Windows.Forms.RadioButton createDuplicateRadioButton;
		[Description("The warning label.")]
		private System.Windows.Forms.Label label;
		[Description("The OK button.")]
		private System.Windows.Forms.Button okButton;
		[Description("The reference existing radio button.")]
		private System.Windows.Forms.RadioButton referenceExistingRadioButton;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public LibraryDuplicateOptionDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// components is disposed only when disposing is true; base.Dispose always runs because it
		/// sits in finally.
		/// </summary>
		[Description("Clean up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null) 
						components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The reference-existing radio button starts checked, so a user who changes nothing gets
		/// ReferenceExisting. If neither button is checked, this throws.
		/// </summary>
		[Description("The library duplicate option selected by the user.")]
		public LibraryDuplicateOption Option
		{
			get
			{
				if (referenceExistingRadioButton.Checked)
					return LibraryDuplicateOption.ReferenceExisting;
				if (!createDuplicateRadioButton.Checked)
					throw new Exception("Missing radio button selection");
				return LibraryDuplicateOption.CreateDuplicate;
			}
		}

		/// <summary>
		/// Setting AcceptButton and CancelButton lets Enter and Escape close the form with OK or
		/// Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.referenceExistingRadioButton = new System.Windows.Forms.RadioButton();
			this.createDuplicateRadioButton = new System.Windows.Forms.RadioButton();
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
			this.label.Text = "The library you are duplicating contains template references.  What action would you like to take with the duplicate library?";
			// 
			// referenceExistingRadioButton
			// 
			this.referenceExistingRadioButton.Checked = true;
			this.referenceExistingRadioButton.Location = new System.Drawing.Point(24, 40);
			this.referenceExistingRadioButton.Name = "referenceExistingRadioButton";
			this.referenceExistingRadioButton.Size = new System.Drawing.Size(416, 16);
			this.referenceExistingRadioButton.TabIndex = 3;
			this.referenceExistingRadioButton.TabStop = true;
			this.referenceExistingRadioButton.Text = "&Reference existing templates";
			// 
			// createDuplicateRadioButton
			// 
			this.createDuplicateRadioButton.Location = new System.Drawing.Point(24, 60);
			this.createDuplicateRadioButton.Name = "createDuplicateRadioButton";
			this.createDuplicateRadioButton.Size = new System.Drawing.Size(416, 16);
			this.createDuplicateRadioButton.TabIndex = 4;
			this.createDuplicateRadioButton.Text = "Create &duplicate templates";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(148, 92);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(236, 92);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "&Cancel";
			// 
			// LibraryDuplicateOptionDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(464, 124);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.referenceExistingRadioButton);
			this.Controls.Add(this.label);
			this.Controls.Add(this.createDuplicateRadioButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LibraryDuplicateOptionDialog";
			this.Text = "Library Duplicate Options";
			this.ResumeLayout(false);
		}
	}

	#region Description
	/// <summary>
	/// Instance Type Item class.
	/// </summary>
	[Description("Instance Type Item class.")]
	class ElementTypeNode : TreeNode
	{
		[Description("The custom element type for the node.")]
		private CustomElementType	elementType;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ElementTypeNode(CustomElementType elementType)
		{
			// A null type shows a placeholder text and image index 1. Otherwise the node shows
			// FriendlyName, or TypeName when FriendlyName is empty, with image index 2.
			this.elementType = elementType;
			if (this.elementType == null)
			{
				this.Text = "- no element type -";
				ImageIndex = 1;
				SelectedImageIndex = 1;
			}
			else
			{
				if (this.elementType.FriendlyName.Length > 0)
					this.Text = this.elementType.FriendlyName;
				else
					this.Text = this.elementType.TypeName;
				ImageIndex = 2;
				SelectedImageIndex = 2;
			}
		}

        /// <summary>
        /// The CustomElementType for this node.
        /// </summary>
        [Description("The CustomElementType for this node.")]
		public CustomElementType ElementType
		{
			get { return elementType; }
		}
	}
	#endregion
}
