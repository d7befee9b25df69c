/*
 * Typed list of Page objects built on CollectionBase. Each member forwards to the inner List, so
 * Add returns the new index and Contains, IndexOf and Remove use the list's equality.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	[Description("Page Collection class.")]
	internal sealed class PageCollection : CollectionBase
	{
		[Description("Adds a page to the collection.")]
		public int Add(Page page)
		{
			return List.Add(page);
		}

		[Description("Determines if a page is in the collection.")]
		public bool Contains(Page page)
		{
			return List.Contains(page);
		}

		[Description("Returns the index of the page in the collection.")]
		public int IndexOf(Page page)
		{
			// Returns -1 when the page is not in the collection.
			return List.IndexOf(page);
		}

		[Description("Inserts a page in the collection at a specified index.")]
		public void Insert(int index, Page page)
		{
			List.Insert(index, page);
		}

		[Description("The Page at a specified index.")]
		public Page this[int index]
		{
			get
			{
				return List[index] as Page;
			}

			set
			{
				List[index] = value;
			}
		}

		[Description("Removes a page from the collection.")]
		public void Remove(Page page)
		{
			List.Remove(page);
		}
	}
}
