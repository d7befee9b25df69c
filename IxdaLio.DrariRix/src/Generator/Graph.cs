using System;
using System.Collections;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Generator
{
	/// <summary>
	/// A directed graph of diagram elements: its nodes are the elements, its edges the connectors
	/// between them (from the Start plug point to the End plug point). The layered layouts use the
	/// layering steps here: acyclic conversion, layer assignment, helper nodes for long edges and
	/// crossing reduction.
	/// </summary>
	public class Graph : GraphNodeCollection, IDisposable, ICloneable
	{
		private Hashtable nodesById = new Hashtable();
		private Hashtable edges = new Hashtable();
		private ArrayList edgeOrder = new ArrayList();

		public Graph() : base(true)
		{
		}

		#region Building

		/// <summary>
		/// Builds the graph of the elements of the container, edges following the connectors from
		/// their Start to their End plug point. With deep, the elements of nested containers take
		/// part too.
		/// </summary>
		public static Graph FromDiagram(IElementContainer container, bool deep)
		{
			return FromDiagram(container, deep, false);
		}

		/// <summary>
		/// Like FromDiagram, with every edge running from the End to the Start plug point.
		/// </summary>
		public static Graph FromDiagramReversed(IElementContainer container, bool deep)
		{
			return FromDiagram(container, deep, true);
		}

		private static Graph FromDiagram(IElementContainer container, bool deep, bool reversed)
		{
			if (container == null)
				throw new ArgumentNullException("container");
			Graph graph = new Graph();
			ArrayList connectors = new ArrayList();
			Hashtable elementNodes = new Hashtable();
			CollectElements(graph, container, deep, connectors, elementNodes);
			foreach (Element connector in connectors)
			{
				Element start = null;
				Element end = null;
				foreach (PlugPoint plugPoint in connector.PlugPoints)
				{
					if (plugPoint.ConnectedTo == null)
						continue;
					if (plugPoint.Type == PlugPointType.Start)
						start = plugPoint.ConnectedTo.Owner;
					else if (plugPoint.Type == PlugPointType.End)
						end = plugPoint.ConnectedTo.Owner;
				}
				GraphNode startNode = start != null ? elementNodes[start] as GraphNode : null;
				GraphNode endNode = end != null ? elementNodes[end] as GraphNode : null;
				if (startNode == null || endNode == null)
					continue;
				GraphNode source = reversed ? endNode : startNode;
				GraphNode target = reversed ? startNode : endNode;
				// One edge per ordered node pair: further connectors between the same pair add none.
				if (!graph.HasEdge(source, target))
					graph.AddEdge(new GraphEdge(source, target, connector));
			}
			return graph;
		}

		private static void CollectElements(Graph graph, IElementContainer container, bool deep, ArrayList connectors, Hashtable elementNodes)
		{
			foreach (Element element in container.Elements)
			{
				if (element.IsConnector)
				{
					connectors.Add(element);
				}
				else
				{
					GraphNode node = new GraphNode(element);
					graph.Add(node);
					elementNodes[element] = node;
				}
				if (deep && element is IElementContainer)
					CollectElements(graph, (IElementContainer)element, deep, connectors, elementNodes);
			}
		}

		#endregion

		#region Nodes and edges

		/// <summary>
		/// The node at the given position. Declared here as well, so an int index is not taken
		/// for a node ID by the indexer below.
		/// </summary>
		public new GraphNode this[int index]
		{
			get { return base[index]; }
		}

		/// <summary>
		/// The node with the given ID.
		/// </summary>
		public GraphNode this[long id]
		{
			get { return nodesById[id] as GraphNode; }
		}

		public bool ContainsNodeID(long id)
		{
			return nodesById.Contains(id);
		}

		/// <summary>
		/// Removes the node with the given ID and its edges.
		/// </summary>
		public void RemoveNodeID(long id)
		{
			GraphNode node = this[id];
			if (node != null)
				Remove(node);
		}

		/// <summary>
		/// The key of the edge from node1 to node2.
		/// </summary>
		public static double GetEdgeID(GraphNode node1, GraphNode node2)
		{
			return (double)node1.ID * 4294967296.0 + (double)node2.ID;
		}

		public bool HasEdge(GraphNode source, GraphNode target)
		{
			return edges.Contains(GetEdgeID(source, target));
		}

		public GraphEdge GetEdge(GraphNode source, GraphNode target)
		{
			return edges[GetEdgeID(source, target)] as GraphEdge;
		}

		/// <summary>
		/// Adds an edge between two nodes of the graph.
		/// </summary>
		public void AddEdge(GraphEdge edge)
		{
			if (edge == null)
				throw new ArgumentNullException("edge");
			if (edge.Source.Graph != this || edge.Target.Graph != this)
				throw new ArgumentException("Both nodes of the edge must belong to the graph", "edge");
			double id = edge.ID;
			if (edges.Contains(id))
				throw new ArgumentException("The graph already holds an edge between these nodes", "edge");
			edges[id] = edge;
			edgeOrder.Add(edge);
			edge.Source.OutgoingConnections.Add(edge.Target);
			edge.Target.IncomingConnections.Add(edge.Source);
		}

		internal void RemoveEdge(GraphEdge edge)
		{
			edges.Remove(edge.ID);
			edgeOrder.Remove(edge);
			edge.Source.OutgoingConnections.Remove(edge.Target);
			edge.Target.IncomingConnections.Remove(edge.Source);
		}

		/// <summary>
		/// The number of edges.
		/// </summary>
		public int EdgeCount
		{
			get { return edges.Count; }
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (OwnsNodes)
			{
				GraphNode node = (GraphNode)value;
				node.SetGraph(this);
				nodesById[node.ID] = node;
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (OwnsNodes)
			{
				GraphNode node = (GraphNode)value;
				foreach (GraphNode target in new ArrayList(node.OutgoingConnections))
					RemoveEdge(GetEdge(node, target));
				foreach (GraphNode source in new ArrayList(node.IncomingConnections))
					RemoveEdge(GetEdge(source, node));
				nodesById.Remove(node.ID);
				node.SetGraph(null);
			}
		}

		protected override void OnClear()
		{
			base.OnClear();
			if (OwnsNodes)
			{
				foreach (GraphNode node in InnerList)
				{
					node.OutgoingConnections.Clear();
					node.IncomingConnections.Clear();
					node.SetGraph(null);
				}
				nodesById.Clear();
				edges.Clear();
				edgeOrder.Clear();
			}
		}

		#endregion

		#region Copies and parts

		/// <summary>
		/// A copy of the graph whose nodes keep the IDs and elements of these nodes.
		/// </summary>
		public object Clone()
		{
			return CopyOf(InnerList);
		}

		private Graph CopyOf(ICollection nodes)
		{
			Graph copy = new Graph();
			foreach (GraphNode node in nodes)
				copy.Add(new GraphNode(node.ID, node.Element));
			foreach (GraphEdge edge in edgeOrder)
			{
				GraphNode source = copy[edge.Source.ID];
				GraphNode target = copy[edge.Target.ID];
				if (source != null && target != null)
					copy.AddEdge(new GraphEdge(source, target, edge.Element));
			}
			return copy;
		}

		/// <summary>
		/// Whether every node can be reached from every other one, the edges taken in either
		/// direction.
		/// </summary>
		public bool IsConnected
		{
			get { return Count == 0 || CollectConnected(this[0]).Count == Count; }
		}

		private ArrayList CollectConnected(GraphNode start)
		{
			ArrayList found = new ArrayList();
			Hashtable seen = new Hashtable();
			Stack stack = new Stack();
			stack.Push(start);
			seen[start] = start;
			while (stack.Count > 0)
			{
				GraphNode node = (GraphNode)stack.Pop();
				found.Add(node);
				foreach (GraphNode next in node.OutgoingConnections)
				{
					if (!seen.Contains(next))
					{
						seen[next] = next;
						stack.Push(next);
					}
				}
				foreach (GraphNode next in node.IncomingConnections)
				{
					if (!seen.Contains(next))
					{
						seen[next] = next;
						stack.Push(next);
					}
				}
			}
			return found;
		}

		/// <summary>
		/// The connected parts of the graph, each as a new graph (nodes keep their IDs), in the
		/// order of their first node.
		/// </summary>
		public GraphCollection ExtractConnectedGraphs()
		{
			GraphCollection graphs = new GraphCollection();
			Hashtable assigned = new Hashtable();
			foreach (GraphNode node in InnerList)
			{
				if (assigned.Contains(node))
					continue;
				ArrayList part = CollectConnected(node);
				foreach (GraphNode member in part)
					assigned[member] = member;
				// Keep the graph's node order inside each part.
				ArrayList ordered = new ArrayList();
				foreach (GraphNode candidate in InnerList)
				{
					if (part.Contains(candidate))
						ordered.Add(candidate);
				}
				graphs.Add(CopyOf(ordered));
			}
			return graphs;
		}

		/// <summary>
		/// The tree a depth-first walk from root spans, following the outgoing (or, for
		/// ConnectionFlow.Incoming, the incoming) connections. Tree nodes keep the IDs of the graph
		/// nodes.
		/// </summary>
		public Tree GetDFSTree(GraphNode root, ConnectionFlow flow)
		{
			if (root == null)
				throw new ArgumentNullException("root");
			Tree tree = new Tree();
			TreeNode treeRoot = new TreeNode(root.ID, root.Element);
			tree.SetRoot(treeRoot);
			Hashtable visited = new Hashtable();
			visited[root] = treeRoot;
			AddDFSChildren(tree, root, treeRoot, flow, visited);
			return tree;
		}

		private void AddDFSChildren(Tree tree, GraphNode node, TreeNode treeNode, ConnectionFlow flow, Hashtable visited)
		{
			GraphNodeCollection neighbours = flow == ConnectionFlow.Incoming ? node.IncomingConnections : node.OutgoingConnections;
			foreach (GraphNode next in neighbours)
			{
				if (visited.Contains(next))
					continue;
				TreeNode child = new TreeNode(next.ID, next.Element);
				visited[next] = child;
				GraphEdge edge = flow == ConnectionFlow.Incoming ? GetEdge(next, node) : GetEdge(node, next);
				tree.AddChild(treeNode, child, new TreeEdge(edge.Element));
				AddDFSChildren(tree, next, child, flow, visited);
			}
		}

		#endregion

		#region Layering

		/// <summary>
		/// Makes the graph acyclic: loops and the second edge of each pair of opposite edges are
		/// removed, and the edges that close a cycle in a depth-first walk are turned around.
		/// </summary>
		public void ConvertToAcyclicGraph(out GraphEdgeCollection reversedEdges, out GraphEdgeCollection removedDirectCycleEdges)
		{
			reversedEdges = new GraphEdgeCollection();
			removedDirectCycleEdges = new GraphEdgeCollection();

			foreach (GraphEdge edge in new ArrayList(edgeOrder))
			{
				if (!edges.Contains(edge.ID) || edges[edge.ID] != edge)
					continue;
				if (edge.Source == edge.Target)
				{
					RemoveEdge(edge);
					removedDirectCycleEdges.Add(edge);
				}
				else
				{
					GraphEdge opposite = GetEdge(edge.Target, edge.Source);
					if (opposite != null)
					{
						RemoveEdge(opposite);
						removedDirectCycleEdges.Add(opposite);
					}
				}
			}

			// 0 = not visited, 1 = on the walk, 2 = done
			Hashtable state = new Hashtable();
			foreach (GraphNode node in InnerList)
			{
				if (!state.Contains(node))
					FindBackEdges(node, state, reversedEdges);
			}
			foreach (GraphEdge edge in reversedEdges)
			{
				RemoveEdge(edge);
				edge.Reverse();
				AddEdge(edge);
			}
		}

		private void FindBackEdges(GraphNode node, Hashtable state, GraphEdgeCollection backEdges)
		{
			state[node] = 1;
			foreach (GraphNode next in node.OutgoingConnections)
			{
				if (!state.Contains(next))
					FindBackEdges(next, state, backEdges);
				else if ((int)state[next] == 1)
					backEdges.Add(GetEdge(node, next));
			}
			state[node] = 2;
		}

		/// <summary>
		/// The nodes in an order where each node comes after the nodes that have an edge to it;
		/// nodes on a cycle follow in graph order.
		/// </summary>
		private ArrayList TopologicalOrder()
		{
			ArrayList order = new ArrayList();
			Hashtable remaining = new Hashtable();
			Queue ready = new Queue();
			foreach (GraphNode node in InnerList)
			{
				int incoming = 0;
				foreach (GraphNode source in node.IncomingConnections)
				{
					if (source != node)
						incoming++;
				}
				remaining[node] = incoming;
				if (incoming == 0)
					ready.Enqueue(node);
			}
			while (ready.Count > 0)
			{
				GraphNode node = (GraphNode)ready.Dequeue();
				order.Add(node);
				foreach (GraphNode target in node.OutgoingConnections)
				{
					if (target == node)
						continue;
					int left = (int)remaining[target] - 1;
					remaining[target] = left;
					if (left == 0)
						ready.Enqueue(target);
				}
			}
			foreach (GraphNode node in InnerList)
			{
				if (!order.Contains(node))
					order.Add(node);
			}
			return order;
		}

		/// <summary>
		/// Puts every node on a layer below the nodes that have an edge to it (longest path from
		/// the sources). A full layer (elementsPerLayerLimit nodes) passes the node on to the next
		/// one, or, when connected elements may share a layer, to the layer of its lowest
		/// predecessor if that one has room.
		/// </summary>
		public GraphLayerCollection AssignLayers(MaxLimit elementsPerLayerLimit, bool allowConnectedElementsOnSameLayer)
		{
			GraphLayerCollection layers = new GraphLayerCollection();
			Hashtable nodeLayer = new Hashtable();
			foreach (GraphNode node in TopologicalOrder())
			{
				int lowest = 0;
				int below = 0;
				foreach (GraphNode source in node.IncomingConnections)
				{
					if (source == node || !nodeLayer.Contains(source))
						continue;
					int sourceLayer = (int)nodeLayer[source];
					lowest = Math.Max(lowest, sourceLayer);
					below = Math.Max(below, sourceLayer + 1);
				}
				int index = below;
				if (!elementsPerLayerLimit.IsInfinite)
				{
					if (allowConnectedElementsOnSameLayer && below > 0 && IsFull(layers, below, elementsPerLayerLimit.Value)
						&& !IsFull(layers, lowest, elementsPerLayerLimit.Value))
						index = lowest;
					else
						while (IsFull(layers, index, elementsPerLayerLimit.Value))
							index++;
				}
				while (layers.Count <= index)
					layers.Add(new GraphLayer());
				layers[index].Add(node);
				nodeLayer[node] = index;
			}
			return layers;
		}

		private static bool IsFull(GraphLayerCollection layers, int index, int limit)
		{
			return index < layers.Count && layers[index].Count >= limit;
		}

		/// <summary>
		/// Makes given layers fit the graph: nodes of other graphs leave them, each node on no
		/// layer goes below the layers of the nodes with an edge to it (new layers are added at the
		/// end), and, with removeEmptyLayers, layers left empty are dropped.
		/// </summary>
		public void ValidateAndFixLayers(GraphLayerCollection layers, bool removeEmptyLayers)
		{
			Hashtable nodeLayer = new Hashtable();
			for (int index = 0; index < layers.Count; index++)
			{
				GraphLayer layer = layers[index];
				foreach (GraphNode node in new ArrayList(layer))
				{
					if (node.Graph != this || nodeLayer.Contains(node))
						layer.Remove(node);
					else
						nodeLayer[node] = index;
				}
			}
			foreach (GraphNode node in TopologicalOrder())
			{
				if (nodeLayer.Contains(node))
					continue;
				int index = 0;
				foreach (GraphNode source in node.IncomingConnections)
				{
					if (source != node && nodeLayer.Contains(source))
						index = Math.Max(index, (int)nodeLayer[source] + 1);
				}
				while (layers.Count <= index)
					layers.Add(new GraphLayer());
				layers[index].Add(node);
				nodeLayer[node] = index;
			}
			if (removeEmptyLayers)
			{
				foreach (GraphLayer layer in new ArrayList(layers))
				{
					if (layer.Count == 0)
						layers.Remove(layer);
				}
			}
		}

		/// <summary>
		/// Replaces every edge that spans more than one layer by a chain of helper nodes (no
		/// element), one on each layer between its ends. Returns the helper nodes; the replaced
		/// edges are given out.
		/// </summary>
		public GraphNodeCollection ConvertToProperLayeredGraph(GraphLayerCollection layers, out GraphEdgeCollection replacedEdges)
		{
			replacedEdges = new GraphEdgeCollection();
			GraphNodeCollection dummyNodes = new GraphNodeCollection(false);
			Hashtable nodeLayer = new Hashtable();
			for (int index = 0; index < layers.Count; index++)
			{
				foreach (GraphNode node in layers[index])
					nodeLayer[node] = index;
			}
			foreach (GraphEdge edge in new ArrayList(edgeOrder))
			{
				if (!nodeLayer.Contains(edge.Source) || !nodeLayer.Contains(edge.Target))
					continue;
				int sourceLayer = (int)nodeLayer[edge.Source];
				int targetLayer = (int)nodeLayer[edge.Target];
				if (Math.Abs(targetLayer - sourceLayer) <= 1)
					continue;
				RemoveEdge(edge);
				replacedEdges.Add(edge);
				int step = targetLayer > sourceLayer ? 1 : -1;
				GraphNode previous = edge.Source;
				for (int index = sourceLayer + step; index != targetLayer; index += step)
				{
					GraphNode dummy = new GraphNode(null);
					Add(dummy);
					layers[index].Add(dummy);
					dummyNodes.Add(dummy);
					AddEdge(new GraphEdge(previous, dummy, null));
					previous = dummy;
				}
				AddEdge(new GraphEdge(previous, edge.Target, null));
			}
			return dummyNodes;
		}

		/// <summary>
		/// Orders the nodes of each layer by the mean position of their neighbours on the layer
		/// before (downward sweeps) and after (upward sweeps), which lowers the number of edge
		/// crossings.
		/// </summary>
		public void ReduceEdgeCrossings(GraphLayerCollection layers)
		{
			for (int sweep = 0; sweep < 4; sweep++)
			{
				for (int index = 1; index < layers.Count; index++)
					OrderByBarycenter(layers[index], layers[index - 1], true);
				for (int index = layers.Count - 2; index >= 0; index--)
					OrderByBarycenter(layers[index], layers[index + 1], false);
			}
		}

		private static void OrderByBarycenter(GraphLayer layer, GraphLayer fixedLayer, bool byIncoming)
		{
			int count = layer.Count;
			double[] keys = new double[count];
			GraphNode[] nodes = new GraphNode[count];
			for (int i = 0; i < count; i++)
			{
				GraphNode node = layer[i];
				nodes[i] = node;
				double sum = 0;
				int neighbours = 0;
				foreach (GraphNode other in byIncoming ? node.IncomingConnections : node.OutgoingConnections)
				{
					int position = fixedLayer.IndexOf(other);
					if (position >= 0)
					{
						sum += position;
						neighbours++;
					}
				}
				// A node with no neighbour there keeps its place.
				keys[i] = neighbours > 0 ? sum / neighbours : i;
			}
			// Insertion sort: stable, so equal keys keep their order.
			for (int i = 1; i < count; i++)
			{
				double key = keys[i];
				GraphNode node = nodes[i];
				int j = i - 1;
				while (j >= 0 && keys[j] > key)
				{
					keys[j + 1] = keys[j];
					nodes[j + 1] = nodes[j];
					j--;
				}
				keys[j + 1] = key;
				nodes[j + 1] = node;
			}
			layer.Clear();
			foreach (GraphNode node in nodes)
				layer.Add(node);
		}

		#endregion

		/// <summary>
		/// Empties the graph.
		/// </summary>
		public void Dispose()
		{
			Clear();
		}
	}
}
