/*
 * Converts a MeasurementUnitExtended for the property grid, choosing between a relative and an
 * absolute form. Parsing looks only at whether the trimmed text ends in "%". If it does, the whole
 * text goes to a UnitPercentageConverter; otherwise it goes to MeasurementUnitConverter.ParseUnit,
 * with DefaultUnitTypeForAbsoluteValue for unitless numbers. Formatting picks the form by
 * IsAbsoluteValue.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a MeasurementUnitExtended to and from text: a percentage ("50 %") for a relative
	/// value, a measurement unit ("12 mm") for an absolute one.
	/// </summary>
	public class MeasurementUnitExtendedConverter : TypeConverter
	{
		private MeasurementUnitType defaultUnitTypeForAbsoluteValue = MeasurementUnitType.Millimeter;

		/// <summary>
		/// Unit type given to an absolute value whose text names no unit.
		/// </summary>
		public MeasurementUnitType DefaultUnitTypeForAbsoluteValue
		{
			get { return defaultUnitTypeForAbsoluteValue; }
			set { defaultUnitTypeForAbsoluteValue = value; }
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
				string text = ((string)value).Trim();
				// "50 %" and "50%" both take the percentage path. "50 mm" and "50" are absolute,
				// and the unitless "50" is read in millimeters unless the default is changed.
				if (text.EndsWith("%"))
					return new MeasurementUnitExtended((UnitPercentage)new UnitPercentageConverter().ConvertFrom(context, culture, text));
				return new MeasurementUnitExtended(MeasurementUnitConverter.ParseUnit(text, culture, defaultUnitTypeForAbsoluteValue));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is MeasurementUnitExtended)
			{
				MeasurementUnitExtended unit = (MeasurementUnitExtended)value;
				if (unit.IsAbsoluteValue)
					return MeasurementUnitConverter.FormatUnit(unit.AbsoluteValue, culture);
				// The percentage text comes entirely from UnitPercentageConverter, which receives
				// the same context and culture.
				return new UnitPercentageConverter().ConvertTo(context, culture, unit.RelativeValue, typeof(string));
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
