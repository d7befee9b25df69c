/*
 * Shows a fixed-size opacity dialog for one color. The constructor adds a color chip showing that
 * color and sets the track bar from the color's alpha. Each user scroll rebuilds the chip's color
 * with the new alpha and copies the number into a read-only text box. The caller reads Alpha after
 * the dialog closes, and the OK and Cancel buttons supply the DialogResult.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IxdaLio.ToolBox.ColorPicker {
  /// <summary>Alpha Editor class.</summary>
  [Description("Alpha Editor class.")]
  public class AlphaEditor : Form {
    /// <summary>The alpha label.</summary>
    [Description("The alpha label.")]
    Label alphaLabel;
    /// <summary>The alpha text box showing the numeric value.</summary>
    [Description("The alpha text box showing the numeric value.")]
    TextBox alphaTextBox;
    /// <summary>Required designer variable.</summary>
    [Description("Required designer variable.")]
    Container components;
    /// <summary>The alpha trackbar to edit the alpha.</summary>
    [Description("The alpha trackbar to edit the alpha.")]
    TrackBar alphaTrackBar;
    /// <summary>The cancel button.</summary>
    [Description("The cancel button.")]
    Button cancelButton;
    /// <summary>The color chip to show the alpha effect.</summary>
    [Description("The color chip to show the alpha effect.")]
    ColorPickerButton colorChip;
    /// <summary>The OK button.</summary>
    [Description("The OK button.")]
    Button okButton;

    ///<summary>Constructor.</summary>
    [Description("Constructor.")]
    public AlphaEditor(System.Drawing.Color color) {
      // Required initialization for the Designer support.
      InitializeComponent();
      // The chip is created after InitializeComponent, outside the designer code, and placed just
      // left of the buttons at x 280.
      colorChip = new ColorPickerButton(color, ResourceHelper.GetString("AlphaExample"));
      colorChip.TabStop = false;
      colorChip.Location = new Point(240, 8);
      colorChip.Size = new Size(32, 32);
      Controls.Add(colorChip);
      // Color.A is 0 to 255, which is the track bar's range. Setting Value from code does not
      // raise Scroll, so the text box is filled by hand on the next line.
      alphaTrackBar.Value = color.A;
      alphaTextBox.Text = Alpha.ToString();
    }

    /// <summary>Handle the TrackBar Scroll event for the alpha track bar.</summary>
    [Description("Handle the TrackBar Scroll event for the alpha track bar.")]
    void alphaTrackBar_Scroll(System.Object sender, System.EventArgs e) {
      // FromArgb(alpha, baseColor) keeps the chip's red, green and blue and replaces only its
      // alpha.
      colorChip.Color = Color.FromArgb(Alpha, colorChip.Color);
      alphaTextBox.Text = Alpha.ToString();
    }

    /// <summary>The alpha from the editor.</summary>
    [Description("The alpha from the editor.")]
    public byte Alpha {
      get {
        // The track bar's range is 0 to 255, so every value fits in a byte.
        return (byte)alphaTrackBar.Value;
      }
    }

    /// <summary>Handle the dispose event for the form, call the base and cleanup any owned resources.</summary>
    protected override void Dispose(bool disposing) {
      try {
        if (disposing && components != null) {
          components.Dispose();
          components = null;
        }
      }
      finally {
        // Running this in finally means the base form is disposed even if disposing the components
        // throws.
        base.Dispose(disposing);
      }
    }

    /// <summary>Required method for Designer support</summary>
    [Description("Required method for Designer support")]
    void InitializeComponent() {
      alphaLabel = new System.Windows.Forms.Label();
      alphaTrackBar = new System.Windows.Forms.TrackBar();
      okButton = new System.Windows.Forms.Button();
      cancelButton = new System.Windows.Forms.Button();
      alphaTextBox = new System.Windows.Forms.TextBox();
      alphaTrackBar.BeginInit();
      SuspendLayout();
      // 
      // alphaLabel
      // 
      alphaLabel.Location = new System.Drawing.Point(8, 8);
      alphaLabel.Name = "alphaLabel";
      alphaLabel.Size = new System.Drawing.Size(48, 16);
      alphaLabel.TabIndex = 0;
      alphaLabel.Text = "O&pacity:";
      // 
      // alphaTrackBar
      // 
      alphaTrackBar.LargeChange = 16;
      alphaTrackBar.Location = new System.Drawing.Point(56, 8);
      alphaTrackBar.Maximum = 255;
      alphaTrackBar.Name = "alphaTrackBar";
      alphaTrackBar.Size = new System.Drawing.Size(184, 45);
      alphaTrackBar.TabIndex = 1;
      alphaTrackBar.TickFrequency = 16;
      alphaTrackBar.Scroll += new EventHandler(alphaTrackBar_Scroll);
      // 
      // okButton
      // 
      okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      okButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      okButton.Location = new System.Drawing.Point(280, 8);
      okButton.Name = "okButton";
      okButton.Size = new System.Drawing.Size(88, 24);
      okButton.TabIndex = 3;
      okButton.Text = "&OK";
      // 
      // cancelButton
      // 
      cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      cancelButton.Location = new System.Drawing.Point(280, 40);
      cancelButton.Name = "cancelButton";
      cancelButton.Size = new System.Drawing.Size(88, 24);
      cancelButton.TabIndex = 4;
      cancelButton.Text = "&Cancel";
      // 
      // alphaTextBox
      // 
      alphaTextBox.Location = new System.Drawing.Point(108, 56);
      alphaTextBox.Name = "alphaTextBox";
      alphaTextBox.ReadOnly = true;
      alphaTextBox.Size = new System.Drawing.Size(64, 20);
      alphaTextBox.TabIndex = 2;
      alphaTextBox.Text = "";
      // 
      // AlphaEditor
      // 
      AcceptButton = okButton;
      AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      CancelButton = cancelButton;
      ClientSize = new System.Drawing.Size(376, 86);
      ControlBox = false;
      Controls.Add(alphaTextBox);
      Controls.Add(okButton);
      Controls.Add(alphaTrackBar);
      Controls.Add(alphaLabel);
      Controls.Add(cancelButton);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "AlphaEditor";
      ShowInTaskbar = false;
      StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      Text = "Opacity";
      alphaTrackBar.EndInit();
      ResumeLayout(false);
    }
  }
}
