using System;
using System.Reflection;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using IxdaLio.ToolBox;

namespace IxdaLio.DrariRix.Design {
   /// <summary>
   /// Converter of <see cref="Rating"/> objects to and from other data types.
   /// </summary>
   public class RatingConverter: TypeConverter {
      #region Type conversions
      #region CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      /// <summary>
      /// Determines whether this converter can convert an object from the specified type to the
      /// native type of the converter.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="sourceType">Type of the data to convert.</param>
      /// <returns>
      /// True if the conversion is supported.
      /// <para>False otherwise.</para>
      /// </returns>
      public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
         // STRING
         return (sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
      }
      #endregion   // CanConvertFrom

      #region CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      /// <summary>
      /// Determines whether this converter can convert the object to the specified type.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="destinationType">Type of the object to convert to.</param>
      /// <returns>
      /// True if the conversion is supported.
      /// <para>False otherwise.</para>
      /// </returns>
      public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
         return (destinationType == typeof(string) ||
            destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType));
      }
      #endregion   // CanConvertTo(ITypeDescriptorContext context, Type destinationType)

      #region ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      /// <summary>
      /// Converts the given value object to the type of this converter.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="culture">Type culture (defining language and locale).</param>
      /// <param name="value">Object to convert.</param>
      /// <returns>
      /// The object converted to native type.
      /// </returns>
      /// <remarks>
      /// <para>The value must have a type returned by the <see cref="CanConvertFrom"/>
      /// method.</para>
      /// </remarks>
      public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
         // Only strings are handled here; every other type goes to the base converter.
         if (!(value is string))
            return base.ConvertFrom(context, culture, value);

         // Grab NumberFormatInfo for current culture
         CultureInfo c = culture;
         if (c == null)
            c = CultureInfo.CurrentCulture;
         // Trim the value string as it might have extra white-space 
         string s = ((string)value).Trim();

         // The three names are matched exactly and case-sensitively after trimming. Anything else
         // is parsed as a number.
         switch (s) {
         case "Lowest":
            return Rating.Lowest;
         case "Average":
            return Rating.Average;
         case "Highest":
            return Rating.Highest;
         default:
            // Parsing uses the culture's number format, so "1,5" is 1.5 under a comma-decimal
            // culture. Non-numeric text throws FormatException.
            return new Rating(double.Parse(s, c.NumberFormat));
         }
      }
      #endregion   // ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)

      #region Convert(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
      /// <summary>
      /// Converts the specified value into a value of the specified type.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="culture">Type culture (defining language and locale).</param>
      /// <param name="value">Object to convert.</param>
      /// <param name="destinationType">Type of the object to convert to.</param>
      public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
         // An exact type match is required, so a subclass of Rating falls to the base converter.
         if (value != null && value.GetType().Equals(typeof(Rating))) {

            // Grab NumberFormatInfo for current culture
            CultureInfo c = culture;
            if (c == null)
               c = CultureInfo.CurrentCulture;

            Rating rating = (Rating)value; //rating is of type 'Rating'

            // Convert the Rating to an 'internal' string
            if (destinationType == typeof(string)) {
               // The named values print as the same words ConvertFrom accepts, so a round trip
               // keeps them.
               if (rating == Rating.Lowest)
                  return "Lowest";
               else if (rating == Rating.Average)
                  return "Average";
               else if (rating == Rating.Highest)
                  return "Highest";
               else
                  return rating.Value.ToString(c.NumberFormat);
            } else if (destinationType == typeof(InstanceDescriptor)) {
               // Code serialization rebuilds the value through the Rating(double) constructor. A
               // named value is emitted as its number.
               ConstructorInfo ctor = typeof(Rating).GetConstructor(new Type[] { typeof(double) });
               return new InstanceDescriptor(ctor, new object[]{(rating.Value)});
            }
         }
         return base.ConvertTo(context, culture, value, destinationType);
      }
      #endregion   // Convert(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)

      #region GetStandardValues(ITypeDescriptorContext context)
      /// <summary>
      /// Gets a collection of standard values when using the specified context.
      /// </summary>
      /// <param name="context">A formatter type context.</param>
      /// <returns>
      /// A collection of standard values when using the specified context.
      /// </returns>
      public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
         // Only the three named ratings are offered. Because GetStandardValuesExclusive is not
         // overridden, typed numbers are still accepted.
         ArrayList values = new ArrayList();
         values.Add(Rating.Lowest);
         values.Add(Rating.Average);
         values.Add(Rating.Highest);
         return new TypeConverter.StandardValuesCollection(values);
      }
      #endregion   // GetStandardValues(ITypeDescriptorContext context)

      #region GetStandardValuesSupported(ITypeDescriptorContext context)
      /// <summary>
      /// Gets a value indicating whether this object supports a standard set of values that can be picked from a list,
      /// using the specified context.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <returns>
      /// <c>true</c> if <see cref="TypeConverter.GetStandardValues">GetStandardValues</see> should be called to
      /// find a common set of values the object supports; otherwise, <c>false</c>.
      /// </returns>
      public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
         return true;
      }
      #endregion   // GetStandardValuesSupported(ITypeDescriptorContext context)
      #endregion   // Type conversions
   }
}
