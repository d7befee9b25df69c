/*
 * Property-grid converter for fill settings that lists the sub-properties in a fixed order. It
 * makes them read-only when the parent property's descriptor is a ReadOnlyPropertyDescriptor.
 */
using System;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    public class FillPropertiesConverter : NoNameExpandableObjectConverter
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
                propertyDescriptorCollection = propertyDescriptorCollection.Sort(new string[] { "Type",
                    "Color", "EndColor", "HatchType", "GradientType", "EnableGammaCorrection", "Image",
                    "ImageWrapMode", "ShadowColor" });
            }

            // The parent's read-only state carries down, so nested fill fields cannot be edited
            // when the fill itself is read-only.
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(propertyDescriptorCollection);
            else
                return propertyDescriptorCollection;
        }
    }
}
