/*
 * Orders Color values by alpha, then hue, then saturation, then brightness, each ascending, so a
 * sort groups colors by transparency and then along the color wheel. Equal colors return 0, and so
 * do colors that differ only in name, because every component then ties.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
    [DescriptionAttribute("Web Color Comparer class.")]
	internal class WebColorComparer : IComparer
	{
        public int Compare(object x, object y) 
        {  
			if ( !((Color)x).Equals( (Color) y )  ) 
				if (((Color)x).A < ((Color)y).A)
					return -1;
				else if (((Color)x).A > ((Color)y).A)
					return 1;
				else if (((Color)x).GetHue() < ((Color)y).GetHue())
					return -1;
				else if (((Color)x).GetHue() > ((Color)y).GetHue()) 
					return 1;
				else if (((Color)x).GetSaturation() < ((Color)y).GetSaturation())
					return -1;
				else if (((Color)x).GetSaturation() > ((Color)y).GetSaturation())
					return 1;
				else if (((Color)x).GetBrightness() < ((Color)y).GetBrightness())
					return -1;
				else if (((Color)x).GetBrightness() > ((Color)y).GetBrightness())
					return 1;
				else
					return 0;
			else
				return 0;
		}
	}
}
