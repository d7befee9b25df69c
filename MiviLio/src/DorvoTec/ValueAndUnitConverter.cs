using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// Shows "value unit" for the collapsed entry in a property grid and lets the value and the
    /// unit be expanded and edited. Typed text ("90 %", or "90" in the type's own unit) is read
    /// back into a new value of the type converted, which TypeDescriptor passes in.
    /// </summary>
    public class ValueAndUnitConverter : ExpandableObjectConverter
    {
        private Type type;

        public ValueAndUnitConverter()
        {
        }

        public ValueAndUnitConverter(Type type)
        {
            this.type = type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string) && type != null) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null && type != null)
            {
                ValueAndUnitBase v = (ValueAndUnitBase)Activator.CreateInstance(type);
                string[] parts = text.Trim().Split(new char[] { ' ' }, 2);
                v.value = parts[0];
                if (parts.Length > 1)
                {
                    v.Unit = parts[1].Trim();
                }
                return v;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ValueAndUnitBase)
            {
                ValueAndUnitBase v = value as ValueAndUnitBase;
                return (v.ToString() + " " + v.Unit).Trim();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
