/*
 * Library package actions: drag, cut or copy, with Unknown as the zero default.
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix.Clipboard {

	[Description("Library Package Action enumeration.")]
	public enum LibraryPackageAction {

		Unknown = 0,

		Drag    = 1,

		Cut     = 2,

		Copy    = 3
	};
}
