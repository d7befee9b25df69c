/*
 * Maps a MaxLimit to the grid text "NoLimit" or a plain integer and back, and also accepts an int
 * directly. NoLimit is matched without regard to case using the invariant culture. Numbers are
 * parsed and formatted with the given culture, or with the current culture when none is passed.
 * Offering NoLimit as the single standard value puts it in the drop-down, and a typed number is
 * still allowed because GetStandardValuesExclusive keeps its base behaviour.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a MaxLimit to and from its text: "NoLimit" or the integer limit. The grid offers
	/// NoLimit as a standard value.
	/// </summary>
	public class MaxLimitConverter : TypeConverter
	{
		private const string NoLimitText = "NoLimit";

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string)) || (sourceType == typeof(int)) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string)) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is int)
				return new MaxLimit((int)value);
			if (value is string)
			{
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				string text = ((string)value).Trim();
				if (string.Compare(text, NoLimitText, true, CultureInfo.InvariantCulture) == 0)
					return MaxLimit.NoLimit;
				// Text such as "25" becomes a limit of 25. Anything that is not an integer, "12.5"
				// and an empty string included, makes int.Parse throw FormatException.
				return new MaxLimit(int.Parse(text, culture.NumberFormat));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is MaxLimit)
			{
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				MaxLimit limit = (MaxLimit)value;
				if (limit.IsInfinite)
					return NoLimitText;
				return limit.Value.ToString(culture.NumberFormat);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new object[] { MaxLimit.NoLimit });
		}
	}
}
