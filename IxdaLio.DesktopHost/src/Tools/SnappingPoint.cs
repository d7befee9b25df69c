/*
 * Holds a fixed point that a tool can snap to, its snapping options and, when asked for, ruler
 * hints built from its X and Y coordinates.
 */
using System.Windows.Forms;

namespace IxdaLio.DesktopHost.Tools
{
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.DesktopHost.Functionality;
    using IxdaLio.DesktopHost.Modifiers;
    using IxdaLio.ToolboxCore;

    class SnappingPoint
    {
        public readonly RulerHint HorizontalRulerHint;
        public readonly Point2D Location;
        public readonly SnappingOptions SnappingOptions;
        public readonly RulerHint VerticalRulerHint;

        public SnappingPoint(Point2D location, SnappingOptions snappingOptions, bool hasRulerHint)
        {
            this.Location = location;
            this.SnappingOptions = snappingOptions;
            // The horizontal hint takes the X coordinate and the vertical hint the Y coordinate;
            // without hints both fields are null, so readers have to check before using them.
            if (hasRulerHint)
            {
                this.HorizontalRulerHint = new RulerHint(location.X);
                this.VerticalRulerHint = new RulerHint(location.Y);
            }
            else
            {
                this.HorizontalRulerHint = null;
                this.VerticalRulerHint = null;
            }
        }
    }
}
