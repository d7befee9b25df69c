/*
 * Drags a single element point (resize handle, rotation point, plug, connection, pin or control
 * point) and commits the move as one undoable action. Initialize starts the point's interactive
 * move. OnMouseDown records the start. Each OnMouseMove turns the mouse into a world position,
 * optionally snaps it with hysteresis against the previous snap, and stores the accepted movement
 * in compoundOffset in page units. Draw and BoundingRectangle preview the point at that offset,
 * with any guide it snapped to. OnMouseUp, Escape and Revoke all end in
 * OnFinishInteractiveSession, which applies or drops the offset and resets every piece of per-drag
 * state.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxdaLio.Rendering;
using IxdaLio.Rendering.GdiPlus;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;


namespace IxdaLio.DesktopHost.Tools {
	/// <summary>
	/// Interactive tool class.
	/// </summary>
	[Description ("ElementPoint Tool class")]
	public class ElementPointTool : DesktopTool {

    #region Fields

		/// <summary>
		/// Total movement of the point since the drag began, in page units; Draw, UpdateRulerHints
		/// and the commit all read it, and an empty value on mouse up is treated as a cancel.
		/// </summary>
		private Size2D compoundOffset;
		private Cursor currentCursor;
		private ElementPoint elementPoint;
		/// <summary>
		/// Guide the X coordinate snapped to, drawn as a line at that X from the top to the bottom
		/// of the view; horzGuide and vertGuide are null when no axis snapped to a transient guide.
		/// </summary>
		private Guide horzGuide;
		private RulerHint horzRulerHint;
		/// <summary>
		/// Page-coordinate result of the previous snap, kept so the next move can prefer it unless
		/// a new candidate is clearly closer.
		/// </summary>
		private Point2D lastSnappedLocation;
		/// <summary>
		/// What each axis snapped to last time; None means that axis was free, which disables its
		/// hysteresis.
		/// </summary>
		private SnappingOptions lastSnappedXTo;
		private SnappingOptions lastSnappedYTo;
		/// <summary>
		/// Mouse position at mouse down, in control pixels; OnMouseMove only uses it to tell
		/// whether the mouse is somewhere else.
		/// </summary>
		private Point originalMousePosition;
		private Guide vertGuide;
		private RulerHint vertRulerHint;

    #endregion

    #region Constructor and finalizer

		[Description ("Default constructor")]
		private ElementPointTool () {
			this.originalMousePosition = Point.Empty;
			this.compoundOffset = Size2D.Empty;
			this.horzRulerHint = new RulerHint (MeasurementUnit.Empty);
			this.vertRulerHint = new RulerHint (MeasurementUnit.Empty);
			this.currentCursor = System.Windows.Forms.Cursors.Arrow;
			this.lastSnappedLocation = Point2D.Empty;
		}

		[Description ("Constructor.")]
		public ElementPointTool (ElementPoint elementPoint) {
			this.originalMousePosition = Point.Empty;
			this.compoundOffset = Size2D.Empty;
			// The same two hint instances are reused for the whole session, so the rulers can be
			// checked for them and have them removed again later.
			this.horzRulerHint = new RulerHint (MeasurementUnit.Empty);
			this.vertRulerHint = new RulerHint (MeasurementUnit.Empty);
			this.currentCursor = System.Windows.Forms.Cursors.Arrow;
			this.lastSnappedLocation = Point2D.Empty;
			// Rejects a null point before anything is stored.
			if (null == elementPoint) {
				throw new ArgumentNullException ("elementPoint");
			}
			this.elementPoint = elementPoint;
		}

	#endregion

	#region Methods

		/// <summary>
		/// Snapping is off while Alt is held, for rotation points, and for plug points whose owner
		/// is an arc or a pie; in every other case the owning element decides.
		/// </summary>
		public virtual bool CanSnap () {
			if (Keys.Alt == (Control.ModifierKeys & Keys.Alt)) {
				return false;
			}

			if ((null == elementPoint) || (null == elementPoint.Owner)) {
				return false;
			}

			if (elementPoint is RotationPoint) {
				return false;
			}

			if (elementPoint is PlugPoint) {
				if (elementPoint.Owner is ElementArc) {
					return false;
				}
				if (elementPoint.Owner is ElementPie) {
					return false;
				}
			}

			return elementPoint.Owner.CanSnap ();
		}
		
		[Description ("Draws the interactive drawing onto a graphics object.")]
		public override void Draw (Graphics graphics) {
		
			if (elementPoint != null) {
			
				GraphicsState graphicsState = graphics.Save ();	// Save the Graphics object state.
				
				// Create a read-only Graphics Engine to draw the ElementTool.
				MeasurementUnitType pageUnitType = MeasurementUnitType.Pixel;
				RenderToScreenEngine engine = new RenderToScreenEngine (graphics, pageUnitType);
				try {
					// The engine is set to the viewer's zoom, with its origin at the view
					// rectangle's top-left, so page coordinates draw at their screen positions.
					engine.Graphics.ZoomLevel = Viewer.AdjustedZoomLevel;
					Rectangle2D viewRectangle = Viewer.Page.PageView.ViewRectangle;
					engine.Graphics.Origin = viewRectangle.Location.ToPointF (pageUnitType);
					engine.Graphics.RenderArea = viewRectangle.ToRectangleF (pageUnitType);

					// Draw the tool.
					Size2D offset = CoordinateConverter.PageToContainer (this.elementPoint.Owner, this.CompoundOffset);
					elementPoint.DrawTool (engine, offset);
					
					// Draw horizontal and vertical guidelines.
					if ((null != horzGuide) || (null != vertGuide)) {
						// The transform is cleared before the guides are drawn, so their end
						// points are plain page coordinates.
						engine.Graphics.Transform = null;
						engine.Graphics.OutlineProperties = Viewer.Page.GuideOutlineProperties;
					
						// A guide snapped on X becomes a vertical line spanning the view
						// rectangle; a guide's own color replaces the page's guide color only when
						// it is set.
						if (null != horzGuide) {
							if (horzGuide.Color != Color.Empty) {
								engine.Graphics.OutlineProperties.Color = horzGuide.Color;
							}
							
							MeasurementUnit horzGuidPos = Viewer.Page.WorldToPage (horzGuide.Location);
							Point2D p1 = new Point2D (horzGuidPos, viewRectangle.Top);
							Point2D p2 = new Point2D (horzGuidPos, viewRectangle.Bottom);
							engine.Graphics.DrawLine (p1.ToPointF (pageUnitType), p2.ToPointF (pageUnitType));
						}
						
						if (null != vertGuide) {
							if (vertGuide.Color != Color.Empty) {
								engine.Graphics.OutlineProperties.Color = vertGuide.Color;
							}
							
							MeasurementUnit vertGuidPos = Viewer.Page.WorldToPage (vertGuide.Location);
							Point2D p1 = new Point2D (viewRectangle.Left, vertGuidPos);
							Point2D p2 = new Point2D (viewRectangle.Right, vertGuidPos);
							engine.Graphics.DrawLine (p1.ToPointF (pageUnitType), p2.ToPointF (pageUnitType));
						}
					}
					
					graphics.Restore (graphicsState);	// Restore the Graphics object state.
				}
				finally {
					// The engine is disposed even when drawing throws.
					if (engine != null) {
						engine.Dispose ();
						engine = null;
					}
				}
			}
		}

		[Description ("Initializes the tool with the desktop host owner and page viewer.")]
		public override void Initialize (DesktopHost owner, PageViewer viewer) {
			base.Initialize (owner, viewer);
			// Must run before any mouse event; OnFinishInteractiveSession pairs it with
			// EndInteractiveMove on every exit path.
			elementPoint.StartInteractiveMove ();
		}
		
		[Description ("Handles the double-click event for the editor.")]
		public override IDesktopTool OnDoubleClick (Point mouse, MouseButtons button) {
			// A double-click changes nothing and keeps the tool active.
			return this;
		}
		
		/// <summary>
		/// Applies the drag when cancel is false and an offset exists; otherwise the model is left
		/// untouched. In both cases the interactive move is ended and all session state is cleared.
		/// </summary>
		protected void OnFinishInteractiveSession (bool cancel) {
			if (!cancel) {

				// Move the point to the final position.
				if (!this.CompoundOffset.IsEmpty) {
					// Copying needs three things: Ctrl held at the moment of commit, a point that
					// allows copying during a drag, and the host's copy feature enabled. The key
					// handlers use the same test to pick the cursor.
					bool copyOrigin = (((Control.ModifierKeys & Keys.Control) == Keys.Control) && elementPoint.CanCopyDuringDrag && Owner.FeatureEnabled ("Diagram", "Element", "Copy"));
					// The operation kind and undo text come from the first type test that matches;
					// only resize handles and rotation points have copy variants.
					InteractiveOperation operation = InteractiveOperation.None;
					string title = "Move element point";
					string description = "Move an element point";
					if (elementPoint is ResizeHandle) {
						operation = InteractiveOperation.Resize;
						if (! copyOrigin) {
							title = "Resize element";
							description = "Resize an element on the page";
						}
						else {
							operation = InteractiveOperation.ResizeAndCopy;
							title = "Copy and Resize element";
							description = "Resize a copy of the element on the page";
						}
					}
					else if (elementPoint is ConnectionPoint) {
						operation = InteractiveOperation.Custom;
						title = "Move element connection point";
						description = "Move an element's connection point";
					}
					else if (elementPoint is ElementPinPoint) {
						operation = InteractiveOperation.Custom;
						title = "Move element pin point";
						description = "Move an element's pin point";
					}
					else if (elementPoint is PlugPoint) {
						operation = InteractiveOperation.Custom;
						PlugPointType ptype = ((PlugPoint)elementPoint).Type;
						if (ptype == PlugPointType.Start) {
							title = "Move element start point";
							description = "Move an element's start point";
						} else {
							title = "Move element end point";
							description = "Move an element's end point";
						}
					}
					else if (elementPoint is RotationPoint) {
						operation = InteractiveOperation.Rotate;
						if (! copyOrigin) {
							title = "Rotate element";
							description = "Rotate an element on the page around its pin point";
						}
						else {
							operation = InteractiveOperation.RotateAndCopy;
							title = "Copy and Rotate element";
							description = "Rotate a new copy of the element on the page around its pin point";
						}
					}
					else if (elementPoint is ControlPoint) {
						operation = InteractiveOperation.MoveControlPoint;
						title = string.Format ("Move {0}", elementPoint.Description);
						description = string.Format ("Move an element's {0}", elementPoint.Description);
					}
					// Opens an atomic action so the clone, selection and move below undo as one
					// step; the finally block closes it and passes whether it failed.
					ActionUtility.RaiseStartAtomicActionEvent (Owner.InstanceId, title, description);
					
					IElementContainer container;
					// Changes are batched on the owner's container, or on the page when the point
					// has no owner or the owner sits directly on the page.
					if (elementPoint.Owner != null) {
						container = (elementPoint.Owner.Container == null ? Viewer.Page : elementPoint.Owner.Container);
					} else {
						container = Viewer.Page;
					}
					
					// EndUpdate is guaranteed by the finally block below, so the container is
					// never left in update mode.
					container.BeginUpdate (true, false, false);
					bool success = true;
					try {
						Element eltPointOwner = elementPoint.Owner;
						if (copyOrigin) {
							Element eltCopy = null;
							if (container is ElementContainer) {
								// The clone is placed in the same container as the original.
								eltCopy = (container as ElementContainer).CloneElementToContainer (eltPointOwner);
							} else {
								eltCopy = (container as Page).CloneElementToPage (eltPointOwner);
							}
							if (elementPoint is RotationPoint) {
								// The matching point on the copy is found by its index in the
								// original's list, which relies on the clone listing its points in
								// the same order. From here on the copy is moved and the original
								// stays where it was.
								elementPoint = (eltCopy.RotationPoints [eltPointOwner.RotationPoints.IndexOf (elementPoint as RotationPoint)]);
								eltPointOwner = eltCopy;
							}
							else if (elementPoint is ResizeHandle) {
								elementPoint = (eltCopy.ResizeHandles [eltPointOwner.ResizeHandles.IndexOf (elementPoint as ResizeHandle)]);
								eltPointOwner = eltCopy;
							}
							else {
								// Only rotation points and resize handles can be redirected to the
								// copy. Any other kind throws here after the clone already exists,
								// and the catch below marks the atomic action as failed.
								throw new Exception ("Unhandled copy operation element point");
							}
							// Select the new element.
							PageFunctionality.SelectElements (new SimpleElementCollection (eltPointOwner));
						}
						
						// Any glue attaching the point to another element is broken before it
						// moves.
						Viewer.BreakGluedPoint (elementPoint);
						IDiagramHost diagramHost = Owner;
						// The host sees the current operation kind only while Move runs; the
						// finally block resets it to None even if Move throws.
						diagramHost.CurrentInteractiveOperation = operation;
						try {	// Finally, move the point.
							// The page-unit offset is converted for whichever element now owns the
							// point, which is the copy when copying.
							Size2D offset = CoordinateConverter.PageToContainer (eltPointOwner, CompoundOffset);
							elementPoint.Move (offset);
						}
						finally {
							diagramHost.CurrentInteractiveOperation = InteractiveOperation.None;
						}
						// Glue points highlighted during the drag by UpdateSuspectGluePoints are
						// committed after the move.
						Viewer.CommitSuspectGluePoints ();
					}
					catch {
						success = false;
						throw;
					}
					finally {
						container.EndUpdate (true, false, false);
						ActionUtility.RaiseEndAtomicActionEvent (Owner.InstanceId, !success);
					}
				}
			}
			
			// Runs for both commit and cancel. Ending the move, clearing glue highlights and
			// removing the ruler hints, then clearing the offset, snap memory and guides, leaves
			// the next drag starting from a clean state.
			elementPoint.EndInteractiveMove ();
			Viewer.ClearSuspectGluePoints ();

			ResetRulerHints ();

			this.originalMousePosition = Point.Empty;
			this.compoundOffset = Size2D.Empty;
			this.lastSnappedLocation = Point2D.Empty;
			this.lastSnappedXTo = SnappingOptions.None;
			this.lastSnappedYTo = SnappingOptions.None;
			this.horzGuide = null;
			this.vertGuide = null;
		}

		[Description ("Handles the key down event for the editor.")]
		public override IDesktopTool OnKeyDown (KeyEventArgs keys) {
			// Escape cancels the drag and returns null, as OnMouseUp does after finishing.
			if (keys.KeyCode == Keys.Escape) {
				OnFinishInteractiveSession (true);
				return null;
			}
			
			// With no button pressed there is no drag in progress, so the cursor is left alone.
			if (MouseButtons.None == Control.MouseButtons) {
				return this;
			}

			// A No cursor set by a refused move stays until the next mouse move re-checks it;
			// otherwise pressing Ctrl switches between the copy and plain drag cursors.
			if (CurrentCursor != System.Windows.Forms.Cursors.No) {
				if (((Control.ModifierKeys & Keys.Control) == Keys.Control) && elementPoint.CanCopyDuringDrag && Owner.FeatureEnabled ("Diagram", "Element", "Copy")) {
					SetCurrentCursor (elementPoint.DraggedCopyCursor);
				} else {
					SetCurrentCursor (elementPoint.DraggedCursor);
				}
			}
			
			return this;
		}

		[Description ("Handles the key press event for the editor.")]
		public override IDesktopTool OnKeyPress (KeyPressEventArgs keys) {
			return this;
		}
		
		[Description ("Handles the key up event for the editor.")]
		public override IDesktopTool OnKeyUp (KeyEventArgs keys) {
			// Mirrors OnKeyDown so that releasing Ctrl during a drag switches back to the plain
			// drag cursor.
			if ((MouseButtons.None != Control.MouseButtons) && (CurrentCursor != System.Windows.Forms.Cursors.No)) {
				if (((Control.ModifierKeys & Keys.Control) == Keys.Control) && elementPoint.CanCopyDuringDrag && Owner.FeatureEnabled ("Diagram", "Element", "Copy")) {
					SetCurrentCursor (elementPoint.DraggedCopyCursor);
				} else {
					SetCurrentCursor (elementPoint.DraggedCursor);
				}
			}
			return this;
		}

		[Description ("Handles the mouse down event for the editor.")]
		public override IDesktopTool OnMouseDown (Point mouse, MouseButtons button) {
		
			// Without a viewer or a point the tool returns null.
			if ((null == Viewer) || (null == elementPoint)) {
				return null;
			}
			SetCurrentCursor (elementPoint.ClickedCursor);
			// Clears any earlier offset and records where the drag started.
			this.compoundOffset = Size2D.Empty;
			this.originalMousePosition = mouse;
			return this;
		}
		
		[Description ("Handles the mouse move event for the editor.")]
		public override IDesktopTool OnMouseMove (Point mouse, MouseButtons button) {
		
			// A move with no button held is not a drag and returns null.
			if ((null == Viewer) || (null == elementPoint) || (button == MouseButtons.None)) {
				return null;
			}

			// Only used to see whether the mouse has left its mouse-down pixel. The real offset is
			// measured from the point's current world position, not from this difference.
			Size mouseMovement = new Size (mouse.X - originalMousePosition.X, mouse.Y - originalMousePosition.Y);
			if (!mouseMovement.IsEmpty) {
			
				// The point's current position in world coordinates is the reference that the
				// target position is measured from.
				Point2D elementPointPosition = CoordinateConverter.ContainerToWorld (elementPoint.Owner, elementPoint.Location);
				MeasurementUnitType pageUnitType = (null == Viewer.Page ? 0 : Viewer.Page.PageUnitType);
				
				// Converts the control-pixel mouse position into a measured point using the
				// viewer's DPI.
				Point2D point = new Point2D (mouse, Viewer.DpiX, Viewer.DpiY, pageUnitType);
				if (CanSnap ()) {
					// Snap the coordinates.
					point = Viewer.ControlToPage (point);
					
					// Determine the desired snap points.
					SnappingOptions snapPoints = SnappingOptions.All;
					if (elementPoint is ControlPoint) {
						snapPoints = Viewer.Page.SnappingPoints [SnappingPointType.ControlPoints];
					} else if (elementPoint is ElementPinPoint) {
						snapPoints = Viewer.Page.SnappingPoints [SnappingPointType.PinPoint];
					} else if (elementPoint is PlugPoint) {
						snapPoints = Viewer.Page.SnappingPoints [SnappingPointType.PlugPoints];
					} else if (elementPoint is ConnectionPoint) {
						snapPoints = Viewer.Page.SnappingPoints [SnappingPointType.ConnectionPoints];
					}
					
					Element eltOwner = null;
					// A nearby element is searched for only when an element-related snap kind is
					// both allowed for this point and enabled on the page. The radius is the
					// strongest of those kinds, in pixels converted to page units, so with
					// strengths of 5 and 10 it is 10 screen pixels at any zoom. The owner is
					// excluded so the point cannot snap to its own element.
					if ((SnappingOptions.None != (snapPoints & Viewer.Page.SnapTo & (SnappingOptions.ElementGeometry | SnappingOptions.ConnectionPoint | SnappingOptions.PlugPoint | SnappingOptions.ControlPoint))) && (SnappingOptions.None != (snapPoints & Viewer.Page.SnapTo))) {
						int intMaxStrength = Viewer.Page.SnappingStrength.GetMaxStrength (snapPoints & Viewer.Page.SnapTo);
						MeasurementUnit mu = UnitPixel.FromPixel ((double) intMaxStrength, MeasurementUnitType.Pixel);
						mu = Viewer.ControlToPage (mu);
						eltOwner = Viewer.GetClosestElement (point, mu, new SimpleElementCollection (elementPoint.Owner));
					}
					
					SnappingOptions snappedXTo;
					SnappingOptions snappedYTo;
					Point2D newPoint = Viewer.AdjustPointForSnapping (point, elementPoint.Owner, eltOwner, snapPoints, out snappedXTo, out snappedYTo);
					// Hysteresis: each axis scores a candidate as its distance from the raw point
					// minus its snap strength, with zero strength for None. A new snap wins only
					// if it scores lower than the last one. Example: raw X 1.00 in, new snap 1.05
					// with strength 0.05 scores 0.00; last snap 0.98 with strength 0.10 scores
					// -0.08; 0.00 is not lower, so the last snap is kept.
					if (newPoint != lastSnappedLocation) {
						MeasurementUnit newPointXThreshold = (snappedXTo == SnappingOptions.None ? MeasurementUnit.Empty : UnitPixel.FromPixel ((double) Viewer.Page.SnappingStrength [snappedXTo], MeasurementUnitType.Pixel));
						newPointXThreshold = Viewer.ControlToPage (newPointXThreshold);

						MeasurementUnit newPointYThreshold = (snappedYTo == SnappingOptions.None ? MeasurementUnit.Empty : UnitPixel.FromPixel ((double) Viewer.Page.SnappingStrength [snappedYTo], MeasurementUnitType.Pixel));
						newPointYThreshold = Viewer.ControlToPage (newPointYThreshold);

						MeasurementUnit lastSnappedXThreshold = (lastSnappedXTo == SnappingOptions.None ? MeasurementUnit.Empty : UnitPixel.FromPixel ((double) Viewer.Page.SnappingStrength [lastSnappedXTo], MeasurementUnitType.Pixel));
						lastSnappedXThreshold = Viewer.ControlToPage (lastSnappedXThreshold);

						MeasurementUnit lastSnappedYThreshold = (lastSnappedYTo == SnappingOptions.None ? MeasurementUnit.Empty : UnitPixel.FromPixel ((double) Viewer.Page.SnappingStrength [lastSnappedYTo], MeasurementUnitType.Pixel));
						lastSnappedYThreshold = Viewer.ControlToPage (lastSnappedYThreshold);
						
						MeasurementUnit newPointDiffX = (newPoint.X - point.X);
						MeasurementUnit lastSnappedPointDiffX = (lastSnappedLocation.X - point.X);
						bool xSnapValuesOkay = (Math.Abs (newPointDiffX.Inch) - newPointXThreshold.Inch) < (Math.Abs (lastSnappedPointDiffX.Inch) - lastSnappedXThreshold.Inch);

						MeasurementUnit newPointDiffY = (newPoint.Y - point.Y);
						MeasurementUnit lastSnappedPointDiffY = (lastSnappedLocation.Y - point.Y);
						bool ySnapValuesOkay = (Math.Abs (newPointDiffY.Inch) - newPointYThreshold.Inch) < (Math.Abs (lastSnappedPointDiffY.Inch) - lastSnappedYThreshold.Inch);
						
						// When either the new or the last snap hit the same point-like target on
						// both axes, the axes move together: the old snap is restored only if
						// neither axis improved. Otherwise each axis that had a snap falls back to
						// it on its own.
						if ((snappedXTo == snappedYTo) && (
							(snappedXTo == SnappingOptions.ConnectionPoint) ||
							(snappedXTo == SnappingOptions.PlugPoint || snappedXTo == SnappingOptions.ControlPoint) ||
							(snappedXTo == SnappingOptions.ElementGeometry))) {
							if (!xSnapValuesOkay && !ySnapValuesOkay) {
								newPoint = lastSnappedLocation;
								snappedXTo = lastSnappedXTo;
								snappedYTo = lastSnappedYTo;
							}
						}
						else if ((lastSnappedXTo == lastSnappedYTo) && (
							(lastSnappedXTo == SnappingOptions.ConnectionPoint) ||
							(lastSnappedXTo == SnappingOptions.PlugPoint || lastSnappedXTo == SnappingOptions.ControlPoint) ||
							(lastSnappedXTo == SnappingOptions.ElementGeometry))) {
							if (!xSnapValuesOkay && !ySnapValuesOkay) {
								newPoint = lastSnappedLocation;
								snappedXTo = lastSnappedXTo;
								snappedYTo = lastSnappedYTo;
							}
						}
						else {
							if ((SnappingOptions.None != lastSnappedXTo) && !xSnapValuesOkay) {
								newPoint.X = lastSnappedLocation.X;
								snappedXTo = lastSnappedXTo;
							}
							if ((SnappingOptions.None != lastSnappedYTo) && !ySnapValuesOkay) {
								newPoint.Y = lastSnappedLocation.Y;
								snappedYTo = lastSnappedYTo;
							}
						}
					}
					// The result is saved even when it equals the last location, keeping the snap
					// kinds current.
					lastSnappedLocation = newPoint;
					lastSnappedXTo = snappedXTo;
					lastSnappedYTo = snappedYTo;

					// Guides are looked up by the snapped coordinate in world units. Guides marked
					// AlwaysVisible are not stored, so Draw and BoundingRectangle only deal with
					// guides that appear because of this snap.
					horzGuide = null;
					if (lastSnappedXTo == SnappingOptions.Guide) {
						MeasurementUnit mu = Viewer.Page.PageToWorld (lastSnappedLocation.X);
						Guide guide = Viewer.Page.HorizontalGuides [mu];
						if ((null != guide) && (!guide.AlwaysVisible)) {
							horzGuide = guide;
						}
					}
					else if (lastSnappedXTo == SnappingOptions.DynamicGuide) {
						MeasurementUnit mu = Viewer.Page.PageToWorld (lastSnappedLocation.X);
						Guide guide = Viewer.Page.HorizontalDynamicGuides [mu];
						if ((null != guide) && (!guide.AlwaysVisible)) {
							horzGuide = guide;
						}
					}
					
					vertGuide = null;
					if (lastSnappedYTo == SnappingOptions.Guide) {
						MeasurementUnit mu = Viewer.Page.PageToWorld (lastSnappedLocation.Y);
						Guide guide = Viewer.Page.VerticalGuides [mu];
						if ((null != guide) && (!guide.AlwaysVisible)) {
							vertGuide = guide;
						}
					}
					else if (lastSnappedYTo == SnappingOptions.DynamicGuide) {
						MeasurementUnit mu = Viewer.Page.PageToWorld (lastSnappedLocation.Y);
						Guide guide = Viewer.Page.VerticalDynamicGuides [mu];
						if ((null != guide) && (!guide.AlwaysVisible)) {
							vertGuide = guide;
						}
					}
					
					// The snapped page point is converted to world coordinates so it matches the
					// unsnapped branch below.
					point = CoordinateConverter.PageToWorld (elementPoint.Owner, newPoint);
				}
				else {
					point = Viewer.ControlToWorld (point);
				}
				
				// Calculate the offset for the movement.
				Size2D offsetSize = new Size2D ((point.X - elementPointPosition.X), (point.Y - elementPointPosition.Y)); 
				
				// Determine whether the element point can be moved.
				if (!offsetSize.IsEmpty) {
					// CanMove may adjust the offset through ref and decides whether the move is
					// allowed. A refused move leaves compoundOffset at its previous value and
					// shows the No cursor.
					offsetSize = CoordinateConverter.WorldToContainer (elementPoint.Owner, offsetSize);
					if (elementPoint.CanMove (ref offsetSize, true)) {
						compoundOffset = CoordinateConverter.ContainerToPage (elementPoint.Owner, offsetSize);
						if (((Control.ModifierKeys & Keys.Control) == Keys.Control) && elementPoint.CanCopyDuringDrag && Owner.FeatureEnabled ("Diagram", "Element", "Copy")) {
							SetCurrentCursor (elementPoint.DraggedCopyCursor);
						} else {
							SetCurrentCursor (elementPoint.DraggedCursor);
						}
					}
					else {
						SetCurrentCursor (System.Windows.Forms.Cursors.No);
					}
				} else {
					// The mouse is back over the point's own position, so no movement is pending.
					compoundOffset = Size2D.Empty;
				}
				
				// Highlight intersected glue points.
				if ((elementPoint is ConnectionPoint) || (elementPoint is PlugPoint)) {
					// Only connection and plug points can glue, so only they highlight glue points
					// under the dragged position.
					Viewer.UpdateSuspectGluePoints (elementPoint, compoundOffset);
				}

				// Update ruler hint positions.
				UpdateRulerHints ();
			}
			
			return this;
		}

		[Description ("Handles the mouse up event for the editor.")]
		public override IDesktopTool OnMouseUp (Point mouse, MouseButtons button) {
			// Replaying the move applies the final mouse position; an empty offset then counts as
			// a cancel, and returning null ends the tool.
			OnMouseMove (mouse, button);	// Update the compound offset with the final mouse position.
			OnFinishInteractiveSession (CompoundOffset.IsEmpty);
			return null;
		}
		
		[Description ("Handles the mouse wheel event for the editor.")]
		public override IDesktopTool OnMouseWheel (Point mouse, int delta) {
			return this;
		}

		/// <summary>
		/// Restores the arrow on both the tool and the viewer.
		/// </summary>
		protected virtual void ResetCurrentCursor () {
			SetCurrentCursor (System.Windows.Forms.Cursors.Arrow);
		}

		/// <summary>
		/// Removes whichever hints are on the rulers and redraws around their last location; when
		/// neither was shown nothing is redrawn.
		/// </summary>
		protected void ResetRulerHints () {
			bool locationChanged = false;
			Point2D lastLoc = new Point2D (horzRulerHint.Location, vertRulerHint.Location);
			if (Viewer.Page.HorizontalRuler.RulerHints.Contains (horzRulerHint)) {
				Viewer.Page.HorizontalRuler.RulerHints.Remove (horzRulerHint);
				locationChanged = true;
			}
			if (Viewer.Page.VerticalRuler.RulerHints.Contains (vertRulerHint)) {
				Viewer.Page.VerticalRuler.RulerHints.Remove (vertRulerHint);
				locationChanged = true;
			}
			if (locationChanged) {
				Viewer.RedrawRulerHintArea (lastLoc, false);
			}
		}

		[Description ("Revokes the tool from the page viewer prematurely.")]
		public override void Revoke (bool cancel) {
			OnFinishInteractiveSession (cancel);
		}

		/// <summary>
		/// Keeps the tool's reported cursor, which the key handlers compare against No, in step
		/// with the viewer's cursor.
		/// </summary>
		protected void SetCurrentCursor (Cursor cursor) {
			if (cursor == null) {
				throw new ArgumentNullException ("cursor");
			}
			currentCursor = cursor;
			if (Viewer != null) {
				Viewer.Cursor = cursor;
			}
		}

		/// <summary>
		/// Shows the dragged position on the rulers as the point's page location plus the compound
		/// offset. For a point at (2, 3) in page units and an offset of (0.5, -1), the hints sit at
		/// X 2.5 and Y 2. Both the old and the new area are redrawn, so the previous marker is
		/// erased.
		/// </summary>
		protected void UpdateRulerHints () {
			if (null == elementPoint.Owner) {
				ResetRulerHints ();
				return;
			}

			// Update the ruler hints.
			Point2D lastLoc = new Point2D (horzRulerHint.Location, vertRulerHint.Location);

			Point2D eltPosition = CoordinateConverter.ContainerToPage (elementPoint.Owner, elementPoint.Location);
			eltPosition.Offset ((Point2D) CompoundOffset);		// Add the movement amount.

			horzRulerHint.Location = eltPosition.X;
			vertRulerHint.Location = eltPosition.Y;
			
			// Add the new ruler locations, if needed.
			if (!Viewer.Page.HorizontalRuler.RulerHints.Contains (horzRulerHint)) {
				Viewer.Page.HorizontalRuler.RulerHints.Add (horzRulerHint);
			}
			if (!Viewer.Page.VerticalRuler.RulerHints.Contains (vertRulerHint)) {
				Viewer.Page.VerticalRuler.RulerHints.Add (vertRulerHint);
			}
			
			// Invalidate the area from the last position until the current position (including handles).
			Viewer.RedrawRulerHintArea (lastLoc, false);
			Viewer.RedrawRulerHintArea (eltPosition, false);
		}
		
		/// <summary>
		/// Read-only view of the page-unit drag offset.
		/// </summary>
		protected Size2D CompoundOffset {
			get { 
				return this.compoundOffset; 
			}
		}

	#endregion


    #region Properties

		[Description ("The bounding Rectangle for the tool's interactive drawing region.")]
		public override Rectangle BoundingRectangle {
			get {
				if (elementPoint == null)
					return Rectangle.Empty;
				
				// Determine the element's new world area to include in the invalidation area.
				Rectangle2D worldEltBounds = elementPoint.Owner.GetRenderArea (typeof (ElementPoint));	// In container coords.
				// The render area is taken through the owner's rotation to page bounds, then
				// widened by the point for the current offset.
				worldEltBounds = CoordinateConverter.ContainerToPage (elementPoint.Owner, worldEltBounds).Bounds;	// World arc's world bounds (Affected by the Elements rotation).
				Size2D offset = CoordinateConverter.PageToContainer (elementPoint.Owner, CompoundOffset);
				worldEltBounds = elementPoint.GetToolBoundingRectangle (worldEltBounds, offset);
				if (worldEltBounds.IsEmpty)
					return Rectangle.Empty;
					
				RectangleF eltPtBounds = Viewer.PageToControl (worldEltBounds).ToRectangleF (Viewer.DpiX, Viewer.DpiY);
				Rectangle boundingRectangle = Rectangle.FromLTRB ((int)Math.Floor (eltPtBounds.Left), (int)Math.Floor (eltPtBounds.Top), (int)Math.Ceiling (eltPtBounds.Right), (int)Math.Ceiling (eltPtBounds.Bottom));
				int pixelsPadding = 1;
				if (Viewer.Page.ZoomLevel.Value > 100.0)	// Only needed for zoom levels greater than 100%.
					pixelsPadding = (int) Math.Ceiling (Viewer.Page.ZoomLevel.Value / 100.0);
				boundingRectangle.Inflate (pixelsPadding, pixelsPadding);
				
				// Check to see if we need to add the guidelines.
				Rectangle viewerRect = Viewer.ClientRectangle;
				if (horzGuide != null) {
					// Growing the height by the gap and moving Y to the viewer's top covers the
					// guide line above the element; the next test extends it to the bottom.
					if (boundingRectangle.Top > viewerRect.Top) {					// Guideline is always above.
						boundingRectangle.Height += (boundingRectangle.Top - viewerRect.Top);
						boundingRectangle.Y = viewerRect.Y;
					}
					if (boundingRectangle.Bottom < viewerRect.Bottom) {				// Guideline is always below.
						boundingRectangle.Height += (viewerRect.Bottom - boundingRectangle.Bottom);
					}
				}
				if (vertGuide != null) {
					// The same stretch horizontally, for a guide drawn across the full width of
					// the view.
					if (boundingRectangle.Left > viewerRect.Left) {					// Guideline is always to the left.
						boundingRectangle.Width += (boundingRectangle.Left - viewerRect.Left);
						boundingRectangle.X = viewerRect.X;
					}
					if (boundingRectangle.Right < viewerRect.Right) {				// Guideline is always to the right.
						boundingRectangle.Width += (viewerRect.Right - boundingRectangle.Right);
					}
				}		
				return boundingRectangle;
			}
		}
		
		[Browsable (false)]
		[Description ("The current cursor shape for the tool.")]
		public override Cursor CurrentCursor {
			get { 
				return currentCursor; 
			}
		}							  

		[Description ("The notification flags for the tool.")]
		public override DesktopNotificationFlags NotificationFlags {
			get { 
				// Asks for element, element point and page notifications while the drag runs.
				return (DesktopNotificationFlags.NotifyElement | DesktopNotificationFlags.NotifyElementPoint | DesktopNotificationFlags.NotifyPage); 
			}
		}

		[Description ("The flag to indicate that the system should provide a button menu item to select this tool.")]
		public override bool ProvideToolSelection {
			// Not offered as a selectable tool, since it is always created for one given point.
			get { 
				return false; 
			}
		}

		[Description ("The virtual point flags for the tool.")]
		public override DesktopVirtualPointFlags VirtualPointFlags {
			get { 
				// The tool uses no virtual points.
				return DesktopVirtualPointFlags.NoVirtualPoints; 
			}
		}

	#endregion
	
	}

}
