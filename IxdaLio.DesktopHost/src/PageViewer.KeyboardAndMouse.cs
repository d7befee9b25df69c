/*
 * Routes keyboard, mouse and focus input for the page viewer, and keeps its cached view state in
 * step with owner and page changes. Each input handler converts pixel positions to page
 * coordinates and raises diagram events on the hovered or selected elements and on the page. It
 * also hands the event to the active tool in currentTool, whose handler returns the tool to keep,
 * or null when its interaction ends. The key handlers, mouse down and the wheel path build a tool
 * from Owner.CurrentToolInfo when none is active. Most handlers that feed a tool then invalidate
 * the union of its bounds before and after, and paint at once unless the page is in BulkUpdate.
 * The collection handlers update VisibleElements in place where positions can be matched, and
 * otherwise set NeedUpdateVisibleElements so the list is rebuilt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DesktopHost.Tools;
using IxdaLio.Rendering;
using IxdaLio.ToolBox;
using IxdaLio.ToolboxCore;
using DOMRectangle2D = IxdaLio.DrariRix.Geometry2D.Rectangle2D;
using DOMPoint2D = IxdaLio.DrariRix.Geometry2D.Point2D;

namespace IxdaLio.DesktopHost{
    /// <summary>
    /// This class is used to display a Page object.
    /// </summary>
    public partial class PageViewer : UserControl{

        #region protected methods

        /// <summary>
        /// Sends a key press to the active tool first, building one from Owner.CurrentToolInfo when
        /// none is active. Only when the tool ends up null does the key go to the selected elements
        /// and the page. Arrow and paging keys on a selection then start a MovingTool, and Escape
        /// with no tool left switches the owner back to its default tool.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e){
            base.OnKeyDown(e);
            if (this.Page != null){
                // A tool is built lazily on the first input event after the previous one finished.
                // BuildTool may return null, and then the key goes straight to the elements and
                // the page.
                if (this.currentTool == null){
                    this.currentTool = this.Owner.CurrentToolInfo.BuildTool();
                    if (this.currentTool != null){
                        this.currentTool.Initialize(this.Owner, this);
                    }
                }
                if (this.currentTool != null){
                    // The bounds are read before the tool handles the key because the handler may
                    // change the tool's drawing or return a different tool, and both areas must be
                    // repainted.
                    Rectangle oldToolBoundingRectangle = this.currentTool.BoundingRectangle;
                    // Each tool handler returns the tool that stays active: itself, a replacement,
                    // or null when the interaction is over.
                    this.currentTool = this.currentTool.OnKeyDown(e);
                    if (this.currentTool != null){
                        Rectangle toolBoundingRectangle = this.currentTool.BoundingRectangle;
                        // An empty old rectangle is replaced rather than unioned, because
                        // Rectangle.Union with a zero-size rectangle would still stretch the
                        // result to reach that rectangle's location. For old (10,10,20,20) and new
                        // (25,5,10,10) the union is (10,5,25,25).
                        if (!oldToolBoundingRectangle.Size.IsEmpty){
                            oldToolBoundingRectangle = Rectangle.Union(oldToolBoundingRectangle, toolBoundingRectangle);
                        }
                        else{
                            oldToolBoundingRectangle = toolBoundingRectangle;
                        }
                    }
                    // The tool area is repainted only when the key differs from the last one seen.
                    // OnKeyUp resets lastPressedKey to Keys.None, so the auto-repeated KeyDown
                    // events of a held key repaint once, on the first press.
                    if (this.lastPressedKey != e.KeyCode){
                        this.lastPressedKey = e.KeyCode;
                        if (!oldToolBoundingRectangle.Size.IsEmpty){
                            this.Invalidate(oldToolBoundingRectangle);
                            // Update paints the invalidated area immediately; while the page is in
                            // BulkUpdate, the repaint is left to the normal paint cycle.
                            if (this.Page == null || !(this.Page.BulkUpdate)){
                                this.Update();
                            }
                        }
                    }
                }
                // Reached when no tool could be built, or when the tool returned null for this
                // key.
                if (this.currentTool == null){
                    if (this.Page.SelectedElements.Count > 0){
                        foreach (Element element in this.Page.SelectedElements){
                            // An element is skipped when its direct container is an Element that
                            // is itself selected, so a selected container and its selected child
                            // do not both receive the key.
                            if (!(element.Container is Element) || !(element.Container as Element).Selected){
                                element.RaiseKeyDownEvent(e);
                            }
                        }
                        // In the Keys enumeration this range covers PageUp, PageDown, End, Home
                        // and the four arrow keys. The move also requires the Diagram/Element/Move
                        // feature to be enabled.
                        if (e.KeyCode >= Keys.PageUp && e.KeyCode <= Keys.Down && this.Owner.FeatureEnabled("Diagram", "Element", "Move"))
                        {
                            // The new MovingTool handles this same key at once, and whatever it
                            // returns becomes the active tool for later events.
                            IDesktopTool desktopTool = new MovingTool();
                            desktopTool.Initialize(this.Owner, this);
                            this.currentTool = desktopTool.OnKeyDown(e);
                        }
                    }
                    // The page receives the key after the selected elements, and it receives it
                    // even when nothing is selected.
                    this.Page.RaiseKeyDownEvent(e);
                }
                // Escape resets the owner's tool only when no tool is active afterwards. A tool
                // that keeps itself active on Escape leaves the owner's choice unchanged.
                if (this.currentTool == null && e.KeyCode == Keys.Escape && this.Owner.CurrentTool != this.Owner.DefaultTool){
                    this.Owner.CurrentTool = this.Owner.DefaultTool;
                }
            }
        }

        /// <summary>
        /// Follows the same tool-first order as OnKeyDown, but without bounds tracking or
        /// repainting. A character goes to the selected elements and then the page only when the
        /// tool is null or finishes on this character.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e){
            base.OnKeyPress(e);
            if (this.Page != null){
                if (this.currentTool == null){
                    this.currentTool = this.Owner.CurrentToolInfo.BuildTool();
                    if (this.currentTool != null){
                        this.currentTool.Initialize(this.Owner, this);
                    }
                }
                if (this.currentTool != null){
                    this.currentTool = this.currentTool.OnKeyPress(e);
                }
                if (this.currentTool == null){
                    foreach (Element element in this.Page.SelectedElements)
                    {
                        if (!(element.Container is Element) || !(element.Container as Element).Selected){
                            element.RaiseKeyPressEvent(e);
                        }
                    }
                    this.Page.RaiseKeyPressEvent(e);
                }
            }
        }

        /// <summary>
        /// Clears the remembered key, lets the active tool (built on demand) handle the release,
        /// and repaints its old and new bounds. With no tool left, the Apps key opens a context
        /// menu, and the release then goes to the selected elements and the page.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e){
            base.OnKeyUp(e);
            if (this.Page != null){
                // Cleared before anything else so that the next KeyDown of any key, including the
                // same one, repaints the tool area.
                this.lastPressedKey = Keys.None;
                if (this.currentTool == null){
                    this.currentTool = this.Owner.CurrentToolInfo.BuildTool();
                    if (this.currentTool != null){
                        this.currentTool.Initialize(this.Owner, this);
                    }
                }
                if (this.currentTool != null){
                    Rectangle oldToolBoundingRectangle = this.currentTool.BoundingRectangle;
                    this.currentTool = this.currentTool.OnKeyUp(e);
                    if (this.currentTool != null){
                        Rectangle toolBoundingRectangle = this.currentTool.BoundingRectangle;
                        if (!oldToolBoundingRectangle.Size.IsEmpty){
                            oldToolBoundingRectangle = Rectangle.Union(oldToolBoundingRectangle, toolBoundingRectangle);
                        }
                        else{
                            oldToolBoundingRectangle = toolBoundingRectangle;
                        }
                    }
                    // Unlike OnKeyDown, this repaint does not depend on lastPressedKey.
                    if (!oldToolBoundingRectangle.Size.IsEmpty){
                        this.Invalidate(oldToolBoundingRectangle);
                        if (this.Page == null || !(this.Page.BulkUpdate)){
                            this.Update();
                        }
                    }
                }
                if (this.currentTool == null){
                    if (e.KeyCode == Keys.Apps){
                        // Only selected elements that allow a context menu are collected. If none
                        // do, or the ContextMenu feature is off, the page context menu is shown
                        // instead.
                        SimpleElementCollection selectedElements = new SimpleElementCollection();
                        foreach (Element element in this.Page.SelectedElements){
                            if(element.CanShowContextMenu()){
                                selectedElements.Add(element);
                            }
                        }
                        if (selectedElements.Count > 0 && this.Owner.FeatureEnabled("Diagram", "Element", "ContextMenu")){
                            // The menu is anchored at the first collected element's Location,
                            // converted from its container's coordinates to page coordinates and
                            // then to control coordinates.
                            DOMPoint2D elementLocation = this.PageToControl(CoordinateConverter.ContainerToPage(selectedElements[0], selectedElements[0].Location));
                            double x = UnitPixel.ToPixel(elementLocation.X, this.DpiX).Value;
                            double y = UnitPixel.ToPixel(elementLocation.Y, this.DpiY).Value;
                            // Values are rounded to whole pixels and negative values are clamped
                            // to 0. An element partly scrolled off the top-left, for example at x
                            // = -3.4, gets its menu at x = 0 on the control edge.
                            Point point = new Point((int)Math.Round(x),(int)Math.Round(y));
                            if (point.X < 0){
                                point.X = 0;
                            }
                            if (point.Y < 0){
                                point.Y = 0;
                            }
                            this.Owner.ShowElementContextMenu(point, selectedElements, null, null);
                        }
                        else{
                            // The page menu is anchored at the control position of the world point
                            // DOMPoint2D.Empty, converted and clamped the same way as in the
                            // element case.
                            DOMPoint2D mousePosition = this.WorldToControl(DOMPoint2D.Empty);
                            double x = UnitPixel.ToPixel(mousePosition.X, this.DpiX).Value;
                            double y = UnitPixel.ToPixel(mousePosition.Y, this.DpiY).Value;
                            Point point = new Point((int)Math.Round(x),(int)Math.Round(y));
                            if (point.X < 0){
                                point.X = 0;
                            }
                            if (point.Y < 0){
                                point.Y = 0;
                            }
                            this.Owner.ShowPageContextMenu(point);
                        }
                    }
                    // The release still reaches the elements and the page after an Apps-key menu
                    // has been shown.
                    foreach (Element element in this.Page.SelectedElements){
                        if (!(element.Container is Element) || !(element.Container as Element).Selected){
                            element.RaiseKeyUpEvent(e);
                        }
                    }
                    this.Page.RaiseKeyUpEvent(e);
                }
            }
        }

        [Description("Handles the Leave event for this control.")]
        protected override void OnLeave(EventArgs e){
            // While the progress form is visible, losing focus leaves the active tool in place.
            // Otherwise the tool is revoked before base processing raises Leave.
            if (!ProgressThread.ProgressFormVisible){
                this.RevokeCurrentTool(false);
            }
            base.OnLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e){
            base.OnMouseDown(e);
            // Taking focus on mouse down makes the following key events reach this control and its
            // active tool.
            this.Focus();
            if (this.Page != null){
                this.buttonForClickEvent = e.Button;
                // The pixel position is converted to the page's unit type using the control's DPI,
                // then mapped from control space to page space.
                DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(UnitPixel.FromPixel(e.X,this.DpiX, this.Page.PageUnitType), UnitPixel.FromPixel(e.Y, this.DpiY, this.Page.PageUnitType)));
                DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(e, mousePosition);
                // While no tool is active, the notification flag comes from CurrentToolInfo; once
                // a tool is active, it comes from the tool itself.
                if ((this.currentTool == null && this.Owner.CurrentToolInfo.NotifyPageMouseEvents) || (this.currentTool != null && this.currentTool.NotifyPageMouseEvents)){
                    if (this.MouseOverElement != null){
                        Element element = this.MouseOverElement;
                        // Climbs to the outermost Element in the container chain, so that the
                        // top-level element raises the event rather than a nested child.
                        while (element.Container is Element) {
                            element = element.Container as Element;
                        }
                        element.RaiseMouseDownEvent(diagramEventArgs);
                    }
                    if (this.MouseOverElementPoint != null){
                        this.MouseOverElementPoint.RaiseMouseDownEvent(diagramEventArgs);
                    }
                    // The order element, then element point, then page is the same in every mouse
                    // handler here.
                    this.Page.RaiseMouseDownEvent(diagramEventArgs);
                }
                // Holds the area to repaint. It starts with the bounds of the active tool, or of a
                // freshly built one, and grows by the tool's bounds after it handles the press.
                Rectangle rectangleToInvalidate = Rectangle.Empty;
                if (this.currentTool != null){
                    rectangleToInvalidate = this.currentTool.BoundingRectangle;
                }
                else{
                    // BuildTool may return null here, and that case is checked. The other handlers
                    // that build a tool check it too.
                    this.currentTool = this.Owner.CurrentToolInfo.BuildTool();
                    if (this.currentTool != null){
                        this.currentTool.Initialize(this.Owner, this);
                        rectangleToInvalidate = this.currentTool.BoundingRectangle;
                    }
                }
                // Among the button handlers, only mouse down builds a tool; OnMouseMove and
                // OnMouseUp forward only to a tool that is already active.
                if (this.currentTool != null){
                    Point mousePositionPoint = this.GetMousePositionForCurrentToolMouseEvent(e);
                    this.currentTool = this.currentTool.OnMouseDown(mousePositionPoint, e.Button);
                    if (this.currentTool != null){
                        Rectangle rectangle = this.currentTool.BoundingRectangle;
                        if (!rectangleToInvalidate.Size.IsEmpty){
                            rectangleToInvalidate = Rectangle.Union(rectangleToInvalidate, rectangle);
                        }
                        else{
                            rectangleToInvalidate = rectangle;
                        }
                    }
                    else{
                        // When the tool finishes on this press, the hovered element and point are
                        // recomputed from the current position.
                        this.UpdateMouseOverObjects(diagramEventArgs);
                    }
                }
                if (!rectangleToInvalidate.Size.IsEmpty){
                    this.Invalidate(rectangleToInvalidate);
                    if (this.Page == null || !(this.Page.BulkUpdate)){
                        this.Update();
                    }
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e){
            base.OnMouseEnter(e);
            if (this.Page != null){
                // Create a mouse event args
                Point mousePositionPoint = PointToClient(Control.MousePosition);
                // The synthetic arguments carry the currently pressed buttons and the cursor
                // position in client pixels, with zero clicks and zero wheel delta, because the
                // Enter event itself has no position.
                MouseEventArgs mouseArgs = new MouseEventArgs(Control.MouseButtons, 0, mousePositionPoint.X, mousePositionPoint.Y, 0);
                DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(mousePositionPoint,DpiX,DpiY,this.Page.PageUnitType));
                DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(mouseArgs, mousePosition);
                // Enter goes only to the page. It is not gated by the notification flags and
                // raises no element events.
                this.Page.RaiseMouseEnterEvent(diagramEventArgs);
            }
        }

        protected override void OnMouseHover(EventArgs e){
            base.OnMouseHover(e);
            if (this.Page != null){
                if ((this.currentTool == null && this.Owner.CurrentToolInfo.NotifyPageMouseEvents) || (this.currentTool != null && this.currentTool.NotifyPageMouseEvents)){
                    // Create a mouse event args
                    Point mousePositionPoint = PointToClient(Control.MousePosition);
                    MouseEventArgs mouseArgs = new MouseEventArgs(Control.MouseButtons, 0, mousePositionPoint.X, mousePositionPoint.Y, 0);
                    DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(mousePositionPoint,DpiX,DpiY,this.Page.PageUnitType));
                    DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(mouseArgs, mousePosition);
                    if (this.MouseOverElement != null){
                        Element element = this.MouseOverElement;
                        while (element.Container is Element) {
                            element = element.Container as Element;
                        }
                        element.RaiseMouseHoverEvent(diagramEventArgs);
                    }
                    if (this.MouseOverElementPoint != null){
                        this.MouseOverElementPoint.RaiseMouseHoverEvent(diagramEventArgs);
                    }
                    this.Page.RaiseMouseHoverEvent(diagramEventArgs);
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e){
            base.OnMouseLeave(e);
            if (this.Page != null){
                // Create a mouse event args
                Point mousePositionPoint = PointToClient(Control.MousePosition);
                MouseEventArgs mouseArgs = new MouseEventArgs(Control.MouseButtons, 0, mousePositionPoint.X, mousePositionPoint.Y, 0);
                DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(mousePositionPoint,DpiX,DpiY,this.Page.PageUnitType));
                DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(mouseArgs, mousePosition);
                // The hovered element and point are cleared before the page's Leave event. The
                // virtual mouse position is reset afterwards, and the change of MousePosition is
                // announced.
                this.SetMouseOverElement(null, diagramEventArgs);
                this.SetMouseOverElementPoint(null, diagramEventArgs);
                this.Page.RaiseMouseLeaveEvent(diagramEventArgs);
                this.ResetVirtualMousePosition();
                this.RaisePropertyChangedEvent("MousePosition");
            }
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e){
            // Sometimes, when the mouse is moved over the control 
            // before the tooltip is shown, the MouseMove event 
            // is triggered with location different from current 
            // cursor position. In such cases, we simply ignores 
            // the event.
            if (this.Page == null){
                base.OnMouseMove(e);
            }
            else{
                // Cursor.Position is in screen coordinates, so it is converted to client
                // coordinates before it is compared with the event's location.
                Point position = this.PointToClient(Cursor.Position);
                if (e.X != position.X || e.Y != position.Y){
                    // A mismatched event still reaches base MouseMove subscribers, but it skips
                    // hover tracking, tool handling, and the cursor and tooltip updates.
                    base.OnMouseMove(e);
                }
                else{
                    DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(UnitPixel.FromPixel(e.X, this.DpiX, this.Page.PageUnitType), UnitPixel.FromPixel(e.Y, this.DpiY, this.Page.PageUnitType)));
                    DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(e, mousePosition);
                    // Hover tracking runs first, so the virtual glue and merge points, the virtual
                    // mouse position and the element events below all use the element now under
                    // the cursor.
                    this.UpdateMouseOverObjects(diagramEventArgs);
                    this.UpdateVirtualGluePoints();
                    this.UpdateVirtualMergePoints();
                    this.UpdateVirtualMousePosition();
                    if ((this.currentTool == null && this.Owner.CurrentToolInfo.NotifyPageMouseEvents) || (this.currentTool != null && this.currentTool.NotifyPageMouseEvents)){
                        if (this.MouseOverElement != null){
                            Element element = this.MouseOverElement;
                            while (element.Container is Element) {
                                element = element.Container as Element;
                            }
                            element.RaiseMouseMoveEvent(diagramEventArgs);
                        }
                        if (this.MouseOverElementPoint != null){
                            this.MouseOverElementPoint.RaiseMouseMoveEvent(diagramEventArgs);
                        }
                        this.Page.RaiseMouseMoveEvent(diagramEventArgs);
                    }
                    // Only an already active tool receives the move; no tool is built here.
                    if (this.currentTool != null){
                        Rectangle rectangleToInvalidate = this.currentTool.BoundingRectangle;
                        Point mousePositionPoint = this.GetMousePositionForCurrentToolMouseEvent(e);
                        this.currentTool = this.currentTool.OnMouseMove(mousePositionPoint, e.Button);
                        if (this.currentTool != null){
                            Rectangle rectangle = this.currentTool.BoundingRectangle;
                            if (!rectangleToInvalidate.Size.IsEmpty){
                                rectangleToInvalidate = Rectangle.Union(rectangleToInvalidate, rectangle);
                            }
                            else{
                                rectangleToInvalidate = rectangle;
                            }
                        }
                        else{
                            this.UpdateMouseOverObjects(diagramEventArgs);
                        }
                        if (!rectangleToInvalidate.Size.IsEmpty){
                            this.Invalidate(rectangleToInvalidate);
                            if (this.Page == null || !(this.Page.BulkUpdate)){
                                this.Update();
                            }
                        }
                    }
                    if (this.Owner != null){
                        // The owner chooses the cursor from the hovered element and point. The
                        // arrow cursor is used when the viewer has no owner.
                        this.Cursor = this.Owner.GetCursor(this.MouseOverElement, this.MouseOverElementPoint);
                    }
                    else{
                        this.Cursor = Cursors.Arrow;
                    }
                    this.UpdateToolTip();
                    this.RaisePropertyChangedEvent("MousePosition");
                    // Base MouseMove runs last, so outside subscribers see the updated hover
                    // state, cursor, tooltip and MousePosition.
                    base.OnMouseMove(e);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e){
            // We are using an ugly hack to surrass the Page Context menu
            // This hack is on the following lines:
            ContextMenu contextMenu = ContextMenu;
            ContextMenu = null;
            base.OnMouseUp(e);
            // And this line is to restore the ContextMenu
            ContextMenu = contextMenu;
            if (this.Page != null){
                DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(UnitPixel.FromPixel(e.X, this.DpiX, this.Page.PageUnitType), UnitPixel.FromPixel(e.Y, this.DpiY, this.Page.PageUnitType)));
                DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(e, mousePosition);
                // Mouse up is gated by the NotifyElementMouseEvents flags, whereas mouse down,
                // hover and move are gated by NotifyPageMouseEvents.
                if ((this.currentTool == null && this.Owner.CurrentToolInfo.NotifyElementMouseEvents) || (this.currentTool != null && this.currentTool.NotifyElementMouseEvents)){
                    if (this.MouseOverElement != null){
                        Element element = this.MouseOverElement;
                        while (element.Container is Element) {
                            element = element.Container as Element;
                        }
                        element.RaiseMouseUpEvent(diagramEventArgs);
                    }
                    if (this.MouseOverElementPoint != null){
                        this.MouseOverElementPoint.RaiseMouseUpEvent(diagramEventArgs);
                    }
                    this.Page.RaiseMouseUpEvent(diagramEventArgs);
                }
                // Mouse up does not build a tool. Without an active tool, the release reaches only
                // the elements and the page.
                if (this.currentTool != null){
                    Rectangle rectangleToInvalidate = this.currentTool.BoundingRectangle;
                    Point mousePositionPoint = this.GetMousePositionForCurrentToolMouseEvent(e);
                    this.currentTool = this.currentTool.OnMouseUp(mousePositionPoint, e.Button);
                    if (this.currentTool != null){
                        Rectangle rectangle = this.currentTool.BoundingRectangle;
                        if (!rectangleToInvalidate.Size.IsEmpty){
                            rectangleToInvalidate = Rectangle.Union(rectangleToInvalidate, rectangle);
                        }
                        else{
                            rectangleToInvalidate = rectangle;
                        }
                    }
                    else{
                        this.UpdateMouseOverObjects(diagramEventArgs);
                    }
                    if (!rectangleToInvalidate.Size.IsEmpty){
                        this.Invalidate(rectangleToInvalidate);
                        if (this.Page == null || !(this.Page.BulkUpdate)){
                            this.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the active tool, or the tool to be built from CurrentToolInfo, uses the wheel
        /// interactively, the wheel delta goes to that tool and its bounds are repainted.
        /// Otherwise, if wheel notifications are on, the event goes to the selected elements and
        /// the page. The view is then scrolled vertically, or horizontally when only that scroll
        /// bar is shown and enabled.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e){
            base.OnMouseWheel(e);

            if (this.Page != null){
                DOMPoint2D mousePosition = this.ControlToPage(new DOMPoint2D(UnitPixel.FromPixel(e.X, this.DpiX, this.Page.PageUnitType), UnitPixel.FromPixel(e.Y, this.DpiY, this.Page.PageUnitType)));
                DiagramMouseEventArgs diagramEventArgs = new DiagramMouseEventArgs(e, mousePosition);
                // && binds tighter than ||, so the condition reads as (no tool and the tool-info
                // flag) or (a tool and that tool's flag).
                if ((this.currentTool == null && this.Owner.CurrentToolInfo.UsesMouseWheelInteractively) || this.currentTool != null && this.currentTool.UsesMouseWheelInteractively){
                    if (this.currentTool == null){
                        this.currentTool = this.Owner.CurrentToolInfo.BuildTool();
                        if (this.currentTool != null){
                            this.currentTool.Initialize(this.Owner, this);
                        }
                    }
                    if (this.currentTool != null){
                        Rectangle rectangleToInvalidate = this.currentTool.BoundingRectangle;
                        Point mousePositionPoint = this.GetMousePositionForCurrentToolMouseEvent(e);
                        this.currentTool = this.currentTool.OnMouseWheel(mousePositionPoint, e.Delta);
                        if (this.currentTool != null){
                            Rectangle rectangle = this.currentTool.BoundingRectangle;
                            if (!rectangleToInvalidate.Size.IsEmpty){
                                rectangleToInvalidate = Rectangle.Union(rectangleToInvalidate, rectangle);
                            }
                            else{
                                rectangleToInvalidate = rectangle;
                            }
                        }
                        else{
                            this.UpdateMouseOverObjects(diagramEventArgs);
                        }
                        if (!rectangleToInvalidate.Size.IsEmpty){
                            this.Invalidate(rectangleToInvalidate);
                            if (this.Page == null || !(this.Page.BulkUpdate)){
                                this.Update();
                            }
                        }
                    }
                }
                else {
                    // notify current tool or page mouse wheel event
                    if ((this.currentTool == null && this.Owner.CurrentToolInfo.NotifyMouseWheelEvents) || (this.currentTool != null && this.currentTool.NotifyMouseWheelEvents)) {
                        // The same skip rule as for keys applies: an element inside a selected
                        // Element container does not receive the wheel event.
                        foreach (Element element in this.Page.SelectedElements) {
                            if (!(element.Container is Element) || !(element.Container as Element).Selected) {
                                element.RaiseMouseWheelEvent(diagramEventArgs);
                            }
                        }
                        this.Page.RaiseMouseWheelEvent(diagramEventArgs);
                        // use mouse wheel to scroll around the page
                        DOMRectangle2D padAreaRectangle = this.Page.PageView.PadAreaRectangle;
                        DOMRectangle2D viewRectangle = this.Page.PageView.ViewRectangle;
                        ZoomLevel adjustedZoomLevel = this.AdjustedZoomLevel;
                        // Vertical scrolling takes priority. The horizontal bar is used only when
                        // the vertical one is hidden or disabled.
                        if (this.Owner.ShowVerticalScrollBar && this.Owner.VerticalScrollBar.Enabled) {
                            // The step is the absolute wheel delta taken as pixels. A standard
                            // notch of 120 becomes 120 pixels in page units, which is then passed
                            // through ZoomedToOriginal on the adjusted zoom level.
                            MeasurementUnit pixelsToScroll = UnitPixel.FromPixel(Math.Abs(e.Delta), this.DpiY, this.Page.PageUnitType);
                            pixelsToScroll = adjustedZoomLevel.ZoomedToOriginal(pixelsToScroll);
                            // A positive delta scrolls up, capped at the gap between the view top
                            // and the pad-area top. With a view top of 5, a pad top of 0 and a
                            // step of 12, the view moves up by 5 and stops at the pad edge.
                            if (e.Delta > 0) {
                                MeasurementUnit distance = viewRectangle.Top - padAreaRectangle.Top;
                                if (pixelsToScroll > distance) {
                                    pixelsToScroll = distance;
                                }
                                viewRectangle.Offset(new DOMPoint2D(MeasurementUnit.Empty, -pixelsToScroll));
                            } else {
                                // A negative delta scrolls down, capped at the gap between the
                                // view bottom and the pad-area bottom.
                                MeasurementUnit distance = (padAreaRectangle.Bottom - viewRectangle.Bottom);
                                if (pixelsToScroll > distance) {
                                    pixelsToScroll = distance;
                                }
                                viewRectangle.Offset(new DOMPoint2D(MeasurementUnit.Empty, pixelsToScroll));
                            }
                        } else if (this.Owner.ShowHorizontalScrollBar && this.Owner.HorizontalScrollBar.Enabled) {
                            MeasurementUnit pixelsToScroll = UnitPixel.FromPixel(Math.Abs(e.Delta), this.DpiX, this.Page.PageUnitType);
                            pixelsToScroll = adjustedZoomLevel.ZoomedToOriginal(pixelsToScroll);
                            // A positive delta moves the view left, capped at the gap to the
                            // pad-area left edge. A negative delta moves it right, capped at the
                            // gap to the right edge.
                            if (e.Delta > 0) {
                                MeasurementUnit distance = viewRectangle.Left - padAreaRectangle.Left;
                                if (pixelsToScroll > distance) {
                                    pixelsToScroll = distance;
                                }
                                viewRectangle.Offset(new DOMPoint2D(-pixelsToScroll, MeasurementUnit.Empty));
                            } else {
                                MeasurementUnit distance = (padAreaRectangle.Right - viewRectangle.Right);
                                if (pixelsToScroll > distance) {
                                    pixelsToScroll = distance;
                                }
                                viewRectangle.Offset(new DOMPoint2D(pixelsToScroll, MeasurementUnit.Empty));
                            }
                        }
                        // The rectangle is applied to the page view even when neither scroll bar
                        // allowed scrolling; in that case it has not been offset.
                        this.Page.PageView.SetViewRectangle(viewRectangle, true);
                    }
                }
            }
        }

        /// <summary>
        /// Reacts to owner property changes by name. A tool switch revokes the active tool and
        /// resets the virtual points, ruler visibility refits the page and repaints it, and grid or
        /// guide visibility only repaints it. Other property names are ignored.
        /// </summary>
        protected virtual void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e){
            if (e.PropertyName == "CurrentTool"){
                // Revokes the active tool and clears all four virtual glue and merge points before
                // the new tool is used.
                this.RevokeCurrentTool(false);
                this.StartVirtualGluePoint = null;
                this.EndVirtualGluePoint = null;
                this.StartVirtualMergePoint = null;
                this.EndVirtualMergePoint = null;
                // When the owner returns to the default tool, the last built element is selected
                // if it still has a container. The reference is then dropped whether or not the
                // element was selected.
                if (this.Owner.CurrentTool == this.Owner.DefaultTool && this.LastBuiltElement != null){
                    if (this.LastBuiltElement.Container != null){
                        this.LastBuiltElement.Selected = true;
                    }
                    this.LastBuiltElement = null;
                }
                this.Cursor = this.Owner.GetCursor(this.MouseOverElement, this.MouseOverElementPoint);
            }
            else if (e.PropertyName == "ShowRulers"){
                Page page = null;
                if (this.Page != null){
                    page = this.Page;
                    // With a non-constant zoom option, the pad area is normalised and the zoom
                    // level recalculated. With constant zoom, only the page bounding rectangle is
                    // recalculated, and it replaces the old one.
                    if (this.Page.ZoomOption != PageZoomOption.Constant){
                        this.NormalizePadArea();
                        this.AdjustZoomLevel();
                    }
                    else {
                        Page.UpdatePageBoundingRectangle(Page.CalculatePageBoundingRectangle(), CombineMode.Replace);
                    } 
                    ((BaseObject)page).Invalidate();
                }
            }
            else if(e.PropertyName == "ShowGrid" || e.PropertyName == "ShowGuides"){
                // Grid and guide changes only invalidate the page object; the zoom and the bounds
                // stay as they are.
                Page page = null;
                if (this.Page != null){
                    page = this.Page;
                    ((BaseObject)page).Invalidate();
                }
            }
        }

        /// <summary>
        /// Keeps LastBuiltElement and the VisibleElements list in step with changes to the page's
        /// elements. It updates the list in place for simple cases, and otherwise sets
        /// NeedUpdateVisibleElements so the list is rebuilt. Nothing happens while the page is
        /// being disposed.
        /// </summary>
        protected virtual void OnPageElementsCollectionChanged(object sender, CollectionChangeEventArgs e){
            if ((this.Page == null) || !(((BaseObject)this.Page).Disposing)){
                Element element = e.Element as Element;
                // An element added while a tool is active is remembered as the last built element,
                // which OnOwnerPropertyChanged selects when the default tool returns. Any change
                // made while no tool is active clears it.
                if (e.Action == CollectionChangeAction.Add && this.currentTool != null){
                    this.LastBuiltElement = element;
                }
                else if (this.currentTool == null){
                    this.LastBuiltElement = null;
                }
                if (e.Action == CollectionChangeAction.Add){
                    // In-place updates happen only while the list is current. Once
                    // NeedUpdateVisibleElements is set, further changes are left to the rebuild.
                    if ((this.NeedUpdateVisibleElements == false) && !this.VisibleElements.Contains(element) && element.Visible){
                        // Only direct children of the page are placed in the list; an element
                        // added inside a container returns here.
                        if (element.Container != this.Page){
                            return;
                        }
                        // A page index maps directly to a list index only at either end, or when
                        // every other page element is already visible. With 5 page elements and 4
                        // visible, an element at index 2 is inserted at 2. With only 3 visible,
                        // page index 2 need not match list index 2, so a rebuild is requested.
                        int index = this.Page.Elements.IndexOf(element);
                        if (index == 0){
                            this.VisibleElements.Insert(0, element);
                        }
                        else if (index == this.Page.Elements.Count - 1){
                            this.VisibleElements.Add(element);
                        }
                        else if (this.VisibleElements.Count == this.Page.Elements.Count - 1){
                            this.VisibleElements.Insert(index, element);
                        }
                        else{
                            this.NeedUpdateVisibleElements = true;
                        }
                    }
                }
                else if (e.Action == CollectionChangeAction.Remove){
                    // The removed element leaves the list, unless a rebuild is already pending.
                    if ((this.NeedUpdateVisibleElements == false) && this.VisibleElements.Contains(element)){
                        this.VisibleElements.Remove(element);
                    }
                    bool mouseOverElementChanged = false;
                    // The hover fields are cleared directly instead of through
                    // SetMouseOverElement. The tooltip is refreshed only if either field referred
                    // to the removed element or to a point it owns.
                    if (this.MouseOverElement == element){
                        this.mouseOverElement = null;
                        this.mouseOverElementPoint = null;
                        mouseOverElementChanged = true;
                    }
                    if ((this.MouseOverElementPoint != null) && this.MouseOverElementPoint.Owner == element){
                        this.mouseOverElementPoint = null;
                        mouseOverElementChanged = true;
                    }
                    if (mouseOverElementChanged){
                        this.UpdateToolTip();
                    }
                }
                else if (e.Action == CollectionChangeAction.Refresh){
                    // A Refresh with no element is skipped here, because
                    // OnPageElementsCollectionChanging already set NeedUpdateVisibleElements for
                    // it.
                    if ((element != null) && (this.NeedUpdateVisibleElements == false)){
                        if (element.Container != this.Page){
                            return;
                        }
                        // A visible element missing from the list is inserted by the same position
                        // rules as Add, and a hidden element is removed.
                        if (element.Visible){
                            if (!(this.VisibleElements.Contains(element))){
                                int index = this.Page.Elements.IndexOf(element);
                                if (index == 0){
                                    this.VisibleElements.Insert(0, element);
                                }
                                else if (index == this.Page.Elements.Count - 1){
                                    this.VisibleElements.Add(element);
                                }
                                else if (this.VisibleElements.Count == this.Page.Elements.Count - 1){
                                    this.VisibleElements.Insert(index, element);
                                }
                                else{
                                    this.NeedUpdateVisibleElements = true;
                                }
                            }
                        }
                        else{
                            if (this.VisibleElements.Contains(element)){
                                this.VisibleElements.Remove(element);
                            }
                        }
                    }
                }
                else
                    throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action.ToString()));
            }
        }

        /// <summary>
        /// Before a Refresh that names no element, marks the visible-elements list for a full
        /// rebuild, unless the page is being disposed.
        /// </summary>
        protected virtual void OnPageElementsCollectionChanging(object sender, CollectionChangeEventArgs e){
            if ((this.Page == null) || !(((BaseObject)this.Page).Disposing)){
                if (e.Action == CollectionChangeAction.Refresh && e.Element == null){
                    this.NeedUpdateVisibleElements = true;
                }
            }
        }

        /// <summary>
        /// Requests a rebuild of the visible-elements list when a layer holding elements is added
        /// or removed, or when a Refresh names a non-empty layer or no layer at all. Empty layers
        /// leave the list alone. The contents are redrawn in every case except while the page is
        /// being disposed.
        /// </summary>
        protected virtual void OnPageLayersCollectionChanged(object sender, CollectionChangeEventArgs e){
            if ((this.Page != null) && (((BaseObject)this.Page).Disposing)){
                return;
            }
            if (this.NeedUpdateVisibleElements == false){
                Layer layer = null;
                if (e.Action == CollectionChangeAction.Add){
                    layer = e.Element as Layer;
                    if (layer.Elements.Count > 0){
                        this.NeedUpdateVisibleElements = true;
                    }
                }
                else if (e.Action == CollectionChangeAction.Remove){
                    layer = e.Element as Layer;
                    if (layer.Elements.Count > 0){
                        this.NeedUpdateVisibleElements = true;
                    }
                }
                else if (e.Action == CollectionChangeAction.Refresh){
                    layer = e.Element as Layer;
                    if ((layer == null) || (layer.Elements.Count > 0)){
                        this.NeedUpdateVisibleElements = true;
                    }
                }
                else {
                    // Any other action throws NotSupportedException, and the message names the
                    // action.
                    throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", e.Action.ToString()));
                }
            }
            // Runs even when a rebuild is already pending, because the flag check above guards
            // only the layer inspection.
            this.RedrawContents(false);
        }

        #endregion

    }
}
