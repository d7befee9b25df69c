/*
 * Adjusts the point converter for ConnectionPoint values. When the point is locked, the
 * ConnectionsLimit and Type entries are removed from the list the base converter returns. A
 * read-only parent entry then turns the remaining entries read-only.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	public class ConnectionPointConverter : ElementPointConverter 
	{
		public override PropertyDescriptorCollection GetProperties( ITypeDescriptorContext context, object value, Attribute[] filter )
		{
			PropertyDescriptorCollection props = base.GetProperties( context, value, filter );

			if( value is ConnectionPoint )
			{
				ConnectionPoint iCP = value as ConnectionPoint;
				if( iCP.Locked )
				{
					// remove ConnectionsLimit , Type
					ArrayList tmpList = new ArrayList( props );
					
					// The loop walks backwards, so RemoveAt never shifts an item that has not been
					// checked yet.
					for( int loopIndex = tmpList.Count - 1; loopIndex >= 0; loopIndex-- )
					{
						PropertyDescriptor propDesc = ( tmpList[loopIndex] as PropertyDescriptor );
						if( propDesc.Name == "ConnectionsLimit" || propDesc.Name == "Type" )
							tmpList.RemoveAt( loopIndex );
					}

					// Descriptor collections are not edited in place here, so a new collection is
					// built from the trimmed array.
					props = new PropertyDescriptorCollection( tmpList.ToArray( typeof( PropertyDescriptor ) ) as PropertyDescriptor[] );
				}
			}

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
