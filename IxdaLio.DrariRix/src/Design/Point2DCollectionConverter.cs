/*
 * Shows a list of points as one grid entry per index, named "[0]", "[1]" and so on. Each entry is
 * a Point2DCollectionPropertyDescriptor for its list position. Under a
 * ValueInCartesianCoordinatesPropertyDescriptor, each entry is wrapped in one for the same
 * container, and under a read-only parent every entry becomes read-only. Values that are not lists
 * go to CollectionConverter.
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
	public class Point2DCollectionConverter : CollectionConverter 
	{			
		public override PropertyDescriptorCollection GetProperties (ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			if (value!=null && value is System.Collections.IList) 
			{
				// Check if the collection is member of a ValueInCartesianCoordinatesPropertyDescriptor.
				// If it is then it its contained PropertyDescriptor should not be a ValueInCartesianCoordinatesPropertyDescriptor.
				// This way prevent showing the GridSpace[] as modifiable by the user.
				bool inValueInCartesianDescriptor = false;
				// The container comes from the parent descriptor so that each wrapped entry refers
				// to the same container.
				IElementContainer _container = null;
				if( context != null &&
					context.PropertyDescriptor != null &&
					context.PropertyDescriptor is ValueInCartesianCoordinatesPropertyDescriptor )
				{	inValueInCartesianDescriptor = true;
					_container = ( (ValueInCartesianCoordinatesPropertyDescriptor)context.PropertyDescriptor ).Container;
				}

				IList list = (IList)value;
				// array of x property descriptors		
				PropertyDescriptor[] properties = new PropertyDescriptor[list.Count];
				ArrayList names = new ArrayList ( );
				// An empty list produces an empty collection.
				for (int i = 0; i < list.Count; i++) 
				{
					// The descriptor is tied to the list and index i rather than to a point value.
					PropertyDescriptor pd = new Point2DCollectionPropertyDescriptor( list , i );
					if( inValueInCartesianDescriptor )
						pd = new ValueInCartesianCoordinatesPropertyDescriptor( _container, pd );

					properties[i] = pd;
					// Names are added in the same order as the descriptors, so the sort below
					// keeps index order.
					names.Add (string.Format ("[{0}]", i));
				}
				PropertyDescriptorCollection pc = new PropertyDescriptorCollection (properties);
				// Sorting by this name array keeps numeric order. A plain alphabetical sort of ten
				// or more entries would put "[10]" before "[2]".
				pc = pc.Sort ((string[])names.ToArray (typeof(string)));
					
				// apply any attrib filtering
				if( context != null && context.PropertyDescriptor is ReadOnlyPropertyDescriptor )
				{	return ReadOnlyPropertyDescriptor.ConvertToReadOnly( pc ); }
				return pc;			
			}
			else
			{	if( context != null && context.PropertyDescriptor is ReadOnlyPropertyDescriptor )
				{	return ReadOnlyPropertyDescriptor.ConvertToReadOnly( base.GetProperties( context, value, filter ) ); }
				return base.GetProperties (context, value, filter);
			}
		}

		public override bool GetPropertiesSupported ( ITypeDescriptorContext context )
		{
			return true;
		}
	}
}
