using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Desktop Tool interface.
    /// </summary>
    [Description("Desktop Tool interface.")]
    public interface IDesktopTool
    {
        /// <summary>
        /// Determines if the current redo execution should be allowed or not.
        /// </summary>
        [Description("Determines if the current redo execution should be allowed or not.")]
        IDesktopTool AllowRedoExecution(out bool allowRedo);
        /// <summary>
        /// Determines if the current undo execution should be allowed or not.
        /// </summary>
        [Description("Determines if the current undo execution should be allowed or not.")]
        IDesktopTool AllowUndoExecution(out bool allowUndo);
        /// <summary>
        /// Handles command just fired in the command system.
        /// </summary>
        [Description("Handles command just fired in the command system.")]
        IDesktopTool CommandFired();
        /// <summary>
        /// Handles command about to fire in the command system.
        /// </summary>
        [Description("Handles command about to fire in the command system.")]
        IDesktopTool CommandFiring();
        /// <summary>
        /// Draws the interactive drawing onto a graphics.
        /// </summary>
        [Description("Draws the interactive drawing onto a graphics.")]
        void Draw(Graphics graphics);
        /// <summary>
        /// Initializes the tool with the desktop host owner and page viewer.
        /// </summary>
        [Description("Initializes the tool with the desktop host owner and page viewer.")]
        void Initialize(DesktopHost owner, PageViewer viewer);
        /// <summary>
        /// Handles the double-click event for the editor.
        /// </summary>
        [Description("Handles the double-click event for the editor.")]
        IDesktopTool OnDoubleClick(Point mouse, MouseButtons button);
        /// <summary>
        /// Handles the key down event for the editor.
        /// </summary>
        [Description("Handles the key down event for the editor.")]
        IDesktopTool OnKeyDown(KeyEventArgs keys);
        /// <summary>
        /// Handles the key press event for the editor.
        /// </summary>
        [Description("Handles the key press event for the editor.")]
        IDesktopTool OnKeyPress(KeyPressEventArgs keys);
        /// <summary>
        /// Handle the key up event for the editor
        /// </summary>
        [Description("Handle the key up event for the editor")]
        IDesktopTool OnKeyUp(KeyEventArgs keys);
        /// <summary>
        /// Handles the mouse down event for the editor.
        /// </summary>
        [Description("Handles the mouse down event for the editor.")]
        IDesktopTool OnMouseDown(Point mouse, MouseButtons button);
        /// <summary>
        /// Handles the mouse move event for the editor.
        /// </summary>
        [Description("Handles the mouse move event for the editor.")]
        IDesktopTool OnMouseMove(Point mouse, MouseButtons button);
        /// <summary>
        /// Handles the mouse up event for the editor.
        /// </summary>
        [Description("Handles the mouse up event for the editor.")]
        IDesktopTool OnMouseUp(Point mouse, MouseButtons button);
        /// <summary>
        /// Handles the mouse wheel event for the editor.
        /// </summary>
        [Description("Handles the mouse wheel event for the editor.")]
        IDesktopTool OnMouseWheel(Point mouse, int delta);
        /// <summary>
        /// Revokes the tool from the page viewer prematurely.
        /// </summary>
        [Description("Revokes the tool from the page viewer prematurely.")]
        void Revoke(bool cancel);
        /// <summary>
        /// The bounding Rectangle for the tool's interactive drawing.
        /// </summary>
        [Description("The bounding Rectangle for the tool's interactive drawing.")]
        Rectangle BoundingRectangle { get; }
        /// <summary>
        /// The flag reported by the tool for changing an end point on mouse move; it is get-only
        /// here, so each tool sets its own value and callers can only read it.
        /// </summary>
        bool ChangingEndPointOnMouseMove { get; }
        /// <summary>
        /// The current cursor shape for the tool.
        /// </summary>
        [Description("The current cursor shape for the tool.")]
        Cursor CurrentCursor { get; }
        /// <summary>
        /// The flag to indicate that this tool is used to create elements.
        /// </summary>
        [Description("The flag to indicate that this tool is used to create elements.")]
        bool ElementCreationTool { get; }
        /// <summary>
        /// The flag to indicate that elements should be notified of mouse events while this tool is active.
        /// </summary>
        [Description("The flag to indicate that elements should be notified of mouse events while this tool is active.")]
        bool NotifyElementMouseEvents { get; }
        /// <summary>
        /// The flag to indicate that element points should be notified of mouse events while this tool is active.
        /// </summary>
        [Description("The flag to indicate that element points should be notified of mouse events while this tool is active.")]
        bool NotifyElementPointMouseEvents { get; }
        /// <summary>
        /// The flag to indicate that elements should be notified of mouse wheel events while this tool is active.
        /// </summary>
        [Description("The flag to indicate that elements should be notified of mouse wheel events while this tool is active.")]
        bool NotifyMouseWheelEvents { get; }
        /// <summary>
        /// The flag to indicate that pages should be notified of mouse events while this tool is active.
        /// </summary>
        [Description("The flag to indicate that pages should be notified of mouse events while this tool is active.")]
        bool NotifyPageMouseEvents { get; }
        /// <summary>
        /// The flag to indicate that the system should provide a button menu item to select this tool.
        /// </summary>
        [Description("The flag to indicate that the system should provide a button menu item to select this tool.")]
        bool ProvideToolSelection { get; }
        /// <summary>
        /// The flag to indicate that this tool uses the mouse wheel interactively.
        /// </summary>
        [Description("The flag to indicate that this tool uses the mouse wheel interactively.")]
        bool UsesMouseWheelInteractively { get; }
        /// <summary>
        /// The flag that specifies whether the tool makes use of virtual glue elements.
        /// </summary>
        [Description("The flag that specifies whether the tool makes use of virtual glue elements.")]
        bool UsesVirtualGlueElements { get; }
        /// <summary>
        /// The flag that specifies whether the tool makes use of virtual glue points.
        /// </summary>
        [Description("The flag that specifies whether the tool makes use of virtual glue points.")]
        bool UsesVirtualGluePoints { get; }
        /// <summary>
        /// The flag that specifies whether the tool makes use of virtual merge points.
        /// </summary>
        [Description("The flag that specifies whether the tool makes use of virtual merge points.")]
        bool UsesVirtualMergePoints { get; }
        /// <summary>
        /// The flag that specifies whether the tool makes use of virtual mouse position.
        /// </summary>
        [Description("The flag that specifies whether the tool makes use of virtual mouse position.")]
        bool UsesVirtualMousePosition { get; }
    }
}
