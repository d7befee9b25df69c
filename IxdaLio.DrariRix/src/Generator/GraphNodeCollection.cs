using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// An ordered collection of graph nodes. A collection that owns its nodes (a Graph) makes itself
	/// the graph of each node added; other collections (layers, node lists) only refer to nodes.
	/// </summary>
	public class GraphNodeCollection : CollectionBase
	{
		private bool ownsNodes;

		public GraphNodeCollection(bool ownsNodes)
		{
			this.ownsNodes = ownsNodes;
		}

		public GraphNode this[int index]
		{
			get { return (GraphNode)List[index]; }
		}

		public int Add(GraphNode node)
		{
			return List.Add(node);
		}

		public void AddRange(GraphNodeCollection nodes)
		{
			foreach (GraphNode node in nodes)
				List.Add(node);
		}

		public bool Contains(GraphNode node)
		{
			return List.Contains(node);
		}

		public int IndexOf(GraphNode node)
		{
			return List.IndexOf(node);
		}

		public void Insert(int index, GraphNode node)
		{
			List.Insert(index, node);
		}

		public void Remove(GraphNode node)
		{
			List.Remove(node);
		}

		/// <summary>
		/// Whether this collection is the graph of its nodes.
		/// </summary>
		protected bool OwnsNodes
		{
			get { return ownsNodes; }
		}
	}
}
