/*
 * Runs a borderless WinForms splash window whose background is a bitmap built from embedded
 * images, with product text, a version string and an optional product or tool image drawn onto it.
 * The constructor fills the version label from the entry assembly's file version and shows the
 * default image. Each Prepare method takes or picks a base bitmap and draws onto it with
 * ImageMergeHelper, using fonts derived from DefaultProductFont. It then hides the version label,
 * since the version is now part of the picture, and assigns SplashImage, which resizes and centres
 * the form. Label setters refresh and pump messages so updates appear while loading runs on the UI
 * thread, and closing sets Cancelled.
 */
namespace IxdaLio.ToolBox.SplashScreen
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Reflection;
	using System.Diagnostics;
	using PrivateFonts;
	using Utility;

    [Description("Splash Screen class.")]
	public class SplashScreen : Form
	{
		#region Construction and Finalization

		[Description("Constructor.")]
		public SplashScreen()
		{
			InitializeComponent();

			// See if we have an entry assembly.
			Assembly assembly = Assembly.GetEntryAssembly();

			if (assembly != null)
			{
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
				versionLabel.Text = String.Format(ResourceHelper.GetString("SplashScreenVersion"), versionInfo.FileMajorPart, versionInfo.FileMinorPart);
			}
			else
			{
				// With no entry assembly there is no file version to read, so the label is hidden
				// rather than left showing "Version 1.0".
				versionLabel.Visible = false;
			}

			// The default image.
			SplashImage = DefaultImage;
		}
		#endregion

		#region Methods

        #region Event Handlers
        [Description("Handles the Closed event.")]
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			// Lets loading code poll Cancelled and stop once the window has closed.
			cancelled = true;
		}
		#endregion

		#region Loading

		[Description("Prepares the splash image.")]
		public void PrepareDiagramImage()
		{
			Image splashImage = DefaultImage;

			using (Font defaultProductFont = DefaultProductFont)
			{
				// DefaultImage returns a new bitmap on every call, so text is drawn onto a fresh
				// copy and repeated calls do not stack text. Coordinates and sizes match the base
				// image's layout.
				ImageMergeHelper.MergeProductText(
					splashImage, defaultProductFont, Color.FromArgb(70, 73, 75), "diagram", new RectangleF(302, 216, 160, 40));

				using (Font versionTextFont = 
                         new Font(defaultProductFont.FontFamily,
                                  7.5f,
                                  defaultProductFont.Style))
				{
					// Version is the version label's text, so the drawn string is whatever the
					// constructor or a later Version assignment put there.
					ImageMergeHelper.MergeProductText(
						splashImage, versionTextFont, Color.FromArgb(70, 73, 75), Version, new PointF(370, 260));
				}

				// Hide the default version label.
				VersionVisible = false;
			}

			// Set the splash image.
			SplashImage = splashImage;
		}

		[Description("Prepares the splash image for a product using the product image base.")]
		public void PrepareProductImage(
			SplashScreenBaseImage baseImage,
			ProductTextCollection productText)
		{
			// Six arguments with two nulls bind to the Type and resource-name overload; the null
			// type means no product image is added.
			PrepareProductImage(baseImage, productText, null, null, 0, Point.Empty);
		}

		[Description("Prepares the splash image for a product using the product image base.")]
		public void PrepareProductImage(
			Image splashImage,
			ProductTextCollection productText)
		{
			// Binds to the Image-based Type overload; the null type skips loading a product image.
			PrepareProductImage(splashImage, productText, null, null, 0, Point.Empty);
		}

		[Description("Prepares the splash image for a product using the product image base.")]
		public void PrepareProductImage(
			SplashScreenBaseImage baseImage,
			ProductTextCollection productText,
			Image productImage,
			float productImageOpacity,
			Point productImageLocation)
		{
			Image splashImage = null;

			// Only ProductImage and PoweredByImage are accepted as product bases; DiagramImage or
			// any other enum value throws. Each getter returns a new bitmap, so the drawing never
			// touches a shared copy.
			switch (baseImage)
			{
				case SplashScreenBaseImage.DiagramImage:
					throw new Exception(
						ResourceHelper.GetString("ProductsCannotUseDiagramImage"));
				case SplashScreenBaseImage.ProductImage:
					splashImage = ProductImage;
					break;
				case SplashScreenBaseImage.PoweredByImage:
					splashImage = PoweredByImage;
					break;
				default:
					throw new Exception(
						ResourceHelper.GetString("UnhandledBaseImage"));
			}

			PrepareProductImage(
				splashImage, 
				productText,
				productImage,
				productImageOpacity,
				productImageLocation);
		}

		[Description("Prepares the splash image for a product using the product image base.")]
		public void PrepareProductImage(
			Image splashImage,
			ProductTextCollection productText,
			Image productImage,
			float productImageOpacity,
			Point productImageLocation)
		{
			// With a null productImage, the opacity and location arguments are ignored and only
			// text is drawn.
			if (productImage != null)
			{
				// Merge the image into the base image.
				ImageMergeHelper.MergeProductImage(
					splashImage, productImage, productImageOpacity, productImageLocation);
			}

			using (Font baseFont = DefaultProductFont)
			{
				// Descriptors are drawn in collection order, so where they overlap, later text
				// covers earlier text; an empty collection leaves only the version string.
				foreach (ProductTextDescriptor descriptor in productText)
				{
					// Family and style come from the base font; only the size varies per
					// descriptor.
					using (Font font = new Font(baseFont.FontFamily, descriptor.TextEmSize, baseFont.Style))
					{
						// UseLocation selects a single draw point; otherwise the text is fitted
						// into TextBounds with TextAlignment.
						if (descriptor.UseLocation)
						{
							// Merge the text into the base image.
							ImageMergeHelper.MergeProductText(
								splashImage, 
								font, 
								descriptor.TextColor, 
								descriptor.Text, 
								descriptor.TextLocation);
						}
						else
						{
							// Merge the text into the base image.
							ImageMergeHelper.MergeProductText(
								splashImage, 
								font, 
								descriptor.TextColor, 
								descriptor.Text, 
								descriptor.TextBounds, 
								descriptor.TextAlignment);
						}
					} // using (Font font....
				} // foreach (ProductTextDescriptor...

				// The product layout draws the version smaller (6.5) at its own fixed point and
				// colour, unlike the diagram layout's 7.5 at (370, 260).
				using (Font versionTextFont = 
						 new Font(baseFont.FontFamily,
						 6.5f,
						 baseFont.Style))
				{
					ImageMergeHelper.MergeProductText(
						splashImage, versionTextFont, Color.FromArgb(70, 73, 144), Version, new PointF(382, 316));
				}

				// Hide the default version label.
				VersionVisible = false;
			}

			// The passed image is drawn on in place and becomes the form background, so the caller
			// must not dispose it while the form shows it.
			SplashImage = splashImage;
		}

		[Description("Prepares the splash image for a product using the product image base.")]
		public void PrepareProductImage(
			SplashScreenBaseImage baseImage,
			ProductTextCollection productText,
			Type productImageType,
			string productImageResourceName,
			float productImageOpacity,
			Point productImageLocation)
		{
			Image splashImage = null;

			switch (baseImage)
			{
				case SplashScreenBaseImage.DiagramImage:
					throw new Exception(
						ResourceHelper.GetString("ProductsCannotUseDiagramImage"));
				case SplashScreenBaseImage.ProductImage:
					splashImage = ProductImage;
					break;
				case SplashScreenBaseImage.PoweredByImage:
					splashImage = PoweredByImage;
					break;
				default:
					throw new Exception(
						ResourceHelper.GetString("UnhandledBaseImage"));
			}

			// productImageType only decides whether an image is used; the image itself comes from
			// _imageProvider by resource name.
			if (productImageType != null)
			{
				// The image comes from the shared provider by resource name, not from
				// productImageType's assembly as in the Image-based overload.
				PrepareProductImage(
					splashImage, 
					productText,
					_imageProvider.GetImage(productImageResourceName),
					productImageOpacity,
					productImageLocation);
			}
			else
			{
				PrepareProductImage(
					splashImage, 
					productText,
					null,
					productImageOpacity,
					productImageLocation);
			}
		}

		[Description("Prepares the splash image for a product using the product image base.")]
		public void PrepareProductImage(
			Image splashImage,
			ProductTextCollection productText,
			Type productImageType,
			string productImageResourceName,
			float productImageOpacity,
			Point productImageLocation)
		{
			if (productImageType != null)
			{
				// Load the image from the resources.
				using (Image productImage = new Bitmap(productImageType, productImageResourceName))
				{
					PrepareProductImage(
						splashImage, 
						productText,
						productImage,
						productImageOpacity,
						productImageLocation);
				}
			}
			else
			{
				PrepareProductImage(
					splashImage, 
					productText,
					null,
					productImageOpacity,
					productImageLocation);
			}
		}
		#endregion

		#region Tools

		[Description("Prepares the splash image for a diagram tool.")]
		public void PrepareToolImage(
			string toolName,
			PointF toolNameLocation)
		{
			// Forwards with a null type, so only the tool name and version are drawn.
			PrepareToolImage(
				toolName, 
				toolNameLocation,
				null,
				null);
		}

		[Description("Prepares the splash image for a diagram tool.")]
		public void PrepareToolImage(
			string toolName,
			PointF toolNameLocation,
			Type toolImageType,
            string toolImageResourceName)
		{
			// A fresh copy of the default bitmap, so earlier Prepare calls leave no text behind.
			Image splashImage = DefaultImage;

			// The tool image is placed with fixed values (0.3f and point 368, 220), not
			// caller-supplied ones.
			if (toolImageType != null)
			{
				// Merge the image into the base image.
				ImageMergeHelper.MergeProductImage(
					splashImage, toolImageType, toolImageResourceName, 0.3f, new Point(368, 220));
			}

			using (Font defaultProductFont = DefaultProductFont)
			{
				// The tool name uses the full 13.5-point product font at the caller's location;
				// only the version text is scaled down.
				ImageMergeHelper.MergeProductText(
					splashImage, defaultProductFont, Color.FromArgb(70, 73, 75), toolName, toolNameLocation);

				using (Font versionTextFont = 
						 new Font(defaultProductFont.FontFamily,
						 6.5f,
						 defaultProductFont.Style))
				{
					ImageMergeHelper.MergeProductText(
						splashImage, versionTextFont, Color.FromArgb(70, 73, 75), Version, new PointF(374, 264));
				}

				// Hide the default version label.
				VersionVisible = false;
			}

			SplashImage = splashImage;
		}
		#endregion

		#endregion

		#region Properties

		[Description("The cancelled flag to see if the window was cancelled.")]
		public bool Cancelled
		{
			// Becomes true only in OnClosed and is never reset.
			get
			{
				return cancelled;
			}
		}

		[Description("The default image for the Diagram splash screen.")]
		public static Image DefaultImage
		{
			get
			{
				// Bitmap(Type, string) resolves the resource name relative to SplashScreen's
				// namespace. Each call allocates a new bitmap that the caller owns.
				return new Bitmap(typeof(SplashScreen), "Images.DefaultImage.png");
			}
		}

		[Description("The default product font for the Diagram splash screen.")]
		public static Font DefaultProductFont
		{
			get
			{
				// Returns a new Font each call; the caller owns it and must dispose it.
				return 
					IxdaLio.ToolBox.PrivateFonts.PrivateFonts.GetFont(
					IxdaLio.ToolBox.PrivateFonts.PrivateFont.SplashProductTitle,
					13.5f, 
					FontStyle.Italic);
			}
		}

		[Description("The message label text.")]
        public string Message
		{
			set
			{
				// Refresh plus DoEvents repaint the label while the UI thread is busy loading.
				// DoEvents also runs other queued messages here, including input and close
				// requests.
				messageLabel.Text = value;
				messageLabel.Refresh();
				Application.DoEvents();
			}
		}

		[Description("The message label location.")]
		public Color MessageColor
		{
			set
			{
				messageLabel.ForeColor = value;
				this.Refresh();
				Application.DoEvents();
			}
		}

		[Description("The message label location.")]
		public Point MessageLocation
		{
			set
			{
				messageLabel.Location = value;
				this.Refresh();
				Application.DoEvents();
			}
		}

		[Description("The powered-by image for the Diagram splash screen.")]
		public static Image PoweredByImage
		{
			get
			{
				return new Bitmap(typeof(SplashScreen), "Images.PoweredByImage.png");
			}
		}

		[Description("The product image for the Diagram splash screen.")]
		public static Image ProductImage
		{
			get
			{
				return new Bitmap(typeof(SplashScreen), "Images.ProductImage.png");
			}
		}

		[Description("The splash image for the splash screen window.")]
		public Image SplashImage
		{
			set
			{
				this.BackgroundImage = value;
				// Fallback example: assigning null leaves the form at a 502 x 358 client area.
				Size splashSize = Size.Empty;

				if (this.BackgroundImage != null)
				{
					// Get the image size so we can resize
					// the window to that size.
					splashSize = this.BackgroundImage.Size;
				}
				else
				{
					// Fallback size when no image is set.
					splashSize = new Size(502, 358);
				}

				// Auto scaling is switched off before resizing so the client area matches the
				// image's pixel size exactly.
				this.AutoScaleMode = AutoScaleMode.None;
				this.ClientSize = splashSize;
				// Centres only after the size is final.
				this.CenterToScreen();
			}
		}

		[Description("The version label text.")]
        public string Version
		{
			get
			{
				// Returns the label text even when the label is hidden, which is how the Prepare
				// methods draw the version into the image.
				return versionLabel.Text;
			}
			set
			{
				versionLabel.Text = value;
				versionLabel.Refresh();
				Application.DoEvents();
			}
		}

		[Description("The version label location.")]
		public Color VersionColor
		{
			set
			{
				versionLabel.ForeColor = value;
				this.Refresh();
				Application.DoEvents();
			}
		}

		[Description("The version label location.")]
		public Point VersionLocation
		{
			set
			{
				versionLabel.Location = value;
				this.Refresh();
				Application.DoEvents();
			}
		}

        [Description("The version label location.")]
        public bool VersionVisible
        {
            set
            {
                // The Prepare methods set this to false after drawing the version into the image,
                // so the label text is not shown twice.
                versionLabel.Visible = value;
                this.Refresh();
                Application.DoEvents();
            }
        }

		#endregion

		#region Data Members

		[Description("The cancelled flag.")]
		private bool cancelled = false;

		[Description("The current splash screen for the application.")]
		public static SplashScreen CurrentSplash;

		[Description("The version label.")]
		private Label messageLabel;

		[Description("The version label.")]
		private Label versionLabel;

		#endregion

		#region Component Designer generated code
		
		/// <summary>
		/// Positions the two labels for the 424 x 311 design size; the constructor's SplashImage
		/// assignment then replaces that size with the image's own size.
		/// </summary>
		[Description("Required method for Designer support.")]
		private void InitializeComponent()
		{
            this.messageLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // messageLabel
            // 
            this.messageLabel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.messageLabel.BackColor = System.Drawing.Color.Transparent;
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
            this.versionLabel.ForeColor = System.Drawing.Color.Black;
            this.versionLabel.Font = new System.Drawing.Font("Arial Black", 11.25F,
                   System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
           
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
            this.ClientSize = new System.Drawing.Size(424, 311);
            this.ControlBox = false;
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);            
		}
		#endregion

		#region Data Members

		/// <summary>
		/// Fetched once per form instance when the form is constructed; only the Type-based
		/// overload that takes a SplashScreenBaseImage reads it.
		/// </summary>
		[Description("Zee singleton image dictionary")]
		DorneNor.ImageProvider.ImageProvider _imageProvider = 
			DorneNor.ImageProvider.ImageProvider.GetInstance;

        #endregion  
    }
}
