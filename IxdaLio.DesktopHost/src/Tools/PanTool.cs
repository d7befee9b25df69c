/*
 * Scrolls the owning viewer's page view in response to mouse drags, arrow and paging keys, and the
 * mouse wheel, without changing any elements. A button press records the pointer position and the
 * view's current location and sets the interactive pan flag. Each later mouse move scrolls from
 * that saved location by the negated total pointer distance, and a release or Revoke clears the
 * flag. While the flag is set, every key except Escape and every wheel turn is absorbed without
 * scrolling. While it is clear, OnKeyDown and OnMouseWheel scroll by fixed amounts converted from
 * control pixels into page units.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Pan Tool class
    /// </summary>
    [Description("Pan Tool class")]
    public class PanTool : DesktopTool
    {
        #region Content Members
        /// <summary>
        /// Cursors that will be used by this tool.
        /// </summary>
        [Description("Cursors that will be used by this tool.")]
        private static Cursor[] cursors = new Cursor[]
        {
            new Cursor(typeof(DesktopHost), "Cursors.Hand.cur"),
            new Cursor(typeof(DesktopHost), "Cursors.Move.cur")
        };
        #endregion

        #region Members
        /// <summary>
        /// The interactive pan flag for the tool.
        /// </summary>
        [Description("The interactive pan flag for the tool.")]
        private bool interactivePan;
        /// <summary>
        /// The original location for the interactive pan.
        /// </summary>
        [Description("The original location for the interactive pan.")]
        private Point2D originalLocation = Point2D.Empty;
        /// <summary>
        /// Points for the pan points.
        /// </summary>
        [Description("Points for the pan points.")]
        private Point[] points = new Point[2];
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public PanTool()
            : base()
        {
            // Index 0 selects the first cursor in the static array, which is shown while no drag
            // is in progress. OnMouseDown switches to index 1, and release, Escape, Revoke or a
            // wheel turn go back to 0.
            CursorIndex = 0;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Draws the interactive drawing onto a graphics object.
        /// </summary>
        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(Graphics graphics)
        {
        }
        /// <summary>
        /// Handles the double-click event for the editor.
        /// </summary>
        [Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            // Double-click recenters the view only while the pan flag is set; with the flag clear
            // it returns null and leaves the view alone.
            if (InteractivePan)
            {
                // The element under the pointer is found from the page-space point. If there is
                // one, the view is centred on the centre of its bounds; otherwise it is centred on
                // the world-space point under the pointer.
                Element element = Viewer.GetTargetElement(GetPagePoint(mouse));
                if (element != null)
                {
                    PageFunctionality.ScrollToPoint(Owner.PageViewer.Page, element.Bounds.Center, ContentAlignment.MiddleCenter);
                }
                else
                {
                    PageFunctionality.ScrollToPoint(Owner.PageViewer.Page, GetWorldPoint(new Point(mouse.X, mouse.Y)), ContentAlignment.MiddleCenter);
                }
                return this;
            }
            return null;
        }
        /// <summary>
        /// Handles the key down event for the editor.
        /// </summary>
        [Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            // Escape ends the drag through Revoke(true), which only clears the flag and the
            // cursor, so the view stays where the drag left it. Every other key is absorbed, and
            // the keyboard scrolling below is skipped.
            if (InteractivePan)
            {
                switch (keys.KeyCode)
                {
                    case Keys.Escape:
                        Revoke(true);
                        return null;
                    default:
                        return this;
                }
            }
            // The unit types are taken from the current view rectangle so that the zero and step
            // offsets come back in the same units as the view coordinates they shift.
            MeasurementUnitType unitTypeX = Owner.PageViewer.Page.PageView.ViewRectangle.X.UnitType;
            MeasurementUnitType unitTypeY = Owner.PageViewer.Page.PageView.ViewRectangle.Y.UnitType;
            MeasurementUnit zeroX = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(0.0, unitTypeX));
            MeasurementUnit zeroY = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(0.0, unitTypeY));
            // The base step is 64 control pixels. Shift doubles it to 128, Control cuts it to one
            // eighth (8), and Page Up/Page Down use eight steps (512). The scaling is applied
            // after conversion, so it acts on the page-unit value.
            MeasurementUnit stepX = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(64.0, unitTypeX));
            MeasurementUnit stepY = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(64.0, unitTypeY));
            switch (keys.KeyCode)
            {
                // Space shares the Down branch, so both keys apply a positive Y offset; Up uses
                // the same amounts with a negative sign.
                case Keys.Space:
                case Keys.Down:
                    // When both Shift and Control are held, Shift wins. A modifier that is neither
                    // of these, such as Alt alone, produces no scroll. Left, Up and Right follow
                    // the same pattern.
                    if (keys.Modifiers != Keys.None)
                    {
                        if ((keys.Modifiers & Keys.Shift) == Keys.Shift)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, stepY * 2));
                        }
                        else if ((keys.Modifiers & Keys.Control) == Keys.Control)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, stepY / 8));
                        }
                    }
                    else
                    {
                        PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, stepY));
                    }
                    break;
                // Keys.Prior and Keys.Next are Page Up and Page Down. They move eight steps and do
                // nothing while any modifier is held.
                case Keys.Prior:
                    if (keys.Modifiers == Keys.None)
                    {
                        PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, -stepY * 8));
                    }
                    break;
                case Keys.Next:
                    if (keys.Modifiers == Keys.None)
                    {
                        PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, stepY * 8));
                    }
                    break;
                // End scrolls to a point half a step (32 pixels' worth) beyond the bottom-right
                // corner of the page display rectangle, aligned bottom-right. Home does the mirror
                // image at the top-left corner.
                case Keys.End:
                    if (keys.Modifiers == Keys.None)
                    {
                        PageFunctionality.ScrollToPoint(Owner.PageViewer.Page, new Point2D(Owner.PageViewer.Page.DisplayRectangle.Right + (stepX / 2), Owner.PageViewer.Page.DisplayRectangle.Bottom + (stepY / 2)), ContentAlignment.BottomRight);
                    }
                    break;
                case Keys.Home:
                    if (keys.Modifiers == Keys.None)
                    {
                        PageFunctionality.ScrollToPoint(Owner.PageViewer.Page, new Point2D(Owner.PageViewer.Page.DisplayRectangle.Left - (stepX / 2), Owner.PageViewer.Page.DisplayRectangle.Top - (stepY / 2)), ContentAlignment.TopLeft);
                    }
                    break;
                case Keys.Left:
                    if (keys.Modifiers != Keys.None)
                    {
                        if ((keys.Modifiers & Keys.Shift) == Keys.Shift)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(-stepX * 2, zeroY));
                        }
                        else if ((keys.Modifiers & Keys.Control) == Keys.Control)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(-stepX / 8, zeroY));
                        }
                    }
                    else
                    {
                        PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(-stepX, zeroY));
                    }
                    break;
                case Keys.Up:
                    if (keys.Modifiers != Keys.None)
                    {
                        if ((keys.Modifiers & Keys.Shift) == Keys.Shift)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, -stepY * 2));
                        }
                        else if ((keys.Modifiers & Keys.Control) == Keys.Control)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, -stepY / 8));
                        }
                    }
                    else
                    {
                        PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(zeroX, -stepY));
                    }
                    break;
                case Keys.Right:
                    if (keys.Modifiers != Keys.None)
                    {
                        if ((keys.Modifiers & Keys.Shift) == Keys.Shift)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(stepX * 2, zeroY));
                        }
                        else if ((keys.Modifiers & Keys.Control) == Keys.Control)
                        {
                            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(stepX / 8, zeroY));
                        }
                    }
                    else
                    {
                        PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(stepX, zeroY));
                    }
                    break;
            }
            // Outside a drag, KeyDown returns null whether or not the key caused a scroll.
            return null;
        }
        /// <summary>
        /// Handles the key press event for the editor.
        /// </summary>
        [Description("Handles the key press event for the editor.")]
        public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
        {
            // Key press and key up are claimed by returning this whatever the state of the pan
            // flag.
            return this;
        }
        /// <summary>
        /// Handles the key up event for the editor.
        /// </summary>
        [Description("Handles the key up event for the editor.")]
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            return this;
        }
        /// <summary>
        /// Handles the mouse down event for the editor.
        /// </summary>
        [Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
            // A press of any mouse button starts a drag. Both points start at the press position,
            // so the first move measures its distance from here.
            points[0] = mouse;
            points[1] = mouse;
            CursorIndex = 1;
            interactivePan = true;
            // The view location at the press is kept as a fixed origin. Each move scrolls from it
            // by the total distance since the press, so successive moves do not add up.
            originalLocation = Owner.PageViewer.Page.PageView.ViewRectangle.Location;
            return this;
        }
        /// <summary>
        /// Handles the mouse move event for the editor.
        /// </summary>
        [Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            if (InteractivePan == false)
            {
                return null;
            }
            points[1] = mouse;
            int deltaX = points[1].X - points[0].X;
            int deltaY = points[1].Y - points[0].Y;
            MeasurementUnitType unitX = Owner.PageViewer.Page.PageView.ViewRectangle.X.UnitType;
            MeasurementUnitType unitY = Owner.PageViewer.Page.PageView.ViewRectangle.Y.UnitType;
            // The pointer distance is negated. For example, dragging 30 pixels right and 10 down
            // gives an offset of (-30, -10) pixels before conversion, which moves the view
            // opposite to the pointer so the content follows it.
            MeasurementUnit dispX = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(-deltaX, unitX));
            MeasurementUnit dispY = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(-deltaY, unitY));
            PageFunctionality.ScrollFromOriginalByOffset(Owner.PageViewer.Page, originalLocation, new Point2D(dispX, dispY));
            Owner.PageViewer.Update();
            return this;
        }
        /// <summary>
        /// Handles the mouse up event for the editor.
        /// </summary>
        [Description("Handles the mouse up event for the editor.")]
        public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
        {
            // A release of any button ends the drag and restores cursor 0. The points and
            // originalLocation stay as they are until the next press overwrites them.
            if (InteractivePan)
            {
                interactivePan = false;
                CursorIndex = 0;
            }
            return null;
        }
        /// <summary>
        /// Handles the mouse wheel event for the editor.
        /// </summary>
        [Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            // Wheel turns during a drag are absorbed without scrolling.
            if (InteractivePan)
            {
                return this;
            }
            interactivePan = false;
            CursorIndex = 0;
            MeasurementUnitType unitX = Owner.PageViewer.Page.PageView.ViewRectangle.X.UnitType;
            MeasurementUnitType unitY = Owner.PageViewer.Page.PageView.ViewRectangle.Y.UnitType;
            MeasurementUnit dispX = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(0.0, unitX));
            // Each wheel unit scrolls a tenth of a control pixel vertically, with the sign
            // reversed. A delta of 120 gives an offset of -12 pixels' worth and -120 gives +12,
            // while the X offset stays at a converted zero.
            MeasurementUnit dispY = Owner.PageViewer.ControlToPage(UnitPixel.FromPixel(0.1, unitY));
            PageFunctionality.ScrollByOffset(Owner.PageViewer.Page, new Point2D(dispX, dispY * (-delta)));
            return null;
        }
        /// <summary>
        /// Revokes the tool from the page viewer prematurely.
        /// </summary>
        [Description("Revokes the tool from the page viewer prematurely.")]
        public override void Revoke(bool cancel)
        {
            // The cancel argument is ignored. The drag state is cleared, but the view keeps its
            // current scroll position.
            CursorIndex = 0;
            interactivePan = false;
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
                // The rectangle is empty because Draw paints nothing.
                return Rectangle.Empty;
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
                // The array is static, so every PanTool instance shares the same two Cursor
                // objects.
                return cursors;
            }
        }
        /// <summary>
        /// Every handler reads this flag to tell a drag in progress from idle input. It is true
        /// from a button press until release, Escape or Revoke.
        /// </summary>
        protected bool InteractivePan
        {
            get
            {
                return interactivePan;
            }
        }
        /// <summary>
        /// The notification flags for the tool.
        /// </summary>
        [Description("The notification flags for the tool.")]
        public override DesktopNotificationFlags NotificationFlags
        {
            get
            {
                return DesktopNotificationFlags.NotifyMouseWheel;
            }
        }
        /// <summary>
        /// Points 
        /// </summary>
        protected Point[] Points
        {
            get
            {
                // The property returns the live array rather than a copy. A subclass that writes
                // to it during a drag changes the start and current points that OnMouseMove
                // measures from.
                return points;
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
                // No virtual glue or merge points are requested, whereas the line tool returns
                // DefaultForLineTools.
                return DesktopVirtualPointFlags.NoVirtualPoints;
            }
        }
        #endregion
    }
}
