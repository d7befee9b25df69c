using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A list of graph edges.
	/// </summary>
	public class GraphEdgeCollection : CollectionBase
	{
		public GraphEdge this[int index]
		{
			get { return (GraphEdge)List[index]; }
		}

		public int Add(GraphEdge edge)
		{
			return List.Add(edge);
		}
	}
}
