/*
 * Answers and carries out clipboard commands for a single page. Cut, copy and delete go to the
 * page clipping checks and to DocumentFunctionality, while paste reads the system clipboard
 * directly. CanExecutePaste and both Execute overloads test the clipboard contents in the same
 * fixed order: element clipping, layer clipping, template package, text, then bitmap. The first
 * match wins, so the type a check reports matches the kind of object a paste creates. The overload
 * that takes a location pastes at that point and accepts only paste. Paste failures are shown in a
 * message box only when the process is interactive; otherwise they end silently.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	namespace Actions
	{
		/// <summary>
		/// Provides clipboard funtcionality for pages.
		/// </summary>
		public class ClipboardPageFunctionality
		{

			#region Constructors (1)

			/// <summary>
			/// The constructor is private and the class has only static members, so no instance can
			/// be created from outside.
			/// </summary>
			private ClipboardPageFunctionality()
			    : base()
			{}

			#endregion Constructors

			#region Methods (4) 

		// Public Methods (4) 

			/// <summary>
			/// Determines if the page can execute the specified clipboard operation.
			/// </summary>
			/// <param name="page">The page to check.</param>
			/// <param name="operation">The clipboard operation to check for.</param>
			/// <returns>True if the page can execute the clipboard operation; otherwise, false.</returns>
			/// <exception cref="System.InvalidOperationException">
			/// The clipboard operation is invalid.
			/// </exception>
			public static bool CanExecute(Page page, ClipboardOperation operation)
			{
				// Receives the out value that CanExecutePaste requires; CanExecute passes on only
				// the boolean result.
				System.Type resultType;

				// Cut, copy and delete are decided by the page clipping checks for this one page,
				// and paste by the current clipboard contents; any other operation value returns
				// false.
				switch(operation)
				{
					case ClipboardOperation.Cut:
						return PageClipping.CanCutPage(page);

					case ClipboardOperation.Copy:
						return PageClipping.CanCopyPage(page);

					case ClipboardOperation.Paste:
						return CanExecutePaste(page, out resultType);

					case ClipboardOperation.Delete:
						return PageClipping.CanDeletePage(page);

					default:
						return false;
				}
			}

			/// <summary>
			/// Determines if the page can execute the paste clipboard operation.
			/// </summary>
			/// <param name="page">The page to check.</param>
			/// <param name="resultType">The result type is the type of the objects being pasted.</param>
			[Description("Determines if the page can execute the paste clipboard operation.")]
			public static bool CanExecutePaste(Page page, out System.Type resultType)
			{
				// The three-argument overload requires this out value, but this caller does not
				// need it.
				System.Type sourceType;
				return CanExecutePaste(page, out resultType, out sourceType);
			}

			/// <summary>
			/// Determines if the page can execute the paste clipboard operation.
			/// </summary>
			/// <param name="page">The page to check.</param>
			/// <param name="resultType">The result type is the type of the objects being pasted.</param>
			[Description("Determines if the page can execute the paste clipboard operation.")]
			public static bool CanExecutePaste(Page page, out System.Type resultType, out System.Type sourceType)
			{
				// Both out values are cleared first, so every false return leaves them null.
				resultType = null;
				sourceType = null;

					// Determine whether the System.Windows.Forms.IDataObject interface reference
					// represents the clipboard object.

				IDataObject clipboardContents;

				// Reading the Windows clipboard can throw, for example while another process holds
				// it open; any exception is treated as nothing to paste.
				try
				{
					clipboardContents = System.Windows.Forms.Clipboard.GetDataObject();

					if (clipboardContents == null)
					{
						return false;
					}
				}
				catch
				{
					return false;
				}

				// Application formats are tested before plain text and bitmap, and the first match
				// decides. For example, a clipboard that holds both an element clipping and text
				// reports Element with source ElementClipping, not string.
				if(ElementClippingDataObject.IsElementClipping(clipboardContents))
				{
					resultType = typeof(Element);
					sourceType = typeof(ElementClipping);
					return true;
				}

				if(LayerClippingDataObject.IsLayerClipping(clipboardContents))
				{
					resultType = typeof(Layer);
					sourceType = typeof(LayerClipping);
					return true;
				}
			
				// A template package also produces elements, so resultType is Element while
				// sourceType records Template.
				if(TemplatePackageDataObject.IsTemplatePackage(clipboardContents))
				{
					resultType = typeof(Element);
					sourceType = typeof(Template);
					return true;
				}

				// Any data convertible to string counts here; a page paste turns it into an
				// element.
				if(clipboardContents.GetDataPresent(typeof(string)))
				{
					resultType = typeof(Element);
					sourceType = typeof(string);
					return true;
				}

				if(clipboardContents.GetDataPresent(DataFormats.Bitmap))
				{
					resultType = typeof(Element);
					sourceType = typeof(Bitmap);
					return true;
				}
				
				// No recognized format was found, so resultType and sourceType stay null.
				return false;
			}

			/// <summary>
			/// Executes the specified clipboard operation on the page.
			/// </summary>
			/// <param name="page">The page to execute the operation.</param>
			/// <param name="operation">The clipboard operation to execute.</param>
			/// <exception cref="System.InvalidOperationException">
			/// The page cannot execute the clipboard operation.
			/// </exception>
			public static void Execute(Control topLevelControl, Page page, ClipboardOperation operation)
			{
				// The page is wrapped in a one-item collection because the DocumentFunctionality
				// methods take page collections; they throw InvalidOperationException when the
				// page cannot be cut, copied or deleted.
				SimplePageCollection pages = new SimplePageCollection();
				pages.Add(page);

				switch(operation)
				{
					case ClipboardOperation.Cut:
						DocumentFunctionality.CutPages(pages);
						break;

					case ClipboardOperation.Copy:
						DocumentFunctionality.CopyPages(pages);
						break;

					case ClipboardOperation.Paste:
						IDataObject clipboardContents = null;

						try
						{
							// The clipboard is read again here instead of relying on an earlier
							// CanExecute call, because its contents may have changed in between.
							clipboardContents = System.Windows.Forms.Clipboard.GetDataObject();

							if (clipboardContents != null)
							{
								if (ElementClippingDataObject.IsElementClipping(clipboardContents))
								{
									ElementClipping clipboardElementClipping = ElementClippingDataObject.GetClipboardElementClipping();
									// The clipping must be retrieved and must be pasteable into
									// this page's document; otherwise an error is shown.
									if((clipboardElementClipping != null) && (clipboardElementClipping.CanPasteToDocument(page.Document)))
									{
										ClipboardFunctionality.PasteElementClipping(page, clipboardElementClipping);
									}
									else if (Environment.UserInteractive)
									{
										// Environment.UserInteractive is false in services and
										// other processes without a user interface, and there the
										// message box is skipped.
										MessageBox.Show("Failed to retrieve the element clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
								else if(LayerClippingDataObject.IsLayerClipping(clipboardContents))
								{
									LayerClipping clipboardLayerClipping = LayerClippingDataObject.GetClipboardLayerClipping();
									if((clipboardLayerClipping != null) && (clipboardLayerClipping.CanPasteToDocument(page.Document)))
									{
										ClipboardFunctionality.PasteLayerClipping(page, clipboardLayerClipping);
									}
									else if (Environment.UserInteractive)
									{
										MessageBox.Show("Failed to retrieve the layer clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
								else if(TemplatePackageDataObject.IsTemplatePackage(clipboardContents))
								{
									// Copy over the assemblies needed by the template in the assembly store.
									AssemblyMover.CopyAssembliesToLocation(
														TemplatePackageDataObject.GetTemplateReferencedAssemblyLocations(
																						clipboardContents),
														AssemblyLocationHelper.GetAssemblyPath());

									// The template object is read only after its referenced
									// assemblies have been copied into the assembly path above; a
									// null result shows an error instead of pasting.
									Template templatePackage = TemplatePackageDataObject.GetTemplatePackageObject(clipboardContents);
									if(templatePackage != null)
									{
										templatePackage.PasteToPage(page);
									}
									else if (Environment.UserInteractive)
									{
										MessageBox.Show("Failed to retrieve the element clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
								else if(clipboardContents.GetDataPresent(typeof(string)))
								{
									// The as cast yields null if the stored object is not a
									// string, and that null leads to the text error message.
									string text = clipboardContents.GetData(typeof(string)) as string;
									if(text != null)
									{
										ClipboardFunctionality.PasteStringElement(page, text);
									}
									else if (Environment.UserInteractive)
									{
										MessageBox.Show("Failed to retrieve the text from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
								else if(clipboardContents.GetDataPresent(DataFormats.Bitmap))
								{
									// Bitmap data is cast to Image; a null result shows the image
									// error instead of pasting.
									Image image = clipboardContents.GetData(DataFormats.Bitmap) as Image;
									if(image != null)
									{
										ClipboardFunctionality.PasteImageElement(page, image);
									}
									else if (Environment.UserInteractive)
									{
										MessageBox.Show("Failed to retrieve the image from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
								else
								{
									// The clipboard holds data in no recognized format. This
									// exception is raised inside the try, so the catch below turns
									// it into the generic clipboard message and it never reaches
									// the caller.
									throw new InvalidOperationException("Page cannot execute the clipboard operation");
								}
							}
							else if (Environment.UserInteractive)
							{
								// GetDataObject returned null.
								MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						catch
						{
							// This catch covers the whole paste path, including exceptions from
							// the paste calls and the throw above, so paste never throws out of
							// Execute.
							if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						break;
					
					// Delete removes the page without touching the clipboard.
					case ClipboardOperation.Delete:
						DocumentFunctionality.DeletePages(pages);
						break;

					default:
						// This throw sits outside any try, so unknown operation values do reach
						// the caller.
						throw new InvalidOperationException("Page cannot execute the clipboard operation");
				}
			}

			/// <summary>
			/// Executes the specified clipboard operation on the page at the specified location.
			/// </summary>
			/// <param name="page">The page to execute the operation.</param>
			/// <param name="location">The location to paste the data at.</param>
			/// <param name="operation">The clipboard operation to execute.</param>
			/// <exception cref="System.InvalidOperationException">
			/// The page cannot execute the clipboard operation.
			/// </exception>
			public static void Execute(Control topLevelControl, Page page, Point2D location, ClipboardOperation operation)
			{	
				SimplePageCollection pages = new SimplePageCollection();
				pages.Add(page);

				// Only paste is accepted, and any other operation throws before the clipboard is
				// read.
				if(operation != ClipboardOperation.Paste)
				{
					throw new InvalidOperationException("Page cannot execute the clipboard operation");
				}

				IDataObject clipboardContents = null;

				try
				{
					clipboardContents = System.Windows.Forms.Clipboard.GetDataObject();

					if (clipboardContents != null)
					{
						if (ElementClippingDataObject.IsElementClipping(clipboardContents))
						{
							ElementClipping clipboardElementClipping = ElementClippingDataObject.GetClipboardElementClipping();
							if((clipboardElementClipping != null) && (clipboardElementClipping.CanPasteToDocument(page.Document)))
							{
								// Element clippings, templates, text and images are pasted at the
								// given location.
								ClipboardFunctionality.PasteElementClipping(page, location, clipboardElementClipping);
							}
							else if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the element clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else if(LayerClippingDataObject.IsLayerClipping(clipboardContents))
						{
							LayerClipping clipboardLayerClipping = LayerClippingDataObject.GetClipboardLayerClipping();
							if((clipboardLayerClipping != null) && (clipboardLayerClipping.CanPasteToDocument(page.Document)))
							{
								// Layer clippings use the same call as the overload without a
								// location, so the location has no effect on them.
								ClipboardFunctionality.PasteLayerClipping(page, clipboardLayerClipping);
							}
							else if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the layer clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else if(TemplatePackageDataObject.IsTemplatePackage(clipboardContents))
						{
							// Copy over the assemblies needed by the template in the assembly store.
							AssemblyMover.CopyAssembliesToLocation(
												TemplatePackageDataObject.GetTemplateReferencedAssemblyLocations(
																				clipboardContents),
												AssemblyLocationHelper.GetAssemblyPath());

							Template templatePackage = TemplatePackageDataObject.GetTemplatePackageObject(clipboardContents);
							if(templatePackage != null)
							{
								templatePackage.PasteToPage(page, location);
							}
							else if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the element clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else if(clipboardContents.GetDataPresent(typeof(string)))
						{
							string text = clipboardContents.GetData(typeof(string)) as string;
							if(text != null)
							{
								ClipboardFunctionality.PasteStringElement(page, location, text);
							}
							else if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the text from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else if(clipboardContents.GetDataPresent(DataFormats.Bitmap))
						{
							Image image = clipboardContents.GetData(DataFormats.Bitmap) as Image;
							if(image != null)
							{
								ClipboardFunctionality.PasteImageElement(page, location, image);
							}
							else if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the image from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else
						{
							// As in the other overload, this exception is caught below and shown
							// as a generic clipboard failure.
							throw new InvalidOperationException("Page cannot execute the clipboard operation");
						}
					}
					else if (Environment.UserInteractive)
					{
						MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch
				{
					// Every exception in the paste path ends here, so this overload throws only
					// for a non-paste operation.
					if (Environment.UserInteractive)
					{
						MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			#endregion Methods 
		}
	}
}
