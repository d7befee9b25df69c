/*
 * A modal dialog that edits only the alpha (opacity) channel of a color. The trackbar holds the
 * value from 0 to 255. Each scroll rebuilds the preview chip's color from the new alpha and the
 * chip's current red, green and blue, and writes the number into a read-only text box. OK and
 * Cancel set the DialogResult, so the caller learns from ShowDialog which one was pressed and then
 * reads Alpha.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
    /// <summary>
    /// Alpha Editor class.
    /// </summary>
    [Description("Alpha Editor class.")]
    public class AlphaEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// The alpha label.
        /// </summary>
        [Description("The alpha label.")]
        private System.Windows.Forms.Label alphaLabel;

        /// <summary>
        /// The alpha text box showing the numeric value.
        /// </summary>
        [Description("The alpha text box showing the numeric value.")]
        private System.Windows.Forms.TextBox alphaTextBox;

        /// <summary>
        /// The alpha trackbar to edit the alpha.
        /// </summary>
        [Description("The alpha trackbar to edit the alpha.")]
        private System.Windows.Forms.TrackBar alphaTrackBar;

        /// <summary>
        /// The cancel button.
        /// </summary>
        [Description("The cancel button.")]
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// The color chip to show the alpha effect.
        /// </summary>
        [Description("The color chip to show the alpha effect.")]
        private ColorPickerButton colorChip;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        [Description("Required designer variable.")]
        private System.ComponentModel.Container components;

        /// <summary>
        /// The OK button.
        /// </summary>
        [Description("The OK button.")]
        private System.Windows.Forms.Button okButton;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public AlphaEditor(Color color)
        {
            // This must run first, because the lines below use alphaTrackBar and alphaTextBox,
            // which InitializeComponent creates.
            this.InitializeComponent();

            // The chip is created here rather than in InitializeComponent. Its x of 240 puts it
            // just right of the trackbar, which starts at 56 and is 184 wide (56 + 184 = 240).
            // TabStop false keeps it out of keyboard navigation.
            this.colorChip = new ColorPickerButton(color, ResourceHelper.GetString("AlphaExample"));
            this.colorChip.TabStop = false;
            this.colorChip.Location = new System.Drawing.Point(240, 8);
            this.colorChip.Size = new System.Drawing.Size(32, 32);
            this.Controls.Add(this.colorChip);

            // color.A lies in 0 to 255, which matches the trackbar's range (Maximum is 255 and
            // Minimum keeps its default of 0), so this assignment is always valid. For example, a
            // color with A = 128 starts the slider at 128.
            this.alphaTrackBar.Value = (int)color.A;
            // Scroll fires on user movement, not on setting Value in code, so the text box is
            // filled here for the starting value.
            this.alphaTextBox.Text = this.Alpha.ToString();
        }  // public AphaEditor (Color color)

        /// <summary>
        /// Handle the TrackBar Scroll event for the alpha track bar.
        /// </summary>
        [Description("Handle the TrackBar Scroll event for the alpha track bar.")]
        private void alphaTrackBar_Scroll(object sender, System.EventArgs e)
        {
            // FromArgb(alpha, baseColor) keeps the chip's red, green and blue and replaces only
            // the alpha. For example, a chip of (200, 10, 20, 30) with the slider at 64 becomes
            // (64, 10, 20, 30). The chip's Color setter repaints it only when the value actually
            // differs.
            this.colorChip.Color = Color.FromArgb((int)this.Alpha,
                                                    this.colorChip.Color);
            this.alphaTextBox.Text = this.Alpha.ToString();
        }

        /// <summary>
        /// The alpha from the editor.
        /// </summary>
        [Description("The alpha from the editor.")]
        public Byte Alpha
        {
            get
            {
                // The trackbar range of 0 to 255 means this cast to Byte cannot overflow.
                return (Byte)this.alphaTrackBar.Value;
            }
        }  // public Byte Alpha

        /// <summary>
        /// Performs any local disposal (beside the base Dispose method).
        /// </summary>
        /// <param name="disposing">true to dispose resources</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Components are released only on an explicit dispose. Setting the field to null
                // makes a second call skip this block, and finally ensures base.Dispose runs even
                // if this part throws.
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                    this.components = null;
                }
            }
            finally
            {
                base.Dispose (disposing);
            }
        }  // protected override void Dispose (bool disposing)

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        [Description("Required method for Designer support")]
        private void InitializeComponent()
        {
            this.alphaLabel = new System.Windows.Forms.Label();
            this.alphaTrackBar = new System.Windows.Forms.TrackBar();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.alphaTextBox = new System.Windows.Forms.TextBox();
            this.alphaTrackBar.BeginInit();
            this.SuspendLayout();
            // 
            // alphaLabel
            // 
            this.alphaLabel.Location = new System.Drawing.Point(8, 8);
            this.alphaLabel.Name = "alphaLabel";
            this.alphaLabel.Size = new System.Drawing.Size(48, 16);
            this.alphaLabel.TabIndex = 0;
            this.alphaLabel.Text = "O&pacity:";
            // 
            // alphaTrackBar
            // 
            this.alphaTrackBar.LargeChange = 16;
            this.alphaTrackBar.Location = new System.Drawing.Point(56, 8);
            this.alphaTrackBar.Maximum = 255;
            this.alphaTrackBar.Name = "alphaTrackBar";
            this.alphaTrackBar.Size = new System.Drawing.Size(184, 45);
            this.alphaTrackBar.TabIndex = 1;
            this.alphaTrackBar.TickFrequency = 16;
            this.alphaTrackBar.Scroll += new System.EventHandler(this.alphaTrackBar_Scroll);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(280, 8);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 24);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "&OK";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(280, 40);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 24);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            // 
            // alphaTextBox
            // 
            this.alphaTextBox.Location = new System.Drawing.Point(108, 56);
            this.alphaTextBox.Name = "alphaTextBox";
            this.alphaTextBox.ReadOnly = true;
            this.alphaTextBox.Size = new System.Drawing.Size(64, 20);
            this.alphaTextBox.TabIndex = 2;
            this.alphaTextBox.Text = "";
            // 
            // AlphaEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(376, 86);
            this.ControlBox = false;
            this.Controls.Add(this.alphaTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.alphaTrackBar);
            this.Controls.Add(this.alphaLabel);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlphaEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Opacity";
            this.alphaTrackBar.EndInit();
            this.ResumeLayout(false);

        }  // private void InitializeComponent ()
    }
}
