/*
 * Converts Size2D values to and from culture-dependent text for the property grid. Parsing splits
 * the text with SplitList and requires exactly two parts, width then height, each read by
 * ParseUnit with DefaultUnitType. Formatting joins Width and Height with JoinList in the same
 * order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a Size2D to and from its text "width; height" (the list separator of the culture).
	/// </summary>
	public class Size2DConverter : TypeConverter
	{
		/// <summary>
		/// Millimeter unless a caller sets DefaultUnitType before converting.
		/// </summary>
		private MeasurementUnitType defaultUnitType = MeasurementUnitType.Millimeter;

		/// <summary>
		/// Unit type given to parsed values that name no unit.
		/// </summary>
		public MeasurementUnitType DefaultUnitType
		{
			get { return defaultUnitType; }
			set { defaultUnitType = value; }
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string)) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string)) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string[] parts = MeasurementUnitConverter.SplitList((string)value, culture);
				// One value or three values throw FormatException; nothing is parsed until the
				// count is right.
				if (parts.Length != 2)
					throw new FormatException("A size is written as width and height");
				return new Size2D(MeasurementUnitConverter.ParseUnit(parts[0], culture, defaultUnitType),
					MeasurementUnitConverter.ParseUnit(parts[1], culture, defaultUnitType));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Size2D)
			{
				Size2D size = (Size2D)value;
				return MeasurementUnitConverter.JoinList(culture, size.Width, size.Height);
			}
			// Other destination types, or values that are not a Size2D, fall to TypeConverter. Its
			// default turns a value into a string through ToString and throws
			// NotSupportedException for other destination types.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
