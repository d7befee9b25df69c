using System;
using System.Collections;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// This class extends grid cell class and holds additional information
    /// used in connector's routing path algorithms.
    /// </summary>
    /// <para>
    /// Class's instances uses such dimentional grid:    
    /// <pre>
    /// C0  C1  C2
    ///    --- ---
    ///    |   | |
    /// R0 --- ---
    /// R1 |-| | |
    ///    --- ---
    /// R2 | | | |
    ///    --- ---
    /// </pre>
    /// </para>
    /// <para>
    /// Cell Row = 1, Column = 0
    /// </para>
    /// <para>
    /// Left = 0, Top = 20, Right = 30, Bottom = 50
    /// </para>
    public sealed class RoutingCell
    {
        //***************************************
        //
        // Private Data Members
        //
        //***************************************

        // cell's data

        private GridCell gridCell            = null; // grid's cell holding this cell
        /// <summary>
        /// Row and column are stored as given; the constructor does not range-check them against
        /// the grid.
        /// </summary>
        private int      row                 = 0;    // cell's row in the grid
        private int      column              = 0;    // cell's column in the grid

        // borders

        private float left                   = 0;    // left border of the cell in coordinates of the grid
        private float top                    = 0;    // top border of the cell in coordinates of the grid
        private float right                  = 0;    // right border of the cell in coordinates of the grid
        private float bottom                 = 0;    // bottom border of the cell in coordinates of the grid

        // routing related data

        private Element         element      = null;
        /// <summary>
        /// Defaults to RouteThrough until SetRoutingConstraint is called, and that method never
        /// stores DontCare, so the field never holds DontCare.
        /// </summary>
        private ConnectorRouting routingConstraint = ConnectorRouting.RouteThrough; // routing constraint assigned to this cell in the grid
                                                               // (in fact this constraint was inherited from grid cell)

        private Hashtable determinedMovementCosts = null; // for each of these cells determined movement costs were calculated
        /// <summary>
        /// Keyed by target RoutingCell with reference equality, since RoutingCell does not override
        /// Equals or GetHashCode.
        /// </summary>
        private Hashtable guessedMovementCosts    = null; // for each of these cells guessed movement costs were calculated
        /// <summary>
        /// Maps a target cell to the neighbour the connector came from on its way to that target,
        /// so a path is rebuilt by repeated GetPreviousCell calls.
        /// </summary>
        private Hashtable previousCells           = null; // for each of these cells the cell, from which the connector moved to this cell, is assigned

        //***************************************
        //
        // Private Methods
        //
        //***************************************

        private RoutingCell( ) {}

        //***************************************
        //
        // Public Constructors
        //
        //***************************************

        /// <summary>
        /// The class' constructor verifies the input data.
        /// </summary>
        public RoutingCell( GridCell gridCell, int row, int column, float left, float top, float right, float bottom )
        {
            //
            // Verify the input data
            //
            if ( left > right )
                throw new ArgumentException( "Left border coordinate must be smaller than right border coordinate", "left" );

            // Equal borders are accepted, so a cell may have zero width or height; the border
            // checks below handle that case separately.
            if ( top > bottom )
                throw new ArgumentException( "Top border coordinate must be smaller than bottom border coordinate", "top" );

            //
            // Assign data
            //
            this.gridCell = gridCell;
            this.row = row;
            this.column = column;
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }


        //***************************************
        //
        // Public Methods
        //
        //***************************************

        /// <summary>
        /// Resets all movement costs and paths assigned to this cell.
        /// </summary>
        public void ResetRoutingPathData( )
        {
            // The tables are created lazily on first Set call, so each may still be null here;
            // clearing keeps the instance for the next routing pass.
            if ( determinedMovementCosts != null )
                determinedMovementCosts.Clear( );

            if ( guessedMovementCosts != null )
                guessedMovementCosts.Clear( );

            if ( previousCells != null )
                previousCells.Clear( );
        }

        ///<summary>
        ///Returns false, if no determined movement cost was assigned to this cell.
        ///</summary>
        public bool HasDeterminedMovementCost( RoutingCell cell )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            // A cell is treated as already holding a zero cost to itself, so callers need not
            // special-case the start cell.
            if ( cell == this )
                return true;

            return ( determinedMovementCosts != null && determinedMovementCosts.Contains( cell ) );
        }

        ///<summary>
        ///Returns determined movement cost assigned to this cell.
        ///</summary>
        public MovementCost GetDeterminedMovementCost( RoutingCell cell )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            if ( cell == this )
                return MovementCost.Empty;

            // Asking for a cost that was never set throws rather than returning a default; call
            // HasDeterminedMovementCost first.
            if ( determinedMovementCosts == null || ! determinedMovementCosts.Contains( cell ) )
                throw new Exception( "Determined movement cost has not been assigned yet." );

            return (MovementCost)determinedMovementCosts[ cell ];
        }

        ///<summary>
        ///Assigns determined movement cost to this cell.
        ///</summary>
        public void SetDeterminedMovementCost( RoutingCell cell, MovementCost movementCost )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            // Setting a cost to itself is rejected because Get for this cell always returns
            // MovementCost.Empty and would ignore a stored value.
            if ( cell == this )
                throw new ArgumentException( "Movement cost cannot be set - specified cell represents this object.", "cell" );

            if ( determinedMovementCosts == null )
                determinedMovementCosts = new Hashtable( );

            determinedMovementCosts[ cell ] = movementCost;
        }

        ///<summary>
        ///Returns false, if no guessed movement cost was assigned to this cell.
        ///</summary>
        public bool HasGuessedMovementCost( RoutingCell cell )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            // Same self rule as the determined cost: a cell counts as having a guessed cost to
            // itself.
            if ( cell == this )
                return true;

            return ( guessedMovementCosts != null && guessedMovementCosts.Contains( cell ) );
        }

        ///<summary>
        ///Returns guessed movement cost assigned to this cell.
        ///</summary>
        public MovementCost GetGuessedMovementCost( RoutingCell cell )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            if ( cell == this )
                return MovementCost.Empty;

            // Throws when no guess is stored; check HasGuessedMovementCost first.
            if ( guessedMovementCosts == null || ! guessedMovementCosts.Contains( cell ) )
                throw new Exception( "Guessed movement cost has not been assigned yet." );

            return (MovementCost)guessedMovementCosts[ cell ];
        }

        ///<summary>
        ///Assigns guessed movement cost to this cell.
        ///</summary>
        public void SetGuessedMovementCost( RoutingCell cell, MovementCost movementCost )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            if ( cell == this )
                throw new ArgumentException( "Movement cost cannot be set - specified cell represents this object.", "cell" );

            if ( guessedMovementCosts == null )
                guessedMovementCosts = new Hashtable( );

            guessedMovementCosts[ cell ] = movementCost;
        }

        ///<summary>
        ///Returns false, if no path was assigned to this cell.
        ///</summary>
        public bool HasPath( RoutingCell cell )
        {
            if ( cell == null )
                throw new ArgumentNullException( "cell" );

            // A cell always has a path to itself, and GetPreviousCell returns null for it, which
            // ends a backward walk.
            if ( cell == this )
                return true;

            return ( previousCells != null && previousCells.Contains( cell ) );
        }

        ///<summary>
        ///Returns previous cell for the specified target cell.
        ///</summary>
        public RoutingCell GetPreviousCell( RoutingCell targetCell )
        {
            if ( targetCell == null )
                throw new ArgumentNullException( "targetCell" );

            // A null result marks the start of the path, not a missing entry; a missing entry
            // throws below.
            if ( targetCell == this )
                return null;

            if ( previousCells == null || ! previousCells.Contains( targetCell ) )
                throw new Exception( "Previous cell has not been assigned yet." );

            return (RoutingCell)previousCells[ targetCell ];
        }

        ///<summary>
        ///Assigns defualt path for the specified target cell.
        ///</summary>
        public void SetPreviousCell( RoutingCell previousCell, RoutingCell targetCell )
        {
            if ( previousCell == null )
                throw new ArgumentNullException( "previousCell" );

            // A cell cannot be its own predecessor, which keeps a backward walk from looping on
            // one cell.
            if ( previousCell == this )
                throw new ArgumentException( "Previous cell cannot be set - specified cell represents this object.", "previousCell" );

            if ( targetCell == null )
                throw new ArgumentNullException( "targetCell" );

            if ( targetCell == this )
                throw new ArgumentException( "Previous cell cannot be set - specified target cell represents this object.", "targetCell" );

            if ( previousCells == null )
                previousCells = new Hashtable( );

            previousCells[ targetCell ] = previousCell;
        }


        // Borders check methods

        ///<summary>
        ///Returns true, if the specified coordinate is on the bottom border of this cell.
        ///</summary>
        public bool IsOnBottomBorder( float coord )
        {
            if ( coord == bottom )
                return true;

            // Cells thinner than twice the tolerance use exact matching only, so one coordinate
            // cannot count as both top and bottom. Example: top 10, bottom 10.00001 gives height
            // 1e-05, below 2e-05.
            if ( (float)(bottom - top) < 2e-05f )
                return false;

            // Tolerance of 1e-05 absorbs float rounding; for bottom 50, a coord of 50.000005 is on
            // the border.
            return ( Math.Abs( (float)( coord - bottom ) ) <= 1e-05f );
        }

        ///<summary>
        ///Returns true, if the specified coordinate is on the top border of this cell.
        ///</summary>
        public bool IsOnTopBorder( float coord )
        {
            if ( coord == top )
                return true;

            if ( (float)(bottom - top) < 2e-05f )
                return false;

            return ( Math.Abs( (float)( coord - top ) ) <= 1e-05f );
        }

        ///<summary>
        ///Returns true, if the specified coordinate is on the left border of this cell.
        ///</summary>
        public bool IsOnLeftBorder( float coord )
        {
            if ( coord == left )
                return true;

            // Same width guard as the vertical checks, so a near-zero-width cell cannot match left
            // and right for one coordinate.
            if ( (float)(right - left) < 2e-05f )
                return false;

            return ( Math.Abs( (float)( coord - left ) ) <= 1e-05f );
        }

        ///<summary>
        ///Returns true, if the specified coordinate is on the right border of this cell.
        ///</summary>
        public bool IsOnRightBorder( float coord )
        {
            if ( coord == right )
                return true;

            if ( (float)(right - left) < 2e-05f )
                return false;

            return ( Math.Abs( (float)( coord - right ) ) <= 1e-05f );
        }

        //***************************************
        //
        // Public Properties
        //
        //***************************************

        ///<summary>
        ///Read-only. Returns the grid cell holding this cell.
        ///</summary>
        public GridCell GridCell
        {
            get { return gridCell; }
        }

        ///<summary>
        ///Read-only. Returns the row index of this cell in the grid.
        ///</summary>
        public int Row
        {
            get { return row; }
        }

        ///<summary>
        ///Read-only. Returns the column index of this cell in the grid.
        ///</summary>
        public int Column
        {
            get { return column; }
        }

        ///<summary>
        ///Read-only. Returns left border of this cell (x-coordinate in the grid).
        ///</summary>
        public float Left
        {
            get { return left; }
        }

        ///<summary>
        ///Read-only. Returns top border of this cell (y-coordinate in the grid).
        ///</summary>
        public float Top
        {
            get { return top; }
        }

        ///<summary>
        ///Read-only. Returns right border of this cell (x-coordinate in the grid).
        ///</summary>
        public float Right
        {
            get { return right; }
        }

        ///<summary>
        ///Read-only. Returns bottom border of this cell (y-coordinate in the grid).
        ///</summary>
        public float Bottom
        {
            get { return bottom; }
        }

        ///<summary>
        ///Read-only. Returns width of the cell: Right Coord - Left Coord.
        ///</summary>
        public float Width
        {
            get { return right - left; }
        }

        ///<summary>
        ///Read-only. Returns height of the cell: Bottom Coord - Top Coord.
        ///</summary>
        public float Height
        {
            get { return bottom - top; }
        }

        ///<summary>
        ///Read-only. Returns element holding this cell.
        ///</summary>
        public Element Element
        {
            get { return element; }
        }

        ///<summary>
        ///Read-only. Returns routing constraint assigned to this cell.
        ///</summary>
        public ConnectorRouting RoutingConstraint
        {
            get { return routingConstraint; }
        }

        ///<summary>
        ///Assigns routing constraint and element for this cell.
        ///</summary>
        public void SetRoutingConstraint( ConnectorRouting routingConstraint, Element element )
        {
            // DontCare is refused so that a cell always carries a concrete constraint.
            if ( routingConstraint == ConnectorRouting.DontCare )
                throw new ArgumentException( "Invalid value. ConnectorRouting.DontCare cannot be used.", "routingConstraint" );

            this.routingConstraint = routingConstraint;
            // Element is stored together with the constraint and may be null.
            this.element = element;
        }
    }
}
