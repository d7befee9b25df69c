using System;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.Utility;
using IxdaLio.DrariRix.Clipboard;

namespace IxdaLio.DrariRix.Library
{
	[Description( "Template Drop Handler class." )]
	internal class TemplateDropHandler
	{
		/// <summary>
		/// Only Shift, Ctrl and Alt are kept, so mouse button bits in keys never affect the checks
		/// below. Each check needs an exact match, so combinations such as Ctrl+Shift or any use of
		/// Alt fall through to None.
		/// </summary>
		private const DragKeyStates ModifierKeyMask = DragKeyStates.ShiftKeyDown | DragKeyStates.CtrlKeyDown | DragKeyStates.AltKeyDown;

		/// <summary>
		/// All members are static, so no instance is needed.
		/// </summary>
		[Description( "Constructor." )]
		private TemplateDropHandler()
		{
		}

		/// <summary>
		/// File names are compared case-insensitively. The palette is a null library, and a
		/// template from the palette carries Guid.Empty as its library id.
		/// </summary>
		[Description( "Gets the drag effect for a library package drop with the given keys and allowed effects." )]
		internal static DragDropEffects GetTemplatePackageDragEffect( LibraryDatabase database, Library library, IDataObject dataObject, DragKeyStates keys, DragDropEffects allowedEffects )
		{
			// check template package data object
			if ( !TemplatePackageDataObject.IsTemplatePackage( dataObject ) )
				throw new TemplateDropException( TemplateDropSeverityType.Failure, "Invalid data object" );

			// get default drop type (unspecified, from for the same/other library)
			if ( TemplatePackageDataObject.GetTemplatePackageLibraryFilename( dataObject ).ToLower() == database.LibraryFilename.ToLower() )
			{
				// determine whether the template is from the library or the palette
				Guid templateLibraryId = TemplatePackageDataObject.GetTemplatePackageLibraryId( dataObject );

				// drop on palette
				if ( library == null )
				{
					// drop from library to palette
					if ( templateLibraryId != Guid.Empty )
					{
						// From a library onto the palette, no modifier or Shift alone means move.
						// Ctrl gives None here.
						if ( ( ( keys & ModifierKeyMask ) == 0 || ( keys & ModifierKeyMask ) == DragKeyStates.ShiftKeyDown ) && ( allowedEffects & DragDropEffects.Move ) == DragDropEffects.Move ) // move
							return DragDropEffects.Move;
					}
					// drop from palette to palette
					else
					{
						// Between palette templates only Ctrl copies, and a plain drag gives None.
						if ( ( keys & ModifierKeyMask ) == DragKeyStates.CtrlKeyDown && ( allowedEffects & DragDropEffects.Copy ) == DragDropEffects.Copy ) // copy
							return DragDropEffects.Copy;
					}
				}
				// drop on (different) library
				else if ( ( templateLibraryId != library.ObjectId ) )
				{
					// drop from library
					if ( ( ( keys & ModifierKeyMask ) == 0 ) && ( allowedEffects & DragDropEffects.Copy ) == DragDropEffects.Copy ) // copy
						return DragDropEffects.Copy;

					// Onto another library in the same file, no modifier or Ctrl copies and Shift
					// moves. This matches the rules for a package from another library file.
					if ( ( ( keys & ModifierKeyMask ) == DragKeyStates.CtrlKeyDown ) && ( allowedEffects & DragDropEffects.Copy ) == DragDropEffects.Copy ) // copy
						return DragDropEffects.Copy;

					if ( ( ( keys & ModifierKeyMask ) == DragKeyStates.ShiftKeyDown ) && ( allowedEffects & DragDropEffects.Move ) == DragDropEffects.Move ) // move
						return DragDropEffects.Move;
				}
				// drop from library to same library
				else
				{
					// In the same library only Ctrl copies and a plain drag gives None.
					// HandleTemplatePackageDrop turns this copy into a duplicate.
					if ( ( ( keys & ModifierKeyMask ) == DragKeyStates.CtrlKeyDown ) && ( allowedEffects & DragDropEffects.Copy ) == DragDropEffects.Copy ) // copy
						return DragDropEffects.Copy;
				}
			}
			// unspecified drop from other library
			else
			{
				if ( ( ( keys & ModifierKeyMask ) == 0 ) && ( allowedEffects & DragDropEffects.Copy ) == DragDropEffects.Copy ) // copy
					return DragDropEffects.Copy;

				if ( ( ( keys & ModifierKeyMask ) == DragKeyStates.CtrlKeyDown ) && ( allowedEffects & DragDropEffects.Copy ) == DragDropEffects.Copy ) // copy
					return DragDropEffects.Copy;

				if ( ( ( keys & ModifierKeyMask ) == DragKeyStates.ShiftKeyDown ) && ( allowedEffects & DragDropEffects.Move ) == DragDropEffects.Move ) // move
					return DragDropEffects.Move;
			}

			// default = none
			return DragDropEffects.None;
		}

		/// <summary>
		/// Copy and Move go through the same call. Returns false when dropEffect does not fit the
		/// route, and throws for a data object that is not a template package.
		/// </summary>
		[Description( "Handles a library package drop." )]
		internal static bool HandleTemplatePackageDrop( LibraryDatabase database, Library library, IDataObject dataObject, DragDropEffects dropEffect )
		{
			// check template package data object
			if ( !TemplatePackageDataObject.IsTemplatePackage( dataObject ) )
				throw new TemplateDropException( TemplateDropSeverityType.Failure, "Invalid data object" );

			// get drop action and handle accordingly
			if ( TemplatePackageDataObject.GetTemplatePackageLibraryFilename( dataObject ).ToLower() == database.LibraryFilename.ToLower() )
			{
				// determine whether the template is from the library or the palette
				Guid templateLibraryId = TemplatePackageDataObject.GetTemplatePackageLibraryId( dataObject );

				// handle drop on library
				if ( library != null )
				{
					// drop from library to same library (copy as duplicate)
					if ( templateLibraryId == library.ObjectId )
					{
						// copy a duplicate of the template to the library (if drop effect is copy)
						if ( dropEffect == DragDropEffects.Copy )
							return TemplateMergeHandler.CopyTemplateToLibraryAsDuplicate( database, library, dataObject, TemplateMergeAction.Drop );
					}
					// drop from library to other library (copy or move template)
					else if ( dropEffect == DragDropEffects.Copy || dropEffect == DragDropEffects.Move )
						return TemplateMergeHandler.CopyTemplateToLibrary( database, library, dataObject, TemplateMergeAction.Drop );
				}
				// handle drop on palette
				else
				{
					// drop from palette to palette
					if ( templateLibraryId == Guid.Empty )
					{
						// Here library is null, so the duplicate is made with no target library.
						if ( dropEffect == DragDropEffects.Copy )
							return TemplateMergeHandler.CopyTemplateToLibraryAsDuplicate( database, library, dataObject, TemplateMergeAction.Drop );
					}
					// drop from library to palette
					else if ( dropEffect == DragDropEffects.Move )
						return TemplateMergeHandler.CopyTemplateToLibrary( database, library, dataObject, TemplateMergeAction.Drop );
				}
			}
			// copy or move template
			else if ( dropEffect == DragDropEffects.Copy || dropEffect == DragDropEffects.Move )
				return TemplateMergeHandler.CopyTemplateToLibrary( database, library, dataObject, TemplateMergeAction.Drop );

			// default = false
			return false;
		}
	}
}
