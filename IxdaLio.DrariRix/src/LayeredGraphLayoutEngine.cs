using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;

using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// This is abstract base class for all layered graph layout engines.
	/// </summary>
	public abstract class LayeredGraphLayoutEngine : GraphLayoutEngineBase
	{
		#region VARIABLES
		private bool allowConnectedElementsOnSameLayer = false;
		#endregion

		#region CONSTRUCTORS
		/// <summary>
		/// This is the constructor which creates an empty layout.
		/// </summary>
		protected LayeredGraphLayoutEngine()
			: base()
		{
		}

		/// <summary>
		/// This is the constructor which creates a layout for the given container and assigns
		/// it to the container.
		/// </summary>
		/// <param name="container">
		///	This is the IElementContainer for the layout to be used.
		///	If the value is <b>null</b> then the layout will not be assigned to any container.
		///	Only layouts of type GraphLayoutEngineBase are allowed to be shared between ElementContainers.
		/// <br>Abstract, No Default.</br></param>
		protected LayeredGraphLayoutEngine(IElementContainer container)
			: base(container)
		{
		}

		/// <summary>
		///	This is the constructor which creates the object with the given serialization archive.
		/// </summary>
		/// <param name="archive">
		///	This is the archive to recreate the object from.
		/// <br>Abstract, No Default.</br></param>
		[Description("Constructor.")]
		protected LayeredGraphLayoutEngine(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}
		#endregion

		#region EVENTS
		/// <summary>
		/// This event is raised when the layout is about to set location of the elements on the container.
		/// </summary>
		/// <permissions>
		/// VisibilityPermission for event.
		/// </permissions>
		[Description("The InitializeLayout event, raised before commencing calculation of the location for graph nodes.")]
		public event InitializeLayeredGraphLayoutEventHandler InitializeLayout;
		#endregion

		#region ATTRIBUTES
		/// <summary>
		/// This property gets or sets whether connected elements could be placed on same layer during the layout.
		/// </summary>
		/// <permissions>
		/// VisibilityPermission for get and set.
		/// </permissions>
		/// <example>
		/// This sample sets two attributes of a TopDownLayoutEngine.
		/// <code>
		/// TopDownLayoutEngine tdle = new TopDownLayoutEngine();
		/// tdle.RecommendedDistance = new Size2D(new CentiMeter(4), new CentiMeter(4));
		/// tdle.AllowConnectedElementsOnSameLayer = true;
		/// </code>
		/// </example>
		[DefaultValue(false)]
		[Recordable(true)]
		[Category("Behavior")]
		[Description("Determines whether to allow placing connected elements on the same layer during the layout.")]
		public bool AllowConnectedElementsOnSameLayer
		{
			get
			{
				return allowConnectedElementsOnSameLayer;
			}
			set
			{
				// Only a real change raises the events and requests that connections be validated
				// again after the next layout.
				if (allowConnectedElementsOnSameLayer != value)
				{
					RaisePropertyChangingEvent("AllowConnectedElementsOnSameLayer");
					allowConnectedElementsOnSameLayer = value;
					// Changing which nodes may share a layer changes which connection points fit,
					// so connections are re-fitted on the next layout.
					NeedToValidateConnections = true;
					RaisePropertyChangedEvent("AllowConnectedElementsOnSameLayer");
				}
			}
		}
		#endregion

		#region METHODS
		#region Layout
		/// <summary>
		/// This method creates layers for the given graph.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> for which the layers have to be checked.</param>
		/// <returns>The layers <see cref="IxdaLio.DrariRix.Generator.GraphLayerCollection"/> for the graph which is calculated.</returns>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected virtual GraphLayerCollection AssignLayers(Graph graph)
		{
			return graph.AssignLayers(MaxLimit.NoLimit, AllowConnectedElementsOnSameLayer);
		}

		/// <summary>
		/// This method calculates the location for nodes in the graph based on calculated layers, recommended distance, and layout direction.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> which should be layouted.</param>
		/// <param name="layers">
		///	<see cref="IxdaLio.DrariRix.Generator.GraphLayerCollection"/> for the given graph.
		/// </param>
		/// <param name="dummyNodes">
		///	Nodes which have been added in the graph for performing the proper layering.
		/// </param>
		/// <param name="layoutDirection">
		///	<see cref="IxdaLio.DrariRix.LayoutDirection"/> for of this graph layer.
		/// </param>
		/// <param name="distance">
		///	Recommended distance <see cref="IxdaLio.DrariRix.Geometry2D.Size2D"/> between two graph layers.
		/// </param>
		/// <returns>The HashTable which contains the location for each node in the Graph.</returns>
		protected virtual Hashtable CalculateLayeredNodesLocation(Graph graph, GraphLayerCollection layers,
			GraphNodeCollection dummyNodes, LayoutDirection layoutDirection, Size2D distance)
		{
			// Horizontal here means nodes within a layer are laid out left to right, which is the
			// case when layers stack top to bottom or bottom to top.
			bool horizontalLayout = layoutDirection == LayoutDirection.TopToBottom ||
				layoutDirection == LayoutDirection.BottomToTop;

			Size2D size = Size2D.Empty;
			Hashtable dimensions = new Hashtable();
			foreach (GraphLayer layer in layers)
			{
				Size2D layerSize = Size2D.Empty;
				foreach (GraphNode node in layer)
				{
					// Dummy nodes without an element take no space, but still add one spacing gap
					// below.
					Size2D nodeSize = (node.Element == null) ? Size2D.Empty : GetNodeSize(node);
					if (horizontalLayout)
					{
						if (layerSize.Width.IsEmpty)
						{
							layerSize.Width = nodeSize.Width;
						}
						else
						{
							layerSize.Width += distance.Width + nodeSize.Width;
						}
						if (layerSize.Height < nodeSize.Height)
						{
							layerSize.Height = nodeSize.Height;
						}
					}
					else
					{
						if (layerSize.Height.IsEmpty)
						{
							layerSize.Height = nodeSize.Height;
						}
						else
						{
							layerSize.Height += distance.Height + nodeSize.Height;
						}
						if (layerSize.Width < nodeSize.Width)
						{
							layerSize.Width = nodeSize.Width;
						}
					}
				}
				// The first pass only measures each layer and the whole drawing, so each layer can
				// be centred within the widest one in the second pass.
				dimensions[layer] = layerSize;
				if (horizontalLayout)
				{
					if (size.Height.IsEmpty)
					{
						size.Height = layerSize.Height;
					}
					else
					{
						size.Height += distance.Height + layerSize.Height;
					}
					if (size.Width < layerSize.Width)
					{
						size.Width = layerSize.Width;
					}
				}
				else
				{
					if (size.Width.IsEmpty)
					{
						size.Width = layerSize.Width;
					}
					else
					{
						size.Width += distance.Width + layerSize.Width;
					}
					if (size.Height < layerSize.Height)
					{
						size.Height = layerSize.Height;
					}
				}
			}
			Rectangle2D originalBounds = Rectangle2D.Empty;
			foreach (GraphNode node in graph)
			{
				if (node.Element != null)
				{
					originalBounds.Union(GetNodeBounds(node));
				}
			}
			// The new drawing keeps the centre of the elements' current bounds, so a relayout does
			// not drift across the container.
			Rectangle2D bounds = Rectangle2D.FromCenter(originalBounds.Center, size);
			Hashtable drawingResult = new Hashtable();
			Hashtable nodeLayers = new Hashtable();
			Point2D position = Point2D.Empty;
			for (int index = 0; index < layers.Count; index++)
			{
				GraphLayer layer = layers[index];
				Size2D layerSize = (Size2D)dimensions[layer];
				if (horizontalLayout)
				{
					// Centres the layer across the drawing, e.g. a drawing 10 wide and a layer 6
					// wide starts at 2.
					position.X = (size.Width - layerSize.Width) / 2;
				}
				else
				{
					position.Y = (size.Height - layerSize.Height) / 2;
				}
				Point2D originalPosition = position;
				for (int nodeIndex = 0; nodeIndex < layer.Count; nodeIndex++)
				{
					GraphNode node = layer[nodeIndex];
					// Layer indices are recorded for every node, dummies included, because the
					// refinement below looks up layers of dummy children.
					nodeLayers[node] = index;

					if (node.Element != null)
					{
						Size2D nodeSize = GetNodeSize(node);
						Point2D nodeLocation = Point2D.Empty;
						if (layoutDirection == LayoutDirection.TopToBottom ||
							layoutDirection == LayoutDirection.LeftToRight)
						{
							// Locations are node centres, so half the node size is added to the
							// running corner position.
							nodeLocation = bounds.Location + originalPosition;
							nodeLocation += new Point2D(nodeSize.Width / 2, nodeSize.Height / 2);
						}
						else if (layoutDirection == LayoutDirection.BottomToTop)
						{
							// Bottom-to-top and right-to-left start from the opposite corner and
							// advance position negatively, so the half size is subtracted along
							// the layer axis.
							nodeLocation = new Point2D(bounds.Left, bounds.Bottom);
							nodeLocation += originalPosition;
							nodeLocation += new Point2D(nodeSize.Width / 2, -nodeSize.Height / 2);
						}
						else
						{
							nodeLocation = new Point2D(bounds.Right, bounds.Top);
							nodeLocation += originalPosition;
							nodeLocation += new Point2D(-nodeSize.Width / 2, nodeSize.Height / 2);
						}
						drawingResult[node.ID] = nodeLocation;
						if (horizontalLayout)
						{
							originalPosition.X += nodeSize.Width;
						}
						else
						{
							originalPosition.Y += nodeSize.Height;
						}
					}
					if (horizontalLayout)
					{
						originalPosition.X += distance.Width;
					}
					else
					{
						originalPosition.Y += distance.Height;
					}
				}
				if (layoutDirection == LayoutDirection.TopToBottom)
				{
					position.Y += distance.Height + layerSize.Height;
				}
				else if (layoutDirection == LayoutDirection.BottomToTop)
				{
					position.Y -= distance.Height + layerSize.Height;
				}
				else if (layoutDirection == LayoutDirection.LeftToRight)
				{
					position.X += distance.Width + layerSize.Width;
				}
				else
				{
					position.X -= distance.Width + layerSize.Width;
				}
			}
			Hashtable extraSpaces = new Hashtable();
			GraphLayerCollection layersToRefine = new GraphLayerCollection();
			layersToRefine.AddRange(layers);
			// The last layer is never refined because refinement centres a node over its children
			// in the next layer, and the last layer has none.
			layersToRefine.RemoveAt(layersToRefine.Count - 1);
			// One more than the initial count, so the first sweep can never look like a pass that
			// left the refine set unchanged.
			int lastCount = layersToRefine.Count + 1;
			bool successfulEvaluation = false;
			for (int index = 0; index < layers.Count - 1; index++)
			{
				GraphLayer layer = layers[index];
				if (!layersToRefine.Contains(layer))
				{
					continue;
				}
				bool keepTryingToFix = true;
				bool fixed_ = true;
				while (keepTryingToFix && fixed_ != false)
				{
					keepTryingToFix = false;
					fixed_ = false;
					for (int nodeIndex = 0; nodeIndex < layer.Count; nodeIndex++)
					{
						GraphNode node = layer[nodeIndex];
						// Only real elements with children can be centred; dummy nodes and leaves
						// keep their positions.
						if (node.Element == null || node.OutgoingConnections.Count == 0)
						{
							continue;
						}
						if (extraSpaces.Contains(node.ID))
						{
							extraSpaces.Remove(node.ID);
						}
						GraphLayer parentLayer = null;
						bool shiftable = true;
						int minIndex = Int32.MaxValue;
						int maxIndex = Int32.MinValue;
						int counter = 0;
						for (int outIndex = 0; outIndex < node.OutgoingConnections.Count; outIndex++)
						{
							GraphNode outNode = node.OutgoingConnections[outIndex];
							if (outNode.Element == null)
							{
								// Follows a chain of dummy nodes down to the real element it
								// stands in for; a dummy that branches or ends without reaching an
								// element makes the node unshiftable.
								while (((IList)dummyNodes).Contains(outNode))
								{
									if (outNode.OutgoingConnections.Count != 1)
									{
										break;
									}
									outNode = outNode.OutgoingConnections[0];
								}
								if (outNode.Element == null)
								{
									shiftable = false;
									break;
								}
							}
							int outNodeLayer = (int)nodeLayers[outNode];
							// A child on the same or an earlier layer cannot be centred under; a
							// same-layer child is skipped only when such placement is allowed.
							if (outNodeLayer <= index)
							{
								if (!AllowConnectedElementsOnSameLayer || outNodeLayer != index)
								{
									shiftable = false;
									break;
								}
								else
								{
									continue;
								}
							}
							if (parentLayer == null)
							{
								parentLayer = layers[outNodeLayer];
							}
							else if (parentLayer != layers[outNodeLayer])
							{
								// Only children on the first layer found count toward the span to
								// centre over; children on other layers are ignored.
								continue;
							}
							int numberOfOutIncomingEdges = 0;
							foreach (GraphNode incomingNodeToOut in outNode.IncomingConnections)
							{
								int layerIndex = (int)nodeLayers[incomingNodeToOut];
								if (layerIndex < outNodeLayer)
								{
									numberOfOutIncomingEdges++;
								}
							}
							// A child with more than one parent from earlier layers is shared, so
							// moving it would pull other parents' children; a shared first child
							// restarts the search, any later one stops it.
							if (numberOfOutIncomingEdges > 1)
							{
								if (counter == 0)
								{
									parentLayer = null;
									continue;
								}
								shiftable = false;
								break;
							}
							int outIndexInLayer = ((IList)parentLayer).IndexOf(outNode);
							minIndex = Math.Min(minIndex, outIndexInLayer);
							maxIndex = Math.Max(maxIndex, outIndexInLayer);
							counter++;
						}
						// The counted children must sit side by side in their layer, e.g. indices
						// 3, 4, 5 give 5 - 3 == 3 - 1; any gap means they cannot move as one
						// block.
						if (!shiftable || maxIndex - minIndex != counter - 1)
						{
							continue;
						}
						Point2D dummyPoint = (Point2D)drawingResult[node.ID];
						MeasurementUnit dummyLoc = horizontalLayout ? dummyPoint.X : dummyPoint.Y;
						// Width holds the lowest and Height the highest allowed centre for this
						// node along the layer, bounded by its nearest real neighbours plus
						// spacing; MinValue and MaxValue mean no neighbour on that side.
						Size2D shiftConstraint = new Size2D(MeasurementUnit.MinValue, MeasurementUnit.MaxValue);
						int shiftDownIndex = ((IList)layer).IndexOf(node) - 1;
						while (shiftDownIndex >= 0)
						{
							GraphNode downNode = layer[shiftDownIndex];
							// Neighbours that are dummies or have no width take no room and are
							// skipped.
							if (downNode.Element == null || GetNodeBounds(downNode).Width.IsEmpty)
							{
								shiftDownIndex--;
								continue;
							}
							if (horizontalLayout)
							{
								Point2D downNodeLocation = (Point2D)drawingResult[downNode.ID];
								shiftConstraint.Width = downNodeLocation.X + GetNodeBounds(downNode).Width / 2 +
									distance.Width + GetNodeBounds(node).Width / 2;
							}
							else
							{
								Point2D downNodeLocation = (Point2D)drawingResult[downNode.ID];
								shiftConstraint.Width = downNodeLocation.Y + GetNodeBounds(downNode).Height / 2 +
									distance.Height + GetNodeBounds(node).Height / 2;
							}
							break;
						}
						int shiftUpIndex = ((IList)layer).IndexOf(node) + 1;
						while (shiftUpIndex < layer.Count)
						{
							GraphNode upNode = layer[shiftUpIndex];
							if (upNode.Element == null || GetNodeBounds(upNode).Width.IsEmpty)
							{
								shiftUpIndex++;
								continue;
							}
							if (horizontalLayout)
							{
								Point2D upNodeLocation = (Point2D)drawingResult[upNode.ID];
								shiftConstraint.Height = upNodeLocation.X - GetNodeBounds(upNode).Width / 2 -
									distance.Width - GetNodeBounds(node).Width / 2;
							}
							else
							{
								Point2D upNodeLocation = (Point2D)drawingResult[upNode.ID];
								shiftConstraint.Height = upNodeLocation.Y - GetNodeBounds(upNode).Height / 2 -
									distance.Height - GetNodeBounds(node).Height / 2;
							}
							break;
						}
						// The node's free range is kept so a later shift of a node below it can
						// cascade up through this node only within this range.
						extraSpaces[node.ID] = shiftConstraint;
						// Same min/max convention as shiftConstraint, but for the block of
						// children, and holds edges, not centres, until adjusted below.
						Size2D childConstraint = new Size2D(MeasurementUnit.MinValue, MeasurementUnit.MaxValue);
						// Width holds the near edge of the first child and Height the far edge of
						// the last child, so the block spans from Width to Height.
						Size2D desireShift = Size2D.Empty;
						int minChildIndex = minIndex - 1;
						GraphNode childNode = parentLayer[minIndex];
						if (horizontalLayout)
						{
							Point2D childLocation = (Point2D)drawingResult[childNode.ID];
							desireShift.Width = childLocation.X - GetNodeBounds(childNode).Width / 2;
						}
						else
						{
							Point2D childLocation = (Point2D)drawingResult[childNode.ID];
							desireShift.Width = childLocation.Y - GetNodeBounds(childNode).Height / 2;
						}
						while (minChildIndex >= 0)
						{
							childNode = parentLayer[minChildIndex];
							if (childNode.Element == null || GetNodeBounds(childNode).Width.IsEmpty)
							{
								minChildIndex--;
								continue;
							}
							if (horizontalLayout)
							{
								Point2D childLocation = (Point2D)drawingResult[childNode.ID];
								childConstraint.Width = childLocation.X + GetNodeBounds(childNode).Width / 2 +
									distance.Width;
							}
							else
							{
								Point2D childLocation = (Point2D)drawingResult[childNode.ID];
								childConstraint.Width = childLocation.Y + GetNodeBounds(childNode).Height / 2 +
									distance.Height;
							}
							break;
						}
						int maxChildIndex = maxIndex + 1;
						childNode = parentLayer[maxIndex];
						if (horizontalLayout)
						{
							Point2D childLocation = (Point2D)drawingResult[childNode.ID];
							desireShift.Height = childLocation.X + GetNodeBounds(childNode).Width / 2;
						}
						else
						{
							Point2D childLocation = (Point2D)drawingResult[childNode.ID];
							desireShift.Height = childLocation.Y + GetNodeBounds(childNode).Height / 2;
						}
						while (maxChildIndex < parentLayer.Count)
						{
							childNode = parentLayer[maxChildIndex];
							if (childNode.Element == null || GetNodeBounds(childNode).Width.IsEmpty)
							{
								maxChildIndex++;
								continue;
							}
							if (horizontalLayout)
							{
								Point2D childLocation = (Point2D)drawingResult[childNode.ID];
								childConstraint.Height = childLocation.X - GetNodeBounds(childNode).Width / 2 -
									distance.Width;
							}
							else
							{
								Point2D childLocation = (Point2D)drawingResult[childNode.ID];
								childConstraint.Height = childLocation.Y - GetNodeBounds(childNode).Height / 2 -
									distance.Height;
							}
							break;
						}
						// Example: children spanning 100 to 300 give interval 200 and middle 200,
						// the point the parent should be centred on.
						MeasurementUnit interval = desireShift.Height - desireShift.Width;
						MeasurementUnit middle = desireShift.Width + interval / 2;
						if (childConstraint.Width != MeasurementUnit.MinValue)
						{
							// Turns the children's neighbour limits from edges into limits on the
							// block's centre by adding half the block span on each side.
							childConstraint.Width += interval / 2;
						}
						if (childConstraint.Height != MeasurementUnit.MaxValue)
						{
							childConstraint.Height -= interval / 2;
						}
						// The node is already centred over its children, so nothing moves.
						if (dummyLoc == middle)
						{
							continue;
						}
						// The overlap of where the node can go and where the children's centre can
						// go; an empty overlap (Width > Height) means they cannot meet.
						Size2D intersection = new Size2D(
							(shiftConstraint.Width > childConstraint.Width) ? shiftConstraint.Width : childConstraint.Width,
							(shiftConstraint.Height < childConstraint.Height) ? shiftConstraint.Height : childConstraint.Height);
						bool shiftNode = false;
						bool shiftChild = false;
						MeasurementUnit shiftValue = MeasurementUnit.Empty;
						// When the ranges overlap, both node and children move to one shared
						// centre: the children's middle if it fits, else the node's current place,
						// else the centre of the overlap.
						if (intersection.Width <= intersection.Height)
						{
							shiftNode = true;
							shiftChild = true;
							if (intersection.Width <= middle && intersection.Height >= middle)
							{
								shiftValue = middle;
							}
							else if (intersection.Width <= dummyLoc && intersection.Height >= dummyLoc)
							{
								shiftValue = dummyLoc;
							}
							else
							{
								shiftValue = intersection.Width + (intersection.Height - intersection.Width) / 2;
							}
						}
						else
						{
							// Without an overlap, whichever side still has room moves as far as it
							// can toward the other; fixed_ records that this layer needs another
							// pass.
							fixed_ = true;
							if (childConstraint.Width != childConstraint.Height)
							{
								shiftChild = true;
								shiftNode = false;
								if (childConstraint.Height < shiftConstraint.Width)
								{
									shiftValue = childConstraint.Height;
								}
								else
								{
									shiftValue = childConstraint.Width;
								}
							}
							else if (shiftConstraint.Width != shiftConstraint.Height)
							{
								shiftChild = false;
								shiftNode = true;
								if (shiftConstraint.Height < childConstraint.Width)
								{
									shiftValue = shiftConstraint.Height;
								}
								else
								{
									shiftValue = shiftConstraint.Width;
								}
							}
						}
						// The cascade walks up a single-parent chain so ancestors already centred
						// over this node follow it instead of being left off-centre.
						MeasurementUnit shiftAmount = shiftValue - dummyLoc;
						ArrayList shiftCascade = new ArrayList();
						if (shiftNode && !shiftAmount.IsEmpty)
						{
							GraphNode cascadeNode = node;
							int cascadeOutLayer = index;
							while (cascadeNode.IncomingConnections.Count == 1)
							{
								GraphNode incomingCascadeNode = cascadeNode.IncomingConnections[0];
								int incomingCascadeLayer = (int)nodeLayers[incomingCascadeNode];
								// A parent on the same layer ends the chain, since shifting it
								// would move a sibling within the layer.
								if (cascadeOutLayer == incomingCascadeLayer)
								{
									break;
								}
								int numberOfOutEdgesSameLayer = 0;
								for (int outIndex = 0; outIndex < incomingCascadeNode.OutgoingConnections.Count; outIndex++)
								{
									GraphNode outNode = incomingCascadeNode.OutgoingConnections[outIndex];
									while (outNode != null && outNode.Element == null && ((IList)dummyNodes).Contains(outNode))
									{
										outNode = outNode.OutgoingConnections[0];
									}
									int outNodeLayer = (int)nodeLayers[outNode];
									if (outNodeLayer == cascadeOutLayer)
									{
										numberOfOutEdgesSameLayer++;
									}
								}
								// A parent with several children on the same layer is centred over
								// all of them and must not follow just this one.
								if (numberOfOutEdgesSameLayer > 1)
								{
									break;
								}
								cascadeNode = incomingCascadeNode;
								cascadeOutLayer = incomingCascadeLayer;
								if (cascadeNode.Element == null)
								{
									if (((IList)dummyNodes).Contains(cascadeNode))
									{
										continue;
									}
									else
									{
										shiftNode = false;
										break;
									}
								}
								// Only ancestors whose free range was recorded in this pass can be
								// checked, so an ancestor without one stops the cascade.
								if (!extraSpaces.Contains(cascadeNode.ID))
								{
									shiftNode = false;
									break;
								}
								Size2D extraSpace = (Size2D)extraSpaces[cascadeNode.ID];
								Point2D cascadePoint = (Point2D)drawingResult[cascadeNode.ID];
								// Each ancestor's new centre must stay within its own free range;
								// the first that does not fit cancels the whole node shift.
								if (shiftAmount > MeasurementUnit.Empty)
								{
									if ((horizontalLayout && cascadePoint.X + shiftAmount <= extraSpace.Height) ||
										(!horizontalLayout && cascadePoint.Y + shiftAmount <= extraSpace.Height))
									{
										shiftCascade.Add(cascadeNode);
										continue;
									}
									else
									{
										shiftNode = false;
										break;
									}
								}
								else
								{
									if ((horizontalLayout && cascadePoint.X + shiftAmount >= extraSpace.Width) ||
										(!horizontalLayout && cascadePoint.Y + shiftAmount >= extraSpace.Width))
									{
										shiftCascade.Add(cascadeNode);
									}
									else
									{
										shiftNode = false;
										break;
									}
								}
							}
							// If the node itself cannot move but its current place lies within the
							// overlap, the children move under it instead.
							if (!shiftNode && intersection.Width <= dummyLoc && intersection.Height >= dummyLoc)
							{
								shiftValue = dummyLoc;
								shiftAmount = MeasurementUnit.Empty;
								shiftChild = true;
							}
						}
						// Nothing can move at all; the layer is marked for another pass in the
						// hope that neighbouring shifts open room.
						if (!shiftNode && !shiftChild)
						{
							fixed_ = true;
							continue;
						}
						else if (shiftNode && !shiftAmount.IsEmpty)
						{
							keepTryingToFix = true;
							successfulEvaluation = true;
							Point2D nodeLocation = (Point2D)drawingResult[node.ID];
							if (horizontalLayout)
							{
								nodeLocation.X = shiftValue;
							}
							else
							{
								nodeLocation.Y = shiftValue;
							}
							drawingResult[node.ID] = nodeLocation;
							foreach (GraphNode cascade in shiftCascade)
							{
								Point2D cascadeLocation = (Point2D)drawingResult[cascade.ID];
								if (horizontalLayout)
								{
									cascadeLocation.X += shiftAmount;
								}
								else
								{
									cascadeLocation.Y += shiftAmount;
								}
								drawingResult[cascade.ID] = cascadeLocation;
								int cascadeLayer = (int)nodeLayers[cascade];
								GraphLayer targetLayer = layers[cascadeLayer];
								if (!layersToRefine.Contains(targetLayer))
								{
									layersToRefine.Add(targetLayer);
								}
							}
							// Without a cascade, the parent layers of this node are queued again
							// since their centring over it may now be off.
							if (shiftCascade.Count == 0)
							{
								for (int inIndex = 0; inIndex < node.IncomingConnections.Count; inIndex++)
								{
									GraphNode inNode = node.IncomingConnections[inIndex];
									while (inNode != null && inNode.Element == null && ((IList)dummyNodes).Contains(inNode))
									{
										inNode = inNode.IncomingConnections[0];
									}
									if (inNode != null)
									{
										int inLayer = (int)nodeLayers[inNode];
										GraphLayer targetLayer = layers[inLayer];
										if (!layersToRefine.Contains(targetLayer))
										{
											layersToRefine.Add(targetLayer);
										}
									}
								}
							}
						}
						if (shiftChild)
						{
							// The children shift by how far their middle must move to land under
							// the chosen centre.
							MeasurementUnit shiftChildAmount = shiftValue - middle;
							if (!shiftChildAmount.IsEmpty)
							{
								keepTryingToFix = true;
								successfulEvaluation = true;
								for (int childIndex = minIndex; childIndex <= maxIndex; childIndex++)
								{
									childNode = parentLayer[childIndex];
									Point2D childLocation = (Point2D)drawingResult[childNode.ID];
									if (horizontalLayout)
									{
										childLocation.X += shiftChildAmount;
									}
									else
									{
										childLocation.Y += shiftChildAmount;
									}
									drawingResult[childNode.ID] = childLocation;
								}
								int prev = (int)nodeLayers[parentLayer[minIndex]];
								// The children's layer is queued again so their own children can
								// be recentred under them, unless it is the last layer, which has
								// no children.
								if (prev != layers.Count - 1)
								{
									GraphLayer targetLayer = layers[prev];
									if (!layersToRefine.Contains(targetLayer))
									{
										layersToRefine.Add(targetLayer);
									}
								}
							}
						}
					}
				}
				// A layer that needed no retry, or whose pass added no new layers to refine,
				// leaves the refine set.
				if (!fixed_)
				{
					layersToRefine.Remove(layer);
				}
				else if (lastCount == layersToRefine.Count)
				{
					layersToRefine.Remove(layer);
				}
				// After the second-to-last layer the sweep restarts from the top while layers
				// remain to refine.
				if (index == layers.Count - 2 && layersToRefine.Count > 0)
				{
					index = -1;
					// A sweep that left the set size unchanged but still moved something returns
					// the current positions, so the loop cannot cycle forever between shifts.
					if (lastCount == layersToRefine.Count)
					{
						if (successfulEvaluation)
						{
							return drawingResult;
						}
					}
					lastCount = layersToRefine.Count;
					successfulEvaluation = false;
				}
			}
			return drawingResult;
		}

		/// <summary>
		/// This method layouts the given graph in layers and places the elements on the container.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> which should be layouted.</param>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected override void OnLayoutGraph(Graph graph)
		{
			// A graph with zero or one node has nothing to arrange and is left unchanged.
			if (graph.Count > 1)
			{
				// The work is done on a clone because the layering steps reverse and remove edges
				// and add dummy nodes.
				graph = graph.Clone() as Graph;
				GraphEdgeCollection reversedEdges;
				GraphEdgeCollection removedDirectCycleEdges;
				ConvertToAcyclicGraph(graph, out reversedEdges, out removedDirectCycleEdges);
				GraphEdgeCollection replacedEdges;
				// Layers are assigned on the acyclic graph and before dummy nodes exist; dummy
				// nodes are added into these layers afterwards.
				GraphLayerCollection layers = AssignLayers(graph);
				RaiseInitializeLayoutEvent(graph, layers);
				GraphNodeCollection dummyNodes = OptimizeGraphLayering(graph, layers, out replacedEdges);
				Hashtable locations = CalculateLayeredNodesLocation(graph, layers, dummyNodes,
					this.LayoutDirection, RecommendedDistance);
				// The graph is restored before the finalize event and the connection pass so both
				// see the original edges, not the reversed ones or dummy nodes.
				RestoreGraph(graph, reversedEdges, removedDirectCycleEdges, dummyNodes, replacedEdges);
				RaiseFinalizeLayoutEvent(graph, locations);
				foreach (GraphNode node in graph)
				{
					if (locations.Contains(node.ID) && node.Element != null)
					{
						Point2D location = (Point2D)locations[node.ID];
						// Locations are computed in the layout container's coordinates; elements
						// inside other containers need their location converted through world
						// coordinates.
						if (node.Element.Container != Container)
						{
							// convert from layout container to world
							location = Container.ContainerToWorld(location);
							// convert from world to element container
							location = CoordinateConverter.WorldToContainer(node.Element, location);
						}
						node.Element.Location = location;
					}
				}
				// Layer indices are rebuilt here because the dummy nodes have been removed and the
				// refinement's map is not kept.
				if (NeedToValidateConnections)
				{
					Hashtable nodeLayers = new Hashtable();
					for (int index = 0; index < layers.Count; index++)
					{
						GraphLayer layer = layers[index];
						foreach (GraphNode node in layer)
						{
							nodeLayers[node] = index;
						}
					}
					foreach (GraphNode node in graph)
					{
						foreach (GraphNode outNode in node.OutgoingConnections)
						{
							GraphEdge edge = graph.GetEdge(node, outNode);
							// Edges without an element are always passed on; other edges only when
							// ValidateConnections is set.
							if (ValidateConnections || edge.Element == null)
							{
								bool reversed = ((IList)reversedEdges).Contains(edge);
								bool directCycle = ((IList)removedDirectCycleEdges).Contains(edge);
								bool onSameLayer = (int)nodeLayers[node] == (int)nodeLayers[outNode];
								ValidateAndFixConnection(node, outNode, layers, this.LayoutDirection,
									reversed, directCycle, onSameLayer);
							}
						}
					}
				}
				// Only the clone is disposed; the caller's graph stays intact.
				graph.Dispose();
			}
		}
		#endregion
		#region Cloning
		/// <summary>
		/// This is the internal method which does the cloning for the class.
		/// </summary>
		/// <param name="shallowCopy">The layout object to clone into.</param>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected override void CloneInternals(ILayoutEngine shallowCopy)
		{
			base.CloneInternals(shallowCopy);
			// Only copies the flag when the target is layered, so cloning into another layout kind
			// keeps just the base settings.
			if (shallowCopy is LayeredGraphLayoutEngine)
			{
				LayeredGraphLayoutEngine target = shallowCopy as LayeredGraphLayoutEngine;
				target.AllowConnectedElementsOnSameLayer = AllowConnectedElementsOnSameLayer;
			}
		}
		#endregion
		#region Conversions
		/// <summary>
		/// This method converts the graph to an acyclic one.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> which is evaluated.</param>
		/// <param name="reversedEdges">
		///	Reversed <see cref="IxdaLio.DrariRix.Generator.GraphEdgeCollection"/> during making acyclic.
		/// </param>
		/// <param name="removedDirectCycleEdges">
		///	Removed direct cycle <see cref="IxdaLio.DrariRix.Generator.GraphEdgeCollection"/> during making acyclic.
		/// </param>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected virtual void ConvertToAcyclicGraph(Graph graph, out GraphEdgeCollection reversedEdges,
			out GraphEdgeCollection removedDirectCycleEdges)
		{
			graph.ConvertToAcyclicGraph(out reversedEdges, out removedDirectCycleEdges);
		}
		#endregion
		#region Serialization
		/// <summary>
		/// This method deserializes the object based on information in the given archive.
		/// </summary>
		/// <param name="archive">
		///	This is the archive to deserialize the object from.
		/// <br>Abstract, No Default.</br></param>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);
			// The version must be read before the flag and must match the order written by
			// Serialize.
			archive.ReadVersion(1, 0, 0, 0);
			allowConnectedElementsOnSameLayer = archive.ReadBoolean();
		}

		/// <summary>
		///	This method serializes the object into the given archive.
		/// </summary>
		/// <param name="archive">This is the archive which should contain the serialized information.</param>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(allowConnectedElementsOnSameLayer);
		}
		#endregion
		#region Optimization
		/// <summary>
		/// This method optimizes the layering procedure.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> on which the layering should be done.</param>
		/// <param name="layers"><see cref="IxdaLio.DrariRix.Generator.GraphLayerCollection"/> of the graph.</param>
		/// <param name="replacedEdges">
		///	Replaced <see cref="IxdaLio.DrariRix.Generator.GraphEdgeCollection"/> during the layering optimization.
		/// </param>
		/// <returns>
		/// The <see cref="IxdaLio.DrariRix.Generator.GraphNodeCollection"/>
		///	which contains the dummy nodes added to the graph during the optimization.
		/// </returns>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected virtual GraphNodeCollection OptimizeGraphLayering(Graph graph,
			GraphLayerCollection layers, out GraphEdgeCollection replacedEdges)
		{
			// Dummy nodes are created first so that crossing reduction can order long edges as
			// chains through every layer.
			GraphNodeCollection dummyNodes = graph.ConvertToProperLayeredGraph(layers, out replacedEdges);
			graph.ReduceEdgeCrossings(layers);
			return dummyNodes;
		}
		#endregion
		/// <summary>
		/// This method raises the InitializeLayout event for this type of components.
		/// </summary>
		/// <param name="e"><see cref="IxdaLio.DrariRix.InitializeLayeredGraphLayoutEventArgs"/> for the given event data.</param>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected virtual void OnInitializeLayout(InitializeLayeredGraphLayoutEventArgs e)
		{
			if (InitializeLayout != null)
			{
				InitializeLayout(this, e);
			}
		}

		/// <summary>
		/// This method raises InitializeLayout event before layouting.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> which is going to be layouted.</param>
		/// <param name="layers"><see cref="IxdaLio.DrariRix.Generator.GraphLayerCollection"/> of the graph.</param>
		protected void RaiseInitializeLayoutEvent(Graph graph, GraphLayerCollection layers)
		{
			InitializeLayeredGraphLayoutEventArgs e = new
				InitializeLayeredGraphLayoutEventArgs(graph, layers);
			OnInitializeLayout(e);
		}

		/// <summary>
		/// This method restores the graph after layouting based on modifications during the layouting procedure.
		/// </summary>
		/// <param name="graph"><see cref="IxdaLio.DrariRix.Generator.Graph"/> which is going to be layouted.</param>
		/// <param name="reversedEdges">
		///	Reversed <see cref="IxdaLio.DrariRix.Generator.GraphEdgeCollection"/> during making acyclic.
		/// </param>
		/// <param name="removedDirectCycleEdges">
		///	Removed direct cycle <see cref="IxdaLio.DrariRix.Generator.GraphEdgeCollection"/> during making acyclic.
		/// </param>
		/// <param name="dummyNodes">
		///	Unused <see cref="IxdaLio.DrariRix.Generator.GraphNodeCollection"/> in the graph to be removed.
		///	These nodes may be added to the graph for performing the optimized layering.
		/// </param>
		/// <param name="replacedEdges">
		///	Replaced <see cref="IxdaLio.DrariRix.Generator.GraphEdgeCollection"/> during the layering optimization.
		/// </param>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected virtual void RestoreGraph(Graph graph, GraphEdgeCollection reversedEdges,
			GraphEdgeCollection removedDirectCycleEdges, GraphNodeCollection dummyNodes,
			GraphEdgeCollection replacedEdges)
		{
			// remove dummy nodes for ordering
			foreach (GraphNode node in dummyNodes)
			{
				// Dummy nodes are removed first so the replaced long edges can be added back
				// between their real ends.
				graph.RemoveNodeID(node.ID);
			}
			// restore the replaced edges
			foreach (GraphEdge edge in replacedEdges)
			{
				graph.AddEdge(edge);
			}
			// restore the removed edges for direct cycle preventing
			foreach (GraphEdge edge in removedDirectCycleEdges)
			{
				graph.AddEdge(edge);
			}
		}

		/// <summary>
		/// This method validates and fixes the connection between two iodes in the graph based on the layout direction
		/// and preferred connection point for the peer elements.
		/// </summary>
		/// <param name="source">
		/// <see cref="IxdaLio.DrariRix.Generator.GraphNode"/> holding the starting point of the connection.
		/// </param>
		/// <param name="sink">
		/// <see cref="IxdaLio.DrariRix.Generator.GraphNode"/> holding the endpoing of the commection.
		/// </param>
		/// <param name="layers">
		///	<see cref="IxdaLio.DrariRix.Generator.GraphLayerCollection"/> for the graph.
		/// </param>
		/// <param name="layoutDirection">
		///	<see cref="IxdaLio.DrariRix.LayoutDirection"/> for result of the Layout.
		/// </param>
		/// <param name="reversed">Whether the edtween the two nodes reversed while making the graph acyclic.</param>
		/// <param name="directCycle">Whether the edge is a direct cycle one.</param>
		/// <param name="onSameLayer">Whether the tw nodes are placed on the same layer.</param>
		/// <permissions>Visibility permission for internal use only.</permissions>
		protected virtual void ValidateAndFixConnection(GraphNode source, GraphNode sink,
			GraphLayerCollection layers, LayoutDirection layoutDirection, bool reversed,
			bool directCycle, bool onSameLayer)
		{
			IConnector connector = source.Graph.GetEdge(source, sink).Element as IConnector;
			if (connector == null)
			{
				return;
			}
			// The edge was reversed to make the graph acyclic; swapping restores the connector's
			// true start and end nodes.
			if (reversed)
			{
				GraphNode temp = sink;
				sink = source;
				source = temp;
			}
			Element sourceElement = source.Element;
			PlugPoint sourcePlug = connector.GetPlugPoint(PlugPointType.Start);
			// When a plug is already glued, the element it is glued to is used instead of the
			// node's element.
			if (sourcePlug.ConnectedTo != null)
			{
				sourceElement = sourcePlug.ConnectedTo.Owner;
			}
			Element sinkElement = sink.Element;
			PlugPoint sinkPlug = connector.GetPlugPoint(PlugPointType.End);
			if (sinkPlug.ConnectedTo != null)
			{
				sinkElement = sinkPlug.ConnectedTo.Owner;
			}
			ConnectionPoint sourcePoint = null;
			ConnectionPoint sinkPoint = null;
			if (onSameLayer)
			{
				// Nodes on the same layer are joined at their nearest points, since the layout
				// direction gives no preferred side.
				ElementFunctionality.GetClosestConnectionPoints(sourceElement, sinkElement, sourcePlug, sinkPlug,
					out sourcePoint, out sinkPoint);
			}
			else
			{
				ElementPointPositionType sourcePosition = ElementPointPositionType.MiddleCenter;
				ElementPointPositionType sinkPosition = ElementPointPositionType.MiddleCenter;
				switch (layoutDirection)
				{
					case LayoutDirection.LeftToRight:
						sourcePosition = reversed ? ElementPointPositionType.MiddleLeft : ElementPointPositionType.MiddleRight;
						sinkPosition = reversed ? ElementPointPositionType.MiddleRight : ElementPointPositionType.MiddleLeft;
						break;
					case LayoutDirection.TopToBottom:
						sourcePosition = reversed ? ElementPointPositionType.TopCenter : ElementPointPositionType.BottomCenter;
						sinkPosition = reversed ? ElementPointPositionType.BottomCenter : ElementPointPositionType.TopCenter;
						break;
					case LayoutDirection.RightToLeft:
						sourcePosition = reversed ? ElementPointPositionType.MiddleRight : ElementPointPositionType.MiddleLeft;
						sinkPosition = reversed ? ElementPointPositionType.MiddleLeft : ElementPointPositionType.MiddleRight;
						break;
					case LayoutDirection.BottomToTop:
						sourcePosition = reversed ? ElementPointPositionType.BottomCenter : ElementPointPositionType.TopCenter;
						sinkPosition = reversed ? ElementPointPositionType.TopCenter : ElementPointPositionType.BottomCenter;
						break;
				}
				sourcePoint = ElementFunctionality.GetClosestConnectionPoint(sourceElement,
					ConnectionPointType.Output, sourcePosition, sourcePlug);
				sinkPoint = ElementFunctionality.GetClosestConnectionPoint(sinkElement,
					ConnectionPointType.Input, sinkPosition, sinkPlug);
			}
			// The flag is set while plugs are reattached; it is cleared at the end of this method.
			ValidatingConnection = true;
			if (reversed || directCycle)
			{
				// Reversed and self-cycle edges on a routed line get their own sides so the
				// routing engine can take them around the layers.
				if (Container.RoutingEngine != null && connector.Element is ElementRoutingLine)
				{
					// get desired position for source element
					bool horizontalLayout = layoutDirection == LayoutDirection.TopToBottom ||
						layoutDirection == LayoutDirection.BottomToTop;
					// Plugs are unglued first so their own current points count as free during the
					// search below.
					sourcePlug.ConnectedTo = null;
					sinkPlug.ConnectedTo = null;
					ElementPointPositionType sourcePosition = ElementPointPositionType.MiddleCenter;
					ElementPointPositionType sinkPosition = ElementPointPositionType.MiddleCenter;
					GraphLayer sourceLayer = null;
					GraphLayer sinkLayer = null;
					if (!onSameLayer)
					{
						foreach (GraphLayer layer in layers)
						{
							if (((IList)layer).Contains(source))
							{
								sourceLayer = layer;
								if (sinkLayer != null)
								{
									break;
								}
							}
							else if (((IList)layer).Contains(sink))
							{
								sinkLayer = layer;
								if (sourceLayer != null)
								{
									break;
								}
							}
						}
						int sourceIndex = ((IList)sourceLayer).IndexOf(source);
						int sinkIndex = ((IList)sinkLayer).IndexOf(sink);
						// When both ends are first or both are last in their layers, leaving from
						// the outer side lets the line route around the drawing.
						if (sourceIndex == 0 && sinkIndex == 0)
						{
							if (horizontalLayout)
							{
								sourcePosition = ElementPointPositionType.MiddleLeft;
								sinkPosition = ElementPointPositionType.MiddleLeft;
							}
							else
							{
								sourcePosition = ElementPointPositionType.TopCenter;
								sinkPosition = ElementPointPositionType.TopCenter;
							}
						}
						else if (sourceIndex == sourceLayer.Count - 1 && sinkIndex == sinkLayer.Count - 1)
						{
							if (horizontalLayout)
							{
								sourcePosition = ElementPointPositionType.MiddleRight;
								sinkPosition = ElementPointPositionType.MiddleRight;
							}
							else
							{
								sourcePosition = ElementPointPositionType.BottomCenter;
								sinkPosition = ElementPointPositionType.BottomCenter;
							}
						}
						else if (sourceIndex == 0 && sinkIndex == sinkLayer.Count - 1)
						{
							if (horizontalLayout)
							{
								sourcePosition = ElementPointPositionType.MiddleLeft;
								sinkPosition = ElementPointPositionType.MiddleRight;
							}
							else
							{
								sourcePosition = ElementPointPositionType.TopCenter;
								sinkPosition = ElementPointPositionType.BottomCenter;
							}
						}
						else if (sourceIndex == sourceLayer.Count - 1 && sinkIndex == 0)
						{
							if (horizontalLayout)
							{
								sourcePosition = ElementPointPositionType.MiddleRight;
								sinkPosition = ElementPointPositionType.MiddleLeft;
							}
							else
							{
								sourcePosition = ElementPointPositionType.BottomCenter;
								sinkPosition = ElementPointPositionType.TopCenter;
							}
						}
						else
						{
							// For nodes inside a layer, the side is picked from the centres'
							// relative positions, compared in this container's coordinates.
							Rectangle2D sourceBounds = sourceElement.Bounds;
							Point2D sourceCenter = sourceBounds.Center;
							Point2D sinkCenter = sinkElement.Bounds.Center;
							if (sourceElement.Container != Container)
							{
								// convert from source container to world
								sourceCenter = CoordinateConverter.ContainerToWorld(sourceElement, sourceCenter);
								// convert from world to target element container
								sourceCenter = Container.WorldToContainer(sourceCenter);
							}
							if (sinkElement.Container != Container)
							{
								// convert from source container to world
								sinkCenter = CoordinateConverter.ContainerToWorld(sinkElement, sinkCenter);
								// convert from world to target element container
								sinkCenter = Container.WorldToContainer(sinkCenter);
							}
							if (horizontalLayout)
							{
								if (sourceCenter.X > sinkCenter.X)
								{
									sourcePosition = ElementPointPositionType.MiddleRight;
									sinkPosition = ElementPointPositionType.MiddleRight;
								}
								else
								{
									sourcePosition = ElementPointPositionType.MiddleLeft;
									sinkPosition = ElementPointPositionType.MiddleLeft;
								}
							}
							else
							{
								if (sourceCenter.Y > sinkCenter.Y)
								{
									sourcePosition = ElementPointPositionType.BottomCenter;
									sinkPosition = ElementPointPositionType.BottomCenter;
								}
								else
								{
									sourcePosition = ElementPointPositionType.TopCenter;
									sinkPosition = ElementPointPositionType.TopCenter;
								}
							}
						}
					}
					else
					{
						// A same-layer back edge leaves and enters on the side facing the previous
						// layer.
						ElementPointPositionType alsoSameLayer = ElementPointPositionType.MiddleCenter;
						switch (layoutDirection)
						{
							case LayoutDirection.LeftToRight:
								alsoSameLayer = ElementPointPositionType.MiddleLeft;
								break;
							case LayoutDirection.TopToBottom:
								alsoSameLayer = ElementPointPositionType.TopCenter;
								break;
							case LayoutDirection.RightToLeft:
								alsoSameLayer = ElementPointPositionType.MiddleRight;
								break;
							case LayoutDirection.BottomToTop:
								alsoSameLayer = ElementPointPositionType.BottomCenter;
								break;
						}
						sourcePosition = alsoSameLayer;
						sinkPosition = alsoSameLayer;
					}
					ArrayList emptyOut = new ArrayList();
					ArrayList filledOut = new ArrayList();
					foreach (ConnectionPoint point in sourceElement.ConnectionPoints)
					{
						if ((point.Type & ConnectionPointType.Output) == ConnectionPointType.Output &&
							sourceElement.CanGlue(sourcePlug, point))
						{
							// Points with no connections are preferred; a point already taking
							// other lines is used only if no line ends there, so outputs do not
							// mix with incoming ends.
							if (point.ConnectionsCount == 0)
							{
								emptyOut.Add(point);
							}
							else
							{
								bool isFree = true;
								foreach (PlugPoint plug in point.Connections)
								{
									if (plug.Type == PlugPointType.End)
									{
										isFree = false;
										break;
									}
								}
								if (isFree)
								{
									filledOut.Add(point);
								}
							}
						}
					}
					Point2D location = ElementPoint.CalculateLocationBasedOnPosition(sourceElement, sourcePosition);
					MeasurementUnit distance = MeasurementUnit.MaxValue;
					foreach (ConnectionPoint point in emptyOut)
					{
						MeasurementUnit newDistance = new Line(location, point.Location).Length;
						// The first candidate is always taken, then any closer one.
						if (sourcePoint == null || newDistance < distance)
						{
							sourcePoint = point;
							distance = newDistance;
						}
					}
					if (sourcePoint == null)
					{
						foreach (ConnectionPoint point in filledOut)
						{
							MeasurementUnit newDistance = new Line(location, point.Location).Length;
							if (sourcePoint == null || newDistance < distance)
							{
								sourcePoint = point;
								distance = newDistance;
							}
						}
					}
					// If no point qualifies, the library's closest output point is used as a
					// fallback.
					if (sourcePoint == null)
					{
						sourcePoint = ElementFunctionality.GetClosestConnectionPoint(sourceElement,
							ConnectionPointType.Output, sourcePosition, sourcePlug);
					}
					ArrayList emptyIn = new ArrayList();
					ArrayList filledIn = new ArrayList();
					foreach (ConnectionPoint point in sinkElement.ConnectionPoints)
					{
						if ((point.Type & ConnectionPointType.Input) == ConnectionPointType.Input &&
							sinkElement.CanGlue(sinkPlug, point))
						{
							if (point.ConnectionsCount == 0)
							{
								emptyIn.Add(point);
							}
							else
							{
								bool isFree = true;
								foreach (PlugPoint plug in point.Connections)
								{
									// Mirrors the source search: an input point is usable only if
									// no line starts there.
									if (plug.Type == PlugPointType.Start)
									{
										isFree = false;
										break;
									}
								}
								if (isFree)
								{
									filledIn.Add(point);
								}
							}
						}
					}
					location = ElementPoint.CalculateLocationBasedOnPosition(sinkElement, sinkPosition);
					distance = MeasurementUnit.MaxValue;
					foreach (ConnectionPoint point in emptyIn)
					{
						MeasurementUnit newDistance = new Line(location, point.Location).Length;
						if (sinkPoint == null || newDistance < distance)
						{
							sinkPoint = point;
							distance = newDistance;
						}
					}
					if (sinkPoint == null)
					{
						foreach (ConnectionPoint point in filledIn)
						{
							MeasurementUnit newDistance = new Line(location, point.Location).Length;
							if (sinkPoint == null || newDistance < distance)
							{
								sinkPoint = point;
								distance = newDistance;
							}
						}
					}
					if (sinkPoint == null)
					{
						sinkPoint = ElementFunctionality.GetClosestConnectionPoint(sinkElement,
							ConnectionPointType.Input, sinkPosition, sinkPlug);
					}
				}
			}
			sourcePlug.ConnectedTo = sourcePoint;
			sinkPlug.ConnectedTo = sinkPoint;
			// Routed lines are set to reroute so their path follows the moved elements and new
			// points.
			if (connector is ElementRoutingLine)
			{
				(connector as ElementRoutingLine).RerouteAutomatically = true;
			}
			ValidatingConnection = false;
		}
		#endregion
	}
}
