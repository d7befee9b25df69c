using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using ValleDex;

namespace DorvoTec
{
    /// <summary>
    /// Shows the tag itself as the collapsed text of the tag entry in the property grid.
    /// </summary>
    public class EquipmentTagConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is EquipmentTagAndPositionNew)
            {
                return (value as EquipmentTagAndPositionNew).EquipmentTag;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
