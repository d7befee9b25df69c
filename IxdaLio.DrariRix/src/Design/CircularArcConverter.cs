/*
 * Lets the property grid and designer serialization handle a CircularArc. ConvertTo turns it into
 * a culture-aware string, or into an InstanceDescriptor that calls the three-point constructor.
 * CreateInstance rebuilds an arc from edited StartPoint, EndPoint and ControlPoint values, and
 * GetProperties lists those three in that fixed order. Any other value or destination type goes to
 * ExpandableObjectConverter.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	public class CircularArcConverter : ExpandableObjectConverter 
		{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			return (	( destinationType == typeof(string) ) ||
				( destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) ) ||
				base.CanConvertTo(context, destinationType) );
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
			// The exact type is required here, so a subclass of CircularArc is handed to the base
			// converter instead.
			if( value != null && value.GetType().Equals( typeof( CircularArc ) ) )
			{
				// A null culture falls back to the current one, so the point formatting and the
				// list separator come from the same culture.
				if (culture==null)
					culture = CultureInfo.CurrentCulture;
				CircularArc iCA = (CircularArc)value;
				if( destinationType == typeof( string ) )
				{
					// Each point is formatted with the culture, and the culture's list separator
					// follows only the start and end points. With a comma separator this gives
					// "Start: p1, End: p2 Control: p3".
					return String.Format( "Start: {0}{1} End: {2}{3} Control: {4}", iCA.StartPoint.ToString( culture ), culture.TextInfo.ListSeparator, iCA.EndPoint.ToString( culture ), culture.TextInfo.ListSeparator, iCA.ControlPoint.ToString( culture ) );
				}

				if( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
				{
					// The constructor is found by its three Point2D parameters, and its argument
					// order matches the object array passed below.
					ConstructorInfo ctor = typeof( CircularArc ).GetConstructor( new Type[]{ typeof(Point2D), typeof(Point2D), typeof(Point2D) } );
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor( ctor, new object[]{ iCA.StartPoint, iCA.EndPoint, iCA.ControlPoint } );
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
			}

		public override object CreateInstance( ITypeDescriptorContext context, IDictionary propertyValues)
		{ 
			return new CircularArc( (Point2D)propertyValues["StartPoint"], (Point2D)propertyValues["EndPoint"], (Point2D)propertyValues["ControlPoint"] );
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);
			// Sorting by this name array fixes the display order as start, end, control instead of
			// alphabetical.
			if (props != null)
				props = props.Sort(new string[] {"StartPoint", "EndPoint", "ControlPoint"});

			// apply any attrib filtering
			if( context.PropertyDescriptor is ReadOnlyPropertyDescriptor )
			{	return ReadOnlyPropertyDescriptor.ConvertToReadOnly( props ); }
			return props;
		}
	}
}
