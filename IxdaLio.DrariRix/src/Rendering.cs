using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Provides thread-safe operations for rendering primitive objects using given render engine IRenderEngine.
	/// Each rendered keeps its own geometry primitive as well as its own styling attributes.
	/// Visual devices uses the rendering class to display specified visual device on their presentation
	/// or design surfaces. When a new visual device is created and it doesn't contain all geometry/styling
	/// attributes defined that take part in the rendering mechanism, then the device should be initialized
	/// with the default values of these attributes i.e. boundaries rectangle is set to the default rectangle etc.
	/// </summary>
	public sealed class Rendering
	{
		#region Static initialization

		/// <summary>
		/// Sets up the shared watermark text style once, before any member of the class is first
		/// used.
		/// </summary>
		static Rendering()
		{
			// Initialize default watermark's text properties
			WatermarkTextProperties = new TextProperties();
			WatermarkTextProperties.ResetFont();
			WatermarkTextProperties.HorizontalAlignment = StringAlignment.Far;
			WatermarkTextProperties.VerticalAlignment = VerticalAlignment.Bottom;
			WatermarkTextProperties.Trimming = StringTrimming.Character;
			// The low alpha value of 65 makes the watermark text mostly see-through.
			WatermarkTextProperties.Color = Color.FromArgb(65, 0, 0, 175);
			WatermarkTextProperties.ShadowColor = Color.FromArgb(75, 200, 200, 200);
			WatermarkTextProperties.BackgroundColor = Color.Empty;
			// With empty margins the watermark text is placed against the far bottom corner,
			// following the alignments set above.
			WatermarkTextProperties.Margins = Margins2DExtended.Empty;
		}

		/// <summary>
		/// A private constructor prevents instances; the class offers only static members.
		/// </summary>
		private Rendering()
		{
		}

		#endregion // Static initialization

		#region Static interface

		/// <summary>
		/// Renders an arc that is specified by a bounding rectangle and start and sweep angles.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="rect">Rectangle that defines the boundaries of the ellipse from which the arc is made.</param>
		/// <param name="startAngle">Angle, in degrees, measured from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle">Angle, in degrees, measured from the startAngle parameter to the ending point of the arc.</param>
		public static void DrawArc(IRenderEngine engine, Rectangle2D rect, float startAngle, float sweepAngle)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Get identification rectangle that is oriented toward actual page
			//
			rect = WorldToPage(engine, rect);

			// Each Draw/Fill method first converts world to page and only then page to graphics
			// units; the page conversion needs the page scale, which the graphics conversion does
			// not apply.
			engine.Graphics.DrawArc(ToGraphicsUnit(engine, rect), startAngle, sweepAngle);
		}

		/// <summary>
		/// Renders a bezier with the specified points (Point2D).
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="pt1">The first two-dimensional geometry point that defines the bezier.</param>
		/// <param name="pt2">The second two-dimensional geometry point that defines the bezier.</param>
		/// <param name="pt3">The third two-dimensional geometry point that defines the bezier.</param>
		/// <param name="pt4">The fourth two-dimensional geometry point that defines the bezier.</param>
		public static void DrawBezier(IRenderEngine engine, Point2D pt1, Point2D pt2, Point2D pt3, Point2D pt4)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert given points to the page oriented points
			//
			pt1 = WorldToPage(engine, pt1);
			// All four control points go through the same page, so the curve keeps its shape after
			// conversion.
			pt2 = WorldToPage(engine, pt2);
			pt3 = WorldToPage(engine, pt3);
			pt4 = WorldToPage(engine, pt4);

			engine.Graphics.DrawBezier(ToGraphicsUnit(engine, pt1),
				ToGraphicsUnit(engine, pt2), ToGraphicsUnit(engine, pt3), ToGraphicsUnit(engine, pt4));
		}

		/// <summary>
		/// Draws a series of Bezier lines with the specified points. 
		/// The number of Point2D objects in the array must be a multiple of three plus one, such as 4, 7, 10.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">The two-dimensional geometry points that defines the Bezier lines.</param>
		public static void DrawBeziers(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			//
			// Convert given points to the page oriented points
			//
			points = WorldToPage(engine, points);

			// The number of points stays the same through both conversions, so the rule of a
			// multiple of three plus one passed on to GDI+ still holds for the caller's array.
			engine.Graphics.DrawBeziers(ToGraphicsUnit(engine, points));
		}

		/// <summary>
		/// Draws a closed cardinal spline using the specified points and tension. 
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">The two-dimensional geometry points that define the closed cardinal spline.</param>
		/// <param name="tension">A value greater than or equal to 0.0F that specifies the tension of the curve.</param>
		public static void DrawClosedCurve(IRenderEngine engine, Point2D[] points, float tension)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			//
			// Convert given points to the page oriented points
			//
			points = WorldToPage(engine, points);

			engine.Graphics.DrawClosedCurve(ToGraphicsUnit(engine, points), tension);
		}

		/// <summary>
		/// Renders a cardinal spline using the specified points and tension.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">The two-dimensional geometry points that define the cardinal spline.</param>
		/// <param name="tension">A value greater than or equal to 0.0F that specifies the tension of the curve.</param>
		public static void DrawCurve(IRenderEngine engine, Point2D[] points, float tension)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			//
			// Convert given points to the page oriented points
			//
			points = WorldToPage(engine, points);

			engine.Graphics.DrawCurve(ToGraphicsUnit(engine, points), tension);
		}

		/// <summary>
		/// Renders an ellipse specified by a two-dimensional rectangle.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="rect">Two-dimensional geometry rectangle that defines the boundaries of the ellipse to render.</param>
		public static void DrawEllipse(IRenderEngine engine, Rectangle2D rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert rectangle to the page oriented rectangle
			//
			rect = WorldToPage(engine, rect);

			engine.Graphics.DrawEllipse(ToGraphicsUnit(engine, rect));
		}

		/// <summary>
		/// Renders given geometry primitive.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="primitive">Geometry primitive to render.</param>
		public static void DrawGeometryPrimitive(IRenderEngine engine, IGeometryPrimitive primitive)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (primitive == null)
				throw new ArgumentNullException("primitive");

			#endregion // Preconditions

			IGeometryPrimitive originalPrimitive = primitive;

			//
			// Convert given geometry primitive to geometry primitive which
			// is oriented towards page
			//
			primitive = WorldToPage(engine, primitive);

			// The conversion has already placed the primitive in page space, so it renders
			// straight onto the engine's graphics with no further unit step in this method.
			primitive.RenderOutline(engine.Graphics);

			// If the new converted primitive is disposable we dispose it now
			if (primitive is IDisposable && !Object.ReferenceEquals(primitive, originalPrimitive))
				(primitive as IDisposable).Dispose();
		}

		/// <summary>
		/// Draws the specified image using its original physical size at the specified location.
		/// The point specifies the upper-left corner of the drawn image. 
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="image">System.Drawing.Image to draw.</param>
		/// <param name="destRect">Two-dimensional geometry rectangle that defines the location and original physical size
		/// of the drawn image.</param>
		public static void DrawImage(IRenderEngine engine, Image image, Rectangle2D destRect, bool highQualityInterpolation)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert given rectangle to page oriented rectangle
			//
			destRect = WorldToPage(engine, destRect);

			// The image can be null here; only the engine is checked before the call.
			engine.Graphics.DrawImage(image, ToGraphicsUnit(engine, destRect), highQualityInterpolation);
		}

		/// <summary>
		/// Draws the specified image using its original physical size at the specified location.
		/// The point specifies the upper-left corner of the drawn image. 
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="image">System.Drawing.Image to draw.</param>
		/// <param name="destRect">Two-dimensional geometry rectangle that defines the location and original physical size
		/// of the drawn image.</param>
		/// <param name="opacity">Opacity of an image to draw specified as the float number from [0, 1] interval.</param>
		public static void DrawImage(IRenderEngine engine, Image image, Rectangle2D destRect, bool highQualityInterpolation, float opacity)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert given rectangle to page oriented rectangle
			//
			destRect = WorldToPage(engine, destRect);

			engine.Graphics.DrawImage(image, ToGraphicsUnit(engine, destRect), highQualityInterpolation, opacity);
		}

		/// <summary>
		/// Draws a line connecting two points.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="pt1">Two-dimensional geometry point to draw the line to.</param>
		/// <param name="pt2">Two-dimensional geometry point to draw the line from.</param>
		public static void DrawLine(IRenderEngine engine, Point2D pt1, Point2D pt2)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert points to the page oriented points
			//
			pt1 = WorldToPage(engine, pt1);
			pt2 = WorldToPage(engine, pt2);

			engine.Graphics.DrawLine(ToGraphicsUnit(engine, pt1), ToGraphicsUnit(engine, pt2));
		}

		/// <summary>
		/// Draws a series of line segments that connect an array of points.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">Array of two-dimensional geometry points defining the line segments to draw.</param>
		public static void DrawLines(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			//
			// Convert points to the page oriented points
			//
			points = WorldToPage(engine, points);

			engine.Graphics.DrawLines(ToGraphicsUnit(engine, points));
		}

		/// <summary>
		/// Renders a pie from the ellipse specified by a two-dimensional rectangle.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="rect">Two-dimensional geometry rectangle that defines the boundaries of the ellipse from which the pie to render.</param>
		/// <param name="startAngle">Angle, in degrees, measured clockwise from the x-axis to the first side of the pie.</param>
		/// <param name="sweepAngle">Angle, in degrees, measured clockwise from the startAngle parameter to the second side of the pie.</param>
		public static void DrawPie(IRenderEngine engine, Rectangle2D rect, float startAngle, float sweepAngle)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert rectangle to the page oriented rectangle
			//
			rect = WorldToPage(engine, rect);

			engine.Graphics.DrawPie(ToGraphicsUnit(engine, rect), startAngle, sweepAngle);
		}

		/// <summary>
		/// Renders a polygon defined by an array of two-dimensional points.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">Array of two-dimensional geometry points that represent the vertices of the polygon to draw.</param>
		public static void DrawPolygon(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			//
			// Convert points to the page oriented points
			//
			points = WorldToPage(engine, points);

			engine.Graphics.DrawPolygon(ToGraphicsUnit(engine, points));
		}

		/// <summary>
		/// Draws the outline of a rectangle specified by a two-dimensional geometry rectangle.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="rect">Two-dimensional geometry rectangle that defines the boundaries of the rectangle.</param>
		public static void DrawRectangle(IRenderEngine engine, Rectangle2D rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert rectangle to the page oriented rectangle
			//
			rect = WorldToPage(engine, rect);

			engine.Graphics.DrawRectangle(ToGraphicsUnit(engine, rect));
		}

		/// <summary>
		/// Draws the specified text with the specified rendering context into the specified rectangle. 
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="text">String that represents the text to draw.</param>
		/// <param name="layoutRect">Two-dimensional geometry rectangle that specifies the location of the drawn text.</param>
		public static void DrawScaledString(IRenderEngine engine, string text, Rectangle2D layoutRect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert rectangle to the page oriented rectangle
			//
			layoutRect = WorldToPage(engine, layoutRect);

			engine.Graphics.DrawScaledString(text, ToGraphicsUnit(engine, layoutRect));
		}

		/// <summary>
		/// Draws the specified text with the specified rendering context into the specified rectangle. 
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="text">String that represents the text to draw.</param>
		/// <param name="layoutRect">Two-dimensional geometry rectangle that specifies the location of the drawn text.</param>
		public static void DrawString(IRenderEngine engine, string text, Rectangle2D layoutRect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert rectangle to the page oriented rectangle
			//
			layoutRect = WorldToPage(engine, layoutRect);

			engine.Graphics.DrawString(text, ToGraphicsUnit(engine, layoutRect));
		}

		/// <summary>
		/// Draws the specified image using its original physical size at the specified location.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="image">System.Drawing.Image to draw.</param>
		/// <param name="destLocation">Coordinates of the upper-left corner of the drawn image.</param>
		public static void DrawUnscaledImage(IRenderEngine engine, Image image, Point2D destLocation)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert given point to the page oriented point
			//
			destLocation = WorldToPage(engine, destLocation);

			// Only the location is converted; the image keeps its own size, so page scaling does
			// not stretch it.
			engine.Graphics.DrawUnscaledImage(image, ToGraphicsUnit(engine, destLocation));
		}

		/// <summary>
		/// Draws the specified image using its original physical size at the specified location.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="image">System.Drawing.Image to draw.</param>
		/// <param name="destLocation">Coordinates of the upper-left corner of the drawn image.</param>
		/// <param name="opacity">Opacity of an image to draw specified as the float number from [0, 1] interval.</param>
		public static void DrawUnscaledImage(IRenderEngine engine, Image image, Point2D destLocation, float opacity)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert given point to the page oriented point
			//
			destLocation = WorldToPage(engine, destLocation);

			engine.Graphics.DrawUnscaledImage(image, ToGraphicsUnit(engine, destLocation), opacity);
		}

		/// <summary>
		/// Renders given text as a watermark.
		/// </summary>
		/// <param name="engine">Renderer that performs actual rendering of the watermark.</param>
		/// <param name="rect">Rectangle that redefines bounds of the shape on which the watermark is being rendered.</param>
		internal static void DrawWatermark(IRenderEngine engine, Rectangle2D rect)
		{
			// nop
		}

		/// <summary>
		/// Fills the interior of a closed cardinal spline curve defined by an array of two-dimensional points.
		/// The closed cardinal spline curve uses the specified tension. 
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">Array of geometry points that define the spline.</param>
		/// <param name="tension">Value greater than or equal to 0.0F that specifies the tension of the curve.</param>
		public static void FillClosedCurve(IRenderEngine engine, Point2D[] points, float tension)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions
			//
			// Convert points to the page oriented points
			//
			points = WorldToPage(engine, points);

			engine.Graphics.FillClosedCurve(ToGraphicsUnit(engine, points), tension);
		}

		/// <summary>
		/// Fills the interior of an ellipse defined by a two-dimensional geometry rectangle.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="rect">Two-dimensional geometry rectangle that defines the boundaries of the ellipse to fill.</param>
		public static void FillEllipse(IRenderEngine engine, Rectangle2D rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert points to the page oriented points
			//
			rect = WorldToPage(engine, rect);

			engine.Graphics.FillEllipse(ToGraphicsUnit(engine, rect));
		}

		/// <summary>
		/// Fills interior of given geometry primitive.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="primitive">Geometry primitive to fill.</param>
		public static void FillGeometryPrimitive(IRenderEngine engine, IGeometryPrimitive primitive)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (primitive == null)
				throw new ArgumentNullException("primitive");

			#endregion // Preconditions

			IGeometryPrimitive originalPrimitive = primitive;

			//
			// Convert given geometry primitive to geometry primitive which
			// is oriented towards page
			//
			primitive = WorldToPage(engine, primitive);

			primitive.RenderFill(engine.Graphics);

			// If the new converted primitive is disposable we dispose it now
			if (primitive is IDisposable && !Object.ReferenceEquals(primitive, originalPrimitive))
				(primitive as IDisposable).Dispose();
		}

		/// <summary>
		/// Fills the interior of a pie section defined by an ellipse specified by a two-dimensional geometry rectangle
		/// and two radial lines.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="rect">Two-dimensional geometry rectangle that represents the bounding rectangle that defines the ellipse from which the pie section comes.</param>
		/// <param name="startAngle">Angle, in degrees, measured clockwise from the x-axis to the first side of the pie section.</param>
		/// <param name="sweepAngle">Angle, in degrees, measured clockwise from the startAngle parameter to the second side of the pie section.</param>
		public static void FillPie(IRenderEngine engine, Rectangle2D rect, float startAngle, float sweepAngle)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// Convert rectangle to the page oriented rectangle
			//
			rect = WorldToPage(engine, rect);

			engine.Graphics.FillPie(ToGraphicsUnit(engine, rect), startAngle, sweepAngle);
		}

		/// <summary>
		/// Fills the interior of a polygon defined by an array of points.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="points">Two-dimensional geometry points that represent the vertices of the polygon to fill.</param>
		public static void FillPolygon(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			//
			// Convert points to the page oriented points
			//
			points = WorldToPage(engine, points);

			engine.Graphics.FillPolygon(ToGraphicsUnit(engine, points));
		}

		/// <summary>
		/// Fills the interior of a rectangle specified by a two-dimensional geometry rectangle.
		/// </summary>
		/// <param name="engine">Rendering Engine.</param>
		/// <param name="rect">Two-dimensional geometry rectangle that represents the boundaries of the rectangle to fill.</param>
		public static void FillRectangle(IRenderEngine engine, Rectangle2D rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Convert rectangle to the page oriented rectangle
			//
			rect = WorldToPage(engine, rect);

			engine.Graphics.FillRectangle(ToGraphicsUnit(engine, rect));
		}

		/// <summary>
		/// Converts between units of a given engine graphics unit and geometry 2D point.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="point">Graphics point to convert from.</param>
		/// <returns>Geometry 2D point in engine's units.</returns>
		private static Point2D FromGraphicsUnit(IRenderEngine engine, PointF point)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			// The incoming value is tagged with the graphics unit type and not converted, so later
			// conversions know which unit it started in.
			return new Point2D(point, engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given engine graphics unit and geometry 2D rectangle.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="rect">Graphics rectangle to convert from.</param>
		/// <returns>Geometry 2D rectangle in engine's units.</returns>
		private static Rectangle2D FromGraphicsUnit(IRenderEngine engine, RectangleF rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			return new Rectangle2D(rect, engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given engine graphics unit and geometry 2D size.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="size">Graphics size to convert from.</param>
		/// <returns>Geometry 2D size in engine's units.</returns>
		private static Size2D FromGraphicsUnit(IRenderEngine engine, SizeF size)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			return new Size2D(size, engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given engine graphics unit and measurement unit.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="value">Graphics type to convert from.</param>
		/// <returns>Measurement unit structure in engine's units.</returns>
		private static IMeasurementUnit FromGraphicsUnit(IRenderEngine engine, float value)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			return new MeasurementUnit(value, engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given engine graphics unit and an array of geometry 2D points.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="points">Graphics points to convert from.</param>
		/// <returns>An array of geometry 2D points in engine's units.</returns>
		private static Point2D[] FromGraphicsUnit(IRenderEngine engine, PointF[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			Point2D[] newPoints = new Point2D[points.Length];

			// The result is a new array of the same length, so an empty input gives an empty
			// output.
			for (int n = 0; n < points.Length; n++)
				newPoints[n] = new Point2D(points[n], engine.Graphics.UnitType);

			return newPoints;
		}

		/// <summary>
		/// Gets Page from geometry context.
		/// </summary>
		/// <param name="context">Rendering engine.</param>
		/// <returns>Page within given geometry context.</returns>
		private static Page GetPageFromRenderingContext(IRenderEngine engine)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// The parent of the element should be page which determines the page's
			// scale i.e. should be converted to page units
			//
			BaseObject parent = engine.CurrentObject;

			// If the current geometry context is page or element
			if (parent is Page)
				return parent as Page;
			else if (parent is Element)
				return (parent as Element).Page;

			// Search for the parent page
			while (parent != null)
			{
				// The walk starts at the parent, because the current object itself was already
				// tested above.
				parent = parent.Parent;

				if (parent is Page)
					return parent as Page;
			}

			// With no page anywhere in the chain, the WorldToPage and PageToWorld helpers hand
			// their input back unchanged, so world coordinates are drawn as page coordinates.
			return null;
		}

		/// <summary>
		/// Measures the size of the given text in given rendering engine.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="text">Text to measure.</param>
		/// <returns>Size that the engine's graphics object will measure given text.</returns>
		public static Size2D MeasureString(IRenderEngine engine, string text)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			//
			// Measure the text using given rendering engine
			//
			Size2D size = FromGraphicsUnit(engine, engine.Graphics.MeasureString(text));

			// Convert returned size backed to the world coordinates
			return PageToWorld(engine, size);
		}

		/// <summary>
		/// Measures the size of the given text in given rendering engine.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="text">Text to measure.</param>
		/// <param name="maxWidth">Maximal allowed width of anticipated measuring size.</param>
		/// <returns>Size that the engine's graphics object will measure given text.</returns>
		public static Size2D MeasureString(IRenderEngine engine, string text, IMeasurementUnit maxWidth)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions
			//
			// First we have to convert width to page oriented values and then
			// convert page oriented value to graphics units
			//
			maxWidth = WorldToPage(engine, maxWidth);
			// The width limit goes world to page to a plain float in graphics units, the same path
			// the drawing methods take for their geometry.
			float fMaxWidth = ToGraphicsUnit(engine, maxWidth);

			//
			// Measure the text using given rendering engine
			//
			Size2D size = FromGraphicsUnit(engine, engine.Graphics.MeasureString(text, fMaxWidth));

			// Convert returned size backed to the world coordinates
			return PageToWorld(engine, size);
		}

		/// <summary>
		/// Converts page based geometry primitive to its world counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="primitive">Geometry primitive to convert.</param>
		/// <returns>Converted geometry primitive.</returns>
		private static IGeometryPrimitive PageToWorld(IRenderEngine engine, IGeometryPrimitive primitive)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.PageToWorld(primitive);
			else
				return primitive;
		}

		/// <summary>
		/// Converts page based point to its world counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="point">Point to convert.</param>
		/// <returns>Converted point.</returns>
		private static Point2D PageToWorld(IRenderEngine engine, Point2D point)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.PageToWorld(point);
			else
				return point;
		}

		/// <summary>
		/// Converts page based size to its world counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="size">Size to convert.</param>
		/// <returns>Converted point.</returns>
		private static Size2D PageToWorld(IRenderEngine engine, Size2D size)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.PageToWorld(size);
			else
				return size;
		}

		/// <summary>
		/// Converts page based measurement unit to its world counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="value">Measurement value to convert.</param>
		/// <returns>Converted measurement unit.</returns>
		private static IMeasurementUnit PageToWorld(IRenderEngine engine, IMeasurementUnit value)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.PageToWorld(value);
			else
				return value;
		}

		/// <summary>
		/// Converts page based array of points to its world counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="points">Array of points to convert.</param>
		/// <returns>Converted array of points.</returns>
		private static Point2D[] PageToWorld(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.PageToWorld(points);
			else
				return points;
		}

		/// <summary>
		/// Renders given primitive with embossed border.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="primitive">Primitive to draw.</param>
		/// <param name="borderColor">Color of the required border.</param>
		/// <param name="borderWidth">Required width of the border.</param>
		public static void RenderWithEmbossedBorder(IRenderEngine engine, IGeometryPrimitive primitive, Color borderColor, MeasurementUnit borderWidth)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (primitive == null)
				throw new ArgumentNullException("primitive");
			// Only a primitive that reports itself as open is refused; a primitive that is not
			// IGeometry1DPrimitive is treated as closed.
			if (primitive is IGeometry1DPrimitive && !(primitive as IGeometry1DPrimitive).Closed)
				throw new ArgumentException("Given primitive must respresent closed shape!", "primitive");

			#endregion // Preconditions

			//
			// We first fill and draw primitive as it is
			//
			FillGeometryPrimitive(engine, primitive);
			// The embossed band is painted over this ordinary fill and outline, so these two calls
			// must stay first.
			DrawGeometryPrimitive(engine, primitive);

			// Next steps are skipped in the design mode in order
			// to speed up draw process as it is not visually important
			if (engine is ElementGeometryGenerator)
				return;

			//
			// Get current graphics object
			//
			Graphics gr = engine.Graphics.Graphics;

			if (gr == null)
				return;

			//
			// Get rectangle bounds of tha primitive in order to draw embossed border
			//
			Rectangle2D rect = primitive.Bounds;
			// An empty width or height leaves no room for a border, and the focus scale below
			// would divide by it.
			if (rect.Width.IsEmpty || rect.Height.IsEmpty)
				return;
			
			// The bounds are switched to the graphics unit type so that the width, height and
			// pixel arithmetic below work in the same units as the graphics path.
			rect.SetUnitType(engine.Graphics.UnitType);

			//
			// Calculate consistent border width, i.e. the border width must
			// be smaller than the rectangle's width and height (double) in order
			// to draw the inner fill correctly
			//
			MeasurementUnit innerWidth = borderWidth;
			// Caps the border at just under half the width, one device pixel short, so the inner
			// region keeps a positive size; e.g. a 40 px wide shape with a 25 px border gets 40/2
			// - 1 = 19 px.
			if (innerWidth >= (rect.Width / 2))
				innerWidth = (rect.Width / 2) - UnitPixel.FromPixel(1, engine.Graphics.UnitType);

			MeasurementUnit innerHeight = borderWidth;
			// Same cap applied vertically, independently of the horizontal one, so a wide flat
			// shape can keep its full horizontal border while the vertical border is shrunk.
			if (innerHeight >= (rect.Height / 2))
				innerHeight = (rect.Height / 2) - UnitPixel.FromPixel(1, engine.Graphics.UnitType);

			// If the border is greater than zero ...
			if (innerWidth.Value <= 0 || innerHeight.Value <= 0)
				return;
									
			//
			// Create overlaped graphics path with background colors
			//
			using (GraphicsPath gp = new GraphicsPath(FillMode.Winding))
			{
				// Add primitive's actual path
				primitive.AddToGraphicsPath(gp, engine.Graphics.UnitType, false);

				//
				// Calculate actual graphics borders size of overlaped graphics path
				// according to required border width
				//
				float scaleX = (float)new Scale((rect.Width - 2 * innerWidth), rect.Width).Value;
				// Focus scale is the inner share of the height; e.g. height 40 with inner border
				// 10 gives (40 - 20) / 40 = 0.5, so the transparent centre spans half the height
				// and the gradient to the border colour fills the outer band.
				float scaleY = (float)new Scale((rect.Height - 2 * innerHeight), rect.Height).Value;

				//
				// Draw another overlaping graphics path on top of original path
				//
				using (PathGradientBrush pgbr = new PathGradientBrush(gp))
				{
					// The centre is transparent and the edge is the border colour, so the fill
					// already drawn stays visible in the middle and only the rim is tinted.
					pgbr.CenterColor = Color.Transparent;
					pgbr.SurroundColors = new Color[] { borderColor };
					// The gradient centre is taken from the bounds rectangle, which was switched
					// to the graphics unit type so that it lines up with the path built in the
					// same units.
					pgbr.CenterPoint = rect.Center.ToPointF(gr);
					// Inside the focus rectangle the brush paints the plain centre colour; outside
					// it the colour blends toward the surround colour.
					pgbr.FocusScales = new PointF(scaleX, scaleY);

					// Draw overlaped graphics path with special background
					gr.FillPath(pgbr, gp);
				}
			}
		}

		/// <summary>
		/// Renders given primitive with shadow.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="primitive">Primitive to draw.</param>
		/// <param name="shadowColor">Color of the required shadow.</param>
		/// <param name="shadowOffset">Offest of the shadow.</param>
		public static void RenderWithShadow(IRenderEngine engine, IGeometryPrimitive primitive, Color shadowColor, Size2D shadowOffset)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (primitive == null)
				throw new ArgumentNullException("primitive");
			// The same closed-shape rule applies as for the embossed border, since the shadow is
			// filled along the primitive's path.
			if (primitive is IGeometry1DPrimitive && !(primitive as IGeometry1DPrimitive).Closed)
				throw new ArgumentException("Given primitive must respresent closed shape!", "primitive");

			#endregion // Preconditions

			// For design time we just fill and render primitive in traditional way
			if (engine is ElementGeometryGenerator)
			{
				// The design-time engine gets the shape without a shadow; every path out of this
				// method still fills and outlines the primitive.
				FillGeometryPrimitive(engine, primitive);
				DrawGeometryPrimitive(engine, primitive);
				return;
			}

			Graphics gr = engine.Graphics.Graphics;

			// If graphics context is null we just fill and render primitive in traditional way
			if (gr == null)
			{
				// Without a GDI+ Graphics no gradient brush can be applied, so the shape is still
				// drawn, just without a shadow.
				FillGeometryPrimitive(engine, primitive);
				DrawGeometryPrimitive(engine, primitive);
				return;
			}

			//
			// Get rectangle bounds of tha primitive in order to draw shadow
			//
			Rectangle2D rect = primitive.Bounds;
			// Empty bounds would make the focus scales below meaningless, so the shadow is dropped
			// and only the ordinary fill and outline are drawn.
			if (rect.Width.IsEmpty || rect.Height.IsEmpty)
			{
				FillGeometryPrimitive(engine, primitive);
				DrawGeometryPrimitive(engine, primitive);
				return;
			}

			rect.SetUnitType(engine.Graphics.UnitType);

			//
			// Clone orginal primitive and offset it by shadow offset
			//
			IGeometryPrimitive shadowPrimitive = primitive.Clone() as IGeometryPrimitive;
			// The shadow is drawn from a clone, so the caller's primitive is never moved; it is
			// drawn unshifted at the end.
			shadowPrimitive.Offset((Point2D)shadowOffset);

			// Offset rectange as well in order to calculate graphics path boundaries
			rect.Offset((Point2D)shadowOffset);

			//
			// Create graphics path from shadow primitive and draw it as a path 
			//
			using (GraphicsPath gp = new GraphicsPath(FillMode.Winding))
			{
				shadowPrimitive.AddToGraphicsPath(gp, engine.Graphics.UnitType, false);
				using (PathGradientBrush pgbr = new PathGradientBrush(gp))
				{
					// Here the centre carries the shadow colour and the edge is transparent, the
					// reverse of the embossed border, so the shadow fades out toward its rim.
					pgbr.CenterColor = shadowColor;
					pgbr.SurroundColors = new Color[] { Color.Transparent };
					// The rectangle was offset by the same amount as the clone, so the gradient
					// centre sits in the middle of the shifted shadow rather than the original
					// shape.
					pgbr.CenterPoint = rect.Center.ToPointF(gr);

					//
					// If widths or height of the shadow's offset are greater than primitive
					// clear counter might be a negative value which is not allowed all the engines.
					// In that case the focus scale is set to zero.
					//
					float scaleX = rect.Width > (2 * shadowOffset.Width) ? (float)new Scale(((rect.Width - (2 * shadowOffset.Width))), rect.Width).Value : 0;
					// Vertical counterpart; e.g. height 30 with a shadow offset of 5 gives (30 -
					// 10) / 30 ≈ 0.67, while an offset of 15 or more gives 0.
					float scaleY = rect.Height > (2 * shadowOffset.Height) ? (float)new Scale(((rect.Height - (2 * shadowOffset.Height))), rect.Height).Value : 0;

					pgbr.FocusScales = new PointF(scaleX, scaleY);

					// Draw overlaped graphics path with special background
					gr.FillPath(pgbr, gp);
				}
			}

			// Dispose shadow's primitive in case it implements disposable interface
			if (shadowPrimitive is IDisposable)
				(shadowPrimitive as IDisposable).Dispose();

			//
			// Drae ordenary primitive
			//
			FillGeometryPrimitive(engine, primitive);
			// The primitive is filled and outlined after the shadow, so it covers the part of the
			// shadow that lies under it.
			DrawGeometryPrimitive(engine, primitive);
		}

		/// <summary>
		/// Converts between units of a given geometry 2D unit type and an array of graphics points.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="points">Geometry 2D points to convert from.</param>
		/// <returns>An array of graphics points in engine's units.</returns>
		private static PointF[] ToGraphicsUnit(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			PointF[] newPoints = new PointF[points.Length];

			for (int n = 0; n < points.Length; n++)
				newPoints[n] = points[n].ToPointF(engine.Graphics.UnitType);

			return newPoints;
		}

		/// <summary>
		/// Converts between units of a given geometry 2D unit type and graphics point.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="point">Geometry 2D point to convert from.</param>
		/// <returns>Graphics point in engine's units.</returns>
		private static PointF ToGraphicsUnit(IRenderEngine engine, Point2D point)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			return point.ToPointF(engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given geometry 2D unit type and graphics rectangle.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="rect">Geometry 2D rectangle to convert from.</param>
		/// <returns>Graphics rectangle in engine's units.</returns>
		private static RectangleF ToGraphicsUnit(IRenderEngine engine, Rectangle2D rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			return rect.ToRectangleF(engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given geometry 2D unit type and graphics size.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="size">Geometry 2D size to convert from.</param>
		/// <returns>Graphics size in engine's units.</returns>
		private static SizeF ToGraphicsUnit(IRenderEngine engine, Size2D size)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			return size.ToSizeF(engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts between units of a given geometry 2D unit type and graphics structure.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="value">Measurement unit to convert from.</param>
		/// <returns>Graphics structure in engine's units.</returns>
		private static float ToGraphicsUnit(IRenderEngine engine, IMeasurementUnit value)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			// The measurement is turned into a bare float in the graphics unit type because the
			// graphics measure call takes a plain number.
			return (float)MeasurementUnit.ConvertValue(value, engine.Graphics.UnitType);
		}

		/// <summary>
		/// Converts world geometry primitive to its page counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="primitive">Geometry primitive to convert.</param>
		/// <returns>Converted geometry primitive.</returns>
		private static IGeometryPrimitive WorldToPage(IRenderEngine engine, IGeometryPrimitive primitive)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (primitive == null)
				throw new ArgumentNullException("primitive");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			// Page-less contexts pass the primitive through as is, and the dispose checks in the
			// callers rely on that same reference coming back.
			if (page != null)
				return page.WorldToPage(primitive);
			else
				return primitive;
		}

		/// <summary>
		/// Converts world units point to its page counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="point">Geometry 2D point to convert.</param>
		/// <returns>Converted point.</returns>
		private static Point2D WorldToPage(IRenderEngine engine, Point2D point)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.WorldToPage(point);
			else
				return point;
		}

		/// <summary>
		/// Converts world units rectangle to its page counterpart.
		/// </summary>
		/// <param name="context">Rendering engine.</param>
		/// <param name="rect">Geometry 2D point to convert.</param>
		/// <returns>Converted rectangle.</returns>
		private static Rectangle2D WorldToPage(IRenderEngine engine, Rectangle2D rect)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.WorldToPage(rect);
			else
				return rect;
		}

		/// <summary>
		/// Converts unit's based size to its page counterpart.
		/// </summary>
		/// <param name="context">Rendering engine.</param>
		/// <param name="size">Geometry 2D size to convert.</param>
		/// <returns>Converted size.</returns>
		private static Size2D WorldToPage(IRenderEngine engine, Size2D size)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.WorldToPage(size);
			else
				return size;
		}

		/// <summary>
		/// Converts world based measurement unit to its page counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="value">Measurement value to convert.</param>
		/// <returns>Converted measurement unit.</returns>
		private static IMeasurementUnit WorldToPage(IRenderEngine engine, IMeasurementUnit value)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			if (page != null)
				return page.WorldToPage(value);
			else
				return value;
		}

		/// <summary>
		/// Converts world based array of points to its page counterpart.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		/// <param name="points">Array of points to convert.</param>
		/// <returns>Converted array of points.</returns>
		private static Point2D[] WorldToPage(IRenderEngine engine, Point2D[] points)
		{
			#region Preconditions

			if (engine == null)
				throw new ArgumentNullException("engine");
			if (points == null)
				throw new ArgumentNullException("points");

			#endregion // Preconditions

			Page page = GetPageFromRenderingContext(engine);

			// Without a page the same array instance is returned, not a copy.
			if (page != null)
				return page.WorldToPage(points);
			else
				return points;
		}
				
		#endregion // Static interface

		#region Fields

		/// <summary>
		/// A single shared instance is used for every watermark, so any change made to it affects
		/// all later watermark rendering.
		/// </summary>
		internal static TextProperties WatermarkTextProperties;

		#endregion // Fields
	}
}
