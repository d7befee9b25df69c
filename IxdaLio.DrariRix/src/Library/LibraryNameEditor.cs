using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
    /// Library Name Editor class.
	/// </summary>
	/// <exclude/>
    [Description("Library Name Editor class.")]
    public class LibraryNameEditor : System.Windows.Forms.Form
	{
		/// <summary>
        /// The cancel button for the editor.
		/// </summary>
		/// <exclude/>
        [Description("The cancel button for the editor.")]
        private System.Windows.Forms.Button cancelButton;
		/// <summary>
        /// Required designer variable.
		/// </summary>
		/// <exclude/>
        [Description("Required designer variable.")]
        private System.ComponentModel.Container components;
		/// <summary>
        /// The name edit label for the editor.
		/// </summary>
		/// <exclude/>
        [Description("The name edit label for the editor.")]
        private System.Windows.Forms.Label friendlyNameLabel;
		/// <summary>
        /// The name text box for the editor.
		/// </summary>
		/// <exclude/>
        [Description("The name text box for the editor.")]
        private System.Windows.Forms.TextBox friendlyNameTextBox;
		/// <summary>
        /// The ok button for the editor.
		/// </summary>
		/// <exclude/>
        [Description("The ok button for the editor.")]
        private System.Windows.Forms.Button okButton;

		/// <summary>
		/// Creates a <see cref="LibraryNameEditor"/>.
		/// </summary>
        [Description("Constructor.")]
		public LibraryNameEditor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates a <see cref="LibraryNameEditor"/>.
		/// </summary>
		/// <param name="name">The name to edit.</param>
        [Description("Constructor.")]
		public LibraryNameEditor(string name)
		{			
			InitializeComponent();

			// This runs after InitializeComponent, so the given name replaces the designer default
			// "Library". A null name leaves the box empty.
			friendlyNameTextBox.Text = name;
		}

		/// <summary>
        /// The name from the editor.
		/// </summary>
		/// <exclude/>
        [Description("The name from the editor.")]
        public string FriendlyName
		{
			// This reads the text box live, so it returns the edited text however the dialog was
			// closed. Callers must check DialogResult before using it.
			get { return friendlyNameTextBox.Text; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        [Description("Clean up any resources being used.")]
        protected override void Dispose( bool disposing )
		{			
			try
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
                        // Nulling the field makes a repeated Dispose call skip the container.
                        components = null;
					}
				}
			}
			finally
			{
				// This is in finally so the base form is always disposed, even if disposing the
				// components throws.
				base.Dispose( disposing );
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        [Description("Required method for Designer support")]
        private void InitializeComponent()
		{
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.friendlyNameLabel = new System.Windows.Forms.Label();
            this.friendlyNameTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(376, 8);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 2;
            this.okButton.Text = "&OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(376, 40);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "&Cancel";
            // 
            // friendlyNameLabel
            // 
            this.friendlyNameLabel.Location = new System.Drawing.Point(8, 8);
            this.friendlyNameLabel.Name = "friendlyNameLabel";
            this.friendlyNameLabel.Size = new System.Drawing.Size(96, 20);
            this.friendlyNameLabel.TabIndex = 0;
            this.friendlyNameLabel.Text = "&Friendly Name:";
            this.friendlyNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // friendlyNameTextBox
            // 
            this.friendlyNameTextBox.Location = new System.Drawing.Point(112, 8);
            this.friendlyNameTextBox.Name = "friendlyNameTextBox";
            this.friendlyNameTextBox.Size = new System.Drawing.Size(256, 20);
            this.friendlyNameTextBox.TabIndex = 1;
            this.friendlyNameTextBox.Text = "Library";
            // 
            // LibraryNameEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(456, 72);
            this.Controls.Add(this.friendlyNameTextBox);
            this.Controls.Add(this.friendlyNameLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LibraryNameEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Enter Library Name";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
