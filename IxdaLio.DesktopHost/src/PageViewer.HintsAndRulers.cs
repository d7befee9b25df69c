using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel.Design;

using IxdaLio.DrariRix;
using IxdaLio.Rendering.GdiPlus;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DesktopHost.Tools;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// Control for viewing and editing the current page.
	/// </summary>
	public partial class PageViewer : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Shows the glue hint for specified glue point with specified graphics on the current page.
		/// </summary>
		/// <param name="gluePoint">The glue point to show the hint for.</param>
		/// <param name="graphics">The graphics to render the glue hint on.</param>
		protected void DrawGlueHint(VirtualGluePoint gluePoint, IRenderGraphics graphics)
		{
			// A fixed glue point with no connection point glues to the whole element, so the hint
			// frames the element's four corners; otherwise the hint is placed at the glue
			// location.
			if (!gluePoint.IsDynamic && gluePoint.ConnectionPoint == null)
			{
				Polygon glueArea = new Polygon();
				glueArea.Add(ElementPoint.CalculateLocationBasedOnPosition(gluePoint.Element, ElementPointPositionType.TopLeft));
				glueArea.Add(ElementPoint.CalculateLocationBasedOnPosition(gluePoint.Element, ElementPointPositionType.BottomLeft));
				glueArea.Add(ElementPoint.CalculateLocationBasedOnPosition(gluePoint.Element, ElementPointPositionType.BottomRight));
				glueArea.Add(ElementPoint.CalculateLocationBasedOnPosition(gluePoint.Element, ElementPointPositionType.TopRight));

				// The corner polygon is mapped back through the element's inverse transform so its
				// bounds form an untransformed frame, which DrawGlueHint transforms again when
				// drawing.
				Rectangle2D gluePointFrame = gluePoint.Element.GetInvertedGeometryPrimitive(glueArea).Bounds;

				this.DrawGlueHint(gluePointFrame, gluePoint.Element, gluePoint.IsDynamic, gluePoint.CanCommit(), graphics);
			}
			else
			{
				// Both the glue location and the centre proxy point are taken into the element's
				// untransformed space so their difference is a plain offset from the centre.
				Point2D element = gluePoint.Element.GetInvertedPoint(CoordinateConverter.PageToContainer(gluePoint.Element, gluePoint.Location));
				PlugPoint dynamicPlugPoint = PlugPoint.CreateProxy(gluePoint.Element, gluePoint.PlugPointType, ElementPointPositionType.Center);
				Point2D point2D = gluePoint.Element.GetInvertedPoint(dynamicPlugPoint.Location);
				Point2DExtended point2DExtended = new Point2DExtended(element - point2D);
				// The proxy plug point, moved by this offset, sits where the glue location is, so
				// its frame rectangle frames the hint there.
				dynamicPlugPoint.Offset = point2DExtended;

				DrawGlueHint(dynamicPlugPoint, Size2D.Empty, gluePoint.IsDynamic, gluePoint.CanCommit(), graphics);
			}
		}

		/// <summary>
		/// Shows the glue hint for specified glue point with specified offset and with specified graphics on the current page.
		/// </summary>
		/// <param name="gluePoint">The glue point to show the hint for.</param>
		/// <param name="offset">The offset to show the glue point at.</param>
		/// <param name="dynamic">A boolean indicating whether the glue point is dynamic or not.</param>
		/// <param name="graphics">The graphics to render the glue hint on.</param>
		protected virtual void DrawGlueHint(ElementPoint gluePoint, Size2D offset, bool @dynamic, bool allowGluing, IRenderGraphics graphics)
		{
			Rectangle2D rect = gluePoint.FrameRectangle;
			// The offset arrives in page units and is converted to the owner's container space and
			// then untransformed, to match the untransformed frame rectangle it moves.
			offset = CoordinateConverter.PageToContainer(gluePoint.Owner, offset);
			offset = gluePoint.Owner.GetInvertedVector(offset);
			rect.Offset((Point2D)offset);

			this.DrawGlueHint(rect, gluePoint.Owner, @dynamic, allowGluing, graphics);
		}

		/// <summary>
		/// Shows the glue hint for specified glue point frame with specified graphics on the current page.
		/// </summary>
		/// <param name="gluePointFrame">The frame where the glue point will on the page and that is used for calculating the size of the glue point at the current viewscale visible on the screen.</param>
		/// <param name="dynamic">A boolean indicating whether the glue point is dynamic or not.</param>
		/// <param name="graphics">The graphics to render the glue hint on.</param>
		protected virtual void DrawGlueHint(Rectangle2D gluePointFrame, Element element, bool @dynamic, bool allowGluing, IRenderGraphics graphics)
		{
			// Outline, transform and weight are changed below, so the state is saved here and
			// restored at the end.
			IRenderGraphicsState state = graphics.SaveState();

			graphics.OutlineProperties = GlueHintOutlineProperties;
			MeasurementUnit weight = new MeasurementUnit(2.5, MeasurementUnitType.Pixel);
			weight = new ZoomLevel(graphics.ZoomLevel).ZoomedToOriginal(weight);
			graphics.OutlineProperties.Weight = new LineWeight(weight);
			// The hint geometry is already converted to page coordinates, so any element transform
			// is cleared to avoid applying it twice.
			graphics.Transform = null;

			// The outline weight is kept at 2.5 screen pixels at any zoom, so a flat or zero-width
			// frame is widened to at least that weight to stay visible as a box.
			if (gluePointFrame.Height < weight)
				gluePointFrame = Rectangle2D.FromCenter(gluePointFrame.Center, new Size2D(gluePointFrame.Width, weight));

			if (gluePointFrame.Width < weight)
				gluePointFrame = Rectangle2D.FromCenter(gluePointFrame.Center, new Size2D(weight, gluePointFrame.Height));

			Size2D size = CoordinateConverter.ContainerToPage(element, gluePointFrame.Size);
			IGeometryPrimitive glueHintRect = CoordinateConverter.ContainerToPage(element, element.GetTransformedGeometryPrimitive(gluePointFrame));
			// Scale factors grow the hint by one outline weight per axis so the stroke lies
			// outside the glue point frame; for a 10 by 4 size with weight 2 this gives 12/10 and
			// 6/4.
			float scaleX = (float)new Scale(size.Width + graphics.OutlineProperties.Weight.Weight, size.Width).Value;
			float scaleY = (float)new Scale(size.Height + graphics.OutlineProperties.Weight.Weight, size.Height).Value;

			// Scaling about the bounds centre keeps the enlarged hint centred on the glue point.
			glueHintRect.Scale(scaleX, scaleY, glueHintRect.Bounds.Center);

			if (allowGluing)
				glueHintRect.RenderOutline(graphics);
			else
				// Show an X meaning forbidden (that gluing is not allowed)
			{
				new Line(new Point2D(glueHintRect.Bounds.Left, glueHintRect.Bounds.Top), new Point2D(glueHintRect.Bounds.Right, glueHintRect.Bounds.Bottom)).RenderOutline(graphics);
				new Line(new Point2D(glueHintRect.Bounds.Right, glueHintRect.Bounds.Top), new Point2D(glueHintRect.Bounds.Left, glueHintRect.Bounds.Bottom)).RenderOutline(graphics);
			}

			graphics.RestoreState(state);
		}

		/// <summary>
		/// Draws the specified render engine the content of the horizontal ruler area using the specified rect.
		/// </summary>
		/// <param name="engine">The engine to draw the ruler on.</param>
		/// <param name="rect">The rectangle where the ruler is placed.</param>
		protected virtual void DrawHorizontalRuler(IRenderEngine engine, Rectangle2D rect)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");

			if (!(this.Page == null))
			{
				MeasurementUnit width = rect.Width;
				if (!width.IsEmpty)
				{
					MeasurementUnit height = rect.Height;
					if (!height.IsEmpty)
					{
						MeasurementUnitType unitType = engine.Graphics.UnitType;

						ZoomLevel adjustedZoomLevel = this.AdjustedZoomLevel;

						// The ruler is rendered once into a cached bitmap only at an adjusted zoom
						// of 3 or more; below that it is drawn directly each time, and the cached
						// image is reused while the field stays non-null.
						if (this.imageHorzRuler == null && (double)adjustedZoomLevel >= 3)
						{

							SizeF imgSize = adjustedZoomLevel.OriginalToZoomed(rect.Size).ToSizeF(engine.Graphics.DpiX, engine.Graphics.DpiY);
							// One extra pixel on each side covers the rounding up of the zoomed
							// size, so the last ruler tick is not clipped.
							Bitmap rulerImage = new Bitmap((int)System.Math.Ceiling((double)imgSize.Width) + 1, (int)System.Math.Ceiling((double)imgSize.Height) + 1, PixelFormat.Format32bppPArgb);

							using (Graphics gr = Graphics.FromImage(rulerImage))
							{
								using (RenderToScreenEngine rulerEngine = new RenderToScreenEngine(gr, unitType))
								{
									rulerEngine.Graphics.Origin = rect.Location.ToPointF(unitType);
									// The zoom is narrowed to float precision before use, so the
									// cached image matches what the float-based drawing produces.
									rulerEngine.Graphics.ZoomLevel = (float)(double)adjustedZoomLevel;
									rulerEngine.Graphics.RenderArea = rect.ToRectangleF(unitType);

									this.Page.DrawHorizontalRuler(rulerEngine, rect, false);
								}
							}
							// The image is cached only once drawn: drawing the ruler can raise the page's
							// ruler change, which disposes the cached image.
							this.imageHorzRuler = rulerImage;
						}

						// Use image
						if (this.imageHorzRuler != null)
						{
							double originalZoom = engine.Graphics.ZoomLevel;
							// The bitmap already holds zoomed pixels, so zoom is set to 100 while
							// it is drawn and restored right after so later drawing is unaffected.
							engine.Graphics.ZoomLevel = 100;

							engine.Graphics.DrawUnscaledImage(this.imageHorzRuler, adjustedZoomLevel.OriginalToZoomed(rect.Location, this.Page.PageView.ViewRectangle.Location).ToPointF(unitType));
							engine.Graphics.ZoomLevel = originalZoom;
						}
						// Do not use image
						else
						{
							this.Page.DrawHorizontalRuler(engine, rect, false);
						}

						// Ruler hints are drawn after the ruler on every call, whether or not the
						// image is used, so they sit on top and follow the current state.
						this.Page.HorizontalRuler.RenderRulerHints(engine, rect, this.Page.PageSize.Scale, Orientation.Horizontal);
					}
				}
			}
		}

		/// <summary>
		/// Draws the specified render engine the content of the merge using the specified graphics.
		/// </summary>
		/// <param name="mergePoint">The merge point to draw the merge hint for.</param>
		/// <param name="graphics">The graphics to draw the merge on.</param>
		protected virtual void DrawMergeHint(PlugPoint mergePoint, IRenderGraphics graphics)
		{
			IRenderGraphicsState state = graphics.SaveState();

			graphics.Transform = null;
			graphics.FillProperties = MergeHintFillProperties;
			graphics.OutlineProperties = MergeHintOutlineProperties;

			IGeometryPrimitive mergeArea = CoordinateConverter.ContainerToPage(mergePoint.Owner, mergePoint.Owner.GetTransformedGeometryPrimitive(mergePoint.FrameRectangle));

			mergeArea.RenderFill(graphics);
			mergeArea.RenderOutline(graphics);

			graphics.RestoreState(state);
		}

		/// <summary>
		/// Draws the specified render engine the rulers using the specified view rect.
		/// </summary>
		/// <param name="engine">The engine to draw the rulers on.</param>
		/// <param name="viewRect">The rectangle where to include the rulers.</param>
		protected virtual void DrawRulers(IRenderEngine engine, Rectangle2D viewRect)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");

			if (!(this.Page == null))
			{
				MeasurementUnit width = viewRect.Width;
				if (!width.IsEmpty)
				{
					MeasurementUnit height = viewRect.Height;
					if (!height.IsEmpty)
					{
						IRenderGraphicsState state = engine.Graphics.SaveState();
						MeasurementUnitType unitType = engine.Graphics.UnitType;

						// The render area is set to the view before the ruler areas are
						// calculated, since those calculations take the engine as input.
						engine.Graphics.RenderArea = viewRect.ToRectangleF(unitType);

						Rectangle2D verticalRulerArea = this.Page.CalculateVerticalRulerArea(engine);
						Rectangle2D horizontalRulerArea = this.Page.CalculateHorizontalRulerArea(engine);
						Rectangle2D rulersCrossbarBoxArea = this.Page.CalculateRulersCrossbarBoxArea(engine);

						// Empty ruler areas are skipped, for example when a ruler is hidden.
						if (!verticalRulerArea.IsEmpty)
							this.DrawVerticalRuler(engine, verticalRulerArea);

						if (!horizontalRulerArea.IsEmpty)
							this.DrawHorizontalRuler(engine, horizontalRulerArea);

						if (!rulersCrossbarBoxArea.IsEmpty)
							this.DrawRulersCrossbarBox(engine, rulersCrossbarBoxArea);

						engine.Graphics.RestoreState(state);
					}
				}
			}
		}

		/// <summary>
		/// Draws the horizontal crossbar box using the specified render engine using the specified rect and.
		/// </summary>
		/// <param name="engine">The engine to draw the crossbar box on.</param>
		/// <param name="rect">The rectangle where the crossbar box is placed.</param>
		protected virtual void DrawRulersCrossbarBox(IRenderEngine engine, Rectangle2D rect)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");

			if (!(this.Page == null))
			{
				MeasurementUnit width = rect.Width;
				if (!width.IsEmpty)
				{
					MeasurementUnit height = rect.Height;
					if (!height.IsEmpty)
					{
						this.Page.DrawRulersCrossbarBox(engine, rect);
					}
				}
			}
		}

		/// <summary>
		/// Draws the specified render engine the content of the vertical ruler area using the specified rect.
		/// </summary>
		/// <param name="engine">The engine to draw the ruler on.</param>
		/// <param name="rect">The rectangle where the ruler is placed.</param>
		protected virtual void DrawVerticalRuler(IRenderEngine engine, Rectangle2D rect)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");

			if (!(this.Page == null))
			{

				MeasurementUnit width = rect.Width;
				if (!width.IsEmpty)
				{
					MeasurementUnit height = rect.Height;
					if (!height.IsEmpty)
					{
						MeasurementUnitType unitType = engine.Graphics.UnitType;

						ZoomLevel adjustedZoomLevel = this.AdjustedZoomLevel;

						// Same caching rule as the horizontal ruler: built once at adjusted zoom 3
						// or above, drawn directly otherwise.
						if (this.imageVertRuler == null && (double)adjustedZoomLevel >= 3)
						{
							SizeF imgSize = adjustedZoomLevel.OriginalToZoomed(rect.Size).ToSizeF(engine.Graphics.DpiX, engine.Graphics.DpiY);
							// One extra pixel per axis covers rounding of the zoomed size.
							Bitmap rulerImage = new Bitmap((int)System.Math.Ceiling((double)imgSize.Width) + 1, (int)System.Math.Ceiling((double)imgSize.Height) + 1, PixelFormat.Format32bppPArgb);

							using (Graphics gr = Graphics.FromImage(rulerImage))
							{
								using (RenderToScreenEngine rulerEngine = new RenderToScreenEngine(gr, unitType))
								{
									rulerEngine.Graphics.Origin = rect.Location.ToPointF(unitType);
									rulerEngine.Graphics.ZoomLevel = (float)(double)adjustedZoomLevel;
									rulerEngine.Graphics.RenderArea = rect.ToRectangleF(unitType);

									this.Page.DrawVerticalRuler(rulerEngine, rect, false);
								}
							}
							// The image is cached only once drawn: drawing the ruler can raise the page's
							// ruler change, which disposes the cached image.
							this.imageVertRuler = rulerImage;
						}

						// Use image
						if (this.imageVertRuler != null)
						{
							double originalZoom = engine.Graphics.ZoomLevel;
							// Zoom is forced to 100 so the already zoomed bitmap is not scaled
							// twice, and restored afterwards.
							engine.Graphics.ZoomLevel = 100;

							engine.Graphics.DrawUnscaledImage(this.imageVertRuler, adjustedZoomLevel.OriginalToZoomed(rect.Location, this.Page.PageView.ViewRectangle.Location).ToPointF(unitType));
							engine.Graphics.ZoomLevel = originalZoom;
						}
						// Do not use image
						else
						{
							this.Page.DrawVerticalRuler(engine, rect, false);
						}


						// Hints go on top of the ruler image or the directly drawn ruler alike.
						this.Page.VerticalRuler.RenderRulerHints(engine, rect, this.Page.PageSize.Scale, Orientation.Vertical);
					}
				}
			}
		}

		/// <summary>
		/// Occures when the hints set the virtual mouse position.
		/// </summary>
		/// <param name="point">The point where the virtual mouse position will be updated.</param>
		/// <param name="graphics">The graphics to draw the virtual mouse position on.</param>
		protected internal virtual void DrawVirtualMousePositionHint(Point point, IRenderGraphics graphics)
		{
			// The pointer hint is drawn only while the point lies inside the control.
			if (this.ClientRectangle.Contains(point))
			{
				IRenderGraphicsState state = graphics.SaveState();

				ZoomLevel zoomLevel = new ZoomLevel(graphics.ZoomLevel);

				graphics.OutlineProperties = VirtualMouseHintOutlineProperties;
				// Dividing the normal weight by the zoom keeps the outline the same on-screen
				// thickness at any zoom.
				graphics.OutlineProperties.Weight = new LineWeight(zoomLevel.ZoomedToOriginal(LineWeight.Normal.Weight));
				graphics.FillProperties = VirtualMouseHintFillProperties;

				Point2D location = new Point2D((PointF)point, DpiX, DpiY, MeasurementUnitType.Pixel);
				location = ControlToPage(location);
				Size2D pageHintAreaSize = ControlToPage(this.HintAreaSize);

				Rectangle2D frameRect = Rectangle2D.FromCenter(location, pageHintAreaSize);

				// The filled ellipse is half the width and height of the frame and shares its
				// centre.
				Rectangle2D ellipseRect = Rectangle2D.FromCenter(location, new Size2D(frameRect.Width / 2, frameRect.Height / 2));

				graphics.Transform = null;

				frameRect.RenderOutline(graphics);
				new IxdaLio.DrariRix.Geometry2D.Ellipse(ellipseRect).RenderFill(graphics);

				graphics.RestoreState(state);
			}
		}

		/// <summary>
		/// Draws the specified render engine visual hints using the specified view rect.
		/// </summary>
		/// <param name="engine">The engine to draw the visual hints on.</param>
		/// <param name="viewRect">The area to include the visual hints within.</param>
		protected virtual void DrawVisualHints(IRenderEngine engine, Rectangle2D viewRect)
		{
			if (engine == null)
				throw new ArgumentNullException("engine");

			IRenderGraphics graphics = engine.Graphics;

			// The pointer hint is drawn only when no glue or merge hint is active, so only one
			// kind of hint shows at the pointer.
			if (this.UsingVirtualMousePosition())
				if (this.StartVirtualGluePoint == null && this.EndVirtualGluePoint == null
					&& this.StartVirtualMergePoint == null && this.EndVirtualMergePoint == null)
					this.DrawVirtualMousePositionHint(this.VirtualMousePosition, graphics);

			// Draw suspect glue point
			foreach (SuspectGluePoint suspectGluePoint in suspectGluePoints)
				this.DrawGlueHint(suspectGluePoint, graphics);

			// First glue point
			if (this.StartVirtualGluePoint != null)
				DrawGlueHint(this.StartVirtualGluePoint, graphics);

			// Second glue point
			if (this.EndVirtualGluePoint != null)
				DrawGlueHint(this.EndVirtualGluePoint, graphics);

			// Start merge point
			if (this.StartVirtualMergePoint != null)
				this.DrawMergeHint(this.StartVirtualMergePoint, graphics);

			// End merge point
			if (this.EndVirtualMergePoint != null)
				this.DrawMergeHint(this.EndVirtualMergePoint, graphics);
		}

		/// <summary>
		/// Opens a text editor for the specified element so the user can edit the text on it.
		/// </summary>
		public void EditElementText(Element element)
		{
			if (element == null)
				throw new ArgumentNullException("element");
			// The element must already be on this viewer's page; the text editor uses this viewer
			// as its host.
			if (element.Page == null)
				throw new ArgumentException("Element must be on a page", "element");
			if (element.Page != this.Page)
				throw new ArgumentException("Element must be on the page in the viewer", "element");
				
			// Editing opens only when the element allows text editing and the diagram element
			// editing feature is enabled; otherwise the call does nothing.
			if (element.CanEditText() && this.Owner.FeatureEnabled("Diagram", "Element", "Edit"))
			{
				element.Selected = true;
				// The tool is given the current tool so it can be restored after editing ends.
				TextEditorTool toolTextEditor = new TextEditorTool(element, this.currentTool);
				toolTextEditor.Initialize(this.Owner, this);
				this.currentTool = toolTextEditor;
			}
		}

		/// <summary>
		/// Generates glue point to produce suspect glue point.
		/// </summary>
		/// <param name="elementPoint">The element point to get the suspected glue point with.</param>
		/// <param name="interactiveOffset">Offset the element point with this offset.</param>
		/// <param name="elementsToExclude">The elements that should be excluded from search when calculating suspect glue points.</param>
		protected void GenerateSuspectGluePoint(ElementPoint elementPoint, Size2D interactiveOffset, SimpleElementCollection elementsToExclude)
		{
			if (elementPoint == null)
				throw new ArgumentNullException("elementPoint");
			if (elementsToExclude == null)
				throw new ArgumentNullException("elementsToExclude");

			// Hidden points never produce a suspect glue point.
			if (elementPoint.Visible)
			{
				if (elementPoint is ConnectionPoint || elementPoint is PlugPoint)
				{
					// The point's location is taken to page coordinates and shifted by the drag
					// offset, so the search runs at where the point is being dragged.
					Point2D location = CoordinateConverter.ContainerToPage(elementPoint.Owner, elementPoint.Location);
					location.Offset((Point2D)interactiveOffset);

					MeasurementUnit snappingStrength = MeasurementUnit.Empty;

					// Get the snapping strength for the right point type
					if (elementPoint is ConnectionPoint)
						snappingStrength = UnitPixel.FromPixel(this.Page.SnappingStrength[SnappingOptions.ConnectionPoint], MeasurementUnitType.Pixel);
					else if (elementPoint is PlugPoint)
						snappingStrength = UnitPixel.FromPixel(this.Page.SnappingStrength[SnappingOptions.PlugPoint], MeasurementUnitType.Pixel);

					// Convert the snapping strength from control to page units
					snappingStrength = ControlToPage(snappingStrength);

					Element closestElement = this.GetClosestElement(location, snappingStrength, elementsToExclude);

					// Test if mouse is over and near a plug point
					if (elementPoint is ConnectionPoint)
					{
						ElementPoint connectionPoint = GetClosestElementPoint(typeof(PlugPoint), location, snappingStrength, false, false, elementsToExclude);

						// A plug point qualifies only if it is free and its plug points are
						// visible in the owner's current state.
						if (connectionPoint != null && ((!connectionPoint.Owner.Selected && (connectionPoint.Owner.Behavior.ShowInNormalState & ShowElementAttributes.PlugPoints) == ShowElementAttributes.PlugPoints) || (connectionPoint.Owner.Behavior.ShowInSelectedState & ShowElementAttributes.PlugPoints) == ShowElementAttributes.PlugPoints) && ((PlugPoint)connectionPoint).ConnectedTo == null)
						{
							AddSuspectGluePoint(connectionPoint, elementPoint, elementPoint.Owner, interactiveOffset);

							// The first match found ends the search, so at most one suspect glue
							// point is added per call.
							return;
						}
					}
						// Test if connection point is over and near a plug point
					else if (elementPoint is PlugPoint)
					{
						// A dragged plug point looks for the nearest connection point.
						ElementPoint plugPoint = GetClosestElementPoint(typeof(ConnectionPoint), location, snappingStrength, false, false, elementsToExclude);

						if (plugPoint != null)
						{
							AddSuspectGluePoint(elementPoint, plugPoint, elementPoint.Owner, interactiveOffset);

							return;
						}
							// If no plug point was found try to find an connection point on a closeby element outline and glue dynamically
						else if (closestElement != null && closestElement.CanGlueDynamically(elementPoint))
						{
							// If no connection point is near, the dragged point glues dynamically
							// to the nearest place on the closest element's outline, when that
							// element allows it.
							Point2D closestPoint = CoordinateConverter.PageToContainer(closestElement, location);
							if (closestElement.ConvertToClosestLocationOnGeometryOutline(ref closestPoint, MeasurementUnit.Empty))
							{
								Point2D hintLocation = CoordinateConverter.ContainerToPage(closestElement, closestPoint);
								// The hint offset is the drag offset plus the distance from the
								// dragged location to the outline point, so the hint lands on the
								// outline.
								Size2D hintOffset = interactiveOffset + (Size2D)(hintLocation - location);

								AddSuspectGluePoint(elementPoint, closestElement, hintOffset);
							}
							
						}
					}
				}
			}
		}
	}
}
