/*
 * Lets a user pick an opacity between 0 and 1, in steps of one hundredth, with a track bar, and
 * shows a live preview of that opacity. The Value property is the track bar position divided by
 * 100. A track bar change, a resize, a new Value or a new preview image each rebuild the preview
 * through UpdatePreview. UpdatePreview either draws the supplied preview image, scaled to fit and
 * with its alpha scaled by Value, or draws a black rectangle of that alpha. It then shows the
 * number in a read-only text box. The control owns and swaps the bitmaps it generates, but it only
 * holds a reference to the supplied preview image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;

namespace IxdaLio.ToolBox.OpacityPicker
{
    /// <summary>
    /// Summary description for OpacityEditor.
    /// </summary>
    public class DesignOpacityEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public DesignOpacityEditor(IWindowsFormsEditorService editorService)
		{
            // ---------------------------------
            // Set the editor service.
            // ---------------------------------
            this.editorService = editorService;

			// -------------------------------------
			// Initialize the components.
			// -------------------------------------
			InitializeComponent();

            // -------------------------------------
            // Set the default conditions.
            // -------------------------------------
            Value = 1;
		}

        /// <summary>
        /// Handles the ValueChanged for the alpha track bar control.
        /// </summary>
        [Description("Handles the ValueChanged for the alpha track bar control.")]
        private void alphaTrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            // --------------------------
            // Update the preview.
            // --------------------------
            this.UpdatePreview();
        }

        /// <summary>
        /// Handles the Resize event for this control.
        /// </summary>
        [Description("Handles the Resize event for this control.")]
        protected override void OnResize(System.EventArgs e)
        {
            // --------------------------------
            // Call the base class OnResize.
            // --------------------------------
            base.OnResize (e);

            // ----------------------------
            // Update the preview.
            // ----------------------------
            this.UpdatePreview();
        }

        /// <summary>
        /// Updates the preview picture box for the new alpha value.
        /// </summary>
        [Description("Updates the preview picture box for the new alpha value.")]
        private void UpdatePreview()
        {
            // -------------------------------------
            // Create the preview image.
            // -------------------------------------
            Bitmap    image = new Bitmap(pictureBox.Width, pictureBox.Height, PixelFormat.Format32bppArgb);
            // A new bitmap is built on every call and cleared to light gray, so the transparency
            // of what is drawn next shows against a known background.
            Graphics  graph = Graphics.FromImage(image);
            graph.Clear(Color.LightGray);

            // ---------------------------------
            // Create the preview image.
            // ---------------------------------
            if(previewImage != null)
            {
                // -------------------------
                // Scaling image.
                // -------------------------
                ColorMatrix  matrix     = new ColorMatrix();
                // A new ColorMatrix starts as the identity, and Matrix33 multiplies each pixel's
                // alpha, so 0.5 draws the image at half its own opacity.
                matrix.Matrix33         = Value;

                ImageAttributes attr    = new ImageAttributes();
                attr.SetColorMatrix(matrix);

                // Start from the box size and shrink only when the image is larger. Smaller images
                // keep their native size.
                int w = pictureBox.Width;
                int h = pictureBox.Height;
                if(previewImage.Width > w)
                {
                    // Example with a 152x152 box and a 300x200 image: r1 is about 1.974 and r2
                    // about 1.316, so r1 wins, giving w 152 and h (int)(101.3+0.5) = 101.
                    if(previewImage.Height > h)
                    {
                        float r1 = ((float)previewImage.Width / (float)w);
                        float r2 = ((float)previewImage.Height / (float)h);

                        // -----------------------------------------------------------
                        // Check to see which is greater. Scale using the
                        // greater of the two to fill the area since the preview
                        // image is square.
                        // -----------------------------------------------------------
                        if(r1 > r2)
                        {
                            // Adding 0.5 before the int cast rounds to the nearest pixel instead
                            // of truncating.
                            w = (int)(((float)previewImage.Width / r1) + 0.5);
                            h = (int)(((float)previewImage.Height / r1) + 0.5);
                        }
                        else
                        {
                            w = (int)(((float)previewImage.Width / r2) + 0.5);
                            h = (int)(((float)previewImage.Height / r2) + 0.5);
                        }
                    }
                    else
                    {
                        // Only the width overflows. For example, 304x100 in a 152 box gives r 2,
                        // so the result is 152x50.
                        float r = ((float)previewImage.Width / (float)w);
                        w = (int)(((float)previewImage.Width / r) + 0.5);
                        h = (int)(((float)previewImage.Height / r) + 0.5);
                    }
                }
                else if(previewImage.Height > h)
                {
                    // Only the height overflows. For example, 100x304 gives r 2, so the result is
                    // 50x152.
                    float r = ((float)previewImage.Height / (float)h);
                    w = (int)(((float)previewImage.Width / r) + 0.5);
                    h = (int)(((float)previewImage.Height / r) + 0.5);
                }
                else
                {
                    w = previewImage.Width;
                    h = previewImage.Height;
                }
                // Centers the drawn image. With the 152x101 example, x is 0 and y is (152-101)/2 =
                // 25.
                int x = (pictureBox.Width - w)  / 2;
                int y = (pictureBox.Height - h) / 2;

                // The source rectangle covers the whole preview image, and attr applies the alpha
                // scaling while it is drawn into the destination rectangle.
                graph.DrawImage
                (
                    previewImage,
                    new Rectangle(x, y, w, h),
                    0,
                    0,
                    previewImage.Width,
                    previewImage.Height,
                    GraphicsUnit.Pixel,
                    attr
                );
                attr.Dispose();
            }
            // -----------------------------------------
            // Make a preview rectangle.
            // -----------------------------------------
            else
            {
                // Value is scaled to a 0–255 alpha and truncated, so 0.5 gives 127 and 1 gives
                // 255.
                Brush  brush = new SolidBrush(Color.FromArgb((int)(Value * 255), Color.Black));
                // Boxes of at least 15 pixels keep a 5-pixel light-gray margin on each side.
                // Smaller boxes are filled completely so the swatch stays visible.
                if(pictureBox.Width >= 15 && pictureBox.Height >= 15)
                {
                    graph.FillRectangle(brush, 5, 5, pictureBox.Width - 10, pictureBox.Height - 10);
                }
                else 
                {
                    graph.FillRectangle(brush, 0, 0, pictureBox.Width, pictureBox.Height);
                }

                brush.Dispose();
            }
            graph.Dispose();

            // ------------------------
            // Set the image.
            // ------------------------
            Image old = pictureBox.Image;
            // The new bitmap is assigned before the old one is disposed, so the picture box never
            // holds a disposed image.
            pictureBox.Image = image;

            if(old != null)
            {
                old.Dispose();
            }

            // ------------------------
            // Update the text box.
            // ------------------------
            textBox.Text = Value.ToString();
        }
        #region Properties

        /// <summary>
        /// The preview image for the preview picture box.
        /// </summary>
        [Description("The preview image for the preview picture box.")]
        public Image PreviewImage
        {
            // The stored image is never disposed by this control.
            get { return previewImage; }
            set
            {
                // The reference is stored as given, and the preview is redrawn at once. Null
                // switches the preview to the plain rectangle.
                previewImage = value;
                this.UpdatePreview();
            }
        }

        /// <summary>
        /// The current value for the editor.
        /// </summary>
        [Description("The current value for the editor.")]
        public float Value
        {
            // The track bar runs from 0 to 100 with ticks every 10, so Value ranges from 0.00 to
            // 1.00.
            get { return ((float)(alphaTrackBar.Value) / 100.0f); }
            set
            {
                // The value is truncated when scaled, so 0.555 becomes 55. A result outside 0–100
                // is rejected by the TrackBar with an exception. A changed position also raises
                // ValueChanged, and the explicit redraw covers the case where the position is
                // unchanged.
                alphaTrackBar.Value = (int)(value * 100);
                this.UpdatePreview();
            }
        }
        #endregion
        #region IDisposable implementation

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        [Description("Cleans up any resources being used.")]
		protected override void Dispose( bool disposing )
		{
			// The try/finally makes sure base.Dispose still runs if releasing the preview bitmap
			// or the components throws.
			try
			{
				if(disposing)
				{
                    // The picture box image is the bitmap created by UpdatePreview, so it is
                    // released here. The caller's preview image is left alone.
                    if(pictureBox != null && pictureBox.Image != null)
                    {
                        Image image = pictureBox.Image;
                        // The image is detached first so the picture box holds no reference to a
                        // disposed image.
                        pictureBox.Image = null;

                        image.Dispose();
                    }
                    if( components != null )
                    {
                        components.Dispose();
                        components = null;
                    }
				}
			}
			finally
			{
				base.Dispose( disposing );
			}
		}
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        [Description("Required method for Designer support.")]
        private void InitializeComponent()
        {
            this.alphaTrackBar = new System.Windows.Forms.TrackBar();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.textBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.alphaTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // alphaTrackBar
            // 
            this.alphaTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.alphaTrackBar.LargeChange = 10;
            this.alphaTrackBar.Location = new System.Drawing.Point(0, 0);
            this.alphaTrackBar.Maximum = 100;
            this.alphaTrackBar.Name = "alphaTrackBar";
            this.alphaTrackBar.Size = new System.Drawing.Size(152, 45);
            this.alphaTrackBar.TabIndex = 4;
            this.alphaTrackBar.TickFrequency = 10;
            this.alphaTrackBar.ValueChanged += new System.EventHandler(this.alphaTrackBar_ValueChanged);
            // 
            // pictureBox
            // 
            this.pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox.Location = new System.Drawing.Point(0, 64);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(152, 152);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox.TabIndex = 5;
            this.pictureBox.TabStop = false;
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.BackColor = System.Drawing.SystemColors.Control;
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox.Location = new System.Drawing.Point(8, 48);
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.Size = new System.Drawing.Size(136, 13);
            this.textBox.TabIndex = 6;
            this.textBox.Text = "textBox";
            this.textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // DesignOpacityEditor
            // 
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.alphaTrackBar);
            this.Name = "DesignOpacityEditor";
            this.Size = new System.Drawing.Size(152, 216);
            ((System.ComponentModel.ISupportInitialize)(this.alphaTrackBar)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion
        #region Instance variables.

        /// <summary>
        /// The editor service for this control.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        /// <summary>
        /// The image for the preview picture box.
        /// </summary>
        private Image previewImage;
        #endregion
        
        #region Controls

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        
        /// <summary>
        /// The preview picture box.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox;

        /// <summary>
        /// The track bar alpha control.
        /// </summary>
        private System.Windows.Forms.TrackBar alphaTrackBar;
        
        /// <summary>
        /// The text box for the value.
        /// </summary>
        private System.Windows.Forms.TextBox textBox;
        #endregion
    }
}
