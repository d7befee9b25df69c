using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base class for force directed graph layout engines that support elements with fixed position.
	/// </summary>
	public abstract class ForceDirectedLayoutEngineBase : GraphLayoutEngineBase, ILayoutEngine
	{
		/// <summary>
		/// Stores the elements selected when a context menu is invoked.
		/// </summary>
		private System.Collections.IList contextMenuActiveObjects;

		/// <summary>
		/// The collection of elements with fixed position.
		/// </summary>
		private SimpleElementCollection fixedElements;

		/// <summary>
		/// Constructor.
		/// </summary>
		protected ForceDirectedLayoutEngineBase()
			: base()
		{
			// Events are hooked here so every change to the fixed set raises property
			// notifications and marks connections for validation.
			this.fixedElements = new SimpleElementCollection ();
			this.HookFixedElementsEvents ();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="container">The container.</param>
		protected ForceDirectedLayoutEngineBase(IElementContainer container)
			: base(container)
		{
			this.fixedElements = new SimpleElementCollection ();
			this.HookFixedElementsEvents ();

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive"></param>
		[Description ("Constructor.")]
		protected ForceDirectedLayoutEngineBase (StructuredDeserializationArchive archive) 
			: base (archive)
		{
			// Events are not hooked here; Deserialize hooks them after it has filled the
			// collection, so reading an archive raises no change events.
			this.fixedElements = new SimpleElementCollection ();
		}

		/// <summary>
		/// This should be overridden for cloning all other member data in this class.
		/// </summary>
		/// <param name="shallowCopy">The clone object.</param>
		protected override void CloneInternals (ILayoutEngine shallowCopy)
		{
			base.CloneInternals (shallowCopy);

			if (shallowCopy is ForceDirectedLayoutEngineBase)
			{
				ForceDirectedLayoutEngineBase layoutEngine = shallowCopy as ForceDirectedLayoutEngineBase;

				// The clone may share state with this engine from a shallow copy, so its set is
				// cleared before it is refilled.
				layoutEngine.fixedElements.Clear ();

				// With the same container the element references can be reused. Otherwise they are
				// matched by name in the clone's container, and names that are not found there are
				// dropped.
				if (layoutEngine.Container == this.Container)
				{
					layoutEngine.fixedElements.AddRange (this.fixedElements);
				}
				else
				{
					for (int i = 0; i < this.fixedElements.Count; i++)
					{
						string elementName = this.fixedElements[i].Name;
						Element element = layoutEngine.Container.Elements[elementName];
						if (element != null)
							layoutEngine.fixedElements.Add (element);
					}
				}
			}
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to use.</param>
		[Description ("Deserializes the object using the given archive.")]
		public override void Deserialize (StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);

			// This version must match the one written by Serialize.
			archive.ReadVersion (1, 0, 0, 0);

			// Layout: a count, then that many element objects, in the order Serialize writes them.
			int elementCount = archive.ReadInt32 ();
			for (int i = 0; i < elementCount; i++)
			{
				this.fixedElements.Add (archive.ReadObject () as Element);
			}

			this.HookFixedElementsEvents ();
		}

		/// <summary>
		/// Frees any resources allocated by this object.
		/// </summary>
		public override void Dispose ()
		{
			try
			{
				// The Disposed check stops the handlers being detached twice, and finally makes
				// sure base.Dispose always runs.
				if (!this.Disposed)
				{
					this.UnhookFixedElementsEvents ();
				}
			}
			finally
			{
				base.Dispose ();
			}
		}

		/// <summary>
		/// Hooks fixed elements events.
		/// </summary>
		protected void HookFixedElementsEvents ()
		{
			if (this.fixedElements != null)
			{
				this.fixedElements.CollectionChanging += new CollectionChangeEventHandler(this.OnFixedElementsCollectionChanging);
				this.fixedElements.CollectionChanged += new CollectionChangeEventHandler(this.OnFixedElementsCollectionChanged);
			}
		}

		/// <summary>
		/// Indicates if the given element is fixed.
		/// </summary>
		public bool IsFixedElement (Element element)
		{
			return (this.FixedElements.Contains (element));
		}

		/// <summary>
		/// Completes the context menu for the given active objects.
		/// </summary>
		protected override void OnCompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.OnCompleteContextMenu (activeObjects, context, interactiveLogicalLocation, menu);

			System.Windows.Forms.MenuItem menuItem = null;
			int contextMenuIndex = 0;

			// A separator is added only when the menu already had items, to split them from the
			// fixed and free entries placed at the top.
			bool addSeperatorAtEnd = (menu.MenuItems.Count > 0);

			if (activeObjects.Count == 1)
			{
				if (activeObjects[0] is Element)
				{
					Element activeObject = activeObjects[0] as Element;

					// The container itself and connectors can't be pinned, so they get no entry.
					if ((activeObject != this.Container as Element) && !activeObject.IsConnector)
					{
						menuItem =  new CoolMenuItem (this.IsFixedElement (activeObject) ? "Set as f&ree for layout" : "Set as &fixed for layout", 
							new EventHandler(this.OnContextMenuToggleFixed));
						menu.MenuItems.Add (contextMenuIndex, menuItem);
						contextMenuIndex++;
					}
				}
			}
			else 
			{
				bool endElementsExist = false;
				bool allEndElementsFree = true;
				bool allEndElementsFixed = true;

				foreach (object activeObject in activeObjects)
				{
					if (activeObject is Element)
					{
						Element endElement = activeObject as Element;

						if (!endElement.IsConnector)
						{
							endElementsExist = true;

							if (this.IsFixedElement (endElement))
							{
								allEndElementsFree = false;
							}
							else
							{
								allEndElementsFixed = false;
							}
						}
					}
				}

				if (endElementsExist)
				{
					// When the selection is all one state a single toggle is enough; a mixed
					// selection gets explicit fixed and free entries so the user decides the
					// result.
					if (allEndElementsFixed || allEndElementsFree)
					{
						{
							menuItem =  new CoolMenuItem (allEndElementsFixed ? "Set all as f&ree for layout" : "Set all as &fixed for layout", 
								new EventHandler(this.OnContextMenuToggleFixed));
							menu.MenuItems.Add (contextMenuIndex, menuItem);
							contextMenuIndex++;
						}
					}
					else
					{
						menuItem =  new CoolMenuItem ("Set all as &fixed for layout", new EventHandler(this.OnContextMenuSetFixed));
						menu.MenuItems.Add (contextMenuIndex, menuItem);
						contextMenuIndex++;

						menuItem =  new CoolMenuItem ("Set all as f&ree for layout", new EventHandler(this.OnContextMenuSetFree));
						menu.MenuItems.Add (contextMenuIndex, menuItem);
						contextMenuIndex++;
					}
				}
			}

			if (contextMenuIndex > 0)
			{
				// The selection is kept so the menu handlers, which get only sender and EventArgs,
				// know which elements to act on.
				this.contextMenuActiveObjects = activeObjects;

				if (addSeperatorAtEnd)
					menu.MenuItems.Add (contextMenuIndex, new MenuItem ("-"));
			}
		}

		/// <summary>
		/// Called when this layout engine's container's spacing has changed.
		/// </summary>
		protected override void OnContainerSpacingChanged ()
		{
			base.OnContainerSpacingChanged ();

			this.NeedToValidateConnections = true;
		}

		/// <summary>
		/// Called when the set as fixed context menu is selected.
		/// </summary>
		protected virtual void OnContextMenuSetFixed(object sender, EventArgs e)
		{
			BaseObject parentContainer = null;
			if (this.Container is Page)
				parentContainer = this.Container as Page;
			else if (this.Container is ElementContainer)
				parentContainer = this.Container as ElementContainer;

			// The start and end atomic action events group all additions into one action; finally
			// makes sure the end event is raised even when an add throws.
			if (parentContainer != null)
				ActionUtility.RaiseStartAtomicActionEvent (parentContainer.DiagramHostInstanceId, "Change FixedElements collection", "Set all selected elements as fixed for " + this.Name + " layout");

			try
			{
				foreach (object o in this.contextMenuActiveObjects)
				{
					if (o is Element)
					{
						Element element = o as Element;

						// The fixed check prevents duplicate entries in the fixed set.
						if (!element.IsConnector && !this.IsFixedElement (element))
							this.FixedElements.Add (element);
					}
				}
			}
			finally
			{
				if (parentContainer != null)
					ActionUtility.RaiseEndAtomicActionEvent (parentContainer.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Called when the set as free context menu is selected.
		/// </summary>
		protected virtual void OnContextMenuSetFree(object sender, EventArgs e)
		{
			BaseObject parentContainer = null;
			if (this.Container is Page)
				parentContainer = this.Container as Page;
			else if (this.Container is ElementContainer)
				parentContainer = this.Container as ElementContainer;

			if (parentContainer != null)
				ActionUtility.RaiseStartAtomicActionEvent (parentContainer.DiagramHostInstanceId, "Change FixedElements collection", "Set all selected elements as free for " + this.Name + " layout");

			try
			{
				foreach (object o in this.contextMenuActiveObjects)
				{
					if (o is Element)
					{
						Element element = o as Element;

						if (!element.IsConnector && this.IsFixedElement (element))
							this.FixedElements.Remove (element);
					}
				}
			}
			finally
			{
				if (parentContainer != null)
					ActionUtility.RaiseEndAtomicActionEvent (parentContainer.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Called when the toggle fixed context menu is selected.
		/// </summary>
		protected virtual void OnContextMenuToggleFixed(object sender, EventArgs e)
		{
			BaseObject parentContainer = null;
			if (this.Container is Page)
				parentContainer = this.Container as Page;
			else if (this.Container is ElementContainer)
				parentContainer = this.Container as ElementContainer;

			if (parentContainer != null)
				ActionUtility.RaiseStartAtomicActionEvent (parentContainer.DiagramHostInstanceId, "Change FixedElements collection", "Toggle the fixed status for all selected elements for " + this.Name + " layout");
				
			try
			{
				foreach (object o in this.contextMenuActiveObjects)
				{
					if (o is Element)
					{
						Element element = o as Element;

						if (!element.IsConnector)
						{
							// Each element is flipped on its own, so a mixed selection ends up
							// with every state reversed and is not made uniform.
							if (this.IsFixedElement (element))
								this.FixedElements.Remove (element);
							else
								this.FixedElements.Add (element);
						}
					}
				}
			}
			finally
			{
				if (parentContainer != null)
					ActionUtility.RaiseEndAtomicActionEvent (parentContainer.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Called when an element's size or position has changed.
		/// </summary>
		/// <param name="element">The element whose size or position has changed.</param>
		protected override void OnElementSizePositionChanged(Element element)
		{
			base.OnElementSizePositionChanged (element);

			// Moves that the layout makes itself are ignored; only moves of elements that have a
			// graph node mark connections for revalidation.
			if (!this.LayingOutGraph && this.GetNodeFromElement (element) != null)
				this.NeedToValidateConnections = true;
		}

		/// <summary>
		/// Called when the fixed elements collection has changed.
		/// </summary>
		protected virtual void OnFixedElementsCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			this.NeedToValidateConnections = true;

			this.RaisePropertyChangedEvent ("FixedElements");
		}

		/// <summary>
		/// Called when the fixed elements collection is about to change.
		/// </summary>
		protected virtual void OnFixedElementsCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangingEvent ("FixedElements");
		}

		/// <summary>
		/// Called prior to the specified element being removed from the specified container.
		/// </summary>
		/// <param name="container">The container from which the element is being removed.</param>
		/// <param name="element">The element being removed.</param>
		protected override void OnRemoveElement(IElementContainer container, Element element)
		{
			base.OnRemoveElement (container, element);

			// Changes made while laying out or while validating a connection are skipped, so the
			// fixed set is only edited for removals that come from elsewhere.
			if (!this.LayingOutGraph && !this.ValidatingConnection && this.FixedElements.Contains (element))
			{
				this.FixedElements.Remove (element);
			}
		}

		/// <summary>
		/// Called whenever this layout engine's list of elements are updated,
		/// which generally happens after it's container is laid out.
		/// </summary>
		/// <param name="container">The container whose elements are being updated.</param>
		protected override void OnUpdateElements(IElementContainer container)
		{
			base.OnUpdateElements (container);
			
			if (!this.LayingOutGraph && !this.ValidatingConnection)
			{
				// The loop runs backwards, so a removal doesn't shift the indexes still to be
				// visited.
				for (int i = this.FixedElements.Count-1; i >= 0; i--)
				{
					Element fixedElement = this.FixedElements[i];
					if (!container.Elements.Contains (fixedElement))
						this.FixedElements.Remove (fixedElement);
				}
			}
		}


		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to use.</param>
		[Description ("Serializes the object using the given archive.")]
		public override void Serialize (StructuredSerializationArchive archive)
		{
			base.Serialize (archive);

			archive.WriteVersion (1, 0, 0, 0);

			// Writes the count and then the elements, which is the layout Deserialize reads.
			int fixedElementCount = this.fixedElements.Count;

			archive.Write (fixedElementCount);

			for (int i = 0; i < fixedElementCount; i++)
			{
				archive.WriteObject (this.fixedElements[i]);
			}
		}

		/// <summary>
		/// Unhooks fixed elements events.
		/// </summary>
		protected void UnhookFixedElementsEvents ()
		{
			if (this.fixedElements != null)
			{
				this.fixedElements.CollectionChanging -= new CollectionChangeEventHandler(this.OnFixedElementsCollectionChanging);
				this.fixedElements.CollectionChanged -= new CollectionChangeEventHandler(this.OnFixedElementsCollectionChanged);
			}
		}

		/// <summary>
		/// Validates the connection and fixes it if it is bad.
		/// </summary>
		protected virtual void ValidateAndFixConnection (GraphNode source, GraphNode sink)
		{
			IConnector connector = source.Graph.GetEdge (source, sink).Element as IConnector;
			if (connector != null)
			{
				Element thisEnd = source.Element;
				PlugPoint thisEndPlugPoint = connector.GetPlugPoint (PlugPointType.Start);
				if (thisEndPlugPoint.ConnectedTo != null)
					thisEnd = thisEndPlugPoint.ConnectedTo.Owner;

				Element otherEnd = sink.Element;
				PlugPoint otherEndPlugPoint = connector.GetPlugPoint (PlugPointType.End);
				if (otherEndPlugPoint.ConnectedTo != null)
					otherEnd = otherEndPlugPoint.ConnectedTo.Owner;

				ConnectionPoint thisEndToConnectTo, otherEndToConnectTo;
				ElementFunctionality.GetClosestConnectionPoints (thisEnd, otherEnd, thisEndPlugPoint, otherEndPlugPoint,
					out thisEndToConnectTo, out otherEndToConnectTo);

				// The ValidatingConnection flag is set while plug points are reattached, so
				// removal and update callbacks caused by this rewiring leave the fixed set alone.
				this.ValidatingConnection = true;
				thisEndPlugPoint.ConnectedTo = thisEndToConnectTo;
				otherEndPlugPoint.ConnectedTo = otherEndToConnectTo;
				// Automatic rerouting is turned on for routing lines so the path follows the new
				// connection points.
				if (connector is ElementRoutingLine)
					(connector as ElementRoutingLine).RerouteAutomatically = true;
				this.ValidatingConnection = false;
			}
		}

		/// <summary>
		/// Gets the collection of elements with fixed position on the external face of this layout area.
		/// </summary>
		[Hookable (true)]
		[Description ("The collection of elements with fixed position on the external face of the layout area.")]
		[Editor(typeof(ForceDirectedFixedElementsCollectionEditor), typeof(UITypeEditor))]
		public SimpleElementCollection FixedElements
		{
			get { return this.fixedElements; }
		}
	}
}
