namespace IxdaLio.DrariRix
{
    using System;
    using System.Collections;
    using System.Drawing;
    using IxdaLio.DrariRix.Measurement;

    /// <summary>
    /// This class is used to represent a cell in the grid.
    /// </summary>
    public sealed class GridCell
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        private GridCell()
        {
            // Create our horizontal and vertical lines
            this.horzGrid = new SortedList();
            // horzGrid holds x coordinates of vertical lines and vertGrid holds y coordinates of
            // horizontal lines. In both, the key and the value are the same float.
            this.vertGrid = new SortedList();

            // Create the routing cells
            this.routingCells = new ArrayList();

            // Initialize everything
            this.grid = null;
            this.row = 0;
            this.column = 0;
            // This parameterless constructor leaves elements null.
            this.left = this.top = this.right = this.bottom = 0.0f;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GridCell(
            RoutingGrid grid,
            int row,
            int column,
            float left,
            float top,
            float right,
            float bottom)
        {
            // Create our horizontal and vertical lines
            this.horzGrid = new SortedList();
            this.vertGrid = new SortedList();

            // Create the routing cells
            this.routingCells = new ArrayList();

            // Validate the coordinates
            if (left > right) throw new ArgumentException("Left border coordinate must be smaller than right border coordinate", "left");
            // Equal coordinates pass this check and give a zero-size cell, for which
            // BuildRoutingCells creates no routing cells.
            if (top > bottom) throw new ArgumentException("Top border coordinate must be smaller than bottom border coordinate", "top");

            // Save off the grid
            this.grid = grid;

            // Save off the row and column
            this.row = row;
            this.column = column;

            // Save off the coordinate of the grid cell
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;

            // Create the element collection
            this.elements = new SimpleElementCollection();
        }

        #endregion


        #region Object Model

        // This function builds the routing cells from this grid cell
        internal void BuildRoutingCells()
        {
            this.vertGrid.Clear();
            this.horzGrid.Clear();
            this.routingCells.Clear();
            // A cell with zero width or zero height gets no lines and no routing cells.
            if (this.Left != this.Right && this.Top != this.Bottom)
            {
                // Add in the border lines
                this.horzGrid.Add(this.Left, this.Left);
                this.horzGrid.Add(this.Right, this.Right);
                this.vertGrid.Add(this.Top, this.Top);
                this.vertGrid.Add(this.Bottom, this.Bottom);
                foreach (Element element in this.Elements)
                {
                    RectangleF bounds = this.Grid.GetElementBounds(element);
                    float left = bounds.Left;
                    float right = bounds.Right;
                    float top = bounds.Top;
                    float bottom = bounds.Bottom;
                    // Only edges strictly inside the cell add a line, and duplicates are skipped
                    // because SortedList.Add throws on a key that already exists.
                    if (left > this.Left && !this.horzGrid.ContainsKey(left))
                        this.horzGrid.Add(left, left);
                    if (right < this.Right && !this.horzGrid.ContainsKey(right))
                        this.horzGrid.Add(right, right);
                    if (top > this.Top && !this.vertGrid.ContainsKey(top))
                        this.vertGrid.Add(top, top);
                    if (bottom < this.Bottom && !this.vertGrid.ContainsKey(bottom))
                        this.vertGrid.Add(bottom, bottom);
                }

                // Create all the routing cells using the lines
                if (this.horzGrid.Count > 0 && this.vertGrid.Count > 0)
                {
                    // N x-lines and M y-lines bound (N-1)*(M-1) cells. With x-lines 0, 10, 20 and
                    // y-lines 0, 5, 15, 30, that gives 2*3 = 6 cells.
                    int routingCellCount = (this.horzGrid.Count - 1) * (this.vertGrid.Count - 1);
                    this.routingCells.Capacity = routingCellCount;
                    for (int i = 0; i < routingCellCount; i++)
                    {
                        // The list is filled with nulls first so each cell can be stored at its
                        // computed index.
                        this.routingCells.Add(null);
                    }
                    float top = (float)this.vertGrid.GetByIndex(0);
                    float left = (float)this.horzGrid.GetByIndex(0);
                    float bottom = 0.0f;
                    float right = 0.0f;
                    for (int row = 0; row < this.vertGrid.Count - 1; row++)
                    {
                        // Set the bottom
                        bottom = (float)this.vertGrid.GetByIndex(row + 1);
                        // Each row starts again from the leftmost x-line. top carries over from
                        // the previous row's bottom.
                        left = (float)this.horzGrid.GetByIndex(0);
                        for (int column = 0; column < this.horzGrid.Count - 1; column++)
                        {
                            // Set the right
                            right = (float)this.horzGrid.GetByIndex(column + 1);

                            // Build the cell
                            RoutingCell cell = new RoutingCell(this, row, column, left, top, right, bottom);
                            int index = this.GetRoutingCellIndex(cell.Row, cell.Column);
                            this.routingCells[index] = cell;
                            left = right;
                        }
                        top = bottom;
                    }
                }

                // Update all elements of the child grid
                foreach (Element element in this.Elements)
                {
                    // Get the routing constraint
                    ConnectorRouting rc = this.Grid.GetElementRoutingConstraint(element);

                    // Get the element bounds
                    RectangleF elemBounds = this.Grid.GetElementBounds(element);

                    // Only process the element if it has some size to it
                    if (elemBounds.Width == 0.0f && elemBounds.Height == 0.0f)
                        continue;

                    // Compute the rows and columns occupied by the element
                    int left = elemBounds.Left < this.Left ?
                        0 : this.horzGrid.IndexOfKey(elemBounds.Left);
                    // The line at the element's right edge closes the column before it, hence the
                    // -1. With x-lines 0, 10, 20, 30 and an element from 10 to 20, this gives
                    // columns 1 to 1.
                    int right = elemBounds.Right > this.Right ?
                        this.horzGrid.Count - 2 : this.horzGrid.IndexOfKey(elemBounds.Right) - 1;
                    int top = elemBounds.Top < this.Top ?
                        0 : this.vertGrid.IndexOfKey(elemBounds.Top);
                    int bottom = elemBounds.Bottom > this.Bottom ?
                        this.vertGrid.Count - 2 : this.vertGrid.IndexOfKey(elemBounds.Bottom) - 1;

                    // Make sure to break the element into two emanations lines or columns
                    // if width or height is 0
                    if (elemBounds.Width == 0.0f)
                    {
                        // For a zero-width element, left and right are swapped so they mark the
                        // two columns on either side of the line, clamped to the valid range. For
                        // a line at x-line index 2, this gives columns 1 and 2. Those cells may
                        // only be crossed horizontally. An element already limited to vertical
                        // routing is skipped.
                        if (rc == ConnectorRouting.RouteThroughOnlyVertically)
                            continue;
                        rc = ConnectorRouting.RouteThroughOnlyHorizontally;
                        int temp = left;
                        left = (right < 0 ? 0 : right);
                        right = (temp > this.horzGrid.Count - 2 ? this.horzGrid.Count - 2 : temp);
                    }
                    else if (elemBounds.Height == 0.0f)
                    {
                        // Zero height is the mirror case: it covers the rows above and below the
                        // line, with vertical-only crossing.
                        if (rc == ConnectorRouting.RouteThroughOnlyHorizontally)
                            continue;
                        rc = ConnectorRouting.RouteThroughOnlyVertically;
                        int temp = top;
                        top = (bottom < 0 ? 0 : bottom);
                        bottom = (temp > this.vertGrid.Count - 2 ? this.vertGrid.Count - 2 : temp);
                    }

                    // Mark each of the intersecting cells with the element
                    for (int rowIndex = top; rowIndex <= bottom; rowIndex++)
                    {
                        for (int colIndex = left; colIndex <= right; colIndex++)
                        {
                            int routingCellIndex = this.GetRoutingCellIndex(rowIndex, colIndex);
                            RoutingCell cell = (RoutingCell)this.routingCells[routingCellIndex];
                            // The first element that claims a routing cell keeps it, and later
                            // overlapping elements do not overwrite it.
                            if (cell.Element == null) cell.SetRoutingConstraint(rc, element);
                        }
                    }
                }
            }
        }

        // This function returns the column for a given x coordinate
        internal int GetColumn(float xCoord)
        {
            if (this.horzGrid.Count == 0) return -1;
            // Coordinates on or outside the outer lines are clamped to the first or last column.
            if (xCoord <= (float)this.horzGrid.GetByIndex(0)) return 0;
            if (xCoord >= (float)this.horzGrid.GetByIndex(this.horzGrid.Count - 1))
                return this.horzGrid.Count - 2;

            ArrayList keys = new ArrayList(this.horzGrid.Keys);
        	// A miss yields the complement of the next line's index, and the decrement gives the
        	// column to its left. With lines 0, 10, 20, x = 15 gives ~2, so column 1. An exact hit
        	// on the interior line 10 gives column 0, so a point on a line belongs to the cell to
        	// its left.
        	int index = keys.BinarySearch(xCoord);
            if (index < 0) index = ~index;

            index--;
            return index;
        }

        // This function returns the cell that the given point lies in
        internal RoutingCell GetRoutingCellFromPoint(PointF point)
        {
            if (this.vertGrid.Count == 0 || this.horzGrid.Count == 0) return null;

            // Figure out which row and column the point lies in
            int row = this.GetRow(point.Y);
            int column = this.GetColumn(point.X);

            // Get the child cell from the table
            int index = this.GetRoutingCellIndex(row, column);
            // The index is computed from clamped row and column, so it stays inside the list while
            // the lines exist.
            RoutingCell cell = this.routingCells[index] as RoutingCell;

            // Check for corner cases where the given point lies at the border of two cells
            if (cell.RoutingConstraint != ConnectorRouting.RouteThrough &&
                !this.Grid.IgnoredElements.Contains(cell.Element))
            {
                bool cornerCase = false;
                RoutingCell cell2 = null;
                if (cell.IsOnLeftBorder(point.X))
                {
                    cell2 = this.Grid.GetNeighbourRoutingCell(cell,
                        RoutingGrid.RoutingDirection.Left, point);
                    if (cell2 != null)
                    {
                        if (cell2.RoutingConstraint != ConnectorRouting.RouteThrough &&
                            !this.Grid.IgnoredElements.Contains(cell2.Element))
                        {
                            RectangleF bounds = this.Grid.GetElementBounds(cell2.Element);
                            cornerCase = (bounds.Right == point.X);
                        }
                        else
                            cornerCase = true;
                    }
                    else
                        cornerCase = false;
                }
                // Each later border is checked only when no earlier one already chose a neighbour.
                if (!cornerCase && cell.IsOnRightBorder(point.X))
                {
                    cell2 = this.Grid.GetNeighbourRoutingCell(cell,
                        RoutingGrid.RoutingDirection.Right, point);
                    if (cell2 != null)
                    {
                        if (cell2.RoutingConstraint != ConnectorRouting.RouteThrough &&
                            !this.Grid.IgnoredElements.Contains(cell2.Element))
                        {
                            RectangleF bounds = this.Grid.GetElementBounds(cell2.Element);
                            cornerCase = (bounds.Left == point.X);
                        }
                        else
                            cornerCase = true;
                    }
                    else
                        cornerCase = false;
                }
                if (!cornerCase && cell.IsOnTopBorder(point.Y))
                {
                    cell2 = this.Grid.GetNeighbourRoutingCell(cell,
                        RoutingGrid.RoutingDirection.Top, point);
                    if (cell2 != null)
                    {
                        if (cell2.RoutingConstraint != ConnectorRouting.RouteThrough &&
                            !this.Grid.IgnoredElements.Contains(cell2.Element))
                        {
                            RectangleF bounds = this.Grid.GetElementBounds(cell2.Element);
                            cornerCase = (bounds.Bottom == point.Y);
                        }
                        else
                            cornerCase = true;
                    }
                    else
                        cornerCase = false;
                }
                if (!cornerCase && cell.IsOnBottomBorder(point.Y))
                {
                    cell2 = this.Grid.GetNeighbourRoutingCell(cell,
                        RoutingGrid.RoutingDirection.Bottom, point);
                    if (cell2 != null)
                    {
                        if (cell2.RoutingConstraint != ConnectorRouting.RouteThrough &&
                            !this.Grid.IgnoredElements.Contains(cell2.Element))
                        {
                            RectangleF bounds = this.Grid.GetElementBounds(cell2.Element);
                            cornerCase = (bounds.Top == point.Y);
                        }
                        else
                            cornerCase = true;
                    }
                    else
                        cornerCase = false;
                }
                if (cornerCase) cell = cell2;
            }
            return cell;
        }

        // This function returns the cell index given a row and column within this grid cell
        internal int GetRoutingCellIndex(int row, int column)
        {
            // Cells are stored row by row. With 3 columns, row 1, column 2 is at index 1*3 + 2 =
            // 5.
            return row * (this.horzGrid.Count - 1) + column;
        }

        // This function returns the row for a given y coordinate
        internal int GetRow(float yCoord)
        {
            if (this.vertGrid.Count == 0) return -1;
            // Same clamping and binary search as GetColumn, applied to y.
            if (yCoord <= (float)this.vertGrid.GetByIndex(0)) return 0;
            if (yCoord >= (float)this.vertGrid.GetByIndex(this.vertGrid.Count - 1))
                return this.vertGrid.Count - 2;

            ArrayList keys = new ArrayList(this.vertGrid.Keys);
        	int index = keys.BinarySearch(yCoord);

            if (index < 0) index = ~index;

            index--;
            return index;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// The bottom coordinate of the grid cell.
        /// </summary>
        public float Bottom
        {
            get { return this.bottom; }
        }

        /// <summary>
        /// The column index of the grid cell.
        /// </summary>
        public int Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// The element collection for the grid cell.
        /// </summary>
        public SimpleElementCollection Elements
        {
            get { return this.elements; }
        }

        /// <summary>
        /// The grid for the grid cell.
        /// </summary>
        public RoutingGrid Grid
        {
            get { return this.grid; }
        }

        #endregion


        #region Private and Internal Properties

        internal SortedList HorizontalGrid
        {
            get { return this.horzGrid; }
        }

        /// <summary>
        /// The left coordinate of the grid cell.
        /// </summary>
        public float Left
        {
            get { return this.left; }
        }

        /// <summary>
        /// The right coordinate of the grid cell.
        /// </summary>
        public float Right
        {
            get { return this.right; }
        }

        internal ArrayList RoutingCells
        {
            get { return this.routingCells; }
        }

        /// <summary>
        /// The row index of the grid cell.
        /// </summary>
        public int Row
        {
            get { return this.row; }
        }

        /// <summary>
        /// The top coordinate of the grid cell.
        /// </summary>
        public float Top
        {
            get { return this.top; }
        }

        internal SortedList VerticalGrid
        {
            get { return this.vertGrid; }
        }

        #endregion


        #region Object Data

        // The grid coordinates
        private float bottom, left, right, top;

        // The column the grid cell is in
        private int column;

        // The element collection of the grid cell
        private SimpleElementCollection elements;

        // The grid for the child cell
        private RoutingGrid grid;

        // The grid within the grid cell
        private SortedList horzGrid;

        // A collection of routing cells in this grid
        private ArrayList routingCells;

        // The row the grid cell is in
        private int row;

        // The grid within the grid cell
        private SortedList vertGrid;

        #endregion
    }
}
