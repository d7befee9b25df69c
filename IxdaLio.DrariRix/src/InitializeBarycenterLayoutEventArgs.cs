using System;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Contains arguments used in raising the InitializeBarycenterLayout event.
	/// </summary>
	public class InitializeBarycenterLayoutEventArgs : EventArgs
	{
		#region Internal data
		/// <summary>
		/// The fixed nodes.
		/// </summary>
		public readonly GraphNodeCollection FixedNodes;

		/// <summary>
		/// The graph.
		/// </summary>
		public readonly Graph Graph;

		/// <summary>
		/// The area calculated for the layout.
		/// </summary>
		public Rectangle2D LayoutArea;

		#endregion	// Internal data

		/// <summary>
		/// This is kept private so outside code cannot build event args with a null graph or null
		/// fixed-node set.
		/// </summary>
		private InitializeBarycenterLayoutEventArgs()
		{
			Graph = null;
			FixedNodes = null;
			LayoutArea = Rectangle2D.Empty;
		}

		/// <summary>
		/// Initializes a new instance of InitializeBarycenterLayoutEventArgs.
		/// </summary>
		/// <param name="graph">The graph.</param>
		/// <param name="fixedNodes">The fixed nodes.</param>
		/// <param name="layoutArea">The layout bounding volume.</param>
		/// <exception cref="ArgumentNullException"><paramref name="graph"/> is a null reference.  -or- <paramref name="fixedNodes"/> is a null reference.</exception>
		public InitializeBarycenterLayoutEventArgs(Graph graph, GraphNodeCollection fixedNodes, Rectangle2D layoutArea)
		{
			// Graph and FixedNodes are readonly, so these checks are the only place their non-null
			// rule is enforced.
			if (graph == null)
				throw new ArgumentNullException("graph");
			if (fixedNodes == null)
				throw new ArgumentNullException("fixedNodes");

			this.Graph = graph;
			this.FixedNodes = fixedNodes;
			// LayoutArea is not validated, so any rectangle, including Rectangle2D.Empty, is
			// accepted. It is a public mutable field, so event handlers can replace it.
			this.LayoutArea = layoutArea;
		}
	}
}
