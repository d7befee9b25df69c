/*
 * Property-grid converter for outline settings that orders the sub-properties from colour through
 * antialiasing and shadow. It makes them read-only when the parent property's descriptor is a
 * ReadOnlyPropertyDescriptor.
 */
using System;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    public class OutlinePropertiesConverter : NoNameExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, 
            object value, Attribute[] filter)
        {
            PropertyDescriptorCollection propertyDescriptorCollection =
                TypeDescriptor.GetProperties(value, filter);

            if (propertyDescriptorCollection != null)
            {
                // The named properties come first in this order, and any others follow in the
                // collection's default sort.
                propertyDescriptorCollection = propertyDescriptorCollection.Sort(
                    new string[] { "Color", "DashStyle", "StartCap", "EndCap", "Weight",
                    "CompoundStyle", "Rounding", "JoinStyle", "EnableAntialiasing", "ShadowColor" });
            }

            // The parent's read-only state carries down to every outline field.
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(propertyDescriptorCollection);
            else
                return propertyDescriptorCollection;
        }
    }
}
