using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The order of the files in the picker.
	/// </summary>
	public enum FileSortType
	{
		Name,
		Date,
		Size
	}
}
