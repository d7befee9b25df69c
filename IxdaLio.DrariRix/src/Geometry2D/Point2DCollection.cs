using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// An ordered collection of Point2D values; the base of the point based primitives (Lines,
	/// Polygon, curves).
	/// </summary>
	public class Point2DCollection : CollectionBase, ICloneable, IDisposable, IInlineSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		/// <summary>
		/// The fewest points the array constructors accept.
		/// </summary>
		private int minimumCount;

		/// <summary>
		/// Nesting count of DelayCollectionChangedEvent; events are held while it is above zero.
		/// </summary>
		private int delayCollectionChangedCount;

		/// <summary>
		/// Raised before points are added, removed, replaced or cleared.
		/// </summary>
		public event CollectionChangeEventHandler CollectionChanging;

		/// <summary>
		/// Raised after points were added (Add), removed (Remove), or replaced or cleared (Refresh).
		/// </summary>
		public event CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Point2DCollection() : this(0)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="minimumCount">The fewest points a primitive of this kind needs.</param>
		protected Point2DCollection(int minimumCount)
		{
			this.minimumCount = minimumCount;
		}

		[Description("Constructor.")]
		protected Point2DCollection(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Constructor; copies the points of the array from the given index on.
		/// </summary>
		public Point2DCollection(Point2D[] array, int index) : this(array, index, 0)
		{
		}

		/// <summary>
		/// Constructor; copies the points of the array from the given index on.
		/// </summary>
		protected Point2DCollection(Point2D[] array, int index, int minimumCount) : this(minimumCount)
		{
			CheckArray(array, index);
			for (int i = index; i < array.Length; i++)
				InnerList.Add(array[i]);
		}

		/// <summary>
		/// Constructor; converts the points of the array, given in unitType, from the given index on.
		/// </summary>
		protected Point2DCollection(PointF[] array, MeasurementUnitType unitType, int index, int minimumCount) : this(minimumCount)
		{
			CheckArray(array, index);
			for (int i = index; i < array.Length; i++)
				InnerList.Add(new Point2D(array[i], unitType));
		}

		/// <summary>
		/// Constructor; converts the points of the array, given in pixels, from the given index on.
		/// </summary>
		protected Point2DCollection(PointF[] array, float dpiX, float dpiY, int index, int minimumCount) : this(minimumCount)
		{
			CheckArray(array, index);
			for (int i = index; i < array.Length; i++)
				InnerList.Add(new Point2D(array[i], dpiX, dpiY, MeasurementUnitType.Millimeter));
		}

		private void CheckArray(Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array");

			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException("index");

			if (array.Length - index < this.minimumCount)
				throw new ArgumentException("At least " + this.minimumCount + " points are needed", "array");
		}

		/// <summary>
		/// The fewest points an editor of the collection must leave.
		/// </summary>
		[Browsable(false)]
		public int MinNumberOfPointsInEditor
		{
			get { return this.minimumCount; }
		}

		/// <summary>
		/// Gets or sets the point at the given index. Setting the index just past the last
		/// point appends the value.
		/// </summary>
		public Point2D this[int index]
		{
			get { return (Point2D)List[index]; }
			set
			{
				if (index == Count)
					List.Add(value);
				else
					List[index] = value;
			}
		}

		/// <summary>
		/// Appends a point.
		/// </summary>
		public int Add(Point2D point)
		{
			return List.Add(point);
		}

		/// <summary>
		/// Appends the points of the collection.
		/// </summary>
		public void AddRange(Point2DCollection points)
		{
			foreach (Point2D point in points.InnerList)
				List.Add(point);
		}

		/// <summary>
		/// Inserts a point at the given index.
		/// </summary>
		public void Insert(int index, Point2D point)
		{
			List.Insert(index, point);
		}

		/// <summary>
		/// Removes the first occurrence of a point.
		/// </summary>
		public void Remove(Point2D point)
		{
			List.Remove(point);
		}

		/// <summary>
		/// Indicates if the collection holds the point.
		/// </summary>
		public bool Contains(Point2D point)
		{
			return List.Contains(point);
		}

		/// <summary>
		/// Gets the index of the point, or -1.
		/// </summary>
		public int IndexOf(Point2D point)
		{
			return List.IndexOf(point);
		}

		/// <summary>
		/// Copies the points to the array, starting at the given array index.
		/// </summary>
		public void CopyTo(Point2D[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Copies the points, converted to unitType, to the array starting at the given array index.
		/// </summary>
		public void CopyTo(PointF[] array, MeasurementUnitType unitType, int index)
		{
			for (int i = 0; i < Count; i++)
				array[index + i] = this[i].ToPointF(unitType);
		}

		/// <summary>
		/// Returns the points as an array.
		/// </summary>
		public Point2D[] ToArray()
		{
			Point2D[] array = new Point2D[Count];
			InnerList.CopyTo(array, 0);
			return array;
		}

		/// <summary>
		/// Replaces the points with those of the source.
		/// </summary>
		public void CopyFrom(Point2DCollection source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			RaiseCollectionChanging(CollectionChangeAction.Refresh, null);
			InnerList.Clear();
			InnerList.AddRange(source.InnerList);
			RaiseCollectionChanged(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Returns a copy of the collection.
		/// </summary>
		public virtual object Clone()
		{
			Point2DCollection copy = new Point2DCollection(this.minimumCount);
			copy.InnerList.AddRange(InnerList);
			return copy;
		}

		/// <summary>
		/// Moves every point by the given offset.
		/// </summary>
		public void Offset(Point2D offset)
		{
			RaiseCollectionChanging(CollectionChangeAction.Refresh, null);
			for (int i = 0; i < Count; i++)
			{
				Point2D point = this[i];
				point.Offset(offset);
				InnerList[i] = point;
			}
			RaiseCollectionChanged(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Transforms every point through the queue, in place.
		/// </summary>
		public void Transform(TransformOperationQueue transforms)
		{
			if (transforms == null)
				throw new ArgumentNullException("transforms");

			if (Count == 0)
				return;

			Point2D[] points = ToArray();
			transforms.TransformPoints(points);
			RaiseCollectionChanging(CollectionChangeAction.Refresh, null);
			for (int i = 0; i < points.Length; i++)
				InnerList[i] = points[i];
			RaiseCollectionChanged(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Holds (delay true) or resumes (delay false) the change events; calls nest. With
		/// raiseEvent one Refresh pair is raised around the outermost delay, as the only notice
		/// of the changes made meanwhile.
		/// </summary>
		public void DelayCollectionChangedEvent(bool delay, bool raiseEvent)
		{
			if (delay && this.delayCollectionChangedCount == 0 && raiseEvent)
				RaiseCollectionChanging(CollectionChangeAction.Refresh, null);

			this.delayCollectionChangedCount += delay ? 1 : -1;

			if (!delay && this.delayCollectionChangedCount == 0 && raiseEvent)
				RaiseCollectionChanged(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Scales every point about the coordinate origin.
		/// </summary>
		public void Scale(float scaleX, float scaleY)
		{
			Scale(scaleX, scaleY, Point2D.Empty);
		}

		/// <summary>
		/// Scales every point about the given origin.
		/// </summary>
		public void Scale(float scaleX, float scaleY, Point2D origin)
		{
			if (scaleX == 1.0f && scaleY == 1.0f)
				return;

			RaiseCollectionChanging(CollectionChangeAction.Refresh, null);
			for (int i = 0; i < Count; i++)
			{
				Point2D point = this[i];
				InnerList[i] = new Point2D(origin.X + (point.X - origin.X) * scaleX, origin.Y + (point.Y - origin.Y) * scaleY);
			}
			RaiseCollectionChanged(CollectionChangeAction.Refresh, null);
		}

		/// <summary>
		/// Gets the unit type of the points.
		/// </summary>
		public MeasurementUnitType GetUnitType()
		{
			bool mixed;
			return GetUnitType(out mixed);
		}

		/// <summary>
		/// Gets the unit type of the first point that has one, and whether the points use different unit types.
		/// </summary>
		public MeasurementUnitType GetUnitType(out bool mixed)
		{
			mixed = false;
			MeasurementUnitType unitType = MeasurementUnitType.Millimeter;
			bool found = false;
			foreach (Point2D point in InnerList)
			{
				if (point.IsEmpty)
					continue;

				bool pointMixed;
				MeasurementUnitType pointUnitType = point.GetUnitType(out pointMixed);
				if (!found)
				{
					unitType = pointUnitType;
					found = true;
				}
				if (pointMixed || pointUnitType != unitType)
					mixed = true;
			}
			return unitType;
		}

		/// <summary>
		/// Sets the unit type of every point.
		/// </summary>
		public void SetUnitType(MeasurementUnitType unitType)
		{
			for (int i = 0; i < Count; i++)
			{
				Point2D point = this[i];
				point.SetUnitType(unitType);
				InnerList[i] = point;
			}
		}

		private void RaiseCollectionChanging(CollectionChangeAction action, object element)
		{
			if (!this.deserializing && this.delayCollectionChangedCount == 0 && CollectionChanging != null)
				CollectionChanging(this, new CollectionChangeEventArgs(action, element));
		}

		private void RaiseCollectionChanged(CollectionChangeAction action, object element)
		{
			if (!this.deserializing && this.delayCollectionChangedCount == 0 && CollectionChanged != null)
				CollectionChanged(this, new CollectionChangeEventArgs(action, element));
		}

		protected override void OnInsert(int index, object value)
		{
			RaiseCollectionChanging(CollectionChangeAction.Add, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			RaiseCollectionChanged(CollectionChangeAction.Add, value);
		}

		protected override void OnRemove(int index, object value)
		{
			RaiseCollectionChanging(CollectionChangeAction.Remove, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			RaiseCollectionChanged(CollectionChangeAction.Remove, value);
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			RaiseCollectionChanging(CollectionChangeAction.Refresh, newValue);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			RaiseCollectionChanged(CollectionChangeAction.Refresh, newValue);
		}

		protected override void OnClear()
		{
			RaiseCollectionChanging(CollectionChangeAction.Refresh, null);
		}

		protected override void OnClearComplete()
		{
			RaiseCollectionChanged(CollectionChangeAction.Refresh, null);
		}

		protected override void OnValidate(object value)
		{
			if (!(value is Point2D))
				throw new ArgumentException("Only Point2D values can be added", "value");
		}

		/// <summary>
		/// Disposes the collection; it holds no unmanaged resources, the points are released.
		/// </summary>
		public void Dispose()
		{
			InnerList.Clear();
		}

		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.minimumCount);
			archive.Write(Count);
			foreach (Point2D point in InnerList)
				DomSerializationHelper.WritePoint2D(archive, point);
		}

		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.minimumCount = archive.ReadInt32();
			int count = archive.ReadInt32();
			InnerList.Clear();
			for (int i = 0; i < count; i++)
				InnerList.Add(DomSerializationHelper.ReadPoint2D(archive));
		}
	}
}
