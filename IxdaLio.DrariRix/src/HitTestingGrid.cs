/*
 * Keeps a spatial index over a container's elements so hit tests at a point or over a rectangle
 * only look at nearby elements. The container's extent is split into a grid of cells, and each
 * cell lists the elements whose hit-testing bounds overlap it. Changes either mark the grid stale,
 * so that the next query rebuilds it from scratch through BuildGrid, or, for pages and
 * self-normalizing groups, patch single elements in and out. All coordinates are stored relative
 * to the container's page location, and queries are shifted the same way before the lookup.
 */
namespace IxdaLio.DrariRix 
{
	using System.Collections;
	using System;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using System.ComponentModel;

	public sealed class HitTestingGrid : IDisposable
	{
		[Description("Element Z Order Comparer class.")]
		private class ElementZOrderComparer : IComparer
		{
			[Description("Compares two object to determine sorting order.")]
			public int Compare(object x, object y)
			{
				if (!(x is Element))
				{
					throw new ArgumentException("x must be Element value");
				}
				if (!(y is Int32))
				{
					throw new ArgumentException("y must be Int32 object");
				}
				int zOrder = ((Element)x).GetZOrder(((Element)x).Container);
				int value = (int)y;
				if (zOrder < value)
				{
					return -1;
				}
				if (zOrder <= value)
				{
					return 0;
				}
				return 1;
			}
		}

		/// <summary>
		/// Union of all element hit-testing bounds, in container-relative coordinates; an empty
		/// rectangle means no grid cells exist.
		/// </summary>
		Rectangle2D bounds;

		IElementContainer container;

		/// <summary>
		/// Page-coordinate location of the container, subtracted from element bounds and query
		/// shapes so both share one origin.
		/// </summary>
		Point2D containerBoundsLocation;

		/// <summary>
		/// When a dimension is empty, BuildGrid derives the cell count for that axis from the
		/// bounds instead.
		/// </summary>
		Size2D defaultCellSize;

		bool disposed;

		/// <summary>
		/// Elements currently inside AddElementToGrid; used to stop re-entry for the same element.
		/// </summary>
		Hashtable elementsBeingAddedToGrid;

		/// <summary>
		/// Elements waiting for FinalizedForContainer, each with an OnNewElementFinalized handler
		/// attached to HierarchyChanged.
		/// </summary>
		Hashtable elementsBeingFinalized;

		Hashtable elementsBeingRemovedFromGrid;

		/// <summary>
		/// Cache of each element's hit-testing bounds, so removal can find the cells an element was
		/// placed in even after its render area changed.
		/// </summary>
		Hashtable elementsBounds;

		Hashtable elementsInGrid;

		Hashtable elementsWithVisibleElementPoints;

		/// <summary>
		/// Cells stored column by column: the cell for column c and row r sits at c *
		/// (vertGrid.Count - 1) + r.
		/// </summary>
		ArrayList hitTestingCells;

		/// <summary>
		/// Sorted x grid lines, with each key equal to its value; n lines make n - 1 columns.
		/// </summary>
		SortedList horzGrid;

		bool needUpdateGrid;

		/// <summary>
		/// Sorted y grid lines, keyed the same way; n lines make n - 1 rows.
		/// </summary>
		SortedList vertGrid;

		/// <summary>
		/// This and the other private grid accessors rebuild a stale grid before returning, so
		/// callers always see a current layout.
		/// </summary>
		Rectangle2D Bounds
		{
			get
			{
				if (NeedUpdateGrid)
				{
					UpdateGrid(true);
				}
				return bounds;
			}
		}

		public IElementContainer Container
		{
			get
			{
				return container;
			}
		}

		public Size2D DefaultCellSize
		{
			get
			{
				return defaultCellSize;
			}
			set
			{
				if (defaultCellSize != value)
				{
					defaultCellSize = value;
					// Only marks the grid stale; the new cell size takes effect on the next
					// rebuild.
					UpdateGrid(false);
				}
			}
		}

		public bool Disposed
		{
			get
			{
				return disposed;
			}
		}

		ArrayList HitTestingCells
		{
			get
			{
				if (NeedUpdateGrid)
				{
					UpdateGrid(true);
				}
				return hitTestingCells;
			}
		}

		SortedList HorizontalGrid
		{
			get
			{
				if (NeedUpdateGrid)
				{
					UpdateGrid(true);
				}
				return horzGrid;
			}
		}

		internal bool NeedUpdateGrid
		{
			get
			{
				return needUpdateGrid;
			}
		}

		SortedList VerticalGrid
		{
			get
			{
				if (NeedUpdateGrid)
				{
					UpdateGrid(true);
				}
				return vertGrid;
			}
		}

		/// <summary>
		/// Fields start empty and the grid starts stale, so the first query triggers BuildGrid.
		/// </summary>
		HitTestingGrid()
		{ 
			horzGrid = new SortedList();
			vertGrid = new SortedList();
			hitTestingCells = new ArrayList();
			defaultCellSize = Size2D.Empty;
			needUpdateGrid = true;
			bounds = Rectangle2D.Empty;
			elementsBounds = new Hashtable();
			elementsInGrid = new Hashtable();
			elementsBeingAddedToGrid = new Hashtable();
			elementsBeingRemovedFromGrid = new Hashtable();
			elementsBeingFinalized = new Hashtable();
			containerBoundsLocation = Point2D.Empty;
			elementsWithVisibleElementPoints = new Hashtable();
		}

		public HitTestingGrid(IElementContainer container) 
		{
			horzGrid = new SortedList();
			vertGrid = new SortedList();
			hitTestingCells = new ArrayList();
			defaultCellSize = Size2D.Empty;
			needUpdateGrid = true;
			bounds = Rectangle2D.Empty;
			elementsBounds = new Hashtable();
			elementsInGrid = new Hashtable();
			elementsBeingAddedToGrid = new Hashtable();
			elementsBeingRemovedFromGrid = new Hashtable();
			elementsBeingFinalized = new Hashtable();
			containerBoundsLocation = Point2D.Empty;
			elementsWithVisibleElementPoints = new Hashtable();

			this.container = container;
		}

		/// <summary>
		/// Same setup as the single-argument constructor, with a cell size that overrides the
		/// automatic sizing in BuildGrid.
		/// </summary>
		public HitTestingGrid(IElementContainer container, Size2D defaultCellSize) 
		{
			horzGrid = new SortedList();
			vertGrid = new SortedList();
			hitTestingCells = new ArrayList();
			this.defaultCellSize = Size2D.Empty;
			needUpdateGrid = true;
			bounds = Rectangle2D.Empty;
			elementsBounds = new Hashtable();
			elementsInGrid = new Hashtable();
			elementsBeingAddedToGrid = new Hashtable();
			elementsBeingRemovedFromGrid = new Hashtable();
			elementsBeingFinalized = new Hashtable();
			containerBoundsLocation = Point2D.Empty;
			elementsWithVisibleElementPoints = new Hashtable();

			this.container = container;
			this.defaultCellSize = defaultCellSize;
		}

		/// <summary>
		/// Does nothing while the grid is already stale or collection events are delayed, since a
		/// later rebuild will include the element. Pages and self-normalizing groups get an
		/// in-place insert; any other container just flags a full rebuild.
		/// </summary>
		internal void AddElement(Element element)
		{
			if (!NeedUpdateGrid && !Container.Elements.IsCollectionChangedEventDelayed)
			{
				bool update = true;
				if (Container is Page || (Container is Group && (Container as Group).NormalizeAutomatically))
				{
					update = false;
				}
				if (update)
					UpdateGrid(false);
				else
					AddElementToGrid(element);
			}
		}

		/// <summary>
		/// Inserts one element into an existing grid, growing the grid outward when the element
		/// lies outside the current bounds. With no cells yet, it only flags a rebuild.
		/// </summary>
		private void AddElementToGrid(Element element)
		{
			if (hitTestingCells.Count == 0)
			{
				UpdateGrid(false);
				return;
			}

			if (!elementsInGrid.Contains(element) &&
				!elementsBeingAddedToGrid.Contains(element) &&
				!elementsBeingRemovedFromGrid.Contains(element))
			{
				// A second call for a pending element means it has now been finalized, so the
				// temporary handler is detached and the insert goes ahead.
				if (elementsBeingFinalized.Contains(element))
				{
					element.HierarchyChanged -= new System.EventHandler(OnNewElementFinalized);
					elementsBeingFinalized.Remove(element);
				}
				else if (!element.FinalizedForContainer)
				{
					// Elements not yet finalized for the container are deferred:
					// OnNewElementFinalized calls back into this method after the next
					// HierarchyChanged.
					element.HierarchyChanged += new System.EventHandler(OnNewElementFinalized);
					elementsBeingFinalized[element] = true;
					return;
				}

				elementsBeingAddedToGrid[element] = true;
				int zOrder = element.GetZOrder(Container);

				Rectangle2D elementBounds = GetElementHitTestingBounds(element);

				if (!elementBounds.IsEmpty)
				{
					Rectangle2D currentBounds = Bounds;
					if (!currentBounds.Contains(elementBounds))
					{
						// All four flags are taken from the unchanged bounds before any side is
						// moved.
						bool north = elementBounds.Top < Bounds.Top;
						bool south = elementBounds.Bottom > Bounds.Bottom;
						bool west = elementBounds.Left < Bounds.Left;
						bool east = elementBounds.Right > Bounds.Right;

						// Holds the old number of rows, which is the stride of the old
						// column-major cell list.
						int oldColumnCount = vertGrid.Count - 1;

						if (north)
						{
							bounds.Height += bounds.Top - elementBounds.Top;
							bounds.Top = elementBounds.Top;
							vertGrid.Add(elementBounds.Top, elementBounds.Top);
						}

						if (south)
						{
							bounds.Bottom = elementBounds.Bottom;
							vertGrid.Add(elementBounds.Bottom, elementBounds.Bottom);
						}

						if (west)
						{
							bounds.Width += bounds.Left - elementBounds.Left;
							bounds.Left = elementBounds.Left;
							horzGrid.Add(elementBounds.Left, elementBounds.Left);
						}

						if (east)
						{
							bounds.Right = elementBounds.Right;
							horzGrid.Add(elementBounds.Right, elementBounds.Right);
						}

						// Cells are rebuilt from the extended grid lines: cells in a newly added
						// edge row or column are created empty, and the rest copy bounds and
						// elements from the matching old cell.
						ArrayList oldHitTestingCells = new ArrayList(hitTestingCells);
						hitTestingCells.Clear();

						for (int i = 0; i < horzGrid.Count - 1; i++)
						{
							for (int j = 0; j < vertGrid.Count - 1; j++)
							{
								HitTestingCell cell = null;
								if ((west && i == 0) || (east && i == horzGrid.Count - 2) || (north && j == 0) || (south && j == vertGrid.Count - 2))
								{
									MeasurementUnit startX = (MeasurementUnit)horzGrid.GetByIndex(i);
									MeasurementUnit endX = (MeasurementUnit)horzGrid.GetByIndex(i + 1);
									MeasurementUnit startY = (MeasurementUnit)vertGrid.GetByIndex(j);
									MeasurementUnit endY = (MeasurementUnit)vertGrid.GetByIndex(j + 1);
									Rectangle2D rect = Rectangle2D.FromLTRB(startX, startY, endX, endY);

									cell = new HitTestingCell(j, i, rect);
								}
								else
								{
									// A line added on the west or north side shifts the new
									// indices by one relative to the old ones. Example: old grid
									// of 2 rows, north extended, new cell i=1, j=2 maps to old
									// column 1, row 1, old offset 1 * 2 + 1 = 3.
									int oldOffsetX = i - (west ? 1 : 0);
									int oldOffsetY = j - (north ? 1 : 0);
									int oldOffset = oldOffsetX * oldColumnCount + oldOffsetY;
									HitTestingCell oldHitTestingCell = oldHitTestingCells[oldOffset] as HitTestingCell;
									cell = new HitTestingCell(j, i, oldHitTestingCell.Bounds);
									cell.Elements.AddRange(oldHitTestingCell.Elements);
								}

								hitTestingCells.Add(cell);
							}
						}
					}
				}

				if (element.Visible && element.HasVisibleElementPoints())
				{
					elementsWithVisibleElementPoints[element] = true;
				}

				if (!elementBounds.IsEmpty)
				{
					ArrayList cells = GetHitTestingCellsFromRectangle(elementBounds);
					foreach (HitTestingCell cell in cells)
					{
						// Keeps each cell's element list ordered by z-order instead of appending
						// at the end.
						int index = FindInsertIndex(cell, zOrder);
						cell.Elements.Insert(index, element);
						if (element.Visible)
						{
							// Visible membership of the cell is recomputed because a visible
							// element has been added.
							cell.ResetVisibleElements();
						}
					}
				}

				elementsBeingAddedToGrid.Remove(element);
				elementsInGrid[element] = true;
			}
		}

		/// <summary>
		/// Rebuilds everything from Container.Elements: first the union of all hit-testing bounds,
		/// then the grid lines and cells, then element membership. The stale flag is cleared first,
		/// so property reads inside the rebuild do not recurse into another rebuild.
		/// </summary>
		private void BuildGrid()
		{
			needUpdateGrid = false;

			vertGrid.Clear();
			horzGrid.Clear();
			hitTestingCells.Clear();
			// The bounds cache is cleared too, so every element's bounds are recalculated against
			// the current container location.
			elementsBounds.Clear();
			elementsInGrid.Clear();
			elementsWithVisibleElementPoints.Clear();

			if (Container is Element)
			{
				containerBoundsLocation = CoordinateConverter.ContainerToPage(Container as Element, (Container as Element).Bounds).Bounds.Location;
			}

			bounds = Rectangle2D.Empty;
			Rectangle2D elementBounds;
			foreach (Element element in Container.Elements)
			{
				elementBounds = GetElementHitTestingBounds(element);
				if (bounds.IsEmpty)
				{
					bounds = elementBounds;
				}
				else
				{
					bounds.Union(elementBounds);
				}

				if (element.Visible && element.HasVisibleElementPoints())
				{
					elementsWithVisibleElementPoints[element] = true;
				}
			}

			// If either dimension of the bounds is empty, no grid lines or cells are made, and
			// later queries return nothing.
			if (!bounds.Width.IsEmpty && !bounds.Height.IsEmpty)
			{
				int columnCount = 0;
				MeasurementUnit width = DefaultCellSize.Width;
				if (width.IsEmpty)
				{
					// Automatic sizing gives one column per 4 inches plus one, with at most 50.
					// Example: a width of 10 inches gives floor(2.5) + 1 = 3 columns of 10/3
					// inches each; a width of 400 inches gives 101, capped to 50.
					columnCount = Math.Min(50, ((int)Math.Floor(bounds.Width.Inch / 4)) + 1);
					width = bounds.Width / columnCount;
				}
				else
				{
					// With a fixed width, enough columns are made to cover the bounds. Example: 10
					// inches with 3-inch cells gives ceil(3.33) = 4 columns; the last one is
					// clipped to bounds.Right, so it is 1 inch wide.
					columnCount = (int)Math.Ceiling(bounds.Width.Inch / width.Inch);
				}

				int rowCount = 0;
				MeasurementUnit height = DefaultCellSize.Height;
				if (height.IsEmpty)
				{
					rowCount = Math.Min(50, ((int)Math.Floor(bounds.Height.Inch / 4)) + 1);
					height = bounds.Height / rowCount;
				}
				else
				{
					rowCount = (int)Math.Ceiling(bounds.Height.Inch / height.Inch);
				}

				for (int i = 0; i < columnCount; i++)
				{
					MeasurementUnit startX = bounds.Left + width * i;
					// The last column and row end exactly on the bounds edge, which absorbs
					// rounding and fixed-size overrun.
					MeasurementUnit endX = (i == columnCount - 1) ? bounds.Right : startX + width;
					
					if (i == 0)
					{
						horzGrid.Add(startX, startX);
					}

					horzGrid.Add(endX, endX);

					for (int j = 0; j < rowCount; j++)
					{
						MeasurementUnit startY = bounds.Top + height * j;
						MeasurementUnit endY = (j == rowCount - 1) ? bounds.Bottom : startY + height;

						// Row grid lines are added only during the first column pass, so each y
						// value goes into the sorted list once.
						if (i == 0)
						{
							if (j == 0)
							{
								vertGrid.Add(startY, startY);
							}

							vertGrid.Add(endY, endY);
						}

						Rectangle2D rect = Rectangle2D.FromLTRB(startX, startY, endX, endY);

						HitTestingCell cell = new HitTestingCell(j, i, rect);

						hitTestingCells.Add(cell);
					}
				}

				foreach (Element element in Container.Elements)
				{
					elementBounds = GetElementHitTestingBounds(element);

					if (!elementBounds.IsEmpty)
					{
						ArrayList cells = GetHitTestingCellsFromRectangle(elementBounds);

						foreach (HitTestingCell cell in cells)
						{
							// Elements are appended in container order here, whereas
							// AddElementToGrid uses z-order positions.
							cell.Elements.Add(element);
						}

						elementsInGrid[element] = true;
					}
				}
			}
		}

		/// <summary>
		/// Takes the element's render area including element points. When the element is shown
		/// differently in selected and normal state, the render area with the second argument true
		/// is added in, so the bounds cover both appearances. The result is converted to page
		/// coordinates and then made relative to the container location.
		/// </summary>
		private Rectangle2D CalculateElementHitTestingBounds(Element element)
		{
			Rectangle2D renderArea = element.GetRenderArea(typeof(ElementPoint), false);

			if (element.Behavior.ShowInSelectedState != element.Behavior.ShowInNormalState)
			{
				Rectangle2D cexp = element.GetRenderArea(typeof(ElementPoint), true);
				renderArea.Union(cexp);
			}

			Rectangle2D position = CoordinateConverter.ContainerToPage(element, renderArea).Bounds;
			position.Offset(-containerBoundsLocation);
			return position;
		}

		/// <summary>
		/// Only the stored origin is refreshed; existing cells and cached bounds are kept. While
		/// the grid is stale, the next rebuild recomputes the origin anyway.
		/// </summary>
		internal void ContainerSizePositionChanged()
		{
			if (!NeedUpdateGrid && Container is Element)
			{
				containerBoundsLocation = CoordinateConverter.ContainerToPage(Container as Element, (Container as Element).Bounds).Bounds.Location;
			}
		}

		public void Dispose()
		{
			if (!disposed)
			{
				vertGrid.Clear();
				horzGrid.Clear();
				hitTestingCells.Clear();
				elementsBounds.Clear();
				elementsInGrid.Clear();
				elementsBeingAddedToGrid.Clear();
				elementsBeingRemovedFromGrid.Clear();

				// Pending elements still hold a HierarchyChanged handler, which is detached here
				// so they no longer call back into this grid.
				foreach (Element element in elementsBeingFinalized.Keys)
				{
					element.HierarchyChanged -= new System.EventHandler(OnNewElementFinalized);
				}

				elementsBeingFinalized.Clear();

				vertGrid = null;
				horzGrid = null;
				hitTestingCells = null;
				elementsBounds = null;
				elementsInGrid = null;
				elementsBeingAddedToGrid = null;
				elementsBeingRemovedFromGrid = null;
				elementsBeingFinalized = null;
			}
			disposed = true;
		}

		/// <summary>
		/// Compares the cached bounds with freshly calculated ones and acts only when they differ.
		/// In the incremental case the element is removed first, while the cache still holds the
		/// old bounds, so the cells it actually occupied are cleared. Only then is the new bounds
		/// value stored and the element added again.
		/// </summary>
		internal void ElementRenderAreaChanged(Element element)
		{
			if (!NeedUpdateGrid && !Container.Elements.IsCollectionChangedEventDelayed)
			{
				Rectangle2D oldBounds = GetElementHitTestingBounds(element);
				Rectangle2D newBounds = CalculateElementHitTestingBounds(element);

				if (oldBounds != newBounds)
				{
					bool update = true;
					if (Container is Page || (Container is Group && (Container as Group).NormalizeAutomatically))
					{
						update = false;
					}
					if (update)
						UpdateGrid(false);
					else
					{
						RemoveElementFromGrid(element);

						elementsBounds[element] = newBounds;

						AddElementToGrid(element);
					}
				}
			}
		}

		internal void ElementRenderAreaChanging(Element element)
		{
		}

		/// <summary>
		/// Cell membership stays the same; only the visible subsets change. Becoming visible
		/// rebuilds each affected cell's visible list, and becoming hidden removes the element from
		/// those lists and from the set of elements with visible points.
		/// </summary>
		internal void ElementVisibilityChanged(Element element)
		{
			if (!NeedUpdateGrid && !Container.Elements.IsCollectionChangedEventDelayed)
			{
				Rectangle2D elementBounds = GetElementHitTestingBounds(element);

				if (!elementBounds.IsEmpty)
				{
					ArrayList cells = GetHitTestingCellsFromRectangle(elementBounds);

					if (element.Visible)
					{
						foreach (HitTestingCell cell in cells)
						{
							cell.ResetVisibleElements();
						}

						if (element.HasVisibleElementPoints())
						{
							elementsWithVisibleElementPoints[element] = true;
						}
					}
					else
					{
						foreach (HitTestingCell cell in cells)
						{
							cell.VisibleElements.Remove(element);
						}

						elementsWithVisibleElementPoints.Remove(element);
					}
				}
			}
		}

		/// <summary>
		/// Gives the position in a cell's list that keeps it ordered by z-order. An empty cell or
		/// z-order 0 always inserts at the front. Otherwise the complement of the BinarySearch
		/// result gives the insertion point: with z-orders [1, 3, 5] and 4, the search yields ~2,
		/// whose complement is 2.
		/// </summary>
		private int FindInsertIndex(HitTestingCell cell, int zOrderIndex)
		{
			if (cell.Elements.Count == 0 || zOrderIndex == 0)
			{
				return 0;
			}

			ArrayList elements = new ArrayList(cell.Elements);
			return ~elements.BinarySearch(zOrderIndex, new ElementZOrderComparer());
		}

		/// <summary>
		/// Maps an x coordinate to a column index and clamps it to the range 0 to columns - 1.
		/// Example with lines [0, 2, 4, 6]: x=3 gives ~2, then 2 - 1 = 1; x=6 hits the last line,
		/// index 3, which becomes 2; x=-1 becomes 0; x=7 gives 4 - 1 = 3, which clamps to 2.
		/// </summary>
		private int GetColumn(MeasurementUnit xCoord)
		{
			int index = new ArrayList(horzGrid.Keys).BinarySearch(xCoord);
			if (index < 0)
			{
				index = ~index;
				index--;
			}
			else if (index == horzGrid.Count - 1)
			{
				index--;
			}

			if (index == -1)
			{
				index++;
			}

			if (index == horzGrid.Count - 1)
			{
				index--;
			}

			return index;
		}

		/// <summary>
		/// Returns the cached bounds when present, so for a changed element this can differ from a
		/// fresh calculation until the cache is updated.
		/// </summary>
		private Rectangle2D GetElementHitTestingBounds(Element element)
		{
			if (elementsBounds.Contains(element))
			{
				return (Rectangle2D)elementsBounds[element]; 
			}
			
			Rectangle2D position = CalculateElementHitTestingBounds(element);
			elementsBounds[element] = position;
			return position;
		}

		public SimpleElementCollection GetElementsForHitTesting(Point2D point)
		{
			return GetElementsForHitTesting(point, true);
		}

		public SimpleElementCollection GetElementsForHitTesting(Rectangle2D rect)
		{
			return GetElementsForHitTesting(rect, true);
		}

		public SimpleElementCollection GetElementsForHitTesting(Point2D point, IMeasurementUnit padWidth)
		{
			return GetElementsForHitTesting(point, padWidth, true);
		}

		/// <summary>
		/// The point is shifted into container-relative space before the lookup. With onlyVisible,
		/// only the cell's visible subset is returned.
		/// </summary>
		public SimpleElementCollection GetElementsForHitTesting(Point2D point, bool onlyVisible)
		{
			if (NeedUpdateGrid) UpdateGrid(true);

			point.Offset(-containerBoundsLocation);
			
			HitTestingCell cell = GetHitTestingCellFromPoint(point);

			SimpleElementCollection elements = new SimpleElementCollection();

			if (cell != null)
			{
				if (onlyVisible)
				{
					elements.AddRange(cell.VisibleElements);

					return elements;
				}
	
				elements.AddRange(cell.Elements);
			}

			return elements;
		}

		public SimpleElementCollection GetElementsForHitTesting(Rectangle2D rect, bool ensureZOrder)
		{
			return GetElementsForHitTesting(rect, true, true);
		}

		/// <summary>
		/// A positive pad turns the point into a square of side 2 * padWidth centred on it and does
		/// a rectangle query; otherwise it falls back to the point query.
		/// </summary>
		public SimpleElementCollection GetElementsForHitTesting(Point2D point, IMeasurementUnit padWidth, bool onlyVisible)
		{
			if (padWidth.Value > 0)
			{
				Rectangle2D rect = Rectangle2D.FromCenter(point, new Size2D(padWidth.MultiplyValue(2d),padWidth.MultiplyValue(2d)));
				return GetElementsForHitTesting(rect, true, onlyVisible);
			}
			return GetElementsForHitTesting(point, onlyVisible);
		}

		/// <summary>
		/// When a single cell is touched, its list is returned directly. When every cell is
		/// touched, the container's own elements are returned, filtered to visible ones if asked.
		/// Otherwise the contents of several cells are merged.
		/// </summary>
		public SimpleElementCollection GetElementsForHitTesting(Rectangle2D rect, bool ensureZOrder, bool onlyVisible)
		{
			if (NeedUpdateGrid) UpdateGrid(true);

			rect.Offset(-containerBoundsLocation);

			ArrayList cells = GetHitTestingCellsFromRectangle(rect);
			SimpleElementCollection elements = new SimpleElementCollection();

			if (cells.Count == 0)
				return elements;

			if (cells.Count == 1)
			{
				if (onlyVisible)
				{
					return new SimpleElementCollection((cells[0] as HitTestingCell).VisibleElements);
				}

				return new SimpleElementCollection((cells[0] as HitTestingCell).Elements);
			}
			
			if (cells.Count == hitTestingCells.Count)
			{
				SimpleElementCollection containerElements = new SimpleElementCollection(Container.Elements);
				if (onlyVisible)
				{
					for (int i = containerElements.Count - 1; i >= 0; i--)
					{
						Element element = containerElements[i];
						if (!element.Visible)
						{
							containerElements.RemoveAt(i);
						}
					}
				}
				return containerElements;
			}

			if (ensureZOrder)
			{
				// Keys are each element's index in Container.Elements, so the merged result comes
				// out in ascending collection order. Elements already added from an earlier cell
				// are skipped after the first cell.
				SortedList list = new SortedList();
				
				SimpleElementCollection cellElements;
				bool add = true;
				foreach (HitTestingCell cell in cells)
				{
					cellElements = onlyVisible ? cell.VisibleElements : cell.Elements;
			
					foreach (Element element in cellElements)
					{
						int zIndex = Container.Elements.IndexOf(element);
						if (add || !list.ContainsKey(zIndex))
						{
							list.Add(zIndex,element);
						}
					}

					add = false;
				}

				return new SimpleElementCollection(list.Values);
			}
			else
			{
				SimpleElementCollection cellElements;
				foreach (HitTestingCell cell in cells)
				{
					cellElements = onlyVisible ? cell.VisibleElements : cell.Elements;
			
					// Without ordering, the result is a union that keeps the order in which
					// elements were first met.
					if (elements.Count == 0)
					{
						elements.AddRange(cellElements);
					}
					else
					{
						foreach (Element element in cellElements)
						{
							if (!elements.Contains(element))
								elements.Add(element);
						}
					}
				}

				return elements;
			}
		}

		/// <summary>
		/// Returns null when there are no grid lines or the point lies outside the bounds.
		/// Otherwise the row and column lookups give the cell.
		/// </summary>
		private HitTestingCell GetHitTestingCellFromPoint(Point2D point)
		{
			if (NeedUpdateGrid)
			{
				UpdateGrid(true);
			}

			if (vertGrid.Count == 0 || horzGrid.Count == 0)
			{
				return null;
			}

			if (!bounds.Contains(point))
			{
				return null;
			}

			int row = GetRow(point.Y);

			int column = GetColumn(point.X);

			int offset = GetHitTestingCellIndex(row, column);

			return hitTestingCells[offset] as HitTestingCell;
		}

		private int GetHitTestingCellIndex(int row, int column)
		{
			if (NeedUpdateGrid)
			{
				UpdateGrid(true);
			}

			// Column-major: with 3 rows (4 y lines), column 2, row 1 gives 2 * 3 + 1 = 7.
			return (column) * (vertGrid.Count - 1) + (row);
		}

		/// <summary>
		/// A rectangle that covers the whole bounds takes every cell. Otherwise the corner rows and
		/// columns are found and every cell in that index range is collected, column by column.
		/// </summary>
		private ArrayList GetHitTestingCellsFromRectangle(Rectangle2D rect)
		{
			ArrayList cells = new ArrayList();

			if (NeedUpdateGrid)
			{
				UpdateGrid(true);
			}

			if (vertGrid.Count == 0 || horzGrid.Count == 0)
			{
				return cells;
			}

			if (!bounds.IntersectsWith(rect))
			{
				return cells;
			}

			if (rect.Contains(bounds))
			{
				cells.AddRange(hitTestingCells);
				return cells;
			}

			int startRow = GetRow(rect.Top);
			int endRow = GetRow(rect.Bottom);

			int startColumn = GetColumn(rect.Left);
			int endColumn = GetColumn(rect.Right);

			for (int i = startColumn; i <= endColumn; i++)
			{
				for (int j = startRow; j <= endRow; j++)
				{
					int offset = GetHitTestingCellIndex(j, i);

					HitTestingCell cell = hitTestingCells[offset] as HitTestingCell;

					cells.Add(cell);
				}
			}

			return cells;
		}

		/// <summary>
		/// Same lookup and clamping as GetColumn, applied to the y grid lines.
		/// </summary>
		private int GetRow(MeasurementUnit yCoord)
		{
			int index = new ArrayList(vertGrid.Keys).BinarySearch(yCoord);
			if (index < 0)
			{
				index = ~index;
				index--;
			}
			else if (index == vertGrid.Count - 1)
			{
				index--;
			}

			if (index == -1)
			{
				index++;
			}

			if (index == vertGrid.Count - 1)
			{
				index--;
			}

			return index;
		}

		/// <summary>
		/// Fired by HierarchyChanged on an element that is waiting for finalization. If it still
		/// belongs to this container and the grid is current, AddElementToGrid completes the insert
		/// and detaches the handler. Otherwise the handler is detached and the element is dropped
		/// from the pending set.
		/// </summary>
		private void OnNewElementFinalized(object sender, System.EventArgs e)
		{
			Element element = sender as Element;
			if (element.Container == Container && !NeedUpdateGrid)
			{
				AddElementToGrid(element);
			}
			else
			{
				element.HierarchyChanged -= new System.EventHandler(OnNewElementFinalized);
				elementsBeingFinalized.Remove(element);
			}
		}

		internal void PageScaleChanged()
		{
			if (!NeedUpdateGrid)
			{
				UpdateGrid(false);
			}
		}

		/// <summary>
		/// A full rebuild is flagged only when some element has visible element points, or when the
		/// container has a selection. Otherwise the grid and cached bounds are kept as they are.
		/// </summary>
		internal void PageZoomLevelChanged()
		{
			if (!NeedUpdateGrid)
			{
				bool update = elementsWithVisibleElementPoints.Count > 0;

				if (!update)
				{
					if (Container is Page)
					{
						update = (Container as Page).SelectedElements.Count > 0;
					}
					else if (Container is ElementContainer)
					{
						update = (Container as ElementContainer).HasSelectedElement();
					}
				}

				if (update)
				{
					UpdateGrid(false);
				}
			}
		}

		/// <summary>
		/// Follows the same rules as AddElement: no action while stale or while events are delayed,
		/// an in-place removal for pages and self-normalizing groups, and a flagged rebuild for
		/// other containers.
		/// </summary>
		internal void RemoveElement(Element element)
		{
			if (!NeedUpdateGrid && !Container.Elements.IsCollectionChangedEventDelayed)
			{
				bool update = true;
				if (Container is Page || (Container is Group && (Container as Group).NormalizeAutomatically))
					update = false;

				if (update)
					UpdateGrid(false);
				else
					RemoveElementFromGrid(element);
			}
		}

		/// <summary>
		/// Skips elements that are in the middle of an add or remove. A pending element only has
		/// its finalization handler detached. An element in the grid is removed from the cells its
		/// cached bounds cover, and is then dropped from every tracking table.
		/// </summary>
		private void RemoveElementFromGrid(Element element)
		{
			if (!elementsBeingAddedToGrid.Contains(element) && !elementsBeingRemovedFromGrid.Contains(element))
			{
				if (elementsBeingFinalized.Contains(element))
				{
					element.HierarchyChanged -= new System.EventHandler(OnNewElementFinalized);
					elementsBeingFinalized.Remove(element);
				}

				if (elementsInGrid.Contains(element))
				{
					elementsBeingRemovedFromGrid[element] = true;

					Rectangle2D elementBounds = GetElementHitTestingBounds(element);

					if (!elementBounds.IsEmpty)
					{
						ArrayList cells = GetHitTestingCellsFromRectangle(elementBounds);
					
						foreach (HitTestingCell cell in cells)
						{
							cell.Elements.Remove(element);
							if (element.Visible)
							{
								cell.VisibleElements.Remove(element);
							}
						}
					}

					elementsBounds.Remove(element);
					elementsBeingRemovedFromGrid.Remove(element);
					elementsInGrid.Remove(element);
					elementsWithVisibleElementPoints.Remove(element);
				}
			}
		}

		internal void UpdateElements()
		{
			UpdateGrid(false);
		}

		/// <summary>
		/// False only marks the grid stale, and the lazy accessors rebuild it on the next use. True
		/// rebuilds at once.
		/// </summary>
		public void UpdateGrid(bool updateImmediately)
		{
			needUpdateGrid = true;
			if (updateImmediately)
			{
				BuildGrid();
			}
		}
	}
}
