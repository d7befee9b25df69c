/*
 * Turns a Margins2D into text and back for the property grid, using the shared
 * MeasurementUnitConverter helpers for each of the four sides. This keeps list separator, number
 * format and unit names the same as in the other geometry converters. Parsing splits the text at
 * the culture's list separator and demands exactly four parts in left, top, right, bottom order,
 * with unitless parts taking DefaultUnitType. Formatting joins the four sides with the separator
 * and a space.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a Margins2D to and from its text "left; top; right; bottom" (the list separator of
	/// the culture).
	/// </summary>
	public class Margins2DConverter : TypeConverter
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
				// With en-US the separator is ',', so "5, 5, 10 cm, 5" gives four parts, and
				// ParseUnit trims the space after each comma. Three or five parts throw before any
				// number is parsed.
				if (parts.Length != 4)
					throw new FormatException("Margins are written as left, top, right and bottom");
				return new Margins2D(MeasurementUnitConverter.ParseUnit(parts[0], culture, defaultUnitType),
					MeasurementUnitConverter.ParseUnit(parts[1], culture, defaultUnitType),
					MeasurementUnitConverter.ParseUnit(parts[2], culture, defaultUnitType),
					MeasurementUnitConverter.ParseUnit(parts[3], culture, defaultUnitType));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Margins2D)
			{
				Margins2D margins = (Margins2D)value;
				return MeasurementUnitConverter.JoinList(culture, margins.Left, margins.Top, margins.Right, margins.Bottom);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
