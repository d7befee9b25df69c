using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// How a favorites location finds its folder.
	/// </summary>
	internal enum FavoritesLocationLocatorType
	{
		ApplicationFolder,
		SpecialFolder,
		LastLocation
	}
}
