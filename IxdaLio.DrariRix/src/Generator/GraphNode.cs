using System.Threading;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A node of a graph: a diagram element (or none, for a helper node added by a layout) with
	/// its incoming and outgoing connections. Copies of a node in cloned or extracted graphs keep
	/// its ID.
	/// </summary>
	public class GraphNode
	{
		private static long lastId;

		private long id;
		private Element element;
		private Graph graph;
		private GraphNodeCollection outgoingConnections = new GraphNodeCollection(false);
		private GraphNodeCollection incomingConnections = new GraphNodeCollection(false);

		public GraphNode(Element element) : this(Interlocked.Increment(ref lastId), element)
		{
		}

		internal GraphNode(long id, Element element)
		{
			this.id = id;
			this.element = element;
		}

		/// <summary>
		/// The identifier of the node, shared by its copies.
		/// </summary>
		public long ID
		{
			get { return id; }
		}

		/// <summary>
		/// The diagram element of the node, or null.
		/// </summary>
		public Element Element
		{
			get { return element; }
		}

		/// <summary>
		/// The graph that holds the node.
		/// </summary>
		public Graph Graph
		{
			get { return graph; }
		}

		/// <summary>
		/// The nodes this node has an edge to.
		/// </summary>
		public GraphNodeCollection OutgoingConnections
		{
			get { return outgoingConnections; }
		}

		/// <summary>
		/// The nodes that have an edge to this node.
		/// </summary>
		public GraphNodeCollection IncomingConnections
		{
			get { return incomingConnections; }
		}

		/// <summary>
		/// The number of edges at the node.
		/// </summary>
		public int Degree
		{
			get { return outgoingConnections.Count + incomingConnections.Count; }
		}

		internal void SetGraph(Graph graph)
		{
			this.graph = graph;
		}
	}
}
