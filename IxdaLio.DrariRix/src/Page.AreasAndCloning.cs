/*
 * Computes where the page's rulers, crossbar box, margins and bounding rectangle fall for a render
 * engine. It does this from the engine's render area, the zoom level and each ruler's visibility
 * on that device. CloneInternals turns a shallow copy into an independent page: each owned
 * sub-object is swapped for a clone, with events unhooked and rehooked around the swap and
 * Changing/Changed notifications raised around it. The IElementContainer members pass element add,
 * remove, geometry, visibility and connection notifications to the page's On* handlers. Unless
 * deserializing, they also pass them to the hit-testing grid, routing engine, layout engine and
 * dynamic guides. Coordinate conversions run through transform queues, and the collections part is
 * loaded on demand from a sibling archive file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	public partial class Page : BaseObject, IElementContainer, ICloneable
	{
		#region Public Methods

		//intentionally returns a region that may be inside or outside the bounds of element render areas
		// painters (such as RulerPainter) that use this return value for clipping need to do this
		public virtual Rectangle2D CalculateHorizontalRulerArea(IRenderEngine engine)
		{
			// The result stays Empty when rulers are switched off application-wide or the
			// horizontal ruler is hidden on this engine's device. With no Application, the
			// ShowRulers check is skipped and only device visibility decides.
			Rectangle2D rect = Rectangle2D.Empty;

			if(Application != null && !Application.ShowRulers)
				return rect;

			if(!(horzRuler as IVisible).RenderVisibility[engine.DeviceName])
				return rect;

			// Each ruler's Height is its thickness, and it is converted with ZoomedToOriginal into
			// the render area's unzoomed units. The vertical ruler's Height is therefore the width
			// it takes up on the left.
			Rectangle2D renderArea = new Rectangle2D(engine.Graphics.RenderArea, engine.Graphics.UnitType);
			ZoomLevel z = new ZoomLevel(engine.Graphics.ZoomLevel);
			MeasurementUnit zoomedVert = z.ZoomedToOriginal(vertRuler.Height);
			MeasurementUnit zoomedHorz = z.ZoomedToOriginal(horzRuler.Height);

			// When the vertical ruler is also shown, the strip starts to its right so the corner
			// is left to the crossbar box. For example, a render area at left 0 and 500 wide with
			// a vertical ruler 20 thick gives a strip at x 20 that is 480 wide. A render area no
			// wider than the ruler gives Empty.
			if((vertRuler as IVisible).RenderVisibility[engine.DeviceName])
			{
				if(renderArea.Width > zoomedVert)
					rect = new Rectangle2D(renderArea.Left + zoomedVert, renderArea.Top, renderArea.Width - zoomedVert, zoomedHorz);
				return rect;
			}
			// With no vertical ruler, the strip spans the full render-area width.
			return new Rectangle2D(renderArea.Left, renderArea.Top, renderArea.Width, zoomedHorz);
		}

		/// <summary>
		/// Defaults to including rulers, the page itself and its contents.
		/// </summary>
		public Rectangle2D CalculatePageBoundingRectangle()
		{
			return CalculatePageBoundingRectangle(true);
		}

		//intentionally returns a region that may be inside or outside the bounds of page render areas
		// painters that use this return value for clipping need to do this
		public virtual Rectangle2D CalculatePageBoundingRectangle(bool includeRulers)
		{
			return CalculatePageBoundingRectangle(includeRulers, true, true);
		}

		public virtual Rectangle2D CalculatePageBoundingRectangle(bool includeRulers, bool includePage, bool includeContents)
		{
			// The result starts as the page's display size at the origin, or Empty when the page
			// is excluded. It is then grown to cover the contents.
			Rectangle2D rect = Rectangle2D.Empty;

			if(includePage)
				rect = new Rectangle2D(Point2D.Empty, pageSize.DisplaySize.Size);

			if (includeContents)
			{
				Rectangle2D r;
				foreach (Element element in Elements)
				{
					// Hidden elements add nothing to the bounds.
					if (!element.Visible) continue;

					// Each element's render area is mapped into page coordinates before the union.
					// The first rectangle replaces the Empty seed so that the seed never takes
					// part in the union.
					r = WorldToPage(element.GetRenderArea(typeof(ElementPoint)));
					if (rect.IsEmpty) rect = r;
					else rect.Union(r);
				}
			}

			// Margins are added only to a non-empty result, so excluding both the page and the
			// contents, or having no visible contents, returns Empty.
			if(!rect.IsEmpty)
			{
				Margins2D margins = CalculatePageMargins(includeRulers);
				rect.Inflate(margins);
			}
			return rect;
		}

		public virtual Margins2D CalculatePageMargins(bool includeRulers)
		{
			// Each side starts at half the border size. For example, a 4-unit left border
			// contributes 2.
			Margins2D margins = this.Border.CalculateBorderSize();
			MeasurementUnit left = margins.Left / 2 ;
			MeasurementUnit top = margins.Top /2;
			MeasurementUnit right = margins.Right / 2;
			MeasurementUnit bottom = margins.Bottom / 2;

			// Ruler thickness is added to the left margin for the vertical ruler and to the top
			// margin for the horizontal ruler. This uses the primary render device's visibility
			// and the page's own ZoomLevel rather than a render engine's. Unlike the area methods,
			// a null Application adds no rulers here.
			if (includeRulers)
			{
				if(Application != null && Application.ShowRulers)
				{
					ZoomLevel z = this.ZoomLevel;
					if (VerticalRuler.RenderVisibility[Application.PrimaryRenderDeviceName])
					{
						MeasurementUnit howMuch = z.ZoomedToOriginal(VerticalRuler.Height);
						left += howMuch;
					}
					if (HorizontalRuler.RenderVisibility[Application.PrimaryRenderDeviceName])
					{
						MeasurementUnit howMuch = z.ZoomedToOriginal(HorizontalRuler.Height);
						top += howMuch;
					}
				}
			}

			// A positive shadow offset widens the far side, and a zero or negative one widens the
			// near side by its magnitude. For example, an offset of (5, -3) adds 5 to the right
			// and 3 to the top, and a zero width leaves left unchanged.
			if (ShadowOffset.Width > MeasurementUnit.Empty)
				right += ShadowOffset.Width;
			else
				left -= ShadowOffset.Width;

			if (ShadowOffset.Height > MeasurementUnit.Empty)
				bottom += ShadowOffset.Height;
			else
				top -= ShadowOffset.Height;

			Margins2D retVal = new Margins2D(left, top, right, bottom);
			// The margins are tagged with the page's unit type so that Inflate works in page
			// units.
			retVal.SetUnitType(PageUnitType);
			return retVal;
		}

		//intentionally returns a region that may be inside or outside the bounds of element render areas
		// painters (such as RulerPainter) that use this return value for clipping need to do this
		public virtual Rectangle2D CalculateRulersCrossbarBoxArea(IRenderEngine engine)
		{
			// The crossbar box is the corner where both rulers meet, so it is Empty unless both
			// are visible on the device. Its width is the vertical ruler's thickness and its
			// height is the horizontal ruler's, placed at the render area's top-left.
			Rectangle2D rect = Rectangle2D.Empty;

			if(Application != null && !Application.ShowRulers)
				return rect;

			if(!(horzRuler as IVisible).RenderVisibility[engine.DeviceName] || !(vertRuler as IVisible).RenderVisibility[engine.DeviceName])
				return rect;

			Rectangle2D renderArea = new Rectangle2D(engine.Graphics.RenderArea, engine.Graphics.UnitType);
			ZoomLevel z = new ZoomLevel(engine.Graphics.ZoomLevel);
			MeasurementUnit zoomedVert = z.ZoomedToOriginal(vertRuler.Height);
			MeasurementUnit zoomedHorz = z.ZoomedToOriginal(horzRuler.Height);
			rect = new Rectangle2D(renderArea.Location, new Size2D(zoomedVert, zoomedHorz));
			return rect;
		}

		//intentionally returns a region that may be inside or outside the bounds of element render areas
		// painters (such as RulerPainter) that use this return value for clipping need to do this
		public virtual Rectangle2D CalculateVerticalRulerArea(IRenderEngine engine)
		{
			Rectangle2D rect = Rectangle2D.Empty;

			if(Application != null && !Application.ShowRulers)
				return rect;

			if(!(vertRuler as IVisible).RenderVisibility[engine.DeviceName])
				return rect;

			Rectangle2D renderArea = new Rectangle2D(engine.Graphics.RenderArea, engine.Graphics.UnitType);
			ZoomLevel z = new ZoomLevel(engine.Graphics.ZoomLevel);
			MeasurementUnit zoomedVert = z.ZoomedToOriginal(vertRuler.Height);
			MeasurementUnit zoomedHorz = z.ZoomedToOriginal(horzRuler.Height);

			// This mirrors the horizontal case: with a horizontal ruler shown, the strip starts
			// below it. A 400-high area with a 20-thick ruler gives top + 20 and a height of 380.
			// An area no taller than the ruler gives Empty.
			if((horzRuler as IVisible).RenderVisibility[engine.DeviceName])
			{
				if(renderArea.Height > zoomedHorz)
					rect = new Rectangle2D(renderArea.Left, renderArea.Top + zoomedHorz, zoomedVert, renderArea.Height - zoomedHorz);
				return rect;
			}
			return new Rectangle2D(renderArea.Left, renderArea.Top, zoomedVert, renderArea.Height);
		}

		public virtual void CloneContentsToPage(Page sourcePage)
		{
			// Layers are copied first, matched by name, so they exist on this page before any
			// elements are pasted.
			foreach(Layer layer in sourcePage.Layers)
				CloneLayerToPage(layer);

			// Elements are pasted from the last index to the first.
			for(int i = sourcePage.Elements.Count - 1; i >= 0; i--) 
				CloneElementToPage(sourcePage.Elements[i]);
		}

		public virtual Element CloneElementToPage(Element element)
		{
			// The element is copied through its clipping data and pasted into this page with a
			// start index of 0, passed by reference. The pasted element is returned.
			ElementClippingData data = element.GetClippingData();
			int index = 0;
			return data.Paste(this, ref index);
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals (shallowCopy, resetNontransferableData);

			// Copies that aren't Page only receive the base class's copying.
			if(!(shallowCopy is Page))
				return;
			
			Page newPage = (Page) shallowCopy;

			// CoordinateSystem, ShadowOffset, SnapTo and LayoutDirection are assigned as they are,
			// while the sub-objects below are cloned.
			newPage.CoordinateSystem = this.CoordinateSystem;

			if(pageSize != null)
				newPage.PageSize = (PageSize) pageSize.Clone();

			// The view is assigned to the field directly, bypassing the setter. So events are
			// unhooked and rehooked by hand, and Owner is pointed at the copy so the cloned view
			// belongs to the new page.
			if(pageView != null)
			{
				newPage.RaisePropertyChangingEvent("PageView");
				newPage.UnhookPageViewEvents();
				newPage.pageView = (PageView) pageView.Clone();
				newPage.pageView.Owner = newPage;
				newPage.HookPageViewEvents();
				newPage.RaisePropertyChangedEvent("PageView");
			}

			if(background != null)
				newPage.Background = (Background) background.Clone();

			if(border != null)
				newPage.Border = (Border) border.Clone();

			if(guideOutlineProperties != null)
				newPage.GuideOutlineProperties = (OutlineProperties) guideOutlineProperties.Clone();

			newPage.ShadowOffset = shadowOffset;

			// After a shallow copy, the copy's field still holds the source's ruler. The copy's
			// handlers are unhooked from it, it is passed to DisposableObjects under the copy's
			// Root, and then a clone replaces it. The grids, guides, spacing, layers and elements
			// below follow the same pattern.
			if(horzRuler != null)
			{
				newPage.RaisePropertyChangingEvent("HorizontalRuler");
				newPage.UnhookHorizontalRulerEvents();
				if(newPage.horzRuler != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.horzRuler, false);
				newPage.horzRuler = (Ruler) horzRuler.Clone();
				newPage.HookHorizontalRulerEvents();
				newPage.RaisePropertyChangedEvent("HorizontalRuler");
			}

			if(vertRuler != null)
			{
				newPage.RaisePropertyChangingEvent("VerticalRuler");
				newPage.UnhookVerticalRulerEvents();
				if(newPage.vertRuler != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.vertRuler, false);
				newPage.vertRuler = (Ruler) vertRuler.Clone();
				newPage.HookVerticalRulerEvents();
				newPage.RaisePropertyChangedEvent("VerticalRuler");
			}

			if(horzGrid != null)
			{
				newPage.RaisePropertyChangingEvent("HorizontalGrid");
				newPage.UnhookHorizontalGridEvents();
				if(newPage.horzGrid != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.horzGrid, false);
				newPage.horzGrid = (Grid) horzGrid.Clone();
				newPage.HookHorizontalGridEvents();
				newPage.RaisePropertyChangedEvent("HorizontalGrid");
			}

			if(vertGrid != null)
			{
				newPage.RaisePropertyChangingEvent("VerticalGrid");
				newPage.UnhookVerticalGridEvents();
				if(newPage.vertGrid != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.vertGrid, false);
				newPage.vertGrid = (Grid) vertGrid.Clone();
				newPage.HookVerticalGridEvents();
				newPage.RaisePropertyChangedEvent("VerticalGrid");
			}

			if(horzGuides != null)
			{
				newPage.RaisePropertyChangingEvent("HorizontalGuides");
				newPage.UnhookHorizontalGuidesEvents();
				if(newPage.horzGuides != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.horzGuides, false);
				newPage.horzGuides = (GuideCollection) horzGuides.Clone();
				newPage.HookHorizontalGuidesEvents();
				newPage.RaisePropertyChangedEvent("HorizontalGuides");
			}

			if(vertGuides != null)
			{
				newPage.RaisePropertyChangingEvent("VerticalGuides");
				newPage.UnhookVerticalGuidesEvents();
				if(newPage.vertGuides != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.vertGuides, false);
				newPage.vertGuides = (GuideCollection) vertGuides.Clone();
				newPage.HookVerticalGuidesEvents();
				newPage.RaisePropertyChangedEvent("VerticalGuides");
			}

			newPage.SnapTo = snapTo;

			// The snapping strength and snapping points are cloned without a null check, so the
			// source page must always have both set.
			newPage.RaisePropertyChangingEvent("SnappingStrength");
			newPage.snappingStrength = snappingStrength.Clone() as SnappingStrength;
			newPage.RaisePropertyChangedEvent("SnappingStrength");

			newPage.RaisePropertyChangingEvent("SnappingPoints");
			newPage.snappingPoints = snappingPoints.Clone() as SnappingPoints;
			newPage.RaisePropertyChangedEvent("SnappingPoints");

			newPage.LayoutDirection = layoutDirection;

			if(spacing != null)
			{
				newPage.RaisePropertyChangingEvent("Spacing");
				if(newPage.spacing != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.spacing, false);
				newPage.spacing = (Spacing) spacing.Clone();
				newPage.spacing.Owner = newPage;
				newPage.RaisePropertyChangedEvent("Spacing");
			}

			if(layers != null)
			{
				newPage.RaisePropertyChangingEvent("ActiveLayers");
				newPage.RaisePropertyChangingEvent("Layers");
				newPage.UnhookLayersEvents();
				if(newPage.layers != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.layers, false);
				// The cloned layer collection gets the copy as Owner before the active layers are
				// rebuilt from it.
				newPage.layers = (PageLayerCollection) layers.Clone();
				newPage.layers.Owner = newPage;

				if (activeLayers != null)
				{
					newPage.UnhookActiveLayersEvents();
					if(newPage.activeLayers != null)
						DisposableObjects.AddDisposableObject(newPage.Root, newPage.activeLayers, false);
					// Active layers are rebuilt rather than cloned, so they refer to the copy's
					// layers. Each source active layer is mapped by its position in the source's
					// layers to the layer at the same position in the clone, so every active layer
					// must appear in layers.
					newPage.activeLayers =  new ActiveLayerCollection(newPage);
					foreach (Layer layer in this.activeLayers)
					{					
						newPage.activeLayers.Add(newPage.layers[layers.IndexOf(layer)]);
					}
					newPage.HookActiveLayersEvents();
				}
				newPage.HookLayersEvents();
				newPage.RaisePropertyChangedEvent("Layers");
				newPage.RaisePropertyChangedEvent("ActiveLayers");
			}

			if(elements != null)
			{
				newPage.RaisePropertyChangingEvent("Elements");
				newPage.UnhookElementsEvents();
				// Dynamic guides from the old element collection are removed before the swap. They
				// are rebuilt from the cloned elements once those are owned by the copy and its
				// events are hooked.
				newPage.RemoveAllDynamicGuides();
				if(newPage.elements != null)
					DisposableObjects.AddDisposableObject(newPage.Root, newPage.elements, false);
				newPage.elements = (ContainerElementCollection) elements.Clone();
				newPage.elements.Owner = newPage;
				// References are fixed up between the two pages after Owner is set and before
				// element events are hooked.
				FixupReferences(this, newPage);
				newPage.HookElementsEvents();
				newPage.BuildDynamicGuides();
				newPage.RaisePropertyChangedEvent("Elements");
			}

			// Selection is not carried over: the copy starts with no selected or last-selected
			// elements.
			newPage.RaisePropertyChangingEvent("SelectedElements");
			newPage.UnhookSelectedElementsEvents();
			if(newPage.selectedElements != null)
				DisposableObjects.AddDisposableObject(newPage.Root, newPage.selectedElements, false);
			newPage.selectedElements = null;
			newPage.lastSelectedElements = null;
			newPage.RaisePropertyChangedEvent("SelectedElements");

			// Each engine is cloned bound to the new page. A source without an engine clears the
			// copy's engine.
			if(layoutEngine != null)
				newPage.LayoutEngine = layoutEngine.Clone(newPage);
			else
				newPage.LayoutEngine = null;

			if(routingEngine != null)
				newPage.RoutingEngine = routingEngine.Clone(newPage);
			else
				newPage.RoutingEngine = null;

			// The hit-testing grid is not cloned; any grid the copy holds is disposed and dropped.
			if(newPage.hitTestingGrid != null)
			{
				newPage.hitTestingGrid.Dispose();
				newPage.hitTestingGrid = null;
			}

			// The serialization flags are copied entry by entry into the copy's cleared table, so
			// the two pages don't share one dictionary.
			newPage.needsSerialization.Clear();
			foreach (DictionaryEntry de in needsSerialization)
				newPage.needsSerialization.Add((string)de.Key, (bool)de.Value);

			// When requested, the copy is detached from its Document. CopyInternalData passes
			// false, which keeps it.
			if (resetNontransferableData)
				newPage.Document = null;
		}

		public virtual Layer CloneLayerToPage(Layer layer)
		{
			// An existing layer with the same name is reused, and only a missing one is cloned and
			// added.
			Layer newLayer = Layers[layer.Name];
			if (newLayer == null)
			{
				newLayer = layer.Clone() as Layer;
				// Locked is cleared while the new layer is added and then restored, so the added
				// layer keeps the source's lock state.
				bool locked = newLayer.Locked;
				newLayer.Locked = false;
				Layers.Add(newLayer);
				newLayer.Locked = locked;
			}
			// The source layer's contents are copied into the target layer, whether it was reused
			// or newly added.
			newLayer.CloneContentsToLayer(layer);
			return newLayer;
		}

		[Description("Completes an object-specific context menu for a given context.")]
        public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			// The base class fills the menu first, so filter handlers receive and can change the
			// completed menu.
			base.CompleteContextMenu (activeObjects, context, interactiveLogicalLocation, menu);
			RaiseContextMenuFilter(this, activeObjects, context, interactiveLogicalLocation, menu);
		}

		protected internal static void CopyInternalData(Page pageFrom, Page pageTo)
		{
			if(pageFrom == null)
				throw new ArgumentNullException("pageFrom");
			if(pageTo == null)
				throw new ArgumentNullException("pageTo");
			// This copies into an existing page in place and keeps its Document, because
			// resetNontransferableData is false.
			pageFrom.CloneInternals(pageTo, false);
		}

		void IElementContainer.AddElement(Element element)
		{
			// The On handler runs first. The grid, routing and layout registrations happen only
			// outside deserialization, and dynamic guides are added only for elements that don't
			// preserve page data and whose behavior asks for guides.
			OnAddElement(element);

			if (!Deserializing)
			{
				if (!element.PreservePageDataOnContainerChange && element.Behavior.DynamicGuides)
					AddDynamicGuides(element);
				if (hitTestingGrid != null)
					hitTestingGrid.AddElement(element);
				if (routingEngine != null)
					routingEngine.AddElement(this, element);
				if (layoutEngine != null)
					layoutEngine.AddElement(this, element);
			}
		}

		IGeometryPrimitive IElementContainer.CartesianToContainer(IGeometryPrimitive primitive)
		{
			// A null queue means no transform, and the primitive is returned unchanged. A
			// transformed result that is IDisposable is registered with the Root's
			// DisposableObjects.
			TransformOperationQueue queue = CartesianToContainerTransforms;
			if(queue != null)
			{
				primitive = primitive.Transform(queue);
				if(primitive is IDisposable)
					DisposableObjects.AddDisposableObject(this.Root, primitive as IDisposable, true);
			}
			return primitive;
		}

		Point2D IElementContainer.CartesianToContainer(Point2D point)
		{
			TransformOperationQueue queue = CartesianToContainerTransforms;
			if(queue == null) return point;
			else return queue.TransformPoint(point);
		}

		Rectangle2D IElementContainer.CartesianToContainer(Rectangle2D rect)
		{
			TransformOperationQueue queue = CartesianToContainerTransforms;
			if(queue == null) return rect;
			else return (Rectangle2D) rect.Transform(queue);
		}

		Size2D IElementContainer.CartesianToContainer(Size2D size)
		{
			TransformOperationQueue queue = CartesianToContainerTransforms;
			// Sizes are transformed as vectors rather than points.
			if(queue == null) return size;
			else return (Size2D) queue.TransformVector((Point2D) size);
		}

		Element IElementContainer.CloneElementToContainer(Element element)
		{
			return CloneElementToPage(element);
		}

		IGeometryPrimitive IElementContainer.ContainerToCartesian(IGeometryPrimitive primitive)
		{
			TransformOperationQueue queue = ContainerToCartesianTransforms;
			if(queue != null)
			{
				primitive = primitive.Transform(queue);
				if(primitive is IDisposable)
					DisposableObjects.AddDisposableObject(this.Root, primitive as IDisposable, true);
			}
			return primitive;
		}

		Point2D IElementContainer.ContainerToCartesian(Point2D point)
		{
			TransformOperationQueue queue = ContainerToCartesianTransforms;
			if(queue == null) return point;
			else return queue.TransformPoint(point);
		}

		Rectangle2D IElementContainer.ContainerToCartesian(Rectangle2D rect)
		{
			TransformOperationQueue queue = ContainerToCartesianTransforms;
			if(queue == null) return rect;
			else return (Rectangle2D) rect.Transform(queue);
		}

		Size2D IElementContainer.ContainerToCartesian(Size2D size)
		{
			TransformOperationQueue queue = ContainerToCartesianTransforms;
			if(queue == null) return size;
			else return (Size2D) queue.TransformVector((Point2D) size);
		}

		/// <summary>
		/// For a page, container and world coordinates are the same, so these conversions return
		/// their input.
		/// </summary>
		IGeometryPrimitive IElementContainer.ContainerToWorld(IGeometryPrimitive primitive)
		{
			return primitive;
		}

		Point2D IElementContainer.ContainerToWorld(Point2D point)
		{
			return point;
		}

		Size2D IElementContainer.ContainerToWorld(Size2D size)
		{
			return size;
		}

		void IElementContainer.Dissolve()
		{
			// A page can never be dissolved; this always throws.
			throw new Exception("Page should never be dissolved.");
		}
		
		void IElementContainer.ElementRenderAreaChanged(Element element)
		{
			// Handlers run before the grid on Changed and after it on Changing, so the grid update
			// is bracketed by the handlers. Only elements directly in this page that don't
			// preserve page data affect the grid.
			OnElementRenderAreaChanged(element);

			if(!Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange)
			{
				if(hitTestingGrid != null)
					hitTestingGrid.ElementRenderAreaChanged(element);
			}
		}

		void IElementContainer.ElementRenderAreaChanging(Element element)
		{
			if(!Deserializing && element.Container == this && !element.PreservePageDataOnContainerChange)
			{
				if(hitTestingGrid != null)
					hitTestingGrid.ElementRenderAreaChanging(element);
			}

			OnElementRenderAreaChanging(element);
		}
		
		void IElementContainer.ElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			OnElementsConnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);

			// The layout engine hears only of completed connections and disconnections. The
			// Connecting and Disconnecting notifications reach only the On handlers.
			if(!Deserializing)
				if(layoutEngine != null)
					layoutEngine.ElementsConnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
		}

		void IElementContainer.ElementsConnecting(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			OnElementsConnecting(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
		}

		void IElementContainer.ElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			OnElementsDisconnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);

			if(!Deserializing)
				if(layoutEngine != null)
					layoutEngine.ElementsDisconnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
		}

		void IElementContainer.ElementsDisconnecting(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			OnElementsDisconnecting(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
		}

		void IElementContainer.ElementSelectedStateChanged(Element element)
		{
			OnElementSelectedStateChanged(element);
		}

		void IElementContainer.ElementSelectedStateChanging(Element element)
		{
			OnElementSelectedStateChanging(element);
		}
		
		void IElementContainer.ElementSizePositionChanged(Element element)
		{
			OnElementSizePositionChanged(element);

			// Guides removed on Changing are re-added here, so they follow the element's new size
			// and position. The routing and layout engines are told only after the change.
			if(!Deserializing && !element.PreservePageDataOnContainerChange)
			{
				if(routingEngine != null)
					routingEngine.ElementSizePositionChanged(element);
				if(layoutEngine != null)
					layoutEngine.ElementSizePositionChanged(element);
				if (element.Behavior.DynamicGuides)
					AddDynamicGuides(element);
			}
		}

		void IElementContainer.ElementSizePositionChanging(Element element)
		{
			if(!Deserializing && !element.PreservePageDataOnContainerChange)
			{
				if (element.Behavior.DynamicGuides)
					RemoveDynamicGuides(element);
			}

			OnElementSizePositionChanging(element);
		}

		void IElementContainer.ElementVisibilityChanged(Element element)
		{
			// The engines and the grid are updated before the On handler runs, and only for
			// elements directly in this page.
			if(!Deserializing && element.Container == this)
			{
				if(RoutingEngine != null)
					RoutingEngine.ElementVisibilityChanged(element);

				if(LayoutEngine != null)
					LayoutEngine.ElementVisibilityChanged(element);

				if(hitTestingGrid != null)
					hitTestingGrid.ElementVisibilityChanged(element);
			}
			
			OnElementVisibilityChanged(element);
		}

		void IElementContainer.ElementVisibilityChanging(Element element)
		{
			OnElementVisibilityChanging(element);
		}
		
		void IElementContainer.RemoveElement(Element element)
		{
			// Removal runs in the reverse order of AddElement: the engines and grid drop the
			// element before the On handler runs. Only guide removal depends on
			// PreservePageDataOnContainerChange.
			if (!Deserializing)
			{
				if (!element.PreservePageDataOnContainerChange)
				{
					if (element.Behavior.DynamicGuides)
						RemoveDynamicGuides(element);
				}
				if (hitTestingGrid != null)
					hitTestingGrid.RemoveElement(element);
				if (routingEngine != null)
					routingEngine.RemoveElement(this, element);
				if (layoutEngine != null)
					layoutEngine.RemoveElement(this, element);
			}
			OnRemoveElement(element);
		}

		IGeometryPrimitive IElementContainer.WorldToContainer(IGeometryPrimitive primitive)
		{
			return primitive;
		}

		Point2D IElementContainer.WorldToContainer(Point2D point)
		{
			return point;
		}

		Size2D IElementContainer.WorldToContainer(Size2D size)
		{
			return size;
		}

		[Description("Deserializes the requested parts.")]
		public override void Deserialize(StructuredDeserializationArchive archive, int parts)
		{
			base.Deserialize(archive, parts);

			DocumentFile collectionsFile = null;
			try
			{
				// Bit 2 of parts selects the collections part. It is loaded only when requested
				// and not already loaded, and afterwards it is marked as loaded and its dirty bit
				// is cleared.
				if ((parts & 2) == 2 && (DeserializedParts & 2) != 2)
				{
					// The collections are read from a file named Collections beside the object
					// info file. The finally block closes it even when reading throws.
					collectionsFile = archive.Context.ObjectInfoFile.Parent.OpenFile("Collections");
					StructuredDeserializationArchive collectionsArchive = new StructuredDeserializationArchive(collectionsFile.Stream, archive.Context);
					DeserializeCollections(collectionsArchive);
					DeserializedParts |= 2;
					DirtyParts &= ~2;
				}
			}
			finally
			{
				if(collectionsFile != null)
					collectionsFile.Close();
			}
		}

		[Description("Deserializes the collections part for the page.")]
		protected virtual void DeserializeCollections(StructuredDeserializationArchive archive)
		{
			int version = archive.ReadVersion((byte) 1, (byte) 0, (byte) 0, (byte) 2);

			if(version >= DottedVersion.BuildVersion(1, 0, 0, 2))
				routingEngine = archive.ReadObject() as IRoutingEngine;
			else
				routingEngine = BuildRoutingEngine();
			// The routing engine is paused while the elements, layers and layout engine are read
			// and guides are built, and resumed afterwards.
			if(RoutingEngine != null)
				RoutingEngine.Pause();

			elements = archive.ReadObject() as ContainerElementCollection;

			layers = archive.ReadObject() as PageLayerCollection;

			activeLayers= archive.ReadObject() as ActiveLayerCollection;

			if (version >= DottedVersion.BuildVersion(1, 0, 0, 1))
				layoutEngine = archive.ReadObject() as ILayoutEngine;

			BuildDynamicGuides();

			if(RoutingEngine != null)
				RoutingEngine.Resume();
			// Events are hooked only after every collection and engine field has been assigned.
			HookElementsEvents();
			HookLayersEvents();
			HookActiveLayersEvents();
			HookLayoutEngineEvents();
			HookRoutingEngineEvents();
		}
		#endregion
	}
}
