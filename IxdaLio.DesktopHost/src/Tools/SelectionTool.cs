/*
 * Implements the default pointer tool, which selects elements by click or rubber-band drag on a
 * page viewer. OnMouseDown either passes the press to a new ElementPointTool when a handle is
 * under the cursor, or records the press point and the element under it. OnMouseMove waits for the
 * pointer to pass a small threshold, runs UpdateSelection once, then either hands the drag to a
 * MovingTool or grows the rubber band. OnMouseUp applies the final selection, selects by the
 * dragged bounds or shows a context menu on a right click, then clears the state. The points
 * array, clickedElement and the two flags are shared by every handler, and Revoke resets them all.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using IxdaLio.Utility;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Each handler returns this tool while a press is in progress and null when idle, or returns
    /// the result of a newly initialized tool's handler so that tool receives the same event.
    /// </summary>
    [Description("Selection Tool class")]
    public class SelectionTool : DesktopTool
    {
        #region Private Fields

        /// <summary>
        /// Index 0 holds the press location in control pixels and index 1 the latest drag location;
        /// they stay equal until a drag passes the move threshold.
        /// </summary>
        [Description("Points for the selection bounding rect.")]
        private Point[] points = new Point[2];

        /// <summary>
        /// Captured at mouse down; UpdateSelection may move it to an ancestor or to the container,
        /// and OnMouseUp and Revoke set it back to null.
        /// </summary>
        [Description("Reference to the element that has been underneath the mouse cursor when mouse left button was pressed down.")]
        private Element clickedElement;

        /// <summary>
        /// Set once a drag passes the threshold; it stays set until mouse up or Revoke.
        /// </summary>
        [Description("Flag that specifies that mouse is dragging a selection bounds.")]
        private bool selectingBoundsBox;

        /// <summary>
        /// Set by OnMouseDown and cleared by the first move past the threshold or by mouse up; the
        /// handlers treat the tool as idle only when both flags are false.
        /// </summary>
        [Description("Flag that specifies that mouse was pressed and the tool is waiting for it to be moved or released.")]
        private bool waitingForNextMouseEvent;

        #endregion

        #region SelectionTool

        #region Public Methods

        /// <summary>
        /// Width and height come straight from the two points and are negative when dragging up or
        /// left, for example press (50,40) and drag to (20,10) gives -30 by -30. The rectangle is
        /// therefore passed through NormalizeRectangle before it is drawn.
        /// </summary>
        [Description("Draws the interactive drawing onto a graphics object.")]
        public override void Draw(Graphics graphics)
        {
            Rectangle others = new Rectangle(points[0].X, points[0].Y,
                points[1].X - points[0].X, points[1].Y - points[0].Y);

            graphics.DrawRectangle(Pens.Black, DesktopToolHelper.NormalizeRectangle(others));
        }

        /// <summary>
        /// Opens text editing when the element under the cursor can be selected and can edit text,
        /// and the Edit feature is enabled; it returns null in every other case.
        /// </summary>
        [Description("Handles the double-click event for the editor.")]
        public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button)
        {
            Point2D location = Viewer.ControlToPage(new Point2D(mouse, Viewer.DpiY, Viewer.DpiX,
                Viewer.Page.PageUnitType));
            Element element = Viewer.MouseOverElement;

            if ((element != null) && element.CanSelect() && element.CanEditText() &&
                Owner.FeatureEnabled("Diagram", "Element", "Edit"))
            {
                if (!element.Selected)
                {
                    element.Selected = true;
                    // Deselects a selected container element so that the element being edited is
                    // not left selected together with its parent.
                    if ((element.Container is Element) && (element.Container as Element).Selected)
                    {
                        (element.Container as Element).Selected = false;
                    }
                }

                // The editor receives this tool as its second argument and is initialized with the
                // same owner and viewer before it is returned.
                IDesktopTool others = new TextEditorTool(element, this);

                others.Initialize(Owner, Viewer);
                return others;
            }
            return null;
        }

        [Description("Handles the key down event for the editor.")]
        public override IDesktopTool OnKeyDown(KeyEventArgs keys)
        {
            // When no press is in progress, the key event is not handled here.
            if (!WaitingForNextMouseEvent && !SelectingBoundsBox) return null;
            // Escape during a press or drag discards the press point, the clicked element and the
            // rubber band through Revoke. Any other key keeps this tool active.
            if (keys.KeyCode == Keys.Escape)
            {
                Revoke(true);
                return null;
            };
            return this;
        }

        [Description("Handles the key press event for the editor.")]
        public override IDesktopTool OnKeyPress(KeyPressEventArgs keys)
        {
            // Only keeps the tool while a press or drag is in progress, so typed keys are absorbed
            // during a selection gesture.
            if (!WaitingForNextMouseEvent && !SelectingBoundsBox) return null;
            return this;
        }

        [Description("Handles the key up event for the editor.")]
        public override IDesktopTool OnKeyUp(KeyEventArgs keys)
        {
            // Same idle test as the other key handlers.
            if (!WaitingForNextMouseEvent && !SelectingBoundsBox) return null;
            return this;
        }

        /// <summary>
        /// A left press on an element point goes to an ElementPointTool, but only when the feature
        /// matching the handle kind and the Select feature are both enabled. Any other press is
        /// recorded here for later move and up events.
        /// </summary>
        [Description("Handles the mouse down event for the editor.")]
        public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button)
        {
            ElementPoint point = Viewer.MouseOverElementPoint;

            if ((point != null) && (button == MouseButtons.Left))
            {
                // Overwritten by every branch below; it ends up true only when both feature checks
                // pass.
                bool moved = true;

                if (point is RotationPoint)
                {
                    moved = Owner.FeatureEnabled("Diagram", "Element", "Rotate");
                }
                else if (point is ResizeHandle)
                {
                    moved = Owner.FeatureEnabled("Diagram", "Element", "Size");
                }
                else
                {
                    moved = Owner.FeatureEnabled("Diagram", "Element", "Edit");
                }
                if (moved)
                {
                    // The handle feature alone is not enough: selection must also be enabled
                    // before a handle can be dragged.
                    moved = Owner.FeatureEnabled("Diagram", "Element", "Select");
                }
                if (moved)
                {
                    IDesktopTool others = new ElementPointTool(point);

                    others.Initialize(Owner, Viewer);
                    // The new tool gets the same press, and whatever its OnMouseDown returns is
                    // passed back to the caller.
                    return others.OnMouseDown(mouse, button);
                }
            }

            // Recorded for every button; a right press is used by OnMouseUp to build the context
            // menu.
            clickedElement = Viewer.MouseOverElement;
            waitingForNextMouseEvent = true;
            // Both points start at the press position, so a release without a qualifying move
            // leaves them equal and counts as a click.
            points[0] = mouse;
            points[1] = mouse;

            return this;
        }

        [Description("Handles the mouse move event for the editor.")]
        public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button)
        {
            // Moves with no press in progress are not handled.
            if (!WaitingForNextMouseEvent && !SelectingBoundsBox) return null;

            // With selection disabled nothing changes, so the points stay equal and the gesture
            // ends as a plain click.
            if (Owner.FeatureEnabled("Diagram", "Element", "Select"))
            {
                // Starts the drag when either axis moved more than 3 pixels or both together moved
                // more than 4. For example, a move of (3,2) passes on the sum of 5, while (2,2)
                // sums to 4 and does not.
                if ((Math.Abs(mouse.X - points[0].X) > 3) || (Math.Abs(mouse.Y - points[0].Y) > 3) ||
                    ((Math.Abs(mouse.X - points[0].X) + Math.Abs(mouse.Y - points[0].Y)) > 4))
                {
                    selectingBoundsBox = true;
                    // Only the first move past the threshold updates the selection; later moves
                    // only extend the rubber band.
                    if (WaitingForNextMouseEvent)
                    {
                        waitingForNextMouseEvent = false;
                        // Called while the button is still held, so UpdateSelection sees mouseUp
                        // as false and keeps a selected element selected for dragging.
                        UpdateSelection(mouse, button);
                        // If the pressed element is selected after the update, the gesture becomes
                        // a move instead of a rubber band.
                        if ((ClickedElement != null) && ClickedElement.Selected)
                        {
                            if (Owner.FeatureEnabled("Diagram", "Element", "Move"))
                            {
                                IDesktopTool tool = new MovingTool();
                                tool.Initialize(Owner, Viewer);
                                // MovingTool is given the original press point first and then the
                                // current position, so it sees the whole distance dragged so far.
                                tool = tool.OnMouseDown(points[0], button);
                                if (tool != null) return tool.OnMouseMove(mouse, button);
                            }
                            // Reached when moving is disabled or the moving tool declined the
                            // press.
                            return null;
                        }
                    }
                    // Extends the rubber band; Draw and BoundingRectangle read this point.
                    points[1] = mouse;
                }
            }
            return this;
        }

        [Description("Handles the mouse up event for the editor.")]
        public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button)
        {
            // A release with no press in progress, for example after Escape, is not handled.
            if (!WaitingForNextMouseEvent && !SelectingBoundsBox) return null;

            // Clears both flags first, so any later event is treated as idle until the next press.
            waitingForNextMouseEvent = false;
            selectingBoundsBox = false;

            if (Owner.FeatureEnabled("Diagram", "Element", "Select"))
            {
                // Called after the button is released, so UpdateSelection treats this as the end
                // of the click.
                UpdateSelection(mouse, button);
            }

            // The points differ only when a drag extended the rubber band; equal points mean a
            // click.
            if (points[0] != points[1])
            {
                // Orders the corners so (x1,y1) is the top-left and (x2,y2) the bottom-right. For
                // example, press (80,30) and release at (20,60) gives x1=20, y1=30, x2=80, y2=60.
                int x1 = points[0].X;
                if (x1 > points[1].X) x1 = points[1].X;

                int y1 = points[0].Y;
                if (y1 > points[1].Y) y1 = points[1].Y;

                int x2 = points[1].X;
                if (x2 < points[0].X) x2 = points[0].X;

                int y2 = points[1].Y;
                if (y2 < points[0].Y) y2 = points[0].Y;

                // Each corner is converted from pixels using the DPI of its own axis and the page
                // unit, and then mapped from control to page coordinates.
                Rectangle2D rect = Viewer.ControlToPage(
                    Rectangle2D.FromLTRB(
                    (IMeasurementUnit)UnitPixel.FromPixel(x1, Viewer.DpiX, Viewer.Page.PageUnitType),
                    (IMeasurementUnit)UnitPixel.FromPixel(y1, Viewer.DpiY, Viewer.Page.PageUnitType),
                    (IMeasurementUnit)UnitPixel.FromPixel(x2, Viewer.DpiX, Viewer.Page.PageUnitType),
                    (IMeasurementUnit)UnitPixel.FromPixel(y2, Viewer.DpiY, Viewer.Page.PageUnitType)));

                // The end event receives true only when SelectElementsByBounds threw, because
                // success is set just after that call.
                ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Selection change",
                    "Changes the selection of elements on the current page");
                bool success = false;
                try
                {
                    Viewer.Page.SelectElementsByBounds(rect);
                    success = true;
                }
                finally
                {
                    ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, !success);
                }
            }
            else if (button == MouseButtons.Right)
            {
                // On a right click, collects the other selected elements that can show a context
                // menu, and adds the clicked element last. If the clicked element is not selected,
                // it is the only entry.
                SimpleElementCollection col = new SimpleElementCollection();

                if ((ClickedElement != null) && ClickedElement.CanShowContextMenu())
                {
                    if (Owner.PageViewer.Page.SelectedElements.Contains(ClickedElement))
                    {
                        foreach (Element element in Owner.PageViewer.Page.SelectedElements)
                        {
                            if (element != clickedElement)
                            {
                                if (element.CanShowContextMenu()) col.Add(element);
                            }
                        }
                    }
                    col.Add(ClickedElement);
                }

                // When there is no element menu to show, or that feature is off, the selection is
                // cleared before the page menu is shown.
                if ((col.Count != 0) && Owner.FeatureEnabled("Diagram", "Element", "ContextMenu"))
                {
                    Owner.ShowElementContextMenu(mouse, col, ClickedElement, Owner.PageViewer.MouseOverElementPoint);
                }
                else if (Owner.FeatureEnabled("Diagram", "Page", "ContextMenu"))
                {
                    Owner.PageViewer.Page.SelectedElements.Clear();
                    Owner.ShowPageContextMenu(mouse);
                }
            }

            // Returns null in every case, so the gesture ends here.
            clickedElement = null;
            return null;
        }

        [Description("Handles the mouse wheel event for the editor.")]
        public override IDesktopTool OnMouseWheel(Point mouse, int delta)
        {
            if (!WaitingForNextMouseEvent && !SelectingBoundsBox) return null;
            return this;
        }

        /// <summary>
        /// Resets every piece of shared state; the cancel argument is not used.
        /// </summary>
        [Description("Revokes the tool from the page viewer prematurely.")]
        public override void Revoke(bool cancel)
        {
            waitingForNextMouseEvent = false;
            selectingBoundsBox = false;
            clickedElement = null;
            points[0] = Point.Empty;
            points[1] = Point.Empty;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Works out two sets from the clicked element, its container chain, the Shift key and
        /// whether a button is still held. change holds the elements to select and oldSelect the
        /// elements to deselect. It then applies at most one of four outcomes: clear all,
        /// Shift-deselect, Shift-select, or replace the selection. Each outcome is wrapped in its
        /// own atomic action.
        /// </summary>
        protected virtual void UpdateSelection(Point mouse, MouseButtons button)
        {
            // Lets check to see if any elements should be selected or deselected.
            bool modified = false;
            // Shift is read from the live keyboard state, not from the event arguments.
            bool shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            // A click on empty space clears the whole selection unless Shift is held, and only
            // raises an atomic action when something was selected.
            if (ClickedElement == null)
            {
                if (!shift)
                {
                    bool atomic = false;

                    if (Viewer.Page.SelectedElements.Count != 0)
                    {
                        if (!atomic)
                        {
                            ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Clear selection",
                                "Clear the selections on the current page");
                            atomic = true;
                        }
                        Viewer.Page.SelectedElements.Clear();
                    }

                    if (atomic)
                    {
                        ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                        modified = true;
                    }
                }
            }
            else
            {
                // Get the page location of the ClickedElement.
                Point2D clickedLocation = Viewer.ControlToPage(new Point2D(points[0], Viewer.DpiY, Viewer.DpiX,
                    Viewer.Page.PageUnitType));
                // Read from the live button state, so it is false when called from OnMouseMove
                // with the button held and true after release.
                bool mouseUp = (Control.MouseButtons == MouseButtons.None);
                bool rightButton = (button == MouseButtons.Right);

                // Construct the selection collections. There are added and removed sets.
                SimpleElementCollection change = new SimpleElementCollection();
                // Elements to deselect; change holds the elements to select.
                SimpleElementCollection oldSelect = new SimpleElementCollection();
                // When true, the click counts as already handled, which stops the clear-all and
                // replace outcomes from undoing the current selection.
                bool updated = false;
                // The clicked element sits inside another element, so repeated clicks move the
                // selection up or down the nesting.
                if (ClickedElement.Container is Element)
                {
                    Element element = ClickedElement.Container as Element;
                    // Clicking a child that is already selected and releasing the left button
                    // selects its container instead, unless a polyspline segment update already
                    // handled the click. While the button is held or on a right click, the current
                    // selection is kept.
                    if (ClickedElement.Selected)
                    {
                        // Clicked on the selected element.
                        if ((ClickedElement is ElementPolyspline) && (ClickedElement.Container != null))
                        {
                            updated = UpdateSelectionInPolyspline(ClickedElement as ElementPolyspline, clickedLocation, button);
                        }

                        if (mouseUp && !rightButton)
                        {
                            // User releases the mouse button.
                            if (!updated)
                            {
                                change.Add(element);
                                oldSelect.Add(ClickedElement);
                            }
                        }
                        else
                        {
                            updated = true;
                        }
                    }
                    else if (element.Selected)
                    {
                        // Clicked at the child of a selected element.
                        if (mouseUp && !rightButton)
                        {
                            // User releases the mouse button.
                            if ((ClickedElement is ElementPolyspline) && (ClickedElement.Container != null))
                            {
                                UpdateSelectionInPolyspline(ClickedElement as ElementPolyspline, clickedLocation, button);
                            }

                            change.Add(ClickedElement);
                            oldSelect.Add(element);
                        }
                        else
                        {
                            clickedElement = element;
                            updated = true;
                        }
                    }
                    else if ((element is ElementContainer) && (element as ElementContainer).HasSelectedElement())
                    {
                        // Found the element container already contains selected element(s).
                        if ((ClickedElement is ElementPolyspline) && (ClickedElement.Container != null))
                        {
                            UpdateSelectionInPolyspline(ClickedElement as ElementPolyspline, clickedLocation, button);
                        }
                        change.Add(ClickedElement);
                    }
                    else
                    {
                        // Find the ancestor whose parent is selected, contains selected element(s) or is the page.
                        while (element != null)
                        {
                            Element parent = element.Container as Element;
                            if (parent == null)
                            {
                                change.Add(element);
                                clickedElement = element;
                                break;
                            }
                            // A selected ancestor behaves like the selected-container case: a
                            // release drills down to element, and while the button is held the
                            // drag targets the parent.
                            if (parent.Selected)
                            {
                                if (mouseUp && !rightButton)
                                {
                                    // User releases the mouse button.
                                    change.Add(element);
                                    oldSelect.Add(parent);
                                    clickedElement = element;
                                }
                                else
                                {
                                    clickedElement = parent;
                                    updated = true;
                                }
                                break;
                            }
                            if ((parent is ElementContainer) && (parent as ElementContainer).HasSelectedElement())
                            {
                                // Found an element container that contains selected element(s).
                                change.Add(element);
                                clickedElement = element;
                                break;
                            }
                            element = parent;
                        }
                    }
                }
                else
                {
                    // Let see what is needed to be done to the free-floating elements.
                    updated = ClickedElement.Selected && (!mouseUp || rightButton);
                    // For a free element, updated is true when it is selected and the button is
                    // still held or this is a right click, so it stays selected for a drag or a
                    // menu.
                    if ((ClickedElement is ElementPolyspline) && (ClickedElement.Container != null))
                    {
                        updated |= UpdateSelectionInPolyspline(ClickedElement as ElementPolyspline, clickedLocation, button);
                    }
                    if (ClickedElement.Selected)
                    {
                        // A left release on a selected free element that is not otherwise handled
                        // marks it for deselection.
                        if (!updated) oldSelect.Add(ClickedElement);
                    }
                    else
                    {
                        change.Add(ClickedElement);
                    }
                }

                // Drops entries that have no container. Iterating backwards keeps RemoveAt from
                // skipping the next entry.
                for (int index = change.Count - 1; index >= 0; index--)
                {
                    if (change[index].Container == null) change.RemoveAt(index);
                }

                // Let us see what we have in the set objects.
                bool clearSet = (change.Count == 0) && !shift && mouseUp && !updated &&
                    (Viewer.Page.SelectedElements.Count > 0);

                // Clear-all runs only for a released, unhandled, non-Shift click that found
                // nothing to select while something is selected.
                if (clearSet)
                {
                    // Unselect all elements.
                    ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Clear selection",
                        "Clear the selections on the current page");
                    Viewer.Page.SelectedElements.Clear();
                    ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                    modified = true;
                }

                // Shift with nothing to add but something to deselect removes just those elements.
                bool removeSet = (change.Count == 0) && shift && (Viewer.Page.SelectedElements.Count > 0) &&
                    (oldSelect.Count > 0) && !clearSet;

                if (removeSet)
                {
                    // When several elements are deselected, collection-changed events are delayed
                    // until the loop ends, and the finally block restores them even if an element
                    // throws.
                    if (oldSelect.Count > 1)
                    {
                        ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Deselect elements",
                            "Deselect set of elements on the current page");
                        Viewer.Page.SelectedElements.DelayCollectionChangedEvent(true, true);
                        try
                        {
                            foreach (Element element in oldSelect)
                            {
                                element.Selected = false;
                            }
                        }
                        finally
                        {
                            Viewer.Page.SelectedElements.DelayCollectionChangedEvent(false, true);
                            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                        }
                    }
                    else
                    {
                        ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Deselect element",
                            "Deselect element on the current page");
                        oldSelect[0].Selected = false;
                        ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                    }
                    modified = true;
                }

                // Shift with something to add and nothing to deselect adds to the current
                // selection.
                bool selectSet = (change.Count > 0) && (oldSelect.Count == 0) && shift && !clearSet && !removeSet;

                if (selectSet)
                {
                    if (change.Count > 1)
                    {
                        ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Select elements",
                            "Select set of elements on the current page");
                        Viewer.Page.SelectedElements.DelayCollectionChangedEvent(true, true);
                        try
                        {
                            foreach (Element element in change)
                            {
                                if (element.CanSelect()) element.Selected = true;
                            }
                        }
                        finally
                        {
                            Viewer.Page.SelectedElements.DelayCollectionChangedEvent(false, true);
                            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                        }
                        modified = true;
                    }
                    else if (change[0].CanSelect())
                    {
                        ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Select element",
                            "Select element on the current page");
                        change[0].Selected = true;
                        ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                        modified = true;
                    }
                }

                // Applies when none of the three outcomes above ran. For example, a click on an
                // unselected free element without Shift gives change=[E], so the selection is
                // cleared and E is selected.
                if ((change.Count > 0) || (oldSelect.Count > 0))
                {
                    if (!clearSet && !removeSet && !selectSet)
                    {
                        ActionUtility.RaiseStartAtomicActionEvent(Owner.InstanceId, "Change selection",
                            "Change the set of selected elements on the current page");
                        Viewer.Page.SelectedElements.DelayCollectionChangedEvent(true, true);
                        try
                        {
                            // With Shift, only the marked elements are deselected; without Shift,
                            // the whole selection is replaced.
                            if (shift)
                            {
                                foreach (Element element in oldSelect)
                                {
                                    element.Selected = false;
                                }
                            }
                            else
                            {
                                Viewer.Page.SelectedElements.Clear();
                            }
                            foreach (Element element in change)
                            {
                                if (element.CanSelect()) element.Selected = true;
                            }
                        }
                        finally
                        {
                            Viewer.Page.SelectedElements.DelayCollectionChangedEvent(false, true);
                            ActionUtility.RaiseEndAtomicActionEvent(Owner.InstanceId, false);
                        }
                        modified = true;
                    }
                }
            }

            // Refreshes the viewer only after a real change, and skips it while the page is in a
            // bulk update.
            if (modified && ((Viewer.Page == null) || !Viewer.Page.BulkUpdate))
            {
                Viewer.Update();
            }
        }

        /// <summary>
        /// Hit-tests the segments at the page location, stores the resulting index when it differs
        /// from the current one, and reports whether the click counts as handled. It does so when
        /// the polyspline is selected and the button is held or right, or when a selected
        /// polyspline gets a new index other than -1.
        /// </summary>
        protected virtual bool UpdateSelectionInPolyspline(ElementPolyspline polyspline, Point2D mouseLocation,
            MouseButtons button)
        {
            bool mouseUp = (Control.MouseButtons == MouseButtons.None);
            bool rightButton = (button == MouseButtons.Right);
            bool updated = polyspline.Selected && (!mouseUp || rightButton);

            if (polyspline.CanSelectSegment())
            {
                int index = polyspline.HitTestPolysplineElement(mouseLocation, polyspline.GetDefaultHitTestPadSize());
                if (index != polyspline.SelectedSegmentIndex)
                {
                    polyspline.SelectedSegmentIndex = index;
                    updated |= (index != -1) && polyspline.Selected;
                }
            }
            return updated;
        }

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// The normalized rubber band, grown by one pixel in each direction when not empty, because
        /// a one-pixel pen draws its right and bottom edge one pixel outside the width and height.
        /// For example, (10,10) to (40,30) gives 30 by 20 and returns 31 by 21.
        /// </summary>
        [Description("The bounding Rectangle for the tool's interactive drawing region.")]
        public override Rectangle BoundingRectangle
        {
            get
            {
                Rectangle others = DesktopToolHelper.NormalizeRectangle(new Rectangle(points[0].X, points[0].Y,
                    points[1].X - points[0].X, points[1].Y - points[0].Y));
                if (!others.Size.IsEmpty)
                {
                    others.Width += 1;
                    others.Height += 1;
                }
                return others;
            }
        }

        /// <summary>
        /// Over a handle, the cursor depends on whether a button is currently held; over an
        /// element, the owner picks the cursor; elsewhere the base cursor is used.
        /// </summary>
        [Description("The current cursor shape for the tool.")]
        [Browsable(false)]
        public override Cursor CurrentCursor
        {
            get
            {
                if ((Viewer != null) && (Viewer.MouseOverElementPoint != null))
                {
                    return (Control.MouseButtons == MouseButtons.None) ?
                        Viewer.MouseOverElementPoint.HoveredCursor : Viewer.MouseOverElementPoint.DraggedCursor;
                }
                else if ((Viewer != null) && (Viewer.MouseOverElement != null))
                {
                    return Owner.GetElementCursor(Viewer.MouseOverElement);
                }
                return base.CurrentCursor;
            }
        }

        /// <summary>
        /// Requests element, element point, mouse wheel and page notifications from the viewer.
        /// </summary>
        [Description("The notification flags for the tool.")]
        public override DesktopNotificationFlags NotificationFlags
        {
            get
            {
                return DesktopNotificationFlags.NotifyElement | DesktopNotificationFlags.NotifyElementPoint |
                    DesktopNotificationFlags.NotifyMouseWheel | DesktopNotificationFlags.NotifyPage;
            }
        }

        /// <summary>
        /// May differ from the element under the press after UpdateSelection moves it to an
        /// ancestor or container.
        /// </summary>
        protected Element ClickedElement
        {
            get { return clickedElement; }
        }

        /// <summary>
        /// Returns the array itself, so writes by a derived class change what Draw and
        /// BoundingRectangle use.
        /// </summary>
        protected Point[] Points
        {
            get { return points; }
        }

        protected bool SelectingBoundsBox
        {
            get { return selectingBoundsBox; }
        }

        /// <summary>
        /// The tool uses no virtual points.
        /// </summary>
        [Description("The virtual point flags for the tool.")]
        public override DesktopVirtualPointFlags VirtualPointFlags
        {
            get { return DesktopVirtualPointFlags.NoVirtualPoints; }
        }

        protected bool WaitingForNextMouseEvent
        {
            get { return waitingForNextMouseEvent; }
        }

        #endregion
    }
}
