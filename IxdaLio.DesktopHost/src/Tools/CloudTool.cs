using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Line To Line Tool class
    /// </summary>
    [Description("Line To Line Tool class")]
    public class CloudTool : DesktopTool, IDesktopTool
    {
        /// <summary>
        /// Cursors that will be used by this tool.
        /// </summary>
        [Description("Cursors that will be used by this tool.")]
        private static Cursor[] cursors = new Cursor[]
        {
            new Cursor(typeof(DesktopHost), "Cursors.LineToLine.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.LineToLine_EndPoint.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.LineToLine_NextPoint.cur")
        };

        /// <summary>
        /// Drawing State enumeration
        /// </summary>
        [Description("Drawing State enumeration")]
        private enum DrawingState
        {
            /// <summary>
            /// Not drawing.
            /// </summary>
            NotDrawing = 0,

            /// <summary>
            /// Drawing line.
            /// </summary>
            DrawingLine = 1,

            /// <summary>
            /// Waiting for the next line.
            /// </summary>
            WaitingNextLine = 2
        }

        #region Instance Variables

        /// <summary>
        /// The current drawing state of the tool.
        /// </summary>
        [Description("The current drawing state of the tool.")]
        private DrawingState drawingState;

        /// <summary>
        /// Points for the mouse position unconstrained
        /// </summary>
        [Description("Points for the mouse position unconstrained")]
        private Point mousePoint = Point.Empty;

        /// <summary>
        /// Collection of points for the lines
        /// </summary>
        [Description("Collection of points for the lines")]
        public PointCollection points = new PointCollection();

        #endregion // Instance Variables

        #region Constructors and Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CloudTool()
        {
            // CursorIndex picks from the cursors array: 0 while idle, 1 after the first click, and
            // 2 while further points are being added.
            CursorIndex = 0;
        }

        #endregion // Constructors and Destructor

        #region Event Handling

        /// <summary>
        /// Build the element for the tool
        /// </summary>
        /// <param name="closeAsPolygon"></param>
        [Description("Build the element for the tool")]
        private void BuildElement(bool closeAsPolygon)
        {
            // Every tool point becomes a Point2D. The first goes through the start-point helper,
            // the last through the end-point helper, and all others through the middle-point
            // helper. With exactly two points, no middle-point conversion happens.
            Lines line_2d = new Lines();
            for (int i = 0; i < points.Count; i++)
            {
                Point2D point_2d = Point2D.Empty;
                if (i == 0)
                {
                    point_2d = GetElementStartPoint(points[i]);
                }
                else if (i == (points.Count - 1))
                {
                    point_2d = GetElementEndPoint(points[i]);
                }
                else
                {
                    point_2d = GetElementMiddlePoint(points[i]);
                }

                line_2d.Add(point_2d);
            }

            // The cloud element is built from the converted point list, not from the raw mouse
            // points.
            ElementClouds clouds = new ElementClouds(line_2d);

            // Start an atomic action (so that the inserting of the element can be undone in one step).
            ActionUtility.RaiseStartAtomicActionEvent
            (
                Owner.InstanceId,
                "Insert Lines",
                "Inserting a new line-to-line element into the document"
            );

            // Add the element to the Page.
            PageFunctionality.AddElementToPage(Viewer.Page, clouds, 0);

            // Clear the SelectedElements.
            Viewer.Page.SelectedElements.Clear();

            // Register any virtual glue or merge points.
            Viewer.CommitVirtualGluePoints(clouds, clouds.PlugPoints[0], clouds.PlugPoints[1]);
            // These glue and merge commits sit between the start and the end of the atomic action,
            // so any actions they raise are grouped with the insertion.
            Viewer.CommitVirtualMergePoints(clouds);

            // End the atomic action.
            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
        }

        /// <summary>
        /// Check the shift key
        /// </summary>
        [Description("Check the shift key")]
        private void CheckShiftKey()
        {
            // This only acts while a segment follows the mouse and there are at least two points.
            // That means a last segment exists, anchored at the point before it.
            if ((drawingState == DrawingState.DrawingLine) &&
                (points.Count >= 2))
            {
                // Shift snaps the last segment to horizontal or vertical, whichever axis has the
                // larger movement; a tie goes horizontal. Example: the previous point is (10,10)
                // and the mouse is at (40,22). Then dx=30 and dy=12, so the last point becomes
                // (40,10).
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    int x_delta = points[points.Count - 1].X - points[points.Count - 2].X;
                    int y_delta = points[points.Count - 1].Y - points[points.Count - 2].Y;
                    if (Math.Abs(x_delta) >= Math.Abs(y_delta))
                    {
                        points[points.Count - 1] = new Point(points[points.Count - 2].X + x_delta, points[points.Count - 2].Y);
                    }
                    else
                    {
                        points[points.Count - 1] = new Point(points[points.Count - 2].X, points[points.Count - 2].Y + y_delta);
                    }
                }
                else
                {
                    // Without Shift, the unconstrained mouse position is put back. Releasing Shift
                    // therefore undoes the snap. This is why mousePoint is kept apart from the
                    // points list.
                    points[points.Count - 1] = mousePoint;
                }
            }
        }

        /// <summary>
        /// Draws the interactive drawing onto a graphics object.
        /// </summary>
        /// <param name="graphics">Graphics object to draw into.</param>
        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(Graphics graphics)
        {
            if (drawingState != DrawingState.NotDrawing)
            {
                // Any drawing state has at least two points, because the first click adds two, so
                // points[0] exists here.
                Point lastPoint = points[0];
                for (int i = 1; i < points.Count; i++)
                {
                    Point nextPoint = points[i];
                    // The preview is a plain black polyline through the points, not the cloud
                    // outline that BuildElement creates.
                    graphics.DrawLine(Pens.Black, lastPoint, nextPoint);
                    lastPoint = nextPoint;
                }
            }
        }

        /// <summary>
        /// Handles the double-click event for the editor.
        /// </summary>
        /// <param name="mouse">Mouse coordinates.</param>
        /// <param name="button">Button clicked.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            // While drawing, the double click is swallowed by returning this. It does not finish
            // the outline; only Return, a right click or Revoke end the session.
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;
                
                default:
                    return this;
            }
        }

        /// <summary>
        /// Finish an interactive session - may create an element and reset the drawing state back to normal.
        /// </summary>
        /// <param name="cancel"></param>
        /// <param name="closeAsPolygon"></param>
        protected virtual void OnFinishInteractiveSession(bool cancel, bool closeAsPolygon)
        {
            // On cancel no element is built, but the cleanup below still runs.
            if (!cancel)
            {
                BuildElement(closeAsPolygon);
            }

            // Clear the virtual glue and merge hints so they do not outlive the session.
            Viewer.StartVirtualGluePoint = null;
            Viewer.EndVirtualGluePoint = null;
            Viewer.StartVirtualMergePoint = null;
            Viewer.EndVirtualMergePoint = null;
            points = new PointCollection();
            CursorIndex = 0;
            drawingState = DrawingState.NotDrawing;
        }

        /// <summary>
        /// Handles the key down event for the editor.
        /// </summary>
        /// <param name="keys">Keys.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;
                
                default:
                    // Escape discards the outline; Return builds it.
                    if (keys.KeyCode == Keys.Escape)
                    {
                        OnFinishInteractiveSession(/*cancel*/true, /*closeAsPolygon*/false);
                        return null;
                    }
                    else if (keys.KeyCode == Keys.Return)
                    {
                        OnFinishInteractiveSession
                        (
                            /*cancel*/false,
                            /*closeAsPolygon*/(keys.Modifiers == Keys.Control)
                        );

                        return null;
                    }
                    else
                    {
                        // Any other key re-runs the Shift check. Pressing Shift snaps the segment
                        // at once, without waiting for a mouse move.
                        CheckShiftKey();
                        return this;
                    }
            }
        }

        /// <summary>
        /// Handles the key press event for the editor.
        /// </summary>
        /// <param name="keys">Keys pressed.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the key press event for the editor.")]
        public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
        {
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;
                
                default:
                    return this;
            }
        }

        /// <summary>
        /// Handles the key up event for the editor.
        /// </summary>
        /// <param name="keys">Keys.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the key up event for the editor.")]
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;
                
                default:
                    // Releasing Shift restores the unconstrained mouse point right away.
                    CheckShiftKey();
                    return this;
            }
        }

        /// <summary>
        /// Handles the mouse down event for the editor.
        /// </summary>
        /// <param name="mouse">Mouse coordinates.</param>
        /// <param name="button">Button clicked.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
            if (button == MouseButtons.Right)
            {
                if (drawingState != DrawingState.NotDrawing)
                {
                    // A right click ends the session and builds the element only when there are at
                    // least two points.
                    OnFinishInteractiveSession(/*cancel*/(points.Count < 2), /*closeAsPolygon*/false);
                }

                return null;
            }
            else if (button != MouseButtons.Left)
            {
                // Other buttons are consumed while drawing, so they do not reach the editor.
                switch (drawingState)
                {
                    case DrawingState.NotDrawing:
                        return null;

                    default:
                        return this;
                }
            }

            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    // The first point is the fixed start. The second is the live end that mouse
                    // moves overwrite, so both start at the click position.
                    points.Add(mouse);
                    points.Add(mouse);
                    mousePoint = mouse;
                    drawingState = DrawingState.DrawingLine;
                    CursorIndex = 1;
                    return this;

                case DrawingState.WaitingNextLine:
                    // Avoid adding a point identical to the previous one.
                    if (points[points.Count - 1] != mouse)
                    {
                        // The new point becomes the live end. The Shift check then snaps it
                        // against the previous point at once.
                        points.Add(mouse);
                        mousePoint = mouse;
                        drawingState = DrawingState.DrawingLine;
                        CursorIndex = 2;
                        CheckShiftKey();
                    }
                    else
                    {
                        // A click on the last point adds nothing and only makes that point live
                        // again.
                        drawingState = DrawingState.DrawingLine;
                        CursorIndex = 2;
                    }
                    return this;

                default:
                    // A mouse down is only expected in NotDrawing or WaitingNextLine, because each
                    // left mouse up moves DrawingLine to WaitingNextLine.
                    throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", drawingState));
            }
        }

        /// <summary>
        /// Handles the mouse move event for the editor.
        /// </summary>
        /// <param name="mouse">Mouse coordinates.</param>
        /// <param name="button">Button pressed.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;

                default:
                    // In WaitingNextLine, moves are ignored, so the preview stays at the released
                    // point until the next click.
                    if (drawingState == DrawingState.DrawingLine)
                    {
                        points[points.Count - 1] = mouse;
                        // The raw position is stored before the Shift check, which may overwrite
                        // the last point with a snapped one.
                        mousePoint = mouse;
                        CheckShiftKey();
                    }

                    return this;
            }
        }

        /// <summary>
        /// Handles the mouse up event for the editor.
        /// </summary>
        /// <param name="mouse">Mouse coordinates.</param>
        /// <param name="button">Button clicked.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the mouse up event for the editor.")]
        public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
        {
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;

                default:
                    if (button == MouseButtons.Left)
                    {
                        // A first press released without moving leaves two equal points. A plain
                        // click therefore draws nothing and ends the session.
                        if (points.Count == 2 && points[0] == points[points.Count - 1])
                        {
                            OnFinishInteractiveSession(/*cancel*/true, /*closeAsPolygon*/false);
                            return null;
                        }

                        switch (drawingState)
                        {
                            case DrawingState.DrawingLine:
                                drawingState = DrawingState.WaitingNextLine;
                                CursorIndex = 2;
                                break;

                            default:
                                // A left mouse up is only expected in DrawingLine, since each left
                                // mouse down ends in that state.
                                throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", drawingState));
                        }
                    }

                    return this;
            }
        }

        /// <summary>
        /// Handles the mouse wheel event for the editor.
        /// </summary>
        /// <param name="mouse">Mouse coordinates.</param>
        /// <param name="delta">Wheel delta.</param>
        /// <returns>Tool that should get events; null if no new tool.</returns>
        [Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    return null;

                default:
                    return this;
            }
        }

        /// <summary>
        /// Revokes the tool from the page viewer prematurely.
        /// </summary>
        /// <param name="cancel">True if interactive tool should be cancelled; false if accepted.</param>
        [Description("Revokes the tool from the page viewer prematurely.")]
        public override void Revoke(bool cancel)
        {
            OnFinishInteractiveSession(/*cancel*/cancel, /*closeAsPolygon*/false);
        }
        #endregion // Event Handling

        #region Properties

        /// <summary>
        /// The bounding Rectangle for the tool's interactive drawing region.
        /// </summary>
        [Description("The bounding Rectangle for the tool's interactive drawing region.")]
        public override Rectangle BoundingRectangle
        {
            get
            {
                int leftmost = int.MaxValue;
                int rightmost = int.MinValue;
                int topmost = int.MaxValue;
                int bottommost = int.MinValue;
                foreach (Point point in points)
                {
                    if (point.X < leftmost)
                    {
                        leftmost = (int) point.X;
                    }
                    if (point.X > rightmost)
                    {
                        rightmost = (int) point.X;
                    }

                    if (point.Y < topmost)
                    {
                        topmost = (int) point.Y;
                    }
                    if (point.Y > bottommost)
                    {
                        bottommost = (int) point.Y;
                    }
                }

                // The rectangle spans the extreme coordinates. Example: (10,5) and (30,20) give
                // Rectangle(10,5,20,15).
                Rectangle bb = new Rectangle(leftmost, topmost, rightmost - leftmost, bottommost - topmost);
                // The extra pixel covers the far edge, so the example becomes 21 by 16.
                // Size.IsEmpty holds only when both sides are zero, so a horizontal line also
                // grows in both directions. Coincident points stay 0 by 0.
                if (!bb.Size.IsEmpty)
                {
                    bb.Width += 1;
                    bb.Height += 1;
                }

                return bb;
            }
        }

        /// <summary>
        /// Is the tool a point-to-point tool or not?
        /// </summary>
        bool IDesktopTool.ChangingEndPointOnMouseMove
        {
            get
            {
                // The last point follows the mouse, as OnMouseMove does in DrawingLine.
                return true;
            }
        }

        /// <summary>
        /// The collection of cursors for the desktop tool.
        /// </summary>
        [Description("The collection of cursors for the desktop tool.")]
        protected override Cursor[] Cursors
        {
            get
            {
                return cursors;
            }
        }

        /// <summary>
        /// The flag to indicate that this tool is used to create elements.
        /// </summary>
        [Description("The flag to indicate that this tool is used to create elements.")]
        public override bool ElementCreationTool
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The virtual point flags for the tool.
        /// </summary>
        [Description("The virtual point flags for the tool.")]
        public override DesktopVirtualPointFlags VirtualPointFlags
        {
            get
            {
                return DesktopVirtualPointFlags.DefaultForLineTools;
            }
        }


        #endregion // Properties
    }
}
