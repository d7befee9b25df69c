/*
 * Supplies the default primary properties for a new Bezier curves element, built from the dialog's
 * bounding rectangle, and turns the edited properties back into an element.
 */
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Dialog for adding a Bezier curves element.
    /// </summary>
    internal class AddElementBezierCurvesDialog : AddPrimitiveElementDialog
    {
        public AddElementBezierCurvesDialog(ContainerElementCollection collection) : base(collection) { }

        protected internal override ElementPrimaryProperties GetPrimaryProperties()
        {
            ElementPrimaryProperties properties = new ElementPrimaryProperties();
            Rectangle2D bounds = GenerateBoundingRectangle();

            // The curve runs from the top-left corner to the bottom-right corner, and each control
            // point sits a quarter of the way in from a corner. For example, with Left 0, Top 0,
            // Right 100, Bottom 80, Width 100 and Height 80, the points are start (0,0), end
            // (100,80), first control (25,60) and second control (75,20).
            Point2D start = new Point2D((IMeasurementUnit)bounds.Left, (IMeasurementUnit)bounds.Top);
            Point2D end = new Point2D((IMeasurementUnit)bounds.Right, (IMeasurementUnit)bounds.Bottom);
            Point2D firstControl = new Point2D((IMeasurementUnit)(bounds.Left + bounds.Width / 4d), (IMeasurementUnit)(bounds.Bottom - bounds.Height / 4d));
            Point2D secondControl = new Point2D((IMeasurementUnit)(bounds.Right - bounds.Width / 4d), (IMeasurementUnit)(bounds.Top + bounds.Height / 4d));

            properties["BezierCurves", typeof(BezierCurves)] = new BezierCurves(new BezierCurve(start, end, firstControl, secondControl));
            return properties;
        }

        protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
        {
            BezierCurves curves = (BezierCurves)primaryProperties["BezierCurves", typeof(BezierCurves)];
            // With no curves there is nothing to build, so null is returned.
            if (curves.CurveCount > 0)
            {
                // The element is created from the first curve, then its InternalCurve is replaced
                // by the whole edited set.
                ElementBezierCurves element = new ElementBezierCurves(curves.GetCurve(0));
                element.InternalCurve = curves;
                return element;
            }
            return null;
        }
    }
}
