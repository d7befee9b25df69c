/*
 * Supplies a default three-point cardinal curve for a new element, built from the dialog's
 * bounding rectangle, and builds the element back from the edited curve.
 */
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Dialog for adding a cardinal curve element.
    /// </summary>
    internal class AddElementCardinalCurveDialog : AddPrimitiveElementDialog
    {
        public AddElementCardinalCurveDialog(ContainerElementCollection collection) : base(collection) { }

        protected internal override ElementPrimaryProperties GetPrimaryProperties()
        {
            ElementPrimaryProperties properties = new ElementPrimaryProperties();
            Rectangle2D bounds = GenerateBoundingRectangle();

            CardinalCurve curve = new CardinalCurve();
            // For example, with Left 0, Top 0, Right 100, Bottom 80, Width 100 and Height 80, the
            // curve points are (0,0), (25,60) and (100,80).
            curve.Add(new Point2D((IMeasurementUnit)bounds.Left, (IMeasurementUnit)bounds.Top));
            curve.Add(new Point2D((IMeasurementUnit)(bounds.Left + bounds.Width / 4d), (IMeasurementUnit)(bounds.Bottom - bounds.Height / 4d)));
            curve.Add(new Point2D((IMeasurementUnit)bounds.Right, (IMeasurementUnit)bounds.Bottom));

            properties["CardinalCurve", typeof(CardinalCurve)] = curve;
            return properties;
        }

        protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
        {
            CardinalCurve curve = (CardinalCurve)primaryProperties["CardinalCurve", typeof(CardinalCurve)];
            // The element is created empty, then takes the edited curve object as its
            // InternalCurve.
            ElementCardinalCurve element = new ElementCardinalCurve();
            element.InternalCurve = curve;
            return element;
        }
    }
}
