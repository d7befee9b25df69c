namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A directed edge between two graph nodes: a connector of the diagram (or none, for a helper
	/// edge added by a layout).
	/// </summary>
	public class GraphEdge
	{
		private GraphNode source;
		private GraphNode target;
		private Element element;

		public GraphEdge(GraphNode source, GraphNode target, Element element)
		{
			this.source = source;
			this.target = target;
			this.element = element;
		}

		/// <summary>
		/// The identifier of the edge, made from the IDs of its nodes.
		/// </summary>
		public double ID
		{
			get { return Graph.GetEdgeID(source, target); }
		}

		/// <summary>
		/// The connector of the edge, or null.
		/// </summary>
		public Element Element
		{
			get { return element; }
		}

		public GraphNode Source
		{
			get { return source; }
		}

		public GraphNode Target
		{
			get { return target; }
		}

		/// <summary>
		/// Turns the edge around.
		/// </summary>
		internal void Reverse()
		{
			GraphNode node = source;
			source = target;
			target = node;
		}
	}
}
