/*
 * Checks the layout engines, the connector routing grid, graph layering and unit parsing. Box and
 * Connect build small pages of boxes joined by connectors. The layout tests pick an engine by
 * setting the page's LayoutStyle name and then run the engine the page returns. Two of them make
 * one layout throw from an event handler, remove the handler, add a box and lay out again. The
 * routing test checks the returned route leg by leg against the obstacle's rectangle, and the
 * graph tests use Graph objects with no page at all.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using Xunit;

namespace ScientificComputing.Tests.DrxLib
{
    public class DrariRixLayoutJobTests
    {
        /// <summary>
        /// Boxes default to 10 mm tall. The layout tests put every box at (10, 10), so any
        /// difference in position must come from the layout.
        /// </summary>
        private static ElementRectangle Box(Page page, double x, double y)
        {
            return Box(page, x, y, 10);
        }

        private static ElementRectangle Box(Page page, double x, double y, double height)
        {
            // The width is always 20 mm and (x, y) is the top-left corner, so Box(page, 0, 40)
            // spans x 0 to 20 and y 40 to 50.
            ElementRectangle box = new ElementRectangle(new Rectangle2D(x, y, 20, height, MeasurementUnitType.Millimeter));
            // Connect plugs into ConnectionPoints[0], so every box needs this one point.
            box.ConnectionPoints.Add(new ConnectionPoint(ConnectionPointType.InputOutput, ElementPointPositionType.MiddleCenter));
            page.Elements.Add(box);
            return box;
        }

        private static ConnectorLine Connect(Page page, Element from, Element to)
        {
            // The connector first runs between the two element locations and is added to the page
            // before its plug points are tied to the elements' first connection points.
            ConnectorLine connector = new ConnectorLine(from.Location, to.Location);
            page.Elements.Add(connector);
            connector.PlugPoints[0].ConnectedTo = from.ConnectionPoints[0];
            connector.PlugPoints[1].ConnectedTo = to.ConnectionPoints[0];
            return connector;
        }

        [Fact]
        public void LayoutEnginePutsConnectedElementsOnLayers()
        {
            Page page = new Page();
            ElementRectangle root = Box(page, 10, 10);
            ElementRectangle left = Box(page, 10, 10);
            ElementRectangle right = Box(page, 10, 10);
            Connect(page, root, left);
            Connect(page, root, right);

            // The engine is read from page.LayoutEngine only after the style is set. The other
            // tests cast that engine to the type the style name selects.
            page.LayoutStyle = "Hierarchical";
            page.LayoutEngine.LayoutElements();

            // Top to bottom: the children lie below the root and beside each other.
            Assert.True(left.Location.Y.Millimeter > root.Location.Y.Millimeter);
            // Both children must share one Y to three decimal places, so they sit on the same
            // layer.
            Assert.Equal(left.Location.Y.Millimeter, right.Location.Y.Millimeter, 3);
            Assert.NotEqual(left.Location.X.Millimeter, right.Location.X.Millimeter);
        }

        [Fact]
        public void TreeLayoutPicksUpNewElementsAfterALayoutThatFailed()
        {
            Page page = new Page();
            ElementRectangle root = Box(page, 10, 10);
            Connect(page, root, Box(page, 10, 10));
            page.LayoutStyle = "Tree";
            // This cast succeeds only if the "Tree" style makes the page hand back a
            // TreeLayoutEngine.
            TreeLayoutEngine engine = (TreeLayoutEngine)page.LayoutEngine;
            // Because the Continue handler throws, the first layout stops partway through and the
            // exception reaches the caller.
            ContinueTreeLayoutEventHandler failing = (sender, e) => { throw new InvalidOperationException(); };
            engine.Continue += failing;
            Assert.Throws<InvalidOperationException>(() => engine.LayoutElements());
            // With the handler removed, the next layout runs normally. It must still place the box
            // added after the failed run.
            engine.Continue -= failing;

            ElementRectangle added = Box(page, 10, 10);
            Connect(page, root, added);
            engine.LayoutElements();
            // The added box starts at the root's own (10, 10), so a larger Y shows that the second
            // layout moved it below the root.
            Assert.True(added.Location.Y.Millimeter > root.Location.Y.Millimeter);
        }

        [Fact]
        public void HierarchicalLayoutPicksUpNewElementsAfterALayoutThatFailed()
        {
            Page page = new Page();
            ElementRectangle root = Box(page, 10, 10);
            ElementRectangle child = Box(page, 10, 10);
            Connect(page, root, child);
            page.LayoutStyle = "Hierarchical";
            GraphLayoutEngineBase engine = (GraphLayoutEngineBase)page.LayoutEngine;
            FinalizeGraphLayoutEventHandler failing = (sender, e) => { throw new InvalidOperationException(); };
            // FinalizeLayout is raised on the base engine type, so a throw here fails the
            // hierarchical layout.
            engine.FinalizeLayout += failing;
            Assert.Throws<InvalidOperationException>(() => engine.LayoutElements());
            engine.FinalizeLayout -= failing;

            ElementRectangle added = Box(page, 10, 10);
            Connect(page, root, added);
            engine.LayoutElements();
            // The late child must land on the first child's layer, at the same Y but a different
            // X.
            Assert.Equal(child.Location.Y.Millimeter, added.Location.Y.Millimeter, 3);
            Assert.NotEqual(child.Location.X.Millimeter, added.Location.X.Millimeter);
        }

        [Fact]
        public void RoutingGridRoutesAroundAnElementInTheWay()
        {
            Page page = new Page();
            ElementRectangle from = Box(page, 0, 40);
            // The obstacle spans x 50 to 70 and y 20 to 70. A straight connector from the first
            // box (y 40 to 50) to the last box at x 100 would pass through it.
            ElementRectangle obstacle = Box(page, 50, 20, 50);
            ElementRectangle to = Box(page, 100, 40);
            ConnectorLine connector = Connect(page, from, to);
            // The routing engine is chosen by style name, just as the layout engine is.
            page.RoutingStyle = "Shortest Path";

            Point2DCollection route = page.RoutingEngine.GetRoute(connector, MaxLimit.NoLimit);

            Assert.NotNull(route);
            Assert.True(route.Count >= 2);
            System.Drawing.RectangleF blocked = obstacle.Bounds.ToRectangleF(MeasurementUnitType.Millimeter);
            // Shrinking the obstacle by 0.01 mm on each side gives x 50.01 to 69.99 and y 20.01 to
            // 69.99. A leg running along the obstacle's edge then does not count as crossing it.
            blocked.Inflate(-0.01f, -0.01f);
            // The first leg runs from the connector's start point to the first route point, so the
            // start point must be the starting value of previous.
            System.Drawing.PointF previous = connector.StartPoint.ToPointF(MeasurementUnitType.Millimeter);
            foreach (Point2D point in route)
            {
                System.Drawing.PointF current = point.ToPointF(MeasurementUnitType.Millimeter);
                // Each leg is straight across one axis and stays clear of the obstacle's inside.
                Assert.True(current.X == previous.X || current.Y == previous.Y);
                // Each leg becomes a rectangle of zero width or zero height spanning its two ends.
                System.Drawing.RectangleF leg = System.Drawing.RectangleF.FromLTRB(Math.Min(previous.X, current.X), Math.Min(previous.Y, current.Y), Math.Max(previous.X, current.X), Math.Max(previous.Y, current.Y));
                Assert.False(Crosses(leg, blocked));
                previous = current;
            }
        }

        private static bool Crosses(System.Drawing.RectangleF leg, System.Drawing.RectangleF box)
        {
            // The comparisons are strict. A vertical leg at x 60 from y 0 to 80 crosses (60 <
            // 69.99, 60 > 50.01, 0 < 69.99, 80 > 20.01). A leg at x 50 does not, because 50 >
            // 50.01 is false.
            return leg.Left < box.Right && leg.Right > box.Left && leg.Top < box.Bottom && leg.Bottom > box.Top;
        }
    }

    public class DrariRixGraphAndConverterTests
    {
        [Fact]
        public void AcyclicConversionTurnsTheCycleEdgeAndLayersFollowTheEdges()
        {
            Graph graph = new Graph();
            GraphNode a = new GraphNode(null), b = new GraphNode(null), c = new GraphNode(null);
            graph.Add(a); graph.Add(b); graph.Add(c);
            // The edges a→b, b→c and c→a form a three-node cycle, and b→a adds a second cycle
            // through a and b.
            graph.AddEdge(new GraphEdge(a, b, null));
            graph.AddEdge(new GraphEdge(b, c, null));
            graph.AddEdge(new GraphEdge(c, a, null));
            graph.AddEdge(new GraphEdge(b, a, null));

            GraphEdgeCollection reversed, removed;
            // The test expects exactly one edge removed and one reversed, but it does not check
            // which ones.
            graph.ConvertToAcyclicGraph(out reversed, out removed);
            Assert.Equal(1, removed.Count);
            Assert.Equal(1, reversed.Count);

            // After the conversion the layers must follow the remaining edges. That means three
            // layers, with a alone at the front of the first layer and c at the front of the
            // third.
            GraphLayerCollection layers = graph.AssignLayers(MaxLimit.NoLimit, false);
            Assert.Equal(3, layers.Count);
            Assert.Same(a, layers[0][0]);
            Assert.Same(c, layers[2][0]);
        }

        [Fact]
        public void LayerLimitMovesTheExtraNodeToTheNextLayer()
        {
            Graph graph = new Graph();
            GraphNode root = new GraphNode(null);
            graph.Add(root);
            for (int i = 0; i < 3; i++)
            {
                GraphNode child = new GraphNode(null);
                graph.Add(child);
                graph.AddEdge(new GraphEdge(root, child, null));
            }
            // A limit of two nodes per layer leaves room for only two of the three children in
            // layer 1, so the third moves to a new layer 2.
            GraphLayerCollection layers = graph.AssignLayers(new MaxLimit(2), false);
            Assert.Equal(3, layers.Count);
            Assert.Equal(2, layers[1].Count);
            Assert.Equal(1, layers[2].Count);
        }

        [Fact]
        public void MeasurementUnitTextRoundTripsAndRejectsAnUnknownUnit()
        {
            // Under the invariant culture, "12.5 cm" parses as 12.5 centimetres, and ToString
            // writes the same text back.
            MeasurementUnit unit = MeasurementUnit.Parse("12.5 cm", System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(MeasurementUnitType.Centimeter, unit.UnitType);
            Assert.Equal(12.5, unit.Value, 6);
            Assert.Equal("12.5 cm", unit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // An unknown unit word makes Parse throw FormatException rather than fall back to a
            // default unit.
            Assert.Throws<FormatException>(() => MeasurementUnit.Parse("3 parsecs", System.Globalization.CultureInfo.InvariantCulture));
        }

        // A default unit given to one parse is not kept for later parses that give none.
        [Fact]
        public void ParseWithADefaultUnitLeavesLaterPlainParsesInMillimetres()
        {
            System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
            Assert.Equal(MeasurementUnitType.Inch, MeasurementUnit.Parse("3", MeasurementUnitType.Inch, invariant).UnitType);
            Assert.Equal(MeasurementUnitType.Millimeter, MeasurementUnit.Parse("3", invariant).UnitType);
            // Under the invariant culture, the comma in "3,4" separates width 3 from height 4. The
            // default unit is applied to Width.
            Assert.Equal(MeasurementUnitType.Inch, Size2D.Parse("3,4", MeasurementUnitType.Inch, invariant).Width.UnitType);
            Assert.Equal(MeasurementUnitType.Millimeter, Size2D.Parse("3,4", invariant).Width.UnitType);
        }
    }
}
