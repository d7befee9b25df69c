/*
 * Converts between a Layer and its name for the master layer property. Names are resolved only
 * among the layers of the element being edited (context.Instance), and the exclusive drop-down
 * offers null plus those layers. An empty string stands for no layer in both directions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Shows an element's master layer by name and offers the element's own layers as the values
	/// to pick from.
	/// </summary>
	public class ElementMasterLayerConverter : TypeConverter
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
				string name = (string)value;
				if (name.Length == 0)
					return null;
				Element element = context != null ? context.Instance as Element : null;
				if (element != null && element.Layers != null)
				{
					// The first layer whose name is exactly equal is taken, so of two layers
					// sharing a name, the later one can't be picked by text.
					foreach (Layer layer in element.Layers)
					{
						if (layer.Name == name)
							return layer;
					}
				}
				// Also thrown when there is no element in the context or it has no layers, since
				// the name then can't be resolved.
				throw new ArgumentException("The element is not assigned to a layer named '" + name + "'");
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return string.Empty;
				if (value is Layer)
					return ((Layer)value).Name;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			// null heads the list so the master layer can be cleared; ConvertTo shows it as an
			// empty string.
			values.Add(null);
			Element element = context != null ? context.Instance as Element : null;
			if (element != null && element.Layers != null)
			{
				foreach (Layer layer in element.Layers)
					values.Add(layer);
			}
			return new StandardValuesCollection(values);
		}
	}
}
