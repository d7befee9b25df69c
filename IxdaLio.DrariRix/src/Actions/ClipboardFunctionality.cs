using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;

namespace IxdaLio.DrariRix.Actions
{
	// Clipboard functionality
	public class ClipboardFunctionality
	{
		// disable the default constructor
		private ClipboardFunctionality()
		{
		}
#region Element Clipping
		/// <summary>
		/// Pastes an element clipping into a container as one undoable step and selects what was
		/// pasted. Argument and CanPasteToContainer checks throw before the atomic action starts,
		/// so a rejected paste opens no undo step. The returned list may be null or empty, and the
		/// selection is then left as it was.
		/// </summary>
		public static ArrayList PasteElementClipping(ElementContainer container, ElementClipping clipping)
		{
			// check the container
			if(container == null)
			{
				// error
				throw new ArgumentNullException("container");
			}

			// check the clipping
			if(clipping == null)
			{
				// error
				throw new ArgumentNullException("clipping");
			}

			// check the clipping
			if(!clipping.CanPasteToContainer(container))
			{
				// error
				throw new Exception("Cannot paste the element clipping to the container");
			}

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(container.DiagramHostInstanceId, "Paste Element(s)", "Paste element(s) from the clipboard to the container");

			// initialize the pasted elements array
			ArrayList pastedElements = null;

			// set the end-atomic-action handling
			bool successful = false;

			// use exception handling
			try
			{
				// paste the clipping to the page
				// The elements go on top of the container's z-order.
				int unpastedElements = container.Elements.Count;
				// If this call throws, successful stays false and the finally block still ends the
				// atomic action, passing true.
				pastedElements = clipping.PasteToContainer(container, ref unpastedElements);

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}

				// operation successful
				successful = true;
			}
			finally
			{
				// end the atomic action, as required
				ActionUtility.RaiseEndAtomicActionEvent(container.DiagramHostInstanceId, !successful);
			}

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// Pastes onto a page. The clipping is checked against the page's document, not the page
		/// itself, so Document must be non-null before CanPasteToDocument is called.
		/// </summary>
		public static ArrayList PasteElementClipping(Page page, ElementClipping clipping)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the clipping
			if(clipping == null)
			{
				// error
				throw new ArgumentNullException("clipping");
			}

			// check the clipping
			if(!clipping.CanPasteToDocument(page.Document))
			{
				// error
				throw new Exception("Cannot paste the element clipping to the document");
			}

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Element(s)", "Paste element(s) from the clipboard to the page");

			// initialize the pasted elements array
			ArrayList pastedElements = null;

			// set the end-atomic-action handling
			bool successful = false;

			// use exception handling
			try
			{
				// paste the clipping to the page
				int unpastedElements = page.Elements.Count;
				// The start and end of the atomic action stay paired as in the container overload:
				// the finally block always closes it, passing true only when PasteToPage threw.
				pastedElements = clipping.PasteToPage(page, ref unpastedElements);

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}

				// operation successful
				successful = true;
			}
			finally
			{
				// end the atomic action, as required
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !successful);
			}

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// Same as the page overload, except that the location is handed to the clipping's
		/// PasteToPage unchanged.
		/// </summary>
		public static ArrayList PasteElementClipping(Page page, Point2D location, ElementClipping clipping)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the clipping
			if(clipping == null)
			{
				// error
				throw new ArgumentNullException("clipping");
			}

			// check the clipping
			if(!clipping.CanPasteToDocument(page.Document))
			{
				// error
				throw new Exception("Cannot paste the element clipping to the document");
			}

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Element(s)", "Paste element(s) from the clipboard to the page");

			// initialize the pasted elements array
			ArrayList pastedElements = null;

			// set the end-atomic-action handling
			bool successful = false;

			// use exception handling
			try
			{
				// paste the clipping to the page
				int unpastedElements = page.Elements.Count;
				// Placement relative to location is left entirely to the clipping.
				pastedElements = clipping.PasteToPage(page, ref unpastedElements, location);

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}

				// operation successful
				successful = true;
			}
			finally
			{
				// end the atomic action, as required
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, !successful);
			}

			// return the pasted elements
			return pastedElements;
		}
#endregion
#region Image Element
		public static ArrayList PasteImageElement(ElementContainer container, Image elementImage)
		{
			// check the container
			if(container == null)
			{
				// error
				throw new ArgumentNullException("container");
			}

			// check the page
			if(container.Page == null)
			{
				// error
				throw new ArgumentException("The given container must have a page", "container");
			}

			// check the image
			if(elementImage == null)
			{
				// error
				throw new ArgumentNullException("elementImage");
			}

			throw new Exception("Paste image on a container is not yet implemented");
		}

		/// <summary>
		/// Builds a picture element centered on the page. Validation and construction happen before
		/// the atomic action starts, so a throw there opens no undo step.
		/// </summary>
		public static ArrayList PasteImageElement(Page page, Image elementImage)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the image
			if(elementImage == null)
			{
				// error
				throw new ArgumentNullException("elementImage");
			}

			// initialize the location
			Point2D location = new Point2D(page.PageSize.LogicalSize.Width / 2.0, page.PageSize.LogicalSize.Height / 2.0);

			// initialize the size
			Size2D size = page.PageSize.LogicalSize;
			// Size is a quarter of the page width and an eighth of its height, independent of the
			// image; e.g. an 800 x 600 page gives a 200 x 75 picture centered at (400, 300).
			size.Width = size.Width / 4.0;
			size.Height = size.Height / 8.0;

			// generate the picture
			ElementPicture newPicture = new ElementPicture(elementImage,
					Rectangle2D.FromCenter(location, size));

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Image", "Paste image from the clipboard to the page");

			// initalize the array list
			ArrayList pastedElements = new ArrayList();

			// add the element to the page
			PageFunctionality.AddElementToPage(page, newPicture, 0);
			// The new picture is the only entry, so afterwards the selection holds just this
			// element.
			pastedElements.Add(newPicture);

			// check the pasted elements
			if(pastedElements != null && pastedElements.Count > 0)
			{
				// select the elements
				PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
			}

			// end the atomic action
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// As the centered overload, but location becomes the picture's center; the size still
		/// comes from the page, e.g. 200 x 75 on an 800 x 600 page.
		/// </summary>
		public static ArrayList PasteImageElement(Page page, Point2D location, Image elementImage)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the image
			if(elementImage == null)
			{
				// error
				throw new ArgumentNullException("elementImage");
			}

			// initialize the location
			Point2D center = location;

			// initialize the size
			Size2D size = page.PageSize.LogicalSize;
			size.Width = size.Width / 4.0;
			size.Height = size.Height / 8.0;

			// generate the picture
			ElementPicture newPicture = new ElementPicture(elementImage,
					Rectangle2D.FromCenter(center, size));

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Image", "Paste image from the clipboard to the page");

			// initalize the array list
			ArrayList pastedElements = new ArrayList();

			// add the element to the page
			PageFunctionality.AddElementToPage(page, newPicture, 0);
			pastedElements.Add(newPicture);

			// check the pasted elements
			if(pastedElements != null && pastedElements.Count > 0)
			{
				// select the elements
				PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
			}

			// end the atomic action
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}
#endregion		
#region Layer Clipping
		/// <summary>
		/// Pastes layers as one atomic action. The selection and active page are not touched, and
		/// the unpasted-layer count is discarded.
		/// </summary>
		public static ArrayList PasteLayerClipping(Page page, LayerClipping clipping)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the clipping
			if(clipping == null)
			{
				// error
				throw new ArgumentNullException("clipping");
			}

			// check the clipping
			if(!clipping.CanPasteToPage(page))
			{
				// error
				throw new Exception("Cannot paste the layer clipping to the page");
			}

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Layer(s)", "Paste layer(s) from the clipboard to the page");

			// paste the layers
			int unpastedLayers = page.Layers.Count;
			ArrayList pastedLayers = clipping.PasteToPage(page, ref unpastedLayers);

			// end the atomic action
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the new layers
			return pastedLayers;
		}
#endregion

#region Page Clipping
		/// <summary>
		/// Pastes pages into a document. Instead of selecting elements, the first pasted page
		/// becomes the active page. A null or empty result leaves ActivePage unchanged. If the
		/// first entry is not a Page, the "as" cast assigns null.
		/// </summary>
		public static ArrayList PastePageClipping(Document document, PageClipping clipping)
		{
			// check the document
			if(document == null)
			{
				// error
				throw new ArgumentNullException("document");
			}

			// check the clipping
			if(clipping == null)
			{
				// error
				throw new ArgumentNullException("clipping");
			}

			// check the clipping
			if(!clipping.CanPasteToDocument(document))
			{
				// error
				throw new Exception("Cannot paste the page clipping to the document");
			}

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(document.DiagramHostInstanceId, "Paste Page(s)", "Paste page(s) from the clipboard to the document");

			// paste the pages
			ArrayList pastedPages = clipping.PasteToDocument(document);

			// check the pasted pages
			if(pastedPages != null && pastedPages.Count > 0)
			{
				// select the first page
				document.ActivePage = pastedPages[0] as Page;
			}

			// end the atomic action
			ActionUtility.RaiseEndAtomicActionEvent(document.DiagramHostInstanceId, false);

			// return the new pages
			return pastedPages;
		}
		#endregion

#region String Element
		public static ArrayList PasteStringElement(ElementContainer container, string elementText)
		{
			// check the container
			if(container == null)
			{
				// error
				throw new ArgumentNullException("container");
			}

			// check the page
			if(container.Page == null)
			{
				// error
				throw new ArgumentException("The given container must have a page", "container");
			}

			// check the text
			if(elementText == null)
			{
				// error
				throw new ArgumentNullException("elementText");
			}

			throw new Exception("Paste text on a container is not yet implemented");
		}

		/// <summary>
		/// Creates a paragraph text element from the string, sized and centered exactly like a
		/// pasted image. An empty string is accepted; only null is rejected.
		/// </summary>
		public static ArrayList PasteStringElement(Page page, string elementText)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the text
			if(elementText == null)
			{
				// error
				throw new ArgumentNullException("elementText");
			}

			// initialize the location
			Point2D location = new Point2D(page.PageSize.LogicalSize.Width / 2.0, page.PageSize.LogicalSize.Height / 2.0);

			// initialize the size
			Size2D size = page.PageSize.LogicalSize;
			// E.g. an 800 x 600 page gives a 200 x 75 text box centered at (400, 300).
			size.Width = size.Width / 4.0;
			size.Height = size.Height / 8.0;

			// generate the element
			ElementParagraphText newParagraphText = new ElementParagraphText(elementText, Rectangle2D.FromCenter(location, size));

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Text", "Paste text from the clipboard to the page");

			// initalize the array list
			ArrayList pastedElements = new ArrayList();

			// add the element to the page
			PageFunctionality.AddElementToPage(page, newParagraphText, 0);
			// The new text element is the only entry, so afterwards the selection holds just this
			// element.
			pastedElements.Add(newParagraphText);

			// check the pasted elements
			if(pastedElements != null && pastedElements.Count > 0)
			{
				// select the elements
				PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
			}

			// end the atomic action
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// As the centered overload, but location becomes the text box's center; the size is still
		/// derived from the page.
		/// </summary>
		public static ArrayList PasteStringElement(Page page, Point2D location, string elementText)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the text
			if(elementText == null)
			{
				// error
				throw new ArgumentNullException("elementText");
			}

			// initialize the location
			Point2D center = location;

			// initialize the size
			Size2D size = page.PageSize.LogicalSize;
			size.Width = size.Width / 4.0;
			size.Height = size.Height / 8.0;

			// generate the element
			ElementParagraphText newParagraphText = new ElementParagraphText(elementText, Rectangle2D.FromCenter(center, size));

			// start the atomic action
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Text", "Paste text from the clipboard to the page");

			// initalize the array list
			ArrayList pastedElements = new ArrayList();

			// add the element to the page
			PageFunctionality.AddElementToPage(page, newParagraphText, 0);
			pastedElements.Add(newParagraphText);

			// check the pasted elements
			if(pastedElements != null && pastedElements.Count > 0)
			{
				// select the elements
				PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
			}

			// end the atomic action
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}
#endregion

#region Template
		/// <summary>
		/// Pastes one template onto a page as one atomic action. On any exception, elements already
		/// gathered are deleted, the action is ended with true, and the exception is rethrown.
		/// </summary>
		public static ArrayList PasteTemplate(Page page, Template template)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the template
			if(template == null)
			{
				// error
				throw new ArgumentNullException("template");
			}

			// start the atomic operation
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Template", "Paste template from the clipboard to the given page");

			// add the template content to the default page arrangment
			ArrayList pastedElements = new ArrayList();
			// The list is filled only after PasteToPage returns, so the catch block deletes only
			// elements that reached pastedElements.
			try
			{
				// paste the template and add the pasted elements to the array list
				ArrayList newElements = template.PasteToPage(page);
				// A null result counts as nothing pasted; an empty list is returned rather than
				// null.
				if(newElements != null)
				{
					pastedElements.AddRange(newElements);
				}

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}
			}
			catch
			{
				// check the pasted elements
				if(pastedElements.Count > 0)
				{
					// delete the elements
					PageFunctionality.DeleteElements(new SimpleElementCollection(pastedElements));
				}

				// end the atomic operation
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, true);

				// rethrow the exception
				throw;
			}

			// end the atomic operation
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// Pastes a template into an element container. centerPosition is given in container
		/// coordinates and converted to world coordinates, the template is pasted onto the
		/// container's page, and each new element is then given the container. The container must
		/// belong to a page that has a document.
		/// </summary>
		public static ArrayList PasteTemplate(ElementContainer container, Template template, Point2D centerPosition)
		{
			// check the container
			if(container == null)
			{
				// error
				throw new ArgumentNullException("container");
			}

			// check the page
			if(container.Page == null || container.Page.Document == null)
			{
				// error
				throw new ArgumentException("The given container must have a document", "container");
			}

			// check the template
			if(template == null)
			{
				// error
				throw new ArgumentNullException("template");
			}

			// start the atomic operation
			ActionUtility.RaiseStartAtomicActionEvent(container.DiagramHostInstanceId, "Paste Template", "Paste template from the clipboard to the given element container");

			// add the template content to the default page arrangment
			ArrayList pastedElements = new ArrayList();
			try
			{
				// paste the template and add the pasted elements to the array list
				Point2D world = ((IElementContainer) container).ContainerToWorld(centerPosition);
				// The paste targets the page with world coordinates, so the conversion above must
				// come first.
				ArrayList newElements = template.PasteToPage(container.Page, world);
				for(int i = (newElements != null ? newElements.Count : 0) - 1; i >= 0; i--)
				{
					Element element = newElements[i] as Element;
					// Moves each element from the page into the container before it is gathered
					// for selection.
					element.Container = container;
				}

				if(newElements != null)
				{
					pastedElements.AddRange(newElements);
				}

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}
			}
			catch
			{
				// check the pasted elements
				if(pastedElements.Count > 0)
				{
					// delete the elements
					PageFunctionality.DeleteElements(new SimpleElementCollection(pastedElements));
				}

				// end the atomic operation
				ActionUtility.RaiseEndAtomicActionEvent(container.DiagramHostInstanceId, true);

				// rethrow the exception
				throw;
			}

			// end the atomic operation
			ActionUtility.RaiseEndAtomicActionEvent(container.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// Same as the page overload, but centerPosition is passed to the template as given, with
		/// no coordinate conversion.
		/// </summary>
		public static ArrayList PasteTemplate(Page page, Template template, Point2D centerPosition)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the template
			if(template == null)
			{
				// error
				throw new ArgumentNullException("template");
			}

			// start the atomic operation
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Template", "Paste template from the clipboard to the given page");

			// add the template content to the default page arrangment
			ArrayList pastedElements = new ArrayList();
			try
			{
				// paste the template and add the pasted elements to the array list
				ArrayList newElements = template.PasteToPage(page, centerPosition);
				if(newElements != null)
				{
					pastedElements.AddRange(newElements);
				}

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}
			}
			catch
			{
				// check the pasted elements
				if(pastedElements.Count > 0)
				{
					// delete the elements
					PageFunctionality.DeleteElements(new SimpleElementCollection(pastedElements));
				}

				// end the atomic operation
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, true);

				// rethrow the exception
				throw;
			}

			// end the atomic operation
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}

		/// <summary>
		/// Pastes several templates as a single atomic action. An empty collection returns null
		/// without starting an action. Templates that paste nothing yield an empty list.
		/// </summary>
		public static ArrayList PasteTemplates(Page page, SimpleTemplateCollection templates)
		{
			// check the page
			if(page == null)
			{
				// error
				throw new ArgumentNullException("page");
			}

			// check the page
			if(page.Document == null)
			{
				// error
				throw new ArgumentException("The given page must have a document", "page");
			}

			// check the templates
			if(templates == null)
			{
				// error
				throw new ArgumentNullException("templates");
			}

			// check empty
			if(templates.Count == 0)
			{
				// no elements pasted
				return null;
			}

			// start the atomic operation
			ActionUtility.RaiseStartAtomicActionEvent(page.DiagramHostInstanceId, "Paste Template(s)", "Paste template(s) from the clipboard to the given page");

			// add the templates content to the default page arrangment
			ArrayList pastedElements = new ArrayList();
			try
			{
				// paste the templates and add the pasted elements to the array list
				foreach(Template template in templates)
				{
					// If any template throws, elements gathered from the earlier templates are
					// deleted in the catch block before the rethrow.
					ArrayList newElements = template.PasteToPage(page);
					if(newElements != null)
					{
						// Elements accumulate across templates in collection order, so the final
						// selection spans all of them.
						pastedElements.AddRange(newElements);
					}
				}

				// check the pasted elements
				if(pastedElements != null && pastedElements.Count > 0)
				{
					// select the elements
					PageFunctionality.SelectElements(new SimpleElementCollection(pastedElements));
				}
			}
			catch
			{
				// check the pasted elements
				if(pastedElements.Count > 0)
				{
					// delete the elements
					PageFunctionality.DeleteElements(new SimpleElementCollection(pastedElements));
				}

				// end the atomic operation
				ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, true);

				// rethrow the exception
				throw;
			}

			// end the atomic operation
			ActionUtility.RaiseEndAtomicActionEvent(page.DiagramHostInstanceId, false);

			// return the pasted elements
			return pastedElements;
		}
#endregion
	}
}
