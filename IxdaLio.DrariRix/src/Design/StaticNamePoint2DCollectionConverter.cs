/*
 * Shows a point collection in the grid as a fixed label instead of a generated string. The label
 * is the friendly name from PropertyGridFriendlyTypeNameAttribute on the value's own type, or
 * "(Collection)" if that attribute is absent. Expanding the collection into per-index entries is
 * inherited.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	public class StaticNamePoint2DCollectionConverter : Point2DCollectionConverter
	{	public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{ 
			// Only string conversion is replaced; every other destination type uses the inherited
			// conversion.
			if( destinationType == typeof(string) )
				return GetStaticName( context, culture, value, destinationType);
			else
				return base.ConvertTo(context, culture, value, destinationType);
		}

		protected virtual string GetStaticName( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Because inherit is false, only the value's exact type is checked, so an attribute on
			// a base class is ignored.
			object[] attribList = value.GetType().GetCustomAttributes( typeof( PropertyGridFriendlyTypeNameAttribute ), false );
			if( attribList.GetLength(0) > 0 )
			{
				// If the attribute somehow appears more than once, the first entry returned wins.
				PropertyGridFriendlyTypeNameAttribute attrib = (PropertyGridFriendlyTypeNameAttribute)attribList[0];
				return attrib.Name;
			}
			return "(Collection)";
		}
	}
}
