/*
 * Converts a Point2DExtended for the property grid. Each coordinate is handled by a new
 * MeasurementUnitExtendedConverter, so either may be a percentage or an absolute unit. Parsing
 * splits at the culture's list separator and requires exactly two parts. Formatting joins the two
 * coordinate texts with the list separator and a space.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a Point2DExtended to and from its text "x; y" (the list separator of the culture),
	/// each coordinate a percentage or a measurement unit.
	/// </summary>
	public class Point2DExtendedConverter : TypeConverter
	{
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
				if (parts.Length != 2)
					throw new FormatException("A point is written as x and y");
				// The inner converter uses its own millimeter default for unitless absolute
				// coordinates, since this class has no unit type to pass on.
				MeasurementUnitExtendedConverter converter = new MeasurementUnitExtendedConverter();
				return new Point2DExtended((MeasurementUnitExtended)converter.ConvertFrom(context, culture, parts[0]),
					(MeasurementUnitExtended)converter.ConvertFrom(context, culture, parts[1]));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Point2DExtended)
			{
				// Culture is resolved here because ListSeparator is read directly, not through the
				// MeasurementUnitConverter helpers that resolve it themselves.
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				Point2DExtended point = (Point2DExtended)value;
				MeasurementUnitExtendedConverter converter = new MeasurementUnitExtendedConverter();
				return converter.ConvertTo(context, culture, point.X, typeof(string)) + culture.TextInfo.ListSeparator + " "
					+ converter.ConvertTo(context, culture, point.Y, typeof(string));
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
