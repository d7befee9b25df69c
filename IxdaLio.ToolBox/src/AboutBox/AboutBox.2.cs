using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxdaLio.Utility;
using AssemblyLocationHelper = IxdaLio.Utility.AssemblyLocationHelper;

namespace IxdaLio.ToolBox.AboutBox
{
    [Description("About Box class.")]
    public class AboutBox : Form
    {
        [Description("Required designer variable.")]
        private Container components;

        [Description("The copyright label.")]
        private Label copyrightLabel;

        [Description("The DorneNor link label.")]
        private LinkLabel cycadLink;

        [Description("The logo picture box.")]
        private PictureBox logoPictureBox;
        [Description("The OK button.")]
        private Button okButton;
        [Description("The title label.")]
        private Label titleLabel;
        [Description("The version label.")]
        private Label versionLabel;

      
        [Description("Constructor.")]
        public AboutBox()
        {
            // The designer method must run first because every following line writes to controls
            // that it creates.
            InitializeComponent();

            // Determine the current version from the entry assembly.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly can return null, for example when the process was started from
            // unmanaged code, and then the version label is hidden.
            if (entryAssembly != null)
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(AssemblyLocationHelper.GetAssemblyLocation(entryAssembly));
                // The resource string is used as a composite format string, with the file version
                // of the entry assembly's file as argument 0.
                versionLabel.Text = string.Format(ResourceHelper.GetString("VersionFor20"),versionInfo.FileVersion); 
            }
            else
            {
                // Hiding the label keeps the designer placeholder text from showing.
                versionLabel.Visible = false;
            }

            // Set the copyright label.
            copyrightLabel.Text = string.Format(ResourceHelper.GetString("CopyrightString"), DateTime.Now.Year);

            // Set the link URI.
            cycadLink.Links[0].LinkData = @"http://www.framework-vendor.example";

            // Set the application image.
            ApplicationLogo = DefaultImage;
        }

        [Description("Handle the LinkClicked event for the DorneNor link.")]
        private void cycadLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkData comes from the constructor or ApplicationLinkUrl, and only a string value
            // is passed on for the shell to open.
            Process.Start(e.Link.LinkData as string);
        }

        [Description("The application copyright for the about box.")]
        public string ApplicationCopyright
        {
            // All of these setters write straight to controls, so a value set after construction
            // replaces the default the constructor put there.
            set { copyrightLabel.Text = value; }
        }

        [Description("The application link text for the about box.")]
        public string ApplicationLinkText
        {
            set { cycadLink.Text = value; }
        }

        [Description("The application link URL for the about box.")]
        public string ApplicationLinkUrl
        {
            // Only link 0 is used; the label's single link covers its whole text.
            set { cycadLink.Links[0].LinkData = value; }
        }

        [Description("The application logo image for the about box.")]
        public Image ApplicationLogo
        {
            set { logoPictureBox.Image = value; }
        }

        [Description("The application name for the about box.")]
        public string ApplicationName
        {
            set
            {
                titleLabel.Text = value; 
                // Also sets the window caption, so the title bar and title label show the same
                // name.
                Text = value; 
            }
        }
        
        [Description("The application version string for the about box.")]
        public string ApplicationVersion
        {
            set { versionLabel.Text = value; }
        }

        [Description("The default image for the IxdaLio about box.")]
        public static Image DefaultImage
        {
            // Each get builds a new Bitmap from a manifest resource scoped to AboutBox's
            // namespace, so the caller owns and should dispose every returned image.
            get { return  new Bitmap(typeof(AboutBox),"Images.DefaultImage.png");}
        }
        [Description("The powered-by image for the IxdaLio about box.")]
        public static Image PoweredByImage
        {
            get { return  new Bitmap(typeof(AboutBox),"Images.PoweredByImage.png");}
        }
        [Description("The product image for the IxdaLio about box.")]
        public static Image ProductImage
        {
            get { return  new Bitmap(typeof(AboutBox),"Images.ProductImage.png");}
        }

        [Description("Clean up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The container is released only on managed disposal; the finally block still lets
                // the base form dispose if that throws.
                if (disposing && components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// The OK button is both AcceptButton and CancelButton and returns DialogResult.Cancel, so
        /// Enter and Escape both close the dialog the same way.
        /// </summary>
        [Description("Required method for Designer support.")]
        private void InitializeComponent()
        {
            this.titleLabel = new System.Windows.Forms.Label();
            this.cycadLink = new System.Windows.Forms.LinkLabel();
            this.okButton = new System.Windows.Forms.Button();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(12, 220);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(272, 32);
            this.titleLabel.TabIndex = 2;
            this.titleLabel.Text = "IxdaLio";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cycadLink
            // 
            this.cycadLink.Location = new System.Drawing.Point(12, 325);
            this.cycadLink.Name = "cycadLink";
            this.cycadLink.Size = new System.Drawing.Size(272, 16);
            this.cycadLink.TabIndex = 3;
            this.cycadLink.TabStop = true;
            this.cycadLink.Text = "Visit the DorneNor";
            this.cycadLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cycadLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cycadLink_LinkClicked);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(440, 318);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "&OK";
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(12, 252);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(272, 30);
            this.versionLabel.TabIndex = 4;
            this.versionLabel.Text = "--version--";
            this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.copyrightLabel.Location = new System.Drawing.Point(12, 299);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new System.Drawing.Size(272, 26);
            this.copyrightLabel.TabIndex = 4;
            this.copyrightLabel.Text = "--copyright--";
            this.copyrightLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Location = new System.Drawing.Point(24, 8);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(144, 200);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.logoPictureBox.TabIndex = 5;
            this.logoPictureBox.TabStop = false;
            // 
            // AboutBox
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(527, 354);
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cycadLink);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.copyrightLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IxdaLio";
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
