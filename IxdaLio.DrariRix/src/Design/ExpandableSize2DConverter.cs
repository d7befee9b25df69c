/*
 * Makes a Size2D expand in a property grid into Width and Height entries. It rebuilds the size
 * from those two edited values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts instances of Size2D between different representations.
	/// </summary>
	public class ExpandableSize2DConverter : Size2DConverter
	{
		/// <summary>
		/// Both values must be measurement units. They are passed to the constructor width first,
		/// then height.
		/// </summary>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			return new Size2D((Measurement.IMeasurementUnit)propertyValues["Width"], (Measurement.IMeasurementUnit)propertyValues["Height"]);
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
				// Width is shown before Height rather than in alphabetical order.
				props = props.Sort(new string[] {"Width", "Height"});
			}

			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(props);
			else
				return props;
		}

		/// <summary>
		/// Returning true lets the grid expand the size into its child properties.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
