using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;
using System;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Provides a type converter to convert ArtisticText objects to and from various 
	/// other representations.
	/// </summary>
	public class ArtisticTextConverter : ExpandableObjectConverter 
    {
        /// <summary>
        /// Advertising InstanceDescriptor lets the designer serializer emit a constructor call for
        /// ArtisticText instead of assigning properties one by one.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) ||
				base.CanConvertTo(context, destinationType);
		}

        /// <summary>
        /// Converts the given value object to the specified type, using 
        /// the specified context and culture information.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            // The exact type is compared, so a subclass of ArtisticText is not handled here and
            // falls through to the base converter.
            if (value != null && value.GetType().Equals(typeof(ArtisticText)))
            {
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }

                ArtisticText text = (ArtisticText)value;
                if (destinationType == typeof(string))
                {
                    // The bounds text follows the given culture, so the decimal separator in the
                    // grid matches the user's locale.
                    return string.Format("Text: '{0}' Bounds: {1}",
                        text.Text, text.BoundingRectangle.ToString(culture));
                }
                else if (destinationType == typeof(InstanceDescriptor))
                {
                    // The constructor signature (string, Font, Rectangle2D) must stay in step with
                    // the argument array below, in the same order, or the emitted code will not
                    // compile.
                    ConstructorInfo ctor = typeof(ArtisticText).GetConstructor(
                        new Type[] { typeof(string), typeof(Font), typeof(Rectangle2D) });
                    object[] args = new object[]
                         {
                            text.Text, text.Font, text.BoundingRectangle
                         };

                    return new InstanceDescriptor(ctor, args);
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The grid rebuilds the whole object from its edited values; each key must exist in the
        /// dictionary, and the casts throw if a value has another type.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return new ArtisticText(
                (string)propertyValues["Text"],
                (Font)propertyValues["Font"],
                new Rectangle2D((IMeasurementUnit)propertyValues["X"],
                (IMeasurementUnit)propertyValues["Y"],
                (IMeasurementUnit)propertyValues["Width"],
                (IMeasurementUnit)propertyValues["Height"]));
        }

        /// <summary>
        /// Returning true makes the property grid call CreateInstance after an edit instead of
        /// setting properties on the existing object.
        /// </summary>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by 
        /// the value parameter, using the specified context and attributes.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context. </param>
        /// <param name="value">An Object that specifies the type of array for which to get properties.</param>
        /// <param name="filter">An array of type Attribute that is used as a filter.</param>
        /// <returns>A PropertyDescriptorCollection with the properties that are exposed for this data type, or null if there are no properties.</returns>
        public override PropertyDescriptorCollection GetProperties(
            ITypeDescriptorContext context, object value, Attribute[] filter)
        {
            PropertyDescriptorCollection propDescriptors =
                TypeDescriptor.GetProperties(value, filter);
            if (propDescriptors != null)
            {
                // The sort fixes the grid order to Text, Font, X, Y, Width, Height; any property
                // not named here goes after these.
                propDescriptors = propDescriptors.Sort(new string[]
                    { "Text", "Font", "X", "Y", "Width", "Height" });
            }

            // When the parent property is shown read-only, the child properties are made read-only
            // as well, so they cannot be edited through the expansion.
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
            {
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(propDescriptors);
            }
            else
            {
                return propDescriptors;
            }
        }
	}
}
