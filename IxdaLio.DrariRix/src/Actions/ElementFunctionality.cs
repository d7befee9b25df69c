/*
 * Static helpers that change diagram elements while respecting how they nest inside pages, groups
 * and other containers. They cover moving, aligning, resizing, rotating, flipping, z-order
 * changes, grouping, combining, decomposing, connecting, converting and replacing. Most public
 * operations first run the matching Can... check and throw a plain exception if it fails. They
 * then wrap their work in start and end atomic action events keyed by the page's diagram host id.
 * Batches of container changes are enclosed in BeginUpdate/EndUpdate pairs or delayed
 * collection-changed events, so listeners are notified once. Moves convert world-space offsets
 * into each element's container space, and bulk moves go through the nested BulkMoveAction, which
 * also replays them for undo and redo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Logging;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// Provides some standard functionality for diagrams
	/// </summary>
	/// <remarks>
	/// This class provides basic operations on elements that take into account nesting of elements and such.
	/// </remarks>
	public sealed class ElementFunctionality
	{
		/// <summary>
		/// Static and therefore shared by every caller. When it is set, DrawElements invokes it
		/// inside the page lock with the render engine, the page and the element collection, before
		/// any element is rendered.
		/// </summary>
		[DescriptionAttribute("The filter for element rendering.")]
		public static FilterElementRenderingHandler FilterElementRendering;

		/// <summary>
		/// Undoable record of one bulk move. MoveElements creates it with the same elements, offset
		/// and flag it just applied. Undo replays ExecuteMove with the negated offset and Redo
		/// replays it with the original one.
		/// </summary>
		private sealed class BulkMoveAction : IInternalAction
		{
			public BulkMoveAction(SimpleElementCollection elements, Size2D offset, bool bypassMoveCheck)
			{
				this.elements = elements;
				this.offset = offset;
				this.bypassMoveCheck = bypassMoveCheck;
			}

			/// <summary>
			/// Needs at least one element, because the page and the starting container are read
			/// from elements[0]. It performs the move directly, for the first run and for undo and
			/// redo alike, and records nothing itself.
			/// </summary>
			public static void ExecuteMove(SimpleElementCollection elements, Size2D offset, bool bypassMoveCheck)
			{
				Page page = elements[0].Page;
				IElementContainer container = elements[0].Container;
				// If any element sits in a different container than the first, the page becomes
				// the single container whose updates are batched. The loop stops at the first
				// mismatch.
				foreach (Element element in elements)
				{
					if (container != element.Container)
					{
						container = page;
						break;
					}
				}
				// delayNotifications is chosen from the batch size. Example: moving 25 of 40
				// elements gives 25 > 20 and 25 > 10, so it is true. Moving 8 of 10 gives 8 > 5
				// but not 8 > 10, so it is false. Any batch over 30 is always delayed.
				bool delayNotifications = false;
				// The container can be null when the first element has no container and the others
				// share that, or when the fallback page is null. In that case no update batching
				// takes place.
				if (container != null)
				{
					if (elements.Count > 30 || (elements.Count > container.Elements.Count / 2 && elements.Count > 10))
					{
						delayNotifications = true;
					}
					container.BeginUpdate(true, false, delayNotifications);
				}
				// Every element is flagged before any of them moves, so each element's Move can
				// tell that it is part of a larger batch.
				foreach (Element element in elements)
				{
					element.IsPartOfBulkMove = true;
				}
				try
				{
					foreach (Element element in elements)
					{
						// The offset is given in world units. It is converted for each element
						// because elements in different nested containers can have different
						// container transforms.
						Size2D elementOffset = CoordinateConverter.WorldToContainer(element, offset);
						if (bypassMoveCheck)
						{
							// The bypass flag is raised only around this element's own Move. The
							// finally block clears it even if Move throws, so the element never
							// keeps it.
							element.BypassMoveCheck = true;
							try
							{
								element.Move(elementOffset.Width, elementOffset.Height);
							}
							finally
							{
								element.BypassMoveCheck = false;
							}
						}
						else
						{
							element.Move(elementOffset.Width, elementOffset.Height);
						}
					}
				}
				finally
				{
					// The finally block clears the bulk flags and ends the update with the same
					// delayNotifications value used in BeginUpdate, so the pair stays matched when
					// a move throws.
					foreach (Element element in elements)
					{
						element.IsPartOfBulkMove = false;
					}

					if (container != null)
					{
						container.EndUpdate(true, false, delayNotifications);
					}
				}
			}

			#region IInternalAction implementation

			[
			DescriptionAttribute("This is called to replay an action recorded to a journal."),
			]
			public void PlaybackAction()
			{
			}

			[
			DescriptionAttribute("The action name for the action."),
			]
			public string ActionName
			{
				get
				{
					// Name under which this move is shown in the action history.
					return "Move elements";
				}
			}

			[
			DescriptionAttribute("The action description for the action."),
			]
			public string ActionDescription
			{
				get
				{
					return "Bulk move operation";
				}
			}

			[
			DescriptionAttribute("This is called to undo an action recorded as an undoable event."),
			]
			public void Undo()
			{
				// Undo relies on Size2D's unary minus. For example, an offset of (5, -3) is
				// replayed as (-5, 3) on the same element collection.
				ExecuteMove(elements, -offset, bypassMoveCheck);
			}

			[
			DescriptionAttribute("This is called to redo an action recorded as an undoable event."),
			]
			public void Redo()
			{
				ExecuteMove(elements, offset, bypassMoveCheck);
			}

			[
			DescriptionAttribute("Logs the action to the provided log system."),
			]
			public void LogAction(ILogSystem logSystem)
			{
			}

			#endregion

			/// <summary>
			/// The three fields hold the values captured at construction and are read only by Undo
			/// and Redo.
			/// </summary>
			bool bypassMoveCheck;
			SimpleElementCollection elements;
			Size2D offset;
		}

		/// <summary>
		/// The constructor is private, so the class is used only through its static members.
		/// </summary>
		private ElementFunctionality()
		{
		}

		/// <summary>
		/// These overloads fill in defaults: index = the target's current element count (append at
		/// the end) and finalize = true.
		/// </summary>
		public static void AddElementToContainer(IElementContainer container, Element element)
		{
			AddElementToContainer(container, element, container.Elements.Count, true);
		}

		public static void AddElementToContainer(IElementContainer container, Element element, bool finalize)
		{
			AddElementToContainer(container, element, container.Elements.Count, finalize);
		}

		public static void AddElementToContainer(IElementContainer container, Element element, int index)
		{
			AddElementToContainer(container, element, index, true);
		}

		/// <summary>
		/// The full overload. It does nothing when the element is already in the target container,
		/// so the index argument does not reposition an element that is already there.
		/// </summary>
		public static void AddElementToContainer(IElementContainer container, Element element, int index, bool finalize)
		{
			if (container == null)
			{
				throw new ArgumentNullException("container");
			}
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (element.Container != container)
			{
				IElementContainer oldContainer = element.Container;
				bool restoreFlag = false;
				// If the target is the element's own page, or an element on that same page,
				// PreservePageDataOnContainerChange is raised for the duration of the move.
				// restoreFlag makes sure only a flag set here is cleared again, and a flag the
				// caller had already set stays as it was.
				if (!element.PreservePageDataOnContainerChange)
				{
					if (element.Page != null && container != null)
					{
						if ((container is Page && container == element.Page) || (container is Element && (container as Element).Page == element.Page))
						{
							// Keep all page data and page associated object data if changing assignment to return to the same page.
							element.PreservePageDataOnContainerChange = true;
							restoreFlag = true;
						}
					}
				}
				try
				{
					if (oldContainer != null)
					{
						// The element is removed from its old container before it is inserted, so
						// it is never held by two containers at once. The index refers to
						// positions in the target's collection.
						oldContainer.Elements.Remove(element);
					}
					container.Elements.InsertInternal(index, element);
					// FinalizeForContainer runs only when the caller asks for it. Callers that
					// pass false must finish the container setup themselves.
					if (finalize)
					{
						element.FinalizeForContainer(container);
					}
					// A container marked DissolveWhenEmpty, and not allowing empty, dissolves once
					// it has no elements left. A Group also dissolves when only one element
					// remains. Dissolving is skipped while a bulk update or delayed collection
					// event is pending; see the existing comment below.
					if (oldContainer != null && oldContainer.DissolveWhenEmpty && !oldContainer.AllowEmpty)
					{
						if (oldContainer.Elements.Count == 0 || (oldContainer is Group && oldContainer.Elements.Count == 1))
						{
							// If the bulk update flag is set, then the bulk update operation must complete 
							// before the container has been removed. If the container reports zero elements 
							// during a bulk update operation, the program might accidently screw itself by 
							// dissolving itself.
							if (!oldContainer.BulkUpdate && !oldContainer.Elements.IsCollectionChangedEventDelayed)
							{
								oldContainer.Dissolve();
							}
						}
					}
				}
				finally
				{
					// Runs even if the insert or dissolve throws, so the temporary preserve flag
					// never stays set on the element.
					if (restoreFlag)
					{
						element.PreservePageDataOnContainerChange = false;
					}
				}
			}
		}

		/// <summary>
		/// Throws when CanAddElementToGroup fails. Selections on the page are cleared, the element
		/// moves in, and then the group alone is selected.
		/// </summary>
		public static void AddElementToGroup(Group group, Element element)
		{
			if (!CanAddElementToGroup(group, element))
			{
				throw new Exception("Cannot add element to group");
			}
			ActionUtility.RaiseStartAtomicActionEvent(group.DiagramHostInstanceId, "Add Element to Group", "Add the element to the group element");
			PageFunctionality.ClearElementSelections(group.Page);
			// The sign of CompareZOrder decides where the element goes: at the end of the group's
			// list or at index 0. Elsewhere in this class (BringElementsToFront and DrawElements),
			// index 0 is treated as the front.
			if (group.CompareZOrder(element) > 0)
			{
				AddElementToContainer(group, element);
			}
			else
			{
				AddElementToContainer(group, element, 0);
			}
			PageFunctionality.SelectElements(new SimpleElementCollection(group));
			ActionUtility.RaiseEndAtomicActionEvent(group.DiagramHostInstanceId, false);
		}

		/// <summary>
		/// Moves every element so that one edge, centre line or pin-point coordinate matches
		/// activeElement, all compared in world space. The Equal... values instead spread the pin
		/// points evenly through the private helpers. Only the axis that the alignment touches is
		/// checked with CanMoveElements.
		/// </summary>
		public static void AlignElements(Element activeElement, SimpleElementCollection elements, ElementAlignment alignment)
		{
			if (activeElement == null)
			{
				throw new ArgumentNullException("activeElement");
			}
			switch (alignment)
			{
				case ElementAlignment.Left:
				case ElementAlignment.Center:
				case ElementAlignment.Right:
				case ElementAlignment.HorizontalPinpoint:
					if (!CanMoveElements(elements, ElementMove.MoveX))
					{
						throw new Exception("Cannot move the elements");
					}
					break;
				case ElementAlignment.Top:
				case ElementAlignment.Middle:
				case ElementAlignment.Bottom:
				case ElementAlignment.VerticalPinpoint:
					if (!CanMoveElements(elements, ElementMove.MoveY))
					{
						throw new Exception("Cannot move the elements");
					}
					break;
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				// Each title starts with a space so it can be appended directly. For example, Left
				// gives "Align Elements Left" and the description "Align the elements left on the
				// page".
				string actionTitle = " Unknown";
				switch (alignment)
				{
					case ElementAlignment.Left:
						actionTitle = " Left";
						break;
					case ElementAlignment.Center:
						actionTitle = " Center";
						break;
					case ElementAlignment.Right:
						actionTitle = " Right";
						break;
					case ElementAlignment.Top:
						actionTitle = " Top";
						break;
					case ElementAlignment.Middle:
						actionTitle = " Middle";
						break;
					case ElementAlignment.Bottom:
						actionTitle = " Bottom";
						break;
					case ElementAlignment.HorizontalPinpoint:
						actionTitle = " Horizontally to Pinpoint";
						break;
					case ElementAlignment.VerticalPinpoint:
						actionTitle = " Vertically to Pinpoint";
						break;
					case ElementAlignment.EqualHorizontal:
						actionTitle = " Equal Horizontally";
						break;
					case ElementAlignment.EqualVertical:
						actionTitle = " Equal Vertically";
						break;
				}
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Align Elements" + actionTitle, "Align the elements" + actionTitle.ToLower() + " on the page");
			}
			// Keep track of the element containers that require an end update so that
			// bulk move operations are possible.
			Hashtable endUpdateHash = new Hashtable();
			if (page != null)
			{
				page.BeginUpdate(true, false, true);
			}
			foreach (Element element in elements)
			{
				IElementContainer container = element.Container;
				if (container != page && !endUpdateHash.Contains(container))
				{
					container.BeginUpdate(true, false, true);
					endUpdateHash[container] = container;
				}
			}
			// The reference pin point and bounds are converted to world coordinates, so elements
			// in differently transformed containers are compared in one common space.
			Point2D point = activeElement.PinPoint.Location;
			point = CoordinateConverter.ContainerToWorld(activeElement, point);
			Rectangle2D bounds = activeElement.Bounds;
			bounds = CoordinateConverter.ContainerToWorld(activeElement, bounds).Bounds;
			foreach (Element element in elements)
			{
				Point2D location = element.PinPoint.Location;
				location = CoordinateConverter.ContainerToWorld(element, location);
				Rectangle2D bounds2 = element.Bounds;
				bounds2 = CoordinateConverter.ContainerToWorld(element, bounds2).Bounds;
				Size2D offset = Size2D.Empty;
				// Only one axis of the offset is set. Example for Left: active bounds.Left = 10
				// and element Left = 4 give offset.Width = 6. For EqualHorizontal and
				// EqualVertical no case matches, the offset stays empty and Move receives the
				// empty size.
				switch (alignment)
				{
					case ElementAlignment.Left:
						if (bounds2.Left != bounds.Left)
						{
							offset.Width = bounds.Left - bounds2.Left;
						}
						break;
					case ElementAlignment.Center:
						if (bounds2.Center.X != bounds.Center.X)
						{
							offset.Width = bounds.Center.X - bounds2.Center.X;
						}
						break;
					case ElementAlignment.Right:
						if (bounds2.Right != bounds.Right)
						{
							offset.Width = bounds.Right - bounds2.Right;
						}
						break;
					case ElementAlignment.Top:
						if (bounds2.Top != bounds.Top)
						{
							offset.Height = bounds.Top - bounds2.Top;
						}
						break;
					case ElementAlignment.Middle:
						if (bounds2.Center.Y != bounds.Center.Y)
						{
							offset.Height = bounds.Center.Y - bounds2.Center.Y;
						}
						break;
					case ElementAlignment.Bottom:
						if (bounds2.Bottom != bounds.Bottom)
						{
							offset.Height = bounds.Bottom - bounds2.Bottom;
						}
						break;
					case ElementAlignment.HorizontalPinpoint:
						if (location.X != point.X)
						{
							offset.Width = point.X - location.X;
						}
						break;
					case ElementAlignment.VerticalPinpoint:
						if (location.Y != point.Y)
						{
							offset.Height = point.Y - location.Y;
						}
						break;
				}
				// The world offset is converted back into this element's container units, because
				// Move works in container space.
				offset = CoordinateConverter.WorldToContainer(element, offset);
				element.Move(offset.Width, offset.Height);
			}

			// The even spacing runs after the first pass and inside the same update scope, so its
			// moves are batched with the others.
			if (alignment == ElementAlignment.EqualVertical)
			{
				AlignElementsVertically(activeElement, elements, alignment);
			}
			else if (alignment == ElementAlignment.EqualHorizontal)
			{
				AlignElementsHorizontally(activeElement, elements, alignment);
			}

			// Containers are ended first and the page last, which reverses the order in which they
			// were begun. Hashtable key order is not defined, so the order among the containers
			// varies.
			foreach (IElementContainer container in endUpdateHash.Keys)
			{
				container.EndUpdate(true, false, true);
			}
			if (page != null)
			{
				page.EndUpdate(true, false, true);
			}

			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Builds alignedElements ordered by descending world X of each pin point, using an
		/// insertion sort: each element is inserted before the first entry with a smaller X, and
		/// equal X values keep their arrival order. activeElement is included if it was not already
		/// in the list. The first (largest X) element stays put, and each later one is placed a
		/// fixed interval to the left of the previous target.
		/// </summary>
		private static void AlignElementsHorizontally(Element activeElement, SimpleElementCollection elements, ElementAlignment alignment)
		{
			SimpleElementCollection alignedElements = new SimpleElementCollection();
			if (elements.Count > 0)
			{
				int index = 0;
				bool found = false;
				if (!elements.Contains(activeElement))
					alignedElements.Add(activeElement);
				for (index = 0; index < elements.Count; index++)
				{
					found = false;
					Point2D location1 = elements[index].PinPoint.Location;
					location1 = CoordinateConverter.ContainerToWorld(elements[index], location1);
					for (int index2 = 0; index2 < alignedElements.Count; index2++)
					{
						Point2D location2 = alignedElements[index2].PinPoint.Location;
						location2 = CoordinateConverter.ContainerToWorld(alignedElements[index2], location2);

						if (location1.X > location2.X)
						{
							alignedElements.Insert(index2, elements[index]);
							found = true;
							break;
						}
					}
					if (!found)
					{
						alignedElements.Add(elements[index]);
					}
				}

				MeasurementUnit totalDistance = new MeasurementUnit();
				MeasurementUnit intervalDistance = new MeasurementUnit();

				// The total span is the difference between the X values of the first and last pin
				// points as stored. Example: X values 100, 70 and 10 give a total of 90 and an
				// interval of 90 / 2 = 45, so the targets are 100, 55 and 10.
				totalDistance = alignedElements[0].PinPoint.Location.X - alignedElements[alignedElements.Count - 1].PinPoint.Location.X;

				// With a single element no division happens, and the placement loop starting at
				// index 1 does not run.
				if (alignedElements.Count > 1)
					intervalDistance = totalDistance / (alignedElements.Count - 1);

				Point2D lastAlignedElementPoint = alignedElements[0].PinPoint.Location;
				lastAlignedElementPoint = CoordinateConverter.ContainerToWorld(alignedElements[0], lastAlignedElementPoint);

				for (index = 1; index < alignedElements.Count; index++)
				{
					Element alignedElement = alignedElements[index];
					// The running target moves left by one interval per element. Only the
					// horizontal part of the offset is set, so vertical positions are untouched.
					lastAlignedElementPoint.X = lastAlignedElementPoint.X - intervalDistance;
					Point2D currentPoint = alignedElement.PinPoint.Location;

					currentPoint = CoordinateConverter.ContainerToWorld(alignedElement, currentPoint);
					Size2D offset = Size2D.Empty;
					if (currentPoint.X != lastAlignedElementPoint.X)
					{
						offset.Width = lastAlignedElementPoint.X - currentPoint.X;
					}
					// As in AlignElements, the world offset is converted into the element's
					// container units before Move.
					offset = CoordinateConverter.WorldToContainer(alignedElement, offset);
					alignedElement.Move(offset.Width, offset.Height);
				}
			}
		}

		/// <summary>
		/// Mirror of AlignElementsHorizontally on the Y axis. Elements are sorted by descending
		/// world Y, the first keeps its place, and each next one is placed one interval lower than
		/// the previous target. Example: Y values 90, 40 and 0 give a span of 90, an interval of
		/// 45, and targets 90, 45 and 0.
		/// </summary>
		private static void AlignElementsVertically(Element activeElement, SimpleElementCollection elements, ElementAlignment alignment)
		{
			SimpleElementCollection alignedElements = new SimpleElementCollection();
			if (elements.Count > 0)
			{
				int index = 0;
				bool found = false;
				if (!elements.Contains(activeElement))
					alignedElements.Add(activeElement);
				for (index = 0; index < elements.Count; index++)
				{
					found = false;
					Point2D location1 = elements[index].PinPoint.Location;
					location1 = CoordinateConverter.ContainerToWorld(elements[index], location1);
					for (int index2 = 0; index2 < alignedElements.Count; index2++)
					{
						Point2D location2 = alignedElements[index2].PinPoint.Location;
						location2 = CoordinateConverter.ContainerToWorld(alignedElements[index2], location2);

						if (location1.Y > location2.Y)
						{
							alignedElements.Insert(index2, elements[index]);
							found = true;
							break;
						}
					}
					if (!found)
					{
						alignedElements.Add(elements[index]);
					}
				}

				MeasurementUnit totalDistance = new MeasurementUnit();
				MeasurementUnit intervalDistance = new MeasurementUnit();

				totalDistance = alignedElements[0].PinPoint.Location.Y - alignedElements[alignedElements.Count - 1].PinPoint.Location.Y;

				if (alignedElements.Count > 1)
					intervalDistance = totalDistance / (alignedElements.Count - 1);

				Point2D lastAlignedElementPoint = alignedElements[0].PinPoint.Location;
				lastAlignedElementPoint = CoordinateConverter.ContainerToWorld(alignedElements[0], lastAlignedElementPoint);

				for (index = 1; index < alignedElements.Count; index++)
				{
					Element alignedElement = alignedElements[index];
					lastAlignedElementPoint.Y = lastAlignedElementPoint.Y - intervalDistance;
					Point2D currentPoint = alignedElement.PinPoint.Location;

					currentPoint = CoordinateConverter.ContainerToWorld(alignedElement, currentPoint);
					Size2D offset = Size2D.Empty;
					if (currentPoint.Y != lastAlignedElementPoint.Y)
					{
						offset.Height = lastAlignedElementPoint.Y - currentPoint.Y;
					}
					offset = CoordinateConverter.WorldToContainer(alignedElement, offset);
					alignedElement.Move(offset.Width, offset.Height);
				}
			}
		}

		/// <summary>
		/// Moves each selected element one position toward index 0 within its own container. An
		/// element does not move past a neighbour that is also selected, so a selected block keeps
		/// its shape. Example: in [A, B, C] with B selected, B goes to index 0, giving [B, A, C].
		/// With A and B selected, neither moves.
		/// </summary>
		public static void BringElementsForward(SimpleElementCollection elements)
		{
			if (!CanChangeElementOrder(elements))
			{
				throw new Exception("Cannot change element order");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Bring Element(s) Forward", "Bring selected element(s) forward on the page");
			}
			Hashtable containerHash = OrganizeByContainers(elements);
			foreach (IElementContainer container in containerHash.Keys)
			{
				// Elements are handled per container, because z-order indices are only meaningful
				// inside one container's element list.
				SimpleElementCollection containerElements = PageFunctionality.SortElementsByZOrder(page, containerHash[container] as SimpleElementCollection);
				if (containerElements.Count > 1)
				{
					// With more than one element, change notifications are held back and released
					// once after the loop. The second DelayCollectionChangedEvent call must always
					// follow.
					container.Elements.DelayCollectionChangedEvent(true, true);
				}
				for (int index = containerElements.Count - 1; index >= 0; index--)
				{
					Element element = containerElements[index];
					// The position just in front is IndexOf - 1. Index 0 has no position in front
					// of it, so an element already there stays.
					int nextIndex = container.Elements.IndexOf(element) - 1;
					if (nextIndex >= 0 && !containerElements.Contains(container.Elements[nextIndex]))
					{
						element.Container.Elements.Move(element, nextIndex);
					}
				}
				if (containerElements.Count > 1)
				{
					container.Elements.DelayCollectionChangedEvent(false, true);
				}
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// For each container, MoveElementsToContiguousBlock starts at index 0, which gathers the
		/// selected elements at the front in their sorted z-order.
		/// </summary>
		public static void BringElementsToFront(SimpleElementCollection elements)
		{
			if (!CanChangeElementOrder(elements))
			{
				throw new Exception("Cannot change element order");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Bring Element(s) To Front", "Bring selected element(s) to the front of the page");
			}
			Hashtable containerHash = OrganizeByContainers(elements);
			foreach (IElementContainer container in containerHash.Keys)
			{
				SimpleElementCollection containerElements = PageFunctionality.SortElementsByZOrder(page, containerHash[container] as SimpleElementCollection);
				int index = 0;
				MoveElementsToContiguousBlock(containerElements, ref index);
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Returns false rather than throwing for a null group or element, for either one having no
		/// page, for different pages, and when the element itself refuses to be grouped.
		/// </summary>
		public static bool CanAddElementToGroup(Group group, Element element)
		{
			if (group == null)
			{
				return false;
			}
			if (element == null)
			{
				return false;
			}
			if (group.Page == null)
			{
				return false;
			}
			if (element.Page == null)
			{
				return false;
			}
			if (group.Page != element.Page)
			{
				return false;
			}
			if (!element.CanAddToGroup())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True only for a non-empty collection whose elements all share the first element's
		/// non-null page. The reorder methods rely on this before reading elements[0].Page.
		/// </summary>
		public static bool CanChangeElementOrder(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			Page page = elements[0].Page;
			if (page == null)
			{
				return false;
			}
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// All elements must share the first element's container, even when that container is null,
		/// and each must allow being combined. Pages are not compared here.
		/// </summary>
		public static bool CanCombineElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			IElementContainer container = elements[0].Container;
			foreach (Element element in elements)
			{
				if (element.Container != container)
				{
					return false;
				}
				if (!element.CanBeCombined())
				{
					return false;
				}
			}
			return true;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="connectionPointOut"/> or <paramref name="connectionPointIn"/> parameter is null.</exception>
		/// <exception cref="ArgumentException">The <paramref name="connectionPointOut"/> or <paramref name="connectionPointIn"/> parameter does not have an owner element.</exception>
		public static bool CanConnectElements(ConnectionPoint connectionPointOut, ConnectionPoint connectionPointIn)
		{
			// Throws for a missing point or a point without an owner. It returns false when the
			// owners are on different pages, when both arguments are the same point, when the out
			// point lacks the Output flag or the in point lacks the Input flag, or when either
			// owner refuses to glue. A point flagged as both Input and Output passes either
			// direction test.
			if (connectionPointOut == null)
			{
				throw new ArgumentNullException("connectionPointOut");
			}
			if (connectionPointOut.Owner == null)
			{
				throw new ArgumentException("Connection point owner must represent valid diagram element", "connectionPointOut");
			}
			if (connectionPointIn == null)
			{
				throw new ArgumentNullException("connectionPointIn");
			}
			if (connectionPointIn.Owner == null)
			{
				throw new ArgumentException("Connection point owner must represent valid diagram element", "connectionPointIn");
			}
			if (connectionPointOut.Owner.Page != connectionPointIn.Owner.Page)
			{
				return false;
			}
			if (connectionPointIn == connectionPointOut)
			{
				return false;
			}
			if ((connectionPointOut.Type & ConnectionPointType.Output) == 0)
			{
				return false;
			}
			if ((connectionPointIn.Type & ConnectionPointType.Input) == 0)
			{
				return false;
			}
			if (!connectionPointOut.Owner.CanGlue(connectionPointOut))
			{
				return false;
			}
			if (!connectionPointIn.Owner.CanGlue(connectionPointIn))
			{
				return false;
			}
			return true;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="elementOut"/> or <paramref name="elementIn"/> parameter is null.</exception>
		public static bool CanConnectElements(Element elementOut, Element elementIn)
		{
			if (elementOut == null)
			{
				throw new ArgumentNullException("elementOut");
			}
			if (elementIn == null)
			{
				throw new ArgumentNullException("elementIn");
			}
			if (elementOut.Page == elementIn.Page)
			{
				ArrayList outputList = new ArrayList();
				foreach (ConnectionPoint connectionPoint in elementOut.ConnectionPoints)
				{
					if (!(connectionPoint is DynamicConnectionPoint) && (connectionPoint.Type & ConnectionPointType.Output) == ConnectionPointType.Output)
					{
						outputList.Add(connectionPoint);
					}
				}
				if (outputList.Count == 0)
					return false;

				ArrayList inputList = new ArrayList();
				foreach (ConnectionPoint connectionPoint in elementIn.ConnectionPoints)
				{
					if (!(connectionPoint is DynamicConnectionPoint) && (connectionPoint.Type & ConnectionPointType.Input) == ConnectionPointType.Input)
					{
						inputList.Add(connectionPoint);
					}
				}
				if (inputList.Count == 0)
					return false;


				for (int outputIndex = 0; outputIndex < outputList.Count; outputIndex++)
				{
					for (int inputIndex = 0; inputIndex < inputList.Count; inputIndex++)
					{
						if (CanConnectElements(outputList[outputIndex] as ConnectionPoint, inputList[inputIndex] as ConnectionPoint))
						{
							return true;
						}
					}
				}
				return false;
			}
			return false;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="connector"/>, <paramref name="connectionPointOut"/> or <paramref name="connectionPointIn"/> parameter is null.</exception>
		public static bool CanConnectElements(IConnector connector, ConnectionPoint connectionPointOut, ConnectionPoint connectionPointIn)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}

			Element connectorElement = connector.Element;
			if ((connectorElement.Page != null) && (connectorElement.Page != connectionPointIn.Owner.Page))
			{
				return false;
			}

			PlugPoint plugPointOut = connector.GetPlugPoint(PlugPointType.Start);
			PlugPoint plugPointIn = connector.GetPlugPoint(PlugPointType.End);

			if (CanConnectElements(connectionPointOut, plugPointOut, connectionPointIn, plugPointIn))
			{
				return true;
			}
			return false;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="connector"/> parameter is null.</exception>
		public static bool CanConnectElements(IConnector connector, Element elementOut, Element elementIn)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}
			if (elementOut == null)
			{
				throw new ArgumentNullException("elementOut");
			}
			if (elementIn == null)
			{
				throw new ArgumentNullException("elementIn");
			}
			if (elementOut.Page == elementIn.Page)
			{
				Element connectorElement = connector.Element;
				if ((connectorElement.Page != null) && (connectorElement.Page != elementIn.Page))
				{
					return false;
				}

				ArrayList outputList = new ArrayList();
				foreach (ConnectionPoint connectionPoint in elementOut.ConnectionPoints)
				{
					if (!(connectionPoint is DynamicConnectionPoint) && (connectionPoint.Type & ConnectionPointType.Output) == ConnectionPointType.Output)
					{
						outputList.Add(connectionPoint);
					}
				}
				if (outputList.Count == 0)
					return false;

				ArrayList inputList = new ArrayList();
				foreach (ConnectionPoint connectionPoint in elementIn.ConnectionPoints)
				{
					if (!(connectionPoint is DynamicConnectionPoint) && (connectionPoint.Type & ConnectionPointType.Input) == ConnectionPointType.Input)
					{
						inputList.Add(connectionPoint);
					}
				}
				if (inputList.Count == 0)
					return false;

				for (int outputIndex = 0; outputIndex < outputList.Count; outputIndex++)
				{
					for (int inputIndex = 0; inputIndex < inputList.Count; inputIndex++)
					{
						if (CanConnectElements(connector, outputList[outputIndex] as ConnectionPoint, inputList[inputIndex] as ConnectionPoint))
						{
							return true;
						}
					}
				}
				return false;
			}
			return false;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="connectionPointOut"/>, <paramref name="plugPointOut"/>, <paramref name="connectionPointIn"/>, or <paramref name="plugPointIn"/> parameter is null.</exception>
		/// <exception cref="ArgumentException">The owner element for the <paramref name="connectionPointOut"/>, <paramref name="connectionPointIn"/>, <paramref name="plugPointOut"/>, or the <paramref name="plugPointIn"/> parameter does not exist.</exception>
		public static bool CanConnectElements(ConnectionPoint connectionPointOut, PlugPoint plugPointOut, ConnectionPoint connectionPointIn, PlugPoint plugPointIn)
		{
			if (connectionPointOut == null)
			{
				throw new ArgumentNullException("connectionPointOut");
			}
			if (connectionPointOut.Owner == null)
			{
				throw new ArgumentException("Connection point owner must represent valid diagram element", "connectionPointOut");
			}
			if (plugPointOut == null)
			{
				throw new ArgumentNullException("plugPointOut");
			}
			if (plugPointOut.Owner == null)
			{
				throw new ArgumentException("Plug point owner must represent valid diagram element", "plugPointOut");
			}
			if (connectionPointIn == null)
			{
				throw new ArgumentNullException("connectionPointIn");
			}
			if (connectionPointIn.Owner == null)
			{
				throw new ArgumentException("Connection point owner must represent valid diagram element", "connectionPointIn");
			}
			if (plugPointIn == null)
			{
				throw new ArgumentNullException("plugPointIn");
			}
			if (plugPointIn.Owner == null)
			{
				throw new ArgumentException("Plug point owner must represent valid diagram element", "plugPointIn");
			}
			if (connectionPointOut.Owner.Page != connectionPointIn.Owner.Page)
			{
				return false;
			}
			if (connectionPointIn == connectionPointOut)
			{
				return false;
			}
			if (plugPointIn == plugPointOut)
			{
				return false;
			}
			if ((connectionPointOut.Type & ConnectionPointType.Output) == 0)
			{
				return false;
			}
			if ((connectionPointIn.Type & ConnectionPointType.Input) == 0)
			{
				return false;
			}
			if (!connectionPointOut.Owner.CanGlue(plugPointOut, connectionPointOut))
			{
				return false;
			}
			if (!connectionPointIn.Owner.CanGlue(plugPointIn, connectionPointIn))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// False for a null shape, a shape with no page, or a shape that refuses to decompose.
		/// </summary>
		public static bool CanDecomposeElement(Shape shape)
		{
			if (shape == null)
			{
				return false;
			}
			if (shape.Page == null)
			{
				return false;
			}
			if (!shape.CanDecompose())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Requires a non-empty collection on one page, with every element supporting the requested
		/// flip. A flip value outside the three cases is checked only for the shared page.
		/// </summary>
		public static bool CanFlipElements(SimpleElementCollection elements, ElementFlip flip)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			Page page = elements[0].Page;
			if (page == null)
			{
				return false;
			}
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
				switch (flip)
				{
					case ElementFlip.FlipX:
						if (!element.CanFlipX())
						{
							return false;
						}
						break;
					case ElementFlip.FlipY:
						if (!element.CanFlipY())
						{
							return false;
						}
						break;
					case ElementFlip.FlipXY:
						if (!element.CanFlipXY())
						{
							return false;
						}
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Grouping additionally needs every element in the same container as the first, and each
		/// element must accept being added to a group.
		/// </summary>
		public static bool CanGroupElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			Page page = elements[0].Page;
			if (page == null)
			{
				return false;
			}
			IElementContainer container = elements[0].Container;
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
				if (element.Container != container)
				{
					return false;
				}
				if (!element.CanAddToGroup())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same page rule as the other checks, plus the per-element permission for the axis
		/// requested. CanMoveX is used by the horizontal alignments and CanMoveY by the vertical
		/// ones.
		/// </summary>
		public static bool CanMoveElements(SimpleElementCollection elements, ElementMove move)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			Page page = elements[0].Page;
			if (page == null)
			{
				return false;
			}
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
				switch (move)
				{
					case ElementMove.MoveX:
						if (!element.CanMoveX())
						{
							return false;
						}
						break;
					case ElementMove.MoveY:
						if (!element.CanMoveY())
						{
							return false;
						}
						break;
					case ElementMove.MoveXY:
						if (!element.CanMoveXY())
						{
							return false;
						}
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Each element is tested on its own as a one-element collection. That always shares its
		/// own container, so this reduces to CanBeCombined for every element.
		/// </summary>
		public static bool CanNormalizeElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			foreach (Element element in elements)
			{
				if (!CanCombineElements(new SimpleElementCollection(element)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Only an element whose direct container is a Group, whose page exists, and which allows
		/// removal qualifies.
		/// </summary>
		public static bool CanRemoveElementFromGroup(Element element)
		{
			if (element == null)
			{
				return false;
			}
			if (element.Page == null)
			{
				return false;
			}
			if (!(element.Container is Group))
			{
				return false;
			}
			if (!element.CanRemoveFromGroup())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every element must allow its aspect ratio to change, whichever axis is requested, and
		/// must then allow scaling on that axis.
		/// </summary>
		public static bool CanResizeElements(SimpleElementCollection elements, ElementSize size)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			Page page = elements[0].Page;
			if (page == null)
			{
				return false;
			}
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
				if (!element.CanChangeAspectRatio())
				{
					return false;
				}
				switch (size)
				{
					case ElementSize.SizeX:
						if (!element.CanScaleX())
						{
							return false;
						}
						break;
					case ElementSize.SizeY:
						if (!element.CanScaleY())
						{
							return false;
						}
						break;
					case ElementSize.SizeXY:
						if (!element.CanScaleXY())
						{
							return false;
						}
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Same page rule as the other checks, plus each element's own CanRotate.
		/// </summary>
		public static bool CanRotateElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count < 1)
			{
				return false;
			}
			Page page = elements[0].Page;
			if (page == null)
			{
				return false;
			}
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
				if (!element.CanRotate())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// False for a null group, a group with no page, or a group that refuses to ungroup.
		/// </summary>
		public static bool CanUngroupElement(Group group)
		{
			if (group == null)
			{
				return false;
			}
			if (group.Page == null)
			{
				return false;
			}
			if (!group.CanUngroup())
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds one new Shape from the elements and puts it where they were. It throws when
		/// CanCombineElements fails. On any exception, the end event reports the action as
		/// cancelled and the exception is rethrown.
		/// </summary>
		public static Shape CombineElements(SimpleElementCollection elements)
		{
			if (!CanCombineElements(elements))
			{
				throw new Exception("Cannot combine the elements");
			}
			Page page = elements[0].Page;
			IElementContainer container = elements[0].Container;
			Shape shape = new Shape();
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Combine Elements", "Combine the selected elements in to a combine element");
			bool actionComplete = true;
			try
			{
				PageFunctionality.ClearElementSelections(page);
				// The elements are sorted by z-order before they are combined, so their paint
				// order carries over into the shape.
				elements = PageFunctionality.SortElementsByZOrder(page, elements);
				bool oldAllowFlag = container.AllowEmpty;
				// AllowEmpty is raised so that the original container is not dissolved while its
				// elements leave it. The saved value is put back after the new shape has joined
				// the container.
				container.AllowEmpty = true;
				foreach (Element element in elements)
				{
					// Every element is moved onto the page before Combine is called.
					element.Container = page;
				}
				shape.Combine(elements, true);
				// The shape is added to the page at index 0 and then moved into the original
				// container.
				PageFunctionality.AddElementToPage(page, shape, 0);
				shape.Container = container;
				container.AllowEmpty = oldAllowFlag;
				// Once AllowEmpty is restored, a dissolvable Group left holding only the new shape
				// is dissolved, but not during a bulk update or while collection events are
				// delayed.
				if (container.DissolveWhenEmpty && !container.AllowEmpty && container is Group && container.Elements.Count == 1)
				{
					if (!container.BulkUpdate && !container.Elements.IsCollectionChangedEventDelayed)
					{
						container.Dissolve();
					}
				}
				SimpleElementCollection selectedElements = new SimpleElementCollection(shape);
				PageFunctionality.SelectElements(selectedElements);
			}
			catch
			{
				actionComplete = false;
				throw;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !actionComplete);
			}
			return shape;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="connector"/>, <paramref name="connectionPointOut"/>, or the <paramref name="connectionPointIn"/> parameter is null.</exception>
		/// <exception cref="ArgumentException">The <paramref name="connectionPointOut"/> or the <paramref name="connectionPointIn"/> parameter does not have an owner element.</exception>
		public static bool ConnectElements(IConnector connector, ConnectionPoint connectionPointOut, ConnectionPoint connectionPointIn)
		{
			if (!CanConnectElements(connector, connectionPointOut, connectionPointIn))
			{
				return false;
			}
			Page page = connectionPointIn.Owner.Page;
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Establish connection", "Establish connection between two connection points");
			bool actionComplete = true;
			try
			{
				bool unhookConnector = false;
				Element connectorElement = connector.Element;
				// A connector with no page is moved onto the in point's page. unhookConnector
				// remembers this so a failed connection detaches it again. actionComplete turns
				// false if the assignment did not land the connector on that page.
				if ((connectorElement.Page == null) && (connectionPointIn.Owner.Page != null))
				{
					connectorElement.Container = connectionPointIn.Owner.Page;
					unhookConnector = (connectorElement.Page != null);
					actionComplete = (connectorElement.Page == connectionPointIn.Owner.Page);
				}
				if (actionComplete)
				{
					// The updating flag and the changing event bracket the plug changes. They are
					// paired with the changed event and the flag reset in the finally block, which
					// run whatever the outcome.
					connectorElement.UpdatingConnectedPlugPointsPosition = true;
					connectorElement.RaiseSizePositionChangingEvent();

					PlugPoint plugPointOut = connector.GetPlugPoint(PlugPointType.Start);
					PlugPoint plugPointIn = connector.GetPlugPoint(PlugPointType.End);
					ConnectionPoint curOut = plugPointOut.ConnectedTo;
					ConnectionPoint curIn = plugPointIn.ConnectedTo;
					try
					{
						// A plug is cleared only when it points somewhere other than its target,
						// so an existing correct connection is kept while the other end is
						// re-glued.
						if (curOut != connectionPointOut)
						{
							plugPointOut.ConnectedTo = null;
						}
						if (curIn != connectionPointIn)
						{
							plugPointIn.ConnectedTo = null;
						}
						// The out end is glued first. If it fails, the in end is not attempted.
						if (!connectionPointOut.Owner.Glue(plugPointOut, connectionPointOut))
						{
							actionComplete = false;
						}
						else if (!connectionPointIn.Owner.Glue(plugPointIn, connectionPointIn))
						{
							actionComplete = false;
						}
					}
					catch
					{
						actionComplete = false;
						throw;
					}
					finally
					{
						// After a failure or an exception, both plugs get back the connection
						// points they had before this call.
						if (!actionComplete)
						{
							plugPointOut.ConnectedTo = curOut;
							plugPointIn.ConnectedTo = curIn;
						}

						connectorElement.RaiseSizePositionChangedEvent();
						connectorElement.UpdatingConnectedPlugPointsPosition = false;
					}
				}
				if (!actionComplete)
				{
					if (unhookConnector)
					{
						connectorElement.Container = null;
					}
				}
			}
			catch
			{
				actionComplete = false;
				throw;
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !actionComplete);
			}
			// The return value matches the cancel flag given to the end event: false means the
			// host is told to treat the action as cancelled.
			return actionComplete;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="connector"/>, <paramref name="elementOut"/>, or the <paramref name="elementIn"/> parameter is null.</exception>
		public static bool ConnectElements(IConnector connector, Element elementOut, Element elementIn)
		{
			if (connector == null)
			{
				throw new ArgumentNullException("connector");
			}
			if (elementOut == null)
			{
				throw new ArgumentNullException("elementOut");
			}
			if (elementIn == null)
			{
				throw new ArgumentNullException("elementIn");
			}
			if (elementOut.Page != elementIn.Page)
			{
				throw new NotSupportedException("Connection between the elements that belong to different pages cannot be established");
			}
			Element connectorElement = connector.Element;
			if ((connectorElement.Page != null) && (connectorElement.Page != elementIn.Page))
			{
				throw new NotSupportedException("Connector and elements that are getting connected must reside on the same page");
			}

			PlugPoint plugPointOut = connector.GetPlugPoint(PlugPointType.Start);
			PlugPoint plugPointIn = connector.GetPlugPoint(PlugPointType.End);
			ConnectionPoint connectionPointOut = null;
			ConnectionPoint connectionPointIn = null;
			GetClosestConnectionPoints(elementOut, elementIn, plugPointOut, plugPointIn, out connectionPointOut, out connectionPointIn);

			if (connectionPointOut != null && connectionPointIn != null && ConnectElements(connector, connectionPointOut, connectionPointIn))
			{
				return true;
			}
			return false;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="element"/> parameter is null.</exception>
		public static Shape ConvertToShape(Element element, bool replaceOriginalElement)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			Page page = element.Page;

			IElementContainer originalContainer = element.Container;
			bool oldAllowFlag = originalContainer.AllowEmpty;
			if (replaceOriginalElement)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Convert to shape", "Convert element to shape");
				originalContainer.AllowEmpty = true;
			}

			Shape shape = null;
			bool restoreRecording = false;
			if (page != null && page.Document != null)
			{
				page.Document.RecordingActions = false;
				restoreRecording = true;
			}
			try
			{
				shape = new Shape();
				// The shape is attached to the original container only while Combine runs, and is
				// detached again before recording resumes.
				shape.Container = originalContainer;

				// Store the transforms separately so that the combine operation performed below will not 
				// bake in these transforms into the geometry.
				ITransformOperation[] transforms = new ITransformOperation[element.TransformQueue.Count];
				element.TransformQueue.CopyTo(transforms, 0);
				element.ClearTransforms();

				// Combine runs on the element while its transform queue is empty, and the saved
				// transforms are enqueued back in their original order afterwards.
				shape.Combine(new SimpleElementCollection(element), false);

				// Restore the transform operations on the element.
				foreach (ITransformOperation transform in transforms)
				{
					element.TransformQueue.Enqueue(transform);
				}

				shape.Container = null;
				if (restoreRecording)
				{
					page.Document.RecordingActions = true;
					restoreRecording = false;
				}
				// Internal data is copied after recording resumes, onto a shape that is not in any
				// container yet.
				Element.CopyInternalData(element, shape);

				// For artistic and paragraph text elements, the text is blanked on the shape.
				if (element is ElementArtisticText || element is ElementParagraphText)
				{
					// Undefine all of the text in the combined shape 
					shape.Text = string.Empty;
				}

				if (replaceOriginalElement && page != null)
				{
					// ReplaceElement puts the shape at the element's index. AllowEmpty is restored
					// only after that, so the container cannot dissolve between removal and
					// insertion.
					ReplaceElement(element, shape);
					originalContainer.AllowEmpty = oldAllowFlag;
				}
			}
			catch
			{
				// Setting shape to null makes the end event in the finally block report the action
				// as cancelled before the exception continues.
				shape = null;
				throw;
			}
			finally
			{
				if (restoreRecording)
				{
					page.Document.RecordingActions = true;
					restoreRecording = false;
				}
				if (replaceOriginalElement)
				{
					ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, shape == null);
				}
			}
			return shape;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="elements"/> parameter is null.</exception>
		public static Element ConvertToTemplateInstanceType(SimpleElementCollection elements, bool replaceOriginalElements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}
			if (elements.Count == 0)
			{
				throw new ArgumentException("Specified collection of elements must have at least one item", "elements");
			}

			// This function requires GUI interaction.
			if (!Environment.UserInteractive)
			{
				return null;
			}

			IDiagramHost application = elements[0].Application;
			if (application == null)
			{
				return null;
			}
			LibraryDatabase libraryDatabase = application.LibraryDatabase;
			if (libraryDatabase == null)
			{
				return null;
			}

			Page page = elements[0].Page;
			IElementContainer container = null;
			Rectangle2D rectangle = Rectangle2D.Empty;
			// Every element must share the first element's page. The loop also unions the world
			// bounds of all elements to get the paste position.
			foreach (Element element in elements)
			{
				if (page != element.Page)
				{
					throw new Exception("All source elements must be on the same page");
				}

				rectangle.Union(CoordinateConverter.ContainerToWorld(element, element.Bounds).Bounds);
				// The target container is the single container all elements share, or the page
				// once two differ. Example: A and B in G1 give G1, while A in G1 and B in G2 give
				// the page. After switching to the page, later elements no longer change it.
				if (page != container)
				{
					if (container == null)
					{
						container = element.Container;
					}
					else if (container != element.Container)
					{
						container = page;
					}
				}
			}

			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Convert to new type", "Convert element selection to template instance type");
			Element newElement = null;
			try
			{
				// The elements are copied into a clipping and wrapped in a disposable Template.
				// The template is disposed when the block ends, whatever the result.
				ElementClipping doc = new ElementClipping();
				doc.CopyElements(elements);
				using (Template template = new Template(doc))
				{
					TemplateInstanceTypeEditor typeEditor = new TemplateInstanceTypeEditor(libraryDatabase, template, true);
					if (typeEditor.ShowDialog() == DialogResult.OK)
					{
						TemplateInstanceType instanceType = typeEditor.SelectedInstanceType;
						if (instanceType != null)
						{
							template.InstanceType = new TemplateInstanceTypeDescriptor(instanceType.Owner.AssemblyName, instanceType.InstanceType, instanceType.TypeName);
						}

						bool restoreRecording = false;
						if (page != null && page.Document != null)
						{
							page.Document.RecordingActions = false;
							restoreRecording = true;
						}
						try
						{
							// Pasting is centred on the union rectangle, and only the first pasted
							// element is kept as the result. It is detached from the page before
							// recording resumes, so only the replacement is recorded.
							ArrayList result = template.PasteToPage(page, rectangle.Center);
							if (result != null)
							{
								newElement = result[0] as Element;
								newElement.Container = null;
								if (restoreRecording)
								{
									page.Document.RecordingActions = true;
									restoreRecording = false;
								}

								// A single source is replaced in place at its own index. Several
								// sources are merged into the computed container at the lowest
								// index among those that sat there.
								if (replaceOriginalElements && elements.Count == 1)
								{
									ReplaceElement(elements[0], newElement);
								}
								else if (replaceOriginalElements)
								{
									ReplaceElements(elements, newElement, container);
								}
							}
						}
						catch (Exception ex)
						{
							// Errors while pasting or replacing are shown in a message box when
							// interactive and then swallowed. newElement becomes null, so the end
							// event reports the action as cancelled. Cancelling the dialog also
							// leaves null.
							if (Environment.UserInteractive)
							{
								MessageBox.Show("Unable to convert to new type:\n" + ex.Message, "DorneNor Diagram.NET", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							newElement = null;
						}
						finally
						{
							if (restoreRecording)
							{
								page.Document.RecordingActions = true;
							}
						}
					}
				}
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, newElement == null);
			}
			return newElement;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="elements"/> or <paramref name="instanceTypeDescriptor"/> parameter is null.</exception>
		public static Element ConvertToTemplateInstanceType(SimpleElementCollection elements, TemplateInstanceTypeDescriptor instanceTypeDescriptor, bool replaceOriginalElements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}
			if (elements.Count == 0)
			{
				throw new ArgumentException("Specified collection of elements must have at least one item", "elements");
			}
			if (instanceTypeDescriptor == null)
			{
				throw new ArgumentNullException("instanceTypeDescriptor");
			}
			Page page = elements[0].Page;
			IElementContainer container = null;
			Rectangle2D rectangle = Rectangle2D.Empty;
			foreach (Element element in elements)
			{
				if (page != element.Page)
				{
					throw new Exception("All source elements must be on the same page");
				}

				rectangle.Union(CoordinateConverter.ContainerToWorld(element, element.Bounds).Bounds);
				if (page != container)
				{
					if (container == null)
					{
						container = element.Container;
					}
					else if (container != element.Container)
					{
						container = page;
					}
				}
			}

			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Convert to new type", "Convert element selection to template instance type");
			Element newElement = null;
			try
			{
				ElementClipping doc = new ElementClipping();
				doc.CopyElements(elements);
				using (Template template = new Template(doc))
				{
					template.InstanceType = instanceTypeDescriptor;

					bool restoreRecording = false;
					if (page != null && page.Document != null)
					{
						page.Document.RecordingActions = false;
						restoreRecording = true;
					}
					try
					{
						ArrayList result = template.PasteToPage(page, rectangle.Center);
						if (result != null)
						{
							newElement = result[0] as Element;
							newElement.Container = null;
							if (restoreRecording)
							{
								page.Document.RecordingActions = true;
								restoreRecording = false;
							}

							if (replaceOriginalElements && elements.Count == 1)
							{
								ReplaceElement(elements[0], newElement);
							}
							else if (replaceOriginalElements)
							{
								ReplaceElements(elements, newElement, container);
							}
						}
					}
					catch (Exception ex)
					{
						if (Environment.UserInteractive)
						{
							MessageBox.Show("Unable to convert to new type:\n" + ex.Message, "DorneNor", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						newElement = null;
					}
					finally
					{
						if (restoreRecording)
						{
							page.Document.RecordingActions = true;
						}
					}
				}
			}
			finally
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, newElement == null);
			}
			return newElement;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="elements"/> or <paramref name="templateInstanceType"/> parameter is null.</exception>
		public static Element ConvertToTemplateInstanceType(SimpleElementCollection elements, Type templateInstanceType, bool replaceOriginalElements)
		{
			if (templateInstanceType == null)
			{
				throw new ArgumentNullException("templateInstanceType");
			}
			// The descriptor is made from the type's assembly simple name, full type name and
			// short type name.
			TemplateInstanceTypeDescriptor descriptor = new TemplateInstanceTypeDescriptor(templateInstanceType.Assembly.GetName().Name, templateInstanceType.FullName, templateInstanceType.Name);
			return ConvertToTemplateInstanceType(elements, descriptor, replaceOriginalElements);
		}

		/// <summary>
		/// Throws when CanDecomposeElement fails. Decompose(true) runs inside an update on the
		/// shape's container. The resulting elements are selected only when decomposition did not
		/// throw, and the end event is told whether it did.
		/// </summary>
		public static SimpleElementCollection DecomposeElement(Shape shape)
		{
			if (!CanDecomposeElement(shape))
			{
				throw new Exception("Cannot decompose shape");
			}
			Page page = shape.Page;
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Decompose Element", "Decompose the selected element into primitive elements");
			SimpleElementCollection elements = null;
			IElementContainer container = shape.Container;
			container.BeginUpdate(true, false, true);
			bool actionComplete = true;
			try
			{
				PageFunctionality.ClearElementSelections(page);
				elements = shape.Decompose(true);
			}
			catch
			{
				actionComplete = false;
				throw;
			}
			finally
			{
				container.EndUpdate(true, false, true);
				if (actionComplete)
				{
					PageFunctionality.SelectElements(elements);
				}
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !actionComplete);
			}
			return elements;
		}

		/// <summary>
		/// Does nothing for an empty collection and throws when the first element has no page.
		/// Rendering holds the page's SyncObject lock, so it cannot interleave with other code
		/// holding that lock.
		/// </summary>
		public static void DrawElements(IRenderEngine engine, SimpleElementCollection elements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}
			if (elements.Count == 0)
				return;

			Page page = elements[0].Page;
			if (page == null)
			{
				throw new Exception("DrawElements method cannot be called on elements that are not on a diagramming page.");
			}
            IRenderGraphics graphics;
            int index;
            Element element;

            lock (page.SyncObject)
            {
				graphics = engine.Graphics;
				if (FilterElementRendering != null)
				{
					FilterElementRendering(engine, page, elements);
				}
				// Elements are drawn from the last index to the first. Index 0 is therefore
				// painted last and ends up on top, which matches BringElementsToFront moving
				// elements to index 0.
				for (index = elements.Count - 1; index >= 0; index--)
				{
					element = elements[index];
					// Outside selection rendering, an element that needs a shadow is drawn twice
					// while the graphics have a non-empty shadow offset: once with RenderShadow
					// on, then normally on top.
					if (!engine.RenderSelectionAttributes)
					{
						if (!graphics.ShadowOffset.IsEmpty && element.NeedRenderShadow)
						{
							graphics.RenderShadow = true;
							element.Render(engine);

							graphics.RenderShadow = false;
							element.Render(engine);
							continue;
						}
					}
					element.Render(engine);
				}
			}
		}

		/// <summary>
		/// Throws when CanFlipElements fails, and otherwise flips each element on its own within
		/// one atomic action. Titles are pluralised by count; for example, two elements with FlipX
		/// give "Flip Elements Horizontally".
		/// </summary>
		public static void FlipElements(SimpleElementCollection elements, ElementFlip flip)
		{
			if (!CanFlipElements(elements, flip))
			{
				throw new Exception("Cannot flip the elements");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				string actionTitle = " Unknown";
				switch (flip)
				{
					case ElementFlip.FlipX:
						actionTitle = " Horizontally";
						break;
					case ElementFlip.FlipY:
						actionTitle = " Vertically";
						break;
					case ElementFlip.FlipXY:
						actionTitle = " Both";
						break;
				}
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Flip Element" + (elements.Count > 1 ? "s" : "") + actionTitle, "Flip the element" + (elements.Count > 1 ? "s" : "") + actionTitle.ToLower() + " on the page");
			}
			foreach (Element element in elements)
			{
				switch (flip)
				{
					case ElementFlip.FlipX:
						element.FlipX();
						break;
					case ElementFlip.FlipY:
						element.FlipY();
						break;
					case ElementFlip.FlipXY:
						element.FlipXY();
						break;
				}
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		/// <overloads>
		/// This method has multiple overloaded implementations.
		/// </overloads>
		/// <summary>
		/// Gets the closest connection point for the specified element that matches the <paramref name="connectionPointType"/> and <paramref name="positionType"/> within close 
		/// proximity to the <paramref name="element"/>'s pin point.
		/// </summary>
		/// <param name="element">
		/// The element that is the source of the connection point.
		/// </param>
		/// <param name="connectionPointType">
		/// The target connection point type.
		/// </param>
		/// <param name="positionType">
		/// The target connection point position type.
		/// </param>
		/// <returns>
		/// An <see cref="ConnectionPoint"/> that represents the found closest connection point, or <b>null</b> 
		/// if none of the points could be found that were connectable.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="element"/> parameter is null.</exception>
		public static ConnectionPoint GetClosestConnectionPoint(Element element, ConnectionPointType connectionPointType, ElementPointPositionType positionType)
		{
			return GetClosestConnectionPoint(element, connectionPointType, positionType, null);
		}

		/// <overloads>
		/// This method has multiple overloaded implementations.
		/// </overloads>
		/// <summary>
		/// Gets the closest connection point for the specified element that matches the <paramref name="connectionPointType"/> and is in close proximity to the <see cref="Point2D"/> location.
		/// </summary>
		/// <param name="element">
		/// The element that is the source of the connection point.
		/// </param>
		/// <param name="connectionPointType">
		/// The target connection point type.
		/// </param>
		/// <param name="location">
		/// The location that the connection point should be near.
		/// </param>
		/// <returns>
		/// An <see cref="ConnectionPoint"/> that represents the found closest connection point, or <b>null</b> 
		/// if none of the points could be found that were connectable.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="element"/> parameter is null.</exception>
		public static ConnectionPoint GetClosestConnectionPoint(Element element, ConnectionPointType connectionPointType, Point2D location)
		{
			return GetClosestConnectionPoint(element, connectionPointType, location, null);
		}

		/// <overloads>
		/// This method has multiple overloaded implementations.
		/// </overloads>
		/// <summary>
		/// Gets the closest connection point for the specified element that matches the <paramref name="connectionPointType"/> and is in close proximity to the <see cref="ElementPoint"/> location.
		/// </summary>
		/// <param name="element">
		/// The element that is the source of the connection point.
		/// </param>
		/// <param name="connectionPointType">
		/// The target connection point type.
		/// </param>
		/// <param name="plugPoint">
		/// The <see cref="PlugPoint"/> which should be taken into account when seeking a connectable connection point.
		/// </param>
		/// <param name="positionType">
		/// The target connection point position type.
		/// </param>
		/// <returns>
		/// An <see cref="ConnectionPoint"/> that represents the found closest connection point, or <b>null</b> 
		/// if none of the points could be found that were connectable.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="element"/> parameter is null.</exception>
		public static ConnectionPoint GetClosestConnectionPoint(Element element, ConnectionPointType connectionPointType, ElementPointPositionType positionType, PlugPoint plugPoint)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// The target location is derived from the element and the requested position type, and
			// the search is then delegated to the location overload.
			Point2D location = ElementPoint.CalculateLocationBasedOnPosition(element, positionType);
			return GetClosestConnectionPoint(element, connectionPointType, location, plugPoint);
		}

		/// <overloads>
		/// This method has multiple overloaded implementations.
		/// </overloads>
		/// <summary>
		/// Gets the closest connection point for the specified element that matches the <paramref name="connectionPointType"/> and is in close proximity to the <see cref="ElementPoint"/> location.
		/// </summary>
		/// <param name="element">
		/// The element that is the source of the connection point.
		/// </param>
		/// <param name="connectionPointType">
		/// The target connection point type.
		/// </param>
		/// <param name="plugPoint">
		/// The <see cref="PlugPoint"/> which should be taken into account when seeking a connectable connection point.
		/// </param>
		/// <param name="location">
		/// The location that the connection point should be near.
		/// </param>
		/// <returns>
		/// An <see cref="ConnectionPoint"/> that represents the found closest connection point, or <b>null</b> 
		/// if none of the points could be found that were connectable.
		/// </returns>
		/// <exception cref="ArgumentNullException">The <paramref name="element"/> parameter is null.</exception>
		public static ConnectionPoint GetClosestConnectionPoint(Element element, ConnectionPointType connectionPointType, Point2D location, PlugPoint plugPoint)
		{
			// A linear scan over the element's connection points that skips dynamic points. A
			// point qualifies if its type shares any bit with the requested type, which is looser
			// than the full-flag test in GetClosestConnectionPoints. Distance is a straight line
			// from location to the point's location, and on a tie the earlier point wins. Returns
			// null when nothing qualifies.
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			MeasurementUnit distance = MeasurementUnit.MaxValue;
			ConnectionPoint connectionPoint = null;
			foreach (ConnectionPoint testPoint in element.ConnectionPoints)
			{
				if (!(testPoint is DynamicConnectionPoint) && ((testPoint.Type & connectionPointType) != 0))
				{
					// Exactly one glue test applies: without a plug point the element's plain
					// CanGlue(point) is used, and with a plug point CanGlue(plug, point) is used.
					if (plugPoint != null || element.CanGlue(testPoint))
					{
						if (plugPoint == null || element.CanGlue(plugPoint, testPoint))
						{
							MeasurementUnit testDistance = new Line(location, testPoint.Location).Length;
							if (connectionPoint == null || testDistance < distance)
							{
								connectionPoint = testPoint;
								distance = testDistance;
							}
						}
					}
				}
			}
			return connectionPoint;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="elementOut"/> or <paramref name="elementIn"/> parameter is null.</exception>
		public static void GetClosestConnectionPoints(Element elementOut, Element elementIn, out ConnectionPoint connectionPointOut, out ConnectionPoint connectionPointIn)
		{
			GetClosestConnectionPoints(elementOut, elementIn, null, null, out connectionPointOut, out connectionPointIn);
		}

		/// <exception cref="ArgumentNullException">The <paramref name="elementOut"/> or <paramref name="elementIn"/> parameter is null.</exception>
		/// <exception cref="NotSupportedException">The <paramref name="elementOut"/> and <paramref name="elementIn"/> parameter indicate elements that have existing pages, but are not on the same page.</exception>
		public static void GetClosestConnectionPoints(Element elementOut, Element elementIn, PlugPoint plugPointOut, PlugPoint plugPointIn, out ConnectionPoint connectionPointOut, out ConnectionPoint connectionPointIn)
		{
			if (elementOut == null)
			{
				throw new ArgumentNullException("elementOut");
			}
			if (elementIn == null)
			{
				throw new ArgumentNullException("elementIn");
			}
			if (elementOut.Page != elementIn.Page)
			{
				throw new NotSupportedException("Connection between the elements that belong to different pages cannot be established");
			}
			connectionPointOut = null;
			connectionPointIn = null;

			ArrayList outList = new ArrayList();
			foreach (ConnectionPoint conPoint in elementOut.ConnectionPoints)
			{
				if (!(conPoint is DynamicConnectionPoint) && ((conPoint.Type & ConnectionPointType.Output) == ConnectionPointType.Output))
				{
					if (plugPointOut != null || elementOut.CanGlue(conPoint))
					{
						if (plugPointOut == null || elementOut.CanGlue(plugPointOut, conPoint))
						{
							outList.Add(conPoint);
						}
					}
				}
			}

			if (outList.Count > 0)
			{
				ArrayList inList = new ArrayList();
				foreach (ConnectionPoint conPoint in elementIn.ConnectionPoints)
				{
					if (!(conPoint is DynamicConnectionPoint) && ((conPoint.Type & ConnectionPointType.Input) == ConnectionPointType.Input))
					{
						if (plugPointIn != null || elementIn.CanGlue(conPoint))
						{
							if (plugPointIn == null || elementIn.CanGlue(plugPointIn, conPoint))
							{
								inList.Add(conPoint);
							}
						}
					}
				}

				if (inList.Count > 0)
				{
					MeasurementUnit distance = MeasurementUnit.Empty;
					for (int index = 0; index < outList.Count; index++)
					{
						ConnectionPoint curOut = outList[index] as ConnectionPoint;
						Point2D outPoint = CoordinateConverter.ContainerToPage(elementOut, curOut.Location);
						for (int index2 = 0; index2 < inList.Count; index2++)
						{
							ConnectionPoint curIn = inList[index2] as ConnectionPoint;

							Point2D inPoint = CoordinateConverter.ContainerToPage(elementIn, curIn.Location);

							MeasurementUnit curDistance = new Line(outPoint, inPoint).Length;
							// Because && binds tighter than ||, a pair is a candidate when nothing
							// has been chosen yet, or when it is strictly closer and its distance
							// is not IsEmpty. Example: connectable pairs at distances 30, 12 and
							// 12 select the 12 found first. A candidate that fails the connect
							// check is skipped without changing the current best.
							if (connectionPointOut == null && connectionPointIn == null || (distance.IsEmpty || distance > curDistance) && !curDistance.IsEmpty)
							{
								bool canConnect = false;
								// When both plugs are given, the plug-aware check is used, and
								// otherwise the plain point check.
								if (plugPointOut != null && plugPointIn != null)
								{
									canConnect = CanConnectElements(curOut, plugPointOut, curIn, plugPointIn);
								}
								else
								{
									canConnect = CanConnectElements(curOut, curIn);
								}

								if (canConnect)
								{
									distance = curDistance;
									connectionPointOut = curOut;
									connectionPointIn = curIn;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each plug connected at the point must belong to a RoutingConnector, because the cast
		/// throws for any other owner. A connector is added once for every other plug of it that
		/// lands on endElement, so the same connector can appear more than once.
		/// </summary>
		public static SimpleElementCollection GetConnectorsBetweenTwoElements(ConnectionPoint connectionPoint, Element endElement)
		{
			SimpleElementCollection elements = new SimpleElementCollection();
			foreach (PlugPoint plugPoint in connectionPoint.Connections)
			{
				RoutingConnector connector = (RoutingConnector)plugPoint.Owner;
				foreach (PlugPoint otherPlugPoint in connector.PlugPoints)
				{
					if (otherPlugPoint != plugPoint && otherPlugPoint.ConnectedTo != null && otherPlugPoint.ConnectedTo.Owner == endElement)
					{
						elements.Add(connector);
					}
				}
			}
			return elements;
		}

		/// <summary>
		/// Gathers results over all of startElement's connection points without removing
		/// duplicates. Only connectors attached at startElement's side are found.
		/// </summary>
		public static SimpleElementCollection GetConnectorsBetweenTwoElements(Element startElement, Element endElement)
		{
			SimpleElementCollection elements = new SimpleElementCollection();
			foreach (ConnectionPoint connectionPoint in startElement.ConnectionPoints)
			{
				foreach (Element element in GetConnectorsBetweenTwoElements(connectionPoint, endElement))
				{
					elements.Add(element);
				}
			}
			return elements;
		}

		/// <exception cref="ArgumentNullException">The <paramref name="element"/> parameter is null.</exception>
		public static IGeometryPrimitive[] GetElementGeometry(Element element, bool includeElementText)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			IGeometryPrimitive[] geometryPrimitives = element.GetGeometry(includeElementText);
			for (int geometryIndex = 0; geometryIndex < geometryPrimitives.Length; geometryIndex++)
			{
				IGeometryPrimitive geometryPrimitive = geometryPrimitives[geometryIndex];
				IGeometryPrimitive transformedGeometry = element.GetTransformedGeometryPrimitive(geometryPrimitive);
				IGeometryPrimitive pageGeometry = CoordinateConverter.ContainerToPage(element, transformedGeometry);
				geometryPrimitives[geometryIndex] = pageGeometry;
				if (transformedGeometry is IDisposable && transformedGeometry != pageGeometry && transformedGeometry != geometryPrimitive)
				{
					(transformedGeometry as IDisposable).Dispose();
				}
			}
			return geometryPrimitives;
		}

		/// <summary>
		/// Throws when CanGroupElements fails. The group is created over the union of the elements'
		/// world bounds and inserted at the z position of the front-most element, and the elements
		/// are then moved in while keeping their order. The new group is selected only if every
		/// element was selected before.
		/// </summary>
		public static Group GroupElements(SimpleElementCollection elements)
		{
			if (!CanGroupElements(elements))
			{
				throw new Exception("Elements cannot be grouped");
			}
			bool selectGroup = true;
			foreach (Element element in elements)
			{
				selectGroup &= element.Selected;
			}
			Page page = elements[0].Page;
			IElementContainer curContainer = elements[0].Container;
			foreach (Element element in elements)
			{
				// Once the container becomes a Page, the check stops; any mismatch in container
				// falls back to the page.
				if (!(curContainer is Page) && curContainer != element.Container)
				{
					curContainer = page;
					break;
				}
			}

			Rectangle2D rectangle = Rectangle2D.Empty;
			foreach (Element element in elements)
			{
				IGeometryPrimitive geometryPrimitive = CoordinateConverter.ContainerToWorld(element, element.Bounds);
				rectangle.Union(geometryPrimitive.Bounds);
			}
			Group newGroup = new Group(rectangle);
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Group Elements", "Group the elements in to a group element");
			page.BeginUpdate(false, false, false);
			PageFunctionality.ClearElementSelections(page);
			page.EndUpdate(false, false, false);
			SimpleElementCollection sortedElements = PageFunctionality.SortElementsByZOrder(page, elements);
			// This is necessary so that the z-order can be set properly.
			int zindex = sortedElements[0].GetZOrder(curContainer);

			// The bounds were computed in world space, so for a nested container the group's
			// location is converted into that container's space. BypassMoveCheck is set for that
			// assignment only and cleared in the finally block.
			if (curContainer != page)
			{
				newGroup.BypassMoveCheck = true;
				try
				{
					newGroup.Location = curContainer.WorldToContainer(newGroup.Location);
				}
				finally
				{
					newGroup.BypassMoveCheck = false;
				}
			}
			AddElementToContainer(curContainer, newGroup, zindex);
			// The group takes the container's routing and layout style names. When the container
			// has no engine, the group's engine is set to null instead.
			if (curContainer.RoutingEngine != null)
			{
				newGroup.RoutingStyle = curContainer.RoutingEngine.Name;
			}
			else
			{
				newGroup.RoutingEngine = null;
			}
			if (curContainer.LayoutEngine != null)
			{
				newGroup.LayoutStyle = curContainer.LayoutEngine.Name;
			}
			else
			{
				newGroup.LayoutEngine = null;
			}
			// Three update scopes are opened, and they are closed in exactly the reverse order
			// after the elements are moved in. Changes to this sequence must keep the pairs
			// matched.
			curContainer.BeginUpdate(true, false, false);
			newGroup.BeginUpdate(true, false, true);
			curContainer.BeginUpdate(false, false, true);
			foreach (Element element in sortedElements)
			{
				// Elements are appended in sorted order, so their relative z-order inside the
				// group matches what they had in the container.
				AddElementToContainer(newGroup, element);
			}
			curContainer.EndUpdate(false, false, true);
			newGroup.EndUpdate(true, false, true);
			curContainer.EndUpdate(true, false, false);
			SimpleElementCollection selectedElements = new SimpleElementCollection(newGroup);
			if (selectGroup)
			{
				PageFunctionality.SelectElements(selectedElements);
			}
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			return newGroup;
		}

		/// <summary>
		/// An empty collection does nothing, and a null one throws. The move runs inside internal
		/// action events. The BulkMoveAction is handed to the end event together with a cancel flag
		/// that is true when ExecuteMove threw, so the host can keep it for undo.
		/// </summary>
		public static void MoveElements(SimpleElementCollection elements, Size2D offset, bool bypassMoveCheck)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}
			if (elements.Count > 0)
			{
				Guid diagramHostId = elements[0].DiagramHostInstanceId;
				BulkMoveAction bulkMoveAction = new BulkMoveAction(elements, offset, bypassMoveCheck);
				ActionUtility.RaiseStartInternalActionEvent(diagramHostId);
				bool actionSucceeded = false;
				try
				{
					BulkMoveAction.ExecuteMove(elements, offset, bypassMoveCheck);
					actionSucceeded = true;
				}
				finally
				{
					ActionUtility.RaiseEndInternalActionEvent(diagramHostId, !actionSucceeded, bulkMoveAction);
				}
			}
		}

		/// <summary>
		/// Moves the elements, in the given order, into consecutive positions starting at index.
		/// After each move, index becomes the position right after the element just placed.
		/// Example: [A, B, C, D] with elements C, D and index 0 gives C at 0, then D at 1, so [C,
		/// D, A, B]. All elements are assumed to share the first element's container.
		/// </summary>
		private static void MoveElementsToContiguousBlock(SimpleElementCollection elements, ref int index)
		{
			if (elements.Count == 0)
				return;
			IElementContainer container = elements[0].Container;
			if (elements.Count > 1)
			{
				container.Elements.DelayCollectionChangedEvent(true, true);
			}
			foreach (Element element in elements)
			{
				container.Elements.Move(element, index);
				index = container.Elements.IndexOf(element) + 1;
			}
			if (elements.Count > 1)
			{
				container.Elements.DelayCollectionChangedEvent(false, true);
			}
		}

		/// <summary>
		/// Each element is combined on its own into a shape, which is then decomposed again. Every
		/// resulting element is collected in order. The nested Combine and Decompose calls raise
		/// their own atomic events inside this outer action, and the using block disposes each
		/// temporary shape after its decomposition.
		/// </summary>
		public static SimpleElementCollection NormalizeElements(SimpleElementCollection elements)
		{
			if (!CanNormalizeElements(elements))
			{
				throw new Exception("Cannot normalize the elements");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Normalize Elements", "Normalize the selected elements by applying all transform operations to the internal geometry");
			}
			SimpleElementCollection normalizedElements = new SimpleElementCollection();
			foreach (Element element in elements)
			{
				using (Shape shape = CombineElements(new SimpleElementCollection(element)))
				{
					foreach (Element resultingElement in DecomposeElement(shape))
					{
						normalizedElements.Add(resultingElement);
					}
				}
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
			return normalizedElements;
		}

		/// <summary>
		/// Maps each container to its elements, keeping their input order. Every element needs a
		/// non-null container, because a Hashtable does not accept a null key.
		/// </summary>
		private static Hashtable OrganizeByContainers(SimpleElementCollection elements)
		{
			Hashtable hashTable = new Hashtable();
			foreach (Element element in elements)
			{
				IElementContainer container = element.Container;
				SimpleElementCollection containerElements = null;
				if (hashTable.Contains(container))
				{
					containerElements = hashTable[container] as SimpleElementCollection;
					containerElements.Add(element);
				}
				else
				{
					containerElements = new SimpleElementCollection(element);
					hashTable[container] = containerElements;
				}
			}
			return hashTable;
		}

		/// <summary>
		/// Throws when CanRemoveElementFromGroup fails. A dissolvable group that has two or fewer
		/// elements is dissolved as a whole rather than having one element taken out.
		/// </summary>
		public static void RemoveElementFromGroup(Element element)
		{
			if (!CanRemoveElementFromGroup(element))
			{
				throw new Exception("Element cannot be removed from the group");
			}
			Group oldGroup = element.Container as Group;
			Guid hostInstanceId = oldGroup.DiagramHostInstanceId;
			ActionUtility.RaiseStartAtomicActionEvent(hostInstanceId, "Remove Element from Group", "Remove the element from the group element");
			PageFunctionality.ClearElementSelections(element.Page);
			SimpleElementCollection selectedElements = new SimpleElementCollection(element);
			if (oldGroup.DissolveWhenEmpty && !oldGroup.AllowEmpty && !oldGroup.BulkUpdate && oldGroup.Elements.Count <= 2)
			{
				oldGroup.Dissolve();
			}
			else if (oldGroup.Container != null)
			{
				// Otherwise the element is inserted into the group's own container at the group's
				// current index. This places it just in front of the group and pushes the group
				// back one position.
				int index = oldGroup.Container.Elements.IndexOf(oldGroup);
				AddElementToContainer(oldGroup.Container, element, index);
			}
			else
			{
				// A group that has no container of its own sends the element straight to the page.
				element.Container = element.Page;
			}
			PageFunctionality.SelectElements(selectedElements);
			ActionUtility.RaiseEndAtomicActionEvent(hostInstanceId, false);
		}

        /// <summary>
        /// Puts newElement in oldElement's place. It takes the old element's index and selection
        /// and, when both are connectors, reattaches the new start and end plugs to whatever the
        /// old plugs were connected to. The name is copied last.
        /// </summary>
        internal static void ReplaceElement(Element oldElement, Element newElement)
        {
			IElementContainer container = oldElement.Container;

			ConnectionPoint oldCPOut = null, oldCPIn = null;
			if (oldElement is IConnector && newElement is IConnector)
			{
				oldCPOut = (oldElement as IConnector).GetPlugPoint(PlugPointType.Start).ConnectedTo;
				oldCPIn = (oldElement as IConnector).GetPlugPoint(PlugPointType.End).ConnectedTo;
			}

			// Preserve the state of each element prior to removing one element and inserting the other so that 
			// the operation does not cause unwanted side-effects.
            ElementSavedState oldSavedState = ElementSavedState.SaveElementState(oldElement);
			newElement.Selected = false;
			// The new element is inserted at the old element's index before the old one is
			// detached. The old element is pushed back one position and then removed, which leaves
			// the new element at the old index.
			AddElementToContainer(container, newElement, oldSavedState.ElementIndex);
			oldElement.Container = null;

			if (oldElement is IConnector && newElement is IConnector)
			{
				if (oldCPOut != null)
				{
					oldCPOut.Connections.Add((newElement as IConnector).GetPlugPoint(PlugPointType.Start));
				}
				if (oldCPIn != null)
				{
					oldCPIn.Connections.Add((newElement as IConnector).GetPlugPoint(PlugPointType.End));
				}
			}

			// Selection is restored only when the insertion actually placed the new element in a
			// container.
			if (newElement.Container != null)
			{
				newElement.Selected = oldSavedState.Selected;
			}
			newElement.Name = oldElement.Name;
        }

        /// <summary>
        /// Inserts the new elements at consecutive indices starting at the old element's index,
        /// keeping their order, and detaches the old element last. Example: old element at 3 with
        /// [X, Y] gives X at 3 and Y at 4, the old element moves to 5 and is then removed.
        /// </summary>
        internal static void ReplaceElement(Element oldElement, SimpleElementCollection newElements)
        {

            IElementContainer container = oldElement.Container;

            /*
             * Preserve the state of each element prior to removing one element and inserting the other so that 
             * the operation does not cause unwanted side-effects.
             */
            ElementSavedState oldSavedState = ElementSavedState.SaveElementState(oldElement);


            int index = 0;
            foreach (Element newElement in newElements)
            {
                newElement.Selected = false;
                AddElementToContainer(container, newElement, oldSavedState.ElementIndex + index);
                index++;
                if (newElement.Container != null)
                {
                    newElement.Selected = oldSavedState.Selected;
                }
            }
            oldElement.Container = null;
        }

        /// <summary>
        /// Merges several elements into one new element. Its index is the lowest saved index among
        /// the sources that sit in the target container, or the end of the list when none do. It is
        /// selected if any of those sources was selected. Notifications are delayed until the
        /// insert and all removals are done.
        /// </summary>
        internal static void ReplaceElements(SimpleElementCollection elements, Element newElement, IElementContainer newElementContainer)
        {
            if (elements.Count == 0)
            {
                throw new Exception("Empty elements collection during merge replacement");
            }
            Page page = elements[0].Page;
            int index = newElementContainer.Elements.Count;
            bool selected = false;
            foreach (Element element in elements)
            {
                if (page != element.Page)
                {
                    throw new Exception("All source elements must be on the same page");
                }
                if (newElementContainer == element.Container)
                {
                    ElementSavedState oldSavedState = ElementSavedState.SaveElementState(element);
                    if (oldSavedState.ElementIndex < index)
                    {
                        index = oldSavedState.ElementIndex;
                    }
                    selected |= oldSavedState.Selected;
                }
            }

            newElementContainer.Elements.DelayCollectionChangedEvent(true, true);
            try
            {
                newElement.Selected = false;
                AddElementToContainer(newElementContainer, newElement, index);
                if (newElement.Container != null)
                {
                    newElement.Selected = selected;
                }
                foreach (Element element in elements)
                {
                    element.Container = null;
                }
            }
            finally
            {
                newElementContainer.Elements.DelayCollectionChangedEvent(false, true);
            }
        }

        /// <summary>
        /// Two-element version of the merge. When both sources are in the target container, it uses
        /// the smaller index and combines their selection. When only one is, it uses that one's
        /// state, and otherwise the new element is appended unselected.
        /// </summary>
        internal static void ReplaceElements(Element element1, Element element2, Element newElement, IElementContainer newElementContainer)
        {
            if (element1.Page != element2.Page)
            {
                throw new Exception("Both source elements must be on the same page");
            }
            int index = newElementContainer.Elements.Count;
            bool selected = false;
            ElementSavedState savedState1 = ElementSavedState.SaveElementState(element1);
            ElementSavedState savedState2 = ElementSavedState.SaveElementState(element2);
            if (newElementContainer == element1.Container && newElementContainer == element2.Container)
            {
                index = savedState1.ElementIndex < savedState2.ElementIndex ? savedState1.ElementIndex : savedState2.ElementIndex;
                selected = savedState1.Selected | savedState2.Selected;
            }
            else if (newElementContainer == element1.Container)
            {
                index = savedState1.ElementIndex;
                selected = savedState1.Selected;
            }
            else if (newElementContainer == element2.Container)
            {
                index = savedState2.ElementIndex;
                selected = savedState2.Selected;
            }
            newElementContainer.Elements.DelayCollectionChangedEvent(true, true);
            try
            {
                newElement.Selected = false;
                AddElementToContainer(newElementContainer, newElement, index);
                if (newElement.Container != null)
                {
                    newElement.Selected = selected;
                }
                element1.Container = null;
                element2.Container = null;
            }
            finally
            {
                newElementContainer.Elements.DelayCollectionChangedEvent(false, true);
            }
        }

        /// <exception cref="ArgumentNullException">The <paramref name="activeElement"/> parameter is null.</exception>
        public static void ResizeElements(Element activeElement, SimpleElementCollection elements, ElementSize size)
		{
			if (activeElement == null)
			{
				throw new ArgumentNullException("activeElement");
			}
			if (!CanResizeElements(elements, size))
			{
				throw new Exception("Cannot resize the elements");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				string actionTitle = " Unknown";
				switch (size)
				{
					case ElementSize.SizeX:
						actionTitle = " Horizontally";
						break;
					case ElementSize.SizeY:
						actionTitle = " Vertically";
						break;
					case ElementSize.SizeXY:
						actionTitle = " Diagonally";
						break;
				}
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Resize Elements" + actionTitle, "Resize the elements" + actionTitle.ToLower() + " on the page");
			}
			// Keep track of the element containers that require an end update so that
			// bulk move operations are possible.
			Hashtable endUpdateHash = new Hashtable();
			if (page != null)
			{
				page.BeginUpdate(true, false, true);
			}
			foreach (Element element in elements)
			{
				IElementContainer container = element.Container;
				if (container != page && !endUpdateHash.Contains(container))
				{
					container.BeginUpdate(true, false, true);
					endUpdateHash[container] = container;
				}
			}
			foreach (Element element in elements)
			{
				switch (size)
				{
					case ElementSize.SizeX:
						element.Width = activeElement.Width;
						break;
					case ElementSize.SizeY:
						element.Height = activeElement.Height;
						break;
					case ElementSize.SizeXY:
						element.Size = activeElement.Size;
						break;
				}
			}
			foreach (IElementContainer container in endUpdateHash.Keys)
			{
				container.EndUpdate(true, false, true);
			}
			if (page != null)
			{
				page.EndUpdate(true, false, true);
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		public static void RotateElements(SimpleElementCollection elements, Angle rotation)
		{
			if (!CanRotateElements(elements))
			{
				throw new Exception("Cannot rotate the elements");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				// The default title shows the angle in degrees. The exact constants 90, 180 and
				// 270 are replaced by Right, 180 degrees and Left; for example, two elements at 90
				// give "Rotate Elements Right".
				string actionTitle = " " + rotation.Degree.ToString("G") + " degrees";
				if (rotation == Angle.Degree90)
				{
					actionTitle = " Right";
				}
				else if (rotation == Angle.Degree180)
				{
					actionTitle = " 180 degrees";
				}
				else if (rotation == Angle.Degree270)
				{
					actionTitle = " Left";
				}
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Rotate Element" + (elements.Count > 1 ? "s" : "") + actionTitle, "Rotate the element" + (elements.Count > 1 ? "s" : "") + actionTitle.ToLower() + " on the page");
			}
			// Keep track of the element containers that require an end update so that
			// bulk move operations are possible.
			Hashtable endUpdateHash = new Hashtable();
			if (page != null)
			{
				page.BeginUpdate(true, false, true);
			}
			foreach (Element element in elements)
			{
				IElementContainer container = element.Container;
				if (container != page && !endUpdateHash.Contains(container))
				{
					container.BeginUpdate(true, false, true);
					endUpdateHash[container] = container;
				}
			}
			foreach (Element element in elements)
			{
				// Each element rotates by the same angle through its own Rotate, inside the page
				// and container update scopes opened above.
				element.Rotate(rotation);
			}
			foreach (IElementContainer container in endUpdateHash.Keys)
			{
				container.EndUpdate(true, false, true);
			}
			if (page != null)
			{
				page.EndUpdate(true, false, true);
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Mirror of BringElementsForward. Each selected element moves one index further from the
		/// front, unless it is already last or the element behind it is also selected. Example: in
		/// [A, B, C] with B selected, the result is [A, C, B].
		/// </summary>
		public static void SendElementsBackward(SimpleElementCollection elements)
		{
			if (!CanChangeElementOrder(elements))
			{
				throw new Exception("Cannot change element order");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Send Element(s) Backward", "Send selected element(s) backward on the page");
			}
			Hashtable containerHash = OrganizeByContainers(elements);
			foreach (IElementContainer container in containerHash.Keys)
			{
				SimpleElementCollection containerElements = PageFunctionality.SortElementsByZOrder(page, containerHash[container] as SimpleElementCollection);
				if (containerElements.Count > 1)
				{
					container.Elements.DelayCollectionChangedEvent(true, true);
				}
				for (int index = 0; index < containerElements.Count; index++)
				{
					Element element = containerElements[index];
					int nextIndex = container.Elements.IndexOf(element) + 1;
					if (nextIndex < container.Elements.Count && !containerElements.Contains(container.Elements[nextIndex]))
					{
						element.Container.Elements.Move(element, nextIndex);
					}
				}
				if (containerElements.Count > 1)
				{
					container.Elements.DelayCollectionChangedEvent(false, true);
				}
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		public static void SendElementsToBack(SimpleElementCollection elements)
		{
			if (!CanChangeElementOrder(elements))
			{
				throw new Exception("Cannot change element order");
			}
			Page page = elements[0].Page;
			if (page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Send Element(s) To Back", "Send selected element(s) to the back of the page");
			}
			Hashtable containerHash = OrganizeByContainers(elements);
			foreach (IElementContainer container in containerHash.Keys)
			{
				SimpleElementCollection containerElements = PageFunctionality.SortElementsByZOrder(page, containerHash[container] as SimpleElementCollection);
				// The block starts at the container's element count, which places the selected
				// elements after all the others while keeping their sorted order.
				int index = container.Elements.Count;
				MoveElementsToContiguousBlock(containerElements, ref index);
			}
			if (page != null)
			{
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Throws when CanUngroupElement fails. The children are copied first, so moving them out
		/// does not disturb the list being iterated.
		/// </summary>
		public static void UngroupElement(Group group)
		{
			if (!CanUngroupElement(group))
			{
				throw new Exception("Group cannot be ungrouped");
			}
			bool selectElements = group.Selected;
			Page page = group.Page;
			IElementContainer curContainer = group.Container;
			if (page != null)
			{
				ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Ungroup Element", "Ungroup the element into individual elements");
			}
			if (page != null)
			{
				PageFunctionality.ClearElementSelections(page);
			}
			SimpleElementCollection elements = new SimpleElementCollection(group.Elements);
			curContainer.BeginUpdate(true, false, false);
			curContainer.BeginUpdate(false, false, true);
			group.BeginUpdate(true, false, true);
			// Children are inserted at successive indices starting at the group's position, and
			// the group is then removed. Example: a group at 2 with [P, Q] puts P at 2 and Q at 3,
			// the group is pushed to 4 and then removed, so the children take its place in their
			// original order.
			int zorder = curContainer.Elements.IndexOf(group);
			foreach (Element element in elements)
			{
				AddElementToContainer(curContainer, element, zorder++);
			}
			// The update scopes close in reverse order of opening. The group is removed between
			// the two container scopes, so its removal is batched together with the moves.
			group.EndUpdate(true, false, true);
			curContainer.Elements.Remove(group);
			curContainer.EndUpdate(false, false, true);
			curContainer.EndUpdate(true, false, false);
			if (page != null)
			{
				// The children are selected only if the group itself was selected. Selection runs
				// inside its own page update.
				if (selectElements)
				{
					page.BeginUpdate(false, false, false);
					PageFunctionality.SelectElements(elements);
					page.EndUpdate(false, false, false);
				}
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
			}
		}
	}
}
