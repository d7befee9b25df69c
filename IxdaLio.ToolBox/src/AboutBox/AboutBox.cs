namespace IxdaLio.ToolBox.AboutBox
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    using IxdaLio.Utility;

    #endregion

    [Description("About Box class.")]
    public class AboutBox : Form
    {
        #region Fields

        [Description("Required designer variable.")]
        Container components;
        [Description("The copyright label.")]
        Label copyrightLabel;
        [Description("The DorneNor link label.")]
        LinkLabel cycadLink;
        [Description("The logo picture box.")]
        PictureBox logoPictureBox;
        [Description("The OK button.")]
        Button okButton;
        [Description("The title label.")]
        Label titleLabel;
        [Description("The version label.")]
        Label versionLabel;

        #endregion

        #region Constructors

        [Description("Constructor.")]
        public AboutBox()
        {
            // Must run first, because it creates every control the lines below write to.
            InitializeComponent();

            // Can be null, for example when the process was started from unmanaged code; the else
            // branch then hides the label so its placeholder text is not shown.
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            // If we have an entry assembly for the application, use its version information.

            if (entryAssembly != null)
            {
                // FileVersion comes from the file's version resource, which can differ from the
                // assembly version; it fills the localized VersionFor20 format.
                FileVersionInfo applicationProductVersion =
                    FileVersionInfo.GetVersionInfo(AssemblyLocationHelper.GetAssemblyLocation(entryAssembly));
                    versionLabel.Text = string.Format(ResourceHelper.GetString("VersionFor20"),
                    applicationProductVersion.FileVersion);
            }
            else
            {
                versionLabel.Visible = false;
            }

            // The year is read from the clock each time the dialog is built, not fixed at build
            // time.
            copyrightLabel.Text = string.Format(ResourceHelper.GetString("CopyrightString"),
                DateTime.Now.Year);
            // Index 0 is the default link that spans the whole label text; ApplicationLinkUrl
            // replaces this value, and cycadLink_LinkClicked reads it back.
            cycadLink.Links[0].LinkData = "http://www.vendor.example";

            // Load the default IxdaLio logo.
            ApplicationLogo = DefaultImage;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These setters overwrite what the constructor put in place, so set them after
        /// construction.
        /// </summary>
        [Description("The application copyright for the about box.")]
        public string ApplicationCopyright
        {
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
            // Sets both the large title label and the window caption.
            set
            {
                titleLabel.Text = value;
                Text = value;
            }
        }

        [Description("The application version string for the about box.")]
        public string ApplicationVersion
        {
            set { versionLabel.Text = value; }
        }

        /// <summary>
        /// Each get decodes a new Bitmap from a resource embedded beside this type, so the caller
        /// owns the image and should dispose it.
        /// </summary>
        [Description("The default image for the IxdaLio about box.")]
        public static Image DefaultImage
        {
            get
            {
                return new Bitmap(typeof(AboutBox), "Images.DefaultImage.png");
            }
        }

        [Description("The powered-by image for the IxdaLio about box.")]
        public static Image PoweredByImage
        {
            get
            {
                return new Bitmap(typeof(AboutBox), "Images.PoweredByImage.png");
            }
        }

        [Description("The product image for the IxdaLio about box.")]
        public static Image ProductImage
        {
            get
            {
                return new Bitmap(typeof(AboutBox), "Images.ProductImage.png");
            }
        }

        #endregion

        #region Methods

        [Description("Clean up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            // base.Dispose sits in finally so the form's own cleanup still runs if disposing the
            // container throws.
            try
            {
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
        /// The OK button returns DialogResult.Cancel and serves as both AcceptButton and
        /// CancelButton, so Enter, Esc and a click all close a modal dialog the same way.
        /// </summary>
        [Description("Required method for Designer support.")]
        void InitializeComponent()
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

        [Description("Handle the LinkClicked event for the DorneNor link.")]
        void cycadLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs linkClickedEventArgs)
        {
            // LinkData is set in the constructor or by ApplicationLinkUrl.
            Process.Start(linkClickedEventArgs.Link.LinkData as string);
        }

        #endregion
    }
}
