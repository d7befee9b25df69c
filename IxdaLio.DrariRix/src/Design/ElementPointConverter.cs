/*
 * Adjusts which child properties an expandable property grid shows for ElementPoint and PlugPoint
 * values. When a point is Locked, its editable placement properties are dropped from the list.
 * When the parent property is described by a ReadOnlyPropertyDescriptor, every remaining child is
 * turned read-only. PlugPointConverter calls the base first, so any ElementPoint filtering and
 * read-only conversion happen before it removes Type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;

using Utility = IxdaLio.Utility;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	public class ElementPointConverter : NoNameExpandableObjectConverter
	{
		#region public functions
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection collection = base.GetProperties(context, value, filter);
			
			// remove locked properties		
			if (value is ElementPoint)
			{
				ElementPoint ep = value as ElementPoint;
				if (ep.Locked)
				{
					// The descriptors are filtered in a list copy, and the survivors are then
					// wrapped in a new collection.
					ArrayList pdcList = new ArrayList(collection);

					// Walks backward so that RemoveAt does not shift entries still to be visited;
					// with five entries, removing index 3 leaves indices 0 to 2 where they were.
					for (int loop = (pdcList.Count - 1); loop >= 0; loop--)
					{
						PropertyDescriptor pd = pdcList[loop] as PropertyDescriptor;

						if (pd.Name == "Offset" || pd.Name == "PositionType")
						{
							pdcList.RemoveAt(loop);
						}
					}

					collection = new PropertyDescriptorCollection(pdcList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
				}
			}

			// A read-only parent property makes its expanded children read-only too.
			Utility.ReadOnlyPropertyDescriptor pd1 = context.PropertyDescriptor as Utility.ReadOnlyPropertyDescriptor;
			if (pd1 != null)
				return Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(collection);
			return collection;
		}

		/// <summary>
		/// Returning true lets the grid call GetProperties and show the value as expandable.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		#endregion
	}

	public class PlugPointConverter : ElementPointConverter
	{
		#region public functions
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			// For a value that is also an ElementPoint, Offset and PositionType have already been
			// handled here.
			PropertyDescriptorCollection collection = base.GetProperties(context, value, filter);
			
			// remove locked properties		
			if (value is PlugPoint)
			{
				PlugPoint pp = value as PlugPoint;
				if (pp.Locked)
				{
					ArrayList pdcList = new ArrayList(collection);

					for (int loop = (pdcList.Count - 1); loop >= 0; loop--)
					{
						PropertyDescriptor pd = pdcList[loop] as PropertyDescriptor;

						// Only Type is removed here; a locked PlugPoint keeps its other
						// properties.
						if (pd.Name == "Type")
						{
							pdcList.RemoveAt(loop);
						}
					}

					collection = new PropertyDescriptorCollection(pdcList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
				}
			}
			
			Utility.ReadOnlyPropertyDescriptor pd1 = context.PropertyDescriptor as Utility.ReadOnlyPropertyDescriptor;
			if (pd1 != null)
				return Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(collection);
			return collection;
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		#endregion
	}
}
