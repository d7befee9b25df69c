#region Using Directives

using System;
using System.ComponentModel;

#endregion

namespace IxdaLio.DesktopHost
{
	#region DesktopHostModifiers Enumeration

	/// <summary>
	/// Desktop Host Modifiers enumeration.
	/// </summary>
	[Description("Desktop Host Modifiers enumeration.")]
	public enum DesktopHostModifiers
	{
		/// <summary>The Drawing Shadow Color has changed</summary>
		DrawingShadowColor = 14,
		/// <summary>The Fill Color has changed</summary>
		FillColor = 10,
		/// <summary>The Fill End Color has changed</summary>
		FillEndColor = 11,
		/// <summary>The Fill Gradient Type has changed</summary>
		FillGradientType = 12,
		/// <summary>The Fill Hatch Type has changed</summary>
		FillHatchType = 13,
		/// <summary>The Fill Type has changed</summary>
		FillType = 9,
		/// <summary>The Stroke Color has changed</summary>
		StrokeColor = 15,
		/// <summary>The Stroke Dash Type has changed</summary>
		StrokeDashType = 18,
		/// <summary>The Stroke EndCap has changed</summary>
		StrokeEndCap = 17,
		/// <summary>The Stroke StartCap has changed</summary>
		StrokeStartCap = 16,
		/// <summary>The Stroke Weight has changed</summary>
		StrokeWeight = 19,
		/// <summary>The Text Background Color has changed</summary>
		TextBackgroundColor = 8,
		/// <summary>The TextBold has changed</summary>
		TextBold = 0,
		/// <summary>The Text Color has changed</summary>
		TextColor = 7,
		/// <summary>The Text Font Face has changed</summary>
		TextFontFace = 5,
		/// <summary>The Text Font Size has changed</summary>
		TextFontSize = 6,
		/// <summary>The Text Horizontal Alignment has changed</summary>
		TextHorizontalAlignment = 3,
		/// <summary>The TextItalics has changed</summary>
		TextItalics = 1,
		/// <summary>The TextUnderline has changed</summary>
		TextUnderline = 2,
		/// <summary>The Text Vertical Alignment has changed</summary>
		TextVerticalAlignment = 4,
		/// <summary>Unknown.</summary>
		Unknown = -1,
	}

	#endregion

	#region ExportFileType Enumeration

	/// <summary>
	/// Export File Type enumeration.
	/// </summary>
	[Description("Export File Type enumeration.")]
	public enum ExportFileType
	{
		/// <summary>Bitmap file.</summary>
		[Description("Bitmap file.")]
		Bmp,
		/// <summary>JPEG file.</summary>
		[Description("JPEG file.")]
		Jpeg,
		/// <summary>PNG file.</summary>
		[Description("PNG file.")]
		Png,
	}

	#endregion

	#region ImageExportSeverityType Enumeration

	/// <summary>
	/// Image Export Severity Type enumeration.
	/// </summary>
	[Description("Image Export Severity Type enumeration.")]
	public enum ImageExportSeverityType : int
	{
		/// <summary>
		/// Warning is 0, so default(ImageExportSeverityType) and an unset field read as Warning.
		/// </summary>
		Warning = 0x0,
		Error = 0x1,
		Failure = 0x2,
	}

	#endregion
}
