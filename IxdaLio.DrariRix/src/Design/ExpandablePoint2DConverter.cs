/*
 * Makes a Point2D expandable in the property grid. X is shown before Y, and a new point is built
 * from the edited X and Y values, each of them an IMeasurementUnit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	public class ExpandablePoint2DConverter : Point2DConverter
	{
		public override object CreateInstance( ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// The dictionary keys must match the property names X and Y that GetProperties
			// exposes.
			return new Point2D( (IMeasurementUnit)propertyValues["X"], (IMeasurementUnit)propertyValues["Y"] );
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);
			// The explicit order keeps X above Y.
			if (props != null)
				props = props.Sort(new string[] {"X","Y"});
	
			// apply any attrib filtering
			if( context.PropertyDescriptor is ReadOnlyPropertyDescriptor )
			{	return ReadOnlyPropertyDescriptor.ConvertToReadOnly( props ); }
			return props;
		}

		public override bool GetPropertiesSupported( ITypeDescriptorContext context )
		{
			return true;
		}
	}
}
