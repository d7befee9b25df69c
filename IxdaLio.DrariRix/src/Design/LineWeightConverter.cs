using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a LineWeight to and from text: the name of a predefined weight type (Normal, Thin,
	/// Thick) or the measurement unit of a custom weight.
	/// </summary>
	public class LineWeightConverter : TypeConverter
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
				string text = ((string)value).Trim();
				foreach (LineWeightType type in Enum.GetValues(typeof(LineWeightType)))
				{
					if (type != LineWeightType.Custom && string.Compare(type.ToString(), text, true, CultureInfo.InvariantCulture) == 0)
						return new LineWeight(type);
				}
				return new LineWeight(MeasurementUnitConverter.ParseUnit(text, culture, defaultUnitType));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is LineWeight)
			{
				LineWeight weight = (LineWeight)value;
				if (weight.Type != LineWeightType.Custom)
					return weight.Type.ToString();
				return MeasurementUnitConverter.FormatUnit(weight.Weight, culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
