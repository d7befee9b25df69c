using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// What the diagram file picker lists: diagrams or diagram templates.
	/// </summary>
	public enum DiagramFilePickerMode
	{
		Diagram,
		DiagramTemplate
	}

	/// <summary>
	/// The picker modes a favorites location is offered in.
	/// </summary>
	[Flags]
	internal enum DiagramModeUsageFlags
	{
		Diagram = 1,
		DiagramTemplate = 2
	}

	/// <summary>
	/// The order of the files in the picker.
	/// </summary>
	public enum FileSortType
	{
		Name,
		Date,
		Size
	}

	/// <summary>
	/// How a favorites location finds its folder.
	/// </summary>
	internal enum FavoritesLocationLocatorType
	{
		ApplicationFolder,
		SpecialFolder,
		LastLocation
	}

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

		[FavoritesLocationUsage("Templates", "Templates.Images.FavoritesTemplates.png",
			DiagramModeUsageFlags.DiagramTemplate, FavoritesLocationLocatorType.ApplicationFolder,
			IsTemplatesFolder = true)]
		Templates
	}

	/// <summary>
	/// Finds the folder of a favorites location.
	/// </summary>
	[Description("Favorites Location Locator Base class.")]
	internal abstract class FavoritesLocationLocatorBase
	{
		[Description("Gets the location for this favorites location.")]
		public abstract string GetLocation(DiagramFilePicker picker);

		[Description("The locator type for this favorites location locator.")]
		public abstract FavoritesLocationLocatorType LocatorType { get; }
	}

	/// <summary>
	/// The folder of the application, or its Templates subfolder.
	/// </summary>
	[Description("Application Folder Locator class.")]
	internal class ApplicationFolderLocator : FavoritesLocationLocatorBase
	{
		private bool templatesFolder;

		/// <summary>
		/// Whether the location is the Templates folder beside the application.
		/// </summary>
		public bool TemplatesFolder
		{
			get { return templatesFolder; }
			set { templatesFolder = value; }
		}

		public override string GetLocation(DiagramFilePicker picker)
		{
			return templatesFolder ? Path.Combine(Application.StartupPath, "Templates") : Application.StartupPath;
		}

		public override FavoritesLocationLocatorType LocatorType
		{
			get { return FavoritesLocationLocatorType.ApplicationFolder; }
		}
	}

	/// <summary>
	/// A special folder of the system, such as the desktop.
	/// </summary>
	[Description("Special Folder Locator class.")]
	internal class SpecialFolderLocator : FavoritesLocationLocatorBase
	{
		private Environment.SpecialFolder folderID = Environment.SpecialFolder.Personal;

		public Environment.SpecialFolder FolderID
		{
			get { return folderID; }
			set { folderID = value; }
		}

		public override string GetLocation(DiagramFilePicker picker)
		{
			return Environment.GetFolderPath(folderID);
		}

		public override FavoritesLocationLocatorType LocatorType
		{
			get { return FavoritesLocationLocatorType.SpecialFolder; }
		}
	}
}
