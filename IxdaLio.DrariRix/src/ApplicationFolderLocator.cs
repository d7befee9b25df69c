using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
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
}
