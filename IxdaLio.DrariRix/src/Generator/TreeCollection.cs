using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A list of trees.
	/// </summary>
	public class TreeCollection : CollectionBase
	{
		public Tree this[int index]
		{
			get { return (Tree)List[index]; }
		}

		public int Add(Tree tree)
		{
			return List.Add(tree);
		}
	}
}
