using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Measurement ;
using IxdaLio.Serialization ;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// MeasurementUnitConverter is a type converter that converts a measurement unit
	/// to various types.
	/// </summary>
	public class ExpandableMeasurementUnitConverter : MeasurementUnitConverter
	{
		#region ExpendableMeasurementUnitConverter Methods

		/// <summary>
		/// Creates a MeasuremntUnit instance.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="propertyValues"></param>
		/// <returns>A MeasurementUnit object</returns>
		public override object CreateInstance(ITypeDescriptorContext context,
		IDictionary propertyValues)
		{
			// The grid passes the current sub-property values keyed by property name; both keys
			// must be present and of these exact types, or the casts throw.
			MeasurementUnit newunit = new MeasurementUnit((double) propertyValues["Value"],
				(MeasurementUnitType) propertyValues["UnitType"]);

			return newunit;
		}

		/// <summary>
		/// Returns true if changing a property on MeasurementUnit will call CreateInstance.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>True</returns>
		public override bool GetCreateInstanceSupported( ITypeDescriptorContext context )
		{
			// Returning true makes the grid rebuild the whole unit through CreateInstance whenever
			// one part changes, instead of setting the part on the existing value.
			return true;
		}

		/// <summary>
		/// Returns the properties of a MeasurementUnit.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		/// <param name="filter"></param>
		/// <returns>Collection of MeasurementUnit properties.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
		object value, Attribute[] filter)
		{
			// Properties come from the value itself, so an editor can expand a unit into its
			// parts.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
			if (properties != null) 
			{
				// Sorting fixes the expanded order as Value then UnitType, whatever order
				// reflection gives.
				properties = properties.Sort(new string[] 
						 {
						  "Value","UnitType"});
			}
			// When the owning property is read-only, the child properties are made read-only too,
			// so the parts cannot be edited through the expansion.
			if( context.PropertyDescriptor is ReadOnlyPropertyDescriptor )
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);

			return properties;
		}

		/// <summary>
		/// Returns true of GetProperties is implemented on MeasurementUnit.
		/// </summary>
		/// <param name="context"></param>
		/// <returns>True</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		#endregion

	}



}
