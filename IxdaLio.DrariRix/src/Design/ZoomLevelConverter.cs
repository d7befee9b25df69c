/*
 * Converts ZoomLevel values to and from text in percent, and offers the predefined zoom levels as
 * a drop-down list. Unlike the UnitPercentage converter, the parsed number goes to ZoomLevel as it
 * stands: "150%" gives a ZoomLevel built from 150. Formatting writes Value followed by "%" with no
 * space.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a ZoomLevel to and from its text in percent ("100%"). The grid offers the
	/// predefined zoom values as standard values.
	/// </summary>
	public class ZoomLevelConverter : TypeConverter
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
				string text = ((string)value).Trim().TrimEnd('%').Trim();
				// Only NumberStyles.Float is allowed, so a group separator, as in "1,000%", makes
				// double.Parse throw FormatException.
				return new ZoomLevel(double.Parse(text, NumberStyles.Float, culture.NumberFormat));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ZoomLevel)
			{
				if (culture == null)
					culture = CultureInfo.CurrentCulture;
				return ((ZoomLevel)value).Value.ToString(culture.NumberFormat) + "%";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// GetStandardValuesExclusive keeps the TypeConverter default of false, so the grid also
		/// accepts typed values that are not in the list.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			System.Collections.ArrayList values = new System.Collections.ArrayList();
			foreach (PredefinedZoomValue zoomValue in Enum.GetValues(typeof(PredefinedZoomValue)))
			{
				// Every PredefinedZoomValue except Zoom_Custom becomes a list entry.
				if (zoomValue != PredefinedZoomValue.Zoom_Custom)
					values.Add(new ZoomLevel(zoomValue));
			}
			// The list is ordered by ZoomLevel's own comparison; if ZoomLevel does not implement
			// IComparable, ArrayList.Sort throws InvalidOperationException.
			values.Sort();
			return new StandardValuesCollection(values);
		}
	}
}
