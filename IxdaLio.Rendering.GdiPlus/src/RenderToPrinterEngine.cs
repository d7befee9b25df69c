/*
 * Render engine for printer output: a GdiEngine whose CloneEngine accepts only GdiGraphics and
 * wraps that object's Graphics and unit type in a new printer engine. DeviceName reports
 * "Printer". Unlike the screen engine, it leaves the Graphics rendering settings unchanged.
 */
using System;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	public class RenderToPrinterEngine : GdiEngine
	{
		protected RenderToPrinterEngine( GdiGraphics graphics) : base( graphics)
		{
		}

		public RenderToPrinterEngine( Graphics graphics, MeasurementUnitType unitType) : base( graphics, unitType)
		{
		}

		public override IRenderEngine CloneEngine( IRenderGraphics graphics)
		{
			if ( !( graphics is GdiGraphics))
			{
				throw new ArgumentException( "Only Gdi+ graphics object is supported!", "graphics");
			}
			return new RenderToPrinterEngine( graphics.Graphics, graphics.UnitType);
		}

		public override string DeviceName
		{
			get
			{
				return "Printer";
			}
		}
	}
}
