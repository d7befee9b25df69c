using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using ValleDex;

namespace DorvoTec
{
    /// <summary>
    /// Shows the description as the collapsed text of the description entry in the property grid.
    /// </summary>
    public class EquipmentDescriptionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is EquipmentDescriptionAndTypeNew)
            {
                return (value as EquipmentDescriptionAndTypeNew).EquipmentDescription;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
