/*
 * Render engine for screen output: a GdiEngine whose CloneEngine accepts only GdiGraphics and
 * wraps that object's Graphics and unit type in a new screen engine. DeviceName reports "Screen".
 */
using System;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	public class RenderToScreenEngine : GdiEngine
	{
		protected RenderToScreenEngine( GdiGraphics graphics) : base( graphics)
		{
		}

		/// <summary>
		/// The caller's Graphics is switched to ClearType grid-fit text and high-quality smoothing,
		/// and these settings stay on that object after the engine is built, including for clones.
		/// </summary>
		public RenderToScreenEngine( Graphics graphics, MeasurementUnitType unitType) : base( graphics, unitType)
		{
			graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		}

		public override IRenderEngine CloneEngine( IRenderGraphics graphics)
		{
			if ( !( graphics is GdiGraphics))
			{
				throw new ArgumentException( "Only Gdi+ graphics object is supported!", "graphics");
			}
			return new RenderToScreenEngine( graphics.Graphics, graphics.UnitType);
		}

		public override string DeviceName
		{
			get
			{
				return "Screen";
			}
		}
	}
}
