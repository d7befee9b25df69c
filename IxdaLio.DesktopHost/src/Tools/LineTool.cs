using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Line Tool class
    /// </summary>
    [Description("Line Tool class")]
    public class LineTool : DesktopTool
    {
        #region Content Members
        /// <summary>
        /// Cursors that will be used by this tool.
        /// </summary>
        [Description("Cursors that will be used by this tool.")]
        private static Cursor[] cursors = new Cursor[]
        {
            new Cursor(typeof(DesktopHost), "Cursors.Line.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.Line_EndPoint.cur")
        };
        #endregion

        #region Members
        /// <summary>
        /// Drawing State enumeration
        /// </summary>
        [Description("Drawing State enumeration")]
        private enum DrawingState
        {
            /// <summary>
            /// The tool has only two states; a press while drawing is not supported.
            /// </summary>
            NotDrawing,
            DrawingLine
        }
        /// <summary>
        /// The current drawing state of the tool.
        /// </summary>
        [Description("The current drawing state of the tool.")]
        private DrawingState drawingState = DrawingState.NotDrawing;
        /// <summary>
        /// Points for the line.
        /// </summary>
        [Description("Points for the line.")]
        private Point[] points = new Point[3];
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public LineTool()
            : base()
        {
            CursorIndex = 0;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Build the element for the tool
        /// </summary>
        [Description("Build the element for the tool")]
        private void BuildElement()
        {
            // The element is built from the committed start and the shown end point, after any
            // Shift snapping.
            Point2D startpt = GetElementStartPoint(points[0]);
            Point2D endpt = GetElementEndPoint(points[1]);
            Element element = CreateElement(startpt, endpt);
            // Insertion, selection clearing and glue and merge commits sit between the start and
            // end events so they undo as one step.
            ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId,
                "Insert Line", "Inserting a new line element into the document");
            PageFunctionality.AddElementToPage(Viewer.Page, element, 0);
            // The selection is cleared before glue points are committed so no earlier selection
            // stays active alongside the new line.
            Viewer.Page.SelectedElements.Clear();
            Viewer.CommitVirtualGluePoints(element, element.PlugPoints[0], element.PlugPoints[1]);
            Viewer.CommitVirtualMergePoints(element);
            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
        }
        /// <summary>
        /// Creates the element between the two points; the connector tool makes a connector.
        /// </summary>
        protected virtual Element CreateElement(Point2D startpt, Point2D endpt)
        {
            return new ElementLine(startpt, endpt);
        }
        /// <summary>
        /// Check the shift key
        /// </summary>
        [Description("Check the shift key")]
        private void CheckShiftKey()
        {
            // The live Shift state is read here, so a key press or release during a drag re-snaps
            // the line at once.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                int deltaX = points[1].X - points[0].X;
                int deltaY = points[1].Y - points[0].Y;
                // The longer axis wins: a drag of 40 across and 15 down gives a horizontal line 40
                // long; a tie keeps it horizontal.
                if (Math.Abs(deltaX) >= Math.Abs(deltaY))
                {
                    points[1].X = points[0].X + deltaX;
                    points[1].Y = points[0].Y;
                }
                else
                {
                    points[1].X = points[0].X;
                    points[1].Y = points[0].Y + deltaY;
                }
            }
            else
            {
                // Without Shift the end returns to the raw mouse point kept in points[2], so
                // releasing Shift undoes the snap.
                points[1] = points[2];
            }
        }
        /// <summary>
        /// Draws the interactive drawing onto a graphics object.
        /// </summary>
        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(Graphics graphics)
        {
            if (drawingState != DrawingState.NotDrawing)
            {
                graphics.DrawLine(Pens.Black, points[0], points[1]);
            }
        }
        /// <summary>
        /// Handles the double-click event for the editor.
        /// </summary>
        [Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            if (drawingState == DrawingState.NotDrawing)
            {
                return null;
            }
            return this;
        }
        /// <summary>
        /// Every way out of a drawing session ends here so the virtual glue and merge points,
        /// cursor and state are always reset together.
        /// </summary>
        protected void OnFinishInteractiveSession(bool cancel)
        {
            if (cancel == false)
            {
                BuildElement();
            }
            // The virtual points are cleared after the element is built because the build step
            // commits them.
            Viewer.StartVirtualGluePoint = null;
            Viewer.EndVirtualGluePoint = null;
            Viewer.StartVirtualMergePoint = null;
            Viewer.EndVirtualMergePoint = null;
            CursorIndex = 0;
            drawingState = DrawingState.NotDrawing;
        }
        /// <summary>
        /// Handles the key down event for the editor.
        /// </summary>
        [Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            if (drawingState == DrawingState.NotDrawing)
            {
                return null;
            }
            if (keys.KeyCode == Keys.Escape)
            {
                OnFinishInteractiveSession(true);
                return null;
            }
            // Any other key re-checks Shift, so pressing Shift alone snaps the line without a
            // mouse move.
            CheckShiftKey();
            return this;
        }
        /// <summary>
        /// Handles the key press event for the editor.
        /// </summary>
        [Description("Handles the key press event for the editor.")]
        public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
        {
            if (drawingState == DrawingState.NotDrawing)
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
            if (drawingState == DrawingState.NotDrawing)
            {
                return null;
            }
            CheckShiftKey();
            return this;
        }
        /// <summary>
        /// Handles the mouse down event for the editor.
        /// </summary>
        [Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
            // Other buttons neither start a line nor end one; during a drag they are absorbed.
            if (button != MouseButtons.Left)
            {
                if (drawingState == DrawingState.NotDrawing)
                {
                    return null;
                }
                return this;
            }
            switch (drawingState)
            {
                case DrawingState.NotDrawing:
                    points[0] = mouse;
                    points[1] = mouse;
                    // points[2] holds the raw mouse position, apart from the snapped end in
                    // points[1].
                    points[2] = mouse;
                    CursorIndex = 1;
                    drawingState = DrawingState.DrawingLine;
                    return this;
                default:
                    throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", drawingState));
            }
        }
        /// <summary>
        /// Handles the mouse move event for the editor.
        /// </summary>
        [Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            if (drawingState == DrawingState.NotDrawing)
            {
                return null;
            }
            points[1] = mouse;
            points[2] = mouse;
            CheckShiftKey();
            return this;
        }
        /// <summary>
        /// Handles the mouse up event for the editor.
        /// </summary>
        [Description("Handles the mouse up event for the editor.")]
        public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
        {
            if (drawingState != DrawingState.NotDrawing)
            {
                if (button != MouseButtons.Left)
                {
                    return this;
                }
                // A release where the end equals the start is treated as a cancel, so a click
                // without drag adds no zero-length line.
                OnFinishInteractiveSession(points[0] == points[1]);
            }
            return null;
        }
        /// <summary>
        /// Handles the mouse wheel event for the editor.
        /// </summary>
        [Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            if (drawingState == DrawingState.NotDrawing)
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
            OnFinishInteractiveSession(cancel);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The bounding Rectangle for the tool's interactive drawing region.
        /// </summary>
        [Description("The bounding Rectangle for the tool's interactive drawing region.")]
        public override Rectangle BoundingRectangle
        {
            get
            {
                // The width and height may be negative before normalising when the drag goes up or
                // left.
                Rectangle rectangle = DesktopToolHelper.NormalizeRectangle(new Rectangle(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y));
                if (!rectangle.Size.IsEmpty)
                {
                    // One pixel is added on each axis so the line's last pixel row and column fall
                    // inside the redraw area.
                    rectangle.Width++;
                    rectangle.Height++;
                }
                return rectangle;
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
        #endregion
    }
}
