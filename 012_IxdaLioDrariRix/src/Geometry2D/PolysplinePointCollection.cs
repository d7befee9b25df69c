using System;


namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// The points where the elements of a polyspline meet: point i is the start of element i;
	/// an open polyspline has one more point, the end of its last element. Setting a point
	/// moves the ends of the elements that meet there.
	/// </summary>
	public class PolysplinePointCollection
	{
		private Polyspline owner;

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
				return (count == 0 || this.owner.Closed) ? count : count + 1;
			}
		}

		public Point2D this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");

				if (index < this.owner.Elements.Count)
					return this.owner.Elements[index].StartPoint;
				return this.owner.Elements[index - 1].EndPoint;
			}
			set
			{
				if (index < 0 || index >= Count)
					throw new ArgumentOutOfRangeException("index");

				int count = this.owner.Elements.Count;
				if (index < count)
					MoveEnd(this.owner.Elements[index], true, value);

				// The element before the point ends there; for index 0 of a closed figure that is the last element.
				int previous = index - 1;
				if (previous < 0 && this.owner.Closed)
					previous = count - 1;
				if (previous >= 0 && previous < count)
					MoveEnd(this.owner.Elements[previous], false, value);
			}
		}

		/// <summary>
		/// Moves the start or end point of an element to the location; elements without a
		/// settable end (arcs, paths) are moved as a whole.
		/// </summary>
		private static void MoveEnd(IGeometry1DPrimitive element, bool start, Point2D location)
		{
			if (element is Line)
			{
				if (start) ((Line)element).StartPoint = location; else ((Line)element).EndPoint = location;
			}
			else if (element is BezierCurve)
			{
				if (start) ((BezierCurve)element).StartPoint = location; else ((BezierCurve)element).EndPoint = location;
			}
			else if (element is Curve)
			{
				if (start) ((Curve)element).StartPoint = location; else ((Curve)element).EndPoint = location;
			}
			else if (element is CircularArc)
			{
				if (start) ((CircularArc)element).StartPoint = location; else ((CircularArc)element).EndPoint = location;
			}
			else if (element is Point2DCollection && ((Point2DCollection)element).Count > 0)
			{
				Point2DCollection points = (Point2DCollection)element;
				points[start ? 0 : points.Count - 1] = location;
			}
			else if (element is GeometryPrimitiveBase)
			{
				Point2D current = start ? element.StartPoint : element.EndPoint;
				((GeometryPrimitiveBase)element).Offset(location - current);
			}
		}
	}
}
