/*
 * Lists the four favorites folders. Each member's attribute gives its display name, its icon
 * resource, the diagram modes it appears in and how its folder is found: the last used folder
 * under a condition, a system special folder, or the application's templates folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The folders offered in the favorites list of the diagram file picker.
	/// </summary>
	internal enum FavoritesLocation
	{
		[FavoritesLocationUsage("Last Location", "Templates.Images.FavoritesLastLocation.png",
			DiagramModeUsageFlags.Diagram | DiagramModeUsageFlags.DiagramTemplate, FavoritesLocationLocatorType.LastLocation,
			Condition = typeof(LastLocationCondition))]
		LastLocation,

		[FavoritesLocationUsage("Desktop", "Templates.Images.FavoritesDesktop.png",
			DiagramModeUsageFlags.Diagram | DiagramModeUsageFlags.DiagramTemplate, FavoritesLocationLocatorType.SpecialFolder,
			FolderID = Environment.SpecialFolder.DesktopDirectory)]
		Desktop,

		[FavoritesLocationUsage("My Documents", "Templates.Images.FavoritesMyDocuments.png",
			DiagramModeUsageFlags.Diagram | DiagramModeUsageFlags.DiagramTemplate, FavoritesLocationLocatorType.SpecialFolder,
			FolderID = Environment.SpecialFolder.Personal)]
		MyDocuments,

		/// <summary>
		/// Only this entry is limited to template mode and marked as the templates folder.
		/// </summary>
		[FavoritesLocationUsage("Templates", "Templates.Images.FavoritesTemplates.png",
			DiagramModeUsageFlags.DiagramTemplate, FavoritesLocationLocatorType.ApplicationFolder,
			IsTemplatesFolder = true)]
		Templates
	}
}
