using System.Reflection;
using System.Drawing;
using System.Drawing.Design;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// UITypeEditor dropdown control of <see cref="IxdaLio.DrariRix.HatchType"/> values.
	/// </summary>
	public class StyleHatchTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Overridden to draw the hatched rectangle if the editor is presented in expanded mode.
		/// </summary>
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Overridden to draw the hatched rectangle if the editor is presented in expanded mode.
		/// </summary>
		/// <param name="e"></param>
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is HatchType)
			{
				// Black and white are the defaults when the instance has no Color or EndColor
				// property.
				Color back = Color.Black;
				Color fore = Color.White;

				// Try to find both fill color and end color to be able to paint the hatch brush correctly
				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyInfo prop = e.Context.Instance.GetType().GetProperty("Color");
					if (prop != null)
						back = (Color)prop.GetValue(e.Context.Instance, null);
					prop = e.Context.Instance.GetType().GetProperty("EndColor");
					if (prop != null)
						fore = (Color)prop.GetValue(e.Context.Instance, null);
				}

				// An empty or transparent color would make the hatch invisible, so it is replaced
				// with the default.
				if (back == Color.Empty || back == Color.Transparent)
					back = Color.Black;
				if (fore == Color.Empty || fore == Color.Transparent)
					fore = Color.White;

				// Make sure the colors are different
				if (back == fore)
					fore = Color.FromArgb(back.B, back.R, back.G);

				// HatchType.None paints nothing. Any other value is cast to HatchStyle, so the two
				// enums must line up value for value.
				if ((HatchType)e.Value != HatchType.None)
				{
					Brush brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)e.Value, back, fore);
					using (brush)
						e.Graphics.FillRectangle(brush, e.Bounds);
				}
			}
		}
	}
}
