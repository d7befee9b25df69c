using System;
using System.ComponentModel;
using System.Collections;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Implements a diagram layout method that works based on tree structures.
	/// </summary>
	public class TreeLayoutEngine : TreeLayoutEngineBase, ILayoutEngine
	{
		#region Member variables
		/// <summary>
		/// Each sorted list is keyed by one edge coordinate of laid out nodes. Each key holds an
		/// ArrayList of TreeLayoutConstraint, because several nodes can share the same edge value.
		/// </summary>
		private SortedList bottomConstraints;
		private ChildrenArrangementType childrenArrangement;
		/// <summary>
		/// Used as a set: a node is added only after LayoutChildren has placed it. Compaction and
		/// alignment skip any node not in it.
		/// </summary>
		private Hashtable laidOutNodes;
		private SortedList leftConstraints;
		/// <summary>
		/// Used as a set of the nodes whose edges are in the constraint lists. MoveNode uses it to
		/// decide whether it must remove and rebuild a node's constraints.
		/// </summary>
		private Hashtable nodesWithConstraints;
		private ParentAlignment parentAlignment;
		private SortedList rightConstraints;
		private SortedList topConstraints;
		#endregion

		#region Class constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public TreeLayoutEngine()
		{
			// Matches the DefaultValue attribute on ParentAlignment, so a fresh engine and a
			// deserialized one start from the same alignment.
			this.parentAlignment = ParentAlignment.Center;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="container">The diagram that the objects should be associated with.</param>
		public TreeLayoutEngine(IElementContainer container) : base(container)
		{
			this.parentAlignment = ParentAlignment.Center;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The serialization archive containing the stored object.</param>
		[Description("Constructor.")]
		protected TreeLayoutEngine(StructuredDeserializationArchive archive) : base(archive)
		{
			this.parentAlignment = ParentAlignment.Center;
		}
		#endregion

		#region Class properties
		/// <summary>
		/// Specifies how to layout the children elements relative to its parent element.
		/// </summary>
		[DefaultValue(ChildrenArrangementType.Row)]
		[Recordable(true)]
		[Description("Specifies how to layout the children elements relative to its parent element.")]
		public ChildrenArrangementType ChildrenArrangement
		{
			get
			{
				return this.childrenArrangement;
			}
			set
			{
				// Events and connection revalidation fire only on a real change. Setting the same
				// value again does nothing.
				if (this.childrenArrangement != value)
				{
					RaisePropertyChangingEvent("ChildrenArrangement");
					this.childrenArrangement = value;
					// Where connectors attach depends on the arrangement (see
					// ValidateAndFixConnection), so they must be checked again after it changes.
					NeedToValidateConnections = true;
					RaisePropertyChangedEvent("ChildrenArrangement");
				}
			}
		}

		/// <summary>
		/// Gets the description of the layout engine.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "Engine for laying out connected elements that form trees";
			}
		}

		/// <summary>
		/// Gets the name of the layout engine.
		/// </summary>
		[Browsable(false)]
		public override string Name
		{
			get
			{
				return "Tree";
			}
		}

		/// <summary>
		/// Determines the alignment of parent elements relative to the rectangle that bounds its children elements.
		/// </summary>
		[DefaultValue(ParentAlignment.Center)]
		[Description("Determines the alignment of parent elements relative to the rectangle that bounds its children elements.")]
		[Recordable(true)]
		public ParentAlignment ParentAlignment
		{
			get
			{
				return this.parentAlignment;
			}
			set
			{
				if (this.parentAlignment != value)
				{
					RaisePropertyChangingEvent("ParentAlignment");
					this.parentAlignment = value;
					// The target plug point for column children depends on the alignment, so
					// connections need checking again after it changes.
					NeedToValidateConnections = true;
					RaisePropertyChangedEvent("ParentAlignment");
				}
			}
		}
		#endregion

		#region Class mandatory functions
		/// <summary>
		/// Adds a constraint to the given sorted list.
		/// </summary>
		/// <param name="constraints">A sorted list of the constraints to add to.</param>
		/// <param name="node">The tree node that the constraint is associated with.</param>
		/// <param name="value">The value of the constraint.</param>
		/// <param name="rangeMin">The minimal offset of the constraint.</param>
		/// <param name="rangeMax">The maximum offset of the constraint.</param>
		private void AddConstraint(SortedList constraints, TreeNode node, MeasurementUnit value, MeasurementUnit rangeMin, MeasurementUnit rangeMax)
		{
			// The first node with this edge value creates the bucket. Later nodes with the same
			// value are added to the same bucket, so no key is ever added twice.
			if (!constraints.Contains(value))
			{
				constraints.Add(value, new ArrayList());
			}
			((ArrayList)(constraints[value])).Add(new TreeLayoutConstraint(rangeMin, rangeMax, node));
		}

		/// <summary>
		/// Aligns the given parent node relative to the bounds of its laid out children.
		/// </summary>
		/// <param name="parent">The parent node to align.</param>
		/// <param name="layoutDirection">The direction the tree is laid out in.</param>
		/// <param name="distance">The distance between nodes.</param>
		/// <param name="recursive">Specifies if the descendant parents are aligned first.</param>
		protected virtual void AlignParent(TreeNode parent, LayoutDirection layoutDirection, Size2D distance, bool recursive)
		{
			// Hidden or childless parents are left where they are, and so are parents whose
			// element is null.
			if (parent.Element == null ||
				!parent.Element.Visible ||
				parent.Children.Count == 0)
			{
				return;
			}

			// No need to align the parent if all children are hidden
			bool visibleChildren = false;
			foreach (TreeNode childNode in parent.Children)
			{
				if (childNode.Element != null &&
					childNode.Element.Visible)
				{
					visibleChildren = true;
					break;
				}
			}

			if (!visibleChildren)
			{
				return;
			}

			// Determine layout properties
			ParentAlignment layoutPropertiesParentAlignment = ParentAlignment;
			ChildrenArrangementType layoutPropertiesChildrenArrangementType = ChildrenArrangement;
			// Per-node settings can override the engine-wide alignment and arrangement for this
			// parent's children only.
			GetLayoutProperties(parent, ref layoutPropertiesParentAlignment, ref layoutPropertiesChildrenArrangementType);

			// Align the children before aligning the parent
			if (recursive)
			{
				// Descendants are aligned first, deepest first, so the children bounds measured
				// below already include their final positions.
				for (int orderIndex = 0; orderIndex < parent.Children.Count; orderIndex++)
				{
					TreeNode node = GetChildNodeFromOrderIndex(parent, orderIndex, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
					// Children that were never laid out (hidden ones) are not aligned and do not
					// count toward the bounds.
					if (laidOutNodes.Contains(node))
					{
						node.Element.RaiseStartLayoutEvent(this);
						AlignParent(node, layoutDirection, distance, recursive);
						node.Element.RaiseFinishLayoutEvent(this);
					}
				}
			}

			// "leftRightLayout" means the tree grows vertically, so siblings spread along X and
			// the parent is aligned along X.
			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom ||
				layoutDirection == LayoutDirection.BottomToTop);

			// Determine the bounds of the laid out children
			Rectangle2D childrenBounds = Rectangle2D.Empty;
			foreach (TreeNode childNode in parent.Children)
			{
				if (laidOutNodes.Contains(childNode))
				{
					childrenBounds.Union(GetNodeBounds(childNode));
				}
			}
			// The union of child bounds may carry another unit type. It is set to the parent's so
			// the positions compared below share a unit.
			childrenBounds.SetUnitType(parent.Element.UnitType);

			// Determine where the parent is and where it should be
			Rectangle2D parentBounds = GetNodeBounds(parent);
			MeasurementUnit parentPosition = MeasurementUnit.Empty;
			MeasurementUnit targetPosition = MeasurementUnit.Empty;
			// Each case picks one point on the parent and the matching point on the children
			// bounds; the parent is moved by their difference.
			switch (layoutPropertiesParentAlignment)
			{
				case ParentAlignment.Near:
				{
					parentPosition = (leftRightLayout ? parentBounds.Left : parentBounds.Top);
					targetPosition = (leftRightLayout ? childrenBounds.Left : childrenBounds.Top);
					// In a column the children are indented from the parent by half the distance
					// plus half their width. The target is pulled back by half the distance plus
					// half the parent's width so the parent keeps its place beside the column.
					if (layoutPropertiesChildrenArrangementType == ChildrenArrangementType.Column)
					{
						targetPosition -= (leftRightLayout ? distance.Width / 2 + parentBounds.Width / 2 : distance.Height / 2 + parentBounds.Height / 2);
					}
					break;
				}

				case ParentAlignment.Center:
				{
					parentPosition = (leftRightLayout ? parentBounds.Center.X : parentBounds.Center.Y);
					targetPosition = (leftRightLayout ? childrenBounds.Center.X : childrenBounds.Center.Y);
					break;
				}

				case ParentAlignment.Far:
				{
					parentPosition = (leftRightLayout ? parentBounds.Right : parentBounds.Bottom);
					targetPosition = (leftRightLayout ? childrenBounds.Right : childrenBounds.Bottom);
					if (layoutPropertiesChildrenArrangementType == ChildrenArrangementType.Column)
					{
						targetPosition += (leftRightLayout ? distance.Width / 2 + parentBounds.Width / 2 : distance.Height / 2 + parentBounds.Height / 2);
					}
					break;
				}
			}

			// No need to move the parent if it is already aligned
			MeasurementUnit offsetAmount = targetPosition - parentPosition;
			// A zero offset means the parent is already aligned, so no constraint search or move
			// is done.
			if (offsetAmount.IsEmpty)
			{
				return;
			}

			// Get appropriate constraint list
			SortedList constraints = null;
			// Moving toward positive coordinates can hit the left or top edges of other nodes.
			// Moving toward negative coordinates can hit their right or bottom edges.
			if (leftRightLayout)
			{
				constraints = (offsetAmount < MeasurementUnit.Empty ? this.rightConstraints : this.leftConstraints);
			}
			else
			{
				constraints = (offsetAmount < MeasurementUnit.Empty ? this.bottomConstraints : this.topConstraints);
			}

			// Limit the movement so that the parent does not run into other nodes
			if (parent.Parent != null &&
				constraints != null &&
				constraints.Count > 0)
			{
				MeasurementUnit nodeOffset = MeasurementUnit.Empty;
				MeasurementUnit nodeStart = MeasurementUnit.Empty;
				MeasurementUnit nodeEnd = MeasurementUnit.Empty;
				MeasurementUnit distanceAmount = MeasurementUnit.Empty;
				if (leftRightLayout)
				{
					distanceAmount = distance.Width;
					// The edge that leads the move is the one tested against the constraints: the
					// right or bottom edge when moving positive, the left or top edge when moving
					// negative.
					nodeOffset = (offsetAmount > MeasurementUnit.Empty ? parentBounds.Right : parentBounds.Left);
					nodeStart = parentBounds.Top;
					nodeEnd = parentBounds.Bottom;
				}
				else
				{
					distanceAmount = distance.Height;
					nodeOffset = (offsetAmount > MeasurementUnit.Empty ? parentBounds.Bottom : parentBounds.Top);
					nodeStart = parentBounds.Left;
					nodeEnd = parentBounds.Right;
				}

				// The keys are sorted, so a binary search finds where the leading edge would sit.
				// A negative result is the bitwise complement of the insertion point, and ~ turns
				// it back into that index.
				int index = new ArrayList(constraints.Keys).BinarySearch(nodeOffset);
				if (index < 0)
				{
					index = ~index;
				}

				if (offsetAmount > MeasurementUnit.Empty)
				{
					// Scans outward in the direction of the move. Only the first key holding an
					// overlapping constraint limits the move.
					for (; index < constraints.Count; index++)
					{
						MeasurementUnit constraintOffset = (MeasurementUnit)(constraints.GetKey(index));
						ArrayList constraintItems = (ArrayList)(constraints.GetByIndex(index));
						bool foundConstraint = false;
						foreach (TreeLayoutConstraint constraint in constraintItems)
						{
							// A constraint applies if its range covers the start or end of the
							// parent's cross extent, or lies inside it.
							if ((parent != constraint.Node &&
								constraint.MinRange <= nodeStart && constraint.MaxRange >= nodeStart) ||
								(constraint.MinRange <= nodeEnd && constraint.MaxRange >= nodeEnd) ||
								(constraint.MinRange >= nodeStart && constraint.MaxRange <= nodeEnd))
							{
								// The room left is the gap to the edge minus the required spacing.
								// For example, an edge at 100, a parent right edge at 60 and a
								// distance of 20 leave room to move 20.
								MeasurementUnit constraintDistance = constraintOffset - nodeOffset - distanceAmount;
								if (constraintDistance < offsetAmount)
								{
									offsetAmount = constraintDistance;
									if (offsetAmount <= MeasurementUnit.Empty)
									{
										// No room left in the direction of the move, so the parent
										// stays where it is rather than moving backwards.
										return;
									}
								}
								foundConstraint = true;
								break;
							}
						}
						if (foundConstraint)
						{
							break;
						}
					}
				}
				else
				{
					// For a negative move the scan starts one key before the insertion point, at
					// the nearest edge lower than the leading edge, and walks down.
					for (index--; index >= 0; index--)
					{
						MeasurementUnit constraintOffset = (MeasurementUnit)(constraints.GetKey(index));
						ArrayList constraintItems = (ArrayList)(constraints.GetByIndex(index));
						bool foundConstraint = false;
						foreach (TreeLayoutConstraint constraint in constraintItems)
						{
							if ((parent != constraint.Node &&
								constraint.MinRange <= nodeStart && constraint.MaxRange >= nodeStart) ||
								(constraint.MinRange <= nodeEnd && constraint.MaxRange >= nodeEnd) ||
								(constraint.MinRange >= nodeStart && constraint.MaxRange <= nodeEnd))
							{
								// Mirror of the positive case. The spacing is added because
								// offsets here are negative.
								MeasurementUnit constraintDistance = constraintOffset - nodeOffset + distanceAmount;
								if (constraintDistance > offsetAmount)
								{
									offsetAmount = constraintDistance;
									if (offsetAmount >= MeasurementUnit.Empty)
									{
										// A limit at zero or above means there is no room toward
										// the negative side, so the parent is not moved.
										return;
									}
								}
								foundConstraint = true;
								break;
							}
						}
						if (foundConstraint)
						{
							break;
						}
					}
				}
			}

			// Move parent
			MeasurementUnit x = (leftRightLayout ? offsetAmount : MeasurementUnit.Empty);
			MeasurementUnit y = (leftRightLayout ? MeasurementUnit.Empty : offsetAmount);
			// Only the parent moves (moveDescendants is false). Its children already sit in place,
			// and the parent is being aligned to them.
			MoveNode(parent, new Point2D(x, y), false);
		}

		/// <summary>
		/// Builds the constraints for the children of the given node.
		/// </summary>
		/// <param name="node">The node whose children get constraints.</param>
		/// <param name="layoutDirection">The direction to layout the tree in.</param>
		/// <param name="distance">The distance between nodes.</param>
		/// <param name="recursive">Specifies if the constraints are also built for the descendants.</param>
		protected void BuildConstraintsForChildren(TreeNode node, LayoutDirection layoutDirection, Size2D distance, bool recursive)
		{
			// Builds constraints for descendants only, never for the node passed in. The subtree
			// root therefore never blocks its own children.
			foreach (TreeNode nodeToLayout in node.Children)
			{
				BuildConstraintsForNode(nodeToLayout, layoutDirection, distance);
				if (recursive)
				{
					BuildConstraintsForChildren(nodeToLayout, layoutDirection, distance, recursive);
				}
			}
		}

		/// <summary>
		/// Builds the constraints for the given node.
		/// </summary>
		/// <param name="node">The node to build the constraints for.</param>
		/// <param name="layoutDirection">The direction that the tree is laid out in.</param>
		/// <param name="distance">Distance between nodes.</param>
		protected void BuildConstraintsForNode(TreeNode node, LayoutDirection layoutDirection, Size2D distance)
		{
			// Only laid out nodes without constraints get new ones
			if (!this.laidOutNodes.Contains(node) ||
				this.nodesWithConstraints.Contains(node))
			{
				// Building twice would duplicate the node's entries. Nodes that are not laid out
				// would block space they do not occupy.
				return;
			}
			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom || layoutDirection == LayoutDirection.BottomToTop);
			// The lists exist only for the current layout axis, so without them there is nothing
			// to build.
			if ((leftRightLayout && (this.leftConstraints == null || this.rightConstraints == null)) ||
				(!leftRightLayout && (this.topConstraints == null || this.bottomConstraints == null)))
			{
				return;
			}

			// Determine what to use as the distance between children
			MeasurementUnit nodeDistance = (leftRightLayout ? distance.Height / 2 : distance.Width / 2);

			Rectangle2D nodeBounds = GetNodeBounds(node);

			if (leftRightLayout)
			{
				AddConstraint(this.leftConstraints, node, nodeBounds.Left, nodeBounds.Top - nodeDistance, nodeBounds.Bottom + nodeDistance);
				AddConstraint(this.rightConstraints, node, nodeBounds.Right, nodeBounds.Top - nodeDistance, nodeBounds.Bottom + nodeDistance);
			}
			else
			{
				AddConstraint(this.topConstraints, node, nodeBounds.Top, nodeBounds.Left - nodeDistance, nodeBounds.Right + nodeDistance);
				AddConstraint(this.bottomConstraints, node, nodeBounds.Bottom, nodeBounds.Left - nodeDistance, nodeBounds.Right + nodeDistance);
			}

			// Recording the node lets MoveNode keep its entries in step with its position.
			this.nodesWithConstraints[node] = true;
		}

		/// <summary>
		/// Returns the cloasest constraint based off of the given parameters.
		/// </summary>
		/// <param name="node">The tree node that is getting checked against to see what constraints apply to it.</param>
		/// <param name="constraints">A sorted list of constraints to check against.</param>
		/// <param name="includeScope">The scope where constraints are included.</param>
		/// <param name="excludeScope">The scope where constraints are excluded.</param>
		/// <param name="layoutDirection">The direction the tree is laid out in.</param>
		/// <param name="offsetPositive">Determines if the distance is determined by the child's offset (x and y coordinate changes).</param>
		/// <param name="distance">Distance found from closest constriant.</param>
		/// <returns>Returns the TreeLayoutConstraint object that is the closest.</returns>
		private TreeLayoutConstraint GetClosestConstraint(TreeNode node, SortedList constraints, TreeNode includeScope, TreeNode excludeScope, LayoutDirection layoutDirection, bool offsetPositive, out MeasurementUnit distance)
		{
			// The starting distance is a sentinel for "no constraint found". CompactChildren
			// checks for it before using the value.
			if (offsetPositive)
			{
				distance = MeasurementUnit.MaxValue;
			}
			else
			{
				distance = MeasurementUnit.MinValue;
			}
			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom || layoutDirection == LayoutDirection.BottomToTop);

			Rectangle2D nodeBounds = GetNodeBounds(node);

			MeasurementUnit nodeOffset = MeasurementUnit.Empty;
			MeasurementUnit nodeStart = MeasurementUnit.Empty;
			MeasurementUnit nodeEnd = MeasurementUnit.Empty;
			if (leftRightLayout)
			{
				nodeOffset = (offsetPositive ? nodeBounds.Right : nodeBounds.Left);
				nodeStart = nodeBounds.Top;
				nodeEnd = nodeBounds.Bottom;
			}
			else
			{
				nodeOffset = (offsetPositive ? nodeBounds.Bottom : nodeBounds.Top);
				nodeStart = nodeBounds.Left;
				nodeEnd = nodeBounds.Right;
			}

			// Determine which constraint is the closest by doing a binary search
			int index = new ArrayList(constraints.Keys).BinarySearch(nodeOffset);
			if (index < 0)
			{
				index = ~index;
				if (!offsetPositive)
				{
					index--;
				}
			}

			// Walks away from the node's leading edge. The first key holding a matching constraint
			// is the closest one.
			while (index >= 0 &&
				index < constraints.Count)
			{
				MeasurementUnit constrainOffset = (MeasurementUnit)(constraints.GetKey(index));
				ArrayList constraintItems = (ArrayList)(constraints.GetByIndex(index));
				foreach (TreeLayoutConstraint constraint in constraintItems)
				{
					// Includes a constraint only if it belongs to another node, lies inside
					// includeScope, lies outside excludeScope, and overlaps the node's cross
					// extent. A constraint with no node passes both scope tests.
					if (node != constraint.Node &&
						(includeScope == null ||
						constraint.Node == null ||
						includeScope.IsDescendant(constraint.Node)) &&
						(excludeScope == null ||
						constraint.Node == null ||
						!excludeScope.IsDescendant(constraint.Node)) &&
						((constraint.MinRange <= nodeStart && constraint.MaxRange >= nodeStart) ||
						(constraint.MinRange <= nodeEnd && constraint.MaxRange >= nodeEnd) ||
						(constraint.MinRange >= nodeStart && constraint.MaxRange <= nodeEnd)))
					{
						// The result is signed: positive when searching forward, negative when
						// searching backward. The sentinel stays if nothing matches.
						distance = (constrainOffset - nodeOffset);
						return constraint;
					}
				}
				index += (offsetPositive ? 1 : -1);
			}
			return null;
		}

		/// <summary>
		/// Calculates the distance from the given node and its laid out descendants to the closest constraint.
		/// </summary>
		/// <param name="node">The tree node that is getting checked against to see what constraints apply to it.</param>
		/// <param name="constraints">A sorted list of constraints to check against.</param>
		/// <param name="includeScope">The scope where constraints are included.</param>
		/// <param name="excludeScope">The scope where constraints are excluded.</param>
		/// <param name="layoutDirection">The direction the tree is laid out in.</param>
		/// <param name="offsetPositive">A bool that describes if the distance is determined by a child's offset y coordinate or x coordinate.</param>
		/// <returns>A MeasurmentUnit that is the smallest distance a node can be away from the graph.</returns>
		private MeasurementUnit CalculateDistanceToConstraints(TreeNode node, SortedList constraints, TreeNode includeScope, TreeNode excludeScope, LayoutDirection layoutDirection, bool offsetPositive)
		{
			// Get closest constraint for the current node
			MeasurementUnit amount;
			// The returned constraint is not needed, only its distance. A subtree can move only as
			// far as its most blocked member allows.
			GetClosestConstraint(node, constraints, includeScope, excludeScope, layoutDirection, offsetPositive, out amount);

			// Get closest constraint for its children nodes
			MeasurementUnit childAmount;
			foreach (TreeNode childNode in node.Children)
			{
				if (laidOutNodes.Contains(childNode))
				{
					childAmount = CalculateDistanceToConstraints(childNode, constraints, includeScope, excludeScope, layoutDirection, offsetPositive);
					// Keeps the tightest limit over the node and every laid out descendant: the
					// smallest value for positive moves, the largest for negative moves.
					if ((offsetPositive && childAmount < amount) ||
						(!offsetPositive && childAmount > amount))
					{
						amount = childAmount;
					}
				}
			}
			return amount;
		}
		/// <summary>
		/// Moves the node so that it can be compacted based on an order.
		/// </summary>
		/// <param name="parent">The parent of the node to be compacted.</param>
		/// <param name="layoutDirection">The direction the tree is laid out in.</param>
		/// <param name="distance">The distance between nodes.</param>
		/// <param name="recursive">The boolean value for the recursive value.</param>
		protected virtual void CompactChildren(TreeNode parent, LayoutDirection layoutDirection, Size2D distance, bool recursive)
		{
			// Compaction works bottom-up. Subtrees are packed first, then their parents are
			// aligned.
			if (parent.Element == null ||
				!parent.Element.Visible ||
				parent.Children.Count == 0)
			{
				return;
			}

			// Determine layout properties
			ParentAlignment layoutPropertiesParentAlignment = ParentAlignment;
			ChildrenArrangementType layoutPropertiesChildrenArrangementType = ChildrenArrangement;
			GetLayoutProperties(parent, ref layoutPropertiesParentAlignment, ref layoutPropertiesChildrenArrangementType);

			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom ||
				layoutDirection == LayoutDirection.BottomToTop);

			// Determine what to use as the distance between children
			MeasurementUnit distanceAmount = MeasurementUnit.Empty;
			if (leftRightLayout)
			{
				distanceAmount = distance.Width;
			}
			else
			{
				distanceAmount = distance.Height;
			}

			// Set when at least one child was laid out, so the parent is realigned only when
			// something under it may have moved.
			bool laidOut = false;
			for (int orderIndex = 0; orderIndex < parent.Children.Count; orderIndex++)
			{
				TreeNode node = GetChildNodeFromOrderIndex(parent, orderIndex, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
				if (laidOutNodes.Contains(node))
				{
					laidOut = true;
					node.Element.RaiseStartLayoutEvent(this);

					// Compact node's children before compacting node
					if (recursive)
					{
						// The child's own subtree is compacted first, so its bounds are final
						// before the child is pushed toward its siblings.
						CompactChildren(node, layoutDirection, distance, recursive);
					}

					// No need to continue if ChildrenArrangementType is column
					if (layoutPropertiesChildrenArrangementType == ChildrenArrangementType.Column)
					{
						node.Element.RaiseFinishLayoutEvent(this);
						continue;
					}

					// No need to continue if node is neutral
					int nodeOffsetDirection = GetNodeOffsetDirection(node);
					// A neutral node (a root, the first child of a row, or any child of a centred
					// column) is the anchor the others pack toward, so it is not moved.
					if (nodeOffsetDirection == 0)
					{
						node.Element.RaiseFinishLayoutEvent(this);
						continue;
					}
					bool offsetPositive = (nodeOffsetDirection == 1);

					// Get appropriate constraint list
					SortedList constraints = null;
					// A node moving positive can run into the left or top edges of nodes ahead of
					// it. A node moving negative can run into right or bottom edges.
					if (leftRightLayout)
					{
						constraints = (offsetPositive ? this.leftConstraints : this.rightConstraints);
					}
					else
					{
						constraints = (offsetPositive ? this.topConstraints : this.bottomConstraints);
					}

					// No need to continue if there are no constraints
					if (constraints == null || constraints.Count == 0)
					{
						node.Element.RaiseFinishLayoutEvent(this);
						continue;
					}

					// Determine distance to constraints
					MeasurementUnit constraintDistance = CalculateDistanceToConstraints(node, constraints, null, node, layoutDirection, offsetPositive);
					// A sentinel result means nothing lies in the way. Moving by it would throw
					// the node off toward infinity, so it is skipped.
					if (constraintDistance != MeasurementUnit.MaxValue &&
						constraintDistance != MeasurementUnit.MinValue)
					{
						// Keeps the spacing: with a gap of 50 and a spacing of 20, the node moves
						// 30.
						constraintDistance -= (offsetPositive ? distanceAmount : -distanceAmount);

						// Move node
						if ((offsetPositive && constraintDistance > MeasurementUnit.Empty) ||
							(!offsetPositive && constraintDistance < MeasurementUnit.Empty))
						{
							MeasurementUnit x = (leftRightLayout ? constraintDistance : MeasurementUnit.Empty);
							MeasurementUnit y = (leftRightLayout ? MeasurementUnit.Empty : constraintDistance);
							MoveNode(node, new Point2D(x, y), true);
						}
					}
					node.Element.RaiseFinishLayoutEvent(this);
				}
			}

			// Align parent
			if (laidOut)
			{
				// Siblings may have moved, so the parent is recentred without recursion, because
				// the children have just been handled.
				AlignParent(parent, layoutDirection, distance, false);
			}
		}
		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The serialization archive containing the stored object.</param>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);
			// Must mirror Serialize: the version first, then the alignment, then the arrangement,
			// both as Int32.
			archive.ReadVersion(1, 0, 0, 0);
			this.parentAlignment = (ParentAlignment)(archive.ReadInt32());
			this.childrenArrangement = (ChildrenArrangementType)(archive.ReadInt32());
		}

		/// <summary>
		/// Retrieves the tree node from its given index order and its parent's layout properties.
		/// </summary>
		/// <param name="parent">The Tree Node that is retrieved using the index order.</param>
		/// <param name="indexOrder">The index order of the child.</param>
		/// <param name="alignment">The parent's alignment of its children.</param>
		/// <param name="childrenArrangementType">The arrangements of children.</param>
		/// <returns>The child node at the given order index.</returns>
		private TreeNode GetChildNodeFromOrderIndex(TreeNode parent, int indexOrder, ParentAlignment alignment, ChildrenArrangementType childrenArrangementType )
		{
			// The order index is the sequence in which children are placed, going outward from the
			// anchor. It is mapped to the actual position in Children here.
			int childIndex = -1;
			int numChildren = parent.Children.Count;

			switch (childrenArrangementType)
			{
				case ChildrenArrangementType.Row:
				{
					switch (alignment)
					{
						case ParentAlignment.Near:
						{
							childIndex = indexOrder;
							break;
						}

						case ParentAlignment.Center:
						{
							// In a centred row the placement alternates around the middle: even
							// order indices go left, odd ones go right. With 4 children, orders
							// 0,1,2,3 map to children 1,2,0,3. With 5 they map to 2,3,1,4,0.
							if (numChildren % 2 == 0)
							{
								if (indexOrder % 2 == 0)
								{
									childIndex = ((numChildren - indexOrder) / 2) - 1;
								}
								else
								{
									childIndex = ((numChildren + indexOrder - 1) / 2);
								}
							}
							else
							{
								if (indexOrder % 2 == 0)
								{
									childIndex = ((numChildren - indexOrder - 1) / 2);
								}
								else
								{
									childIndex = ((numChildren + indexOrder) / 2);
								}
							}
							break;
						}

						case ParentAlignment.Far:
						{
							// A far-aligned row fills from the last child backwards, so order 0 is
							// the last child.
							childIndex = numChildren - indexOrder - 1;
							break;
						}
					}
					break;
				}

				case ChildrenArrangementType.Column:
				{
					childIndex = indexOrder;
					break;
				}
			}

			// An arrangement value outside the cases leaves childIndex at -1 and the indexer gets
			// -1.
			return parent.Children[childIndex];
		}

		/// <summary>
		/// Gets the order index for the TreeNode.
		/// </summary>
		/// <param name="node">The tree node that should get the child order for.</param>
		/// <param name="parent">The parent of the TreeNode that is referenced to get the child order.</param>
		/// <param name="alignment">The alignment that the TreeNode is in.</param>
		/// <param name="childrenArrangementType">The type of arrangement for the TreeNode.</param>
		/// <returns>The order index of the child node.</returns>
		private int GetChildNodeOrderIndex(TreeNode node, TreeNode parent, ParentAlignment alignment, ChildrenArrangementType childrenArrangementType)
		{
			// Inverse of GetChildNodeFromOrderIndex, and the two must stay in step. With 4
			// children centred, child 1 is order 0 and child 2 is order 1. With 5, child 2 is
			// order 0 and child 3 is order 1.
			int childIndex = ((IList)(parent.Children)).IndexOf(node);
			int orderIndex = -1;
			int numChildren = parent.Children.Count;

			switch (childrenArrangementType)
			{
				case ChildrenArrangementType.Row:
				{
					switch (alignment)
					{
						case ParentAlignment.Near:
						{
							return childIndex;
						}

						case ParentAlignment.Center:
						{
							if (numChildren % 2 == 0)
							{
								if (childIndex >= numChildren / 2)
								{
									return (2 * childIndex) - numChildren + 1;
								}
								else
								{
									return numChildren - (2 * childIndex) - 2;
								}
							}
							else
							{
								if (childIndex >= (numChildren + 1) / 2)
								{
									return (2 * childIndex) - numChildren;
								}
								else
								{
									return numChildren - (2 * childIndex) - 1;
								}
							}
						}

						case ParentAlignment.Far:
						{
							return numChildren - childIndex - 1;
						}
					}
					break;
				}

				case ChildrenArrangementType.Column:
				{
					return childIndex;
				}
			}
			// Reached only when the arrangement or the row alignment matches none of the cases.
			return orderIndex;
		}

		/// <summary>
		/// Gets the layout properties of the given node, using the custom properties of the node or the extended properties of its element.
		/// </summary>
		/// <param name="node">The node to get the layout properties for.</param>
		/// <param name="alignment">The alignment of the parent, kept if the node does not override it.</param>
		/// <param name="childrenArrangementType">The arrangement of the children, kept if the node does not override it.</param>
		protected virtual void GetLayoutProperties(TreeNode node, ref ParentAlignment alignment, ref ChildrenArrangementType childrenArrangementType)
		{
			// Kept so that a value that cannot be converted falls back to what the caller passed
			// in.
			ParentAlignment defaultAlignment = alignment;
			ChildrenArrangementType defaultChildrenArrangementType = childrenArrangementType;

			// Look for the properties on the node first, then on its element
			object alignmentValue = null;
			object childrenArrangementValue = null;
			// The node's own custom property wins over the element's extended property.
			if (node.CustomProperties.HasPropertyValue("ParentAlignment"))
			{
				alignmentValue = node.CustomProperties["ParentAlignment"];
			}
			else if (node.Element.ExtendedProperties.HasPropertyValue("ParentAlignment"))
			{
				alignmentValue = node.Element.ExtendedProperties["ParentAlignment"];
			}

			if (node.CustomProperties.HasPropertyValue("ChildrenArrangement"))
			{
				childrenArrangementValue = node.CustomProperties["ChildrenArrangement"];
			}
			else if (node.Element.ExtendedProperties.HasPropertyValue("ChildrenArrangement"))
			{
				childrenArrangementValue = node.Element.ExtendedProperties["ChildrenArrangement"];
			}

			if (alignmentValue != null)
			{
				try
				{
					// Accepts the enum itself, an int holding its value, or its name as a string.
					// Any other type leaves the incoming value unchanged.
					if (alignmentValue is ParentAlignment || alignmentValue is int)
					{
						alignment = (ParentAlignment)(alignmentValue);
					}
					else if (alignmentValue is string)
					{
						alignment = (ParentAlignment)(Enum.Parse(typeof(ParentAlignment), (string)(alignmentValue)));
					}
				}
				catch
				{
					alignment = defaultAlignment;
				}
			}

			if (childrenArrangementValue != null)
			{
				try
				{
					if (childrenArrangementValue is ChildrenArrangementType || childrenArrangementValue is int)
					{
						childrenArrangementType = (ChildrenArrangementType)(childrenArrangementValue);
					}
					else if (childrenArrangementValue is string)
					{
						childrenArrangementType = (ChildrenArrangementType)(Enum.Parse(typeof(ChildrenArrangementType), (string)(childrenArrangementValue)));
					}
				}
				catch
				{
					childrenArrangementType = defaultChildrenArrangementType;
				}
			}
		}


		/// <summary>
		/// Gets the child node offsetting direction.
		/// </summary>
		/// <param name="node">The node that is determined for the offsetting. </param>
		/// <returns>Returns integer: 1 for positive orientation, -1 for negative orientation, 0 for neutral orientation.</returns>
		private int GetNodeOffsetDirection(TreeNode node)
		{
			TreeNode parent = node.Parent;
			if (parent == null)
			{
				return 0;
			}
				

			ParentAlignment layoutPropertiesParentAlignment = ParentAlignment;
			ChildrenArrangementType layoutPropertiesChildrenArrangementType = ChildrenArrangement;
			GetLayoutProperties(parent, ref layoutPropertiesParentAlignment, ref layoutPropertiesChildrenArrangementType);

			int indexOrder = GetChildNodeOrderIndex(node, parent, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
			// Order 0 of a row is the anchor sitting under the parent, so it has no direction to
			// move.
			if (indexOrder == 0 && layoutPropertiesChildrenArrangementType != ChildrenArrangementType.Column)
			{
				return 0;
			}

			bool offsetPositive = true;
			switch (layoutPropertiesChildrenArrangementType)
			{
				case ChildrenArrangementType.Row:
				{
					// Determine if node can be offset
					switch (layoutPropertiesParentAlignment)
					{
						case ParentAlignment.Near:
						{
							// A near-aligned row grows toward positive coordinates from order 0,
							// so its later children pack back toward negative.
							offsetPositive = false;
							break;
						}
						case ParentAlignment.Center:
						{
							// Even order indices lie on the negative side of the middle and pack
							// positive. Odd ones lie on the positive side and pack negative.
							offsetPositive = (indexOrder % 2 == 0);
							break;
						}

						case ParentAlignment.Far:
						{
							offsetPositive = true;
							break;
						}
					}
					break;
				}

				case ChildrenArrangementType.Column:
				{
					switch (layoutPropertiesParentAlignment)
					{
						case ParentAlignment.Near:
						{
							offsetPositive = false;
							break;
						}

						case ParentAlignment.Center:
						{
							// Centred column children all sit on the parent's axis, so none has a
							// sideways direction.
							return 0;
						}

						case ParentAlignment.Far:
						{
							offsetPositive = true;
							break;
						}
					}
					break;
				}
			}
			return (offsetPositive ? 1 : -1);
		}

		

		/// <summary>
		/// Lays out the children of the given node.
		/// </summary>
		/// <param name="parent">The parent whose children need to be moved into position.</param>
		/// <param name="layoutDirection">The direction that the tree should be laid out in.</param>
		/// <param name="distance">The distance between connected elements.</param>
		/// <param name="recursive">Specifies if the layout is recursive.</param>
		protected virtual Rectangle2D LayoutChildren(TreeNode parent, LayoutDirection layoutDirection, Size2D distance, bool recursive)
		{
			// Returns the bounds of the placed children and their subtrees. It returns Empty when
			// nothing is placed.
			if (parent.Element == null ||
				!parent.Element.Visible)
			{
				return Rectangle2D.Empty;
			}

			// No need to move node if there are no children
			if (parent.Children.Count == 0)
			{
				return Rectangle2D.Empty;
			}

			// No need to layout children if all children are hidden
			bool visibleChildren = false;

			foreach (TreeNode childNode in parent.Children)
			{
				if (childNode.Element != null &&
					childNode.Element.Visible)
				{
					visibleChildren = true;
					break;
				}
			}

			if (!visibleChildren)
			{
				return Rectangle2D.Empty;
			}

			// Raise event to determine if we should continue with the layout
			if (!RaiseContinueEvent(parent, true))
			{
				return Rectangle2D.Empty;
			}

			// Determine layout properties
			ParentAlignment layoutPropertiesParentAlignment = ParentAlignment;
			ChildrenArrangementType layoutPropertiesChildrenArrangementType = ChildrenArrangement;
			GetLayoutProperties(parent, ref layoutPropertiesParentAlignment, ref layoutPropertiesChildrenArrangementType);

			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom ||
				layoutDirection == LayoutDirection.BottomToTop);

			// Keep track of the subtree bounds
			Rectangle2D subtreeBounds = Rectangle2D.Empty;

			// Calculate location of nodes and layout children
			Point2D parentLocation = GetNodeLocation(parent);
			Size2D parentSize = GetNodeSize(parent);
			// Children are placed in order index sequence, so the neighbour each child is placed
			// against already has its final place.
			for (int orderIndex = 0; orderIndex < parent.Children.Count; orderIndex++)
			{
				TreeNode node = GetChildNodeFromOrderIndex(parent, orderIndex, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);

				if (node.Element != null &&
					node.Element.Visible)
				{
					// Raise event
					node.Element.RaiseStartLayoutEvent(this);

					// Layout node's children before laying out itself
					Rectangle2D childBounds = Rectangle2D.Empty;
					if (recursive)
					{
						// Grandchildren are placed first, so the node's bounds below include its
						// whole subtree when spacing it from its siblings.
						childBounds = LayoutChildren(node, layoutDirection, distance, recursive);
					}
					else
					{
						childBounds = GetDescendantNodesBounds(node);
					}

					// Get bounds for node and children
					Rectangle2D nodeBounds = GetNodeBounds(node);
					nodeBounds.Union(childBounds);

					// The node and its subtree are placed as one block, centred on their combined
					// bounds.
					Point2D nodeLocation = nodeBounds.Center;
					Size2D nodeSize = nodeBounds.Size;

					// Initialize child location
					Point2D childLocation = nodeLocation;
					
					// Determine layout parameters
					switch (layoutPropertiesChildrenArrangementType)
					{
						case ChildrenArrangementType.Row:
						{
							if (leftRightLayout)
							{
								if (layoutDirection == LayoutDirection.TopToBottom)
								{
									// Layout node below its parent
									childLocation.Y = parentLocation.Y + parentSize.Height / 2 + distance.Height + nodeSize.Height / 2;
								}
								else
								{
									// Layout node above its parent
									childLocation.Y = parentLocation.Y - parentSize.Height / 2 - distance.Height - nodeSize.Height / 2;
								}
								if (orderIndex == 0)
								{
									switch (layoutPropertiesParentAlignment)
									{
										case ParentAlignment.Near:
										{
											// Align to far left of the parent
											childLocation.X = parentLocation.X;
											break;
										}

										case ParentAlignment.Center:
										{
											// With an even count the gap between the two middle
											// children is centred under the parent. The first
											// child goes half the distance plus half its width to
											// the left.
											if (parent.Children.Count % 2 == 0)
											{
												// Align to the left of the middle of the parent
												childLocation.X = parentLocation.X - distance.Width / 2 - nodeSize.Width / 2;
											}
											else
											{
												// Align to the middle of the parent
												childLocation.X = parentLocation.X;
											}
											break;
										}

										case ParentAlignment.Far:
										{
											// Align to far right of the parent
											childLocation.X = parentLocation.X;
											break;
										}
									}
								}
								else
								{
									bool rightToLeft = true;
									int choosenChildOrderIndex = -1;
									switch (layoutPropertiesParentAlignment)
									{
										case ParentAlignment.Near:
										{
											// Near and far rows chain each child off the one just
											// before it in order.
											choosenChildOrderIndex = orderIndex - 1;
											rightToLeft = false;
											break;
										}

										case ParentAlignment.Center:
										{
											// A centred row has two chains: even orders extend
											// left from order-2, and odd orders extend right.
											// Order 1 starts the right chain from order 0.
											if (orderIndex % 2 == 0)
											{
												rightToLeft = true;
												choosenChildOrderIndex = orderIndex - 2;
											}
											else
											{
												rightToLeft = false;
												if (orderIndex == 1)
												{
													choosenChildOrderIndex = 0;
												}
												else
												{
													choosenChildOrderIndex = orderIndex - 2;
												}
											}
											break;
										}

										case ParentAlignment.Far:
										{
											choosenChildOrderIndex = orderIndex - 1;
											rightToLeft = true;
											break;
										}
									}

									TreeNode prevChildNode = GetChildNodeFromOrderIndex(parent, choosenChildOrderIndex, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
									Rectangle2D prevChildBounds = GetNodeBounds(prevChildNode);
									// Spaced against the previous sibling's whole subtree, not
									// just its element, so the subtrees do not overlap.
									prevChildBounds.Union(GetDescendantNodesBounds(prevChildNode));
									Point2D prevChildLocation = prevChildBounds.Center;
									Size2D prevChildSize = prevChildBounds.Size;

									if (rightToLeft)
									{
										// Place new node on the left of the child
										childLocation.X = prevChildLocation.X - prevChildSize.Width / 2 - distance.Width - nodeSize.Width / 2;
									}
									else
									{
										// Place new node on the right of the child
										childLocation.X = prevChildLocation.X + prevChildSize.Width / 2 + distance.Width + nodeSize.Width / 2;
									}
								}
							}
							else
							{
								if (layoutDirection == LayoutDirection.LeftToRight)
								{
									// Layout node on the right of its parent
									childLocation.X = parentLocation.X + parentSize.Width / 2 + distance.Width + nodeSize.Width / 2;
								}
								else
								{
									// Layout node on the left of its parent
									childLocation.X = parentLocation.X - parentSize.Width / 2 - distance.Width - nodeSize.Width / 2;
								}
								if (orderIndex == 0)
								{
									switch (layoutPropertiesParentAlignment)
									{
										case ParentAlignment.Near:
										{
											childLocation.Y = parentLocation.Y;
											break;
										}

										case ParentAlignment.Center:
										{
											if (parent.Children.Count % 2 == 0)
											{
												childLocation.Y = parentLocation.Y - distance.Height / 2 - nodeSize.Height / 2;
											}
											else
											{
												childLocation.Y = parentLocation.Y;
											}
											break;
										}

										case ParentAlignment.Far:
										{
											childLocation.Y = parentLocation.Y;
											break;
										}
									}
								}
								else
								{
									bool bottomToTop = true;
									int choosenChildOrderIndex = -1;
									switch (layoutPropertiesParentAlignment)
									{
										case ParentAlignment.Near:
										{
											choosenChildOrderIndex = orderIndex - 1;
											bottomToTop = false;
											break;
										}

										case ParentAlignment.Center:
										{
											if (orderIndex % 2 == 0)
											{
												bottomToTop = true;
												choosenChildOrderIndex = orderIndex - 2;
											}
											else
											{
												bottomToTop = false;
												if (orderIndex == 1)
												{
													choosenChildOrderIndex = 0;
												}
												else
												{
													choosenChildOrderIndex = orderIndex - 2;
												}
											}
											break;
										}

										case ParentAlignment.Far:
										{
											choosenChildOrderIndex = orderIndex - 1;
											bottomToTop = true;
											break;
										}
									}

									TreeNode prevChildNode = GetChildNodeFromOrderIndex(parent, choosenChildOrderIndex, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
									Rectangle2D prevChildBounds = GetNodeBounds(prevChildNode);
									prevChildBounds.Union(GetDescendantNodesBounds(prevChildNode));
									Point2D prevChildLocation = prevChildBounds.Center;
									Size2D prevChildSize = prevChildBounds.Size;

									if (bottomToTop)
									{
										// Place new node above the child
										childLocation.Y = prevChildLocation.Y - prevChildSize.Height / 2 - distance.Height - nodeSize.Height / 2;
									}
									else
									{
										// Place new node below the child
										childLocation.Y = prevChildLocation.Y + prevChildSize.Height / 2 + distance.Height + nodeSize.Height / 2;
									}
								}
							}

							break;
						}
						case ChildrenArrangementType.Column:
						{
							if (leftRightLayout)
							{
								switch (layoutPropertiesParentAlignment)
								{
									case ParentAlignment.Near:
									{
										// Near columns hang to the positive side of the parent's
										// centre, indented by half the spacing.
										childLocation.X = parentLocation.X + distance.Width / 2 + nodeSize.Width / 2;
										break;
									}

									case ParentAlignment.Center:
									{
										childLocation.X = parentLocation.X;
										break;
									}

									case ParentAlignment.Far:
									{
										childLocation.X = parentLocation.X - distance.Width / 2 - nodeSize.Width / 2;
										break;
									}
								}

								if (orderIndex == 0)
								{
									if (layoutDirection == LayoutDirection.TopToBottom)
									{
										// Place new node below the parent
										childLocation.Y = parentLocation.Y + parentSize.Height / 2 + distance.Height + nodeSize.Height / 2;
									}
									else
									{
										// Place new node above the parent
										childLocation.Y = parentLocation.Y - parentSize.Height / 2 - distance.Height - nodeSize.Height / 2;
									}
								}
								else
								{
									TreeNode prevChildNode = GetChildNodeFromOrderIndex(parent, orderIndex - 1, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
									Point2D prevChildLocation = GetNodeLocation(prevChildNode);
									Size2D prevChildSize = GetNodeSize(prevChildNode);
									Rectangle2D prevChildBounds = GetDescendantNodesBounds(prevChildNode);

									if (layoutDirection == LayoutDirection.TopToBottom)
									{
										// An empty height means the previous child has no placed
										// descendants, so only its own element is used for
										// spacing.
										if (prevChildBounds.Height.IsEmpty)
										{
											// Arrange new node below the previous child node
											childLocation.Y = prevChildLocation.Y + prevChildSize.Height / 2 + distance.Height + nodeSize.Height / 2;
										}
										else
										{
											// Arrange new node below the previous child node and its descendants
											childLocation.Y = prevChildBounds.Bottom + distance.Height + nodeSize.Height / 2;
										}
									}
									else
									{
										if (prevChildBounds.Height.IsEmpty)
										{
											// Arrange new node above the previous child node
											childLocation.Y = prevChildLocation.Y - prevChildSize.Height / 2 - distance.Height - nodeSize.Height / 2;
										}
										else
										{
											// Arrange new node above the previous child node and its descendants
											childLocation.Y = prevChildBounds.Top - distance.Height - nodeSize.Height / 2;
										}
									}
								}
							}
							else
							{
								switch (layoutPropertiesParentAlignment)
								{
									case ParentAlignment.Near:
									{
										childLocation.Y = parentLocation.Y + distance.Height / 2 + nodeSize.Height / 2;
										break;
									}

									case ParentAlignment.Center:
									{
										childLocation.Y = parentLocation.Y;
										break;
									}

									case ParentAlignment.Far:
									{
										childLocation.Y = parentLocation.Y - distance.Height / 2 - nodeSize.Height / 2;
										break;
									}
								}
								if (orderIndex == 0)
								{
									if (layoutDirection == LayoutDirection.LeftToRight)
									{
										// Place new node on the right of the parent
										childLocation.X = parentLocation.X + parentSize.Width / 2 + distance.Width + nodeSize.Width / 2;
									}
									else
									{
										// Place new node on the left of the parent
										childLocation.X = parentLocation.X - parentSize.Width / 2 - distance.Width - nodeSize.Width / 2;
									}
								}
								else
								{
									TreeNode prevChildNode = GetChildNodeFromOrderIndex(parent, orderIndex - 1, layoutPropertiesParentAlignment, layoutPropertiesChildrenArrangementType);
									Point2D prevChildLocation = GetNodeLocation(prevChildNode);
									Size2D prevChildSize = GetNodeSize(prevChildNode);
									Rectangle2D prevChildBounds = GetDescendantNodesBounds(prevChildNode);

									if (layoutDirection == LayoutDirection.LeftToRight)
									{
										if (prevChildBounds.Width.IsEmpty)
										{
											// Arrange new node after the previous child node
											childLocation.X = prevChildLocation.X + prevChildSize.Width / 2 + distance.Width + nodeSize.Width / 2;
										}
										else
										{
											// Arrange new node after the previous child node and its descendants
											childLocation.X = prevChildBounds.Right + distance.Width + nodeSize.Width / 2;
										}
									}
									else
									{
										if (prevChildBounds.Width.IsEmpty)
										{
											// Arrange new node before the previous child node
											childLocation.X = prevChildLocation.X - prevChildSize.Width / 2 - distance.Width - nodeSize.Width / 2;
										}
										else
										{
											// Arrange new node before the previous child node and its descendants
											childLocation.X = prevChildBounds.Left - distance.Width - nodeSize.Width / 2;
										}
									}
								}
							}
							break;
						}
					}

					// Move node
					Point2D offset = childLocation - nodeLocation;
					// Moves the whole subtree. MoveNode also keeps any constraints of moved nodes
					// in step.
					MoveNode(node, offset, true);
					nodeBounds.Offset(offset);

					// Add to subtree bounds
					subtreeBounds.Union(nodeBounds);

					// Raise event
					node.Element.RaiseFinishLayoutEvent(this);

					// Add node to list of laid out nodes
					laidOutNodes[node] = true;
				}
			}

			// Reached only when at least one visible child was placed.
			if (!subtreeBounds.IsEmpty)
			{
				AlignParent(parent, layoutDirection, distance, false);
			}
			return subtreeBounds;
		}
		/// <summary>
		/// Moves the tree node for the given node and move the descendents if the boolean is to move them descendants.
		/// </summary>
		/// <param name="node">The node to be moved.</param>
		/// <param name="offset">The point of where the node is offset at.</param>
		/// <param name="moveDescendants">Moves all descendants of a node that should be moved.</param>
		protected override void MoveNode(TreeNode node, Point2D offset, bool moveDescendants)
		{
			// The constraint fields are null outside a layout pass, so outside a pass nothing is
			// tracked and only the move happens.
			bool hasConstraint = (this.nodesWithConstraints != null ? this.nodesWithConstraints.Contains(node) : false);
			if (hasConstraint)
			{
				// The constraints must be removed before the move. RemoveConstraint matches by
				// exact key and range, which are computed from the bounds the node still has.
				RemoveConstraintsForNode(node, LayoutDirection, RecommendedDistance);
			}
			base.MoveNode(node, offset, moveDescendants);
			if (hasConstraint)
			{
				// Rebuilding after the move records the node's new edges. This also puts the node
				// back into nodesWithConstraints.
				BuildConstraintsForNode(node, LayoutDirection, RecommendedDistance);
			}
		}

		/// <summary>
		/// Lays out the elements in the diagram.
		/// </summary>
		protected override void OnLayoutElements()
		{
			LayoutDirection layoutDirection = LayoutDirection;
			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom ||
				layoutDirection == LayoutDirection.BottomToTop);

			// The state lives only for one pass. Only the two lists for the current axis are
			// created; the others stay null and are skipped by the null checks.
			this.laidOutNodes = new Hashtable();
			if (leftRightLayout)
			{
				this.leftConstraints = new SortedList();
				this.rightConstraints = new SortedList();
			}
			else
			{
				this.topConstraints = new SortedList();
				this.bottomConstraints = new SortedList();
			}
			this.nodesWithConstraints = new Hashtable();
			try
			{
				base.OnLayoutElements();
			}
			finally
			{
				this.laidOutNodes = null;
				if (leftRightLayout)
				{
					this.leftConstraints = null;
					this.rightConstraints = null;
				}
				else
				{
					this.topConstraints = null;
					this.bottomConstraints = null;
				}
				this.nodesWithConstraints = null;
			}
		}

		
		/// <summary>
		/// Lays out the given node and its represented subtree.
		/// </summary>
		/// <param name="node">The node whose subtree is to be laid out.</param>
		protected override void OnLayoutSubtree(TreeNode node)
		{
			// A leaf has nothing to arrange.
			if (node.Children.Count == 0)
			{
				return;
			}

			// Saved so the top node can be put back where it started after its children have
			// shifted it.
			Point2D nodeLocation = GetNodeLocation(node);
			LayoutDirection layoutDirection = LayoutDirection;
			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom ||
				layoutDirection == LayoutDirection.BottomToTop);

			// Each created flag records whether this call owns the state. When it is called inside
			// OnLayoutElements it reuses that state and leaves it in place.
			bool createdA = false;
			if (this.laidOutNodes == null)
			{
				this.laidOutNodes = new Hashtable();
				createdA = true;
			}

			bool createdB = false;
			if (leftRightLayout)
			{
				if (this.leftConstraints == null &&
					this.rightConstraints == null)
				{
					this.leftConstraints = new SortedList();
					this.rightConstraints = new SortedList();
					createdB = true;
				}
				else if (node.Parent == null)
				{
					this.leftConstraints.Clear();
					this.rightConstraints.Clear();
				}
			}
			else if (this.topConstraints == null &&
				this.bottomConstraints == null)
			{
				this.topConstraints = new SortedList();
				this.bottomConstraints = new SortedList();
				createdB = true;
			}
			else if (node.Parent == null)
			{
				this.topConstraints.Clear();
				this.bottomConstraints.Clear();
			}

			bool createdC = false;
			if (this.nodesWithConstraints == null)
			{
				this.nodesWithConstraints = new Hashtable();
				createdC = true;
			}
			node.Element.RaiseStartLayoutEvent(this);
			try
			{
				// Perform tree layout
				Size2D theRecommendedDistance = RecommendedDistance;
				// Order matters: children are placed first, then their constraints are built from
				// the final placement, and only then is compaction done.
				LayoutChildren(node, layoutDirection, theRecommendedDistance, true);
				BuildConstraintsForChildren(node, layoutDirection, theRecommendedDistance, true);
				CompactChildren(node, layoutDirection, theRecommendedDistance, true);
			}
			finally
			{
				// Keep the top node in its original position
				if (node.Parent == null)
				{
					Point2D nodeCurrentLocation = GetNodeLocation(node);
					Point2D offset = nodeLocation - nodeCurrentLocation;
					if (!offset.IsEmpty)
					{
						MoveNode(node, offset, true);
					}
				}

				node.Element.RaiseFinishLayoutEvent(this);
				if (createdA)
				{
					this.laidOutNodes = null;
				}
				if (createdB)
				{
					if (leftRightLayout)
					{
						this.leftConstraints = null;
						this.rightConstraints = null;
					}
					else
					{
						this.topConstraints = null;
						this.bottomConstraints = null;
					}
				}
				if (createdC)
				{
					this.nodesWithConstraints = null;
				}
			}
		}

		/// <summary>
		/// Remove a constraint in the given constraint sortedlist.
		/// </summary>
		/// <param name="constraints">The Sorted List of Constraints.</param>
		/// <param name="node">The node that is to remove the constraint from.</param>
		/// <param name="value">The value of the constraint.</param>
		/// <param name="rangeMin">The smallest range of the constraint.</param>
		/// <param name="rangeMax">The largest range of the constraint.</param>
		private void RemoveConstraint(SortedList constraints, TreeNode node, MeasurementUnit value, MeasurementUnit rangeMin, MeasurementUnit rangeMax)
		{
			if (constraints.Contains(value))
			{
				ArrayList constraintItems = (ArrayList)(constraints[value]);
				// Walks backwards so RemoveAt does not skip items. Matching needs the same node
				// and the exact range it was added with.
				for (int i = constraintItems.Count - 1; i >= 0; i--)
				{
					TreeLayoutConstraint constraint = (TreeLayoutConstraint)(constraintItems[i]);
					if (node == constraint.Node &&
						constraint.MinRange == rangeMin &&
						constraint.MaxRange == rangeMax)
					{
						constraintItems.RemoveAt(i);
						// Empty buckets are removed, so every key left in the list holds at least
						// one constraint.
						if (constraintItems.Count == 0)
						{
							constraints.Remove(value);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the constraints for the children based off of them being recursive or not.
		/// </summary>
		/// <param name="node">The node to check for the children's constraints.</param>
		/// <param name="layoutDirection">The direction to layout the tree in.</param>
		/// <param name="distance">The distance between nodes.</param>
		/// <param name="recursive">The boolean value for the recursive value.</param>
		protected void RemoveConstraintsForChildren(TreeNode node, LayoutDirection layoutDirection, Size2D distance, bool recursive)
		{
			foreach (TreeNode nodeToLayout in node.Children)
			{
				RemoveConstraintsForNode(nodeToLayout, layoutDirection, distance);
				if (recursive)
				{
					RemoveConstraintsForChildren(nodeToLayout, layoutDirection, distance, recursive);
				}
			}
		}

		/// <summary>
		/// Removes constraints from the given node.
		/// </summary>
		/// <param name="node">The node to remove the constraints from.</param>
		/// <param name="layoutDirection">The direction that the tree is laid out in.</param>
		/// <param name="distance">Distance between nodes.</param>
		protected void RemoveConstraintsForNode(TreeNode node, LayoutDirection layoutDirection, Size2D distance)
		{
			// No need to remove constraints if node had no constraints
			if (!this.nodesWithConstraints.Contains(node))
			{
				return;
			}
			bool leftRightLayout = (layoutDirection == LayoutDirection.TopToBottom || layoutDirection == LayoutDirection.BottomToTop);
			if ((leftRightLayout && (this.leftConstraints == null || this.rightConstraints == null)) ||
				(!leftRightLayout && (this.topConstraints == null || this.bottomConstraints == null)))
			{
				return;
			}

			// Determine what to use as the distance between children
			MeasurementUnit nodeDistance = (leftRightLayout ? distance.Height / 2 : distance.Width / 2);

			// Dropped from the set before the edges are removed, so BuildConstraintsForNode can
			// add the node again after a move.
			this.nodesWithConstraints.Remove(node);

			Rectangle2D nodeBounds = GetNodeBounds(node);

			if (leftRightLayout)
			{
				RemoveConstraint(this.leftConstraints, node, nodeBounds.Left, nodeBounds.Top - nodeDistance, nodeBounds.Bottom + nodeDistance);
				RemoveConstraint(this.rightConstraints, node, nodeBounds.Right, nodeBounds.Top - nodeDistance, nodeBounds.Bottom + nodeDistance);
			}
			else
			{
				RemoveConstraint(this.topConstraints, node, nodeBounds.Top, nodeBounds.Left - nodeDistance, nodeBounds.Right + nodeDistance);
				RemoveConstraint(this.bottomConstraints, node, nodeBounds.Bottom, nodeBounds.Left - nodeDistance, nodeBounds.Right + nodeDistance);
			}
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The serialization archive that will contain the stored object.</param>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);
			// Read back in this same order by Deserialize.
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write((int)(this.parentAlignment));
			archive.Write((int)(this.childrenArrangement));
		}

		/// <summary>
		/// Valdates and fixes the connection for the parent and its child.
		/// </summary>
		/// <param name="parent">The node that is used to determine its child in validating the connection.</param>
		/// <param name="child">The tree node that is being connected to the parent.</param>
		/// <param name="layoutDirection">The layout of the whole tree.</param>
		protected override void ValidateAndFixConnection(TreeNode parent, TreeNode child, LayoutDirection layoutDirection)
		{
			// Only edges drawn by a connector are fixed. Other edge elements are left as they are.
			IConnector connector = (parent.Tree.GetEdge(parent, child).Element as IConnector);
			if (connector == null)
			{
				return;
			}
			ParentAlignment layoutPropertiesParentAlignment = ParentAlignment;
			ChildrenArrangementType layoutPropertiesChildrenArrangementType = ChildrenArrangement;
			GetLayoutProperties(parent, ref layoutPropertiesParentAlignment, ref layoutPropertiesChildrenArrangementType);

			// Determine source and target elements
			Element source = parent.Element;
			// When Reversed is set the connector runs child to parent, so its end plug belongs to
			// the parent and its begin plug to the child.
			PlugPoint sourcePlugPoint = connector.GetPlugPoint(Reversed ? PlugPointType.End : PlugPointType.Start);
			if (sourcePlugPoint.ConnectedTo != null)
			{
				source = sourcePlugPoint.ConnectedTo.Owner;
			}
			Element target = child.Element;
			PlugPoint targetPlugPoint = connector.GetPlugPoint(Reversed ? PlugPointType.Start : PlugPointType.End);
			if (targetPlugPoint.ConnectedTo != null)
			{
				target = targetPlugPoint.ConnectedTo.Owner;
			}

			ElementPointPositionType sourcePointPositionType = ElementPointPositionType.MiddleCenter;
			ElementPointPositionType targetPointPositionType = ElementPointPositionType.MiddleCenter;
			// The source leaves the parent on the side facing the children. The target enters on
			// the side facing the parent, or, for near and far columns, on the side facing the
			// parent's axis.
			switch (layoutDirection)
			{
				case LayoutDirection.LeftToRight:
				{
					// The source plug point should be on the right
					sourcePointPositionType = ElementPointPositionType.MiddleRight;

					// The target plug point might be anywhere between the left and right
					switch (layoutPropertiesChildrenArrangementType)
					{
						case ChildrenArrangementType.Row:
						{
							// The target plug point should be on the left
							targetPointPositionType = ElementPointPositionType.MiddleLeft;
							break;
						}

						case ChildrenArrangementType.Column:
						{
							switch (layoutPropertiesParentAlignment)
							{
								case ParentAlignment.Near:
								{
									// The target plug point should be on the top
									targetPointPositionType = ElementPointPositionType.TopCenter;
									break;
								}

								case ParentAlignment.Center:
								{
									// The target plug point should be on the left
									targetPointPositionType = ElementPointPositionType.MiddleLeft;
									break;
								}

								case ParentAlignment.Far:
								{
									// The target plug point should be on the bottom
									targetPointPositionType = ElementPointPositionType.BottomCenter;
									break;
								}
							}
							break;
						}
					}
					break;
				}

				case LayoutDirection.TopToBottom:
				{
					// The source plug point should be on the bottom
					sourcePointPositionType = ElementPointPositionType.BottomCenter;

					// The target plug point might be anywhere between the top and the bottom
					switch (layoutPropertiesChildrenArrangementType)
					{
						case ChildrenArrangementType.Row:
						{
							// The target plug point should be on the top
							targetPointPositionType = ElementPointPositionType.TopCenter;
							break;
						}

						case ChildrenArrangementType.Column:
						{
							switch (layoutPropertiesParentAlignment)
							{
								case ParentAlignment.Near:
								{
									// The target plug point should be on the left
									targetPointPositionType = ElementPointPositionType.MiddleLeft;
									break;
								}

								case ParentAlignment.Center:
								{
									// The target plug point should be on the top
									targetPointPositionType = ElementPointPositionType.TopCenter;
									break;
								}

								case ParentAlignment.Far:
								{
									// The target plug point should be on the right
									targetPointPositionType = ElementPointPositionType.MiddleRight;
									break;
								}
							}
							break;
						}
					}
					break;
				}

				case LayoutDirection.RightToLeft:
				{
					// The source plug point should be on the left
					sourcePointPositionType = ElementPointPositionType.MiddleLeft;

					// The target plug point might be anywhere between the left and right
					switch (layoutPropertiesChildrenArrangementType)
					{
						case ChildrenArrangementType.Row:
						{
							// The target plug point should be on the right
							targetPointPositionType = ElementPointPositionType.MiddleRight;
							break;
						}

						case ChildrenArrangementType.Column:
						{
							switch (layoutPropertiesParentAlignment)
							{
								case ParentAlignment.Near:
								{
									// The target plug point should be on the top
									targetPointPositionType = ElementPointPositionType.TopCenter;
									break;
								}

								case ParentAlignment.Center:
								{
									// The target plug point should be on the right
									targetPointPositionType = ElementPointPositionType.MiddleRight;
									break;
								}

								case ParentAlignment.Far:
								{
									// The target plug point should be on the bottom
									targetPointPositionType = ElementPointPositionType.BottomCenter;
									break;
								}
							}
							break;
						}
					}
					break;
				}

				case LayoutDirection.BottomToTop:
				{
					// The source plug point should be on the top
					sourcePointPositionType = ElementPointPositionType.TopCenter;

					// The target plug point might be anywhere between the top and the bottom
					switch (layoutPropertiesChildrenArrangementType)
					{
						case ChildrenArrangementType.Row:
						{
							// The target plug point should be on the bottom
							targetPointPositionType = ElementPointPositionType.BottomCenter;
							break;
						}

						case ChildrenArrangementType.Column:
						{
							switch (layoutPropertiesParentAlignment)
							{
								case ParentAlignment.Near:
								{
									// The target plug point should be on the left
									targetPointPositionType = ElementPointPositionType.MiddleLeft;
									break;
								}

								case ParentAlignment.Center:
								{
									// The target plug point should be on the bottom
									targetPointPositionType = ElementPointPositionType.BottomCenter;
									break;
								}

								case ParentAlignment.Far:
								{
									// The target plug point should be on the right
									targetPointPositionType = ElementPointPositionType.MiddleRight;
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}

			ConnectionPoint bestSourcePlug = ElementFunctionality.GetClosestConnectionPoint(source, ConnectionPointType.Output, sourcePointPositionType, sourcePlugPoint);
			ConnectionPoint bestTargetPlug = ElementFunctionality.GetClosestConnectionPoint(target, ConnectionPointType.Input, targetPointPositionType, targetPlugPoint);

			// If neither element has a point at its preferred position, the closest pair of points
			// between the two is used.
			if (bestSourcePlug.PositionType != sourcePointPositionType &&
				bestTargetPlug.PositionType != targetPointPositionType)
			{
				ElementFunctionality.GetClosestConnectionPoints(source, target, sourcePlugPoint, targetPlugPoint, out bestSourcePlug, out bestTargetPlug);
			}
			else if (bestSourcePlug.PositionType != sourcePointPositionType)
			{
				// If only one side missed its preferred position, that side takes its point
				// closest to the other side's chosen point.
				bestSourcePlug = ElementFunctionality.GetClosestConnectionPoint(source, ConnectionPointType.Output, bestTargetPlug.Location, sourcePlugPoint);
			}
			else if (bestTargetPlug.PositionType != targetPointPositionType)
			{
				bestTargetPlug = ElementFunctionality.GetClosestConnectionPoint(target, ConnectionPointType.Input, bestSourcePlug.Location, targetPlugPoint);
			}

			// The flag is raised around the reattachment so the changes are made as part of
			// connection validation.
			ValidatingConnection = true;
			sourcePlugPoint.ConnectedTo = bestSourcePlug;
			targetPlugPoint.ConnectedTo = bestTargetPlug;
			// Routing lines are set to reroute automatically so their path follows the new end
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
