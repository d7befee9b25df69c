using System.Diagnostics.CodeAnalysis;
using IxdaLio.DrariRix.Geometry2D;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Custom event argument class used in all events dispatched by <see cref="IxdaLio.DrariRix.Design.Diagram"/> object
	/// about drag and drop operations.
	/// </summary>
	/// <remarks>
	/// Overrides <see cref="System.Windows.Forms.DragEventArgs"/> class and adds a new public member, 
	/// <see cref="IxdaLio.DrariRix.DiagramDragEventArgs.DiagramPoint"/>, which can be used by the event subscribers 
	/// to obtain a point in the diagram's client area the event was raised at.
	/// </remarks>
	public class DiagramDragEventArgs : DragEventArgs
	{
		/// <summary>
		/// A point in the diagram's client area coverted to diagram coordinates.
		/// </summary>
		public readonly Point2D DiagramPoint;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="e">Instance of a DragEventArgs type.</param>
		/// <param name="diagramPoint">The diagram point the event was raised at.</param>
		public DiagramDragEventArgs(DragEventArgs e, Point2D diagramPoint): base(e.Data, e.KeyState, e.X, e.Y, e.AllowedEffect, e.Effect) 
		{
			// The base constructor copies data, key state, screen coordinates and effects from e;
			// only the diagram point is added here.
			this.DiagramPoint = diagramPoint;
		}
	}
}
