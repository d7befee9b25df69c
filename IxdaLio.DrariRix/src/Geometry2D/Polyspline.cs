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
	/// A figure made of one-dimensional elements (lines, arcs, curves) drawn one after the
	/// other; closed, the figure runs from the end of the last element back to the start.
	/// </summary>
	public class Polyspline : GeometryPrimitiveBase, IGeometry1DPrimitive, ICloneable
	{
		private PolysplineElementCollection elements;
		private bool closed;
		private PolysplinePointCollection points;

		public Polyspline()
		{
			this.elements = new PolysplineElementCollection();
		}

		[Description("Constructor.")]
		private Polyspline(StructuredDeserializationArchive archive)
		{
			this.elements = new PolysplineElementCollection();
		}

		/// <summary>
		/// The elements of the figure, in drawing order.
		/// </summary>
		[Browsable(false)]
		public PolysplineElementCollection Elements
		{
			get { return this.elements; }
		}

		/// <summary>
		/// The points where the elements meet: the start of each element and, for an open
		/// figure, the end of the last one.
		/// </summary>
		[Browsable(false)]
		public PolysplinePointCollection Points
		{
			get
			{
				if (this.points == null)
					this.points = new PolysplinePointCollection(this);
				return this.points;
			}
		}

		/// <summary>
		/// Indicates whether the figure is closed.
		/// </summary>
		[Browsable(false)]
		public bool Closed
		{
			get { return this.closed; }
		}

		[Browsable(false)]
		public override bool IsEmpty
		{
			get { return this.elements.Count == 0; }
		}

		/// <summary>
		/// The start of the first element; setting it moves that point.
		/// </summary>
		[Browsable(false)]
		public Point2D StartPoint
		{
			get { return IsEmpty ? Point2D.Empty : this.elements[0].StartPoint; }
			set
			{
				if (!IsEmpty)
					Points[0] = value;
			}
		}

		/// <summary>
		/// The end of the last element; setting it moves that point (the start too, when the
		/// figure is closed).
		/// </summary>
		[Browsable(false)]
		public Point2D EndPoint
		{
			get { return IsEmpty ? Point2D.Empty : this.elements[this.elements.Count - 1].EndPoint; }
			set
			{
				if (!IsEmpty)
					Points[this.closed ? 0 : Points.Count - 1] = value;
			}
		}

		/// <summary>
		/// Appends an element at the end of the figure.
		/// </summary>
		public void AddToTail(IGeometry1DPrimitive element)
		{
			Insert(this.elements.Count, element);
		}

		/// <summary>
		/// Puts an element before the first one.
		/// </summary>
		public void AddToHead(IGeometry1DPrimitive element)
		{
			Insert(0, element);
		}

		/// <summary>
		/// Inserts an element at the index.
		/// </summary>
		public void Insert(int index, IGeometry1DPrimitive element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			this.elements.Insert(index, element);
		}

		/// <summary>
		/// Removes the element at the index.
		/// </summary>
		public void RemoveAt(int index)
		{
			this.elements.RemoveAt(index);
		}

		/// <summary>
		/// Removes every element; the figure is open again.
		/// </summary>
		public void RemoveAll()
		{
			this.elements.Clear();
			OpenFigure();
		}

		/// <summary>
		/// Closes the figure: it runs from the end of the last element back to the start.
		/// </summary>
		public void CloseFigure()
		{
			if (!this.closed)
			{
				RaisePropertyChangingEvent("Closed");
				this.closed = true;
				RaisePropertyChangedEvent("Closed");
			}
		}

		/// <summary>
		/// Appends the element that closes the figure, and closes it.
		/// </summary>
		public void CloseFigure(IGeometry1DPrimitive closingElement)
		{
			AddToTail(closingElement);
			CloseFigure();
		}

		/// <summary>
		/// Opens the figure; the elements stay.
		/// </summary>
		public void OpenFigure()
		{
			if (this.closed)
			{
				RaisePropertyChangingEvent("Closed");
				this.closed = false;
				RaisePropertyChangedEvent("Closed");
			}
		}

		public override void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (IsEmpty)
				return;

			// All elements go into one figure, so GDI+ joins each end to the next start.
			using (GraphicsPath figure = new GraphicsPath(path.FillMode))
			{
				foreach (IGeometry1DPrimitive element in this.elements)
					element.AddToGraphicsPath(figure, unitType, flatten);

				if (this.closed)
					figure.CloseFigure();
				path.AddPath(figure, false);
			}
		}

		public override object Clone()
		{
			Polyspline copy = new Polyspline();
			foreach (IGeometry1DPrimitive element in this.elements)
				copy.elements.AddSilently((IGeometry1DPrimitive)element.Clone());
			copy.closed = this.closed;
			return copy;
		}

		public void CopyFrom(Polyspline source)
		{
			RaisePropertyChangingEvent("Elements");
			this.elements.Clear();
			foreach (IGeometry1DPrimitive element in source.elements)
				this.elements.Add((IGeometry1DPrimitive)element.Clone());
			this.closed = source.closed;
			RaisePropertyChangedEvent("Elements");
		}

		protected override void CopyFromPrimitive(IGeometryPrimitive primitive)
		{
			CopyFrom((Polyspline)primitive);
		}

		private IGeometryPrimitive Transform(TransformOperationQueue transforms, bool invert)
		{
			if (transforms == null)
				throw new ArgumentNullException("transforms");

			Polyspline result = new Polyspline();
			foreach (IGeometry1DPrimitive element in this.elements)
			{
				IGeometryPrimitive transformed = invert ? element.Invert(transforms) : element.Transform(transforms);
				if (transformed == null)
					return null;
				result.elements.AddSilently((IGeometry1DPrimitive)transformed);
			}
			result.closed = this.closed;
			return result;
		}

		public override IGeometryPrimitive Transform(TransformOperationQueue transforms)
		{
			return Transform(transforms, false);
		}

		public override IGeometryPrimitive Invert(TransformOperationQueue transforms)
		{
			return Transform(transforms, true);
		}

		public override MeasurementUnitType GetUnitType(out bool mixed)
		{
			mixed = false;
			return IsEmpty ? MeasurementUnitType.Millimeter : StartPoint.GetUnitType(out mixed);
		}

		public override void SetUnitType(MeasurementUnitType unitType)
		{
			foreach (IGeometry1DPrimitive element in this.elements)
			{
				GeometryPrimitiveBase primitive = element as GeometryPrimitiveBase;
				if (primitive != null)
					primitive.SetUnitType(unitType);
				else if (element is Point2DCollection)
					((Point2DCollection)element).SetUnitType(unitType);
			}
		}

		public IGeometry1DPrimitive ReverseStartAndEndPoints()
		{
			Polyspline reversed = new Polyspline();
			for (int i = this.elements.Count - 1; i >= 0; i--)
				reversed.elements.AddSilently(this.elements[i].ReverseStartAndEndPoints());
			reversed.closed = this.closed;
			return reversed;
		}

		public Path ToPath(bool closeFigure)
		{
			return GenericGeometry2D.ConvertToPath(this, closeFigure || this.closed);
		}

		public override Polyspline ToPolyspline()
		{
			return (Polyspline)Clone();
		}

		public override Element ToElement()
		{
			return new ElementPolyspline(this);
		}

		public override bool Equals(object obj)
		{
			Polyspline other = obj as Polyspline;
			if (other == null || other.closed != this.closed || other.elements.Count != this.elements.Count)
				return false;

			for (int i = 0; i < this.elements.Count; i++)
			{
				if (!this.elements[i].Equals(other.elements[i]))
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return this.elements.Count ^ (this.closed ? 1 : 0);
		}

		/// <summary>
		/// Returns the figure with every curve replaced by lines, in unitType.
		/// </summary>
		public Polyspline Flatten(MeasurementUnitType unitType)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				AddToGraphicsPath(path, unitType, true);
				path.Flatten();
				return FromGraphicsPath(path, unitType);
			}
		}

		/// <summary>
		/// Builds a polyspline of lines and Bezier curves from the figures of a GraphicsPath
		/// whose coordinates are in unitType.
		/// </summary>
		public static Polyspline FromGraphicsPath(GraphicsPath path, MeasurementUnitType unitType)
		{
			Polyspline polyspline = new Polyspline();
			if (path == null || path.PointCount == 0)
				return polyspline;

			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			Point2D previous = Point2D.Empty;
			for (int i = 0; i < points.Length; i++)
			{
				int type = types[i] & (int)PathPointType.PathTypeMask;
				Point2D current = new Point2D(points[i], unitType);
				if (type == (int)PathPointType.Line)
				{
					polyspline.elements.AddSilently(new Line(previous, current));
				}
				else if (type == (int)PathPointType.Bezier3 && i + 2 < points.Length)
				{
					Point2D end = new Point2D(points[i + 2], unitType);
					polyspline.elements.AddSilently(new BezierCurve(previous, end, current, new Point2D(points[i + 1], unitType)));
					i += 2;
					current = end;
				}
				if ((types[i] & (int)PathPointType.CloseSubpath) != 0)
					polyspline.closed = true;
				previous = current;
			}
			return polyspline;
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.closed);
			archive.Write(this.elements.Count);
			foreach (IGeometry1DPrimitive element in this.elements)
				archive.WriteObject(element);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.closed = archive.ReadBoolean();
			int count = archive.ReadInt32();
			for (int i = 0; i < count; i++)
				this.elements.AddSilently((IGeometry1DPrimitive)archive.ReadObject());
		}
	}

	/// <summary>
	/// The elements of a polyspline, in drawing order, with change events.
	/// </summary>
	public class PolysplineElementCollection : CollectionBase
	{
		public event CollectionChangeEventHandler CollectionChanging;
		public event CollectionChangeEventHandler CollectionChanged;

		public IGeometry1DPrimitive this[int index]
		{
			get { return (IGeometry1DPrimitive)InnerList[index]; }
		}

		public bool Contains(IGeometry1DPrimitive element)
		{
			return InnerList.Contains(element);
		}

		public int IndexOf(IGeometry1DPrimitive element)
		{
			return InnerList.IndexOf(element);
		}

		internal void Add(IGeometry1DPrimitive element)
		{
			List.Add(element);
		}

		internal void Insert(int index, IGeometry1DPrimitive element)
		{
			List.Insert(index, element);
		}

		/// <summary>
		/// Adds an element without change events, while a polyspline is being built.
		/// </summary>
		internal void AddSilently(IGeometry1DPrimitive element)
		{
			InnerList.Add(element);
		}

		internal void RaiseChanging(CollectionChangeAction action, object element)
		{
			if (CollectionChanging != null)
				CollectionChanging(this, new CollectionChangeEventArgs(action, element));
		}

		internal void RaiseChanged(CollectionChangeAction action, object element)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, new CollectionChangeEventArgs(action, element));
		}

		protected override void OnInsert(int index, object value)
		{
			RaiseChanging(CollectionChangeAction.Add, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			RaiseChanged(CollectionChangeAction.Add, value);
		}

		protected override void OnRemove(int index, object value)
		{
			RaiseChanging(CollectionChangeAction.Remove, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			RaiseChanged(CollectionChangeAction.Remove, value);
		}

		protected override void OnClear()
		{
			RaiseChanging(CollectionChangeAction.Refresh, null);
		}

		protected override void OnClearComplete()
		{
			RaiseChanged(CollectionChangeAction.Refresh, null);
		}

		protected override void OnValidate(object value)
		{
			if (!(value is IGeometry1DPrimitive))
				throw new ArgumentException("Only one-dimensional primitives can be elements of a polyspline", "value");
		}
	}
}
