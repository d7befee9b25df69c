#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// Export Configuration class.
	/// </summary>
	/// <remarks>
	/// This class provides a configuration dialog for export options.
	/// </remarks>
	[Description("Export Configuration class.")]
	public class ExportConfiguration : System.Windows.Forms.Form
	{
		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>
		/// This will create a new export configuration with default options.
		/// </remarks>
		[Description("Constructor.")]
		public ExportConfiguration()
		{
			InitializeComponent();

			// Both option controls must exist before the combo box index is set below, because
			// that assignment raises SelectedIndexChanged, which adds one of them to
			// optionsGroupBox.
			blankOptions = new BlankExportOptions();
			blankOptions.Dock = DockStyle.Fill;

			jpegOptions = new JpegExportOptions();
			jpegOptions.Dock = DockStyle.Fill;
			// Lets the OK button follow the JPEG control's own validity, which the Valid getter
			// takes into account while JPEG is selected.
			jpegOptions.ValidChanged += new EventHandler(this.jpegOptions_ValidChanged);

			// Index 1 maps to ExportFileType.Jpeg in FileType and FileOptions, so the order of the
			// combo box items fixes this mapping.
			imageTypeComboBox.SelectedIndex = 1;	// JPEG default
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Check that all four resolution text boxes hold values in range.
		/// </summary>
		/// <returns>True if width, height, DPI X and DPI Y are all in range.</returns>
		[Description("Check that all four resolution text boxes hold values in range.")]
		private bool TextBoxesValid()
		{
			return ImageWidth >= 16 && ImageWidth <= 20480
				&& ImageHeight >= 16 && ImageHeight <= 20480
				&& DpiX >= 10.0f && DpiX <= 2048.0f
				&& DpiY >= 10.0f && DpiY <= 2048.0f;
		}

		/// <summary>
		/// Handle the TextChanged event for the DPI X text box.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the TextChanged event for the DPI X text box.")]
		private void dpiXTextBox_TextChanged(object sender, EventArgs e)
		{
			float value;
			// Text that does not parse counts as 0, which is below the range and so marks the box
			// invalid.
			if (!float.TryParse(dpiXTextBox.Text, out value))
			{
				value = 0;
			}

			// The accepted range is 10 to 2048 inclusive, and the DPI Y box uses the same bounds.
			if (value < 10.0f || value > 2048.0f)
			{
				dpiXTextBox.BackColor = Color.Red;
				dpiXTextBox.ForeColor = Color.Yellow;

				// Valid is one flag shared by all four boxes, so an in-range box rechecks all
				// four before setting it.
				Valid = false;
			}
			else
			{
				dpiXTextBox.BackColor = SystemColors.Window;
				dpiXTextBox.ForeColor = SystemColors.WindowText;

				Valid = TextBoxesValid();
			}

			// Mirroring waits until the form is Created, so DpiX and DpiY can be set independently
			// before the dialog is shown. fromBuddy is false only for the edit that started the
			// change.
			if (lockDpiCheckBox.Checked && this.Created && !fromBuddy)
			{
				// This is set before writing the other box, because that write raises its
				// TextChanged at once and the flag stops it from copying back here.
				fromBuddy = true;

				if (dpiYTextBox.Text != dpiXTextBox.Text)
				{
					dpiYTextBox.Text = dpiXTextBox.Text;
				}

				fromBuddy = false;
			}
		}

		/// <summary>
		/// Handle the TextChanged event for the DPI Y text box.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the TextChanged event for the DPI Y text box.")]
		private void dpiYTextBox_TextChanged(object sender, EventArgs e)
		{
			float value;
			if (!float.TryParse(dpiYTextBox.Text, out value))
			{
				value = 0;
			}

			if (value < 10.0f || value > 2048.0f)
			{
				dpiYTextBox.BackColor = Color.Red;
				dpiYTextBox.ForeColor = Color.Yellow;

				Valid = false;
			}
			else
			{
				dpiYTextBox.BackColor = SystemColors.Window;
				dpiYTextBox.ForeColor = SystemColors.WindowText;

				Valid = TextBoxesValid();
			}

			if (lockDpiCheckBox.Checked && this.Created && !fromBuddy)
			{
				fromBuddy = true;

				if (dpiXTextBox.Text != dpiYTextBox.Text)
				{
					dpiXTextBox.Text = dpiYTextBox.Text;
				}

				fromBuddy = false;
			}
		}

		/// <summary>
		/// Handle the TextChanged event for the height text box.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the TextChanged event for the height text box.")]
		private void heightTextBox_TextChanged(object sender, EventArgs e)
		{
			int value;
			if (!int.TryParse(heightTextBox.Text, out value))
			{
				value = 0;
			}

			if (value < 16 || value > 20480)
			{
				heightTextBox.BackColor = Color.Red;
				heightTextBox.ForeColor = Color.Yellow;

				Valid = false;
			}
			else
			{
				heightTextBox.BackColor = SystemColors.Window;
				heightTextBox.ForeColor = SystemColors.WindowText;

				Valid = TextBoxesValid();
			}

			if (lockAspectCheckBox.Checked && this.Created && !fromBuddy)
			{
				fromBuddy = true;

				// Width is height times the ratio, truncated: height 300 with ratio 1.5 gives 450.
				// Unparseable height gives a width of 0.
				string newWidth = ((int) (value * AspectRatio)).ToString();
				if (widthTextBox.Text != newWidth)
				{
					widthTextBox.Text = newWidth;
				}

				fromBuddy = false;
			}
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event for the image type combo box control.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handles the SelectedIndexChanged event for the image type combo box control.")]
		private void imageTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// FileType throws when nothing is selected. Both option controls live in fields and
			// are re-added on each switch rather than recreated, and BMP and PNG share the blank
			// one.
			switch (FileType)
			{
				case ExportFileType.Bmp:
					optionsGroupBox.Controls.Clear();
					optionsGroupBox.Controls.Add(blankOptions);
					break;

				case ExportFileType.Jpeg:
					optionsGroupBox.Controls.Clear();
					optionsGroupBox.Controls.Add(jpegOptions);
					break;

				case ExportFileType.Png:
					optionsGroupBox.Controls.Clear();
					optionsGroupBox.Controls.Add(blankOptions);
					break;
			}

			// The Valid getter depends on the file type, so the OK state is refreshed after every
			// switch.
			okButton.Enabled = Valid;
		}

		/// <summary>
		/// Handles the ValidChanged event for the JPEG options user control.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handles the ValidChanged event for the JPEG options user control.")]
		private void jpegOptions_ValidChanged(object sender, EventArgs e)
		{
			// The JPEG control's validity only matters while JPEG is selected.
			if (FileType == ExportFileType.Jpeg)
			{
				okButton.Enabled = Valid;
			}
		}

		/// <summary>
		/// Handle the CheckedChanged event for the lock aspect check box.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the CheckedChanged event for the lock aspect check box.")]
		private void lockAspectCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			int value;
			if (!int.TryParse(widthTextBox.Text, out value))
			{
				value = 0;
			}

			// Only checking the box resyncs the values: width stays as typed and height is derived
			// from it. Unchecking changes nothing.
			if (lockAspectCheckBox.Checked && this.Created)
			{
				fromBuddy = true;

				// Height is width divided by the ratio, truncated: width 450 with ratio 1.5 gives
				// 300, and width 451 also gives 300.
				string newHeight = ((int) (value / AspectRatio)).ToString();
				if (heightTextBox.Text != newHeight)
				{
					heightTextBox.Text = newHeight;
				}

				fromBuddy = false;
			}
		}

		/// <summary>
		/// Handle the CheckedChanged event for the lock DPI box.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the CheckedChanged event for the lock DPI box.")]
		private void lockDpiCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// On checking, DPI X wins and is copied to DPI Y, and the flag keeps the DPI Y handler
			// from copying back.
			if (lockDpiCheckBox.Checked && this.Created)
			{
				fromBuddy = true;

				if (dpiYTextBox.Text != dpiXTextBox.Text)
				{
					dpiYTextBox.Text = dpiXTextBox.Text;
				}

				fromBuddy = false;
			}
		}

		/// <summary>
		/// Handle the TextChanged event for the width text box.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the TextChanged event for the width text box.")]
		private void widthTextBox_TextChanged(object sender, EventArgs e)
		{
			int value;
			if (!int.TryParse(widthTextBox.Text, out value))
			{
				value = 0;
			}

			if (value < 16 || value > 20480)
			{
				widthTextBox.BackColor = Color.Red;
				widthTextBox.ForeColor = Color.Yellow;

				Valid = false;
			}
			else
			{
				widthTextBox.BackColor = SystemColors.Window;
				widthTextBox.ForeColor = SystemColors.WindowText;

				Valid = TextBoxesValid();
			}

			if (lockAspectCheckBox.Checked && this.Created && !fromBuddy)
			{
				fromBuddy = true;

				// This uses the same formula as the lock toggle: width 100 with ratio 3.0 gives
				// 33.
				string newHeight = ((int) (value / AspectRatio)).ToString();
				if (heightTextBox.Text != newHeight)
				{
					heightTextBox.Text = newHeight;
				}

				fromBuddy = false;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// The blank export options user control.
		/// </summary>
		[Description("The blank export options user control.")]
		private BlankExportOptions blankOptions;

		/// <summary>
		/// The aspect ratio for the width and height.
		/// </summary>
		[Description("The aspect ratio for the width and height.")]
		private float aspectRatio = 1.0f;

		/// <summary>
		/// The Cancel button.
		/// </summary>
		[Description("The Cancel button.")]
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		[Description("Required designer variable.")]
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The DPI X label.
		/// </summary>
		[Description("The DPI X label.")]
		private System.Windows.Forms.Label dpiXLabel;

		/// <summary>
		/// The DPI X text box.
		/// </summary>
		[Description("The DPI X text box.")]
		private System.Windows.Forms.TextBox dpiXTextBox;

		/// <summary>
		/// The DPI Y label.
		/// </summary>
		[Description("The DPI Y label.")]
		private System.Windows.Forms.Label dpiYLabel;

		/// <summary>
		/// The DPI Y text box.
		/// </summary>
		[Description("The DPI Y text box.")]
		private System.Windows.Forms.TextBox dpiYTextBox;

		/// <summary>
		/// The from buddy flag is used to halt recursion of locked values.
		/// </summary>
		[Description("The from buddy flag is used to halt recursion of locked values.")]
		private bool fromBuddy = false;

		/// <summary>
		/// The height label.
		/// </summary>
		[Description("The height label.")]
		private System.Windows.Forms.Label heightLabel;

		/// <summary>
		/// The height text box.
		/// </summary>
		[Description("The height text box.")]
		private System.Windows.Forms.TextBox heightTextBox;

		/// <summary>
		/// The image type combo box.
		/// </summary>
		[Description("The image type combo box.")]
		private System.Windows.Forms.ComboBox imageTypeComboBox;

		/// <summary>
		/// The image type label.
		/// </summary>
		[Description("The image type label.")]
		private System.Windows.Forms.Label imageTypeLabel;

		/// <summary>
		/// The JPEG export options user control.
		/// </summary>
		[Description("The JPEG export options user control.")]
		private JpegExportOptions jpegOptions;

		/// <summary>
		/// The lock aspect ratio check box.
		/// </summary>
		[Description("The lock aspect ratio check box.")]
		private System.Windows.Forms.CheckBox lockAspectCheckBox;

		/// <summary>
		/// The lock DPI check box.
		/// </summary>
		[Description("The lock DPI check box.")]
		private System.Windows.Forms.CheckBox lockDpiCheckBox;

		/// <summary>
		/// The OK button.
		/// </summary>
		[Description("The OK button.")]
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// The options group box to show option user controls.
		/// </summary>
		[Description("The options group box to show option user controls.")]
		private System.Windows.Forms.GroupBox optionsGroupBox;

		/// <summary>
		/// The resolution group box.
		/// </summary>
		[Description("The resolution group box.")]
		private System.Windows.Forms.GroupBox resolutionGroupBox;

		/// <summary>
		/// The valid flag.
		/// </summary>
		[Description("The valid flag.")]
		private bool valid = true;

		/// <summary>
		/// The width label.
		/// </summary>
		[Description("The width label.")]
		private System.Windows.Forms.Label widthLabel;

		/// <summary>
		/// The width text box.
		/// </summary>
		[Description("The width text box.")]
		private System.Windows.Forms.TextBox widthTextBox;
		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		[Description("Required method for Designer support")]
		private void InitializeComponent()
		{
			this.imageTypeComboBox = new System.Windows.Forms.ComboBox();
			this.imageTypeLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.optionsGroupBox = new System.Windows.Forms.GroupBox();
			this.resolutionGroupBox = new System.Windows.Forms.GroupBox();
			this.lockAspectCheckBox = new System.Windows.Forms.CheckBox();
			this.widthTextBox = new System.Windows.Forms.TextBox();
			this.widthLabel = new System.Windows.Forms.Label();
			this.heightTextBox = new System.Windows.Forms.TextBox();
			this.heightLabel = new System.Windows.Forms.Label();
			this.dpiXTextBox = new System.Windows.Forms.TextBox();
			this.dpiXLabel = new System.Windows.Forms.Label();
			this.dpiYLabel = new System.Windows.Forms.Label();
			this.lockDpiCheckBox = new System.Windows.Forms.CheckBox();
			this.dpiYTextBox = new System.Windows.Forms.TextBox();
			this.resolutionGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageTypeComboBox
			// 
			this.imageTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageTypeComboBox.Items.AddRange(new object[] {
																   "Bitmap (BMP)",
																   "JPEG",
																   "Portable Network Graphics (PNG)"});
			this.imageTypeComboBox.Location = new System.Drawing.Point(112, 8);
			this.imageTypeComboBox.Name = "imageTypeComboBox";
			this.imageTypeComboBox.Size = new System.Drawing.Size(248, 21);
			this.imageTypeComboBox.TabIndex = 1;
			this.imageTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.imageTypeComboBox_SelectedIndexChanged);
			// 
			// imageTypeLabel
			// 
			this.imageTypeLabel.Location = new System.Drawing.Point(8, 8);
			this.imageTypeLabel.Name = "imageTypeLabel";
			this.imageTypeLabel.TabIndex = 0;
			this.imageTypeLabel.Text = "&Image Type:";
			this.imageTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(368, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(368, 40);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// optionsGroupBox
			// 
			this.optionsGroupBox.Location = new System.Drawing.Point(8, 40);
			this.optionsGroupBox.Name = "optionsGroupBox";
			this.optionsGroupBox.Size = new System.Drawing.Size(352, 100);
			this.optionsGroupBox.TabIndex = 2;
			this.optionsGroupBox.TabStop = false;
			this.optionsGroupBox.Text = "&Options:";
			// 
			// resolutionGroupBox
			// 
			this.resolutionGroupBox.Controls.Add(this.lockAspectCheckBox);
			this.resolutionGroupBox.Controls.Add(this.widthTextBox);
			this.resolutionGroupBox.Controls.Add(this.widthLabel);
			this.resolutionGroupBox.Controls.Add(this.heightTextBox);
			this.resolutionGroupBox.Controls.Add(this.heightLabel);
			this.resolutionGroupBox.Controls.Add(this.dpiXTextBox);
			this.resolutionGroupBox.Controls.Add(this.dpiXLabel);
			this.resolutionGroupBox.Controls.Add(this.dpiYLabel);
			this.resolutionGroupBox.Controls.Add(this.lockDpiCheckBox);
			this.resolutionGroupBox.Controls.Add(this.dpiYTextBox);
			this.resolutionGroupBox.Location = new System.Drawing.Point(8, 152);
			this.resolutionGroupBox.Name = "resolutionGroupBox";
			this.resolutionGroupBox.Size = new System.Drawing.Size(352, 128);
			this.resolutionGroupBox.TabIndex = 3;
			this.resolutionGroupBox.TabStop = false;
			this.resolutionGroupBox.Text = "Resolution";
			// 
			// lockAspectCheckBox
			// 
			this.lockAspectCheckBox.Checked = true;
			this.lockAspectCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.lockAspectCheckBox.Location = new System.Drawing.Point(184, 36);
			this.lockAspectCheckBox.Name = "lockAspectCheckBox";
			this.lockAspectCheckBox.Size = new System.Drawing.Size(128, 24);
			this.lockAspectCheckBox.TabIndex = 4;
			this.lockAspectCheckBox.Text = "&Lock Aspect Ratio";
			this.lockAspectCheckBox.CheckedChanged += new System.EventHandler(this.lockAspectCheckBox_CheckedChanged);
			// 
			// widthTextBox
			// 
			this.widthTextBox.Location = new System.Drawing.Point(80, 24);
			this.widthTextBox.Name = "widthTextBox";
			this.widthTextBox.Size = new System.Drawing.Size(96, 20);
			this.widthTextBox.TabIndex = 1;
			this.widthTextBox.Text = "";
			this.widthTextBox.TextChanged += new System.EventHandler(this.widthTextBox_TextChanged);
			// 
			// widthLabel
			// 
			this.widthLabel.Location = new System.Drawing.Point(16, 24);
			this.widthLabel.Name = "widthLabel";
			this.widthLabel.Size = new System.Drawing.Size(56, 16);
			this.widthLabel.TabIndex = 0;
			this.widthLabel.Text = "&Width:";
			this.widthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// heightTextBox
			// 
			this.heightTextBox.Location = new System.Drawing.Point(80, 48);
			this.heightTextBox.Name = "heightTextBox";
			this.heightTextBox.Size = new System.Drawing.Size(96, 20);
			this.heightTextBox.TabIndex = 3;
			this.heightTextBox.Text = "";
			this.heightTextBox.TextChanged += new System.EventHandler(this.heightTextBox_TextChanged);
			// 
			// heightLabel
			// 
			this.heightLabel.Location = new System.Drawing.Point(16, 48);
			this.heightLabel.Name = "heightLabel";
			this.heightLabel.Size = new System.Drawing.Size(56, 16);
			this.heightLabel.TabIndex = 2;
			this.heightLabel.Text = "&Height:";
			this.heightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dpiXTextBox
			// 
			this.dpiXTextBox.Location = new System.Drawing.Point(80, 72);
			this.dpiXTextBox.Name = "dpiXTextBox";
			this.dpiXTextBox.Size = new System.Drawing.Size(96, 20);
			this.dpiXTextBox.TabIndex = 6;
			this.dpiXTextBox.Text = "";
			this.dpiXTextBox.TextChanged += new System.EventHandler(this.dpiXTextBox_TextChanged);
			// 
			// dpiXLabel
			// 
			this.dpiXLabel.Location = new System.Drawing.Point(16, 72);
			this.dpiXLabel.Name = "dpiXLabel";
			this.dpiXLabel.Size = new System.Drawing.Size(56, 16);
			this.dpiXLabel.TabIndex = 5;
			this.dpiXLabel.Text = "DPI &X:";
			this.dpiXLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dpiYLabel
			// 
			this.dpiYLabel.Location = new System.Drawing.Point(16, 96);
			this.dpiYLabel.Name = "dpiYLabel";
			this.dpiYLabel.Size = new System.Drawing.Size(56, 16);
			this.dpiYLabel.TabIndex = 7;
			this.dpiYLabel.Text = "DPI &Y:";
			this.dpiYLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lockDpiCheckBox
			// 
			this.lockDpiCheckBox.Checked = true;
			this.lockDpiCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.lockDpiCheckBox.Location = new System.Drawing.Point(184, 84);
			this.lockDpiCheckBox.Name = "lockDpiCheckBox";
			this.lockDpiCheckBox.Size = new System.Drawing.Size(128, 24);
			this.lockDpiCheckBox.TabIndex = 9;
			this.lockDpiCheckBox.Text = "&Lock Resolution";
			this.lockDpiCheckBox.CheckedChanged += new System.EventHandler(this.lockDpiCheckBox_CheckedChanged);
			// 
			// dpiYTextBox
			// 
			this.dpiYTextBox.Location = new System.Drawing.Point(80, 96);
			this.dpiYTextBox.Name = "dpiYTextBox";
			this.dpiYTextBox.Size = new System.Drawing.Size(96, 20);
			this.dpiYTextBox.TabIndex = 8;
			this.dpiYTextBox.Text = "";
			this.dpiYTextBox.TextChanged += new System.EventHandler(this.dpiYTextBox_TextChanged);
			// 
			// ExportConfiguration
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(456, 288);
			this.Controls.Add(this.resolutionGroupBox);
			this.Controls.Add(this.optionsGroupBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.imageTypeLabel);
			this.Controls.Add(this.imageTypeComboBox);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportConfiguration";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Configuration";
			this.resolutionGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed.</param>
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
				// This runs in finally so the base form is disposed even if disposing the
				// components throws.
				base.Dispose(disposing);
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The aspect ratio for the width and height.
		/// </summary>
		[Description("The aspect ratio for the width and height.")]
		public float AspectRatio
		{
			get
			{
				return aspectRatio;
			}
			set
			{
				// Changing the ratio does not rewrite the width or height boxes; it applies from
				// the next edit or lock toggle. The formulas treat it as width divided by height.
				if (value != AspectRatio)
				{
					aspectRatio = value;
				}
			}
		}

		/// <summary>
		/// The DPI X for the image.
		/// </summary>
		[Description("The DPI X for the image.")]
		public float DpiX
		{
			get
			{
				float dpiX;
				// There is no range check here: a value outside 10 to 2048 is returned as is, and
				// unparseable text gives 0. The range is enforced only by the TextChanged handlers
				// and Valid.
				if (!float.TryParse(dpiXTextBox.Text, out dpiX))
				{
					dpiX = 0;
				}

				return dpiX;
			}
			set
			{
				// This raises TextChanged, which validates the box and, once the form is Created
				// and the lock is on, copies the text to DPI Y.
				dpiXTextBox.Text = value.ToString();
			}
		}

		/// <summary>
		/// The DPI Y for the image.
		/// </summary>
		[Description("The DPI Y for the image.")]
		public float DpiY
		{
			get
			{
				float dpiY;
				if (!float.TryParse(dpiYTextBox.Text, out dpiY))
				{
					dpiY = 0;
				}

				return dpiY;
			}
			set
			{
				dpiYTextBox.Text = value.ToString();
			}
		}

		/// <summary>
		/// The export file options for the export configuration.
		/// </summary>
		[Description("The export file options for the export configuration.")]
		public ExportFileOptions FileOptions
		{
			get
			{
				// The indexes follow the combo box item order, as in FileType. JPEG yields the
				// derived ExportJpegFileOptions, which carries the compression.
				switch (imageTypeComboBox.SelectedIndex)
				{
					case 0:
						return new ExportFileOptions(ExportFileType.Bmp, ImageWidth, ImageHeight, DpiX, DpiY);

					case 1:
						return new ExportJpegFileOptions(ImageWidth, ImageHeight, DpiX, DpiY, JpegCompression);

					case 2:
						return new ExportFileOptions(ExportFileType.Png, ImageWidth, ImageHeight, DpiX, DpiY);

					default:
						// This is reached when SelectedIndex is -1, meaning nothing is selected.
						throw new Exception("Invalid image type selection");
				}
			}
		}

		/// <summary>
		/// The export file type value selected in the dialog.
		/// </summary>
		[Description("The export file type value selected in the dialog.")]
		public ExportFileType FileType
		{
			get
			{
				switch (imageTypeComboBox.SelectedIndex)
				{
					case 0:
						return ExportFileType.Bmp;

					case 1:
						return ExportFileType.Jpeg;

					case 2:
						return ExportFileType.Png;

					default:
						throw new Exception("Invalid image type selection");
				}
			}
		}

		/// <summary>
		/// The height for the image.
		/// </summary>
		[Description("The height for the image.")]
		public int ImageHeight
		{
			get
			{
				int height;
				// Unparseable text gives 0, and there is no range check here.
				if (!int.TryParse(heightTextBox.Text, out height))
				{
					height = 0;
				}

				return height;
			}
			set
			{
				// This raises TextChanged, which, with the aspect lock on and the form Created,
				// rewrites the width from this height.
				heightTextBox.Text = value.ToString();
			}
		}

		/// <summary>
		/// The width for the image.
		/// </summary>
		[Description("The width for the image.")]
		public int ImageWidth
		{
			get
			{
				int width;
				if (!int.TryParse(widthTextBox.Text, out width))
				{
					width = 0;
				}

				return width;
			}
			set
			{
				widthTextBox.Text = value.ToString();
			}
		}

		/// <summary>
		/// The JPEG compression value for JPEG export.
		/// </summary>
		[Description("The JPEG compression value for JPEG export.")]
		public int JpegCompression
		{
			get
			{
				return jpegOptions.Compression;
			}
		}

		/// <summary>
		/// The valid flag for the configuration.
		/// </summary>
		[Description("The valid flag for the configuration.")]
		public bool Valid
		{
			get
			{
				// The valid field covers the text boxes only, and the format-specific check is
				// layered on top. Reading this calls FileType, which throws when nothing is
				// selected.
				if (valid)
				{
					// check other options
					switch (FileType)
					{
						case ExportFileType.Bmp:
							return true;

						case ExportFileType.Jpeg:
							return jpegOptions.Valid;

						case ExportFileType.Png:
							return true;
					}
				}

				// This is reached only when the text box flag is false, since FileType returns
				// just these three values.
				return false;
			}
			set
			{
				// The OK button is refreshed only when the flag flips; format and JPEG changes
				// refresh it through their own handlers.
				if (value != valid)
				{
					valid = value;

					okButton.Enabled = Valid;
				}
			}
		}
		#endregion
	}
}
