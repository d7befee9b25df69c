/*
 * Base class for interactive page tools, holding the owning host and the viewer that every helper
 * and cursor update reads. The host calls Initialize first to hand over both objects, then routes
 * input events to the abstract On* handlers, each of which returns an IDesktopTool. The protected
 * Get*Point helpers turn a control pixel position into page or world coordinates, preferring
 * committable virtual glue points, then virtual merge points, then a snapped virtual mouse
 * position, and otherwise a plain conversion. Flag properties derive their answers from
 * NotificationFlags and VirtualPointFlags, which subclasses override.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using IxdaLio.Utility;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// DesktopTool class
    /// </summary>

    [Description("DesktopTool class")]
    public abstract class DesktopTool
        : IDesktopTool
    {
        // Private member variables

        [Description("The index of the current cursor for the tool.")]
        private int cursorIndex;
        /// <summary>
        /// Both references stay null until Initialize runs, so the coordinate helpers and anything
        /// else that reads Viewer need Initialize to have been called first.
        /// </summary>
        [Description("The DesktopHost owner for this tool")]
        private DesktopHost owner;
        [Description("The PageViewer viewer for this tool")]
        private PageViewer viewer;


        // Public methods

        [Description("Constructor.")]
        protected DesktopTool()
        {
        }

        /// <summary>
        /// Redo is refused by default; the tool returns itself so the caller keeps the same tool.
        /// </summary>
        [Description("Determines if the current redo execution should be allowed or not.")]
        public virtual IDesktopTool AllowRedoExecution(out bool allowRedo)
        {
            allowRedo = false;
            return this;
        }

        /// <summary>
        /// Undo is refused by default in the same way as redo.
        /// </summary>
        [Description("Determines if the current undo execution should be allowed or not.")]
        public virtual IDesktopTool AllowUndoExecution(out bool allowUndo)
        {
            allowUndo = false;
            return this;
        }

        [Description("Handles command just fired in the command system.")]
        public virtual IDesktopTool CommandFired()
        {
            return this;
        }

        /// <summary>
        /// By default a firing command cancels any interactive work through Revoke(true), and the
        /// method then returns null instead of this.
        /// </summary>
        [Description("Handles command about to fire in the command system.")]
        public virtual IDesktopTool CommandFiring()
        {
            Revoke(true);
            return null;
        }

        [Description("Draws the interactive drawing onto a graphics object.")]
        public abstract void Draw(Graphics graphics);

        [Description("Handles the double-click event for the editor.")]
        public abstract IDesktopTool OnDoubleClick(Point mouse, MouseButtons button);
        
        [Description("Handles the key down event for the editor.")]
        public abstract IDesktopTool OnKeyDown(KeyEventArgs keys);

        [Description("Handles the key press event for the editor.")]
        public abstract IDesktopTool OnKeyPress(KeyPressEventArgs keys);

        [Description("Handles the key up event for the editor.")]
        public abstract IDesktopTool OnKeyUp(KeyEventArgs keys);

        [Description("Handles the mouse down event for the editor.")]
        public abstract IDesktopTool OnMouseDown(Point mouse, MouseButtons button);

        [Description("Handles the mouse move event for the editor.")]
        public abstract IDesktopTool OnMouseMove(Point mouse, MouseButtons button);

        [Description("Handles the mouse up event for the editor.")]
        public abstract IDesktopTool OnMouseUp(Point mouse, MouseButtons button);

        [Description("Handles the mouse wheel event for the editor.")]
        public abstract IDesktopTool OnMouseWheel(Point mouse, int delta);

        /// <summary>
        /// Helper function for getting endpoint of target element which takes virtual gluepoints into consideration
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual Point2D GetElementEndPoint(Point point)
        {
            // The mouse position arrives in control pixels and is wrapped as a Point2D using the
            // viewer's horizontal and vertical DPI and the page unit type.
            Point2D convPoint = new Point2D(point, Viewer.DpiX, Viewer.DpiY, Viewer.Page.PageUnitType);

            // First choice: a virtual glue point that reports it can commit. Its Location is taken
            // as page coordinates and converted to world, ignoring the mouse position.
            if (Viewer.EndVirtualGluePoint != null && Viewer.EndVirtualGluePoint.CanCommit())
            {
                convPoint = Viewer.EndVirtualGluePoint.Location;
                return Viewer.Page.PageToWorld(convPoint);
            }

            // Second choice: a virtual merge point. Its location is relative to its owner
            // container, so it is converted with ContainerToWorld rather than PageToWorld.
            if (Viewer.EndVirtualMergePoint != null)
            {
                convPoint = Viewer.EndVirtualMergePoint.Location;
                return CoordinateConverter.ContainerToWorld(Viewer.EndVirtualMergePoint.Owner, convPoint);
            }
            else if (Viewer.UsingVirtualMousePosition())
            {
                // Snapping works in page coordinates, so the point is moved out of control space
                // before the search.
                convPoint = Viewer.ControlToPage(convPoint);

                // AdjustPointForSnapping needs two out arguments; both are written into this one
                // variable and never read.
                SnappingOptions snapStateIdle;                       // ignore snap state params, they are not needed in this occasion 
                SnappingOptions snapStateActive = SnappingOptions.All;

                Element testElement = null;
                // The element search runs only when the page's SnapTo flags include at least one
                // element-related option: geometry, connection, plug or control points. Otherwise
                // testElement stays null and snapping happens without a target element.
                if ((snapStateActive & Viewer.Page.SnapTo & (SnappingOptions.ElementGeometry | SnappingOptions.ConnectionPoint | SnappingOptions.PlugPoint | SnappingOptions.ControlPoint)) != 0)
                {
                    // The largest snapping strength among the enabled options is given in pixels.
                    // It is converted to page units so it can serve as the search radius around
                    // the page point.
                    MeasurementUnit maxSnappingPixelStrength =
                        UnitPixel.FromPixel(
                            Viewer.Page.SnappingStrength.GetMaxStrength(
                                snapStateActive & Viewer.Page.SnapTo), MeasurementUnitType.Pixel);
                    maxSnappingPixelStrength = Viewer.ControlToPage(maxSnappingPixelStrength);
                    testElement = Viewer.GetClosestElement(convPoint, maxSnappingPixelStrength);
                }

                // The snapped page point becomes the result after conversion to world; the snap
                // state outputs are discarded.
                convPoint = Viewer.AdjustPointForSnapping(convPoint, null, testElement, snapStateActive, out snapStateIdle,
                                                          out snapStateIdle);
                return Viewer.Page.PageToWorld(convPoint);
            }

            // With no virtual point and no virtual mouse position, the raw control point converts
            // straight to world coordinates.
            return Viewer.ControlToWorld(convPoint);
        }

        /// <summary>
        /// Helper function for getting middlepoint of target element which takes virtual gluepoints into consideration
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual Point2D GetElementMiddlePoint(Point point)
        {
            // Unlike the start and end helpers, this one never consults virtual glue or merge
            // points; only snapping of the virtual mouse position can change the input.
            Point2D convPoint = new Point2D(point, Viewer.DpiX, Viewer.DpiY, Viewer.Page.PageUnitType);

            // When the virtual mouse position is in use, the point is snapped in page space
            // exactly as in GetElementEndPoint.
            if (Viewer.UsingVirtualMousePosition())
            {
                convPoint = Viewer.ControlToPage(convPoint);

                SnappingOptions snapStateIdle;                       // ignore snap state params, they are not needed in this occasion 
                SnappingOptions snapStateActive = SnappingOptions.All;

                Element testElement = null;
                if ((snapStateActive & Viewer.Page.SnapTo & (SnappingOptions.ElementGeometry | SnappingOptions.ConnectionPoint | SnappingOptions.PlugPoint | SnappingOptions.ControlPoint)) != 0)
                {
                    MeasurementUnit maxSnappingPixelStrength =
                        UnitPixel.FromPixel(
                            Viewer.Page.SnappingStrength.GetMaxStrength(
                                snapStateActive & Viewer.Page.SnapTo), MeasurementUnitType.Pixel);
                    maxSnappingPixelStrength = Viewer.ControlToPage(maxSnappingPixelStrength);
                    testElement = Viewer.GetClosestElement(convPoint, maxSnappingPixelStrength);
                }

                convPoint = Viewer.AdjustPointForSnapping(convPoint, null, testElement, snapStateActive, out snapStateIdle, out snapStateIdle);

                // The snapped point is converted back to control coordinates, so both paths end at
                // the same ControlToWorld call below.
                convPoint = Viewer.PageToControl(convPoint);
            }

            return Viewer.ControlToWorld(convPoint);
        }

        /// <summary>
        /// Helper function for getting startpoint of target element which takes virtual gluepoints into consideration
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual Point2D GetElementStartPoint(Point point)
        {
            // Mirrors GetElementEndPoint but reads the viewer's start glue and merge points
            // instead of the end ones.
            Point2D convPoint = new Point2D(point, Viewer.DpiX, Viewer.DpiY, Viewer.Page.PageUnitType);

            // A committable start glue point wins over everything else; its page location is
            // converted to world.
            if (Viewer.StartVirtualGluePoint != null && Viewer.StartVirtualGluePoint.CanCommit())
            {
                convPoint = Viewer.StartVirtualGluePoint.Location;
                return Viewer.Page.PageToWorld(convPoint);
            }
            
            // A start merge point is resolved relative to its owner container.
            if (Viewer.StartVirtualMergePoint != null)
            {
                convPoint = Viewer.StartVirtualMergePoint.Location;
                return CoordinateConverter.ContainerToWorld(Viewer.StartVirtualMergePoint.Owner, convPoint);
            }
            else if (Viewer.UsingVirtualMousePosition())
            {
                // Snapping path for the start point. Here the closest-element search is handed the
                // original control pixel point rather than the converted page point.
                convPoint = Viewer.ControlToPage(convPoint);

                SnappingOptions snapStateIdle;                       // ignore snap state params, they are not needed in this occasion 
                SnappingOptions snapStateActive = SnappingOptions.All;

                Element testElement = null;
                if ((snapStateActive & Viewer.Page.SnapTo & (SnappingOptions.ElementGeometry | SnappingOptions.ConnectionPoint | SnappingOptions.PlugPoint | SnappingOptions.ControlPoint)) != 0)
                {
                    MeasurementUnit maxSnappingPixelStrength =
                        UnitPixel.FromPixel(
                            Viewer.Page.SnappingStrength.GetMaxStrength(
                                snapStateActive & Viewer.Page.SnapTo), MeasurementUnitType.Pixel);
                    maxSnappingPixelStrength = Viewer.ControlToPage(maxSnappingPixelStrength);                    
                    testElement = Viewer.GetClosestElement(point, maxSnappingPixelStrength);
                }

                convPoint = Viewer.AdjustPointForSnapping(convPoint, null, testElement, snapStateActive, out snapStateIdle,
                                                          out snapStateIdle);
                return Viewer.Page.PageToWorld(convPoint);
            }

            return Viewer.ControlToWorld(convPoint);
        }

        /// <summary>
        /// Helper function for getting Page coordinate point 
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual Point2D GetPagePoint(Point point)
        {
            // Converts to page coordinates only, with no snapping and no virtual point handling.
            Point2D convPoint = new Point2D(point, Viewer.DpiX, Viewer.DpiY, Viewer.Page.PageUnitType);
            return Viewer.ControlToPage(convPoint);
        }

        /// <summary>
        /// Helper function for getting PageToWorld coordinate point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        protected virtual Point2D GetWorldPoint(Point point)
        {
            // Converts to world coordinates without snapping or glue points.
            Point2D convPoint = new Point2D(point, Viewer.DpiX, Viewer.DpiY, Viewer.Page.PageUnitType);

            // With a virtual mouse position, the conversion goes explicitly control to page, then
            // page to world; otherwise the viewer converts control to world in one call.
            if (Viewer.UsingVirtualMousePosition())
            {
                convPoint = Viewer.ControlToPage(convPoint);
                return Viewer.Page.PageToWorld(convPoint);
            }

            return Viewer.ControlToWorld(convPoint);
        }

        [Description("Initializes the tool with the desktop host owner.")]
        public virtual void Initialize(DesktopHost owner, PageViewer viewer)
        {
            // Stores the host and viewer for later use through Owner and Viewer. Subclasses that
            // override this should call the base first, as TextEditorTool does.
            this.owner = owner;
            this.viewer = viewer;
        }
        
        [Description("Revokes the tool from the page viewer prematurely.")]
        public abstract void Revoke(bool cancel);


        // IDesktopTool explicit interface methods

        bool IDesktopTool.ChangingEndPointOnMouseMove
        {
            // True while any mouse button is held. It reads the static Control.MouseButtons state,
            // not the button passed with an event.
            get { return (Control.MouseButtons != MouseButtons.None); }
        }


        // Public properties

        [Description("The current cursor shape for the tool.")]
        [Browsable(false)]
        public virtual Cursor CurrentCursor
        {
            get
            {
                // The base class supplies no cursors, so this returns null unless a subclass
                // overrides Cursors. A negative index also yields null.
                if (Cursors == null || CursorIndex < 0)
                    return null;
                return Cursors[CursorIndex];
            }
        }

        [Description("The cursor index for the desktop tool.")]
        protected int CursorIndex
        {
            get { return cursorIndex; }
            set
            {
                // The viewer's cursor is pushed only when the index actually changes and a viewer
                // is attached. Setting an index before Initialize changes the field but not the
                // visible cursor.
                if (cursorIndex != value)
                {
                    cursorIndex = value;
                    if (Viewer != null)
                    {
                        Viewer.Cursor = CurrentCursor;
                    }
                }
            }
        }

        [Description("The collection of cursors for the desktop tool.")]
        protected virtual Cursor[] Cursors
        {
            // Subclasses override this to supply the cursor array that CursorIndex indexes into.
            get { return null; }
        }

        [Description("The bounding Rectangle for the tool's interactive drawing.")]
        public abstract Rectangle BoundingRectangle
        {
            get;
        }
        
        [Description("The flag to indicate that this tool is used to create elements.")]
        public virtual bool ElementCreationTool
        {
            get { return false; }
        }

        [Description("The notification flags for the tool.")]
        public virtual DesktopNotificationFlags NotificationFlags
        {
            get { return DesktopNotificationFlags.NoNotification; }
        }

        [Description("The flag to indicate that elements should be notified of mouse events while this tool is active.")]
        public virtual bool NotifyElementMouseEvents
        {
            // Each Notify* property is true only when every bit of its flag is set in
            // NotificationFlags. With the default NoNotification, all four return false unless a
            // subclass overrides NotificationFlags.
            get { return ((NotificationFlags & DesktopNotificationFlags.NotifyElement) == DesktopNotificationFlags.NotifyElement); }
        }

        [Description("The flag to indicate that element points should be notified of mouse events while this tool is active.")]
        public virtual bool NotifyElementPointMouseEvents
        {
            get { return ((NotificationFlags & DesktopNotificationFlags.NotifyElementPoint) == DesktopNotificationFlags.NotifyElementPoint); }
        }

        [Description("The flag to indicate that elements should be notified of mouse wheel events while this tool is active.")]
        public virtual bool NotifyMouseWheelEvents
        {
            get { return ((NotificationFlags & DesktopNotificationFlags.NotifyMouseWheel) == DesktopNotificationFlags.NotifyMouseWheel); }
        }

        [Description("The flag to indicate that pages should be notified of mouse events while this tool is active.")]
        public virtual bool NotifyPageMouseEvents
        {
            get { return ((NotificationFlags & DesktopNotificationFlags.NotifyPage) == DesktopNotificationFlags.NotifyPage); }
        }

        [Description("The DesktopHost object that owns this tool.")]
        protected DesktopHost Owner
        {
            get { return owner; }
        }

        [Description("The flag to indicate that the system should provide a button menu item to select this tool.")]
        public virtual bool ProvideToolSelection
        {
            get { return true; }
        }

        [Description("The flag to indicate that this tool uses the mouse wheel interactively.")]
        public virtual bool UsesMouseWheelInteractively
        {
            get { return false; }
        }

        [Description("The flag that specifies whether the tool makes use of virtual glue elements.")]
        public virtual bool UsesVirtualGlueElements
        {
            // The UsesVirtual* properties test whether all bits of the matching
            // DesktopVirtualPointFlags value are set in the subclass's VirtualPointFlags.
            get { return ((VirtualPointFlags & DesktopVirtualPointFlags.UsesVirtualGlueElements) == DesktopVirtualPointFlags.UsesVirtualGlueElements); }
        }

        [Description("The flag that specifies whether the tool makes use of virtual glue points.")]
        public virtual bool UsesVirtualGluePoints
        {
            get { return ((VirtualPointFlags & DesktopVirtualPointFlags.UsesVirtualGluePoints) == DesktopVirtualPointFlags.UsesVirtualGluePoints); }
        }

        [Description("The flag that specifies whether the tool makes use of virtual merge points.")]
        public virtual bool UsesVirtualMergePoints
        {
            get { return ((VirtualPointFlags & DesktopVirtualPointFlags.UsesVirtualMergePoints) == DesktopVirtualPointFlags.UsesVirtualMergePoints); }
        }

        [Description("The flag that specifies whether the tool makes use of virtual mouse position.")]
        public virtual bool UsesVirtualMousePosition
        {
            // Unlike its siblings, this test checks for every bit of DefaultForAreaTools rather
            // than a dedicated mouse-position flag.
            get { return ((VirtualPointFlags & DesktopVirtualPointFlags.DefaultForAreaTools) == DesktopVirtualPointFlags.DefaultForAreaTools); }
        }

        [Description("The PageViewer object that represents the viewer on which this tool will be used.")]
        protected PageViewer Viewer
        {
            get { return viewer; }
        }

        [Description("The virtual point flags for the tool.")]
        public abstract DesktopVirtualPointFlags VirtualPointFlags
        {
            get;
        }
    }
}
