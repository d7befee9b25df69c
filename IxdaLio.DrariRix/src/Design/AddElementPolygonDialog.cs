/*
 * Supplies the add-element dialog for polygons. It seeds a default three-point polygon under the
 * key "Polygon" and builds an ElementPolygon from the value read back under that same key and
 * type.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	internal class AddElementPolygonDialog : AddPrimitiveElementDialog
	{
		public AddElementPolygonDialog(ContainerElementCollection collection) : base(collection)
		{
		}

		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
			ElementPrimaryProperties properties = new ElementPrimaryProperties();

			// The vertices follow the same layout as the connector curve dialog, forming a
			// triangle: top-left, then a quarter in from the left and a quarter up from the
			// bottom, then bottom-right.
			Rectangle2D boundingRectangle = GenerateBoundingRectangle();
			Polygon 			polygon 			= new Polygon();
			polygon.Add(new Point2D(boundingRectangle.Left, 															boundingRectangle.Top));
			polygon.Add(new Point2D(boundingRectangle.Left + boundingRectangle.Width / 4, 				boundingRectangle.Bottom - boundingRectangle.Height / 4));
			polygon.Add(new Point2D(boundingRectangle.Right, 															boundingRectangle.Bottom));

			properties["Polygon", typeof(Polygon)] = polygon;

			return properties;
		}

		protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
		{
			Polygon 			polygon = (Polygon)primaryProperties["Polygon", typeof(Polygon)];

			ElementPolygon  element = new ElementPolygon();
			element.InternalPolygon = polygon;

			return element;
		}
	}
}
