/*
 * Converts an Angle to and from text made of a number and a unit short name. It uses the number
 * format of the given culture, or of the current culture when none is given.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts an Angle to and from its text: the number and the unit short name ("90 deg").
	/// Text without a unit name is taken in degrees.
	/// </summary>
	public class AngleConverter : TypeConverter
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
				string text = ((string)value).Trim();
				AngleUnitType unitType = AngleUnitType.Degree;
				// The first unit, in enum order, whose short name ends the text is taken. If one
				// short name is a suffix of another, the order of AngleUnitType decides. For "90
				// deg", "deg" is stripped and "90" is parsed.
				foreach (AngleUnitType candidate in Enum.GetValues(typeof(AngleUnitType)))
				{
					string name = Angle.UnitTypeShortName(candidate);
					if (text.EndsWith(name))
					{
						unitType = candidate;
						text = text.Substring(0, text.Length - name.Length).Trim();
						break;
					}
				}
				// NumberStyles.Float allows a sign, a decimal point and an exponent but no
				// thousands separators; text left empty, such as "deg" alone, makes double.Parse
				// throw.
				return new Angle(double.Parse(text, NumberStyles.Float, culture.NumberFormat), unitType);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is Angle)
			{
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				Angle angle = (Angle)value;
				// One space between value and short name, so ConvertFrom reads this output back
				// under the same culture.
				return angle.Value.ToString(culture.NumberFormat) + " " + Angle.UnitTypeShortName(angle.UnitType);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
