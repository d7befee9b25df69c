/*
 * Hosts a diagram document in a Windows Forms control: a page viewer fills most of the client
 * area, with a vertical scroll bar on the right and a bottom strip that holds an optional page
 * navigator, splitter, zoom combo box and horizontal scroll bar, all positioned by hand in
 * RecalcLayout. Assigning Document subscribes to the document and its active page; page-view
 * property changes flow back into UpdateScrollBars and UpdateZoomTracker, while scrolling and zoom
 * input flow forward into the page view. Methods that push values into child controls detach their
 * input handlers first, so the change is not read back as user input. Context menus are assembled
 * from FeatureEnabled checks, and their click handlers act on the elements and mouse position
 * stored when the menu opened. Tools and style modifiers are registered at construction; modifiers
 * mirror the first selected element's style, or the document default style, and write edits back
 * as atomic actions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DesktopHost;
using IxdaLio.DesktopHost.Modifiers;
using IxdaLio.DesktopHost.Tools;
using IxdaLio.ToolBox.PageControl;
using IxdaLio.ToolboxCore;

namespace IxdaLio.DesktopHost
{
    /// <summary>
    ///     The DesktopHost class is a user control implementing the IDiagramHost interface. It can be used to implement
    ///     basic diagram view functionality in a desktop (desktop-style) application. A desktop host consists of a page
    ///     viewer to display the document contents, scrollbars and layout controls to provide user interface for scrolling
    ///     and zooming of the diagram, page selection control and a zoom tracker.
    /// </summary>
    public class DesktopHost : UserControl, IDiagramHost
    {
        /// <summary>
        /// Backing delegate for the PropertyChanged event; the explicit add and remove accessors
        /// change it and OnPropertyChanged invokes it.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Optional feature gate set through SetApplicationFunctionality; while it is null,
        /// FeatureEnabled reports every feature as enabled.
        /// </summary>
        private IApplicationFunctionality applicationFunctionality;
        /// <summary>
        /// Given to the public constructor and exposed only through IDiagramHost.CanRecordActions.
        /// </summary>
        private bool canRecordActions;
        /// <summary>
        /// Elements the element context menu was built for; the element menu click handlers run
        /// after the menu closes and read this collection back. The align and resize handlers
        /// remove its last element to use as their reference.
        /// </summary>
        private SimpleElementCollection contextMenuElements;
        /// <summary>
        /// Element under the mouse when the element context menu was built; set alongside
        /// contextMenuElements and cleared in Dispose.
        /// </summary>
        private Element contextMenuMouseOverElement;
        /// <summary>
        /// Mouse position in world coordinates captured when either context menu is shown; the page
        /// Paste handler pastes at this point.
        /// </summary>
        private Point2D contextMenuMousePosition;
        /// <summary>
        /// The one style whose ValueChanged event is currently hooked: the first selected element's
        /// style or the document default style. Tracking it lets UnhookCurrentStyle detach from
        /// exactly that style.
        /// </summary>
        private Style currentHookedStyle;
        /// <summary>
        /// Stored for IDiagramHost; this class only reads and writes it through the explicit
        /// interface property.
        /// </summary>
        private InteractiveOperation currentInteractiveOperation;
        /// <summary>
        /// Tool info looked up in tools by name when CurrentTool is set; null when no tool is
        /// current. GetCursor falls back to its Cursor.
        /// </summary>
        private DesktopHostToolInfo currentTool;
        /// <summary>
        /// Starts at 0.5 and changes only through the DefaultCardinalCurveTension property, which
        /// announces the change.
        /// </summary>
        private float defaultCardinalCurveTension;
        /// <summary>
        /// Name of the default tool; InitializeTools sets it to Selection and then makes it
        /// current.
        /// </summary>
        private string defaultTool;
        /// <summary>
        /// Hosted document; assign it through the Document property so event subscriptions, the
        /// page viewer and the navigator follow it.
        /// </summary>
        private Document document;
        /// <summary>
        /// Optional callback; both context menus add their Properties item only when it is set and
        /// returns true for PropertyBrowser.
        /// </summary>
        public EditorComponentPresentDelegate EditorComponentPresent;
        private EllipseBoundingMethods ellipseBounding;
        /// <summary>
        /// Optional callback asked to show the PropertyBrowser component before the Properties
        /// handlers push a selection into it.
        /// </summary>
        public EnsureEditorComponentVisibleDelegate EnsureEditorComponentVisible;
        /// <summary>
        /// Optional callback that receives the objects to select in an editor: the context menu
        /// elements, or the active page from the page menu.
        /// </summary>
        public ForceEditorSelectionsDelegate ForceEditorSelections;
        /// <summary>
        /// Bottom strip panel; it hosts the splitter, page navigator, zoom tracker and horizontal
        /// scroll bar, whose bounds RecalcLayout sets in this panel's coordinates.
        /// </summary>
        private Panel horzPanel;
        private HScrollBar horzScrollBar;
        /// <summary>
        /// Height in pixels of the whole bottom strip, used for every part inside it, not only the
        /// scroll bar; -1 until UpdateSystemDependentData copies the system value.
        /// </summary>
        private int horzScrollBarHeight;
        /// <summary>
        /// Guid.Empty until SetInstanceId; every atomic action event this host raises is tagged
        /// with it.
        /// </summary>
        private Guid instanceId;
        private LibraryDatabase libraryDatabase;
        /// <summary>
        /// Docked to fill the host and parent of every other child control, so its client rectangle
        /// is the space RecalcLayout divides.
        /// </summary>
        private Panel mainPanel;

        /// <summary>
        /// Modifiers keyed by DesktopHostModifiers values; InitializeTools fills it and subscribes
        /// to each entry, Dispose detaches and disposes them.
        /// </summary>
        [NonSerialized]
        private DesktopHostModifierDictionary modifiers;

        /// <summary>
        /// Page list at the left of the bottom strip; its node positions match document page
        /// indexes, which OnPageNavigatorSelectedPageChanged relies on.
        /// </summary>
        private PageControl pageNavigator;
        /// <summary>
        /// Requested navigator width in pixels; RecalcLayout may narrow it to fit the strip, and a
        /// splitter drag overwrites it through PageNavigatorWidth.
        /// </summary>
        private int pageNavigatorWidth;
        /// <summary>
        /// Child control that renders and edits the active page; most input events, AllowDrop and
        /// ContextMenu of the host are forwarded to it.
        /// </summary>
        private PageViewer pageViewer;
        /// <summary>
        /// When true, the next background paint or rectangle property read runs RecalcLayout first;
        /// RecalcLayout clears it.
        /// </summary>
        private bool recalcLayoutDelayed;
        private RectangleBoundingMethods rectangleBounding;
        /// <summary>
        /// Layout rectangles written by RecalcLayout. Viewer, vertical and horizontal panel
        /// rectangles are in main panel coordinates; navigator, splitter, zoom tracker and scroll
        /// bar rectangles are relative to the bottom strip.
        /// </summary>
        private Rectangle rectHorzPanel;
        private Rectangle rectHorzScrollBar;
        private Rectangle rectPageNavigator;
        /// <summary>
        /// Corner cell right of the bottom strip and below the vertical column; it is exposed only
        /// through ScrollBoxRectangle and is Empty unless both are shown.
        /// </summary>
        private Rectangle rectScrollBox;
        private Rectangle rectSplitter;
        private Rectangle rectVertPanel;
        private Rectangle rectViewerPanel;
        private Rectangle rectZoomTracker;
        private ShowElementAttributes showElementAttributes;
        private bool showGrid;
        private bool showGuides;
        /// <summary>
        /// Of the show flags, only the scroll bar, page navigator and zoom tracker flags feed
        /// RecalcLayout; the others are stored and announced through PropertyChanged.
        /// </summary>
        private bool showHorzScrollBar;
        private bool showPageNavigator;
        private bool showRulers;
        private bool showVertScrollBar;
        private bool showZoomTracker;
        /// <summary>
        /// Splitter between the page navigator and the zoom tracker; its Width is SplitterWidth,
        /// its MinSize is the navigator's minimum drag width, and its MinExtra is the tracker
        /// width.
        /// </summary>
        private Splitter splitter;

        /// <summary>
        /// Tool registry keyed by name; the CurrentTool setter, GetToolInfo and the add, remove and
        /// replace methods work on it.
        /// </summary>
        [NonSerialized]
        private DesktopHostToolDictionary tools;

        /// <summary>
        /// Set when UpdateScrollBars is called during a page bulk update;
        /// OnActivePagePropertyChanged runs the postponed update when BulkUpdate turns false.
        /// </summary>
        private bool updateScrollBarsAfterBulkUpdate;
        /// <summary>
        /// Name of the first page-view property that started changing; when that same property
        /// finishes changing the scroll bars are refreshed and this resets to empty.
        /// </summary>
        private string updateScrollBarsTrigger;
        private Panel vertPanel;
        private VScrollBar vertScrollBar;
        /// <summary>
        /// Width in pixels of the vertical scroll bar column; -1 until UpdateSystemDependentData
        /// runs.
        /// </summary>
        private int vertScrollBarWidth;
        private Panel viewerPanel;
        /// <summary>
        /// Editable combo box whose items are the predefined zoom percentages, followed by Page
        /// Width and Whole Page as the last two items.
        /// </summary>
        private ComboBox zoomTracker;
        /// <summary>
        /// Starts at 100 pixels at 96 DPI scaled to the primary output DPI, and is changed only
        /// through ZoomTrackerWidth.
        /// </summary>
        private int zoomTrackerWidth;

        /// <summary>
        ///     This member is zee singleton image dictionary
        /// </summary>
        [Description("Zee singleton image dictionary")]
        private DorneNor.ImageProvider.ImageProvider _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;

        /// <summary>
        /// Parameterless constructor that sets the same field defaults as the public one but
        /// creates no child controls and registers no tools or modifiers.
        /// </summary>
        private DesktopHost()
        {
            this.showHorzScrollBar = true;
            this.showVertScrollBar = true;
            this.pageNavigatorWidth = 100;
            // Scales 100 logical pixels by the output DPI: at 96 DPI the tracker is 100 pixels
            // wide, at 144 DPI it is 150.
            this.zoomTrackerWidth = (int) (100d*UnitPixel.PrimaryOutputDeviceDpiX/96d);
            // -1 marks the sizes as not yet read from the system; UpdateSystemDependentData
            // replaces them with the real metrics.
            this.vertScrollBarWidth = -1;
            this.horzScrollBarHeight = -1;
            this.showRulers = true;
            this.showGrid = true;
            this.showGuides = true;
            this.showElementAttributes = ShowElementAttributes.All;
            this.rectViewerPanel = Rectangle.Empty;
            this.rectHorzPanel = Rectangle.Empty;
            this.rectVertPanel = Rectangle.Empty;
            this.rectPageNavigator = Rectangle.Empty;
            this.rectHorzScrollBar = Rectangle.Empty;
            this.rectZoomTracker = Rectangle.Empty;
            this.rectSplitter = Rectangle.Empty;
            this.rectScrollBox = Rectangle.Empty;
            // Layout starts pending, so the first background paint computes it.
            this.recalcLayoutDelayed = true;
            this.tools = new DesktopHostToolDictionary();
            this.modifiers = new DesktopHostModifierDictionary();
            this.defaultCardinalCurveTension = 0.5f;
            this.updateScrollBarsTrigger = string.Empty;
            this.instanceId = Guid.Empty;
            this.contextMenuMousePosition = Point2D.Empty;
        }

        /// <summary>
        /// Builds a complete host: field defaults, control style, the child control tree, system
        /// sizes, then tools and modifiers.
        /// </summary>
        public DesktopHost(bool canRecordActions)
        {
            this.showHorzScrollBar = true;
            this.showVertScrollBar = true;
            this.pageNavigatorWidth = 100;
            this.zoomTrackerWidth = (int) (100d*UnitPixel.PrimaryOutputDeviceDpiX/96d);
            this.vertScrollBarWidth = -1;
            this.horzScrollBarHeight = -1;
            this.showRulers = true;
            this.showGrid = true;
            this.showGuides = true;
            this.showElementAttributes = ShowElementAttributes.All;
            this.rectViewerPanel = Rectangle.Empty;
            this.rectHorzPanel = Rectangle.Empty;
            this.rectVertPanel = Rectangle.Empty;
            this.rectPageNavigator = Rectangle.Empty;
            this.rectHorzScrollBar = Rectangle.Empty;
            this.rectZoomTracker = Rectangle.Empty;
            this.rectSplitter = Rectangle.Empty;
            this.rectScrollBox = Rectangle.Empty;
            this.recalcLayoutDelayed = true;
            this.tools = new DesktopHostToolDictionary();
            this.modifiers = new DesktopHostModifierDictionary();
            this.defaultCardinalCurveTension = 0.5f;
            this.updateScrollBarsTrigger = string.Empty;
            this.instanceId = Guid.Empty;
            this.contextMenuMousePosition = Point2D.Empty;

            this.canRecordActions = canRecordActions;

            // Makes the host selectable and a tab stop before any child control is added.
            this.SetupControlStyle();
            this.CreateContainedControls();
            // Copies system scroll bar sizes; because the handle does not exist yet, the property
            // setters store them and skip RecalcLayout.
            this.UpdateSystemDependentData();
            // Tools and modifiers come last, after the page viewer and panels exist.
            this.InitializeTools();
        }

        /// <summary>
        ///     The property changed event, raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        [Category("Property Changed")]
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Delegate.Combine and Delegate.Remove return new invocation lists, so the field is
            // replaced on each change; removing a handler that was never added leaves it
            // unchanged.
            add { this.propertyChanged = (PropertyChangedEventHandler) System.Delegate.Combine(this.propertyChanged, value); }
            remove { this.propertyChanged = (PropertyChangedEventHandler) System.Delegate.Remove(this.propertyChanged, value); }
        }

        /// <summary>
        ///     Click event raised when page viewer area is clicked.
        /// </summary>
        [Description("Click event raised when page viewer area is clicked.")]
        public new event EventHandler Click
        {
            // Subscriptions go straight to the page viewer, so handlers receive the page viewer as
            // sender and fire only for clicks inside the viewer area.
            add { this.PageViewer.Click += value; }
            remove { this.PageViewer.Click -= value; }
        }

        /// <summary>
        ///     DoubleClick event raised when page viewer area is double-clicked.
        /// </summary>
        [Description("DoubleClick event raised when page viewer area is double-clicked.")]
        public new event EventHandler DoubleClick
        {
            // Same forwarding as Click: only double-clicks inside the page viewer reach these
            // handlers.
            add { this.PageViewer.DoubleClick += value; }
            remove { this.PageViewer.DoubleClick -= value; }
        }

        /// <summary>
        ///     DragDrop event raised when drag-and-drop operation is completed over the page viewer area.
        /// </summary>
        [Description("DragDrop event raised when drag-and-drop operation is completed over the page viewer area.")]
        public new event DragEventHandler DragDrop
        {
            // AllowDrop on the host is forwarded to the page viewer too, so enabling drops on the
            // host enables them on the control where these handlers sit.
            add { this.PageViewer.DragDrop += value; }
            remove { this.PageViewer.DragDrop -= value; }
        }

        /// <summary>
        ///     DragEnter event raised when an object is dragged into the page viewer area.
        /// </summary>
        [Description("DragEnter event raised when an object is dragged into the page viewer area.")]
        public new event DragEventHandler DragEnter
        {
            add { this.PageViewer.DragEnter += value; }
            remove { this.PageViewer.DragEnter -= value; }
        }

        /// <summary>
        ///     DragLeave event raised when an object is dragged out of the page viewer area.
        /// </summary>
        [Description("DragLeave event raised when an object is dragged out of the page viewer area.")]
        public new event EventHandler DragLeave
        {
            add { this.PageViewer.DragLeave += value; }
            remove { this.PageViewer.DragLeave -= value; }
        }

        /// <summary>
        ///     DragOver event raised when an object is dragged over the page viewer area.
        /// </summary>
        [Description("DragOver event raised when an object is dragged over the page viewer area.")]
        public new event DragEventHandler DragOver
        {
            add { this.PageViewer.DragOver += value; }
            remove { this.PageViewer.DragOver -= value; }
        }

        /// <summary>
        ///     Enter event raised when the input focus enters the page viewer area.
        /// </summary>
        [Description("Enter event raised when the input focus enters the page viewer area.")]
        public new event EventHandler Enter
        {
            // Fires when focus enters the page viewer, not when it enters the zoom tracker or
            // scroll bars of this host.
            add { this.PageViewer.Enter += value; }
            remove { this.PageViewer.Enter -= value; }
        }

        /// <summary>
        ///     GiveFeedback event raised when a drag-and-drop operation is started in the page viewer area. This event allows
        ///     the source of a drag event to modify the appearance of the mouse pointer in order to give the user visual feedback
        ///     during a drag-and-drop operation.
        /// </summary>
        [Description(
            "GiveFeedback event raised when a drag-and-drop operation is started in the page viewer area. This event allows the source of a drag event to modify the appearance of the mouse pointer in order to give the user visual feedback during a drag-and-drop operation."
            )]
        public new event GiveFeedbackEventHandler GiveFeedback
        {
            add { this.PageViewer.GiveFeedback += value; }
            remove { this.PageViewer.GiveFeedback -= value; }
        }

        /// <summary>
        ///     KeyDown event raised when a key is pressed while the page viewer area has focus.
        /// </summary>
        [Description("KeyDown event raised when a key is pressed while the page viewer area has focus.")]
        public new event KeyEventHandler KeyDown
        {
            // Key events fire only while the page viewer, not the host or the zoom tracker, has
            // focus.
            add { this.PageViewer.KeyDown += value; }
            remove { this.PageViewer.KeyDown -= value; }
        }

        /// <summary>
        ///     KeyPress event raised when a key is pressed while the page viewer area has focus. The KeyPress event is not
        ///     raised by non-character keys; however, the non-character keys do raise the KeyDown and KeyUp events.
        /// </summary>
        [Description(
            "KeyPress event raised when a key is pressed while the page viewer area has focus. The KeyPress event is not raised by non-character keys; however, the non-character keys do raise the KeyDown and KeyUp events."
            )]
        public new event KeyPressEventHandler KeyPress
        {
            add { this.PageViewer.KeyPress += value; }
            remove { this.PageViewer.KeyPress -= value; }
        }

        /// <summary>
        ///     KeyUp event raised when a key is released while the page viewer area has focus.
        /// </summary>
        [Description("KeyUp event raised when a key is released while the page viewer area has focus.")]
        public new event KeyEventHandler KeyUp
        {
            add { this.PageViewer.KeyUp += value; }
            remove { this.PageViewer.KeyUp -= value; }
        }

        /// <summary>
        ///     Leave event raised when the input focus leaves the page viewer area.
        /// </summary>
        [Description("Leave event raised when the input focus leaves the page viewer area.")]
        public new event EventHandler Leave
        {
            add { this.PageViewer.Leave += value; }
            remove { this.PageViewer.Leave -= value; }
        }

        /// <summary>
        ///     MouseDown event raised when the mouse pointer is over the page viewer area and a mouse button is pressed.
        /// </summary>
        [Description("MouseDown event raised when the mouse pointer is over the page viewer area and a mouse button is pressed.")]
        public new event MouseEventHandler MouseDown
        {
            // Because the handler is attached to the page viewer, mouse coordinates in the event
            // arguments are relative to the viewer, not to the host.
            add { this.PageViewer.MouseDown += value; }
            remove { this.PageViewer.MouseDown -= value; }
        }

        /// <summary>
        ///     MouseEnter event raised when the mouse pointer enters the page viewer area.
        /// </summary>
        [Description("MouseEnter event raised when the mouse pointer enters the page viewer area.")]
        public new event EventHandler MouseEnter
        {
            add { this.PageViewer.MouseEnter += value; }
            remove { this.PageViewer.MouseEnter -= value; }
        }

        /// <summary>
        ///     MouseHover event raised when the mouse pointer hovers over the page viewer area.
        /// </summary>
        [Description("MouseHover event raised when the mouse pointer hovers over the page viewer area.")]
        public new event EventHandler MouseHover
        {
            add { this.PageViewer.MouseHover += value; }
            remove { this.PageViewer.MouseHover -= value; }
        }

        /// <summary>
        ///     MouseLeave event raised when the mouse pointer leaves the page viewer area.
        /// </summary>
        [Description("MouseLeave event raised when the mouse pointer leaves the page viewer area.")]
        public new event EventHandler MouseLeave
        {
            add { this.PageViewer.MouseLeave += value; }
            remove { this.PageViewer.MouseLeave -= value; }
        }

        /// <summary>
        ///     MouseMove event raised when the mouse pointer is moved over the page viewer area.
        /// </summary>
        [Description("MouseMove event raised when the mouse pointer is moved over the page viewer area.")]
        public new event MouseEventHandler MouseMove
        {
            add { this.PageViewer.MouseMove += value; }
            remove { this.PageViewer.MouseMove -= value; }
        }

        /// <summary>
        ///     MouseUp event raised when the mouse pointer is over the page viewer area and a mouse button is released.
        /// </summary>
        [Description("MouseUp event raised when the mouse pointer is over the page viewer area and a mouse button is released.")]
        public new event MouseEventHandler MouseUp
        {
            add { this.PageViewer.MouseUp += value; }
            remove { this.PageViewer.MouseUp -= value; }
        }

        /// <summary>
        ///     Paint event raised when page viewer area is redrawn.
        /// </summary>
        [Description("Paint event raised when page viewer area is redrawn.")]
        public new event PaintEventHandler Paint
        {
            // These handlers run when the page viewer paints; the host's own OnPaint does not call
            // them.
            add { this.PageViewer.Paint += value; }
            remove { this.PageViewer.Paint -= value; }
        }

        /// <summary>
        ///     QueryContinueDrag event raised when there is a change in the keyboard or mouse button state during a drag-and-drop
        ///     operation. This event allows the drag source to determine whether the drag-and-drop operation should be cancelled.
        /// </summary>
        [Description(
            "QueryContinueDrag event raised when there is a change in the keyboard or mouse button state during a drag-and-drop operation. This event allows the drag source to determine whether the drag-and-drop operation should be cancelled."
            )]
        public new event QueryContinueDragEventHandler QueryContinueDrag
        {
            add { this.PageViewer.QueryContinueDrag += value; }
            remove { this.PageViewer.QueryContinueDrag -= value; }
        }

        /// <summary>
        ///     Adds a desktop tool to the system.
        /// </summary>
        [Description("Adds a desktop tool to the system.")]
        public void AddDesktopTool(string toolName, Type toolType)
        {
            // Registers the tool type under its name; the CurrentTool setter and GetToolInfo later
            // find the entry by that name.
            this.Tools.Add(new DesktopHostToolInfo(toolName, toolType));
        }

        /// <summary>
        ///     Determines if the current redo execution should be allowed or not.
        /// </summary>
        [Description("Determines if the current redo execution should be allowed or not.")]
        public bool AllowRedoExecution()
        {
            // Without a page viewer redo is never blocked; otherwise the viewer decides.
            if (this.PageViewer != null)
            {
                return this.PageViewer.AllowRedoExecution();
            }
            return true;
        }

        /// <summary>
        ///     Determines if the current undo execution should be allowed or not.
        /// </summary>
        [Description("Determines if the current undo execution should be allowed or not.")]
        public bool AllowUndoExecution()
        {
            // Without a page viewer undo is never blocked; otherwise the viewer decides.
            if (this.PageViewer != null)
            {
                return this.PageViewer.AllowUndoExecution();
            }
            return true;
        }

        /// <summary>
        ///     Handles command just fired in the command system.
        /// </summary>
        [Description("Handles command just fired in the command system.")]
        public virtual void CommandFired()
        {
            // Only acts while an interactive tool is running in the viewer. The tool's
            // CommandFired returns the tool that should stay current, which may be itself, another
            // one or null, and the viewer switches to it.
            if (this.PageViewer.CurrentTool != null)
            {
                // Captured before the switch so the area the old tool drew on is repainted as
                // well.
                Rectangle oldToolBoundingRectangle = this.PageViewer.CurrentTool.BoundingRectangle;
                this.PageViewer.SetCurrentTool(this.PageViewer.CurrentTool.CommandFired());

                if (this.PageViewer.CurrentTool != null)
                {
                    Rectangle toolBoundingRectangle = this.PageViewer.CurrentTool.BoundingRectangle;
                    // Rectangle.Union with an empty rectangle at the origin would stretch the area
                    // to (0,0): union of (0,0,0,0) and (100,100,10,10) gives (0,0,110,110). An
                    // empty old rectangle is therefore replaced rather than joined.
                    if (!oldToolBoundingRectangle.Size.IsEmpty)
                    {
                        oldToolBoundingRectangle = Rectangle.Union(oldToolBoundingRectangle, toolBoundingRectangle);
                    }
                    else
                    {
                        oldToolBoundingRectangle = toolBoundingRectangle;
                    }
                }

                if (!oldToolBoundingRectangle.Size.IsEmpty)
                {
                    this.PageViewer.Invalidate(oldToolBoundingRectangle);
                    // The synchronous Update is skipped while the page is in a bulk update,
                    // leaving only the invalidation.
                    if ((this.PageViewer.Page == null) || (!(this.PageViewer.Page.BulkUpdate)))
                    {
                        this.PageViewer.Update();
                    }
                }
            }
        }

        /// <summary>
        ///     Handles command about to fire in the command system.
        /// </summary>
        [Description("Handles command about to fire in the command system.")]
        public virtual void CommandFiring()
        {
            // Same sequence as CommandFired, but the running tool is asked through CommandFiring,
            // before the command executes.
            if (this.PageViewer.CurrentTool != null)
            {
                Rectangle oldToolBoundingRectangle = this.PageViewer.CurrentTool.BoundingRectangle;
                this.PageViewer.SetCurrentTool(this.PageViewer.CurrentTool.CommandFiring());

                if (this.PageViewer.CurrentTool != null)
                {
                    Rectangle toolBoundingRectangle = this.PageViewer.CurrentTool.BoundingRectangle;
                    if (!oldToolBoundingRectangle.Size.IsEmpty)
                    {
                        oldToolBoundingRectangle = Rectangle.Union(oldToolBoundingRectangle, toolBoundingRectangle);
                    }
                    else
                    {
                        oldToolBoundingRectangle = toolBoundingRectangle;
                    }
                }

                // Nothing is invalidated when neither tool reports a bounding area.
                if (!oldToolBoundingRectangle.Size.IsEmpty)
                {
                    this.PageViewer.Invalidate(oldToolBoundingRectangle);
                    if ((this.PageViewer.Page == null) || (!(this.PageViewer.Page.BulkUpdate)))
                    {
                        this.PageViewer.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Repaints only what belongs to the page on screen: one element, each element of a layer,
        /// background and contents of the page, or just the background for the hosted document.
        /// Objects of other pages or documents, and other object types, are ignored.
        /// </summary>
        void IDiagramHost.OnDiagramObjectInvalidated(BaseObject baseObject)
        {
            if (this.PageViewer == null)
            {
                return;
            }
            if (this.PageViewer.Page == null)
            {
                return;
            }
            if (baseObject is Element)
            {
                Element element = (Element) baseObject;
                // Reference comparison, so an element that lives on another page is not redrawn
                // even if the pages look alike.
                if (Object.ReferenceEquals(element.Page, this.PageViewer.Page))
                {
                    this.PageViewer.RedrawElement(element, false);
                }
            }
            else if (baseObject is Layer)
            {
                Layer layer = (Layer) baseObject;
                if (Object.ReferenceEquals(layer.Page, this.PageViewer.Page))
                {
                    // A layer change redraws each of its elements individually rather than the
                    // whole page.
                    foreach (Element element in layer.Elements)
                    {
                        this.PageViewer.RedrawElement(element, false);
                    }
                }
            }
            else if (baseObject is Page)
            {
                Page page = (Page) baseObject;
                if (Object.ReferenceEquals(page, this.PageViewer.Page))
                {
                    this.PageViewer.RedrawBackground(false);
                    this.PageViewer.RedrawContents(false);
                }
            }
            else if (baseObject is Document)
            {
                Document document = (Document) baseObject;
                if (Object.ReferenceEquals(document, this.Document))
                {
                    // Document-level changes repaint only the background; element contents stay as
                    // drawn.
                    this.PageViewer.RedrawBackground(false);
                }
            }
        }

        /// <summary>
        /// Builds the control tree: mainPanel fills the host and holds viewerPanel, horzPanel and
        /// vertPanel; the page viewer fills viewerPanel, the vertical scroll bar fills vertPanel,
        /// and horzPanel holds splitter, navigator, zoom tracker and horizontal scroll bar, whose
        /// bounds RecalcLayout sets.
        /// </summary>
        protected virtual void CreateContainedControls()
        {
            this.mainPanel = new Panel();
            this.mainPanel.Dock = DockStyle.Fill;
            this.Controls.AddRange(new Control[] {this.mainPanel});

            this.viewerPanel = new Panel();
            this.horzPanel = new Panel();
            this.vertPanel = new Panel();
            this.mainPanel.Controls.AddRange(new Control[] {this.viewerPanel, this.horzPanel, this.vertPanel});

            this.pageViewer = new PageViewer();
            // Owner links the viewer back to this host.
            this.pageViewer.Owner = this;
            this.pageViewer.Dock = DockStyle.Fill;
            this.PageViewer.Cursor = Cursors.Arrow;
            this.viewerPanel.Controls.AddRange(new Control[] {this.pageViewer});

            this.vertScrollBar = new VScrollBar();
            this.vertScrollBar.Dock = DockStyle.Fill;
            this.vertScrollBar.ValueChanged += this.OnVerticalScrollValueChanged;
            this.vertPanel.Controls.AddRange(new Control[] {this.vertScrollBar});

            this.pageNavigator = new PageControl();
            // While the navigator is hidden it starts with zero size.
            if (!this.ShowPageNavigator)
            {
                this.pageNavigator.Size = Size.Empty;
            }
            this.pageNavigator.PageSize = PageControl.PageNodeSize.NodeHuge;
            this.pageNavigator.BorderStyle = BorderStyle.FixedSingle;
            this.pageNavigator.Dock = DockStyle.Left;
            this.pageNavigator.SelectedPageChanged += this.OnPageNavigatorSelectedPageChanged;

            this.splitter = new Splitter();
            this.splitter.MinSize = 100;
            this.splitter.SplitterMoved += this.OnSplitterMoved;
            this.splitter.Dock = DockStyle.Left;

            this.zoomTracker = new ComboBox();
            // While the zoom tracker is hidden it starts with zero size.
            if (!this.ShowZoomTracker)
            {
                this.zoomTracker.Size = Size.Empty;
            }
            this.zoomTracker.DropDownStyle = ComboBoxStyle.DropDown;
            this.zoomTracker.MaxDropDownItems = 20;
            this.zoomTracker.Enter += this.OnZoomTrackerEnter;
            this.zoomTracker.Leave += this.OnZoomTrackerLeave;
            // One percentage item per predefined zoom value except None, in enum order;
            // OnZoomLevelChanged and UpdateZoomTracker both rely on item index i matching enum
            // value i + 1.
            foreach (PredefinedZoomValue zoomValue in Enum.GetValues(typeof (PredefinedZoomValue)))
            {
                if (zoomValue != PredefinedZoomValue.None)
                {
                    this.zoomTracker.Items.Add(new ZoomLevel(zoomValue).Value.ToString() + "%");
                }
            }
            // Page Width and Whole Page must stay the last two items, since they are located as
            // Count - 2 and Count - 1.
            this.zoomTracker.Items.Add("Page Width");
            this.zoomTracker.Items.Add("Whole Page");
            // A selection applies a zoom at once; typed text is applied only on Enter through
            // OnZoomTrackerKeyDown, and losing focus reloads the text from the page.
            this.zoomTracker.SelectedIndexChanged += this.OnZoomTrackerSelectedIndexChanged;
            this.zoomTracker.LostFocus += this.OnZoomTrackerLostFocus;
            this.zoomTracker.KeyDown += this.OnZoomTrackerKeyDown;

            // The scroll bar's bounds come only from RecalcLayout; the splitter and navigator dock
            // left.
            this.horzScrollBar = new HScrollBar();
            this.horzScrollBar.ValueChanged += this.OnHorizontalScrollValueChanged;
            this.horzPanel.Controls.AddRange(new Control[] {this.splitter, this.pageNavigator, this.zoomTracker, this.horzScrollBar});
        }

        /// <summary>
        /// Any value change in the hooked style re-reads every modifier from the current selection
        /// or default style.
        /// </summary>
        protected virtual void currentHookedStyle_ValueChanged(object sender, StylePropertyValueChangedEventArgs e)
        {
            this.UpdateModifiersWithSelection();
        }

        /// <summary>
        /// Only marks layout as pending; the work happens on the next background paint or rectangle
        /// property read.
        /// </summary>
        public void DelayRecalcLayout()
        {
            this.recalcLayoutDelayed = true;
        }

        /// <summary>
        /// The last stored element is the reference: it is removed from contextMenuElements itself,
        /// not from a copy, and the remaining elements are aligned to its bottom. Every align
        /// handler follows this pattern and does nothing when no menu has stored elements.
        /// </summary>
        private void elementContextMenu_Align_Bottom_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.Bottom);
            }
        }

        /// <summary>
        /// Center sits with Left and Right in the Align menu and is enabled by whether the other
        /// elements can move along X.
        /// </summary>
        private void elementContextMenu_Align_Center_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.Center);
            }
        }

        /// <summary>
        /// Enabled by the same X-movement check as Left, Center and Right.
        /// </summary>
        private void elementContextMenu_Align_HorizontalPinpoint_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.HorizontalPinpoint);
            }
        }

        /// <summary>
        /// Aligns the remaining elements to the left of the removed last element.
        /// </summary>
        private void elementContextMenu_Align_Left_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.Left);
            }
        }

        /// <summary>
        /// Middle sits with Top and Bottom in the Align menu and is enabled by whether the other
        /// elements can move along Y.
        /// </summary>
        private void elementContextMenu_Align_Middle_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.Middle);
            }
        }

        /// <summary>
        /// Aligns the remaining elements to the right of the removed last element.
        /// </summary>
        private void elementContextMenu_Align_Right_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.Right);
            }
        }

        /// <summary>
        /// Aligns the remaining elements to the top of the removed last element.
        /// </summary>
        private void elementContextMenu_Align_Top_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.Top);
            }
        }

        /// <summary>
        /// Enabled by the Y-movement check, like Top, Middle and Bottom.
        /// </summary>
        private void elementContextMenu_Align_VerticalPinpoint_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.VerticalPinpoint);
            }
        }

        /// <summary>
        /// Wired to the Equally spaced Vertically item and enabled by the Y-movement check.
        /// </summary>
        private void elementContextMenu_Align_VerticalEqual_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.EqualVertical);
            }
        }

        /// <summary>
        /// Wired to the Equally spaced Horizontally item and enabled by the X-movement check.
        /// </summary>
        private void elementContextMenu_Align_HorizontalEqual_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element elementToBeAligned = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(elementToBeAligned);
                ElementFunctionality.AlignElements(elementToBeAligned, this.contextMenuElements, ElementAlignment.EqualHorizontal);
            }
        }

        /// <summary>
        /// Passes the whole stored collection; whether the item was enabled came from
        /// CanCombineElements when the menu was built.
        /// </summary>
        private void elementContextMenu_CombineElements_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.CombineElements(this.contextMenuElements);
            }
        }

        /// <summary>
        /// Converts the stored elements to a template instance type picked in a dialog, as one
        /// atomic action.
        /// </summary>
        private void elementContextMenu_ConvertToTemplateInstanceType_Click(object sender, EventArgs e)
        {
            if ((this.contextMenuElements != null) && this.contextMenuElements.Count > 0)
            {
                // Only the first element is copied into a clipping; it seeds the template shown in
                // the type editor dialog.
                ElementClipping clipping = new ElementClipping();
                clipping.CopyElement(this.contextMenuElements[0]);
                Template template = new Template(clipping);
                TemplateInstanceTypeEditor templateInstanceTypeEditor = new TemplateInstanceTypeEditor(this.LibraryDatabase, template, true);
                if (templateInstanceTypeEditor.ShowDialog() == DialogResult.OK)
                {
                    TemplateInstanceType templateInstanceType = templateInstanceTypeEditor.SelectedInstanceType;
                    // A dialog closed with OK but no type selected changes nothing.
                    if (templateInstanceType != null)
                    {
                        // One descriptor naming the chosen type by assembly, instance type and
                        // type name is built once and reused for every element.
                        TemplateInstanceTypeDescriptor templateInstanceTypeDescriptor = new TemplateInstanceTypeDescriptor(templateInstanceType.Owner.AssemblyName, templateInstanceType.InstanceType, templateInstanceType.TypeName);
                        // All conversions form one atomic action, closed in the finally block.
                        ActionUtility.RaiseStartAtomicActionEvent(InstanceId, "Convert to new type", "Convert selected elements to template instance type");
                        bool succeeded = false;
                        Page page = this.ActivePage;
                        // Bulk mode for large sets: more than 30 elements, or more than half the
                        // page's elements when also more than 10. With 40 page elements, 25
                        // qualifies (25 > 20 and 25 > 10) but 15 does not; 8 of 10 does not
                        // because 8 is not above 10.
                        bool bulkUpdate = ((this.contextMenuElements.Count > 30) || ((this.contextMenuElements.Count > (page.Elements.Count/2)) && (this.contextMenuElements.Count > 10)));
                        if (bulkUpdate)
                        {
                            page.BeginUpdate(true, false, true);
                            // Selection change notifications are also held back while the
                            // conversions run.
                            page.SelectedElements.DelayCollectionChangedEvent(true, true);
                        }
                        try
                        {
                            foreach (Element element in this.contextMenuElements)
                            {
                                // Elements that cannot be converted are skipped; each convertible
                                // one is converted on its own in a single-element collection.
                                if (element.CanBeConverted())
                                {
                                    ElementFunctionality.ConvertToTemplateInstanceType(new SimpleElementCollection(element), templateInstanceTypeDescriptor, true);
                                }
                            }
                            // Reached only when no conversion threw, so the finally block ends the
                            // action as not cancelled; after an exception it ends as cancelled.
                            succeeded = true;
                        }
                        finally
                        {
                            if (bulkUpdate)
                            {
                                // Releases in reverse order of the Begin calls: selection
                                // notifications first, then the page update.
                                page.SelectedElements.DelayCollectionChangedEvent(false, true);
                                page.EndUpdate(true, false, true);
                            }
                            ActionUtility.RaiseEndAtomicActionEvent(InstanceId, !succeeded);
                        }
                    }
                }
                // The template exists only to drive the dialog and is disposed once the dialog
                // path finishes.
                template.Dispose();
            }
        }

        /// <summary>
        /// Copies the stored elements; enablement came from CanCopyElements when the menu was
        /// built.
        /// </summary>
        private void elementContextMenu_CopyElement_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                PageFunctionality.CopyElements(this.contextMenuElements);
            }
        }

        /// <summary>
        /// Cuts the stored elements; enablement came from CanCutElements when the menu was built.
        /// </summary>
        private void elementContextMenu_CutElement_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                PageFunctionality.CutElements(this.contextMenuElements);
            }
        }

        /// <summary>
        /// Only the first stored element is decomposed, and only when it is a Shape.
        /// </summary>
        private void elementContextMenu_DecomposeElement_Click(object sender, EventArgs e)
        {
            if ((this.contextMenuElements != null) && (this.contextMenuElements[0] is Shape))
            {
                ElementFunctionality.DecomposeElement(this.contextMenuElements[0] as Shape);
            }
        }

        /// <summary>
        /// Deletes every stored element through the page functionality.
        /// </summary>
        private void elementContextMenu_DeleteElement_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                PageFunctionality.DeleteElements(this.contextMenuElements);
            }
        }

        private void elementContextMenu_EditElementText_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Text editing starts on the first stored element only; the menu offers it only
                // for a single element.
                this.PageViewer.EditElementText(this.contextMenuElements[0]);
            }
        }

        private void elementContextMenu_Flip_FlipX_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Flips every stored element around X; the menu builds this item with
                // CanFlipElements for FlipX.
                ElementFunctionality.FlipElements(this.contextMenuElements, ElementFlip.FlipX);
            }
        }

        private void elementContextMenu_Flip_FlipXY_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.FlipElements(this.contextMenuElements, ElementFlip.FlipXY);
            }
        }

        private void elementContextMenu_Flip_FlipY_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.FlipElements(this.contextMenuElements, ElementFlip.FlipY);
            }
        }

        private void elementContextMenu_GroupElements_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Groups every stored element; the menu offers this only for more than one
                // element.
                ElementFunctionality.GroupElements(this.contextMenuElements);
            }
        }

        /// <summary>
        ///     Handles the MenuItem Click event for the context menu 'Layout Elements' item.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'Layout Elements' item.")]
        private void elementContextMenu_LayoutElements_Clicked(object sender, EventArgs e)
        {
            // Can only be called if single selection exists and is an element container
            if ((this.contextMenuElements != null) && this.contextMenuElements[0] is IElementContainer)
            {
                // Lays out only the first stored element, and only when it implements
                // IElementContainer; a container that is also an ElementContainer then has its
                // bounding rectangle normalized.
                Cursor oldCursor = Cursor.Current;
                // The wait cursor is set only in an interactive session, and the previous cursor
                // is restored under the same condition.
                if (Environment.UserInteractive)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }

                // Perform layout
                (this.contextMenuElements[0] as IElementContainer).LayoutEngine.LayoutElements();

                // Normalize confining rectangle
                if (this.contextMenuElements[0] is ElementContainer)
                {
                    (this.contextMenuElements[0] as ElementContainer).NormalizeBoundingRectangle(false);
                }

                if (Environment.UserInteractive)
                {
                    Cursor.Current = oldCursor;
                }
            }
        }

        private void elementContextMenu_Order_BringForward_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Ordering handlers pass the whole stored collection to the matching
                // ElementFunctionality call.
                ElementFunctionality.BringElementsForward(this.contextMenuElements);
            }
        }

        private void elementContextMenu_Order_BringToFront_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.BringElementsToFront(this.contextMenuElements);
            }
        }

        private void elementContextMenu_Order_SendBackward_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.SendElementsBackward(this.contextMenuElements);
            }
        }

        private void elementContextMenu_Order_SendToBack_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.SendElementsToBack(this.contextMenuElements);
            }
        }

        /// <summary>
        /// Points the property browser at the stored elements.
        /// </summary>
        private void elementContextMenu_Properties_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // The browser is made visible first, so the selection lands in a shown component.
                if (this.EnsureEditorComponentVisible != null)
                {
                    this.EnsureEditorComponentVisible("PropertyBrowser");
                }
                if (this.ForceEditorSelections != null)
                {
                    // The stored collection is copied through ICollection into a plain object
                    // array for the editor callback.
                    object[] elements = new object[this.contextMenuElements.Count];
                    ((System.Collections.ICollection)this.contextMenuElements).CopyTo(elements, 0);
                    this.ForceEditorSelections(elements);
                }
            }
        }

        /// <summary>
        /// Removes only the first stored element from its group; the menu offers this only for a
        /// single element whose container is an element.
        /// </summary>
        private void elementContextMenu_RemoveFromGroup_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.RemoveElementFromGroup(this.contextMenuElements[0]);
            }
        }

        private void elementContextMenu_ResizeDiagonally_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Same reference rule as alignment: the last element is removed from the stored
                // collection and the others are resized to match it along X, Y or both.
                Element primaryElement = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(primaryElement);
                ElementFunctionality.ResizeElements(primaryElement, this.contextMenuElements, ElementSize.SizeXY);
            }
        }

        private void elementContextMenu_ResizeHorizontally_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element primaryElement = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(primaryElement);
                ElementFunctionality.ResizeElements(primaryElement, this.contextMenuElements, ElementSize.SizeX);
            }
        }

        private void elementContextMenu_ResizeVertically_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                Element primaryElement = this.contextMenuElements[this.contextMenuElements.Count - 1];
                this.contextMenuElements.Remove(primaryElement);
                ElementFunctionality.ResizeElements(primaryElement, this.contextMenuElements, ElementSize.SizeY);
            }
        }

        private void elementContextMenu_Rotate_Rotate180_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Angles are fixed: the half turn uses 180 degrees, rotate left 270 and rotate
                // right 90.
                ElementFunctionality.RotateElements(this.contextMenuElements, Angle.Degree180);
            }
        }

        private void elementContextMenu_Rotate_RotateLeft_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                // Rotate left is expressed as a 270-degree turn.
                ElementFunctionality.RotateElements(this.contextMenuElements, Angle.Degree270);
            }
        }

        private void elementContextMenu_Rotate_RotateRight_Click(object sender, EventArgs e)
        {
            if (this.contextMenuElements != null)
            {
                ElementFunctionality.RotateElements(this.contextMenuElements, Angle.Degree90);
            }
        }

        private void elementContextMenu_UngroupElement_Click(object sender, EventArgs e)
        {
            if ((this.contextMenuElements != null) && this.contextMenuElements[0] is Group)
            {
                // Ungroups only when the first stored element is a Group.
                ElementFunctionality.UngroupElement(this.contextMenuElements[0] as Group);
            }
        }

        /// <summary>
        /// Features are named by unit, sub-unit and feature; with no application functionality set
        /// every feature is enabled, otherwise the answer comes from it.
        /// </summary>
        public bool FeatureEnabled(string unitName, string subUnitName, string featureName)
        {
            return (this.ApplicationFunctionality == null || this.ApplicationFunctionality.FeatureEnabled(unitName, subUnitName, featureName));
        }

        /// <summary>
        /// Picks the cursor in priority order. With no interactive tool in the viewer: if the
        /// current tool wants page mouse events, a hovered element point gives its hover or drag
        /// cursor when editing is enabled, else a hovered element gives its behavior cursor; then
        /// the tool's own cursor, then the host cursor. With an interactive tool: its current
        /// cursor, then the current tool's cursor, then the host cursor.
        /// </summary>
        public Cursor GetCursor(Element targetElement, ElementPoint targetElementPoint)
        {
            if (this.PageViewer.CurrentTool == null)
            {
                if (this.currentTool != null)
                {
                    if (this.CurrentToolInfo.NotifyPageMouseEvents)
                    {
                        if (targetElementPoint != null && this.FeatureEnabled("Diagram", "Element", "Edit"))
                        {
                            // Control.MouseButtons reports the buttons held at this moment, so any
                            // pressed button switches to the drag cursor.
                            if (Control.MouseButtons == MouseButtons.None)
                            {
                                return targetElementPoint.HoveredCursor;
                            }
                            return targetElementPoint.DraggedCursor;
                        }
                        if (targetElement != null)
                        {
                            // Reached when no element point qualifies, including when the Edit
                            // feature is disabled.
                            return this.GetElementCursor(targetElement);
                        }
                    }
                    // Also reached when the tool does not want page mouse events or nothing is
                    // hovered.
                    if (this.currentTool.Cursor != null)
                    {
                        return this.currentTool.Cursor;
                    }
                }
                return this.Cursor;
            }
            // An interactive tool's own cursor takes precedence over everything else.
            if (this.PageViewer.CurrentTool.CurrentCursor != null)
            {
                return this.PageViewer.CurrentTool.CurrentCursor;
            }
            if (this.currentTool != null && this.currentTool.Cursor != null)
            {
                return this.currentTool.Cursor;
            }
            return this.Cursor;
        }

        /// <summary>
        /// Maps the element's behavior cursor style to a standard Windows Forms cursor;
        /// ApplicationDefault, any unlisted style and a null element all give the host's cursor.
        /// </summary>
        public Cursor GetElementCursor(Element targetElement)
        {
            if (targetElement != null)
            {
                switch (targetElement.Behavior.Cursor)
                {
                    case CursorStyle.ApplicationDefault:
                        return this.Cursor;
                    case CursorStyle.Arrow:
                        return Cursors.Arrow;
                    case CursorStyle.ResizeNS:
                        return Cursors.SizeNS;
                    case CursorStyle.ResizeWE:
                        return Cursors.SizeWE;
                    case CursorStyle.ResizeNESW:
                        return Cursors.SizeNESW;
                    case CursorStyle.ResizeNWSE:
                        return Cursors.SizeNWSE;
                    case CursorStyle.ResizeAll:
                        return Cursors.SizeAll;
                    case CursorStyle.Cross:
                        return Cursors.Cross;
                    case CursorStyle.Hand:
                        return Cursors.Hand;
                    case CursorStyle.Busy:
                        return Cursors.WaitCursor;
                    case CursorStyle.Text:
                        return Cursors.IBeam;
                    case CursorStyle.Help:
                        return Cursors.Help;
                }
            }
            return this.Cursor;
        }

        /// <summary>
        /// Plain name lookup in the tool dictionary.
        /// </summary>
        public DesktopHostToolInfo GetToolInfo(string toolName)
        {
            return this.Tools[toolName];
        }

        /// <summary>
        /// Subscribes to one style; callers unhook the previous one first, as
        /// UpdateModifiersWithSelection does, so only one style stays hooked. A null style leaves
        /// nothing hooked.
        /// </summary>
        private void HookCurrentStyle(Style style)
        {
            this.currentHookedStyle = style;
            if (this.currentHookedStyle != null)
            {
                this.currentHookedStyle.ValueChanged += this.currentHookedStyle_ValueChanged;
            }
        }

        /// <summary>
        /// Registers the built-in tools under fixed names, makes Selection both default and
        /// current, then creates one modifier per style aspect, subscribes modifier_ValueChanged to
        /// each and stores it under its DesktopHostModifiers key. It is virtual, so a subclass can
        /// change the set.
        /// </summary>
        protected virtual void InitializeTools()
        {
            this.AddDesktopTool("Selection", typeof (SelectionTool));
            this.AddDesktopTool("Zoom", typeof (ZoomTool));
            this.AddDesktopTool("Pan", typeof (PanTool));
            this.AddDesktopTool("Connector", typeof (ConnectorTool));
            this.AddDesktopTool("CloudConnector", typeof (CloudTool));
            this.AddDesktopTool("Line", typeof (LineTool));
            this.AddDesktopTool("LineToLine", typeof (LineToLineTool));
            this.AddDesktopTool("CircularArc", typeof (CircularArcTool));
            this.AddDesktopTool("Curve", typeof (CurveTool));
            this.AddDesktopTool("Bezier", typeof (BezierTool));
            this.AddDesktopTool("BezierToBezier", typeof (BezierToBezierTool));
            this.AddDesktopTool("FreehandLine", typeof (FreehandLineTool));
            this.AddDesktopTool("CardinalCurve", typeof (CardinalCurveTool));
            this.AddDesktopTool("Rectangle", typeof (RectangleTool));
            this.AddDesktopTool("Ellipse", typeof (EllipseTool));
            this.AddDesktopTool("ArtisticText", typeof (ArtisticTextTool));
            this.AddDesktopTool("ParagraphText", typeof (ParagraphTextTool));
            this.AddDesktopTool("Image", typeof (ImageTool));
            this.AddDesktopTool("Moving", typeof (MovingTool));
            this.AddDesktopTool("ElementPoint", typeof(ElementPointTool));
            this.AddDesktopTool("TextEditor", typeof(TextEditorTool));

            // DefaultTool is assigned before CurrentTool reads it; the CurrentTool setter then
            // looks Selection up in tools and raises PropertyChanged.
            this.DefaultTool = "Selection";
            this.CurrentTool = this.DefaultTool;

            // Each modifier receives this host and reports edits through modifier_ValueChanged,
            // which applies them to the selection or to the default style.
            TextBoldModifier textBoldModifier = new TextBoldModifier(this);
            textBoldModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextBold, textBoldModifier);
            TextItalicsModifier textItalicsModifier = new TextItalicsModifier(this);
            textItalicsModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextItalics, textItalicsModifier);
            TextUnderlineModifier textUnderlineModifier = new TextUnderlineModifier(this);
            textUnderlineModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextUnderline, textUnderlineModifier);
            TextFontFaceModifier textFontFaceModifier = new TextFontFaceModifier(this);
            textFontFaceModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextFontFace, textFontFaceModifier);
            TextHorizontalAlignmentModifier textHorizAlignmentModifier = new TextHorizontalAlignmentModifier(this);
            textHorizAlignmentModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextHorizontalAlignment, textHorizAlignmentModifier);
            TextVerticalAlignmentModifier textVertAlignmentModifier = new TextVerticalAlignmentModifier(this);
            textVertAlignmentModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextVerticalAlignment, textVertAlignmentModifier);
            TextFontSizeModifier textFontSizeModifier = new TextFontSizeModifier(this);
            textFontSizeModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextFontSize, textFontSizeModifier);
            TextColorModifier textColorModifier = new TextColorModifier(this);
            textColorModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextColor, textColorModifier);
            TextBackgroundColorModifier textFillColorModifier = new TextBackgroundColorModifier(this);
            textFillColorModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.TextBackgroundColor, textFillColorModifier);
            FillTypeModifier fillTypeModifier = new FillTypeModifier(this);
            fillTypeModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.FillType, fillTypeModifier);
            FillColorModifier fillColorModifier = new FillColorModifier(this);
            fillColorModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.FillColor, fillColorModifier);
            FillEndColorModifier fillEndColorModifier = new FillEndColorModifier(this);
            fillEndColorModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.FillEndColor, fillEndColorModifier);
            FillGradientTypeModifier fillGradientTypeModifier = new FillGradientTypeModifier(this);
            fillGradientTypeModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.FillGradientType, fillGradientTypeModifier);
            FillHatchTypeModifier fillHatchTypeModifier = new FillHatchTypeModifier(this);
            fillHatchTypeModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.FillHatchType, fillHatchTypeModifier);
            DrawingShadowColorModifier shadowColorModifier = new DrawingShadowColorModifier(this);
            shadowColorModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.DrawingShadowColor, shadowColorModifier);
            StrokeColorModifier strokeColorModifier = new StrokeColorModifier(this);
            strokeColorModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.StrokeColor, strokeColorModifier);
            StrokeStartCapModifier strokeStartCapModifier = new StrokeStartCapModifier(this);
            strokeStartCapModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.StrokeStartCap, strokeStartCapModifier);
            StrokeEndCapModifier strokeEndCapModifier = new StrokeEndCapModifier(this);
            strokeEndCapModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.StrokeEndCap, strokeEndCapModifier);
            StrokeDashTypeModifier strokeDashTypeModifier = new StrokeDashTypeModifier(this);
            strokeDashTypeModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.StrokeDashType, strokeDashTypeModifier);
            StrokeWeightModifier strokeWeightModifier = new StrokeWeightModifier(this);
            strokeWeightModifier.ValueChanged += this.modifier_ValueChanged;
            this.Modifiers.Add(DesktopHostModifiers.StrokeWeight, strokeWeightModifier);

            // Update the modifiers with the default style (normal case, no elements are selected)
            if (this.document != null)
            {
                // From the constructor no document is set yet, so this loop does not run there;
                // once a document is assigned, UpdateModifiersWithSelection initializes the
                // modifiers instead.
                foreach (IDesktopModifier dm in this.Modifiers)
                {
                    dm.InitializeFromStyle(this.document.DefaultStyle);
                }
            }
        }

        /// <summary>
        /// Writes a modifier's new value into styles as one atomic action named after the
        /// modifier's style: into each selected element's style when the active page has a
        /// selection, otherwise into the document default style. Nothing happens without a document
        /// or when the sender is not a modifier.
        /// </summary>
        protected virtual void modifier_ValueChanged(object sender, EventArgs e)
        {
            if (this.Document != null)
            {
                IDesktopModifier modifier = sender as IDesktopModifier;
                if (modifier != null)
                {
                    // The selection is read from the document's active page at the moment of the
                    // edit.
                    Page page = this.Document.ActivePage;
                    if (page != null && page.SelectedElements.Count > 0)
                    {
                        // Apply style to all the selected elements
                        ActionUtility.RaiseStartAtomicActionEvent(this.InstanceId, "Set " + modifier.StyleName, "Sets the " + modifier.StyleName.ToLower() + " on the selected elements");

                        // Same bulk threshold as template conversion: 12 selected of 20 qualifies
                        // because 12 is above both 10 and 10, while 20 of 100 does not.
                        bool bulkUpdate = ((page.SelectedElements.Count > 30) || ((page.SelectedElements.Count > (page.Elements.Count/2)) && (page.SelectedElements.Count > 10)));
                        if (bulkUpdate)
                        {
                            page.BeginUpdate(false, false, true);
                        }
                        // Each selected element receives the value in its own style object.
                        foreach (Element element in page.SelectedElements)
                        {
                            modifier.ApplyStyle(element.Style);
                        }
                        if (bulkUpdate)
                        {
                            page.EndUpdate(false, false, true);
                        }

                        ActionUtility.RaiseEndAtomicActionEvent(this.InstanceId, false);
                    }
                    else
                    {
                        // Apply style as a default style
                        ActionUtility.RaiseStartAtomicActionEvent(this.InstanceId, "Set " + modifier.StyleName, "Sets the current " + modifier.StyleName.ToLower());
                        // With no selection the edit changes the document default style, the same
                        // style the no-selection branch of UpdateModifiersWithSelection hooks.
                        modifier.ApplyStyle(this.Document.DefaultStyle);
                        ActionUtility.RaiseEndAtomicActionEvent(this.InstanceId, false);
                    }
                }
            }
        }

        /// <summary>
        /// Moves page-level subscriptions from the page the viewer still shows to the document's
        /// new active page, points the viewer at it, and refreshes navigator selection, zoom
        /// tracker, scroll bars and modifiers.
        /// </summary>
        protected virtual void OnActivePageChanged()
        {
            // Remove all the event handlers for the old active page (if any)
            Page oldActivePage = this.pageViewer.Page;
            // The old page is read from the viewer, not the document, because the document already
            // reports the new active page.
            if (oldActivePage != null)
            {
                oldActivePage.PropertyChanging -= this.OnActivePagePropertyChanging;
                oldActivePage.PropertyChanged -= this.OnActivePagePropertyChanged;
                oldActivePage.PageView.PropertyChanging -= this.OnActivePageViewPropertyChanging;
                oldActivePage.PageView.PropertyChanged -= this.OnActivePageViewPropertyChanged;
                oldActivePage.SelectedElements.CollectionChanged -= this.OnActivePageSelectedElementsCollectionChanged;
            }

            Page activePage = this.ActivePage;
            if (activePage != null)
            {
                // The new page is held in an update while the host re-synchronizes its controls;
                // EndUpdate below receives the same three false flags.
                activePage.BeginUpdate(false, false, false);
            }

            // Update the page viewer to point to the new page
            this.pageViewer.Page = activePage;
            // These refreshes read the new page, so they must follow the assignment to the viewer.
            this.UpdatePageNavigatorSelection();
            this.UpdateZoomTracker();
            this.UpdateScrollBars();
            this.UpdateModifiersWithSelection();

            if (activePage != null)
            {
                // Handlers are attached before EndUpdate, so property changes raised when the
                // update ends, such as BulkUpdate, already reach this host.
                activePage.PropertyChanging += this.OnActivePagePropertyChanging;
                activePage.PropertyChanged += this.OnActivePagePropertyChanged;
                activePage.PageView.PropertyChanging += this.OnActivePageViewPropertyChanging;
                activePage.PageView.PropertyChanged += this.OnActivePageViewPropertyChanged;
                activePage.SelectedElements.CollectionChanged += this.OnActivePageSelectedElementsCollectionChanged;

                activePage.EndUpdate(false, false, false);
            }
        }

        /// <summary>
        /// Runs the scroll-bar refresh that UpdateScrollBars postponed during a bulk update, once
        /// BulkUpdate turns false; the flag is cleared first so the refresh runs once.
        /// </summary>
        protected virtual void OnActivePagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BulkUpdate" && !this.ActivePage.BulkUpdate && this.updateScrollBarsAfterBulkUpdate)
            {
                this.updateScrollBarsAfterBulkUpdate = false;
                this.UpdateScrollBars();
            }
        }

        /// <summary>
        /// Does nothing here; it is virtual, so a subclass can react before page properties change.
        /// </summary>
        protected virtual void OnActivePagePropertyChanging(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Any change to the selection re-reads the modifiers and re-hooks the first selected
        /// element's style.
        /// </summary>
        private void OnActivePageSelectedElementsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            this.UpdateModifiersWithSelection();
        }

        /// <summary>
        /// Zoom changes refresh the combo box and view rectangle changes repaint the contents. If
        /// ZoomLevel starts changing first and ViewRectangle changes inside it, the trigger stays
        /// ZoomLevel, so the bars refresh only when ZoomLevel's change completes.
        /// </summary>
        protected virtual void OnActivePageViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ZoomLevel")
            {
                this.UpdateZoomTracker();
            }
            else if (e.PropertyName == "ZoomOption")
            {
                this.UpdateZoomTracker();
            }
            else if (e.PropertyName == "ViewRectangle")
            {
                this.PageViewer.RedrawContents(false);
            }
            // Matches the property recorded by OnActivePageViewPropertyChanging; the trigger is
            // cleared after the refresh so the next change can record a new one.
            if (e.PropertyName == this.updateScrollBarsTrigger)
            {
                this.UpdateScrollBars();
                this.updateScrollBarsTrigger = string.Empty;
            }
        }

        /// <summary>
        /// Records only the first property to start changing; other changes before that one
        /// completes leave the trigger as it is.
        /// </summary>
        protected virtual void OnActivePageViewPropertyChanging(object sender, PropertyChangedEventArgs e)
        {
            if (this.updateScrollBarsTrigger.Length == 0)
            {
                this.updateScrollBarsTrigger = e.PropertyName;
            }
        }

        /// <summary>
        /// Layout is recomputed before the base class raises DockChanged.
        /// </summary>
        protected override void OnDockChanged(EventArgs e)
        {
            this.RecalcLayout();
            base.OnDockChanged(e);
        }

        /// <summary>
        /// Called by the Document setter after the field already holds the new document: it
        /// detaches from the old document, rebuilds the navigator, selects page 0 when the new
        /// document has pages but no active page, and then attaches to the new document.
        /// </summary>
        protected virtual void OnDocumentChanged(Document oldDocument)
        {
            // Remove all the event handlers for the old document (if any)
            if (oldDocument != null)
            {
                oldDocument.Pages.CollectionChanged -= this.OnDocumentPageCollectionChanged;
                oldDocument.PropertyChanged -= this.OnDocumentPropertyChanged;
            }

            // The navigator is rebuilt even when the new document is null, which leaves it empty.
            this.UpdatePageNavigatorContents();

            // This happens before the host subscribes to the new document's PropertyChanged, so it
            // does not trigger OnActivePageChanged; the Document setter calls that explicitly
            // right after.
            if (this.document != null && this.document.ActivePage == null && this.document.Pages.Count > 0)
            {
                this.document.ActivePageIndex = 0;
            }

            // Add all event handlers for the new document (if any)
            if (this.document != null)
            {
                // Subscriptions move to the new document only after the navigator has been rebuilt
                // from it.
                this.document.Pages.CollectionChanged += this.OnDocumentPageCollectionChanged;
                this.document.PropertyChanged += this.OnDocumentPropertyChanged;
            }
        }

        /// <summary>
        /// Any add or remove rebuilds the navigator; a Refresh rebuilds it only when it names no
        /// single element.
        /// </summary>
        protected virtual void OnDocumentPageCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case CollectionChangeAction.Add:
                    this.UpdatePageNavigatorContents();
                    break;
                case CollectionChangeAction.Remove:
                    this.UpdatePageNavigatorContents();
                    break;
                case CollectionChangeAction.Refresh:
                    if (e.Element == null)
                    {
                        this.UpdatePageNavigatorContents();
                    }
                    break;
                default:
                    throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action.ToString()));
            }
        }

        /// <summary>
        /// Only an ActivePage change matters here; every other document property is ignored.
        /// </summary>
        protected virtual void OnDocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ActivePage":
                    this.OnActivePageChanged();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The horizontal bar moved, so only the X of the view location is replaced.
        /// </summary>
        protected virtual void OnHorizontalScrollValueChanged(object sender, EventArgs e)
        {
            this.OnScrollPositionChanged(true, false);
        }

        /// <summary>
        /// Runs after the handle exists, so layout bounds are applied and the zoom tracker and
        /// scroll bars show the document assigned before loading.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.RecalcLayout();
            this.UpdateZoomTracker();
            this.UpdateScrollBars();
        }

        /// <summary>
        /// The navigator selection drives the document; the selected node's position in the
        /// navigator list becomes the active page index.
        /// </summary>
        protected virtual void OnPageNavigatorSelectedPageChanged(object sender, EventArgs e)
        {
            this.document.ActivePageIndex = this.pageNavigator.Pages.IndexOf(this.pageNavigator.SelectedPage);
        }

        /// <summary>
        /// Sets high-quality smoothing and ClearType text hints on the host's own graphics; the
        /// page viewer paints itself.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        }

        /// <summary>
        /// Custom implementation of OnPaintBackground to deal with LayoutDelayed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // Applies a layout left pending by construction or DelayRecalcLayout before the
            // background is painted.
            if (this.RecalcLayoutDelayed)
            {
                RecalcLayout();
            }
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Raises PropertyChanged with this host as sender when there are subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, e);
            }
        }

        /// <summary>
        /// Every resize recomputes the child layout from the new main panel size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.RecalcLayout();
            base.OnResize(e);
        }

        /// <summary>
        /// Turns a scroll bar value into a new view location: the value is clamped so a full viewer
        /// page fits, converted from pixels to page units, un-zoomed and offset by the pad area
        /// origin. Only the axis that moved is replaced; the other keeps the view rectangle's
        /// location, and the view size stays the same.
        /// </summary>
        protected virtual void OnScrollPositionChanged(bool horzScrollPositionChanged, bool vertScrollPositionChanged)
        {
            // Any interactive tool in progress is revoked before the view moves.
            this.PageViewer.RevokeCurrentTool(false);

            Page page = this.ActivePage;
            int newVertScrollValue = this.vertScrollBar.Value;
            int newHorzScrollValue = this.horzScrollBar.Value;

            // With Maximum 2000, LargeChange 583 and Value 1500, the sum 2083 exceeds 2000, so the
            // value becomes 2000 - 583 = 1417.
            if (horzScrollPositionChanged && (newHorzScrollValue + horzScrollBar.LargeChange > horzScrollBar.Maximum))
            {
                newHorzScrollValue = horzScrollBar.Maximum - horzScrollBar.LargeChange;
            }
            if (vertScrollPositionChanged && (newVertScrollValue + vertScrollBar.LargeChange > vertScrollBar.Maximum))
            {
                newVertScrollValue = vertScrollBar.Maximum - vertScrollBar.LargeChange;
            }

            // Pixels become page units at the output DPI; the unchanged axis is converted too but
            // is not used.
            Point2D newScrollPosition = new Point2D(UnitPixel.FromPixel(newHorzScrollValue, this.DpiX, page.PageUnitType), UnitPixel.FromPixel(newVertScrollValue, this.DpiY, page.PageUnitType));
            // Convert scroll position to original zoom
            newScrollPosition = this.PageViewer.AdjustedZoomLevel.ZoomedToOriginal(newScrollPosition);
            // Convert scroll position from the pad area coordinate space to the scrollable area coordinate space
            Rectangle2D ViewRectangle = this.document.ActivePage.PageView.ViewRectangle;
            Rectangle2D padAreaRectangle = this.document.ActivePage.PageView.PadAreaRectangle;
            // Starts from the current view location so the axis that did not move keeps its value.
            Point2D scrollableAreaScrollPosition = ViewRectangle.Location;
            if (horzScrollPositionChanged)
            {
                scrollableAreaScrollPosition.X = padAreaRectangle.Left + newScrollPosition.X;
            }
            if (vertScrollPositionChanged)
            {
                scrollableAreaScrollPosition.Y = padAreaRectangle.Top + newScrollPosition.Y;
            }
            // Only the location changes; the view rectangle keeps its current size.
            page.PageView.SetViewRectangle(new Rectangle2D(scrollableAreaScrollPosition, ViewRectangle.Size), true);
        }

        /// <summary>
        /// The splitter's reported X becomes the navigator width; the setter re-runs layout when
        /// the navigator is shown.
        /// </summary>
        protected virtual void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
            this.PageNavigatorWidth = e.X;
        }

        /// <summary>
        /// Re-reads the system scroll bar sizes; their setters re-run layout when the size changed
        /// and the handle exists.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            this.UpdateSystemDependentData();
        }

        /// <summary>
        /// The vertical bar moved, so only the Y of the view location is replaced.
        /// </summary>
        protected virtual void OnVerticalScrollValueChanged(object sender, EventArgs e)
        {
            this.OnScrollPositionChanged(false, true);
        }

        /// <summary>
        /// Applies the zoom picked or typed in the combo box to the active page. Action recording
        /// is turned off and the document's IsDirty is saved, then both are restored in the finally
        /// block, so the zoom change leaves the dirty flag as it was.
        /// </summary>
        protected virtual void OnZoomLevelChanged()
        {
            this.PageViewer.RevokeCurrentTool(false);
            bool disableRecordingActions = false;
            bool isDirty = false;
            // Without an active page or its document nothing is turned off, and the restore below
            // only resets IsDirty.
            if (this.ActivePage != null && this.ActivePage.Document != null)
            {
                disableRecordingActions = true;
                this.ActivePage.Document.RecordingActions = false;
                isDirty = this.ActivePage.Document.IsDirty;
            }
            try
            {
                ZoomLevel zoomLevel = null;
                // A non-negative index means an item was picked; -1 means the text was typed.
                if (this.zoomTracker.SelectedIndex >= 0)  // A predefined zoom value was selected
                {
                    // Items 0 through 9 are predefined zooms mapped to enum value index + 1, so
                    // index 3 becomes PredefinedZoomValue 4; higher indexes reach the Page Width
                    // and Whole Page checks.
                    if (this.zoomTracker.SelectedIndex + 1 <= 10)
                    {
                        zoomLevel = new ZoomLevel((PredefinedZoomValue) (this.zoomTracker.SelectedIndex + 1));
                        if (zoomLevel != null)
                        {
                            if (this.ActivePage != null)
                            {
                                this.ActivePage.ZoomLevel = zoomLevel;
                            }
                        }
                    }
                    else if (this.zoomTracker.SelectedIndex == this.zoomTracker.Items.Count - 2)
                    {
                        // Page Width
                        if (this.ActivePage != null)
                        {
                            // Switches only when the option differs and keeps the current render
                            // size.
                            if (this.ActivePage.PageView.ZoomOption != PageZoomOption.PageWidth)
                            {
                                this.ActivePage.PageView.SetRenderSize(this.ActivePage.PageView.RenderSize, PageZoomOption.PageWidth);
                            }
                        }
                    }
                    else if (this.zoomTracker.SelectedIndex == this.zoomTracker.Items.Count - 1)
                    {
                        // Whole Page
                        if (this.ActivePage != null)
                        {
                            if (this.ActivePage.PageView.ZoomOption != PageZoomOption.WholePage)
                            {
                                this.ActivePage.PageView.SetRenderSize(this.ActivePage.PageView.RenderSize, PageZoomOption.WholePage);
                            }
                        }
                    }
                }
                else  // The zoom tracker text was typed and the Enter key pressed
                {
                    // Typed text such as 150% loses its trailing percent signs, parses with the
                    // current culture to 150 and becomes a 150 zoom. Text that does not parse, or
                    // parses to zero or less, leaves zoomLevel null and the page's current zoom is
                    // shown again.
                    string trackerText = this.zoomTracker.Text;
                    string trackerTextNoPercent = trackerText.TrimEnd(new char[] {'%'});
                    double zoomValue = 0;
                    bool useSelectedSetting = true;
                    if (double.TryParse(trackerTextNoPercent, NumberStyles.Any, CultureInfo.CurrentCulture, out zoomValue))
                    {
                        // Zero and negative values are rejected here and handled like unreadable
                        // text.
                        if (zoomValue > 0)
                        {
                            zoomLevel = new ZoomLevel(zoomValue);
                            useSelectedSetting = false;
                        }
                    }

                    if (zoomLevel != null && this.ActivePage != null)
                    {
                        try
                        {
                            this.ActivePage.ZoomLevel = zoomLevel;
                        }
                            // Catch Screen width and height exceeded exception
                        catch (ArgumentOutOfRangeException)
                        {
                            // A zoom the page rejects with ArgumentOutOfRangeException is handled
                            // like unreadable text: the previous zoom is shown again.
                            useSelectedSetting = true;
                        }
                    }

                    // Restores the combo box from the page rather than leaving the rejected text
                    // in place.
                    if (useSelectedSetting && this.ActivePage != null)
                    {
                        // The zoom value could not be interpreted as a double or a zoom value was not used when creating a zoom level
                        // Restore the zoom selection
                        if (this.ActivePage.PageView.ZoomLevel.PredefinedZoomValue != PredefinedZoomValue.None)
                        {
                            // A predefined page zoom selects its item at enum value minus one,
                            // with that item's text; a custom zoom clears the selection and shows
                            // the zoom level's own text.
                            this.zoomTracker.SelectedIndex = (int) (this.ActivePage.PageView.ZoomLevel.PredefinedZoomValue) - 1;
                            this.zoomTracker.Text = this.zoomTracker.GetItemText(this.zoomTracker.Items[this.zoomTracker.SelectedIndex]);
                        }
                        else
                        {
                            this.zoomTracker.SelectedIndex = -1;
                            this.zoomTracker.Text = this.ActivePage.PageView.ZoomLevel.ToString();
                        }
                    }
                }
            }
            finally
            {
                // Restores the dirty flag captured before the change, even when the zoom change
                // threw.
                this.ActivePage.Document.IsDirty = isDirty;
                if (disableRecordingActions)
                {
                    this.ActivePage.Document.RecordingActions = true;
                }
            }
        }

        /// <summary>
        /// Entering the combo box starts an interactive edit on the viewer; OnZoomTrackerLeave ends
        /// it, so the two form a pair.
        /// </summary>
        private void OnZoomTrackerEnter(object sender, EventArgs e)
        {
            this.pageViewer.RaiseStartInteractiveEditEvent();
        }

        /// <summary>
        /// Only the Return key applies typed text; other keys just edit it.
        /// </summary>
        protected virtual void OnZoomTrackerKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.OnZoomLevelChanged();
            }
        }

        /// <summary>
        /// Ends the interactive edit started when focus entered the combo box.
        /// </summary>
        private void OnZoomTrackerLeave(object sender, EventArgs e)
        {
            this.pageViewer.RaiseEndInteractiveEditEvent();
        }

        /// <summary>
        /// Leaving without pressing Return discards typed text by reloading the page's zoom.
        /// </summary>
        protected virtual void OnZoomTrackerLostFocus(object sender, EventArgs e)
        {
            this.UpdateZoomTracker();
        }

        /// <summary>
        /// Picking an item applies it at once; UpdateZoomTracker detaches this handler while it
        /// sets the selection itself.
        /// </summary>
        protected virtual void OnZoomTrackerSelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnZoomLevelChanged();
        }

        /// <summary>
        /// Adds a layer to the active page through the page functionality.
        /// </summary>
        private void pageContextMenu_AddLayer_Click(object sender, EventArgs e)
        {
            PageFunctionality.AddLayer(this.Document.ActivePage, false);
        }

        /// <summary>
        /// Gathers every element of the active page, not the selection; copying happens only if all
        /// can be copied, otherwise an error box is shown in interactive sessions and nothing is
        /// copied.
        /// </summary>
        private void pageContextMenu_CopyAllElements_Click(object sender, EventArgs e)
        {
            SimpleElementCollection elements = new SimpleElementCollection();
            foreach (Element element in this.Document.ActivePage.Elements)
            {
                elements.Add(element);
            }
            if (ElementClipping.CanCopyElements(elements))
            {
                PageFunctionality.CopyElements(elements);
            }
            else
            {
                if (Environment.UserInteractive)
                {
                    System.Windows.Forms.MessageBox.Show("Cannot copy one or more of the elements", Utility.TitleStripper.GetStrippedTitle(this.TopLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same all-or-nothing rule as copying: either every page element is cut or none is.
        /// </summary>
        private void pageContextMenu_CutAllElements_Click(object sender, EventArgs e)
        {
            SimpleElementCollection elements = new SimpleElementCollection();
            foreach (Element element in this.Document.ActivePage.Elements)
            {
                elements.Add(element);
            }
            if (ElementClipping.CanCutElements(elements))
            {
                PageFunctionality.CutElements(elements);
            }
            else
            {
                if (Environment.UserInteractive)
                {
                    System.Windows.Forms.MessageBox.Show("Cannot cut one or more of the elements", Utility.TitleStripper.GetStrippedTitle(this.TopLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Same all-or-nothing rule: either every page element is deleted or none is.
        /// </summary>
        private void pageContextMenu_DeleteAllElements_Click(object sender, EventArgs e)
        {
            SimpleElementCollection elements = new SimpleElementCollection();
            foreach (Element element in this.Document.ActivePage.Elements)
            {
                elements.Add(element);
            }
            if (ElementClipping.CanDeleteElements(elements))
            {
                PageFunctionality.DeleteElements(elements);
            }
            else
            {
                if (Environment.UserInteractive)
                {
                    System.Windows.Forms.MessageBox.Show("Cannot delete one or more of the elements", Utility.TitleStripper.GetStrippedTitle(this.TopLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// On any exception an end-atomic-action event is raised with the cancel flag set, and the
        /// original exception is rethrown unchanged.
        /// </summary>
        private void pageContextMenu_DeletePage_Click(object sender, EventArgs e)
        {
            try
            {
                ClipboardPageFunctionality.Execute(this.TopLevelControl, this.Document.ActivePage, ClipboardOperation.DeletePage);
            }
            catch
            {
                ActionUtility.RaiseEndAtomicActionEvent(this.InstanceId, true);
                throw;
            }
        }

        /// <summary>
        ///     Handles the MenuItem Click event for the context menu 'Layout Elements' item.
        /// </summary>
        [Description("Handles the MenuItem Click event for the context menu 'Layout Elements' item.")]
        private void pageContextMenu_LayoutElements_Clicked(object sender, EventArgs e)
        {
            // Runs the active page's layout engine, with a wait cursor in interactive sessions;
            // the menu item is enabled only when the page has a layout engine.
            Cursor oldCursor = Cursor.Current;
            if (Environment.UserInteractive)
            {
                Cursor.Current = Cursors.WaitCursor;
            }

            // Perform layout
            this.ActivePage.LayoutEngine.LayoutElements();

            if (Environment.UserInteractive)
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Shows page setup for the active page.
        /// </summary>
        private void pageContextMenu_PageSetup_Click(object sender, EventArgs e)
        {
            PageFunctionality.ShowPageSetup(this.Document.ActivePage);
        }

        /// <summary>
        /// Pastes at contextMenuMousePosition, the world point captured when the page menu opened.
        /// </summary>
        private void pageContextMenu_Paste_Click(object sender, EventArgs e)
        {
            try
            {
                ClipboardPageFunctionality.Execute(this.TopLevelControl, this.Document.ActivePage, this.contextMenuMousePosition, ClipboardOperation.Paste);
            }
            catch (Exception exc)
            {
                // In a non-interactive session the failure is swallowed without a message.
                if (Environment.UserInteractive)
                {
                    System.Windows.Forms.MessageBox.Show("Failed to paste the clipping to the editor:\n\n" + exc.Message + ".", Utility.TitleStripper.GetStrippedTitle(this.TopLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Selects the active page itself in the property browser.
        /// </summary>
        private void pageContextMenu_Properties_Click(object sender, EventArgs e)
        {
            if (this.EnsureEditorComponentVisible != null)
            {
                this.EnsureEditorComponentVisible("PropertyBrowser");
            }
            if (this.ForceEditorSelections != null)
            {
                object[] elements = new object[] {this.Document.ActivePage};
                this.ForceEditorSelections(elements);
            }
        }

        /// <summary>
        /// Wraps the name in event arguments and raises PropertyChanged through the overridable
        /// OnPropertyChanged.
        /// </summary>
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanged(e);
        }

        /// <summary>
        /// Divides the main panel client area by hand. The viewer gets everything except a right
        /// column of VerticalScrollBarWidth and a bottom strip of HorizontalScrollBarHeight; the
        /// bottom-right corner becomes rectScrollBox. Inside the strip, left to right: navigator,
        /// splitter, zoom tracker, then the horizontal scroll bar taking the rest. Rectangles are
        /// always computed; bounds are applied only once the handle exists.
        /// </summary>
        public virtual void RecalcLayout()
        {
            Rectangle mainPanelRect = this.mainPanel.ClientRectangle;

            // Assume the most complete case (all scroll bars plus page navigator and layout controls visible)
            this.rectViewerPanel = mainPanelRect;
            this.rectHorzPanel = Rectangle.Empty;
            this.rectPageNavigator = Rectangle.Empty;
            this.rectSplitter = Rectangle.Empty;
            this.rectZoomTracker = Rectangle.Empty;
            this.rectHorzScrollBar = Rectangle.Empty;
            this.rectVertPanel = Rectangle.Empty;
            this.rectScrollBox = Rectangle.Empty;

            // The strip exists when any of its three parts is shown, so hiding only the scroll bar
            // keeps the strip for the navigator or tracker.
            bool needHorzPanel = (this.showHorzScrollBar || this.showPageNavigator || this.showZoomTracker);
            bool needVertPanel = this.showVertScrollBar;

            // Preliminary viewer rect
            if (needHorzPanel)
            {
                // For an 800x600 panel with 17-pixel bars the viewer becomes 783x583.
                this.rectViewerPanel.Height -= this.horzScrollBarHeight;
            }
            if (needVertPanel)
            {
                this.rectViewerPanel.Width -= this.vertScrollBarWidth;
            }

            if (needVertPanel)
            {
                if (needHorzPanel)
                {
                    // In the 800x600 example the corner box is (783,583) to (800,600).
                    this.rectScrollBox = Rectangle.FromLTRB(this.rectViewerPanel.Right, this.rectViewerPanel.Bottom, mainPanelRect.Right, mainPanelRect.Bottom);
                }
            }

            // The column starts at the viewer's right edge; in the example it spans x 783 to 800
            // with height 583.
            if (needVertPanel)
            {
                // rectVertPanel should be full height - 1) no horz panel, 2) horz panel has a subpanel in the lower right that hosts the scroll box
                this.rectVertPanel = Rectangle.FromLTRB(this.rectViewerPanel.Right, mainPanelRect.Top, mainPanelRect.Right, mainPanelRect.Bottom);
                if (needHorzPanel)
                {
                    this.rectVertPanel.Height -= this.horzScrollBarHeight;
                }
            }

            if (needHorzPanel)
            {
                // The strip starts at the viewer's bottom; in the example it spans y 583 to 600
                // and is 783 wide.
                this.rectHorzPanel = Rectangle.FromLTRB(mainPanelRect.Left, this.rectViewerPanel.Bottom, mainPanelRect.Right, mainPanelRect.Bottom);
                if (needVertPanel)
                {
                    this.rectHorzPanel.Width -= this.vertScrollBarWidth;
                }
            }

            this.rectPageNavigator = Rectangle.Empty;
            if (this.showPageNavigator)
            {
                // Strip parts use coordinates relative to the strip, so the navigator starts at x
                // 0.
                this.rectPageNavigator = new Rectangle(0, 0, this.pageNavigatorWidth, this.horzScrollBarHeight);
                if (this.showZoomTracker)
                {
                    // The navigator gives way so splitter and tracker keep their widths: a
                    // 150-pixel strip with a 100-pixel navigator, 3-pixel splitter and 100-pixel
                    // tracker leaves the navigator 150 - 3 - 100 = 47.
                    if (this.rectHorzPanel.Width < this.rectPageNavigator.Width + this.SplitterWidth + this.zoomTrackerWidth)
                    {
                        this.rectPageNavigator.Width = this.rectHorzPanel.Width - this.SplitterWidth - this.zoomTrackerWidth;
                    }
                }
                else
                {
                    // Without the tracker the navigator yields only to the splitter, and only when
                    // the scroll bar is shown.
                    if (this.showHorzScrollBar && this.rectHorzPanel.Width < this.rectPageNavigator.Width + this.SplitterWidth)
                    {
                        this.rectPageNavigator.Width = this.rectHorzPanel.Width - this.SplitterWidth;
                    }
                }
                // Final clip so the navigator ends at or before the strip's right edge.
                if (this.rectPageNavigator.Right > this.rectHorzPanel.Width)
                {
                    this.rectPageNavigator.Width -= this.rectPageNavigator.Right - this.rectHorzPanel.Width;
                    if (this.rectPageNavigator.Width < 0)
                    {
                        this.rectPageNavigator.Width = 0;
                    }
                }
            }

            if (this.showPageNavigator)
            {
                // The splitter is placed only when something lies to the right of the navigator.
                if (this.showHorzScrollBar || this.showZoomTracker)
                {
                    this.rectSplitter = new Rectangle(this.rectPageNavigator.Right, this.rectPageNavigator.Top, this.SplitterWidth, this.horzScrollBarHeight);
                    if (this.rectSplitter.Right > this.rectHorzPanel.Width)
                    {
                        this.rectSplitter.Width -= this.rectSplitter.Right - this.rectHorzPanel.Width;
                        if (this.rectSplitter.Width < 0)
                        {
                            this.rectSplitter.Width = 0;
                        }
                    }
                }
            }

            if (this.showZoomTracker)
            {
                if (this.showPageNavigator)
                {
                    // The tracker follows the splitter; in the 800x600 example it spans x 103 to
                    // 203.
                    this.rectZoomTracker = new Rectangle(this.rectSplitter.Right, this.rectPageNavigator.Top, this.zoomTrackerWidth, this.horzScrollBarHeight);
                }
                else
                {
                    // Without the navigator the tracker starts at the strip's left edge.
                    this.rectZoomTracker = new Rectangle(0, 0, this.zoomTrackerWidth, this.horzScrollBarHeight);
                }
                if (this.rectZoomTracker.Right > this.rectHorzPanel.Width)
                {
                    this.rectZoomTracker.Width -= this.rectZoomTracker.Right - this.rectHorzPanel.Width;
                    if (this.rectZoomTracker.Width < 0)
                    {
                        this.rectZoomTracker.Width = 0;
                    }
                }
            }

            this.rectHorzScrollBar = Rectangle.Empty;
            if (this.showHorzScrollBar)
            {
                if (this.showZoomTracker)
                {
                    // The scroll bar fills from the right edge of the last shown part to the
                    // strip's right edge; in the example it spans x 203 to 783, 580 pixels wide.
                    this.rectHorzScrollBar = Rectangle.FromLTRB(this.rectZoomTracker.Right, this.rectPageNavigator.Top, this.rectHorzPanel.Width, this.horzScrollBarHeight);
                }
                else if (this.showPageNavigator)
                {
                    this.rectHorzScrollBar = Rectangle.FromLTRB(this.rectSplitter.Right, this.rectPageNavigator.Top, this.rectHorzPanel.Width, this.horzScrollBarHeight);
                }
                else
                {
                    this.rectHorzScrollBar = Rectangle.FromLTRB(0, 0, this.rectHorzPanel.Width, this.horzScrollBarHeight);
                }
                // A negative width, when the earlier parts already reach past the strip, is
                // clamped to zero.
                if (this.rectHorzScrollBar.Width < 0)
                {
                    this.rectHorzScrollBar.Width = 0;
                }
            }

            // Before the handle exists only the rectangles are stored; the property setters also
            // check Created before calling this.
            if (this.Created)
            {
                this.SuspendLayout();

                // Layout call can occur from a property change etc before OnLoad does layout, need to filter this out
                this.viewerPanel.Bounds = this.rectViewerPanel;
                this.vertPanel.Bounds = this.rectVertPanel;
                this.horzPanel.Bounds = this.rectHorzPanel;
                this.pageNavigator.Bounds = this.rectPageNavigator;
                // The navigator arranges its own nodes after getting new bounds.
                this.pageNavigator.RecalcLayout();
                // The splitter rectangle stays Empty when the navigator is hidden or nothing is
                // shown to its right, and the splitter is hidden then.
                if (this.rectSplitter.IsEmpty)
                {
                    this.splitter.Hide();
                }
                else
                {
                    this.splitter.Show();
                }
                // MinExtra reserves the tracker's width to the right of the splitter during drags.
                this.splitter.MinExtra = this.rectZoomTracker.Width;

                // Combo box has strange weird property where if you set height of main bounds it can't calculate the proper dropdown height, however it must be set
                // otherwise it goes to default size which destroys layout.
                // So we do this little bit of magic, so we don't end up constantly setting size
                this.zoomTracker.Bounds = this.rectZoomTracker;
                this.horzScrollBar.Bounds = this.rectHorzScrollBar;
                // The combo box may keep a taller height than requested; it is then moved up by
                // half the excess to centre it on the strip, e.g. 21 actual against 17 requested
                // moves it up 2 pixels.
                Rectangle actualTrackerBounds = this.zoomTracker.Bounds;
                if (actualTrackerBounds.Height > this.rectZoomTracker.Height)
                {
                    this.rectZoomTracker.Y -= (actualTrackerBounds.Height - this.rectZoomTracker.Height)/2;
                    this.zoomTracker.Bounds = this.rectZoomTracker;
                }

                this.ResumeLayout();
            }

            // Cleared even when bounds were not applied, so the lazy rectangle getters return
            // these values without recomputing.
            this.recalcLayoutDelayed = false;
        }

        /// <summary>
        ///     Removes a desktop tool from the system.
        /// </summary>
        [Description("Removes a desktop tool from the system.")]
        public void RemoveDesktopTool(string toolName)
        {
            // Removes the name from the registry; it does not change CurrentTool or DefaultTool.
            this.tools.Remove(toolName);
        }

        /// <summary>
        ///     Replaces a desktop tool to the system.
        /// </summary>
        [Description("Replaces a desktop tool to the system.")]
        public void ReplaceDesktopTool(string toolName, Type toolType)
        {
            // The old entry is removed first so the new one takes its name.
            this.tools.Remove(toolName);
            this.tools.Add(new DesktopHostToolInfo(toolName, toolType));
        }

        /// <summary>
        ///     Sets the application functionality object for the system.
        /// </summary>
        [Description("Sets the application functionality object for the system.")]
        public void SetApplicationFunctionality(IApplicationFunctionality applicationFunctionality)
        {
            // Stored without raising PropertyChanged; FeatureEnabled consults it from then on.
            this.applicationFunctionality = applicationFunctionality;
        }

        /// <summary>
        ///     Sets the instance ID for the system.
        /// </summary>
        [Description("Sets the instance ID for the system.")]
        public void SetInstanceId(Guid instanceId)
        {
            // Stored without raising PropertyChanged; atomic action events raised afterwards carry
            // this id.
            this.instanceId = instanceId;
        }

        /// <summary>
        ///     Sets the open library database object for the system.
        /// </summary>
        [Description("Sets the open library database object for the system.")]
        public void SetLibraryDatabase(LibraryDatabase libraryDatabase)
        {
            // Stored without raising PropertyChanged; the element menu's conversion path uses it.
            this.libraryDatabase = libraryDatabase;
        }

        /// <summary>
        /// Selectable plus TabStop lets the host receive focus; UpdateStyles applies the changed
        /// style bits.
        /// </summary>
        protected virtual void SetupControlStyle()
        {
            this.SetStyle(ControlStyles.Selectable, true);
            this.TabStop = true;
            this.UpdateStyles();
        }

        /// <summary>
        /// Builds and shows the element context menu at a point relative to the viewer. Groups
        /// appear in fixed order, each gated by FeatureEnabled and the element count: layout, edit
        /// text, group, ungroup, remove from group, combine, decompose, then the Order, Align,
        /// Resize Equally, Flip and Rotate submenus, then cut, copy, delete and Properties.
        /// </summary>
        public void ShowElementContextMenu(System.Drawing.Point mouse, SimpleElementCollection elements, Element mouseOverElement, ElementPoint mouseOverElementPoint)
        {
            // The whole menu is suppressed when the element ContextMenu feature is off.
            if (!this.FeatureEnabled("Diagram", "Element", "ContextMenu"))
            {
                return;
            }

            CoolMenuOrganizer organizer = new CoolMenuOrganizer();
            ContextMenu contextMenu = new ContextMenu();
            // Stored before any item is added, because the click handlers run later and read these
            // back.
            this.contextMenuElements = elements;
            this.contextMenuMouseOverElement = mouseOverElement;

            // Offered only for a single container; shown but disabled when the container has no
            // layout engine.
            if ((elements.Count == 1) && (elements[0] is IElementContainer) && this.FeatureEnabled("Diagram", "Element", "Layout"))
            {
                MenuItem item = new CoolMenuItem("La&yout Elements", new EventHandler(this.elementContextMenu_LayoutElements_Clicked));
                item.Enabled = !((elements[0] as IElementContainer).LayoutEngine == null);
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, item);
                contextMenu.MenuItems.Add("-");
            }

            if ( this.LibraryDatabase != null && this.FeatureEnabled("Diagram", "Element", "Convert") )
            {
                foreach (Element element in this.contextMenuElements)
                {
                    if (element.CanBeConverted())
                    {
                        break;
                    }
                }
            }

            // Edit Text appears only for a single element that can edit text.
            if ((elements.Count == 1) && (elements[0].CanEditText()) && this.FeatureEnabled("Diagram", "Element", "Edit"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Edit Text", new EventHandler(this.elementContextMenu_EditElementText_Click)));
                contextMenu.MenuItems.Add("-");
            }

            if ((elements.Count > 1) && (this.FeatureEnabled("Diagram", "Group", "Create")))
            {
                // Each operation item is built with its Can... result, computed once while the
                // menu is built, not when clicked.
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Group Elements", _imageProvider.GetImage("DrArrangeGroup.bmp"), ElementFunctionality.CanGroupElements(elements), new EventHandler(this.elementContextMenu_GroupElements_Click)));
                contextMenu.MenuItems.Add("-");
            }

            if ((elements.Count == 1) && (elements[0] is Group) && (this.FeatureEnabled("Diagram", "Group", "Ungroup")))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("Un&group", _imageProvider.GetImage("DrArrangeUnGroup.bmp"), ElementFunctionality.CanUngroupElement(elements[0] as Group), new EventHandler(this.elementContextMenu_UngroupElement_Click)));
                contextMenu.MenuItems.Add("-");
            }

            // Remove From Group is offered when the single element's container is itself an
            // element.
            if ((elements.Count == 1) && (elements[0].Container != null) && (elements[0].Container is Element) && (this.FeatureEnabled("Diagram", "Group", "Ungroup")))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Remove From Group", _imageProvider.GetImage("DrArrangeUnGroup.bmp"), ElementFunctionality.CanRemoveElementFromGroup(elements[0]), new EventHandler(this.elementContextMenu_RemoveFromGroup_Click)));
                contextMenu.MenuItems.Add("-");
            }

            if ((elements.Count > 1) && (this.FeatureEnabled("Diagram", "Shape", "Create")))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Combine", _imageProvider.GetImage("DrArrangeCombine.bmp"), ElementFunctionality.CanCombineElements(elements), new EventHandler(this.elementContextMenu_CombineElements_Click)));
                contextMenu.MenuItems.Add("-");
            }

            // Decompose is offered only for a single Shape.
            if ((elements.Count == 1) && (elements[0] is Shape) && (this.FeatureEnabled("Diagram", "Shape", "Decompose")))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Decompose", _imageProvider.GetImage("DrArrangeSplit.bmp"), ElementFunctionality.CanDecomposeElement(elements[0] as Shape), new EventHandler(this.elementContextMenu_DecomposeElement_Click)));
                contextMenu.MenuItems.Add("-");
            }

            // needSeparator tracks whether a submenu was already added, so separators go between
            // submenus and not before the first.
            bool needSeparator = false;

            // Order Group

            if (this.FeatureEnabled("Diagram", "Element", "Reorder"))
            {
                // The Order submenu has no enablement check; its four items are always enabled
                // when the feature is on.
                CoolMenuItem item = new CoolMenuItem("Order");
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Bring to &Front", _imageProvider.GetImage("DrArrangeBringToFront.bmp"), new EventHandler(this.elementContextMenu_Order_BringToFront_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Bring F&orward", _imageProvider.GetImage("DrArrangeBringForwards.bmp"), new EventHandler(this.elementContextMenu_Order_BringForward_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Send B&ackward", _imageProvider.GetImage("DrArrangeSendBackwards.bmp"), new EventHandler(this.elementContextMenu_Order_SendBackward_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Send to &Back", _imageProvider.GetImage("DrArrangeSendToBack.bmp"), new EventHandler(this.elementContextMenu_Order_SendToBack_Click)));
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, item);
                needSeparator = true;
            }

            // Align Group

            if (elements.Count > 1 && this.FeatureEnabled("Diagram", "Element", "Align"))
            {
                if (needSeparator)
                {
                    contextMenu.MenuItems.Add("-");
                }
                CoolMenuItem item = new CoolMenuItem("Align");
                // Works on a clone so the check does not change contextMenuElements: the last
                // element is the reference, and the items ask whether the others can move along X
                // (Left, Center, Right, horizontal items) or Y (Top, Middle, Bottom, vertical
                // items).
                SimpleElementCollection alignElements = elements.Clone() as SimpleElementCollection;
                Element alignElement = alignElements[alignElements.Count - 1];
                alignElements.Remove(alignElement);
                bool canAlignV = ElementFunctionality.CanMoveElements(alignElements, ElementMove.MoveX);
                bool canAlignH = ElementFunctionality.CanMoveElements(alignElements, ElementMove.MoveY);
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Left", _imageProvider.GetImage("DrArrangeAlignLeft.bmp"), canAlignV, new EventHandler(this.elementContextMenu_Align_Left_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Center", _imageProvider.GetImage("DrArrangeAlignCenter.bmp"), canAlignV, new EventHandler(this.elementContextMenu_Align_Center_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Right", _imageProvider.GetImage("DrArrangeAlignRight.bmp"), canAlignV, new EventHandler(this.elementContextMenu_Align_Right_Click)));
                item.MenuItems.Add("-");
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Top", _imageProvider.GetImage("DrArrangeAlignTop.bmp"), canAlignH, new EventHandler(this.elementContextMenu_Align_Top_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Middle", _imageProvider.GetImage("DrArrangeAlignMiddle.bmp"), canAlignH, new EventHandler(this.elementContextMenu_Align_Middle_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Bottom", _imageProvider.GetImage("DrArrangeAlignBottom.bmp"), canAlignH, new EventHandler(this.elementContextMenu_Align_Bottom_Click)));
                item.MenuItems.Add("-");
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Horizontally to Pinpoint", canAlignV, new EventHandler(this.elementContextMenu_Align_HorizontalPinpoint_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Vertically to Pinpoint", canAlignH, new EventHandler(this.elementContextMenu_Align_VerticalPinpoint_Click)));
                item.MenuItems.Add("-");
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Equally spaced Horizontally", canAlignV, new EventHandler(this.elementContextMenu_Align_HorizontalEqual_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Equally spaced Vertically", canAlignH, new EventHandler(this.elementContextMenu_Align_VerticalEqual_Click)));
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, item);
                needSeparator = true;
            }

            // Size Group

            if (elements.Count > 1 && this.FeatureEnabled("Diagram", "Element", "Size"))
            {
                if (needSeparator)
                {
                    contextMenu.MenuItems.Add("-");
                }
                CoolMenuItem item = new CoolMenuItem("Resize Equally");
                // Same clone-and-remove-last pattern: Horizontally needs SizeX and Vertically
                // needs SizeY on the remaining elements.
                SimpleElementCollection resizeElements = elements.Clone() as SimpleElementCollection;
                Element resizeElement = resizeElements[resizeElements.Count - 1];
                resizeElements.Remove(resizeElement);
                bool canResizeH = ElementFunctionality.CanResizeElements(resizeElements, ElementSize.SizeX);
                bool canResizeV = ElementFunctionality.CanResizeElements(resizeElements, ElementSize.SizeY);
                ElementFunctionality.CanResizeElements(resizeElements, ElementSize.SizeXY);

                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Horizontally", _imageProvider.GetImage("DrArrangeResizeHorizontal.bmp"), canResizeH, new EventHandler(this.elementContextMenu_ResizeHorizontally_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Vertically", _imageProvider.GetImage("DrArrangeResizeVertical.bmp"), canResizeV, new EventHandler(this.elementContextMenu_ResizeVertically_Click)));

                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, item);
                needSeparator = true;
            }

            // Flip/Rotation Group

            bool needFlipSeparator = false;
            // Flip items are checked per axis against the full element collection.
            if (this.FeatureEnabled("Diagram", "Element", "Flip"))
            {
                if (needSeparator)
                {
                    contextMenu.MenuItems.Add("-");
                }
                CoolMenuItem item = new CoolMenuItem("Flip");
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Flip &Horizontally", _imageProvider.GetImage("DrArrangeFlipHorizontal.bmp"), ElementFunctionality.CanFlipElements(elements, ElementFlip.FlipX), new EventHandler(this.elementContextMenu_Flip_FlipX_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Flip &Vertically", _imageProvider.GetImage("DrArrangeFlipVertical.bmp"), ElementFunctionality.CanFlipElements(elements, ElementFlip.FlipY), new EventHandler(this.elementContextMenu_Flip_FlipY_Click)));
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, item);
                needSeparator = true;
                needFlipSeparator = true;
            }

            if (this.FeatureEnabled("Diagram", "Element", "Rotate"))
            {
                // When Flip was shown no separator is added, so Flip and Rotate sit together;
                // otherwise a separator follows any earlier submenu.
                if (needSeparator && !needFlipSeparator)
                {
                    contextMenu.MenuItems.Add("-");
                }
                CoolMenuItem item = new CoolMenuItem("Rotate");
                // One rotation check enables or disables all three rotate items together.
                bool canRotate = ElementFunctionality.CanRotateElements(elements);
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Rotate 90 Degrees &Left", _imageProvider.GetImage("DrArrangeRotate90Left.bmp"), canRotate, new EventHandler(this.elementContextMenu_Rotate_RotateLeft_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Rotate 180 &Degrees", _imageProvider.GetImage("DrArrangeRotate180.bmp"), canRotate, new EventHandler(this.elementContextMenu_Rotate_Rotate180_Click)));
                item.MenuItems.Add(item.MenuItems.Count, new CoolMenuItem("Rotate 90 Degrees &Right", _imageProvider.GetImage("DrArrangeRotate90Right.bmp"), canRotate, new EventHandler(this.elementContextMenu_Rotate_RotateRight_Click)));
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, item);
                needSeparator = true;
            }

            // Separates the submenus from the clipboard items when any submenu was added.
            if (needSeparator)
            {
                contextMenu.MenuItems.Add("-");
            }
            // Cut is gated by the Delete feature.
            if (this.FeatureEnabled("Diagram", "Element", "Delete"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("C&ut" + (elements.Count > 1 ? "s" : ""), _imageProvider.GetImage("HomeClipCut.png"), ElementClipping.CanCutElements(elements), new EventHandler(this.elementContextMenu_CutElement_Click)));
            }
            if (this.FeatureEnabled("Diagram", "Element", "Copy"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Copy" + (elements.Count > 1 ? "s" : ""), _imageProvider.GetImage("HomeClipCopy.png"), ElementClipping.CanCopyElements(elements), new EventHandler(this.elementContextMenu_CopyElement_Click)));
            }
            if (this.FeatureEnabled("Diagram", "Element", "Delete"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Delete" + (elements.Count > 1 ? "s" : ""), _imageProvider.GetImage("HomeClipDelete.bmp"), ElementClipping.CanDeleteElements(elements), new EventHandler(this.elementContextMenu_DeleteElement_Click)));
            }
            // Properties appears only when an editor reports a property browser.
            if (this.EditorComponentPresent != null && this.EditorComponentPresent("PropertyBrowser"))
            {
                contextMenu.MenuItems.Add("-");
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("P&roperties...", _imageProvider.GetImage("HomeClipProp.png"), new EventHandler(this.elementContextMenu_Properties_Click)));
            }

            // The control point becomes page units at the output DPI and then world coordinates
            // through the viewer.
            Point2D mousePos = new Point2D(mouse, this.DpiX, this.DpiY, this.PageViewer.Page.PageUnitType);
            mousePos = this.PageViewer.ControlToWorld(mousePos);
            // The hovered element and element point may add their own items before the menu is
            // shown.
            if (mouseOverElement != null)
            {
                mouseOverElement.CompleteContextMenu(elements, ContextMenuContext.Element, mousePos, contextMenu);
            }
            if (mouseOverElementPoint != null)
            {
                mouseOverElementPoint.CompleteContextMenu(elements, ContextMenuContext.Element, mousePos, contextMenu);
            }
            // Saved for the page Paste handler, which pastes at this world point.
            this.contextMenuMousePosition = mousePos;
            // Cleaning, organizing and showing happen once all items are in place.
            MenuHelper.CleanMenu(contextMenu);
            organizer.AttachMenu(contextMenu);
            ContextMenuHandler.ShowMenu(this.PageViewer, contextMenu, mouse, true);
            // The organizer is disposed right after ShowMenu returns.
            organizer.Dispose();
        }

        /// <summary>
        /// Builds the page context menu: copies of the host's own ContextMenu items first, then Add
        /// Layer, Layout Elements, cut and copy of all page elements, Paste, delete all, Delete
        /// Page, Page Setup and Properties. Element items cover every element of the active page,
        /// not the selection.
        /// </summary>
        public void ShowPageContextMenu(System.Drawing.Point mouse)
        {
            if (!this.FeatureEnabled("Diagram", "Page", "ContextMenu"))
            {
                return;
            }

            // Filled by CanExecutePaste below with the clipboard's element and clipping types.
            Type elementType;
            Type clippingType;
            CoolMenuOrganizer organizer = new CoolMenuOrganizer();
            ContextMenu contextMenu = new ContextMenu();

            // ContextMenu is forwarded to the page viewer, so these are the viewer's items;
            // CloneMenu copies them so the originals stay in the viewer's own menu.
            ContextMenu diagramContextMenu = this.ContextMenu;
            if (diagramContextMenu != null && diagramContextMenu.MenuItems.Count > 0)
            {
                foreach (MenuItem menuItem in diagramContextMenu.MenuItems)
                {
                    contextMenu.MenuItems.Add(menuItem.CloneMenu());
                }
                contextMenu.MenuItems.Add("-");
            }

            if (this.FeatureEnabled("Diagram", "Layer", "Add"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("Add &Layer", new EventHandler(this.pageContextMenu_AddLayer_Click)));
            }

            // Every page element is collected here for enablement; the click handlers collect the
            // same list again when clicked.
            SimpleElementCollection elements = new SimpleElementCollection();
            foreach (Element element in this.Document.ActivePage.Elements)
            {
                elements.Add(element);
            }
            // Layout is enabled only when the active page has a layout engine.
            if (elements.Count > 0 && this.ActivePage != null)
            {
                if (this.FeatureEnabled("Diagram", "Element", "Layout"))
                {
                    contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("La&yout Elements", this.ActivePage.LayoutEngine != null, new EventHandler(this.pageContextMenu_LayoutElements_Clicked)));
                }
            }

            // Set when the cut/copy block added its separator, so Paste does not add another.
            bool needSeparator = false;
            if (elements.Count > 0)
            {
                contextMenu.MenuItems.Add("-");
                needSeparator = true;
                if (this.FeatureEnabled("Diagram", "Element", "Delete"))
                {
                    contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Cut", _imageProvider.GetImage("HomeClipCut.png"), ElementClipping.CanCutElements(elements), new EventHandler(this.pageContextMenu_CutAllElements_Click)));
                }
                if (this.FeatureEnabled("Diagram", "Element", "Copy"))
                {
                    contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Copy", _imageProvider.GetImage("HomeClipCopy.png"), ElementClipping.CanCopyElements(elements), new EventHandler(this.pageContextMenu_CopyAllElements_Click)));
                }
            }
            // CanExecutePaste also reports the element and clipping types on the clipboard, which
            // the two feature checks below use.
            bool canPaste = ClipboardPageFunctionality.CanExecutePaste(this.Document.ActivePage, out elementType, out clippingType);
            // A template clipping is refused when the PasteTemplate feature is off.
            if (canPaste && elementType == typeof (Element) && clippingType == typeof (Template) && !this.FeatureEnabled("Diagram", "Element", "PasteTemplate"))
            {
                // No template can be pasted
                canPaste = false;
            }
            // Any element clipping, template or not, is refused when the PasteElement feature is
            // off.
            if (canPaste && elementType == typeof (Element) && !this.FeatureEnabled("Diagram", "Element", "PasteElement"))
            {
                // No element can be pasted
                canPaste = false;
            }
            if (canPaste)
            {
                // Paste needs its own separator only when the cut/copy block did not add one.
                if (!needSeparator)
                {
                    contextMenu.MenuItems.Add("-");
                }
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Paste", _imageProvider.GetImage("HomeClipPaste_small.png"), new EventHandler(this.pageContextMenu_Paste_Click)));
            }
            // Delete all follows Paste and uses the same all-page element collection.
            if (elements.Count > 0 && this.FeatureEnabled("Diagram", "Element", "Delete"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Delete", _imageProvider.GetImage("HomeClipDelete.bmp"), ElementClipping.CanDeleteElements(elements), new EventHandler(this.pageContextMenu_DeleteAllElements_Click)));
            }

            // Page Properties Group
            contextMenu.MenuItems.Add("-");
            // A separator always precedes the page group.
            if (this.FeatureEnabled("Diagram", "Page", "Delete"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Delete Page", _imageProvider.GetImage("HomePageDelete.bmp"), new EventHandler(this.pageContextMenu_DeletePage_Click)));
                contextMenu.MenuItems.Add("-");
            }

            // Page Setup is gated by the page Edit feature.
            if (this.FeatureEnabled("Diagram", "Page", "Edit"))
            {
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("&Page Setup", new EventHandler(this.pageContextMenu_PageSetup_Click)));
            }
            if (this.EditorComponentPresent != null && this.EditorComponentPresent("PropertyBrowser"))
            {
                contextMenu.MenuItems.Add("-");
                contextMenu.MenuItems.Add(contextMenu.MenuItems.Count, new CoolMenuItem("P&roperties...", _imageProvider.GetImage("HomeClipProp.png"), new EventHandler(this.pageContextMenu_Properties_Click)));
            }

            // Converted to world coordinates the same way as for the element menu.
            Point2D mousePos = new Point2D(mouse, this.DpiX, this.DpiY, this.PageViewer.Page.PageUnitType);
            mousePos = this.PageViewer.ControlToWorld(mousePos);
            // The page is passed to CompleteContextMenu as the only entry of an ArrayList.
            ArrayList elementCollection = new ArrayList();
            elementCollection.Add(this.Document.ActivePage);
            this.Document.ActivePage.CompleteContextMenu(elementCollection, ContextMenuContext.Element, mousePos, contextMenu);
            // Saved so Paste inserts at the point where the menu was opened.
            this.contextMenuMousePosition = mousePos;
            MenuHelper.CleanMenu(contextMenu);
            organizer.AttachMenu(contextMenu);
            ContextMenuHandler.ShowMenu(this.PageViewer, contextMenu, mouse, true);
            organizer.Dispose();
        }

        /// <summary>
        /// Detaches from the hooked style, if any, and forgets it.
        /// </summary>
        private void UnhookCurrentStyle()
        {
            if (this.currentHookedStyle != null)
            {
                this.currentHookedStyle.ValueChanged -= this.currentHookedStyle_ValueChanged;
                this.currentHookedStyle = null;
            }
        }

        /// <summary>
        /// Points the modifiers at the style they should show: the first selected element's style,
        /// or the document default style when nothing is selected. That style is hooked so later
        /// edits re-run this method. With neither a selection nor a document, the old style is
        /// unhooked and the modifiers keep their values.
        /// </summary>
        private void UpdateModifiersWithSelection()
        {
            // The previous style is always released first, so at most one style stays hooked.
            this.UnhookCurrentStyle();

            if (this.ActivePage != null && this.ActivePage.SelectedElements.Count > 0)
            {
                // With several elements selected only the first one's style drives the modifiers.
                Element element = this.ActivePage.SelectedElements[0];
                this.HookCurrentStyle(element.Style);
                foreach (DictionaryEntry entry in this.Modifiers)
                {
                    IDesktopModifier modifier = entry.Value as IDesktopModifier;
                    if (modifier != null)
                    {
                        modifier.InitializeFromStyle(element.Style);
                        // With a selection, modifiers are enabled only when both the element
                        // ModifyStyle and Edit features are.
                        modifier.Enabled = this.FeatureEnabled("Diagram", "Element", "ModifyStyle") && this.FeatureEnabled("Diagram", "Element", "Edit");
                    }
                }
            }
            else
            {
                if (this.document != null)
                {
                    this.HookCurrentStyle(this.document.DefaultStyle);
                    foreach (DictionaryEntry entry in this.Modifiers)
                    {
                        IDesktopModifier modifier = entry.Value as IDesktopModifier;
                        if (modifier != null)
                        {
                            modifier.InitializeFromStyle(this.document.DefaultStyle);
                            // Without a selection, the document Edit feature alone decides.
                            modifier.Enabled = this.FeatureEnabled("Diagram", "Document", "Edit");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds one navigator node per document page, numbered by index, and selects the active
        /// page.
        /// </summary>
        protected virtual void UpdatePageNavigatorContents()
        {
            // Detached during the rebuild so selecting a node does not write ActivePageIndex back
            // to the document.
            this.pageNavigator.SelectedPageChanged -= this.OnPageNavigatorSelectedPageChanged;
            this.pageNavigator.BeginUpdate();
            this.pageNavigator.Pages.Clear();
            if (this.document != null)
            {
                for (int i = 0; i < this.document.Pages.Count; i++)
                {
                    PageNode pageNode = new PageNode(i);
                    this.pageNavigator.Pages.Add(pageNode);
                }
                // An index of -1 means no active page, and no node is selected.
                if (this.document.ActivePageIndex != -1)
                {
                    this.pageNavigator.SelectedPage = this.pageNavigator.Pages[document.ActivePageIndex];
                }
            }
            this.pageNavigator.EndUpdate();
            this.pageNavigator.SelectedPageChanged += this.OnPageNavigatorSelectedPageChanged;
        }

        /// <summary>
        /// Syncs only the navigator selection to the active page, again detaching the handler so
        /// the change is not echoed back.
        /// </summary>
        protected virtual void UpdatePageNavigatorSelection()
        {
            this.pageNavigator.SelectedPageChanged -= this.OnPageNavigatorSelectedPageChanged;
            // The node list is assumed to match the document pages, which
            // UpdatePageNavigatorContents keeps true.
            if (this.document != null && this.document.ActivePageIndex != -1)
            {
                this.pageNavigator.SelectedPage = this.pageNavigator.Pages[this.document.ActivePageIndex];
            }
            this.pageNavigator.SelectedPageChanged += this.OnPageNavigatorSelectedPageChanged;
        }

        /// <summary>
        /// Maps the page view onto the scroll bars in zoomed pixels: Maximum is the pad area size,
        /// LargeChange the viewer client size, SmallChange a tenth of that rounded up, Value the
        /// view's offset from the pad origin. A bar is disabled and reset when the viewer is at
        /// least as large as the pad area. Nothing happens while the viewer adjusts its zoom.
        /// </summary>
        protected virtual void UpdateScrollBars()
        {
            if (!this.PageViewer.AdjustingZoomLevel)
            {
                // During a bulk update the refresh is postponed until BulkUpdate turns false.
                if (this.ActivePage != null && this.ActivePage.BulkUpdate)
                {
                    this.updateScrollBarsAfterBulkUpdate = true;
                    return;
                }

                // Detached while values are set so OnScrollPositionChanged does not treat them as
                // scrolling; reattached at the end.
                this.vertScrollBar.ValueChanged -= new EventHandler(this.OnVerticalScrollValueChanged);
                this.horzScrollBar.ValueChanged -= new EventHandler(this.OnHorizontalScrollValueChanged);

                Page page = this.ActivePage;
                if (page == null)
                {
                    this.vertScrollBar.Enabled = false;
                    this.horzScrollBar.Enabled = false;
                }
                else
                {
                    // Both rectangles are converted to zoomed size so bar values match screen
                    // pixels.
                    ZoomLevel zoomLevel = this.PageViewer.AdjustedZoomLevel;
                    Rectangle2D padAreaRect = page.PageView.PadAreaRectangle;
                    Rectangle2D viewRect = page.PageView.ViewRectangle;
                    padAreaRect = zoomLevel.OriginalToZoomed(padAreaRect);
                    viewRect = zoomLevel.OriginalToZoomed(viewRect);

                    Size viewerClientSize = this.PageViewer.ClientSize;
                    this.vertScrollBar.Maximum = (int) (padAreaRect.Height.GetPixel(this.DpiY));
                    // A 583-pixel viewer against a 2000-pixel pad area enables the bar with
                    // LargeChange 583 and SmallChange ceil(58.3) = 59.
                    if (viewerClientSize.Height >= this.vertScrollBar.Maximum)
                    {
                        this.vertScrollBar.Enabled = false;
                        this.vertScrollBar.Value = this.vertScrollBar.Minimum;
                    }
                    else
                    {
                        this.vertScrollBar.Enabled = true;
                        this.vertScrollBar.LargeChange = viewerClientSize.Height;
                        this.vertScrollBar.SmallChange = (int) (Math.Ceiling(this.vertScrollBar.LargeChange/10.0));
                        MeasurementUnit topScrollPos = viewRect.Top - padAreaRect.Top;
                        // View top minus pad top in pixels: a view 300 pixels below the pad top
                        // gives Value 300.
                        int newValue = (int) (topScrollPos.GetPixel(this.DpiY));
                        // The value is clamped into the bar's range before it is assigned.
                        if (newValue < this.vertScrollBar.Minimum)
                        {
                            newValue = this.vertScrollBar.Minimum;
                        }
                        else if (newValue > this.vertScrollBar.Maximum)
                        {
                            newValue = this.vertScrollBar.Maximum;
                        }
                        this.vertScrollBar.Value = newValue;
                    }

                    // Horizontal bar computed the same way from the pad width and the view's left
                    // offset.
                    this.horzScrollBar.Maximum = (int) (padAreaRect.Width.GetPixel(this.DpiX));
                    if (viewerClientSize.Width >= this.horzScrollBar.Maximum)
                    {
                        this.horzScrollBar.Enabled = false;
                        this.horzScrollBar.Value = this.horzScrollBar.Minimum;
                    }
                    else
                    {
                        this.horzScrollBar.Enabled = true;
                        this.horzScrollBar.LargeChange = viewerClientSize.Width;
                        this.horzScrollBar.SmallChange = (int) (Math.Ceiling(this.horzScrollBar.LargeChange/10.0));
                        MeasurementUnit leftScrollPos = viewRect.Left - padAreaRect.Left;
                        int newValue = (int) (leftScrollPos.GetPixel(this.DpiX));
                        if (newValue < this.horzScrollBar.Minimum)
                        {
                            newValue = this.horzScrollBar.Minimum;
                        }
                        else if (newValue > this.horzScrollBar.Maximum)
                        {
                            newValue = this.horzScrollBar.Maximum;
                        }
                        this.horzScrollBar.Value = newValue;
                    }
                }

                this.vertScrollBar.ValueChanged += new EventHandler(this.OnVerticalScrollValueChanged);
                this.horzScrollBar.ValueChanged += new EventHandler(this.OnHorizontalScrollValueChanged);
            }
        }

        /// <summary>
        /// Goes through the size properties, so a changed size re-runs layout once the handle
        /// exists.
        /// </summary>
        protected virtual void UpdateSystemDependentData()
        {
            // Calculate a bunch of initially system dependent properties
            this.VerticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
            this.HorizontalScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
        }

        /// <summary>
        /// Shows the active page's zoom in the combo box without applying it: a constant predefined
        /// zoom selects its item at enum value minus one, a constant custom zoom shows its own text
        /// with no selection, PageWidth and WholePage select the last two items. With no active
        /// page the combo box is disabled.
        /// </summary>
        protected virtual void UpdateZoomTracker()
        {
            // Unhook the change event to prevent OnZoomChanged() to be called and change the zoom level
            // of the drawing view
            this.zoomTracker.SelectedIndexChanged -= this.OnZoomTrackerSelectedIndexChanged;
            this.zoomTracker.LostFocus -= this.OnZoomTrackerLostFocus;
            this.zoomTracker.KeyDown -= this.OnZoomTrackerKeyDown;

            // The three input handlers were detached just above so these programmatic changes do
            // not reach OnZoomLevelChanged.
            Page page = this.ActivePage;
            if (page == null)
            {
                this.zoomTracker.Enabled = false;
            }
            else
            {
                this.zoomTracker.Enabled = true;
                PageZoomOption zoomOption = page.PageView.ZoomOption;
                switch (zoomOption)
                {
                    case PageZoomOption.Constant:
                        if (page.PageView.ZoomLevel.PredefinedZoomValue == PredefinedZoomValue.None)
                        {
                            this.zoomTracker.SelectedIndex = -1;
                            this.zoomTracker.Text = page.PageView.ZoomLevel.ToString();
                        }
                        else
                        {
                            this.zoomTracker.SelectedIndex = (int) (page.PageView.ZoomLevel.PredefinedZoomValue - 1);
                            this.zoomTracker.Text = this.zoomTracker.GetItemText(this.zoomTracker.Items[this.zoomTracker.SelectedIndex]);
                        }
                        break;
                    case PageZoomOption.WholePage:
                        this.zoomTracker.SelectedIndex = this.zoomTracker.Items.Count - 1;
                        this.zoomTracker.Text = this.zoomTracker.GetItemText(this.zoomTracker.Items[this.zoomTracker.SelectedIndex]);
                        break;
                    case PageZoomOption.PageWidth:
                        this.zoomTracker.SelectedIndex = this.zoomTracker.Items.Count - 2;
                        this.zoomTracker.Text = this.zoomTracker.GetItemText(this.zoomTracker.Items[this.zoomTracker.SelectedIndex]);
                        break;
                    default:
                        // Any other zoom option throws NotSupportedException, with the handlers
                        // still detached.
                        throw new NotSupportedException(string.Format("Support for PageZoomOption.{0} is not implemented", zoomOption));
                }
            }

            // Enable combo box unhooked event
            this.zoomTracker.SelectedIndexChanged += this.OnZoomTrackerSelectedIndexChanged;
            this.zoomTracker.LostFocus += this.OnZoomTrackerLostFocus;
            this.zoomTracker.KeyDown += this.OnZoomTrackerKeyDown;
        }

        /// <summary>
        ///     Currently active page in the hosted document (or null if the document is not present).
        /// </summary>
        protected Page ActivePage
        {
            // Null when no document is hosted or the document has no active page.
            get
            {
                if (this.document != null)
                {
                    return this.document.ActivePage;
                }
                return null;
            }
        }

        /// <summary>
        /// Forwarded to the page viewer, the control the drag and drop events are attached to.
        /// </summary>
        public override bool AllowDrop
        {
            get { return this.PageViewer.AllowDrop; }
            set { this.PageViewer.AllowDrop = value; }
        }

        /// <summary>
        ///     The application functionality for the system.
        /// </summary>
        [Description("The application functionality for the system.")]
        [Browsable(false)]
        public IApplicationFunctionality ApplicationFunctionality
        {
            // Read-only; set through SetApplicationFunctionality.
            get { return this.applicationFunctionality; }
        }

        /// <summary>
        ///     Backcolor of the desktop host.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            // The color is copied to the host and its three panels; the page viewer keeps its own
            // color.
            set
            {
                base.BackColor = value;
                this.mainPanel.BackColor = value;
                this.vertPanel.BackColor = value;
                this.horzPanel.BackColor = value;
                this.viewerPanel.BackColor = value;
            }
        }

        /// <summary>
        ///     The border style for the control.
        /// </summary>
        [Description("The border style for the control.")]
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle
        {
            get { return this.mainPanel.BorderStyle; }
            // Stored on mainPanel; a border changes its client rectangle, so layout is recomputed
            // when the handle exists. PropertyChanged is raised only on an actual change.
            set
            {
                if (this.mainPanel.BorderStyle != value)
                {
                    this.mainPanel.BorderStyle = value;
                    if (this.Created)
                    {
                        this.RecalcLayout();
                    }
                    this.RaisePropertyChangedEvent("BorderStyle");
                }
            }
        }

        /// <summary>
        ///     The desktop context menu being shown for the desktop host.
        /// </summary>
        public override ContextMenu ContextMenu
        {
            // Forwarded to the page viewer; ShowPageContextMenu copies these items to the top of
            // the page menu.
            get { return this.PageViewer.ContextMenu; }
            set { this.PageViewer.ContextMenu = value; }
        }

        bool IDiagramHost.CanRecordActions
        {
            // Fixed at construction.
            get { return this.canRecordActions; }
        }

        /// <summary>
        ///     Tracks the current interactive operation with which the host is working
        /// </summary>
        InteractiveOperation IDiagramHost.CurrentInteractiveOperation
        {
            // Plain storage for the host's current interactive operation.
            get { return this.currentInteractiveOperation; }
            set { this.currentInteractiveOperation = value; }
        }

        string IDiagramHost.PrimaryRenderDeviceName
        {
            // Always reports Screen as the primary render device name.
            get { return "Screen"; }
        }

        /// <summary>
        ///     The current tool in the desktop host.
        /// </summary>
        [Browsable(false)]
        public string CurrentTool
        {
            // Returns the stored tool's name, or null when no tool is current.
            get
            {
                if (this.currentTool == null)
                {
                    return null;
                }
                return this.currentTool.Name;
            }
            // Null clears the current tool; any other name is looked up in tools.
            set
            {
                // Compared with the current name so PropertyChanged is raised only on a real
                // change.
                if (value != this.CurrentTool)
                {
                    if (value == null)
                    {
                        this.currentTool = null;
                    }
                    else
                    {
                        this.currentTool = this.tools[value];
                    }
                    this.RaisePropertyChangedEvent("CurrentTool");
                }
            }
        }

        /// <summary>
        ///     Information block for the current active tool in the desktop host.
        /// </summary>
        [Browsable(false)]
        public DesktopHostToolInfo CurrentToolInfo
        {
            // The info object behind CurrentTool, or null.
            get { return this.currentTool; }
        }

        /// <summary>
        ///     The default curve tension for cardinal curve tool in the desktop host.
        /// </summary>
        [Browsable(false)]
        public float DefaultCardinalCurveTension
        {
            // Changes only through this setter, which raises PropertyChanged on a real change.
            get { return this.defaultCardinalCurveTension; }
            set
            {
                if (value != this.defaultCardinalCurveTension)
                {
                    this.defaultCardinalCurveTension = value;
                    this.RaisePropertyChangedEvent("DefaultCardinalCurveTension");
                }
            }
        }

        /// <summary>
        ///     The default tool used when a desktop host is presented
        /// </summary>
        [Browsable(false)]
        public string DefaultTool
        {
            // Plain storage; no event and no check against the registered tools.
            get { return this.defaultTool; }
            set { this.defaultTool = value; }
        }

        /// <summary>
        ///     Document displayed by the host.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Document Document
        {
            get { return this.document; }

            // Assigning the same instance does nothing. Otherwise the old document's Application
            // link is cleared only if it still points to this host, any interactive tool is
            // revoked, the new document gets this host as its Application, subscriptions move
            // over, and PropertyChanged fires last.
            set
            {
                if (!object.ReferenceEquals(this.document, value))
                {
                    // Note current document and old host
                    Document oldDocument = this.document;
                    // Another host that took the old document over keeps its link.
                    if (oldDocument != null && object.ReferenceEquals(oldDocument.Application, this))
                    {
                        // Release the host
                        oldDocument.Application = null;
                    }

                    // Release the current tool
                    this.PageViewer.RevokeCurrentTool(true);

                    // Set new document
                    this.document = value;
                    if (this.document != null)
                    {
                        this.document.Application = this;
                    }
                    // OnDocumentChanged runs first so a page it activates is the one
                    // OnActivePageChanged picks up.
                    this.OnDocumentChanged(oldDocument);
                    // Called explicitly because the document's ActivePage events were not yet
                    // subscribed when the new document was assigned.
                    this.OnActivePageChanged();
                    this.RaisePropertyChangedEvent("Document");
                }
            }
        }

        /// <summary>
        /// Both DPI values come from the primary output device, used for every pixel and page-unit
        /// conversion in the host.
        /// </summary>
        protected internal float DpiX
        {
            get { return UnitPixel.PrimaryOutputDeviceDpiX; }
        }

        protected internal float DpiY
        {
            get { return UnitPixel.PrimaryOutputDeviceDpiY; }
        }

        /// <summary>
        ///     The ellipse bounding method used in the desktop host.
        /// </summary>
        [Browsable(false)]
        public EllipseBoundingMethods EllipseBounding
        {
            get { return this.ellipseBounding; }
            set
            {
                if (value != this.ellipseBounding)
                {
                    this.ellipseBounding = value;
                    this.RaisePropertyChangedEvent("EllipseBounding");
                }
            }
        }

        /// <summary>
        ///     The horizontal displays panel.
        /// </summary>
        protected Panel HorizontalPanel
        {
            get { return this.horzPanel; }
        }

        /// <summary>
        ///     Rectangle where the page navigator, horizontal scroll bar, and zoom tracker area can be placed.
        /// </summary>
        protected Rectangle HorizontalPanelRectangle
        {
            // Each rectangle getter runs a pending RecalcLayout first, so callers never read stale
            // layout.
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectHorzPanel;
            }
        }

        /// <summary>
        ///     The horizonal scroll bar for the desktop host
        /// </summary>
        protected internal HScrollBar HorizontalScrollBar
        {
            get { return this.horzScrollBar; }
        }

        /// <summary>
        ///     The height of the horizontal scroll bar.
        /// </summary>
        protected int HorizontalScrollBarHeight
        {
            // Height of the whole bottom strip; layout re-runs only when the strip is shown and
            // the handle exists.
            get { return this.horzScrollBarHeight; }
            set
            {
                if (this.horzScrollBarHeight != value)
                {
                    this.horzScrollBarHeight = value;
                    // The strip is shown when any of its three parts is.
                    if (this.showHorzScrollBar || this.showPageNavigator || this.showZoomTracker)
                    {
                        if (this.Created)
                        {
                            this.RecalcLayout();
                        }
                    }
                    this.RaisePropertyChangedEvent("HorizontalScrollBarHeight");
                }
            }
        }

        /// <summary>
        ///     Rectangle where the horizontal scroll bar can be placed.
        /// </summary>
        protected Rectangle HorizontalScrollBarRectangle
        {
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectHorzScrollBar;
            }
        }

        /// <summary>
        ///     The instance ID for the diagram host.
        /// </summary>
        [Description("The instance ID for the diagram host.")]
        [Browsable(false)]
        public Guid InstanceId
        {
            // Read-only; set through SetInstanceId.
            get { return this.instanceId; }
        }

        /// <summary>
        ///     The library database open in the system.
        /// </summary>
        [Browsable(false)]
        [Description("The library database open in the system.")]
        public LibraryDatabase LibraryDatabase
        {
            // Read-only; set through SetLibraryDatabase.
            get { return this.libraryDatabase; }
        }

        /// <summary>
        ///     Container control for the horizontal panel, vertical panel, and page viewer.
        /// </summary>
        protected Panel MainPanel
        {
            get { return this.mainPanel; }
        }

        /// <summary>
        ///     The default modifiers for the desktop host.
        /// </summary>
        [Description("The DesktopHostModifierDictionary for the modifiers in this desktop host")]
        [Browsable(false)]
        public DesktopHostModifierDictionary Modifiers
        {
            // Filled by InitializeTools and cleared in Dispose.
            get { return this.modifiers; }
        }

        /// <summary>
        ///     Anchor position of the page origin in the page viewer.
        /// </summary>
        [Browsable(false)]
        public virtual ContentAlignment PageAlignment
        {
            // Always MiddleCenter; setting any other value throws NotSupportedException, and
            // setting MiddleCenter is accepted with no effect.
            get { return ContentAlignment.MiddleCenter; }
            set
            {
                if (value != ContentAlignment.MiddleCenter)
                {
                    throw new NotSupportedException("Setting page alignment in DesktopHost is not supported");
                }
            }
        }

        /// <summary>
        ///     The page navigator element residing in the desktop host.
        /// </summary>
        protected PageControl PageNavigator
        {
            get { return this.pageNavigator; }
        }

        /// <summary>
        ///     The minimum width that the area used by the page navigator can be resized to.
        /// </summary>
        [Description("The minimum width in pixels that the area occupied by the page navigator control can be resized to.")]
        [Browsable(true)]
        [Category("Layout")]
        [DefaultValue(100)]
        public int PageNavigatorMinResizeWidth
        {
            // Stored on the splitter as its MinSize, which limits how narrow a drag can make the
            // navigator.
            get { return this.splitter.MinSize; }
            set
            {
                if (this.PageNavigatorMinResizeWidth != value)
                {
                    this.splitter.MinSize = value;
                    if (this.showPageNavigator)
                    {
                        if (this.Created)
                        {
                            this.RecalcLayout();
                        }
                    }
                    this.RaisePropertyChangedEvent("PageNavigatorMinResizeWidth");
                }
            }
        }

        /// <summary>
        ///     Rectangle where the page navigator can be placed.
        /// </summary>
        protected Rectangle PageNavigatorRectangle
        {
            // Lazy getter: a pending layout is computed before the rectangle is returned.
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectPageNavigator;
            }
        }

        /// <summary>
        ///     The width of the page navigator area.
        /// </summary>
        [Description("The width in pixels of the area occupied by the page navigator control.")]
        [Browsable(true)]
        [Category("Layout")]
        [DefaultValue(100)]
        public int PageNavigatorWidth
        {
            // Layout re-runs only when the navigator is shown and the handle exists; RecalcLayout
            // may still narrow the width to fit.
            get { return this.pageNavigatorWidth; }
            set
            {
                if (this.pageNavigatorWidth != value)
                {
                    this.pageNavigatorWidth = value;
                    if (this.showPageNavigator)
                    {
                        if (this.Created)
                        {
                            this.RecalcLayout();
                        }
                    }
                    this.RaisePropertyChangedEvent("PageNavigatorWidth");
                }
            }
        }

        /// <summary>
        ///     Embedded control responsible for displaying and editing the current page.
        /// </summary>
        [Browsable(false)]
        public PageViewer PageViewer
        {
            // The viewer exists from construction until Dispose clears the reference.
            get { return this.pageViewer; }
        }

        protected bool RecalcLayoutDelayed
        {
            // True until the next RecalcLayout clears it.
            get { return this.recalcLayoutDelayed; }
        }

        /// <summary>
        ///     The rectangle bounding method used in the desktop host.
        /// </summary>
        [Browsable(false)]
        public RectangleBoundingMethods RectangleBounding
        {
            // Raises PropertyChanged only on a real change.
            get { return this.rectangleBounding; }
            set
            {
                if (value != this.rectangleBounding)
                {
                    this.rectangleBounding = value;
                    this.RaisePropertyChangedEvent("RectangleBounding");
                }
            }
        }

        /// <summary>
        ///     Rectangle where the transparent scroll box can be placed.
        /// </summary>
        protected Rectangle ScrollBoxRectangle
        {
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectScrollBox;
            }
        }

        /// <summary>
        ///     Determines the set of attributes allowed to be rendered for elements in the hosted diagram.
        /// </summary>
        [Description("Determines the set of attributes allowed to be rendered for elements in the hosted diagram.")]
        [DefaultValue(ShowElementAttributes.All)]
        [Category("Diagram Appearance")]
        public ShowElementAttributes ShowElementAttributes
        {
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            get { return this.showElementAttributes; }
            set
            {
                this.showElementAttributes = value;
                this.RaisePropertyChangedEvent("ShowElementAttributes");
            }
        }

        /// <summary>
        ///     Determines if grid lines are allowed to be displayed in the hosted diagram.
        /// </summary>
        [Description("Determines if grid lines are displayed in the hosted diagram.")]
        [Category("Diagram Appearance")]
        public bool ShowGrid
        {
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            get { return this.showGrid; }
            set
            {
                this.showGrid = value;
                this.RaisePropertyChangedEvent("ShowGrid");
            }
        }

        /// <summary>
        ///     Determines if guides are allowed to be displayed in the hosted diagram.
        /// </summary>
        [Description("Determines if guides are allowed to be displayed in the hosted diagram.")]
        [Category("Diagram Appearance")]
        public bool ShowGuides
        {
            get { return this.showGuides; }
            set
            {
                this.showGuides = value;
                this.RaisePropertyChangedEvent("ShowGuides");
            }
        }

        /// <summary>
        ///     Determines if a horizontal scroll bar should be displayed.
        /// </summary>
        [Description("Determines if a horizontal scroll bar is displayed.")]
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowHorizontalScrollBar
        {
            // A change re-runs layout once the handle exists, since the bottom strip may appear or
            // disappear.
            get { return this.showHorzScrollBar; }
            set
            {
                if (this.showHorzScrollBar != value)
                {
                    this.showHorzScrollBar = value;
                    if (this.Created)
                    {
                        this.RecalcLayout();
                    }
                    this.RaisePropertyChangedEvent("ShowHorizontalScrollBar");
                }
            }
        }

        /// <summary>
        ///     Indicates whether or not to show the page navigator control.
        /// </summary>
        [Description("Indicates whether or not to show the page navigator control.")]
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowPageNavigator
        {
            // A change re-runs layout once the handle exists; the navigator's width still comes
            // from PageNavigatorWidth.
            get { return this.showPageNavigator; }
            set
            {
                if (this.showPageNavigator != value)
                {
                    this.showPageNavigator = value;
                    if (this.Created)
                    {
                        this.RecalcLayout();
                    }
                    this.RaisePropertyChangedEvent("ShowPageNavigator");
                }
            }
        }

        /// <summary>
        ///     Determines if rulers in the document should be displayed.
        /// </summary>
        [Description("Determines if rulers in the hosted diagram are displayed.")]
        [Category("Diagram Appearance")]
        public bool ShowRulers
        {
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            get { return this.showRulers; }
            set
            {
                this.showRulers = value;
                this.RaisePropertyChangedEvent("ShowRulers");
            }
        }

        /// <summary>
        ///     Determines if a vertical scroll bar should be displayed.
        /// </summary>
        [Description("Determines if a vertical scroll bar is displayed.")]
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowVerticalScrollBar
        {
            get { return this.showVertScrollBar; }
            set
            {
                if (this.showVertScrollBar != value)
                {
                    this.showVertScrollBar = value;
                    if (this.Created)
                    {
                        this.RecalcLayout();
                    }
                    this.RaisePropertyChangedEvent("ShowVerticalScrollBar");
                }
            }
        }

        /// <summary>
        ///     Determines if the zoom tracker control should be displayed
        /// </summary>
        [Description("Determines if the zoom tracker control is displayed.")]
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowZoomTracker
        {
            // A change re-runs layout once the handle exists, which moves the scroll bar's left
            // edge.
            get { return this.showZoomTracker; }
            set
            {
                if (this.showZoomTracker != value)
                {
                    this.showZoomTracker = value;
                    if (this.Created)
                    {
                        this.RecalcLayout();
                    }
                    this.RaisePropertyChangedEvent("ShowZoomTracker");
                }
            }
        }

        /// <summary>
        ///     The splitter control residing in the desktop host.
        /// </summary>
        protected Splitter Splitter
        {
            get { return this.splitter; }
        }

        /// <summary>
        ///     Rectangle where the splitter control can be placed.
        /// </summary>
        protected Rectangle SplitterRectangle
        {
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectSplitter;
            }
        }

        /// <summary>
        ///     The width of the splitter control area.
        /// </summary>
        [Description("The width in pixels of the area occupied by the splitter control. Splitter divides the page navigator and zoom tracker areas and can be used to interactively change the width of page navigator area.")]
        [Browsable(true)]
        [Category("Layout")]
        [DefaultValue(3)]
        public int SplitterWidth
        {
            // Reads the splitter's width; when the splitter reference is null, as after Dispose,
            // it reports 3.
            get
            {
                if (this.splitter != null)
                {
                    return this.splitter.Width;
                }
                return 3;
            }
            // Layout re-runs only when the splitter is placed: navigator shown plus the scroll bar
            // or the tracker.
            set
            {
                if (this.SplitterWidth != value)
                {
                    this.splitter.Width = value;
                    if (this.showPageNavigator)
                    {
                        if (this.showHorzScrollBar || this.showZoomTracker)
                        {
                            if (this.Created)
                            {
                                this.RecalcLayout();
                            }
                        }
                    }
                    this.RaisePropertyChangedEvent("SplitterWidth");
                }
            }
        }

        /// <summary>
        ///     The tools available in the system.
        /// </summary>
        [Description("The DesktopHostToolDictionary for the tools in this desktop host")]
        [Browsable(false)]
        public DesktopHostToolDictionary Tools
        {
            // Registered by InitializeTools and cleared in Dispose.
            get { return this.tools; }
        }

        /// <summary>
        ///     The vertical displays panel.
        /// </summary>
        protected Panel VerticalPanel
        {
            get { return this.vertPanel; }
        }

        /// <summary>
        ///     The vertical scroll bar for the desktop host
        /// </summary>
        protected internal VScrollBar VerticalScrollBar
        {
            get { return this.vertScrollBar; }
        }

        /// <summary>
        ///     The width of the vertical scroll bar.
        /// </summary>
        protected int VerticalScrollBarWidth
        {
            // Width of the right column; layout re-runs only when the vertical scroll bar is shown
            // and the handle exists.
            get { return this.vertScrollBarWidth; }
            set
            {
                if (this.vertScrollBarWidth != value)
                {
                    this.vertScrollBarWidth = value;
                    if (this.showVertScrollBar)
                    {
                        if (this.Created)
                        {
                            this.RecalcLayout();
                        }
                    }
                    this.RaisePropertyChangedEvent("VerticalScrollBarWidth");
                }
            }
        }

        /// <summary>
        ///     Rectangle where the vertical display panel can be placed.
        /// </summary>
        protected Rectangle VertricalPanelRectangle
        {
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectVertPanel;
            }
        }

        /// <summary>
        ///     Viewer panel where the page viewer can be placed.
        /// </summary>
        protected Panel ViewerPanel
        {
            get { return this.viewerPanel; }
        }

        /// <summary>
        ///     Rectangle where the page viewer can be placed.
        /// </summary>
        protected Rectangle ViewerPanelRectangle
        {
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectViewerPanel;
            }
        }

        /// <summary>
        ///     Distance of the viewport origin from the pad area origin (always in pad unit type).
        /// </summary>
        [Browsable(false)]
        public virtual Point2D ViewOffset
        {
            // Always Empty; setting any other value throws NotSupportedException, and setting
            // Empty is accepted with no effect.
            get { return Point2D.Empty; }
            set
            {
                if (value != Point2D.Empty)
                {
                    throw new NotSupportedException("Setting view offset in DesktopHost is not supported");
                }
            }
        }

        /// <summary>
        ///     Zoom tracker combo box within the desktop host.
        /// </summary>
        protected ComboBox ZoomTracker
        {
            get { return this.zoomTracker; }
        }

        /// <summary>
        ///     Rectangle where the zoom tracker can be placed.
        /// </summary>
        protected Rectangle ZoomTrackerRectangle
        {
            get
            {
                if (this.RecalcLayoutDelayed)
                {
                    this.RecalcLayout();
                }
                return this.rectZoomTracker;
            }
        }

        /// <summary>
        ///     The width of the zoom tracker control area.
        /// </summary>
        [Description("The width in pixels of the area occupied by the zoom tracker control.")]
        [Browsable(true)]
        [Category("Layout")]
        public int ZoomTrackerWidth
        {
            // Layout re-runs only when the tracker is shown and the handle exists.
            get { return this.zoomTrackerWidth; }
            set
            {
                if (this.zoomTrackerWidth != value)
                {
                    this.zoomTrackerWidth = value;
                    if (this.ShowZoomTracker)
                    {
                        if (this.Created)
                        {
                            this.RecalcLayout();
                        }
                    }
                    this.RaisePropertyChangedEvent("ZoomTrackerWidth");
                }
            }
        }

        /// <summary>
        /// With disposing true, detaches every handler this host attached to its child controls,
        /// the document, the active page, its view and its selection, detaches and disposes
        /// modifiers that implement IDisposable, and drops references. base.Dispose runs in finally
        /// so inherited disposal happens even if this cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The hooked style is released first so it keeps no delegate pointing back to
                    // this host.
                    this.UnhookCurrentStyle();

                    // Each child control's handlers are detached before its field is cleared; the
                    // controls stay in the Controls collection for base disposal.
                    if (this.zoomTracker != null)
                    {
                        this.zoomTracker.Enter -= this.OnZoomTrackerEnter;
                        this.zoomTracker.Leave -= this.OnZoomTrackerLeave;
                        this.zoomTracker.SelectedIndexChanged -= this.OnZoomTrackerSelectedIndexChanged;
                        this.zoomTracker.LostFocus -= this.OnZoomTrackerLostFocus;
                        this.zoomTracker.KeyDown -= this.OnZoomTrackerKeyDown;
                        this.zoomTracker = null;
                    }

                    if (this.pageNavigator != null)
                    {
                        this.pageNavigator.SelectedPageChanged -= this.OnPageNavigatorSelectedPageChanged;
                        this.pageNavigator = null;
                    }

                    if (this.splitter != null)
                    {
                        this.splitter.SplitterMoved -= this.OnSplitterMoved;
                        this.splitter = null;
                    }

                    if (this.vertScrollBar != null)
                    {
                        this.vertScrollBar.ValueChanged -= this.OnVerticalScrollValueChanged;
                        this.vertScrollBar = null;
                    }

                    if (this.horzScrollBar != null)
                    {
                        this.horzScrollBar.ValueChanged -= this.OnHorizontalScrollValueChanged;
                        this.horzScrollBar = null;
                    }

                    // Document and active-page subscriptions are removed without going through the
                    // Document setter, so the document's Application link is left as it is.
                    if (this.document != null)
                    {
                        this.document.Pages.CollectionChanged -= this.OnDocumentPageCollectionChanged;
                        this.document.PropertyChanged -= this.OnDocumentPropertyChanged;

                        // Page handlers are removed from the document's current active page.
                        Page page = this.document.ActivePage;
                        if (page != null)
                        {
                            page.PropertyChanging -= this.OnActivePagePropertyChanging;
                            page.PropertyChanged -= this.OnActivePagePropertyChanged;
                            page.PageView.PropertyChanging -= this.OnActivePageViewPropertyChanging;
                            page.PageView.PropertyChanged -= this.OnActivePageViewPropertyChanged;
                            page.SelectedElements.CollectionChanged -= this.OnActivePageSelectedElementsCollectionChanged;
                        }

                        this.document = null;
                    }

                    // The tool dictionary is cleared before the reference is dropped.
                    if (this.tools != null)
                    {
                        this.tools.Clear();
                        this.tools = null;
                    }

                    if (this.modifiers != null)
                    {
                        // Each modifier loses its ValueChanged subscription before it is disposed.
                        foreach (DictionaryEntry modifier in this.modifiers)
                        {
                            IDesktopModifier desktopModifier = modifier.Value as IDesktopModifier;
                            if (desktopModifier != null)
                            {
                                desktopModifier.ValueChanged -= this.modifier_ValueChanged;
                                IDisposable disposableModifier = desktopModifier as IDisposable;
                                if (disposableModifier != null)
                                {
                                    disposableModifier.Dispose();
                                }
                            }
                        }
                        this.modifiers = null;
                    }

                    // The remaining references are dropped so the host holds no elements, viewer,
                    // panels or services after disposal.
                    this.contextMenuElements = null;
                    this.pageViewer = null;
                    this.mainPanel = null;
                    this.horzPanel = null;
                    this.vertPanel = null;
                    this.viewerPanel = null;
                    this.currentTool = null;
                    this.contextMenuMouseOverElement = null;
                    this.libraryDatabase = null;
                    this.applicationFunctionality = null;
                }
            }
            finally
            {
                // Runs whether or not the cleanup above threw.
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            this.Name = "DesktopHost";
        }

        #region Delegates - Pen extensibility

        /// <summary>
        /// Signatures of the three public callback fields through which an editor reports whether a
        /// component exists, makes one visible, and receives a selection.
        /// </summary>
        public delegate bool EditorComponentPresentDelegate(string componentName);
        public delegate void EnsureEditorComponentVisibleDelegate(string componentName);
        public delegate void ForceEditorSelectionsDelegate(object[] selections);

        #endregion
    }
}
