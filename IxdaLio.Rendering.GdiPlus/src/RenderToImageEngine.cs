/*
 * Stores and reports a device name for a GDI+ engine that renders to an image. The constructors
 * default it to Image. The bool constructor can switch it to Thumbnail, and the string constructor
 * checks its argument against the three allowed names. DeviceName, RenderingDevice and
 * RenderingThumbnail all read the one stored field. CloneEngine builds a new engine over a given
 * GdiGraphics through the protected constructor and copies the name across.
 */
using System;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using System.ComponentModel;

namespace IxdaLio.Rendering.GdiPlus
{
	/// <summary>
	/// Image engine whose device name is one of Image, Thumbnail or Overview.
	/// </summary>
	[Description("Render To Image Engine class.")]
	public class RenderToImageEngine : GdiEngine 
	{
		#region Class data members

		/// <summary>
		/// Read by DeviceName, RenderingDevice and RenderingThumbnail, so one assignment changes
		/// what all three report.
		/// </summary>
		[Description("The rendering device for the image engine.")]
		private string renderingDevice;

		#endregion

		#region Class constructors

		/// <summary>
		/// Used by CloneEngine, which overwrites the device name right after construction.
		/// </summary>
		[Description("Constructor.")]
		protected RenderToImageEngine(GdiGraphics graphics)
			: base(graphics)
		{
			renderingDevice = "Image";
		}

		[Description("Constructor.")]
		public RenderToImageEngine(System.Drawing.Graphics graphics, MeasurementUnitType unitType)
			: base(graphics, unitType)
		{
			renderingDevice = "Image";
		}

		[Description("Constructor.")]
		public RenderToImageEngine(System.Drawing.Graphics graphics, MeasurementUnitType unitType, bool renderingThumbnail)
			: base(graphics, unitType)
		{
			renderingDevice = "Image";
			// False keeps the Image default set just above.
			if (renderingThumbnail)
			{
				renderingDevice = "Thumbnail";
			}
		}

		[Description("Constructor.")]
		public RenderToImageEngine(System.Drawing.Graphics graphics, MeasurementUnitType unitType, string renderingDevice)
			: base(graphics, unitType)
		{
			// Null or empty passes the check and is stored as it is, replacing the Image default.
			this.renderingDevice = "Image";
			if (!string.IsNullOrEmpty(renderingDevice) &&
				renderingDevice != "Image" &&
				renderingDevice != "Thumbnail" &&
				renderingDevice != "Overview")
			{
				throw new ArgumentException("Invalid rendering device for image rendering engine", "renderingDevice");
			}

			this.renderingDevice = renderingDevice;
		}

		#endregion

		#region Methods

		public override IRenderEngine CloneEngine(IRenderGraphics graphics)
		{
			// Null is rejected here too, because the is check fails for null.
			if (!(graphics is GdiGraphics))
			{
				throw new ArgumentException("Only Gdi+ graphics object is supported!", "graphics");
			}

			// The clone shares the given graphics and copies only the device name.
			RenderToImageEngine imageEngine = new RenderToImageEngine(graphics as GdiGraphics);
			imageEngine.renderingDevice = RenderingDevice;
			return imageEngine;
		}

		#endregion

		#region Properties

		[Description("The render device name.")]
		public override string DeviceName
		{
			get
			{
				return renderingDevice;
			}
		}

		[Description("The rendering device for this rendering engine.")]
		public virtual string RenderingDevice
		{
			get
			{
				return renderingDevice;
			}
			set
			{
				// Unlike the constructor, null and empty are rejected here.
				if (value != "Image" &&
					value != "Thumbnail" &&
					value != "Overview")
				{
					throw new ArgumentException("Invalid rendering device for image rendering engine", "value");
				}
				renderingDevice = value;
			}
		}

		[Description("The flag to indicate that the rendering is generating a thumbnail.")]
		public virtual bool RenderingThumbnail
		{
			get
			{
				// Compares with Thumbnail only, so both Overview and Image read false.
				return renderingDevice == "Thumbnail";
			}
			set
			{
				if (value)
				{
					renderingDevice = "Thumbnail";
				}
				else
				{
					// Setting false also turns Overview into Image.
					renderingDevice = "Image";
				}
			}
		}

		#endregion
	}
}
