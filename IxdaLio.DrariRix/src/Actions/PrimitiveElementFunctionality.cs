using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// The operations the context menus of the primitive elements offer: converting an element,
	/// or one of its sections, to another kind of geometry, merging two elements, and breaking or
	/// deleting points, lines and sections. Geometry is worked on in the element's own
	/// (untransformed) coordinates; a converted element takes over the data of the original,
	/// transforms included. With replace set the original element is replaced on its page in one
	/// atomic action; edits that keep the element are made in one atomic action as well.
	/// </summary>
	public sealed class PrimitiveElementFunctionality
	{
		private PrimitiveElementFunctionality()
		{
		}

		#region Helpers

		/// <summary>
		/// Copies the data of the source element to the converted one, keeping the converted
		/// element's own selected state display, and replaces the source if asked.
		/// </summary>
		private static Element Finish(Element source, Element converted, bool replace, string name)
		{
			ShowElementAttributes attributes = converted.Behavior.ShowInSelectedState;
			CopyData(source, converted);
			converted.Behavior.ShowInSelectedState = attributes;
			if (replace && source.Page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(source.DiagramHostInstanceId, name, name + " (" + source.FriendlyTypeName + ")");
				bool cancelled = true;
				try
				{
					ElementFunctionality.ReplaceElement(source, converted);
					cancelled = false;
				}
				finally
				{
					ActionUtility.RaiseEndAtomicActionEvent(converted.DiagramHostInstanceId, cancelled);
				}
			}
			return converted;
		}

		/// <summary>
		/// Copies the data of the source element (style, text, transforms, ...) to the target,
		/// which keeps its own geometry: copying the internals would otherwise give it the
		/// source's geometry, or a polyspline of it, and hand its own to disposal.
		/// </summary>
		private static void CopyData(Element source, Element target)
		{
			PrimitiveElement primitive = target as PrimitiveElement;
			IGeometryPrimitive geometry = primitive == null ? null : primitive.InternalGeometry;
			IGeometryPrimitive copy = geometry == null ? null : (IGeometryPrimitive)geometry.Clone();
			Element.CopyInternalData(source, target);
			if (primitive != null && copy != null && primitive.InternalGeometry != geometry)
				primitive.InternalGeometry = copy;
		}

		/// <summary>
		/// Runs an edit of an element's own geometry, in one atomic action when asked.
		/// </summary>
		private static void Edit(Element element, bool atomic, string name, Action edit)
		{
			bool record = atomic && element.Page != null;
			if (record)
				ActionUtility.RaiseStartAtomicActionEvent(element.DiagramHostInstanceId, name, name + " (" + element.FriendlyTypeName + ")");
			bool cancelled = true;
			try
			{
				edit();
				cancelled = false;
			}
			finally
			{
				if (record)
					ActionUtility.RaiseEndAtomicActionEvent(element.DiagramHostInstanceId, cancelled);
			}
		}

		/// <summary>
		/// Adds an element next to another one in that element's container.
		/// </summary>
		private static void AddBeside(Element existing, Element added)
		{
			if (existing.Container != null)
				ElementFunctionality.AddElementToContainer(existing.Container, added);
		}

		private static IGeometry1DPrimitive Geometry1D(PrimitiveElement element)
		{
			IGeometry1DPrimitive geometry = element.InternalGeometry as IGeometry1DPrimitive;
			if (geometry == null)
				throw new NotSupportedException("The element has no one-dimensional geometry to convert");
			return geometry;
		}

		private static Point2DCollection Points(PrimitiveElement element)
		{
			Point2DCollection points = element.InternalGeometry as Point2DCollection;
			if (points == null)
				throw new NotSupportedException("The element geometry is not made of points");
			return points;
		}

		/// <summary>
		/// Gets the point halfway along the primitive as drawn.
		/// </summary>
		private static Point2D MiddlePoint(IGeometryPrimitive primitive)
		{
			MeasurementUnitType unitType = primitive.GetUnitType();
			using (GraphicsPath path = new GraphicsPath())
			{
				primitive.AddToGraphicsPath(path, unitType, true);
				path.Flatten();
				PointF[] points = path.PathPoints;
				double length = 0;
				for (int i = 1; i < points.Length; i++)
					length += Distance(points[i - 1], points[i]);

				double half = length / 2;
				for (int i = 1; i < points.Length; i++)
				{
					double step = Distance(points[i - 1], points[i]);
					if (step > 0 && half <= step)
					{
						double t = half / step;
						return new Point2D(points[i - 1].X + (points[i].X - points[i - 1].X) * t, points[i - 1].Y + (points[i].Y - points[i - 1].Y) * t, unitType);
					}
					half -= step;
				}
				return points.Length > 0 ? new Point2D(points[0], unitType) : Point2D.Empty;
			}
		}

		private static double Distance(PointF a, PointF b)
		{
			return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
		}

		private static Point2D Lerp(Point2D a, Point2D b, double t)
		{
			return new Point2D(a.X + (b.X - a.X) * t, a.Y + (b.Y - a.Y) * t);
		}

		/// <summary>
		/// The segments the primitive is drawn with: the lines of polylines and polygons, the
		/// Bezier curves of cardinal splines and Bezier chains, the elements of a polyspline.
		/// </summary>
		private static ArrayList Sections(IGeometryPrimitive geometry)
		{
			ArrayList sections = new ArrayList();
			if (geometry is Lines)
			{
				Lines lines = (Lines)geometry;
				for (int i = 0; i < lines.LineCount; i++)
					sections.Add(lines.GetLine(i));
			}
			else if (geometry is Polygon)
			{
				Polygon polygon = (Polygon)geometry;
				for (int i = 0; i < polygon.Count; i++)
					sections.Add(polygon.GetSide(i));
			}
			else
			{
				foreach (IGeometry1DPrimitive element in geometry.ToPolyspline().Elements)
					sections.Add(element);
			}
			return sections;
		}

		private static bool IsClosed(IGeometryPrimitive geometry)
		{
			return geometry is IGeometry2DPrimitive || (geometry is IGeometry1DPrimitive && ((IGeometry1DPrimitive)geometry).Closed);
		}

		/// <summary>
		/// Builds a polyspline from the sections, with section index converted.
		/// </summary>
		private static Polyspline WithSection(ArrayList sections, int index, bool closed, Converter<IGeometry1DPrimitive, IGeometry1DPrimitive> convert)
		{
			if (index < 0 || index >= sections.Count)
				throw new ArgumentOutOfRangeException("index");

			Polyspline polyspline = new Polyspline();
			for (int i = 0; i < sections.Count; i++)
				polyspline.AddToTail(i == index ? convert((IGeometry1DPrimitive)sections[i]) : (IGeometry1DPrimitive)sections[i]);
			if (closed)
				polyspline.CloseFigure();
			return polyspline;
		}

		/// <summary>
		/// Replaces a segment of a polyspline by others, in place.
		/// </summary>
		private static void ReplaceSegment(ElementPolyspline element, IGeometry1DPrimitive segment, bool atomic, string name, params IGeometry1DPrimitive[] replacements)
		{
			Polyspline polyspline = element.InternalPolyspline;
			int index = polyspline.Elements.IndexOf(segment);
			if (index < 0)
				throw new ArgumentException("The segment is not an element of the polyspline", "segment");

			Edit(element, atomic, name, delegate
			{
				polyspline.RemoveAt(index);
				for (int i = 0; i < replacements.Length; i++)
					polyspline.Insert(index + i, replacements[i]);
			});
		}

		#endregion

		#region Segment conversions

		private static IGeometry1DPrimitive LineOf(IGeometry1DPrimitive segment)
		{
			return new Line(segment.StartPoint, segment.EndPoint);
		}

		/// <summary>
		/// The Bezier curve that draws the segment: exact for lines, quadratic curves and single
		/// Bezier segments, from the flattened midpoint otherwise.
		/// </summary>
		private static BezierCurve BezierOf(IGeometry1DPrimitive segment)
		{
			if (segment is BezierCurve)
				return (BezierCurve)((BezierCurve)segment).Clone();
			if (segment is Curve)
				return ((Curve)segment).ToBezierCurve();

			Point2D start = segment.StartPoint;
			Point2D end = segment.EndPoint;
			if (segment is Line)
				return new BezierCurve(start, end, Lerp(start, end, 1.0 / 3.0), Lerp(start, end, 2.0 / 3.0));

			Polyspline drawn = segment.ToPolyspline();
			if (drawn.Elements.Count == 1 && drawn.Elements[0] is BezierCurve)
				return (BezierCurve)drawn.Elements[0];

			// The curve through the middle point: its control points make B(1/2) the middle point
			// with the handles one third along the chords to it.
			Point2D middle = MiddlePoint(segment);
			Point2D control1 = Lerp(start, middle, 2.0 / 3.0);
			Point2D control2 = Lerp(end, middle, 2.0 / 3.0);
			return new BezierCurve(start, end, control1, control2);
		}

		private static IGeometry1DPrimitive CircularArcOf(IGeometry1DPrimitive segment)
		{
			Point2D start = segment.StartPoint;
			Point2D end = segment.EndPoint;
			Point2D middle = MiddlePoint(segment);
			if (segment is Line)
			{
				// A straight line has no arc through its middle; the arc bulges by a quarter of
				// the line's length to its left.
				Point2D center = Lerp(start, end, 0.5);
				middle = new Point2D(center.X + (start.Y - end.Y) * 0.25, center.Y - (start.X - end.X) * 0.25);
			}
			return new CircularArc(start, end, middle);
		}

		private static CardinalCurve CardinalOf(IGeometry1DPrimitive segment)
		{
			CardinalCurve curve = new CardinalCurve();
			if (segment is Point2DCollection)
			{
				foreach (Point2D point in (Point2DCollection)segment)
					curve.Add(point);
			}
			else
			{
				curve.Add(segment.StartPoint);
				curve.Add(MiddlePoint(segment));
				curve.Add(segment.EndPoint);
			}
			return curve;
		}

		#endregion

		#region Whole element conversions

		/// <summary>
		/// Converts a one-dimensional element to a line between its ends.
		/// </summary>
		public static Element ConvertToLine(PrimitiveElement element, bool replaceOriginalElement)
		{
			IGeometry1DPrimitive geometry = Geometry1D(element);
			return Finish(element, new ElementLine(geometry.StartPoint, geometry.EndPoint), replaceOriginalElement, "Convert to line");
		}

		/// <summary>
		/// Converts a one-dimensional element to a Bezier curve, or to a chain of Bezier curves
		/// when it is drawn with several.
		/// </summary>
		public static Element ConvertToBezierCurve(PrimitiveElement element, bool replaceOriginalElement)
		{
			IGeometry1DPrimitive geometry = Geometry1D(element);
			Element converted;
			Polyspline drawn = geometry.ToPolyspline();
			if (drawn.Elements.Count > 1 && !(geometry is Line))
			{
				BezierCurves curves = new BezierCurves(BezierOf(drawn.Elements[0]));
				for (int i = 1; i < drawn.Elements.Count; i++)
				{
					BezierCurve curve = BezierOf(drawn.Elements[i]);
					curves.AddToTail(curve.EndPoint, curve.ControlPoint1, curve.ControlPoint2, BezierCurvesSharedPointType.Cubic);
				}
				converted = new ElementBezierCurves(curves);
			}
			else
			{
				converted = new ElementBezierCurve(BezierOf(geometry));
			}
			return Finish(element, converted, replaceOriginalElement, "Convert to Bezier curve");
		}

		/// <summary>
		/// Converts a one-dimensional element to a cardinal curve through its points, or through
		/// its ends and middle.
		/// </summary>
		public static Element ConvertToCardinalCurve(PrimitiveElement element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementCardinalCurve(CardinalOf(Geometry1D(element))), replaceOriginalElement, "Convert to cardinal curve");
		}

		/// <summary>
		/// Converts a Bezier curve element to the quadratic curve closest to it.
		/// </summary>
		public static Element ConvertToCurve(ElementBezierCurve element, bool replaceOriginalElement)
		{
			BezierCurve bezier = element.InternalCurve;
			// The quadratic control point that best matches the cubic: (3(c1 + c2) - (s + e)) / 4.
			Point2D control = new Point2D(
				((bezier.ControlPoint1.X + bezier.ControlPoint2.X) * 3.0 - (bezier.StartPoint.X + bezier.EndPoint.X)) / 4.0,
				((bezier.ControlPoint1.Y + bezier.ControlPoint2.Y) * 3.0 - (bezier.StartPoint.Y + bezier.EndPoint.Y)) / 4.0);
			return Finish(element, new ElementCurve(new Curve(bezier.StartPoint, bezier.EndPoint, control)), replaceOriginalElement, "Convert to curve");
		}

		/// <summary>
		/// Converts a curve element to the circular arc through its ends and middle.
		/// </summary>
		public static Element ConvertToArc(ElementCurve element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementCircularArc((CircularArc)CircularArcOf(element.InternalCurve)), replaceOriginalElement, "Convert to arc");
		}

		/// <summary>
		/// Converts a pie element to the arc of its ellipse.
		/// </summary>
		public static Element ConvertToArc(ElementPie element, bool replaceOriginalElement)
		{
			Pie pie = element.InternalPie;
			return Finish(element, new ElementArc(pie.BoundingRectangle, pie.StartAngle, pie.SweepAngle), replaceOriginalElement, "Convert to arc");
		}

		/// <summary>
		/// Converts an arc element to the pie of its ellipse.
		/// </summary>
		public static Element ConvertToPie(ElementArc element, bool replaceOriginalElement)
		{
			Arc arc = element.InternalArc;
			return Finish(element, new ElementPie(arc.BoundingRectangle, arc.StartAngle, arc.SweepAngle), replaceOriginalElement, "Convert to pie");
		}

		/// <summary>
		/// Converts a rectangle element to a polygon of its corners.
		/// </summary>
		public static Element ConvertToPolygon(ElementRectangle element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementPolygon(element.InternalRectangle.ToPolygon()), replaceOriginalElement, "Convert to polygon");
		}

		/// <summary>
		/// Converts an element to a polyspline that draws its geometry.
		/// </summary>
		public static Element ConvertToPolyspline(PrimitiveElement element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementPolyspline(element.InternalGeometry.ToPolyspline()), replaceOriginalElement, "Convert to polyspline");
		}

		/// <summary>
		/// Converts a freehand line element to a polyline through the same points.
		/// </summary>
		public static Element ConvertToLines(ElementFreeline element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementLines((Lines)element.InternalLines.Clone()), replaceOriginalElement, "Convert to polyline");
		}

		/// <summary>
		/// Converts a paragraph text element to artistic text in the same rectangle.
		/// </summary>
		public static Element ConvertToArtisticText(ElementParagraphText element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementArtisticText(element.Text, element.InternalLayoutRectangle), replaceOriginalElement, "Convert to artistic text");
		}

		/// <summary>
		/// Converts an artistic text element to paragraph text in the same rectangle.
		/// </summary>
		public static Element ConvertToParagraphText(ElementArtisticText element, bool replaceOriginalElement)
		{
			return Finish(element, new ElementParagraphText(element.Text, element.InternalLayoutRectangle), replaceOriginalElement, "Convert to paragraph text");
		}

		/// <summary>
		/// Converts an open figure to the closed one the element builds.
		/// </summary>
		public static Element ConvertToClosedFigure(PrimitiveElement element, bool replaceOriginalElement)
		{
			Element converted = element.ConvertToClosedFigure();
			if (replaceOriginalElement && element.Page != null)
				Finish(element, converted, true, "Convert to closed figure");
			return converted;
		}

		/// <summary>
		/// Converts a closed figure to the open one the element builds.
		/// </summary>
		public static Element ConvertToOpenFigure(PrimitiveElement element, bool replaceOriginalElement)
		{
			Element converted = element.ConvertToOpenFigure();
			if (replaceOriginalElement && element.Page != null)
				Finish(element, converted, true, "Convert to open figure");
			return converted;
		}

		/// <summary>
		/// Merges two elements that meet at an end into one; with replace the first is replaced
		/// by the merged element and the second is removed.
		/// </summary>
		public static Element Merge(Element element1, Element element2, bool replaceOriginalElements)
		{
			Element merged = element1.Merge(element2);
			if (replaceOriginalElements && element1.Page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(element1.DiagramHostInstanceId, "Merge elements", "Merge two elements into one");
				bool cancelled = true;
				try
				{
					ElementFunctionality.ReplaceElement(element1, merged);
					if (element2.Page != null)
					{
						SimpleElementCollection removed = new SimpleElementCollection();
						removed.Add(element2);
						PageFunctionality.DeleteElements(removed);
					}
					cancelled = false;
				}
				finally
				{
					ActionUtility.RaiseEndAtomicActionEvent(merged.DiagramHostInstanceId, cancelled);
				}
			}
			return merged;
		}

		#endregion

		#region Section conversions

		private static Element ConvertSection(PrimitiveElement element, int sectionIndex, bool replace, string name, Converter<IGeometry1DPrimitive, IGeometry1DPrimitive> convert)
		{
			IGeometryPrimitive geometry = element.InternalGeometry;
			Polyspline polyspline = WithSection(Sections(geometry), sectionIndex, IsClosed(geometry), convert);
			return Finish(element, new ElementPolyspline(polyspline), replace, name);
		}

		/// <summary>
		/// Converts one line, side or section of the element to a line; the element becomes a polyspline.
		/// </summary>
		public static Element ConvertToLine(PrimitiveElement element, int sectionIndex, bool replaceOriginalElement)
		{
			return ConvertSection(element, sectionIndex, replaceOriginalElement, "Convert section to line", LineOf);
		}

		/// <summary>
		/// Converts one line, side or section of the element to a Bezier curve; the element becomes a polyspline.
		/// </summary>
		public static Element ConvertToBezierCurve(PrimitiveElement element, int sectionIndex, bool replaceOriginalElement)
		{
			return ConvertSection(element, sectionIndex, replaceOriginalElement, "Convert section to Bezier curve", BezierOf);
		}

		/// <summary>
		/// Converts one line, side or section of the element to a circular arc; the element becomes a polyspline.
		/// </summary>
		public static Element ConvertToCircularArc(PrimitiveElement element, int sectionIndex, bool replaceOriginalElement)
		{
			return ConvertSection(element, sectionIndex, replaceOriginalElement, "Convert section to circular arc", CircularArcOf);
		}

		/// <summary>
		/// Converts one line, side or section of the element to a cardinal curve; the element becomes a polyspline.
		/// </summary>
		public static Element ConvertToCardinalCurve(PrimitiveElement element, int sectionIndex, bool replaceOriginalElement)
		{
			return ConvertSection(element, sectionIndex, replaceOriginalElement, "Convert section to cardinal curve", CardinalOf);
		}

		/// <summary>
		/// Converts a segment of a polyspline to a line.
		/// </summary>
		public static void ConvertToLine(ElementPolyspline element, IGeometry1DPrimitive segment, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Convert segment to line", LineOf(segment));
		}

		/// <summary>
		/// Converts one section of a cardinal curve segment of a polyspline; the segment is
		/// split into the Bezier curves it is drawn with.
		/// </summary>
		private static void ConvertSection(ElementPolyspline element, CardinalCurve segment, int sectionIndex, bool atomic, string name, Converter<IGeometry1DPrimitive, IGeometry1DPrimitive> convert)
		{
			ArrayList sections = Sections(segment);
			if (sectionIndex < 0 || sectionIndex >= sections.Count)
				throw new ArgumentOutOfRangeException("sectionIndex");
			sections[sectionIndex] = convert((IGeometry1DPrimitive)sections[sectionIndex]);
			ReplaceSegment(element, segment, atomic, name, (IGeometry1DPrimitive[])sections.ToArray(typeof(IGeometry1DPrimitive)));
		}

		/// <summary>
		/// Converts one section of a cardinal curve segment of a polyspline to a line.
		/// </summary>
		public static void ConvertToLine(ElementPolyspline element, CardinalCurve segment, int sectionIndex, bool atomic)
		{
			ConvertSection(element, segment, sectionIndex, atomic, "Convert section to line", LineOf);
		}

		/// <summary>
		/// Converts one section of a cardinal curve segment of a polyspline to a circular arc.
		/// </summary>
		public static void ConvertToCircularArc(ElementPolyspline element, CardinalCurve segment, int sectionIndex, bool atomic)
		{
			ConvertSection(element, segment, sectionIndex, atomic, "Convert section to circular arc", CircularArcOf);
		}

		/// <summary>
		/// Converts one section of a cardinal curve segment of a polyspline to a Bezier curve.
		/// </summary>
		public static void ConvertToBezierCurve(ElementPolyspline element, CardinalCurve segment, int sectionIndex, bool atomic)
		{
			ConvertSection(element, segment, sectionIndex, atomic, "Convert section to Bezier curve", BezierOf);
		}

		/// <summary>
		/// Converts a segment of a polyspline to a Bezier curve.
		/// </summary>
		public static void ConvertToBezierCurve(ElementPolyspline element, IGeometry1DPrimitive segment, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Convert segment to Bezier curve", BezierOf(segment));
		}

		/// <summary>
		/// Converts a segment of a polyspline to a circular arc.
		/// </summary>
		public static void ConvertToCircularArc(ElementPolyspline element, IGeometry1DPrimitive segment, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Convert segment to circular arc", CircularArcOf(segment));
		}

		/// <summary>
		/// Converts a segment of a polyspline to a cardinal curve.
		/// </summary>
		public static void ConvertToCardinalCurve(ElementPolyspline element, IGeometry1DPrimitive segment, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Convert segment to cardinal curve", CardinalOf(segment));
		}

		#endregion

		#region Breaking

		private static void InsertPoint(PrimitiveElement element, int sectionIndex, Point2D point, bool atomic, string name)
		{
			Point2DCollection points = Points(element);
			if (sectionIndex < 0 || sectionIndex >= points.Count)
				throw new ArgumentOutOfRangeException("sectionIndex");
			Edit(element, atomic, name, delegate { points.Insert(sectionIndex + 1, point); });
		}

		/// <summary>
		/// Adds a point to a polyline, splitting the line at the index.
		/// </summary>
		public static void BreakLine(ElementLines element, int lineIndex, Point2D breakPoint, bool atomic)
		{
			InsertPoint(element, lineIndex, breakPoint, atomic, "Add point");
		}

		/// <summary>
		/// Adds a point to a polygon, splitting the side at the index.
		/// </summary>
		public static void BreakSide(ElementPolygon element, int sideIndex, Point2D breakPoint, bool atomic)
		{
			InsertPoint(element, sideIndex, breakPoint, atomic, "Add point");
		}

		/// <summary>
		/// Adds a point to a cardinal curve, splitting the section at the index.
		/// </summary>
		public static void BreakSection(PrimitiveElement element, int sectionIndex, Point2D breakPoint, bool atomic)
		{
			InsertPoint(element, sectionIndex, breakPoint, atomic, "Add point");
		}

		/// <summary>
		/// Splits a line segment of a polyspline into two at the point.
		/// </summary>
		public static void BreakLine(ElementPolyspline element, Line segment, Point2D breakPoint, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Add point", new Line(segment.StartPoint, breakPoint), new Line(breakPoint, segment.EndPoint));
		}

		/// <summary>
		/// Adds a point to a cardinal curve segment of a polyspline, splitting the section at the index.
		/// </summary>
		public static void BreakSection(ElementPolyspline element, CardinalCurve segment, int sectionIndex, Point2D breakPoint, bool atomic)
		{
			if (sectionIndex < 0 || sectionIndex >= segment.Count)
				throw new ArgumentOutOfRangeException("sectionIndex");
			Edit(element, atomic, "Add point", delegate { segment.Insert(sectionIndex + 1, breakPoint); });
		}

		/// <summary>
		/// Splits a Bezier curve at the point nearest to the break point (de Casteljau). The
		/// shared point goes to breakPoint; control points given apart from it are used as its
		/// handles, otherwise the split keeps the shape of the curve.
		/// </summary>
		private static BezierCurve[] Split(BezierCurve curve, Point2D breakPoint, Point2D controlPoint1, Point2D controlPoint2)
		{
			// The parameter of the point of the curve nearest to the break point, by sampling.
			double bestT = 0.5, bestDistance = double.MaxValue;
			for (int i = 1; i < 100; i++)
			{
				double t = i / 100.0;
				Point2D p = Lerp(Lerp(Lerp(curve.StartPoint, curve.ControlPoint1, t), Lerp(curve.ControlPoint1, curve.ControlPoint2, t), t),
					Lerp(Lerp(curve.ControlPoint1, curve.ControlPoint2, t), Lerp(curve.ControlPoint2, curve.EndPoint, t), t), t);
				double distance = new Line(p, breakPoint).Length.Millimeter;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					bestT = t;
				}
			}

			Point2D a = Lerp(curve.StartPoint, curve.ControlPoint1, bestT);
			Point2D b = Lerp(curve.ControlPoint1, curve.ControlPoint2, bestT);
			Point2D c = Lerp(curve.ControlPoint2, curve.EndPoint, bestT);
			Point2D ab = Lerp(a, b, bestT);
			Point2D bc = Lerp(b, c, bestT);
			if (controlPoint1 != breakPoint)
				ab = controlPoint1;
			if (controlPoint2 != breakPoint)
				bc = controlPoint2;
			return new BezierCurve[]
			{
				new BezierCurve(curve.StartPoint, breakPoint, a, ab),
				new BezierCurve(breakPoint, curve.EndPoint, bc, c)
			};
		}

		/// <summary>
		/// Splits a Bezier curve element into a chain of two Bezier curves sharing the break point.
		/// </summary>
		public static Element BreakCurve(ElementBezierCurve element, Point2D breakPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType sharedPointType, bool replaceOriginalElement)
		{
			BezierCurve[] parts = Split(element.InternalCurve, breakPoint, controlPoint1, controlPoint2);
			BezierCurves curves = new BezierCurves(parts[0]);
			curves.AddToTail(parts[1].EndPoint, parts[1].ControlPoint1, parts[1].ControlPoint2, sharedPointType);
			return Finish(element, new ElementBezierCurves(curves), replaceOriginalElement, "Add point");
		}

		/// <summary>
		/// Splits a curve element into a chain of two Bezier curves sharing the break point.
		/// </summary>
		public static Element BreakCurve(ElementCurve element, Point2D breakPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType sharedPointType, bool replaceOriginalElement)
		{
			BezierCurve[] parts = Split(element.InternalCurve.ToBezierCurve(), breakPoint, controlPoint1, controlPoint2);
			BezierCurves curves = new BezierCurves(parts[0]);
			curves.AddToTail(parts[1].EndPoint, parts[1].ControlPoint1, parts[1].ControlPoint2, sharedPointType);
			return Finish(element, new ElementBezierCurves(curves), replaceOriginalElement, "Add point");
		}

		/// <summary>
		/// Splits curve index of a Bezier chain into two at the break point, which becomes a
		/// shared point of the given type.
		/// </summary>
		public static void BreakCurve(ElementBezierCurves element, int curveIndex, Point2D breakPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType sharedPointType, bool atomic)
		{
			BezierCurves chain = element.InternalCurve;
			if (curveIndex < 0 || curveIndex >= chain.CurveCount)
				throw new ArgumentOutOfRangeException("curveIndex");

			BezierCurve[] parts = Split(chain.GetCurve(curveIndex), breakPoint, controlPoint1, controlPoint2);
			BezierCurves result = new BezierCurves(curveIndex == 0 ? parts[0] : chain.GetCurve(0));
			for (int i = 1; i <= chain.CurveCount; i++)
			{
				BezierCurve curve;
				BezierCurvesSharedPointType type;
				if (i <= curveIndex)
				{
					curve = i == curveIndex ? parts[0] : chain.GetCurve(i);
					type = chain.SharedPoints[i].Type;
				}
				else
				{
					curve = i == curveIndex + 1 ? parts[1] : chain.GetCurve(i - 1);
					type = i == curveIndex + 1 ? sharedPointType : chain.SharedPoints[i - 1].Type;
				}
				result.AddToTail(curve.EndPoint, curve.ControlPoint1, curve.ControlPoint2, type);
			}
			Edit(element, atomic, "Add point", delegate { chain.CopyFrom(result); });
		}

		/// <summary>
		/// Splits a Bezier curve segment of a polyspline into two at the break point.
		/// </summary>
		public static void BreakCurve(ElementPolyspline element, BezierCurve segment, Point2D breakPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType sharedPointType, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Add point", Split(segment, breakPoint, controlPoint1, controlPoint2));
		}

		/// <summary>
		/// Splits a curve segment of a polyspline into two Bezier curves at the break point.
		/// </summary>
		public static void BreakCurve(ElementPolyspline element, Curve segment, Point2D breakPoint, Point2D controlPoint1, Point2D controlPoint2, BezierCurvesSharedPointType sharedPointType, bool atomic)
		{
			ReplaceSegment(element, segment, atomic, "Add point", Split(segment.ToBezierCurve(), breakPoint, controlPoint1, controlPoint2));
		}

		#endregion

		#region Deleting

		/// <summary>
		/// Removes a point of a polyline, polygon or cardinal curve; the element keeps at least
		/// the points its editor needs.
		/// </summary>
		public static void DeletePoint(PrimitiveElement element, int pointIndex, bool atomic)
		{
			Point2DCollection points = Points(element);
			if (pointIndex < 0 || pointIndex >= points.Count)
				throw new ArgumentOutOfRangeException("pointIndex");
			if (points.Count <= Math.Max(points.MinNumberOfPointsInEditor, 2))
				throw new InvalidOperationException("The element has no point to spare");
			Edit(element, atomic, "Delete point", delegate { points.RemoveAt(pointIndex); });
		}

		/// <summary>
		/// Removes a point of a cardinal curve segment of a polyspline.
		/// </summary>
		public static void DeletePoint(ElementPolyspline element, CardinalCurve segment, int pointIndex, bool atomic)
		{
			if (pointIndex < 0 || pointIndex >= segment.Count)
				throw new ArgumentOutOfRangeException("pointIndex");
			if (segment.Count <= 2)
				throw new InvalidOperationException("The segment has no point to spare");
			Edit(element, atomic, "Delete point", delegate { segment.RemoveAt(pointIndex); });
		}

		/// <summary>
		/// Removes a section of a point based element. An open figure loses the end point of a
		/// first or last section, and is split in two at an inner one (the second part is added
		/// beside it); a closed figure is opened at the section.
		/// </summary>
		private static void DeleteSection(PrimitiveElement element, int sectionIndex, bool atomic, string name, Converter<Point2D[], PrimitiveElement> build)
		{
			Point2DCollection points = Points(element);
			bool closed = IsClosed(element.InternalGeometry);
			int sections = closed ? points.Count : points.Count - 1;
			if (sectionIndex < 0 || sectionIndex >= sections)
				throw new ArgumentOutOfRangeException("sectionIndex");

			Point2D[] all = points.ToArray();
			if (closed)
			{
				// The open figure runs from the end of the section round to its start.
				Point2D[] open = new Point2D[all.Length];
				for (int i = 0; i < all.Length; i++)
					open[i] = all[(sectionIndex + 1 + i) % all.Length];
				Finish(element, build(open), atomic, name);
				return;
			}

			if (sections == 1)
				throw new InvalidOperationException("The only section of the element cannot be deleted");

			if (sectionIndex == 0 || sectionIndex == sections - 1)
			{
				Edit(element, atomic, name, delegate { points.RemoveAt(sectionIndex == 0 ? 0 : points.Count - 1); });
				return;
			}

			Point2D[] rest = new Point2D[all.Length - sectionIndex - 1];
			Array.Copy(all, sectionIndex + 1, rest, 0, rest.Length);
			Edit(element, atomic, name, delegate
			{
				PrimitiveElement second = build(rest);
				CopyData(element, second);
				while (points.Count > sectionIndex + 1)
					points.RemoveAt(points.Count - 1);
				AddBeside(element, second);
			});
		}

		/// <summary>
		/// Removes a line of a polyline.
		/// </summary>
		public static void DeleteLine(ElementLines element, int lineIndex, bool atomic)
		{
			DeleteSection(element, lineIndex, atomic, "Delete line", delegate(Point2D[] points) { return new ElementLines(new Lines(points, 0)); });
		}

		/// <summary>
		/// Removes a side of a polygon, which becomes a polyline.
		/// </summary>
		public static void DeleteSide(ElementPolygon element, int sideIndex, bool atomic)
		{
			DeleteSection(element, sideIndex, atomic, "Delete side", delegate(Point2D[] points) { return new ElementLines(new Lines(points, 0)); });
		}

		/// <summary>
		/// Removes a section of a cardinal curve.
		/// </summary>
		public static void DeleteSection(ElementCardinalCurve element, int sectionIndex, bool atomic)
		{
			float tension = element.InternalCurve.Tension;
			DeleteSection(element, sectionIndex, atomic, "Delete section", delegate(Point2D[] points) { return new ElementCardinalCurve(new CardinalCurve(points, 0, tension)); });
		}

		/// <summary>
		/// Removes a section of a closed cardinal curve, which becomes an open one.
		/// </summary>
		public static void DeleteSection(ElementClosedCardinalCurve element, int sectionIndex, bool atomic)
		{
			float tension = element.InternalCurve.Tension;
			DeleteSection(element, sectionIndex, atomic, "Delete section", delegate(Point2D[] points) { return new ElementCardinalCurve(new CardinalCurve(points, 0, tension)); });
		}

		/// <summary>
		/// Removes an element of a polyspline. A closed polyspline is opened there; an open one
		/// loses a first or last element and is split in two at an inner one.
		/// </summary>
		public static void DeleteSection(ElementPolyspline element, int elementIndex, bool atomic)
		{
			Polyspline polyspline = element.InternalPolyspline;
			int count = polyspline.Elements.Count;
			if (elementIndex < 0 || elementIndex >= count)
				throw new ArgumentOutOfRangeException("elementIndex");
			if (count == 1)
				throw new InvalidOperationException("The only element of the polyspline cannot be deleted");

			Edit(element, atomic, "Delete segment", delegate
			{
				if (polyspline.Closed)
				{
					// The elements after the deleted one come first, so the open figure runs round
					// from there.
					Polyspline open = new Polyspline();
					for (int i = 1; i < count; i++)
						open.AddToTail(polyspline.Elements[(elementIndex + i) % count]);
					polyspline.CopyFrom(open);
				}
				else if (elementIndex == 0 || elementIndex == count - 1)
				{
					polyspline.RemoveAt(elementIndex);
				}
				else
				{
					Polyspline rest = new Polyspline();
					for (int i = elementIndex + 1; i < count; i++)
						rest.AddToTail((IGeometry1DPrimitive)polyspline.Elements[i].Clone());
					for (int i = count - 1; i >= elementIndex; i--)
						polyspline.RemoveAt(i);
					ElementPolyspline second = new ElementPolyspline(rest);
					CopyData(element, second);
					AddBeside(element, second);
				}
			});
		}

		/// <summary>
		/// Removes a curve of a Bezier chain: a first or last curve goes, an inner one splits the
		/// chain in two (the second part is added beside it).
		/// </summary>
		public static void DeleteCurve(ElementBezierCurves element, int curveIndex, bool atomic)
		{
			BezierCurves chain = element.InternalCurve;
			int count = chain.CurveCount;
			if (curveIndex < 0 || curveIndex >= count)
				throw new ArgumentOutOfRangeException("curveIndex");
			if (count == 1)
				throw new InvalidOperationException("The only curve of the element cannot be deleted");

			int first = curveIndex == 0 ? 1 : 0;
			int last = curveIndex == count - 1 ? count - 2 : (curveIndex == 0 ? count - 1 : curveIndex - 1);
			BezierCurves kept = Chain(chain, first, last);
			Edit(element, atomic, "Delete curve", delegate
			{
				if (curveIndex != 0 && curveIndex != count - 1)
				{
					ElementBezierCurves second = new ElementBezierCurves(Chain(chain, curveIndex + 1, count - 1));
					CopyData(element, second);
					AddBeside(element, second);
				}
				chain.CopyFrom(kept);
			});
		}

		/// <summary>
		/// The curves first to last of a chain as a chain of their own.
		/// </summary>
		private static BezierCurves Chain(BezierCurves chain, int first, int last)
		{
			BezierCurves result = new BezierCurves(chain.GetCurve(first));
			for (int i = first + 1; i <= last; i++)
			{
				BezierCurve curve = chain.GetCurve(i);
				result.AddToTail(curve.EndPoint, curve.ControlPoint1, curve.ControlPoint2, chain.SharedPoints[i].Type);
			}
			return result;
		}

		#endregion
	}
}
