/*
 * Describes a line end decoration by shape, relative size and fill, and turns it into a GDI+
 * CustomLineCap for a given zoom level and pen width. CalculateRelativeSize derives width and
 * height from fixed base sizes, zoom or pen width, and a size factor. GetCustomLineCap builds the
 * shape from that size and caches it in a static table, keyed first by the cap value and then by a
 * number combining zoom and pen width. Equality and hashing use all three fields, so equal caps
 * share one cache entry. Text conversion goes through the registered type converter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	[TypeConverter(typeof(ExpandableLineCapConverter))]	
	public struct LineCap: ICloneable
	{ 	
		#region Constructors
		
		public LineCap(LineCapStyle style, LineCapSize size, bool filled)
		{
			this.style = style;
			this.size = size;
			this.filled = filled;
		}
		
		#endregion
		
		#region Fields
		
		/// <summary>
		/// Maps each LineCap value to a Hashtable of built CustomLineCap objects keyed by zoom and
		/// pen width; the outer table is accessed under a lock on itself.
		/// </summary>
		private static Hashtable GeneratedCustomLineCaps = new Hashtable();		
		public static readonly LineCap Flat = new LineCap(LineCapStyle.Flat, LineCapSize.Medium, true);
		public static readonly LineCap ArrowFilled = new LineCap(LineCapStyle.Arrow, LineCapSize.Medium, true);
		public static readonly LineCap ArrowHollow = new LineCap(LineCapStyle.Arrow, LineCapSize.Medium, false);
		public static readonly LineCap CircleFilled = new LineCap(LineCapStyle.Circle, LineCapSize.Medium, true);
		public static readonly LineCap CircleHollow = new LineCap(LineCapStyle.Circle, LineCapSize.Medium, false);
		public static readonly LineCap DiamondFilled = new LineCap(LineCapStyle.Diamond, LineCapSize.Medium, true);
		public static readonly LineCap DiamondHollow = new LineCap(LineCapStyle.Diamond, LineCapSize.Medium, false);
		public static readonly LineCap TriangleFilled = new LineCap(LineCapStyle.Triangle, LineCapSize.Medium, true);
		public static readonly LineCap TriangleHollow = new LineCap(LineCapStyle.Triangle, LineCapSize.Medium, false);
		public static readonly LineCap SquareFilled = new LineCap(LineCapStyle.Square, LineCapSize.Medium, true);
		public static readonly LineCap SquareHollow = new LineCap(LineCapStyle.Square, LineCapSize.Medium, false);
		public static readonly LineCap Tee = new LineCap(LineCapStyle.Tee, LineCapSize.Medium, true);
		
		private LineCapStyle style;
		private LineCapSize size;
		private bool filled;
		
		#endregion
		
		#region Public Properties
						
		[Description("Line cap's style, which determines its shape.")]
		public LineCapStyle Style
		{
			get { return this.style; }
		}
		
		[Description("Line cap's relative size.")]
		public LineCapSize Size
		{
			get { return this.size; }
		}
		
		[Description("Determines if the shape that represents the line cap is filled or is hollow.")]
		public bool Filled
		{
			get { return this.filled; }
		}
		
		#endregion
		
		#region Public Methods
				
		public static LineCap Parse(string valueToParse)
		{
			return (LineCap)TypeDescriptor.GetConverter(typeof(LineCap)).ConvertFromString(valueToParse);
		}
		
		public static LineCap Parse(string valueToParse, System.Globalization.CultureInfo culture)
		{
			return (LineCap)TypeDescriptor.GetConverter(typeof(LineCap)).ConvertFromString(null, culture, valueToParse);
		}
		
		public object Clone()
		{
			return new LineCap(Style, Size, Filled);
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			if ( !(obj is LineCap) )
				return false;

			LineCap value = (LineCap) obj;
			return (Size == value.Size) && (Style == value.Style) && (Filled == value.Filled);
		}
	  
		public override int GetHashCode()
		{
			// Built from the same three fields that Equals compares, which lets equal caps find
			// the same entry in GeneratedCustomLineCaps.
			return Size.GetHashCode() ^ Style.GetHashCode() ^ Filled.GetHashCode();
		}
		
		public override string ToString()
		{
			return TypeDescriptor.GetConverter(typeof(LineCap)).ConvertToString(this);
		}
		
		public string ToString(System.Globalization.CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(LineCap)).ConvertToString(null, culture, this);
		}
		
		public SizeF CalculateRelativeSize()
		{
			// Defaults to zoom 100 and a pen one pixel wide expressed in points.
			return CalculateRelativeSize(new ZoomLevel(PredefinedZoomValue.Zoom_100), UnitPixel.FromPixel(1, MeasurementUnitType.Point));
		}
		
		public SizeF CalculateRelativeSize(ZoomLevel zoomLevel, IMeasurementUnit penWidth)
		{
			float w = 0f;
			float h = 0f;

			// The base size before scaling is 4 for filled shapes and 7 for hollow ones, replaced
			// by 12 by 1 for a tee. Arrows and triangles get 1.5 times the height, so a hollow
			// triangle starts at 7 by 10.5.
			float x1 = Filled ? 4 : 7;
			float y1 = Filled ? 4 : 7;
		
			if (Style == LineCapStyle.Tee)
			{
				x1 = 12;
				y1 = 1;
			}
			
			if (Style == LineCapStyle.Arrow || Style == LineCapStyle.Triangle)
				y1 *= 1.5f;
		
			if (Style == LineCapStyle.Tee)
			{
				// A tee grows only in width with the pen: 3 stays fixed and the rest is scaled by
				// the Scale value, while its height of 1 is left as is.
				Scale scale = new Scale(UnitPixel.FromPixel(1, penWidth.UnitType), penWidth);
				x1 = 3 + (x1 - 3) * (float) scale.Value;
 			}
			else if (Filled)
			{
				// Filled caps keep 1 fixed and scale the rest by zoom, so a filled square at zoom
				// 200 goes from 4 to 1 + 3 * 2 = 7.
				y1 = 1 + (y1 - 1) * (float) zoomLevel.Value / 100;
				x1 = 1 + (x1 - 1) * (float) zoomLevel.Value / 100;
			}
			else
			{
				// Hollow caps follow the pen width instead of the zoom, keeping 1.5 fixed.
				Scale scale = new Scale(UnitPixel.FromPixel(1, penWidth.UnitType), penWidth);
				y1 = 1.5f + (y1 - 1.5f) * (float) scale.Value;
				x1 = 1.5f + (x1 - 1.5f) * (float) scale.Value;
 			}

 			// The size factor counts in quarters, from 2 to 6. A filled arrow at zoom 100 is 4 by
 			// 6, so Large gives 5 by 7.5.
 			switch (this.Size)
 			{
 				case LineCapSize.VerySmall:
					w = 2 * x1 / 4;
					h = 2 * y1 / 4;
					break;
 				case LineCapSize.Small:
					w = 3 * x1 / 4;
					h = 3 * y1 / 4;
					break;
 				case LineCapSize.Medium:
					w = x1;
					h = y1;
					break;
 				case LineCapSize.Large:
					w = 5 * x1 / 4;
					h = 5 * y1 / 4;
					break;
 				case LineCapSize.ExtraLarge:
					w = 6 * x1 / 4;
					h = 6 * y1 / 4;
					break;
					
				default: throw new NotImplementedException(string.Format("Support for LineCapSize.{0} not implemented", this.Size));
			}
		
			return new SizeF(w, h);
		}
		
		public CustomLineCap GetCustomLineCap()
		{
			return GetCustomLineCap(new ZoomLevel(PredefinedZoomValue.Zoom_100), UnitPixel.FromPixel(1, MeasurementUnitType.Point));
		}
		
		public CustomLineCap GetCustomLineCap(ZoomLevel zoomLevel, IMeasurementUnit penWidth)
		{
			Hashtable lineCapScales = null;
			
			// Zoom 150 with a 0.02 inch pen gives 1500000.02. Zoom steps are spread 10000 apart,
			// so pen widths below that many inches keep different zoom levels apart.
			double key = zoomLevel.Value * 10000 + penWidth.Inch;

			lock (GeneratedCustomLineCaps)
			{
				if (GeneratedCustomLineCaps.Contains(this))
					lineCapScales = (Hashtable) GeneratedCustomLineCaps[this];
			}
			
			// A hit returns the same CustomLineCap object handed out before. A caller that
			// disposes or changes it affects every later caller with the same cap, zoom and pen
			// width.
			if (lineCapScales != null && lineCapScales.Contains(key))
				return lineCapScales[key] as CustomLineCap;

			if (lineCapScales == null)
			{
				lineCapScales = new Hashtable();
				lock (GeneratedCustomLineCaps)
				{
					GeneratedCustomLineCaps[this] = lineCapScales;
				}
			}
			
			SizeF cap = CalculateRelativeSize(zoomLevel, penWidth);

			float w = cap.Width;
			float h = cap.Height;
			CustomLineCap customLineCap = null;

			switch (Style)
			{
			case LineCapStyle.Square:
				{
					using (GraphicsPath path = new GraphicsPath())
					{
						path.AddRectangle(new RectangleF(-w / 2, -h / 2, w, h));

						if (Filled)
						{							
							// Filled caps pass the path as the fill path and hollow caps as the
							// stroke path. The hollow ones also set BaseInset to half the height,
							// which pulls the line's end back by that distance.
							customLineCap = new CustomLineCap(path, null);
						}
						else
						{
							customLineCap = new CustomLineCap(null, path);
							customLineCap.BaseInset = h / 2;
						}
						
						customLineCap.BaseCap = System.Drawing.Drawing2D.LineCap.Square;
					}

					break;
				}
			case LineCapStyle.Circle:
				{
					using (GraphicsPath path = new GraphicsPath())
					{
						path.AddEllipse(-w / 2, -h / 2, w, h);

						if (Filled)
						{							
							customLineCap = new CustomLineCap(path, null);
						}
						else
						{
							customLineCap = new CustomLineCap(null, path);
							customLineCap.BaseInset = h / 2;
						}

						customLineCap.BaseCap = System.Drawing.Drawing2D.LineCap.Round;
					}
					break;
				}
			case LineCapStyle.Triangle:
				{
					using (GraphicsPath path = new GraphicsPath())
					{
						// The apex sits at y = -1 and the base corners at h/2 divided by sin 60°;
						// the whole shape is then shifted up by h/2.
						double angle = Angle.ConvertValue(60, AngleUnitType.Degree, AngleUnitType.Radian);
						
						PointF[] points =  new PointF[]	{
															new PointF(0, -1),
															new PointF(w/2, h/2/(float)Math.Sin(angle)),
															new PointF(-w/2, h/2/(float)Math.Sin(angle))
														};
														
						path.AddPolygon(points);
						
						using (Matrix m = new Matrix())
						{
							m.Translate(0, -h/2, MatrixOrder.Append);
							path.Transform(m);
						}

						if (Filled)
						{							
							customLineCap = new CustomLineCap(path, null);
						}
						else
						{
							customLineCap = new CustomLineCap(null, path);
							customLineCap.BaseInset = h / 2;
						}
						
						customLineCap.BaseCap = System.Drawing.Drawing2D.LineCap.Triangle;
					}
					break;
				}
			case LineCapStyle.Diamond:
				{
					using (GraphicsPath path = new GraphicsPath())
					{
						// The w by h rectangle is turned 45 degrees about its corner at the origin
						// and lifted by h/2 / sin 45°. The hollow inset below is half the
						// rectangle's diagonal, sqrt(w²/4 + h²/4).
						path.AddRectangle(new RectangleF(0, 0, w, h));

						using (Matrix m = new Matrix())
						{
							double angle = Angle.ConvertValue(45, AngleUnitType.Degree, AngleUnitType.Radian);
							m.Rotate(45, MatrixOrder.Append);
							m.Translate(0, -h/2/(float)Math.Sin(angle), MatrixOrder.Append);
							path.Transform(m);
						}

						if (Filled)
						{							
							customLineCap = new CustomLineCap(path, null);
						}
						else
						{
							customLineCap = new CustomLineCap(null, path);
							customLineCap.BaseInset = (float)Math.Sqrt(w * w/4 + h * h/4);
						}

						customLineCap.BaseCap = System.Drawing.Drawing2D.LineCap.Square;
					}
					break;
				}
			case LineCapStyle.Arrow:
				{
					// AdjustableArrowCap takes width, height and fill directly, so no path is
					// built for arrows.
					customLineCap = new AdjustableArrowCap(w, h, Filled);
					customLineCap.BaseInset = h / 2;
					break;
				}
			case LineCapStyle.Tee:
				{
					using (GraphicsPath path = new GraphicsPath())
					{
						// A tee is a single stroked segment w wide across the line end, with no
						// fill path, no inset and no BaseCap set.
						PointF[] points = new PointF[] { new PointF(w/2, 0), new PointF(-w/2, 0) };
						path.AddLines(points);
						
						customLineCap = new CustomLineCap(null, path);
					}
					
					break;
				}
			default: throw new NotImplementedException(string.Format("Support for LineCapStyle.{0} not implemented", Style));
			}
			
			// Filled caps above zoom 100 get WidthScale 100/zoom, for example 0.5 at zoom 200.
			// This applies on top of the size that CalculateRelativeSize already grew with zoom.
			if (Filled && Style != LineCapStyle.Tee && zoomLevel.Value > 100)
			{
				customLineCap.WidthScale = 100 / (float) zoomLevel.Value;
			}
			
			// Stored in the per-cap table so the next request with the same key returns this
			// object.
			lineCapScales[key] = customLineCap;
			
			return customLineCap;
		}
		
		#endregion
		
		#region Operator Overloads

		public static bool operator==(LineCap lineCap1, LineCap lineCap2)
		{
			// Given two caps, the result comes from Equals comparing size, style and fill.
			return ((lineCap1 == null) && (lineCap2 == null)) ||
				(lineCap1 != null && lineCap2 != null && lineCap1.Equals(lineCap2));
		}

		public static bool operator!=(LineCap lineCap1, LineCap lineCap2)
		{
			if ((lineCap1 == null) && (lineCap2 == null)) return false;
			return (lineCap1 == null) || (lineCap2 == null) || !lineCap1.Equals(lineCap2);
		}
		
		#endregion
	}
}
