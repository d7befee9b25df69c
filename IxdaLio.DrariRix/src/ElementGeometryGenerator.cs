/*
 * Records the drawing calls an element makes as geometry primitives instead of pixels. GetGeometry
 * sets this object as the element's render target and runs its DrawShape and, optionally,
 * DrawText. Each Draw call builds a primitive in the page unit type and hands it to
 * AddGeometryPrimitive. That method drops an immediate repeat for custom elements, lets
 * ProcessGeometry apply the origin offset and the page-to-world conversion, and inserts the result
 * at the front of the list. The element, the unit type, the origin, the last primitive and the
 * style properties are shared fields, and GetGeometry resets most of them on each call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Summary description for ElementGeometryGenerator.
	/// </summary>
	public sealed class ElementGeometryGenerator : IRenderEngine, IRenderGraphics, IDisposable
	{
		/// <summary>
		/// True only while the element passed to GetGeometry is a Custom1DElement or
		/// Custom2DElement. It turns on duplicate suppression, makes the Fill calls other than
		/// FillPath record shapes, and makes ProcessGeometry clone a primitive before offsetting
		/// it.
		/// </summary>
		private bool customDrawnElement ;
		private bool disposed ;
		private Element element ;
		private Graphics graphics ;
		/// <summary>
		/// The raw primitive, before offsetting and conversion, that AddGeometryPrimitive last
		/// accepted for a custom element. It is compared with Equals so that an immediately
		/// repeated primitive is recorded once.
		/// </summary>
		private IGeometryPrimitive lastPrimitive ;
		/// <summary>
		/// Copied from element.UnitType in GetGeometry. Every Point2D and Rectangle2D built here,
		/// and every measurement conversion, uses it.
		/// </summary>
		private MeasurementUnitType pageUnitType ;

		private FillProperties fillProperties = new FillProperties();
		/// <summary>
		/// Holds primitives newest first, because AddGeometryPrimitive inserts at index 0.
		/// </summary>
		private ArrayList geometryPrimitives = new ArrayList() ;
		/// <summary>
		/// A 10×10 bitmap that exists only to back the graphics object. That object serves
		/// MeasureString and IsVisible and is exposed through IRenderGraphics.Graphics.
		/// </summary>
		private Bitmap graphicsImage = new Bitmap(10, 10) ;
		private OutlineProperties outlineProperties = new OutlineProperties();
		private TextProperties textProperties = new TextProperties();
		/// <summary>
		/// Set through IRenderGraphics.Origin. PointF.IsEmpty is true at (0,0), so an origin of
		/// (0,0) means ProcessGeometry applies no offset.
		/// </summary>
		public PointF originPoint = PointF.Empty;

		public ElementGeometryGenerator()
		{
			this.graphics = Graphics.FromImage(this.graphicsImage) ;
		}

		/// <summary>
		/// The duplicate check runs before ProcessGeometry, so it compares raw page-unit primitives
		/// and only catches back-to-back repeats. For example, A, A, B keeps A and B, while A, B, A
		/// keeps all three.
		/// </summary>
		private void AddGeometryPrimitive(IGeometryPrimitive primitive)
		{
			if(this.customDrawnElement)
			{
				if(this.lastPrimitive != null && this.lastPrimitive.Equals(primitive))
					return ;
				this.lastPrimitive = primitive ;
			}

			primitive = this.ProcessGeometry(primitive) ;
			// Inserting at the front reverses the drawing order: drawing A then B yields the list
			// [B, A].
			this.geometryPrimitives.Insert(0, primitive) ;
		}

		IRenderEngine IRenderEngine.CloneEngine(IRenderGraphics graphics)
		{
			return null ;
		}

		void IRenderEngine.OnFinishRendering(BaseObject obj)
		{
		}

		void IRenderEngine.OnStartRendering(BaseObject obj)
		{
		}

		IRenderGraphics IRenderGraphics.CloneFromImage(Image image)
		{
			return null ;
		}

		void IRenderGraphics.DrawArc(RectangleF rect, float startAngle, float sweepAngle)
		{
			Arc primitive = new Arc(new Rectangle2D(rect, this.pageUnitType), startAngle, sweepAngle) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawBezier(PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			// BezierCurve takes the end points first and the control points after them, so the
			// points pt1..pt4 are passed in the order pt1, pt4, pt2, pt3.
			BezierCurve primitive = new BezierCurve(
						new Point2D(pt1, this.pageUnitType),
						new Point2D(pt4, this.pageUnitType),
						new Point2D(pt2, this.pageUnitType), 
						new Point2D(pt3, this.pageUnitType)) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawBeziers(PointF[] points)
		{
			// Expects 3k+1 points with k of at least 1. Points 0..3 form the first curve, and each
			// later group of three adds two control points and an end point. For seven points,
			// pass i=4 adds controls 4 and 5 and end point 6, which is passed first.
			BezierCurves primitive = new BezierCurves(
						new BezierCurve(
							new Point2D(points[0],this.pageUnitType),
							new Point2D(points[3], this.pageUnitType),
							new Point2D(points[1],this.pageUnitType),
							new Point2D(points[2], this.pageUnitType))) ;

			for(int i = 4; i < points.Length; i += 3)
			{
				primitive.AddToTail(
					new Point2D(points[i+2],this.pageUnitType),
					new Point2D(points[i],this.pageUnitType),
					new Point2D(points[i+1],this.pageUnitType),
					BezierCurvesSharedPointType.Cubic) ;
			}
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawClosedCurve(PointF[] points, float tension)
		{
			ClosedCardinalCurve primitive = new ClosedCardinalCurve(tension) ;
			for(int i = 0; i < points.Length; i++)
				primitive.Add(new Point2D(points[i],this.pageUnitType)) ;

			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawCurve(PointF[] points, float tension)
		{
			CardinalCurve primitive = new CardinalCurve(tension) ;
			for(int i = 0; i < points.Length; i++)
				primitive.Add(new Point2D(points[i],this.pageUnitType)) ;

			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawEllipse(RectangleF rect)
		{
			Ellipse primitive = new Ellipse(new Rectangle2D(rect, this.pageUnitType)) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawImage(Image image, RectangleF destRect, bool highQualityInterpolation)
		{
			// highQualityInterpolation has no effect here, and the opacity is fixed at 1.
			Picture primitive = new Picture(image, new Rectangle2D(destRect, this.pageUnitType), 1.0F) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawImage(Image image, RectangleF destRect, bool highQualityInterpolation, float opacity)
		{
			Picture primitive = new Picture(image, new Rectangle2D(destRect, this.pageUnitType), opacity) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawLine(PointF pt1, PointF pt2)
		{
			Line primitive = new Line(new Point2D(pt1, this.pageUnitType), new Point2D(pt2, this.pageUnitType)) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawLines(PointF[] points)
		{
			Lines primitive = new Lines() ;
			for(int i = 0; i < points.Length; i++)
				primitive.Add(new Point2D(points[i], this.pageUnitType)) ;

			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawPath(GraphicsPath path)
		{
			// DrawPath passes false as the last argument, while FillPath passes true for the same
			// path.
			Path primitive = new Path(path, this.pageUnitType, false) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawPie(RectangleF rect, float startAngle, float sweepAngle)
		{
			Pie primitive = new Pie(
							new Rectangle2D(rect, this.pageUnitType), 
							startAngle, 
							sweepAngle) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawPolygon(PointF[] points)
		{
			Polygon primitive = new Polygon() ;
			for(int i = 0; i < points.Length; i++)
				primitive.Add(new Point2D(points[i],this.pageUnitType)) ;

			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawRectangle(RectangleF rect)
		{
			Rectangle2D primitive = new Rectangle2D(rect, this.pageUnitType) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawScaledString(string text, RectangleF layoutRect)
		{
			// Uses only the font and the layout rectangle; unlike DrawString, it applies no
			// margins, scale or string format.
			ArtisticText primitive = new ArtisticText(
				text, 
				this.textProperties.Font,
				new Rectangle2D(layoutRect, this.pageUnitType)) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawString(string text, RectangleF layoutRect)
		{
			// Shrinks the layout rectangle by the text margins. An absolute margin is converted to
			// page units; a relative one is a percentage of the width (left, right) or the height
			// (top, bottom). For example, with a width of 200 and relative left and right margins
			// of 10 and 5, left becomes 20 and right 10, the rectangle moves right by 20 and its
			// width becomes 170.
			Margins2DExtended margins = this.textProperties.Margins ;
			if(margins != null && !margins.IsEmpty)
			{
				/// Change the client layout rect by the specified margins.
				float left, top, right, bottom ;

				left = 0.0F ;
				if(margins.Left.IsAbsoluteValue)
					left = (float) MeasurementUnit.ConvertValue(margins.Left.AbsoluteValue, this.pageUnitType) ;
				else
					left = (float) margins.Left.RelativeValue.Value * layoutRect.Width / 100.0F ;
				
				top = 0.0F ;
				if(margins.Top.IsAbsoluteValue)
					top = (float) MeasurementUnit.ConvertValue(margins.Top.AbsoluteValue, this.pageUnitType) ;
				else
					top = (float) margins.Top.RelativeValue.Value * layoutRect.Height / 100.0F ;
				
				right = 0.0F ;
				if(margins.Right.IsAbsoluteValue)
					right = (float) MeasurementUnit.ConvertValue(margins.Right.AbsoluteValue, this.pageUnitType) ;
				else
					right = (float) margins.Right.RelativeValue.Value * layoutRect.Width / 100.0F ;
				
				bottom = 0.0F ;
				if(margins.Bottom.IsAbsoluteValue)
					bottom = (float) MeasurementUnit.ConvertValue(margins.Bottom.AbsoluteValue, this.pageUnitType) ;
				else
					bottom = (float) margins.Bottom.RelativeValue.Value * layoutRect.Height / 100.0F ;

				SizeF totalSize = new SizeF(left + right, top + bottom) ;
				// When the margins use up the whole width or height, the text is still recorded,
				// but with an empty layout rectangle.
				if(totalSize.Width >= layoutRect.Size.Width || totalSize.Height >= layoutRect.Size.Height)
					layoutRect = RectangleF.Empty ;
				else
				{
					layoutRect.Offset(new PointF(left, top)) ;
					layoutRect.Size -= totalSize ;
				}
			}

			// The scale comes from the page size, or is Scale.NoScale when the element has no
			// page.
			ParagraphText primitive = new ParagraphText(
						text, 
						this.textProperties.Font,
						this.element.Page != null ? this.element.Page.PageSize.Scale : Scale.NoScale,
						this.textProperties.GetStringFormat(), 
						new Rectangle2D(layoutRect, this.pageUnitType)) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawUnscaledImage(Image image, PointF destLocation)
		{
			// The destination size is image.Size, taken as a Size2D in the page unit type.
			Picture primitive = new Picture(image, 
				new Rectangle2D(
				new Point2D(destLocation, this.pageUnitType), 
				new Size2D(image.Size, this.pageUnitType)), 1.0F) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.DrawUnscaledImage(Image image, PointF destLocation, float opacity)
		{
			Picture primitive = new Picture(image, 
				new Rectangle2D(
				new Point2D(destLocation, this.pageUnitType), 
				new Size2D(image.Size, this.pageUnitType)), opacity) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.FillClosedCurve(PointF[] points, float tension)
		{
			// Apart from FillPath, the Fill calls record only for custom elements, and they do so
			// through the matching Draw call. A Fill followed by an equal Draw is therefore kept
			// once; for other elements, fills add nothing.
			if(this.customDrawnElement)
				((IRenderGraphics) this).DrawClosedCurve(points, tension) ;
		}

		void IRenderGraphics.FillEllipse(RectangleF rect)
		{
			if(this.customDrawnElement)
				((IRenderGraphics) this).DrawEllipse(rect) ;
		}

		void IRenderGraphics.FillPath(GraphicsPath path)
		{
			// Unlike the other Fill calls, FillPath records for every kind of element.
			Path primitive = new Path(path, this.pageUnitType, true) ;
			this.AddGeometryPrimitive(primitive) ;
		}

		void IRenderGraphics.FillPie(RectangleF rect, float startAngle, float sweepAngle)
		{
			if(this.customDrawnElement)
				((IRenderGraphics) this).DrawPie(rect, startAngle, sweepAngle) ;
		}

		void IRenderGraphics.FillPolygon(PointF[] points)
		{
			if(this.customDrawnElement)
				((IRenderGraphics) this).DrawPolygon(points) ;
		}

		void IRenderGraphics.FillRectangle(RectangleF rect)
		{
			if(this.customDrawnElement)
				((IRenderGraphics) this).DrawRectangle(rect) ;
		}

		SizeF IRenderGraphics.MeasureString(string text)
		{
			// Measures with the bitmap-backed Graphics in its own units and converts the width and
			// height to page units. The StringFormat returned by GetStringFormat is disposed after
			// use.
			StringFormat format = this.textProperties.GetStringFormat() ;
			SizeF size = this.graphics.MeasureString(text, this.textProperties.Font, new PointF(0.0F, 0.0F), format) ;
			format.Dispose() ;
			return new SizeF(
				(float) MeasurementUnit.ConvertFromGraphicsUnitValue(size.Width, this.graphics, this.pageUnitType), 
				(float) MeasurementUnit.ConvertFromGraphicsUnitValue(size.Height, this.graphics, this.pageUnitType)) ;
		}

		SizeF IRenderGraphics.MeasureString(string text, float maxWidth)
		{
			// maxWidth is converted from page units to graphics units and then cut to an int, so
			// 12.9 graphics units become 12.
			maxWidth = (float) MeasurementUnit.ConvertToGraphicsUnitValue(new MeasurementUnit(
				(double) maxWidth, this.pageUnitType), this.graphics) ;
			StringFormat format = this.textProperties.GetStringFormat() ;
			SizeF size = this.graphics.MeasureString(text, this.textProperties.Font, (int) maxWidth, format) ;
			format.Dispose() ;
			return new SizeF(
				(float) MeasurementUnit.ConvertFromGraphicsUnitValue(size.Width, this.graphics, this.pageUnitType), 
				(float) MeasurementUnit.ConvertFromGraphicsUnitValue(size.Height, this.graphics, this.pageUnitType)) ;
		}

		void IRenderGraphics.RestoreState(IRenderGraphicsState state)
		{
			// After restoring, the state is disposed when it implements IDisposable.
			state.RestoreState() ;
			if(state is IDisposable)
				(state as IDisposable).Dispose() ;
		}

		IRenderGraphicsState IRenderGraphics.SaveState()
		{
			// The RenderGraphicsState wraps this object, and RestoreState later consumes it.
			RenderGraphicsState state = new RenderGraphicsState(this) ;
			state.SaveState() ;
			return state ;
		}

		void IRenderGraphics.SetStyle(Style style)
		{
			/// Don't set the shared style.
			if(style != null && style.SharedStyle != null)
				style = style.SharedStyle ;

			((IRenderGraphics) this).FillProperties = style == null ? null : style.FillProperties ;
			((IRenderGraphics) this).OutlineProperties = style == null ? null : style.OutlineProperties ;
			((IRenderGraphics) this).TextProperties = style == null ? null : style.TextProperties ;
		}

		/// <summary>
		/// The disposed flag makes repeated calls skip the release step. Each owned resource is
		/// disposed and its field set to null.
		/// </summary>
		public void Dispose()
		{
			if(!this.disposed)
			{
				if(this.graphics != null)
				{
					this.graphics.Dispose() ;
					this.graphics = null ;
				}
				if(this.graphicsImage != null)
				{
					this.graphicsImage.Dispose() ;
					this.graphicsImage = null ;
				}
				if(this.fillProperties != null)
				{
					this.fillProperties.Dispose() ;
					this.fillProperties = null ;
				}
				if(this.outlineProperties != null)
				{
					this.outlineProperties.Dispose() ;
					this.outlineProperties = null ;
				}
				if(this.textProperties != null)
				{
					this.textProperties.Dispose() ;
					this.textProperties = null ;
				}
				DisposableObjects.DisposeObjects(this) ;
			}

			this.disposed = true ;
		}

		/// <summary>
		/// Throws ArgumentNullException for a null element. The style sources and the unit type are
		/// bound first, and the list and lastPrimitive are cleared before drawing, so output from
		/// an earlier call does not carry over.
		/// </summary>
		public IGeometryPrimitive[] GetGeometry(Element element, bool includeElementText)
		{
			if(element == null)
				throw new ArgumentNullException("element") ;

			this.element = element ;
			this.customDrawnElement = this.element != null && 
				(this.element is Custom1DElement || this.element is Custom2DElement) ;

			Style style = this.element.Style ;
			/// Don't set the shared style.
			if(style.SharedStyle != null)
				style = style.SharedStyle ;
			this.fillProperties.SetExternalSource(style.FillProperties, false) ;
			this.outlineProperties.SetExternalSource(style.OutlineProperties, false) ;
			this.textProperties.SetExternalSource(style.TextProperties, false) ;

			this.pageUnitType = element.UnitType ;
			this.geometryPrimitives.Clear() ;
			this.lastPrimitive = null ;
			// DrawShape and DrawText run while the monitor on this instance is held.
			lock(this)
			{
				element.DrawShape(this) ;
				if(includeElementText)
					element.DrawText(this) ;
			}

			// The result is copied into a new array, so the next GetGeometry call, which clears
			// the list, does not change what the caller holds.
			IGeometryPrimitive[] geometries = new IGeometryPrimitive[this.geometryPrimitives.Count] ;
			this.geometryPrimitives.CopyTo(geometries, 0) ;
			return geometries ;
		}

		/// <summary>
		/// Tests the point against the visible clip of the bitmap-backed Graphics, in that
		/// Graphics' units.
		/// </summary>
		public bool IsVisible(PointF point)
		{
			return this.graphics.IsVisible(point) ;
		}

		public bool IsVisible(RectangleF rect)
		{
			return this.graphics.IsVisible(rect) ;
		}

		/// <summary>
		/// With an origin set, the offset starts at minus the origin; for an origin of (5,3) it is
		/// (-5,-3) in page units. The offset is converted to container coordinates and inverted by
		/// the element and then by each ElementContainer ancestor, innermost first. It is then
		/// converted back to page coordinates and applied. Last, the primitive is converted to
		/// world units.
		/// </summary>
		private IGeometryPrimitive ProcessGeometry(IGeometryPrimitive primitive)
		{
			IGeometryPrimitive disposePrimitive = null ;
			if(!this.originPoint.IsEmpty)
			{
				Point2D offset = 
					- new Point2D(this.originPoint, this.pageUnitType) ;

				/// Convert to offset amount to inner element coordinates.
				offset = (Point2D) CoordinateConverter.PageToContainer(this.element, (Size2D) offset) ;
				offset = this.element.GetInvertedVector(offset) ;
				// The walk stops at the first container that is not an ElementContainer.
				for (ElementContainer container = this.element.Container as ElementContainer; 
					container != null; 
					container = container.Container as ElementContainer)
					offset = container.GetInvertedVector(offset) ;

				/// Convert to offset amount to page coordinates.
				offset = (Point2D) CoordinateConverter.ContainerToPage(this.element, (Size2D) offset) ;

				if(this.customDrawnElement)
				{
					// For custom elements, the offset is applied to a clone, and the primitive
					// that was passed in is disposed.
					disposePrimitive = primitive ;
					primitive = primitive.Clone() as IGeometryPrimitive ;
					if(disposePrimitive is IDisposable)
						(disposePrimitive as IDisposable).Dispose() ;
				}
				primitive.Offset(offset) ;
			}
			
			/// Convert to world unit type geometry.
			disposePrimitive = primitive ;
			primitive = CoordinateConverter.PageToWorld(this.element, primitive) as IGeometryPrimitive ;
			// The input is disposed only when PageToWorld returned a different object, so a
			// primitive converted in place stays usable.
			if(disposePrimitive != null && disposePrimitive is IDisposable && disposePrimitive != primitive)
				(disposePrimitive as IDisposable).Dispose() ;

			return primitive ;
		}

		#region IRenderEngine properties

		BaseObject IRenderEngine.CurrentObject
		{
			get
			{
				// Null until the first GetGeometry call.
				return this.element ;
			}
		}

		string IRenderEngine.DeviceName
		{
			get
			{
				return "ElementGeometryGenerator" ;
			}
		}

		IRenderGraphics IRenderEngine.Graphics
		{
			get
			{
				return this ;
			}
		}

		bool IRenderEngine.RenderSelectionAttributes
		{
			get
			{
				// Selection attributes, shadow, opacity, zoom, fill mode, transform and render
				// area report fixed values, and their setters ignore what they are given.
				return false ;
			}
			set
			{
			}
		}

		#endregion

		#region IRenderGraphics properties

		float IRenderGraphics.DpiX
		{
			get
			{
				// Reports the DPI of the primary output device, not that of the bitmap-backed
				// Graphics.
				return UnitPixel.PrimaryOutputDeviceDpiX ;
			}
		}

		float IRenderGraphics.DpiY
		{
			get
			{
				return UnitPixel.PrimaryOutputDeviceDpiY ;
			}
		}

		FillMode IRenderGraphics.FillMode
		{
			get
			{
				return FillMode.Winding ;
			}
			set
			{
			}
		}

		FillProperties IRenderGraphics.FillProperties
		{
			get
			{
				return this.fillProperties ;
			}
			set
			{
				// The setters copy the value in through SetExternalSource instead of replacing the
				// object, so the instance created at construction is the one Dispose releases.
				this.fillProperties.SetExternalSource(value, false) ;
			}
		}

		LayerFilter IRenderGraphics.Filter
		{
			get
			{
				// Reads the element's filter, and the setter ignores its value.
				return this.element.Filter ;
			}
			set
			{
			}
		}

		Graphics IRenderGraphics.Graphics
		{
			get
			{
				return this.graphics ;
			}
		}

		float IRenderGraphics.Opacity
		{
			get
			{
				return 1.0F ;
			}
			set
			{
			}
		}

		PointF IRenderGraphics.Origin
		{
			get
			{
				return this.originPoint ;
			}
			set
			{
				this.originPoint = value ;
			}
		}

		OutlineProperties IRenderGraphics.OutlineProperties
		{
			get
			{
				return this.outlineProperties ;
			}
			set
			{
				this.outlineProperties.SetExternalSource(value, false) ;
			}
		}

		RectangleF IRenderGraphics.RenderArea
		{
			get
			{
				// The area spans 0 to int.MaxValue on both axes.
				return RectangleF.FromLTRB(0.0F, 0.0F, int.MaxValue, int.MaxValue) ;
			}
			set
			{
			}
		}

		bool IRenderGraphics.RenderShadow
		{
			get
			{
				return false ;
			}
			set
			{
			}
		}

		SizeF IRenderGraphics.ShadowOffset
		{
			get
			{
				return new SizeF(0.0F, 0.0F) ;
			}
			set
			{
			}
		}

		TextProperties IRenderGraphics.TextProperties
		{
			get
			{
				return this.textProperties ;
			}
			set
			{
				this.textProperties.SetExternalSource(value, false) ;
			}
		}

		Matrix IRenderGraphics.Transform
		{
			get
			{
				// Returns a new identity Matrix on each read.
				return new Matrix() ;
			}
			set
			{
			}
		}

		IxdaLio.DrariRix.Measurement.MeasurementUnitType IRenderGraphics.UnitType
		{
			get
			{
				// The unit type set by the last GetGeometry call.
				return this.pageUnitType ;
			}
		}

		double IRenderGraphics.ZoomLevel
		{
			get
			{
				return 100.0 ;
			}
			set
			{
			}
		}

		#endregion

	}
}
