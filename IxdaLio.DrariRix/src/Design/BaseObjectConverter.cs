using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix.Design {
   /// <summary>
   /// Converter of <see cref="Element"/> to and from other data types.
   /// </summary>
   public class BaseObjectConverter : StaticNameExpandableObjectConverter {
      /// <summary>
      /// Gets a collection of properties for the specified value.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="value">Element to get properties for.</param>
      /// <param name="filter">Specifies custom attributes that are used as a filter.</param>
      /// <returns>
      /// A collection of properties for the specified value.
      /// </returns>
      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter) {
         // BaseObject supplies its own descriptors; the null test is already covered by the
         // is-check.
         if (value != null && value is BaseObject) {
            return ((BaseObject)value).GetProperties(context, filter);
         }
         return base.GetProperties (context, value, filter);
      }

    /// <summary>
    /// Returns a value indicating whether this converter supports getting properties for an object.
    /// </summary>
    /// <param name="context">The formatter context.</param>
    /// <returns>
    /// Whether the property supports getting properties for an object.
    /// </returns>
    /// <seealso cref="TypeConverter.GetPropertiesSupported"/>
    public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
 	    // Always true, so the grid always shows the object as expandable.
 	    return true;
    }

      /// <summary>
      /// Gets the string name of the specified value when the value is not an expandable type.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="culture">Type culture (language and locale).</param>
      /// <param name="value">Element to examine.</param>
      /// <param name="destinationType">Destination type.</param> 
      /// <returns>
      /// The string name of the specified value.
      /// </returns> 
      protected override string GetStaticName(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
         if (value == null || !(value is BaseObject)) return base.GetStaticName (context, culture, value, destinationType);
         // Collections show an empty label rather than a name. This test must come before the Name
         // line, because a collection would otherwise reach it through the BaseObject check.
         if (value is BaseObjectCollection) return string.Empty;
         // The label is the object's Name as is; a null Name is not replaced.
         return ((BaseObject)value).Name;
      }
   }
}
