#region using

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

#endregion

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Provides the sorted, expandable properties of a PolysplineElement.
	/// </summary>
	public class PolysplineConverter : NoNameExpandableObjectConverter
	{
		/// <summary>
		/// Gets the properties of the PolysplineElement, sorted in the given order.
		/// </summary>
		/// <param name="context"> The context from where the method is invoked. </param>
		/// <param name="value"> An object to get the properties from. </param>
		/// <param name="filter"> An array of attributes. </param>
		/// <exception cref="ArgumentNullException">Thrown when the value is a null reference</exception>
		/// <exception cref="NullReferenceException">Thrown when the filter array is null.</exception>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] filter)
		{
			PropertyDescriptorCollection pdc;
			
			// TypeDescriptor.GetProperties throws on a null value, so the converter must only be
			// asked for an existing PolysplineElement.
			pdc = TypeDescriptor.GetProperties(value, filter);

			if (pdc != null)
				pdc = pdc.Sort(new String[] {"Points", "Elements"});

			// Context is dereferenced without a null check, so this converter needs a grid
			// context; under a read-only parent every child descriptor is wrapped as read-only
			// too.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(pdc);

			return pdc;
		}
	}

	/// <summary>
	/// Represents a custom converter for the Margins2D structure.
	/// </summary>
	public class ExpandableMargins2DConverter : Margins2DConverter 
	{
		/// <summary>
		/// Returns whether changing a value on this object requires a call to the CreateInstance method to create a new value. 
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <returns>Always returns true because a call to the CreateInstance method is required to create a new value.</returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{ return true; }

		/// <summary>
		/// Creates a Margins2D instance.
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <param name="propertyValues">A dictionary of new property values. </param>
		/// <returns>A new Margins2D instance.</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
			{ return new Margins2D((IMeasurementUnit)propertyValues["Left"], (IMeasurementUnit)propertyValues["Top"], (IMeasurementUnit)propertyValues["Right"], (IMeasurementUnit)propertyValues["Bottom"]); }
		
		/// <summary>
		/// Gets the PropertyDescriptorCollection containing the custom sorted Margins2D properties.
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <param name="value">The Margins2D object to get the properties from.</param>
		/// <param name="filter">An array of attributes, specifying the properties to get from the source value.</param>
		/// <exception cref="ArgumentNullException">Thrown when the value is a null reference</exception>
		/// <exception cref="NullReferenceException">Thrown when the filter array is null.</exception>
		/// <returns>A PropertyDescriptorCollection or a null reference if there are no properties available.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] filter)
		{
			PropertyDescriptorCollection pdc;

			// Properties come from the value's own type descriptor, not from base.GetProperties,
			// so the Left/Top/Right/Bottom names must match the Margins2D members exactly.
			pdc = TypeDescriptor.GetProperties(value, filter);
			
			if (pdc != null)
				pdc = pdc.Sort(new String[]{"Left", "Top", "Right", "Bottom"});

			// A read-only parent makes the sides read-only as well, so CreateInstance is never
			// reached through an edit of a locked margin.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(pdc);

			return pdc;
		}

		/// <summary>
		/// Returns whether this object supports properties. 
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <returns>Always true.</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return true; }
	}

	/// <summary>
	/// Represents a custom converter for the LineCap class.
	/// </summary>
	public class ExpandableLineCapConverter : LineCapConverter
	{
		/// <summary>
		/// Creates a LineCap instance.
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <param name="propertyValues">A dictionary of new property values. </param>
		/// <returns>A new LineCap instance.</returns>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
			{ return new LineCap((LineCapStyle)propertyValues["Style"], (LineCapSize)propertyValues["Size"], (bool)propertyValues["Filled"]); }
		
		/// <summary>
		/// Returns whether changing a value on this object requires a call to the CreateInstance method to create a new value. 
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <returns>Always returns true because a call to the CreateInstance method is required to create a new value.</returns>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) { return true; }
		
		/// <summary>
		/// Gets the PropertyDescriptorCollection containing the custom sorted LineCap properties.
		/// </summary>
		/// <param name="context">Provides a format for context. </param>
		/// <param name="value">The LineCap object to get the properties from.</param>
		/// <param name="filter">An array of attributes, specifying the properties to get from the source value.</param>
		/// <exception cref="ArgumentNullException">Thrown when the value is a null reference</exception>
		/// <exception cref="NullReferenceException">Thrown when the filter array is null.</exception>
		/// <returns>A PropertyDescriptorCollection or a null reference if there are no properties available.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, Attribute[] filter)
		{
			PropertyDescriptorCollection pdc;
			
			// The names listed here must match the keys read in CreateInstance; a renamed property
			// would make the cast there fail on a null entry.
			pdc = TypeDescriptor.GetProperties(value, filter);

			if (pdc != null)
				pdc = pdc.Sort(new String[]{"Size", "Style", "Filled"});

			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(pdc);

			return pdc;
		}
		
		/// <summary>
		/// Returns whether this object supports properties. 
		/// </summary>
		/// <param name="context">Provides a format for context.</param>
		/// <returns>Always true.</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return true; }
	}


	/// <summary>
	/// Represents a custom converter for the ElementPointShapeType enumeration.
	/// This converter doesn't allow to use the Custom value.
	/// </summary>
	public class ElementPointShapeTypeConverter : EnumConverter
	{
		/// <summary>
		/// Initializes a new instance of the ElementPointShapeTypeConverter class.  
		/// </summary>
		/// <param name="type">A Type that represents the type of enumeration to associate with this enumeration converter. </param>
		/// <exception cref="ArgumentNullException">If the specified type is a null reference.</exception>
		/// <exception cref="ArgumentException">If the specified type is not an enum.</exception>
		public ElementPointShapeTypeConverter(Type type) : base(type)
		{}

		/// <summary>
		/// Returns a collection of standard values for the enumeration type.
		/// This implementation returns every enumerations value exluding the Custom value.
		/// </summary>
		/// <param name="context">Provides a format context that can be used to extract additional information about the environment from which this converter is invoked.</param>
		/// <returns>A TypeConverter.StandardValuesCollection that holds a standard set of valid values, or a null reference if the data type does not support a standard set of values.</returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList validValues;
			Array enumVals;

			validValues = new ArrayList();
			// Values are read from ElementPointShapeType directly rather than the type passed to
			// the constructor, so this converter only suits that enumeration.
			enumVals = Enum.GetValues(typeof(ElementPointShapeType));

			for (int i=0 ; i < enumVals.Length ; i++)
			{
				// Custom is hidden from the drop-down because it cannot be picked as a plain
				// value; every other member is offered in declaration order.
				if (((ElementPointShapeType)enumVals.GetValue(i)) != ElementPointShapeType.Custom)
					validValues.Add(((ElementPointShapeType)enumVals.GetValue(i)));
			}

			// Exclusivity is left to the base EnumConverter, so a typed-in Custom may still
			// convert even though it is not listed.
			return new TypeConverter.StandardValuesCollection(validValues);
		}
	}
}
