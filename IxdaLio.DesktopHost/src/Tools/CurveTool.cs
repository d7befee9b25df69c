/*
 * Lets the user draw a curve in three mouse steps: press and drag from the start point to the end
 * point, release, then press and drag to place one control point and release to insert the
 * element. The drawingState field decides how each mouse and key handler reacts. The four-slot
 * points array is the state they share: handlers write mouse positions into it, CheckShiftKey
 * derives the end or control point from the raw position, and Draw and BoundingRectangle read it
 * back for the live preview. OnFinishInteractiveSession ends a session, building the element
 * through BuildElement and CreateElement unless cancelled, then resetting the viewer's virtual
 * points, the cursor and the state.
 */
namespace IxdaLio.DesktopHost.Tools
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Actions;
    using IxdaLio.DrariRix.Geometry2D;

    /// <summary>
    /// Curve tool class.
    /// </summary>
    [Description("Curve tool class.")]
    public class CurveTool : DesktopTool, IDesktopTool
    {
        /// <summary>
        /// Cursors that will be used by this tool.
        /// </summary>
        [Description("Cursors that will be used by this tool.")]
        private static Cursor[] cursors = new Cursor[]
                                              {
                                                  new Cursor(typeof(DesktopHost), "Cursors.Curve.cur"),
                                                  new Cursor(typeof(DesktopHost), "Cursors.Curve_EndPoint.cur"),
                                                  new Cursor(typeof(DesktopHost), "Cursors.Curve_ControlPoint.cur"),
                                              };

        /// <summary>
        /// Drawing State enumeration
        /// </summary>
        [Description("Drawing State enumeration")]
        private enum DrawingState
        { 
            /// <summary>
            /// Idle; handlers return null and the next left press starts a new curve.
            /// </summary>
            NotDrawing,

            /// <summary>
            /// The left button is held and the end point follows the mouse, optionally snapped by
            /// Shift.
            /// </summary>
            DrawingLine,

            /// <summary>
            /// The start and end points are fixed and the tool waits for a left press to begin
            /// placing the control point.
            /// </summary>
            WaitingC1,
            
            /// <summary>
            /// The left button is held and the control point follows the mouse; releasing it builds
            /// the element.
            /// </summary>
            DrawingC1,
        }

        /// <summary>
        /// The current drawing state of the tool
        /// </summary>
        [Description("The current drawing state of the tool")]
        private DrawingState drawingState;

        /// <summary>
        /// Points for the Curve.
        /// </summary>
        [Description("Points for the Curve.")]
        private Point[] points = new Point[4];

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CurveTool()
        {
            // Index 0 is the idle cursor; OnMouseDown switches to 1 while the end point is dragged
            // and to 2 for the control point, and OnFinishInteractiveSession restores 0.
            this.CursorIndex = 0;
        }

        /// <summary>
        /// Gets BoundingRectangle.
        /// </summary>
        [Description("The bounding Rectangle for the tool's interactive drawing region.")]
        public override Rectangle BoundingRectangle
        {
            get
            {
                // This local array is separate from the field and lists only the points that the
                // preview draws in the current state, so the box covers exactly what Draw paints.
                Point[] points = null;

                switch (this.drawingState)
                {
                    case DrawingState.NotDrawing:
                        return Rectangle.Empty;
                    case DrawingState.DrawingLine:
                        points = new Point[] { this.points[0], this.points[2] };
                        break;
                    case DrawingState.WaitingC1:
                        points = new Point[] { this.points[0], this.points[2] };
                        break;
                    // Because Draw uses the control point as both inner points of the Bezier, the
                    // curve stays inside the triangle of these three points, so their extremes
                    // bound it.
                    case DrawingState.DrawingC1:
                        points = new Point[] { this.points[0], this.points[2], this.points[1] };
                        break;
                }

                // Starting from the opposite extremes lets the first point set all four bounds;
                // the array is never empty here because the idle state has already returned.
                int minimumX = int.MaxValue;
                int maximumX = int.MinValue;
                int minimumY = int.MaxValue;
                int maximumY = int.MinValue;

                foreach (Point point in points)
                {
                    if (point.X < minimumX)
                    {
                        minimumX = point.X;
                    }

                    if (point.X > maximumX)
                    {
                        maximumX = point.X;
                    }

                    if (point.Y < minimumY)
                    {
                        minimumY = point.Y;
                    }

                    if (point.Y > maximumY)
                    {
                        maximumY = point.Y;
                    }
                }

                // Example: points (2,3) and (12,3) give a rectangle at (2,3) that is 10 wide and 0
                // high.
                Rectangle rectangle = new Rectangle(minimumX, minimumY, maximumX - minimumX, maximumY - minimumY);

                // IsEmpty is true only when width and height are both zero, so the horizontal
                // example above grows to 11 by 1 and still covers the one-pixel line. Two
                // identical points stay 0 by 0.
                if (!rectangle.Size.IsEmpty)
                {
                    rectangle.Width += 1;
                    rectangle.Height += 1;
                }

                return rectangle;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IDesktopTool.ChangingEndPointOnMouseMove.
        /// </summary>
        bool IDesktopTool.ChangingEndPointOnMouseMove
        {
            get
            {
                // Reads the live button state rather than an event argument, so this is true only
                // while a button is held and the end point is being dragged.
                return Control.MouseButtons != MouseButtons.None && this.drawingState == DrawingState.DrawingLine;
            }
        }

        /// <summary>
        /// Gets Cursors.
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
        /// Gets a value indicating whether ElementCreationTool.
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
        /// Gets VirtualPointFlags.
        /// </summary>
        [Description("The virtual point flags for the tool.")]
        public override DesktopVirtualPointFlags VirtualPointFlags
        {
            get
            {
                return DesktopVirtualPointFlags.DefaultForLineTools;
            }
        }

        /// <summary>
        /// Build the element for the tool
        /// </summary>
        [Description("Build the element for the tool")]
        private void BuildElement()
        {
            // The three preview points are passed to base methods to get the element's points; the
            // raw mouse copy in slot 3 is not used.
            var startPoint = this.GetElementStartPoint(this.points[0]);
            var middlePoint = this.GetElementMiddlePoint(this.points[1]);
            var endPoint = this.GetElementEndPoint(this.points[2]);

            // The element is created before the atomic action begins; only the page insertion and
            // the glue and merge commits fall between the start and end events.
            var curve = this.CreateElement(startPoint, endPoint, middlePoint);
            ActionUtility.RaiseStartAtomicActionEvent(this.Owner.InstanceId, "Insert Curve", "Inserting a new curve element into the document");

            PageFunctionality.AddElementToPage(this.Viewer.Page, curve, 0);
            this.Viewer.Page.SelectedElements.Clear();

            // Commits run while the viewer's virtual glue and merge points still hold their
            // values, because OnFinishInteractiveSession clears them only after this method
            // returns.
            this.Viewer.CommitVirtualGluePoints(curve, curve.PlugPoints[0], curve.PlugPoints[1]);
            this.Viewer.CommitVirtualMergePoints(curve);

            ActionUtility.RaiseEndAtomicActionEvent(this.Owner.InstanceId, false);
        }

        /// <summary>
        /// Creates the element through the three points; the circular arc tool makes an arc.
        /// </summary>
        protected virtual Element CreateElement(Point2D startPoint, Point2D endPoint, Point2D middlePoint)
        {
            // Overriding this changes the element kind while reusing all of the interaction. Note
            // the argument order: start, end, then control point, which differs from the order of
            // the points array.
            return new ElementCurve(startPoint, endPoint, middlePoint);
        }

        /// <summary>
        /// Check the shift key
        /// </summary>
        [Description("Check the shift key")]
        private void CheckShiftKey()
        {
            switch (this.drawingState)
            {
                case DrawingState.DrawingLine:
                    // Without Shift, the end point simply copies the raw mouse position kept in
                    // slot 3, which also restores it after Shift is released.
                    if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                    {
                        this.points[2] = this.points[3];
                    }
                    else
                    {
                        // The deltas are measured from the current end point, which the callers
                        // have just set to the raw mouse position unless Shift already snapped it;
                        // snapping again keeps the same axis.
                        int deltaX = this.points[2].X - this.points[0].X;
                        int deltaY = this.points[2].Y - this.points[0].Y;

                        // The longer axis wins. Example: start (10,10) and mouse (14,30) give
                        // deltas 4 and 20, so the end snaps vertically to (10,30). Equal deltas
                        // snap horizontally.
                        if (Math.Abs(deltaX) < Math.Abs(deltaY))
                        {
                            this.points[2].X = this.points[0].X;
                            this.points[2].Y = this.points[0].Y + deltaY;
                        }
                        else
                        {
                            this.points[2].X = this.points[0].X + deltaX;
                            this.points[2].Y = this.points[0].Y;
                        }
                    }

                    break;
                case DrawingState.DrawingC1:
                    // Shift has no effect on the control point; it always follows the raw mouse
                    // position.
                    this.points[1] = this.points[3];

                    break;
            }
        }

        /// <summary>
        /// Draws the interactive drawing onto a graphics object.
        /// </summary>
        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(Graphics graphics)
        {
            switch (this.drawingState)
            {
                case DrawingState.DrawingLine:
                    graphics.DrawLine(Pens.Black, this.points[0], this.points[2]);
                    break;
                case DrawingState.WaitingC1:
                    graphics.DrawLine(Pens.Black, this.points[0], this.points[2]);
                    break;
                case DrawingState.DrawingC1:
                    // The red lines show the guide from each end point to the control point.
                    graphics.DrawLine(Pens.Red, this.points[0], this.points[1]);
                    graphics.DrawLine(Pens.Red, this.points[2], this.points[1]);
                    // The control point is passed for both inner points of the cubic Bezier, so
                    // the preview bends toward that single point.
                    graphics.DrawBezier(Pens.Black, this.points[0], this.points[1], this.points[1], this.points[2]);
                    break;
            }
        }

        /// <summary>
        /// Handles the double-click event for the editor.
        /// </summary>
        [Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            // A double-click starts or ends nothing; it only keeps an active session alive.
            if (this.drawingState == DrawingState.NotDrawing)
            {
                return null;
            }

            return this;
        }

        /// <summary>
        /// Handles the Finish Interactive Session
        /// </summary>
        /// <param name="cancel">Flag to indicate Cancelling the tool or not.</param>
        protected void OnFinishInteractiveSession(bool cancel)
        {
            // A cancelled session discards the points without touching the page.
            if (!cancel)
            {
                this.BuildElement();
            }

            this.Viewer.StartVirtualGluePoint = null;
            this.Viewer.EndVirtualGluePoint = null;
            this.Viewer.StartVirtualMergePoint = null;
            this.Viewer.EndVirtualMergePoint = null;
            this.CursorIndex = 0;
            // Returning to the idle state makes every handler return null until the next left
            // press.
            this.drawingState = DrawingState.NotDrawing;
        }

        /// <summary>
        /// Handles the key down event for the editor.
        /// </summary>
        [Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            if (this.drawingState == DrawingState.NotDrawing)
            {
                return null;
            }

            // Escape cancels through Revoke, so no element is built.
            if (keys.KeyCode == Keys.Escape)
            {
                this.Revoke(true);
                return null;
            }

            // Re-running the snap here makes pressing Shift take effect at once, without waiting
            // for the mouse to move.
            switch (this.drawingState)
            {
                case DrawingState.DrawingLine:
                    this.CheckShiftKey();
                    break;
                case DrawingState.DrawingC1:
                    this.CheckShiftKey();
                    break;
            }

            return this;
        }

        /// <summary>
        /// Handles the key press event for the editor.
        /// </summary>
        [Description("Handles the key press event for the editor.")]
        public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
        {
            if (this.drawingState == DrawingState.NotDrawing)
            {
                return null;
            }

            return this;
        }

        /// <summary>
        /// Handles the key up event for the editor.
        /// </summary>
        [Description("Handles the key up event for the editor.")]
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            if (this.drawingState == DrawingState.NotDrawing)
            {
                return null;
            }

            // Releasing Shift restores the unsnapped end point from slot 3 straight away.
            this.CheckShiftKey();

            return this;
        }

        /// <summary>
        /// Handles the mouse down event for the editor.
        /// </summary>
        [Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
            // Other buttons never change the state; they only report whether a session is in
            // progress.
            if (button != MouseButtons.Left)
            {
                if (this.drawingState == DrawingState.NotDrawing)
                {
                    return null;
                }

                return this;
            }

            // Only the idle and waiting states begin a step on a left press; any other state
            // reaches the exception below.
            switch (this.drawingState)
            {
                case DrawingState.NotDrawing:
                    // Start and end begin at the same spot, so a press and release without
                    // movement is detected in OnMouseUp and cancelled.
                    this.points[0] = mouse;
                    this.points[2] = mouse;
                    this.points[3] = mouse;
                    this.drawingState = DrawingState.DrawingLine;
                    this.CursorIndex = 1;

                    return this;
                case DrawingState.WaitingC1:
                    // Slot 3 keeps the raw position that CheckShiftKey copies into the control
                    // point.
                    this.points[1] = mouse;
                    this.points[3] = mouse;
                    this.drawingState = DrawingState.DrawingC1;
                    this.CursorIndex = 2;

                    return this;
            }

            throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", this.drawingState));
        }

        /// <summary>
        /// Handles the mouse move event for the editor.
        /// </summary>
        [Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            switch (this.drawingState)
            {
                case DrawingState.DrawingLine:
                    // The control slot also tracks the mouse here, but nothing reads it until the
                    // WaitingC1 press overwrites it.
                    this.points[1] = mouse;
                    this.points[2] = mouse;
                    this.points[3] = mouse;

                    // Slot 2 was just set to the raw mouse position, so this either keeps it or
                    // snaps it to the axis through the start point.
                    this.CheckShiftKey();

                    break;
                case DrawingState.DrawingC1:
                    this.points[1] = mouse;
                    this.points[3] = mouse;

                    this.CheckShiftKey();

                    break;
                case DrawingState.NotDrawing:
                    return null;
            }

            return this;
        }

        /// <summary>
        /// Handles the mouse up event for the editor.
        /// </summary>
        [Description("Handles the mouse up event for the editor.")]
        public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
        {
            if (this.drawingState == DrawingState.NotDrawing)
            {
                return null;
            }

            if (button != MouseButtons.Left)
            {
                return this;
            }

            // Identical start and end points mean a zero-length curve, for example a click without
            // a drag or a Shift snap back onto the start, so the session is cancelled. In
            // DrawingC1 slot 2 no longer changes, so this compares the values fixed in the first
            // step.
            if (this.points[0] == this.points[2])
            {
                this.OnFinishInteractiveSession(true);
                return null;
            }

            switch (this.drawingState)
            {
                // The first release fixes the end point and waits for the next press to place the
                // control point.
                case DrawingState.DrawingLine:
                    this.drawingState = DrawingState.WaitingC1;
                    this.CursorIndex = 2;

                    return this;
                case DrawingState.DrawingC1:
                    // The second release builds the curve from the three points and returns the
                    // tool to idle.
                    this.OnFinishInteractiveSession(false);
                    return null;
            }

            throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", this.drawingState));
        } 

        /// <summary>
        /// Handles the mouse wheel event for the editor.
        /// </summary>
        [Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            // The wheel is accepted while a session is active but changes no state.
            if (this.drawingState == DrawingState.NotDrawing)
            {
                return null;
            }

            return this;
        }

        /// <summary>
        /// Revokes the tool from the page viewer prematurely.
        /// </summary>
        [Description("Revokes the tool from the page viewer prematurely.")]
        public override void Revoke(bool cancel)
        {
            // Both Escape and outside callers end the session the same way; passing false builds
            // the element from the current points.
            this.OnFinishInteractiveSession(cancel);
        }
    }
}
