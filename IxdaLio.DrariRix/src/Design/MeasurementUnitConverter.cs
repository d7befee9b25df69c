using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a MeasurementUnit to and from its text: the number in the culture's format, a space
	/// and the short name of the unit type ("12.5 mm"). Text without a unit name takes DefaultUnitType.
	/// </summary>
	public class MeasurementUnitConverter : TypeConverter
	{
		private MeasurementUnitType defaultUnitType = MeasurementUnitType.Millimeter;

		/// <summary>
		/// Unit type given to parsed text that names no unit.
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
				return ParseUnit((string)value, culture, defaultUnitType);
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is IMeasurementUnit)
				return FormatUnit((IMeasurementUnit)value, culture);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Formats a unit as number, space and unit short name.
		/// </summary>
		internal static string FormatUnit(IMeasurementUnit unit, CultureInfo culture)
		{
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			return unit.Value.ToString(culture.NumberFormat) + " " + MeasurementUnit.UnitTypeShortName(unit.UnitType);
		}

		/// <summary>
		/// Parses number and optional unit short name (or full name); a text without a unit name takes
		/// the default unit type. An unknown unit name throws FormatException.
		/// </summary>
		internal static MeasurementUnit ParseUnit(string text, CultureInfo culture, MeasurementUnitType defaultUnitType)
		{
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			string trimmed = text.Trim();
			int end = trimmed.Length;
			while (end > 0 && char.IsLetter(trimmed[end - 1]))
				end--;
			string unitName = trimmed.Substring(end);
			double number = double.Parse(trimmed.Substring(0, end).Trim(), NumberStyles.Float | NumberStyles.AllowThousands, culture.NumberFormat);
			if (unitName.Length == 0)
				return new MeasurementUnit(number, defaultUnitType);
			foreach (MeasurementUnitType unitType in Enum.GetValues(typeof(MeasurementUnitType)))
			{
				string shortName;
				try { shortName = MeasurementUnit.UnitTypeShortName(unitType); }
				catch (NotSupportedException) { continue; }
				if (string.Compare(shortName, unitName, true, CultureInfo.InvariantCulture) == 0
					|| string.Compare(unitType.ToString(), unitName, true, CultureInfo.InvariantCulture) == 0)
					return new MeasurementUnit(number, unitType);
			}
			throw new FormatException("Unknown measurement unit type: " + unitName);
		}

		/// <summary>
		/// Splits a text of several units at the culture's list separator.
		/// </summary>
		internal static string[] SplitList(string text, CultureInfo culture)
		{
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			return text.Split(culture.TextInfo.ListSeparator[0]);
		}

		/// <summary>
		/// Joins formatted units with the culture's list separator.
		/// </summary>
		internal static string JoinList(CultureInfo culture, params IMeasurementUnit[] units)
		{
			if (culture == null)
				culture = CultureInfo.CurrentCulture;
			string[] parts = new string[units.Length];
			for (int i = 0; i < units.Length; i++)
				parts[i] = FormatUnit(units[i], culture);
			return string.Join(culture.TextInfo.ListSeparator + " ", parts);
		}
	}
}
