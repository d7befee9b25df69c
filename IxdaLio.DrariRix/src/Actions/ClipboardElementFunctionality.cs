/*
 * Checks and runs cut, copy, paste and delete for a single element through static methods. Cut,
 * copy and delete go to ElementClipping checks and to PageFunctionality. Paste needs an unlocked
 * ElementContainer and tests the clipboard formats in a fixed order: element clipping, template
 * package, string, then bitmap. The first format that matches decides what is pasted. Execute
 * reads the clipboard again and follows that same order, so the format it acts on matches the
 * source type CanExecutePaste reports for unchanged clipboard contents.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Clipboard;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// Provides clipboard functionality to elements.
	/// </summary>
	public class ClipboardElementFunctionality
	{
		/// <summary>
		/// Privatized constructor to prevent instantiation.
		/// </summary>
		private ClipboardElementFunctionality()
		{
		}

		/// <summary>
		/// Determines wether an element can execute a SimpleClipboardOperation.
		/// </summary>
		/// <param name="element">The Element whose functionality is being tested.</param>
		/// <param name="operation">The operation being tested.</param>
		/// <returns>True if the Element can perform the Clipboard operation, False otherwise.</returns>
		public static bool CanExecute(Element element, ClipboardOperation operation)
		{
			// Only exists to receive the out value of the paste check, which is then discarded.
			System.Type tempType = null;
			switch(operation)
			{
				case ClipboardOperation.Cut:
					return ElementClipping.CanCutElement(element);
				case ClipboardOperation.Copy:
					return ElementClipping.CanCopyElement(element);
				case ClipboardOperation.Paste:
					return CanExecutePaste(element, out tempType);
				case ClipboardOperation.Delete:
					return ElementClipping.CanDeleteElement(element);
				default:
					// Unknown operation values report false here, whereas Execute throws for them.
					return false;
			}
		}

		/// <summary>
		/// Determines wether an element can execute the Paste clipboard operation.
		/// </summary>
		/// <param name="element">The Element whose functionality is being tested.</param>
		/// <param name="resultType">The return type.</param>
		/// <returns>True if the Element can perform the Paste Clipboard operation, False otherwise.</returns>
		[System.ComponentModel.Description("Determines if the element can execute the paste clipboard operation.")]
		public static bool CanExecutePaste(Element element, out System.Type resultType)
		{
			System.Type sourceType;
			// The source type is dropped; callers of this overload only get the result type.
			return CanExecutePaste(element, out resultType, out sourceType);
		}

		/// <summary>
		/// Determines wether an element can execute the Paste clipboard operation.
		/// </summary>
		/// <param name="element">The Element whose functionality is being tested.</param>
		/// <param name="resultType">The return type.</param>
		/// <param name="sourceType">The source type.</param>
		/// <returns>True if the Element can perform the Paste Clipboard operation, False otherwise.</returns>
		[System.ComponentModel.Description("Determines if the element can execute the paste clipboard operation.")]
		public static bool CanExecutePaste(Element element, out System.Type resultType, out System.Type sourceType)
		{
			// Both out values start as null, so every false return leaves them null.
			resultType = null;
			sourceType = null;
			// Anything that is not an ElementContainer falls through to the final false, as does a
			// container whose clipboard holds none of the four formats.
			if(element is ElementContainer)
			{
				if((element as ElementContainer).Locked)
				{
					return false;
				}
				IDataObject dataObject = null;
				try
				{
					// Clipboard access can throw, for example when another process holds the
					// clipboard or the thread is not STA; the catch below turns any such exception
					// into false.
					dataObject = System.Windows.Forms.Clipboard.GetDataObject();
					if(dataObject == null)
					{
						return false;
					}
				}
				catch
				{
					// clipboard failure
					return false;
				}
				// The order of these checks decides the source type when a data object carries
				// several formats; Execute tests in the same order.
				if(ElementClippingDataObject.IsElementClipping(dataObject))
				{
					// The result type is Element for every accepted format; only sourceType tells
					// them apart.
					resultType = typeof(Element);
					sourceType = typeof(IxdaLio.DrariRix.Clipboard.ElementClipping);
					return true;
				}
				if(TemplatePackageDataObject.IsTemplatePackage(dataObject))
				{
					resultType = typeof(Element);
					sourceType = typeof(IxdaLio.DrariRix.Library.Template);
					return true;
				}
				if(dataObject.GetDataPresent(typeof(string)))
				{
					resultType = typeof(Element);
					sourceType = typeof(string);
					return true;
				}
				if(dataObject.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
				{
					resultType = typeof(Element);
					sourceType = typeof(System.Drawing.Bitmap);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Executes a SimpleClipboardAction using this Element's functionality.
		/// </summary>
		/// <param name="topLevelControl">The top level control.</param>
		/// <param name="element">The Element.</param>
		/// <param name="operation">The operation being executed.</param>
		public static void Execute(Control topLevelControl, Element element, IxdaLio.DrariRix.Actions.ClipboardOperation operation)
		{
			// The single element is wrapped because the PageFunctionality methods work on
			// collections.
			SimpleElementCollection elements = new SimpleElementCollection(element);
			switch(operation)
			{
				case ClipboardOperation.Cut:
					PageFunctionality.CutElements(elements);
					break;
				case ClipboardOperation.Copy:
					PageFunctionality.CopyElements(elements);
					break;
				case ClipboardOperation.Paste:
					// Paste checks again instead of trusting an earlier CanExecute call: a
					// non-container throws, while a locked container only shows a message and does
					// nothing.
					if(!(element is ElementContainer))
					{
						throw new System.InvalidOperationException("Element cannot execute the clipboard operation");
					}
					if((element as ElementContainer).Locked)
					{
						// The dialog is skipped when the process is not user-interactive, such as
						// a service, so nothing waits on a message box nobody can close.
						if(System.Environment.UserInteractive)
						{
							System.Windows.Forms.MessageBox.Show("The container is locked", 
								TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
								MessageBoxIcon.Error);
						}
						break;
					}
					IDataObject dataObject = null;
					try
					{
						// The clipboard is read afresh, so its contents may differ from when
						// CanExecutePaste was called.
						dataObject = System.Windows.Forms.Clipboard.GetDataObject();
						if(dataObject != null)
						{
							if(ElementClippingDataObject.IsElementClipping(dataObject))
							{
								ElementClipping elementClipping = 
									IxdaLio.DrariRix.Clipboard.ElementClippingDataObject.
									GetClipboardElementClipping();
								// A null clipping and a clipping that cannot go into this
								// container both lead to the same error message.
								if(elementClipping != null && 
									elementClipping.CanPasteToContainer(element as ElementContainer))
								{
									ClipboardFunctionality.PasteElementClipping(element as ElementContainer, 
										elementClipping);
								}
								else
								{
									if(System.Environment.UserInteractive)
									{
										System.Windows.Forms.MessageBox.Show("Failed to retrieve the element clipping from the clipboard", 
											TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
											MessageBoxIcon.Error);
									}
								}
							}
							else if(TemplatePackageDataObject.IsTemplatePackage(dataObject))
							{
								Template template = 
									IxdaLio.DrariRix.Clipboard.TemplatePackageDataObject.GetTemplatePackageObject(dataObject);
								if(template != null)
								{
									template.PasteToContainer(element as ElementContainer);
								}
								else
								{
									if(System.Environment.UserInteractive)
									{
										System.Windows.Forms.MessageBox.Show("Failed to retrieve the element clipping from the clipboard", 
											TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
											MessageBoxIcon.Error);
									}
								}
							}
							else if(dataObject.GetDataPresent(typeof(string)))
							{
								// The as cast gives null if the stored data is not a string, which
								// takes the error branch.
								string text = dataObject.GetData(typeof(string)) as string;
								if(text != null)
								{
									ClipboardFunctionality.PasteStringElement(element as ElementContainer, text);
								}
								else
								{
									if(System.Environment.UserInteractive)
									{
										System.Windows.Forms.MessageBox.Show("Failed to retrieve the text from the clipboard", 
											TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
											MessageBoxIcon.Error);
									}
								}
							}
							else if(dataObject.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
							{
								// Bitmap-format data is cast to Image; any other object type gives
								// null and shows the image error.
								System.Drawing.Image image = 
									dataObject.GetData(System.Windows.Forms.DataFormats.Bitmap) as System.Drawing.Image;
								if(image != null)
								{
									ClipboardFunctionality.PasteImageElement(element as ElementContainer, image);
								}
								else
								{
									if(System.Environment.UserInteractive)
									{
										System.Windows.Forms.MessageBox.Show("Failed to retrieve the image from the clipboard", 
											TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
											MessageBoxIcon.Error);
									}
								}
							}
							else
							{
								// This throw is inside the try, so the catch below handles it: an
								// unrecognised format ends as a "Failed to retrieve the clipboard
								// data" message, or silently in non-interactive mode, and never
								// reaches the caller.
								throw new System.InvalidOperationException("Element cannot execute the clipboard operation");
							}
						}
						else
						{
							if(System.Environment.UserInteractive)
							{
								System.Windows.Forms.MessageBox.Show("Failed to retrieve the clipboard data", 
									TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
									MessageBoxIcon.Error);
							}
						}
					}
					catch
					{
						// Any exception from clipboard access or from the paste helpers ends here.
						// It is reported only in interactive mode and is otherwise swallowed.
						if(System.Environment.UserInteractive)
						{
							System.Windows.Forms.MessageBox.Show("Failed to retrieve the clipboard data", 
								TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, 
								MessageBoxIcon.Error);
						}
					}
					break;
				case ClipboardOperation.Delete:
					PageFunctionality.DeleteElements(elements);
					break;
				default:
					// An unknown operation throws here, unlike CanExecute, which returns false for
					// it.
					throw new System.InvalidOperationException("Element cannot execute the clipboard operation");
			}
		}
	}
}
