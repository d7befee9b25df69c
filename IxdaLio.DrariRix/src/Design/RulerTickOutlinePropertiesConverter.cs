/*
 * Narrows an outline's sub-properties to just Color and Weight, in that order. It falls back to
 * the outline converter's handling when no descriptors come back.
 */
using System;
using System.ComponentModel;
using System.Collections;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    public class RulerTickOutlinePropertiesConverter : OutlinePropertiesConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] filter)
        {
            PropertyDescriptorCollection propertyDescriptorCollection =
                TypeDescriptor.GetProperties(value, filter);

            if (propertyDescriptorCollection != null)
            {
                // Filtered copy: every outline property other than Color and Weight is dropped.
                ArrayList list = new ArrayList();

                foreach (PropertyDescriptor property in propertyDescriptorCollection)
                {
                    if (property.Name == "Color" || property.Name == "Weight")
                        list.Add(property);
                }

                // Rebuilds the collection from the kept descriptors, so at most two entries
                // remain, always Color before Weight.
                propertyDescriptorCollection =
                    new PropertyDescriptorCollection((PropertyDescriptor[])list.ToArray(
                    typeof(PropertyDescriptor))).Sort(new string[] { "Color", "Weight" });

                if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
                    return ReadOnlyPropertyDescriptor.ConvertToReadOnly(propertyDescriptorCollection);
                else
                    return propertyDescriptorCollection;
            }
            else
            {
                // With no descriptors, the inherited outline converter supplies the result and it
                // is wrapped read-only under a read-only parent.
                if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
                    return ReadOnlyPropertyDescriptor.ConvertToReadOnly(
                        base.GetProperties(context, value, filter));
                else
                    return base.GetProperties(context, value, filter);
            }
        }
    }
}
