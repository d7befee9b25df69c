using System;
using System.Collections;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The grid a routing engine finds connector routes on. The container's area is one grid
	/// cell, split by the borders of the elements that connectors must go around into routing
	/// cells; a route is the cheapest chain of passable cells (A* search with the engine's
	/// movement cost) from the cell of the start point to the cell of the end point, drawn
	/// through the cell centres with right-angle bends. Coordinates are millimetres.
	/// </summary>
	public sealed class RoutingGrid
	{
		/// <summary>
		/// The sides a route can leave a routing cell by.
		/// </summary>
		public enum RoutingDirection
		{
			Left,
			Right,
			Top,
			Bottom
		}

		private const MeasurementUnitType GridUnit = MeasurementUnitType.Millimeter;

		// Free space kept around the elements, so routes can pass outside all of them.
		private const float Margin = 20.0f;

		private RoutingEngineBase engine;
		private GridCell gridCell;
		private bool needUpdate = true;
		private SimpleElementCollection ignoredElements = new SimpleElementCollection();
		private Hashtable elementBounds = new Hashtable();

		public RoutingGrid(RoutingEngineBase engine)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");
			this.engine = engine;
		}

		/// <summary>
		/// Whether the grid has to be built again before the next route.
		/// </summary>
		public bool NeedUpdate
		{
			get { return needUpdate; }
		}

		/// <summary>
		/// The elements the route being searched may cross: the ones its connector is plugged to.
		/// </summary>
		public SimpleElementCollection IgnoredElements
		{
			get { return ignoredElements; }
		}

		/// <summary>
		/// Marks the grid out of date; with updateImmediately it is built again at once.
		/// </summary>
		public void Update(bool updateImmediately)
		{
			needUpdate = true;
			if (updateImmediately)
				Build(PointF.Empty, PointF.Empty);
		}

		/// <summary>
		/// The bounds of the element in the grid's coordinates.
		/// </summary>
		public RectangleF GetElementBounds(Element element)
		{
			if (elementBounds.Contains(element))
				return (RectangleF)elementBounds[element];
			return element.Bounds.ToRectangleF(GridUnit);
		}

		/// <summary>
		/// How routes may cross the element, from the engine's rules.
		/// </summary>
		public ConnectorRouting GetElementRoutingConstraint(Element element)
		{
			bool aroundHorizontally = engine.NeedRouteAroundHorizontally(element);
			bool aroundVertically = engine.NeedRouteAroundVertically(element);
			if (aroundHorizontally && aroundVertically)
				return ConnectorRouting.DontRouteAround;
			if (aroundHorizontally)
				return ConnectorRouting.RouteThroughOnlyVertically;
			if (aroundVertically)
				return ConnectorRouting.RouteThroughOnlyHorizontally;
			return ConnectorRouting.RouteThrough;
		}

		/// <summary>
		/// The routing cell next to cell on the given side, or null at the border of the grid.
		/// </summary>
		public RoutingCell GetNeighbourRoutingCell(RoutingCell cell, RoutingDirection direction, PointF point)
		{
			GridCell owner = cell.GridCell;
			int row = cell.Row;
			int column = cell.Column;
			switch (direction)
			{
				case RoutingDirection.Left: column--; break;
				case RoutingDirection.Right: column++; break;
				case RoutingDirection.Top: row--; break;
				case RoutingDirection.Bottom: row++; break;
			}
			int columns = owner.HorizontalGrid.Count - 1;
			int rows = owner.VerticalGrid.Count - 1;
			if (row < 0 || column < 0 || row >= rows || column >= columns)
				return null;
			return (RoutingCell)owner.RoutingCells[owner.GetRoutingCellIndex(row, column)];
		}

		/// <summary>
		/// The routing points (without the start and end point) of a route for the connector
		/// around the elements in its way; null when there is none, or when it needs more points
		/// than maxRoutingPointsCount.
		/// </summary>
		public Point2DCollection GetRoute(Element routingElement, MaxLimit maxRoutingPointsCount)
		{
			PointF start = routingElement.StartPoint.ToPointF(GridUnit);
			PointF end = routingElement.EndPoint.ToPointF(GridUnit);

			ignoredElements.Clear();
			foreach (PlugPoint plugPoint in routingElement.PlugPoints)
			{
				if (plugPoint.ConnectedTo != null && plugPoint.ConnectedTo.Owner != null && !ignoredElements.Contains(plugPoint.ConnectedTo.Owner))
					ignoredElements.Add(plugPoint.ConnectedTo.Owner);
			}

			Build(start, end);

			RoutingCell startCell = gridCell.GetRoutingCellFromPoint(start);
			RoutingCell endCell = gridCell.GetRoutingCellFromPoint(end);
			if (startCell == null || endCell == null)
				return null;

			ArrayList cells = FindPath(startCell, endCell, start, end);
			if (cells == null)
				return null;

			ArrayList points = BuildPoints(cells, start, end);
			if (!maxRoutingPointsCount.IsInfinite && points.Count > maxRoutingPointsCount.Value)
				return null;
			return ToRoute(points);
		}

		/// <summary>
		/// A route that ignores all elements: one bend, or two across the middle of the way in
		/// the layout direction of the container.
		/// </summary>
		public Point2DCollection GetRouteWithoutConstraints(Element routingElement)
		{
			PointF start = routingElement.StartPoint.ToPointF(GridUnit);
			PointF end = routingElement.EndPoint.ToPointF(GridUnit);
			ArrayList points = new ArrayList();
			if (start.X != end.X && start.Y != end.Y)
			{
				LayoutDirection direction = engine.Container.LayoutDirection;
				if (direction == LayoutDirection.TopToBottom || direction == LayoutDirection.BottomToTop)
				{
					float middle = (start.Y + end.Y) / 2;
					points.Add(new PointF(start.X, middle));
					points.Add(new PointF(end.X, middle));
				}
				else
				{
					float middle = (start.X + end.X) / 2;
					points.Add(new PointF(middle, start.Y));
					points.Add(new PointF(middle, end.Y));
				}
			}
			return ToRoute(points);
		}

		#region Grid building

		// Builds the grid over the elements of the container and the two route ends.
		private void Build(PointF start, PointF end)
		{
			elementBounds.Clear();
			SimpleElementCollection obstacles = new SimpleElementCollection();
			float left = Math.Min(start.X, end.X);
			float top = Math.Min(start.Y, end.Y);
			float right = Math.Max(start.X, end.X);
			float bottom = Math.Max(start.Y, end.Y);
			foreach (Element element in engine.Container.Elements)
			{
				if (element.IsConnector || !element.Visible)
					continue;
				RectangleF bounds = element.Bounds.ToRectangleF(GridUnit);
				elementBounds[element] = bounds;
				left = Math.Min(left, bounds.Left);
				top = Math.Min(top, bounds.Top);
				right = Math.Max(right, bounds.Right);
				bottom = Math.Max(bottom, bounds.Bottom);
				if (GetElementRoutingConstraint(element) != ConnectorRouting.RouteThrough || ignoredElements.Contains(element))
					obstacles.Add(element);
			}
			gridCell = new GridCell(this, 0, 0, left - Margin, top - Margin, right + Margin, bottom + Margin);
			foreach (Element element in obstacles)
				gridCell.Elements.Add(element);
			gridCell.BuildRoutingCells();
			needUpdate = false;
		}

		#endregion

		#region Path search

		// Whether a route may leave (or enter) the cell moving in the given direction.
		private bool CanPass(RoutingCell cell, RoutingDirection direction)
		{
			if (cell.Element != null && ignoredElements.Contains(cell.Element))
				return true;
			bool horizontal = direction == RoutingDirection.Left || direction == RoutingDirection.Right;
			switch (cell.RoutingConstraint)
			{
				case ConnectorRouting.RouteThrough:
					return true;
				case ConnectorRouting.RouteThroughOnlyHorizontally:
					return horizontal;
				case ConnectorRouting.RouteThroughOnlyVertically:
					return !horizontal;
			}
			return false;
		}

		private static PointF Center(RoutingCell cell)
		{
			return new PointF((cell.Left + cell.Right) / 2, (cell.Top + cell.Bottom) / 2);
		}

		private static RoutingDirection DirectionBetween(RoutingCell from, RoutingCell to)
		{
			if (to.Column < from.Column) return RoutingDirection.Left;
			if (to.Column > from.Column) return RoutingDirection.Right;
			if (to.Row < from.Row) return RoutingDirection.Top;
			return RoutingDirection.Bottom;
		}

		// A* over the routing cells. Costs are kept on the cells, keyed by the start cell.
		private ArrayList FindPath(RoutingCell startCell, RoutingCell endCell, PointF start, PointF end)
		{
			foreach (RoutingCell cell in gridCell.RoutingCells)
				cell.ResetRoutingPathData();

			ArrayList open = new ArrayList();
			Hashtable closed = new Hashtable();
			Hashtable values = new Hashtable();
			open.Add(startCell);
			values[startCell] = Guess(startCell, end, start, end);

			RoutingDirection[] directions = new RoutingDirection[] { RoutingDirection.Left, RoutingDirection.Right, RoutingDirection.Top, RoutingDirection.Bottom };
			while (open.Count > 0)
			{
				RoutingCell current = (RoutingCell)open[0];
				foreach (RoutingCell candidate in open)
				{
					if ((double)values[candidate] < (double)values[current])
						current = candidate;
				}
				if (current == endCell)
					break;
				open.Remove(current);
				closed[current] = current;

				MovementCost currentCost = current.GetDeterminedMovementCost(startCell);
				RoutingCell previous = current.GetPreviousCell(startCell);
				PointF currentPoint = current == startCell ? start : Center(current);
				foreach (RoutingDirection direction in directions)
				{
					RoutingCell next = GetNeighbourRoutingCell(current, direction, currentPoint);
					if (next == null || closed.Contains(next) || next == startCell)
						continue;
					if (!CanPass(current, direction) || !CanPass(next, direction))
						continue;
					PointF nextPoint = next == endCell ? end : Center(next);
					int turns = currentCost.Turns;
					if (previous != null && DirectionBetween(previous, current) != direction)
						turns++;
					MovementCost cost = new MovementCost(new SizeF(
						currentCost.Distance.Width + Math.Abs(nextPoint.X - currentPoint.X),
						currentCost.Distance.Height + Math.Abs(nextPoint.Y - currentPoint.Y)), turns);
					double value = engine.GetMovementCostValue(cost, start, end);
					if (next.HasDeterminedMovementCost(startCell)
						&& engine.GetMovementCostValue(next.GetDeterminedMovementCost(startCell), start, end) <= value)
						continue;
					next.SetDeterminedMovementCost(startCell, cost);
					next.SetPreviousCell(current, startCell);
					MovementCost guess = new MovementCost(new SizeF(Math.Abs(end.X - nextPoint.X), Math.Abs(end.Y - nextPoint.Y)), 0);
					next.SetGuessedMovementCost(startCell, guess);
					values[next] = value + engine.GetMovementCostValue(guess, start, end);
					if (!open.Contains(next))
						open.Add(next);
				}
			}
			if (endCell != startCell && !endCell.HasPath(startCell))
				return null;

			ArrayList cells = new ArrayList();
			for (RoutingCell cell = endCell; cell != null; cell = cell.GetPreviousCell(startCell))
				cells.Insert(0, cell);
			return cells;
		}

		private double Guess(RoutingCell cell, PointF target, PointF start, PointF end)
		{
			PointF center = Center(cell);
			return engine.GetMovementCostValue(new MovementCost(new SizeF(Math.Abs(target.X - center.X), Math.Abs(target.Y - center.Y)), 0), start, end);
		}

		#endregion

		#region Route points

		// The bends of the route through the centres of the cells, from start to end.
		private static ArrayList BuildPoints(ArrayList cells, PointF start, PointF end)
		{
			ArrayList path = new ArrayList();
			path.Add(start);
			if (cells.Count == 1)
			{
				path.Add(new PointF(end.X, start.Y));
			}
			else
			{
				// The first and last legs bend so that they meet the chain of centres at a right
				// angle: a horizontal chain is reached by a vertical leg and the other way round.
				PointF first = Center((RoutingCell)cells[0]);
				bool firstHorizontal = DirectionBetween((RoutingCell)cells[0], (RoutingCell)cells[1]) <= RoutingDirection.Right;
				path.Add(firstHorizontal ? new PointF(start.X, first.Y) : new PointF(first.X, start.Y));
				for (int i = 1; i < cells.Count - 1; i++)
					path.Add(Center((RoutingCell)cells[i]));
				PointF last = Center((RoutingCell)cells[cells.Count - 1]);
				bool lastHorizontal = DirectionBetween((RoutingCell)cells[cells.Count - 2], (RoutingCell)cells[cells.Count - 1]) <= RoutingDirection.Right;
				path.Add(lastHorizontal ? new PointF(end.X, last.Y) : new PointF(last.X, end.Y));
			}
			path.Add(end);

			// Only the bends stay: repeated points and points on a straight run are dropped.
			ArrayList bends = new ArrayList();
			for (int i = 1; i < path.Count - 1; i++)
			{
				PointF before = bends.Count > 0 ? (PointF)bends[bends.Count - 1] : (PointF)path[0];
				PointF point = (PointF)path[i];
				PointF after = (PointF)path[i + 1];
				if (point == before || point == after)
					continue;
				bool straight = (before.X == point.X && point.X == after.X) || (before.Y == point.Y && point.Y == after.Y);
				if (!straight)
					bends.Add(point);
			}
			return bends;
		}

		private static Point2DCollection ToRoute(ArrayList points)
		{
			Point2DCollection route = new Point2DCollection();
			foreach (PointF point in points)
				route.Add(new Point2D(point, GridUnit));
			return route;
		}

		#endregion
	}
}
