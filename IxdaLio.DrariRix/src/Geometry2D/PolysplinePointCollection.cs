using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The points where the elements of a polyspline meet: point i is the start of element i;
	/// an open polyspline has one more point, the end of its last element. Setting a point
	/// moves the ends of the elements that meet there; adding, inserting and removing points
	/// adds, splits and joins line elements.
	/// </summary>
	public class PolysplinePointCollection : IEnumerable
	{
		private Polyspline owner;

		/// <summary>
		/// A first point added while the polyspline has no element; the next point added
		/// makes the first line from it.
		/// </summary>
		private Point2D pendingStart;
		private bool hasPendingStart;

		public event CollectionChangeEventHandler CollectionChanging;
		public event CollectionChangeEventHandler CollectionChanged;

		internal PolysplinePointCollection(Polyspline owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The number of points.
		/// </summary>
		public int Count
		{
			get
			{
				int count = this.owner.Elements.Count;
				if (count == 0)
					return this.hasPendingStart ? 1 : 0;
				return this.owner.Closed ? count : count + 1;
			}
		}

		public Point2D this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");

				if (this.owner.Elements.Count == 0)
					return this.pendingStart;
				if (index < this.owner.Elements.Count)
					return this.owner.Elements[index].StartPoint;
				return this.owner.Elements[index - 1].EndPoint;
			}
			set
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");

				RaiseChanging(CollectionChangeAction.Refresh, value);
				int count = this.owner.Elements.Count;
				if (count == 0)
					this.pendingStart = value;
				if (index < count)
					MoveEnd(this.owner.Elements[index], true, value);

				// The element before the point ends there; for index 0 of a closed figure that is the last element.
				int previous = index - 1;
				if (previous < 0 && this.owner.Closed)
					previous = count - 1;
				if (previous >= 0 && previous < count)
					MoveEnd(this.owner.Elements[previous], false, value);
				RaiseChanged(CollectionChangeAction.Refresh, value);
			}
		}

		/// <summary>
		/// Appends a point: a line from the last point to it is added.
		/// </summary>
		public int Add(Point2D point)
		{
			int index = Count;
			Insert(index, point);
			return index;
		}

		/// <summary>
		/// Inserts a point: at the start or the end a line to or from it is added, elsewhere the
		/// element that passes the index is split by a line through the point.
		/// </summary>
		public void Insert(int index, Point2D point)
		{
			if (index < 0 || index > Count)
				throw new ArgumentOutOfRangeException("index");

			RaiseChanging(CollectionChangeAction.Add, point);
			int count = this.owner.Elements.Count;
			if (count == 0 && !this.hasPendingStart)
			{
				this.pendingStart = point;
				this.hasPendingStart = true;
			}
			else if (count == 0)
			{
				if (index == 0)
					this.owner.AddToTail(new Line(point, this.pendingStart));
				else
					this.owner.AddToTail(new Line(this.pendingStart, point));
				this.hasPendingStart = false;
			}
			else if (index == 0)
			{
				this.owner.AddToHead(new Line(point, this.owner.StartPoint));
			}
			else if (index == Count && !this.owner.Closed)
			{
				this.owner.AddToTail(new Line(this.owner.EndPoint, point));
			}
			else
			{
				// The element that ends at the old point index runs to the new point, and a line
				// runs on from the new point to where that element ended.
				IGeometry1DPrimitive element = this.owner.Elements[index - 1];
				Point2D end = element.EndPoint;
				MoveEnd(element, false, point);
				this.owner.Insert(index, new Line(point, end));
			}
			RaiseChanged(CollectionChangeAction.Add, point);
		}

		/// <summary>
		/// Removes a point: at the start or the end its element goes, elsewhere the two elements
		/// that meet there are joined.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= Count)
				throw new ArgumentOutOfRangeException("index");

			Point2D point = this[index];
			RaiseChanging(CollectionChangeAction.Remove, point);
			int count = this.owner.Elements.Count;
			if (count == 0)
			{
				this.hasPendingStart = false;
			}
			else if (count == 1 && !this.owner.Closed)
			{
				// The other end stays as the only point.
				this.pendingStart = index == 0 ? this.owner.EndPoint : this.owner.StartPoint;
				this.hasPendingStart = true;
				this.owner.RemoveAt(0);
			}
			else if (index == 0 && !this.owner.Closed)
			{
				this.owner.RemoveAt(0);
			}
			else if (index == count && !this.owner.Closed)
			{
				this.owner.RemoveAt(count - 1);
			}
			else
			{
				int previous = index == 0 ? count - 1 : index - 1;
				MoveEnd(this.owner.Elements[previous], false, this.owner.Elements[index].EndPoint);
				this.owner.RemoveAt(index);
			}
			RaiseChanged(CollectionChangeAction.Remove, point);
		}

		/// <summary>
		/// Removes every point and element.
		/// </summary>
		public void Clear()
		{
			RaiseChanging(CollectionChangeAction.Refresh, null);
			this.hasPendingStart = false;
			this.owner.RemoveAll();
			RaiseChanged(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Copies the points to the array, starting at the array index.
		/// </summary>
		public void CopyTo(Point2D[] array, int index)
		{
			for (int i = 0; i < Count; i++)
				array[index + i] = this[i];
		}

		public IEnumerator GetEnumerator()
		{
			Point2D[] points = new Point2D[Count];
			CopyTo(points, 0);
			return points.GetEnumerator();
		}

		private void RaiseChanging(CollectionChangeAction action, object element)
		{
			if (!this.owner.Deserializing && CollectionChanging != null)
				CollectionChanging(this, new CollectionChangeEventArgs(action, element));
		}

		private void RaiseChanged(CollectionChangeAction action, object element)
		{
			if (!this.owner.Deserializing && CollectionChanged != null)
				CollectionChanged(this, new CollectionChangeEventArgs(action, element));
		}

		/// <summary>
		/// Moves the start or end point of an element to the location; elements without a
		/// settable end of their own (arcs, paths) get it through IGeometry1DPrimitive.
		/// </summary>
		private static void MoveEnd(IGeometry1DPrimitive element, bool start, Point2D location)
		{
			if (start)
				element.StartPoint = location;
			else
				element.EndPoint = location;
		}
	}
}
