/*
 * Duplicates a library within a database: it rejects a null library or one whose ObjectId is not
 * among the database's library objects, then passes the library to LibraryMergeHandler with the
 * Duplicate merge action and returns that call's result.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;

using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	#region LibraryDuplicate handler class
	/// <summary>
	/// Library Duplicate Handler class.
	/// </summary>
	[Description("Library Duplicate Handler class.")]
	internal class LibraryDuplicateHandler
	{
		#region Constructors 

		[Description("Constructor.")]
		private LibraryDuplicateHandler()
		{
		}

		#endregion // Constructors 

		#region Methods 

		[Description("Duplicates the given library to the given database.")]
		internal static bool DuplicateLibrary(LibraryDatabase database, Library library)
		{
			// make sure we have a valid library
			if (library == null || !database.LibraryObjects.Contains(library.ObjectId))
			{
				// A null or unknown library stops before any copy starts, with Failure severity
				// rather than a false return.
				throw new LibraryDuplicateException(LibraryDuplicateSeverityType.Failure, "Invalid library object");
			}

			// duplicate the library
			return (LibraryMergeHandler.CopyLibraryToDatabaseAsDuplicate(database, 
				library, LibraryMergeAction.Duplicate));
		}
		#endregion // Methods 
	}
	#endregion // LibraryDuplicateHandler class
}
