using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Connector Tool class: drawn like a line, it inserts a routing connector whose ends glue to
    /// the elements they are dropped on.
    /// </summary>
    [Description("Connector Tool class")]
    public class ConnectorTool : LineTool
    {
        /// <summary>
        /// Creates the routing connector between the two points.
        /// </summary>
        [Description("Creates the routing connector between the two points.")]
        protected override Element CreateElement(Point2D startpt, Point2D endpt)
        {
            return new RoutingConnector(startpt, endpt);
        }
    }
}
