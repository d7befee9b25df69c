using System;
using System.Collections;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
  /// <summary>
  /// This abstract class implements the ILayoutEngine interface. It builds a graph
  /// structure internally from a diagram and provides underlying data through the use of 
  /// Graph, GraphNode and GraphEdge class objects. After the layout is neatly finished,
  /// the positions of the graph nodes are translated to the corresponding elements in the
  /// diagram again. 
  /// If one extends this class, it is advisable to extend/implement the graph layout classes
  /// as well. While this may be optional for some things, implementing the Calculate method
  /// in an inherited GraphLayoutEngineBase class should be done when possible, because the
  /// Calculate method is responsible for the currently highest level of abstraction.
  /// NOTE: It is not advisable to inherit this class directly! Use the GraphLayoutEngine class
  /// as a base instead.
  /// </summary>
  public abstract class GraphLayoutEngineBase : LayoutEngineBase, IDisposable
  {
    /// <summary>
    /// Cache of node bounds used while laying out.
    /// </summary>
    private Hashtable boundsNodes;
    /// <summary>
    /// Signals whether this object has been already disposed.
    /// </summary>
    private bool disposed;
    /// <summary>
    /// Association of edge elements to edges.
    /// </summary>
    private Hashtable edgeElements;
    /// <summary>
    /// Graphs data. (Or: The graph structure.)
    /// </summary>
    private GraphCollection graphs;
    /// <summary>
    /// Signals whether the internal data is dirty. This is set by methods
    /// called by the layout engine. So non-framework code that externally 
    /// makes changes to the connections should set this property too.
    /// </summary>
    private bool internalDataIsDirty;
    /// <summary>
    /// Signals whether this engine is currently laying out a graph.
    /// Do not change this flag if you have not uncovered a bug relating
    /// to this functionality!
    /// </summary>
    private bool layingOutGraph;
    /// <summary>
    /// Association of node elements to nodes.
    /// </summary>
    private Hashtable nodeElements;
    /// <summary>
    /// The FinalizeLayout event, raised after locations for graph nodes were calculated but before they are applied to the respective diagramming elements.
    /// </summary>
    [System.ComponentModel.Description("The FinalizeLayout event, raised after locations for graph nodes were calculated but before they are applied to the respective diagramming elements.")]
    public event FinalizeGraphLayoutEventHandler FinalizeLayout;
    /// <summary>
    /// Constructor.
    /// </summary>
    protected GraphLayoutEngineBase() : base()
    {
      this.graphs = new GraphCollection();
      this.nodeElements = new Hashtable();
      this.edgeElements = new Hashtable();
      // Starting dirty makes the first access to Graphs, NodeElements or EdgeElements build the
      // graph structure from the container.
      internalDataIsDirty = true;
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    protected GraphLayoutEngineBase(IElementContainer container) : base(container)
    {
      this.graphs = new GraphCollection();
      this.nodeElements = new Hashtable();
      this.edgeElements = new Hashtable();
      internalDataIsDirty = true;
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="archive">The associated serialization archive.</param>
    [System.ComponentModel.Description("Constructor.")]
    protected GraphLayoutEngineBase(StructuredDeserializationArchive archive) : base(archive)
    {
      this.graphs = new GraphCollection();
      this.nodeElements = new Hashtable();
      this.edgeElements = new Hashtable();
      internalDataIsDirty = true;
    }
    /// <summary>
    /// Performs the layout of a single connected graph.
    /// </summary>
    /// <param name="graph">The connected graph.</param>
    protected abstract void OnLayoutGraph(Graph graph);
    /// <summary>
    /// Call build methods, using default graph structure building methods 
    /// that arrange the nodes and edges for the currently diagram elements. 
    /// This method needs to be overridden if a certain node arrangement
    /// is desired which can't be achieved with the standard graph structure 
    /// building methods.
    /// </summary>
    /// <returns>
    /// Returns a collection of connected graphs. Each connected graph is represented
    /// by a Graph object. All Graph objects inherit from GraphCollection, which means
    /// that they may in turn contain only connected graphs.
    /// </returns>
    protected virtual GraphCollection BuildInternalData()
    {
      // Only the extracted connected subgraphs are kept. The graph of the whole diagram is
      // disposed as soon as they have been taken.
      Graph topGraph = Graph.FromDiagram(this.Container, true);
      GraphCollection subgraphs;
      using (topGraph)
      {
        subgraphs = topGraph.ExtractConnectedGraphs();
      }
      return subgraphs;
    }
    /// <summary>
    /// Deserializes the object using the given archive.
    /// </summary>
    /// <param name="archive">The given deserialization context.</param>
    [System.ComponentModel.Description("Deserializes the object using the given archive.")]
    public override void Deserialize(StructuredDeserializationArchive archive)
    {
      base.Deserialize (archive);
      // This class's own section follows the base section and must match the version written in
      // Serialize.
      archive.ReadVersion(1, 0, 0, 0);
      // Marked dirty so the graphs are rebuilt from the restored container on next access.
      this.MarkInternalDataDirty();
    }
    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public virtual void Dispose()
    {
      // Repeated calls release the internal data only once.
      if (!disposed)
      {
        this.ResetInternalData();
      }
      this.disposed = true;
    }
    /// <summary>
    /// Gets the edge that corresponds to the given connection element.
    /// </summary>
    /// <param name="element">The given element.</param>
    /// <returns>
    /// The corresponding edge or null.
    /// </returns>
    public GraphEdge GetEdgeFromElement(Element element)
    {
      // Returns null for an element without an edge. Reading EdgeElements may rebuild the graph
      // structure first.
      return this.EdgeElements[element] as GraphEdge;
    }
    /// <summary>
    /// From an edge node pair, gets the edge that corresponds to it.
    /// </summary>
    /// <param name="element1">The first given node.</param>
    /// <param name="element2">The second given node.</param>
    /// <returns>
    /// The corresponding edge or null if none was found. (Note that this object assumes that every edge connects two nodes of the graph
    /// and no more than two, that is, there is always only one edge per node pair!)
    /// </returns>
    public GraphEdge GetEdgeFromElements(Element element1, Element element2)
    {
      GraphNode node1 = this.GetNodeFromElement(element1);
      GraphNode node2 = this.GetNodeFromElement(element2);
      if ((node1 != null) && (node2 != null))
      {
        // Both nodes are looked up through the graph of the first node. Edges are directed, so
        // both directions are tried and the first one found is returned.
        Graph graph = node1.Graph;
        if (graph.HasEdge(node1, node2))
        {
          return graph.GetEdge(node1, node2);
        }
        else if (graph.HasEdge(node2, node1))
        {
          return graph.GetEdge(node2, node1);
        }
      }
      return null;
    }
    /// <summary>
    /// Gets the bounds of the given graph node.
    /// </summary>
    /// <param name="node">The given graph node.</param>
    /// <returns>
    /// The bounds of the node.
    /// </returns>
    protected Rectangle2D GetNodeBounds(GraphNode node)
    {
      // Only valid during a layout run. The cache exists only between its creation in
      // OnLayoutElements or LayoutGraph and the reset to null in their finally blocks.
      if (this.boundsNodes.Contains(node))
      {
        return (Rectangle2D) this.boundsNodes[node];
      }
      IGeometryPrimitive geom = (IGeometryPrimitive) node.Element.Bounds;
      // Elements of nested containers are converted through world coordinates into this
      // container's space, so all nodes of a layout share one coordinate system. The cache holds
      // the converted rectangle.
      if (node.Element.Container != this.Container)
      {
        geom = CoordinateConverter.ContainerToWorld(node.Element, geom);
        geom = this.Container.WorldToContainer(geom);
      }
      Rectangle2D bounds = geom.Bounds;
      boundsNodes[node] = bounds;
      return bounds;
    }
    /// <summary>
    /// Gets the node that corresponds to the given diagramming element.
    /// </summary>
    /// <param name="element">The given diagramming element.</param>
    /// <returns>
    /// The corresponding node or null.
    /// </returns>
    public GraphNode GetNodeFromElement(Element element)
    {
      return this.NodeElements[element] as GraphNode;
    }
    /// <summary>
    /// Gets the location of a node on the layout.
    /// </summary>
    /// <param name="node">The given layout node.</param>
    /// <returns>
    /// The corresponding location.
    /// </returns>
    protected Point2D GetNodeLocation(GraphNode node)
    {
      // The node location is the centre of its bounds, not the corner. For example, bounds at (10,
      // 20) with size (40, 30) give the location (30, 35).
      return this.GetNodeBounds(node).Center;
    }
    /// <summary>
    /// Gets the size of a node on the layout.
    /// </summary>
    /// <param name="node">The given layout node.</param>
    /// <returns>
    /// The corresponding size.
    /// </returns>
    protected Size2D GetNodeSize(GraphNode node)
    {
      return this.GetNodeBounds(node).Size;
    }
    /// <summary>
    /// Performs layout of the given elements in the container, keeping the rest of the
    /// diagram as is. The layout will be based on the automatically created graph
    /// structure of all elements in the diagram, but only the layout of the given
    /// elements will be updated. The other graphs will be shifted to avoid collisions.
    /// </summary>
    /// <param name="elements">The elements to be layed out.</param>
    public void LayoutElements(SimpleElementCollection elements)
    {
      if (elements == null)
      {
        throw (new ArgumentNullException("elements"));
      }
      // An empty collection returns without any layout or graph change.
      if (elements.Count == 0)
      {
        return;
      }
      // Prepare the working hash table
      Hashtable containedElements = new Hashtable();
      // Every element is checked before any graph is touched, so an element of another container
      // leaves the graph structure unchanged.
      foreach (Element element in elements)
      {
        if (element.Container != this.Container)
        {
          throw (new ArgumentException("Given collection contains an element that does not belong to the container associated with this layout engine.", "elements"));
        }
        containedElements[element] = element;
      }
      // Remove the current  graph nodes that don't correspond to any element
      // NOTE: This will be disregarded when graphs are rebuilt next. We do this
      // now to determine whether we need to rebuilt the graphs. The idea
      // is that this provides a better performance because we don't have to deal
      // with subgraphs.
      GraphNode node;
      // Looking up a node may first rebuild the graphs from the diagram. Nodes of elements outside
      // the collection are then removed, which can split a graph into disconnected parts.
      foreach (Element element in this.Container.Elements)
      {
        if (!containedElements.Contains(element))
        {
          node = this.GetNodeFromElement(element);
          if (node != null)
          {
            node.Graph.Remove(node);
          }
        }
      }
      // If we have unconnected graphs, we need to rebuild the entire graph structure
      bool hasUnconnected = false;
      // Empty graphs are ignored. If no graph fell apart, the pruned graphs are laid out in place
      // without rebuilding.
      foreach (Graph graph in this.Graphs)
      {
        if ((graph.Count != 0) && (!graph.IsConnected))
        {
          hasUnconnected = true;
          break;
        }
      }
      if (hasUnconnected)
      {
        GraphCollection graphs = new GraphCollection();
        foreach (Graph graph in this.Graphs)
        {
          if (graph.Count != 0)
          {
            if (graph.IsConnected)
            {
              // Connected graphs are cloned and split graphs extracted before SetInternalData
              // resets the old collection. The new collection therefore holds no graph that the
              // reset disposes.
              graphs.Add(graph.Clone() as Graph);
            }
            else
            {
              graphs.AddRange(graph.ExtractConnectedGraphs());
            }
          }
        }
        this.SetInternalData(graphs);
      }
      // Finally, we may layout the elements...
      this.LayoutElements();
      // Marked dirty after layout so the next access rebuilds the full graph, including the
      // removed nodes. When the engine is paused, the layout replayed on resume uses that full
      // graph and so covers all elements.
      this.MarkInternalDataDirty();
    }
    /// <summary>
    /// Performs the layout of the given graph.
    /// </summary>
    /// <param name="graph">The given graph.</param>
    public void LayoutGraph(Graph graph)
    {
      if (graph == null)
      {
        throw (new ArgumentNullException("graph"));
      }
      // While paused, this only records a deferred layout. The given graph is not kept, and the
      // layout replayed on resume covers all graphs of the container.
      if (IsPaused)
      {
        LayoutElements();
        return;
      }
      this.Container.BeginUpdate(true, false, true);
      // The cache is created only if none exists and removed only by the call that created it.
      // When called from OnLayoutElements, all graphs therefore share the cache of the whole run.
      bool boundsNodesCreated = false;
      if (this.boundsNodes == null)
      {
        this.boundsNodes = new Hashtable();
        boundsNodesCreated = true;
      }
      try
      {
        // While set, the change hooks below do not mark the data dirty. Moves and connections made
        // by the layout itself therefore do not force a rebuild.
        this.LayingOutGraph = true;
        GraphCollection connectedGraphs = null;
        bool isTempGraph = false;
        // An unconnected graph is split and each piece is laid out alone. The pieces are temporary
        // and disposed after their layout, while the caller's graph is never disposed here.
        if (graph.IsConnected)
        {
          connectedGraphs = new GraphCollection();
          connectedGraphs.Add(graph);
        }
        else
        {
          connectedGraphs = graph.ExtractConnectedGraphs();
          isTempGraph = true;
        }
        foreach (Graph current in connectedGraphs)
        {
          // Every node with an element gets a start event before its piece is laid out and a
          // finish event after it. Nodes without an element are skipped.
          foreach (GraphNode node in current)
          {
            if (node.Element != null)
            {
              node.Element.RaiseStartLayoutEvent(this);
            }
          }
          this.OnLayoutGraph(current);
          foreach (GraphNode node in current)
          {
            if (node.Element != null)
            {
              node.Element.RaiseFinishLayoutEvent(this);
            }
          }
          if (isTempGraph)
          {
            current.Dispose();
          }
        }
      }
      finally
      {
        this.LayingOutGraph = false;
        if (boundsNodesCreated)
        {
          this.boundsNodes = null;
        }
        this.Container.EndUpdate(true, false, true);
      }
    }
    /// <summary>
    /// Marks the internal data as dirty. This needs to be done if any
    /// method is added to the API that makes change directly to the
    /// container's diagram elements and wants the internal graph 
    /// structure to be regenerated on the next run of the engine.
    /// </summary>
    protected void MarkInternalDataDirty()
    {
      this.internalDataIsDirty = true;
    }
    /// <summary>
    /// Called after an element has been added to a container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    /// <param name="element">The added element.</param>
    protected override void OnAddElement(IElementContainer container, Element element)
    {
      base.OnAddElement(container, element);
      // Only changes made outside a layout run and outside connection validation invalidate the
      // graph structure.
      if (!LayingOutGraph && !ValidatingConnection)
      {
        MarkInternalDataDirty();
      }
    }
    /// <summary>
    /// Called when the layout direction of the associated container has changed.
    /// </summary>
    protected override void OnContainerLayoutDirectionChanged()
    {
      base.OnContainerLayoutDirectionChanged();
      // A direction change requires connection validation but keeps the current graph structure.
      this.NeedToValidateConnections = true;
    }
    /// <summary>
    /// Called after two elements have been connected.
    /// </summary>
    /// <param name="element">The changed element.</param>
    /// <param name="connectedElement">One of the two connected elements.</param>
    /// <param name="changedConnectionPoint">The connection point that changed as a result of the connection.</param>
    /// <param name="changedPlugPoint">The plug point that changed as a result of the connection.</param>
    /// <param name="affectedPlugPoint">The plug point that was affected other than by changing (directly or automatically) as a result of the connection.</param>
    protected override void OnElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
    {
      base.OnElementsConnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
      if (!LayingOutGraph && !ValidatingConnection)
      {
        MarkInternalDataDirty();
      }
    }
    /// <summary>
    /// Called after two elements have been disconnected.
    /// </summary>
    /// <param name="element">The disconnected element.</param>
    /// <param name="connectedElement">One of the two disconnected elements.</param>
    /// <param name="changedConnectionPoint">The connection point that changed as a result of the disconnection.</param>
    /// <param name="changedPlugPoint">The plug point that changed as a result of the disconnection.</param>
    /// <param name="affectedPlugPoint">The plug point that was affected other than by changing (directly or automatically) as a result of the disconnection.</param>
    protected override void OnElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
    {
      base.OnElementsDisconnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
      if (!LayingOutGraph && !ValidatingConnection)
      {
        MarkInternalDataDirty();
      }
    }
    /// <summary>
    /// Called after the visibility of an element has changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    protected override void OnElementVisibilityChanged(Element element)
    {
      base.OnElementVisibilityChanged (element);
      if (!LayingOutGraph && !ValidatingConnection)
      {
        MarkInternalDataDirty();
      }
    }
    /// <summary>
    /// Raises the FinalizeLayout event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnFinalizeLayout(FinalizeGraphLayoutEventArgs e)
    {
      if (FinalizeLayout != null)
      {
        FinalizeLayout(this, e);
      }
    }
    /// <summary>
    /// Called when an update is requested for all diagram elements in the container.
    /// Implementations of this object should call callback methods which implement the 
    /// layout asked for by this method and finally call methods which set the computed
    /// layout onto the diagram elements. These are usually called by the framework, but
    /// custom implementations may choose to use the methods provided by ILayoutEngine.
    /// </summary>
    protected override void OnLayoutElements()
    {
      // Each full run starts with an empty bounds cache, so bounds read in an earlier run are
      // never reused. NeedToValidateConnections is cleared in finally, so it is false after the
      // run even if a graph layout throws.
      boundsNodes = new Hashtable();
      try
      {
        foreach (Graph graph in this.Graphs)
        {
          this.LayoutGraph(graph);
        }
      }
      finally
      {
        this.boundsNodes = null;
        this.NeedToValidateConnections = false;
      }
    }
    /// <summary>
    /// Called after an element has removed from a container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    /// <param name="element">The removed element.</param>
    protected override void OnRemoveElement(IElementContainer container, Element element)
    {
      base.OnRemoveElement(container, element);
      if (!LayingOutGraph && !ValidatingConnection)
      {
        MarkInternalDataDirty();
      }
    }
    /// <summary>
    /// Called when an update is requested for all diagram elements in the container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    protected override void OnUpdateElements(IElementContainer container)
    {
      base.OnUpdateElements(container);
      if (!LayingOutGraph && !ValidatingConnection)
      {
        MarkInternalDataDirty();
      }
    }
    /// <summary>
    /// Raises a FinalizeLayout event.
    /// </summary>
    /// <param name="graph">The current graph.</param>
    /// <param name="nodesLocation">The layout nodes to locations hash table.</param>
    protected void RaiseFinalizeLayoutEvent(Graph graph, Hashtable nodesLocation)
    {
      FinalizeGraphLayoutEventArgs evnt = new FinalizeGraphLayoutEventArgs(graph, nodesLocation);
      this.OnFinalizeLayout(evnt);
    }
    /// <summary>
    /// Clears the internals.
    /// </summary>
    protected virtual void ResetInternalData()
    {
      // The graphs are disposed before the collection and both lookup tables are cleared. Callers
      // must not keep using graphs obtained earlier.
      foreach (Graph graph in this.graphs)
      {
        graph.Dispose();
      }
      this.graphs.Clear();
      this.nodeElements.Clear();
      this.edgeElements.Clear();
    }
    /// <summary>
    /// Serializes the object using the given archive.
    /// </summary>
    /// <param name="archive">The given serialization context.</param>
    [System.ComponentModel.Description("Serializes the object using the given archive.")]
    public override void Serialize(StructuredSerializationArchive archive)
    {
      base.Serialize (archive);
      archive.WriteVersion(1, 0, 0, 0);
    }
    /// <summary>
    /// Valid Graph and Node structures from a valid GraphCollection. 
    /// Each node must have one lexical element associated with it. (The
    /// element may be null, but then it is not possible to write the data
    /// of the node back to a LexicalElement which represents node or
    /// edge data.)
    /// </summary>
    /// <param name="graphs">The given structures.</param>
    public virtual void SetInternalData(GraphCollection graphs)
    {
      if (graphs == null)
      {
        throw (new ArgumentNullException("graphs"));
      }
      // The engine owns the given collection from here on. Its graphs are disposed on the next
      // reset or on Dispose.
      this.ResetInternalData();
      this.graphs = graphs;
      foreach (Graph graph in this.graphs)
      {
        foreach (GraphNode node in graph)
        {
          // Nodes without an element are not mapped, and neither are their edges. Edges are
          // collected via outgoing connections only, so each directed edge is visited once.
          if (node.Element != null)
          {
            this.nodeElements[node.Element] = node;
            foreach (GraphNode adjacent in node.OutgoingConnections)
            {
              GraphEdge edge = graph.GetEdge(node, adjacent);
              if (edge.Element != null)
              {
                this.edgeElements[edge.Element] = edge;
              }
            }
          }
        }
      }
      // Clearing the dirty flag stops the getters from rebuilding. New data always requires
      // connection validation on the next run.
      this.internalDataIsDirty = false;
      this.NeedToValidateConnections = true;
    }
    /// <summary>
    /// Gets whether the engine has been disposed.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public bool Disposed
    {
      get
      {
        return this.disposed;
      }
    }
    /// <summary>
    /// Association of edge elements to edges.
    /// </summary>
    [Hookable(false)]
    protected Hashtable EdgeElements
    {
      get
      {
        // Lazy rebuild: every read of the structure first rebuilds it from the container if it was
        // marked dirty.
        if (internalDataIsDirty)
        {
          this.SetInternalData(this.BuildInternalData());
        }
        return this.edgeElements;
      }
    }
    /// <summary>
    /// The graphs.
    /// </summary>
    [Hookable(false)]
    protected GraphCollection Graphs
    {
      get
      {
        if (internalDataIsDirty)
        {
          this.SetInternalData(this.BuildInternalData());
        }
        return this.graphs;
      }
    }
    /// <summary>
    /// Gets or sets whether this engine is currently laying out a graph.
    /// Do not change this flag if you have not uncovered a bug relating
    /// to this functionality!
    /// </summary>
    protected bool LayingOutGraph
    {
      get
      {
        return layingOutGraph;
      }
      set
      {
        layingOutGraph = value;
      }
    }
    /// <summary>
    /// Association of node elements to nodes.
    /// </summary>
    [Hookable(false)]
    protected Hashtable NodeElements
    {
      get
      {
        if (internalDataIsDirty)
        {
          this.SetInternalData(this.BuildInternalData());
        }
        return nodeElements;
      }
    }
  }
}
