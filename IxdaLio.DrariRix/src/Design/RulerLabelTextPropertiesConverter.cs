using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Type converter class for text properties. It encapsulates the internal measurement for display and modification in an
    /// human readable form.
    /// </summary>
    public class RulerLabelTextPropertiesConverter : TextPropertiesConverter
    {
        #region Properties

        /// <summary>
        /// Gets a collection of properties for the type of object specified by the value parameter using the specified context and attributes.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="value">Type of object specified</param>
        /// <param name="filter">Attributes</param>
        /// <returns>Returns a collection of property descriptors</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
        {
            // Show just some properties
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
            // If no descriptors come back, the base converter's list is used instead of the
            // filtered one.
            if (properties != null)
            {
                // Extract properties
                ArrayList list = new ArrayList();
                // Only Font and Color are kept, so a ruler label shows just these two settings,
                // whatever else the text properties type holds.
                foreach (PropertyDescriptor d in properties)
                    if (d.Name == "Font" || d.Name == "Color")
                        list.Add(d);

                // Assemble list
                properties = new PropertyDescriptorCollection((PropertyDescriptor[])list.ToArray(typeof(PropertyDescriptor)));
                // The new collection keeps the order the properties were found in, so it is sorted
                // again to make Font always come before Color.
                properties = properties.Sort(new string[] { "Font", "Color" });

                // Return read only descriptors
                if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
                    return ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);
                else
                    return properties;
            }

            // Return read only descriptors
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties(context, value, filter));
            else
                return base.GetProperties(context, value, filter);
        }
        #endregion
    }
}
