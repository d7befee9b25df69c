using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Used to rename an expandable class to something other than its actual CLR name
    /// when viewing it in the Property Browser.
    /// </summary>
    public class StaticNameExpandableObjectConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Same naming rule as StaticNameObjectConverter, but the object stays expandable in the
        /// grid so its child properties still show.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return this.GetStaticName(context, culture, value, destinationType);
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Extracts the static name of a class in order of a preferred hierarchy.
        /// </summary>
        protected virtual string GetStaticName(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            // Get the attribute for the friendly name... if none, use the type name.
            Type objectType = value.GetType();
            // Passing false skips inherited attributes, so each subclass needs its own
            // PropertyGridFriendlyTypeNameAttribute to get a friendly name.
            object[] typeNameAttributes = objectType.GetCustomAttributes(typeof(PropertyGridFriendlyTypeNameAttribute), false);
            if (typeNameAttributes.GetLength(0) > 0)
            {
                PropertyGridFriendlyTypeNameAttribute typeNameAttribute = (PropertyGridFriendlyTypeNameAttribute)typeNameAttributes[0];
                return typeNameAttribute.Name;
            }
            // Get the name and return it
            return objectType.Name;
        }
    }
}
