using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	/// <summary>
	/// Full page image rendering engine.
	/// </summary>
    public class RenderToGridImageEngine: GdiEngine
    {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="graphics"></param>
		[Description("Constructor.")]
        protected RenderToGridImageEngine( GdiGraphics graphics ): base( graphics )
        {
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="graphics"></param>
		[Description("Constructor.")]
        public RenderToGridImageEngine( Graphics graphics, MeasurementUnitType unitType ): base( graphics, unitType )
        {
        }

        /// <summary>
        /// Creates a copy of this rendering engine that employs the specified graphics.
        /// </summary>
        /// <param name="graphics"></param>
        /// <returns></returns>
		[Description("Creates a copy of this rendering engine that employs the specified graphics.")]
        public override IRenderEngine CloneEngine( IRenderGraphics graphics )
        {
            if ( !(graphics is GdiGraphics) )
            {
                throw new ArgumentException( "Only Gdi+ graphics object is supported!", "graphics" );
            }

            return new RenderToGridImageEngine( graphics as GdiGraphics );
        }

		#region Public engine properties

		/// <summary>
		/// The render device name.
		/// </summary>
		[Description("The render device name.")]
		public override string DeviceName
		{
			get
			{
				return "WebImage";
			}
		}
		
		#endregion
	}
}
