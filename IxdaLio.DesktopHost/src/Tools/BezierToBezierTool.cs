/*
 * Lets the user draw a chain of connected cubic Bezier segments with the mouse, then inserts them
 * into the viewer's page as one element. A state machine in drawingState steps through placing the
 * first end point, dragging each control point and starting further segments. The points array
 * holds the segment being edited, while bezierPoints collects finished segments four points at a
 * time. Mouse and key handlers update both, CheckShiftKey applies the Shift constraint, and Draw
 * and BoundingRectangle render and bound the preview. OnFinishInteractiveSession builds the
 * element through BuildElement, or discards it, and resets the tool.
 */
#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;
#endregion

namespace IxdaLio.DesktopHost.Tools
{
    #region Features

    /// <summary>
    /// Bezier Tool class, used to draw connected Bezier curves.
    /// </summary>
	[Description("Bezier Tool class, used to draw connected Bezier curves.")]
    public class BezierToBezierTool : DesktopTool, IDesktopTool
    {
		#region Enumerations

        /// <summary>
        /// Drawing State enumeration
        /// </summary>
		[Description("Drawing State enumeration")]
        private enum DrawingState
        {
            /// <summary>
            /// Idle; a left press starts a new drawing.
            /// </summary>
            NotDrawing = 0,
            /// <summary>
            /// Left button held after the first press; dragging sets the end of the first segment.
            /// </summary>
            DrawingFirstLine,
            /// <summary>
            /// Left button held while dragging the end of a later segment whose first control is
            /// the mirrored previous control.
            /// </summary>
            DrawingLine,
            /// <summary>
            /// First segment's end is placed; the next left press starts dragging its first control
            /// point.
            /// </summary>
            WaitingC1,
            /// <summary>
            /// Dragging the first control point of the first segment.
            /// </summary>
            DrawingC1,
            /// <summary>
            /// Waiting for a left press to drag the second control point; Enter can finish here.
            /// </summary>
            WaitingC2,
            /// <summary>
            /// Dragging the second control point; release completes the segment.
            /// </summary>
            DrawingC2,
            /// <summary>
            /// At least one segment is complete; a left press starts another, and Enter can finish.
            /// </summary>
            WaitingNextLine
        }

		#endregion
		
		#region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
		[Description("Constructor")]
        public BezierToBezierTool()
        {
            // Starts at cursor index 0, the same value OnFinishInteractiveSession restores when a
            // drawing ends.
            this.CursorIndex = 0;
        }

		#endregion

		#region Protected Methods

        /// <summary>
        /// Build the element for the tool
        /// </summary>
		[Description("Build the element for the tool")]
        private void BuildElement()
        {
            // An empty list means the drawing ends before any segment was completed, for example
            // by a right click while dragging or Enter in WaitingC2, so one segment is built from
            // points.
            if (this.bezierPoints.Count == 0)
            {
                this.bezierPoints.Add(this.points[0]);

                // In WaitingC1 no control has been placed, so the first control collapses onto the
                // start; with the second control on the end, this gives a straight line.
                if (this.drawingState != DrawingState.WaitingC1)
                {
                    this.bezierPoints.Add(this.points[1]);
                }
                else
                {
                    this.bezierPoints.Add(this.points[0]);
                }

                // Without a placed second control (WaitingC1 or WaitingC2), the second control
                // collapses onto the end point points[3].
                if (this.drawingState != DrawingState.WaitingC1 && this.drawingState != DrawingState.WaitingC2)
                {
                    this.bezierPoints.Add(this.points[2]);
                }
                else
                {
                    this.bezierPoints.Add(this.points[3]);
                }

                this.bezierPoints.Add(this.points[3]);
            }

            // The chain's first point goes through GetElementStartPoint and its last through
            // GetElementEndPoint, while controls and interior joins use GetElementMiddlePoint;
            // with exactly four points, the first segment's end is also the chain's end.
            Point2D start = GetElementStartPoint(this.bezierPoints[0]);
            Point2D middle1 = GetElementMiddlePoint(this.bezierPoints[1]);
            Point2D middle2 = GetElementMiddlePoint(this.bezierPoints[2]);
            Point2D end = this.bezierPoints.Count > 4 ? GetElementMiddlePoint(this.bezierPoints[3]) : GetElementEndPoint(this.bezierPoints[3]);
            BezierCurve bezier = new BezierCurve(start, end, middle1, middle2);
            BezierCurves beziers = new BezierCurves(bezier);

            // Remaining points come in groups of four, and each group's first point repeats the
            // previous end, so AddToTail gets only the new end and two controls. With eight
            // points, n reads indices 4, 5 and 6, then reaches 7, the last index, so that end uses
            // GetElementEndPoint.
            for (int n = 4; n < this.bezierPoints.Count; )
            {
                start = GetElementMiddlePoint(this.bezierPoints[n++]);
                middle1 = GetElementMiddlePoint(this.bezierPoints[n++]);
                middle2 = GetElementMiddlePoint(this.bezierPoints[n++]);
                end = n == this.bezierPoints.Count - 1 ? GetElementEndPoint(this.bezierPoints[n++]) : GetElementMiddlePoint(this.bezierPoints[n++]);
                beziers.AddToTail(end, middle1, middle2, BezierCurvesSharedPointType.Connected);
            }

            ElementBezierCurves element = new ElementBezierCurves(beziers);

            // Page insertion, selection clearing, glue and merge commits and optional closing are
            // grouped between these start and end events as one atomic action.
            ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Insert Beziers", "Inserting a new Bezier-to-Bezier element into the document");
            PageFunctionality.AddElementToPage(this.Viewer.Page, element, 0);
            this.Viewer.Page.SelectedElements.Clear();
            this.Viewer.CommitVirtualGluePoints(element, element.PlugPoints[0], element.PlugPoints[1]);
            this.Viewer.CommitVirtualMergePoints(element);

            if (this.closeFigure)
            {
                PrimitiveElementFunctionality.ConvertToClosedFigure(element, true);
                // Reset so the next drawing stays open unless Ctrl+Enter is pressed again.
                this.closeFigure = false;
            }

            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
        }

        /// <summary>
        /// Check the shift key
        /// </summary>
		[Description("Check the shift key")]
        private void CheckShiftKey()
        {
            // points[4] holds the last raw mouse position, so the constraint can be applied and
            // undone as Shift is pressed or released without losing where the mouse is.
            switch (this.drawingState)
            {
                case DrawingState.DrawingFirstLine:
                    if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                    {
                        // Without Shift, the end point returns to the raw mouse position.
                        this.points[3] = this.points[4];
                        return;
                    }
                    int x = this.points[3].X - this.points[0].X;
                    int y = this.points[3].Y - this.points[0].Y;
                    // With Shift, the end snaps to the dominant axis from the start: start (0,0)
                    // with mouse (30,10) gives (30,0), and mouse (10,30) gives (0,30); equal
                    // offsets snap horizontally.
                    if (Math.Abs(x) < Math.Abs(y))
                    {
                        this.points[3].X = this.points[0].X;
                        this.points[3].Y = this.points[0].Y + y;
                    }
                    else
                    {
                        this.points[3].X = this.points[0].X + x;
                        this.points[3].Y = this.points[0].Y;
                    }
                    break;

                case DrawingState.DrawingLine:
                    if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift)
                    {
                        this.points[3] = this.points[4];
                    }
                    else
                    {
                        x = this.points[3].X - this.points[0].X;
                        y = this.points[3].Y - this.points[0].Y;
                        if (Math.Abs(x) < Math.Abs(y))
                        {
                            this.points[3].X = this.points[0].X;
                            this.points[3].Y = this.points[0].Y + y;
                        }
                        else
                        {
                            this.points[3].X = this.points[0].X + x;
                            this.points[3].Y = this.points[0].Y;
                        }
                    }
                    // For a later segment the second control follows the end point, so the preview
                    // runs from the mirrored first control straight into the end.
                    this.points[2] = this.points[3];
                    break;

                case DrawingState.WaitingC1:
                case DrawingState.WaitingC2:
                case DrawingState.WaitingNextLine: break;
                // Control handles are not constrained; they follow the raw mouse.
                case DrawingState.DrawingC1: this.points[1] = this.points[4]; break;
                case DrawingState.DrawingC2: this.points[2] = this.points[4]; break;
                default: break;
            }
        }

		#endregion

		#region Methods

		/// <summary>
		/// Draws the interactive drawing onto a graphics.
		/// </summary>
		[Description("Draws the interactive drawing onto a graphics.")]
        public override void Draw(Graphics graphics)
        {
            // Completed segments are stored four points each, so each iteration draws one segment.
            for (int n = 0; n < this.bezierPoints.Count; )
            {
                graphics.DrawBezier(Pens.Black, this.bezierPoints[n++], this.bezierPoints[n++], this.bezierPoints[n++], this.bezierPoints[n++]);
            }

            // The control being dragged is drawn as a red handle, and an already placed first
            // control as a silver one.
            switch (this.drawingState)
            {
                case DrawingState.DrawingFirstLine:
                    graphics.DrawLine(Pens.Black, this.points[0], this.points[3]);
                    break;

                case DrawingState.DrawingLine:
                    graphics.DrawBezier(Pens.Black, this.points[0], this.points[1], this.points[2], this.points[3]);
                    break;

                case DrawingState.WaitingC1:
                    graphics.DrawLine(Pens.Black, this.points[0], this.points[3]);
                    break;

                case DrawingState.DrawingC1:
                    graphics.DrawLine(Pens.Red, this.points[0], this.points[1]);
                    graphics.DrawBezier(Pens.Black, this.points[0], this.points[1], this.points[2], this.points[3]);
                    break;

                case DrawingState.WaitingC2:
                    graphics.DrawLine(Pens.Silver, this.points[0], this.points[1]);
                    graphics.DrawBezier(Pens.Black, this.points[0], this.points[1], this.points[2], this.points[3]);
                    break;

                case DrawingState.DrawingC2:
                    graphics.DrawLine(Pens.Silver, this.points[0], this.points[1]);
                    graphics.DrawLine(Pens.Red, this.points[3], this.points[2]);
                    graphics.DrawBezier(Pens.Black, this.points[0], this.points[1], this.points[2], this.points[3]);
                    break;
            }
        }

		/// <summary>
		/// Handles the double-click event for the editor.
		/// </summary>
		[Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            // Returns null when idle and the tool itself while a drawing is in progress.
            if (this.drawingState == DrawingState.NotDrawing) return null;

            return this;
        }

		/// <summary>
		/// Finishes the interactive drawing session, building the element unless cancelled.
		/// </summary>
		protected void OnFinishInteractiveSession(bool cancel)
		{
			// BuildElement reads drawingState and bezierPoints, so it has to run before they are
			// reset below.
			if (!cancel)
			{
				this.BuildElement();
			}
			// The viewer's virtual glue and merge points are cleared whether the drawing was built
			// or cancelled.
			this.Viewer.StartVirtualGluePoint = null;
			this.Viewer.EndVirtualGluePoint = null;
			this.Viewer.StartVirtualMergePoint = null;
			this.Viewer.EndVirtualMergePoint = null;
			this.CursorIndex = 0;
			this.drawingState = DrawingState.NotDrawing;
			this.bezierPoints.Clear();
		}

		/// <summary>
		/// Handles the key down event for the editor.
		/// </summary>
		[Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            if (this.drawingState == DrawingState.NotDrawing) return null;

            // Escape discards everything, including completed segments.
            if (keys.KeyCode == Keys.Escape)
            {
                this.Revoke(true);
                return null;
            }

            // Plain Enter finishes only in WaitingC2 or WaitingNextLine; in other states it falls
            // through.
            if (keys.KeyCode == Keys.Return && keys.Modifiers == Keys.None)
            {
                switch (this.drawingState)
                {
                    case DrawingState.WaitingC2:
                    case DrawingState.WaitingNextLine:
                        this.OnFinishInteractiveSession(false);
                        return null;
                }
            }

            // Ctrl+Enter finishes in the same states but first marks the element to be converted
            // to a closed figure.
            if (keys.KeyCode == Keys.Return && keys.Modifiers == Keys.Control)
            {
                switch (this.drawingState)
                {
                    case DrawingState.WaitingC2:
                    case DrawingState.WaitingNextLine:
                        this.closeFigure = true;
                        this.OnFinishInteractiveSession(false);
                        return null;
                }
            }

            // Any other key while dragging re-applies the Shift constraint, so pressing Shift
            // snaps the preview without moving the mouse.
            switch (drawingState)
            {
                case DrawingState.DrawingFirstLine:
                    this.CheckShiftKey();
                    break;

                case DrawingState.DrawingLine:
                    this.CheckShiftKey();
                    break;

                case DrawingState.DrawingC1:
                    this.CheckShiftKey();
                    break;

                case DrawingState.DrawingC2:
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
            if (this.drawingState == DrawingState.NotDrawing) return null;

            return this;
        }

		/// <summary>
		/// Handles the key up event for the editor.
		/// </summary>
		[Description("Handles the key up event for the editor.")]
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            if (this.drawingState == DrawingState.NotDrawing) return null;

            // Releasing Shift restores the end point to the raw mouse position; outside the
            // dragging states CheckShiftKey changes nothing.
            this.CheckShiftKey();
            return this;
        }

		/// <summary>
		/// Handles the mouse down event for the editor.
		/// </summary>
		[Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
			// Right click ends the drawing, cancelling it only when no segment is complete and the
			// end point still sits on the start.
			if (button == MouseButtons.Right)
			{
				if (this.drawingState != DrawingState.NotDrawing)
				{
					// During the first drag both controls move to the click point, so the segment
					// that BuildElement builds from points uses them as its controls.
					if (this.drawingState == DrawingState.DrawingFirstLine)
					{
						this.points[1] = mouse;
						this.points[2] = mouse;
					}
					bool cancel = this.bezierPoints.Count == 0 && this.points[0] == this.points[3];
					this.OnFinishInteractiveSession(cancel);
				}
				return null;
			}
			// Other buttons are ignored but keep the tool active while drawing.
			if (button != MouseButtons.Left)
			{
				return this.drawingState == DrawingState.NotDrawing
					? null
					: this
					;
			}

            switch (this.drawingState)
            {
                case DrawingState.WaitingC1:
                    this.points[1] = mouse;
                    // The second control starts at the segment's integer midpoint, so start (0,0)
                    // and end (40,20) give (20,10) and the preview bends only by the first
                    // control.
                    this.points[2] = new Point((this.points[0].X + this.points[3].X) / 2, (this.points[0].Y + this.points[3].Y) / 2);
                    this.points[4] = mouse;
                    this.drawingState = DrawingState.DrawingC1;
                    this.CursorIndex = 2;
                    return this;

                case DrawingState.WaitingC2:
                    this.points[2] = mouse;
                    this.points[4] = mouse;
                    this.drawingState = DrawingState.DrawingC2;
                    // The first segment and later ones use different cursor indices while dragging
                    // the second control.
                    this.CursorIndex = this.bezierPoints.Count == 0 ? 3 : 5;
                    break;

                case DrawingState.WaitingNextLine:

                    // The new segment starts at the previous end, and its first control mirrors
                    // the previous second control through that end so the join stays smooth: end
                    // (10,10) and control (6,8) give (14,12).
                    Point previous = this.bezierPoints[this.bezierPoints.Count - 1];
                    Point previousControl = this.bezierPoints[this.bezierPoints.Count - 2];
                    int x = previous.X - previousControl.X;
                    int y = previous.Y - previousControl.Y;
                    Point control = new Point(previous.X + x, previous.Y + y);
                    this.points[0] = previous;
                    this.points[1] = control;
                    this.points[2] = mouse;
                    this.points[3] = mouse;
                    this.points[4] = mouse;
                    this.drawingState = DrawingState.DrawingLine;
                    this.CursorIndex = 4;
                    return this;

                case DrawingState.NotDrawing:
                    // Start and end are anchored at the press point, and the first end is dragged
                    // from there.
                    this.points[0] = mouse;
                    this.points[3] = mouse;
                    this.points[4] = mouse;
                    this.drawingState = DrawingState.DrawingFirstLine;
                    this.CursorIndex = 1;
                    return this;

                default:
                    throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", drawingState));
            }
            return this;
        }

		/// <summary>
		/// Handles the mouse move event for the editor.
		/// </summary>
		[Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            // points[4] is updated in every dragging state so CheckShiftKey has the raw position;
            // in waiting states a move only keeps the tool active.
            switch (drawingState)
            {
                case DrawingState.DrawingFirstLine:
                    this.points[3] = mouse;
                    this.points[4] = mouse;
                    this.CheckShiftKey();
                    break;

                case DrawingState.DrawingLine:
                    this.points[2] = mouse;
                    this.points[3] = mouse;
                    this.points[4] = mouse;
                    this.CheckShiftKey();
                    break;

                case DrawingState.DrawingC1:
                    this.points[1] = mouse;
                    this.points[4] = mouse;
                    this.CheckShiftKey();
                    break;

                case DrawingState.DrawingC2:
                    this.points[2] = mouse;
                    this.points[4] = mouse;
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
            if (this.drawingState == DrawingState.NotDrawing) return null;

			if (button != MouseButtons.Left) return this;

			// Releasing on the start point before any segment is complete cancels, so a plain
			// click draws nothing.
			if (this.points[0] == this.points[3] && this.bezierPoints.Count == 0)
            {
                this.OnFinishInteractiveSession(true);
                return null;
            }

            switch (this.drawingState)
            {
                case DrawingState.DrawingFirstLine:
                    this.drawingState = DrawingState.WaitingC1;
                    this.CursorIndex = 2;
                    return this;

                // A later segment skips the first-control step because its first control is
                // already the mirrored one.
                case DrawingState.DrawingLine:
                    this.drawingState = DrawingState.WaitingC2;
                    this.CursorIndex = 3;
                    return this;

                case DrawingState.DrawingC1:
                    this.drawingState = DrawingState.WaitingC2;
                    this.CursorIndex = 3;
                    return this;
					
                case DrawingState.DrawingC2:
                    // The finished segment is appended as start, control 1, control 2, end, the
                    // layout that Draw, BuildElement and the next segment's mirroring rely on.
                    this.bezierPoints.Add(this.points[0]);
                    this.bezierPoints.Add(this.points[1]);
                    this.bezierPoints.Add(this.points[2]);
                    this.bezierPoints.Add(this.points[3]);
                    this.drawingState = DrawingState.WaitingNextLine;
                    this.CursorIndex = 4;
					
                    return this;

                default:
                    throw new NotSupportedException(string.Format("Support for DrawingState.{0} is not implemented", drawingState));
			}
        }

		/// <summary>
		/// Handles the mouse wheel event for the editor.
		/// </summary>
		[Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            if (this.drawingState == DrawingState.NotDrawing) return null;
            return this;
        }

		/// <summary>
		/// Revokes the tool from the page viewer prematurely.
		/// </summary>
		[Description("Revokes the tool from the page viewer prematurely.")]
        public override void Revoke(bool cancel)
        {
            this.OnFinishInteractiveSession(cancel);
        }

		/// <summary>
		/// Bounding Rectangle for the tool's interactive drawing.
		/// </summary>
		[Description("The bounding Rectangle for the tool's interactive drawing.")]
		public override System.Drawing.Rectangle BoundingRectangle
		{
			get
			{
				Point[] interactivepoints = null;
				// Gathers only the points the current state draws, then widens the box with every
				// completed segment point.
				switch (this.drawingState)
				{
					case DrawingState.NotDrawing:
						return Rectangle.Empty;

					case DrawingState.DrawingFirstLine:
						interactivepoints = new Point[] { this.points[0], this.points[3] };
						break;

					case DrawingState.DrawingLine:
						interactivepoints = new Point[] { this.points[0], this.points[3], this.points[1], this.points[2] };
						break;

					case DrawingState.WaitingC1:
						interactivepoints = new Point[] { this.points[0], this.points[3] };
						break;

					case DrawingState.DrawingC1:
						interactivepoints = new Point[] { this.points[0], this.points[3], this.points[1] };
						break;

					case DrawingState.WaitingC2:
						interactivepoints = new Point[] { this.points[0], this.points[3], this.points[1] };
						break;

					case DrawingState.DrawingC2:
						interactivepoints = new Point[] { this.points[0], this.points[3], this.points[1], this.points[2] };
						break;

					case DrawingState.WaitingNextLine:
						interactivepoints = null;
						break;
				}

				int minX = int.MaxValue;
				int maxX = int.MinValue;
				int minY = int.MaxValue;
				int maxY = int.MinValue;
				
				if (interactivepoints != null)
				{
					foreach (Point p in interactivepoints)
					{
						if (p.X < minX)
						{
							minX = p.X;
						}
						if (p.X > maxX)
						{
							maxX = p.X;
						}
						if (p.Y < minY)
						{
							minY = p.Y;
						}
						if (p.Y > maxY)
						{
							maxY = p.Y;
						}
					}
				}

				foreach (Point p in bezierPoints)
				{
					if (p.X < minX)
					{
						minX = p.X;
					}
					if (p.X > maxX)
					{
						maxX = p.X;
					}
					if (p.Y < minY)
					{
						minY = p.Y;
					}
					if (p.Y > maxY)
					{
						maxY = p.Y;
					}
				}
				
				// Width and height get one extra pixel unless both are zero, so a horizontal line
				// from (10,5) to (30,5) gives a 21 by 1 box that covers both end coordinates; a
				// single repeated point stays empty.
				Rectangle rectangle = new Rectangle(minX, minY, maxX - minX, maxY - minY);
				if (!rectangle.Size.IsEmpty)
				{
					rectangle.Width += 1;
					rectangle.Height += 1;
				}
				return rectangle;
			}
		}

		/// <summary>
		/// Is the shape of the tool changing on NormalMove.
		/// On MouseMove, shift + cursor can be changed
		/// </summary>
		bool IDesktopTool.ChangingEndPointOnMouseMove
		{
			get
			{
				// True only while a mouse button is held in DrawingFirstLine or DrawingLine, the
				// two states in which mouse moves change the end point points[3].
				if ((Control.MouseButtons == MouseButtons.None) || ((this.drawingState != DrawingState.DrawingLine) && (this.drawingState != DrawingState.DrawingFirstLine)))
				{
					return false;
				}
				return true;
			}
		}

		#endregion

		#region Properties

        /// <summary>
		/// Cursors that will be used by this tool.
        /// </summary>
		[Description("Cursors that will be used by this tool.")]
        private static Cursor[] cursors = new Cursor[]
        {
            new Cursor(typeof(DesktopHost), "Cursors.BezierToBezier.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.BezierToBezier_EndPoint.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.BezierToBezier_ControlPoint1.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.BezierToBezier_ControlPoint2.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.BezierToBezier_NextPoint.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.BezierToBezier_ControlPoint3.cur"),
        };

		/// <summary>
		/// The collection of cursors for the desktop tool.
		/// </summary>
		[Description("The collection of cursors for the desktop tool.")]
		protected override Cursor[] Cursors
		{
			// Returns one static array of six cursors loaded from resources and shared by every
			// instance of the tool.
			get { return cursors; }
		}

		/// <summary>
		/// The flag to indicate that this tool is used to create elements.
		/// </summary>
		[Description("The flag to indicate that this tool is used to create elements.")]
		public override bool ElementCreationTool
		{
			get {return true;}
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

        /// <summary>
		/// The flag to indicate that the built element should be converted to a closed figure after creation.
        /// </summary>
		[Description("The flag to indicate that the built element should be converted to a closed figure after creation.")]
        private bool closeFigure = false;

        /// <summary>
		/// The current drawing state of the tool
        /// </summary>
		[Description("The current drawing state of the tool")]
        private DrawingState drawingState = DrawingState.NotDrawing;

        /// <summary>
		/// Collection of points for the completed Beziers
        /// </summary>
		[Description("Collection of points for the completed Beziers")]
        private PointCollection bezierPoints = new PointCollection();

        /// <summary>
		/// Point for the Bezier.
        /// </summary>
		[Description("Point for the Bezier.")]
        private Point[] points = new Point[5];

		#endregion
    }
    #endregion
}
