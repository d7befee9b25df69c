/*
 * Keeps a cached background bitmap, a cached contents bitmap and ruler images in step with the
 * page, and composites them on screen. Page and page-view property notifications only mark what is
 * stale: they set redrawPageBackground, widen contentsClipBounds or dispose images. OnPaint then
 * rebuilds just those parts, blits the bitmaps, and draws the current tool, visual hints and
 * rulers live on top. The Redraw methods set the same markers and invalidate. They force a
 * synchronous Update only on request and outside bulk update. The glue and merge hint helpers turn
 * page-space bounds into a padded control-pixel rectangle to invalidate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Rendering.GdiPlus;

namespace IxdaLio.DesktopHost
{
	public partial class PageViewer : UserControl
	{
		#region Event Handlers

		/// <summary>
		/// Maps the changed page property to a set of flags and then acts on them in a fixed order.
		/// Nothing happens while the page is disposing. Only the end of a bulk update triggers a
		/// repaint directly; every other case just marks state for the next OnPaint.
		/// </summary>
		protected virtual void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Page != null && Page.Disposing) return;

			// Element and selection changes set none of the flags below and never reach the
			// Invalidate at the end.
			if (e.PropertyName == "Elements" || e.PropertyName == "SelectedElements")
				return;

			bool redrawBackground = false;
			bool redrawContents = false;
			bool updateRulers = false;
			bool normalizePadArea = false;
			bool adjustZoomLevel = false;

			if (e.PropertyName == "HorizontalRuler" || e.PropertyName == "VerticalRuler")
			{
				adjustZoomLevel = true;
				updateRulers = true;
				redrawContents = true;

				// Normalizing the pad area is tied to non-constant zoom; with constant zoom, ruler
				// and size changes keep the current pad area.
				if (Page.ZoomOption != PageZoomOption.Constant)
					normalizePadArea = true;
			}
			else if (e.PropertyName == "PageSize" || e.PropertyName == "Border" || e.PropertyName == "ShadowOffset")
			{
				updateRulers = true;
				redrawBackground = true;
				redrawContents = true;

				if (Page.ZoomOption != PageZoomOption.Constant)
					normalizePadArea = true;
			}
			else if (e.PropertyName == "HorizontalGrid" || e.PropertyName == "VerticalGrid" || e.PropertyName == "Background")
			{
				redrawBackground = true;
				redrawContents = true;
			}
			else if (e.PropertyName == "CoordinateSystem")
			{
				updateRulers = true;
			}

			// Listeners get the MousePosition notice before the pad area and zoom are
			// recalculated.
			if (adjustZoomLevel)
				RaisePropertyChangedEvent("MousePosition");

			// Normalization runs before AdjustZoomLevel; keep this order when both flags are set,
			// as they are for ruler changes.
			if (normalizePadArea)
				NormalizePadArea();

			if (adjustZoomLevel)
				AdjustZoomLevel();

			// Only a marker is set here; OnPaint re-renders the background bitmap on its next
			// pass, unless bulk update is active.
			if (redrawBackground)
				redrawPageBackground = true;

			// A clip equal to the whole client rectangle makes the next OnPaint re-render the
			// entire contents bitmap; an empty clip means the bitmap is current.
			if (redrawContents)
				contentsClipBounds = ClientRectangle;

			// Both ruler images are dropped together; afterwards they are null, which the checks
			// in OnPageViewPropertyChanged treat as nothing cached.
			if (updateRulers)
			{
				if (imageHorzRuler != null)
				{
					imageHorzRuler.Dispose();
					imageHorzRuler = null;
				}

				if (imageVertRuler != null)
				{
					imageVertRuler.Dispose();
					imageVertRuler = null;
				}
			}

			// During bulk update OnPaint skips rebuilding the caches, so a full invalidate is
			// issued once BulkUpdate turns false.
			if (e.PropertyName == "BulkUpdate" && !Page.BulkUpdate)
				Invalidate();
		}

		/// <summary>
		/// Compares the new view with the lastUsedPageView snapshot taken in
		/// OnPageViewPropertyChanging so that only the ruler image whose axis changed is dropped.
		/// Example: a vertical scroll changes Top and Bottom but not Left or Right, so the
		/// horizontal ruler image survives and the vertical one is disposed.
		/// </summary>
		protected virtual void OnPageViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (Page != null && Page.Disposing) return;

			if (e.PropertyName == "ViewRectangle")
			{
				// A moved view can expose other elements, so OnPaint recomputes the visible set
				// before drawing.
				NeedUpdateVisibleElements = true;

				if (imageHorzRuler != null && (lastUsedPageView.ViewRectangle.Left != Page.PageView.ViewRectangle.Left || lastUsedPageView.ViewRectangle.Right != Page.PageView.ViewRectangle.Right))
				{
					imageHorzRuler.Dispose();
					imageHorzRuler = null;
				}

				if (imageVertRuler != null && (lastUsedPageView.ViewRectangle.Top != Page.PageView.ViewRectangle.Top || lastUsedPageView.ViewRectangle.Bottom != Page.PageView.ViewRectangle.Bottom))
				{
					imageVertRuler.Dispose();
					imageVertRuler = null;
				}

				// The background bitmap is rendered for one view origin, so any ViewRectangle
				// change discards it; OnPaint recreates it at client size and re-renders it.
				if (imagePageBackground != null)
				{
					imagePageBackground.Dispose();
					imagePageBackground = null;
				}
			}
			else if (e.PropertyName == "ZoomLevel")
			{
				// With constant zoom, if zooming left the view at least as wide or as tall as the
				// page bounds, the pad area is normalized. Example: page bounds 200 mm wide, view
				// 250 mm wide after zooming out. The check is skipped while AdjustingZoomLevel is
				// set.
				if (!AdjustingZoomLevel && Page != null && Page.ZoomOption == PageZoomOption.Constant)
				{
					Rectangle2D contentRect = Page.CalculatePageBoundingRectangle();
					Rectangle2D padRect = Page.PageView.ViewRectangle;

					if (padRect.Width >= contentRect.Width || padRect.Height >= contentRect.Height)
						NormalizePadArea();
				}
			}
			else if (e.PropertyName == "RenderSize")
			{
				// Each ruler image is dropped only when the dimension it spans changed: width for
				// the horizontal ruler, height for the vertical one.
				if (imageHorzRuler != null && lastUsedPageView != null && lastUsedPageView.RenderSize.Width != Page.PageView.RenderSize.Width)
				{
					imageHorzRuler.Dispose();
					imageHorzRuler = null;
				}

				if (imageVertRuler != null && lastUsedPageView != null && lastUsedPageView.RenderSize.Height != Page.PageView.RenderSize.Height)
				{
					imageVertRuler.Dispose();
					imageVertRuler = null;
				}
				// The contents bitmap is always discarded on a render size change; OnPaint
				// recreates it at ClientSize and renders it fully.
				if (imagePageContents != null)
				{
					imagePageContents.Dispose();
					imagePageContents = null;
				}
			}
			else if (e.PropertyName == "PagePaddingSize")
			{
				if (Page != null && Page.ZoomOption != PageZoomOption.Constant)
				{
					// The render size is applied twice, first with Constant and then with the
					// previous option, so the non-constant zoom option is worked out again with
					// the new padding.
					PageZoomOption oldZoom = Page.ZoomOption;
					Page.PageView.SetRenderSize(Page.PageView.RenderSize, PageZoomOption.Constant); // reset zoom options
					Page.PageView.SetRenderSize(Page.PageView.RenderSize, oldZoom); // adjust zoom options
				}
			}
		}

		/// <summary>
		/// Runs before the page view changes. Zoom changes not made during AdjustingZoomLevel only
		/// set pending flags; no adjustment happens here.
		/// </summary>
		protected virtual void OnPageViewPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			if (Page != null && Page.Disposing) return;

			if (e.PropertyName == "ZoomLevel")
			{
				if (!AdjustingZoomLevel)
					NeedAdjustZoomLevel = true;
			}
			else if (e.PropertyName == "ZoomOption")
			{
				if (!AdjustingZoomLevel)
					NeedNormalizePadArea = true;
			}
			else if (e.PropertyName == "ViewRectangle" || e.PropertyName == "RenderSize")
			{
				// The pre-change view is cloned only when a ruler image exists, since the Changed
				// handler reads the snapshot only to decide whether to drop those images.
				if (imageHorzRuler != null || imageVertRuler != null)
					lastUsedPageView = Page.PageView.Clone() as PageView;
			}
		}

		/// <summary>
		/// Layers are drawn in order: background bitmap, contents bitmap (or direct drawing when it
		/// is null), current tool, visual hints, rulers. All drawing uses millimetres, with zoom,
		/// origin and render area taken from the page view. In ruler-hint mode only the rulers are
		/// drawn.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Page == null) return;

			Graphics gdiGraphics = e.Graphics;
			gdiGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			gdiGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			ZoomLevel curZoom = AdjustedZoomLevel;
			Rectangle2D padRect = Page.PageView.ViewRectangle;
			Size2D pageViewSize = padRect.Size;

			// An empty view width or height paints nothing; this return comes before Save, so
			// there is nothing to restore.
			if (pageViewSize.Width.IsEmpty || pageViewSize.Height.IsEmpty)
				return;

			Point2D padLocation = Page.PageView.ViewRectangle.Location;
			Rectangle2D renderArea = new Rectangle2D(padLocation, pageViewSize);
			MeasurementUnitType renderUnit = MeasurementUnitType.Millimeter;
			// State is saved after the text and smoothing hints are set, so the Restore at the end
			// keeps those hints and undoes other changes made to this Graphics while drawing.
			System.Drawing.Drawing2D.GraphicsState gs = gdiGraphics.Save();

			using (RenderToScreenEngine engine = new RenderToScreenEngine(gdiGraphics, renderUnit))
			{
				engine.Graphics.ShadowOffset = Page.ShadowOffset.ToSizeF(renderUnit);
				engine.Graphics.ZoomLevel = (float)curZoom;
				engine.Graphics.Origin = padLocation.ToPointF(renderUnit);
				engine.Graphics.RenderArea = renderArea.ToRectangleF(renderUnit);

				if (drawingRulerHints)
				{
					DrawRulers(engine, renderArea);
				}
				else
				{
					// During bulk update the background bitmap is neither created nor re-rendered;
					// an existing one, possibly stale, is still blitted below.
					if (!Page.BulkUpdate)
					{
						if (imagePageBackground == null)
						{
							Size vpSize = ClientSize;
							// A new bitmap starts blank, so it is sized to the client in pixels
							// and forced to render.
							imagePageBackground = new Bitmap(vpSize.Width, vpSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
							redrawPageBackground = true;
						}

						if (redrawPageBackground)
						{
							if (imagePageBackground != null)
								using (Graphics backGraphics = Graphics.FromImage(imagePageBackground))
								using (RenderToScreenEngine backgroundEngine = new RenderToScreenEngine(backGraphics, renderUnit))
								{
									// The off-screen engine copies the main engine's shadow, zoom,
									// origin and render area so the cached pixels line up with
									// anything drawn directly.
									backgroundEngine.Graphics.ShadowOffset = engine.Graphics.ShadowOffset;
									backgroundEngine.Graphics.ZoomLevel = engine.Graphics.ZoomLevel;
									backgroundEngine.Graphics.Origin = engine.Graphics.Origin;
									backgroundEngine.Graphics.RenderArea = engine.Graphics.RenderArea;
									DrawBackground(backgroundEngine, renderArea);
								}

							redrawPageBackground = false;
						}
					}

					if (imagePageBackground != null)
					{
						// The bitmap already holds zoomed pixels in control coordinates, so zoom
						// is set to 100 and origin to empty to blit it at the top-left. The old
						// values are then restored for the layers drawn after it.
						double zoom = engine.Graphics.ZoomLevel;
						PointF origin = engine.Graphics.Origin;

						engine.Graphics.ZoomLevel = 100;
						engine.Graphics.Origin = PointF.Empty;
						engine.Graphics.DrawUnscaledImage(imagePageBackground, PointF.Empty);
						engine.Graphics.Origin = origin;
						engine.Graphics.ZoomLevel = zoom;
					}
					else
						DrawBackground(engine, renderArea);

					if (!Page.BulkUpdate)
					{
						if (NeedUpdateVisibleElements)
							UpdateVisibleElements(engine);

						// A fresh contents bitmap is blank, so the clip is widened to the whole
						// client area.
						if (imagePageContents == null)
						{
							Size vpSize = ClientSize;
							imagePageContents = new Bitmap(vpSize.Width, vpSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
							contentsClipBounds = ClientRectangle;
						}

						// contentsClipBounds is the pixel area still to re-render; when it is
						// empty, only the blit of the cached contents below takes place.
						if (!contentsClipBounds.IsEmpty)
						{
							Rectangle2D clipRectArea = renderArea;

							// For a partial redraw the pixel clip is converted to millimetres
							// using the control DPI, then into page coordinates, and used as the
							// render area. Example: after RedrawElement on one element, the clip
							// is that element's pixel bounds.
							if (contentsClipBounds.Size != ClientSize)
							{
								clipRectArea = new Rectangle2D(contentsClipBounds, DpiX, DpiY, renderUnit);
								clipRectArea = ControlToPage(clipRectArea);
							}

							if (imagePageContents != null)
							{
								using (Graphics contentsGraphics = Graphics.FromImage(imagePageContents))
								using (RenderToScreenEngine contentsEngine = new RenderToScreenEngine(contentsGraphics, renderUnit))
								{
									contentsEngine.Graphics.ShadowOffset = engine.Graphics.ShadowOffset;
									contentsEngine.Graphics.ZoomLevel = engine.Graphics.ZoomLevel;
									contentsEngine.Graphics.Origin = engine.Graphics.Origin;
									contentsEngine.Graphics.RenderArea = engine.Graphics.RenderArea;

									if (contentsClipBounds.Size != ClientSize)
										contentsEngine.Graphics.RenderArea = clipRectArea.ToRectangleF(renderUnit);

									// The layer is cleared to transparent so the background bitmap
									// shows through wherever no element is drawn.
									contentsGraphics.Clear(Color.Transparent);
									// DrawContents returns the elements it drew. A second pass
									// with RenderSelectionAttributes draws selection decorations
									// only for those that report needing them. The loop runs
									// backwards so RemoveAt does not skip items.
									SimpleElementCollection drawElements = DrawContents(contentsEngine, renderArea);
									contentsEngine.RenderSelectionAttributes = true;

									for (int i = drawElements.Count - 1; i >= 0; i--)
										if (drawElements[i].NeedRenderSelectionAttributes(contentsEngine) == false)
											drawElements.RemoveAt(i);

									ElementFunctionality.DrawElements(contentsEngine, drawElements);
								}
							}
							else
							{
								// Same clipped rendering as above, drawn straight to the screen
								// because there is no contents bitmap.
								if (contentsClipBounds.Size != ClientSize)
									engine.Graphics.RenderArea = clipRectArea.ToRectangleF(renderUnit);

								SimpleElementCollection drawElements = DrawContents(engine, renderArea);
								engine.RenderSelectionAttributes = true;

								for (int i = drawElements.Count - 1; i >= 0; i--)
									if (drawElements[i].NeedRenderSelectionAttributes(engine) == false)
										drawElements.RemoveAt(i);

								ElementFunctionality.DrawElements(engine, drawElements);
							}

							// Clearing the clip marks the cached contents as current until a
							// Redraw method or property handler widens it again.
							contentsClipBounds = Rectangle.Empty;
						}
					}
					else
					{
						// During bulk update the whole client area is marked dirty, so the first
						// paint after bulk update re-renders all contents.
						contentsClipBounds = ClientRectangle;
					}

					if (imagePageContents != null)
					{
						double zoom = engine.Graphics.ZoomLevel;
						PointF origin = engine.Graphics.Origin;

						engine.Graphics.ZoomLevel = 100;
						engine.Graphics.Origin = PointF.Empty;
						engine.Graphics.DrawUnscaledImage(imagePageContents, PointF.Empty);
						engine.Graphics.Origin = origin;
						engine.Graphics.ZoomLevel = zoom;
					}
					else
					{
						// Draw Page Contents
						SimpleElementCollection drawElements = DrawContents(engine, renderArea);
						engine.RenderSelectionAttributes = true;

						for (int i = drawElements.Count - 1; i >= 0; i--)
							if (drawElements[i].NeedRenderSelectionAttributes(engine) == false)
								drawElements.RemoveAt(i);

						ElementFunctionality.DrawElements(engine, drawElements);
					}

					// Tool, hints and rulers are redrawn on every paint, above the cached layers,
					// and are never stored in the bitmaps.
					DrawCurrentTool(engine, renderArea);
					DrawVisualHints(engine, renderArea);
					DrawRulers(engine, renderArea);
				}
			}

			gdiGraphics.Restore(gs);

			// Queued ruler hint areas are painted synchronously after the main paint.
			// drawingRulerHints makes those nested paints draw only the rulers, and it is cleared
			// again once they return. Each area is painted by itself: Mono's X11 driver joins
			// invalid areas into their bounding box, which would blank the view between the strips.
			if (rulerHintInvalidatedAreas.Count > 0)
			{
				// The areas are copied and the list is cleared before repainting, so the nested
				// OnPaint calls made by Update find an empty list and do not recurse.
				object[] areas = rulerHintInvalidatedAreas.ToArray();

				rulerHintInvalidatedAreas.Clear();
				drawingRulerHints = true;
				foreach (Rectangle r in areas)
				{
					Invalidate(r);
					Update();
				}
				drawingRulerHints = false;
			}
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Invokes the subscribers with this control as sender; it does nothing when no one has
			// subscribed.
			if (PropertyChangedDelegate != null)
				PropertyChangedDelegate(this, e);
		}

		/// <summary>
		/// The resize is bracketed by stop and restart recording events. The pad area is normalized
		/// when zoom is not constant, or, with constant zoom, when the view now reaches the page
		/// bounds in either dimension.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RaiseStopRecordingEvent();

			// Workaround for a bad coding that changes the dirty state of the document when
			// a scroll bar is invalidated.
			bool oldDirtyState = false;
			if (Owner != null && Owner.Document != null)
				oldDirtyState = Owner.Document.IsDirty;

			// This runs before the normalization check below, which reads the page view's
			// ViewRectangle.
			UpdatePageRenderSize();

			if (Page != null)
			{
				bool normalizePadArea = Page.ZoomOption != PageZoomOption.Constant;
				if (!normalizePadArea)
				{
					// If the area of the window is bigger than the page area we have to also normalize
					Rectangle2D pageBounds = Page.CalculatePageBoundingRectangle();
					Rectangle2D viewBounds = Page.PageView.ViewRectangle;
					normalizePadArea = viewBounds.Width >= pageBounds.Width || viewBounds.Height >= pageBounds.Height;
				}

				if (normalizePadArea)
					NormalizePadArea();
			}

			// Workaround for a bad coding that changes the dirty state of the document when
			// a scroll bar is invalidated.
			if (Owner != null && Owner.Document != null)
				Owner.Document.IsDirty = oldDirtyState;

			RaiseRestartRecordingEvent();
		}

		protected virtual void OnRestartRecording(EventArgs e)
		{
			// The raise methods pass EventArgs.Empty on to the delegates whatever argument they
			// were given; this holds for all three.
			if (RestartRecordingDelegate != null)
				RestartRecordingDelegate(this, EventArgs.Empty);
		}

		protected virtual void OnStartInteractiveEdit(EventArgs e)
		{
			if (StartInteractiveEditDelegate != null)
				StartInteractiveEditDelegate(this, EventArgs.Empty);
		}

		protected virtual void OnStopRecording(EventArgs e)
		{
			if (StopRecordingDelegate != null)
				StopRecordingDelegate(this, EventArgs.Empty);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Subtracts the view origin, then applies the adjusted zoom; the result is still in
		/// measurement units, not pixels. Example: view at (10, 20) mm and point (30, 50) mm give
		/// (20, 30) mm, which becomes (40, 60) mm at a zoom that doubles sizes. Without a page the
		/// input is returned unchanged.
		/// </summary>
		public Point2D PageToControl(Point2D diagram)
		{
			if (Page == null) return diagram;

			Point2D pt = diagram;
			pt.Offset(-Page.PageView.ViewRectangle.Location);
			return AdjustedZoomLevel.OriginalToZoomed(pt);
		}

		public Rectangle2D PageToControl(Rectangle2D diagram)
		{
			// The location is shifted and zoomed, but the size is only zoomed, because a size does
			// not depend on the view origin.
			return new Rectangle2D(PageToControl(diagram.Location), PageToControl(diagram.Size));
		}

		public Size2D PageToControl(Size2D diagram)
		{
			if (Page == null) return diagram;
			return AdjustedZoomLevel.OriginalToZoomed(diagram);
		}

		public MeasurementUnit PageToControl(MeasurementUnit diagram)
		{
			if (Page == null) return diagram;
			return AdjustedZoomLevel.OriginalToZoomed(diagram);
		}

		public void RaiseEndInteractiveEditEvent()
		{
			OnEndInteractiveEdit(EventArgs.Empty);
		}

		protected void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanged(e);
		}

		public void RaiseRestartRecordingEvent()
		{
			OnRestartRecording(EventArgs.Empty);
		}

		public void RaiseStartInteractiveEditEvent()
		{
			OnStartInteractiveEdit(EventArgs.Empty);
		}

		public void RaiseStopRecordingEvent()
		{
			OnStopRecording(EventArgs.Empty);
		}

		/// <summary>
		/// Invalidation happens even during bulk update; only the synchronous Update is held back
		/// then.
		/// </summary>
		public void RedrawBackground(bool redrawImmediately)
		{
			redrawPageBackground = true;
			Invalidate();

			if (Page == null || !Page.BulkUpdate)
			{
				if (redrawImmediately)
					Update();
			}
		}

		public void RedrawContents(bool redrawImmediately)
		{
			// The contents bitmap will be fully re-rendered on the next paint; as with the
			// background, Update is forced only on request and outside bulk update.
			contentsClipBounds = ClientRectangle;
			Invalidate();

			if (Page == null || !Page.BulkUpdate)
			{
				if (redrawImmediately)
					Update();
			}
		}

		public void RedrawElement(Element element, bool redrawImmediately)
		{
			// The element's pixel area is clipped to the client first, so an element fully outside
			// the view causes no work.
			Rectangle invalidArea = GetElementRenderArea(element);
			invalidArea.Intersect(ClientRectangle);

			if (invalidArea.Width != 0 && invalidArea.Height != 0)
			{
				// Pending areas accumulate as a union until the next paint clears them. Example:
				// elements at (0,0,10,10) and (50,50,10,10) give a clip of (0,0,60,60), so
				// everything in between is re-rendered as well.
				if (contentsClipBounds.IsEmpty)
					contentsClipBounds = invalidArea;
				else
					contentsClipBounds = Rectangle.Union(contentsClipBounds, invalidArea);

				Invalidate(invalidArea);

				if (Page == null || !Page.BulkUpdate)
				{
					if (redrawImmediately)
						Update();
				}
			}
		}

		protected Rectangle RedrawGlueHintArea(SuspectGluePoint gluePoint, bool redrawImmediately)
		{
			// The previous hint area is invalidated first so the old hint is erased when the point
			// moves; the stored area is then replaced with the new one.
			if (gluePoint.LastKnownHintArea.IsEmpty == false)
				Invalidate(gluePoint.LastKnownHintArea);

			ElementPoint glPoint;
			Size2D glOffset;

			// A dynamic point uses its plug point plus the interactive offset. A static point uses
			// its plug point when that belongs to the static element, and otherwise its connection
			// point, with no offset.
			if (gluePoint.IsDynamic)
			{
				glPoint = gluePoint.PlugPoint;
				glOffset = gluePoint.InteractiveOffset;
			}
			else
			{
				if (gluePoint.PlugPoint.Owner == gluePoint.StaticElement)
					glPoint = gluePoint.PlugPoint;
				else
					glPoint = gluePoint.ConnectionPoint;

				glOffset = Size2D.Empty;
			}

			gluePoint.LastKnownHintArea = RedrawGlueHintArea(glPoint, glOffset, redrawImmediately);
			return gluePoint.LastKnownHintArea;
		}

		protected Rectangle RedrawGlueHintArea(VirtualGluePoint gluePoint, bool redrawImmediately)
		{
			if (gluePoint.LastKnownHintArea.IsEmpty == false)
				Invalidate(gluePoint.LastKnownHintArea);

			// A static virtual point without a connection point invalidates the element's whole
			// frame bounds, converted to page coordinates.
			if (gluePoint.IsDynamic == false && gluePoint.ConnectionPoint == null)
			{
				Rectangle2D glInvBounds = gluePoint.Element.GetFrameRectangleBounds();
				glInvBounds = CoordinateConverter.ContainerToPage(gluePoint.Element, glInvBounds).Bounds;

				gluePoint.LastKnownHintArea = RedrawGlueHintArea(glInvBounds, redrawImmediately);
			}
			else
			{
				// A proxy plug point at the element's parent center gets, as its offset, the
				// difference between the glue location and the proxy location, both in the
				// element's inverted coordinates, so its bounds can be used for the hint at the
				// glue location.
				Point2D invLocation = gluePoint.Element.GetInvertedPoint(CoordinateConverter.PageToContainer(gluePoint.Element, gluePoint.Location));
				PlugPoint glInvPoint = PlugPoint.CreateProxy(gluePoint.Element, gluePoint.PlugPointType, ElementPointPositionType.ParentCenter);
				Point2D plugLocation = gluePoint.Element.GetInvertedPoint(glInvPoint.Location);
				Point2DExtended glOffset = new Point2DExtended(invLocation - plugLocation);
				glInvPoint.Offset = glOffset;

				gluePoint.LastKnownHintArea = RedrawGlueHintArea(glInvPoint, Size2D.Empty, redrawImmediately);
			}

			return gluePoint.LastKnownHintArea;
		}

		protected Rectangle RedrawGlueHintArea(Rectangle2D gluePointArea, bool redrawImmediately)
		{
			// The 2.5 mm margin goes through ZoomedToOriginal, so the padding around the hint
			// keeps a fixed on-screen size at any zoom.
			MeasurementUnit glSize = new MeasurementUnit(2.5, MeasurementUnitType.Millimeter);
			glSize = Page.ZoomLevel.ZoomedToOriginal(glSize);

			gluePointArea.Inflate(new Size2D((IMeasurementUnit)(glSize * 2), (IMeasurementUnit)(glSize * 2)));
			gluePointArea = PageToControl(gluePointArea);

			Rectangle hintArea = Rectangle.Round(gluePointArea.ToRectangleF(DpiX, DpiY));
			// One extra pixel on each side covers the pixels lost when rounding to whole pixels.
			hintArea.Inflate(1, 1);
			Invalidate(hintArea);

			if (redrawImmediately)
				Update();

			return hintArea;
		}

		protected Rectangle RedrawGlueHintArea(ElementPoint gluePoint, Size2D offset, bool redrawImmediately)
		{
			// A point with no owner cannot be placed on the page, so nothing is invalidated and an
			// empty rectangle is returned.
			if (gluePoint.Owner == null)
				return Rectangle.Empty;

			Rectangle2D glPointBounds = gluePoint.Bounds;
			glPointBounds = CoordinateConverter.ContainerToPage(gluePoint.Owner, glPointBounds).Bounds;
			glPointBounds.Offset((Point2D)offset);

			return RedrawGlueHintArea(glPointBounds, redrawImmediately);
		}

		protected void RedrawMergeHintArea(PlugPoint mergePoint, bool redrawImmediately)
		{
			// Unlike the glue hint margin, this margin is the normal line weight in page units, so
			// it is not corrected for zoom; the padded area is converted and rounded in the same
			// way.
			Rectangle2D mgPointBounds = mergePoint.Bounds;

			MeasurementUnit plLineWeight = LineWeight.Normal.Weight;
			mgPointBounds = CoordinateConverter.ContainerToPage(mergePoint.Owner, mgPointBounds).Bounds;
			mgPointBounds.Inflate(new Size2D((IMeasurementUnit)plLineWeight, (IMeasurementUnit)plLineWeight));
 
			Rectangle hintArea = Rectangle.Round(PageToControl(mgPointBounds).ToRectangleF(DpiX, DpiY));
			hintArea.Inflate(1, 1);
			Invalidate(hintArea);

			if (redrawImmediately)
				Update();
		}
		#endregion
	}

}
