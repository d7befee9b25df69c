using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// The layers of a layered graph, from the first layer to the last.
	/// </summary>
	public class GraphLayerCollection : CollectionBase
	{
		public GraphLayer this[int index]
		{
			get { return (GraphLayer)List[index]; }
		}

		public int Add(GraphLayer layer)
		{
			return List.Add(layer);
		}

		public void AddRange(GraphLayerCollection layers)
		{
			foreach (GraphLayer layer in layers)
				List.Add(layer);
		}

		public bool Contains(GraphLayer layer)
		{
			return List.Contains(layer);
		}

		public int IndexOf(GraphLayer layer)
		{
			return List.IndexOf(layer);
		}

		public void Insert(int index, GraphLayer layer)
		{
			List.Insert(index, layer);
		}

		public void Remove(GraphLayer layer)
		{
			List.Remove(layer);
		}
	}
}
