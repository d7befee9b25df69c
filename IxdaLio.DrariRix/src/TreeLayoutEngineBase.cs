using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Generator;
using TreeNode = IxdaLio.DrariRix.Generator.TreeNode;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Abstract base class for a layout engine that works with trees.
    /// </summary>
    public abstract class TreeLayoutEngineBase : LayoutEngineBase, IDisposable
    {
        // An association of a tree node with its bounding rectangle.
        // The bounding rectangle is represented in Container's coordinate system.
        // This hashtable is initialized at the beginning of a tree layout operation
        // and destroyed at the end of that operation.
        private Hashtable boundsNodes;
        
        // The node for which a context menu is invoked
        private TreeNode contextMenuNode;
        
        private bool disposed;

        // An association of a tree node with its corresponding element.
        // Initialized in SetInternalData. To repopulate, call SetInternalData.
        private Hashtable edgeElements;

        // An indication that the data used internally, such as Trees and their associated hashtables, is dirty
        private bool internalDataIsDirty;
        
        // An indication that a call to LayoutSubtree is in progress
        private bool layingOutTree;

        // An association of a tree node's element with the tree node.
        // Initialized in SetInternalData. To repopulate, call SetInternalData.
        private Hashtable nodeElements;

        // Cached value for Reversed property
        private bool reversed;
        
        // The trees that describe the elements managed by this layout engine.
        // Initialized on demand.
        private TreeCollection trees;

        #region Protected methods that create internal data

        /// <summary>
        /// Builds the data used internally, such as Trees and their associated hashtables,
        /// calling SetInternalData. This abstract member is responsible for raising the exceptions:
        /// InvalidOperationException if container does not have at least one element, or none of
        /// its elements can be used as tree roots, or any other exception condition is met.
        /// </summary>
        protected virtual TreeCollection BuildInternalData()
        {
            // In reversed mode, connectors are read as pointing from child to parent when the
            // trees are built.
            if (this.Reversed)
                return Tree.FromDiagramReversed(Container, true);
            else
                return Tree.FromDiagram(Container, true);
        }

        /// <summary>
        /// Discards the cached data used internally, such as Trees and their associated hashtables.
        /// </summary>
        protected virtual void ResetInternalData()
        {
            foreach (Tree tree in trees)
                tree.Dispose();

            trees.Clear();
            nodeElements.Clear();
            edgeElements.Clear();
        }

        #endregion

        #region Protected methods that modify Container
        
        /// <summary>
        /// This method applies the cached bounds of all nodes to the associated elements.
        /// </summary>
        protected void ApplyNodesLocations()
        {
            // Each node in the table is moved by the difference between its planned center and its
            // current center. Nodes never read during layout are not in the table and are not
            // touched.
            foreach (TreeNode node in boundsNodes.Keys)
            {
                Point2D p1 = node.Element.Bounds.Center;
                Point2D p2 = GetNodeLocation(node);
                // Planned positions are in Container coordinates. An element inside a nested
                // container needs them converted through world coordinates into its own
                // container's coordinates.
                if (node.Element.Container != this.Container)
                {
                    p2 = Container.ContainerToWorld(p2);
                    p2 = CoordinateConverter.WorldToContainer(node.Element, p2);
                }
                Point2D vector = p2 - p1;
                // Elements whose position did not change are skipped, so they raise no layout
                // events.
                if (!vector.IsEmpty)
                {
                    node.Element.RaiseStartLayoutEvent(this);
                    node.Element.Move(vector.X, vector.Y);
                    node.Element.RaiseFinishLayoutEvent(this);
                }
            }
        }

        /// <summary>
        /// This method lays out an entire subtree starting at the given node.
        /// This abstract member is responsible for raising the exceptions:
        /// System.ArgumentNullException if node is null.
        /// System.ArgumentException if node does not have an associated element.
        /// System.ArgumentException if element which represents node is not in the
        /// same container that employs this layout.
        /// </summary>
        protected abstract void OnLayoutSubtree(TreeNode node);

        /// <summary>
        /// This method serves the correction of a given connection between parent and child nodes,
        /// that is ScreenConnector's position/size and connecting points.
        /// </summary>
        protected abstract void ValidateAndFixConnection(TreeNode parent, TreeNode child, LayoutDirection layoutDirection);

        /// <summary>
        /// This method serves the validation of all connections within a given subtree.
        /// </summary>
        protected void ValidateAndFixConnections(TreeNode rootSubtree, LayoutDirection layoutDirection)
        {
            foreach (TreeNode node in rootSubtree.Children)
            {
                // An edge with no connector element is always passed for fixing. Other edges are
                // passed only when ValidateConnections is set.
                if (ValidateConnections || rootSubtree.Tree.GetEdge(rootSubtree, node).Element == null)
                    ValidateAndFixConnection(rootSubtree, node, layoutDirection);
                ValidateAndFixConnections(node, layoutDirection);
            }
        }
        #endregion
        
        #region Protected methods that do not modify Container

        /// <summary>
        /// This method returns the bounding rectangle of only the descendants of the given node.
        /// The bounding rectangle is represented in Container's coordinate system.
        /// </summary>
        protected Rectangle2D GetDescendantNodesBounds(TreeNode node)
        {
            // If no descendant is both present and visible, this returns Rectangle2D.Empty.
            Rectangle2D bounds = Rectangle2D.Empty;
            foreach (TreeNode draftNode in node.GetDescendants())
            {
                if ((draftNode.Element != null) && draftNode.Element.Visible)
                    bounds.Union(GetNodeBounds(draftNode));
            }
            return bounds;
        }

        /// <summary>
        /// This method returns the bounding rectangle of the given node.
        /// The bounding rectangle is represented in Container's coordinate system.
        /// </summary>
        protected Rectangle2D GetNodeBounds(TreeNode node)
        {
            // The first read stores the element's current bounds, converted to Container
            // coordinates. Later moves update only this cached copy, so repeat reads return the
            // planned position, not the element's real one.
            if (boundsNodes.Contains(node))
                return (Rectangle2D) boundsNodes[node];
            else
            {
                IGeometryPrimitive geometry;
                geometry = node.Element.Bounds;
                if (node.Element.Container != this.Container)
                {
                    geometry = CoordinateConverter.ContainerToWorld(node.Element, geometry);
                    geometry = Container.WorldToContainer(geometry);
                }
                Rectangle2D bounds = geometry.Bounds;
                boundsNodes[node] = bounds;
                return bounds;
            }
        }

        /// <summary>
        /// This method returns the location of the center of the bounding rectangle of the given node.
        /// The returned value is represented in Container's coordinate system.
        /// </summary>
        protected Point2D GetNodeLocation(TreeNode node)
        {
            return GetNodeBounds(node).Center;
        }
        
        /// <summary>
        /// This method returns the size of the bounding rectangle of the given node.
        /// The returned value is represented in Container's coordinate system.
        /// </summary>
        protected Size2D GetNodeSize(TreeNode node)
        {
            return GetNodeBounds(node).Size;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the tree edge associated with the given element, or null if there is none.
        /// </summary>
        public TreeEdge GetEdgeFromElement(Element element)
        {
            // A Hashtable lookup of a missing key gives null, so unknown elements yield null. A
            // null element throws ArgumentNullException. Reading this property rebuilds the trees
            // if they are dirty.
            return EdgeElements[element] as TreeEdge;
        }

        /// <summary>
        /// Returns the tree edge that connects the nodes of the two given elements,
        /// or null if these nodes are not parent and child of each other.
        /// </summary>
        public TreeEdge GetEdgeFromElements(Element element1, Element element2)
        {
            TreeNode node1 = GetNodeFromElement(element1);
            TreeNode node2 = GetNodeFromElement(element2);
            // Both elements must map to nodes, and one must be the direct parent of the other.
            // Siblings or distant relatives give null.
            if (node1 != null && node2 != null)
            {
                Tree tree = node1.Tree;
                // The edge is looked up as parent then child, whichever of the two elements is the
                // parent.
                if (node2.Parent == node1)
                    return tree.GetEdge(node1, node2);
                if (node1.Parent == node2)
                    return tree.GetEdge(node2, node1);
            }
            return null;
        }

        /// <summary>
        /// Returns the tree node associated with the given element, or null if there is none.
        /// </summary>
        public TreeNode GetNodeFromElement(Element element)
        {
            return NodeElements[element] as TreeNode;
        }

        /// <summary>
        /// This method lays out the subtree whose root is represented by the given element.
        /// </summary>
        public void LayoutSubtree(Element element)
        {
            TreeNode node = GetNodeFromElement(element);
            if (node != null)
                LayoutSubtree(node);
        }

        /// <summary>
        /// This method lays out an entire subtree starting at the given node.
        /// </summary>
        public void LayoutSubtree(TreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.Element == null)
                throw new ArgumentException("Given node does not have an associated element", "node");
            if (node.Element.Container != this.Container)
                throw new ArgumentException("Element which represents the given node must belong to the container that employs this layout engine", "node");

            // When layout is paused, the subtree request becomes a full layout request and none of
            // the work below runs.
            if (IsPaused)
            {
                LayoutElements();
                return;
            }

            // Full layout passes its own shared bounds table, so nested calls find it set and
            // leave applying, connector fixing and clearing to the caller. Only a call that starts
            // with no table owns one.
            Container.BeginUpdate(true, false, true);
            bool ownsBounds = false;
            if (boundsNodes == null)
            {
                boundsNodes = new Hashtable();
                ownsBounds = true;
            }
            try
            {
                // Rebuilding the trees creates new node objects, so the caller's node is stale. It
                // is looked up again through its element, which stays the same.
                if (internalDataIsDirty)
                {
                    Element element = node.Element;
                    SetInternalData(BuildInternalData());
                    node = GetNodeFromElement(element);
                }
                // While this is set, the element events raised by the layout's own moves do not
                // mark the trees dirty. Otherwise every layout would force a rebuild on the next
                // access.
                LayingOutTree = true;
                try
                {
                    OnLayoutSubtree(node);
                }
                finally
                {
                    LayingOutTree = false;
                }
            }
            finally
            {
                // This runs in finally, so positions computed before an exception are still
                // applied to the elements. Only the call that created the table applies it, fixes
                // connectors and discards it.
                if (ownsBounds)
                {
                    ApplyNodesLocations();
                    if (NeedToValidateConnections)
                        ValidateAndFixConnections(node, LayoutDirection);
                    boundsNodes = null;
                }
                Container.EndUpdate(true, false, true);
                if (ownsBounds)
                    Container.Object.Invalidate();
            }
        }

        #endregion

        #region Protected methods that interact with container or that modify this instance

        /// <summary>
        /// This method marks this instance data used internally, such as Trees and their associated hashtables,
        /// as dirty. 
        /// </summary>
        protected void MarkInternalDataDirty()
        {
            internalDataIsDirty = true;
        }
        
        /// <summary>
        /// This method moves all elements of the descendants of the given node by the amount defined in the given offset.
        /// The descendants of the given node do not contribute to the offset value.
        /// </summary>
        protected void MoveDescendantNodes(TreeNode node, Point2D offset)
        {
            foreach (TreeNode desdendantNode in node.GetDescendants())
            {
                if (desdendantNode.Element != null && desdendantNode.Element.Visible)
                    MoveNode(desdendantNode, offset, false);
            }
        }

        /// <summary>
        /// Move the given node by the given offset. The bounds of the given node are translated accordingly.
        /// </summary>
        /// <param name="node">The node to move</param>
        /// <param name="offset">The move amount value</param>
        /// <param name="moveDescendants">Whether the descendants of the node are moved by the same amount</param>
        protected virtual void MoveNode(TreeNode node, Point2D offset, bool moveDescendants)
        {
            // The move changes only the cached bounds. Elements move later, in one step, when
            // ApplyNodesLocations runs.
            Rectangle2D bounds = GetNodeBounds(node);
            bounds.Offset(offset);
            boundsNodes[node] = bounds;
            if (moveDescendants)
                MoveDescendantNodes(node, offset);
        }
        
        /// <summary>
        /// This method serves the situation when an element is added. It marks the data used internally,
        /// such as Trees and their associated hashtables, as dirty.
        /// </summary>
        protected override void OnAddElement(IElementContainer container, Element element)
        {
            base.OnAddElement(container, element);
            // Element changes made by layout or by connector fixing are the engine's own work and
            // must not trigger a rebuild.
            if (!LayingOutTree && !ValidatingConnection)
                MarkInternalDataDirty();
        }

        /// <summary>
        /// This method serves the addition of menu items to context menu.
        /// </summary>
        protected override void OnCompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
        {
            base.OnCompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

            if (context == ContextMenuContext.ElementOnHost)
            {
                contextMenuNode = null;
                MenuItem item = null;
                // A separator is added only when the menu already had items and at least one item
                // was added here. The new items go at the top, starting at index 0.
                bool addingSeparator = menu.MenuItems.Count > 0;
                int i = 0;
                
                if ((activeObjects.Count == 1) && (activeObjects[0] is Element))
                {
                    Element element = activeObjects[0] as Element;
                    TreeNode ctMenuNode = GetNodeFromElement(element);
                    // The node is kept for the click handlers. It is null when the selection is
                    // not a single tree element.
                    contextMenuNode = ctMenuNode;

                    if (ctMenuNode != null && ctMenuNode.Parent != null)
                    {
                        // A root has no parent and gets no items. Index 0 cannot move up, and the
                        // last child cannot move down.
                        int index = ctMenuNode.Parent.Children.IndexOf(ctMenuNode);
                        bool canMoveUp = (index > 0);
                        bool canMoveDown = (index < ctMenuNode.Parent.Children.Count - 1);

                        if (canMoveUp || canMoveDown)
                        {
                            if (canMoveUp)
                            {
                                item = new CoolMenuItem("Move &up in hierarchy", new EventHandler(OnContextMenuMoveUpClicked));
                                menu.MenuItems.Add(i, item);
                                i++;
                            }
                            if (canMoveDown)
                            {
                                item = new CoolMenuItem("Move &down in hierarchy", new EventHandler(OnContextMenuMoveDownClicked));
                                menu.MenuItems.Add(i, item);
                                i++;
                            }
                        }
                    }
                }
                if (addingSeparator && i>0)
                menu.MenuItems.Add(i, new MenuItem("-"));
            }
        }

        /// <summary>
        /// This method serves the situation when the layout direction is changed from horizontal to vertical.
        /// At such time:
        /// (a) Styles of existing connectors should be converted to support a vertical layout 
        ///     direction (e.g. if an elbow connector is being used, its style should be changed
        ///     from LeftToRight/RightToLeft to TopToBottom/BottomToTop.
        /// (b) If any subclass of TreeLayoutEngine maintains state that depends on LayoutDirection,
        ///     then that state should be adjusted as necessary. For example, the subclass
        ///     RadialTreeLayoutEngine maintains several derived arrays whose elements 
        ///     correspond to top, right, bottom, and left directions; the subclass should
        ///     re-assign these arrays from scratch to reflect the new horizontal orientation.
        /// Note: Connectors should always employ a consistent style. For example, an elbow connector should not
        /// use RightToLeft and TopToBottom style at the same time. OnContainerLayoutDirectionChanged, OnElementsConnected,
        /// and OnElementsDisconnected are the only methods in which TreeLayoutEngine modifies a connector's
        /// style.
        /// </summary>
        protected override void OnContainerLayoutDirectionChanged()
        {
            base.OnContainerLayoutDirectionChanged ();
            // Connector styles depend on direction, so all connectors are checked at the next
            // layout.
            NeedToValidateConnections = true;
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'Move down in hierarchy' item.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'Move down in hierarchy' item.")]
        protected virtual void OnContextMenuMoveDownClicked(object sender, EventArgs e)
        {
            TreeNode ctMenuNode = ContextMenuNode;
            // The node is assumed to still have a sibling in that direction, as it did when the
            // menu was built.
            int index = ctMenuNode.Parent.Children.IndexOf(ctMenuNode);
            TreeNode memberNode = ctMenuNode.Parent.Children[index + 1];
            Element node1Element = ctMenuNode.Tree.GetEdge(ctMenuNode.Parent, ctMenuNode).Element;
            Element node2Element = ctMenuNode.Tree.GetEdge(ctMenuNode.Parent, memberNode).Element;
            // The two connector elements are reordered only if they share a container. Otherwise
            // the click does nothing.
            if (node1Element != null && node2Element != null && node1Element.Container == node2Element.Container)
            {
                BaseObject obj = this.Container.Object;
                // The reorder and the layout after it are grouped as one action.
                ActionUtility.RaiseStartAtomicActionEvent(
                    obj.DiagramHostInstanceId, 
                    "Move down in hierarchy",
                    "Move node down in hierarchy of its siblings");
                bool success = false;
                try
                {
                    int firstIndex = node1Element.Container.Elements.IndexOf(node1Element);
                    int secondIndex = node1Element.Container.Elements.IndexOf(node2Element);
                    // The two sibling connector elements exchange places in their container's
                    // element list, then the parent's subtree is laid out again.
                    node1Element.Container.Elements.Move(node2Element, firstIndex);
                    node1Element.Container.Elements.Move(node1Element, secondIndex);
                    LayoutSubtree(ctMenuNode.Parent);
                    success = true;
                }
                finally
                {
                    // This always ends the group. It passes true when the body did not complete.
                    ActionUtility.RaiseEndAtomicActionEvent(obj.DiagramHostInstanceId, !success);
                }
            }
        }

        /// <summary>
        /// Handles the MenuItem Click event for the context menu 'Move up in hierarchy' item.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'Move up in hierarchy' item.")]
        protected virtual void OnContextMenuMoveUpClicked(object sender, EventArgs e)
        {
            TreeNode ctMenuNode = ContextMenuNode;
            int index = ctMenuNode.Parent.Children.IndexOf(ctMenuNode);
            TreeNode memberNode = ctMenuNode.Parent.Children[index - 1];
            Element node1Element = ctMenuNode.Tree.GetEdge(ctMenuNode.Parent, ctMenuNode).Element;
            Element node2Element = ctMenuNode.Tree.GetEdge(ctMenuNode.Parent, memberNode).Element;
            if (node1Element != null && node2Element != null && node1Element.Container == node2Element.Container)
            {
                BaseObject obj = this.Container.Object;
                ActionUtility.RaiseStartAtomicActionEvent(
                    obj.DiagramHostInstanceId, 
                    "Move up in hierarchy",
                    "Move node up in hierarchy of its siblings");
                bool success = false;
                try
                {
                    int firstIndex = node1Element.Container.Elements.IndexOf(node1Element);
                    int secondIndex = node1Element.Container.Elements.IndexOf(node2Element);
                    // The mirror of the move-down handler: the two connector elements exchange
                    // places in the list, then the parent subtree is laid out.
                    node1Element.Container.Elements.Move(node1Element, secondIndex);
                    node1Element.Container.Elements.Move(node2Element, firstIndex);
                    LayoutSubtree(ctMenuNode.Parent);
                    success = true;
                }
                finally
                {
                    ActionUtility.RaiseEndAtomicActionEvent(obj.DiagramHostInstanceId, !success);
                }
            }
        }

        /// <summary>
        /// This method raises the Continue event.
        /// </summary>
        protected virtual void OnContinue(ContinueTreeLayoutEventArgs e)
        {
            if (this.Continue != null)
                this.Continue(this, e);
        }

        /// <summary>
        /// This method serves the situation when any connection is established between two elements.
        /// At such time:
        /// (a) If any subclass of TreeLayoutEngine maintains state that depends on Elements or 
        ///     ConnectionPoints/PlugPoints, then that state should be adjusted as necessary.
        /// </summary>
        protected override void OnElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
        {
            base.OnElementsConnected (element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
            if (!LayingOutTree && !ValidatingConnection)
                MarkInternalDataDirty();
        }

        /// <summary>
        /// This method serves the situation when any connection is broken for any specific element.
        /// At such time:
        /// (a) If any subclass of TreeLayoutEngine maintains state that depends on Elements or 
        ///     ConnectionPoints/PlugPoints, then that state should be adjusted as necessary.
        /// </summary>
        protected override void OnElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
        {
            base.OnElementsDisconnected (element, connectedElement, changedConnectionPoint, changedPlugPoint , affectedPlugPoint);
            if (!LayingOutTree && !ValidatingConnection)
                MarkInternalDataDirty();
        }

        /// <summary>
        /// This method serves the situation when an element is shown or hidden.
        /// It marks the data used internally, such as Trees and their associated hashtables, as dirty.
        /// </summary>
        protected override void OnElementVisibilityChanged(Element element)
        {
            base.OnElementVisibilityChanged (element);
            if (!LayingOutTree && !ValidatingConnection)
                MarkInternalDataDirty();
        }

        /// <summary>
        /// This method serves the Layout of all elements.
        /// </summary>        
        protected override void OnLayoutElements()
        {
            // A table is created here so that each LayoutSubtree call below finds one already set.
            // Locations are then applied once for all trees.
            boundsNodes = new Hashtable();
            try
            {
                // Reading Trees rebuilds the trees first if they are dirty. The finally block
                // reads the field directly, because by then the trees are current.
                foreach (Tree tree in Trees)
                {
                    // Roots without an element are skipped, because LayoutSubtree throws for them.
                    if (tree.Root.Element != null)
                        LayoutSubtree(tree.Root);
                }
            }
            finally
            {
                ApplyNodesLocations();
                
                if (NeedToValidateConnections)
                {
                    foreach (Tree tree in this.trees)
                    {
                        if (tree.Root.Element != null)
                            ValidateAndFixConnections(tree.Root, LayoutDirection);
                    }
                }
                boundsNodes = null;
                // The flag is cleared even when layout throws, so connectors are not checked again
                // until something sets it.
                NeedToValidateConnections = false;
            }
        }
        
        /// <summary>
        /// This method serves the situation when an element is removed.
        /// It marks the data used internally, such as Trees and their associated hashtables, as dirty.
        /// </summary>
        protected override void OnRemoveElement(IElementContainer container, Element element)
        {
            base.OnRemoveElement(container, element);
            if (!LayingOutTree && !ValidatingConnection)
                MarkInternalDataDirty();
        }

        /// <summary>
        /// This method serves the situation when the Container that employs this layout engine
        /// is updated. It marks the data used internally, such as Trees and their associated
        /// hashtables, as dirty.
        /// </summary>
        protected override void OnUpdateElements(IElementContainer container)
        {
            base.OnUpdateElements(container);
            if (!LayingOutTree && !ValidatingConnection)
                MarkInternalDataDirty();
        }
        
        /// <summary>
        /// This method raises the Continue event and returns the value of the ContinueTreeLayoutEventArgs.Continue flag.
        /// </summary>
        protected bool RaiseContinueEvent(TreeNode root, bool defaultContinueMode)
        {
            ContinueTreeLayoutEventArgs e = new ContinueTreeLayoutEventArgs(root, defaultContinueMode);
            this.OnContinue(e);
            // If no handler changes the flag, this returns defaultContinueMode.
            return e.Continue;
        }

        /// <summary>
        /// This method sets the data used internally, such as Trees and their associated hashtables,
        /// to the given value.
        /// This abstract member is responsible for raising the exceptions:
        /// System.ArgumentNullException if trees is null.
        /// </summary>
        public virtual void SetInternalData(TreeCollection trees)
        {
            if (trees == null)
                throw new ArgumentNullException("trees");
            
            // The old trees are disposed and the collection is cleared first. So the collection
            // passed in must not be the one currently held, or it is emptied before it is indexed.
            ResetInternalData();
            
            this.trees = trees;
            
            foreach (Tree tree in this.trees)
            {
                foreach (TreeNode node in tree.Nodes)
                {
                    // Nodes without an element, and edges without a connector element, are left
                    // out of the lookup tables. Lookups for them return null.
                    if (node.Element != null)
                    {
                        nodeElements[node.Element] = node;
                    
                        foreach (TreeNode childNode in node.Children)
                        {
                            TreeEdge edge = tree.GetEdge(node, childNode);
                            if (edge.Element != null)
                                edgeElements[edge.Element] = edge;
                        }
                    }
                }
            }
            
            internalDataIsDirty = false;
            // New trees may have different parent-child edges, so every connector is checked at
            // the next layout.
            NeedToValidateConnections = true;
        }        

        #endregion

        #region Constructors, Deconstructors, Cloning, Serialization

        /// <summary>
        /// Constructor.
        /// </summary>
        protected TreeLayoutEngineBase()
        {
            this.trees = new TreeCollection();
            this.nodeElements = new Hashtable();
            this.edgeElements = new Hashtable();
            // Starting dirty means the first access to Trees or the lookup tables builds them.
            this.internalDataIsDirty = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected TreeLayoutEngineBase(IElementContainer container)
            : base(container)
        {
            this.trees = new TreeCollection();
            this.nodeElements = new Hashtable();
            this.edgeElements = new Hashtable();
            this.internalDataIsDirty = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected TreeLayoutEngineBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
            this.trees = new TreeCollection();
            this.nodeElements = new Hashtable();
            this.edgeElements = new Hashtable();
            this.internalDataIsDirty = true;
        }

        /// <summary>
        /// This method makes this object ready to be garbage collected.
        /// </summary>
        public virtual void Dispose()
        {
            // Later calls do nothing, so the trees are disposed only once.
            if (!this.disposed)
                ResetInternalData();
            this.disposed = true;
        }

        /// <summary>
        /// This method copies all internal state from a given shallow copy instance
        /// to this instance.
        /// </summary>
        protected override void CloneInternals(ILayoutEngine shallowCopy)
        {
            base.CloneInternals(shallowCopy);
            if (shallowCopy is TreeLayoutEngineBase)
            {
                TreeLayoutEngineBase copy = shallowCopy as TreeLayoutEngineBase;
                // The value is copied through the property, so the copy also marks its trees dirty
                // and raises change events.
                copy.Reversed = Reversed;
            }
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public override void Serialize(StructuredSerializationArchive archive)
        {
            base.Serialize(archive);
            // The version is written before the flag, so reading can tell whether the flag is
            // present.
            archive.WriteVersion((byte) 1, 0, 0, 1);
            archive.Write(this.reversed);
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            base.Deserialize(archive);

            if (archive.ReadVersion((byte) 1, 0, 0, 1) > DottedVersion.BuildVersion(1, 0, 0, 0))
                this.reversed = archive.ReadBoolean();

            // Deserialized settings may change how trees are built, so they are rebuilt on next
            // access.
            MarkInternalDataDirty();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// The Continue event, raised before commencing the layout of 
        /// diagramming elements for a subtree.
        /// </summary>
        [Description("The Continue event, raised before commencing the layout of diagramming elements for a subtree.")]
        public event ContinueTreeLayoutEventHandler Continue;

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the node for which a context menu is invoked. 
        /// </summary>
        [Hookable(false)]
        protected TreeNode ContextMenuNode
        {
            get {return contextMenuNode; }
        }
        
        /// <summary>
        /// Gets a value indicating this instance is disposed or not.
        /// </summary>
        [Browsable(false)]
        public bool Disposed
        {
            get {return disposed;}
        }

        /// <summary>
        /// Internally used and cached to help with synchronization between Element
        /// instances and their corresponding TreeEdge instances.
        /// </summary>
        [Hookable(false)] 
        protected Hashtable EdgeElements
        {
            get 
            {
                if (internalDataIsDirty)
                    SetInternalData(BuildInternalData());
                return edgeElements;
            }
        }
        
        /// <summary>
        /// This property tells whether an auto layout is in progress.
        /// </summary>
        protected bool LayingOutTree
        {
            get {return layingOutTree;}
            set {layingOutTree = value;}
        }
        
        /// <summary>
        /// Gets a value indicating whether the layout direction takes into account the following
        /// properties: ContainerLayoutDirection and reversed.
        /// If reversed is true, replaces the ContainerLayoutDirectiion value with the opposite direction.
        /// For example, if the layout direction is top to bottom, the new layout direction will be
        /// bottom to top.
        /// If reversed is false, returns the ContainerLayoutDirectiion value.
        /// </summary>
        protected override LayoutDirection LayoutDirection
        {
            get
            {
                LayoutDirection direction = base.LayoutDirection;
                // Without Reversed, the container's direction is used unchanged. With it, each
                // direction maps to its opposite, for example TopToBottom to BottomToTop.
                if (!Reversed)
				    return direction;

                switch (direction)
                {
                    case LayoutDirection.LeftToRight:
                        return LayoutDirection.RightToLeft;
                    case LayoutDirection.TopToBottom:
                        return LayoutDirection.BottomToTop;
                    case LayoutDirection.RightToLeft:
                        return LayoutDirection.LeftToRight;
                    case LayoutDirection.BottomToTop:
                        return LayoutDirection.TopToBottom;
                    default:
                        throw new NotImplementedException(string.Format("Support for LayoutDirection.{0} is not implemented", direction));
                }
            }
        }
        
        /// <summary>
        /// Internally used and cached to help with synchronization between Element
        /// instances and their corresponding TreeNode instances.
        /// </summary>
        [Hookable(false)] 
        protected Hashtable NodeElements
        {
            get 
            {
                if (internalDataIsDirty)
                    SetInternalData(BuildInternalData());
                return nodeElements;
            }
        }

        /// <summary>
        /// If set, indicates that all connectors involved in parent-child relationships should be
        /// considered as having their direction reversed.
        /// </summary>
        [DefaultValue(false)]
        [Recordable(true)]
        [Description("Determines whether to treat all connectors as if they were reversed. Set this flag to true when laying out a tree where connectors are directed from child nodes to parent nodes.")]
        [Category("Behavior")]
        public virtual bool Reversed
        {
            get {return reversed;}
            set
            {
                // Setting the same value does nothing and raises no events. A change rebuilds the
                // trees on next access and checks connectors at the next layout.
                if (reversed != value)
                {
                    RaisePropertyChangingEvent("Reversed");
                    reversed = value;
                    MarkInternalDataDirty();
                    NeedToValidateConnections = true;
                    RaisePropertyChangedEvent("Reversed");
                }
            }
        }

        /// <summary>
        /// Internally used and cached to help with layout computations.
        /// </summary>
        [Hookable(false)]
        protected TreeCollection Trees
        {
            get
            {
                // Any access here may rebuild the trees, which replaces all node and edge objects.
                // Nodes kept from before a rebuild no longer match the lookup tables.
                if (internalDataIsDirty)
                    SetInternalData(BuildInternalData());
                return trees;
            }
        }

        #endregion

    }
}
