/*
 * Converts Picture values for the designer. For code generation it returns an InstanceDescriptor
 * that points at the Picture(ImageDescriptor, Rectangle2D) constructor, so a Picture can be
 * rebuilt from its image and bounds. For the property grid it builds a new Picture from the edited
 * Image, X, Y, Width and Height values, and lists the properties in that fixed order. Any other
 * conversion falls through to ExpandableObjectConverter.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Collections;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    public class PictureConverter : ExpandableObjectConverter 
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
        {
            if (destinationType == typeof(InstanceDescriptor)) 
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
        {
            // The exact-type test means instances of classes derived from Picture are not handled
            // here and go to the base converter.
            if (value != null && value.GetType().Equals(typeof(Picture))) 
            {
                if (culture == null) 
                {
                    culture = CultureInfo.CurrentCulture;
                }

                Picture picture = (Picture) value;

                if (destinationType == typeof(InstanceDescriptor)) 
                {
                    // The descriptor arguments below must match this parameter list in order: the
                    // image first, then the bounding rectangle.
                    ConstructorInfo ctor = typeof(Picture).GetConstructor(new Type[] {typeof(ImageDescriptor), typeof(Rectangle2D)});

                    return new InstanceDescriptor(ctor, new object[] {picture.Image, picture.BoundingRectangle});
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) 
        {
            // Each property value is cast directly, so a value of the wrong type throws
            // InvalidCastException instead of returning null.
            return new Picture((ImageDescriptor)propertyValues["Image"], 
                               new Rectangle2D((IMeasurementUnit)propertyValues["X"], (IMeasurementUnit)propertyValues["Y"], (IMeasurementUnit)propertyValues["Width"], (IMeasurementUnit)propertyValues["Height"]),
                               1f);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) 
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter) 
        {
            PropertyDescriptorCollection result = TypeDescriptor.GetProperties(value, filter);

            if (result != null) 
            {
                // Listed names come first in this order; any remaining properties follow in the
                // default alphabetical order.
                result = result.Sort(new string[] { "Image", "X", "Y", "Width", "Height"});
            }

            // filter read only properties if necessary
            if (context != null && context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
            {
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(result);
            }
            else
            {
                return result;
            }
        }
    }
}
