/*
 * Lets a property grid and the designer handle a BezierCurve. It shows the curve as one line of
 * text and expands it into its four points. The curve can be rebuilt from edited point values, or
 * described as a constructor call for code generation. The four points always appear in the same
 * order: start, end, first control, second control.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts instances of BezierCurve between different representations.
	/// </summary>
	public class BezierCurveConverter : ExpandableObjectConverter
	{		
		/// <summary>
		/// Only these two targets are handled here; others are passed to the base converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			if (destinationType == typeof(string) ||
				destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			// The type must match BezierCurve exactly, so a derived type falls through to the base
			// conversion.
			if(value != null && value.GetType().Equals(typeof(BezierCurve)))
			{	
				CultureInfo ci = culture;
				// If no culture is supplied, the current culture provides both the number format
				// and the list separator.
				if (ci == null)
					ci = CultureInfo.CurrentCulture;

				BezierCurve curve = (BezierCurve)value;

				if (destinationType == typeof(string))
				{					
					// Each point is written in the chosen culture and followed by the list
					// separator. With a comma separator the result reads "Start: p, End: p,
					// Control1: p, Control2: p".
					return string.Format(ci.NumberFormat,
						"Start: {0}{1} End: {2}{3} Control1: {4}{5} Control2: {6}",						
						curve.StartPoint.ToString(ci),
						ci.TextInfo.ListSeparator,
						curve.EndPoint.ToString(ci),
						ci.TextInfo.ListSeparator,
						curve.ControlPoint1.ToString(ci),
						ci.TextInfo.ListSeparator,
						curve.ControlPoint2.ToString(ci));
				}
				else if (destinationType == typeof(InstanceDescriptor))
				{
					// This looks up the four-Point2D constructor. The argument array below must
					// keep the same order as its parameters.
					ConstructorInfo info = typeof(BezierCurve).GetConstructor(
						new System.Type[]{typeof(Point2D), typeof(Point2D), typeof(Point2D), typeof(Point2D)});                                                                          						

					object[] values = new object[] {
										curve.StartPoint, 
										curve.EndPoint, 
										curve.ControlPoint1, 
										curve.ControlPoint2};
					
					return new InstanceDescriptor(info, values);
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// The property grid supplies the edited child values under these property names. Each
			// value is cast to Point2D and passed in the constructor's order.
			return new BezierCurve(
				(Point2D)propertyValues["StartPoint"], 
				(Point2D)propertyValues["EndPoint"], 
				(Point2D)propertyValues["ControlPoint1"], 
				(Point2D)propertyValues["ControlPoint2"]);		
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);

			if (props != null)
			{
				// The points are shown in constructor order rather than alphabetically.
				props = props.Sort(new string[] {"StartPoint", "EndPoint", "ControlPoint1", "ControlPoint2"});
			}

			// If the parent descriptor is read-only, the expanded points are read-only as well.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(props);
			else
				return props;
		}
	}
}
