using System;
using System.ComponentModel.Design;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Collection editor of a StyleBag: its items are Style objects.
	/// </summary>
	public class StyleBagEditor : CollectionEditor
	{
		public StyleBagEditor(Type type) : base(type)
		{
		}

		protected override Type CreateCollectionItemType()
		{
			return typeof(Style);
		}
	}
}
