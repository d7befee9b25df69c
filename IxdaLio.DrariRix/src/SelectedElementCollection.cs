/*
 * Keeps the elements selected on one page and marks each element while it is held: InitializeItem
 * sets the element's selected flag and invalidates it, and ResetItem invalidates it and clears the
 * flag. Clone makes a second collection for the same page that shares the same Element objects.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The elements selected on a page.
	/// </summary>
	[Editor(typeof(IxdaLio.DrariRix.Design.SelectedElementCollectionEditor), typeof(UITypeEditor))]
	public sealed class SelectedElementCollection : ExtendedCollectionBase, ICloneable
	{
		/// <summary>
		/// The page given at construction; BaseObjectOwner and Owner return it, and Clone passes it
		/// to the copy.
		/// </summary>
		private Page owner;

		public SelectedElementCollection(Page owner) : base(false)
		{
			this.owner = owner;
		}

		public int Add(Element element)
		{
			return this.List.Add(element);
		}

		public object Clone()
		{
			SelectedElementCollection clone = new SelectedElementCollection(this.owner);
			// The copy holds the very same Element objects, not copies, and is filled through
			// InnerList rather than through Add.
			clone.InnerList.AddRange(this.InnerList);
			return clone;
		}

		protected override void InitializeItem(object item)
		{
			// The base step runs first, then the element is flagged as selected and invalidated.
			base.InitializeItem(item);
			((Element)item).selected = true;
			((Element)item).Invalidate();
		}

		/// <summary>
		/// Runs in the reverse order of InitializeItem: the element is invalidated while still
		/// flagged, the flag is cleared, and the base step comes last.
		/// </summary>
		protected override void ResetItem(object item)
		{
			((Element)item).Invalidate();
			((Element)item).selected = false;
			base.ResetItem(item);
		}

		public bool Contains(Element element)
		{
			return this.List.Contains(element);
		}

		public int IndexOf(Element element)
		{
			return this.List.IndexOf(element);
		}

		public void Remove(Element element)
		{
			// Removing an element that is not held does nothing, because the Contains check skips
			// the removal.
			if (this.List.Contains(element))
			{
				this.List.Remove(element);
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// After the base check, any value that is not an Element is refused with an
			// ArgumentException.
			if (!(value is Element))
			{
				throw new ArgumentException("This collection only handles items of Element type");
			}
		}

		protected override BaseObject BaseObjectOwner
		{
			get { return this.owner; }
		}

		public Element this[int index]
		{
			get { return (Element)this.List[index]; }
		}

		/// <summary>
		/// The page whose elements these are.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false)]
		public Page Owner
		{
			get { return this.owner; }
		}
	}
}
