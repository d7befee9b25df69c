using System;
using System.Drawing;
using System.ComponentModel;

namespace IxdaLio.ToolBox.Utility
{
    /// <summary>
    /// Triple Resolution Image class.
    /// </summary>
    [Description("Triple Resolution Image class.")]
    public class TripleResolutionImage
    {
        /// <summary>
        /// The icon (32x32) image.
        /// </summary>
        [Description("The icon (32x32) image.")]
        private Image iconImage = null;

        /// <summary>
        /// The list (16x16) image.
        /// </summary>
        [Description("The list (16x16) image.")]
        private Image listImage = null;

        /// <summary>
        /// The thumbnail (128x128) image.
        /// </summary>
        [Description("The thumbnail (128x128) image.")]
        private Image thumbnailImage = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public TripleResolutionImage() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="listImage">The list image.</param>
        /// <param name="iconImage">The icon image.</param>
        /// <param name="thumbnailImage">The thumbnail image.</param>
        [Description("Constructor.")]
        public TripleResolutionImage(Image listImage, Image iconImage, Image thumbnailImage)
        {
            // Each setter disposes the image it held before and keeps its own copy or resized
            // copy, so the caller keeps ownership of the images passed in and this class owns its
            // stored ones.
            this.ListImage = listImage;
            this.IconImage = iconImage;
            this.ThumbnailImage = thumbnailImage;
        }

        /// <summary>
        /// The ImageChanged event.
        /// </summary>
        [Description("The ImageChanged event.")]
        public event EventHandler ImageChanged;

        /// <summary>
        /// Internally handles the ImageChanged event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        [Description("Internally handles the ImageChanged event.")]
        protected virtual void OnImageChanged(EventArgs e)
        {
            // If there are subscribers, invoke the delegate while passing our object reference (sender) and event arguments
            if (ImageChanged != null)
            {
                // The event fires once for each setter that runs, so this constructor raises it
                // three times; nothing subscribes this early, so in practice nothing runs here.
                ImageChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the ImageChanged event.
        /// </summary>
        [Description("Raises the ImageChanged event.")]
        protected void RaiseImageChangedEvent()
        {
            // Always passes EventArgs.Empty, so handlers learn only that one of the three images
            // changed, not which one.
            this.OnImageChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The icon (32x32) image.
        /// </summary>
        [Description("The icon (32x32) image.")]
        public Image IconImage
        {
            // The returned image is owned by this object and is disposed when the property is set
            // again.
            get { return iconImage; }
            set
            {
                // The old image is kept until value is copied, as value may be that same image
                Image previousImage = iconImage;

                // Determine whether the image is null
                if (value == null)
                {
                    // Release image
                    iconImage = null;
                }
                else
                {
                    // If the image is not the right size, resize it
                    if (value.Width != 32 || value.Height != 32)
                    {
                        // The Bitmap constructor stretches to 32x32 without keeping the aspect
                        // ratio, so a 64x32 image becomes squashed horizontally.
                        iconImage = new Bitmap(value, new Size(32, 32));
                    }
                    else
                    {
                        // The clone keeps this object's copy alive after the caller disposes the
                        // image it passed in.
                        iconImage = value.Clone() as Image;
                    }
                }

                if (previousImage != null)
                {
                    previousImage.Dispose();
                }

                // Raise the event
                RaiseImageChangedEvent();
            }
        }

        /// <summary>
        /// The list (16x16) image.
        /// </summary>
        [Description("The list (16x16) image.")]
        public Image ListImage
        {
            // The returned image is owned by this object and is disposed when the property is set
            // again.
            get { return listImage; }
            set
            {
                // The old image is kept until value is copied, as value may be that same image
                Image previousImage = listImage;

                // Determine whether the image is null
                if (value == null)
                {
                    // Release image
                    listImage = null;
                }
                else
                {
                    // If the image is not the right size, resize it
                    if (value.Width != 16 || value.Height != 16)
                    {
                        // The image is stretched to 16x16 with no letterboxing.
                        listImage = new Bitmap(value, new Size(16, 16));
                    }
                    else
                    {
                        listImage = value.Clone() as Image;
                    }
                }

                if (previousImage != null)
                {
                    previousImage.Dispose();
                }

                // Raise the event
                RaiseImageChangedEvent();
            }
        }
        
        /// <summary>
        /// The thumbnail (128x128) image.
        /// </summary>
        [Description("The thumbnail (128x128) image.")]
        public Image ThumbnailImage
        {
            // The returned image is owned by this object and is disposed when the property is set
            // again.
            get { return thumbnailImage; }
            set
            {
                // The old image is kept until value is copied, as value may be that same image
                Image previousImage = thumbnailImage;

                // Determine whether the image is null
                if (value == null)
                {
                    // Release image
                    thumbnailImage = null;
                }
                else
                {
                    // If the image is not the right size, resize it
                    if (value.Width != 128 || value.Height != 128)
                    {
                        // The image is stretched to 128x128, so any image that is not square gets
                        // distorted.
                        thumbnailImage = new Bitmap(value, new Size(128, 128));
                    }
                    else
                    {
                        thumbnailImage = value.Clone() as Image;
                    }
                }

                if (previousImage != null)
                {
                    previousImage.Dispose();
                }

                // Raise the event
                RaiseImageChangedEvent();
            }
        }
    }
}
