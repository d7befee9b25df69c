/*
 * Locates a favorites folder as one of the system's special folders, the user's personal folder
 * unless FolderID is changed; GetLocation ignores the picker it is given.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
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
			// Environment.GetFolderPath returns an empty string when the folder does not exist on
			// this system.
			return Environment.GetFolderPath(folderID);
		}

		public override FavoritesLocationLocatorType LocatorType
		{
			get { return FavoritesLocationLocatorType.SpecialFolder; }
		}
	}
}
