/*
 * Moves the page's selected elements interactively, by mouse drag or arrow keys, while drawing a
 * translucent ghost of them, and then commits the move as one atomic action. If Control is held
 * and the copy feature is enabled, it commits a copy instead. Initialize collects the selection,
 * its page bounds, the ghost shape and the points that may snap. Each mouse move or key press goes
 * through ExecuteMove, which turns a pixel offset into page units, snaps it, limits it per element
 * and stores it as the compound offset that Draw, BoundingRectangle and the ruler hints read.
 * Mouse up, key up, Escape and Revoke all end in OnFinishInteractiveSession, which applies or
 * discards the offset and then resets every per-gesture field.
 */
namespace IxdaLio.DesktopHost.Tools {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using IxdaLio.DrariRix;
	using IxdaLio.DrariRix.Actions;
	using IxdaLio.DrariRix.Clipboard;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Rendering.GdiPlus;

	/// <summary>
	/// Moving Tool class
	/// </summary>
	[Description("Moving Tool class")]
	public class MovingTool : DesktopTool {
		/// <summary>
		/// Returns the requested page-unit offset adjusted for snapping. Each collected snapping
		/// point is snapped by the viewer, and per axis the candidate with the lowest score wins,
		/// where the score is its distance from the request minus its snapping strength. That
		/// winner is then weighed against the target chosen on the previous call, so the result
		/// does not flicker between targets. An axis with no target gets the raw offset. The method
		/// also records in horzGuide and vertGuide any guide that was hit, for Draw to show.
		/// </summary>
		private Size2D AdjustOffsetForSnapping(Size2D offset, bool viaKeyboard) {
			if (this.snappingPoints.Count == 0) {
				return offset;
			}
			// An unchanged offset returns at once and leaves the lastSnapped state as it was.
			if (offset == this.CompoundOffset) {
				return offset;
			}
			if (this.Viewer.Page.SnapTo == SnappingOptions.None) {
				return offset;
			}
			// Starts from the previous compound offset. An axis that accepts no candidate keeps
			// this value until the noX and noY checks, or the lastSnapped checks, replace it with
			// the raw offset.
			Size2D newOffset = this.CompoundOffset;
			SnappingOptions lookFor = SnappingOptions.ConnectionPoint | SnappingOptions.PlugPoint |
				SnappingOptions.Ruler | SnappingOptions.ControlPoint |
				SnappingOptions.Grid | SnappingOptions.Guide |
				SnappingOptions.DynamicGuide | SnappingOptions.ElementGeometry;
			// Keyboard nudges drop Grid from the options looked for, so a nudge is never snapped
			// to the grid; OnKeyDown already sizes each nudge from the ruler grid unit.
			if (viaKeyboard) {
				lookFor &= ~SnappingOptions.Grid;
			}
			// lookedFor holds the snap option chosen so far on X (width) and lookedForHorz the one
			// on Y (height). adjustedPoint collects the snapped page coordinates used to look up
			// guides after the loop.
			SnappingOptions lookedFor = SnappingOptions.None;
			SnappingOptions lookedForHorz = SnappingOptions.None;
			Point2D adjustedPoint = Point2D.Empty;
			bool noX = true;
			bool noY = true;
			foreach (SnappingPoint point in this.snappingPoints) {
				// A point is tried only for the options it carries itself, intersected with the
				// full set looked for.
				SnappingOptions so = lookFor & point.SnappingOptions;
				if (so == SnappingOptions.None) {
					continue;
				}
				Point2D movedPoint = point.Location;
				Point2D adjustedMovedPoint = movedPoint;
				adjustedMovedPoint.Offset(offset);
				// Find the element that is closest to the mouse point
				Element element = null;
				// The closest element is looked up only when the point may snap to connection
				// points, plug points, grid or element geometry and the page has that option on.
				// The search radius is the largest configured strength among those options,
				// converted from pixels to inches and then to page units.
				if ((so & this.Viewer.Page.SnapTo & (
					SnappingOptions.ConnectionPoint | SnappingOptions.PlugPoint |
					SnappingOptions.Grid | SnappingOptions.ElementGeometry)) != 0) {
					MeasurementUnit range = UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength.
						GetMaxStrength(so & this.Viewer.Page.SnapTo), MeasurementUnitType.Inch);
					range = this.Viewer.ControlToPage(range);
					element = this.Viewer.GetClosestElement(adjustedMovedPoint, range);
				}
				SnappingOptions snappedToX, snappedToY;
				// The last element in ElementsToMove goes to the viewer as the moving element. The
				// viewer returns the snapped location and reports, through snappedToX and
				// snappedToY, which option snapped on each axis (None if nothing did).
				adjustedMovedPoint = this.Viewer.AdjustPointForSnapping(adjustedMovedPoint,
					this.ElementsToMove[this.ElementsToMove.Count - 1], element,
					so, out snappedToX, out snappedToY);
				if (snappedToX == SnappingOptions.None && snappedToY == SnappingOptions.None) {
					continue;
				}
				// noX and noY stay true only while no point has snapped on that axis.
				noX = noX && (snappedToX == SnappingOptions.None);
				noY = noY && (snappedToY == SnappingOptions.None);
				// newSize is this point's candidate offset: how far the point must move to land on
				// its snapped location.
				Size2D newSize = new Size2D((IMeasurementUnit)(adjustedMovedPoint.X - movedPoint.X),
					(IMeasurementUnit)(adjustedMovedPoint.Y - movedPoint.Y));
				bool snapX = snappedToX != SnappingOptions.None;
				bool snapY = snappedToY != SnappingOptions.None;
				// If this is to snap to grid and the dots will be over each other in the move, prevent it
				if (snappedToX != SnappingOptions.Grid) {
					if (((newSize.Width - this.CompoundOffset.Width > MeasurementUnit.Empty) &&
						(offset.Width - this.CompoundOffset.Width < MeasurementUnit.Empty)) ||
						((newSize.Width - this.CompoundOffset.Width < MeasurementUnit.Empty) &&
						(offset.Width - this.CompoundOffset.Width > MeasurementUnit.Empty))) {
						snapX = false;
						newSize.Width = this.CompoundOffset.Width;
					}
				}
				// Same direction check as for X, applied to the height.
				if (snappedToY != SnappingOptions.Grid) {
					if (((newSize.Height - this.CompoundOffset.Height > MeasurementUnit.Empty) &&
						(offset.Height - this.CompoundOffset.Height < MeasurementUnit.Empty)) ||
						((newSize.Height - this.CompoundOffset.Height < MeasurementUnit.Empty) &&
						(offset.Height - this.CompoundOffset.Height > MeasurementUnit.Empty))) {
						snapY = false;
						newSize.Height = this.CompoundOffset.Height;
					}
				}
				// The first accepted candidate on X always wins because lookedFor is still None. A
				// later one wins only with a lower score, that is distance from the request minus
				// strength. Example: a candidate 3 away with strength 5 scores -2 and beats one 1
				// away with strength 2, which scores -1.
				if (snapX) {
					bool useNewXOffset = (lookedFor == SnappingOptions.None);
					if (!useNewXOffset) {
						// See if this point is snapping to another point closer
						MeasurementUnit newStrength =
							UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[snappedToX], MeasurementUnitType.Inch);
						newStrength = this.Viewer.ControlToPage(newStrength);

						MeasurementUnit oldStrength =
							UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[lookedFor], MeasurementUnitType.Inch);
						oldStrength = this.Viewer.ControlToPage(oldStrength);

						MeasurementUnit newActual = newSize.Width - offset.Width;
						MeasurementUnit oldActual = newOffset.Width - offset.Width;

						useNewXOffset = Math.Abs(newActual.Inch) - newStrength.Inch < Math.Abs(oldActual.Inch) - oldStrength.Inch;
					}
					if (useNewXOffset) {
						// adjustedPoint.X keeps the snapped page coordinate so the matching guide
						// can be looked up after the loop.
						newOffset.Width = newSize.Width;
						lookedFor = snappedToX;
						// Set the horizontal gluing hint point
						adjustedPoint.X = movedPoint.X + newSize.Width;
					}
				}
				// Same contest as for X, run for the height against lookedForHorz.
				if (snapY) {
					bool useNewYOffset = (lookedForHorz == SnappingOptions.None);
					if (!useNewYOffset) {
						// See if this point is snapping to another point closer
						MeasurementUnit newStrength =
							UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[snappedToY], MeasurementUnitType.Inch);
						newStrength = this.Viewer.ControlToPage(newStrength);

						MeasurementUnit oldStrength =
							UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[lookedForHorz], MeasurementUnitType.Inch);
						oldStrength = this.Viewer.ControlToPage(oldStrength);

						MeasurementUnit newActual = newSize.Height - offset.Height;
						MeasurementUnit oldActual = newOffset.Height - offset.Height;

						useNewYOffset = Math.Abs(newActual.Inch) - newStrength.Inch < Math.Abs(oldActual.Inch) - oldStrength.Inch;
					}
					if (useNewYOffset) {
						newOffset.Height = newSize.Height;
						lookedForHorz = snappedToY;
						// Set the vertical gluing hint point
						adjustedPoint.Y = movedPoint.Y + newSize.Height;
					}
				}
			}
			// An axis on which no point snapped at all takes the raw requested offset.
			if (noX) {
				newOffset.Width = offset.Width;
			}
			if (noY) {
				newOffset.Height = offset.Height;
			}
			bool keepOldX = false;
			bool keepOldY = false;
			// If X was snapped on the previous call, the new choice replaces that target only when
			// it scores lower than the old target does against the same request. With no new
			// target, the new strength counts as zero. Otherwise the previous compound width is
			// kept, and keepOldX leaves the current guide in place.
			if (this.lastSnappedXTo != SnappingOptions.None) {
				MeasurementUnit maxStrength = (lookedFor == SnappingOptions.None ? MeasurementUnit.Empty :
					UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[lookedFor], MeasurementUnitType.Inch));
				maxStrength = this.Viewer.ControlToPage(maxStrength);
				MeasurementUnit oldStrength =
					UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[this.lastSnappedXTo], MeasurementUnitType.Inch);
				oldStrength = this.Viewer.ControlToPage(oldStrength);
				MeasurementUnit modStrength = newOffset.Width - offset.Width;
				MeasurementUnit oldModStrength = this.CompoundOffset.Width - offset.Width;
				if (Math.Abs(modStrength.Inch) - maxStrength.Inch >= Math.Abs(oldModStrength.Inch) - oldStrength.Inch) {
					newOffset.Width = this.CompoundOffset.Width;
					keepOldX = true;
				} else {
					this.lastSnappedXTo = lookedFor;
				}
			} else {
				this.lastSnappedXTo = lookedFor;
			}
			// When no target remains on X, the raw width is used. This includes the case where
			// every candidate failed the direction check, so newOffset still held the old compound
			// width.
			if (this.lastSnappedXTo == SnappingOptions.None) {
				newOffset.Width = offset.Width;
			}
			// Same hysteresis as for X, using lookedForHorz and lastSnappedYTo.
			if (this.lastSnappedYTo != SnappingOptions.None) {
				MeasurementUnit maxStrength = (lookedForHorz == SnappingOptions.None ? MeasurementUnit.Empty :
					UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[lookedForHorz], MeasurementUnitType.Inch));
				maxStrength = this.Viewer.ControlToPage(maxStrength);
				MeasurementUnit oldStrength =
					UnitPixel.FromPixel(this.Viewer.Page.SnappingStrength[this.lastSnappedYTo], MeasurementUnitType.Inch);
				oldStrength = this.Viewer.ControlToPage(oldStrength);
				MeasurementUnit modStrength = newOffset.Height - offset.Height;
				MeasurementUnit oldModStrength = this.CompoundOffset.Height - offset.Height;
				if (Math.Abs(modStrength.Inch) - maxStrength.Inch >= Math.Abs(oldModStrength.Inch) - oldStrength.Inch) {
					newOffset.Height = this.CompoundOffset.Height;
					keepOldY = true;
				} else {
					this.lastSnappedYTo = lookedForHorz;
				}
			} else {
				this.lastSnappedYTo = lookedForHorz;
			}
			if (this.lastSnappedYTo == SnappingOptions.None) {
				newOffset.Height = offset.Height;
			}
			// When X took a new result, horzGuide is rebuilt. For a Guide or DynamicGuide snap,
			// the guide found at the snapped X world coordinate is stored only if it is not always
			// visible. Draw and BoundingRectangle then show it.
			if (!keepOldX) {
				this.horzGuide = null;
				if (this.lastSnappedXTo == SnappingOptions.Guide) {
					MeasurementUnit worldCoord = this.Viewer.Page.PageToWorld(adjustedPoint.X);
					Guide guide = this.Viewer.Page.HorizontalGuides[worldCoord];
					if (guide != null && !guide.AlwaysVisible) {
						this.horzGuide = guide;
					}
				} else if (this.lastSnappedXTo == SnappingOptions.DynamicGuide) {
					MeasurementUnit worldCoord = this.Viewer.Page.PageToWorld(adjustedPoint.X);
					Guide guide = this.Viewer.Page.HorizontalDynamicGuides[worldCoord];
					if (guide != null && !guide.AlwaysVisible) {
						this.horzGuide = guide;
					}
				}
			}
			// Same guide lookup for Y, using the vertical guide collections and vertGuide.
			if (!keepOldY) {
				this.vertGuide = null;
				if (this.lastSnappedYTo == SnappingOptions.Guide) {
					MeasurementUnit worldCoord = this.Viewer.Page.PageToWorld(adjustedPoint.Y);
					Guide guide = this.Viewer.Page.VerticalGuides[worldCoord];
					if (guide != null && !guide.AlwaysVisible) {
						this.vertGuide = guide;
					}
				} else if (this.lastSnappedYTo == SnappingOptions.DynamicGuide) {
					MeasurementUnit worldCoord = this.Viewer.Page.PageToWorld(adjustedPoint.Y);
					Guide guide = this.Viewer.Page.VerticalDynamicGuides[worldCoord];
					if (guide != null && !guide.AlwaysVisible) {
						this.vertGuide = guide;
					}
				}
			}
			return newOffset;
		}

		/// <summary>
		/// Holding Alt turns snapping off. Otherwise any element in ElementsToMove that refuses
		/// snapping turns it off for the whole selection. Without a viewer or page, only the Alt
		/// check applies.
		/// </summary>
		public virtual bool CanSnap() {
			if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt) {
				return false;
			}
			if ((this.Viewer != null) && (this.Viewer.Page != null)) {
				foreach (Element element in this.ElementsToMove) {
					if (!element.CanSnap()) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Rebuilds all per-selection state from the page's current selection: the elements to
		/// move, the immovable elements that may still go along, the selection and rendering bounds
		/// in page units, the ghost shape and the snapping points. Everything is cleared first.
		/// With no page or an empty selection, it all stays empty.
		/// </summary>
		protected virtual void CollectElementsToMove() {
			this.elementsToMove.Clear();
			this.elementsToMoveEnforced.Clear();
			this.elementsToMoveInZOrder = null;
			if (this.shapeCombinedElements != null) {
				this.shapeCombinedElements.Dispose();
				this.shapeCombinedElements = null;
			}
			this.rectSelectionBounds = Rectangle2D.Empty;
			this.rectRenderingBounds = Rectangle2D.Empty;
			this.snappingPoints.Clear();
			if ((this.Viewer != null) && (this.Viewer.Page != null) &&
				(this.Viewer.Page.SelectedElements.Count != 0)) {
				this.elementsToMove.AddRange(this.Viewer.Page.SelectedElements);
				// Allow some selected lines to be in the element selection but enforced
				this.canMoveSelectedElements = true;
				// An element that can move on neither axis is tolerated only if it is a line or
				// routing line whose plug points are all glued to owned element points, with at
				// least one owner also being moved. Such elements go into elementsToMoveEnforced.
				// Example: a line glued at both ends with one end's shape selected is kept; a line
				// with a free end blocks the move, and ExecuteMove then refuses every offset.
				foreach (Element element in this.elementsToMove) {
					if (!element.CanMoveX() && !element.CanMoveY()) {
						bool foundInList = false;
						if ((element is ElementLine) || (element is ElementRoutingLine)) {
							bool complete = false;
							bool full = true;
							foreach (PlugPoint point in element.PlugPoints) {
								if ((point.ConnectedTo == null) ||
									(((ElementPoint)point.ConnectedTo).Owner == null)) {
									full = false;
									break;
								}
								if (!complete && this.elementsToMove.Contains(((ElementPoint)
									point.ConnectedTo).Owner)) {
									complete = true;
								}
							}
							if (full) {
								if (complete) {
									foundInList = true;
								}
							} else {
								foundInList = false;
							}
						}
						// Class CanMoveX or CanMoveY returned false
						if (!foundInList) {
							this.canMoveSelectedElements = false;
							break;
						}
						this.elementsToMoveEnforced.Add(element);
					}
				}
				// Each element's bounds and its render area (including element points) are
				// converted from its container to page coordinates and merged. rectSelectionBounds
				// drives the frame, the snapping points and where the bitmap is placed;
				// rectRenderingBounds drives the redraw area.
				if (this.canMoveSelectedElements) {
					foreach (Element element in this.elementsToMove) {
						IGeometryPrimitive geometry = element.Bounds;
						IGeometryPrimitive pageGeometry = CoordinateConverter.ContainerToPage(element, geometry);
						this.rectSelectionBounds.Union(pageGeometry.Bounds);
						geometry = element.GetRenderArea(typeof(ElementPoint));
						pageGeometry = CoordinateConverter.ContainerToPage(element, geometry);
						this.rectRenderingBounds.Union(pageGeometry.Bounds);
					}
					// A ghost shape is built only for fewer than 20 elements; with more,
					// shapeCombinedElements stays null and Draw shows only the frame. The op count
					// adds a shape's primitives, a container's children, or 1 for any other
					// element, and stops as soon as it passes 50.
					if (this.elementsToMove.Count < 20) {
						int maxOpsToConvertToShape = 50;
						int ops = 0;
						foreach (Element element in this.elementsToMove) {
							if (element is Shape) {
								ops += (element as Shape).Primitives.Count;
							} else if (element is IElementContainer) {
								ops += (element as IElementContainer).Elements.Count;
							} else {
								ops++;
							}
							if (ops > maxOpsToConvertToShape) {
								break;
							}
						}
						// Above 50 ops the ghost is one rectangle primitive per element's bounds,
						// each with that element's opacity. Otherwise the elements' full geometry
						// is combined into the shape.
						if (ops > maxOpsToConvertToShape) {
							this.shapeCombinedElements = new Shape();
							foreach (Element element in this.elementsToMove) {
								Rectangle2D bounds = element.Bounds;
								bounds.Offset(-this.shapeCombinedElements.GetFrameRectangleBounds().Location);
								ShapePrimitive primitive = new ShapePrimitive(this.shapeCombinedElements, bounds);
								primitive.Opacity = element.Opacity;
								this.shapeCombinedElements.Primitives.Add(primitive);
							}
						} else {
							this.shapeCombinedElements = new Shape();
							this.shapeCombinedElements.Combine(this.elementsToMove, false, false);
						}
						if (this.shapeCombinedElements != null) {
							// If only one element was selected, the ghost element should
							// mimic the original element in graphic properties and
							// connection points as much as possible.
							if (this.elementsToMove.Count == 1) {
								Element element = this.elementsToMove[0];
								// Each non-dynamic connection point is cloned unlocked. Its offset
								// is cleared before it is added, so the Location read afterwards
								// is taken without an offset. The final offset is the gap from
								// that location to the original point's world position. The pin
								// point below is placed the same way.
								foreach (ConnectionPoint point in element.ConnectionPoints) {
									if (!(point is DynamicConnectionPoint)) {
										ConnectionPoint newPoint = point.Clone() as ConnectionPoint;
										newPoint.Locked = false;
										newPoint.Offset = Point2DExtended.Empty;
										this.shapeCombinedElements.ConnectionPoints.Add(newPoint);
										newPoint.Offset = new Point2DExtended(CoordinateConverter.ContainerToWorld(
											element, point.Location) - newPoint.Location);
									}
								}
								this.shapeCombinedElements.PinPoint.PositionType = element.PinPoint.PositionType;
								this.shapeCombinedElements.PinPoint.Offset = Point2DExtended.Empty;
								this.shapeCombinedElements.PinPoint.Offset = new Point2DExtended(CoordinateConverter.ContainerToWorld(
									element, element.PinPoint.Location) - this.shapeCombinedElements.PinPoint.Location);
								// The ghost copies the element's show flags. Pin point, connection
								// points and geometry control points that show in the selected
								// state are also turned on for the normal state.
								this.shapeCombinedElements.Behavior.ShowInNormalState = element.Behavior.ShowInNormalState;
								this.shapeCombinedElements.Behavior.ShowInSelectedState = element.Behavior.ShowInSelectedState;
								if ((this.shapeCombinedElements.Behavior.ShowInSelectedState & ShowElementAttributes.PinPoint) != 0) {
									this.shapeCombinedElements.Behavior.ShowInNormalState |= ShowElementAttributes.PinPoint;
								}
								if ((this.shapeCombinedElements.Behavior.ShowInSelectedState & ShowElementAttributes.ConnectionPoints) != 0) {
									this.shapeCombinedElements.Behavior.ShowInNormalState |= ShowElementAttributes.ConnectionPoints;
								}
								if ((this.shapeCombinedElements.Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0) {
									this.shapeCombinedElements.Behavior.ShowInNormalState |= ShowElementAttributes.GeometryControlPoints;
								}
								if (element is PrimitiveElement) {
									this.shapeCombinedElements.Behavior.ShowInNormalState |= ShowElementAttributes.Frame |
										ShowElementAttributes.Frame;
								}
								// A single element's ghost uses half that element's opacity; a
								// multi-element ghost uses a fixed 0.5.
								this.shapeCombinedElements.Opacity = element.Opacity / 2;
							} else {
								this.shapeCombinedElements.Behavior.ShowInNormalState |= ShowElementAttributes.Frame |
									ShowElementAttributes.Frame;
								this.shapeCombinedElements.Opacity = 0.5F;
							}
							// The ghost is scaled uniformly about the origin by the page size
							// scale value.
							float scale = (float)this.Viewer.Page.PageSize.Scale.Value;
							this.shapeCombinedElements.Scale(scale, scale, Point2D.Empty);
						}
					}
					// Snapping points are fixed here, using the CanSnap answer at collection time.
					// A single open primitive element offers its plug points. Any other single
					// element offers its frame's top-left, centre and bottom-right. A single
					// element also always offers its pin point and its non-dynamic connection
					// points. Several elements offer only the three frame points.
					if (this.CanSnap()) {
						if (this.elementsToMove.Count == 1) {
							Element element = this.elementsToMove[0];
							if ((element is PrimitiveElement) && !((element as PrimitiveElement).IsClosedFigure)) {
								// Add plug points to the gluing points
								SnappingOptions lineSnap = this.Viewer.Page.SnappingPoints[SnappingPointType.PlugPoints];
								foreach (PlugPoint point in element.PlugPoints) {
									Point2D location = CoordinateConverter.ContainerToPage(element, point.Location);
									this.snappingPoints.Add(new SnappingPoint(location,
										lineSnap, true));
								}
							} else {
								this.snappingPoints.Add(new SnappingPoint(this.rectSelectionBounds.Location,
									this.Viewer.Page.SnappingPoints[SnappingPointType.FrameTopLeft], true));
								this.snappingPoints.Add(new SnappingPoint(this.rectSelectionBounds.Center,
									this.Viewer.Page.SnappingPoints[SnappingPointType.FrameCenter], true));
								this.snappingPoints.Add(new SnappingPoint(new Point2D(
									this.rectSelectionBounds.Right, this.rectSelectionBounds.Bottom),
									this.Viewer.Page.SnappingPoints[SnappingPointType.FrameBottomRight], true));
							}
							// Always offer the snapping of the element pin point
							Point2D pinLocation = CoordinateConverter.ContainerToPage(element, element.PinPoint.Location);
							this.snappingPoints.Add(new SnappingPoint(pinLocation,
								this.Viewer.Page.SnappingPoints[SnappingPointType.PinPoint], true));
							// Add connection points of the element, but not the dynamic ones
							SnappingOptions connectionSnap = this.Viewer.Page.SnappingPoints[SnappingPointType.ConnectionPoints];
							foreach (ConnectionPoint cp in element.ConnectionPoints) {
								if (cp is DynamicConnectionPoint) {
									continue;
								}
								Point2D location = CoordinateConverter.ContainerToPage(element, cp.Location);
								this.snappingPoints.Add(new SnappingPoint(location,
									connectionSnap, false));
							}
						} else {
							// For multiple elements, just offer the snapping of this head and tail of the selection region
							this.snappingPoints.Add(new SnappingPoint(this.rectSelectionBounds.Location,
								this.Viewer.Page.SnappingPoints[SnappingPointType.FrameTopLeft], true));
							this.snappingPoints.Add(new SnappingPoint(this.rectSelectionBounds.Center,
								this.Viewer.Page.SnappingPoints[SnappingPointType.FrameCenter], true));
							this.snappingPoints.Add(new SnappingPoint(new Point2D(
								this.rectSelectionBounds.Right, this.rectSelectionBounds.Bottom),
								this.Viewer.Page.SnappingPoints[SnappingPointType.FrameBottomRight], true));
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the interactive drawing onto a graphics object.
		/// </summary>
		[Description("Draws the interactive drawing onto a graphics object.")]
		public override void Draw(Graphics graphics) {
			// Draws the ghost, the selection frame and any hit guide in page inches, inside a
			// saved graphics state that is restored at the end.
			GraphicsState gs = graphics.Save();
			MeasurementUnitType unit = MeasurementUnitType.Inch;
			using (RenderToScreenEngine engine = new RenderToScreenEngine(graphics, unit)) {
				GdiGraphics g = engine.Graphics as GdiGraphics;
				g.ZoomLevel = (float)this.Viewer.AdjustedZoomLevel;
				Rectangle2D view = this.Viewer.Page.PageView.ViewRectangle;
				PointF point = view.Location.ToPointF(unit);
				SizeF moved = this.CompoundOffset.ToSizeF(unit);
				// Subtracting the offset from the origin shifts everything drawn in page
				// coordinates by that offset. Example: view at (2,3) inches and offset (1,0) give
				// origin (1,3), so a shape at page x=5 appears where page x=6 would.
				point.X -= moved.Width;
				point.Y -= moved.Height;
				g.Origin = point;
				RectangleF area = this.rectRenderingBounds.ToRectangleF(unit);
				g.RenderArea = area;
				// The ghost is drawn only once the selection has actually moved. At most 7
				// primitives, or a zoomed area of at least 500 by 500 pixels, render directly.
				// Otherwise the ghost is rendered once into a premultiplied ARGB bitmap, kept in
				// imageCombinedElements, and redrawn unscaled on later calls.
				if (!this.CompoundOffset.IsEmpty && (this.shapeCombinedElements != null)) {
					// size is the rendering bounds in device pixels scaled by the zoom percentage.
					// Example: 2 by 1 inches at 96 DPI and zoom 150 gives 288 by 144, far below
					// 250000 square pixels, so a ghost with more than 7 primitives uses the
					// bitmap.
					SizeF size = this.rectRenderingBounds.ToRectangleF(engine.Graphics.DpiX, engine.Graphics.DpiY).Size;
					size.Width *= (float)(engine.Graphics.ZoomLevel/100);
					size.Height *= (float)(engine.Graphics.ZoomLevel/100);
					if ((this.shapeCombinedElements.Primitives.Count <= 7) || (size.Width * size.Height >= (500.0F * 500.0F))) {
						this.shapeCombinedElements.Render(engine);
					} else {
						if (this.imageCombinedElements == null) {
							this.imageCombinedElements = new Bitmap((int)Math.Ceiling(size.Width),
								(int)Math.Ceiling(size.Height), PixelFormat.Format32bppPArgb);
							using (Graphics iGraphics = Graphics.FromImage(this.imageCombinedElements)) {
								using (RenderToScreenEngine iEngine = new RenderToScreenEngine(iGraphics, unit)) {
									iEngine.Graphics.ShadowOffset = engine.Graphics.ShadowOffset;
									iEngine.Graphics.ZoomLevel = engine.Graphics.ZoomLevel;
									iEngine.Graphics.Origin = PointF.Empty;
									iEngine.Graphics.RenderArea = new RectangleF(PointF.Empty, area.Size);
									// Moving the ghost shape itself by minus the selection's
									// top-left puts that corner at the bitmap origin.
									this.shapeCombinedElements.Move(-this.rectSelectionBounds.X, -this.rectSelectionBounds.Y);
									this.shapeCombinedElements.Render(iEngine);
								}
							}
						}
						if (this.imageCombinedElements != null) {
							// The bitmap is drawn at zoom 100 with an empty origin so that control
							// coordinates apply directly: the selection's top-left plus the
							// compound offset, converted from page to control. The graphics state
							// is restored afterwards.
							IRenderGraphicsState engineState = engine.Graphics.SaveState();
							engine.Graphics.ZoomLevel = 100;
							engine.Graphics.Origin = PointF.Empty;
							Point2D loc = this.rectSelectionBounds.Location;
							loc.Offset(this.CompoundOffset);
							engine.Graphics.DrawUnscaledImage(this.imageCombinedElements,
								this.Viewer.PageToControl(loc).ToPointF(unit));
							engine.Graphics.RestoreState(engineState);
						}
					}
				}
				ZoomLevel zoom = g.ZoomLevel;
				bool drawFrame = true;
				// For a single element, the frame is drawn only if the element shows a frame in
				// either state; a multi-element selection always gets the frame.
				if (drawFrame && (this.ElementsToMove.Count == 1)) {
					// Trying to figure out if the element frame logic below could be turned off...
					Element element = this.ElementsToMove[0];
					drawFrame = element.HasVisibleFrame(false) ||
						element.HasVisibleFrame(true);
				}
				if (drawFrame) {
					g.OutlineProperties = Element.FrameOutlineProperties;
					g.OutlineProperties.Color = Element.FrameNormalColor;
					// Above 100% zoom the outline weight is passed through zoom.ZoomedToOriginal;
					// the guide outline below does the same.
					if (zoom.Value > 100) {
						g.OutlineProperties.Weight = new LineWeight(zoom.ZoomedToOriginal(g.OutlineProperties.Weight.Weight));
					}
					this.rectSelectionBounds.RenderOutline(g);
				}
				// Guides are drawn across the whole view with the origin reset to the view's
				// location, so they are not shifted by the move offset. horzGuide draws at a fixed
				// x from top to bottom; vertGuide at a fixed y from left to right. Each uses its
				// own colour when one is set.
				if ((this.horzGuide != null) || (this.vertGuide != null)) {
					area = view.ToRectangleF(unit);
					g.Origin = area.Location;
					g.RenderArea = area;
					g.OutlineProperties = this.Viewer.Page.GuideOutlineProperties;
					if (zoom.Value > 100) {
						g.OutlineProperties.Weight = new LineWeight(zoom.ZoomedToOriginal(g.OutlineProperties.Weight.Weight));
					}
					if (this.horzGuide != null) {
						if (this.horzGuide.Color != Color.Empty) {
							g.OutlineProperties.Color = this.horzGuide.Color;
						}
						MeasurementUnit pageUnit = this.Viewer.Page.WorldToPage(this.horzGuide.Location);
						Point2D fromPoint = new Point2D(pageUnit, view.Top);
						Point2D toPoint = new Point2D(pageUnit, view.Bottom);
						g.DrawLine(fromPoint.ToPointF(unit), toPoint.ToPointF(unit));
					}
					if (this.vertGuide != null) {
						if (this.vertGuide.Color != Color.Empty) {
							g.OutlineProperties.Color = this.vertGuide.Color;
						}
						MeasurementUnit pageUnit = this.Viewer.Page.WorldToPage(this.vertGuide.Location);
						Point2D fromPoint = new Point2D(view.Left, pageUnit);
						Point2D toPoint = new Point2D(view.Right, pageUnit);
						g.DrawLine(fromPoint.ToPointF(unit), toPoint.ToPointF(unit));
					}
				}
			}
			graphics.Restore(gs);
		}

		/// <summary>
		/// Turns a pixel offset, measured from the gesture start, into the compound offset in page
		/// units. It snaps the offset and, for a single element, trims it to what the element
		/// allows. interactiveOffset is rewritten in place to the pixel value actually used.
		/// Returns false, leaving the compound offset unchanged, when there is no viewer, when the
		/// selection cannot move, or when a single element can move on neither axis.
		/// </summary>
		private bool ExecuteMove(ref Size interactiveOffset, bool viaKeyboard) {
			if (this.Viewer == null) {
				return false;
			}
			if (!this.canMoveSelectedElements) {
				return false;
			}
			MeasurementUnitType pageUnitType = (this.Viewer.Page == null ? default(MeasurementUnitType) :
				this.Viewer.Page.PageUnitType);
			// The pixels become a size in the page's unit type at the viewer's DPI; with no page
			// the default unit type is used.
			Size2D offset = new Size2D(interactiveOffset, this.Viewer.DpiX, this.Viewer.DpiY, pageUnitType);
			// An empty offset skips conversion, snapping and the limits, and simply becomes the
			// compound offset.
			if (!interactiveOffset.IsEmpty) {
				offset = this.Viewer.ControlToPage(offset);
				if (this.CanSnap()) {
					Size2D newOffset = this.AdjustOffsetForSnapping(offset, viaKeyboard);
					// If adjusted for snapping, update the interactive offset
					if (newOffset != offset) {
						offset = newOffset;
						newOffset = this.Viewer.PageToControl(newOffset);
						interactiveOffset = new Size((int)Math.Round(UnitPixel.ToPixel(
							newOffset.Width, this.Viewer.DpiX).Value),
							(int)Math.Round(UnitPixel.ToPixel(newOffset.Height,
							this.Viewer.DpiY).Value));
					}
				}
				// Now check if all elements can still be moved if each is moved independently.
				// This additional logic helps eliminate or minimize fractional move results that 
				// cause some lines (and NOT others) to be repositioned when the user drags a selection
				// or hits the key to nudge the movement by the display unit. For example, if we move
				// the selection of 2 lines to have its top iand bottom connection points shifted
				// by 2 inches, or a distance represented by 2 display units, AND one of the lines
				// is a vertical line, that one line will be moved the exact amount, while the other
				// line will be moved by a fractional amount to keep the orientation on-axis. This
				// code helps pick the best resolution.
				if (!offset.IsEmpty) {
					// Enforced elements are skipped. Every other element is tested with the offset
					// converted to its container's coordinates. Only a single selected element
					// trims the offset: keep only X if X alone is allowed, else keep only Y, else
					// cancel and return false. Multi-element offsets are left as they are;
					// elements that refuse them are left out at commit.
					for (int index = 0; index < this.ElementsToMove.Count; index++) {
						Element element = this.ElementsToMove[index];
						if (!this.ElementsToMoveEnforced.Contains(element)) {
							Size2D containerOffset = CoordinateConverter.PageToContainer(element, offset);
							if (!element.CanMove(containerOffset.Width, containerOffset.Height)) {
								// fix the dimension that the subclass said failed
								if (element.CanMove(containerOffset.Width, MeasurementUnit.Empty)) {
									if (this.elementsToMove.Count == 1) {
										interactiveOffset.Height = 0;
										offset.Height = MeasurementUnit.Empty;
									}
								} else if (element.CanMove(MeasurementUnit.Empty, containerOffset.Height)) {
									if (this.elementsToMove.Count == 1) {
										interactiveOffset.Width = 0;
										offset.Width = MeasurementUnit.Empty;
									}
								} else {
									// cannot move this dimension or the other dimension independently,
									// so cancel all movement
									if (this.elementsToMove.Count == 1) {
										interactiveOffset = Size.Empty;
										offset = Size2D.Empty;
										return false;
									}
								}
							}
						}
					}
				}
			}
			// compoundOffset is the single value that Draw, BoundingRectangle, UpdateRulerHints
			// and the commit all read. Suspect glue points are updated only for a single moved
			// element.
			this.compoundOffset = offset;
			if (this.ElementsToMove.Count == 1) {
				this.Viewer.UpdateSuspectGluePoints(this.ElementsToMove, this.compoundOffset);
			}
			this.UpdateRulerHints();
			return true;
		}

		/// <summary>
		/// Initializes the tool with the desktop host owner and page viewer.
		/// </summary>
		[Description("Initializes the tool with the desktop host owner and page viewer.")]
		public override void Initialize(DesktopHost owner, PageViewer viewer) {
			// Base initialization runs first so Viewer is set before the selection is collected.
			base.Initialize(owner, viewer);

			this.CollectElementsToMove();
		}

		/// <summary>
		/// Handles the double-click event for the editor.
		/// </summary>
		[Description("Handles the double-click event for the editor.")]
		public override IDesktopTool OnDoubleClick(Point mouse, MouseButtons button) {
			return this;
		}

		/// <summary>
		/// Commits when not cancelled and the offset is non-empty. The work runs inside a Move or
		/// Copy atomic action and between BeginUpdate and EndUpdate on the shared container. It
		/// copies the elements if copying, then moves them. Whether committed or cancelled, it then
		/// resets all per-gesture state.
		/// </summary>
		protected void OnFinishInteractiveSession(bool cancel) {
			if (!cancel) {
				Size2D offset = this.CompoundOffset;
				if (!offset.IsEmpty) {
					// Copying is decided at commit time from the modifier keys held at that
					// moment.
					bool duplicatingElements = ((Control.ModifierKeys & Keys.Control) == Keys.Control) &&
						this.Owner.FeatureEnabled("Diagram", "Element", "Copy");
					if (duplicatingElements) {
						ActionUtility.RaiseStartAtomicActionEvent(this.Owner.InstanceId, "Copy Element",
							"Copy an element on the page");
					} else {
						ActionUtility.RaiseStartAtomicActionEvent(this.Owner.InstanceId, "Move Element",
							"Move an element on the page");
					}
					int status = 0;
					try {
						Page page = this.Viewer.Page;
						// The update target is the container all moved elements share, or the page
						// when their containers differ.
						IElementContainer containerOfFirstForUpdate = this.ElementsToMove[0].Container;
						foreach (Element element in this.ElementsToMove) {
							// If element selection is not all in same container, use page as update object
							if (containerOfFirstForUpdate != element.Container) {
								containerOfFirstForUpdate = page;
								break;
							}
						}
						if (containerOfFirstForUpdate != null) {
							containerOfFirstForUpdate.BeginUpdate(true, false, duplicatingElements);
						}
						if (duplicatingElements) {
							// Selection change events are held back while duplicating and released
							// in the inner finally.
							page.SelectedElements.DelayCollectionChangedEvent(true, true);
						}
						try {
							SimpleElementCollection affectedElements = new SimpleElementCollection();
							if (duplicatingElements) {
								ElementClipping clipping = new ElementClipping();
								// The elements are copied in z order and pasted at the z order of
								// the first one, into the shared container when it is an
								// ElementContainer and onto the page otherwise.
								clipping.CopyElements(this.ElementsToMoveInZOrder);
								int zOrder = this.ElementsToMoveInZOrder[0].GetZOrder(containerOfFirstForUpdate);
								ArrayList duplicates = null;
								if (containerOfFirstForUpdate is ElementContainer) {
									duplicates = clipping.PasteToContainer(containerOfFirstForUpdate as ElementContainer, ref zOrder);
								} else {
									duplicates = clipping.PasteToPage(this.Viewer.Page, ref zOrder);
								}
								foreach (Element element in duplicates) {
									element.IsPartOfBulkMove = true;
								}
								Hashtable replacements = new Hashtable();
								// Duplicates are paired with originals by index, so the paste must
								// return them in z order. Each duplicate is put at its original's
								// location, converted through world coordinates when their
								// containers differ. It then replaces the original in both lists,
								// so the move below moves the copies and leaves the originals
								// where they were.
								for (int index = 0; index < duplicates.Count; index++) {
									Element original = this.ElementsToMoveInZOrder[index];
									Element duplicate = duplicates[index] as Element;
									Point2D location = original.Location;
									if (duplicate.Container != original.Container) {
										location = CoordinateConverter.ContainerToWorld(original, location);
										location = CoordinateConverter.WorldToContainer(duplicate, location);
									}
									duplicate.Location = location;
									replacements.Add(original, duplicate);
									int pos = this.ElementsToMove.IndexOf(original);
									this.ElementsToMove[pos] = duplicate;
									this.ElementsToMoveInZOrder[index] = duplicate;
								}
								foreach (Element element in duplicates) {
									element.IsPartOfBulkMove = false;
								}
								// affectedElements is filled only when copying, so the copies are
								// selected and only a copy triggers the scroll-into-view step
								// below.
								foreach (Element element in this.ElementsToMove) {
									if (element.Container != null) {
										affectedElements.Add(element);
									}
								}
								if (affectedElements.Count > 0) {
									PageFunctionality.SelectElements(affectedElements);
								}
							}
							SimpleElementCollection nonBusyElements = new SimpleElementCollection();
							// Only elements that accept the full offset in their container's
							// coordinates, plus enforced ones, are moved. BreakGluedPoints runs on
							// each before the move, with the whole moved set.
							foreach (Element element in this.ElementsToMove) {
								Size2D moveSize = CoordinateConverter.PageToContainer(element, this.CompoundOffset);
								if (element.CanMove(moveSize.Width, moveSize.Height) ||
									this.ElementsToMoveEnforced.Contains(element)) {
									this.Viewer.BreakGluedPoints(element, this.ElementsToMove);
									nonBusyElements.Add(element);
								}
							}
							if (nonBusyElements.Count > 0) {
								// Checked before moving: scrolling is considered only if the
								// selection started fully inside the view.
								bool keepWithinBounds = page.PageView.ViewRectangle.Contains(this.rectSelectionBounds);
								((IDiagramHost)this.Owner).CurrentInteractiveOperation = (duplicatingElements ?
									InteractiveOperation.MoveAndCopy : InteractiveOperation.Move);
								try {
									// The page offset is converted to world units. The flag passed
									// is true when enforced lines are included.
									// CurrentInteractiveOperation is set only for the duration of
									// the call and reset in finally.
									ElementFunctionality.MoveElements(nonBusyElements, page.PageToWorld(
										this.CompoundOffset), this.ElementsToMoveEnforced.Count > 0);
								} finally {
									((IDiagramHost)this.Owner).CurrentInteractiveOperation = InteractiveOperation.None;
								}
								this.Viewer.CommitSuspectGluePoints();

								// re-position view to make these elements visible if necessary
								if (keepWithinBounds) {
									// The alignment follows the signs of the offset. Example:
									// positive width and negative height (moved right and up) give
									// TopRight.
									ContentAlignment alignment = ContentAlignment.MiddleCenter;
									if (this.CompoundOffset.Width > MeasurementUnit.Empty) {
										if (this.CompoundOffset.Height > MeasurementUnit.Empty) {
											alignment = ContentAlignment.BottomRight;
										} else if (this.CompoundOffset.Height < MeasurementUnit.Empty) {
											alignment = ContentAlignment.TopRight;
										} else {
											alignment = ContentAlignment.MiddleRight;
										}
									} else if (this.CompoundOffset.Width < MeasurementUnit.Empty) {
										if (this.CompoundOffset.Height > MeasurementUnit.Empty) {
											alignment = ContentAlignment.BottomLeft;
										} else if (this.CompoundOffset.Height < MeasurementUnit.Empty) {
											alignment = ContentAlignment.TopLeft;
										} else {
											alignment = ContentAlignment.MiddleLeft;
										}
									} else {
										if (this.CompoundOffset.Height > MeasurementUnit.Empty) {
											alignment = ContentAlignment.BottomCenter;
										} else if (this.CompoundOffset.Height < MeasurementUnit.Empty) {
											alignment = ContentAlignment.TopCenter;
										} else {
											alignment = ContentAlignment.MiddleCenter;
										}
									}
									if (affectedElements.Count > 0) {
										PageFunctionality.EnsureVisible(affectedElements, alignment, false);
									}
								}
							}
						} finally {
							if (duplicatingElements) {
								page.SelectedElements.DelayCollectionChangedEvent(false, true);
							}
							if (containerOfFirstForUpdate != null) {
								containerOfFirstForUpdate.EndUpdate(true, false, duplicatingElements);
							}
						}
					} catch {
						// A failure sets status, so the end event is raised with true before the
						// exception is rethrown.
						status = -1;
						throw;
					} finally {
						ActionUtility.RaiseEndAtomicActionEvent(this.Owner.InstanceId, (status != 0));
					}
				}
			}
			// Runs on cancel and on commit alike. ResetRulerHints must come before snappingPoints
			// is cleared because it walks them. The ghost shape and bitmap are disposed so nothing
			// from this gesture is reused.
			this.Viewer.ClearSuspectGluePoints();
			this.ResetRulerHints();
			this.originalMousePosition = Point.Empty;
			this.compoundOffset = Size2D.Empty;
			this.lastPressedKey = Keys.None;
			this.lastPressedKeyCount = 0;
			this.movingViaKey = false;
			this.rectSelectionBounds = Rectangle2D.Empty;
			this.rectRenderingBounds = Rectangle2D.Empty;
			this.horzGuide = null;
			this.vertGuide = null;
			this.lastSnappedXTo = SnappingOptions.None;
			this.lastSnappedYTo = SnappingOptions.None;
			this.elementsToMove.Clear();
			this.elementsToMoveEnforced.Clear();
			this.elementsToMoveInZOrder = null;
			if (this.shapeCombinedElements != null) {
				this.shapeCombinedElements.Dispose();
				this.shapeCombinedElements = null;
			}
			if (this.imageCombinedElements != null) {
				this.imageCombinedElements.Dispose();
				this.imageCombinedElements = null;
			}
			this.snappingPoints.Clear();
		}

		/// <summary>
		/// Handles the key down event for the editor.
		/// </summary>
		[Description("Handles the key down event for the editor.")]
		public override IDesktopTool OnKeyDown(KeyEventArgs keys) {
			// Escape cancels. Returning null instead of this ends the session, just as OnKeyUp and
			// OnMouseUp return null when they finish.
			if (keys.KeyCode == Keys.Escape) {
				this.OnFinishInteractiveSession(true);
				return null;
			} else if (Control.MouseButtons == MouseButtons.None) {
				// moving via arrow keys!
				if (!this.movingViaKey) {
					this.movingViaKey = true;
					this.compoundOffset = Size2D.Empty;
				}
				// Repeats of the same key raise the count by 2, giving 1, 3, 5, and so on; a
				// different key restarts at 1.
				if (this.lastPressedKey == keys.KeyCode) {
					this.lastPressedKeyCount += 2;
				} else {
					this.lastPressedKey = keys.KeyCode;
					this.lastPressedKeyCount = 1;
				}
				Size arrowKeyOffset = Size.Empty;
				int offset = this.lastPressedKeyCount;
				// Without Alt, the step is the ruler grid unit in pixels times the count: Up and
				// Down use the horizontal ruler unit at DpiY, Left and Right the vertical one at
				// DpiX. Example: 0.25 inch at 96 DPI is 24 pixels, and a count of 3 gives 72. With
				// Alt, the step is the count in plain pixels.
				if ((Control.ModifierKeys & Keys.Alt) != Keys.Alt) {
					if ((keys.KeyCode == Keys.Up) || (keys.KeyCode == Keys.Down)) {
						UnitPixel xUnits = UnitPixel.ToPixel(this.Viewer.Page.
							GetRulerGridUnit(Orientation.Horizontal), this.Viewer.DpiY);
						offset = (int)Math.Round(xUnits.Value) * this.lastPressedKeyCount;
					} else {
						offset = (int)Math.Round(UnitPixel.ToPixel(this.Viewer.Page.
							GetRulerGridUnit(Orientation.Vertical), this.Viewer.DpiX).Value) *
							this.lastPressedKeyCount;
					}
				}
				// A grid unit that rounds to 0 pixels falls back to 1 pixel.
				if (offset == 0) {
					offset = 1;
				}
				// Keys other than the four arrows leave the offset empty, and ExecuteMove then
				// clears the compound offset.
				if (keys.KeyCode == Keys.Up) {
					arrowKeyOffset.Height = -offset;
				} else if (keys.KeyCode == Keys.Down) {
					arrowKeyOffset.Height = offset;
				} else if (keys.KeyCode == Keys.Left) {
					arrowKeyOffset.Width = -offset;
				} else if (keys.KeyCode == Keys.Right) {
					arrowKeyOffset.Width = offset;
				}
				if (!arrowKeyOffset.IsEmpty) {
					ZoomLevel zoom = this.Viewer.AdjustedZoomLevel;
					// Above 100% zoom the pixel step is scaled by the zoom and rounded away from
					// zero; for example 24 pixels at 150% becomes 36.
					if (zoom.Value > 100) {
						arrowKeyOffset.Width = (arrowKeyOffset.Width > 0 ? (int)Math.Ceiling((arrowKeyOffset.Width * zoom.Value) / 100) :
							(int)Math.Floor((arrowKeyOffset.Width * zoom.Value) / 100));
						arrowKeyOffset.Height = (arrowKeyOffset.Height > 0 ? (int)Math.Ceiling((arrowKeyOffset.Height * zoom.Value) / 100) :
							(int)Math.Floor((arrowKeyOffset.Height * zoom.Value) / 100));
					}
				}
				this.ExecuteMove(ref arrowKeyOffset, true);
			} else {
				// With a button held, a key only refreshes the cursor to Move or MoveCopy from the
				// Control key, unless the cursor is No because the move was refused.
				if (this.CurrentCursor != System.Windows.Forms.Cursors.No) {
					if (((Control.ModifierKeys & Keys.Control) == Keys.Control) &&
						this.Owner.FeatureEnabled("Diagram", "Element", "Copy")) {
						this.SetCurrentCursor(ElementPointCursorHelper.MoveCopy);
					} else {
						this.SetCurrentCursor(ElementPointCursorHelper.Move);
					}
				}
			}
			return this;
		}

		/// <summary>
		/// Handles the key press event for the editor.
		/// </summary>
		[Description("Handles the key press event for the editor.")]
		public override IDesktopTool OnKeyPress(KeyPressEventArgs keys) {
			return this;
		}

		/// <summary>
		/// Handles the key up event for the editor.
		/// </summary>
		[Description("Handles the key up event for the editor.")]
		public override IDesktopTool OnKeyUp(KeyEventArgs keys) {
			// Releasing a key commits a keyboard move. During a mouse drag it only refreshes the
			// cursor, as OnKeyDown does.
			if (this.movingViaKey) {
				this.OnFinishInteractiveSession(false);
				return null;
			} else {
				if (this.CurrentCursor != System.Windows.Forms.Cursors.No) {
					if (((Control.ModifierKeys & Keys.Control) == Keys.Control) &&
						this.Owner.FeatureEnabled("Diagram", "Element", "Copy")) {
						this.SetCurrentCursor(ElementPointCursorHelper.MoveCopy);
					} else {
						this.SetCurrentCursor(ElementPointCursorHelper.Move);
					}
				}
			}
			return this;
		}

		/// <summary>
		/// Handles the mouse down event for the editor.
		/// </summary>
		[Description("Handles the mouse down event for the editor.")]
		public override IDesktopTool OnMouseDown(Point mouse, MouseButtons button) {
			// A press starts a drag: later offsets are measured from this point, and the compound
			// offset starts empty.
			this.compoundOffset = Size2D.Empty;
			this.originalMousePosition = mouse;
			return this;
		}

		/// <summary>
		/// Handles the mouse move event for the editor.
		/// </summary>
		[Description("Handles the mouse move event for the editor.")]
		public override IDesktopTool OnMouseMove(Point mouse, MouseButtons button) {
			// Moves only while a button is held, with the offset always taken from the mouse-down
			// point. When ExecuteMove refuses, the cursor shows No.
			if ((this.Viewer != null) && (button != MouseButtons.None)) {
				Size interactiveOffset = new Size(mouse.X - this.originalMousePosition.X, mouse.Y - this.originalMousePosition.Y);
				if (this.ExecuteMove(ref interactiveOffset, false)) {
					if (((Control.ModifierKeys & Keys.Control) == Keys.Control) &&
						this.Owner.FeatureEnabled("Diagram", "Element", "Copy")) {
						this.SetCurrentCursor(ElementPointCursorHelper.MoveCopy);
					} else {
						this.SetCurrentCursor(ElementPointCursorHelper.Move);
					}
				} else {
					this.SetCurrentCursor(System.Windows.Forms.Cursors.No);
				}
			}
			return this;
		}

		/// <summary>
		/// Handles the mouse up event for the editor.
		/// </summary>
		[Description("Handles the mouse up event for the editor.")]
		public override IDesktopTool OnMouseUp(Point mouse, MouseButtons button) {
			// The release point is applied first. An empty final offset is treated as a cancel, so
			// a click without a move changes nothing but still resets the tool.
			this.OnMouseMove(mouse, button);
			this.OnFinishInteractiveSession(this.CompoundOffset.IsEmpty);
			return null;
		}

		/// <summary>
		/// Handles the mouse wheel event for the editor.
		/// </summary>
		[Description("Handles the mouse wheel event for the editor.")]
		public override IDesktopTool OnMouseWheel(Point mouse, int delta) {
			return this;
		}

		protected virtual void ResetCurrentCursor() {
			this.SetCurrentCursor(ElementPointCursorHelper.Move);
		}

		protected void ResetRulerHints() {
			// Only snapping points that carry both a horizontal and a vertical hint take part.
			foreach (SnappingPoint point in this.snappingPoints) {
				if ((point.HorizontalRulerHint != null) && (point.VerticalRulerHint != null)) {
					this.ResetRulerHints(point.HorizontalRulerHint, point.VerticalRulerHint);
				}
			}
		}

		protected void ResetRulerHints(RulerHint horzRulerHint, RulerHint vertRulerHint) {
			bool isDirty = false;
			// The redraw point is read from the hints before they are removed; redrawing happens
			// only if either hint was actually on a ruler.
			Point2D rulerHintPoint = new Point2D(horzRulerHint.Location, vertRulerHint.Location);
			if (this.Viewer.Page.HorizontalRuler.RulerHints.Contains(horzRulerHint)) {
				this.Viewer.Page.HorizontalRuler.RulerHints.Remove(horzRulerHint);
				isDirty = true;
			}
			if (this.Viewer.Page.VerticalRuler.RulerHints.Contains(vertRulerHint)) {
				this.Viewer.Page.VerticalRuler.RulerHints.Remove(vertRulerHint);
				isDirty = true;
			}
			if (isDirty) {
				this.Viewer.RedrawRulerHintArea(rulerHintPoint, false);
			}
		}

		/// <summary>
		/// Revokes the tool from the page viewer prematurely.
		/// </summary>
		[Description("Revokes the tool from the page viewer prematurely.")]
		public override void Revoke(bool cancel) {
			this.OnFinishInteractiveSession(cancel);
		}

		/// <summary>
		/// Null is rejected. The cursor is stored for CurrentCursor and pushed to the viewer when
		/// there is one.
		/// </summary>
		protected void SetCurrentCursor(Cursor cursor) {
			if (cursor == null) {
				throw new ArgumentNullException("cursor");
			}
			this.currentCursor = cursor;
			if (this.Viewer != null) {
				this.Viewer.Cursor = cursor;
			}
		}

		protected void UpdateRulerHints() {
			foreach (SnappingPoint point in this.snappingPoints) {
				if ((point.HorizontalRulerHint != null) && (point.VerticalRulerHint != null)) {
					// Each hint pair goes to its point's page location from collection time plus
					// the current compound offset.
					Point2D originalPoint = point.Location;
					originalPoint.Offset(this.CompoundOffset);
					this.UpdateRulerHintsForPoint(originalPoint, point.HorizontalRulerHint, point.VerticalRulerHint);
				}
			}
		}

		protected void UpdateRulerHintsForPoint(Point2D point, RulerHint horzRulerHint, RulerHint vertRulerHint) {
			// Hints are added to the rulers on first use. Both the old and the new positions are
			// redrawn so the hint vanishes from where it was.
			Point2D oldPoint = new Point2D(horzRulerHint.Location, vertRulerHint.Location);
			horzRulerHint.Location = point.X;
			vertRulerHint.Location = point.Y;
			if (!this.Viewer.Page.HorizontalRuler.RulerHints.Contains(horzRulerHint)) {
				this.Viewer.Page.HorizontalRuler.RulerHints.Add(horzRulerHint);
			}
			if (!this.Viewer.Page.VerticalRuler.RulerHints.Contains(vertRulerHint)) {
				this.Viewer.Page.VerticalRuler.RulerHints.Add(vertRulerHint);
			}
			this.Viewer.RedrawRulerHintArea(oldPoint, false);
			this.Viewer.RedrawRulerHintArea(point, false);
		}

		/// <summary>
		/// The bounding Rectangle for the tool's interactive drawing region.
		/// </summary>
		[Description("The bounding Rectangle for the tool's interactive drawing region.")]
		public override Rectangle BoundingRectangle {
			get {
				// Without a viewer the rectangle is empty.
				if (this.Viewer == null) {
					return Rectangle.Empty;
				}
				// The rendering bounds are grown by the frame outline weight, shifted by the
				// compound offset, converted to control pixels and rounded outward. A margin is
				// then added: 1 pixel, or ceil(zoom/100) above 100%, so 250% gives 3.
				Rectangle2D bounds = this.rectRenderingBounds;
				MeasurementUnit sizePage = Element.FrameOutlineProperties.Weight.Weight;
				bounds.Inflate(new Size2D(sizePage, sizePage));
				bounds.Offset((Point2D)this.CompoundOffset);
				RectangleF controlBounds = this.Viewer.PageToControl(bounds).ToRectangleF(this.Viewer.DpiX, this.Viewer.DpiY);
				Rectangle result = Rectangle.FromLTRB((int)Math.Floor(controlBounds.Left), (int)Math.Floor(controlBounds.Top),
					(int)Math.Ceiling(controlBounds.Right), (int)Math.Ceiling(controlBounds.Bottom));
				int pixelExpand = 1;
				if (this.Viewer.Page.ZoomLevel.Value > 100) {
					pixelExpand = (int)Math.Ceiling(this.Viewer.Page.ZoomLevel.Value / 100);
				}
				result.Inflate(pixelExpand, pixelExpand);
				Rectangle clientRectangle = this.Viewer.ClientRectangle;
				// While a guide is shown, the rectangle stretches to the client area on that
				// guide's axis so the full guide line is covered: horzGuide, drawn top to bottom,
				// widens the height; vertGuide the width. The height grows before Y moves, so
				// Bottom becomes the client top plus the new height.
				if (this.horzGuide != null) {
					if (result.Top > clientRectangle.Top) {
						result.Height += (result.Top - clientRectangle.Top);
						result.Y = clientRectangle.Y;
					}
					if (result.Bottom < clientRectangle.Bottom) {
						result.Height += (clientRectangle.Bottom - result.Bottom);
					}
				}
				if (this.vertGuide != null) {
					if (result.Left > clientRectangle.Left) {
						result.Width += (result.Left - clientRectangle.Left);
						result.X = clientRectangle.X;
					}
					if (result.Right < clientRectangle.Right) {
						result.Width += (clientRectangle.Right - result.Right);
					}
				}
				return result;
			}
		}

		protected Size2D CompoundOffset {
			get {
				return this.compoundOffset;
			}
		}

		/// <summary>
		/// The current cursor shape for the tool.
		/// </summary>
		[Description("The current cursor shape for the tool."),
		Browsable(false)]
		public override Cursor CurrentCursor {
			get {
				return this.currentCursor;
			}
		}

		protected SimpleElementCollection ElementsToMove {
			get {
				return this.elementsToMove;
			}
		}

		protected SimpleElementCollection ElementsToMoveEnforced {
			get {
				return this.elementsToMoveEnforced;
			}
		}

		protected SimpleElementCollection ElementsToMoveInZOrder {
			get {
				// Sorted lazily on first use. CollectElementsToMove and OnFinishInteractiveSession
				// clear it, and a copy replaces its entries with the duplicates in place.
				if (this.elementsToMoveInZOrder == null) {
					this.elementsToMoveInZOrder = PageFunctionality.SortElementsByZOrder(this.Viewer.Page, this.elementsToMove);
				}
				return this.elementsToMoveInZOrder;
			}
		}

		/// <summary>
		/// The notification flags for the tool.
		/// </summary>
		[Description("The notification flags for the tool.")]
		public override DesktopNotificationFlags NotificationFlags {
			get {
				return DesktopNotificationFlags.NotifyElement;
			}
		}

		/// <summary>
		/// The flag to indicate that the system should provide a button menu item to select this tool.
		/// </summary>
		[Description("The flag to indicate that the system should provide a button menu item to select this tool.")]
		public override bool ProvideToolSelection {
			get {
				return false;
			}
		}

		/// <summary>
		/// The virtual point flags for the tool.
		/// </summary>
		[Description("The virtual point flags for the tool.")]
		public override DesktopVirtualPointFlags VirtualPointFlags {
			get {
				return DesktopVirtualPointFlags.NoVirtualPoints;
			}
		}

		/// <summary>
		/// False when a selected element cannot move and is not a tolerated glued line; ExecuteMove
		/// then refuses every offset.
		/// </summary>
		private bool		canMoveSelectedElements = true;
		/// <summary>
		/// The move so far, in page units, measured from the mouse-down point or from the start of
		/// a keyboard move.
		/// </summary>
		private Size2D		compoundOffset			= Size2D.Empty;
		/// <summary>
		/// SizeAll is used until the first SetCurrentCursor call.
		/// </summary>
		private Cursor		currentCursor			= System.Windows.Forms.Cursors.SizeAll;
		private SimpleElementCollection elementsToMove = new SimpleElementCollection();
		private SimpleElementCollection elementsToMoveEnforced = new SimpleElementCollection();
		private SimpleElementCollection elementsToMoveInZOrder;
		private Guide		horzGuide;
		/// <summary>
		/// Bitmap of the ghost, built by Draw the first time it is needed and disposed when the
		/// session ends.
		/// </summary>
		private Image		imageCombinedElements;
		/// <summary>
		/// The last arrow key pressed and its step count, which decide how far a repeated key moves
		/// the selection.
		/// </summary>
		private Keys		lastPressedKey;
		private int			lastPressedKeyCount;
		/// <summary>
		/// The snap option held on each axis from the previous snapping call, used to keep a target
		/// until a clearly better one appears.
		/// </summary>
		private SnappingOptions lastSnappedXTo;
		private SnappingOptions lastSnappedYTo;
		/// <summary>
		/// True once an arrow key starts a move; key up then commits instead of only updating the
		/// cursor.
		/// </summary>
		private bool		movingViaKey;
		private Point		originalMousePosition	= Point.Empty;
		private Rectangle2D rectRenderingBounds = Rectangle2D.Empty;
		private Rectangle2D rectSelectionBounds = Rectangle2D.Empty;
		private Shape		shapeCombinedElements;
		/// <summary>
		/// SnappingPoint objects in page coordinates, taken from the selection when it was
		/// collected.
		/// </summary>
		private ArrayList	snappingPoints			= new ArrayList();
		private Guide		vertGuide;
	}
}
