using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Expandable type converter for <see cref="IxdaLio.DrariRix.Geometry2D.Rectangle2D" /> instances. It overrides
	/// "CreateInstance()", "GetCreateInstanceSupported()", "GetProperties()" and "GetPropertiesSupported()"
	/// </summary>
	public class ExpandableRectangle2DConverter : Rectangle2DConverter
	{
		/// <summary>
		/// Creates an instance of the specified type using the specified context
		/// and an <see cref="System.Collections.IDictionary" /> of new property values.
		/// </summary>
		/// <param name="context">A type descriptor through which additional context can be provided</param>
		/// <param name="propertyValues">The new property values</param>
		/// <returns>The created object, or a null reference</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// The keys must match the property names that GetProperties returns. A missing key
			// gives null, and the cast then passes null to the constructor.
			return new Rectangle2D
				((IMeasurementUnit)propertyValues["X"],
				(IMeasurementUnit)propertyValues["Y"],
				(IMeasurementUnit)propertyValues["Width"],
				(IMeasurementUnit)propertyValues["Height"]);
		}

		/// <summary>
		/// Determines if changing a value on this object should require a call to
		/// <see cref="CreateInstance" /> to create a new value.
		/// </summary>
		/// <param name="context">A type descriptor through which additional context can be provided</param>
		/// <returns>true if the value should be replaced; otherwise, false if the value can be modified</returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// Editing X, Y, Width or Height builds a whole new Rectangle2D from all four values
			// instead of changing the existing instance.
			return true;
		}

		/// <summary>
		/// Gets a collection of properties for <see cref="IxdaLio.DrariRix.Geometry2D.Rectangle2D" />.
		/// </summary>
		/// <param name="context">A type descriptor through which additional context can be provided</param>
		/// <param name="value">The value of the object to get the properties for</param>
		/// <param name="filter">An array of attributes</param>
		/// <returns>The properties for <see cref="IxdaLio.DrariRix.Geometry2D.Rectangle2D" /></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			// Show just some properties
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
			// X and Y come first, then Width and Height, in the same order as the constructor
			// arguments.
			if (properties != null)
				properties = properties.Sort(new string[] { "X", "Y", "Width", "Height" });

			// Return read only descriptors
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);
			else
				return properties;
		}

		/// <summary>
		/// Determines if this object instance supports properties.
		/// </summary>
		/// <param name="context">A type descriptor through which additional context can be provided</param>
		/// <returns>true if properties are supported; otherwise, false</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// This lets the grid show the rectangle as an expandable node with its four
			// sub-properties.
			return true;
		}
	}
}
