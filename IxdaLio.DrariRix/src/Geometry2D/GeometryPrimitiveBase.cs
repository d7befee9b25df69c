using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// What the primitives that are not point collections share: change events, serialization
	/// flag, hit tests and bounds through GenericGeometry2D, rendering through a GraphicsPath,
	/// and Offset/Scale through Transform.
	/// </summary>
	public abstract class GeometryPrimitiveBase : IGeometryPrimitive, IDisposable, IInlineSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;

		protected GeometryPrimitiveBase()
		{
		}

		protected void RaisePropertyChangingEvent(string propertyName)
		{
			if (!this.deserializing && PropertyChanging != null)
				PropertyChanging(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void RaisePropertyChangedEvent(string propertyName)
		{
			if (!this.deserializing && PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Adds the primitive to the path, in unitType.
		/// </summary>
		public void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType)
		{
			AddToGraphicsPath(path, unitType, false);
		}

		/// <summary>
		/// Adds the primitive to the path, in unitType, flattened if asked.
		/// </summary>
		public abstract void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten);

		/// <summary>
		/// The bounding rectangle of the primitive as drawn.
		/// </summary>
		[Browsable(false), Recordable(false)]
		public virtual Rectangle2D Bounds
		{
			get { return GenericGeometry2D.GetBounds(this, false); }
		}

		/// <summary>
		/// Indicates whether the primitive is empty.
		/// </summary>
		[Browsable(false)]
		public abstract bool IsEmpty { get; }

		public bool Contains(Point2D point)
		{
			if (IsEmpty)
				return false;
			return GenericGeometry2D.Contains(this, point);
		}

		public bool Contains(Point2D point, IMeasurementUnit outlineWeight)
		{
			if (IsEmpty)
				return false;
			return GenericGeometry2D.Contains(this, point, outlineWeight);
		}

		public bool ContainsOnOutline(Point2D point)
		{
			if (IsEmpty)
				return false;
			return GenericGeometry2D.ContainsOnOutline(this, point);
		}

		public bool ContainsOnOutline(Point2D point, IMeasurementUnit outlineWeight)
		{
			if (IsEmpty)
				return false;
			return GenericGeometry2D.ContainsOnOutline(this, point, outlineWeight);
		}

		/// <summary>
		/// Returns a copy of the primitive.
		/// </summary>
		public abstract object Clone();

		/// <summary>
		/// Copies the geometry of a primitive of the same kind.
		/// </summary>
		protected abstract void CopyFromPrimitive(IGeometryPrimitive primitive);

		void IGeometryPrimitive.CopyFrom(IGeometryPrimitive primitive)
		{
			CopyFromPrimitive(primitive);
		}

		public abstract IGeometryPrimitive Transform(TransformOperationQueue transforms);

		public abstract IGeometryPrimitive Invert(TransformOperationQueue transforms);

		/// <summary>
		/// Transforms the points through the queue, or through its inverse; false if the
		/// inverse does not exist.
		/// </summary>
		protected static bool TransformPoints(TransformOperationQueue transforms, Point2D[] points, bool invert)
		{
			if (transforms == null)
				throw new ArgumentNullException("transforms");

			if (!invert)
			{
				transforms.TransformPoints(points);
				return true;
			}

			bool isInvertible;
			transforms.InvertPoints(points, out isInvertible);
			return isInvertible;
		}

		/// <summary>
		/// Transforms a primitive defined by a rectangle: without rotation or skew the result is
		/// the rectangle spanned by the transformed corners; otherwise the result is the
		/// transformed outline as a Path. Returns null if the inverse does not exist.
		/// </summary>
		protected IGeometryPrimitive TransformRectangle(TransformOperationQueue transforms, Rectangle2D rect, bool invert, out Rectangle2D result)
		{
			result = Rectangle2D.Empty;
			if (transforms == null)
				throw new ArgumentNullException("transforms");

			MeasurementUnitType unitType = GetUnitType();
			using (Matrix matrix = transforms.GetCompositeMatrix(unitType).Clone())
			{
				if (invert)
				{
					if (!matrix.IsInvertible)
						return null;
					matrix.Invert();
				}

				if (GenericGeometry2D.MatrixHasRotation(matrix))
				{
					using (GraphicsPath path = new GraphicsPath())
					{
						AddToGraphicsPath(path, unitType);
						path.Transform(matrix);
						return new Path(path, unitType, this is IGeometry2DPrimitive);
					}
				}
			}

			Point2D[] corners = new Point2D[] { rect.Location, new Point2D(rect.Right, rect.Bottom) };
			if (!TransformPoints(transforms, corners, invert))
				return null;

			// A mirroring transform swaps the corners; the rectangle is normalized so its size stays positive.
			result = Rectangle2D.NormalizeRectangle(Rectangle2D.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y));
			return null;
		}

		/// <summary>
		/// Gets the unit type of the primitive's coordinates.
		/// </summary>
		public MeasurementUnitType GetUnitType()
		{
			bool mixed;
			return GetUnitType(out mixed);
		}

		/// <summary>
		/// Gets the unit type of the primitive's coordinates and whether they mix unit types.
		/// </summary>
		public abstract MeasurementUnitType GetUnitType(out bool mixed);

		/// <summary>
		/// Converts every coordinate to unitType.
		/// </summary>
		public abstract void SetUnitType(MeasurementUnitType unitType);

		/// <summary>
		/// Moves the primitive by the offset.
		/// </summary>
		public void Offset(Point2D offset)
		{
			using (TransformOperationQueue transforms = new TransformOperationQueue(GetUnitType()))
			{
				transforms.Enqueue(new TransformTranslate(offset));
				CopyFromPrimitive(Transform(transforms));
			}
		}

		/// <summary>
		/// Scales the primitive about the origin.
		/// </summary>
		public void Scale(float scaleX, float scaleY, Point2D origin)
		{
			if (scaleX == 1.0f && scaleY == 1.0f)
				return;
			CopyFromPrimitive(GenericGeometry2D.Scale(this, scaleX, scaleY, origin));
		}

		/// <summary>
		/// Fills the primitive.
		/// </summary>
		public virtual void RenderFill(IRenderGraphics graphics)
		{
			if (IsEmpty)
				return;
			using (GraphicsPath path = new GraphicsPath())
			{
				AddToGraphicsPath(path, graphics.UnitType);
				graphics.FillPath(path);
			}
		}

		/// <summary>
		/// Draws the outline of the primitive.
		/// </summary>
		public virtual void RenderOutline(IRenderGraphics graphics)
		{
			if (IsEmpty)
				return;
			using (GraphicsPath path = new GraphicsPath())
			{
				AddToGraphicsPath(path, graphics.UnitType);
				graphics.DrawPath(path);
			}
		}

		public abstract Element ToElement();

		/// <summary>
		/// Converts the primitive to a polyspline of lines and Bezier curves following its outline.
		/// </summary>
		public virtual Polyspline ToPolyspline()
		{
			MeasurementUnitType unitType = GetUnitType();
			using (GraphicsPath path = new GraphicsPath())
			{
				AddToGraphicsPath(path, unitType);
				return Polyspline.FromGraphicsPath(path, unitType);
			}
		}

		/// <summary>
		/// Releases the resources of the primitive.
		/// </summary>
		public virtual void Dispose()
		{
		}

		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("Serializes the object using the given archive.")]
		public abstract void Serialize(StructuredSerializationArchive archive);

		[Description("Deserializes the object using the given archive.")]
		public abstract void Deserialize(StructuredDeserializationArchive archive);
	}
}
