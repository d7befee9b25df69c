using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converter for <see cref="ElementPointPositionType"/> that hides the custom value from the standard values.
	/// </summary>
	public class ElementPointPositionTypeConverter : EnumConverter
	{
		
		/// <summary>
		/// For creating instance of this class
		/// </summary>
		/// <param name="type">The enum type to create convertor with</param>
		public ElementPointPositionTypeConverter(System.Type type) : base(type)
		{
		}

		/// <summary>
		/// Return list values of ElementPointPositionType except custom.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <returns>A <see cref="StandardValuesCollection"/> that holds a standard set of valid values, or null if the data type does not support a standard set of values.</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			// The list is built from the enum itself, so new members appear automatically; only
			// Custom is left out.
			Array enumValues = System.Enum.GetValues(typeof(ElementPointPositionType));
			for (int i = 0; i < enumValues.Length; i++)
			{
				// Custom is still a valid value for the property, it is just not offered in the
				// drop-down list.
				if ((ElementPointPositionType)enumValues.GetValue(i) != ElementPointPositionType.Custom )
				{
					values.Add((ElementPointPositionType)enumValues.GetValue(i));
				}
			}

			return new StandardValuesCollection(values);
		}
	}
}
