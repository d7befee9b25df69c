using System;
using System.Diagnostics;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using DorneNor.ImageProvider;

using IxdaLio.ToolBox.PrivateFonts;
using IxdaLio.ToolBox.Utility;

namespace IxdaLio.ToolBox.SplashScreen
{
    /// <summary>
    /// Splash Screen class.
    /// </summary>
    [System.ComponentModel.Description("Splash Screen class.")]
    public class SplashScreen : Form
    {
        /// <summary>
        /// The cancelled flag.
        /// </summary>
        [System.ComponentModel.Description("The cancelled flag.")]
        private bool cancelled = false;

        /// <summary>
        /// The current splash screen for the application.
        /// </summary>
        [System.ComponentModel.Description("The current splash screen for the application.")]
        public static SplashScreen CurrentSplash = null;

        /// <summary>
        /// The message label.
        /// </summary>
        [System.ComponentModel.Description("The version label.")]
        private Label messageLabel;

        /// <summary>
        /// The version label.
        /// </summary>
        [System.ComponentModel.Description("The version label.")]
        private Label versionLabel;

        /// <summary>
        /// Zee singleton image dictionary
        /// </summary>
        [System.ComponentModel.Description("Zee singleton image dictionary")]
        private ImageProvider _imageProvider = ImageProvider.GetInstance;

        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        public SplashScreen()
        {
            // Required designer support
            InitializeComponent();

            // Get the version
            Assembly mainAssembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable, for example under some designer or test hosts, so the version label is
            // hidden.
            if (mainAssembly != null)
            {
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(mainAssembly.Location);
                // The SplashScreenVersion resource has to contain {0} and {1} placeholders, or
                // Format throws or leaves numbers out.
                this.versionLabel.Text = string.Format(ResourceHelper.GetString("SplashScreenVersion"), fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart);
            }
            else
            {
                // The Version property still returns the designer text "Version 1.0", which the
                // Prepare methods then draw into the picture.
                this.versionLabel.Visible = false;
            }

            // Set the default splash image for the application (which also adjusts the viewport)
            this.SplashImage = SplashScreen.DefaultImage;
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        [System.ComponentModel.Description("Required method for Designer support.")]
        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // messageLabel
            // 
            this.messageLabel.BackColor = System.Drawing.Color.Transparent;
            this.messageLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.messageLabel.ForeColor = System.Drawing.Color.Black;
            this.messageLabel.Location = new System.Drawing.Point(10, 290);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(344, 56);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "Loading...";
            this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // versionLabel
            // 
            this.versionLabel.BackColor = System.Drawing.Color.Transparent;
            this.versionLabel.Font = new System.Drawing.Font("Arial Black", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionLabel.ForeColor = System.Drawing.Color.Black;
            this.versionLabel.Location = new System.Drawing.Point(332, 268);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(128, 24);
            this.versionLabel.TabIndex = 1;
            this.versionLabel.Text = "Version 1.0";
            this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SplashScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(423, 311);
            this.ControlBox = false;
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.Name = "SplashScreen";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Handles the Closed event.
        /// </summary>
        /// <param name="e">The event args.</param>
        [System.ComponentModel.Description("Handles the Closed event.")]
        protected override void OnClosed(EventArgs e)
        {
            // Invoke the base method
            base.OnClosed(e);

            // Mark our flag so the caller is aware
            this.cancelled = true;
        }

        /// <summary>
        /// Prepares the splash image.
        /// </summary>
        [System.ComponentModel.Description("Prepares the splash image.")]
        public void PrepareDiagramImage()
        {
            // Get a new copy of the default splash image
            Image splashImage = SplashScreen.DefaultImage;

            // Add the diagram product text
            using (Font productFont = SplashScreen.DefaultProductFont)
            {
                // Add the diagram text
                ImageMergeHelper.MergeProductText(splashImage, productFont, Color.FromArgb(70, 73, 75), "diagram", new RectangleF(302F, 216F, 160F, 40F));

                // Add the version
                using (Font versionFont = new Font(productFont.FontFamily, 7.5F, productFont.Style))
                {
                    // The version is drawn from the label's text before the label is hidden below,
                    // so the picture shows it in place of the label.
                    ImageMergeHelper.MergeProductText(splashImage, versionFont, Color.FromArgb(70, 73, 75), this.Version, new PointF(370F, 260F));
                }

                // Ensure that the system's version if off
                this.VersionVisible = false;
            }

            // Set the diagram splash image for the application
            this.SplashImage = splashImage;
        }

        /// <summary>
        /// Prepares the splash image for a product using the product image base.
        /// </summary>
        /// <param name="baseImage">The choice of base image for the splash image to show.</param>
        /// <param name="productText">The product text collection containing product text descriptors.</param>
        [System.ComponentModel.Description("Prepares the splash image for a product using the product image base.")]
        public void PrepareProductImage(SplashScreenBaseImage baseImage, ProductTextCollection productText)
        {
            // With a null productImage the merge step is skipped, so the opacity and location
            // passed as 0 and Empty have no effect.
            PrepareProductImage(baseImage, productText, null, null, 0F, Point.Empty);
        }

        /// <summary>
        /// Prepares the splash image for a product using the product image base.
        /// </summary>
        /// <param name="splashImage">The choice of splash image as the base for the splash image to show.</param>
        /// <param name="productText">The product text collection containing product text descriptors.</param>
        [System.ComponentModel.Description("Prepares the splash image for a product using the product image base.")]
        public void PrepareProductImage(Image splashImage, ProductTextCollection productText)
        {
            // The caller's image is drawn on directly and then becomes the form's background, so
            // the caller gives up ownership of it.
            PrepareProductImage(splashImage, productText, null, null, 0F, Point.Empty);
        }

        /// <summary>
        /// Prepares the splash image for a product using the product image base.
        /// </summary>
        /// <param name="baseImage">The choice of base image for the splash image to show.</param>
        /// <param name="productText">The product text collection containing product text descriptors.</param>
        /// <param name="productImage">The product image if the base is a non-product image.</param>
        /// <param name="productImageOpacity">The product image opacity.</param>
        /// <param name="productImageLocation">The product image location.</param>
        [System.ComponentModel.Description("Prepares the splash image for a product using the product image base.")]
        public void PrepareProductImage(SplashScreenBaseImage baseImage, ProductTextCollection productText, Image productImage, float productImageOpacity, Point productImageLocation)
        {
            // Determine how to setup the base image
            Image baseProductImage = null;
            // The Diagram base is rejected so that only the product and powered-by backgrounds
            // receive product text.
            switch (baseImage)
            {
                case SplashScreenBaseImage.DiagramImage:
                    // The message text comes from resources, and a missing key gives an Exception
                    // with a null message.
                    throw new Exception(ResourceHelper.GetString("ProductsCannotUseDiagramImage"));
                // Each getter returns a new Bitmap, so drawing on it never changes the embedded
                // resource or another splash.
                case SplashScreenBaseImage.ProductImage:
                    // Get reference to current splash image
                    baseProductImage = SplashScreen.ProductImage;
                    break;
                case SplashScreenBaseImage.PoweredByImage:
                    // Get reference to current splash image
                    baseProductImage = SplashScreen.PoweredByImage;
                    break;
                default:
                    // Reached for an enum value cast from an integer that is not defined.
                    throw new Exception(ResourceHelper.GetString("UnhandledBaseImage"));
            }

            // Invoke the core method
            PrepareProductImage(baseProductImage, productText, productImage, productImageOpacity, productImageLocation);
        }

        /// <summary>
        /// Prepares the splash image for a product using the product image base.
        /// </summary>
        /// <param name="splashImage">The choice of splash image as the base for the splash image to show.</param>
        /// <param name="productText">The product text collection containing product text descriptors.</param>
        /// <param name="productImage">The product image if the base is a non-product image.</param>
        /// <param name="productImageOpacity">The product image opacity.</param>
        /// <param name="productImageLocation">The product image location.</param>
        [System.ComponentModel.Description("Prepares the splash image for a product using the product image base.")]
        public void PrepareProductImage(Image splashImage, ProductTextCollection productText, Image productImage, float productImageOpacity, Point productImageLocation)
        {
            // Add the product image to the base image
            if (productImage != null)
            {
                // The product image is drawn first so that the product text lands on top of it.
                ImageMergeHelper.MergeProductImage(splashImage, productImage, productImageOpacity, productImageLocation);
            }

            // Add the product name to the base image
            using (Font productFont = SplashScreen.DefaultProductFont)
            {
                // Iterate the collection
                foreach (ProductTextDescriptor productTextDescriptor in productText)
                {
                    // Create a new font
                    using (Font newFont = new Font(productFont.FontFamily, productTextDescriptor.TextEmSize, productFont.Style))
                    {
                        // Determine whether to use the location or the bounds
                        if (productTextDescriptor.UseLocation)
                        {
                            // Add the text to the image
                            ImageMergeHelper.MergeProductText(splashImage, newFont, productTextDescriptor.TextColor, productTextDescriptor.Text, productTextDescriptor.TextLocation);
                        }
                        else
                        {
                            // Add the text to the image
                            ImageMergeHelper.MergeProductText(splashImage, newFont, productTextDescriptor.TextColor, productTextDescriptor.Text, productTextDescriptor.TextBounds, productTextDescriptor.TextAlignment);
                        }
                    }
                }

                // Add the version to the base image
                using (Font versionFont = new Font(productFont.FontFamily, 6.5F, productFont.Style))
                {
                    // This draws the label's current text, so Version must be set before this call
                    // if the caller wants it changed.
                    ImageMergeHelper.MergeProductText(splashImage, versionFont, Color.FromArgb(70, 73, 144), this.Version, new PointF(382F, 316F));
                }

                // Ensure that the system's version if off
                this.VersionVisible = false;
            }

            // Set the product splash image for the application
            this.SplashImage = splashImage;
        }

        /// <summary>
        /// Prepares the splash image for a product using the product image base.
        /// </summary>
        /// <param name="baseImage">The choice of base image for the splash image to show.</param>
        /// <param name="productText">The product text collection containing product text descriptors.</param>
        /// <param name="productImageType">The product image type root.</param>
        /// <param name="productImageResourceName">The product image resource name.</param>
        /// <param name="productImageOpacity">The product image opacity.</param>
        /// <param name="productImageLocation">The product image location.</param>
        [System.ComponentModel.Description("Prepares the splash image for a product using the product image base.")]
        public void PrepareProductImage(SplashScreenBaseImage baseImage, ProductTextCollection productText, Type productImageType, string productImageResourceName, float productImageOpacity, Point productImageLocation)
        {
            // Determine how to setup the base image
            Image baseProductImage = null;
            // This switch has the same rules as the overload that takes an Image.
            switch (baseImage)
            {
                case SplashScreenBaseImage.DiagramImage:
                    throw new Exception(ResourceHelper.GetString("ProductsCannotUseDiagramImage"));
                case SplashScreenBaseImage.ProductImage:
                    // Get reference to current splash image
                    baseProductImage = SplashScreen.ProductImage;
                    break;
                case SplashScreenBaseImage.PoweredByImage:
                    // Get reference to current splash image
                    baseProductImage = SplashScreen.PoweredByImage;
                    break;
                default:
                    throw new Exception(ResourceHelper.GetString("UnhandledBaseImage"));
            }

            // Determine whether to use the product image
            if (productImageType != null)
            {
                // The type here only acts as a flag: the image comes from the shared provider by
                // name, not from the type's assembly. It is not disposed because the provider
                // hands it out.
                PrepareProductImage(baseProductImage, productText, (Image)_imageProvider.GetImage(productImageResourceName), productImageOpacity, productImageLocation);
            }
            else
            {
                // Passing a null image skips the merge, so the opacity and location are not used
                // here.
                PrepareProductImage(baseProductImage, productText, null, productImageOpacity, productImageLocation);
            }
        }

        /// <summary>
        /// Prepares the splash image for a product using the product image base.
        /// </summary>
        /// <param name="splashImage">The choice of splash image as the base for the splash image to show.</param>
        /// <param name="productText">The product text collection containing product text descriptors.</param>
        /// <param name="productImageType">The product image type root.</param>
        /// <param name="productImageResourceName">The product image resource name.</param>
        /// <param name="productImageOpacity">The product image opacity.</param>
        /// <param name="productImageLocation">The product image location.</param>
        [System.ComponentModel.Description("Prepares the splash image for a product using the product image base.")]
        public void PrepareProductImage(Image splashImage, ProductTextCollection productText, Type productImageType, string productImageResourceName, float productImageOpacity, Point productImageLocation)
        {
            // Determine whether to use the product image
            if (productImageType != null)
            {
                // This overload loads from the type's manifest resources, not from the image
                // provider, and disposes the image once it has been drawn.
                using (Image productImage = new Bitmap(productImageType, productImageResourceName))
                {
                    PrepareProductImage(splashImage, productText, productImage, productImageOpacity, productImageLocation);
                }
            }
            else
            {
                // With no type the resource name is not used.
                PrepareProductImage(splashImage, productText, null, productImageOpacity, productImageLocation);
            }
        }

        /// <summary>
        /// Prepares the splash image for a diagram tool.
        /// </summary>
        /// <param name="toolName">The name of the tool to use for the splash screen message.</param>
        /// <param name="toolNameLocation">The location to place the message into the splash screen image.</param>
        [System.ComponentModel.Description("Prepares the splash image for a diagram tool.")]
        public void PrepareToolImage(string toolName, PointF toolNameLocation)
        {
            // With a null type the tool image is skipped and only the name and version are drawn.
            PrepareToolImage(toolName, toolNameLocation, null, null);
        }

        /// <summary>
        /// Prepares the splash image for a diagram tool.
        /// </summary>
        /// <param name="toolName">The name of the tool to use for the splash screen message.</param>
        /// <param name="toolNameLocation">The location to place the message into the splash screen image.</param>
        /// <param name="toolImageType">The type to use for locating the correct assembly for the tool image located in the resource.</param>
        /// <param name="toolImageResourceName">The name of the resource to use for the tool representative image.</param>
        [System.ComponentModel.Description("Prepares the splash image for a diagram tool.")]
        public void PrepareToolImage(string toolName, PointF toolNameLocation, Type toolImageType, string toolImageResourceName)
        {
            // Get a new copy of the default splash image
            Image splashImage = SplashScreen.DefaultImage;

            // Add the tool image
            if (toolImageType != null)
            {
                // The tool image is drawn at 30% alpha and at its own pixel size, with its
                // top-left corner at 368,220.
                ImageMergeHelper.MergeProductImage(splashImage, toolImageType, toolImageResourceName, 0.3F, new Point(368, 220));
            }

            // Add the tool message
            using (Font productFont = SplashScreen.DefaultProductFont)
            {
                // Add the tool name
                ImageMergeHelper.MergeProductText(splashImage, productFont, Color.FromArgb(70, 73, 75), toolName, toolNameLocation);

                // Add the version
                using (Font versionFont = new Font(productFont.FontFamily, 6.5F, productFont.Style))
                {
                    // The tool version goes at 374,264 in 6.5pt, while the product layout uses
                    // 382,316.
                    ImageMergeHelper.MergeProductText(splashImage, versionFont, Color.FromArgb(70, 73, 75), this.Version, new PointF(374F, 264F));
                }

                // Ensure that the system's version if off
                this.VersionVisible = false;
            }

            // Set the tool splash image for the application
            this.SplashImage = splashImage;
        }

        /// <summary>
        /// The cancelled flag to see if the window was cancelled.
        /// </summary>
        [System.ComponentModel.Description("The cancelled flag to see if the window was cancelled.")]
        public bool Cancelled
        {
            // This becomes true once the form has closed for any reason, including a normal Close,
            // not only when the user cancels.
            get { return this.cancelled; }
        }

        /// <summary>
        /// The default image for the Diagram splash screen.
        /// </summary>
        [System.ComponentModel.Description("The default image for the Diagram splash screen.")]
        public static Image DefaultImage
        {
            // A new Bitmap is returned on every call, so callers can draw on it and own it and
            // must dispose it; a wrong resource name throws ArgumentException.
            get { return new Bitmap(typeof(SplashScreen), @"Images.DefaultImage.png"); }
        }

        /// <summary>
        /// The default product font for the Diagram splash screen.
        /// </summary>
        [System.ComponentModel.Description("The default product font for the Diagram splash screen.")]
        public static Font DefaultProductFont
        {
            // Callers dispose the returned font, so each call has to return a separate Font
            // instance.
            get { return PrivateFonts.PrivateFonts.GetFont(PrivateFont.SplashProductTitle, 13.5F, FontStyle.Italic); }
        }

        /// <summary>
        /// The message label text.
        /// </summary>
        [System.ComponentModel.Description("The message label text.")]
        public string Message
        {
            // Refresh and DoEvents repaint the label right away, because the UI thread is busy
            // loading and would not process paint messages otherwise.
            set
            {
                this.messageLabel.Text = value;
                this.messageLabel.Refresh();
                // DoEvents also handles input, so a click or close message can run during this
                // setter.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The message label color.
        /// </summary>
        [System.ComponentModel.Description("The message label location.")]
        public Color MessageColor
        {
            // The whole form is refreshed so the label is drawn again over the background image.
            set
            {
                this.messageLabel.ForeColor = value;
                this.Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The message label location.
        /// </summary>
        [System.ComponentModel.Description("The message label location.")]
        public Point MessageLocation
        {
            set
            {
                this.messageLabel.Location = value;
                this.Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The powered-by image for the Diagram splash screen.
        /// </summary>
        [System.ComponentModel.Description("The powered-by image for the Diagram splash screen.")]
        public static Image PoweredByImage
        {
            // A new Bitmap is returned on every call, and the caller owns it.
            get { return new Bitmap(typeof(SplashScreen), @"Images.PoweredByImage.png"); }
        }

        /// <summary>
        /// The product image for the Diagram splash screen.
        /// </summary>
        [System.ComponentModel.Description("The product image for the Diagram splash screen.")]
        public static Image ProductImage
        {
            // A new Bitmap is returned on every call, and the caller owns it.
            get { return new Bitmap(typeof(SplashScreen), @"Images.ProductImage.png"); }
        }

        /// <summary>
        /// The splash image for the splash screen window.
        /// </summary>
        [System.ComponentModel.Description("The splash image for the splash screen window.")]
        public Image SplashImage
        {
            // The previous background image is neither disposed nor tracked; the form only holds a
            // reference to the new one.
            set
            {
                // Set the background image
                this.BackgroundImage = value;

                // Determine the size to use from the background image, or provide a default
                Size imageSize = Size.Empty;
                // A null image leaves no background and falls back to the fixed 502x358 size.
                if (this.BackgroundImage != null)
                {
                    imageSize = this.BackgroundImage.Size;
                }
                else
                {
                    // These numbers are the client size used when no image is given.
                    imageSize = new Size(502, 358);
                }

                // Set the client size to match the back image, but don't allow the form to resize itself
                this.AutoScaleMode = AutoScaleMode.None;
                // AutoScaleMode is turned off first so that DPI scaling does not resize the form
                // away from the image's pixel size.
                this.ClientSize = imageSize;

                // Center the screen to the display
                this.CenterToScreen();
            }
        }

        /// <summary>
        /// The version label text.
        /// </summary>
        [System.ComponentModel.Description("The version label text.")]
        public string Version
        {
            // The Prepare methods draw this text into the image, so the label text is also the
            // source of the drawn version.
            get { return this.versionLabel.Text; }
            set
            {
                // Setting the text after a Prepare call does not update the version already drawn
                // into the image.
                this.versionLabel.Text = value;
                this.versionLabel.Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The version label color.
        /// </summary>
        [System.ComponentModel.Description("The version label location.")]
        public Color VersionColor
        {
            set
            {
                this.versionLabel.ForeColor = value;
                this.Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The version label location.
        /// </summary>
        [System.ComponentModel.Description("The version label location.")]
        public Point VersionLocation
        {
            set
            {
                this.versionLabel.Location = value;
                this.Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The version label visibility.
        /// </summary>
        [System.ComponentModel.Description("The version label location.")]
        public bool VersionVisible
        {
            set
            {
                // The Prepare methods hide the label because the version is already drawn into the
                // picture, so showing it again would show the version twice.
                this.versionLabel.Visible = value;
                this.Refresh();
                Application.DoEvents();
            }
        }
    }
}
