using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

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
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductImage(Image mainImage, Image productImage, float opacity, Point location)
		{
			// A new ColorMatrix is the identity, so only alpha is scaled. With opacity 0.5, a
			// pixel of alpha 255 is drawn at about half alpha; 1 draws it unchanged and 0 draws
			// nothing.
			ColorMatrix colorMatrix = new ColorMatrix();
			colorMatrix.Matrix33 = opacity;

			using (ImageAttributes imageAttrib = new ImageAttributes())
			{
				imageAttrib.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

				// Graphics.FromImage throws for images with an indexed pixel format. mainImage is
				// changed in place.
				using (Graphics graphics = Graphics.FromImage(mainImage))
				{
					// The source and destination rectangles are the same size, so the product
					// image is drawn at its own pixel size without scaling. Any part beyond
					// mainImage is clipped.
					graphics.DrawImage(productImage, new Rectangle(location.X, location.Y, productImage.Width, productImage.Height),
						0, 0, productImage.Width, productImage.Height, GraphicsUnit.Pixel, imageAttrib);
				}
			}
		}

		/// <summary>
		/// Merges a product image into a main splash/about box image.
		/// </summary>
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductImage(Image mainImage, Type type, string resourceName, float opacity, Point location)
		{
			// This loads an embedded resource from the assembly of type. The bitmap is disposed
			// once it has been drawn.
			using (Bitmap productImage = new Bitmap(type, resourceName))
			{
				MergeProductImage(mainImage, productImage, opacity, location);
			}
		}

		/// <summary>
		/// Merges a product image into a main splash/about box image.
		/// </summary>
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductText(Image mainImage, Font productFont, Color fontColor, string productText, PointF textLocation)
		{
			using (Brush fontBrush = new SolidBrush(fontColor))
			{
				// GenericTypographic drops the default padding, so the text starts exactly at
				// textLocation.
				using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
				{
					using (Graphics graphics = Graphics.FromImage(mainImage))
					{
						graphics.SmoothingMode = SmoothingMode.AntiAlias;
						graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
						graphics.DrawString(productText, productFont, fontBrush, textLocation, format);
					}
				}
			}
		}

		/// <summary>
		/// Merges a product image into a main splash/about box image.
		/// </summary>
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductText(Image mainImage, Font productFont, Color fontColor, string productText, RectangleF textBounds)
		{
			// Text is centred horizontally within textBounds by default.
			MergeProductText(mainImage, productFont, fontColor, productText, textBounds, StringAlignment.Center);
		}

		/// <summary>
		/// Merges a product image into a main splash/about box image.
		/// </summary>
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductText(Image mainImage, Font productFont, Color fontColor, string productText, RectangleF textBounds, StringAlignment textAlignment)
		{
			using (Brush fontBrush = new SolidBrush(fontColor))
			{
				using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
				{
					// Alignment is horizontal only. LineAlignment keeps its default, so the text
					// sits at the top of textBounds.
					format.Alignment = textAlignment;

					using (Graphics graphics = Graphics.FromImage(mainImage))
					{
						graphics.SmoothingMode = SmoothingMode.AntiAlias;
						graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
						graphics.DrawString(productText, productFont, fontBrush, textBounds, format);
					}
				}
			}
		}

		/// <summary>
		/// Merges a product image into a main splash/about box image.
		/// </summary>
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductText(Image mainImage, string fontFamily, float fontEmSize, Color fontColor, string productText, PointF textLocation)
		{
			// The size is in points. The font is created and disposed here, so the caller owns
			// nothing.
			using (Font productFont = new Font(fontFamily, fontEmSize))
			{
				MergeProductText(mainImage, productFont, fontColor, productText, textLocation);
			}
		}

		/// <summary>
		/// Merges a product image into a main splash/about box image.
		/// </summary>
		[Description("Merges a product image into a main splash/about box image.")]
		public static void MergeProductText(Image mainImage, string fontFamily, float fontEmSize, Color fontColor, string productText, RectangleF textBounds)
		{
			using (Font productFont = new Font(fontFamily, fontEmSize))
			{
				MergeProductText(mainImage, productFont, fontColor, productText, textBounds, StringAlignment.Center);
			}
		}
	}
}
