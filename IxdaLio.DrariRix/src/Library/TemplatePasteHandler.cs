using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Clipboard;

namespace IxdaLio.DrariRix.Library
{
	[Description("Template Paste Handler class.")]
	internal class TemplatePasteHandler
	{
		// Disable constructor
		[Description("Constructor.")]
		private TemplatePasteHandler()
		{
		}

		/// <summary>
		/// Throws TemplatePasteException with Failure severity when the data object is not a
		/// template package. A Copy pasted back into its source library within the same library
		/// file creates duplicates; every other paste goes through a normal copy.
		/// </summary>
		[Description("Handles a template package paste.")]
		internal static bool HandleTemplatePackagePaste(LibraryDatabase database,
			Library library, IDataObject dataObject)
		{
			// Check the object
			if(!TemplatePackageDataObject.IsTemplatePackage(dataObject))
			{
				throw new TemplatePasteException(TemplatePasteSeverityType.Failure,
					"Invalid data object");
			}

			// Get the filename on the clipboard object
			string filename = TemplatePackageDataObject.GetTemplatePackageLibraryFilename(dataObject);

			// Check if the files are the same and we want to create a duplicate
			// copy
			if(filename.ToLower() == database.LibraryFilename.ToLower())
			{
				// Get the library id for the template package
				Guid libraryId = TemplatePackageDataObject.GetTemplatePackageLibraryId(dataObject);

				// Now check if the copied groups were root groups
                if (library != null)
                {   // The library isn't null and so check with the library
                    // Only Copy duplicates. Any other action from the same library falls through
                    // to the normal copy below.
                    if (libraryId == library.ObjectId &&
                        TemplatePackageDataObject.GetTemplatePackageAction(dataObject) ==
                        TemplatePackageAction.Copy)
                    {
                        // Paste and create a duplicate copy on the library
                        return TemplateMergeHandler.CopyTemplateToLibraryAsDuplicate(database,
                            library, dataObject, TemplateMergeAction.Paste);
                    }
                }
                else
                {   // The library is null and so check with the GUID
                    // Same duplicate rule when there is no target library, matched on the
                    // package's library id.
                    if (libraryId == Guid.Empty &&
                        TemplatePackageDataObject.GetTemplatePackageAction(dataObject) ==
                        TemplatePackageAction.Copy)
                    {
                        // Paste and create a duplicate copy on the library
                        return TemplateMergeHandler.CopyTemplateToLibraryAsDuplicate(database,
                            library, dataObject, TemplateMergeAction.Paste);
                    }
                }
			}

			// Reached for a different file, a different library, or a non-Copy action.
			return TemplateMergeHandler.CopyTemplateToLibrary(database, 
				library,
				dataObject,
				TemplateMergeAction.Paste);
		}
	}
}
