using System;
using System.ComponentModel;
using System.Collections;

namespace IxdaLio.DrariRix.Design
{
	using IxdaLio.Utility;

	/// <summary>
	/// Provides a type converter to convert <see cref="IxdaLio.DrariRix.Outline"/> to and from
	/// <see cref="System.String"/> objects.
	/// </summary>
	/// <remarks>
	/// This converter is used for a special case of the <see cref="IxdaLio.DrariRix.Guide"/> element only,
	/// where this converter only shows relevant (Color, DashStyle and Weight) outline properties
	/// which will be used for drawing the guide in the preview control. Also, the values are not expandable
	/// by the user (will not have a '+' sign next to them).
	/// </remarks>
	public class GuideOutlinePropertiesConverter : OutlinePropertiesConverter 
	{
		/// <summary>
		/// Converts the given value to the collection object if any relevant properties exist.
		/// </summary>
		/// <param name="context">Descrptor context.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="filter">Filter for the descriptors.</param>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			// Only show Color, DashStyle and Weight properties since these are relevant for the guide (no fill)
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, filter);
			// Only Color, DashStyle and Weight are shown, always in that order, because a guide
			// has no fill.
			if (propertyDescriptorCollection != null)
			{
				ArrayList properties = new ArrayList();
				foreach (PropertyDescriptor propertyDescriptor in propertyDescriptorCollection)
				{
					// Check the property name
					if (propertyDescriptor.Name == "Color" || propertyDescriptor.Name == "DashStyle" || propertyDescriptor.Name == "Weight")
						properties.Add(propertyDescriptor);
				}

				// Sort the properties in the proper order
				PropertyDescriptorCollection propertyCollection = new PropertyDescriptorCollection(properties.ToArray(typeof(System.ComponentModel.PropertyDescriptor)) as PropertyDescriptor[]);
				PropertyDescriptorCollection returnCollection = propertyCollection.Sort(new string[] { "Color", "DashStyle", "Weight" });

				if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
					return ReadOnlyPropertyDescriptor.ConvertToReadOnly(returnCollection);
				return returnCollection;
			}

			// Reached only when no descriptors are returned for the value.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties(context, value, filter));
			return base.GetProperties(context, value, filter);
		}
	}
}
