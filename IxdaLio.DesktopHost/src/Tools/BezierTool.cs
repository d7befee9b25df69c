/*
 * Builds a cubic Bezier curve from three left-button drags: the first sets the start and end
 * points, the second the first control point, the third the second control point. A DrawingState
 * field steps NotDrawing, DrawingLine, WaitingC1, DrawingC1, WaitingC2, DrawingC2 on mouse down
 * and up. Mouse moves write into the shared points array, and CheckShiftKey reapplies the Shift
 * constraint from the raw cursor kept in points[4]. Draw and BoundingRectangle read the same array
 * to preview the curve. The last release inserts the element through BuildElement, and every
 * finish or cancel path resets state through OnFinishInteractiveSession.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;

namespace IxdaLio.DesktopHost.Tools
{
    [Description("Bezier Tool class.")]
    public class BezierTool : DesktopTool, IDesktopTool
    {
        /// <summary>
        /// Drawing states alternate with a button held, while dragging a point, and with it
        /// released, while waiting for the next press.
        /// </summary>
        [Description("Drawing State enumeration")]
        enum DrawingState
        {
            NotDrawing,
            DrawingLine,
            WaitingC1,
            DrawingC1,
            WaitingC2,
            DrawingC2
        }

        /// <summary>
        /// The order matches CursorIndex: 0 idle, 1 dragging the end point, 2 the first control
        /// point, 3 the second control point.
        /// </summary>
        [Description("Cursors that will be used by this tool.")]
        static Cursor[] cursors = new Cursor[]
        {
            new System.Windows.Forms.Cursor(typeof(IxdaLio.DesktopHost.DesktopHost), "Cursors.Bezier.cur"),
            new System.Windows.Forms.Cursor(typeof(IxdaLio.DesktopHost.DesktopHost), "Cursors.Bezier_EndPoint.cur"),
            new System.Windows.Forms.Cursor(typeof(IxdaLio.DesktopHost.DesktopHost), "Cursors.Bezier_ControlPoint1.cur"),
            new System.Windows.Forms.Cursor(typeof(IxdaLio.DesktopHost.DesktopHost), "Cursors.Bezier_ControlPoint2.cur")
        };

        [Description("The current drawing state of the tool")]
        DrawingState drawingState = DrawingState.NotDrawing;
        /// <summary>
        /// Index 0 is the start, 1 and 2 are the control points, 3 is the end, and 4 is the
        /// unconstrained mouse position that CheckShiftKey restores from.
        /// </summary>
        [Description("Point for the Bezier.")]
        Point[] points = new Point[5];

        [Description("Constructor.")]
        public BezierTool()
            : base()
        {
            this.CursorIndex = 0;
        }

        [Description("Build the element for the tool")]
        void BuildElement()
        {
            DrariRix.Geometry2D.Point2D point1 = GetElementStartPoint(points[0]);
            DrariRix.Geometry2D.Point2D control1 = GetElementMiddlePoint(points[1]);
            DrariRix.Geometry2D.Point2D control2 = GetElementMiddlePoint(points[2]);
            DrariRix.Geometry2D.Point2D point2 = GetElementEndPoint(points[3]);

            // The constructor takes both endpoints before the controls, unlike the array order,
            // which keeps controls at indices 1 and 2.
            ElementBezierCurve b = new ElementBezierCurve(point1, point2, control1, control2);

            // The insert, the selection clear and both commits sit between one start and end
            // atomic action event pair.
            ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Insert Bezier", "Inserting a new Bezier element into the document");

            PageFunctionality.AddElementToPage(Viewer.Page, b, 0);
            Viewer.Page.SelectedElements.Clear();
            Viewer.CommitVirtualGluePoints(b, b.PlugPoints[0], b.PlugPoints[1]);
            Viewer.CommitVirtualMergePoints(b);

            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
        }

        [Description("Check the shift key")]
        void CheckShiftKey()
        {
            // Only the first line is constrained; the control-point states just copy back the raw
            // mouse position.
            switch (drawingState)
            {
                case DrawingState.DrawingLine:
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        int deltaX = points[3].X - points[0].X;
                        int deltaY = points[3].Y - points[0].Y;
                        // Snaps the end point to whichever axis has the larger offset, e.g. start
                        // (10,10) and mouse (50,20) give deltaX 40 and deltaY 10, so the end
                        // becomes (50,10), a horizontal line.
                        if (Math.Abs(deltaX) < Math.Abs(deltaY))
                        {
                            points[3].X = points[0].X;
                            points[3].Y = points[0].Y + deltaY;
                        }
                        else
                        {
                            points[3].X = points[0].X + deltaX;
                            points[3].Y = points[0].Y;
                        }
                    }
                    else
                        points[3] = points[4];
                    break;
                case DrawingState.DrawingC1:
                    points[1] = points[4];
                    break;
                case DrawingState.DrawingC2:
                    points[2] = points[4];
                    break;
            }
        }

        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(Graphics graphics)
        {
            // Red marks the handle being dragged and silver a finished handle; in DrawingC1
            // points[2] is still the midpoint set on mouse down, so the preview curve uses it.
            switch (drawingState)
            {
                case DrawingState.DrawingLine:
                    graphics.DrawLine(Pens.Black, points[0], points[3]);
                    break;
                case DrawingState.WaitingC1:
                    graphics.DrawLine(Pens.Black, points[0], points[3]);
                    break;
                case DrawingState.DrawingC1:
                    graphics.DrawLine(Pens.Red, points[0], points[1]);
                    graphics.DrawBezier(Pens.Black, points[0], points[1], points[2], points[3]);
                    break;
                case DrawingState.WaitingC2:
                    graphics.DrawLine(Pens.Silver, points[0], points[1]);
                    graphics.DrawBezier(Pens.Black, points[0], points[1], points[2], points[3]);
                    break;
                case DrawingState.DrawingC2:
                    graphics.DrawLine(Pens.Silver, points[0], points[1]);
                    graphics.DrawLine(Pens.Red, points[3], points[2]);
                    graphics.DrawBezier(Pens.Black, points[0], points[1], points[2], points[3]);
                    break;
            }
        }

        [Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            if (drawingState == DrawingState.NotDrawing)
                return null;
            else
                return this;
        }

        protected void OnFinishInteractiveSession(bool cancel)
        {
            // BuildElement runs before the virtual glue and merge points are cleared, because it
            // commits them onto the new element.
            if (!cancel)
                BuildElement();

            Viewer.StartVirtualGluePoint = null;
            Viewer.EndVirtualGluePoint = null;
            Viewer.StartVirtualMergePoint = null;
            Viewer.EndVirtualMergePoint = null;
            this.CursorIndex = 0;
            drawingState = DrawingState.NotDrawing;
        }

        [Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            if (drawingState == DrawingState.NotDrawing)
                return null;

            // Escape cancels through Revoke(true), so no element is inserted.
            if (keys.KeyCode == Keys.Escape)
            {
                Revoke(true);
                return null;
            }

            // Rechecking on key down makes pressing Shift snap the line at once, without waiting
            // for a mouse move.
            switch (drawingState)
            {
                case DrawingState.DrawingLine:
                    CheckShiftKey();
                    break;
                case DrawingState.DrawingC1:
                    CheckShiftKey();
                    break;
                case DrawingState.DrawingC2:
                    CheckShiftKey();
                    break;
            }

            return this;
        }

        [Description("Handles the key press event for the editor.")]
        public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
        {
            if (drawingState == DrawingState.NotDrawing)
                return null;
            return this;
        }

        [Description("Handles the key up event for the editor.")]
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            if (drawingState == DrawingState.NotDrawing)
                return null;

            // Releasing Shift restores the end point from points[4] without a mouse move.
            CheckShiftKey();

            return this;
        }

        [Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
            // Other buttons are ignored but keep the tool active while a session is in progress.
            if (button != MouseButtons.Left)
            {
                if (drawingState == DrawingState.NotDrawing)
                    return null;
                return this;
            }

            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    // Start, end and raw point all begin at the press position, giving a
                    // zero-length line until the mouse moves.
                    points[0] = mouse;
                    points[3] = mouse;
                    points[4] = mouse;
                    drawingState = DrawingState.DrawingLine;
                    this.CursorIndex = 1;
                    break;
                case DrawingState.WaitingC1:
                    points[1] = mouse;
                    // The second control point starts at the line midpoint with integer division,
                    // e.g. (0,0) and (101,40) give (50,20).
                    points[2] = new Point((points[0].X + points[3].X) / 2, (points[0].Y + points[3].Y) / 2);
                    points[4] = mouse;
                    drawingState = DrawingState.DrawingC1;
                    this.CursorIndex = 2;
                    break;
                case DrawingState.WaitingC2:
                    points[2] = mouse;
                    points[4] = mouse;
                    drawingState = DrawingState.DrawingC2;
                    this.CursorIndex = 3;
                    break;
                // A press in DrawingLine, DrawingC1 or DrawingC2 means a second press without a
                // release, and it throws.
                default:
                    throw new NotSupportedException(String.Format("Support for DrawingState.{0} is not implemented", drawingState));
            }

            return this;
        }

        [Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            switch (drawingState)
            {
                case DrawingState.DrawingLine:
                    // Both control points follow the end, so the curve stays a straight line until
                    // the control drags.
                    points[1] = mouse;
                    points[2] = mouse;
                    points[3] = mouse;
                    points[4] = mouse;

                    CheckShiftKey();
                    break;
                case DrawingState.DrawingC1:
                    points[1] = mouse;
                    points[4] = mouse;

                    CheckShiftKey();
                    break;
                case DrawingState.DrawingC2:
                    points[2] = mouse;
                    points[4] = mouse;

                    CheckShiftKey();
                    break;
                case DrawingState.NotDrawing:
                    return null;
            }

            return this;
        }

        [Description("Handles the mouse up event for the editor.")]
        public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
        {
            if (drawingState == DrawingState.NotDrawing)
                return null;

            if (button != MouseButtons.Left)
                return this;

            // A click without a drag leaves start and end equal and cancels the session. Indices 0
            // and 3 change only before the first release, so this check can only fire then.
            if(points[0] == points[3])
            {
                OnFinishInteractiveSession(true);
                return null;
            }

            switch (drawingState)
            {
                case DrawingState.DrawingLine:
                    drawingState = DrawingState.WaitingC1;
                    this.CursorIndex = 2;
                    return this;
                case DrawingState.DrawingC1:
                    drawingState = DrawingState.WaitingC2;
                    this.CursorIndex = 3;
                    return this;
                case DrawingState.DrawingC2:
                    OnFinishInteractiveSession(false);
                    return null;
                // A release while waiting for a control point had no matching press in this tool,
                // and it throws.
                default:
                    throw new NotSupportedException(String.Format("Support for DrawingState.{0} is not implemented", drawingState));
            }
        }

        [Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            if (drawingState == DrawingState.NotDrawing)
                return null;
            return this;
        }

        [Description("Revokes the tool from the page viewer prematurely.")]
        public override void Revoke(bool cancel)
        {
            this.OnFinishInteractiveSession(cancel);
        }

        [Description("The bounding Rectangle for the tool's interactive drawing.")]
        public override Rectangle BoundingRectangle
        {
            get
            {
                Point[] boundsPoints = null;

                // Only points shown in the preview are included. In DrawingC1 and WaitingC2
                // points[2] is the midpoint of the start and end, so it is already inside their
                // bounds.
                switch (drawingState)
                {
                    case DrawingState.NotDrawing:
                        return Rectangle.Empty;
                    case DrawingState.DrawingLine:
                        boundsPoints = new Point[] { points[0], points[3] };
                        break;
                    case DrawingState.WaitingC1:
                        boundsPoints = new Point[] { points[0], points[3] };
                        break;
                    case DrawingState.DrawingC1:
                        boundsPoints = new Point[] { points[0], points[3], points[1] };
                        break;
                    case DrawingState.WaitingC2:
                        boundsPoints = new Point[] { points[0], points[3], points[1] };
                        break;
                    case DrawingState.DrawingC2:
                        boundsPoints = new Point[] { points[0], points[3], points[1], points[2] };
                        break;
                }

                // The extreme initial values guarantee that the first point sets all four edges.
                int left = int.MaxValue;
                int right = int.MinValue;
                int top = int.MaxValue;
                int bottom = int.MinValue;

                foreach (Point point in boundsPoints)
                {
                    if (point.X < left)
                        left = point.X;
                    if (point.X > right)
                        right = point.X;
                    if (point.Y < top)
                        top = point.Y;
                    if (point.Y > bottom)
                        bottom = point.Y;
                }

                // The extra pixel covers the right and bottom edge pixels of the drawn lines, e.g.
                // (10,10) to (10,30) gives (10,10,1,21). It is skipped only when both sides are
                // zero, leaving an empty rectangle.
                Rectangle rectangle = new Rectangle(left, top, right-left, bottom-top);
                if (!rectangle.Size.IsEmpty)
                {
                    rectangle.Width += 1;
                    rectangle.Height += 1;
                }
                return rectangle;
            }
        }

        bool IDesktopTool.ChangingEndPointOnMouseMove
        {
            // True only while a mouse button is held during the first drag, the only phase that
            // moves the end point.
            get { return Control.MouseButtons != MouseButtons.None && drawingState == DrawingState.DrawingLine; }
        }

        [Description("The collection of cursors for the desktop tool.")]
        protected override Cursor[] Cursors
        {
            // All instances share the single static cursor array.
            get { return BezierTool.cursors; }
        }

        [Description("The flag to indicate that this tool is used to create elements.")]
        public override bool ElementCreationTool
        {
            get { return true; }
        }

        [Description("The virtual point flags for the tool.")]
        public override DesktopVirtualPointFlags VirtualPointFlags
        {
            get { return DesktopVirtualPointFlags.DefaultForLineTools; }
        }
    }
}
