using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace IxdaLio.ToolBox.Utility
{
    /// <summary>
    /// Image Merge Helper class.
    /// </summary>
    [Description("Image Merge Helper class.")]
    public class ImageMergeHelper
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private ImageMergeHelper()
        {
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="productImage">The product image to place onto the main image.</param>
        /// <param name="opacity">The opacity for the product image - should be 0 to 1.</param>
        /// <param name="location">The location to place the product image within the main image.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductImage(Image mainImage, Image productImage, float opacity, Point location)
        {
            // Create a new matrix set to the given opacity
            ColorMatrix colorMatrix = new ColorMatrix();
            // Matrix33 scales the alpha channel, so 0.3 draws the image at 30% of its own alpha;
            // values outside 0 to 1 are not clamped here.
            colorMatrix.Matrix33 = opacity;
            
            // Get image attributes
            using (ImageAttributes imageAttributes = new ImageAttributes())
            {
                // Apply the matrix to the image attributes with the given opacity
                imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                // Draw the images using the graphics  object
                using (Graphics graphic = Graphics.FromImage(mainImage))
                {
                    // The destination size equals the source size, so the product image is drawn
                    // at one to one with no scaling and is only placed at the location.
                    graphic.DrawImage(productImage, new Rectangle(location.X, location.Y, productImage.Width, productImage.Height), 0, 0, productImage.Width, productImage.Height, GraphicsUnit.Pixel, imageAttributes);
                }
            }
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="type">The type to use as the resource location base.</param>
        /// <param name="resourceName">The product image to load from the resource.</param>
        /// <param name="opacity">The opacity for the product image - should be 0 to 1.</param>
        /// <param name="location">The location to place the product image within the main image.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductImage(Image mainImage, Type type, string resourceName, float opacity, Point location)
        {
            // Get the product image from the resource, which requires a type as an object within our project structure to locate the image
            using (Bitmap productImage = new Bitmap(type, resourceName))
            {
                // The Bitmap is built from a manifest resource found relative to the type's
                // namespace and is disposed once drawing finishes, so the caller never owns it.
                MergeProductImage(mainImage, productImage, opacity, location);
            }
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="productFont">The product font to use for the given text.</param>
        /// <param name="fontColor">The font color to use for the given text.</param>
        /// <param name="productText">The product text to place into the main image.</param>
        /// <param name="textLocation">The location to place the given text within the main image.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductText(Image mainImage, Font productFont, Color fontColor, string productText, PointF textLocation)
        {
            // Create a color brush
            using (Brush brush = new SolidBrush(fontColor))
            {
                // Create a string format
                using (StringFormat textFormat = new StringFormat(StringFormat.GenericTypographic))
                {
                    // Draw the text using the graphics  object
                    using (Graphics graphic = Graphics.FromImage(mainImage))
                    {
                        // GenericTypographic leaves out the usual padding, so the point is where
                        // the text actually starts.
                        graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        graphic.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        // Text that runs past the edge of the main image is clipped and does not
                        // wrap.
                        graphic.DrawString(productText, productFont, brush, textLocation, textFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="productFont">The product font to use for the given text.</param>
        /// <param name="fontColor">The font color to use for the given text.</param>
        /// <param name="productText">The product text to place into the main image.</param>
        /// <param name="textBounds">The bounds to place the given text within the main image.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductText(Image mainImage, Font productFont, Color fontColor, string productText, RectangleF textBounds)
        {
            // Text is centred horizontally in the bounds by default, and wraps inside the
            // rectangle's width.
            MergeProductText(mainImage, productFont, fontColor, productText, textBounds, StringAlignment.Center);
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="productFont">The product font to use for the given text.</param>
        /// <param name="fontColor">The font color to use for the given text.</param>
        /// <param name="productText">The product text to place into the main image.</param>
        /// <param name="textBounds">The bounds to place the given text within the main image.</param>
        /// <param name="textAlignment">The alignment of the text within the bounds.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductText(Image mainImage, Font productFont, Color fontColor, string productText, RectangleF textBounds, StringAlignment textAlignment)
        {
            // Create a color brush
            using (Brush brush = new SolidBrush(fontColor))
            {
                // Create a string format
                using (StringFormat textFormat = new StringFormat(StringFormat.GenericTypographic))
                {
                    // If required, adjust the string format alignment
                    textFormat.Alignment = textAlignment;
                    
                    // Draw the text using the graphics  object
                    using (Graphics graphic = Graphics.FromImage(mainImage))
                    {
                        // Only the horizontal Alignment is changed, so the vertical alignment
                        // stays at the top of the bounds.
                        graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        graphic.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        // Text that does not fit in the rectangle's height is cut off at the
                        // bottom.
                        graphic.DrawString(productText, productFont, brush, textBounds, textFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="fontFamily">The font family for the font to use for the given text.</param>
        /// <param name="fontEmSize">The em-size of the font to use for the given text.</param>
        /// <param name="fontColor">The font color to use for the given text.</param>
        /// <param name="productText">The product text to place into the main image.</param>
        /// <param name="textLocation">The location to place the given text within the main image.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductText(Image mainImage, string fontFamily, float fontEmSize, Color fontColor, string productText, PointF textLocation)
        {
            // Create a font
            using (Font font = new Font(fontFamily, fontEmSize))
            {
                // Merge the product text into the main image
                MergeProductText(mainImage, font, fontColor, productText, textLocation);
            }
        }

        /// <summary>
        /// Merges a product image into a main splash/about box image.
        /// </summary>
        /// <param name="mainImage">The main image to place the product image onto.</param>
        /// <param name="fontFamily">The font family for the font to use for the given text.</param>
        /// <param name="fontEmSize">The em-size of the font to use for the given text.</param>
        /// <param name="fontColor">The font color to use for the given text.</param>
        /// <param name="productText">The product text to place into the main image.</param>
        /// <param name="textBounds">The bounds to place the given text within the main image.</param>
        [Description("Merges a product image into a main splash/about box image.")]
        public static void MergeProductText(Image mainImage, string fontFamily, float fontEmSize, Color fontColor, string productText, RectangleF textBounds)
        {
            // Create a font
            using (Font font = new Font(fontFamily, fontEmSize))
            {
                // Merge the product text into the main image
                MergeProductText(mainImage, font, fontColor, productText, textBounds, StringAlignment.Center);
            }
        }
    }
}
