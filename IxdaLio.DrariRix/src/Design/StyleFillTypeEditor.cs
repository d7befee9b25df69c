using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Paints a preview of a FillType in the property grid with the colours of the edited fill:
	/// a solid swatch, a gradient from Color to EndColor, or a hatch of the two. Image paints nothing.
	/// </summary>
	public class StyleFillTypeEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (!(e.Value is FillType))
				return;
			Color color = Color.Black;
			Color endColor = Color.White;
			FillProperties fill = e.Context != null ? e.Context.Instance as FillProperties : null;
			if (fill != null)
			{
				color = fill.Color;
				endColor = fill.EndColor;
			}
			Brush brush = null;
			switch ((FillType)e.Value)
			{
				case FillType.Solid:
					brush = new SolidBrush(color);
					break;
				case FillType.Gradient:
					brush = new LinearGradientBrush(e.Bounds, color, endColor, LinearGradientMode.Horizontal);
					break;
				case FillType.Hatch:
					brush = new HatchBrush(HatchStyle.DiagonalCross, color, endColor);
					break;
			}
			if (brush == null)
				return;
			using (brush)
				e.Graphics.FillRectangle(brush, e.Bounds);
		}
	}
}
