#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Clipboard;

#endregion

namespace IxdaLio.DrariRix.Actions
{
    /// <summary>Page functionality class.</summary>
    public sealed class PageFunctionality
    {
        // constructor
        private PageFunctionality()
        {
        }

        // operations
        /// <summary>Adds an Element to the page.</summary>
        /// <param name="page">The page to which element should be added.</param>
        /// <param name="element">The element to add.</param>
        public static void AddElementToPage(Page page, Element element)
        {
            // relay the call
            ElementFunctionality.AddElementToContainer(page, element);
        }

        /// <summary>Adds a finalized element to the page.</summary>
        /// <param name="page">The page to which element should be added.</param>
        /// <param name="element">The element to add.</param>
        /// <param name="finalize">Flag to finalize the element upon assignment to its container.</param>
        public static void AddElementToPage(Page page, Element element, bool finalize)
        {
            // relay the call
            ElementFunctionality.AddElementToContainer(page, element, finalize);
        }

        /// <summary>Adds an element to the page at a given index.</summary>
        /// <param name="page">The page to which element should be added.</param>
        /// <param name="element">The element to add.</param>
        /// <param name="index">The index where to add the element.</param>
        public static void AddElementToPage(Page page, Element element, int index)
        {
            // relay the call
            ElementFunctionality.AddElementToContainer(page, element, index);
        }

        /// <summary>Adds a finalized element to the page at a given index.</summary>
        /// <param name="page">The page to which element should be added.</param>
        /// <param name="element">The element to add.</param>
        /// <param name="index">The index where to add the element.</param>
        /// <param name="finalize">Flag to finalize the element upon assignment to its container.</param>
        public static void AddElementToPage(
            Page page, Element element, int index, bool finalize)
        {
            // relay the call
            ElementFunctionality.AddElementToContainer(page, element, index, finalize);
        }

        /// <summary>Add a layer to the diagram page.</summary>
        /// <param name="page">The page to which layer should be added.</param>
        /// <param name="activeByDefault">A flag indicating whether to make the new layer active.</param>
        public static void AddLayer(Page page, bool activeByDefault)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            Layer newLayer = new Layer();
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Add Layer", "Add a new layer into the page");
            page.Layers.Add(newLayer);
            if (activeByDefault)
            {
                page.ActiveLayers.Add(newLayer);
            }
            ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
        }

        /// <summary>Clears cached geometries from the collection.</summary>
        /// <param name="elements">The collection of elements.</param>
        /// <param name="includeContainedElements">A flag indicating
        /// whether also clear the geometries of the child elements.</param>
        public static void ClearCache(
            SimpleElementCollection elements, bool includeContainedElements)
        {
            // validate the inputs
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            // clear the cached geometry
            foreach (Element element in elements)
            {
                // clear the geometry
                element.ClearCache();
                
                // do for the children
                if (includeContainedElements && element is IElementContainer)
                {   
                    // obtain the container
                    IElementContainer container = element as IElementContainer;

                    // obtain the children elements
                    SimpleElementCollection children =
                        new SimpleElementCollection(container.Elements);

                    // clear the children geometry
                    ClearCache(children, includeContainedElements);
                }
            }
        }

        /// <summary>Clears any existing selected elements on the page.</summary>
        /// <param name="page">The page to be cleared of selection.</param>
        public static void ClearElementSelections(Page page)
        {
            // validate the input
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // do the action
            if (page.SelectedElements.Count > 1)
            {
                page.SelectedElements.Clear();
            }
            else if (page.SelectedElements.Count == 1)
            {
                page.SelectedElements.RemoveAt(0);
            }
        }

        /// <summary>Copies the selected elements to the clipboard.</summary>
        /// <param name="elements">The collection of selected elements to copy.</param>
        public static void CopyElements(SimpleElementCollection elements)
        {
            // check if valid stuff
            if (!ElementClipping.CanCopyElements(elements))
            {
                throw new InvalidOperationException("Cannot copy elements");
            }

            // do the operation
            ElementClipping clipping = new ElementClipping();
            // Copy sorts by Z order before handing the elements over, so the clipping keeps their
            // stacking order. A precondition of CanCopyElements is that elements[0] exists and has
            // a page.
            clipping.CopyElements(SortElementsByZOrder(elements[0].Page, elements));
            ElementClippingDataObject.SetClipboardElementClipping(clipping);
        }

        /// <summary>Copies the selected layers to the clipboard.</summary>
        /// <param name="layers">The collection of selected layers to copy.</param>
        public static void CopyLayers(SimpleLayerCollection layers)
        {
            // check if valid stuff
            if (!LayerClipping.CanCopyLayers(layers))
            {
                throw new InvalidOperationException("Cannot copy layers");
            }

            // do the operation
            LayerClipping clipping = new LayerClipping();
            // Layers are copied in page layer order, not selection order, so a later paste keeps
            // their relative order.
            clipping.CopyLayers(SortLayersByLayerOrder(layers[0].Page, layers));
            LayerClippingDataObject.SetClipboardLayerClipping(clipping);
        }

        /// <summary>Cuts the selected elements to the clipboard.</summary>
        /// <param name="elements">The collection of selected elements to cut.</param>
        public static void CutElements(SimpleElementCollection elements)
        {
            // check if valid stuff
            if (!ElementClipping.CanCutElements(elements))
            {
                throw new InvalidOperationException("Cannot cut elements");
            }

            // do the operation
            Page page = elements[0].Page;
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Cut the Element" + (elements.Count > 1 ? "s" : ""),
                "Cut the element" + 
                (elements.Count > 1 ? "s" : "") + " from the page");
            // Selection is removed before the cut, so no element that has left the page stays in
            // SelectedElements. This also means the unselect becomes part of the same atomic
            // action.
            UnselectElements(elements);
            ElementClipping clipping = new ElementClipping();
            // The cut runs inside the atomic action, so it is undone as one step with the
            // unselect.
            clipping.CutElements(SortElementsByZOrder(page, elements));
            ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
            // The clipboard is set only after the atomic action has closed. If CutElements throws,
            // the end event is never raised and the clipboard is left unchanged.
            ElementClippingDataObject.SetClipboardElementClipping(clipping);
        }

        /// <summary>Cuts the selected layers to the clipboard.</summary>
        /// <param name="layers">The collection of selected layers to cut.</param>
        public static void CutLayers(SimpleLayerCollection layers)
        {
            // check if valid stuff
            if (!LayerClipping.CanCutLayers(layers))
            {
                throw new InvalidOperationException("Cannot cut layers");
            }

            // do the operation
            Page page = layers[0].Page;
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Cut the Layer" + (layers.Count > 1 ? "s" : ""),
                "Cut the layer" + 
                (layers.Count > 1 ? "s" : "") + " from the document");
            LayerClipping clipping = new LayerClipping();
            // Unlike CutElements, nothing is unselected here, because layers carry no selection
            // state in this class.
            clipping.CutLayers(SortLayersByLayerOrder(page, layers));
            ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
            // The clipboard is set after the end event, so the clipboard write is not part of the
            // undoable action.
            LayerClippingDataObject.SetClipboardLayerClipping(clipping);
        }

        /// <summary>Deletes the selected elements.</summary>
        /// <param name="elements">The collection of selected elements to delete.</param>
        public static void DeleteElements(SimpleElementCollection elements)
        {
            // check if valid stuff
            if (!ElementClipping.CanDeleteElements(elements))
            {
                throw new InvalidOperationException("Cannot delete elements");
            }

            // do the operation
            Page page = elements[0].Page;
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Delete the Element" + (elements.Count > 1 ? "s" : ""),
                "Delete the element" + 
                (elements.Count > 1 ? "s" : "") + " from the page");
            // Unselecting first keeps SelectedElements from holding deleted elements. Nothing is
            // put on the clipboard, so a delete is undoable only through the action stack.
            UnselectElements(elements);
            new ElementClipping().DeleteElements(elements);
            ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
        }

        /// <summary>Deletes the selected layers.</summary>
        /// <param name="layers">The collection of selected layers to delete.</param>
        public static void DeleteLayers(SimpleLayerCollection layers)
        {
            // check if valid stuff
            if (!LayerClipping.CanDeleteLayers(layers))
            {
                throw new InvalidOperationException("Cannot delete layers");
            }

            // do the operation
            Page page = layers[0].Page;
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Delete the Layer" + (layers.Count > 1 ? "s" : ""),
                "Delete the layer" + 
                (layers.Count > 1 ? "s" : "") + " from the page");
            // The layers are deleted in the order they were given; no sorting is needed because
            // nothing is copied.
            new LayerClipping().DeleteLayers(layers);
            ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
        }

        /// <summary>Ensures the elements as a whole are visible.</summary>
        /// <param name="elements">The collection of elements to make visible.</param>
        /// <param name="alignment">The alignment to maintain if scrolling performed.</param>
        /// <param name="partialOk">A flag indicating whether it's enough to make
        /// as many as elements possible visible.</param>
        /// <returns>True if elements were made visible.</returns>
        public static bool EnsureVisible(SimpleElementCollection elements,
            ContentAlignment alignment, bool partialOk)
        {
            // validate the inputs
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }
            if (elements.Count < 1)
            {
                throw new ArgumentException("Specified collection is empty", "elements");
            }
            Page page = elements[0].Page;
            if (page == null)
            {
                throw new ArgumentException(
                    "All elements in the collection must be part of a page",
                    "elements");
            }
            foreach (Element element in elements)
            {
                if (element.Page != page)
                {
                    throw new ArgumentException(
                        "All elements in the collection must be part of the same page",
                        "elements");
                }
            }

            // calculate rulers dimensions if necessary
            Size2D rulersSize;
            // A ruler counts only when the application shows rulers and that ruler is visible on
            // the primary render device. Otherwise its size is MeasurementUnit.Empty. Width takes
            // the vertical ruler's thickness (Height) and height takes the horizontal ruler's.
            rulersSize = new Size2D(
                page.Application != null && page.Application.ShowRulers && 
                page.VerticalRuler.RenderVisibility[
                page.Application.PrimaryRenderDeviceName] ?
                page.VerticalRuler.Height : MeasurementUnit.Empty,
                page.Application != null && page.Application.ShowRulers && 
                page.HorizontalRuler.RenderVisibility[
                page.Application.PrimaryRenderDeviceName] ?
                page.HorizontalRuler.Height : MeasurementUnit.Empty
                );

            // check if the page's view port small enough
            if (rulersSize.Width >= page.PageView.RenderSize.Width ||
                rulersSize.Height >= page.PageView.RenderSize.Height)
            {
                return false;
            }

            // determine if everything is visible
            Rectangle2D viewRect = page.PageView.ViewRectangle;
            Rectangle2D elemRect = Rectangle2D.Empty;
            foreach (Element element in elements)
            {
                // get the element's bounds
                Rectangle2D renderArea = element.GetRenderArea(typeof(ElementPoint));
                // Render areas are in container coordinates, so nested elements are converted to
                // page coordinates before the union.
                renderArea = CoordinateConverter.ContainerToPage(
                    element, renderArea).Bounds;

                // add the element bounding rectangle to the element rectangle
                elemRect.Union(renderArea);

                // check if the whole rectangle still fits into the view
                if (!partialOk)
                {
                    // When partial visibility is not accepted, the method gives up as soon as the
                    // growing union is wider or taller than the view, since no scroll could show
                    // it all.
                    if (elemRect.Width > viewRect.Width || 
                        elemRect.Height > viewRect.Height)
                    {
                        return false;
                    }
                }
            }

            // account for rulers if necessary
            if (!rulersSize.IsEmpty)
            {
                // convert to world
                rulersSize = page.ZoomLevel.ZoomedToOriginal(rulersSize);

                // update the element rectangle to account for the rulers
                elemRect = Rectangle2D.FromLTRB(
                    elemRect.Left - rulersSize.Width, 
                    elemRect.Top - rulersSize.Height, 
                    elemRect.Right, elemRect.Bottom);
            }

            // compare
            if (!viewRect.Contains(elemRect))
            {
                // try pan partially, if specified, and if only one element
                if (partialOk && elements.Count == 1 && viewRect.IntersectsWith(elemRect))
                {
                    return true;
                }

                // obtain the aligned coordinates
                Point2D newPos = Point2D.Empty;
                // newPos is the new view top-left that puts the union at the requested edge or
                // centre of the view. For MiddleCenter with union centre X 200 and view width 100,
                // X = 150. Any alignment not listed leaves newPos at Point2D.Empty.
                switch (alignment)
                {
                    case ContentAlignment.TopLeft:
                        newPos = elemRect.Location;
                        break;
                    case ContentAlignment.TopCenter:
                        newPos = new Point2D(
                            elemRect.Center.X - viewRect.Width / 2, elemRect.Top);
                        break;
                    case ContentAlignment.TopRight:
                        newPos = new Point2D(
                            elemRect.Right - viewRect.Width, elemRect.Top);
                        break;
                    case ContentAlignment.MiddleLeft:
                        newPos = new Point2D(
                            elemRect.Left, elemRect.Center.Y - viewRect.Height / 2);
                        break;
                    case ContentAlignment.MiddleCenter:
                        newPos = new Point2D(
                            elemRect.Center.X - viewRect.Width / 2, 
                            elemRect.Center.Y - viewRect.Height / 2);
                        break;
                    case ContentAlignment.BottomCenter:
                        newPos = new Point2D(
                            elemRect.Center.X - viewRect.Width / 2, 
                            elemRect.Bottom - viewRect.Height);
                        break;
                    case ContentAlignment.BottomRight:
                        newPos = new Point2D(
                            elemRect.Right - viewRect.Width, 
                            elemRect.Bottom - viewRect.Height);
                        break;
                    case ContentAlignment.MiddleRight:
                        newPos = new Point2D(
                            elemRect.Right - viewRect.Width, 
                            elemRect.Center.Y - viewRect.Height / 2);
                        break;
                    case ContentAlignment.BottomLeft:
                        newPos = new Point2D(
                            elemRect.Left, elemRect.Bottom - viewRect.Height);
                        break;
                    default:
                        break;
                }

                // adjust the position somewhat
                if (partialOk && elements.Count == 1)
                {
                    if (viewRect.Left < elemRect.Left && viewRect.Right > elemRect.Left ||
                        viewRect.Left < elemRect.Right && viewRect.Right > elemRect.Right)
                    {
                        newPos.X = viewRect.X;
                    }
                    else if (viewRect.Top < elemRect.Top && viewRect.Bottom > elemRect.Top ||
                        viewRect.Top < elemRect.Bottom && viewRect.Bottom > elemRect.Bottom)
                    {
                        newPos.Y = viewRect.Y;
                    }
                }
                else
                {
                    // For the whole set, an axis where both edges are already inside the view
                    // keeps the current offset. Only the X check runs if it matches; Y is not also
                    // checked.
                    if (viewRect.Left < elemRect.Left && viewRect.Right > elemRect.Left &&
                        viewRect.Left < elemRect.Right && viewRect.Right > elemRect.Right)
                    {
                        newPos.X = viewRect.X;
                    }
                    else if (viewRect.Top < elemRect.Top && viewRect.Bottom > elemRect.Top &&
                        viewRect.Top < elemRect.Bottom && viewRect.Bottom > elemRect.Bottom)
                    {
                        newPos.Y = viewRect.Y;
                    }
                }

                // scroll to the position
                ActionUtility.RaiseStartAtomicActionEvent(
                    page.DiagramHostInstanceId, "Ensure Elements Visible",
                    "Ensure the elements are all visible by zooming and scrolling");
                // try/finally makes sure the end event pairs with the start event even if setting
                // the view throws.
                try
                {
                    page.PageView.SetViewRectangle(new Rectangle2D(newPos, viewRect.Size), true);
                }
                finally
                {
                    ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
                }
            }

            // all visible
            return true;
        }

        /// <summary>Fits the page size to the contents using
        /// the only visible elements.</summary>
        /// <param name="page">The page to resize.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToContents(Page page)
        {
            // relay the call
            return FitPageSizeToContents(page, true, Margins2DExtended.Empty);
        }

        /// <summary>Fits the page size to the contents using
        /// the only visible elements with specified margin.</summary>
        /// <param name="page">The page to resize.</param>
        /// <param name="margins">The margins to use.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToContents(Page page, Margins2D margins)
        {
            // relay the call
            return FitPageSizeToContents(page, true, new Margins2DExtended(margins));
        }

        /// <summary>Fits the page size to the contents using
        /// the only visible elements with specified margin.</summary>
        /// <param name="page">The page to resize.</param>
        /// <param name="margins">The margins to use.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToContents(Page page, Margins2DExtended margins)
        {
            // relay the call
            return FitPageSizeToContents(page, true, margins);
        }

        /// <summary>Fits the page size to the contents using elements
        /// matching the only visible criteria.</summary>
        /// <param name="page">The page to resize.</param>
        /// <param name="onlyVisible">A flag indicating
        /// whether to only consider visible elements.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToContents(Page page, bool onlyVisible)
        {
            // relay the call
            return FitPageSizeToContents(page, onlyVisible, Margins2DExtended.Empty);
        }

        /// <summary>Fits the page size to the contents using elements
        /// matching the only visible criteria with specified margin.</summary>
        /// <param name="page">The page to resize.</param>
        /// <param name="onlyVisible">A flag indicating
        /// whether to only consider visible elements.</param>
        /// <param name="margins">The margins to use.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToContents(
            Page page, bool onlyVisible, Margins2D margins)
        {
            // relay the call
            return FitPageSizeToContents(page, onlyVisible, new Margins2DExtended(margins));
        }

        /// <summary>Fits the page size to the contents using elements
        /// matching the only visible criteria with specified margin.</summary>
        /// <param name="page">The page to resize.</param>
        /// <param name="onlyVisible">A flag indicating
        /// whether to only consider visible elements</param>
        /// <param name="margins">The margins to use.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToContents(
            Page page, bool onlyVisible, Margins2DExtended margins)
        {
            // validate inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // obtain the bounding rectangle for all the elements
            Rectangle2D currentBounds = new Rectangle2D(
                Point2D.Empty, page.PageSize.LogicalSize);
            Rectangle2D elementsBounds = Rectangle2D.Empty;
            SimpleElementCollection elements = new SimpleElementCollection();
            foreach (Element element in page.Elements)
            {
                // obtain the visibility flag to use
                if (!onlyVisible || element.Visible)
                {
                    // obtain the render area
                    Rectangle2D renderArea = element.GetRenderArea();

                    // update the bounds to include element render area
                    elementsBounds.Union(renderArea);

                    // remember the elements
                    elements.Add(element);
                }
            }

            // inflate the elements bounds with the specified margins
            elementsBounds.Inflate(margins);

            // see if anything to do
            if (elementsBounds == currentBounds)
            {
                // nothing differs
                return true;
            }

            // create adjusting rectangle
            currentBounds = new Rectangle2D(Point2D.Empty, elementsBounds.Size);
            currentBounds.SetUnitType(page.PageUnitType);

            // find the offset
            Point2D offset = currentBounds.Location - elementsBounds.Location;

            // set the new size
            PageSize newPageSize;
            // An empty width or height means there are no contents, or they have zero size. The
            // page is left as it is, but true is still returned.
            if (!currentBounds.Size.Width.IsEmpty && !currentBounds.Size.Height.IsEmpty)
            {
                ActionUtility.RaiseStartAtomicActionEvent(
                    page.DiagramHostInstanceId, "Fit page size to contents",
                    "Change Page size to match the bounds of the contained elements");
                try
                {
                    // adjust all the elements
                    if (!offset.IsEmpty)
                    {
                        // Updates are batched only when elements actually move. BeginUpdate and
                        // EndUpdate are guarded by the same condition so they stay paired.
                        page.BeginUpdate(true, false, true);
                    }
                    try
                    {
                        if (!offset.IsEmpty)
                        {
                            ElementFunctionality.MoveElements(elements, (Size2D)offset, true);
                        }
                    }
                    finally
                    {
                        // update the page
                        try
                        {
                            // The page size is set inside finally, so it is applied even if moving
                            // the elements throws. PageSize is cloned and assigned back rather
                            // than changed in place, so the page sees a new value.
                            newPageSize = page.PageSize.Clone() as PageSize;
                            newPageSize.SetLogicalSize(currentBounds.Size, false);
                            page.PageSize = newPageSize;
                        }
                        catch (NotSupportedException)
                        {
                            newPageSize = page.PageSize.Clone() as PageSize;
                            newPageSize.SetDisplaySize(
                                new PageDisplaySize(PageSize.MaxDisplaySize), false);
                            page.PageSize = newPageSize;
                        }
                        if (!offset.IsEmpty)
                        {
                            page.EndUpdate(true, false, true);
                        }
                    }
                }
                finally
                {
                    ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
                }
            }

            // adjusted
            return true;
        }

        /// <summary>Fits the page size to the current view using
        /// the only visible elements.</summary>
        /// <param name="page">The page to which to fit size.</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToView(Page page)
        {
            // relay the call
            return FitPageSizeToView(page, true);
        }

        /// <summary>Fits the page size to the current view using
        /// elements matching the only visible criteria.</summary>
        /// <param name="page">The page to which to fit size.</param>
        /// <param name="onlyVisible">A flag indicating
        /// whether to only consider visible elements</param>
        /// <returns>True if resizing is possible.</returns>
        public static bool FitPageSizeToView(Page page, bool onlyVisible)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // obtain the bounding rectangle for all the elements
            Rectangle2D currentBounds = new Rectangle2D(
                Point2D.Empty, page.PageSize.LogicalSize);
            Rectangle2D elementsBounds = Rectangle2D.Empty;
            SimpleElementCollection elements = new SimpleElementCollection();
            foreach (Element element in page.Elements)
            {
                // obtain the visibility flag to use
                if (!onlyVisible || element.Visible)
                {
                    // obtain the render area
                    Rectangle2D renderArea = element.GetRenderArea();

                    // update the bounds to include element render area
                    elementsBounds.Union(renderArea);

                    // remember the elements
                    elements.Add(element);
                }
            }

            // obtain the view rectangle
            Rectangle2D viewRectangle = page.PageView.ViewRectangle;
            // The view rectangle is converted from page coordinates to world coordinates, to match
            // the element render areas.
            viewRectangle = page.PageToWorld(viewRectangle);

            // obtain the rulers size if any
            Size2D rulersSize;
            if (page.Application != null && page.Application.ShowRulers)
            {
                rulersSize = new Size2D(
                    page.VerticalRuler.RenderVisibility[
                    page.Application.PrimaryRenderDeviceName] ? 
                    page.VerticalRuler.Height : MeasurementUnit.Empty,
                    page.HorizontalRuler.RenderVisibility[
                    page.Application.PrimaryRenderDeviceName] ? 
                    page.HorizontalRuler.Height : MeasurementUnit.Empty);
                if (!rulersSize.IsEmpty)
                {
                    // The rulers go from zoomed to original, then to world. Their thickness is
                    // then removed from the left and top of the usable view.
                    rulersSize = page.ZoomLevel.ZoomedToOriginal(rulersSize);
                    rulersSize = page.PageToWorld(rulersSize);
                    viewRectangle = Rectangle2D.FromLTRB(
                        viewRectangle.Left + rulersSize.Width, 
                        viewRectangle.Top + rulersSize.Height, 
                        viewRectangle.Right, 
                        viewRectangle.Bottom);
                }
            }

            // find the maximum bounds
            currentBounds.Width = elementsBounds.Width > viewRectangle.Width ? 
                elementsBounds.Width : viewRectangle.Width;
            currentBounds.Height = elementsBounds.Height > viewRectangle.Height ? 
                elementsBounds.Height : viewRectangle.Height;

            // find the offset
            Point2D majorOffset = new Point2D(
                elementsBounds.Left < viewRectangle.Left ? 
                -elementsBounds.Left : -viewRectangle.Left, 
                elementsBounds.Top < viewRectangle.Top ? 
                -elementsBounds.Top : -viewRectangle.Top);

            // set the new size
            PageSize newPageSize;
            if (!currentBounds.Size.Width.IsEmpty && 
                !currentBounds.Size.Height.IsEmpty)
            {
                ActionUtility.RaiseStartAtomicActionEvent(
                    page.DiagramHostInstanceId, "Change Page size",
                    "Change Page size to match the current view");
                // Unlike FitPageSizeToContents, updates are always batched here, because
                // NormalizePadArea runs as well.
                page.BeginUpdate(true, false,
                    true);
                try
                {
                    // adjust all the elements
                    if (!majorOffset.IsEmpty)
                    {
                        ElementFunctionality.MoveElements(elements, (Size2D)majorOffset, true);
                    }
                    try
                    {
                        newPageSize = page.PageSize.Clone() as PageSize;
                        newPageSize.SetLogicalSize(currentBounds.Size, false);
                        page.PageSize = newPageSize;
                    }
                    catch (NotSupportedException)
                    {
                        newPageSize = page.PageSize.Clone() as PageSize;
                        newPageSize.SetDisplaySize(
                            new PageDisplaySize(PageSize.MaxDisplaySize), false);
                        page.PageSize = newPageSize;
                    }
                    // After the resize, the pad area around the page is brought in line with the
                    // new size.
                    page.PageView.NormalizePadArea();
                }
                finally
                {
                    page.EndUpdate(true, false, true);
                    ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
                }
            }
            else
            {
                // When either dimension is empty, no action is raised and false is returned.
                return false;
            }

            // done
            return true;
        }

        /// <summary>Scrolls the page by an offset.</summary>
        /// <param name="page">The page to be scrolled.</param>
        /// <param name="offset">The offset in pixels to scroll view by.</param>
        public static void ScrollByOffset(Page page, Point2D offset)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // put a pair of begin/end set scroll position markers
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Scroll page", "Scroll the page");
            try
            {
                // calculate the destination point
                Point2D newPoint;
                Rectangle2D viewRect = page.PageView.ViewRectangle;
                newPoint = viewRect.Location;
                // The offset is added to the current view location. The view size is kept, so only
                // the position changes.
                newPoint.Offset(offset);

                // scroll to the position
                page.PageView.SetViewRectangle(
                    new Rectangle2D(newPoint, page.PageView.ViewRectangle.Size),
                    true);
            }
            finally
            {
                // put a pair of begin/end set scroll position markers
                ActionUtility.RaiseEndAtomicActionEvent(
                    page.DiagramHostInstanceId, 
                    false);
            }
        }

        /// <summary>Scrolls the page to be from a
        /// different original position by offset.</summary>
        /// <param name="page">The page to scroll from.</param>
        /// <param name="original">The original position to scroll from.</param>
        /// <param name="offset">The offset in pixels to move the original position by.</param>
        public static void ScrollFromOriginalByOffset(
            Page page, Point2D original, Point2D offset)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // put a pair of begin/end set scroll position markers
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Scroll page", "Scroll the page");
            try
            {
                // calculate the destination point
                Point2D newPoint;
                // This scrolls relative to a given start point, not the current view, so repeated
                // drags do not add up errors.
                newPoint = original;
                newPoint.Offset(offset);

                // scroll to the position
                page.PageView.SetViewRectangle(
                    new Rectangle2D(newPoint, page.PageView.ViewRectangle.Size),
                    true);
            }
            finally
            {
                // put a pair of begin/end set scroll position markers
                ActionUtility.RaiseEndAtomicActionEvent(
                    page.DiagramHostInstanceId, 
                    false);
            }
        }

        /// <summary>Scroll to
        /// a specified point.</summary>
        /// <param name="page">The page to scroll.</param>
        /// <param name="origin">The point to scroll to.</param>
        /// <param name="originAlignment">The point content alignment
        /// within the scrollable area.</param>
        public static void ScrollToPoint(
            Page page, Point2D origin, ContentAlignment originAlignment)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // put a pair of begin/end change scroll position markers
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Scroll to Point", "Change to the scroll position");
            try
            {
                // calculate the destination point
                Size2D scrollableSize;
                Point2D newPoint;
                Rectangle2D viewRect = page.PageView.ViewRectangle;
                // The scrollable size starts as the view size and loses the ruler thickness below.
                scrollableSize = viewRect.Size;

                // obtain the rulers size if any
                Size2D rulersSize;
                if (page.Application != null && page.Application.ShowRulers)
                {
                    rulersSize = new Size2D(
                        page.VerticalRuler.RenderVisibility[
                        page.Application.PrimaryRenderDeviceName] ? 
                        page.VerticalRuler.Height : MeasurementUnit.Empty,
                        page.HorizontalRuler.RenderVisibility[
                        page.Application.PrimaryRenderDeviceName] ? 
                        page.HorizontalRuler.Height : MeasurementUnit.Empty);
                    if (!rulersSize.IsEmpty)
                    {
                        rulersSize = page.ZoomLevel.ZoomedToOriginal(rulersSize);
                        // If the rulers cover the whole view, the method scrolls to the origin
                        // unaligned and returns early. The finally block still raises the end
                        // event.
                        if (rulersSize.Width >= scrollableSize.Width || 
                            rulersSize.Height >= scrollableSize.Height)
                        {
                            page.PageView.SetViewRectangle(
                                new Rectangle2D(origin, page.PageView.ViewRectangle.Size),
                                true);
                            return;
                        }
                        scrollableSize.Width -= rulersSize.Width;
                        scrollableSize.Height -= rulersSize.Height;
                        // The origin moves up and left by the ruler thickness, so the point lands
                        // in the area that is not covered.
                        origin.Offset(-rulersSize);
                    }
                }

                // apply the aligned coordinates
                newPoint = Point2D.Empty;
                // newPoint is the view top-left that puts the origin at the given alignment. For
                // BottomRight with origin (400,300) and scrollable size (100,80), it is (300,220).
                // Any alignment not listed scrolls to Point2D.Empty.
                switch (originAlignment)
                {
                    case ContentAlignment.TopLeft:
                        newPoint = origin;
                        break;
                    case ContentAlignment.TopCenter:
                        newPoint = new Point2D(
                            origin.X - scrollableSize.Width / 2, origin.Y);
                        break;
                    case ContentAlignment.TopRight:
                        newPoint = new Point2D(
                            origin.X - scrollableSize.Width, origin.Y);
                        break;
                    case ContentAlignment.MiddleLeft:
                        newPoint = new Point2D(
                            origin.X, origin.Y - scrollableSize.Height / 2);
                        break;
                    case ContentAlignment.MiddleCenter:
                        newPoint = new Point2D(
                            origin.X - scrollableSize.Width / 2,
                            origin.Y - scrollableSize.Height / 2);
                        break;
                    case ContentAlignment.BottomCenter:
                        newPoint = new Point2D(
                            origin.X - scrollableSize.Width / 2,
                            origin.Y - scrollableSize.Height);
                        break;
                    case ContentAlignment.BottomRight:
                        newPoint = new Point2D(
                            origin.X - scrollableSize.Width,
                            origin.Y - scrollableSize.Height);
                        break;
                    case ContentAlignment.MiddleRight:
                        newPoint = new Point2D(
                            origin.X - scrollableSize.Width,
                            origin.Y - scrollableSize.Height / 2);
                        break;
                    case ContentAlignment.BottomLeft:
                        newPoint = new Point2D(
                            origin.X, origin.Y - scrollableSize.Height);
                        break;
                    default:
                        break;
                }

                // scroll to the position
                page.PageView.SetViewRectangle(
                    new Rectangle2D(newPoint, page.PageView.ViewRectangle.Size),
                    true);
            }
            finally
            {
                // put a pair of begin/end change scroll position markers
                ActionUtility.RaiseEndAtomicActionEvent(
                    page.DiagramHostInstanceId, 
                    false);
            }
        }

        /// <summary>Selects all the elements on the page.</summary>
        /// <param name="page">The page for which to select all.</param>
        /// <remarks>This method is a simplified alias for
        /// SelectAllElements(Page, false).</remarks>
        public static void SelectAllElements(Page page)
        {
            // relay the call
            SelectAllElements(page, false);
        }

        /// <summary>Selects all the elements on the page, including not visible.</summary>
        /// <param name="page">The page for which to select all.</param>
        /// <param name="includeInvisibleElements">A flag to indicate whether to include invisible elements.</param>
        /// <remarks>The elements are checked to make sure they
        /// can be selected before selection.</remarks>
        public static void SelectAllElements(Page page, bool includeInvisibleElements)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // do the action
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Select all elements", "Select all elements on the page");
            // Selected elements whose container is not the page itself, such as nested children,
            // are removed first. "Select all" means only the page's top-level elements.
            SimpleElementCollection pageElementsOutsideOfCollection = new SimpleElementCollection();
            foreach (Element element in page.SelectedElements)
            {
                if (element.Container != page)
                {
                    pageElementsOutsideOfCollection.Add(element);
                }
            }
            // Change events are delayed only when more than one change is coming. No delay is
            // needed if only one nested element leaves and the top-level elements are already all
            // selected.
            bool delayed = pageElementsOutsideOfCollection.Count > 1
                 || page.SelectedElements.Count - pageElementsOutsideOfCollection.Count != page.Elements.Count;
            if (delayed)
            {
                page.SelectedElements.DelayCollectionChangedEvent(true, true);
            }
            bool success = true;
            try
            {
                foreach (Element element in pageElementsOutsideOfCollection)
                {
                    page.SelectedElements.Remove(element);
                }
                foreach (Element element in page.Elements)
                {
                    // Elements that are already selected are skipped, so none is added twice.
                    // Elements that refuse selection, and hidden ones unless asked for, are left
                    // out.
                    if (!element.Selected && element.CanSelect() &&
                        (includeInvisibleElements || element.Visible))
                    {
                        page.SelectedElements.Add(element);
                    }
                }
            }
            catch
            {
                success = false;
                // The exception is rethrown after success is marked false, so the end event
                // reports a failed action.
                throw;
            }
            finally
            {
                // Delayed events are released in finally, so listeners still get the changes even
                // when an exception occurs.
                if (delayed)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                }
                ActionUtility.RaiseEndAtomicActionEvent(
                    page.DiagramHostInstanceId, 
                    !success);
            }
        }

        /// <summary>Select all of the elements in the collection.</summary>
        /// <param name="elements">The collection containing the elements to selected.</param>
        public static void SelectElements(SimpleElementCollection elements)
        {
            // validate the inputs
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }
            if (elements.Count < 1)
            {
                throw new ArgumentException(
                    "Invalid collection of elements to be selected", "elements");
            }
            SimpleElementCollection toSelect = new SimpleElementCollection();
            Page page = elements[0].Page;
            if (page == null)
            {
                throw new ArgumentException(
                    "Collection of elements must be on a page", "elements");
            }
            foreach (Element element in elements)
            {
                if (element.Page != page)
                {
                    throw new ArgumentException(
                        "Collection of elements must be on the same page", "elements");
                }
                // Elements that cannot be selected are dropped without notice. If none remain, the
                // selection is simply cleared.
                if (element.CanSelect())
                {
                    toSelect.Add(element);
                }
            }

            // do the action
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, "Select elements",
                "Select set of elements");
            // Events are delayed when clearing and adding would each raise changes, so listeners
            // see one combined change.
            bool delayed = page.SelectedElements.Count > 0 || toSelect.Count > 1;
            if (delayed)
            {
                page.SelectedElements.DelayCollectionChangedEvent(true, true);
            }
            bool success = true;
            try
            {
                // The selection is replaced, not extended, so earlier selected elements are always
                // deselected.
                page.SelectedElements.Clear();
                page.SelectedElements.AddRange(toSelect);
            }
            catch
            {
                success = false;
                throw;
            }
            finally
            {
                if (delayed)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                }
                ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !success);
            }
        }

        /// <summary>Toggles grid visibility for a page.</summary>
        /// <param name="page">The page.</param>
        /// <param name="show">A flag to indicate whether to show the grid.</param>
        public static void ShowGrid(Page page, bool show)
        {
            // set the render visibility
            page.HorizontalGrid.RenderVisibility.DefaultVisibility = show;
            // ResetDefault applies the new default to every render device, so per-device overrides
            // are dropped.
            page.HorizontalGrid.RenderVisibility.ResetDefault();
            page.VerticalGrid.RenderVisibility.DefaultVisibility = show;
            page.VerticalGrid.RenderVisibility.ResetDefault();
        }

        /// <summary>Show the page setup dialog to change
        /// page settings and then place the action in the action stack.</summary>
        /// <param name="page">The page which settings to change.</param>
        public static void ShowPageSetup(Page page)
        {
            // validate inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // do the action
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Change Page", "Change a page's settings");
            // The page setup dialog runs between the start and end events, so its changes are
            // recorded as one action. The end event is raised whatever the dialog returns, but not
            // if it throws.
            new Design.PageSetupDialog(page).ShowDialog();
            ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);
        }

        /// <summary>Toggles rulers visibility for a page.</summary>
        /// <param name="page">The page.</param>
        /// <param name="show">A flag to indicate whether to show the rulers.</param>
        public static void ShowRulers(Page page, bool show)
        {
            // set the render visibility
            page.HorizontalRuler.RenderVisibility.DefaultVisibility = show;
            // As with ShowGrid, resetting after setting the default makes every device follow the
            // new visibility.
            page.HorizontalRuler.RenderVisibility.ResetDefault();
            page.VerticalRuler.RenderVisibility.DefaultVisibility = show;
            page.VerticalRuler.RenderVisibility.ResetDefault();
        }


        /// <summary>Sorts the elements in the collection in the reverse of Z Order (depth).</summary>
        /// <param name="page">The page on which the elements reside.</param>
        /// <param name="elements">The collection of the elements to sort.</param>
        /// <returns>The collection of sorted elements.</returns>
        /// <remarks>The passed in collection is not changed.</remarks>
        public static SimpleElementCollection SortElementsByReverseZOrder(
            Page page, SimpleElementCollection elements)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }
            // An empty collection gives a new empty collection rather than an exception, unlike
            // the layer sorts.
            if (elements.Count == 0)
            {
                return new SimpleElementCollection();
            }

            // do the operation
            Element[] sortedElements = new Element[elements.Count];
            elements.CopyTo(sortedElements, 0);
            // Sorting a copied array leaves the caller's collection untouched. The flag true
            // reverses the Z order.
            Array.Sort(sortedElements, new ElementZOrderComparer(true));
            return new SimpleElementCollection(sortedElements);
        }

        /// <summary>Sorts the elements in the collection in Z Order (depth).</summary>
        /// <param name="page">The page on which the elements reside.</param>
        /// <param name="elements">The collection of the elements to sort.</param>
        /// <returns>The collection of sorted elements.</returns>
        /// <remarks>The passed in collection is not changed.</remarks>
        public static SimpleElementCollection SortElementsByZOrder(
            Page page, SimpleElementCollection elements)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }
            if (elements.Count == 0)
            {
                return new SimpleElementCollection();
            }

            // do the operation
            Element[] sortedElements = new Element[elements.Count];
            elements.CopyTo(sortedElements, 0);
            Array.Sort(sortedElements, new ElementZOrderComparer(false));
            return new SimpleElementCollection(sortedElements);
        }

        /// <summary>Sorts the layers in the collection by layer name.</summary>
        /// <param name="layers">The collection of the layers to sort.</param>
        /// <returns>The collection of sorted layers.</returns>
        /// <remarks>The passed in collection is not changed.</remarks>
        public static SimpleLayerCollection SortLayersByLayerName(
            SimpleLayerCollection layers)
        {
            if (layers == null)
            {
                throw new ArgumentNullException("layers");
            }
            // An empty layer collection throws here, while the element sorts return an empty
            // result.
            if (layers.Count == 0)
            {
                throw new ArgumentException("Invalid collection of layers", "layers");
            }

            // do the operation
            Layer[] sortedLayers = new Layer[layers.Count];
            layers.CopyTo(sortedLayers, 0);
            Array.Sort(sortedLayers, new LayerNameComparer());
            return new SimpleLayerCollection(sortedLayers);
        }

        /// <summary>Sorts the layers in the collection by layer order.</summary>
        /// <param name="page">The layers page.</param>
        /// <param name="layers">The collection of the layers to sort.</param>
        /// <returns>The collection of sorted layers.</returns>
        /// <remarks>The passed in collection is not changed.</remarks>
        public static SimpleLayerCollection SortLayersByLayerOrder(
            Page page, SimpleLayerCollection layers)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            if (layers == null)
            {
                throw new ArgumentNullException("layers");
            }
            if (layers.Count == 0)
            {
                throw new ArgumentException("Invalid collection of layers", "layers");
            }

            // do the operation
            Layer[] sortedLayers = new Layer[layers.Count];
            layers.CopyTo(sortedLayers, 0);
            // Layers are ordered by their index in page.Layers, lowest first. Layers not on the
            // page have index -1 and sort first.
            Array.Sort(sortedLayers, new LayerOrderComparer(page, false));
            return new SimpleLayerCollection(sortedLayers);
        }

        /// <summary>Unselects the selected elements.</summary>
        /// <param name="elements">The collection of selected elements.</param>
        public static void UnselectElements(SimpleElementCollection elements)
        {
            // validate the inputs
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }
            if (elements.Count < 1)
            {
                throw new ArgumentException(
                    "Invalid collection of elements to be selected", "elements");
            }
            Page page = elements[0].Page;
            if (page == null)
            {
                throw new ArgumentException(
                    "Collection of elements must be on a page", "elements");
            }
            foreach (Element element in elements)
            {
                if (element.Page != page)
                {
                    throw new ArgumentException(
                        "Collection of elements must be on the same page", "elements");
                }
            }

            // do the action
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, "Unselect elements",
                "Unselect set of elements");
            // Only a batch of more than one element delays events; a single unselect raises its
            // change at once.
            bool delayed = elements.Count > 1;
            if (delayed)
            {
                page.SelectedElements.DelayCollectionChangedEvent(true, true);
            }
            bool success = true;
            try
            {
                foreach (Element element in elements)
                {
                    // Only elements that are currently selected are changed, so unselected ones
                    // raise no change.
                    if (element.Selected)
                    {
                        element.Selected = false;
                    }
                }
            }
            catch
            {
                success = false;
                throw;
            }
            finally
            {
                if (delayed)
                {
                    page.SelectedElements.DelayCollectionChangedEvent(false, true);
                }
                ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !success);
            }
        }

        /// <summary>Zooms to given bounds by page.</summary>
        /// <param name="page">The page for which to change zoom level.</param>
        /// <param name="bounds">The bounds rectangle to fit.</param>
        public static void ZoomToBounds(Page page, Rectangle2D bounds)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            // A zero width or height would divide by zero when the zoom is worked out below.
            if (bounds.Width.IsEmpty || bounds.Height.IsEmpty)
            {
                throw new ArgumentException(
                    "Specified bounds must have non-zero width and height", "bounds");
            }

            // do the action
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Change Zoom", "Change to the zoom factor");
            try
            {
                // get the ruler sizes if necessary
                Size2D rulerSize;
                if (page.Application != null && page.Application.ShowRulers)
                {
                    rulerSize = new Size2D(
                        page.VerticalRuler.RenderVisibility[
                        page.Application.PrimaryRenderDeviceName] ?
                        page.VerticalRuler.Height : MeasurementUnit.Empty,
                        page.HorizontalRuler.RenderVisibility[
                        page.Application.PrimaryRenderDeviceName] ?
                        page.HorizontalRuler.Height : MeasurementUnit.Empty
                        );
                    if (!rulerSize.IsEmpty)
                    {
                        // see if bounds are larger than the current view
                        if (rulerSize.Width >= page.PageView.RenderSize.Width ||
                            rulerSize.Height >= page.PageView.RenderSize.Height)
                        {
                            bounds = Rectangle2D.FromLTRB( 
                                bounds.Left - rulerSize.Width, bounds.Top - rulerSize.Height, 
                                bounds.Left, bounds.Top);
                        }
                        else
                        {
                            Size2D size = page.PageView.RenderSize;
                            // The zoom that fits the bounds into the area not covered by rulers is
                            // the smaller of the width and height percentages. For example, 180 mm
                            // of usable width over 90 mm of bounds gives 200. The rulers are then
                            // converted back to unzoomed size at that zoom.
                            rulerSize = new ZoomLevel(Math.Min( 
                                (((size.Width - rulerSize.Width).Millimeter * 100) / bounds.Width.Millimeter), 
                                (((page.PageView.RenderSize.Height - rulerSize.Height).Millimeter * 100) / bounds.Height.Millimeter))
                                ).ZoomedToOriginal(rulerSize);
                            // The bounds grow left and up by the ruler size at the new zoom, so
                            // the content clears the rulers after zooming.
                            bounds = Rectangle2D.FromLTRB( 
                                bounds.Left - rulerSize.Width, bounds.Top - rulerSize.Height,
                                bounds.Right, bounds.Bottom);

                        }
                    }
                }

                // change the page's zoom level
                try
                {
                    page.PageView.SetViewRectangle(bounds, true);
                    // The view is set a second time when both left and top are still off after the
                    // first call, because the zoom change can move the position.
                    if (bounds.Left != page.PageView.ViewRectangle.Left &&
                        bounds.Top != page.PageView.ViewRectangle.Top)
                    {
                        page.PageView.SetViewRectangle(bounds, true);
                    }
                }
                catch (OverflowException)
                {
                }
            }
            finally
            {
                ActionUtility.RaiseEndAtomicActionEvent(
                    page.DiagramHostInstanceId, false);
            }
        }

        /// <summary>Zooms to fit all specified elements using
        /// visibility only option with no other margins.</summary>
        /// <param name="elements">The collection of elements to fit.</param>
        public static void ZoomToElements(SimpleElementCollection elements)
        {
            // relay the call
            ZoomToElements(elements, true, Margins2DExtended.Empty);
        }

        /// <summary>Zooms to fit all specified elements using
        /// visibility only option with margins.</summary>
        /// <param name="elements">The collection of elements to fit.</param>
        /// <param name="margins">The margins to use.</param>
        public static void ZoomToElements(
            SimpleElementCollection elements, Margins2DExtended margins)
        {
            // relay the call
            ZoomToElements(elements, true, margins);
        }

        /// <summary>Zooms to fit all specified elements using
        /// no margins option.</summary>
        /// <param name="elements">The collection of elements to fit.</param>
        /// <param name="onlyVisible">A flag indicating
        /// whether to use only visible elements.</param>
        public static void ZoomToElements(
            SimpleElementCollection elements, bool onlyVisible)
        {
            // relay the call
            ZoomToElements(elements, onlyVisible, Margins2DExtended.Empty);
        }

        /// <summary>Zooms to fit all specified elements using
        /// margins option.</summary>
        /// <param name="elements">The collection of elements to fit.</param>
        /// <param name="onlyVisible">A flag indicating
        /// whether to use only visible elements.</param>
        /// <param name="margins">The margins to use.</param>
        public static void ZoomToElements(
            SimpleElementCollection elements, bool onlyVisible,
            Margins2DExtended margins)
        {
            // validate the inputs
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }
            if (elements.Count < 1)
            {
                throw new ArgumentException("Specified collection is empty", "elements");
            }
            Page page = elements[0].Page;
            if (page == null)
            {
                throw new ArgumentException(
                    "All elements in the collection must be part of a page",
                    "elements");
            }
            foreach (Element element in elements)
            {
                if (element.Page != page)
                {
                    throw new ArgumentException(
                        "All elements in the collection must be part of the same page",
                        "elements");
                }
            }

            // calculate the rectangle to fit
            Rectangle2D unionRect = Rectangle2D.Empty;
            foreach (Element element in elements)
            {
                if (!onlyVisible || element.Visible)
                {
                    // calculate the element render area
                    Rectangle2D renderArea =
                        element.GetRenderArea(typeof(ElementPoint));
                    renderArea = CoordinateConverter.ContainerToPage(
                        element, renderArea).Bounds;

                    // add to the union
                    unionRect.Union(renderArea);
                }
            }
            // Zooming is skipped if no element counts, such as when all are hidden and onlyVisible
            // is set.
            if (!unionRect.Size.IsEmpty)
            {
                // update to include margins
                unionRect.Inflate(margins);

                // zoom to the bounds
                ZoomToBounds(page, unionRect);
            }
        }

        /// <summary>Change zoom to a specified point and
        /// scroll to specified origin.</summary>
        /// <param name="page">The page to zoom and scroll.</param>
        /// <param name="zoomLevel">The zoom level to use.</param>
        /// <param name="origin">The point to scroll to.</param>
        /// <param name="originAlignment">The point content alignment
        /// within the scrollable area.</param>
        public static void ZoomToPoint(
            Page page, ZoomLevel zoomLevel,
            Point2D origin, ContentAlignment originAlignment)
        {
            // validate the inputs
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            // do the action
            ActionUtility.RaiseStartAtomicActionEvent(
                page.DiagramHostInstanceId, 
                "Change Zoom", "Change to the zoom factor");
            try
            {
                // change the page's zoom level before scroll
                try
                {
                    // The zoom is applied before scrolling, because ScrollToPoint sizes its
                    // alignment from the zoomed view.
                    page.PageView.SetZoomLevel(zoomLevel, true);
                    // ScrollToPoint opens its own atomic action, nested inside this one.
                    ScrollToPoint(page, origin, originAlignment);
                }
                catch (OverflowException)
                {
                }
            }
            finally
            {
                ActionUtility.RaiseEndAtomicActionEvent(
                    page.DiagramHostInstanceId, false);
            }
        }

        #region Comparers

        /// <summary>Element Z Order Comparer class.</summary>
        [Description("Element Z Order Comparer class.")]
        private class ElementZOrderComparer : IComparer
        {
            /// <summary>The reverse order flag.</summary>
            [Description("The reverse order flag.")]
            private bool reverseOrder;

            /// <summary>Constructor.</summary>
            [Description("Constructor.")]
            public ElementZOrderComparer(bool reverseOrder)
            {
                this.reverseOrder = reverseOrder;
            }

            /// <summary>Compares two object to determine sorting order.</summary>
            [Description("Compares two object to determine sorting order.")]
            public int Compare(object x, object y)
            {
                // validate the inputs
                if (!(x is Element))
                {
                    throw new ArgumentException("x must be Element object");
                }
                if (!(y is Element))
                {
                    throw new ArgumentException("y must be Element object");
                }
                if (x == y)
                {   
                    return 0;
                }

                // do the comparison
                if (reverseOrder)
                {
                    // With reverse set, x is compared with y; otherwise the arguments are swapped.
                    // Which order counts as front depends on CompareZOrder.
                    return (x as Element).CompareZOrder(y as Element);
                }
                return (y as Element).CompareZOrder(x as Element);
            }
        }

        /// <summary>Layer Name Comparer class.</summary>
        [Description("Layer Name Comparer class.")]
        private class LayerNameComparer : IComparer
        {
            /// <summary>Compares two object to determine sorting order.</summary>
            [Description("Compares two object to determine sorting order.")]
            public int Compare(object x, object y)
            {
                // validate the inputs
                if (!(x is Layer))
                {
                    throw new ArgumentException("x must be Layer object");
                }
                if (!(y is Layer))
                {
                    throw new ArgumentException("y must be Layer object");
                }
                if (x == y)
                {   
                    return 0;
                }

                // do the comparison
                return String.Compare((x as Layer).Name, (y as Layer).Name);
            }
        }

        /// <summary>Layer Order Comparer class.</summary>
        [Description("Layer Order Comparer class.")]
        private class LayerOrderComparer : IComparer
        {
            /// <summary>The page to use as the comparer reference.</summary>
            [Description("The page to use as the comparer reference.")]
            private Page page;

            /// <summary>The reverse order flag.</summary>
            [Description("The reverse order flag.")]
            private bool reverseOrder;

            /// <summary>Constructor.</summary>
            [Description("Constructor.")]
            public LayerOrderComparer(Page page, bool reverseOrder)
            {
                this.page = page;
                this.reverseOrder = reverseOrder;
            }

            /// <summary>Compares two object to determine sorting order.</summary>
            [Description("Compares two object to determine sorting order.")]
            public int Compare(object x, object y)
            {
                // validate the inputs
                if (!(x is Layer))
                {
                    throw new ArgumentException("x must be Layer object");
                }
                if (!(y is Layer))
                {
                    throw new ArgumentException("y must be Layer object");
                }
                if (x == y)
                {   
                    return 0;
                }

                // do the comparison
                if (reverseOrder)
                {
                    // The result is the difference of the layer indexes; the sign of that
                    // difference gives the order.
                    return page.Layers.IndexOf(y as Layer) - page.Layers.IndexOf(x as Layer);
                }
                return page.Layers.IndexOf(x as Layer) - page.Layers.IndexOf(y as Layer);
            }
        }
        #endregion
    }
}
