using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A node of a tree: a diagram element with its parent and children. It keeps the ID of the
	/// graph node it was made from.
	/// </summary>
	public class TreeNode
	{
		private long id;
		private Element element;
		private Tree tree;
		private TreeNode parent;
		private TreeNodeCollection children = new TreeNodeCollection();
		private CustomPropertyBag customProperties;

		internal TreeNode(long id, Element element)
		{
			this.id = id;
			this.element = element;
		}

		public long ID
		{
			get { return id; }
		}

		public Element Element
		{
			get { return element; }
		}

		public Tree Tree
		{
			get { return tree; }
		}

		public TreeNode Parent
		{
			get { return parent; }
		}

		public TreeNodeCollection Children
		{
			get { return children; }
		}

		/// <summary>
		/// Layout settings of this node (such as ParentAlignment and ChildrenArrangement) that win
		/// over the extended properties of its element.
		/// </summary>
		public CustomPropertyBag CustomProperties
		{
			get
			{
				if (customProperties == null)
					customProperties = new CustomPropertyBag();
				return customProperties;
			}
		}

		/// <summary>
		/// Whether node lies in the subtree below this node.
		/// </summary>
		public bool IsDescendant(TreeNode node)
		{
			for (TreeNode ancestor = node != null ? node.Parent : null; ancestor != null; ancestor = ancestor.Parent)
			{
				if (ancestor == this)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The nodes of the subtree below this node, depth first.
		/// </summary>
		public TreeNodeCollection GetDescendants()
		{
			TreeNodeCollection descendants = new TreeNodeCollection();
			CollectDescendants(this, descendants);
			return descendants;
		}

		private static void CollectDescendants(TreeNode node, TreeNodeCollection descendants)
		{
			foreach (TreeNode child in node.Children)
			{
				descendants.Add(child);
				CollectDescendants(child, descendants);
			}
		}

		internal void SetTree(Tree tree, TreeNode parent)
		{
			this.tree = tree;
			this.parent = parent;
		}
	}
}
