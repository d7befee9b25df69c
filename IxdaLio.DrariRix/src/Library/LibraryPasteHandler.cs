/*
 * Turns a clipboard paste of a library package into a merge into the given database. The data
 * object must be a library package. A copy taken from this database's own library file is added as
 * a duplicate. Any other package, such as a cut or one from another file, goes through the
 * ordinary copy path. Both paths are tagged as a paste.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Clipboard;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Library Paste Handler class.
	/// </summary>
	[Description("Library Paste Handler class.")]
	internal class LibraryPasteHandler
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private LibraryPasteHandler()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Handles a library package paste.
		/// </summary>
		[Description("Handles a library package paste.")]
		internal static bool HandleLibraryPackagePaste(LibraryDatabase database,
			IDataObject dataObject)
		{
			// A data object that is not a library package raises LibraryPasteException with
			// Failure severity rather than returning false.
			if (LibraryPackageDataObject.IsLibraryPackage(dataObject) == false)
			{
				throw new LibraryPasteException(LibraryPasteSeverityType.Failure, "Invalid data object");
			}

			bool retVal;
			// Both tests must hold. The filenames are compared after ToLower, so "Lib.DAT" and
			// "lib.dat" match, and the action must be Copy; a Cut of the same file takes the else
			// branch.
			if ((LibraryPackageDataObject.GetLibraryPackageLibraryFilename(dataObject).ToLower() == database.LibraryFilename.ToLower()) &&
				(LibraryPackageDataObject.GetLibraryPackageAction(dataObject) == LibraryPackageAction.Copy))
			{
				retVal = LibraryMergeHandler.CopyLibraryToDatabaseAsDuplicate(database,
					dataObject,
					LibraryMergeAction.Paste);
			}
			else
			{
				retVal = LibraryMergeHandler.CopyLibraryToDatabase(database,
					dataObject,
					LibraryMergeAction.Paste);
			}

			// The result is whatever the chosen merge handler returned.
			return retVal;
		}

		#endregion
	}
}
