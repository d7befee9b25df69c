/*
 * Holds the size, resolution and compression value for a JPEG export. The Parameters property
 * turns the stored value into the encoder settings that a GDI+ image codec expects.
 */
using System.ComponentModel;
using System.Drawing.Imaging;

namespace IxdaLio.DesktopHost
{
    [Description("Export Jpeg File Options class.")]
    public class ExportJpegFileOptions : ExportFileOptions
    {
        [Description("The JPEG compression value.")]
        private long compression;
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ExportJpegFileOptions(int width, int height, float dpiX, float dpiY, long compression)
            : base(ExportFileType.Jpeg, width, height, dpiX, dpiY)
        {
            this.compression = compression;
        }
        [Description("The JPEG compression value.")]
        public long Compression
        {
            get
            {
                return compression;
            }
            set
            {
                compression = value;
            }
        }
        [Description("The encoder parameters for the image codec.")]
        public override EncoderParameters Parameters
        {
            get
            {
                // Each read builds a new single-entry set from the current Compression value. That
                // value is passed as the GDI+ Encoder.Quality setting, where for example 90 keeps
                // more detail and gives a larger file than 50.
                EncoderParameters encoderParameters = new EncoderParameters(1);
                encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, Compression);
                return encoderParameters;
            }
        }
    }
}
