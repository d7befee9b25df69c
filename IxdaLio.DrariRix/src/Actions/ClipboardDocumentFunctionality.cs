using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix.Clipboard;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// Provides a class for executing clipboard functionality on documents.
	/// </summary>
	public class ClipboardDocumentFunctionality
	{
		#region --Private Constructors--

		/// <summary>
		/// Private constructor to prevent construction.
		/// </summary>
		private ClipboardDocumentFunctionality()
		{
		}

		#endregion

		#region --Public Methods--

		/// <summary>
		/// Determines if the document can execute the given clipboard operation.
		/// </summary>
		public static bool CanExecute(Document document, ClipboardOperation operation)
		{
			// Determine the operation to execute
			switch (operation)
			{
				case ClipboardOperation.Cut:
				{
					return false;
				}

				case ClipboardOperation.Copy:
				{
					return false;
				}

				case ClipboardOperation.Paste:
				{
					Type resultType;
					// Only paste is ever available for a document; the resulting type is not
					// needed here.
					return CanExecutePaste(document, out resultType);
				}

				case ClipboardOperation.Delete:
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines if the document can execute the paste clipboard operation.
		/// </summary>
		[Description("Determines if the document can execute the paste clipboard operation.")]
		public static bool CanExecutePaste(Document document, out Type resultType)
		{
			// Default the result type to null
			resultType = null;

			// Get the clipboard data
			IDataObject dataObject = null;
			try
			{
				dataObject = System.Windows.Forms.Clipboard.GetDataObject();
				if (dataObject == null)
				{
					return false;
				}
			}
			catch
			{
				return false;
			}

			// Determine if it is a page clipping
			if (PageClippingDataObject.IsPageClipping(dataObject))
			{
				// Remember the result type
				resultType = typeof(Page);

				// We can paste if the clipping wants us to
				return true;
			}

			// Since we don't recognize the clipping, we can't paste it
			return false;
		}

		/// <summary>
		/// Executes the given clipboard operation.
		/// </summary>
		public static void Execute(Control topLevelControl, Document document, ClipboardOperation operation)
		{
			// Determine the operation to execute
			switch (operation)
			{
				case ClipboardOperation.Cut:
				{
					// Document cannot execute this operation
					throw new InvalidOperationException("Document cannot execute the clipboard operation");
				}

				case ClipboardOperation.Copy:
				{
					// Document cannot execute this operation
					throw new InvalidOperationException("Document cannot execute the clipboard operation");
				}

				case ClipboardOperation.Paste:
				{
					// Get the clipboard data
					IDataObject dataObject = null;
					try
					{
						dataObject = System.Windows.Forms.Clipboard.GetDataObject();
						if (dataObject == null)
						{
							// Notify the user of the failure when it is done by the user
							if (Environment.UserInteractive)
							{
								MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							return;
						}

						// Determine if it is a page clipping
						if (PageClippingDataObject.IsPageClipping(dataObject))
						{
							// Get the page clipping
							PageClipping pageClipping = PageClippingDataObject.GetClipboardPageClipping();
							// A null clipping and one the page clipping rejects for this document
							// get the same message.
							if (pageClipping != null && pageClipping.CanPasteToDocument(document))
							{
								// Clip it into the document
								ClipboardFunctionality.PastePageClipping(document, pageClipping);
							}
							else
							{
								// Notify the user of the failure when it is done by the user
								if (Environment.UserInteractive)
								{
									MessageBox.Show("Failed to retrieve the page clipping from the clipboard", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}
						else
						{
							// Document cannot execute this operation
							throw new InvalidOperationException("Document cannot execute the clipboard operation");
						}
					}
					catch
					{
						// Notify the user of the failure when it is done by the user
						if (Environment.UserInteractive)
						{
							MessageBox.Show("Failed to retrieve the clipboard data", TitleStripper.GetStrippedTitle(topLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						// Every failure inside paste ends here with the user told, and nothing
						// propagates to the caller.
						return;
					}
					break;
				}

				case ClipboardOperation.Delete:
				{
					// Document cannot execute this operation
					throw new InvalidOperationException("Document cannot execute the clipboard operation");
				}

				default:
				{
					// Document cannot execute this operation
					throw new InvalidOperationException("Document cannot execute the clipboard operation");
				}
			}
		}

		#endregion

	} // End of ClipboardDocumentFunctionality
}
