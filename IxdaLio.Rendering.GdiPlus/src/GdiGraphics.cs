/*
 * Wraps a GDI+ Graphics so that callers draw in UnitType values. Each drawing call maps its
 * coordinates to device pixels with ToDevice, while UpdateTransform builds the Graphics' transform
 * from the element transform, the shadow offset and the Graphics' own starting transform. Every
 * notifying property setter goes through OnPropertyChanged, which rebuilds that transform before
 * raising PropertyChanged. Pens and brushes come from the fill, outline and text helpers, with
 * their shadow variants during a shadow pass. SaveState and RestoreState capture and reapply both
 * these values and the GDI+ state, and Dispose puts the wrapped Graphics back as it was found.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	/// <summary>
	/// IRenderGraphics over a GDI+ Graphics. Shapes arrive in UnitType values; they are mapped to
	/// device pixels here ((value - Origin) * pixels per unit * ZoomLevel / 100), so pens and fonts
	/// keep their own pixel sizes. The element Transform (in UnitType values) is set on the Graphics
	/// around that mapping, and a shadow pass is shifted by ShadowOffset.
	/// </summary>
	public class GdiGraphics : IRenderGraphics, IDisposable
	{
		#region Class data members

		/// <summary>
		/// The Graphics' own transform when this object was built; UpdateTransform appends it last
		/// and Dispose restores it.
		/// </summary>
		private Matrix baseTransform;
		private bool disposed;
		private GdiFillProperties fillProperties;
		/// <summary>
		/// Used by closed curves and polygons; its setter does not notify, so changing it does not
		/// rebuild the transform.
		/// </summary>
		private FillMode fillMode = FillMode.Alternate;
		private LayerFilter filter;
		private Graphics graphics;
		/// <summary>
		/// At 1, images are drawn without ImageAttributes; see GetImageAttributes.
		/// </summary>
		private float opacity = 1.0f;
		/// <summary>
		/// The UnitType point that maps to device pixel (0, 0) before the transforms apply.
		/// </summary>
		private PointF origin = PointF.Empty;
		private GdiOutlineProperties outlineProperties;
		/// <summary>
		/// Set only by CloneFromImage, whose Graphics this object creates and must dispose.
		/// </summary>
		private bool ownsGraphics;
		/// <summary>
		/// Saved because the constructor forces Pixel units; Dispose restores it.
		/// </summary>
		private GraphicsUnit pageUnit;
		/// <summary>
		/// Zero means not yet computed; PixelsPerUnitX fills it on first use.
		/// </summary>
		private float pixelsPerUnitX;
		private float pixelsPerUnitY;
		/// <summary>
		/// In UnitType values; empty means there is no limit, for both IsVisible and the clip.
		/// </summary>
		private RectangleF renderArea = RectangleF.Empty;
		private bool renderShadow;
		private SizeF shadowOffset = SizeF.Empty;
		private GdiTextProperties textProperties;
		/// <summary>
		/// The element transform in UnitType values; this object owns it, and the Transform
		/// property hands out and takes copies.
		/// </summary>
		private Matrix transform = new Matrix();
		private MeasurementUnitType unitType;
		/// <summary>
		/// A percentage, so 100 is one to one and 200 doubles every device length.
		/// </summary>
		private double zoomLevel = 100.0;

		#endregion

		/// <summary>
		/// Raised only by Opacity, Origin, RenderArea, RenderShadow, ShadowOffset, Transform and
		/// ZoomLevel; FillMode, Filter and the style properties stay silent.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region Construction and destruction

		public GdiGraphics(Graphics graphics, MeasurementUnitType unitType)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			this.graphics = graphics;
			this.unitType = unitType;
			// Taken before the page unit changes, so the Graphics' own state can be restored in
			// full.
			this.baseTransform = graphics.Transform;
			this.pageUnit = graphics.PageUnit;
			// Every length handed to the Graphics is in device pixels, because ToDevice works in
			// pixels.
			graphics.PageUnit = GraphicsUnit.Pixel;

			fillProperties = new GdiFillProperties(this);
			outlineProperties = new GdiOutlineProperties(this);
			textProperties = new GdiTextProperties(this);
			// Builds the first transform from the default origin, zoom and identity element
			// transform.
			UpdateTransform();
		}

		/// <summary>
		/// Gives the Graphics its own transform and page unit back; a Graphics made by
		/// CloneFromImage is disposed with it.
		/// </summary>
		public virtual void Dispose()
		{
			// A second Dispose call skips every step, because the flag is set on the first call.
			if (!disposed)
			{
				fillProperties.Dispose();
				outlineProperties.Dispose();
				textProperties.Dispose();
				transform.Dispose();
				if (ownsGraphics)
				{
					graphics.Dispose();
				}
				else
				{
					// A Graphics that was passed in is given back its transform and page unit
					// rather than disposed.
					graphics.Transform = baseTransform;
					graphics.PageUnit = pageUnit;
				}
				baseTransform.Dispose();
			}

			disposed = true;
		}

		#endregion

		#region Unit conversion

		private float PixelsPerUnitX
		{
			get
			{
				if (pixelsPerUnitX == 0)
				{
					// One UnitType unit converted to pixels at the horizontal DPI, computed once
					// and cached.
					pixelsPerUnitX = (float)UnitPixel.ToPixel(new MeasurementUnit(1.0, unitType), DpiX).Value;
				}
				return pixelsPerUnitX;
			}
		}

		private float PixelsPerUnitY
		{
			get
			{
				if (pixelsPerUnitY == 0)
				{
					pixelsPerUnitY = (float)UnitPixel.ToPixel(new MeasurementUnit(1.0, unitType), DpiY).Value;
				}
				return pixelsPerUnitY;
			}
		}

		/// <summary>Converts a UnitType length into device pixels at the current zoom.</summary>
		public float MeasurementUnitToGraphicsUnit(float value)
		{
			// The horizontal factor is used for any length. For example, with 10 pixels per unit
			// and ZoomLevel 200, 3 units give 3 × 10 × 2 = 60 pixels.
			return (float)(value * PixelsPerUnitX * zoomLevel / 100.0);
		}

		/// <summary>Converts device pixels at the current zoom into a UnitType length.</summary>
		public float GraphicsUnitToMeasurementUnit(float value)
		{
			// The inverse of MeasurementUnitToGraphicsUnit: 60 pixels at 10 pixels per unit and
			// ZoomLevel 200 give 3 units back.
			return (float)(value / (PixelsPerUnitX * zoomLevel / 100.0));
		}

		private PointF ToDevice(PointF point)
		{
			float zoom = (float)(zoomLevel / 100.0);
			// For example, with Origin (10, 5), 2 pixels per unit and ZoomLevel 150, the point
			// (12, 6) maps to ((12 − 10) × 2 × 1.5, (6 − 5) × 2 × 1.5) = (6, 3).
			return new PointF((point.X - origin.X) * PixelsPerUnitX * zoom, (point.Y - origin.Y) * PixelsPerUnitY * zoom);
		}

		private PointF[] ToDevice(PointF[] points)
		{
			PointF[] result = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				result[i] = ToDevice(points[i]);
			}
			return result;
		}

		private RectangleF ToDevice(RectangleF rect)
		{
			float zoom = (float)(zoomLevel / 100.0);
			// Only the location is shifted by Origin; the width and height are only scaled.
			return new RectangleF(ToDevice(rect.Location), new SizeF(rect.Width * PixelsPerUnitX * zoom, rect.Height * PixelsPerUnitY * zoom));
		}

		/// <summary>
		/// Device points are taken back to UnitType values, put through the element transform,
		/// mapped to the device again, shifted for a shadow pass and then through the Graphics'
		/// own transform.
		/// </summary>
		private void UpdateTransform()
		{
			float zoom = (float)(zoomLevel / 100.0);
			using (Matrix toDevice = new Matrix())
			using (Matrix matrix = new Matrix())
			{
				// The translation comes before the scale, matching ToDevice's (value − Origin) ×
				// scale.
				toDevice.Translate(-origin.X, -origin.Y);
				toDevice.Scale(PixelsPerUnitX * zoom, PixelsPerUnitY * zoom, MatrixOrder.Append);
				// The matrix starts as identity, so after this step it equals toDevice, and Invert
				// turns it into the device-to-UnitType mapping.
				matrix.Multiply(toDevice);
				matrix.Invert();
				// The chain now runs device pixels, then UnitType values, then the element
				// transform, then device pixels again. For example, with Origin at zero, 10 pixels
				// per unit, ZoomLevel 100 and an element transform that shifts by (1, 0), the
				// device point (0, 0) lands at (10, 0).
				matrix.Multiply(transform, MatrixOrder.Append);
				matrix.Multiply(toDevice, MatrixOrder.Append);
				if (renderShadow)
				{
					// The shadow offset is in UnitType values and is scaled to pixels here, after
					// the element transform, so a rotated element still casts its shadow along the
					// page axes.
					matrix.Translate(shadowOffset.Width * PixelsPerUnitX * zoom, shadowOffset.Height * PixelsPerUnitY * zoom, MatrixOrder.Append);
				}
				// The Graphics' own starting transform is applied last, on top of everything set
				// here.
				matrix.Multiply(baseTransform, MatrixOrder.Append);
				graphics.Transform = matrix;
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The rebuild happens for every notifying property, even ones such as Opacity that do
			// not enter the matrix, and it runs before listeners are told.
			UpdateTransform();
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region Pens and brushes

		/// <summary>The outline pen, or the shadow pen during a shadow pass.</summary>
		private Pen Pen
		{
			// A null pen makes every Draw call that uses it draw nothing.
			get { return renderShadow ? outlineProperties.ShadowPen : outlineProperties.Pen; }
		}

		/// <summary>The fill brush for the given device bounds, or the shadow brush.</summary>
		private Brush GetBrush(RectangleF bounds)
		{
			// The device-pixel bounds are handed to the fill helper before the brush is read;
			// every fill call goes through this step.
			fillProperties.FillBounds = bounds;
			return renderShadow ? fillProperties.ShadowBrush : fillProperties.Brush;
		}

		private static RectangleF GetBounds(PointF[] points)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddLines(points);
				return path.GetBounds();
			}
		}

		private ImageAttributes GetImageAttributes(float opacity)
		{
			// Full opacity returns null, which the using blocks and DrawImage accept as meaning no
			// attributes.
			if (opacity == 1.0f)
			{
				return null;
			}
			ColorMatrix colorMatrix = new ColorMatrix();
			// Matrix33 scales alpha, so an opacity of 0.5 halves each pixel's alpha.
			colorMatrix.Matrix33 = opacity;
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(colorMatrix);
			return attributes;
		}

		#endregion

		#region IRenderGraphics methods

		public IRenderGraphics CloneFromImage(Image image)
		{
			// Fields are copied directly, so no PropertyChanged is raised and no clip is set for
			// the render area. The element transform, shadow flag, styles, filter and fill mode
			// start at their defaults.
			GdiGraphics clone = new GdiGraphics(Graphics.FromImage(image), unitType);
			clone.ownsGraphics = true;
			clone.zoomLevel = zoomLevel;
			clone.origin = origin;
			clone.renderArea = renderArea;
			clone.shadowOffset = shadowOffset;
			clone.opacity = opacity;
			// Needed because the constructor built the transform from the default origin and zoom.
			clone.UpdateTransform();
			return clone;
		}

		public void DrawArc(RectangleF rect, float startAngle, float sweepAngle)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawArc(pen, ToDevice(rect), startAngle, sweepAngle);
			}
		}

		public void DrawBezier(PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawBezier(pen, ToDevice(pt1), ToDevice(pt2), ToDevice(pt3), ToDevice(pt4));
			}
		}

		public void DrawBeziers(PointF[] points)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawBeziers(pen, ToDevice(points));
			}
		}

		public void DrawClosedCurve(PointF[] points, float tension)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawClosedCurve(pen, ToDevice(points), tension, fillMode);
			}
		}

		public void DrawCurve(PointF[] points, float tension)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawCurve(pen, ToDevice(points), tension);
			}
		}

		public void DrawEllipse(RectangleF rect)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawEllipse(pen, ToDevice(rect));
			}
		}

		public void DrawImage(Image image, RectangleF destRect, bool highQualityInterpolation)
		{
			DrawImage(image, destRect, highQualityInterpolation, opacity);
		}

		public void DrawImage(Image image, RectangleF destRect, bool highQualityInterpolation, float opacity)
		{
			// Images are left out of a shadow pass.
			if (renderShadow)
			{
				return;
			}
			RectangleF rect = ToDevice(destRect);
			// The caller's interpolation mode is restored once the image is drawn.
			InterpolationMode mode = graphics.InterpolationMode;
			graphics.InterpolationMode = highQualityInterpolation ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
			using (ImageAttributes attributes = GetImageAttributes(opacity))
			{
				// The three points give the upper-left, upper-right and lower-left corners, the
				// form of the DrawImage overload that takes ImageAttributes.
				PointF[] dest = new PointF[] { rect.Location, new PointF(rect.Right, rect.Top), new PointF(rect.Left, rect.Bottom) };
				// The source is the whole image, measured in its own pixels.
				graphics.DrawImage(image, dest, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, attributes);
			}
			graphics.InterpolationMode = mode;
		}

		public void DrawLine(PointF pt1, PointF pt2)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawLine(pen, ToDevice(pt1), ToDevice(pt2));
			}
		}

		public void DrawLines(PointF[] points)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawLines(pen, ToDevice(points));
			}
		}

		public void DrawPath(GraphicsPath path)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				// The path is copied and mapped, so the caller's path keeps its UnitType
				// coordinates; the copy is disposed after drawing.
				using (GraphicsPath devicePath = ToDevice(path))
				{
					graphics.DrawPath(pen, devicePath);
				}
			}
		}

		private GraphicsPath ToDevice(GraphicsPath path)
		{
			GraphicsPath devicePath = (GraphicsPath)path.Clone();
			float zoom = (float)(zoomLevel / 100.0);
			using (Matrix toDevice = new Matrix())
			{
				toDevice.Translate(-origin.X, -origin.Y);
				toDevice.Scale(PixelsPerUnitX * zoom, PixelsPerUnitY * zoom, MatrixOrder.Append);
				devicePath.Transform(toDevice);
			}
			return devicePath;
		}

		public void DrawPie(RectangleF rect, float startAngle, float sweepAngle)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawPie(pen, ToDevice(rect), startAngle, sweepAngle);
			}
		}

		public void DrawPolygon(PointF[] points)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				graphics.DrawPolygon(pen, ToDevice(points));
			}
		}

		public void DrawRectangle(RectangleF rect)
		{
			Pen pen = Pen;
			if (pen != null)
			{
				RectangleF r = ToDevice(rect);
				graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
			}
		}

		/// <summary>Draws the text stretched to fill the layout rectangle.</summary>
		public void DrawScaledString(string text, RectangleF layoutRect)
		{
			Font font = textProperties.Font;
			Brush brush = renderShadow ? textProperties.ShadowForegroundBrush : textProperties.ForegroundBrush;
			if (font == null || brush == null || string.IsNullOrEmpty(text))
			{
				return;
			}
			RectangleF rect = ToDevice(layoutRect);
			using (GraphicsPath path = new GraphicsPath())
			{
				// The outline is built at an em size of 100; that size does not matter because the
				// path is rescaled to the rectangle below.
				path.AddString(text, font.FontFamily, (int)font.Style, 100f, PointF.Empty, textProperties.StringFormat);
				RectangleF bounds = path.GetBounds();
				// Text with empty outline bounds, such as spaces only, would divide by zero in the
				// scale.
				if (bounds.Width == 0 || bounds.Height == 0)
				{
					return;
				}
				using (Matrix fit = new Matrix())
				{
					// These operations are prepended, so a point is first moved by −bounds
					// location, then scaled, then moved to the rectangle. For example, with bounds
					// (5, 10, 200, 50) and rect (0, 0, 100, 100), the point (5, 10) goes to (0, 0)
					// and (205, 60) goes to (100, 100), with X and Y scaled apart.
					fit.Translate(rect.X, rect.Y);
					fit.Scale(rect.Width / bounds.Width, rect.Height / bounds.Height);
					fit.Translate(-bounds.X, -bounds.Y);
					path.Transform(fit);
				}
				graphics.FillPath(brush, path);
			}
		}

		public void DrawString(string text, RectangleF layoutRect)
		{
			RectangleF rect = ToDevice(layoutRect);
			Brush background = renderShadow ? textProperties.ShadowBackgroundBrush : textProperties.BackgroundBrush;
			if (background != null)
			{
				// The background is filled even when there is no text, font or foreground brush.
				graphics.FillRectangle(background, rect);
			}
			Brush brush = renderShadow ? textProperties.ShadowForegroundBrush : textProperties.ForegroundBrush;
			Font font = textProperties.Font;
			if (brush != null && font != null && text != null)
			{
				graphics.DrawString(text, font, brush, rect, textProperties.StringFormat);
			}
		}

		/// <summary>Draws the image pixel for pixel with its top left at the given location.</summary>
		public void DrawUnscaledImage(Image image, PointF destLocation)
		{
			DrawUnscaledImage(image, destLocation, opacity);
		}

		public void DrawUnscaledImage(Image image, PointF destLocation, float opacity)
		{
			if (renderShadow)
			{
				return;
			}
			PointF point = ToDevice(destLocation);
			using (ImageAttributes attributes = GetImageAttributes(opacity))
			{
				// The size is the image's pixel size, untouched by zoom; only the location is
				// mapped, and the Graphics transform still applies after.
				RectangleF dest = new RectangleF(point, new SizeF(image.Width, image.Height));
				PointF[] destPoints = new PointF[] { dest.Location, new PointF(dest.Right, dest.Top), new PointF(dest.Left, dest.Bottom) };
				graphics.DrawImage(image, destPoints, new RectangleF(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, attributes);
			}
		}

		public void FillClosedCurve(PointF[] points, float tension)
		{
			PointF[] devicePoints = ToDevice(points);
			// The brush bounds are taken from the mapped points, so they are in device pixels.
			Brush brush = GetBrush(GetBounds(devicePoints));
			if (brush != null)
			{
				graphics.FillClosedCurve(brush, devicePoints, fillMode, tension);
			}
		}

		public void FillEllipse(RectangleF rect)
		{
			RectangleF r = ToDevice(rect);
			Brush brush = GetBrush(r);
			if (brush != null)
			{
				graphics.FillEllipse(brush, r);
			}
		}

		public void FillPath(GraphicsPath path)
		{
			using (GraphicsPath devicePath = ToDevice(path))
			{
				Brush brush = GetBrush(devicePath.GetBounds());
				if (brush != null)
				{
					graphics.FillPath(brush, devicePath);
				}
			}
		}

		public void FillPie(RectangleF rect, float startAngle, float sweepAngle)
		{
			RectangleF r = ToDevice(rect);
			Brush brush = GetBrush(r);
			if (brush != null)
			{
				graphics.FillPie(brush, r.X, r.Y, r.Width, r.Height, startAngle, sweepAngle);
			}
		}

		public void FillPolygon(PointF[] points)
		{
			PointF[] devicePoints = ToDevice(points);
			Brush brush = GetBrush(GetBounds(devicePoints));
			if (brush != null)
			{
				graphics.FillPolygon(brush, devicePoints, fillMode);
			}
		}

		public void FillRectangle(RectangleF rect)
		{
			RectangleF r = ToDevice(rect);
			Brush brush = GetBrush(r);
			if (brush != null)
			{
				graphics.FillRectangle(brush, r);
			}
		}

		/// <summary>A point is visible when it lies in the render area (when one is set).</summary>
		public bool IsVisible(PointF point)
		{
			// The point is compared as given, so it must be in UnitType values like the render
			// area.
			return renderArea.IsEmpty || renderArea.Contains(point);
		}

		/// <summary>A rectangle is visible when it meets the render area (when one is set).</summary>
		public bool IsVisible(RectangleF rect)
		{
			return renderArea.IsEmpty || renderArea.IntersectsWith(rect);
		}

		public SizeF MeasureString(string text)
		{
			// A maximum width of 0 measures without wrapping.
			SizeF size = MeasureDeviceString(text, 0);
			return new SizeF(GraphicsUnitToMeasurementUnit(size.Width), GraphicsUnitToMeasurementUnit(size.Height));
		}

		public SizeF MeasureString(string text, float maxWidth)
		{
			// The width is converted to pixels and truncated, so a width under one pixel becomes 0
			// and the string is measured without wrapping.
			SizeF size = MeasureDeviceString(text, (int)MeasurementUnitToGraphicsUnit(maxWidth));
			return new SizeF(GraphicsUnitToMeasurementUnit(size.Width), GraphicsUnitToMeasurementUnit(size.Height));
		}

		private SizeF MeasureDeviceString(string text, int maxWidth)
		{
			if (textProperties.Font == null)
			{
				return SizeF.Empty;
			}
			if (maxWidth > 0)
			{
				// A positive width lets GDI+ wrap the text to that many pixels.
				return graphics.MeasureString(text, textProperties.Font, maxWidth, textProperties.StringFormat);
			}
			return graphics.MeasureString(text, textProperties.Font, PointF.Empty, textProperties.StringFormat);
		}

		public void RestoreState(IRenderGraphicsState state)
		{
			// The state object is disposed once it has been applied, so it cannot be restored
			// twice.
			state.RestoreState();
			if (state is IDisposable)
			{
				(state as IDisposable).Dispose();
			}
		}

		public IRenderGraphicsState SaveState()
		{
			// The snapshot is taken at once; the caller gives it back to RestoreState.
			GdiGraphicsState state = new GdiGraphicsState(this);
			state.SaveState();
			return state;
		}

		public void SetStyle(Style style)
		{
			// The shared style is used in place of the element's own copy.
			if (style != null && style.SharedStyle != null)
			{
				style = style.SharedStyle;
			}

			// A null style clears all three style sources.
			FillProperties = style == null ? null : style.FillProperties;
			OutlineProperties = style == null ? null : style.OutlineProperties;
			TextProperties = style == null ? null : style.TextProperties;
		}

		#endregion

		#region Properties

		public float DpiX
		{
			get { return graphics.DpiX; }
		}

		public float DpiY
		{
			get { return graphics.DpiY; }
		}

		public FillMode FillMode
		{
			get { return fillMode; }
			set { fillMode = value; }
		}

		public FillProperties FillProperties
		{
			get { return fillProperties.Properties; }
			set { fillProperties.Properties = value; }
		}

		public LayerFilter Filter
		{
			get { return filter; }
			set
			{
				filter = value;
				// Each helper gets the same filter; no PropertyChanged is raised.
				fillProperties.Filter = value;
				outlineProperties.Filter = value;
				textProperties.Filter = value;
			}
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public float Opacity
		{
			get { return opacity; }
			set
			{
				// Setting the current value again rebuilds nothing and raises nothing.
				if (opacity != value)
				{
					opacity = value;
					OnPropertyChanged("Opacity");
				}
			}
		}

		public PointF Origin
		{
			get { return origin; }
			set
			{
				if (origin != value)
				{
					origin = value;
					OnPropertyChanged("Origin");
				}
			}
		}

		public OutlineProperties OutlineProperties
		{
			get { return outlineProperties.Properties; }
			set { outlineProperties.Properties = value; }
		}

		public RectangleF RenderArea
		{
			get { return renderArea; }
			set
			{
				if (renderArea != value)
				{
					renderArea = value;
					// The transform is rebuilt before the clip. The clip uses the origin and zoom
					// in force now; later changes to Origin or ZoomLevel do not rebuild it.
					OnPropertyChanged("RenderArea");
					// Nothing is painted outside the render area (when one is set).
					using (Region clip = value.IsEmpty ? new Region() : new Region(ToDevice(value)))
					{
						graphics.Clip = clip;
					}
				}
			}
		}

		public bool RenderShadow
		{
			get { return renderShadow; }
			set
			{
				if (renderShadow != value)
				{
					renderShadow = value;
					// The flag switches pens and brushes to their shadow variants, skips images,
					// and adds ShadowOffset in UpdateTransform.
					OnPropertyChanged("RenderShadow");
				}
			}
		}

		public SizeF ShadowOffset
		{
			get { return shadowOffset; }
			set
			{
				if (shadowOffset != value)
				{
					shadowOffset = value;
					OnPropertyChanged("ShadowOffset");
				}
			}
		}

		public TextProperties TextProperties
		{
			get { return textProperties.Properties; }
			set { textProperties.Properties = value; }
		}

		/// <summary>The element transform in UnitType values; a copy is kept.</summary>
		public Matrix Transform
		{
			// A copy that the caller owns and must dispose.
			get { return transform.Clone(); }
			set
			{
				transform.Dispose();
				// The old matrix is disposed and a copy of the new one is kept, so the caller
				// still owns what it passed in; null resets to identity.
				transform = value == null ? new Matrix() : value.Clone();
				OnPropertyChanged("Transform");
			}
		}

		public MeasurementUnitType UnitType
		{
			get { return unitType; }
		}

		public double ZoomLevel
		{
			get { return zoomLevel; }
			set
			{
				// Only the zoom changes; the cached pixels per unit depend on DPI alone and stay
				// valid.
				if (zoomLevel != value)
				{
					zoomLevel = value;
					OnPropertyChanged("ZoomLevel");
				}
			}
		}

		#endregion

		/// <summary>
		/// What SaveState keeps: the placement values, the style sources and the GDI+ state.
		/// </summary>
		private class GdiGraphicsState : IRenderGraphicsState, IDisposable
		{
			private GdiGraphics graphics;
			private double zoomLevel;
			private PointF origin;
			private RectangleF renderArea;
			private float opacity;
			private bool renderShadow;
			private SizeF shadowOffset;
			private Matrix transform;
			private LayerFilter filter;
			private FillMode fillMode;
			private FillProperties fillSource;
			private OutlineProperties outlineSource;
			private TextProperties textSource;
			private GraphicsState gdiState;

			public GdiGraphicsState(GdiGraphics graphics)
			{
				this.graphics = graphics;
			}

			public IRenderGraphics Graphics
			{
				get { return graphics; }
			}

			public void SaveState()
			{
				zoomLevel = graphics.zoomLevel;
				origin = graphics.origin;
				renderArea = graphics.renderArea;
				opacity = graphics.opacity;
				renderShadow = graphics.renderShadow;
				shadowOffset = graphics.shadowOffset;
				// The Transform getter returns a copy, which this state owns and releases in
				// Dispose.
				transform = graphics.Transform;
				filter = graphics.filter;
				fillMode = graphics.fillMode;
				fillSource = graphics.FillProperties.ExternalSource;
				outlineSource = graphics.OutlineProperties.ExternalSource;
				textSource = graphics.TextProperties.ExternalSource;
				// Saves the GDI+ state, including the transform and clip, so RestoreState can put
				// it back first.
				gdiState = graphics.graphics.Save();
			}

			public void RestoreState()
			{
				// The GDI+ state comes back first; the setters then rebuild the transform from the
				// saved values. Because the Transform setter always notifies, that rebuild happens
				// at least once.
				graphics.graphics.Restore(gdiState);
				graphics.ZoomLevel = zoomLevel;
				graphics.Origin = origin;
				graphics.RenderArea = renderArea;
				graphics.Opacity = opacity;
				graphics.RenderShadow = renderShadow;
				graphics.ShadowOffset = shadowOffset;
				graphics.Transform = transform;
				graphics.Filter = filter;
				// Set through the field, since FillMode has no notification to raise.
				graphics.fillMode = fillMode;
				// The brushes and pens built while drawing are dropped, also where no source was saved:
				// an element draws with temporary styles it then disposes, whose values fall back to
				// the defaults unannounced, so the next element's equal style would keep them.
				graphics.SetStyle(null);
				// Only sources that were saved non-null are put back; the others stay cleared by
				// SetStyle(null).
				if (fillSource != null)
				{
					graphics.FillProperties = fillSource;
				}
				if (outlineSource != null)
				{
					graphics.OutlineProperties = outlineSource;
				}
				if (textSource != null)
				{
					graphics.TextProperties = textSource;
				}
			}

			public void Dispose()
			{
				// The transform copy is the only thing this state must release.
				if (transform != null)
				{
					transform.Dispose();
					transform = null;
				}
			}
		}
	}
}
