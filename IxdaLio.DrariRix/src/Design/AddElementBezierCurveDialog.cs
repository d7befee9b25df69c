/*
 * Supplies the starting properties for a new Bezier curve element and builds the element from the
 * edited values. Start, end and two control points are placed within the generated bounding
 * rectangle.
 */
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	internal class AddElementBezierCurveDialog : AddPrimitiveElementDialog
	{
		public AddElementBezierCurveDialog(ContainerElementCollection collection) : base(collection)
		{
		}

		protected internal override AddPrimitiveElementDialog.ElementPrimaryProperties GetPrimaryProperties()
		{
			AddPrimitiveElementDialog.ElementPrimaryProperties primaryProperties = new AddPrimitiveElementDialog.ElementPrimaryProperties("StartPoint", "EndPoint", "ControlPoint1", "ControlPoint2");
			Rectangle2D rect = GenerateBoundingRectangle();
			primaryProperties["StartPoint", typeof(Point2D)] = new Point2D(rect.Left, rect.Top);
			primaryProperties["EndPoint", typeof(Point2D)] = new Point2D(rect.Right, rect.Bottom);
			// For a rectangle with Left 0, Top 0, Width 100 and Height 80, the points are start
			// (0,0), end (100,80), ControlPoint1 (25,60) and ControlPoint2 (75,20).
			primaryProperties["ControlPoint1", typeof(Point2D)] = new Point2D(rect.Left + rect.Width / 4d, rect.Bottom - rect.Height / 4d);
			primaryProperties["ControlPoint2", typeof(Point2D)] = new Point2D(rect.Right - rect.Width / 4d, rect.Top + rect.Height / 4d);
			return primaryProperties;
		}

		protected internal override Element SetPrimaryProperties(AddPrimitiveElementDialog.ElementPrimaryProperties primaryProperties)
		{
			// The keys must match the names used in GetPrimaryProperties; each value is cast back
			// to Point2D.
			Point2D startPoint = (Point2D)primaryProperties["StartPoint", typeof(Point2D)];
			Point2D endPoint = (Point2D)primaryProperties["EndPoint", typeof(Point2D)];
			Point2D controlPoint1 = (Point2D)primaryProperties["ControlPoint1", typeof(Point2D)];
			Point2D controlPoint2 = (Point2D)primaryProperties["ControlPoint2", typeof(Point2D)];
			return new ElementBezierCurve(startPoint, endPoint, controlPoint1, controlPoint2);
		}
	}
}
