/*
 * Narrows the property-grid view of a ruler hint outline to Color, DashStyle and Weight, in that
 * order. It uses the same TypeDescriptor lookup and read-only handling as the border converter. If
 * no collection comes back, OutlinePropertiesConverter supplies it instead.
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
	/// Summary description for RulerHintOutlinePropertiesConverter.
	/// </summary>
	public class RulerHintOutlinePropertiesConverter : OutlinePropertiesConverter
	{
		public RulerHintOutlinePropertiesConverter()
		{
			
		}

		/// <summary>
		/// Expects a non-null context, because context.PropertyDescriptor is read on both paths.
		/// The filter goes straight to TypeDescriptor, so a filter that rejects one of the three
		/// names leaves that name out.
		/// </summary>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] filter) 
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
			if (properties != null)
			{
				ArrayList propsList = new ArrayList();

				foreach(PropertyDescriptor pd in properties)
				{
					// This is an inclusion list, so every other property is hidden, including ones
					// added to the type later. Name matching is case-sensitive.
					if(pd.Name == "Color" || pd.Name == "DashStyle" || pd.Name == "Weight")
					{
						propsList.Add(pd);
					}
				}

				// Only the three listed names survive the filter, so Sort yields exactly Color,
				// DashStyle, Weight, minus any that were missing. If none matched, the collection
				// is empty rather than null.
				PropertyDescriptorCollection sorted = new PropertyDescriptorCollection(propsList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]).Sort(new string[] {"Color","DashStyle", "Weight"});
				// Under a ReadOnlyPropertyDescriptor parent, the kept descriptors go through
				// ConvertToReadOnly.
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
