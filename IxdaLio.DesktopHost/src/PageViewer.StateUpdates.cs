namespace IxdaLio.DesktopHost {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using IxdaLio.DrariRix;
	using IxdaLio.DesktopHost.Tools;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using Geometry2D = IxdaLio.DrariRix.Geometry2D;

	/// <summary>
	/// A control that renders a <see cref="Page">Page</see> instance on the Desktop system.
	/// </summary>
	public partial class PageViewer: System.Windows.Forms.UserControl {
		/// <summary>
		/// The <see cref="DesktopHost"/> owner for this page viewer
		/// </summary>
		[Description("The DesktopHost owner for this page viewer")]
		public DesktopHost Owner {
			get {
				return owner;
			}
			set {
				// Events are unhooked from the previous owner before the field changes, so
				// handlers never stay attached to an owner this viewer no longer uses.
				if (value != Owner) {
					// Unhooking uses the Owner property, so it must run while the old owner is
					// still stored.
					UnhookOwnerEvents();
					owner = value;
					HookOwnerEvents();
					RaisePropertyChangedEvent("Owner");
				}
			}
		}

		internal bool AdjustingZoomLevel {
			get {
				return adjustingZoomLevel;
			}
		}

		public VirtualGluePoint EndVirtualGluePoint {
			get {
				return endVirtualGluePoint;
			}
			set {
				if (endVirtualGluePoint != value) {
					VirtualGluePoint oldPlugPoint = endVirtualGluePoint;
					endVirtualGluePoint = value;
					if (oldPlugPoint != null) {
						RedrawGlueHintArea(oldPlugPoint, false);
					}
					if (endVirtualGluePoint != null) {
						RedrawGlueHintArea(endVirtualGluePoint, false);
					}
				}
			}
		}

		public PlugPoint EndVirtualMergePoint {
			get {
				return endVirtualMergePoint;
			}
			set {
				if (endVirtualMergePoint != value) {
					PlugPoint oldPlugPoint = endVirtualMergePoint;
					endVirtualMergePoint = value;
					
					if (oldPlugPoint != null) {
						RedrawMergeHintArea(oldPlugPoint, false);
					}
					if (endVirtualMergePoint != null) {
						RedrawMergeHintArea(endVirtualMergePoint, false);
					}
				}
			}
		}

		/// <summary>
		/// Sets the specified tool as the current tool.
		/// </summary>
		/// <param name="tool">The tool to set</param>
		internal void SetCurrentTool(IDesktopTool tool) {
			currentTool = tool;
		}

		/// <summary>
		/// When dragging and dropping, sets the current element under the cursor (can be null).
		/// </summary>
		/// <param name="element">The element that is under the cursor</param>
		/// <param name="dragEventArgs">the mouse event args to use if the dragOverElement is changed</param>
		protected void SetDragOverElement(Element element, DiagramDragEventArgs dragEventArgs) {
			if (dragOverElement != element) {
				if (dragOverElement != null) {
					dragOverElement.RaiseDragLeaveEvent(dragEventArgs);
				}
				dragOverElement = element;
				if (dragOverElement != null) {
					dragOverElement.RaiseDragEnterEvent(dragEventArgs);
				}
			}
		}

		/// <summary>
		/// Sets the current element under the cursor (can be <c>null</c>).
		/// </summary>
		/// <param name="element">The element that is under the cursor</param>
		/// <param name="mouseEventArgs">the mouse event args to use if the mouseOverElement is changed</param>
		protected void SetMouseOverElement(Element element, DiagramMouseEventArgs mouseEventArgs) {
			if (mouseOverElement != element) {
				bool notifyMouseEvents;

				// With no tool running, the owner's selected tool info decides whether elements
				// get mouse events; a running tool overrides it.
				if (currentTool == null) {
					notifyMouseEvents = Owner.CurrentToolInfo.NotifyElementMouseEvents;
				}
				else {
					notifyMouseEvents = currentTool.NotifyElementMouseEvents;
				}

				// Leave is raised on the old element and then on every element container above it,
				// innermost first, and enter works the same way from the new element upward.
				// Shared ancestors therefore get a leave followed by an enter.
				if (mouseOverElement != null) {
					if (notifyMouseEvents) {
						Element leaveElement = mouseOverElement;

						while (leaveElement != null) {
							leaveElement.RaiseMouseLeaveEvent(mouseEventArgs);

							leaveElement = leaveElement.Container as Element;
						}
					}
				}
				// The field changes even when notifications are off, so MouseOverElement stays
				// accurate for later hit tests.
				mouseOverElement = element;
				if (mouseOverElement != null) {
					if (notifyMouseEvents) {
						Element enterElement = mouseOverElement;

						while (enterElement != null) {
							enterElement.RaiseMouseEnterEvent(mouseEventArgs);

							enterElement = enterElement.Container as Element;
						}
					}
				}
				
				// Runs only when the element actually changes, so the tooltip is not reset on
				// every mouse move.
				UpdateToolTip();
			}
		}
		/// <summary>
		/// Sets the <see cref="MouseOverElementPoint">MouseOverElementPoint</see> to contain the specified element point if the owner tool or the current tool allows
		/// for notifying mouse event on element points, notifies the element points about various events.
		/// </summary>
		/// <param name="elementPoint">The element point to set the <see cref="MouseOverElementPoint">MouseOverElementPoint</see> to</param>
		/// <param name="mouseEventArgs">The mouse event arguments containing page view and control level information</param>
		protected void SetMouseOverElementPoint(ElementPoint elementPoint, DiagramMouseEventArgs mouseEventArgs) {
			if (mouseOverElementPoint != elementPoint) {
				bool notifyMouseEvents;

				if (currentTool == null) {
					notifyMouseEvents = Owner.CurrentToolInfo.NotifyElementPointMouseEvents;
				}
				else {
					notifyMouseEvents = currentTool.NotifyElementPointMouseEvents;
				}

				if (mouseOverElementPoint != null) {
					if (notifyMouseEvents) {
						mouseOverElementPoint.RaiseMouseLeaveEvent(mouseEventArgs);
					}
				}
				mouseOverElementPoint = elementPoint;
				if (mouseOverElementPoint != null) {
					if (notifyMouseEvents) {
						mouseOverElementPoint.RaiseMouseEnterEvent(mouseEventArgs);
					}
				}

				UpdateToolTip();
			}
		}

		public override ContextMenu ContextMenu {
			get {
				return controlContextMenu;
			}
			set {
				controlContextMenu = value;
			}
		}

		/// <summary>
		/// Sets the control style to suit this control.
		/// </summary>
		protected virtual void SetupControlStyle() {
			SetStyle(ControlStyles.Selectable, true);
			
			TabStop = true;

			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			UpdateStyles();
		}

		/// <summary>
		/// Unhooks events of the DesktopHost owner.
		/// </summary>
		public void UnhookOwnerEvents() {
			if (Owner != null) {
				Owner.PropertyChanged -= new PropertyChangedEventHandler(OnOwnerPropertyChanged);
			}
		}

		/// <summary>
		/// Unhooks events of the page model
		/// </summary>
		public void UnhookPageEvents() {
			if (Page != null) {
				((BaseObject)Page).PropertyChanged -= new PropertyChangedEventHandler(OnPagePropertyChanged);
				((BaseObjectCollection)Page.Elements).CollectionChanging -= new CollectionChangeEventHandler(OnPageElementsCollectionChanging);
				((BaseObjectCollection)Page.Elements).CollectionChanged -= new CollectionChangeEventHandler(OnPageElementsCollectionChanged);
				((BaseObjectCollection)Page.Layers).CollectionChanged -= new CollectionChangeEventHandler(OnPageLayersCollectionChanged);
				Page.PageView.PropertyChanging -= new PropertyChangedEventHandler(OnPageViewPropertyChanging);
				Page.PageView.PropertyChanged -= new PropertyChangedEventHandler(OnPageViewPropertyChanged);
			}
		}

		/// <summary>
		/// Updates the mouse over of the page - if the tool or the page allows for notification of
		/// elements and element points, gets the topmost element and it's closest element point under the mouse cursor and
		/// calls <see cref="SetMouseOverElement"/> and <see cref="SetMouseOverElementPoint"/>.
		/// </summary>
		protected void UpdateMouseOverObjects(DiagramMouseEventArgs mouseEventArgs) {
			// Hit testing runs only when the active tool or the owner's tool info asks for page
			// mouse events; otherwise both mouse-over fields keep their last values.
			if ((currentTool == null && Owner.CurrentToolInfo.NotifyPageMouseEvents) ||
				(currentTool != null && currentTool.NotifyPageMouseEvents)) {
				Element mouseOverElement;
				ElementPoint mouseOverElementPoint;

				GetMouseTargetObjects(out mouseOverElement, out mouseOverElementPoint, typeof(ElementPoint), true);

				if (mouseOverElement != null) {
					// Locked containers capture the hover, so the outermost element in an unbroken
					// chain of locked containers is reported. For example, an element inside a
					// locked group inside an unlocked group resolves to the locked group.
					while (mouseOverElement.Container is ElementContainer && (mouseOverElement.Container as ElementContainer).Locked) {
						mouseOverElement = mouseOverElement.Container as Element;
					}
				}

				SetMouseOverElement(mouseOverElement, mouseEventArgs);
				SetMouseOverElementPoint(mouseOverElementPoint, mouseEventArgs);
			}
		}
		/// <summary>
		/// Updates the page's view render size, based on certain parameters and calls
		/// <see cref="CalculatePageRenderSize">CalculatePageRenderSize</see> to determine the render size.
		/// </summary>
		protected virtual void UpdatePageRenderSize() {
			if (Page != null) {
				Geometry2D.Size2D size = CalculatePageRenderSize();
				
				// An empty width or height means there is no usable size yet, so the page view
				// keeps its previous render size.
				if (!size.Width.IsEmpty && !size.Height.IsEmpty) {
					PageZoomOption zoomOption = Page.PageView.ZoomOption;
					// Zoom is written back only when no zoom adjustment is in progress, a zoom
					// option is active and the current level is at least 0.1, so a collapsed zoom
					// level is never stored from a tiny render size.
					bool updateZoomProperty = !adjustingZoomLevel && zoomOption != PageZoomOption.Constant && Page.PageView.ZoomLevel.Value >= 0.1;
					
					try {
						// The plain render size is always set first; the zoom-option overload then
						// runs on top of it, so swapping the two calls changes which size wins.
						Page.PageView.SetRenderSize(size, updateZoomProperty);
						if (zoomOption != PageZoomOption.Constant) {
							Page.PageView.SetRenderSize(size, zoomOption);
							// While the zoom level is being adjusted, the level produced by the
							// zoom option is cached so AdjustedZoomLevel returns it without
							// recalculating.
							if (adjustingZoomLevel) {
								adjustedZoomLevel = Page.PageView.ZoomLevel;
							}
						}
					}
					catch (OverflowException) {
						// not much can be done about it
					}
				}
			}
		}

		public void UpdateSuspectGluePoints(ElementPoint elementPoint, Geometry2D.Size2D interactiveOffset) {
			ClearSuspectGluePoints();

			// Only the dragged point's own owner is excluded, so the point cannot glue to its own
			// shape.
			GenerateSuspectGluePoint(elementPoint, interactiveOffset, new SimpleElementCollection(elementPoint.Owner));
		}
		public void UpdateSuspectGluePoints(SimpleElementCollection elements, Geometry2D.Size2D interactiveOffset) {
			if (elements == null)
				throw new ArgumentNullException("elements");

			ClearSuspectGluePoints();

			foreach (Element e in elements) {
				GenerateSuspectGluePoints(e, interactiveOffset, elements);
			}
		}

		/// <summary>
		/// Updates the tooltip text if needed.
		/// </summary>
		protected void UpdateToolTip() {
			if (currentTool == null) {
				string desiredTooltip = GetTooltipText();
				if (Tooltip.GetToolTip(this) != desiredTooltip)
					Tooltip.SetToolTip(this, desiredTooltip);
			}
		}

		protected void UpdateVirtualGluePoints() {
			// With no tool running, the start point is previewed; with a tool that moves the end
			// point on mouse move, the end point is previewed. Any other tool touches neither.
			bool creatingMiddle = currentTool == null;
			bool creatingEnd = currentTool != null && currentTool.ChangingEndPointOnMouseMove;
			Element element = null;

			if (Owner.CurrentToolInfo.UsesVirtualGluePoints) {
				ElementPoint targetElementPoint;
				bool useConnectionPoint = false;

				// When page mouse events are tracked, the cached mouse-over results are reused;
				// otherwise a fresh hit test looks only for connection points.
				if ((currentTool == null && Owner.CurrentToolInfo.NotifyPageMouseEvents) ||
					(currentTool!= null && currentTool.NotifyPageMouseEvents)) {
					targetElementPoint = this.MouseOverElementPoint;
					element = MouseOverElement;
				}
				else {
					GetMouseTargetObjects(out element, out targetElementPoint, typeof(ConnectionPoint), false);
				}

				if (targetElementPoint is ConnectionPoint) {
					useConnectionPoint = true;
				}
				else {
					// The snapping distance is set in pixels and converted to page units, so the
					// reach stays the same on screen at any zoom.
					MeasurementUnit testDistance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.ConnectionPoint], MeasurementUnitType.Pixel);
					testDistance = ControlToPage(testDistance);
					SimpleElementCollection ignoreElements = new SimpleElementCollection();

					// Elements stacked above the hovered element in its container are ignored, so
					// a connection point hidden under a covering element is not picked. This
					// relies on the element's Container never being null.
					if (element != null) {
						IElementContainer container = element.Container;
						int elementPosition = container.Elements.IndexOf(element);

						for (int elementIndex = elementPosition + 1; elementIndex < container.Elements.Count; elementIndex++) {
							ignoreElements.Add(container.Elements[elementIndex]);
						}
					}

					Geometry2D.Point2D targetPoint = GetMousePagePosition();
					targetElementPoint = GetClosestElementPoint(typeof(ConnectionPoint), targetPoint, testDistance, false, false, ignoreElements);
					if (targetElementPoint is ConnectionPoint) {
						useConnectionPoint = true;
					}
					else if (element != null && element.CanGlueDynamically()) {
						SnappingOptions snappedHorizontal;
						SnappingOptions snappedVertical;

						targetPoint = AdjustPointForSnapping(targetPoint, null, element, SnappingOptions.ElementGeometry, out snappedHorizontal, out snappedVertical);

						// A dynamic glue point is created only when both axes snapped to the shape
						// boundary; a snap on a single axis is treated as no target.
						if (snappedHorizontal == SnappingOptions.ElementGeometry && snappedVertical == SnappingOptions.ElementGeometry) {
							if (creatingMiddle) {
								StartVirtualGluePoint = new VirtualGluePoint(PlugPointType.Start, element, targetPoint);
							}
							else if (creatingEnd) {
								EndVirtualGluePoint = new VirtualGluePoint(PlugPointType.End, element, targetPoint);
							}
							
							// Each successful branch returns, so the null reset at the end runs
							// only when no glue target was found.
							return;
						}
					}
				}

				if (useConnectionPoint) {
					if (creatingMiddle) {
						StartVirtualGluePoint = new VirtualGluePoint(PlugPointType.Start, targetElementPoint);
					}
					else if (creatingEnd) {
						EndVirtualGluePoint = new VirtualGluePoint(PlugPointType.End, targetElementPoint);
					}
					
					return;
				}
			}

			if (Owner.CurrentToolInfo.UsesVirtualGlueElements) {
				if (element == null) {
					if ((currentTool == null && Owner.CurrentToolInfo.NotifyPageMouseEvents) ||
						(currentTool!= null && currentTool.NotifyPageMouseEvents)) {
						element = MouseOverElement;
					}
					else {
						element = GetMouseTargetElement();
					}
				}

				// The search walks up the containers, so a shape with no usable connection points
				// can still glue through its enclosing element.
				while (element != null) {
					foreach (ConnectionPoint connectionPoint in element.ConnectionPoints) {
						if (CanGlueToVirtualGluePoint(connectionPoint, creatingMiddle)) {
							if (creatingMiddle) {
								StartVirtualGluePoint = new VirtualGluePoint(PlugPointType.Start, element);
							}
							else if (creatingEnd) {
								EndVirtualGluePoint = new VirtualGluePoint(PlugPointType.End, element);
							}

							return;
						}
					}

					element = element.Container as Element;
				}
			}

			// Clearing only the side being previewed leaves the other side's hint untouched.
			if (creatingMiddle) {
				StartVirtualGluePoint = null;
			}
			else if (creatingEnd) {
				EndVirtualGluePoint = null;
			}
		}

		protected void UpdateVirtualMergePoints() {
			bool creatingMiddle = currentTool == null;
			bool creatingEnd = currentTool != null && currentTool.ChangingEndPointOnMouseMove;

			if (Owner.CurrentToolInfo.UsesVirtualMergePoints) {
				// Merge hints are searched only when no glue hint exists for the same side, so
				// glue takes priority over merge.
				if ((creatingMiddle && StartVirtualGluePoint == null) ||
					(creatingEnd && EndVirtualGluePoint == null)) {

					Element element;
					ElementPoint elementPoint;
					Geometry2D.Point2D targetPoint = GetMousePagePosition();

					if ((currentTool == null && Owner.CurrentToolInfo.NotifyPageMouseEvents) ||
						(currentTool != null && currentTool.NotifyPageMouseEvents)) {
						elementPoint = MouseOverElementPoint;
						element = MouseOverElement;
					}
					else {
						GetMouseTargetObjects(out element, out elementPoint, typeof(PlugPoint), false);
					}

					// A hovered point that is not a plug point is discarded, so the nearest-point
					// search below runs instead.
					if (!(elementPoint is PlugPoint)) {
						elementPoint = null;
					}

					if (elementPoint == null) {
						MeasurementUnit testDistance = UnitPixel.FromPixel(Page.SnappingStrength[SnappingOptions.PlugPoint], MeasurementUnitType.Pixel);

						testDistance = ControlToPage(testDistance);
						SimpleElementCollection ignoreElements = new SimpleElementCollection();

						if (element != null) {
							IElementContainer container = element.Container;
							int elementPosition = container.Elements.IndexOf(element);

							for (int elementIndex = elementPosition + 1; elementIndex < container.Elements.Count; elementIndex++) {
								ignoreElements.Add(container.Elements[elementIndex]);
							}
						}

						elementPoint = GetClosestElementPoint(typeof(PlugPoint), targetPoint, testDistance, false, false, ignoreElements);
					}

					// The point is used only if its owner allows merging; otherwise the hint for
					// the matching side is cleared below.
					if (elementPoint != null && elementPoint.Owner.CanMerge()) {
						if (creatingMiddle) {
							StartVirtualMergePoint = elementPoint as PlugPoint;
						}
						else if (creatingEnd) {
							EndVirtualMergePoint = elementPoint as PlugPoint;
						}
						return;
					}
				}
			}

			if (creatingMiddle) {
				StartVirtualMergePoint = null;
			}
			else if (creatingEnd) {
				EndVirtualMergePoint = null;
			}
		}

		protected void UpdateVirtualMousePosition() {
			if (UsingVirtualMousePosition()) {
				// The tool mode picks the adjustment: start point when idle, end point while the
				// end moves, middle point otherwise.
				Point mousePosition = PointToClient(Control.MousePosition);

				if (currentTool == null) {
					mousePosition = AdjustStartPoint(mousePosition);
				}
				else if (currentTool.ChangingEndPointOnMouseMove) {
					mousePosition = AdjustEndPoint(mousePosition);
				}
				else {
					mousePosition = AdjustMiddlePoint(mousePosition);
				}

				VirtualMousePosition = mousePosition;
			}
			else {
				ResetVirtualMousePosition();
			}
		}

		protected void UpdateVirtualMouseRulerHints() {
			if (Page != null) {
				Geometry2D.Point2D oldPoint = new Geometry2D.Point2D(horzVirtualMouseRulerHint.Location, vertVirtualMouseRulerHint.Location);

				// The sentinel int.MinValue, int.MinValue means there is no virtual position; in
				// that case only the old marker area is invalidated.
				if (VirtualMousePosition != new Point(int.MinValue, int.MinValue)) {
					Geometry2D.Point2D newPoint = ControlToPage(new Geometry2D.Point2D(VirtualMousePosition, DpiX, DpiY, Page.PageUnitType));

					horzVirtualMouseRulerHint.Location = newPoint.X;
					vertVirtualMouseRulerHint.Location = newPoint.Y;

					if (!Page.HorizontalRuler.RulerHints.Contains(horzVirtualMouseRulerHint)) {
						Page.HorizontalRuler.RulerHints.Add(horzVirtualMouseRulerHint);
					}
					if (!Page.VerticalRuler.RulerHints.Contains(vertVirtualMouseRulerHint)) {
						Page.VerticalRuler.RulerHints.Add(vertVirtualMouseRulerHint);
					}
				
					// Both the old and new marker areas are redrawn, so the previous marker is
					// erased.
					RedrawRulerHintArea(oldPoint, false);
					RedrawRulerHintArea(newPoint, false);
				}
				else {
					RedrawRulerHintArea(oldPoint, false);
				}
			}
		}

		protected internal void RedrawRulerHintArea(Geometry2D.Point2D point, bool redrawImmediately) {
			Rectangle2D viewRectangle = Page.PageView.ViewRectangle;

			// Hints outside the visible rectangle are skipped, so nothing is queued for off-screen
			// ruler positions.
			if (viewRectangle.Contains(point)) {
				Geometry2D.Point2D origin = Page.PageView.ViewRectangle.Location;
				bool moved = false;

				if (Owner.ShowRulers && Page.HorizontalRuler.RenderVisibility[((IDiagramHost)Owner).PrimaryRenderDeviceName]) {
					moved = true;

					Geometry2D.Size2D hintSize = new Geometry2D.Size2D(Page.HorizontalRuler.RulerHintOutlineProperties.Weight.Weight, Page.HorizontalRuler.Height);
					// Ruler sizes are given in zoomed units; dividing out the zoom lets
					// PageToControl scale them back to the ruler's fixed on-screen size.
					hintSize = AdjustedZoomLevel.ZoomedToOriginal(hintSize);
					Geometry2D.Point2D hintCenter = new Geometry2D.Point2D(point.X, origin.Y + hintSize.Height / 2);
					Rectangle2D physicalHint = Rectangle2D.FromCenter(hintCenter, hintSize);
					Rectangle2D controlPageHint = PageToControl(physicalHint);
					Rectangle hintArea = Rectangle.Round(controlPageHint.ToRectangleF(DpiX, DpiY));

					// Growing the area by one pixel covers the rounding loss from Rectangle.Round,
					// so anti-aliased edges are not left behind.
					hintArea.Inflate(1, 1);
					// These areas are only queued here; Update repaints only whatever has already
					// been invalidated.
					rulerHintInvalidatedAreas.Add(hintArea);
				}
				if (Owner.ShowRulers && Page.VerticalRuler.RenderVisibility[((IDiagramHost)Owner).PrimaryRenderDeviceName]) {
					moved = true;

					Geometry2D.Size2D hintSize = new Geometry2D.Size2D(Page.VerticalRuler.Height, Page.VerticalRuler.RulerHintOutlineProperties.Weight.Weight);
					hintSize = AdjustedZoomLevel.ZoomedToOriginal(hintSize);         
					Geometry2D.Point2D hintCenter = new Geometry2D.Point2D((origin.X + hintSize.Width / 2), point.Y);
					Rectangle2D physicalHint = Rectangle2D.FromCenter(hintCenter, hintSize);
					Rectangle2D controlPageHint =  PageToControl(physicalHint);
					Rectangle hintArea = Rectangle.Round(controlPageHint.ToRectangleF(DpiX, DpiY));

					hintArea.Inflate(1, 1);
					rulerHintInvalidatedAreas.Add(hintArea);
				}

				if (moved) {
					if (redrawImmediately) {
						Update();
					}
				}
			}
		}

		protected void RedrawVirtualMousePositionHintArea(Point point, bool redrawImmediately) {
			SizeF virtualMousePositionSize = HintAreaSize.ToSizeF(DpiX, DpiY);

			MeasurementUnit defaultLineWidth = LineWeight.Normal.Weight;
			// The line width is added so the outline stroke of the marker falls inside the
			// repainted area.
			float sizeFromLine = (float)UnitPixel.ToPixel(defaultLineWidth, DpiX);
			SizeF fromLine = new SizeF(sizeFromLine, (float)UnitPixel.ToPixel(LineWeight.Normal.Weight, DpiY));
			virtualMousePositionSize.Width += fromLine.Width;
			virtualMousePositionSize.Height += fromLine.Height;

			PointF location = new PointF(point.X - virtualMousePositionSize.Width / 2, point.Y - virtualMousePositionSize.Height / 2);
			Rectangle virtualMousePositionRectangle = Rectangle.Round(new RectangleF(location, virtualMousePositionSize));

			virtualMousePositionRectangle.Inflate(1, 1);
			Invalidate(virtualMousePositionRectangle);
			if (redrawImmediately) {
				Update();
			}
		}

		/// <summary>
		/// Revokes the current tool, always call this instead of just setting the <see cref="IDesktopTool.Cancel"/> flag to <c>true</c>.
		/// The tool redraws itself.
		/// </summary>
		/// <param name="cancel">Whether to cancel the tool operation.</param>
		public void RevokeCurrentTool(bool cancel) {
			if (currentTool != null) {
				ClearSuspectGluePoints();

				// The bounds from before revoking are kept, because the tool's area may shrink or
				// vanish once it is revoked.
				Rectangle oldBB = currentTool.BoundingRectangle;

				currentTool.Revoke(cancel);

				// Revoke can clear currentTool by reentering this viewer, so it is checked again
				// before reading the new bounds.
				if (currentTool != null) {
					Rectangle newBB = currentTool.BoundingRectangle;

					// An empty old area is replaced rather than unioned, so the union cannot grow
					// to take in the origin.
					if (!oldBB.Size.IsEmpty) {
						oldBB = Rectangle.Union(oldBB, newBB);
					}
					else {
						oldBB = newBB;
					}

					// This viewer drops the tool after the union has been taken, so the union must
					// happen first.
					currentTool = null;
				}

				if (!oldBB.Size.IsEmpty) {
					Invalidate(oldBB);
					if (Page == null || !Page.BulkUpdate)
						this.Update(); // bulk update means that they'll call the update method some time later
				}
			}
		}

		public void RemoveSuspectGluePoint(ElementPoint plugPoint, Element element) {
			SuspectGluePoint suspectGluePoint = GetSuspectGluePoint(plugPoint, element);

			if (suspectGluePoint != null) {
				suspectGluePoints.Remove(suspectGluePoint);
				RedrawGlueHintArea(suspectGluePoint, false);
			}
		}
		public void RemoveSuspectGluePoint(ElementPoint plugPoint, ElementPoint connectionPoint) {
			SuspectGluePoint suspectGluePoint = GetSuspectGluePoint(plugPoint, connectionPoint);

			if (suspectGluePoint != null) {
				suspectGluePoints.Remove(suspectGluePoint);
				RedrawGlueHintArea(suspectGluePoint, false);
			}
		}

		public void ResetVirtualMousePosition() {
			ResetVirtualMouseRulerHints();
			// Ruler markers are removed before the sentinel is stored, so the rulers never keep a
			// marker for a position that no longer exists.
			VirtualMousePosition = new Point(int.MinValue, int.MinValue);
		}

		protected void ResetVirtualMouseRulerHints() {
			if (Page != null) {
				if (Page.HorizontalRuler.RulerHints.Contains(horzVirtualMouseRulerHint))
					Page.HorizontalRuler.RulerHints.Remove(horzVirtualMouseRulerHint);
				if (Page.VerticalRuler.RulerHints.Contains(vertVirtualMouseRulerHint))
					Page.VerticalRuler.RulerHints.Remove(vertVirtualMouseRulerHint);
			}
		}

		/// <summary>
		/// Converts a <see cref="Geometry2D.Point2D"/> object representing world position to a <see cref="Geometry2D.Point2D"/> object representing  
		/// relative to the upper left corner of the <see cref="Page">Page</see> object represented by this control.
		/// </summary>
		/// <param name="world">The <see cref="Geometry2D.Point2D"/> object representing the point in world coordinates</param>
		/// <returns>A new instance of the <see cref="Geometry2D.Point2D"/> object representing the point in  
		/// physical page coordinates relative to the upper left corner of the page.</returns>
		public Geometry2D.Point2D WorldToControl(Geometry2D.Point2D world) {
			if (Page == null)
				return world;
			return PageToControl(Page.WorldToPage(world));
		}
		/// <summary>
		/// Converts a <see cref="Geometry2D.Rectangle2D"/> object representing world position to a <see cref="Geometry2D.Rectangle2D"/> object representing 
		/// relative to the upper left corner of the <see cref="Page">Page</see> object represented by this control.
		/// </summary>
		/// <param name="world">The <see cref="Geometry2D.Rectangle2D"/> object representing the rectangle in world coordinates</param>
		/// <returns>The <see cref="Geometry2D.Rectangle2D"/> object representing the point in  
		/// physical page coordinates relative to the upper left corner of the page.</returns>
		public Geometry2D.Rectangle2D WorldToControl(Geometry2D.Rectangle2D world) {
			return new Geometry2D.Rectangle2D(WorldToControl(world.Location), WorldToControl(world.Size));
		}
		/// <summary>
		/// Converts a <see cref="Geometry2D.Size2D"/> object representing world position to a <see cref="Geometry2D.Size2D"/> object representing 
		/// relative to the upper left corner of the <see cref="Page">Page</see> object represented by this control.
		/// </summary>
		/// <param name="world">The <see cref="Geometry2D.Size2D"/> object representing the size in world coordinates</param>
		/// <returns>A new instance of the <see cref="Geometry2D.Size2D"/> object representing the point in  
		/// physical page coordinates relative to the upper left corner of the page.</returns>
		public Geometry2D.Size2D WorldToControl(Geometry2D.Size2D world) {
			if (Page == null)
				return world;
			return PageToControl(Page.WorldToPage(world));
		}

		/// <summary>
		/// Gets or sets the pad width (maximum distance for certain operations) for the element.
		/// </summary>
		public MeasurementUnit ElementPadWidth {
			get {
				return elementPadWidth;
			}
			set {
				elementPadWidth = value;
			}
		}

		protected internal virtual bool UsingVirtualMousePosition() {
			// Holding Ctrl turns off the adjusted position, so the raw cursor is used even when
			// the tool supports adjusting.
			return (ModifierKeys & Keys.Control) != Keys.Control && Owner.CurrentToolInfo.UsesVirtualMousePosition;
		}
		
		protected virtual void UpdateVisibleElements(IRenderEngine engine) {
			// The flag is cleared first, so a request to update that is raised while the list is
			// being rebuilt is kept rather than lost.
			NeedUpdateVisibleElements = false;
			VisibleElements.Clear();

			if (Page != null) {
				for (int i = 0; i < Page.Elements.Count; i++) {
					Element element = Page.Elements[i];

					if (element.IsVisible(engine)) {
						VisibleElements.Add(element);
					}
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="MouseOverElement"/> object which represents the current topmost element under the
		/// cursor.
		/// </summary>
		public Element MouseOverElement {
			get {
				return mouseOverElement;
			}
		}

		/// <summary>
		/// Gets the <see cref="MouseOverElementPoint"/> object which represents the closest element point which the
		/// cursor is hovering over currently.
		/// </summary>
		public ElementPoint MouseOverElementPoint {
			get {
				return mouseOverElementPoint;
			}
		}

		public ZoomLevel AdjustedZoomLevel {
			get {
				// The zoom is recalculated lazily, either on first read or after
				// NeedAdjustZoomLevel is set.
				if (adjustedZoomLevel == null || NeedAdjustZoomLevel) {
					AdjustZoomLevel();
				}
				return adjustedZoomLevel;
			}
		}
		
		/// <summary>
		/// Gets the element which is currently the drag over element, or <c>null</c> if the mouse is not dragging over
		/// any element.
		/// </summary>
		public Element DragOverElement {
			get {
				return dragOverElement;
			}
		}
		
		/// <summary>
		/// Gets the current tool reference.
		/// </summary>
		internal IDesktopTool CurrentTool {
			get {
				return currentTool;
			}
		}

		/// <summary>
		/// Gets the size of the <see cref="Rectangle"/> representing the mouse position
		/// hint area in virtual mouse position mode.
		/// </summary>
		public Geometry2D.Size2D HintAreaSize {
			get {
				return hintAreaSize;
			}
			set {
				hintAreaSize = value;
			}
		}

		/// <summary>
		/// Gets the current mouse position in client client coordinates, or
		/// <see cref="Point"/>.Empty point if the mouse is not over the client
		/// area of the host control.
		/// </summary>
		public Point MousePosition {
			get {
				Point mouse = PointToClient(Control.MousePosition);

				// With no page, or with the cursor outside the client area, Point.Empty is
				// returned. A real cursor at 0,0 looks the same and also shows as "---".
				if (Page != null) {
					if (ClientRectangle.Contains(mouse)) {
						return mouse;
					}
				}

				return Point.Empty;
			}
		}
		/// <summary>
		/// Gets the current mouse position as text, or
		/// "---" if the mouse is not over the client
		/// area of the host control.
		/// </summary>
		public string MousePositionString {
			get {
				Point mouse = MousePosition;

				if (mouse.IsEmpty) {
					return "---";
				}
				else {
					Geometry2D.Point2D position = new Geometry2D.Point2D(mouse, DpiX, DpiY, Page.HorizontalRuler.UnitType);

					position = ControlToWorld(position);
					// The value is converted to Cartesian coordinates so the displayed Y follows
					// the page's coordinate convention rather than control pixels.
					position = ((IElementContainer)Page).ContainerToCartesian(position);

					// Values between -0.01 and 0.01 are printed as "0" because the "#.##" format
					// would print an empty string for them. For example, 0.004 shows as 0 and
					// 1.256 shows as 1.26.
					return string.Format("Pos: ({0} {1}, {2} {3})", position.X.Value < .01 && position.X.Value > -.01 ? "0" : string.Format("{0:#.##}", position.X.Value), MeasurementUnit.UnitTypeShortName(position.X.UnitType), position.Y.Value < .01 && position.Y.Value > -.01 ? "0" : string.Format("{0:#.##}", position.Y.Value), MeasurementUnit.UnitTypeShortName(position.Y.UnitType));
				}
			}
		}
		
		protected bool NeedUpdateVisibleElements {
			get {
				return needUpdateVisibleElements;
			}
			set {
				needUpdateVisibleElements = value;
			}
		}
		protected bool NeedNormalizePadArea {
			get {
				return needNormalizePadArea;
			}
			set {
				needNormalizePadArea = value;
			}
		}
		protected bool NeedAdjustZoomLevel {
			get {
				return needAdjustZoomLevel;
			}
			set {
				needAdjustZoomLevel = value;
			}
		}
		public float DpiX {
			get {
				return Owner.DpiX;
			}
		}
		public float DpiY {
			get {
				return Owner.DpiY;
			}
		}
		protected Element LastBuiltElement {
			get {
				return lastBuiltElement;
			}
			set {
				lastBuiltElement = value;
			}
		}
	}
}
