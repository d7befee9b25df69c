/*
 * Converts a PageDisplaySize for the property grid, either as the name of a predefined
 * PageDisplaySizeType or as a fixed size. Parsing first compares the trimmed text, ignoring case,
 * with each type name except Fixed. Only when none matches does it hand the text to a
 * Size2DConverter given this converter's DefaultUnitType. Formatting writes the type name for any
 * non-Fixed value and the Size2DConverter text of Size for a Fixed one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converts a PageDisplaySize to and from text: the name of a predefined page format ("A4") or
	/// the size "width; height" of a fixed one.
	/// </summary>
	public class PageDisplaySizeConverter : TypeConverter
	{
		private MeasurementUnitType defaultUnitType = MeasurementUnitType.Millimeter;

		/// <summary>
		/// Unit type given to parsed sizes that name no unit.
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
				foreach (PageDisplaySizeType type in Enum.GetValues(typeof(PageDisplaySizeType)))
				{
					// Fixed is skipped because it carries a size. The word "Fixed" is therefore
					// not a predefined choice and falls through to size parsing.
					if (type != PageDisplaySizeType.Fixed && string.Compare(type.ToString(), text, true, CultureInfo.InvariantCulture) == 0)
						return new PageDisplaySize(type);
				}
				Size2DConverter sizeConverter = new Size2DConverter();
				sizeConverter.DefaultUnitType = defaultUnitType;
				return new PageDisplaySize((Size2D)sizeConverter.ConvertFrom(context, culture, text));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is PageDisplaySize)
			{
				PageDisplaySize size = (PageDisplaySize)value;
				if (size.DisplaySizeType != PageDisplaySizeType.Fixed)
					return size.DisplaySizeType.ToString();
				// This Size2DConverter keeps its own default unit, since DefaultUnitType only
				// matters when parsing.
				return new Size2DConverter().ConvertTo(context, culture, size.Size, typeof(string));
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
