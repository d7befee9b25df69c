using System;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// A geometric primitive (rectangle, line, polygon, curve, ...) measured in measurement units.
	/// </summary>
	public interface IGeometryPrimitive : ICloneable
	{
		/// <summary>
		/// The bounding rectangle of the primitive.
		/// </summary>
		Rectangle2D Bounds { get; }

		/// <summary>
		/// Indicates whether the primitive is empty.
		/// </summary>
		bool IsEmpty { get; }

		/// <summary>
		/// Adds the primitive to the path, in unitType.
		/// </summary>
		void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType);

		/// <summary>
		/// Adds the primitive to the path, in unitType, flattened if asked.
		/// </summary>
		void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten);

		/// <summary>
		/// Indicates whether the point lies in the primitive.
		/// </summary>
		bool Contains(Point2D point);

		/// <summary>
		/// Indicates whether the point lies in the primitive drawn with the given outline weight.
		/// </summary>
		bool Contains(Point2D point, IMeasurementUnit outlineWeight);

		/// <summary>
		/// Indicates whether the point lies on the outline of the primitive.
		/// </summary>
		bool ContainsOnOutline(Point2D point);

		/// <summary>
		/// Indicates whether the point lies on the outline drawn with the given outline weight.
		/// </summary>
		bool ContainsOnOutline(Point2D point, IMeasurementUnit outlineWeight);

		/// <summary>
		/// Copies the geometry of a primitive of the same kind.
		/// </summary>
		void CopyFrom(IGeometryPrimitive primitive);

		/// <summary>
		/// Moves the primitive by the offset.
		/// </summary>
		void Offset(Point2D offset);

		/// <summary>
		/// Scales the primitive about the origin.
		/// </summary>
		void Scale(float scaleX, float scaleY, Point2D origin);

		/// <summary>
		/// Gets the unit type of the primitive's coordinates.
		/// </summary>
		MeasurementUnitType GetUnitType();

		/// <summary>
		/// Gets the unit type of the primitive's coordinates and whether they mix unit types.
		/// </summary>
		MeasurementUnitType GetUnitType(out bool mixed);

		/// <summary>
		/// Converts every coordinate to unitType.
		/// </summary>
		void SetUnitType(MeasurementUnitType unitType);

		/// <summary>
		/// Returns the primitive transformed by the queue.
		/// </summary>
		IGeometryPrimitive Transform(TransformOperationQueue transforms);

		/// <summary>
		/// Returns the primitive transformed by the inverse of the queue, or null if it has none.
		/// </summary>
		IGeometryPrimitive Invert(TransformOperationQueue transforms);

		/// <summary>
		/// Fills the primitive.
		/// </summary>
		void RenderFill(IRenderGraphics graphics);

		/// <summary>
		/// Draws the outline of the primitive.
		/// </summary>
		void RenderOutline(IRenderGraphics graphics);

		/// <summary>
		/// Creates the element that shows the primitive.
		/// </summary>
		Element ToElement();

		/// <summary>
		/// Converts the primitive to a polyspline.
		/// </summary>
		Polyspline ToPolyspline();
	}
}
