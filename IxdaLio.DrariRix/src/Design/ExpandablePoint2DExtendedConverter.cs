using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{	
	/// <summary>
	/// Base class for converting <see cref="Point2DExtended"/> objects to and from various other representations.
	/// </summary>
	public class ExpandablePoint2DExtendedConverter : Point2DExtendedConverter
	{

		/// <summary>
		/// Creates an instance of <see cref="Point2DExtended"/> given a set of property values for the object.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="propertyValues">An <see cref="IDictionary"/> of new property values.</param>
		/// <returns>A new <see cref="Point2DExtended"/> built from the "X" and "Y" values of the given <see cref="IDictionary"/>.</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// Both entries are cast without checks, so a missing "X" or "Y" key yields null
			// arguments and a value of the wrong type throws InvalidCastException.
			return new Point2DExtended( (MeasurementUnitExtended)propertyValues["X"], (MeasurementUnitExtended)propertyValues["Y"] );
		}

		
		/// <summary>
		/// Determines if changing a value on this object should require a call to <see cref="CreateInstance(ITypeDescriptorContext,IDictionary)"/> to create a new value.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns><code>true</code> if the object should be autocreated.</returns> 
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the property grid rebuild the point through CreateInstance
			// whenever X or Y changes, rather than setting the sub-property on the existing
			// object.
			return true;
		}


		/// <summary>
		/// Retrieves the properties that are associated with the given object.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="value">An <see cref="Object"/> representing the object.</param>
		/// <param name="filter">An array of type <see cref="Attribute"/> that filters the properties to those that match the specified attributes.</param>
		/// <returns>An <see cref="PropertyDescriptorCollection"/> with properties that match the filter.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);
			if (props != null)
			{
				// Fixes the display order to X then Y; without it the grid sorts them
				// alphabetically, and any other properties follow after these two.
				props = props.Sort(new string[] { "X", "Y" });
			}
			
			// When the parent property is shown read-only, its X and Y sub-properties are wrapped
			// read-only too, so they cannot be edited through the expansion.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
			{
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(props);
			}

			return props;
		}
		

		/// <summary>
		/// Determines if the object has properties associated with it.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns><code>true</code> if this object has properties.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
