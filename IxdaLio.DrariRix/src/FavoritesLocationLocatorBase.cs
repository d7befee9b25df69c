/*
 * Base for objects that resolve one favorites location to a folder path for a given file picker;
 * LocatorType reports which of the three lookup kinds a subclass implements.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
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
}
