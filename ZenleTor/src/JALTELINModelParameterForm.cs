/*
 * Builds an 800 by 450 window holding a single OK button; when the form is shown modally, the
 * button's DialogResult closes it with DialogResult.OK.
 */
using System.Windows.Forms;

namespace ZenleTor
{
    public class JALTELINModelParameterForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Button button1;
        public JALTELINModelParameterForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // button1
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(593, 384);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(195, 54);
            this.button1.TabIndex = 0;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // JALTELINModelParameterForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.button1);
            this.Name = "JALTELINModelParameterForm";
            this.Text = "JALTELINModelParameterForm";
            this.ResumeLayout(false);

        }
    }
}
