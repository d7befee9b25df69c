namespace IxdaLio.ToolboxCore
{
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// Simple Image List class.
    /// </summary>
    [ToolboxItem(false)]
    [Description("Simple Image List class.")]
    public class SimpleImageList
    {
        [Description("The images of the list.")]
        private SimpleImageCollection images;

        [Description("The size of every image in the list.")]
        private Size imageSize;

        [Description("The colour made transparent in added images.")]
        private Color transparentColor = Color.Transparent;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public SimpleImageList(int width, int height)
        {
            this.imageSize = new Size(width, height);
            this.images = new SimpleImageCollection(this);
        }

        /// <summary>
        /// Constructor; copies the size, transparent colour and images of the given list.
        /// </summary>
        [Description("Constructor.")]
        public SimpleImageList(SimpleImageList imageList)
            : this(imageList.ImageSize.Width, imageList.ImageSize.Height)
        {
            this.transparentColor = imageList.TransparentColor;
            foreach (Image image in imageList.Images)
            {
                this.images.Add(image);
            }
        }

        /// <summary>
        /// The images of the list.
        /// </summary>
        [Description("The images of the list.")]
        public SimpleImageCollection Images
        {
            get { return this.images; }
        }

        /// <summary>
        /// The size of every image in the list.
        /// </summary>
        [Description("The size of every image in the list.")]
        public Size ImageSize
        {
            get { return this.imageSize; }
        }

        /// <summary>
        /// The colour made transparent in added images (Transparent for none).
        /// </summary>
        [Description("The colour made transparent in added images.")]
        public Color TransparentColor
        {
            get { return this.transparentColor; }
            set { this.transparentColor = value; }
        }
    }
}
