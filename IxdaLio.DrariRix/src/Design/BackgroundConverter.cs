/*
 * Lists a Background's properties in the property grid with Fill first and RenderVisibility
 * second, and makes them read-only when the property being expanded is itself read-only.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Type converter for the the Background object.
    /// </summary>
    public class BackgroundConverter : NoNameExpandableObjectConverter
    {
        #region Convert

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
            if (properties != null)
            {
                // Sorting with explicit names puts the listed properties first in that order,
                // followed by the remaining ones alphabetically.
                properties = properties.Sort(new string[] { "Fill", "RenderVisibility" });
            }
            // Ensures readonly.
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
            {
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);
            }
            return properties;
        }

        #endregion
    }
}
