/*
 * Supplies the add-element dialog for cardinal-curve connectors. GetPrimaryProperties seeds a
 * default three-point curve inside a generated rectangle, and SetPrimaryProperties reads it back
 * by the same key and type to build the connector, so both keys must stay identical.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	internal class AddConnectorCardinalCurveDialog : AddPrimitiveElementDialog
	{
		public AddConnectorCardinalCurveDialog(ContainerElementCollection collection) : base(collection)
		{
		}

		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
			// The curve is stored under "CardinalCurve", the one name passed
			// here.
			ElementPrimaryProperties 	properties = new ElementPrimaryProperties("CardinalCurve");

			// Points run from the top-left corner, through a point a quarter in from the left and
			// a quarter up from the bottom, to the bottom-right corner. With Left 0, Top 0, Right
			// 100 and Bottom 80, that gives (0,0), (25,60) and (100,80).
			Rectangle2D boundingRectangle = GenerateBoundingRectangle();
			CardinalCurve 			cardinalCurve 			= new CardinalCurve();
			cardinalCurve.Add(new Point2D(boundingRectangle.Left, 																boundingRectangle.Top));
			cardinalCurve.Add(new Point2D(boundingRectangle.Left + boundingRectangle.Width / 4, 					boundingRectangle.Bottom - boundingRectangle.Height / 4));
			cardinalCurve.Add(new Point2D(boundingRectangle.Right, 																boundingRectangle.Bottom));

			properties["CardinalCurve", typeof(CardinalCurve)] = cardinalCurve;

			return properties;
		}

		protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
		{
			CardinalCurve 			cardinalCurve = (CardinalCurve)primaryProperties["CardinalCurve", typeof(CardinalCurve)];
			ConnectorCardinalCurve  element = new ConnectorCardinalCurve();
			element.InternalCurve = cardinalCurve;

			return element;
		}
	}
}
