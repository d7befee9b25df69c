/*
 * Converts UnitPercentage values, which hold a ratio, to and from text in percent. Parsing divides
 * the number by 100, and formatting multiplies by 100 and appends " %". A null culture falls back
 * to the current culture in both directions.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a UnitPercentage to and from its text in percent ("25 %" for the ratio 0.25).
	/// </summary>
	public class UnitPercentageConverter : TypeConverter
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
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				// Surrounding spaces and any trailing percent signs are stripped, so "25 %"
				// becomes "25", parses as 25 and is divided to 0.25. Text that strips to nothing
				// makes double.Parse throw FormatException.
				string text = ((string)value).Trim().TrimEnd('%').Trim();
				// AllowThousands accepts group separators, so "1,000 %" under an English culture
				// gives the ratio 10.
				return new UnitPercentage(double.Parse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture.NumberFormat) / 100.0);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is UnitPercentage)
			{
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				return (((UnitPercentage)value).Value * 100.0).ToString(culture.NumberFormat) + " %";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
