using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DesktopHost {
	/// <summary>
	/// Blank Export Options class.
	/// </summary>
	[Description("Blank Export Options class.")]
	public class BlankExportOptions : System.Windows.Forms.UserControl {
		#region Member Fields
		/// <summary>
		/// Required designer variable.
		/// </summary>
		[Description("Required designer variable.")]
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The no options label.
		/// </summary>
		[Description("The no options label.")]
		private System.Windows.Forms.Label noOptionsLabel;
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		[Description("Clean up any resources being used.")]
		protected override void Dispose( bool disposing ) {
			try {
				if( disposing ) {
					if (components != null) {
						components.Dispose();
						components = null;
					}
				}
			} finally {
                // Base disposal runs even if disposing the components throws.
                base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		[Description("Required method for Designer support.")]
		private void InitializeComponent() {
            this.noOptionsLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // noOptionsLabel
            // 
            this.noOptionsLabel.Location = new System.Drawing.Point(112, 28);
            this.noOptionsLabel.Name = "noOptionsLabel";
            this.noOptionsLabel.Size = new System.Drawing.Size(104, 24);
            this.noOptionsLabel.TabIndex = 0;
            this.noOptionsLabel.Text = "No options";
            this.noOptionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BlankExportOptions
            // 
            this.Controls.Add(this.noOptionsLabel);
            this.Name = "BlankExportOptions";
            this.Size = new System.Drawing.Size(328, 80);
            this.ResumeLayout(false);

		}
		#endregion
		#region Functions

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public BlankExportOptions() {
			// required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();
		}
		#endregion
	}
}
