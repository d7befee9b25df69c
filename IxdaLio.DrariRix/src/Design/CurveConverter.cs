/*
 * Lets the property grid show a Curve as a one-line summary, expand it into StartPoint, EndPoint
 * and ControlPoint, and rebuild it from those values. It also lets code generation produce a call
 * to the three-point constructor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Type Convertor for Curve class.
    /// </summary>
    public class CurveConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || 
                   destinationType == typeof(InstanceDescriptor) || 
                   base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The check matches the exact type, so values of any class derived from Curve are
            // passed to the base converter.
            if (value != null && value.GetType().Equals(typeof(Curve)))
            {
                if (culture == null) culture = CultureInfo.CurrentCulture;
                Curve curve = (Curve)value;

                // Convert to string
                if (destinationType == typeof(string))
                {
                    // The points are formatted with the given culture and separated by that
                    // culture's list separator, for example a comma under en-US.
                    return string.Format("Start: {0}{1} End: {2}{3} Control: {4}", 
                        curve.StartPoint.ToString(culture), culture.TextInfo.ListSeparator, 
                        curve.EndPoint.ToString(culture), culture.TextInfo.ListSeparator, 
                        curve.ControlPoint.ToString(culture));
                }

                // Create code expression i.e new Curve(start, end, control)
                if (destinationType == typeof(InstanceDescriptor))
                {
                    // Looks up the constructor that takes three Point2D values, in start, end,
                    // control order, so generated code can call it.
                    ConstructorInfo constructor = typeof(Curve).GetConstructor(
                        new Type[] { typeof(Point2D), typeof(Point2D), typeof(Point2D) } );

                    return new InstanceDescriptor(constructor, 
                        new object[] { curve.StartPoint, curve.EndPoint, curve.ControlPoint});
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            // Create a curve since all properties have been set.
            return new Curve((Point2D)propertyValues["StartPoint"], (Point2D)propertyValues["EndPoint"], (Point2D)propertyValues["ControlPoint"]);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Changing a sub property recreates the curve through CreateInstance.
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
            if (properties != null)
            {
                // Puts the three points first in start, end, control order. Any other properties
                // follow alphabetically.
                properties = properties.Sort(new string[] { "StartPoint", "EndPoint", "ControlPoint" });
            }
            // Ensures readonly.
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
            {
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);
            }
            return properties;
        }
    }
}
