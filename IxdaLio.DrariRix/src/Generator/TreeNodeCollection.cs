using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// An ordered list of tree nodes.
	/// </summary>
	public class TreeNodeCollection : CollectionBase
	{
		public TreeNode this[int index]
		{
			get { return (TreeNode)List[index]; }
		}

		public int Add(TreeNode node)
		{
			return List.Add(node);
		}

		public int IndexOf(TreeNode node)
		{
			return List.IndexOf(node);
		}
	}
}
