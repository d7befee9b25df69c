/*
 * Converts Scale values to and from text made of two measurement units joined by a colon. Parsing
 * reads the left part as the scaled unit and the right part as the original unit, through
 * ParseUnit with DefaultUnitType. Formatting writes each unit with FormatUnit and joins them with
 * " : ".
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a Scale to and from its text "scaled unit : original unit" ("1 cm : 1 m").
	/// </summary>
	public class ScaleConverter : TypeConverter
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
				// The colon is fixed and does not depend on the culture, unlike the list separator
				// that the size and rectangle converters use. "1 cm : 1 m" gives the parts "1 cm "
				// and " 1 m".
				string[] parts = ((string)value).Split(':');
				// Text with no colon, or with more than one, such as "1:2:3", throws
				// FormatException.
				if (parts.Length != 2)
					throw new FormatException("A scale is written as \"scaled unit : original unit\"");
				return new Scale(MeasurementUnitConverter.ParseUnit(parts[0], culture, defaultUnitType),
					MeasurementUnitConverter.ParseUnit(parts[1], culture, defaultUnitType));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Scale)
			{
				Scale scale = (Scale)value;
				// The scaled unit is written first, matching the order ConvertFrom reads the
				// parts.
				return MeasurementUnitConverter.FormatUnit(scale.ScaledUnit, culture) + " : " + MeasurementUnitConverter.FormatUnit(scale.OriginalUnit, culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
