/*
 * Builds a dialog with a pump-type combo box that starts at "All", a spreadsheet grid created from
 * embedded resource data, and a Cancel button that closes the dialog with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using FarPoint.Win.Spread;		// spreadsheet

namespace ZenleTor
{
    public class FLSuitablePumpSelector : Form
    {
        private IContainer components;
        /// <summary>
        /// Public, so code outside the form can read or set the chosen pump type.
        /// </summary>
        public ComboBox cmbBox_pumpTypes;
        private Label label53;
        private Button button3;
        private FpSpread fpSpread1;
        private SheetView fpSpread1_Sheet1;

        public FLSuitablePumpSelector()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FLSuitablePumpSelector));
            this.cmbBox_pumpTypes = new ComboBox();
            this.label53 = new Label();
            this.button3 = new Button();
            this.fpSpread1 = new FpSpread(LegacyBehaviors.None, resources.GetObject("resource1"));
            this.fpSpread1_Sheet1 = this.fpSpread1.GetSheet(0);
            ((ISupportInitialize)(this.fpSpread1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbBox_pumpTypes
            // 
            this.cmbBox_pumpTypes.AllowDrop = true;
            this.cmbBox_pumpTypes.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbBox_pumpTypes.FormattingEnabled = true;
            this.cmbBox_pumpTypes.Items.AddRange(new object[] {
                "All",
                "millMAX",
                "gravelMAX",
                "slurryMAX-XD",
                "High Head millMAX",
                "vMAX",
                "UMD",
                "millMAX-e",
                "High Pressure UMD",
                "vMAX-R",
                "slurryMAX-M",
                "hMAX",
                "slurryMAX-R",
                "High Pressure UMD (Oil Sands Only)",
                "Extra High Head millMAX",
                "High Head millMAX (WATER ONLY)",
                "UMD (Wide Flow Casing)"});
            this.cmbBox_pumpTypes.Location = new Point(320, 12);
            this.cmbBox_pumpTypes.Name = "cmbBox_pumpTypes";
            this.cmbBox_pumpTypes.RightToLeft = RightToLeft.No;
            this.cmbBox_pumpTypes.Size = new Size(200, 21);
            this.cmbBox_pumpTypes.TabIndex = 150;
            this.cmbBox_pumpTypes.Text = "All";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label53.Location = new Point(252, 15);
            this.label53.Name = "label53";
            this.label53.Size = new Size(62, 13);
            this.label53.TabIndex = 151;
            this.label53.Text = "Pump Type";
            // 
            // button3
            // 
            this.button3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button3.DialogResult = DialogResult.Cancel;
            this.button3.Location = new Point(834, 329);
            this.button3.Name = "button3";
            this.button3.Size = new Size(74, 23);
            this.button3.TabIndex = 153;
            this.button3.Text = "Cancel";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // fpSpread1
            // 
            this.fpSpread1.AccessibleDescription = "fpSpread1, Sheet1, Row 0, Column 0";
            this.fpSpread1.Font = new Font("Calibri", 11F);
            this.fpSpread1.Location = new Point(12, 52);
            this.fpSpread1.Name = "fpSpread1";
            this.fpSpread1.Size = new Size(899, 271);
            this.fpSpread1.TabIndex = 154;
            // 
            // FLSuitablePumpSelector
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(920, 361);
            this.Controls.Add(this.fpSpread1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.cmbBox_pumpTypes);
            this.Controls.Add(this.label53);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FLSuitablePumpSelector";
            this.Text = "JALTELIN MillMax™ Suitable Pump Selector";
            ((ISupportInitialize)(this.fpSpread1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
