/*
 * Typed list of PropertyBagEntry items on CollectionBase. PropertyBag keeps its entries here and
 * writes them by index, so list order is file order. Each member forwards to the inner List;
 * RemoveAt and Clear come from CollectionBase.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	[Description("PropertyBag Entry Collection class.")]
	internal sealed class PropertyBagEntryCollection : CollectionBase
	{
		[Description("Constructor.")]
		internal PropertyBagEntryCollection()
		{
		}

		[Description("Adds a property bag entry to the collection.")]
		internal int Add(PropertyBagEntry propertyBagEntry)
		{
			return List.Add(propertyBagEntry);
		}

		[Description("Determines if a property bag entry is in the collection.")]
		internal bool Contains(PropertyBagEntry propertyBagEntry)
		{
			return List.Contains(propertyBagEntry);
		}

		[Description("Returns the index of the property bag entry in the collection.")]
		internal int IndexOf(PropertyBagEntry propertyBagEntry)
		{
			return List.IndexOf(propertyBagEntry);
		}

		[Description("Inserts a property bag entry in the collection at a specified index.")]
		internal void Insert(int index, PropertyBagEntry propertyBagEntry)
		{
			List.Insert(index, propertyBagEntry);
		}

		[Description("The PropertyBagEntry at a specified index.")]
		internal PropertyBagEntry this[int index]
		{
			get
			{
				// The as-cast yields null for a stored item that is not a PropertyBagEntry,
				// instead of throwing.
				return List[index] as PropertyBagEntry;
			}

			set
			{
				List[index] = value;
			}
		}

		[Description("Removes a property bag entry from the collection.")]
		internal void Remove(PropertyBagEntry propertyBagEntry)
		{
			// Removes only the first item equal to the argument; PropertyBag.RemoveEntry removes
			// by name through RemoveAt instead.
			List.Remove(propertyBagEntry);
		}
	}
}
