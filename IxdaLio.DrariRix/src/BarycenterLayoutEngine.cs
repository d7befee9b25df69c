/*
 * Places graph elements by the barycenter method. A set of fixed nodes is placed at evenly spaced
 * angles around the layout area, every other node starts at the area's center, and each free node
 * is moved again and again to the average position of its neighbours. A node stops when its
 * position no longer changes, or all nodes stop when a Continue handler returns false.
 * OnLayoutGraph runs the whole pass: it picks the fixed nodes, sizes the area, raises
 * InitializeLayout, iterates, raises the finalize event, writes the locations back to the elements
 * and may then validate connections. FixedElementCount and LayoutAreaSize are persisted by
 * Serialize and Deserialize in the same order.
 */
namespace IxdaLio.DrariRix
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using IxdaLio.Serialization;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Generator;
	using IxdaLio.DrariRix.Measurement;

	public class BarycenterLayoutEngine : ForceDirectedLayoutEngineBase
	{
		/// <summary>
		/// Target number of nodes pinned on the outer face. Every constructor starts it at 3, which
		/// is the lowest value the setter accepts.
		/// </summary>
		private int fixedElementCount;
		/// <summary>
		/// An empty width or height here is computed during layout from node sizes plus
		/// RecommendedDistance.
		/// </summary>
		private Size2D layoutAreaSize;

		[Description("The Continue event, raised before commencing calculation of the location for remaining free nodes.")]
		public event ContinueBarycenterLayoutEventHandler Continue;

		[Description("The InitializeLayout event, raised before commencing calculation of the location for remaining free nodes.")]
		public event InitializeBarycenterLayoutEventHandler InitializeLayout;

		public BarycenterLayoutEngine()
		{
			this.fixedElementCount = 3;
			this.layoutAreaSize = Size2D.Empty;
		}

		public BarycenterLayoutEngine(IElementContainer container) : base(container)
		{
			this.fixedElementCount = 3;
			this.layoutAreaSize = Size2D.Empty;
		}

		/// <summary>
		/// The settings are assigned through the public properties, so a differing value raises the
		/// change events on the copy and sets its NeedToValidateConnections.
		/// </summary>
		protected override void CloneInternals(ILayoutEngine shallowCopy)
		{
			base.CloneInternals(shallowCopy);
			if (shallowCopy is BarycenterLayoutEngine)
			{
				BarycenterLayoutEngine copy = shallowCopy as BarycenterLayoutEngine;
				copy.FixedElementCount = this.FixedElementCount;
				copy.LayoutAreaSize = this.LayoutAreaSize;
			}
		}

		[Description("Constructor.")]
		protected BarycenterLayoutEngine(StructuredDeserializationArchive archive) : base(archive)
		{
			this.fixedElementCount = 3;
			this.layoutAreaSize = Size2D.Empty;
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize (archive);
			// The version and field order must match what Serialize writes.
			archive.ReadVersion(1, 0, 0, 0);
			this.fixedElementCount = archive.ReadInt32();
			this.layoutAreaSize = DomSerializationHelper.ReadSize2D(archive);
		}

		protected virtual void OnContinue(ContinueBarycenterLayoutEventArgs e)
		{
			if (this.Continue != null)
				this.Continue(this, e);
		}

		protected virtual void OnInitializeLayout(InitializeBarycenterLayoutEventArgs e)
		{
			if (this.InitializeLayout != null)
				this.InitializeLayout(this, e);
		}

		protected override void OnLayoutGraph(Graph graph)
		{
			// Graphs with zero or one node are left untouched.
			if (graph.Count > 1)
			{
				// Nodes of user-fixed elements come first, but only those whose node belongs to
				// this graph.
				GraphNodeCollection fixedNodes = new GraphNodeCollection(false);
				for (int i = 0; i < this.FixedElements.Count; i++)
				{
					GraphNode node = this.GetNodeFromElement(this.FixedElements[i]);
					if (node != null && graph.ContainsNodeID(node.ID))
						fixedNodes.Add(node);
				}
				// For example, FixedElementCount 3 with one user-fixed node leaves 2 more nodes to
				// choose.
				int remainingFixedNodesCount = this.FixedElementCount-fixedNodes.Count;
				if (remainingFixedNodesCount > 0)
				{
					// When there are more candidates than are needed, the lowest-degree nodes are
					// picked. Otherwise every remaining node that has an element becomes fixed.
					if (remainingFixedNodesCount < graph.Count-fixedNodes.Count)
					{
						SortedList nodes = new SortedList();
						foreach (GraphNode node in graph)
						{
							if (node.Element != null)
							{
								if (!((IList)fixedNodes).Contains(node))
								{
									// SortedList rejects duplicate keys, so an equal degree is
									// nudged past the existing keys in steps of 1e-06. For
									// example, with keys 2 and 2.000001 already present, another
									// degree-2 node gets 2.000002.
									double degree = node.Degree;
									if (nodes.ContainsKey(degree))
										for (int i = nodes.IndexOfKey(degree); i < nodes.Count; i++)
										{
											double key = (double)nodes.GetKey(i);
											if (key >= node.Degree+1) break;
											degree = key+1e-06;
										}
									nodes.Add(degree, node);
								}
							}
						}
						// The chosen nodes are re-keyed by their graph index and then added in
						// descending index order.
						SortedList sortedList = new SortedList();
						// Keys are in ascending order, so the first entries are the lowest-degree
						// nodes.
						for (int i = 0; i < remainingFixedNodesCount && i < nodes.Count; i++)
						{
							GraphNode node = (GraphNode)nodes.GetByIndex(i);
							sortedList.Add(graph.IndexOf(node), node);
						}
						for (int i = sortedList.Count-1; i >= 0; i--)
						{
							GraphNode node = (GraphNode)sortedList.GetByIndex(i);
							fixedNodes.Add(node);
						}
					}
					else
						for (int i = graph.Count-1; i >= 0; i--)
						{
							// Nodes are walked from the last index down, skipping nodes without an
							// element and nodes already fixed.
							GraphNode node = graph[i];
							if (node.Element != null)
								if (!((IList)fixedNodes).Contains(node))
									fixedNodes.Add(node);
						}
				}
				Size2D totalArea = this.LayoutAreaSize;
				// For each empty dimension, the engine adds each node's size plus the recommended
				// distance. For example, widths 1, 1 and 2 with a distance of 0.5 add 5.5 to the
				// width.
				bool widthEmpty = totalArea.Width.IsEmpty;
				bool heightEmpty = totalArea.Height.IsEmpty;
				Size2D recommendedDistance = this.RecommendedDistance;
				if (widthEmpty || heightEmpty)
				{
					foreach (GraphNode node in graph)
					{
						Size2D nodeSize = node.Element == null ? Size2D.Empty : this.GetNodeSize(node);
						if (widthEmpty)
							totalArea.Width += nodeSize.Width+recommendedDistance.Width;
						if (heightEmpty)
							totalArea.Height += nodeSize.Height+recommendedDistance.Height;
					}
				}
				Rectangle2D layoutArea = new Rectangle2D(Point2D.Empty, totalArea);
				// A handler may replace the layout area before any positions are computed.
				layoutArea = this.RaiseInitializeLayoutEvent(graph, fixedNodes, layoutArea);
				Hashtable fixedPositions = new Hashtable();
				Hashtable freePositions = new Hashtable();
				double angle;
				// This sets the angle of the first fixed node. Directions other than the three
				// listed start at 270 degrees.
				switch (this.LayoutDirection)
				{
					case LayoutDirection.RightToLeft:
						angle = 180;
						break;
					case LayoutDirection.TopToBottom:
						angle = 90;
						break;
					case LayoutDirection.LeftToRight:
						angle = 0;
						break;
					default:
						angle = 270;
						break;
				}
				foreach (GraphNode node in fixedNodes)
				{
					Angle a = new Angle(angle, AngleUnitType.Degree);
					Point2D point = Arc.CalculatePoint(a, layoutArea, MeasurementUnitType.Inch);
					Size2D nodeSize = this.GetNodeSize(node);
					// The point is shifted back by half the node size along the angle's direction.
					// At 0 degrees, for example, only X moves, by half the width, because the sine
					// is 0.
					point.X -= nodeSize.Width*System.Math.Cos(a.Radian)/2;
					point.Y -= nodeSize.Height*System.Math.Sin(a.Radian)/2;
					fixedPositions[node.ID] = point;
					// The spacing is 360 divided by the node count. Four nodes starting at 90
					// degrees sit at 90, 180, 270 and 0.
					angle += 360.0/fixedNodes.Count;
					if (angle >= 360)
						angle -= 360;
				}
				// Set initial locations of free nodes to be the center of area
				Point2D areaCenter = layoutArea.Center;
				// Nodes without an element also become free and take part in the averaging.
				foreach (GraphNode node in graph)
				{
					if (!fixedPositions.Contains(node.ID))
						freePositions[node.ID] = areaCenter;
				}
				bool defaultContinueMode = true;
				// The loop ends once every free node has converged, or when the Continue handler
				// declines, which freezes the current free positions.
				while (freePositions.Count > 0)
				{
					if (!this.RaiseContinueEvent(graph, fixedPositions, freePositions, defaultContinueMode))
					{
						foreach (object id in freePositions.Keys)
							fixedPositions[id] = freePositions[id];
						break;
					}
					foreach (GraphNode node in graph)
					{
						if (!fixedPositions.Contains(node.ID))
						{
							// freePositions is updated in place, so neighbours already moved in
							// this pass contribute their new positions.
							Point2D currentPoint = (Point2D)freePositions[node.ID];
							MeasurementUnit deltaX = MeasurementUnit.Empty;
							MeasurementUnit deltaY = MeasurementUnit.Empty;
							Point2D point = Point2D.Empty;
							foreach (GraphNode outgoingConnection in node.OutgoingConnections)
							{
								if (fixedPositions.Contains(outgoingConnection.ID))
									point = (Point2D)fixedPositions[outgoingConnection.ID];
								else
									point = (Point2D)freePositions[outgoingConnection.ID];
								deltaX += point.X;
								deltaY += point.Y;
							}
							foreach (GraphNode incomingConnection in node.IncomingConnections)
							{
								if (fixedPositions.Contains(incomingConnection.ID))
									point = (Point2D)fixedPositions[incomingConnection.ID];
								else
									point = (Point2D)freePositions[incomingConnection.ID];
								deltaX += point.X;
								deltaY += point.Y;
							}
							// The neighbour positions are averaged by Degree. Neighbours at (0,0)
							// and (2,4) with degree 2 give (1,2).
							MeasurementUnit x = deltaX/node.Degree;
							MeasurementUnit y = deltaY/node.Degree;
							// Only an exact match with the previous position moves a node from
							// free to fixed.
							if (currentPoint.X == x && currentPoint.Y == y)
							{
								fixedPositions[node.ID] = currentPoint;
								freePositions.Remove(node.ID);
							}
							else
								freePositions[node.ID] = new Point2D(x, y);
						}
					}
				}
				this.RaiseFinalizeLayoutEvent(graph, fixedPositions);
				foreach (GraphNode node in graph)
				{
					if (fixedPositions.Contains(node.ID) && node.Element != null)
					{
						Point2D p = (Point2D)fixedPositions[node.ID];
						// Positions are computed in this engine's container space. An element held
						// in another container gets its position converted through world
						// coordinates.
						if (node.Element.Container != this.Container)
						{
							p = this.Container.ContainerToWorld(p);
							p = CoordinateConverter.WorldToContainer(node.Element, p);
						}
						node.Element.Location = p;
					}
				}
				// When ValidateConnections is true, every outgoing edge is checked. Otherwise only
				// edges with no element are checked.
				if (this.NeedToValidateConnections)
				{
					foreach (GraphNode node in graph)
					{
						if (node.Element != null)
						{
							foreach (GraphNode outgoingConnection in node.OutgoingConnections)
							{
								if (this.ValidateConnections || graph.GetEdge(node, outgoingConnection).Element == null)
									this.ValidateAndFixConnection(node, outgoingConnection);
							}
						}
					}
				}
			}
		}

		protected bool RaiseContinueEvent(Graph graph, Hashtable fixedNodes, Hashtable freeNodes, bool defaultContinueMode)
		{
			ContinueBarycenterLayoutEventArgs e = new ContinueBarycenterLayoutEventArgs(graph, fixedNodes, freeNodes, defaultContinueMode);
			this.OnContinue(e);
			// The result is whatever the handler left in Continue.
			return e.Continue;
		}

		protected Rectangle2D RaiseInitializeLayoutEvent(Graph graph, GraphNodeCollection fixedNodes, Rectangle2D layoutArea)
		{
			InitializeBarycenterLayoutEventArgs e = new InitializeBarycenterLayoutEventArgs(graph, fixedNodes, layoutArea);
			this.OnInitializeLayout(e);
			// The area may have been replaced by a handler.
			return e.LayoutArea;
		}

		public void ResetLayoutAreaSize()
		{
			this.LayoutAreaSize = Size2D.Empty;
		}
		
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize (archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.fixedElementCount);
			DomSerializationHelper.WriteSize2D(archive, this.layoutAreaSize);
		}

		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "Barycenter layout engine";
			}
		}

		[Description("The number of elements with fixed position on the external face of the layout area.")]
		[Recordable(true)]
		public int FixedElementCount
		{
			get
			{
				return this.fixedElementCount;
			}
			set
			{
				if (this.fixedElementCount != value)
				{
					// Assigning the current value does nothing. A new value below 3 throws before
					// any event is raised.
					if (value < 3)
						throw new ArgumentException("Number of fixed elements must not be less than 3.", "value");
					this.RaisePropertyChangingEvent("FixedElementCount");
					this.fixedElementCount = value;
					this.NeedToValidateConnections = true;
					this.RaisePropertyChangedEvent("FixedElementCount");
				}
			}
		}

		[Description("The size of the layout area. The layout engine will ensure that none of the elements will be placed outside the layout area. If either Width or Height values are zero then they will be automatically calculated by the engine.")]
		[Recordable(true)]
		public Size2D LayoutAreaSize
		{
			get
			{
				return this.layoutAreaSize;
			}
			set
			{
				// Both setters set NeedToValidateConnections, so connections are checked after the
				// next layout.
				if (this.layoutAreaSize != value)
				{
					this.RaisePropertyChangingEvent("LayoutAreaSize");
					this.layoutAreaSize = value;
					this.NeedToValidateConnections = true;
					this.RaisePropertyChangedEvent("LayoutAreaSize");
				}
			}
		}

		[Browsable(false)]
		public override string Name
		{
			get
			{
				return "Barycenter";
			}
		}
	}
}
