/*
 * Lays out the visible nodes of a tree radially around the root. Each node gets a slice (sector)
 * of its parent's angular sector and is placed at the middle angle of that slice. OnLayoutSubtree
 * runs a fixed sequence over the shared layoutData table: create per-node data, set sizes, minimum
 * parent distances and element widths top-down, sum child widths, split sectors proportionally,
 * widen narrow sectors by a margin, then move nodes recursively. Each pass reads values stored by
 * an earlier one, so the order cannot change. Spacing or element changes flag connections for
 * ValidateAndFixConnection, which snaps connector ends to the closest connection points.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	public class RadialLayoutEngine : TreeLayoutEngineBase, ILayoutEngine
	{
		/// <summary>
		/// Maps TreeNode to RadialLayoutElementData and is rebuilt on every layout. Only visible
		/// nodes get entries, so a lookup of a hidden node returns null, which is why every loop
		/// checks Visible before reading it.
		/// </summary>
		private Hashtable layoutData;

		public RadialLayoutEngine() : base()
		{
			// Initialize the hashtable
			layoutData = new Hashtable();
		}

		public RadialLayoutEngine(IElementContainer container) : base(container)
		{
			// Initialize the hashtable
			layoutData = new Hashtable();
		}

		[Description("Constructor.")]
		protected RadialLayoutEngine(StructuredDeserializationArchive archive) : base(archive)
		{
			// Initialize the hashtable
			layoutData = new Hashtable();
		}
 
		/// <summary>
		/// Second sector pass: for a parent whose sweep is under 180 degrees, it widens the sweep
		/// on both sides by a margin and then re-splits it among the visible children.
		/// </summary>
		private void AdjustChildrenSectorAngle(TreeNode node)
		{
			if(node.Children.Count != 0)
			{
				// Get the layout data for the node
				RadialLayoutElementData nodeData = layoutData[node] as RadialLayoutElementData;

				// Get the node's sector sweep angle
				double sectorSweepAngle = nodeData.SectorSweepAngle;

				// Accumulate the children's angular widths
				double childrenAngularWidth = 0.0;

				foreach(TreeNode childNode in node.Children)
				{
					if(childNode.Element != null && childNode.Element.Visible)
					{
						RadialLayoutElementData childData = layoutData[childNode] as RadialLayoutElementData;

						childrenAngularWidth += childData.SubtreeAngularWidth;
					}
				}

				// If the visible children have zero total width, nothing is adjusted at this level
				// and recursion stops here.
				if(childrenAngularWidth != 0)
				{
					// Calculate the angular margin, in degrees, that is required
					// the node
					double aheadMarginAngle = 0.0;
					double behindMarginAngle = 0.0;

					if(sectorSweepAngle < 180)
					{
						// Calculate the angular details of the node
						MeasurementUnit distanceToFurthestDescendant =
							CalculateDistanceToFurthestDescendant(node);
					
						// Despite its name, this value is the node's radius (half the diameter).
						MeasurementUnit diameter = nodeData.Diameter / 2.0;

						// The margin is asin(radius / furthest descendant distance). For example,
						// radius 1 in and distance 2 in give asin(0.5) = 30 degrees. If the radius
						// exceeds the distance, Math.Asin returns NaN, the sum check below is
						// false, and the sector is left unchanged.
						Angle halfAngularWidth = new Angle(Math.Asin(diameter.Inch / distanceToFurthestDescendant.Inch),
							AngleUnitType.Radian);

						double marginAngle = Math.Abs(halfAngularWidth.Degree);

						// Accumulate the margin angle
						aheadMarginAngle += marginAngle;
						behindMarginAngle += marginAngle;
						
						// Check
						if((aheadMarginAngle + behindMarginAngle) > 0)
						{
							// Adjust
							sectorSweepAngle += aheadMarginAngle + behindMarginAngle;

							// For example, sweep 90 with a 30 degree margin becomes 150. The
							// widened sweep is capped at a full circle.
							if(sectorSweepAngle > 360)
							{
								sectorSweepAngle = 360;
							}
						}
					}

					// Each child gets proportionate angle
					double sectorStartAngle = nodeData.SectorStartAngle - behindMarginAngle;

					// Calculate angle for each node
					for(int childIndex = 0;childIndex < node.Children.Count;childIndex++)
					{
						TreeNode childNode = node.Children[childIndex];

						if(childNode.Element != null && childNode.Element.Visible)
						{
							// Children are reassigned only when a margin was applied. Otherwise
							// their sectors from CollectChildrenSectorAngle stand, but recursion
							// still happens.
							if((aheadMarginAngle + behindMarginAngle) > 0)
							{
								// Get child info
								RadialLayoutElementData childData =
									layoutData[childNode] as RadialLayoutElementData;

								double subtreeAngularWidth = childData.SubtreeAngularWidth;

								if(childrenAngularWidth == 0)
								{
									childData.SectorSweepAngle = sectorSweepAngle/node.Children.Count;
								}
								else
								{
									if(subtreeAngularWidth != childrenAngularWidth)
									{
										// Same proportional split as CollectChildrenSectorAngle,
										// but applied to the widened sweep and starting one margin
										// earlier.
										childData.SectorSweepAngle = (sectorSweepAngle*subtreeAngularWidth)/childrenAngularWidth;
									}
									else
									{
										childData.SectorSweepAngle = sectorSweepAngle;
									}
								}

								childData.SectorStartAngle = sectorStartAngle;

								sectorStartAngle += childData.SectorSweepAngle;

								// Check
								if(sectorStartAngle >= 360)
								{
									sectorStartAngle -= 360;
								}
							}

							// Recurse
							AdjustChildrenSectorAngle(childNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sums SubtreeAngularWidth over the visible children only.
		/// </summary>
		private double CalculateChildrenAngularWidth(TreeNode node,
			Size2D distance)
		{
			double childrenAngularWidth = 0.0;

			foreach(TreeNode childNode in node.Children)
			{
				if(childNode.Element != null && childNode.Element.Visible)
				{
					RadialLayoutElementData childData = layoutData[childNode] as RadialLayoutElementData;

					childrenAngularWidth += childData.SubtreeAngularWidth;
				}
			}

			return childrenAngularWidth;
		}

		/// <summary>
		/// Returns the largest chain of DistanceToParent values down any visible path, with leaves
		/// contributing Empty. For example, a child at 2 in whose own child is 3 in further out
		/// gives 5 in.
		/// </summary>
		private MeasurementUnit CalculateDistanceToFurthestDescendant(TreeNode node)
		{
			MeasurementUnit distance = MeasurementUnit.Empty;

			foreach(TreeNode childNode in node.Children)
			{
				if(childNode.Element != null && childNode.Element.Visible)
				{
					RadialLayoutElementData childData = layoutData[childNode] as RadialLayoutElementData;

					MeasurementUnit distanceToChild = childData.DistanceToParent +
						CalculateDistanceToFurthestDescendant(childNode);

					if(distanceToChild > distance)
					{
						distance = distanceToChild;
					}
				}
			}

			return distance;
		}

		/// <summary>
		/// The width shrinks with depth and with the spacing length. For example, diameter 2 in at
		/// level 1 (a root child) with a 1 in spacing gives 2 / (2 × 1) = 1.
		/// </summary>
		private double CalculateElementAngularWidth(TreeNode node,
			Size2D distance)
		{
			RadialLayoutElementData nodeData =
				layoutData[node] as RadialLayoutElementData;

			// Calculate the level
			TreeNode parent = node.Parent;

			int level = 0;

			// Counts ancestors, so the root is level 0.
			while(parent != null)
			{
				parent = parent.Parent;

				level++;
			}

			// Calculate the element angular width
			Line line = new Line(Point2D.Empty, (Point2D)distance);

			// A zero spacing length would divide by zero, so the length factor is dropped.
			if(line.Length.IsEmpty)
			{
				return nodeData.Diameter.Inch/(level + 1);
			}
			else
			{
				return (nodeData.Diameter.Inch)/((level + 1) * line.Length.Inch);
			}
		}

		/// <summary>
		/// Recurses before computing, so each visible node's ChildrenAngularWidth is stored only
		/// after its descendants have theirs. The root itself is never given a value.
		/// </summary>
		private void CollectChildrenAngularWidth(TreeNode node,
			Size2D distance)
		{
			foreach(TreeNode childNode in node.Children)
			{
				if(childNode.Element != null && childNode.Element.Visible)
				{
					CollectChildrenAngularWidth(childNode, distance);
					
					RadialLayoutElementData nodeData = layoutData[childNode] as RadialLayoutElementData;
					nodeData.ChildrenAngularWidth = CalculateChildrenAngularWidth(childNode, distance);
				}
			}
		}

		/// <summary>
		/// First sector pass, top-down: splits each parent's sweep among its visible children in
		/// proportion to SubtreeAngularWidth. Children are laid end to end from the parent's start
		/// angle.
		/// </summary>
		private void CollectChildrenSectorAngle(TreeNode node,
			Size2D distance)
		{
			if(node.Children.Count != 0)
			{
				// Accumulate the children's angular widths
				double childrenAngularWidth = 0.0;

				foreach(TreeNode childNode in node.Children)
				{
					if(childNode.Element != null && childNode.Element.Visible)
					{
						RadialLayoutElementData childData = layoutData[childNode] as RadialLayoutElementData;

						childrenAngularWidth += childData.SubtreeAngularWidth;
					}
				}

				// Get the node's sector sweep angle
				RadialLayoutElementData nodeData = layoutData[node] as RadialLayoutElementData;

				double sectorSweepAngle = nodeData.SectorSweepAngle;
				double sectorStartAngle = nodeData.SectorStartAngle;

				// Calculate angle for each node
				for(int childIndex = 0;childIndex < node.Children.Count;childIndex++)
				{
					TreeNode childNode = node.Children[childIndex];

					if(childNode.Element != null && childNode.Element.Visible)
					{
						// Get child info
						RadialLayoutElementData childData =
							layoutData[childNode] as RadialLayoutElementData;

						double subtreeAngularWidth = childData.SubtreeAngularWidth;

						// Falls back to an even split when the widths sum to zero or there is one
						// child. A lone child of the root gets 270 degrees instead of a full
						// circle. The divisor counts hidden children too.
						if(childrenAngularWidth == 0.0 || node.Children.Count == 1)
						{
							if(node.Parent == null && node.Children.Count == 1)
							{
								childData.SectorSweepAngle = 270;
							}
							else
							{
								childData.SectorSweepAngle = sectorSweepAngle/node.Children.Count;
							}
						}
						else
						{
							if(subtreeAngularWidth != childrenAngularWidth)
							{
								// For example, a 360 degree sweep with child widths 1 and 3 gives
								// sectors of 90 and 270 degrees.
								childData.SectorSweepAngle = (sectorSweepAngle*subtreeAngularWidth)/childrenAngularWidth;
							}
							else
							{
								childData.SectorSweepAngle = sectorSweepAngle;
							}
						}

						// For a full-circle parent, the first child's sector is centred on the
						// layout direction. For example, TopToBottom (90) with a 90 degree sector
						// starts at 45. This applies only when child 0 is visible.
						if(childIndex == 0 && sectorSweepAngle == 360)
						{
							double defaultCenterAngle =
								LayoutDirection == LayoutDirection.LeftToRight ?
								0 : LayoutDirection == LayoutDirection.TopToBottom ?
								90 : LayoutDirection == LayoutDirection.RightToLeft ?
								180 : 270;

							sectorStartAngle = defaultCenterAngle - childData.SectorSweepAngle/2.0;
						}

						childData.SectorStartAngle = sectorStartAngle;

						sectorStartAngle += childData.SectorSweepAngle;

						// Check
						if(sectorStartAngle >= 360)
						{
							sectorStartAngle -= 360;
						}

						CollectChildrenSectorAngle(childNode, distance);
					}
				}
			}
		}

		/// <summary>
		/// Top-down pass that sets each visible child's size, element angular width and minimum
		/// distance. That distance is the parent radius plus the spacing length plus the child
		/// radius.
		/// </summary>
		private void CollectIndividualAngularWidth(TreeNode node,
			Size2D distance)
		{
			RadialLayoutElementData nodeData = layoutData[node] as RadialLayoutElementData;

			MeasurementUnit radiusAndDistance = nodeData.Diameter/2.0 +
				new Line(Point2D.Empty, (Point2D)distance).Length;

			foreach(TreeNode childNode in node.Children)
			{
				if(childNode.Element != null && childNode.Element.Visible)
				{
					RadialLayoutElementData childData =
						layoutData[childNode] as RadialLayoutElementData;

					childData.NodeSize = GetNodeBounds(childNode).Size;
					childData.MinDistanceToParent = radiusAndDistance + childData.Diameter/2;
					childData.ElementAngularWidth = CalculateElementAngularWidth(childNode, distance);
				
					CollectIndividualAngularWidth(childNode, distance);
				}
			}
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);

			archive.ReadVersion(1, 0, 0, 0);			
		}
 
		/// <summary>
		/// Returns the next sibling. Among the root's children it wraps from last to first, and
		/// returns null when the root has a single child. Deeper down, it walks onward from the
		/// parent's successor and returns the first node that has children, giving null if none is
		/// found before coming back round to the parent.
		/// </summary>
		private TreeNode GetNextNode(TreeNode node)
		{
			// Look at parent
			TreeNode parentNode = node.Parent;

			if(parentNode == null)
			{
				return null;
			}

			int childIndex = parentNode.Children.IndexOf(node);

			if(childIndex < parentNode.Children.Count - 1)
			{
				return parentNode.Children[childIndex + 1];
			}
			else if(parentNode.Parent == null)
			{
				if(parentNode.Children.Count == 1)
				{
					return null;
				}
				else
				{
					return parentNode.Children[0];
				}
			}
			else
			{
				TreeNode afterParentNode = GetNextNode(parentNode);

				do
				{
					if(afterParentNode == null)
					{
						return null;
					}

					if(afterParentNode.Children.Count != 0)
					{
						// Return the node that has children
						return afterParentNode;
					}

					afterParentNode = GetNextNode(afterParentNode);
				}
				while(afterParentNode != parentNode);

				return null;
			}
		}

		/// <summary>
		/// Mirror of GetNextNode going backwards: previous sibling, wrap from first to last among
		/// the root's children, otherwise the nearest earlier node with children.
		/// </summary>
		private TreeNode GetPreviousNode(TreeNode node)
		{
			// Look at parent
			TreeNode parentNode = node.Parent;

			if(parentNode == null)
			{
				return null;
			}

			int childIndex = parentNode.Children.IndexOf(node);

			if(childIndex > 0)
			{
				return parentNode.Children[childIndex - 1];
			}
			else if(parentNode.Parent == null)
			{
				if(parentNode.Children.Count == 1)
				{
					return null;
				}
				else
				{
					return parentNode.Children[parentNode.Children.Count - 1];
				}
			}
			else
			{
				TreeNode beforeParentNode = GetPreviousNode(parentNode);

				do
				{
					if(beforeParentNode == null)
					{
						return null;
					}

					if(beforeParentNode.Children.Count != 0)
					{
						// Return the node that has children
						return beforeParentNode;
					}

					beforeParentNode = GetPreviousNode(beforeParentNode);
				}
				while(beforeParentNode != parentNode);

				return null;
			}
		}

		/// <summary>
		/// Places each visible child at the middle angle of its sector, at DistanceToParent from
		/// the parent's current location, then recurses. A child is therefore moved before its own
		/// children read its location as their parent's. Nothing happens if the continue event
		/// declines.
		/// </summary>
		protected virtual void LayoutChildren(TreeNode parent,
			LayoutDirection layoutDirection,
			Size2D distance)
		{
			// We don't have any children to layout, return straight away.
			if(parent.Element != null && parent.Children.Count != 0)
			{
				// Check if we are allowed to continue before doing any work
				if(RaiseContinueEvent(parent, true))
				{
					// Get the node location
					Point2D parentLocation = GetNodeLocation(parent);

					// Layout each child
					for(int childIndex = 0;childIndex < parent.Children.Count;childIndex++)
					{
						TreeNode childNode = parent.Children[childIndex];

						if(childNode.Element != null && childNode.Element.Visible)
						{
							childNode.Element.RaiseStartLayoutEvent(this);

							// Get the origin node's location
							Point2D originNodeLocation = GetNodeLocation(childNode);

							// Calculate the new child location in polar form
							Point2D childLocation = originNodeLocation;

							RadialLayoutElementData childData =
								layoutData[childNode] as RadialLayoutElementData;

							Angle angularLocation = new Angle(childData.SectorStartAngle +
								childData.SectorSweepAngle/2.0,
								AngleUnitType.Degree);
							
							MeasurementUnit distanceFromParent = childData.DistanceToParent;

							// For example, a parent at (0,0) with a sector from 45 to 135 degrees
							// gives 90 degrees. At distance 2, that places the child at about
							// (0,2).
							childLocation.X = (parentLocation.X + distanceFromParent*Math.Cos(angularLocation.Radian));
							childLocation.Y = (parentLocation.Y + distanceFromParent*Math.Sin(angularLocation.Radian));

							// Do the actual move
							MoveNode(childNode, childLocation - originNodeLocation, false);

							// Recurse
							LayoutChildren(childNode, layoutDirection, distance);

							childNode.Element.RaiseFinishLayoutEvent(this);
						}
					}
				}
			}
		}

		protected override void OnContainerSpacingChanged()
		{
			// Call base member
			base.OnContainerSpacingChanged();

			// Validate connections after layout
			NeedToValidateConnections = true;		
		}

		/// <summary>
		/// Ignores the engine's own moves during layout and elements outside the tree, so only
		/// outside edits trigger connection validation.
		/// </summary>
		protected override void OnElementSizePositionChanged(Element element)
		{
			// Call base member
			base.OnElementSizePositionChanged(element);

			// Check that we are not laying out and that the element belongs to the tree
			if(!LayingOutTree && GetNodeFromElement(element) != null)
			{
				// Validate connections after layout
				NeedToValidateConnections = true;
			}
		}

		/// <summary>
		/// The passes must run in this order, because each one reads fields the previous one wrote.
		/// The data is always built from tree.Root, even when node is a subtree.
		/// </summary>
		protected override void OnLayoutSubtree(TreeNode node)
		{
			// Get the recommended distance between elements in the container
			Size2D distance = RecommendedDistance;

			// Clear the layout cache first
			layoutData.Clear();

			// Get layout data for all nodes
			Tree tree = node.Tree;

			foreach(TreeNode treeNode in tree.Nodes)
			{
				if(treeNode.Element != null && treeNode.Element.Visible)
				{
					// Create layout data for it
					RadialLayoutElementData radialData = new RadialLayoutElementData(this,
						treeNode);

					// Update node size if this is the root
					if(tree.Root == treeNode)
					{
						radialData.NodeSize = GetNodeBounds(treeNode).Size;
						// The root owns the whole circle that its children share.
						radialData.SectorSweepAngle = 360;
					}

					// Add it to the table
					layoutData[treeNode] = radialData;
				}
			}

			// Calculate individual and children angular widths
			CollectIndividualAngularWidth(tree.Root, distance);
			CollectChildrenAngularWidth(tree.Root, distance);

			// Calculate children section angle
			CollectChildrenSectorAngle(tree.Root, distance);
			AdjustChildrenSectorAngle(tree.Root);

			// Raise the start layout event for the root node
			node.Element.RaiseStartLayoutEvent(this);
			
			// Layout all children nodes
			LayoutChildren(node, LayoutDirection, distance);

			// Raise the completed event
			node.Element.RaiseFinishLayoutEvent(this);
		}

		/// <summary>
		/// Writes the version after the base data, matching the order in which Deserialize reads it
		/// back.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);

			archive.WriteVersion(1, 0, 0, 0);			
		}

		/// <summary>
		/// Reconnects both ends of the connector on the edge to the closest connection points
		/// between the two elements. Reversed swaps which plug is treated as the source. A plug
		/// already attached elsewhere uses the owner of the point it is attached to. If the edge
		/// element is not an IConnector, nothing is done.
		/// </summary>
		protected override void ValidateAndFixConnection(TreeNode parent,
			TreeNode child,
			LayoutDirection layoutDirection)
		{
			IConnector connector = parent.Tree.GetEdge(parent, child).Element as IConnector;
			if(connector != null)
			{
				Element sourceElement = parent.Element;
				
				PlugPoint sourcePlugPoint = connector.GetPlugPoint(Reversed ?
					PlugPointType.End : PlugPointType.Start);
				
				if(sourcePlugPoint.ConnectedTo != null)
				{
					sourceElement = sourcePlugPoint.ConnectedTo.Owner;
				}

				Element destinationElement = child.Element;
				
				PlugPoint destinationPlugPoint = connector.GetPlugPoint(Reversed ?
					PlugPointType.Start : PlugPointType.End);
				
				if(destinationPlugPoint.ConnectedTo != null)
				{
					destinationElement = destinationPlugPoint.ConnectedTo.Owner;
				}

				// Get closest node connection points
				ConnectionPoint sourceNearestPoint, destinationNearestPoint;
				
				ElementFunctionality.GetClosestConnectionPoints(sourceElement,
					destinationElement,
					sourcePlugPoint,
					destinationPlugPoint,
					out sourceNearestPoint,
					out destinationNearestPoint);
				
				// Reestablish the old connection points
				ValidatingConnection = true;
				
				// Changes made here happen while ValidatingConnection is true, so they can be told
				// apart from user edits.
				sourcePlugPoint.ConnectedTo = sourceNearestPoint;
				destinationPlugPoint.ConnectedTo = destinationNearestPoint;

				// Check if we have a connector
				if(connector is ElementRoutingLine)
				{
					// Indicate automatic routing
					((ElementRoutingLine)connector).RerouteAutomatically = true;
				}

				ValidatingConnection = false;
			}
		}

		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "Radial layout engine for laying out connected elements that form trees";
			}
		}

		[Browsable(false)]
		public override string Name
		{
			get
			{
				return "Radial";
			}
		}
	}
}
