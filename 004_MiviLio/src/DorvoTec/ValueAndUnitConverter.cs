using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// Shows "value unit" for the collapsed entry in a property grid and lets the value and the
    /// unit be expanded and edited.
    /// </summary>
    public class ValueAndUnitConverter : ExpandableObjectConverter
    {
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
