using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A list of graphs, usually the connected graphs of a diagram.
	/// </summary>
	public class GraphCollection : CollectionBase
	{
		public Graph this[int index]
		{
			get { return (Graph)List[index]; }
		}

		public int Add(Graph graph)
		{
			return List.Add(graph);
		}

		public void AddRange(GraphCollection graphs)
		{
			foreach (Graph graph in graphs)
				List.Add(graph);
		}
	}
}
