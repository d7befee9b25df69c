using System;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converter for the <see cref="IxdaLio.DrariRix.PropertyBagEntryDescriptor"/> type.
	/// </summary>
	[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification="This needs to be converted to managed C++ which removes warnings.")]
	public class PropertyBagEntryDescriptorConverter : StaticNameExpandableObjectConverter
	{
		/// <summary>
		/// Gets the collection of properties for the given object and the attributes.
		/// </summary>
		/// <param name="context">Descriptor context.</param>
		/// <param name="value">The object to get the properties descriptor collection for.</param>
		/// <param name="filter">The filter to use to filter the collection.</param>
		/// <returns>Collection of descriptors for the given object properties.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			// Values that are not a PropertyBagEntryDescriptor get the default properties, kept
			// read-only when the parent is read-only.
			if (value == null || !(value is PropertyBagEntryDescriptor))
			{
				if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
					return ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties(context, value, filter));
				else
					return base.GetProperties(context, value, filter);
			}

			PropertyBagEntryDescriptor propertyBagEntry = (PropertyBagEntryDescriptor)value;
			PropertyDescriptorCollection propertyBagEntryDescriptorCollection = TypeDescriptor.GetProperties(value, filter);
			PropertyDescriptor[] descriptorElement = new PropertyDescriptor[propertyBagEntryDescriptorCollection.Count];
			propertyBagEntryDescriptorCollection.CopyTo(descriptorElement, 0);
			for (int i = 0; i < descriptorElement.Length; i++)
			{
				// Only the first property named "Value", compared without case, is replaced so the
				// entry's value is edited through its own descriptor.
				if (string.Compare(descriptorElement[i].Name, "Value", true) == 0)
				{
					descriptorElement[i] = new PropertyBagEntryValuePropertyDescriptor(propertyBagEntry);
					break;
				}
			}

			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(descriptorElement);
			return new PropertyDescriptorCollection(descriptorElement);
		}

		/// <summary>
		/// Returns true indicating that the type supports the <see cref="System.ComponentModel.TypeConverter.GetProperties"/> method.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns the static name for the given value.
		/// </summary>
		/// <param name="context">Descriptor context.</param>
		/// <param name="culture">The current culture.</param>
		/// <param name="value">The value to return the static name for.</param>
		/// <param name="destinationType">Destination type for the name.</param>
		protected override string GetStaticName(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// The entry's own name is shown as its label instead of a name derived from the value.
			if (value != null && value is PropertyBagEntryDescriptor)
				return ((PropertyBagEntryDescriptor)value).Name;
			return base.GetStaticName (context, culture, value, destinationType);
		}
	}
}
