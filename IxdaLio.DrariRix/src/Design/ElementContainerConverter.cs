/*
 * Only formats a container: null becomes an empty string and any BaseObject becomes its Name.
 * Other values and other destination types go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Shows the container of an element by the container's name.
	/// </summary>
	public class ElementContainerConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string)) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return string.Empty;
				if (value is BaseObject)
					return ((BaseObject)value).Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
