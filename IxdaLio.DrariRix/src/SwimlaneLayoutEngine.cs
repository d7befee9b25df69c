/*
 * Lays out diagram elements as swimlanes, where each chain of connected elements is cut into lanes
 * of at most ElementsPerLane elements placed side by side. BuildInternalData turns the container's
 * connections into depth-first trees. OnLayoutSubtree hands a node's tree to LayoutPath, which
 * moves each element beside its predecessor, or beside the previous lane's first element at a lane
 * start. It can then re-anchor the linking connector through ValidateAndFixConnection.
 * ElementsPerLane is serialized after the base state and copied into clones.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix 
{
	public class SwimlaneLayoutEngine : TreeLayoutEngineBase, ILayoutEngine
	{
		/// <summary>
		/// This is the maximum number of elements per lane. Every constructor starts it at 4,
		/// matching the DefaultValue attribute, and LayoutPath takes a modulo by it, so it must
		/// stay positive.
		/// </summary>
		int elementsPerLane;
		public SwimlaneLayoutEngine() 
		{
			elementsPerLane = 4;
		}

		public SwimlaneLayoutEngine(IElementContainer container) : base(container)
		{
			elementsPerLane = 4;
		}

		[
		Description("Constructor.")
		]
		protected SwimlaneLayoutEngine(StructuredDeserializationArchive archive) : base(archive)
		{
			elementsPerLane = 4;
		}

		protected override Generator.TreeCollection BuildInternalData()
		{
			Generator.TreeCollection trees = new Generator.TreeCollection();

			Generator.Graph entireGraph;
			// Reversed selects the reversed graph builder, and ValidateAndFixConnection swaps the
			// Start and End plug points to match.
			if(Reversed) 
				entireGraph = IxdaLio.DrariRix.Generator.Graph.FromDiagramReversed(Container, true);
			else
				entireGraph = IxdaLio.DrariRix.Generator.Graph.FromDiagram(Container, true);
			foreach(IxdaLio.DrariRix.Generator.Graph graph in entireGraph.ExtractConnectedGraphs())
			{
				ConnectionFlow flow = ConnectionFlow.Outgoing;
				while(true)
				{
					int best = int.MinValue;
					Generator.GraphNode bestNode = null;
					foreach(Generator.GraphNode node in graph)
					{
						// The score favours nodes with no connections against the flow. In
						// Outgoing flow, a node with 3 outgoing and 0 incoming scores 3, while one
						// with 5 outgoing and 1 incoming scores 5 - 10000 = -9995, so the first
						// node becomes root. On ties the earlier node is kept, because the
						// comparison is strict.
						int current = (flow == ConnectionFlow.Outgoing) ?
							node.OutgoingConnections.Count - node.IncomingConnections.Count * 10000  :
							node.IncomingConnections.Count - node.OutgoingConnections.Count * 10000;
						if(best < current)
						{
							best = current;
							bestNode = node;
						}
					}
					Generator.Tree tree = graph.GetDFSTree(bestNode, flow);
					trees.Add(tree);
					// When one tree covers the whole component, the loop ends. Otherwise its nodes
					// are removed and the rest is searched again with the flow flipped.
					if(tree.Count == graph.Count) break;
					foreach(IxdaLio.DrariRix.Generator.TreeNode node in tree.Nodes)
						graph.RemoveNodeID(node.ID);
					flow = (flow == ConnectionFlow.Outgoing) ? ConnectionFlow.Incoming : ConnectionFlow.Outgoing ;
				}
				// Each component graph, and then the whole graph, is disposed once its trees are
				// built.
				graph.Dispose();
			}
			entireGraph.Dispose();
			return trees;
		}
 
		/// <summary>
		/// The lane size is copied through the property. When it differs, this raises the clone's
		/// change events and marks the clone's connections for validation.
		/// </summary>
		protected override void CloneInternals(ILayoutEngine shallowCopy)
		{
			base.CloneInternals (shallowCopy);
			if(shallowCopy is SwimlaneLayoutEngine)
			{
				SwimlaneLayoutEngine layoutEngine = shallowCopy as SwimlaneLayoutEngine;
				layoutEngine.ElementsPerLane = ElementsPerLane;
			}
		}

		[
		Description("Deserializes the object using the given archive.")
		]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);
			archive.ReadVersion(1, 0, 0, 0);
			elementsPerLane = archive.ReadInt32();
		}

		/// <summary>
		/// Gives an element's location and bounds in this engine's Container coordinates,
		/// converting through world coordinates when the element sits in another container.
		/// </summary>
		private void GetElementCoordinates(Element element, out Point2D elementLocation, out Rectangle2D elementBounds)
		{
			elementLocation = element.Location;
			elementBounds = element.Bounds;

			if(element.Container != Container)
			{
				elementLocation = CoordinateConverter.ContainerToWorld(element, elementLocation);
				elementLocation = Container.WorldToContainer(elementLocation);
				IGeometryPrimitive elementGeometry = elementBounds;
				elementGeometry = CoordinateConverter.ContainerToWorld(element, elementGeometry);
				elementGeometry = Container.WorldToContainer(elementGeometry);
				elementBounds = elementGeometry.Bounds;
			}
		}

		protected virtual void LayoutPath(Generator.Tree path, LayoutDirection layoutDirection, Size2D distanceBetweenElements, int elementsPerLane)
		{
			if (!path.IsEmpty)
			{
				Generator.TreeNode firstNode = path.Root;
				// RaiseContinueEvent can stop the layout of this path.
				if(RaiseContinueEvent(firstNode, true))
				{
					//First layer out the path
					SimpleElementCollection elements = new SimpleElementCollection();
					// Only the first child of each node is followed, so a tree is laid out as one
					// straight path. The walk stops at a node with no element or no children.
					while(true)
					{
						if(firstNode.Element == null) break;
						elements.Add(firstNode.Element);
						if(firstNode.Children.Count <= 0) 
							break;
						else
							firstNode = firstNode.Children[0];	
					}
					// For top-to-bottom and bottom-to-top, a lane is a column stacked vertically
					// and new lanes advance to the right. Otherwise a lane is a row and new lanes
					// advance downward.
					bool horizontal = 
						layoutDirection == LayoutDirection.TopToBottom ||
						layoutDirection == LayoutDirection.BottomToTop;
					bool topOrLeft = 
						layoutDirection == LayoutDirection.TopToBottom ||
						layoutDirection == LayoutDirection.LeftToRight;

					// Element 0 stays where it is and anchors the rest. With 4 per lane, elements
					// 1 to 3 follow their predecessor, element 4 starts a lane beside element 0,
					// and element 8 starts one beside element 4.
					for(int c = 1; c < elements.Count; ++c)
					{
						Element elem = elements[c];
						elem.RaiseStartLayoutEvent(this);
						Size2D elemSize = elem.Size;
						Point2D elemPoint = elem.Location;
						Element compare = null;
						bool elementsOnDifferentLanes = false;
						if(c % elementsPerLane == 0)
						{
							elementsOnDifferentLanes = true;
							compare = elements[c - elementsPerLane];
							Point2D comparePoint;
							Rectangle2D compareBounds;
							GetElementCoordinates(compare, out comparePoint, out compareBounds);
							// With one element per lane, the element is centred on the compared
							// one. With more, its leading edge lines up with that element's edge,
							// for example the tops for top-to-bottom. Adding half the size treats
							// Location as the element's centre.
							if(elementsPerLane == 1)
							{
								if(horizontal)
									elemPoint.Y = comparePoint.Y;
								else
									elemPoint.X = comparePoint.X;
							}
							else
							{
								if(horizontal)
								{
									if(topOrLeft)
										elemPoint.Y = compareBounds.Top + elemSize.Height / 2;
									else
										elemPoint.Y = compareBounds.Bottom - elemSize.Height / 2;
								}
								else
								{
									if(topOrLeft)
										elemPoint.X = compareBounds.Left +  elemSize.Width / 2;
									else
										elemPoint.X = compareBounds.Right - elemSize.Width / 2;
								}
							}
							// The new lane goes past the far edge of the previous lane's first
							// element, plus the spacing gap.
							if(horizontal)
								elemPoint.X = compareBounds.Right + distanceBetweenElements.Width + elemSize.Width / 2;
							else
								elemPoint.Y = compareBounds.Bottom + distanceBetweenElements.Height + elemSize.Height / 2;
						}
						else
						{
							// Within a lane the element goes past its predecessor's edge by the
							// gap and keeps the predecessor's other coordinate. For top-to-bottom,
							// with a predecessor bottom of 100, a gap of 20 and a height of 40, Y
							// becomes 100 + 20 + 20 = 140.
							compare = elements[c - 1];
							Point2D comparePoint;
							Rectangle2D compareBounds;
							GetElementCoordinates(compare, out comparePoint, out compareBounds);
							if(horizontal)
							{
								if(topOrLeft)
									elemPoint.Y = compareBounds.Bottom + distanceBetweenElements.Height + elemSize.Height / 2;
								else
									elemPoint.Y = compareBounds.Top - distanceBetweenElements.Height - elemSize.Height / 2;
								elemPoint.X = comparePoint.X;
							}
							else
							{
								if(topOrLeft)
									elemPoint.X = compareBounds.Right + distanceBetweenElements.Width + elemSize.Width / 2;
								else
									elemPoint.X = compareBounds.Left - distanceBetweenElements.Width - elemSize.Width / 2;
								elemPoint.Y = comparePoint.Y;
							}
						}

						// The point was worked out in Container coordinates, so it is converted
						// back into the element's own container before it is assigned.
						if(elem.Container != Container)
						{
							elemPoint = Container.ContainerToWorld(elemPoint);
							elemPoint = CoordinateConverter.WorldToContainer(elem, elemPoint);
						}
						elem.Location = elemPoint;
						// The elementsOnDifferentLanes flag makes the connector leave toward the
						// next lane instead of along the lane.
						if(NeedToValidateConnections)
						{
							IxdaLio.DrariRix.Generator.TreeNode current = 
								GetNodeFromElement(elem);
							if(ValidateConnections || current.Tree.
								GetEdge(current.Parent, current).Element == null)
								ValidateAndFixConnection(current.Parent, current, 
									layoutDirection, elementsOnDifferentLanes);
						}
						elem.RaiseFinishLayoutEvent(this);
					}
				}
			}
		}
		
		protected override void OnLayoutSubtree(IxdaLio.DrariRix.Generator.TreeNode node)
		{
 			// The whole tree of the node is laid out, with RecommendedDistance as the gap between
 			// elements.
 			LayoutPath(node.Tree, this.LayoutDirection, this.RecommendedDistance, ElementsPerLane);
		}

		[
		Description("Serializes the object using the given archive.")
		]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// The base state is written first and the lane block after it, the same order
			// Deserialize reads them in.
			base.Serialize (archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(elementsPerLane);
		}

		
		/// <summary>
		/// LayoutPath calls the four-argument overload, so a call to this form changes no
		/// connections.
		/// </summary>
		protected override void ValidateAndFixConnection(IxdaLio.DrariRix.Generator.TreeNode parent, IxdaLio.DrariRix.Generator.TreeNode child, LayoutDirection layoutDirection)
		{
			//Do not call to base since we have our own way to route disconnected lines.
		}

		protected void ValidateAndFixConnection(IxdaLio.DrariRix.Generator.TreeNode parent, IxdaLio.DrariRix.Generator.TreeNode child, LayoutDirection layoutDirection, bool elementsOnDifferentLanes)
		{
			IConnector connector = 
				parent.Tree.GetEdge(parent, child).Element as IConnector;
			if(connector != null)
			{
				Element from = parent.Element;
				// If a plug point is already attached, the owner of what it is attached to
				// replaces the tree element as that endpoint.
				PlugPoint fromPoint = connector.GetPlugPoint(!Reversed ?	
					PlugPointType.Start : PlugPointType.End);
				if(fromPoint.ConnectedTo != null)
					from = fromPoint.ConnectedTo.Owner;

				Element to = child.Element;
				PlugPoint toPoint = connector.GetPlugPoint(!Reversed ?
					PlugPointType.End : PlugPointType.Start);
				if(toPoint.ConnectedTo != null)
					to = toPoint.ConnectedTo.Owner;
				
				ElementPointPositionType fromType = ElementPointPositionType.MiddleCenter;
				ElementPointPositionType toType = ElementPointPositionType.MiddleCenter;

				// Within a lane the connector runs along the lane direction, for example from
				// right side to left side for left-to-right. Across lanes it faces the new lane:
				// bottom to top when lanes advance downward, right to left when they advance
				// rightward. Any other direction keeps both anchors at middle centre.
				switch(layoutDirection)
				{
					case LayoutDirection.LeftToRight:
						if(!elementsOnDifferentLanes)
						{
							fromType = ElementPointPositionType.MiddleRight;
							toType = ElementPointPositionType.MiddleLeft;
						}
						else
						{
							fromType = ElementPointPositionType.BottomCenter;
							toType = ElementPointPositionType.TopCenter;
						}
						break;
					case LayoutDirection.TopToBottom:
						if(!elementsOnDifferentLanes)
						{
							fromType = ElementPointPositionType.BottomCenter;
							toType = ElementPointPositionType.TopCenter;
						}
						else
						{
							fromType = ElementPointPositionType.MiddleRight;
							toType = ElementPointPositionType.MiddleLeft;
						}
						break;
					case LayoutDirection.RightToLeft:
						if(!elementsOnDifferentLanes)
						{
							fromType = ElementPointPositionType.MiddleLeft;
							toType = ElementPointPositionType.MiddleRight;
						}
						else
						{
							fromType = ElementPointPositionType.BottomCenter;
							toType = ElementPointPositionType.TopCenter;
						}
						break;
					case LayoutDirection.BottomToTop:
						if(!elementsOnDifferentLanes)
						{
							fromType = ElementPointPositionType.TopCenter;
							toType = ElementPointPositionType.BottomCenter;
						}
						else
						{
							fromType = ElementPointPositionType.MiddleRight;
							toType = ElementPointPositionType.MiddleLeft;
						}
						break;
				}

				// Picks the output and input connection points closest to the chosen positions,
				// given the current plug points.
				ConnectionPoint fromConnection = 
					ElementFunctionality.GetClosestConnectionPoint(from, ConnectionPointType.Output, fromType, fromPoint);
				ConnectionPoint toConnection = 
					ElementFunctionality.GetClosestConnectionPoint(to, ConnectionPointType.Input, toType, toPoint);
				
				ValidatingConnection = true; //Prevent recursion.

				fromPoint.ConnectedTo = fromConnection;
				toPoint.ConnectedTo = toConnection;

				if(connector is ElementRoutingLine)
					(connector as ElementRoutingLine).RerouteAutomatically = true;

				ValidatingConnection = false;
			}
		}

		[
		Browsable(false)
		]
		public override string Description
		{
			get
			{
				return "Swimlane layout engine";
			}
		}

		[
		DefaultValue(4),
		Browsable(true),
		Recordable(true),
		Description("The maximum number of elements allowed per lane.")
		]
		public int ElementsPerLane
		{
			get
			{
				return elementsPerLane;
			}
			set
			{
				// Setting the current value does nothing. Zero or a negative value is rejected
				// before any event fires, which keeps the modulo in LayoutPath valid.
				if(elementsPerLane != value)
				{
					if(value <= 0) throw new ArgumentException("Elements per lane value cannot be set to zero or negative value.", "value");
					RaisePropertyChangingEvent("ElementsPerLane");
					elementsPerLane = value;
					// A new lane size changes which links cross lanes, so connections are marked
					// for re-anchoring.
					NeedToValidateConnections = true;
					RaisePropertyChangedEvent("ElementsPerLane");
				}
			}
		}

		[
		Browsable(false)
		]
		public override string Name
		{
			get
			{
				return "Swimlane";
			}
		}
	}
}
