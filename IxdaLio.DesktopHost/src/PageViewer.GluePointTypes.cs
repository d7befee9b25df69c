/*
 * Holds two kinds of pending glue operation used by the page viewer, plus several viewer
 * properties and its disposal. SuspectGluePoint pairs an existing plug point with a target, and
 * VirtualGluePoint describes a target for a plug type whose plug point is only supplied at commit.
 * Both are checked with CanCommit and then performed with Commit, which reports whether the glue
 * took place. The hint-point and mouse-position setters redraw the old and new hint areas. The
 * Page setter clears per-page state, moves event hooks to the new page and recomputes zoom and pad
 * before repainting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DOM = IxdaLio.DrariRix;
using Geometry2D = IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost {
	public partial class PageViewer : UserControl {
		/// <summary>
		/// A null ConnectionPoint marks the dynamic case, where the plug is glued onto
		/// StaticElement itself rather than onto a given connection point.
		/// </summary>
		public class SuspectGluePoint {
			/* Cache Members */
			public readonly DOM.ElementPoint ConnectionPoint;
			public readonly DOM.Element InteractiveElement;
			public Geometry2D.Size2D InteractiveOffset;
			public readonly DOM.Element StaticElement;
			/* Arguments */
			public readonly DOM.ElementPoint PlugPoint;
			/* Other Members */
			public Rectangle LastKnownHintArea = Rectangle.Empty;

			/// <summary>
			/// ConnectionPoint is the only argument allowed to be null, and passing null selects
			/// dynamic gluing.
			/// </summary>
			public SuspectGluePoint(DOM.ElementPoint plugPoint, DOM.ElementPoint connectionPoint, DOM.Element interactiveElement, Geometry2D.Size2D interactiveOffset, DOM.Element staticElement) {
				if (plugPoint == null) {
					throw new ArgumentNullException("plugPoint");
				}
				if (interactiveElement == null) {
					throw new ArgumentNullException("interactiveElement");
				}
				if (staticElement == null) {
					throw new ArgumentNullException("staticElement");
				}
				this.PlugPoint = plugPoint;
				this.ConnectionPoint = connectionPoint;
				this.InteractiveElement = interactiveElement;
				this.InteractiveOffset = interactiveOffset;
				this.StaticElement = staticElement;
			}

			/// <summary>
			/// In the dynamic case StaticElement decides; otherwise the element that owns
			/// ConnectionPoint decides whether the plug may attach to it.
			/// </summary>
			public bool CanCommit() {
				if (this.IsDynamic) {
					return this.StaticElement.CanGlueDynamically(this.PlugPoint);
				}
				return this.ConnectionPoint.Owner.CanGlue(this.PlugPoint, this.ConnectionPoint);
			}

			/// <summary>
			/// Dynamic gluing counts as a success when GlueDynamically returns a non-null result.
			/// </summary>
			public bool Commit() {
				if (this.IsDynamic) {
					return this.StaticElement.GlueDynamically(this.PlugPoint) != null;
				}
				return this.ConnectionPoint.Owner.Glue(this.PlugPoint, this.ConnectionPoint);
			}

			public bool IsDynamic {
				get {
					return (this.ConnectionPoint == null);
				}
			}
		}

		/// <summary>
		/// The constructor that is used fixes the mode: an element only (a connection point is
		/// searched for later), a concrete connection point, or a dynamic glue at a page location.
		/// </summary>
		public class VirtualGluePoint {
			/* Cache Members */
			public readonly DOM.ElementPoint ConnectionPoint;
			public readonly DOM.Element Element;
			/* Mode */
			public readonly bool IsDynamic;
			/* Arguments */
			public readonly DOM.PlugPointType PlugPointType;
			/* Other Members */
			public Rectangle LastKnownHintArea;
			public Geometry2D.Point2D Location;

			/// <summary>
			/// ConnectionPoint stays null and IsDynamic false, so CanCommit and Commit fall back to
			/// looking up the element's closest connection point of the matching direction;
			/// Location keeps its default.
			/// </summary>
			public VirtualGluePoint(DOM.PlugPointType plugPointType, DOM.Element element) {
				this.LastKnownHintArea = Rectangle.Empty;
				if (element == null) {
					throw new ArgumentNullException("element");
				}
				this.PlugPointType = plugPointType;
				this.ConnectionPoint = null;
				this.Element = element;
				this.IsDynamic = false;
			}

			/// <summary>
			/// Element becomes the connection point's owner, and Location is converted from the
			/// owner's container coordinates to page coordinates.
			/// </summary>
			public VirtualGluePoint(DOM.PlugPointType plugPointType, DOM.ElementPoint connectionPoint) {
				this.LastKnownHintArea = Rectangle.Empty;
				if (connectionPoint == null) {
					throw new ArgumentNullException("connectionPoint");
				}
				this.PlugPointType = plugPointType;
				this.ConnectionPoint = connectionPoint;
				this.Element = this.ConnectionPoint.Owner;
				this.IsDynamic = false;
				this.Location = DOM.CoordinateConverter.ContainerToPage(this.Element, this.ConnectionPoint.Location);
			}

			/// <summary>
			/// The only dynamic mode; the location is stored exactly as given.
			/// </summary>
			public VirtualGluePoint(DOM.PlugPointType plugPointType, DOM.Element element, Geometry2D.Point2D location) {
				this.LastKnownHintArea = Rectangle.Empty;
				if (element == null) {
					throw new ArgumentNullException("element");
				}
				this.PlugPointType = plugPointType;
				this.ConnectionPoint = null;
				this.Element = element;
				this.IsDynamic = true;
				this.Location = location;
			}

			/// <summary>
			/// A Start plug needs an Output connection and an End plug needs an Input one. For
			/// example, a connection typed only Input and checked against a Start plug lacks the
			/// Output bit, so the method returns false.
			/// </summary>
			public bool CanCommit() {
				if (this.IsDynamic == true) {
					if (this.Element.CanGlueDynamically() == false) {
						return false;
					}
				} else {
					if (this.ConnectionPoint == null) {
						// With no specific connection point, the check only requires that some
						// connection point of the needed direction exists on the element.
						if (DOM.Actions.ElementFunctionality.GetClosestConnectionPoint(this.Element, (this.PlugPointType == DOM.PlugPointType.Start ? DOM.ConnectionPointType.Output : DOM.ConnectionPointType.Input), DOM.ElementPointPositionType.All) == null) {
							return false;
						}
					} else {
						if (this.Element.CanGlue(this.ConnectionPoint) == false) {
							return false;
						}
						// Only a DOM.ConnectionPoint carries a Type, so any other ElementPoint
						// skips the direction test.
						if (this.ConnectionPoint is DOM.ConnectionPoint) {
							DOM.ConnectionPoint connection = (DOM.ConnectionPoint)this.ConnectionPoint;
							if ((((connection.Type & DOM.ConnectionPointType.Output) != DOM.ConnectionPointType.Output) && (this.PlugPointType == DOM.PlugPointType.Start))
								|| (((connection.Type & DOM.ConnectionPointType.Input) != DOM.ConnectionPointType.Input) && (this.PlugPointType == DOM.PlugPointType.End))
							) {
								return false;
							}
						}
					}
				}
				return true;
			}

			/// <summary>
			/// Commit does not re-run the CanCommit checks. In the element-only mode it picks the
			/// closest matching connection point, and the "as" cast passes null when plugPoint is
			/// not a DOM.PlugPoint.
			/// </summary>
			public bool Commit(DOM.ElementPoint plugPoint) {
				if (this.IsDynamic == true) {
					return this.Element.GlueDynamically(plugPoint) != null;
				}
				if (this.ConnectionPoint != null) {
					return this.Element.Glue(plugPoint, this.ConnectionPoint);
				}
				DOM.ConnectionPoint connection = DOM.Actions.ElementFunctionality.GetClosestConnectionPoint(this.Element, (this.PlugPointType == DOM.PlugPointType.Start ? DOM.ConnectionPointType.Output : DOM.ConnectionPointType.Input), DOM.ElementPointPositionType.All, plugPoint as DOM.PlugPoint);
				// If no connection point of the needed direction is found, nothing is glued and
				// the method returns false.
				if (connection == null) {
					return false;
				}
				return this.Element.Glue(plugPoint, connection);
			}
		}

		public DOM.Page Page {
			get {
				return this.page;
			}
			set {
				if (value != this.Page) {
					// The tool is revoked and the hover, glue and merge references are cleared
					// before the hooks move, so none of them keeps pointing into the old page.
					this.RevokeCurrentTool(true);
					this.mouseOverElement = null;
					this.mouseOverElementPoint = null;
					this.StartVirtualGluePoint = null;
					this.EndVirtualGluePoint = null;
					this.StartVirtualMergePoint = null;
					this.EndVirtualMergePoint = null;
					this.UnhookPageEvents();
					this.page = value;
					this.HookPageEvents();
					// Rendering state is only reset once the control has been created. Before
					// that, only the page swap and the change event happen.
					if (this.Created == true) {
						if (this.imageHorzRuler != null) {
							this.imageHorzRuler.Dispose();
							this.imageHorzRuler = null;
						}
						if (this.imageVertRuler != null) {
							this.imageVertRuler.Dispose();
							this.imageVertRuler = null;
						}
						this.redrawPageBackground = true;
						this.contentsClipBounds = this.ClientRectangle;
						this.NeedAdjustZoomLevel = true;
						this.NeedNormalizePadArea = true;
						this.adjustedZoomLevel = null;
						this.NeedUpdateVisibleElements = true;
						if (this.page != null) {
							// The render size is recomputed unless the zoom is Constant and the
							// stored size already matches. The pad area is normalized only when
							// the view is at least as wide or as tall as the page bounds.
							if ((this.page.PageView.ZoomOption != DOM.PageZoomOption.Constant) || (this.CalculatePageRenderSize() != this.page.PageView.RenderSize)) {
								this.UpdatePageRenderSize();
								Geometry2D.Rectangle2D pageRectangle = this.Page.CalculatePageBoundingRectangle();
								Geometry2D.Rectangle2D viewRectangle = this.Page.PageView.ViewRectangle;
								if ((viewRectangle.Width >= pageRectangle.Width || viewRectangle.Height >= pageRectangle.Height)) {
									this.NormalizePadArea();
								}
							}
						}
						this.Invalidate();
						// A repaint is always requested, but the synchronous Update is skipped
						// while the new page is in a bulk update; a null page still updates.
						if (this.page == null || this.page.BulkUpdate == false) {
							this.Update();
						}
					}
					this.RaisePropertyChangedEvent("Page");
				}
			}
		}

		/// <summary>
		/// Setting the same value does nothing; otherwise the old hint area and then the new one
		/// are redrawn.
		/// </summary>
		public VirtualGluePoint StartVirtualGluePoint {
			get {
				return this.startVirtualGluePoint;
			}
			set {
				if (startVirtualGluePoint != value) {
					VirtualGluePoint oldValue = startVirtualGluePoint;
					startVirtualGluePoint = value;
					if (oldValue != null) {
						this.RedrawGlueHintArea(oldValue, false);
					}
					if (startVirtualGluePoint != null) {
						this.RedrawGlueHintArea(startVirtualGluePoint, false);
					}
				}
			}
		}

		/// <summary>
		/// Follows the same pattern as StartVirtualGluePoint, but redraws merge hints.
		/// </summary>
		public DOM.PlugPoint StartVirtualMergePoint {
			get {
				return this.startVirtualMergePoint;
			}
			set {
				if (this.startVirtualMergePoint != value) {
					DOM.PlugPoint oldValue = this.startVirtualMergePoint;
					this.startVirtualMergePoint = value;
					if (oldValue != null) {
						this.RedrawMergeHintArea(oldValue, false);
					}
					if (this.startVirtualMergePoint != null) {
						this.RedrawMergeHintArea(this.startVirtualMergePoint, false);
					}
				}
			}
		}

		public ToolTip Tooltip {
			get {
				return this.tooltip;
			}
		}

		/// <summary>
		/// int.MinValue in X or Y marks the position as unknown, and the getter then computes it
		/// lazily. The updatingVirtualMousePoint flag stops a nested read from recursing into
		/// UpdateVirtualMousePosition.
		/// </summary>
		public Point VirtualMousePosition {
			get {
				if (this.updatingVirtualMousePoint == false) {
					if (this.virtualMousePosition.X == int.MinValue || this.virtualMousePosition.Y == int.MinValue) {
						this.updatingVirtualMousePoint = true;
						this.UpdateVirtualMousePosition();
						this.updatingVirtualMousePoint = false;
					}
				}
				return this.virtualMousePosition;
			}
			set {
				if (this.virtualMousePosition != value) {
					// The previous value is read through the getter, so an unknown position is
					// computed first and its hint area is redrawn.
					Point previousOne = this.VirtualMousePosition;
					this.virtualMousePosition = value;
					this.UpdateVirtualMouseRulerHints();
					this.RedrawVirtualMousePositionHintArea(previousOne, false);
					this.RedrawVirtualMousePositionHintArea(this.virtualMousePosition, true);
				}
			}
		}

		protected DOM.SimpleElementCollection VisibleElements {
			get {
				return this.visibleElements;
			}
		}

		/// <summary>
		/// Revokes the current tool (so a tool's click timer cannot tick on the disposed viewer) and
		/// unhooks events before dropping references, and the base dispose runs even if cleanup
		/// throws.
		/// </summary>
		protected override void Dispose(bool disposing) {
			try {
				if (disposing == true) {
					this.RevokeCurrentTool(true);
					// Owner and page events are unhooked before the references are dropped below,
					// so no handler is left on them.
					this.UnhookOwnerEvents();
					this.UnhookPageEvents();
					if (this.tooltip != null) {
						this.tooltip.Dispose();
						this.tooltip = null;
					}
					if (this.imageHorzRuler != null) {
						this.imageHorzRuler.Dispose();
						this.imageHorzRuler = null;
					}
					if (this.imageVertRuler != null) {
						this.imageVertRuler.Dispose();
						this.imageVertRuler = null;
					}
					if (this.imagePageBackground != null) {
						this.imagePageBackground.Dispose();
						this.imagePageBackground = null;
					}
					if (this.imagePageContents != null) {
						this.imagePageContents.Dispose();
						this.imagePageContents = null;
					}
					// The collections are emptied before being released, so their items no longer
					// hold references from this viewer.
					if (this.visibleElements != null) {
						this.visibleElements.Clear();
						this.visibleElements = null;
					}
					if (this.suspectGluePoints != null) {
						this.suspectGluePoints.Clear();
						this.suspectGluePoints = null;
					}
					if (this.rulerHintInvalidatedAreas != null) {
						this.rulerHintInvalidatedAreas.Clear();
						this.rulerHintInvalidatedAreas = null;
					}
					// Fields are cleared directly rather than through the property setters, which
					// would redraw hint areas or raise PropertyChanged during disposal.
					this.page = null;
					this.owner = null;
					this.currentTool = null;
					this.mouseOverElement = null;
					this.dragOverElement = null;
					this.mouseOverElementPoint = null;
					this.lastBuiltElement = null;
					this.adjustedZoomLevel = null;
					this.startVirtualGluePoint = null;
					this.endVirtualGluePoint = null;
					this.startVirtualMergePoint = null;
					this.endVirtualMergePoint = null;
					this.horzVirtualMouseRulerHint = null;
					this.vertVirtualMouseRulerHint = null;
					this.controlContextMenu = null;
					this.lastUsedPageView = null;
				}
			} finally {
				base.Dispose(disposing);
			}
		}
	}
}
