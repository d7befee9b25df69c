/*
 * Orders Color values by their Name using a case-sensitive, culture-invariant string comparison; a
 * non-Color argument throws on the cast.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace IxdaLio.ToolBox.ColorPicker
{
    [DescriptionAttribute("System Color Comparer class.")]
	internal class SystemColorComparer : IComparer
	{
        public int Compare(object x, object y) 
        {  			
			return String.Compare( ((Color)x).Name, ((Color)y).Name, false, CultureInfo.InvariantCulture);
		}
	}
}
