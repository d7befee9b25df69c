using System.ComponentModel;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Rectangle Bounding Methods enumeration
    /// </summary>
    [Description("Rectangle Bounding Methods enumeration")]
    public enum RectangleBoundingMethods : int
    {
        /// <summary>
        /// Use a bounding box.
        /// </summary>
        BoundingBox = 0,
        /// <summary>
        /// Use center point and corner point.
        /// </summary>
        CenterCorner
    }
}
