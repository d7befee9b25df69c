/*
 * Supplies the default start and end points offered when a routing connector is added, and builds
 * the connector from the edited values.
 */
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Summary description for AddRoutingConnectorDialog.
	/// </summary>
	internal class AddRoutingConnectorDialog : AddPrimitiveElementDialog
	{		
			
		public AddRoutingConnectorDialog(ContainerElementCollection collection) : base(collection)
		{		
		}

		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
			ElementPrimaryProperties pp = new ElementPrimaryProperties(new string[]{"StartPoint", "EndPoint"});		

			IxdaLio.DrariRix.Geometry2D.Rectangle2D r = this.GenerateBoundingRectangle();

			// StartPoint takes the rectangle's top-left corner and EndPoint its bottom-right, so
			// the default connector runs diagonally across the generated area.
			pp["StartPoint", typeof(Point2D)] = new Point2D(r.Left, r.Top);			
			pp["EndPoint", typeof(Point2D)] = new Point2D(r.Right, r.Bottom);

			return pp;
		}

		protected internal override IxdaLio.DrariRix.Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
		{			
			// Both points are read back under the names and types GetPrimaryProperties registered;
			// the start point is passed first to the RoutingConnector constructor.
			Point2D startPoint = (Point2D)primaryProperties["StartPoint", typeof(Point2D)];						
			
			return new RoutingConnector(startPoint, (Point2D)primaryProperties["EndPoint", typeof(Point2D)]);
		}		
	}
}
