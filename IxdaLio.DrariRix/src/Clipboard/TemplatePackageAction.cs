/*
 * Template package actions: drag, cut or copy, with Unknown as the zero default.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Clipboard {

	[Description("Template Package Action enumeration.")]
	public enum TemplatePackageAction {

		Unknown	= 0,

		Drag	= 1,
	
		Cut		= 2,

		Copy	= 3
	}
}
