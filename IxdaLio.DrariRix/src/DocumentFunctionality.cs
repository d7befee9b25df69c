using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;

namespace IxdaLio.DrariRix
{
	namespace Actions
	{
		/// <summary>
		/// Provides functionality for documents.
		/// </summary>
		public sealed class DocumentFunctionality
		{

			#region Constructors (1)

			/// <summary>
			/// Only static members are offered, so no instance can be created.
			/// </summary>
			private DocumentFunctionality()
			    : base()
			{}

			#endregion Constructors

			#region Methods (6) 

		// Public Methods (6) 

			/// <summary>
			/// Adds a new page into the document.
			/// </summary>
			/// <param name="document" cref="Document">
			/// The document to add the page into.
			/// </param>
			/// <exception cref="System.ArgumentNullException">
			/// The document is null.
			/// </exception>
			public static void AddPage(Document document)
			{
				if (document == null)
				{
					throw new ArgumentNullException("document");
				}

				// Create new page and give it an appropriate name
				Page page = new Page();
				// The name is made unique against the pages already in the document before the
				// dialog opens, so it does not clash even if the user keeps it.
				page.Name = ObjectNameGenerator.CreateUniqueObjectName(
									page, 
									document.Pages);

				Design.PageSetupDialog pageSetupDialog;

				// Set the size and other settings of the page
				pageSetupDialog = new DrariRix.Design.PageSetupDialog(page, false);
				// The start and end events are raised only once the dialog is accepted, so
				// cancelling leaves the document unchanged.
				if (pageSetupDialog.ShowDialog() == DialogResult.OK)
				{
					ActionUtility.RaiseStartAtomicActionEvent(
										document.DiagramHostInstanceId, 
										"Add Page", 
										"Add a new page into the document");

					// Add the new page
					document.Pages.Add(page);

					// Making the new page active inside the atomic action groups it with the add
					// as one step.
					document.ActivePage = page;

					ActionUtility.RaiseEndAtomicActionEvent(
										document.DiagramHostInstanceId, 
										false);
				}
			}

			/// <summary>
			/// Copies the specified collection of pages to the clipboard.
			/// </summary>
			/// <param name="pages" cref="SimplePageCollection">
			/// The collection of pages to copy.
			/// </param>
			/// <exception cref="System.InvalidOperationException">
			/// The pages cannot be copied.
			/// </exception>
			public static void CopyPages(SimplePageCollection pages)
			{
				if (!PageClipping.CanCopyPages(pages))
				{
					throw new InvalidOperationException("Cannot copy pages");
				}

				PageClipping pageClipping = new PageClipping();
				// The pages are ordered by their position in the document, whatever order the
				// caller selected them in; indexing the first page is valid because CanCopyPages
				// has already accepted the collection.
				pageClipping.CopyPages(SortPagesByPageOrder(pages[0].Document, pages));

				PageClippingDataObject.SetClipboardPageClipping(pageClipping);
			}

			/// <summary>
			/// Cuts the specified collection of pages from the clipboard.
			/// </summary>
			/// <param name="pages" cref="SimplePageCollection">
			/// The collection of pages to cut.
			/// </param>
			/// <exception cref="System.InvalidOperationException">
			/// The pages cannot be cut.
			/// </exception>
			public static void CutPages(SimplePageCollection pages)
			{
				if (!PageClipping.CanCutPages(pages))
				{
					throw new InvalidOperationException("Cannot cut pages");
				}

				Document document = pages[0].Document;
				ActionUtility.RaiseStartAtomicActionEvent(
									document.DiagramHostInstanceId, 
									"Cut the Page" + ((pages.Count > 1) ? "s" : ""), 
									"Cut the page" + ((pages.Count > 1) ? "s" : "") + " from the document");

				PageClipping pageClipping = new PageClipping();
				// Sorting happens before the cut removes the pages, while their document indices
				// still exist for the comparer.
				pageClipping.CutPages(SortPagesByPageOrder(document, pages));

				ActionUtility.RaiseEndAtomicActionEvent(document.DiagramHostInstanceId, false);

				// The clipboard is set after the atomic action ends, so it does not fall inside
				// the grouped step.
				PageClippingDataObject.SetClipboardPageClipping(pageClipping);
			}

			/// <summary>
			/// Deletes the specified collection of pages.
			/// </summary>
			/// <param name="pages" cref="SimplePageCollection">
			/// The collection of pages to delete.
			/// </param>
			/// <exception cref="System.InvalidOperationException">
			/// The pages cannot be deleted.
			/// </exception>
			public static void DeletePages(SimplePageCollection pages)
			{
				if (!PageClipping.CanDeletePages(pages))
				{
					throw new InvalidOperationException("Cannot delete pages");
				}

				Document document = pages[0].Document;
				ActionUtility.RaiseStartAtomicActionEvent(
									document.DiagramHostInstanceId, 
									"Delete the Page" + ((pages.Count > 1) ? "s" : ""), 
									"Delete the page" + ((pages.Count > 1) ? "s" : "") + " from the document");

				PageClipping pageClipping = new PageClipping();
				// Unlike copy and cut, deletion passes the pages in the caller's order.
				pageClipping.DeletePages(pages);

				ActionUtility.RaiseEndAtomicActionEvent(document.DiagramHostInstanceId, false);
			}

			/// <summary>
			/// Inserts a new page into the document.
			/// </summary>
			/// <param name="document" cref="Document">
			/// The document to insert the page into.
			/// </param>
			/// <param name="index">The index to insert the page at.</param>
			/// <exception cref="System.ArgumentNullException">
			/// The document is null.
			/// </exception>
			/// <exception cref="System.ArgumentOutOfRangeException">
			/// The index is invalid.
			/// </exception>
			public static void InsertPage(Document document, int index)
			{
				if (document == null)
				{
					throw new ArgumentNullException("document");
				}

				// An index equal to PageCount is allowed and appends the page at the end.
				if ((index < 0) || (index > document.PageCount))
				{
					throw new ArgumentOutOfRangeException("index");
				}

				// Create new page and give it an appropriate name
				Page page = new Page();
				page.Name = ObjectNameGenerator.CreateUniqueObjectName(
									page, 
									document.Pages);

				Design.PageSetupDialog pageSetupDialog;

				// Set the size and other settings of the page
				pageSetupDialog = new DrariRix.Design.PageSetupDialog(page, false);
				if (pageSetupDialog.ShowDialog() == DialogResult.OK)
				{
					ActionUtility.RaiseStartAtomicActionEvent(
										document.DiagramHostInstanceId, 
										"Add Page", 
										"Add a new page into the document");

					// Add the new page
					document.Pages.Insert(index, page);

					document.ActivePage = page;

					ActionUtility.RaiseEndAtomicActionEvent(
										document.DiagramHostInstanceId, 
										false);
				}
			}

			public static SimplePageCollection SortPagesByPageOrder(Document document, SimplePageCollection pages)
			{

				if(document == null)
					throw new ArgumentNullException("document");

				if(pages == null)
					throw new ArgumentNullException("pages");

				if(pages.Count == 0)
				{
					throw new System.ArgumentException("Invalid collection of pages", "pages");
				}
			
				Page[] sortedArray = new Page[pages.Count];
				// Sorting a copied array leaves the caller's collection in its own order.
				pages.CopyTo(sortedArray, 0);
				// Passing false gives ascending document order; for pages at indices 4 and 1,
				// Compare returns 3, so index 1 comes first.
				Array.Sort(sortedArray, new PageOrderComparer(document, false));

				return new SimplePageCollection(sortedArray); 
			}

		#endregion Methods 

		#region PageOrderComparer Class 
		
			[Description("Page Order Comparer class.")]
			private class PageOrderComparer : IComparer
			{
				#region Member Fields 

				[Description("The document to use as the comparer reference.")]
				private Document document;

				[Description("The reverse order flag.")]
				private bool reverseOrder;

				#endregion Member Fields 

				#region Constructors 

				[Description("Constructor.")]
				public PageOrderComparer(Document document, bool reverseOrder)
				{
					this.document = document;
					this.reverseOrder = reverseOrder;
				}

				#endregion Constructors 

				#region IComparer Members

				[Description("Compares two object to determine sorting order.")]
				public int Compare(object x, object y)
				{
					if (!(x is Page))
					{
						throw new System.ArgumentException("x must be Page object");
					}

					if (!(y is Page))
					{
						throw new System.ArgumentException("y must be Page object");
					}

					if(x == y)
					{
						return 0;
					}
					else if(reverseOrder)
					{
						// A page missing from the document has IndexOf -1 and so sorts ahead of
						// every page that is present.
						return this.document.Pages.IndexOf(y as Page) - this.document.Pages.IndexOf(x as Page);
					}
					else
					{
						return this.document.Pages.IndexOf(x as Page) - this.document.Pages.IndexOf(y as Page);
					}
				}

				#endregion IComparer Members
			}

		#endregion PageOrderComparer Class 
		
			
		}
	}
}
