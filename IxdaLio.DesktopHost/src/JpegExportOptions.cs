/*
 * Shows a JPEG compression setting as a track bar limited to 10 through 100 next to a text box,
 * and keeps the two in step. Moving the track bar writes its value into the text box. Typing in
 * the text box parses the text; a whole number in range moves the track bar, and anything else
 * turns the box red on yellow and clears Valid. Compression reads the track bar, and ValidChanged
 * fires whenever Valid flips.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost
{
    #region Features

    /// <summary>
    /// Jpeg Export Options class.
    /// </summary>
	[Description("Jpeg Export Options class.")]
    public sealed class JpegExportOptions : System.Windows.Forms.UserControl
    {
		#region Constructor

        /// <summary>
		/// Constructor.
        /// </summary>
		[Description("Constructor.")]
        public JpegExportOptions()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // InitializeComponent must run first because it creates the controls; the designer
            // leaves the track bar at 10, so these lines set the starting value of 90.
            this.compressionTrackBar.Value = 90;
            // Setting Text raises TextChanged, whose handler parses "90", keeps Valid true and
            // sets the track bar to the same value.
            this.compressionTextBox.Text = "90";
        }

		#endregion

		#region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		[Description("Clean up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                        this.components = null;
                    }
                }
            }
            finally
            {
                // Runs in finally so the base control is disposed even if disposing the components
                // container throws.
                base.Dispose(disposing);
            }
		}

		/// <summary>
		/// Handle the TextChanged event for the compression text box control.
		/// </summary>
		[Description("Handle the TextChanged event for the compression text box control.")]
		private void compressionTextBox_TextChanged(object sender, System.EventArgs e)
		{
			int val;

			// Unparsable text, including an empty box, becomes -1 so the range check below rejects
			// it.
			if (!int.TryParse(this.compressionTextBox.Text, out val))
			{
				val = -1;
			}

			// Out-of-range input leaves the track bar at its last accepted value, so Compression
			// keeps returning that value while Valid is false; for example, typing "5" after "90"
			// leaves Compression at 90.
			if (val < 10 || val > 100)
			{
				this.compressionTextBox.BackColor = System.Drawing.Color.Red;
				this.compressionTextBox.ForeColor = System.Drawing.Color.Yellow;
				this.Valid = false;
			}
			else
			{
				this.compressionTextBox.BackColor = System.Drawing.SystemColors.Window;
				this.compressionTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
				this.Valid = true;
				// This is how a text edit such as "55" moves the slider to 55; assigning the value
				// it already holds changes nothing visible.
				this.compressionTrackBar.Value = val;
			}
		}

		/// <summary>
		/// Handle the Scroll event for the compression track bar control.
		/// </summary>
		[Description("Handle the Scroll event for the compression track bar control.")]
        private void compressionTrackBar_Scroll(object sender, System.EventArgs e)
        {
            // Writing the text raises TextChanged, which re-validates and sets the track bar to
            // the value it already holds.
            this.compressionTextBox.Text = this.compressionTrackBar.Value.ToString();
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
		[Description("Required method for Designer support.")]
        private void InitializeComponent()
        {
            this.compressionLabel = new System.Windows.Forms.Label();
            this.compressionTrackBar = new System.Windows.Forms.TrackBar();
            this.lowQualityLabel = new System.Windows.Forms.Label();
            this.highQualityLabel = new System.Windows.Forms.Label();
            this.compressionTextBox = new System.Windows.Forms.TextBox();
            this.compressionTrackBar.BeginInit();
            this.SuspendLayout();
            // 
            // compressionLabel
            // 
            this.compressionLabel.Location = new System.Drawing.Point(8, 8);
            this.compressionLabel.Name = "compressionLabel";
            this.compressionLabel.Size = new System.Drawing.Size(80, 23);
            this.compressionLabel.TabIndex = 0;
            this.compressionLabel.Text = "&Compression:";
            this.compressionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // compressionTrackBar
            // 
            this.compressionTrackBar.LargeChange = 10;
            this.compressionTrackBar.Location = new System.Drawing.Point(96, 8);
            this.compressionTrackBar.Maximum = 100;
            this.compressionTrackBar.Minimum = 10;
            this.compressionTrackBar.Name = "compressionTrackBar";
            this.compressionTrackBar.Size = new System.Drawing.Size(192, 45);
            this.compressionTrackBar.TabIndex = 1;
            this.compressionTrackBar.TickFrequency = 10;
            this.compressionTrackBar.Value = 10;
            this.compressionTrackBar.Scroll += new System.EventHandler(this.compressionTrackBar_Scroll);
            // 
            // lowQualityLabel
            // 
            this.lowQualityLabel.Location = new System.Drawing.Point(80, 56);
            this.lowQualityLabel.Name = "lowQualityLabel";
            this.lowQualityLabel.Size = new System.Drawing.Size(64, 16);
            this.lowQualityLabel.TabIndex = 2;
            this.lowQualityLabel.Text = "Low Quality";
            // 
            // highQualityLabel
            // 
            this.highQualityLabel.Location = new System.Drawing.Point(240, 56);
            this.highQualityLabel.Name = "highQualityLabel";
            this.highQualityLabel.Size = new System.Drawing.Size(72, 16);
            this.highQualityLabel.TabIndex = 4;
            this.highQualityLabel.Text = "High Quality";
            // 
            // compressionTextBox
            // 
            this.compressionTextBox.Location = new System.Drawing.Point(160, 56);
            this.compressionTextBox.Name = "compressionTextBox";
            this.compressionTextBox.Size = new System.Drawing.Size(64, 20);
            this.compressionTextBox.TabIndex = 3;
            this.compressionTextBox.Text = "";
            this.compressionTextBox.TextChanged += new System.EventHandler(this.compressionTextBox_TextChanged);
            // 
            // JpegExportOptions
            // 
            this.Controls.Add(this.compressionTextBox);
            this.Controls.Add(this.lowQualityLabel);
            this.Controls.Add(this.compressionTrackBar);
            this.Controls.Add(this.compressionLabel);
            this.Controls.Add(this.highQualityLabel);
            this.Name = "JpegExportOptions";
            this.Size = new System.Drawing.Size(328, 80);
            this.compressionTrackBar.EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
		/// The ValidChanged event.
        /// </summary>
		[Description("The ValidChanged event.")]
        public event System.EventHandler ValidChanged;

		/// <summary>
		/// Raises the ValidChanged event.
		/// </summary>
		[Description("Raises the ValidChanged event.")]
		private void RaiseValidChangedEvent()
		{
			// Handlers are invoked only when at least one is subscribed.
			if (this.ValidChanged != null)
			{
				this.ValidChanged(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// The compression value for the options.
		/// </summary>
		[Description("The compression value for the options.")]
		public int Compression
		{
			// Read from the track bar, so the result stays within 10 to 100 whatever the text box
			// holds.
			get { return this.compressionTrackBar.Value; }
		}

		#endregion

		#region Properties

        /// <summary>
		/// The valid value flag for the options.
        /// </summary>
		[Description("The valid value flag for the options.")]
        public bool Valid
        {
            get { return this.valid; }
            set
            {
                // Assigning the current value does nothing, so ValidChanged fires only on a real
                // transition, such as true to false when the text turns invalid.
                if (value != this.Valid)
                {
                    this.valid = value;
                    this.RaiseValidChangedEvent();
                }
            }
        }

		#endregion
		
		#region Fields

        /// <summary>
		/// Required designer variable.
        /// </summary>
		[Description("Required designer variable.")]
        private System.ComponentModel.Container components = null;

        /// <summary>
		/// The compression label.
        /// </summary>
		[Description("The compression label.")]
        private System.Windows.Forms.Label compressionLabel;

        /// <summary>
		/// The compression text box.
        /// </summary>
		[Description("The compression text box.")]
        private System.Windows.Forms.TextBox compressionTextBox;

        /// <summary>
		/// The compression track bar.
        /// </summary>
		[Description("The compression track bar.")]
        private System.Windows.Forms.TrackBar compressionTrackBar;

        /// <summary>
		/// The high quality label.
        /// </summary>
		[Description("The high quality label.")]
        private System.Windows.Forms.Label highQualityLabel;

        /// <summary>
		/// The low quality label.
        /// </summary>
		[Description("The low quality label.")]
        private System.Windows.Forms.Label lowQualityLabel;

        /// <summary>
		/// The valid value flag.
        /// </summary>
		[Description("The valid value flag.")]
        private bool valid = true;

		#endregion
    }
    #endregion
}
