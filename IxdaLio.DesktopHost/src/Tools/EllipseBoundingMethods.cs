using System.ComponentModel;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Ellipse Bounding Methods enumeration
    /// </summary>
    [Description("Ellipse Bounding Methods enumeration")]
    public enum EllipseBoundingMethods : int
    {
        /// <summary>
        /// Use a bounding box.
        /// </summary>
        BoundingBox = 0,
        /// <summary>
        /// Use center and radii.
        /// </summary>
        CenterRadii
    }
}
