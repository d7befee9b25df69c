using System;
using System.Collections;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A tree of diagram elements: each node but the root has one parent, reached through the
	/// edge (connector) between them.
	/// </summary>
	public class Tree : IDisposable
	{
		private TreeNode root;
		private TreeNodeCollection nodes = new TreeNodeCollection();
		private Hashtable parentEdges = new Hashtable();

		/// <summary>
		/// The trees that cover the elements of the container: each connected part of its graph is
		/// walked depth-first from the node with the fewest incoming connections, and again from
		/// the rest until every node is in a tree.
		/// </summary>
		public static TreeCollection FromDiagram(IElementContainer container, bool deep)
		{
			return FromGraph(Graph.FromDiagram(container, deep));
		}

		/// <summary>
		/// Like FromDiagram, with connectors read from their End to their Start plug point.
		/// </summary>
		public static TreeCollection FromDiagramReversed(IElementContainer container, bool deep)
		{
			return FromGraph(Graph.FromDiagramReversed(container, deep));
		}

		private static TreeCollection FromGraph(Graph entireGraph)
		{
			TreeCollection trees = new TreeCollection();
			using (entireGraph)
			{
				foreach (Graph graph in entireGraph.ExtractConnectedGraphs())
				{
					while (graph.Count > 0)
					{
						GraphNode root = graph[0];
						foreach (GraphNode node in graph)
						{
							if (node.IncomingConnections.Count < root.IncomingConnections.Count)
								root = node;
						}
						Tree tree = graph.GetDFSTree(root, ConnectionFlow.Outgoing);
						trees.Add(tree);
						foreach (TreeNode node in tree.Nodes)
							graph.RemoveNodeID(node.ID);
					}
					graph.Dispose();
				}
			}
			return trees;
		}

		/// <summary>
		/// The root node.
		/// </summary>
		public TreeNode Root
		{
			get { return root; }
		}

		/// <summary>
		/// All nodes, the root first.
		/// </summary>
		public TreeNodeCollection Nodes
		{
			get { return nodes; }
		}

		public int Count
		{
			get { return nodes.Count; }
		}

		public bool IsEmpty
		{
			get { return nodes.Count == 0; }
		}

		/// <summary>
		/// The edge from parent to child, or null when child is not a child of parent.
		/// </summary>
		public TreeEdge GetEdge(TreeNode parent, TreeNode child)
		{
			if (child == null || child.Parent != parent)
				return null;
			return parentEdges[child] as TreeEdge;
		}

		internal void SetRoot(TreeNode node)
		{
			root = node;
			node.SetTree(this, null);
			nodes.Add(node);
		}

		internal void AddChild(TreeNode parent, TreeNode child, TreeEdge edge)
		{
			child.SetTree(this, parent);
			parent.Children.Add(child);
			nodes.Add(child);
			parentEdges[child] = edge;
		}

		/// <summary>
		/// Empties the tree.
		/// </summary>
		public void Dispose()
		{
			foreach (TreeNode node in nodes)
			{
				node.Children.Clear();
				node.SetTree(null, null);
			}
			nodes.Clear();
			parentEdges.Clear();
			root = null;
		}
	}
}
