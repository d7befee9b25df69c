using System;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// Export File Options class.
	/// </summary>
	[Description("Export File Options class.")]
	public class ExportFileOptions
	{
		/// <summary>
		/// The export file type for the image.
		/// </summary>
		[Description("The export file type for the image.")]
		private ExportFileType type;
		/// <summary>
		/// The desired X DPI for the image.
		/// </summary>
		[Description("The desired X DPI for the image.")]
		private float dpiX = -1;
		/// <summary>
		/// The desired Y DPI for the image.
		/// </summary>
		[Description("The desired Y DPI for the image.")]
		private float dpiY = -1;
		/// <summary>
		/// The desired height for the image.
		/// </summary>
		[Description("The desired height for the image.")]
		private int height = -1;
		/// <summary>
		/// The desired width for the image.
		/// </summary>
		[Description("The desired width for the image.")]
		private int width = -1;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ExportFileOptions(
			ExportFileType	type,
			int				width,
			int				height,
			float			dpiX,
			float			dpiY)
		{
			// The values are stored unchecked, so zero or negative sizes and DPIs pass through as
			// given, and the -1 field initializers are always overwritten here.
			this.type = type;
			this.width = width;
			this.height = height;
			this.dpiX = dpiX;
			this.dpiY = dpiY;
		}

		/// <summary>
		/// The image codec info for the given export image type.
		/// </summary>
		[Description("The image codec info for the given export image type.")]
		public virtual ImageCodecInfo CodecInfo
		{
			get
			{
				// Each export type maps to its MIME type; the codec that is returned comes from
				// ImageExportHandler.FindCodecInfo.
				switch (this.Type)
				{
					case ExportFileType.Bmp :
						return ImageExportHandler.FindCodecInfo("image/bmp");
					case ExportFileType.Jpeg :
						return ImageExportHandler.FindCodecInfo("image/jpeg");
					case ExportFileType.Png :
						return ImageExportHandler.FindCodecInfo("image/png");
					default :
						// Any ExportFileType value not listed, including an undefined integer cast
						// to the enum, throws here.
						throw new Exception("Unhandled export file type");
				}
			}
		}

		/// <summary>
		/// The desired X DPI for the image.
		/// </summary>
		[Description("The desired X DPI for the image.")]
		public float DpiX
		{
			get
			{
				return dpiX;
			}
			set
			{
				dpiX = value;
			}
		}

		/// <summary>
		/// The desired Y DPI for the image.
		/// </summary>
		[Description("The desired Y DPI for the image.")]
		public float DpiY
		{
			get
			{
				return dpiY;
			}
			set
			{
				dpiY = value;
			}
		}

		/// <summary>
		/// The desired height for the image.
		/// </summary>
		[Description("The desired height for the image.")]
		public int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// The encoder parameters for the image codec.
		/// </summary>
		[Description("The encoder parameters for the image codec.")]
		public virtual EncoderParameters Parameters
		{
			get
			{
				// The base class supplies no encoder parameters; subclasses may override this to
				// pass settings to the codec.
				return null;
			}
		}
		
		/// <summary>
		/// The export file type for the image.
		/// </summary>
		[Description("The export file type for the image.")]
		public ExportFileType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}

		/// <summary>
		/// The desired width for the image.
		/// </summary>
		[Description("The desired width for the image.")]
		public int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}
	}
}
