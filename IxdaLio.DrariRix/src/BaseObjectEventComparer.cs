using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Sorts the EventDescriptor objects by name and category.
	/// </summary>
	[Description("Base Object Event Comparer class.")]
	public class BaseObjectEventComparer : IComparer
	{
		[Description("The include categories flag for the sort.")]
		public bool includeCategories = true;

		[Description("Constructor.")]
		public BaseObjectEventComparer(bool includeCategories)
		{
			this.includeCategories = includeCategories;
		}

		[Description("Compares two values to determine sort order.")]
		public int Compare(object x, object y)
		{
			EventDescriptor ex = x as EventDescriptor;
			EventDescriptor ey = y as EventDescriptor;

			// Catch null values; sort null values at start of list
			// Null == Null; Null < Anything; Anything > Null
			if (ex == null && ey == null)
				return 0;
			// Null sorts before anything else, and two nulls compare equal.
			if (ex == null)
				return -1;
			if (ey == null)
				return 1;
	        
			// Sort by category if requested; if same, sort by name
			if (includeCategories)
			{
				// With categories on, events are grouped by category first and then ordered by
				// name within each group.
				int result = string.Compare(ex.Category, ey.Category);
				if (result != 0)
					return result;
			}

			// string.Compare uses the current culture.
			return string.Compare(ex.Name, ey.Name);
		}
	}
}
