using System;
using System.ComponentModel;
using IxdaLio.Utility;
using System.Diagnostics.CodeAnalysis;

namespace IxdaLio.DrariRix.Design
{
	using IxdaLio.Utility;

	/// <summary>
	/// Custom type converter for the <see cref="IxdaLio.DrariRix.SnappingStrength"/> type.
	/// </summary>
	[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification="This needs to be converted to managed C++ which removes warnings.")]
	public class SnappingStrengthConverter : NoNameExpandableObjectConverter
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
			// SnappingOptions must contain both None and All, or the array sized at names.Length -
			// 2 will not match the number of entries filled.
			string[] names = Enum.GetNames(typeof(SnappingOptions));
			Array values = Enum.GetValues(typeof(SnappingOptions));

			PropertyDescriptor[] descriptors = new PropertyDescriptor[names.Length - 2];
			int index = 0;
			for (int i = 0; i < names.Length; i++)
			{
				SnappingOptions opt = (SnappingOptions)values.GetValue(i);
				switch(opt)
				{
					case SnappingOptions.None:
					case SnappingOptions.All:
						// These are not valid choices here, skip them
						continue;
					default:
						descriptors[index++] = new SnappingStrengthPropertyDescriptor(opt);
						break;
				}
			}
			PropertyDescriptorCollection descriptor = new PropertyDescriptorCollection(descriptors);
			// When the parent property is read-only, every child descriptor is also made
			// read-only.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(descriptor);
			return descriptor;
		}
	}
}
