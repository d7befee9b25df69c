/*
 * Exports a Page as an image file through a chain of ExportImage overloads, each supplying one
 * more piece before calling the next. The page-only overload sizes the image from the page display
 * size at the primary output device DPI and shows ExportConfiguration. The options overload asks
 * for a file name, with a filter for the chosen type. The file overloads render the page and save
 * it with the given encoder. GetPageBitmapImage renders at the page's own pixel size for the
 * requested DPI, then rescales to the requested width and height when they differ, and a cancelled
 * dialog ends the chain with false.
 */
namespace IxdaLio.DesktopHost
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Rendering.GdiPlus;

    /// <summary>
    /// Image Export Handler class.
    /// </summary>
    [Description("Image Export Handler class.")]
    public class ImageExportHandler
    {
        #region private methods

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private ImageExportHandler()
        {
        }

        /// <summary>
        /// Exports the given page as an image.
        /// </summary>
        [Description("Exports the given page as an image.")]
        public static bool ExportImage(Page page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // The cast to Int32 drops the fraction of the pixel size, so a width of 816.7 pixels
            // becomes 816; these values become the dialog's default image size.
            Int32 pageWidth = (Int32) UnitPixel.ToPixel(page.PageSize.DisplaySize.Size.Width, UnitPixel.PrimaryOutputDeviceDpiX).Value;
            Int32 pageHeight = (Int32) UnitPixel.ToPixel(page.PageSize.DisplaySize.Size.Height, UnitPixel.PrimaryOutputDeviceDpiY).Value;

            ExportConfiguration dialog = new ExportConfiguration();
            // Casting to Single before dividing keeps the fraction, so 800 by 600 gives about
            // 1.333 instead of the integer result 1.
            dialog.AspectRatio = (Single) pageWidth / pageHeight;
            dialog.ImageWidth = pageWidth;
            dialog.ImageHeight = pageHeight;
            dialog.DpiX = UnitPixel.PrimaryOutputDeviceDpiX;
            dialog.DpiY = UnitPixel.PrimaryOutputDeviceDpiY;

            // Cancelling the configuration dialog returns false before any file dialog or
            // rendering happens.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            return ExportImage(dialog.FileOptions, page);
        }

        /// <summary>
        /// Exports the given page as an image with the given export type and export options.
        /// </summary>
        [Description("Exports the given page as an image with the given export type and export options.")]
        public static bool ExportImage(ExportFileOptions fileOptions, Page page)
        {
            if (fileOptions == null)
            {
                throw new ArgumentNullException("fileOptions");
            }

            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Title = "Export to Image...";
            // The filter only decides which files the save dialog lists; a type not handled here
            // throws ImageExportException before the dialog opens.
            switch (fileOptions.Type)
            {
                case ExportFileType.Bmp:
                {
                    fileDialog.Filter = "Bitmap Files (*.bmp)|*.bmp|All Files (*.*)|*.*";
                }
                break;

                case ExportFileType.Jpeg:
                {
                    fileDialog.Filter = "JPEG Files (*.jpg;*.jpeg)|*.jpg;*.jpeg|All Files (*.*)|*.*";
                }
                break;

                case ExportFileType.Png:
                {
                    fileDialog.Filter = "Portable Network Graphics Files (*.png)|*.png|All Files (*.*)|*.*";
                }
                break;

                default:
                {
                    throw new ImageExportException(ImageExportSeverityType.Failure, "Unhandled export file type");
                }
            }

            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            // The name is passed on as chosen, so an extension that differs from the type does not
            // change the encoder, which still comes from fileOptions.
            return ExportImage(fileDialog.FileName, fileOptions, page);
        }

        /// <summary>
        /// Exports the given page as an image with the given export file options to the given file.
        /// </summary>
        [Description("Exports the given page as an image with the given export file options to the given file.")]
        public static bool ExportImage(String filename, ExportFileOptions fileOptions, Page page)
        {
            // An empty name is rejected with the same ArgumentNullException as a null one.
            if ((filename == null) || (filename.Length == 0))
            {
                throw new ArgumentNullException("filename");
            }

            if (fileOptions == null)
            {
                throw new ArgumentNullException("fileOptions");
            }

            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // The using block disposes the rendered bitmap after saving; a null image means the
            // bitmap could not be created or scaled, so nothing is written.
            using (Image image = GetPageBitmapImage(page, fileOptions))
            {
                if (image != null)
                {
                    image.Save(filename, fileOptions.CodecInfo, fileOptions.Parameters);
                }
            }

            return true;
        }

        /// <summary>
        /// Exports the given page as an image with the given image codec and encoder parameters to the given file.
        /// </summary>
        [Description("Exports the given page as an image with the given image codec and encoder parameters to the given file.")]
        public static bool ExportImage(String filename, Int32 width, Int32 height, Single dpiX,
            Single dpiY, ImageCodecInfo codecInfo, EncoderParameters parameters, Page page)
        {
            // This overload takes size, DPI and encoder directly; width, height and parameters are
            // not checked here and reach rendering and Image.Save as given.
            if ((filename == null) || (filename.Length == 0))
            {
                throw new ArgumentNullException("filename");
            }

            if (codecInfo == null)
            {
                throw new ArgumentNullException("codecInfo");
            }

            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            using (Image image = GetPageBitmapImage(page, width, height, dpiX, dpiY))
            {
                if (image != null)
                {
                    image.Save(filename, codecInfo, parameters);
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the image codec info for the given mime type.
        /// </summary>
        [Description("Finds the image codec info for the given mime type.")]
        public static ImageCodecInfo FindCodecInfo(String mimeType)
        {
            // The MIME type must equal an installed encoder's MimeType exactly, case included,
            // such as image/png; the first match is returned and no match throws
            // ImageExportException.
            ImageCodecInfo[] codecInfos = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codecInfo in codecInfos)
            {
                if (codecInfo.MimeType == mimeType)
                {
                    return codecInfo;
                }
            }

            throw new ImageExportException(ImageExportSeverityType.Failure, "Cannot find codec information for the given mime type");
        }

        /// <summary>
        /// Gets a 32-bit ARGB bitmap image for the given page.
        /// </summary>
        [Description("Gets a 32-bit ARGB bitmap image for the given page.")]
        public static Bitmap GetPageBitmapImage(Page page, ExportFileOptions options)
        {
            // Unpacks the options into the explicit overload below, which does the rendering.
            return GetPageBitmapImage(page, options.Width, options.Height, options.DpiX, options.DpiY);
        }

        /// <summary>
        /// Gets a 32-bit ARGB bitmap image for the given page.
        /// </summary>
        [Description("Gets a 32-bit ARGB bitmap image for the given page.")]
        public static Bitmap GetPageBitmapImage(Page page, Int32 imageWidth, Int32 imageHeight,
            Single imageDpiX, Single imageDpiY)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // The first bitmap is sized to the page display size at the requested DPI, so a higher
            // DPI gives more pixels for the same page; the requested width and height are applied
            // later, by scaling.
            Int32 pageWidth = (Int32) UnitPixel.ToPixel(page.PageSize.DisplaySize.Size.Width, imageDpiX).Value;
            Int32 pageHeight = (Int32) UnitPixel.ToPixel(page.PageSize.DisplaySize.Size.Height, imageDpiY).Value;

            Bitmap initialImage = null;
            try
            {
                // The Bitmap constructor throws ArgumentException for sizes GDI+ rejects, such as
                // zero or too large to allocate; that case returns null instead of throwing.
                initialImage = new Bitmap(pageWidth, pageHeight, PixelFormat.Format32bppArgb);

                initialImage.SetResolution(imageDpiX, imageDpiY); 
            }
            catch (System.ArgumentException)
            {
                // The message box appears only when the process runs interactively; otherwise the
                // null result is the only sign of the failure.
                if (Environment.UserInteractive)
                {
                    MessageBox.Show("There was an error while generating an image for the page." 
                        + "\n\nThe combination of page display width and height (" + pageWidth.ToString() 
                        + " x " + pageHeight.ToString() + " pixels)\nis either invalid or produces an image which is too big.",  
                        "Image Export", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                return null;
            }

            try
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(initialImage))
                {
                    // Pixel units make the render area and shadow offset match the bitmap's own
                    // pixel grid.
                    MeasurementUnitType unitType = MeasurementUnitType.Pixel;

                    GdiEngine engine = new RenderToImageEngine(graphics, unitType);
                    engine.Graphics.RenderArea = page.DisplayRectangle.ToRectangleF(unitType);
                  
                    // Background, contents and rulers are drawn in that order, so each later layer
                    // paints over the earlier ones; the shadow offset is set before the contents
                    // are drawn.
                    page.DrawBackground(engine);

                    engine.Graphics.ShadowOffset = page.ShadowOffset.ToSizeF(unitType);

                    page.DrawContents(engine);
                    page.DrawRulers(engine);

                    // The engine is disposed inside the using block, so it is released before the
                    // Graphics it was built on.
                    engine.Dispose();
                }

                // When the rendered size already equals the requested size the bitmap is returned
                // as is, and the caller then owns and must dispose it.
                if ((initialImage.Width == imageWidth) && (initialImage.Height == imageHeight))
                {
                    return initialImage;
                }

                Bitmap finalImage = null;
                try
                {
                    // This Bitmap constructor draws the rendered image scaled to the requested
                    // size, so a 1000 by 750 render becomes 500 by 375 when that is asked for; the
                    // DPI is then set again on the new bitmap.
                    finalImage = new Bitmap(initialImage, new Size(imageWidth, imageHeight));
                    finalImage.SetResolution(imageDpiX, imageDpiY);
                }
                catch (System.ArgumentException)
                {
                    if (Environment.UserInteractive)
                    {
                        MessageBox.Show("There was an error while generating an image for the page."
                            + "\n\nThe combination of page display width and height (" + imageWidth.ToString()
                            + " x " + imageHeight.ToString() + " pixels)\nis either invalid or produces an image which is too big.",
                            "Image Export",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // The rendered bitmap is disposed on this path as well, since nothing that
                    // refers to it is returned.
                    initialImage.Dispose();

                    return null;
                }

                initialImage.Dispose();

                return finalImage;
            }
            catch
            {
                // Any other failure during drawing or scaling disposes the rendered bitmap and
                // rethrows the original exception with its stack trace.
                initialImage.Dispose();
                throw;
            }
        }

        #endregion
    }
}
