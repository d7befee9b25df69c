/*
 * Copies a Windows Forms mouse event's button, click count, pixel position and wheel delta, and
 * adds a caller-supplied Point2D beside them.
 */
using System.Windows.Forms;

using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix {
    /// <summary>
    /// Summary description for DiagramMouseEventArgs.
    /// </summary>
    public class DiagramMouseEventArgs : MouseEventArgs {
        public readonly Point2D DiagramPoint;

        public DiagramMouseEventArgs( MouseEventArgs e, Point2D diagramPoint ) : base ( e.Button, e.Clicks, e.X, e.Y, e.Delta ) {
            this.DiagramPoint = diagramPoint;
        }
    }
}
