/*
 * Keeps an ordered list of curve items and turns each change into a pair of events:
 * CollectionChanging before it and CollectionChanged after it. Adds, inserts, removes and clears
 * that go through List reach the CollectionBase hooks and report Add, Remove or Refresh.
 * RaiseChanging and RaiseChanged let an item report an edit made in place as a Refresh, as the
 * BezierCurvesControlPoints setters do through their Owner. The InnerList methods skip the hooks,
 * so a rebuild raises no events. InnerListAdd also sets each item's Owner, which the item setters
 * need before they report anything.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// An ordered list of the items of a BezierCurves that raises change events.
	/// </summary>
	public class BezierCurvesItemCollection : CollectionBase
	{
		/// <summary>
		/// Set only through SetOwnerElement; nothing else in this class reads or changes it.
		/// </summary>
		private Element ownerElement;

		public event CollectionChangeEventHandler CollectionChanging;
		public event CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// The element that shows the curves.
		/// </summary>
		public Element OwnerElement
		{
			get { return this.ownerElement; }
		}

		/// <summary>
		/// Sets the element that shows the curves.
		/// </summary>
		public void SetOwnerElement(Element owner)
		{
			this.ownerElement = owner;
		}

		/// <summary>
		/// Looks up the item in InnerList and returns -1 when it is absent; the item setters turn
		/// this index into the shared-point index they pass to ApplySharedPointType.
		/// </summary>
		public int IndexOf(object item)
		{
			return InnerList.IndexOf(item);
		}

		/// <summary>
		/// Goes through List rather than InnerList, so OnInsert and OnInsertComplete raise the Add
		/// pair; InsertAt takes indexes from 0 to Count.
		/// </summary>
		internal void Append(object item)
		{
			List.Add(item);
		}

		internal void InsertAt(int index, object item)
		{
			List.Insert(index, item);
		}

		/// <summary>
		/// Bypasses OnClear, so no Refresh events are raised.
		/// </summary>
		internal void InnerListClear()
		{
			InnerList.Clear();
		}

		/// <summary>
		/// Any item that is not a BezierCurvesSharedPoint is cast to BezierCurvesControlPoints, so
		/// an item of another type throws InvalidCastException. Owner is set before the add, and no
		/// event is raised.
		/// </summary>
		internal void InnerListAdd(object item, BezierCurves owner)
		{
			if (item is BezierCurvesSharedPoint)
				((BezierCurvesSharedPoint)item).Owner = owner;
			else
				((BezierCurvesControlPoints)item).Owner = owner;
			InnerList.Add(item);
		}

		/// <summary>
		/// Refresh tells listeners that the item stays in place but its values change.
		/// </summary>
		internal void RaiseChanging(object item)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, item));
		}

		internal void RaiseChanged(object item)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, item));
		}

		/// <summary>
		/// CollectionBase calls this before inserting, so a CollectionChanging handler that throws
		/// stops the insert.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, value));
		}

		protected override void OnRemove(int index, object value)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, value));
		}

		/// <summary>
		/// A clear is reported as a single Refresh with a null item, not as one Remove for each
		/// item.
		/// </summary>
		protected override void OnClear()
		{
			RaiseChanging(null);
		}

		protected override void OnClearComplete()
		{
			RaiseChanged(null);
		}
	}
}
