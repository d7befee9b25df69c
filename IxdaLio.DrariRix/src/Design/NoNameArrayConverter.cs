using System;
using System.ComponentModel;
using System.Globalization;

namespace IxdaLio.DrariRix.Design
{

	/// <summary>
	/// Represents the special type of StaticNameArrayConverter that always returns empty name for any value passed
	/// This may be used as a base for sitiation where you really do not need any name because a value knows what to
	/// do with itself.
	/// </summary>
	public class NoNameArrayConverter : StaticNameArrayConverter
	{
		/// <summary>
		/// Every element gets an empty name whatever its value, culture or destination type.
		/// </summary>
		protected override string GetStaticName(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return String.Empty;
		}
	}
}
