using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Clipboard;
using System.Windows.Forms;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	#region Class LibraryDropHandler definition
	/// <summary>
	/// Library Drop Handler class.
	/// </summary>
	[Description("Library Drop Handler class.")]
	class LibraryDropHandler
	{	
		#region Private constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private LibraryDropHandler()
		{
		}
		#endregion
		#region LibraryDropHandler class internal methods
		/// <summary>
		/// Gets the drag effect for a library package drop with the given keys and allowed effects.
		/// </summary>
		/// <param name="database">The library database.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="keys">The drag keys.</param>
		/// <param name="allowedEffects">The allowed effects.</param>
		/// <returns>The drag effect.</returns>
		[Description("Gets the drag effect for a library package drop with the given keys and allowed effects.")]
		internal static DragDropEffects GetLibraryPackageDragEffect(LibraryDatabase database, IDataObject dataObject,DragKeyStates keys, DragDropEffects allowedEffects)
		{
			// Data that is not a library package is treated as an error rather than a None effect.
			if(LibraryPackageDataObject.IsLibraryPackage(dataObject)==false)
				throw new LibraryDropException(LibraryDropSeverityType.Failure, "Invalid data object");

			// File names are compared case-insensitively. Within the same file, only Ctrl alone
			// with Copy allowed gives an effect, which is a duplicate copy. A move within one file
			// is never offered.
			if(LibraryPackageDataObject.GetLibraryPackageLibraryFilename(dataObject).ToLower() == database.LibraryFilename.ToLower())
			{
				// Dropping onto same file of origination.
				if((keys&(DragKeyStates.ShiftKey|DragKeyStates.ControlKey|DragKeyStates.AltKey)) == DragKeyStates.ControlKey && (allowedEffects & DragDropEffects.Copy)==DragDropEffects.Copy)
					return DragDropEffects.Copy;		// Copy as duplicate
			}
			else
			{
				// Dropping onto a different file from the file of origination.
				if((keys&(DragKeyStates.ShiftKey|DragKeyStates.ControlKey|DragKeyStates.AltKey)) == 0 && (allowedEffects & DragDropEffects.Copy)==DragDropEffects.Copy)
					return DragDropEffects.Copy;		// Normal copy
				if((keys&(DragKeyStates.ShiftKey|DragKeyStates.ControlKey|DragKeyStates.AltKey)) == DragKeyStates.ControlKey && (allowedEffects & DragDropEffects.Copy)==DragDropEffects.Copy)
					return DragDropEffects.Copy;		// Normal copy				
				// Only Shift, Ctrl and Alt are tested, and other key bits are masked off. Between
				// files, no modifier or Ctrl alone copies and Shift alone moves. Any other
				// combination, or an effect that is not allowed, gives None.
				if((keys&(DragKeyStates.ShiftKey|DragKeyStates.ControlKey|DragKeyStates.AltKey)) == DragKeyStates.ShiftKey && (allowedEffects & DragDropEffects.Move)==DragDropEffects.Move)
					return DragDropEffects.Move;		// Move
			}

			// Unhandled combination
			return DragDropEffects.None;
		}
	
		/// <summary>
		/// Handles a library package drop.
		/// </summary>
		/// <param name="database">The library database.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="dropEffect">The drop effect.</param>
		/// <returns>True if the drop was handled.</returns>
		[Description("Handles a library package drop.")]
		internal static bool HandleLibraryPackageDrop(LibraryDatabase database, IDataObject dataObject, DragDropEffects dropEffect)
		{
			if(LibraryPackageDataObject.IsLibraryPackage(dataObject)==false)
				throw new LibraryDropException(LibraryDropSeverityType.Failure, "Invalid data object");

			// A same-file drop accepts only Copy and duplicates the package. A Move returns false.
			if(LibraryPackageDataObject.GetLibraryPackageLibraryFilename(dataObject).ToLower() == database.LibraryFilename.ToLower())
			{
				// Dropping onto same file of origination, can't handle move!
				return dropEffect==DragDropEffects.Copy && LibraryMergeHandler.CopyLibraryToDatabaseAsDuplicate(database, dataObject, LibraryMergeAction.Drop);
			}

			// Move is handled by the same copy call as Copy, and nothing is removed from the
			// source here.
			if(dropEffect!=DragDropEffects.Copy && dropEffect!=DragDropEffects.Move)
				return false;

			// Dropping onto a different file from the file of origination
			return LibraryMergeHandler.CopyLibraryToDatabase(database, dataObject, LibraryMergeAction.Drop);
		}
        #endregion
	}
	#endregion
}
