using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Rendering.GdiPlus;

namespace IxdaLio.Rendering.GridRendering
{
	/// <summary>
	/// Grid Render Engine class.
	/// </summary>
	[Description("Grid Render Engine class.")]
	public class GridRenderEngine
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private GridRenderEngine()
        {
        }

		/// <summary>
		/// Renders a chunk of a page at a given zoom level into a bitmap image.
		/// </summary>
		/// <param name="chunkSizeInPixels"></param>
		/// <param name="gridPosition"></param>
		/// <param name="imageDpiX"></param>
		/// <param name="imageDpiY"></param>
		/// <param name="page"></param>
		/// <param name="zoomLevel"></param>
		/// <returns></returns>
		[Description("Renders a chunk of a page at a given zoom level into a bitmap image.")]
        public static Bitmap RenderChunk( Size chunkSizeInPixels, Point gridPosition, float imageDpiX, float imageDpiY, Page page, ZoomLevel zoomLevel )
		{
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

			// Create new virtual buffer bitmap image.
            Bitmap image = null;
			try
			{
				image = new Bitmap( chunkSizeInPixels.Width + 20, chunkSizeInPixels.Height + 20, PixelFormat.Format32bppArgb );
			}
			catch (System.ArgumentException)
			{
				if ( Environment.UserInteractive )
				{
					MessageBox.Show( "There was an error while generating an image for the page.\n\nThe combination of page display width and height (" + chunkSizeInPixels.Width.ToString() + " x " + chunkSizeInPixels.Height.ToString() + " pixels)\nis either invalid or produces an image which is too big.", "Image Export", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return null;
			}

			// Create new graphics for the virtual buffer.
			try
			{
				// Create and initialize graphics.
				Graphics virtualBufferGraphics = Graphics.FromImage( image );
				using ( virtualBufferGraphics )
				{
					virtualBufferGraphics.Clear( page.Background.Fill.Color );

					// Create custom graphics class to support zoom level.
					MeasurementUnitType unitType = MeasurementUnitType.Pixel;
					GdiEngine gridEngine = new RenderToGridImageEngine( virtualBufferGraphics, unitType );
					gridEngine.Graphics.ZoomLevel = (double)zoomLevel;

					// Calculate graphics sizing and offset.
					int x = ( chunkSizeInPixels.Width * gridPosition.X ) - 10;
					int y = ( chunkSizeInPixels.Height * gridPosition.Y ) - 10;
					int width = chunkSizeInPixels.Width + 20;
					int height = chunkSizeInPixels.Height + 20;

					// Convert region to measure units, taking zoom level into account.
					double zoomLevelFactor = gridEngine.Graphics.ZoomLevel;
					MeasurementUnit offsetX = UnitPixel.FromPixel( x, MeasurementUnitType.Pixel ) * 100.0 / zoomLevelFactor;
					MeasurementUnit offsetY = UnitPixel.FromPixel( y, MeasurementUnitType.Pixel ) * 100.0 / zoomLevelFactor;
					MeasurementUnit regionWidth = UnitPixel.FromPixel( width, MeasurementUnitType.Pixel ) * 100.0 / zoomLevelFactor;
					MeasurementUnit regionHeight = UnitPixel.FromPixel( height, MeasurementUnitType.Pixel ) * 100.0 / zoomLevelFactor;

					// Set user control rendering origin and area before rendering.
					gridEngine.Graphics.Origin = new Point2D( offsetX, offsetY ).ToPointF( MeasurementUnitType.Pixel );
					gridEngine.Graphics.RenderArea = new Rectangle2D( offsetX, offsetY, regionWidth, regionHeight ).ToRectangleF( MeasurementUnitType.Pixel );

					// Draw page background.
					page.DrawBackground( gridEngine );

					// Draw shadow and contents.
					gridEngine.Graphics.ShadowOffset = page.ShadowOffset.ToSizeF( unitType );

					// Draw page contents.
					page.DrawContents( gridEngine );

					// Draw rulers.
					page.DrawRulers( gridEngine );

					// Destroy engine.
					gridEngine.Dispose();
				}

				// Set bitmap resolution.
				image.SetResolution( imageDpiX, imageDpiY );
			}
			catch
			{
				image.Dispose();
				throw;
			}

			// Create cropped image with exact screen size.
            Bitmap croppedImage = null;
			try
			{
                croppedImage = new Bitmap(chunkSizeInPixels.Width, chunkSizeInPixels.Height, PixelFormat.Format32bppArgb);
			}
			catch (System.ArgumentException)
			{
				if ( Environment.UserInteractive )
				{
					MessageBox.Show( "There was an error while generating an image for the page.\n\nThe combination of page display width and height (" + chunkSizeInPixels.Width.ToString() + " x " + chunkSizeInPixels.Height.ToString() + " pixels)\nis either invalid or produces an image which is too big.", "Image Export", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
                image.Dispose();
				return null;
			}

			// Create graphics for the cropped image.
			try
			{
                Graphics croppedImageGraphics = Graphics.FromImage(croppedImage);
				using ( croppedImageGraphics )
				{
					// Draw final image.
                    croppedImageGraphics.DrawImage(image, new Rectangle(0, 0, chunkSizeInPixels.Width, chunkSizeInPixels.Height), 10, 10, chunkSizeInPixels.Width, chunkSizeInPixels.Height, GraphicsUnit.Pixel);
				}
			}
			catch
			{
				image.Dispose();
                croppedImage.Dispose();
				throw;
			}

			// Destroy optimal size image.
			image.Dispose();
            return croppedImage;
		}
	}
}
