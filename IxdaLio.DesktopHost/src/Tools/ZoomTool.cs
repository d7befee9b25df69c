namespace IxdaLio.DesktopHost.Tools 
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Actions;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;


    /// <summary>
    /// Zoom Tool class
    /// </summary>
    public class ZoomTool : DesktopTool
    {
        /// <summary>
        /// The mouse button that was clicked.
        /// </summary>
        private MouseButtons clickButton = MouseButtons.None;

        /// <summary>
        /// Reference to the element that has been underneath the mouse cursor when 
        /// mouse left button was pressed down.
        /// </summary>
        private DrariRix.Element clickedElement = null;

        /// <summary>
        /// The click timer to handle click vs double-click.
        /// </summary>
        private Timer clickTimer = null;

        /// <summary>
        /// Flag that specifies that mouse was pressed and the tool is selecting 
        /// a bounding box.
        /// </summary>
        private bool selectingBoundsBox = false;

        /// <summary>
        /// Flag that specifies that mouse was pressed and the tool is waiting for it 
        /// to be moved or released.
        /// </summary>
        private bool waitingForNextMouseEvent = false;

        /// <summary>
        /// Points for the zoom bounding rect.
        /// </summary>
        private Point[] points = new Point[2];

        /// <summary>
        /// Cursors that will be used by this tool.
        /// </summary>
        static private Cursor[] cursors =
        {
            new Cursor(typeof(DesktopHost), "Cursors.ZoomIn.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.ZoomOut.cur")
        };


        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public ZoomTool()
        {
            this.CursorIndex = 0;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Draws the interactive drawing onto a graphics object.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            if (this.SelectingBoundsBox)
            {
                // The points may be in any order, so the width and height can be negative until
                // normalized.
                Rectangle selectionRectangle =
                    new Rectangle(
                    this.points[0].X,
                    this.points[0].Y, 
                    this.points[1].X - this.points[0].X,
                    this.points[1].Y - this.points[0].Y);
                graphics.DrawRectangle(Pens.Black, 
                    DesktopToolHelper.NormalizeRectangle(selectionRectangle));
            }
        }


        /// <summary>
        /// Handles the double-click event for the editor.
        /// </summary>
        public override IDesktopTool OnDoubleClick(
            Point mouse,
            MouseButtons button)
        {
            this.waitingForNextMouseEvent = false;

            // If we were not selecting, we still want to handle the double-click action:
            // just revoke ourselves and pass on to the next tool.
            if (!this.SelectingBoundsBox)
            {
                this.Revoke(true);
                return null;
            }

            // Stop the click timer - this is a double-click.
            if (this.clickTimer != null)
            {
                this.clickTimer.Tick -= new EventHandler(this.timer_Tick);
                this.clickTimer.Stop();
                this.clickTimer = null;
            }

            IxdaLio.DrariRix.Element element = 
                this.Viewer.GetTargetElement(GetPagePoint(mouse));
            if (element != null)
            {
                // Zooms to the element with a 15% margin on every side.
                IxdaLio.DrariRix.Actions.PageFunctionality.ZoomToElements(
                    new IxdaLio.DrariRix.SimpleElementCollection(element),
                    new IxdaLio.DrariRix.Geometry2D.Margins2DExtended(
                    new MeasurementUnitExtended(new UnitPercentage(15)),
                    new MeasurementUnitExtended(new UnitPercentage(15)),
                    new MeasurementUnitExtended(new UnitPercentage(15)),
                    new MeasurementUnitExtended(new UnitPercentage(15))));
            }
            else
            {
                // The zoom runs inside an atomic action; the end event gets !success so that a
                // failure is reported when SetRenderSize throws.
                ActionUtility.RaiseStartAtomicActionEvent(
                    this.Owner.InstanceId, "Zoom to Page", 
                    "Zooms to the whole page");
                bool success = false;
                try
                {
                    // Setting the current render size again with WholePage makes the view
                    // fit the page extents.
                    this.Viewer.Page.PageView.SetRenderSize(
                        this.Viewer.Page.PageView.RenderSize, 
                        PageZoomOption.WholePage);
                    success = true;
                }
                finally
                {
                    ActionUtility.RaiseEndAtomicActionEvent(this.Owner.InstanceId, !success);
                }

            }

            this.Revoke(true);
            return null;
        }


        /// <summary>
        /// Handles the key down event for the editor.
        /// </summary>
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            // During a drag every key is swallowed, and Escape cancels the selection.
            if (this.SelectingBoundsBox)
            {
                // Take the escape key and revoke the tool
                if (keys.KeyCode == Keys.Escape)
                {
                    this.Revoke(true);
                    return null;
                }

                // We handled the event, so return this tool.
                return this;
            }

            // Alt switches to the zoom-out cursor; OnKeyUp switches back once Alt is released.
            if ((keys.Modifiers & Keys.Alt) == Keys.Alt) 
            {
                this.CursorIndex = 1;
            }

            // Handle zoom In/Out by Ctrl+/Ctrl+-
            if (keys.Modifiers == Keys.Control)
            {
                Rectangle2D bounds;
                if (keys.KeyCode == Keys.Oemplus || keys.KeyCode == Keys.Add)
                {
                    bounds = this.Viewer.Page.PageView.ViewRectangle;
                    // Ctrl+plus shrinks the view rectangle to 60% about its center, which is
                    // roughly a 1.67x zoom in. Ctrl+minus divides by 0.6, the exact inverse.
                    bounds = Rectangle2D.FromCenter(
                        bounds.Center, 
                        new Size2D(bounds.Width * 0.6, bounds.Height * 0.6));
                    this.ZoomToBounds(bounds);
                }
                else if (keys.KeyCode == Keys.Subtract || keys.KeyCode == Keys.OemMinus)
                {
                    bounds = this.Viewer.Page.PageView.ViewRectangle;
                    bounds = Rectangle2D.FromCenter(
                        bounds.Center,
                        new Size2D(bounds.Width / 0.6, bounds.Height / 0.6));
                    this.ZoomToBounds(bounds);
                }
            }

            // Once a keystroke is handled outside a drag, the tool always revokes, zoom or not.
            this.Revoke(true);
            return null;
        }


        /// <summary>
        /// Handles the key press event for the editor.
        /// </summary>
        public override IDesktopTool OnKeyPress(
            KeyPressEventArgs keys)
        {
            if (!this.SelectingBoundsBox)
            {
                return null;
            }

            return this;
        }


        /// <summary>
        /// Handles the key up event for the editor.
        /// </summary>
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            if (!this.SelectingBoundsBox)
            {
                return null;
            }

            if ((keys.Modifiers & Keys.Alt) == 0)
            {
                this.CursorIndex = 0;
            }

            return this;
        }


        /// <summary>
        /// Handles the mouse down event for the editor.
        /// </summary>
        public override IDesktopTool OnMouseDown(
            Point mouse,
            MouseButtons button)
        {
            this.clickedElement = this.Viewer.GetTargetElement(this.GetPagePoint(mouse));

            // The press is held as a possible click until the mouse moves off this point. Mouse up
            // then decides between click and box.
            this.waitingForNextMouseEvent = true;
            this.selectingBoundsBox = true;

            // Stop the click timer - if currently ticking.
            if (this.clickTimer != null)
            {
                this.clickTimer.Tick -= new EventHandler(this.timer_Tick);
                this.clickTimer.Stop();
                this.clickTimer = null;
            }

            this.points[0] = mouse;
            this.points[1] = mouse;

            return this;
        }


        /// <summary>
        /// Handles the mouse move event for the editor.
        /// </summary>
        public override IDesktopTool OnMouseMove(
            Point mouse,
            MouseButtons button)
        {
            // If we were not selecting, or waiting for a click timer to action,
            //  we should be done with this tool by now.
            if (!this.SelectingBoundsBox && this.clickTimer == null)
            {
                this.Revoke(true);
                return null;
            }

            // If we were waiting for the next mouse event and this wasn't it, we 
            // are no longer waiting.
            if (this.WaitingForNextMouseEvent && mouse != this.points[0])
            {
                this.waitingForNextMouseEvent = false;
            }

            // Update second bounding point.
            if (this.SelectingBoundsBox)
            {
                this.points[1] = mouse;
            }

            // We handled the event, so return this tool.
            return this;
        }


        /// <summary>
        /// Handles the mouse up event for the editor.
        /// </summary>
        public override IDesktopTool OnMouseUp(
            Point mouse,
            MouseButtons button)
        {
            // If we were not selecting, we should be done with this tool by now.
            if (!this.SelectingBoundsBox)
            {
                this.Revoke(true);
                return null;
            }

            // We are no longer selecting in any case.
            this.selectingBoundsBox = false;

            // No movement means a click: the zoom is held back until the timer fires, so a
            // double-click can take its place.
            if (this.WaitingForNextMouseEvent)
            {
                this.waitingForNextMouseEvent = false;
                this.clickedElement = null;

                // Stop the click timer - if currently ticking.
                if (this.clickTimer != null)
                {
                    this.clickTimer.Tick -= new EventHandler(this.timer_Tick);
                    this.clickTimer.Stop();
                    this.clickTimer = null;
                }

                if (button == MouseButtons.Left || button == MouseButtons.Right)
                {
                    this.clickButton = button;

                    this.clickTimer = new Timer();
                    this.clickTimer.Tick += new EventHandler(this.timer_Tick);
                    // The extra 50 ms makes the tick arrive after the system double-click window
                    // has closed, so a double-click can cancel the pending single-click zoom
                    // before it runs.
                    this.clickTimer.Interval = SystemInformation.DoubleClickTime + 50;
                    this.clickTimer.Start();
                }

                // We handled the event, so return this tool.
                return this;
            }
            else
            {
                // Build the area to zoom to
                if (this.points[0] != this.points[1] &&
                    Math.Abs(this.points[0].X - this.points[1].X) > 2 &&
                    Math.Abs(this.points[0].Y - this.points[1].Y) > 2 &&
                    Math.Abs(this.points[0].X - this.points[1].X) + 
                    Math.Abs(this.points[0].Y - this.points[1].Y) > 5)
                {
                    int left = this.points[0].X;
                    if (left > this.points[1].X)
                        left = this.points[1].X;

                    int top = this.points[0].Y;
                    if (top > this.points[1].Y)
                        top = this.points[1].Y;

                    int right = this.points[1].X;
                    if (right < this.points[0].X)
                        right = this.points[0].X;

                    int bottom = this.points[1].Y;
                    if (bottom < this.points[0].Y)
                        bottom = this.points[0].Y;

                    Rectangle2D controlBounds = this.Viewer.ControlToPage(Rectangle2D.FromLTRB(
                            UnitPixel.FromPixel(left, this.Viewer.DpiX,
                                this.Viewer.Page.PageUnitType),
                            UnitPixel.FromPixel(top, this.Viewer.DpiY, 
                                this.Viewer.Page.PageUnitType),
                            UnitPixel.FromPixel(right, this.Viewer.DpiX,
                                this.Viewer.Page.PageUnitType),
                            UnitPixel.FromPixel(bottom, this.Viewer.DpiY, 
                                this.Viewer.Page.PageUnitType)));
                    if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                        // Zoom to a region and stretch it, fit the whole page
                        // into that area.
                        this.Viewer.Page.PageView.SetZoomLevel(
                            new ZoomLevel((double)this.Viewer.Page.ZoomLevel / Math.Min(
                                controlBounds.Width.IsEmpty 
                                    ? 1 : this.Viewer.Page.PageView.PadAreaRectangle.Width.Inch /
                                          controlBounds.Width.Inch, 
                                controlBounds.Height.IsEmpty 
                                    ? 1 : this.Viewer.Page.PageView.PadAreaRectangle.Height.Inch / 
                                          controlBounds.Height.Inch)),
                            controlBounds.Center,
                            true);
                    }
                    else
                    {
                        // Zoom while keeping aspect ratio.
                        this.ZoomToBounds(controlBounds);
                    }
                }
            }

            // Done - revoke the tool.
            this.Revoke(true);
            return null;
        }


        /// <summary>
        /// Handles the mouse wheel event for the editor.
        /// </summary>
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            if (this.SelectingBoundsBox)
            {
                // We handled the event, so return this tool.
                return this;
            }


            if (delta > 0)
            {
                // go in

                Rectangle2D bounds = this.Viewer.Page.PageView.ViewRectangle;
                // Each wheel notch shrinks the view to 80% (1.25x in) or grows it by 1/0.8; only
                // the sign of delta counts, not its size.
                bounds = Rectangle2D.FromCenter(
                    bounds.Center, 
                    new Size2D(bounds.Width * 0.8, bounds.Height * 0.8));
                this.ZoomToBounds(bounds);
            }
            else if (delta < 0)
            {
                // go out
                
                Rectangle2D bounds = this.Viewer.Page.PageView.ViewRectangle;
                bounds = Rectangle2D.FromCenter(
                    bounds.Center, 
                    new Size2D(bounds.Width / 0.8, bounds.Height / 0.8));
                this.ZoomToBounds(bounds);
            }

            // We have handled the event - return null.
            this.Revoke(true);
            return null;
        }


        /// <summary>
        /// Revokes the tool from the page viewer prematurely.
        /// </summary>
        public override void Revoke(bool cancel)
        {
            // Clears all click and selection state and detaches the timer, so a late tick cannot
            // zoom after revoke.
            this.waitingForNextMouseEvent = false;
            this.clickedElement = null;

            this.selectingBoundsBox = false;
            this.clickButton = MouseButtons.None;

            // Stop the click timer - if currently ticking.
            if (this.clickTimer != null)
            {
                this.clickTimer.Tick -= new EventHandler(this.timer_Tick);
                this.clickTimer.Stop();
                this.clickTimer = null;
            }

            this.points[0] = Point.Empty;
            this.points[1] = Point.Empty;
        }


        /// <summary>
        /// Handles the timer Tick event.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            // Stop the click timer.
            if (this.clickTimer != null)
            {
                this.clickTimer.Tick -= new EventHandler(this.timer_Tick);
                this.clickTimer.Stop();
                this.clickTimer = null;

                // The click point is stored in both corners after mouse down, so this rectangle is
                // degenerate and only its center is used as the zoom anchor.
                Rectangle2D controlBounds = Rectangle2D.NormalizeRectangle(
                    this.Viewer.ControlToPage(Rectangle2D.FromLTRB(
                        UnitPixel.FromPixel(this.points[0].X, this.Viewer.DpiX, 
                            this.Viewer.Page.PageUnitType),
                        UnitPixel.FromPixel(this.points[0].Y, this.Viewer.DpiY, 
                            this.Viewer.Page.PageUnitType),
                        UnitPixel.FromPixel(this.points[1].X, this.Viewer.DpiX, 
                            this.Viewer.Page.PageUnitType),
                        UnitPixel.FromPixel(this.points[1].Y, this.Viewer.DpiY, 
                            this.Viewer.Page.PageUnitType))));

                try
                {
                    // Only a left click zooms; a right click still starts the timer and gets
                    // consumed here, but changes nothing.
                    if (this.clickButton == MouseButtons.Left)
                    {
                        if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                            this.Viewer.Page.PageView.SetZoomLevel(
                                new ZoomLevel((double)this.Viewer.Page.ZoomLevel * 0.5),
                                controlBounds.Center,
                                true);
                        else
                            this.Viewer.Page.PageView.SetZoomLevel(
                                new ZoomLevel((double) this.Viewer.Page.ZoomLevel * 2), 
                                controlBounds.Center,
                                true);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    if (this.clickButton == MouseButtons.Left)
                    {
                        if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                            this.Viewer.Page.PageView.SetZoomLevel(new ZoomLevel(0.1),
                                controlBounds.Center,
                                true);
                        else
                            this.Viewer.Page.PageView.SetZoomLevel(new ZoomLevel(10000),
                                controlBounds.Center,
                                true);
                    }
                }
            }
        }


        /// <summary>
        /// Zooms to the given bounds rectangle.
        /// </summary>
        protected void ZoomToBounds(Rectangle2D bounds)
        {
            // An empty side would give a zero-size target, so the viewer's hint area size takes
            // its place.
            if (bounds.Height.IsEmpty)
            {
                bounds.Height = this.Viewer.ControlToPage(
                    this.Viewer.HintAreaSize).Height;
            }
            if (bounds.Width.IsEmpty)
            {
                bounds.Width = this.Viewer.ControlToPage(
                    this.Viewer.HintAreaSize).Width;
            }

            //record only the viewer change, not content update.
            bool recordedState = false;
            bool editedState = false;
            if (this.Owner.Document != null)
            {
                recordedState = true;
                // Action recording is turned off and the dirty flag is saved, so a zoom is not
                // recorded as an undoable edit and does not mark the document as changed. The
                // finally block puts both back even if the zoom throws.
                this.Owner.Document.RecordingActions = false;

                editedState = this.Owner.Document.IsDirty;
            }
            try
            {
                PageFunctionality.ZoomToBounds(this.Viewer.Page, bounds);

                // The zoom level is rounded up to a whole number after fitting the bounds, so the
                // result can be a little closer in than the exact fit.
                ZoomLevel level = new ZoomLevel(
                    Math.Ceiling((double)this.Viewer.Page.ZoomLevel));
                this.Viewer.Page.ZoomLevel = level;
            }
            finally
            {
                if (recordedState)
                {
                    this.Owner.Document.IsDirty = editedState;
                    this.Owner.Document.RecordingActions = true;
                }
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// The bounding Rectangle for the tool's interactive drawing region.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                Rectangle selectionRectangle = DesktopToolHelper.NormalizeRectangle(
                    new Rectangle(
                        this.points[0].X,
                        this.points[0].Y,
                        this.points[1].X - this.points[0].X,
                        this.points[1].Y - this.points[0].Y));

                // A rectangle of empty size comes back as is; otherwise it grows by one pixel so
                // the pen's right and bottom edges fall inside the repaint area.
                if (selectionRectangle.Size.IsEmpty)
                {
                    return selectionRectangle;
                }

                selectionRectangle.Width += 1;
                selectionRectangle.Height += 1;
                return selectionRectangle;
            }
        }


        protected Element ClickedElement
        {
            get
            {
                return this.clickedElement;
            }
        }


        /// <summary>
        /// The collection of cursors for the desktop tool.
        /// </summary>
        protected override Cursor[] Cursors
        {
            get
            {
                return cursors;
            }
        }


        /// <summary>
        /// The notification flags for the tool.
        /// </summary>
        public override DesktopNotificationFlags NotificationFlags
        {
            get
            {
                // Asks the host for wheel notifications, so the wheel reaches this tool.
                return DesktopNotificationFlags.NotifyMouseWheel;
            }
        }


        protected Point[] Points
        {
            get
            {
                return this.points;
            }
        }


        protected bool SelectingBoundsBox
        {
            get
            {
                return this.selectingBoundsBox;
            }
        }


        /// <summary>
        /// The virtual point flags for the tool.
        /// </summary>
        public override DesktopVirtualPointFlags VirtualPointFlags
        {
            get
            {
                return DesktopVirtualPointFlags.NoVirtualPoints;
            }
        }


        protected bool WaitingForNextMouseEvent
        {
            get
            {
                return this.waitingForNextMouseEvent;
            }
        }

        #endregion
    }
}
