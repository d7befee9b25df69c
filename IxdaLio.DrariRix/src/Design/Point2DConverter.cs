/*
 * Converts a Point2D for the property grid with the same MeasurementUnitConverter helpers as the
 * margins converter. Parsing splits at the first character of the culture's list separator and
 * requires exactly two parts. Each part is parsed as a measurement unit, and unitless parts take
 * DefaultUnitType. Formatting joins the formatted X and Y with the separator and a space.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a Point2D to and from its text "x; y" (the list separator of the culture).
	/// </summary>
	public class Point2DConverter : TypeConverter
	{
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
				// With en-US, "10, 20 cm" gives x 10 mm and y 20 cm, while "10 20" is a single
				// part and throws.
				if (parts.Length != 2)
					throw new FormatException("A point is written as x and y");
				return new Point2D(MeasurementUnitConverter.ParseUnit(parts[0], culture, defaultUnitType),
					MeasurementUnitConverter.ParseUnit(parts[1], culture, defaultUnitType));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Point2D)
			{
				Point2D point = (Point2D)value;
				return MeasurementUnitConverter.JoinList(culture, point.X, point.Y);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
