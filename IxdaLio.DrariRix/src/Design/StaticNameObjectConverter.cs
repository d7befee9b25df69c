using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Used to rename a class to something other than its actual CLR name
    /// when viewing it in the Property Browser.
    /// </summary>
    public class StaticNameObjectConverter : TypeConverter
    {
        /// <summary>
        /// Depending on the type of destination, converts the incoming object's 
        /// properties to an instance of the destinationType using the Name
        /// passed via the PropertyGridFriendlyTypeNameAttribute.
        /// If there is no match, uses the base method to convert type.
        /// </summary>
        /// <param name="context">A formatter context. Use this object to extract 
        /// additional information about the environment the object is being converted from.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The source object that is being converted.</param>
        /// <param name="destinationType">The type that the object should be converted to.</param>
        /// <returns>The source object that should be used in place of the original converted to.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
            object value, Type destinationType)
        {
            // Only string conversion is redirected to the friendly name; every other destination
            // type keeps the base TypeConverter behaviour.
            if (destinationType == typeof(string))
                return this.GetStaticName(context, culture, value, destinationType);
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Extracts the static name of a class in order of a preferred hierarchy.
        /// </summary>
        /// <param name="context">A formatter context. Use this object to extract 
        /// additional information about the environment the object is being converted from.</param>
        /// <param name="culture">The CultureInfo to use as the current culture.</param>
        /// <param name="value">The source object that is being converted.</param>
        /// <param name="destinationType">The type that the object should be converted to.</param>
        /// <returns>The source object that should be used in place of the original converted to.</returns>
        protected virtual string GetStaticName(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
            object value, Type destinationType)
        {
            // Get the attribute for the friendly name... if none, use the type name.
            Type objectType = value.GetType();
            // Passing false means the attribute is looked up on the exact runtime type only, so a
            // subclass without its own attribute shows its own CLR name, not its parent's friendly
            // name.
            object[] typeNameAttributes = objectType.GetCustomAttributes(typeof(PropertyGridFriendlyTypeNameAttribute), false);
            // With no attribute the CLR type name is shown, for example "ConnectionPoint" rather
            // than a namespace-qualified name.
            if (typeNameAttributes.GetLength(0) > 0)
            {
                // If several attributes were somehow present, only the first returned is used.
                PropertyGridFriendlyTypeNameAttribute typeNameAttribute = (PropertyGridFriendlyTypeNameAttribute)typeNameAttributes[0];
                return typeNameAttribute.Name;
            }
            // Get the name and return it
            return objectType.Name;
        }
    }
}
