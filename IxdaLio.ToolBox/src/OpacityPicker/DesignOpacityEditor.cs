using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxdaLio.ToolBox.OpacityPicker
{
    /// <summary>
    /// Design Opacity Editor class.
    /// </summary>
    public class DesignOpacityEditor : System.Windows.Forms.UserControl 
    {
        /// <summary>
        /// The editor service to use for editing opacity.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        /// <summary>
        /// The image to preview as the opacity changes.
        /// </summary>
        private Image previewImage;

        /// <summary>
        /// The picture box control for the editor.
        /// </summary>
        private PictureBox pictureBox;

        /// <summary>
        /// The track bar control for the editor.
        /// </summary>
        private TrackBar alphaTrackBar;

        /// <summary>
        /// The text box for the editor,
        /// </summary>
        private TextBox textBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        [Description("Cleans up any resources being used.")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(disposing)
                {
                    // The preview bitmap is created by UpdatePreview and owned by this control. It
                    // is detached before disposal so the picture box never paints a disposed
                    // image.
                    if(pictureBox!=null && pictureBox.Image!=null)
                    {
                        Image tempImage=pictureBox.Image;
                        pictureBox.Image=null;
                        tempImage.Dispose();
                    }

                    if( components != null )
                    {
                        components.Dispose();
                        components=null;
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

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

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public DesignOpacityEditor(IWindowsFormsEditorService editorService)
        {
            // Set the editor service.
            this.editorService=editorService;

            // Initialize the components for the control.
            InitializeComponent();

            // Initialize the value of the control to 1.0.
            Value=1.0f;
        }

        /// <summary>
        /// Handles the ValueChanged for the alpha track bar control.
        /// </summary>
        [Description("Handles the ValueChanged for the alpha track bar control.")]
        private void alphaTrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            // Update the preview.
            UpdatePreview();
        }

        /// <summary>
        /// Handles the Resize event for this control.
        /// </summary>
        [Description("Handles the Resize event for this control.")]
        protected override void OnResize(System.EventArgs e)
        {
            // Call the base.
            base.OnResize(e);

            // Update the preview.
            UpdatePreview();
        }

        /// <summary>
        /// Updates the preview picture box for the new alpha value.
        /// </summary>
        [Description("Updates the preview picture box for the new alpha value.")]
        private void UpdatePreview()
        {
            // Create a 32-bit bitmap.
            Bitmap tempBitmap=new Bitmap(pictureBox.Width, pictureBox.Height, PixelFormat.Format32bppArgb);
            Graphics graphics=Graphics.FromImage(tempBitmap);
            // Yellow fills the area outside the scaled image and shows through its transparent
            // pixels, which makes the opacity visible.
            graphics.Clear(Color.Yellow);

            // If there is a preview image draw it into the bitmap.
            if(PreviewImage!=null)
            {
                // Create a color matrix with the new matrix33 value.
                ColorMatrix colorMatrix=new ColorMatrix();
                // Matrix33 scales the alpha channel, so a Value of 0.5 halves every pixel's alpha
                // while leaving colour unchanged.
                colorMatrix.Matrix33=Value;
                ImageAttributes ia=new ImageAttributes();
                ia.SetColorMatrix(colorMatrix);

                // Calculate the rectangle to draw the image using the width and height of the preview picture box.
                int width=pictureBox.Width;
                int height=pictureBox.Height;
                // The image is fitted inside the box, keeping its aspect ratio and never enlarging
                // it. Adding 0.5 before the int cast rounds to nearest.
                if(PreviewImage.Width>width)
                {
                    if(PreviewImage.Height>height)
                    {
                        // When both sides overflow, the larger ratio wins so both fit. For
                        // example, 400x200 in 152x152 gives widthRatio≈2.63 and heightRatio≈1.32,
                        // which yields 152x76.
                        float widthRatio=(float)(PreviewImage.Width)/(float)width;
                        float heightRatio=(float)(PreviewImage.Height)/(float)height;
                        if(widthRatio>heightRatio)
                        {
                            width=(int)((float)(PreviewImage.Width)/widthRatio+0.5);
                            height=(int)((float)(PreviewImage.Height)/widthRatio+0.5);
                        }
                        else
                        {
                            width=(int)((float)(PreviewImage.Width)/heightRatio+0.5);
                            height=(int)((float)(PreviewImage.Height)/heightRatio+0.5);
                        }
                    }
                    else
                    {
                        // Only the width overflows here. For example, 300x150 in 152x152 gives
                        // widthRatio≈1.97, which yields 152x76.
                        float widthRatio=(float)(PreviewImage.Width)/(float)width;
                        width=(int)((float)(PreviewImage.Width)/widthRatio+0.5);
                        height=(int)((float)(PreviewImage.Height)/widthRatio+0.5);
                    }
                }
                else if(PreviewImage.Height>height)
                {
                    float heightRatio=(float)(PreviewImage.Height)/(float)height;
                    width=(int)((float)(PreviewImage.Width)/heightRatio+0.5);
                    height=(int)((float)(PreviewImage.Height)/heightRatio+0.5);
                }
                else
                {
                    // An image that already fits is drawn at its natural size, not stretched.
                    width=PreviewImage.Width;
                    height=PreviewImage.Height;
                }

                // Draw the image into the center of the preview picture box.
                int x=(pictureBox.Width-width)/2;
                int y=(pictureBox.Height-height)/2;
                // The whole source image is mapped into the centred rectangle, with the alpha
                // matrix applied during the draw.
                graphics.DrawImage(PreviewImage, new Rectangle(x, y, width, height), 0, 0, PreviewImage.Width, PreviewImage.Height, GraphicsUnit.Pixel, ia);
                ia.Dispose();
            }

            // Otherwise draw a blue rectangle.
            else
            {
                // This converts the 0..1 value to an alpha byte. For example, 0.5 becomes 127
                // after truncation.
                Brush brush=new SolidBrush(Color.FromArgb((int)(Value*255.0f), Color.Blue));
                // A 5-pixel margin on each side needs more than 10 pixels. Below 15 the margin is
                // dropped so the rectangle keeps a usable size.
                if(pictureBox.Width>=15 && pictureBox.Height>=15)
                {
                    graphics.FillRectangle(brush, 5, 5, pictureBox.Width-10, pictureBox.Height-10);
                }
                else
                {
                    graphics.FillRectangle(brush, 0, 0, pictureBox.Width, pictureBox.Height);
                }
                brush.Dispose();
            }

            // Dispose of the graphics object.
            graphics.Dispose();

            // Get the current image for the preview picture box.
            Image oldBitmap=pictureBox.Image;

            // Set the new image.
            pictureBox.Image=tempBitmap;

            // Dispose of the old image if there was one.
            if(oldBitmap!=null)
            {
                // The old image is disposed only after the new one is assigned, so the box never
                // holds a disposed image.
                oldBitmap.Dispose();
            }

            // Update the text box with the current alpha value.
            textBox.Text=Value.ToString();
        }

        /// <summary>
        /// The preview image for the preview picture box.
        /// </summary>
        [Description("The preview image for the preview picture box.")]
        public Image PreviewImage
        {
            get
            {
                return(previewImage);
            }
            set
            {
                previewImage=value;
                // The caller keeps ownership of the assigned image. Dispose releases only the
                // generated preview bitmap.
                UpdatePreview();
            }
        }

        /// <summary>
        /// The current value for the editor.
        /// </summary>
        [Description("The current value for the editor.")]
        public float Value
        {
            get
            {
                // The track bar runs from 0 to 100, so Value ranges from 0.0 to 1.0 in steps of
                // 0.01.
                return(alphaTrackBar.Value/100.0f);
            }
            set
            {
                // This truncates, so 0.567 becomes 56. Values outside 0..1 produce an integer
                // outside the track bar range, and TrackBar throws. When the integer changes,
                // ValueChanged has already redrawn; the explicit call covers an unchanged value.
                alphaTrackBar.Value=(int)(value*100);
                UpdatePreview();
            }
        }
    }
}
