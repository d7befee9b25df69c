using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Ellipse Tool class: drawn like a rectangle, it inserts the ellipse inside the dragged box.
    /// </summary>
    [Description("Ellipse Tool class")]
    public class EllipseTool : RectangleTool
    {
        /// <summary>
        /// Creates the ellipse bounded by the given rectangle.
        /// </summary>
        [Description("Creates the ellipse bounded by the given rectangle.")]
        protected override Element CreateElement(Rectangle2D rct)
        {
            return new ElementEllipse(rct);
        }

        /// <summary>
        /// The flag that the drag starts at the centre (the host's ellipse bounding method is
        /// CenterRadii).
        /// </summary>
        protected override bool FromCenter
        {
            get { return Owner.EllipseBounding == EllipseBoundingMethods.CenterRadii; }
        }

        /// <summary>
        /// Draws the interactive drawing onto a graphics object.
        /// </summary>
        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(System.Drawing.Graphics graphics)
        {
            if (Drawing)
            {
                graphics.DrawEllipse(System.Drawing.Pens.Black, DragRectangle);
            }
        }
    }
}
