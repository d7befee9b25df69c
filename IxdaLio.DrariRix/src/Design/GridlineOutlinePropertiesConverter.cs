/*
 * Narrows a gridline's outline in the property grid down to its Color and DashStyle entries, in
 * that order. All other outline properties are hidden.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converter to handle Outline properties for gridlines. Limits the editable
	/// properties to just the 'Color' and 'DashStyle' properties
	/// </summary>
	public class GridlineOutlinePropertiesConverter : OutlinePropertiesConverter
	{		
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{			
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);
			
			if (props != null)
			{			
				ArrayList propList = new ArrayList();
			
				foreach (PropertyDescriptor prop in props)
				{			
					// Names are matched exactly. Every other property is dropped, even though the
					// base outline type offers it.
					if (prop.Name == "Color" || prop.Name == "DashStyle")					
						propList.Add(prop);										
				}
						
				PropertyDescriptorCollection newProps = new PropertyDescriptorCollection(propList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
				// Sorting puts Color before DashStyle, whatever order TypeDescriptor returned them
				// in.
				newProps = newProps.Sort(new string[]{"Color", "DashStyle"});

				// If the parent descriptor is read-only, both remaining entries are made
				// read-only.
				if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
					return ReadOnlyPropertyDescriptor.ConvertToReadOnly(newProps);
				else
					return newProps;
			}
				
			// This branch runs only when TypeDescriptor returned no properties, so the unfiltered
			// base result is used instead.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties(context, value, filter));
			else
				return base.GetProperties(context, value, filter);
		}

	}
}
