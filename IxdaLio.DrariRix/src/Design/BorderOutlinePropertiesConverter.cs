/*
 * Decides which properties of a border outline appear in a property grid, and in what order.
 * TypeDescriptor supplies the value's properties, cap, join, rounding and shadow entries are
 * dropped, and the rest are ordered. The result goes through ConvertToReadOnly under a read-only
 * parent. If no collection comes back, OutlinePropertiesConverter supplies it instead.
 */
using System;
using System.Collections;
using System.ComponentModel;

using DiagramRectangle = System.Drawing.Rectangle;
using DiagramImage = System.Drawing.Image;
using DiagramSize = System.Drawing.Size;
using DiagramPoint = System.Drawing.Point;
using DiagramIcon = System.Drawing.Icon;
using DiagramGraphics = System.Drawing.Graphics;
using DiagramGraphicsPath = System.Drawing.Drawing2D.GraphicsPath;
using DiagramSolidBrush = System.Drawing.SolidBrush;
using DiagramBrush = System.Drawing.Brush;
using DiagramPen = System.Drawing.Pen;
using DiagramColor = System.Drawing.Color;
using DiagramContentAlignment = System.Drawing.ContentAlignment;
using DiagramSmoothingMode = System.Drawing.Drawing2D.SmoothingMode;
using DiagramLineCap = System.Drawing.Drawing2D.LineCap;
using DiagramCustomLineCap = System.Drawing.Drawing2D.CustomLineCap;
using DiagramCompositingQuality = System.Drawing.Drawing2D.CompositingQuality;
using DiagramFillMode = System.Drawing.Drawing2D.FillMode;
using DiagramTextAlign = System.Drawing.StringAlignment;
using DiagramHatchBrush = System.Drawing.Drawing2D.HatchBrush;
using DiagramLinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;
using DiagramFont = System.Drawing.Font;
using DiagramUnit = System.Drawing.GraphicsUnit;
using DiagramLineJoin = System.Drawing.Drawing2D.LineJoin;
using DiagramCustomLineCapShape = System.Drawing.Drawing2D.AdjustableArrowCap;
using DiagramMatrix = System.Drawing.Drawing2D.Matrix;
using DiagramStringFormat = System.Drawing.StringFormat;
using DiagramStringTrimming = System.Drawing.StringTrimming;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Summary description for BorderOutlinePropertiesConverter.
	/// </summary>
	public class BorderOutlinePropertiesConverter : OutlinePropertiesConverter
	{
		public BorderOutlinePropertiesConverter()
		{
			
		}

		/// <summary>
		/// Expects a non-null context, because context.PropertyDescriptor is read on both paths.
		/// The filter is passed straight to TypeDescriptor.
		/// </summary>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] filter) 
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
			if (properties != null)
			{
				ArrayList propsList = new ArrayList();

				foreach(PropertyDescriptor pd in properties)
				{
					// This is an exclusion list, so any other property stays visible, including
					// ones added to the type later. Name matching is case-sensitive.
					if(pd.Name != "StartCap" && pd.Name != "EndCap" && pd.Name != "JoinStyle" && pd.Name != "Rounding" && pd.Name != "ShadowColor")
					{
						propsList.Add(pd);
					}
				}

				// Sort puts the listed names first in this order and then the rest alphabetically;
				// absent names are skipped. A value without CompoundStyle shows Color, DashStyle,
				// Weight, EnableAntialiasing, then the rest.
				PropertyDescriptorCollection sorted = new PropertyDescriptorCollection(propsList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]).Sort(new string[] {"Color", "DashStyle", "Weight", "CompoundStyle", "EnableAntialiasing"});
				// Under a ReadOnlyPropertyDescriptor parent, the result goes through
				// ConvertToReadOnly so the children match the parent's state.
				if (context.PropertyDescriptor is IxdaLio.Utility.ReadOnlyPropertyDescriptor)
				{
					return IxdaLio.Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(sorted);
				}
				return sorted;
			}
			else
			{
				// With no collection from TypeDescriptor, the base converter supplies the list
				// under the same read-only rule.
				if (context.PropertyDescriptor is IxdaLio.Utility.ReadOnlyPropertyDescriptor)
				{
					return IxdaLio.Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties(context, value, filter));
				}
				else
				{
					return base.GetProperties(context, value, filter);
				}
			}
			
		}
	}
}
