using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Xml.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Clipboard
{
	[Description("Element Clipping class.")]
	public class ElementClipping: DocumentClipping, ICloneable
	{
		// Serialized members
		[Description("The element clipping data collection of elements for this clipping.")]
		private ElementClippingDataCollection elements = null;

		// Serialized members, new in Glue Upgrade (V1.0.0.1)
		[Description("The table that cross references glued element points.")]
		private Hashtable glueData = null;

		// Non-serialized members
		[Description("The element clipping page offset dictionary.")]
		private ElementClippingPageOffsetDictionary pageOffsetDictionary;

		[Description("Constructor.")]
		public ElementClipping(): base(DocumentClippingType.Element)
		{
			this.pageOffsetDictionary = new ElementClippingPageOffsetDictionary();
		}
		[Description("Constructor.")]
		protected ElementClipping(StructuredDeserializationArchive archive): base(archive)
		{
		}
		[Description("Glues element points for the pasted elements according to the specified glue data.")]
		public static void ApplyGlueData(Hashtable glueData, ElementClippingDataCollection clippingData, SimpleElementCollection pastedElements)
		{
			// Iterate through all plug points that should be glued to connection points
			foreach (PlugPoint plugPoint in glueData.Keys)
			{
				// Get the connection point that should be glued to the current plug point
				ConnectionPoint connectionPoint = glueData[plugPoint] as ConnectionPoint;

				// Get the element for the plug point and its counterpart in pasted elements to avoid elements
				// from the clipping data get glued as pasted elements are just updated with respect to glued points
				Element elementForPlugPointFromClippingData = null;
				Element elementForPlugPointFromPastedElements = null;

				// Get the element for the connection point and its counterpart in pasted elements to avoid elements
				// from the clipping data get glued as pasted elements are just updated with respect to glued points
				Element elementForConnectionPointFromClippingData = null;
				Element elementForConnectionPointFromPastedElements = null;

				// Iterate through all elements of the clipping data
				for (int i = 0; i < clippingData.Count; i++)
				{
					// Check whether an element in the clipping data owns the target plug point
					if (plugPoint.Owner == clippingData[i].Element)
					{
						// Clipping data and pasted elements are matched by position. This relies
						// on every element clipping pasting exactly one element, in the same
						// order, into the list.
						elementForPlugPointFromClippingData = clippingData[i].Element;
						// The pasted counterpart is the element that gets glued. The clipping data
						// elements are used only as the template for looking up indices and names.
						elementForPlugPointFromPastedElements = pastedElements[i];
					}

					// Check whether an element in the clipping data owns the target connection point
					if (connectionPoint.Owner == clippingData[i].Element)
					{
						elementForConnectionPointFromClippingData = clippingData[i].Element;
						elementForConnectionPointFromPastedElements = pastedElements[i];
					}

					// Check whether we already have everything we need and we do not have to go into deeper containment levels
					if (elementForPlugPointFromPastedElements == null || elementForConnectionPointFromPastedElements == null)
					{
						if (clippingData[i].Element is IElementContainer)
						{
							// Extract glue data from script container, if possible
							ExtractGlueDataFromContainer(plugPoint, connectionPoint, clippingData[i].Element as IElementContainer, pastedElements[i] as IElementContainer, ref elementForPlugPointFromClippingData, ref elementForPlugPointFromPastedElements, ref elementForConnectionPointFromClippingData, ref elementForConnectionPointFromPastedElements);
						}
					}

					// Check whether we already have everything we need
					if (elementForPlugPointFromPastedElements != null && elementForConnectionPointFromPastedElements != null)
					{
						break;
					}
				}

				// Glue points
				elementForConnectionPointFromPastedElements.Glue(elementForPlugPointFromPastedElements.PlugPoints[elementForPlugPointFromClippingData.PlugPoints.IndexOf(plugPoint)], elementForConnectionPointFromPastedElements.ConnectionPoints[connectionPoint.Name]);
			}

			// Force routing lines to reroute, so they can correctly handle new connections
			foreach (Element element in pastedElements)
			{
				ForceRerouting(element);
			}
		}
		[Description("Checks whether copying the element is allowed.")]
		public static bool CanCopyElement(Element element)
		{
			if (element == null)
			{
				return false;
			}
			return true;
		}
		[Description("Checks whether copying the elements is allowed.")]
		public static bool CanCopyElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count == 0)
			{
				return false;
			}
			Page page = elements[0].Page;
			foreach (Element element in elements)
			{
				if (element.Page != page)
				{
					return false;
				}
			}
			return true;
		}
		[Description("Checks whether copying the selections or active portions from the document is allowed.")]
		public override bool CanCopyFromDocument(Document document)
		{
			if (document == null)
			{
				return false;
			}
			if (document.ActivePage == null)
			{
				return false;
			}
			if (document.ActivePage.SelectedElements.Count == 0)
			{
				return false;
			}
			return true;
		}
		[Description("Checks whether cutting the element is allowed.")]
		public static bool CanCutElement(Element element)
		{
			if (element == null)
			{
				return false;
			}
			return element.CanRemove();
		}
		[Description("Checks whether cutting the elements is allowed.")]
		public static bool CanCutElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count == 0)
			{
				return false;
			}
			Page page = elements[0].Page;
			foreach (Element element in elements)
			{
				if (element.CanRemove() == false)
				{
					return false;
				}
				if (element.Page != page)
				{
					return false;
				}
			}
			return true;
		}
		[Description("Checks whether cutting the selections or active portions from the document is allowed.")]
		public override bool CanCutFromDocument(Document document)
		{
			if (document == null)
			{
				return false;
			}
			if (document.ActivePage == null)
			{
				return false;
			}
			if (document.ActivePage.SelectedElements.Count == 0)
			{
				return false;
			}
			foreach (Element element in document.ActivePage.SelectedElements)
			{
				if (element.CanRemove() == false)
				{
					return false;
				}
			}
			return true;
		}
		[Description("Checks whether deleting the element is allowed.")]
		public static bool CanDeleteElement(Element element)
		{
			if (element == null)
			{
				return false;
			}
			return element.CanRemove();
		}
		[Description("Checks whether deleting the elements is allowed.")]
		public static bool CanDeleteElements(SimpleElementCollection elements)
		{
			if (elements == null)
			{
				return false;
			}
			if (elements.Count == 0)
			{
				return false;
			}
			Page page = elements[0].Page;
			foreach (Element element in elements)
			{
				if (element.CanRemove() == false)
				{
					return false;
				}
				if (element.Page != page)
				{
					return false;
				}
			}
			return true;
		}
		[Description("Checks whether the selections or active portions can be deleted from the document.")]
		public override bool CanDeleteFromDocument(Document document)
		{
			if (document == null)
			{
				return false;
			}
			if (document.ActivePage == null)
			{
				return false;
			}
			if (document.ActivePage.SelectedElements.Count == 0)
			{
				return false;
			}
			foreach (Element element in document.ActivePage.SelectedElements)
			{
				if (element.CanRemove() == false)
				{
					return false;
				}
			}
			return true;
		}
		[Description("Checks whether the clipping can be pasted to the container.")]
		public virtual bool CanPasteToContainer(ElementContainer container)
		{
			if (container == null)
			{
				return false;
			}
			if (elements == null)
			{
				return false;
			}
			return true;
		}
		[Description("Checks whether the clipping can be pasted to the document.")]
		public override bool CanPasteToDocument(Document document)
		{
			if (document == null)
			{
				return false;
			}
			return this.CanPasteToPage(document.ActivePage);
		}
		[Description("Checks whether the clipping can be pasted to the page.")]
		public virtual bool CanPasteToPage(Page page)
		{
			if (page == null)
			{
				return false;
			}
			if (page.Document == null)
			{
				return false;
			}
			if (elements == null)
			{
				return false;
			}
			return true;
		}
		[Description("Implements ICloneable.Clone to allow cloning of element clippings.")]
		public override object Clone()
		{
			ElementClipping clone = new ElementClipping();

			// Clone ElementClippingDataCollection
			if (this.elements != null)
			{
				clone.elements = new ElementClippingDataCollection();
				foreach (ElementClippingData elementClippingData in this.elements)
				{
					clone.elements.Add(elementClippingData.Clone() as ElementClippingData);
				}
			}

			// Clone glue data, new in Glue Upgrade (V1.0.0.1)
			if (this.glueData != null && this.elements != null)
			{
				clone.glueData = CloneGlueData(this.glueData, this.elements, clone.elements);
			}

			// Clone ElementClippingPageOffsetDictionary
			foreach (DictionaryEntry offsetEntry in this.pageOffsetDictionary)
			{
				// Offset entries are copied so the clone continues the same paste displacement for
				// each page.
				clone.pageOffsetDictionary.Add(offsetEntry.Key as string, (Point2D)offsetEntry.Value);
			}

			// Done
			return clone;
		}
		[Description("Builds the table that cross references element points that were glued together in original elements.")]
		private static Hashtable CloneGlueData(Hashtable glueData, ElementClippingDataCollection originalClippingData, ElementClippingDataCollection clonedClippingData)
		{
			// This stays null when the source table is empty, so the clone carries no glue data
			// either.
			Hashtable ownGlueData = null;

			// Iterate through all plug points that are glued to some connection point
			foreach (PlugPoint originalClippingDataPlugPoint in glueData.Keys)
			{
				// Get the connection point the plug point is glued to
				ConnectionPoint originalClippingDataConnectionPoint = glueData[originalClippingDataPlugPoint] as ConnectionPoint;

				// Find the owners of the connection point and the plug point
				Element originalClippingDataOwnerOfPlugPoint = null;
				Element originalClippingDataOwnerOfConnectionPoint = null;
				Element clonedClippingDataOwnerOfPlugPoint = null;
				Element clonedClippingDataOwnerOfConnectionPoint = null;
				// Original and cloned clipping data are matched by position, which relies on Clone
				// adding the cloned items in the same order.
				for (int i = 0; i < originalClippingData.Count; i++)
				{
					if (originalClippingDataPlugPoint.Owner == originalClippingData[i].Element)
					{
						originalClippingDataOwnerOfPlugPoint = originalClippingData[i].Element;
						clonedClippingDataOwnerOfPlugPoint = clonedClippingData[i].Element;
					}
					if (originalClippingDataConnectionPoint.Owner == originalClippingData[i].Element)
					{
						originalClippingDataOwnerOfConnectionPoint = originalClippingData[i].Element;
						clonedClippingDataOwnerOfConnectionPoint = clonedClippingData[i].Element;
					}
					if (originalClippingData[i].Element is IElementContainer)
					{
						// Extract owner of plug point and connection point from containers, if possible
						ExtractGlueDataFromContainer(originalClippingDataPlugPoint, originalClippingDataConnectionPoint, 
							originalClippingData[i].Element as IElementContainer, clonedClippingData[i].Element as IElementContainer,
							ref originalClippingDataOwnerOfPlugPoint, ref clonedClippingDataOwnerOfPlugPoint,
							ref originalClippingDataOwnerOfConnectionPoint, ref clonedClippingDataOwnerOfConnectionPoint);
					}
					if (clonedClippingDataOwnerOfPlugPoint != null && clonedClippingDataOwnerOfConnectionPoint != null)
					{
						break;
					}
				}

				// Get the corresponding points in the cloned clipping
				PlugPoint clonedClippingDataPlugPoint = clonedClippingDataOwnerOfPlugPoint.PlugPoints[originalClippingDataOwnerOfPlugPoint.PlugPoints.IndexOf(originalClippingDataPlugPoint)];
				ConnectionPoint clonedClippingDataConnectionPoint = clonedClippingDataOwnerOfConnectionPoint.ConnectionPoints[originalClippingDataConnectionPoint.Name];

				// Build own glue data accordingly
				if (ownGlueData == null)
				{
					ownGlueData = new Hashtable();
				}
				// Both cloned points are flagged so that the plug points and the glue pair are
				// written when the clone is serialized.
				clonedClippingDataOwnerOfPlugPoint.plugPointsNeedSerialization = true;
				clonedClippingDataPlugPoint.UsedInGlueData = true;
				clonedClippingDataConnectionPoint.UsedInGlueData = true;
				ownGlueData[clonedClippingDataPlugPoint] = clonedClippingDataConnectionPoint;
			}

			// Done
			return ownGlueData;
		}
		[Description("Builds the table that cross references element points in clipping data that were glued together in original elements.")]
		public static Hashtable CollectGlueData(SimpleElementCollection originalElements, ElementClippingDataCollection clippingData)
		{
			// Prepare own hastable to be build, only build if glue requirements are met
			Hashtable ownGlueData = null;

			// Iterate through all elements and inspect plug points if they are connected to some connection point and if that 
			// connection point belongs to any element within the list of original elements. Those cross-related element points
			// are stored in the glueHashtable
			for (int originalElementIndex = 0; originalElementIndex < originalElements.Count; originalElementIndex++)
			{
				Element originalElement = originalElements[originalElementIndex];
				foreach (PlugPoint originalPlugPoint in originalElement.PlugPoints)
				{
					// Check whether plug point is connected to a connection point
					if (originalPlugPoint.ConnectedTo != null)
					{
						// Get the owner for the connection point
						bool ownerOfConnectionPointIsInOriginalElements = false;
						// The loop walks up from the connection point's owner through its
						// containers until it reaches a top-level copied element. The names passed
						// on the way are collected from outermost to innermost, so the same nested
						// element can be found inside the clipping copy. If no copied ancestor
						// exists, the connection leads outside the copied set and is ignored.
						Element ownerOfConnectionPoint = originalPlugPoint.ConnectedTo.Owner;
						StringCollection connectionPointHierarchyPath = new StringCollection();
						while (ownerOfConnectionPoint != null)
						{
							if (originalElements.Contains(ownerOfConnectionPoint))
							{
								ownerOfConnectionPointIsInOriginalElements = true;
								break;
							}
							connectionPointHierarchyPath.Insert(0, ownerOfConnectionPoint.Name);
							ownerOfConnectionPoint = ownerOfConnectionPoint.Container as Element;
						}

						// Check whether owner of connection point could be found within the list of original elements
						if (ownerOfConnectionPointIsInOriginalElements)
						{
							// Get the element clipping data for the plug point and the connection point
							ElementClippingData plugPointElementClippingData = clippingData[originalElementIndex];
							// IndexOf in the original elements matches the index in the clipping
							// data, because the clipping data is built in the same order as the
							// elements.
							ElementClippingData connectionPointElementClippingData = clippingData[originalElements.IndexOf(ownerOfConnectionPoint)];

							// Get the plug point and the connection point for the clipping data
							PlugPoint plugPoint = plugPointElementClippingData.Element.PlugPoints[originalElement.PlugPoints.IndexOf(originalPlugPoint)];
							plugPointElementClippingData.Element.plugPointsNeedSerialization = true;
							Element connectionPointElement = connectionPointElementClippingData.Element;
							for (int i = 0; i < connectionPointHierarchyPath.Count; i++)
							{
								string name = connectionPointHierarchyPath[i];
								// The name path found above is followed down through the clipping
								// copy's containers to reach the nested counterpart of the
								// connection point's owner.
								connectionPointElement = (connectionPointElement as IElementContainer).Elements[name];
							}
							ConnectionPoint connectionPoint = connectionPointElement.ConnectionPoints[originalPlugPoint.ConnectedTo.Name];
							// The pair is dropped if the copy has no connection point of that
							// name.
							if (connectionPoint != null)
							{
								// Store glue pair in hashtable, also indicate that plug point and connection point were used
								plugPoint.UsedInGlueData = true;
								connectionPoint.UsedInGlueData = true;
								if (ownGlueData == null)
								{
									ownGlueData = new Hashtable();
								}
								ownGlueData[plugPoint] = connectionPoint;
							}
						}
					}
				}

				// Check whether we have to go to deeper containment levels
				if (originalElement is IElementContainer)
				{
					// The table is created before recursing so the container walk can add to it.
					// An empty table is turned back into null at the end.
					if (ownGlueData == null)
					{
						ownGlueData = new Hashtable();
					}
					CollectGlueDataForElementContainer(originalElements, clippingData, originalElement as IElementContainer, ownGlueData);
				}
			}

			// Null means there is no glue data. Serialization and paste both check for null rather
			// than for an empty table.
			if (ownGlueData == null || ownGlueData.Count == 0)
			{
				return null;
			}
			return ownGlueData;
		}
		[Description("Builds the table that cross references element points in clipping data that were glued together in original elements.")]
		private static void CollectGlueDataForElementContainer(SimpleElementCollection originalElements, ElementClippingDataCollection clippingData, IElementContainer container, Hashtable glueData)
		{
			// Iterate through all elements and inspect plug points if they are connected to some connection point and if that 
			// connection point belongs to any element within the list of original elements. Those cross-related element points
			// are stored in the glueHashtable
			foreach (Element originalElement in container.Elements)
			{
				foreach (PlugPoint originalPlugPoint in originalElement.PlugPoints)
				{
					// Check whether plug point is connected to a connection point
					if (originalPlugPoint.ConnectedTo != null)
					{
						// Get the owner for the plug point
						Element ownerOfPlugPoint = originalElement;
						StringCollection plugPointHierarchyPath = new StringCollection();
						// For elements nested in a copied container, the plug point owner is also
						// located by a name path under its top-level copied ancestor. Its index
						// comes from the original elements, which line up with the clipping data.
						while (ownerOfPlugPoint != null)
						{
							if (originalElements.Contains(ownerOfPlugPoint))
							{
								break;
							}
							plugPointHierarchyPath.Insert(0, ownerOfPlugPoint.Name);
							ownerOfPlugPoint = ownerOfPlugPoint.Container as Element;
						}

						// Get the owner for the connection point
						bool ownerOfConnectionPointIsInOriginalElements = false;
						Element ownerOfConnectionPoint = originalPlugPoint.ConnectedTo.Owner;
						StringCollection connectionPointHierarchyPath = new StringCollection();
						while (ownerOfConnectionPoint != null)
						{
							if (originalElements.Contains(ownerOfConnectionPoint))
							{
								ownerOfConnectionPointIsInOriginalElements = true;
								break;
							}
							connectionPointHierarchyPath.Insert(0, ownerOfConnectionPoint.Name);
							ownerOfConnectionPoint = ownerOfConnectionPoint.Container as Element;
						}

						// Check whether owner of connection point could be found within the list of original elements
						if (ownerOfConnectionPointIsInOriginalElements)
						{
							// Get the element clipping data for the plug point and the connection point
							ElementClippingData plugPointElementClippingData = clippingData[originalElements.IndexOf(ownerOfPlugPoint)];
							ElementClippingData connectionPointElementClippingData = clippingData[originalElements.IndexOf(ownerOfConnectionPoint)];

							// Get the plug point and the connection point for the clipping data
							Element plugPointElement = plugPointElementClippingData.Element;
							for (int i = 0; i < plugPointHierarchyPath.Count; i++)
							{
								string name = plugPointHierarchyPath[i];
								plugPointElement = (plugPointElement as IElementContainer).Elements[name];
							}
							// The plug point index is taken from the original nested element and
							// used on its clipping counterpart, so both must have the same plug
							// point order.
							PlugPoint plugPoint = plugPointElement.PlugPoints[originalElement.PlugPoints.IndexOf(originalPlugPoint)];
							plugPointElement.plugPointsNeedSerialization = true;
							Element connectionPointElement = connectionPointElementClippingData.Element;
							for (int i = 0; i < connectionPointHierarchyPath.Count; i++)
							{
								string name = connectionPointHierarchyPath[i];
								connectionPointElement = (connectionPointElement as IElementContainer).Elements[name];
							}
							ConnectionPoint connectionPoint = connectionPointElement.ConnectionPoints[originalPlugPoint.ConnectedTo.Name];

							// Store glue pair in hashtable, also indicate that plug point and connection point were used
							if (connectionPoint != null)
							{
								plugPoint.UsedInGlueData = true;
								connectionPoint.UsedInGlueData = true;
								glueData[plugPoint] = connectionPoint;
							}
						}
					}
				}

				// Check whether we have to go to deeper containment levels
				if (originalElement is IElementContainer)
				{
					CollectGlueDataForElementContainer(originalElements, clippingData, originalElement as IElementContainer, glueData);
				}
			}
		}
		[Description("Copies the given element from the document.")]
		public virtual void CopyElement(Element element)
		{
			// Check whether CopyElement is allowed
			if (CanCopyElement(element) == false)
			{
				throw new InvalidOperationException("Cannot copy element clipping using element");
			}

			// Replace existing element clipping data and page offset dictionary
			this.elements = new ElementClippingDataCollection();
			this.glueData = null;
			this.elements.Add(element.GetClippingData());
			if (element.Page != null)
			{
				this.pageOffsetDictionary.Clear();
				// Point2D.Empty marks the source page, so the first paste back onto that page is
				// displaced while a paste to another page is not.
				this.pageOffsetDictionary.Add(element.Page.Name, Point2D.Empty);
			}
		}
		[Description("Copies the elements.")]
		public virtual void CopyElements(SimpleElementCollection elements)
		{
			// Check whether CopyElements is allowed
			if (CanCopyElements(elements) == false)
			{
				throw new InvalidOperationException("Cannot copy element clipping using elements");
			}

			// Replace existing element clipping data and page offset dictionary
			this.elements = new ElementClippingDataCollection();
			foreach (Element element in elements)
			{
				this.elements.Add(element.GetClippingData());
			}

			// Collect glue data, new in Glue Upgrade (V1.0.0.1)
			this.glueData = CollectGlueData(elements, this.elements);

			// Build page offset dictionary
			if (elements[0].Page != null)
			{
				this.pageOffsetDictionary.Clear();
				this.pageOffsetDictionary.Add(elements[0].Page.Name, Point2D.Empty);
			}
		}
		[Description("Copies the selections or active portions from the document.")]
		public override void CopyFromDocument(Document document)
		{
			// Check whether CopyFromDocument is allowed
			if (CanCopyFromDocument(document) == false)
			{
				throw new InvalidOperationException("Cannot copy element clipping from document");
			}

			// Replace existing element clipping data
			this.elements = new ElementClippingDataCollection();
			SimpleElementCollection selectedElements = new SimpleElementCollection();
			foreach (Element element in document.ActivePage.SelectedElements)
			{
				this.elements.Add(element.GetClippingData());
				selectedElements.Add(element);
			}

			// Collect glue data, new in Glue Upgrade (V1.0.0.1)
			this.glueData = CollectGlueData(selectedElements, this.elements);

			// Replace existing page offset dictionary
			this.pageOffsetDictionary.Clear();
			this.pageOffsetDictionary.Add(document.ActivePage.Name, Point2D.Empty);
		}
		[Description("Cuts the given element from the document.")]
		public virtual void CutElement(Element element)
		{
			// Check whether CutElement is allowed
			if (CanCutElement(element) == false)
			{
				throw new InvalidOperationException("Cannot cut element clipping using element");
			}
			Page page = element.Page;

			// Store the element temporarily
			this.elements = new ElementClippingDataCollection();
			this.glueData = null;
			SimpleElementCollection list = new SimpleElementCollection();
			this.elements.Add(element.GetClippingData());
			list.Add(element);

			// Delete the element
			PageFunctionality.DeleteElements(list);

			// Replace existing page offset dictionary
			if (page != null)
			{
				this.pageOffsetDictionary.Clear();
				this.pageOffsetDictionary.Add(page.Name, Point2D.Empty);
			}
		}
		[Description("Cuts the elements.")]
		public virtual void CutElements(SimpleElementCollection elements)
		{
			// Check whether CutElements is allowed
			if (CanCutElements(elements) == false)
			{
				throw new InvalidOperationException("Cannot cut element clipping using elements");
			}
			Page page = elements[0].Page;

			// Replace existing element clipping data
			this.elements = new ElementClippingDataCollection();
			foreach (Element element in elements)
			{
				this.elements.Add(element.GetClippingData());
			}

			// Collect glue data, new in Glue Upgrade (V1.0.0.1)
			this.glueData = CollectGlueData(elements, this.elements);

			// Delete the element
			PageFunctionality.DeleteElements(elements);

			// Replace existing page offset dictionary
			if (page != null)
			{
				this.pageOffsetDictionary.Clear();
				this.pageOffsetDictionary.Add(page.Name, Point2D.Empty);
			}
		}
		[Description("Cuts the selections or active portions from the document.")]
		public override void CutFromDocument(Document document)
		{
			// Check whether CutFromDocument is allowed
			if (CanCutFromDocument(document) == false)
			{
				throw new InvalidOperationException("Cannot cut element clipping from document");
			}

			// Replace existing element clipping data
			this.elements = new ElementClippingDataCollection();
			SimpleElementCollection selectedElements = new SimpleElementCollection();
			foreach (Element element in document.ActivePage.SelectedElements)
			{
				this.elements.Add(element.GetClippingData());
				selectedElements.Add(element);
			}

			// Collect glue data, new in Glue Upgrade (V1.0.0.1)
			this.glueData = CollectGlueData(selectedElements, this.elements);

			// Delete selected elements
			PageFunctionality.DeleteElements(selectedElements);

			// Replace existing page offset dictionary
			this.pageOffsetDictionary.Clear();
			this.pageOffsetDictionary.Add(document.ActivePage.Name, Point2D.Empty);
		}
		[Description("Deletes the given element from the document.")]
		public virtual void DeleteElement(Element element)
		{
			// Check whether DeleteElement is allowed
			if (CanDeleteElement(element) == false)
			{
				throw new InvalidOperationException("Cannot delete element clipping using element");
			}

			// Drop existing element clipping data
			this.elements = null;

			// Delete the element, deleting e.g. an action container will automatically delete its actions
			element.Container = element.Page;
			element.Container = null;
		}
		[Description("Deletes the elements.")]
		public virtual void DeleteElements(SimpleElementCollection elements)
		{
			// Check whether DeleteElements is allowed
			if (CanDeleteElements(elements) == false)
			{
				throw new InvalidOperationException("Cannot delete element clipping using elements");
			}
			Page page = elements[0].Page;
			Hashtable beginUpdateChildren = new Hashtable();
			// Bulk updates are started only when removing several elements. Each parent container
			// is started once, tracked in the table, and ended before the page.
			if (elements.Count > 1)
			{
				// We are trying to remove more than one element, start bulk updates on parent containers
				page.BeginUpdate(true, false, true);
				foreach (Element element in elements)
				{
					IElementContainer parentContainer = element.Container;
					if (parentContainer != page && beginUpdateChildren.Contains(parentContainer) == false)
					{
						parentContainer.BeginUpdate(true, false, true);
						beginUpdateChildren[parentContainer] = parentContainer;
					}
				}
			}

			// Drop existing element clipping data
			this.elements = null;

			// Delete the element, deleting e.g. an action container will automatically delete its actions
			foreach (Element element in elements)
			{
				element.Container = element.Page;
				element.Container = null;
			}
			if (elements.Count > 1)
			{
				// We have removed more than one element, stop bulk updates on parent containers
				foreach (IElementContainer containerWithBulkUpdate in beginUpdateChildren.Keys)
				{
					containerWithBulkUpdate.EndUpdate(true, false, true);
				}
				page.EndUpdate(true, false, true);
			}

			// Remove child containers, if required
			foreach (IElementContainer container in beginUpdateChildren.Keys)
			{
				// Non-deletable containers that dissolve when empty might lose all their elements
				if (container != null && container.DissolveWhenEmpty && container.AllowEmpty == false)
				{
					if (container.Elements.Count == 0 || (container is Group && container.Elements.Count == 1))
					{
						// Only dissolve non-bulk containers
						if (container.BulkUpdate == false && container.Elements.IsCollectionChangedEventDelayed == false)
						{
							// Dissolve container
							container.Dissolve();
						}
					}
				}
			}
		}
		[Description("Deletes the selections or active portions from the document.")]
		public override void DeleteFromDocument(Document document)
		{
			// Check whether DeleteFromDocument is allowed
			if (CanDeleteFromDocument(document) == false)
			{
				throw new InvalidOperationException("Cannot delete element clipping from the given document");
			}

			// Drop existing element clipping data
			this.elements = null;

			// Delete selected elements
			SimpleElementCollection selectedElements = new SimpleElementCollection(document.ActivePage.SelectedElements);
			PageFunctionality.DeleteElements(selectedElements);
		}
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// Allow base class to deserialize its members
			base.Deserialize(archive);

			// Read version number
			int version = archive.ReadVersion(1, 0, 0, 1);

			// Explode page offset dictionary
			int pageOffsetDictionaryCount = archive.ReadInt32();
			this.pageOffsetDictionary = new ElementClippingPageOffsetDictionary();
			for (int i = 0; i < pageOffsetDictionaryCount; i++)
			{
				this.pageOffsetDictionary.Add(archive.ReadString(), DomSerializationHelper.ReadPoint2D(archive));
			}

			// Read boolean that indicates whether clipping data follows
			bool writeClippingData = archive.ReadBoolean();
			// When the flag is false, the element field is not assigned and keeps whatever value
			// it had.
			if (writeClippingData)
			{
				// Clipping Data present
				int clippingDataCount = archive.ReadInt32();
				this.elements = new ElementClippingDataCollection();
				for (int i = 0; i < clippingDataCount; i++)
				{
					this.elements.Add(archive.ReadObject() as ElementClippingData);
				}
			}

			// Check version number, new in Glue Upgrade (V1.0.0.1)
			if (version < DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				// Current clipping is old format, drop glue data
				this.glueData = null;
				return;
			}

			// Read boolean that indicates whether glue data follows
			bool writeGlueData = archive.ReadBoolean();
			if (writeGlueData)
			{
				// Glue data present
				int glueDataCount = archive.ReadInt32();
				this.glueData = new Hashtable();
				for (int i = 0; i < glueDataCount; i++)
				{
					PlugPoint plugPoint = archive.ReadObject() as PlugPoint;
					ConnectionPoint connectionPoint = archive.ReadObject() as ConnectionPoint;
					// Deserialized points are flagged as used in glue data again, the same as when
					// they are collected.
					plugPoint.UsedInGlueData = true;
					connectionPoint.UsedInGlueData = true;
					this.glueData[plugPoint] = connectionPoint;
				}
			}
		}
		/// <summary>
		/// This searches a container recursively for the owners of the plug point and the
		/// connection point, and pairs each with the same-named element in the matching pasted
		/// container. It depends on names inside a pasted container being the same as in the
		/// clipping container.
		/// </summary>
		private static void ExtractGlueDataFromContainer(PlugPoint plugPoint, ConnectionPoint connectionPoint, IElementContainer containerFromClippingData, IElementContainer containerFromPastedElements, ref Element elementForPlugPointFromClippingData, ref Element elementForPlugPointFromPastedElements, ref Element elementForConnectionPointFromClippingData, ref Element elementForConnectionPointFromPastedElements)
		{
			foreach (Element element in containerFromClippingData.Elements)
			{
				// Check whether an element in the clipping data owns the target plug point
				if (elementForPlugPointFromPastedElements == null && plugPoint.Owner == element)
				{
					elementForPlugPointFromClippingData = element;
					elementForPlugPointFromPastedElements = containerFromPastedElements.Elements[element.Name];
				}

				// Check whether an element in the clipping data owns the target connection point
				if (elementForConnectionPointFromPastedElements == null && connectionPoint.Owner == element)
				{
					elementForConnectionPointFromClippingData = element;
					elementForConnectionPointFromPastedElements = containerFromPastedElements.Elements[element.Name];
				}

				// Check whether we already have everything we need and we do not have to go into deeper containment levels
				if (elementForPlugPointFromPastedElements == null || elementForConnectionPointFromPastedElements == null)
				{
					if (element is IElementContainer)
					{
						// Extract glue data from script container, if possible
						ExtractGlueDataFromContainer(plugPoint, connectionPoint, element as IElementContainer, containerFromPastedElements.Elements[element.Name] as IElementContainer, ref elementForPlugPointFromClippingData, ref elementForPlugPointFromPastedElements, ref elementForConnectionPointFromClippingData, ref elementForConnectionPointFromPastedElements);
					}
				}

				// Check whether we already have everything we need
				if (elementForPlugPointFromPastedElements != null && elementForConnectionPointFromPastedElements != null)
				{
					break;
				}
			}
		}
		/// <summary>
		/// Routing lines get rerouted, and containers are walked recursively so that nested routing
		/// lines are reached too. Any other element is left unchanged.
		/// </summary>
		private static void ForceRerouting(Element element)
		{
			if (element is ElementRoutingLine)
			{
				(element as ElementRoutingLine).Reroute(false);
			}
			else if (element is IElementContainer)
			{
				foreach (Element childElement in (element as IElementContainer).Elements)
				{
					ForceRerouting(childElement);
				}
			}
		}
		[Description("Pastes the clipping to the container.")]
		public virtual ArrayList PasteToContainer(ElementContainer container, ref int index)
		{
			return this.PasteToContainer(container, string.Empty, ref index);
		}
		[Description("Pastes the clipping to the container.")]
		public virtual ArrayList PasteToContainer(ElementContainer container, string nameOverride, ref int index)
		{
			// Check whether PasteToContainer is allowed
			if (CanPasteToContainer(container) == false)
			{
				throw new InvalidOperationException("Cannot paste element clipping to container");
			}

			// Begin update
			container.BeginUpdate(true, false, true);

			// Paste all stored elements
			ArrayList list = new ArrayList();
			try
			{
				Element pastedElement;
				foreach (ElementClippingData elementClippingData in this.elements)
				{
					// Paste the element
					pastedElement = elementClippingData.PasteToContainer(container, ref index);
					if (nameOverride.Length > 0)
					{
						// The unique name is checked against the elements of the pasted element's
						// own container.
						pastedElement.Name = ObjectNameGenerator.CreateUniqueObjectName(pastedElement, pastedElement.Container.Elements, nameOverride);
					}
					list.Add(pastedElement);
				}
			}
			finally
			{
				// End update
				container.EndUpdate(true, false, true);
			}
			if (this.glueData != null)
			{
				// Begin update
				container.BeginUpdate(true, false, true);
				try
				{
					// Apply glue data to pasted elements, new in Glue Upgrade (V1.0.0.1)
					ApplyGlueData(this.glueData, this.elements, new SimpleElementCollection(list));
				}
				finally
				{
					// End update
					container.EndUpdate(true, false, true);
				}
			}

			// Done
			return list;
		}
		[Description("Pastes the clipping to the document.")]
		public override ArrayList PasteToDocument(Document document)
		{
			// Check whether PasteToDocument is allowed
			if (CanPasteToDocument(document) == false)
			{
				throw new InvalidOperationException("Cannot paste element clipping to document");
			}

			// Paste to document
			int index = 0;
			return this.PasteToPage(document.ActivePage, ref index);
		}
		[Description("Pastes the clipping to the document, centered on a given location.")]
		public virtual ArrayList PasteToDocument(Document document, Point2D location)
		{
			// Check whether PasteToDocument is allowed
			if (CanPasteToDocument(document) == false)
			{
				throw new InvalidOperationException("Cannot paste element clipping to document");
			}

			// Paste to document
			int index = 0;
			return this.PasteToPage(document.ActivePage, ref index, location);
		}
		[Description("Pastes the clipping to the page.")]
		public virtual ArrayList PasteToPage(Page page, ref int index)
		{
			return this.PasteToPage(page, string.Empty, ref index);
		}
		[Description("Pastes the clipping to the page.")]
		public virtual ArrayList PasteToPage(Page page, string nameOverride, ref int index)
		{
			// Check whether PasteToPage is allowed
			if (CanPasteToPage(page) == false)
			{
				throw new InvalidOperationException("Cannot paste element clipping to page");
			}

			// Check whether we already obtained an offset for the given page
			Point2D offset = Point2D.Empty;
			if (this.pageOffsetDictionary.Contains(page.Name))
			{
				// We got an offset for the given page already, update it to provide a displacement for pasted elements
				offset = this.pageOffsetDictionary[page.Name];
				// Point2D.Empty marks a page that has been pasted to once without displacement.
				// The next paste starts the displacement at one fortieth of the logical page size.
				// Example: an 800x600 page gives an offset of (20,15), and the paste after that
				// gives (40,30).
				if (offset == Point2D.Empty)
				{
					offset = new Point2D();
					offset.X = page.PageSize.LogicalSize.Width / 40;
					offset.Y = page.PageSize.LogicalSize.Height / 40;
				}
				else
				{
					offset.X += page.PageSize.LogicalSize.Width / 40;
					offset.Y += page.PageSize.LogicalSize.Height / 40;
				}
				// The accumulated offset is stored back, so each further paste to the same page is
				// pushed one more step down and right.
				this.pageOffsetDictionary[page.Name] = offset;
			}
			else
			{
				// Add to page offset dictionary
				this.pageOffsetDictionary.Add(page.Name, Point2D.Empty);
			}

			// Begin update
			page.BeginUpdate(true, false, true);

			// Paste stored elements to given page
			ArrayList list = new ArrayList();
			try
			{
				Element pastedElement;
				foreach (ElementClippingData elementClippingData in this.elements)
				{
					// Paste with offset, we want the clipping to be displaced if multiple paste operations are applied
					if (offset != Point2D.Empty)
					{
						pastedElement = elementClippingData.PasteWithOffset(page, ref index, offset);
					}
					else
					{
						pastedElement = elementClippingData.Paste(page, ref index);
					}
					if (nameOverride.Length > 0)
					{
						pastedElement.Name = ObjectNameGenerator.CreateUniqueObjectName(pastedElement, pastedElement.Container.Elements, nameOverride);
					}
					list.Add(pastedElement);
				}
			}
			finally
			{
				// End update
				page.EndUpdate(true, false, true);
			}
			if (this.glueData != null)
			{
				// Begin update
				page.BeginUpdate(true, false, true);
				try
				{
					// Apply glue data to pasted elements, new in Glue Upgrade (V1.0.0.1)
					ApplyGlueData(this.glueData, this.elements, new SimpleElementCollection(list));
				}
				finally
				{
					// End update
					page.EndUpdate(true, false, true);
				}
			}

			// Done
			return list;
		}
		[Description("Pastes the clipping to the document.")]
		public virtual ArrayList PasteToPage(Page page, ref int index, Point2D location)
		{
			return this.PasteToPage(page, string.Empty, ref index, location);
		}
		[Description("Pastes the clipping to the document.")]
		public virtual ArrayList PasteToPage(Page page, string nameOverride, ref int index, Point2D location)
		{
			// Check whether PasteToPage is allowed
			if (CanPasteToPage(page) == false)
			{
				throw new InvalidOperationException("Cannot paste element clipping to page");
			}

			// Calculate the bounds that are spanned by the elements to paste
			Rectangle2D bounds = Rectangle2D.Empty;
			foreach (ElementClippingData elementClippingData in this.elements)
			{
				// Get elements bounds
				Rectangle2D elementBounds = elementClippingData.Element.Bounds;

				// Accumulate bounds
				bounds.Union(elementBounds);
			}

			// Calculate offset that moves the spanned bounds to the desired location
			Point2D offset = location;
			// The offset moves the top-left corner of the union bounds to the location and then
			// back by half the size, so the centre lands on the location. Example: bounds at
			// (100,50) sized 40x20 with location (300,300) give an offset of (300-100-20,
			// 300-50-10) = (180,240).
			offset.X -= bounds.X;
			offset.Y -= bounds.Y;
			offset.X -= bounds.Width / 2;
			offset.Y -= bounds.Height / 2;

			// Begin update
			page.BeginUpdate(true, false, true);

			// Paste the elements with the calculated offset
			ArrayList list = new ArrayList();
			try
			{
				Element pastedElement;
				foreach (ElementClippingData elementClippingData in this.elements)
				{
					// Paste with offset, we want the clipping to be displaced if multiple paste operations are applied
					if (offset != Point2D.Empty)
					{
						pastedElement = elementClippingData.PasteWithOffset(page, ref index, offset);
					}
					else
					{
						pastedElement = elementClippingData.Paste(page, ref index);
					}
					if (nameOverride.Length > 0)
					{
						// This overload checks name uniqueness against the page elements, not the
						// pasted element's own container.
						pastedElement.Name = ObjectNameGenerator.CreateUniqueObjectName(pastedElement, page.Elements, nameOverride);
					}
					list.Add(pastedElement);
				}
			}
			finally
			{
				// End update
				page.EndUpdate(true, false, true);
			}
			if (this.glueData != null)
			{
				// Begin update
				page.BeginUpdate(true, false, true);
				try
				{
					// Apply glue data to pasted elements, new in Glue Upgrade (V1.0.0.1)
					ApplyGlueData(this.glueData, this.elements, new SimpleElementCollection(list));
				}
				finally
				{
					// End update
					page.EndUpdate(true, false, true);
				}
			}

			// Done
			return list;
		}
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			// Allow base class to serialize its members
			base.Serialize(archive);

			// Current serialized version
			archive.WriteVersion(1, 0, 0, 1);

			// Implode page offset dictionary
			archive.Write(this.pageOffsetDictionary.Count);
			foreach (DictionaryEntry entry in this.pageOffsetDictionary)
			{
				archive.Write(entry.Key as string);
				DomSerializationHelper.WritePoint2D(archive, (Point2D)entry.Value);
			}

			// Write boolean that indicates whether clipping data follows
			archive.Write(this.elements != null);
			if (this.elements != null)
			{
				// Write clipping data
				archive.Write(this.elements.Count);
				foreach (ElementClippingData elementClippingData in this.elements)
				{
					archive.WriteObject(elementClippingData);
				}
			}

			// Write boolean that indicates whether glue data follows
			archive.Write(this.glueData != null);
			if (this.glueData != null)
			{
				// Write glue data
				archive.Write(this.glueData.Count);
				foreach (object plugPoint in this.glueData.Keys)
				{
					// Each plug point is written directly before its connection point. Deserialize
					// reads them back in pairs in that same order.
					archive.WriteObject(plugPoint);
					archive.WriteObject(this.glueData[plugPoint]);
				}
			}
		}
		[MergableProperty(false)]
		[Description("The ElementClippingDataCollection of elements for this clipping.")]
		public ElementClippingDataCollection Elements
		{
			get
			{
				return this.elements;
			}
		}
		[XmlIgnore]
		[Description("The ElementClippingPageOffsetDictionary for this clipping.")]
		public ElementClippingPageOffsetDictionary PageOffsetDictionary
		{
			get
			{
				return this.pageOffsetDictionary;
			}
		}
	}
}
