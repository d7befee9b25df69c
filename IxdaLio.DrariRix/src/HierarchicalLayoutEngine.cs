/*
 * Lays out a graph in layers, with the user's own layers taking priority over automatic layering.
 * The engine keeps a list of page layers and keeps it in step with the page's layer collection
 * through event handlers, dropping entries the page removes or no longer holds. Each change to the
 * per-layer limit, the crossing option or the layer list sets NeedToValidateConnections and raises
 * the property changing and changed events. Serialize writes the limit, the layers and then the
 * crossing flag, and Deserialize reads them back in the same order before it hooks the events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Generator;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Summary description for HierarchicalLayoutEngine.
	/// </summary>
	public class HierarchicalLayoutEngine : LayeredGraphLayoutEngine
	{
		/// <summary>
		/// NoLimit by default; the setter accepts a finite value only if it is at least 1.
		/// </summary>
		MaxLimit		elementsPerLayerLimit;
		/// <summary>
		/// User-chosen layers; the changing handler throws if an added layer's Page differs from
		/// this engine's Page.
		/// </summary>
		SimpleLayerCollection layers;
		bool optimizeConnectorCrossings;

		#region Construction

		/// <summary>
		/// Page may be null here, in which case HookPageEvents subscribes to nothing.
		/// </summary>
		public HierarchicalLayoutEngine()
		{
			elementsPerLayerLimit = MaxLimit.NoLimit;
			layers = new SimpleLayerCollection();
			optimizeConnectorCrossings = true;
			HookLayersEvents();
			HookPageEvents();
		}

		public HierarchicalLayoutEngine(IElementContainer container)
			: base(container)
		{
			elementsPerLayerLimit = MaxLimit.NoLimit;
			layers = new SimpleLayerCollection();
			optimizeConnectorCrossings = true;
			HookLayersEvents();
			HookPageEvents();
		}

		/// <summary>
		/// Hooks no events: Deserialize does that after it has read the layers, so adding them
		/// skips the same-page check.
		/// </summary>
		[Description("Constructor.")]
		protected HierarchicalLayoutEngine(StructuredDeserializationArchive archive)
			: base(archive)
		{
			elementsPerLayerLimit = MaxLimit.NoLimit;
			layers = new SimpleLayerCollection();
			optimizeConnectorCrossings = true;
		}

		#endregion

		#region Public functions

		[Browsable(false)]
		public override string Description
		{
			get { return "Hierarchical layout engine"; }
		}

		[Recordable(true)]
		[Description("The maximum number of elements that will be placed on single layer during the layout. This number affects the width and height of the area that bounds the elements after the layout. Use NoLimit value to let the engine choose the appropriate number of elements per layer that allow for compact drawing of the laid out elements.")]
		[Category("Behavior")]
		public MaxLimit ElementsPerLayerLimit
		{
			get { return elementsPerLayerLimit; }
			set
			{
				if (elementsPerLayerLimit != value)
				{
					// Zero or a negative finite value throws, for example Value 0; NoLimit is
					// accepted whatever its Value.
					if (!value.IsInfinite && value.Value <= 0)
						throw new ArgumentException("Iterations limit cannot be set to zero or negative value.", "value");

					RaisePropertyChangingEvent("ElementsPerLayerLimit");
					elementsPerLayerLimit = value;
					NeedToValidateConnections = true;
					RaisePropertyChangedEvent("ElementsPerLayerLimit");
				}
			}
		}

		[Hookable(true)]
		[Description("The collection of layers which determines the hierarchal layering of the diagramming elements.")]
		[Editor(typeof(IxdaLio.DrariRix.Design.HierarchyLayersCollectionEditor), typeof(UITypeEditor))]
		public SimpleLayerCollection Layers
		{
			get { return layers; }
		}

		[Browsable(false)]
		public override string Name
		{
			get { return "Hierarchical"; }
		}

		[Recordable(true)]
		[Description("Determines whether to run the optimization that tries to rearrange elements in a layer to reduce the number of connector crossings between elements on two adjacent layers.")]
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool OptimizeConnectorCrossings
		{
			get
			{
				return optimizeConnectorCrossings;
			}
			set
			{
				if (optimizeConnectorCrossings != value)
				{
					RaisePropertyChangingEvent("OptimizeConnectorCrossings");
					optimizeConnectorCrossings = value;
					NeedToValidateConnections = true;
					RaisePropertyChangedEvent("OptimizeConnectorCrossings");
				}
			}
		}

		#endregion

		#region Private functions

		/// <summary>
		/// Builds the layers from the user's layers, mapping each element to its node and keeping
		/// only nodes that are present in the graph. A node listed in several layers goes only into
		/// the first one: with A{e1,e2} and B{e2,e3}, e2 lands in A and B gets only e3. Layers left
		/// empty are skipped. If no user layer yields a node, the graph assigns the layers itself,
		/// using the limit and AllowConnectedElementsOnSameLayer.
		/// </summary>
		protected override GraphLayerCollection AssignLayers(Graph graph)
		{
			GraphLayerCollection layers = null;
			if (this.Layers.Count > 0)
			{
				// Copy the information about layers
				layers = new GraphLayerCollection();
				Hashtable existingNodes = new Hashtable();
				for (int ii = 0; ii < this.Layers.Count; ii++)
				{
					Layer userLayer = this.Layers[ii];
					IxdaLio.DrariRix.Generator.GraphLayer graphLayer = new GraphLayer();
					foreach (Element element in userLayer.Elements)
					{
						GraphNode node = GetNodeFromElement(element);
						if (node != null)
						{
							if (graph.ContainsNodeID(node.ID))
							{
								// Swaps in the graph's own node instance for that ID, so the
								// layers and existingNodes hold this graph's nodes.
								node = graph[node.ID];
								if (!existingNodes.Contains(node))
								{
									graphLayer.Add(node);
									existingNodes[node] = graphLayer;
								}
							}
						}
					}
					if (graphLayer.Count > 0)
						layers.Add(graphLayer);
				}

				if (layers.Count > 0)
					graph.ValidateAndFixLayers(layers, true);
				else
					layers = null;
			}

			if (layers == null)
				layers = graph.AssignLayers(ElementsPerLayerLimit, AllowConnectedElementsOnSameLayer);

			return layers;
		}

		/// <summary>
		/// Copies the settings through the property setters, so the copy raises its own change
		/// events. With the same container, the copy shares these Layer objects. Otherwise each
		/// layer is looked up by name on the copy's page.
		/// </summary>
		protected override void CloneInternals(ILayoutEngine shallowCopy)
		{
			base.CloneInternals (shallowCopy);

			if (shallowCopy is HierarchicalLayoutEngine)
			{
				HierarchicalLayoutEngine layoutEngine = shallowCopy as HierarchicalLayoutEngine;

				layoutEngine.ElementsPerLayerLimit = this.ElementsPerLayerLimit;
				layoutEngine.OptimizeConnectorCrossings = this.OptimizeConnectorCrossings;

				// Copy the layers, but that's very tricky if the new layout engine is associated with different graphic, or if
				// it's associated with the current graphic but assigned to a different design
				layoutEngine.layers.Clear();
				if (layoutEngine.Container == this.Container)
				{
					for (int ii = 0; ii < this.layers.Count; ii++)
						layoutEngine.layers.Add(this.layers[ii]);
				}
				else
				{
					Page thisPage = this.Page;
					Page copyPage = layoutEngine.Page;
					for (int ii = 0; ii < this.layers.Count; ii++)
					{
						string layerName = this.layers[ii].Name;
						// A name that finds no layer on the copy's page gives null and is skipped,
						// so the copy can end up with fewer layers.
						Layer newLayer = copyPage.Layers[layerName];
						if (newLayer != null)
							layoutEngine.layers.Add(newLayer);
					}
				}
			}
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);

			int version = archive.ReadVersion(1, 0, 0, 1);

			elementsPerLayerLimit = DomSerializationHelper.ReadMaxLimit(archive);

			int layersCount = archive.ReadInt32();
			for (int index = 0; index < layersCount; index++)
				layers.Add(archive.ReadObject() as Layer);

			if (version > DottedVersion.BuildVersion(1, 0, 0, 0))
				optimizeConnectorCrossings = archive.ReadBoolean();

			HookLayersEvents();
			HookPageEvents();
		}

		/// <summary>
		/// Unhooks only once. base.Dispose sits in finally, so it runs even if unhooking throws.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (!Disposed)
				{
					UnhookLayersEvents();
					UnhookPageEvents();
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		protected void HookLayersEvents()
		{
			if (layers != null)
			{
				layers.CollectionChanging += new CollectionChangeEventHandler(OnLayersCollectionChanging);
				layers.CollectionChanged += new CollectionChangeEventHandler(OnLayersCollectionChanged);
			}
		}

		protected void HookPageEvents()
		{
			if (Page != null)
			{
				if (Page.Layers != null)
					Page.Layers.CollectionChanged += new CollectionChangeEventHandler(OnPageLayersCollectionChanged);
			}
		}

		protected virtual void OnLayersCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			NeedToValidateConnections = true;
			RaisePropertyChangedEvent("Layers");
		}

		/// <summary>
		/// The check runs before the changing event, so a rejected add throws without raising
		/// PropertyChanging.
		/// </summary>
		protected virtual void OnLayersCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			if (e.Action == CollectionChangeAction.Add)
			{
				if ((e.Element as Layer).Page != this.Page)
					throw new Exception("Adding a layer from different page is not supported!");
			}

			RaisePropertyChangingEvent("Layers");
		}

		/// <summary>
		/// Does nothing while the sending Page is disposing. On Remove, dropping the layer from
		/// Layers fires this engine's own collection events, and those already set
		/// NeedToValidateConnections, hence the early return. On a Refresh with no element, every
		/// layer the page no longer holds is pruned. Validation is then flagged for a global
		/// refresh, or for one that concerns a layer this engine holds.
		/// </summary>
		protected virtual void OnPageLayersCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			if (!(sender is Page) || !((sender as Page).Disposing))
			{
				if (e.Action == CollectionChangeAction.Remove)
				{
					Layer removedLayer = e.Element as Layer;
					if (removedLayer != null)
					{
						if (this.Layers.Contains(removedLayer))
						{
							this.Layers.Remove(removedLayer);
							return;
						}
					}
				}
				else if (e.Action == CollectionChangeAction.Refresh)
				{
					if (e.Element == null && this.Page != null)
					{
						// Walks backwards so RemoveAt never shifts an index not yet visited: with
						// 3 layers, removing index 1 leaves index 0 unchanged.
						for (int index = this.Layers.Count - 1; index >= 0; index--)
						{
							Layer layer = this.Layers[index] as Layer;
							if (!this.Page.Layers.Contains(layer))
								this.Layers.RemoveAt(index);
						}
					}
					if (e.Element == null || this.Layers.Contains(e.Element as Layer))
						NeedToValidateConnections = true;
				}
			}
		}

		/// <summary>
		/// First turns the graph into a proper layered graph, which returns the auxiliary nodes and
		/// the replaced edges. Only after that does it optionally reorder nodes within the same
		/// layers to cut crossings.
		/// </summary>
		protected override GraphNodeCollection OptimizeGraphLayering(Graph graph, GraphLayerCollection layers, out GraphEdgeCollection replacedEdges)
		{
			GraphNodeCollection auxNodes = graph.ConvertToProperLayeredGraph(layers, out replacedEdges);

			if (OptimizeConnectorCrossings)
				graph.ReduceEdgeCrossings(layers);

			return auxNodes;
		}

		public void ResetElementsPerLayerLimit()
		{
			ElementsPerLayerLimit = MaxLimit.NoLimit;
		}

		/// <summary>
		/// Writes version 1.0.0.1. The field order here must match the order Deserialize reads.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize (archive);

			// Serialization version
			archive.WriteVersion(1, 0, 0, 1);

			DomSerializationHelper.WriteMaxLimit(archive, elementsPerLayerLimit);

			int layersCount = layers.Count;
			archive.Write(layersCount);
			for (int index = 0; index < layersCount; index++)
				archive.WriteObject(layers[index]);

			archive.Write(optimizeConnectorCrossings);
		}

		/// <summary>
		/// Removing a new delegate instance works because delegates compare equal when their target
		/// and method match.
		/// </summary>
		protected void UnhookLayersEvents()
		{
			if (layers != null)
			{
				layers.CollectionChanging -= new CollectionChangeEventHandler(OnLayersCollectionChanging);
				layers.CollectionChanged -= new CollectionChangeEventHandler(OnLayersCollectionChanged);
			}
		}

		protected void UnhookPageEvents()
		{
			if (Page != null)
			{
				if (Page.Layers != null)
					Page.Layers.CollectionChanged -= new CollectionChangeEventHandler(OnPageLayersCollectionChanged);
			}
		}
		#endregion
    }
}
