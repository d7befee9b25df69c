using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Circular Arc Tool class: drawn like a curve (a line, then a point to bend it through), it
    /// inserts the circular arc through the start, the bend point and the end.
    /// </summary>
    [Description("Circular Arc Tool class")]
    public class CircularArcTool : CurveTool
    {
        /// <summary>
        /// Creates the circular arc through the three points.
        /// </summary>
        [Description("Creates the circular arc through the three points.")]
        protected override Element CreateElement(Point2D startPoint, Point2D endPoint, Point2D middlePoint)
        {
            return new ElementCircularArc(startPoint, endPoint, middlePoint);
        }
    }
}
