/*
 * Drawing-surface abstraction over System.Drawing. Draw and Fill calls take only float geometry,
 * with no pen or brush argument. How shapes look therefore comes from the state properties:
 * OutlineProperties, FillProperties and TextProperties, which SetStyle can set from a Style.
 * Transform, origin, opacity, zoom, shadow and render area also affect the output.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix {
	public interface IRenderGraphics {

		// methods
		IRenderGraphics CloneFromImage(Image image);
		void DrawArc(RectangleF rect, float startAngle, float sweepAngle);
		void DrawBezier(PointF pt1, PointF pt2, PointF pt3, PointF pt4);
		void DrawBeziers(PointF[] points);
		void DrawClosedCurve(PointF[] points, float tension);
		void DrawCurve(PointF[] points, float tension);
		void DrawEllipse(RectangleF rect);
		void DrawImage(Image image, RectangleF destRect, bool highQualityInterpolation);
		void DrawImage(Image image, RectangleF destRect, bool highQualityInterpolation, float opacity);
		void DrawLine(PointF pt1, PointF pt2);
		void DrawLines(PointF[] points);
		void DrawPath(GraphicsPath path);
		void DrawPie(RectangleF rect, float startAngle, float sweepAngle);
		void DrawPolygon(PointF[] points);
		void DrawRectangle(RectangleF rect);
		void DrawScaledString(string text, RectangleF layoutRect);
		void DrawString(string text, RectangleF layoutRect);
		/// <summary>
		/// Unlike DrawImage, which takes a destination rectangle, these overloads take only a
		/// location and no target size. The second overload also takes a per-call opacity.
		/// </summary>
		void DrawUnscaledImage(Image image, PointF destLocation);
		void DrawUnscaledImage(Image image, PointF destLocation, float opacity);
		void FillClosedCurve(PointF[] points, float tension);
		void FillEllipse(RectangleF rect);
		void FillPath(GraphicsPath path);
		void FillPie(RectangleF rect, float startAngle, float sweepAngle);
		void FillPolygon(PointF[] points);
		void FillRectangle(RectangleF rect);		
		bool IsVisible(PointF point);
		bool IsVisible(RectangleF rect);		
		SizeF MeasureString(string text);
		SizeF MeasureString(string text, float maxWidth);
		void RestoreState(IRenderGraphicsState state);
		/// <summary>
		/// SaveState returns a state object. Pass that object to RestoreState to return to the
		/// saved settings.
		/// </summary>
		IRenderGraphicsState SaveState();
		void SetStyle(Style style);

		// properties
		float DpiX { get; }
		float DpiY { get;}
		FillMode FillMode { get; set; }
		FillProperties FillProperties { get; set; }
		LayerFilter Filter { get; set; }			
		Graphics Graphics { get; } 
		float Opacity { get; set; }
		PointF Origin { get; set; }
		OutlineProperties OutlineProperties { get; set; }
		RectangleF RenderArea { get; set; }
		bool RenderShadow { get; set; }
		SizeF ShadowOffset { get; set; }
		TextProperties TextProperties { get; set; }
		System.Drawing.Drawing2D.Matrix Transform { get; set; }
		MeasurementUnitType UnitType { get; }
		double ZoomLevel { get; set; }
	}
}
